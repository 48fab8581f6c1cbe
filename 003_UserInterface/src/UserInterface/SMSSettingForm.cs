using Encryption;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using UserInterface;
namespace UserInterface
{
    /// <summary>
    /// SMS server account and alert message setting form.
    /// </summary>
    public class SMSSettingForm : Form
    {
        /// <summary>
        /// Appended to Application.StartupPath, so the leading backslash puts the file directly in
        /// the startup folder. Each load and save reads and rewrites the whole file as one array.
        /// </summary>
        private string FileName = "\\config.co";
        /// <summary>
        /// Set only by UseNet. button3_Click calls ClientSendCommand on it, so UseNet must run
        /// before OK is clicked.
        /// </summary>
        private NetClient netConnect;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TextBox textBox32;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox checkBox32;
        private System.Windows.Forms.TextBox textBox31;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox checkBox31;
        private System.Windows.Forms.TextBox textBox21;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox checkBox28;
        private System.Windows.Forms.TextBox textBox22;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox checkBox29;
        private System.Windows.Forms.TextBox textBox30;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox checkBox30;
        private System.Windows.Forms.TextBox textBox18;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox checkBox25;
        private System.Windows.Forms.TextBox textBox19;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox checkBox26;
        private System.Windows.Forms.TextBox textBox20;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox checkBox27;
        private System.Windows.Forms.TextBox textBox17;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.Button button13;
        private System.Windows.Forms.TextBox textBox7;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.TextBox textBox6;
        private System.Windows.Forms.TextBox textBox8;
        private System.Windows.Forms.ComboBox comboBox13;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox textBox3;
        /// <summary>
        /// Designer container, released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// InitializeComponent must run first because DefaultSet writes to the controls it creates.
        /// DefaultSet reads the config file, so construction throws if the file is missing or has
        /// fewer than 39 lines.
        /// </summary>
        public SMSSettingForm()
        {
            InitializeComponent();
            DefaultSet();
        }
        /// <summary>
        /// Reapplies fonts from newGeneralForm.LanguageInd. Captions are reloaded from Form1.words
        /// only when changLan is true; with false, only the fonts change. It covers the same
        /// controls and indexes as DefaultSet, so a control added to one should also be added to
        /// the other; label14 and the text boxes are not restyled.
        /// </summary>
        public void ChangeLanguage(bool changLan)
        {
            // LanguageInd 11 gives Arial at 9 pt, 12 gives the other face at 12 pt, and any other
            // value gives that face at 9 pt.
            if (newGeneralForm.LanguageInd == 11)
            {
                label48.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label49.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label44.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label45.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label1.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                button13.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                groupBox5.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label5.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label8.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label7.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label6.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label11.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label10.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label13.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label2.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label9.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label12.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                button2.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                button3.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
            }
            else if (newGeneralForm.LanguageInd == 12)
            {
                label48.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label49.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label44.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label45.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label1.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                button13.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                groupBox5.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label5.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label8.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label7.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label6.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label11.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label10.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label13.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label2.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label9.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label12.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                button2.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                button3.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
            }
            else
            {
                label48.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label49.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label44.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label45.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label1.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                button13.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                groupBox5.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label5.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label8.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label7.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label6.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label11.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label10.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label13.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label2.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label9.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label12.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                button2.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                button3.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
            }
            // Event labels use wordName members and the rest use fixed indexes into Form1.words.
            // Only the five field captions get a trailing colon.
            if (changLan)
            {
                label48.Text = Form1.words[160] + ":";
                label49.Text = Form1.words[161] + ":";
                label44.Text = Form1.words[162] + ":";
                label45.Text = Form1.words[163] + ":";
                label1.Text = Form1.words[164] + ":";
                button13.Text = Form1.words[165];
                groupBox5.Text = Form1.words[166];
                label5.Text = Form1.words[(int)Form1.wordName.ConnectUPS];
                label8.Text = Form1.words[(int)Form1.wordName.DisconnectUPS];
                label7.Text = Form1.words[(int)Form1.wordName.ShutdownOS];
                label6.Text = Form1.words[(int)Form1.wordName.PowerFailure];
                label11.Text = Form1.words[(int)Form1.wordName.BatteryLow];
                label10.Text = Form1.words[(int)Form1.wordName.PowerRestored];
                label13.Text = Form1.words[91];
                label2.Text = Form1.words[(int)Form1.wordName.OverLoad];
                label9.Text = Form1.words[82];
                label12.Text = Form1.words[85];
                button2.Text = Form1.words[23];
                button3.Text = Form1.words[22];
            }
        }
        private void DefaultSet()
        {
            if (newGeneralForm.LanguageInd == 11)
            {
                label48.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label49.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label44.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label45.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label1.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                button13.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                groupBox5.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label5.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label8.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label7.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label6.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label11.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label10.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label13.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label2.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label9.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                label12.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                button2.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
                button3.Font = new System.Drawing.Font("Arial", 9, FontStyle.Regular);
            }
            else if (newGeneralForm.LanguageInd == 12)
            {
                label48.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label49.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label44.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label45.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label1.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                button13.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                groupBox5.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label5.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label8.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label7.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label6.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label11.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label10.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label13.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label2.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label9.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                label12.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                button2.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
                button3.Font = new System.Drawing.Font("新細明體", 12, FontStyle.Regular);
            }
            else
            {
                label48.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label49.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label44.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label45.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label1.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                button13.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                groupBox5.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label5.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label8.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label7.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label6.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label11.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label10.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label13.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label2.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label9.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                label12.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                button2.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
                button3.Font = new System.Drawing.Font("新細明體", 9, FontStyle.Regular);
            }
            label48.Text = Form1.words[160] + ":";
            label49.Text = Form1.words[161] + ":";
            label44.Text = Form1.words[162] + ":";
            label45.Text = Form1.words[163] + ":";
            label1.Text = Form1.words[164] + ":";
            button13.Text = Form1.words[165];
            groupBox5.Text = Form1.words[166];
            label5.Text = Form1.words[(int)Form1.wordName.ConnectUPS];
            label8.Text = Form1.words[(int)Form1.wordName.DisconnectUPS];
            label7.Text = Form1.words[(int)Form1.wordName.ShutdownOS];
            label6.Text = Form1.words[(int)Form1.wordName.PowerFailure];
            label11.Text = Form1.words[(int)Form1.wordName.BatteryLow];
            label10.Text = Form1.words[(int)Form1.wordName.PowerRestored];
            label13.Text = Form1.words[91];
            label2.Text = Form1.words[(int)Form1.wordName.OverLoad];
            label9.Text = Form1.words[82];
            label12.Text = Form1.words[85];
            button2.Text = Form1.words[23];
            button3.Text = Form1.words[22];
            // The file is decrypted as a whole array; reading index 38 requires at least 39 lines,
            // otherwise IndexOutOfRangeException is thrown.
            string[] settingLines = File.ReadAllLines(Application.StartupPath + FileName);
            settingLines = AES.DecryptStringArray(settingLines, AES.EncryptionKey.UPSmonitoring);
            string[] serverParts = settingLines[24].Split(',');
            string[] accountParts = settingLines[25].Split(',');
            comboBox13.Text = serverParts[0];
            if (comboBox13.Text == "http://www.clickatell.com/")
            {
                textBox1.Visible = true;
                textBox3.Visible = true;
                textBox1.Text = serverParts[1];
                // DeCode throws when the stored value is not valid Base64.
                textBox3.Text = DeCode(accountParts[1]);
            }
            serverParts = settingLines[25].Split(',');
            textBox8.Text = serverParts[0];
            textBox6.Text = DeCode(serverParts[1]);
            // The phone number is stored as plain text on its own line.
            textBox7.Text = settingLines[26];

            // Splitting into at most two parts keeps commas inside the message: "True,Mains lost,
            // check" gives "True" and "Mains lost, check". A line with no comma gives one part,
            // and eventParts[1] then throws.
            string[] eventParts = settingLines[29].Split(new[] { ',' }, 2);
            // Only the exact, case-sensitive text "True" checks the box. Any other value leaves it
            // at its designer default, unchecked.
            if (eventParts[0] == "True")
            {
                checkBox4.Checked = true;
            }
            textBox17.Text = eventParts[1];

            // The line-to-row pairs must match button3_Click: 30 checkBox27/textBox20, 31
            // checkBox26/textBox19, 32 checkBox25/textBox18, 33 checkBox30/textBox30, 34
            // checkBox29/textBox22, 35 checkBox32/textBox32, 36 checkBox1/textBox2, 37
            // checkBox28/textBox21, 38 checkBox31/textBox31.
            eventParts = settingLines[30].Split(new[] { ',' }, 2);
            if (eventParts[0] == "True")
            {
                checkBox27.Checked = true;
            }
            textBox20.Text = eventParts[1];

            eventParts = settingLines[31].Split(new[] { ',' }, 2);
            if (eventParts[0] == "True")
            {
                checkBox26.Checked = true;
            }
            textBox19.Text = eventParts[1];
            eventParts = settingLines[32].Split(new[] { ',' }, 2);
            if (eventParts[0] == "True")
            {
                checkBox25.Checked = true;
            }
            textBox18.Text = eventParts[1];

            eventParts = settingLines[33].Split(new[] { ',' }, 2);
            if (eventParts[0] == "True")
            {
                checkBox30.Checked = true;
            }
            textBox30.Text = eventParts[1];

            eventParts = settingLines[34].Split(new[] { ',' }, 2);
            if (eventParts[0] == "True")
            {
                checkBox29.Checked = true;
            }
            textBox22.Text = eventParts[1];

            eventParts = settingLines[35].Split(new[] { ',' }, 2);
            if (eventParts[0] == "True")
            {
                checkBox32.Checked = true;
            }
            textBox32.Text = eventParts[1];

            eventParts = settingLines[36].Split(new[] { ',' }, 2);
            if (eventParts[0] == "True")
            {
                checkBox1.Checked = true;
            }
            textBox2.Text = eventParts[1];

            eventParts = settingLines[37].Split(new[] { ',' }, 2);
            if (eventParts[0] == "True")
            {
                checkBox28.Checked = true;
            }
            textBox21.Text = eventParts[1];

            eventParts = settingLines[38].Split(new[] { ',' }, 2);
            if (eventParts[0] == "True")
            {
                checkBox31.Checked = true;
            }
            textBox31.Text = eventParts[1];
        }
        private void comboBox13_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox13.SelectedIndex == 2)
            {
                textBox1.Enabled = true;
                textBox3.Enabled = true;
                textBox6.Enabled = false;
            }
            else
            {
                textBox1.Enabled = false;
                textBox3.Enabled = false;
                textBox6.Enabled = true;
            }
        }
        /// <summary>
        /// The checks run in order and stop at the first failure, without saving: empty ID, missing
        /// API key at index 2, empty phone, then empty password while its box is enabled. Each
        /// message is words[297] followed by the field's caption.
        /// </summary>
        private void button13_Click(object sender, EventArgs e)
        {
            if (textBox8.Text == "")
            {
                MessageBox.Show(Form1.words[297] + ": " + Form1.words[161]);
            }
            else if (comboBox13.SelectedIndex == 2 && textBox1.Text == "")
            {
                MessageBox.Show(Form1.words[297] + ": API KEY!");
            }
            else if (textBox7.Text == "")
            {
                MessageBox.Show(Form1.words[297] + ": " + Form1.words[163]);
            }
            else if (textBox6.Enabled && textBox6.Text == "")
            {
                MessageBox.Show(Form1.words[297] + ": " + Form1.words[162]);
            }
            else
            {
                string[] settingLines = File.ReadAllLines(Application.StartupPath + FileName);
                settingLines = Encryption.AES.DecryptStringArray(settingLines, Encryption.AES.EncryptionKey.UPSmonitoring);
                if (textBox1.Enabled)
                {
                    settingLines[24] = comboBox13.Text + "," + textBox1.Text;
                    settingLines[25] = textBox8.Text + "," + EnCode(textBox3.Text);
                }
                else
                {
                    settingLines[24] = comboBox13.Text + ",";
                    settingLines[25] = textBox8.Text + "," + EnCode(textBox6.Text);
                }
                settingLines[26] = textBox7.Text;
                settingLines = Encryption.AES.EncryptStringArray(settingLines, Encryption.AES.EncryptionKey.UPSmonitoring);
                File.WriteAllLines(Application.StartupPath + FileName, settingLines);
                // After saving, SendSMS receives: the selected index as a string ("0", "1", "2",
                // or "-1" with no selection), the ID, the literal texts "Test" and "test", and the
                // phone number. It also gets the encoded password and the encoded API ID, both
                // encoded whichever box is enabled, and the raw API key.
                SMSFuntion.SMS.SendSMS(Convert.ToString(comboBox13.SelectedIndex), textBox8.Text, "Test", "test", textBox7.Text, EnCode(textBox6.Text), EnCode(textBox3.Text), textBox1.Text);
            }
        }
        /// <summary>
        /// Turns the text into UTF-8, encrypts it with DES using the provider's default CBC mode
        /// and PKCS7 padding, and returns Base64. Padding always adds 1–8 bytes: "pw" (2 bytes)
        /// becomes one 8-byte block and 12 Base64 characters, while 8 input bytes become 16 bytes
        /// and 24 characters.
        /// </summary>
        public string EnCode(string EnString)
        {

            // The key and IV must stay identical to those in DeCode. Changing them in only one
            // method makes the stored values unreadable.
            byte[] Key = { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF };
            byte[] Iv = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            byte[] InputText = System.Text.Encoding.UTF8.GetBytes(EnString);
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            ICryptoTransform desencrypt = DES.CreateEncryptor(Key, Iv);
            byte[] Temp = desencrypt.TransformFinalBlock(InputText, 0, InputText.Length);
            return Convert.ToBase64String(Temp);
        }
        /// <summary>
        /// Reverses EnCode. It throws FormatException for text that is not Base64, and
        /// CryptographicException when the byte count is not a multiple of 8 or the padding does
        /// not check out, as with a value encrypted under another key.
        /// </summary>
        public string DeCode(string DeString)
        {
            byte[] Key = { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF };
            byte[] Iv = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            byte[] InputText = Convert.FromBase64String(DeString);
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            ICryptoTransform desencrypt = DES.CreateDecryptor(Key, Iv);
            byte[] Temp = desencrypt.TransformFinalBlock(InputText, 0, InputText.Length);
            return System.Text.Encoding.UTF8.GetString(Temp);
        }
        /// <summary>
        /// Closes without writing anything. Only what button13_Click already saved stays in the
        /// file.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void button3_Click(object sender, EventArgs e)
        {
            string[] sLine = File.ReadAllLines(Application.StartupPath + FileName);
            sLine = AES.DecryptStringArray(sLine, AES.EncryptionKey.UPSmonitoring);
            if (textBox1.Enabled)
            {
                sLine[24] = comboBox13.Text + "," + textBox1.Text;
                sLine[25] = textBox8.Text + "," + EnCode(textBox3.Text);
            }
            else
            {
                sLine[24] = comboBox13.Text + ",";
                sLine[25] = textBox8.Text + "," + EnCode(textBox6.Text);
            }
            sLine[26] = textBox7.Text;
            if (comboBox13.SelectedIndex == 2 && textBox1.Text == "")
            {
                MessageBox.Show("Please insert API KEY!");
            }
            else
            {
                // Each event line becomes "True," or "False," followed by the message. Messages
                // may contain commas because DefaultSet splits only on the first one.
                if (checkBox4.Checked)
                {
                    sLine[29] = "True," + textBox17.Text;
                }
                else
                {
                    sLine[29] = "False," + textBox17.Text;
                }
                if (checkBox27.Checked)
                {
                    sLine[30] = "True," + textBox20.Text;
                }
                else
                {
                    sLine[30] = "False," + textBox20.Text;
                }
                if (checkBox26.Checked)
                {
                    sLine[31] = "True," + textBox19.Text;
                }
                else
                {
                    sLine[31] = "False," + textBox19.Text;
                }
                if (checkBox25.Checked)
                {
                    sLine[32] = "True," + textBox18.Text;
                }
                else
                {
                    sLine[32] = "False," + textBox18.Text;
                }
                if (checkBox30.Checked)
                {
                    sLine[33] = "True," + textBox30.Text;
                }
                else
                {
                    sLine[33] = "False," + textBox30.Text;
                }
                if (checkBox29.Checked)
                {
                    sLine[34] = "True," + textBox22.Text;
                }
                else
                {
                    sLine[34] = "False," + textBox22.Text;
                }
                if (checkBox32.Checked)
                {
                    sLine[35] = "True," + textBox32.Text;
                }
                else
                {
                    sLine[35] = "False," + textBox32.Text;
                }
                if (checkBox1.Checked)
                {
                    sLine[36] = "True," + textBox2.Text;
                }
                else
                {
                    sLine[36] = "False," + textBox2.Text;
                }
                if (checkBox28.Checked)
                {
                    sLine[37] = "True," + textBox21.Text;
                }
                else
                {
                    sLine[37] = "False," + textBox21.Text;
                }
                if (checkBox31.Checked)
                {
                    sLine[38] = "True," + textBox31.Text;
                }
                else
                {
                    sLine[38] = "False," + textBox31.Text;
                }
               
                // Re-encrypts the whole array and overwrites the file, then sends "SMS Setting
                // Change" through netConnect before closing. Lines outside 24–38 are written back
                // as they were decrypted.
                sLine = AES.EncryptStringArray(sLine, AES.EncryptionKey.UPSmonitoring);
                System.IO.File.WriteAllLines(Application.StartupPath + FileName, sLine);
                netConnect.ClientSendCommand("SMS Setting Change");
                this.Close();
            }
        }

        /// <summary>
        /// Casts the argument to NetClient. Any other type throws InvalidCastException.
        /// </summary>
        public void UseNet(object o)
        {
            this.netConnect = (NetClient)o;
        }

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base form release its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The server list has three entries, so index 2 is the last. textBox1
        /// starts disabled and textBox6 masks input with '*'. groupBox5 holds the ten checkbox,
        /// label and message rows, whose default texts DefaultSet replaces. The Click and
        /// SelectedIndexChanged handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMSSettingForm));
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.textBox32 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.checkBox32 = new System.Windows.Forms.CheckBox();
            this.textBox31 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.checkBox31 = new System.Windows.Forms.CheckBox();
            this.textBox21 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.checkBox28 = new System.Windows.Forms.CheckBox();
            this.textBox22 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.checkBox29 = new System.Windows.Forms.CheckBox();
            this.textBox30 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.checkBox30 = new System.Windows.Forms.CheckBox();
            this.textBox18 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.checkBox25 = new System.Windows.Forms.CheckBox();
            this.textBox19 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.checkBox26 = new System.Windows.Forms.CheckBox();
            this.textBox20 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.checkBox27 = new System.Windows.Forms.CheckBox();
            this.textBox17 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.button13 = new System.Windows.Forms.Button();
            this.textBox7 = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.textBox6 = new System.Windows.Forms.TextBox();
            this.textBox8 = new System.Windows.Forms.TextBox();
            this.comboBox13 = new System.Windows.Forms.ComboBox();
            this.label48 = new System.Windows.Forms.Label();
            this.label49 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.textBox2);
            this.groupBox5.Controls.Add(this.label2);
            this.groupBox5.Controls.Add(this.checkBox1);
            this.groupBox5.Controls.Add(this.textBox32);
            this.groupBox5.Controls.Add(this.label13);
            this.groupBox5.Controls.Add(this.checkBox32);
            this.groupBox5.Controls.Add(this.textBox31);
            this.groupBox5.Controls.Add(this.label12);
            this.groupBox5.Controls.Add(this.checkBox31);
            this.groupBox5.Controls.Add(this.textBox21);
            this.groupBox5.Controls.Add(this.label9);
            this.groupBox5.Controls.Add(this.checkBox28);
            this.groupBox5.Controls.Add(this.textBox22);
            this.groupBox5.Controls.Add(this.label10);
            this.groupBox5.Controls.Add(this.checkBox29);
            this.groupBox5.Controls.Add(this.textBox30);
            this.groupBox5.Controls.Add(this.label11);
            this.groupBox5.Controls.Add(this.checkBox30);
            this.groupBox5.Controls.Add(this.textBox18);
            this.groupBox5.Controls.Add(this.label6);
            this.groupBox5.Controls.Add(this.checkBox25);
            this.groupBox5.Controls.Add(this.textBox19);
            this.groupBox5.Controls.Add(this.label7);
            this.groupBox5.Controls.Add(this.checkBox26);
            this.groupBox5.Controls.Add(this.textBox20);
            this.groupBox5.Controls.Add(this.label8);
            this.groupBox5.Controls.Add(this.checkBox27);
            this.groupBox5.Controls.Add(this.textBox17);
            this.groupBox5.Controls.Add(this.label5);
            this.groupBox5.Controls.Add(this.checkBox4);
            this.groupBox5.Location = new System.Drawing.Point(14, 120);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(516, 330);
            this.groupBox5.TabIndex = 30;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Send Setting";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(191, 221);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(312, 22);
            this.textBox2.TabIndex = 35;
            this.textBox2.Text = "SMS message Over load";
            // 
            // label2
            // 
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(41, 219);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(144, 23);
            this.label2.TabIndex = 34;
            this.label2.Text = "Over load";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBox1
            // 
            this.checkBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox1.Location = new System.Drawing.Point(21, 224);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(15, 15);
            this.checkBox1.TabIndex = 33;
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // textBox32
            // 
            this.textBox32.Location = new System.Drawing.Point(191, 192);
            this.textBox32.Name = "textBox32";
            this.textBox32.Size = new System.Drawing.Size(312, 22);
            this.textBox32.TabIndex = 32;
            this.textBox32.Text = "SMS message UPS shutdown";
            // 
            // label13
            // 
            this.label13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label13.Location = new System.Drawing.Point(41, 190);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(144, 23);
            this.label13.TabIndex = 31;
            this.label13.Text = "UPS shutdown";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBox32
            // 
            this.checkBox32.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox32.Location = new System.Drawing.Point(21, 195);
            this.checkBox32.Name = "checkBox32";
            this.checkBox32.Size = new System.Drawing.Size(15, 15);
            this.checkBox32.TabIndex = 30;
            this.checkBox32.UseVisualStyleBackColor = true;
            // 
            // textBox31
            // 
            this.textBox31.Location = new System.Drawing.Point(191, 279);
            this.textBox31.Name = "textBox31";
            this.textBox31.Size = new System.Drawing.Size(312, 22);
            this.textBox31.TabIndex = 29;
            this.textBox31.Text = "SMS message UPS test";
            // 
            // label12
            // 
            this.label12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label12.Location = new System.Drawing.Point(41, 277);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(144, 23);
            this.label12.TabIndex = 28;
            this.label12.Text = "UPS test";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBox31
            // 
            this.checkBox31.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox31.Location = new System.Drawing.Point(21, 282);
            this.checkBox31.Name = "checkBox31";
            this.checkBox31.Size = new System.Drawing.Size(15, 15);
            this.checkBox31.TabIndex = 27;
            this.checkBox31.UseVisualStyleBackColor = true;
            // 
            // textBox21
            // 
            this.textBox21.Location = new System.Drawing.Point(191, 250);
            this.textBox21.Name = "textBox21";
            this.textBox21.Size = new System.Drawing.Size(312, 22);
            this.textBox21.TabIndex = 26;
            this.textBox21.Text = "SMS message Battery weak";
            // 
            // label9
            // 
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label9.Location = new System.Drawing.Point(41, 248);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(144, 23);
            this.label9.TabIndex = 25;
            this.label9.Text = "Battery weak";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBox28
            // 
            this.checkBox28.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox28.Location = new System.Drawing.Point(21, 253);
            this.checkBox28.Name = "checkBox28";
            this.checkBox28.Size = new System.Drawing.Size(15, 15);
            this.checkBox28.TabIndex = 24;
            this.checkBox28.UseVisualStyleBackColor = true;
            // 
            // textBox22
            // 
            this.textBox22.Location = new System.Drawing.Point(191, 163);
            this.textBox22.Name = "textBox22";
            this.textBox22.Size = new System.Drawing.Size(312, 22);
            this.textBox22.TabIndex = 23;
            this.textBox22.Text = "SMS message Power restored";
            // 
            // label10
            // 
            this.label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label10.Location = new System.Drawing.Point(41, 161);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(144, 23);
            this.label10.TabIndex = 22;
            this.label10.Text = "Power restored";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBox29
            // 
            this.checkBox29.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox29.Location = new System.Drawing.Point(21, 166);
            this.checkBox29.Name = "checkBox29";
            this.checkBox29.Size = new System.Drawing.Size(15, 15);
            this.checkBox29.TabIndex = 21;
            this.checkBox29.UseVisualStyleBackColor = true;
            // 
            // textBox30
            // 
            this.textBox30.Location = new System.Drawing.Point(191, 134);
            this.textBox30.Name = "textBox30";
            this.textBox30.Size = new System.Drawing.Size(312, 22);
            this.textBox30.TabIndex = 20;
            this.textBox30.Text = "SMS message Battery low";
            // 
            // label11
            // 
            this.label11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label11.Location = new System.Drawing.Point(41, 132);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(144, 23);
            this.label11.TabIndex = 19;
            this.label11.Text = "Battery low";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBox30
            // 
            this.checkBox30.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox30.Location = new System.Drawing.Point(21, 137);
            this.checkBox30.Name = "checkBox30";
            this.checkBox30.Size = new System.Drawing.Size(15, 15);
            this.checkBox30.TabIndex = 18;
            this.checkBox30.UseVisualStyleBackColor = true;
            // 
            // textBox18
            // 
            this.textBox18.Location = new System.Drawing.Point(191, 105);
            this.textBox18.Name = "textBox18";
            this.textBox18.Size = new System.Drawing.Size(312, 22);
            this.textBox18.TabIndex = 17;
            this.textBox18.Text = "SMS message  Power failure";
            // 
            // label6
            // 
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(41, 103);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(144, 23);
            this.label6.TabIndex = 16;
            this.label6.Text = "Power failure";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBox25
            // 
            this.checkBox25.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox25.Location = new System.Drawing.Point(21, 108);
            this.checkBox25.Name = "checkBox25";
            this.checkBox25.Size = new System.Drawing.Size(15, 15);
            this.checkBox25.TabIndex = 15;
            this.checkBox25.UseVisualStyleBackColor = true;
            // 
            // textBox19
            // 
            this.textBox19.Location = new System.Drawing.Point(191, 76);
            this.textBox19.Name = "textBox19";
            this.textBox19.Size = new System.Drawing.Size(312, 22);
            this.textBox19.TabIndex = 14;
            this.textBox19.Text = "SMS message System shutdown";
            // 
            // label7
            // 
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(41, 74);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(144, 23);
            this.label7.TabIndex = 13;
            this.label7.Text = "System shutdown";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBox26
            // 
            this.checkBox26.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox26.Location = new System.Drawing.Point(21, 79);
            this.checkBox26.Name = "checkBox26";
            this.checkBox26.Size = new System.Drawing.Size(15, 15);
            this.checkBox26.TabIndex = 12;
            this.checkBox26.UseVisualStyleBackColor = true;
            // 
            // textBox20
            // 
            this.textBox20.Location = new System.Drawing.Point(191, 47);
            this.textBox20.Name = "textBox20";
            this.textBox20.Size = new System.Drawing.Size(312, 22);
            this.textBox20.TabIndex = 11;
            this.textBox20.Text = "SMS message  UPS disconnect";
            // 
            // label8
            // 
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label8.Location = new System.Drawing.Point(41, 45);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(144, 23);
            this.label8.TabIndex = 10;
            this.label8.Text = "UPS disconnect";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBox27
            // 
            this.checkBox27.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox27.Location = new System.Drawing.Point(21, 50);
            this.checkBox27.Name = "checkBox27";
            this.checkBox27.Size = new System.Drawing.Size(15, 15);
            this.checkBox27.TabIndex = 9;
            this.checkBox27.UseVisualStyleBackColor = true;
            // 
            // textBox17
            // 
            this.textBox17.Location = new System.Drawing.Point(191, 18);
            this.textBox17.Name = "textBox17";
            this.textBox17.Size = new System.Drawing.Size(312, 22);
            this.textBox17.TabIndex = 8;
            this.textBox17.Text = "SMS message UPS connect";
            // 
            // label5
            // 
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(41, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(144, 23);
            this.label5.TabIndex = 7;
            this.label5.Text = "UPS connect";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBox4
            // 
            this.checkBox4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox4.Location = new System.Drawing.Point(21, 21);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(15, 15);
            this.checkBox4.TabIndex = 6;
            this.checkBox4.UseVisualStyleBackColor = true;
            // 
            // button13
            // 
            this.button13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button13.Location = new System.Drawing.Point(324, 92);
            this.button13.Name = "button13";
            this.button13.Size = new System.Drawing.Size(206, 24);
            this.button13.TabIndex = 29;
            this.button13.Text = "Send Test";
            this.button13.UseVisualStyleBackColor = true;
            this.button13.Click += new System.EventHandler(this.button13_Click);
            // 
            // textBox7
            // 
            this.textBox7.Location = new System.Drawing.Point(131, 94);
            this.textBox7.Name = "textBox7";
            this.textBox7.Size = new System.Drawing.Size(185, 22);
            this.textBox7.TabIndex = 28;
            // 
            // label45
            // 
            this.label45.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label45.Location = new System.Drawing.Point(12, 92);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(113, 23);
            this.label45.TabIndex = 27;
            this.label45.Text = "Phone Number:";
            this.label45.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBox6
            // 
            this.textBox6.Location = new System.Drawing.Point(131, 64);
            this.textBox6.Name = "textBox6";
            this.textBox6.PasswordChar = '*';
            this.textBox6.Size = new System.Drawing.Size(185, 22);
            this.textBox6.TabIndex = 26;
            // 
            // textBox8
            // 
            this.textBox8.Location = new System.Drawing.Point(131, 37);
            this.textBox8.Name = "textBox8";
            this.textBox8.Size = new System.Drawing.Size(185, 22);
            this.textBox8.TabIndex = 15;
            // 
            // comboBox13
            // 
            this.comboBox13.FormattingEnabled = true;
            this.comboBox13.Items.AddRange(new object[] {
            "http://www.every8d.com/",
            "http://www.VOIPcheap.com",
            "http://www.clickatell.com/"});
            this.comboBox13.Location = new System.Drawing.Point(131, 11);
            this.comboBox13.Name = "comboBox13";
            this.comboBox13.Size = new System.Drawing.Size(399, 20);
            this.comboBox13.TabIndex = 13;
            this.comboBox13.SelectedIndexChanged += new System.EventHandler(this.comboBox13_SelectedIndexChanged);
            // 
            // label48
            // 
            this.label48.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label48.Location = new System.Drawing.Point(12, 9);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(113, 23);
            this.label48.TabIndex = 12;
            this.label48.Text = "SMS Server:";
            this.label48.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label49
            // 
            this.label49.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label49.Location = new System.Drawing.Point(12, 35);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(113, 23);
            this.label49.TabIndex = 24;
            this.label49.Text = "ID:";
            this.label49.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label44
            // 
            this.label44.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label44.Location = new System.Drawing.Point(12, 62);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(113, 23);
            this.label44.TabIndex = 25;
            this.label44.Text = "PassWord:";
            this.label44.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(322, 62);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 23);
            this.label1.TabIndex = 32;
            this.label1.Text = "API ID:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBox1
            // 
            this.textBox1.Enabled = false;
            this.textBox1.Location = new System.Drawing.Point(398, 37);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(132, 22);
            this.textBox1.TabIndex = 31;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(455, 456);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 57;
            this.button2.Text = "Exit";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(364, 456);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 56;
            this.button3.Text = "OK";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // label14
            // 
            this.label14.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label14.Location = new System.Drawing.Point(321, 37);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(71, 23);
            this.label14.TabIndex = 58;
            this.label14.Text = "API KEY:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(398, 64);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(132, 22);
            this.textBox3.TabIndex = 59;
            // 
            // SMSSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(542, 503);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.button13);
            this.Controls.Add(this.label48);
            this.Controls.Add(this.textBox7);
            this.Controls.Add(this.label44);
            this.Controls.Add(this.label45);
            this.Controls.Add(this.label49);
            this.Controls.Add(this.textBox6);
            this.Controls.Add(this.comboBox13);
            this.Controls.Add(this.textBox8);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "SMSSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SMS Setting";
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
