/*
 * Provides a control window that sends test and shutdown commands through a NetClient and opens
 * local countdown windows for scheduled shutdowns. UseNet must supply the client before any button
 * is clicked, since every command goes through mynet. On load, defaultset fills captions and the
 * machine list from Form1's static data. Two timers then poll shared state: one gates the UPS
 * checkbox and the cancel button, the other gates the test buttons from NetClient.RealTimeStatus.
 * Closing while a countdown is open asks whether to cancel it first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace UserInterface
{
    public partial class ControlForm : Form
    {
        /// <summary>
        /// Countdown window for the OS shutdown; created lazily and re-created once disposed, so a
        /// null or disposed value means no OS countdown is running.
        /// </summary>
        private ShutdownForm Shutdown;
        /// <summary>
        /// Countdown window for the UPS shutdown, with the same lazy re-creation rule as Shutdown.
        /// </summary>
        private ShutdownUPSForm ShutdownUPS;
        /// <summary>
        /// Set only by UseNet; stays null until then, so a button click before UseNet fails.
        /// </summary>
        private NetClient mynet;

        public ControlForm()
        {
            InitializeComponent();
        }

        private void ControlForm_Load(object sender, EventArgs e)
        {
            // Runs before the checkbox gating so captions and the machine list exist when the
            // first timer tick arrives.
            defaultset();
            // When Form1.OutputControl is false the UPS checkbox is cleared as well as disabled,
            // so button5 cannot send a UPS shutdown; timer1 keeps re-checking this every second.
            if (!Form1.OutputControl)
            {
                checkBox2.Checked = false;
                checkBox2.Enabled = false;
            }
            else
            {
                checkBox2.Enabled = true;
            }
            timer1.Enabled = true;
            timerTestStatus.Enabled = true;
        }

        /// <summary>
        /// Always reapplies fonts chosen by newGeneralForm.LanguageInd; captions are reloaded from
        /// Form1.words only when changLan is true.
        /// </summary>
        public void ChangeLanguage(bool changLan)
        {
            #region SetLable
            // Index 11 uses Arial 9, index 12 uses the other font at size 12, and every other
            // value uses that font at size 9.
            if (newGeneralForm.LanguageInd == 11)
            {
                label33.Font = new Font("Arial", 9, FontStyle.Regular);
                groupBox3.Font = new Font("Arial", 9, FontStyle.Regular);
                button8.Font = new Font("Arial", 9, FontStyle.Regular);
                button10.Font = new Font("Arial", 9, FontStyle.Regular);
                button12.Font = new Font("Arial", 9, FontStyle.Regular);
                groupBox4.Font = new Font("Arial", 9, FontStyle.Regular);
                button5.Font = new Font("Arial", 9, FontStyle.Regular);
                button1.Font = new Font("Arial", 9, FontStyle.Regular);
            }
            else if (newGeneralForm.LanguageInd == 12)
            {
                label33.Font = new Font("新細明體", 12, FontStyle.Regular);
                groupBox3.Font = new Font("新細明體", 12, FontStyle.Regular);
                button8.Font = new Font("新細明體", 12, FontStyle.Regular);
                button10.Font = new Font("新細明體", 12, FontStyle.Regular);
                button12.Font = new Font("新細明體", 12, FontStyle.Regular);
                groupBox4.Font = new Font("新細明體", 12, FontStyle.Regular);
                button5.Font = new Font("新細明體", 12, FontStyle.Regular);
                button1.Font = new Font("新細明體", 12, FontStyle.Regular);
            }
            else
            {
                label33.Font = new Font("新細明體", 9, FontStyle.Regular);
                groupBox3.Font = new Font("新細明體", 9, FontStyle.Regular);
                button8.Font = new Font("新細明體", 9, FontStyle.Regular);
                button10.Font = new Font("新細明體", 9, FontStyle.Regular);
                button12.Font = new Font("新細明體", 9, FontStyle.Regular);
                groupBox4.Font = new Font("新細明體", 9, FontStyle.Regular);
                button5.Font = new Font("新細明體", 9, FontStyle.Regular);
                button1.Font = new Font("新細明體", 9, FontStyle.Regular);
            }
            #endregion

            // Reads the same Form1.words indices as defaultset, so both methods must change
            // together.
            if (changLan)
            {
                this.Text = Form1.words[34];
                labelUPS.Text = Form1.words[219];
                labelOS.Text = Form1.words[245];
                labelOSM.Text = labelUPSM.Text = Form1.words[220];
                label33.Text = Form1.words[(int)Form1.wordName.MachineName] + ":";
                groupBox3.Text = Form1.words[86];
                button8.Text = Form1.words[87];
                button10.Text = Form1.words[88];
                button12.Text = Form1.words[89];
                groupBox4.Text = Form1.words[218];
                button5.Text = Form1.words[221];
                button1.Text = Form1.words[92];
            }
        }

        /// <summary>
        /// Sets fonts and captions like ChangeLanguage(true), then fills comboBox2 from
        /// Form1.MachineCount and Form1.MachineName.
        /// </summary>
        private void defaultset()
        {
            #region SetLable
            if (newGeneralForm.LanguageInd == 11)
            {
                label33.Font = new Font("Arial", 9, FontStyle.Regular);
                groupBox3.Font = new Font("Arial", 9, FontStyle.Regular);
                button8.Font = new Font("Arial", 9, FontStyle.Regular);
                button10.Font = new Font("Arial", 9, FontStyle.Regular);
                button12.Font = new Font("Arial", 9, FontStyle.Regular);
                groupBox4.Font = new Font("Arial", 9, FontStyle.Regular);
                button5.Font = new Font("Arial", 9, FontStyle.Regular);
                button1.Font = new Font("Arial", 9, FontStyle.Regular);
            }
            else if (newGeneralForm.LanguageInd == 12)
            {
                label33.Font = new Font("新細明體", 12, FontStyle.Regular);
                groupBox3.Font = new Font("新細明體", 12, FontStyle.Regular);
                button8.Font = new Font("新細明體", 12, FontStyle.Regular);
                button10.Font = new Font("新細明體", 12, FontStyle.Regular);
                button12.Font = new Font("新細明體", 12, FontStyle.Regular);
                groupBox4.Font = new Font("新細明體", 12, FontStyle.Regular);
                button5.Font = new Font("新細明體", 12, FontStyle.Regular);
                button1.Font = new Font("新細明體", 12, FontStyle.Regular);
            }
            else
            {
                label33.Font = new Font("新細明體", 9, FontStyle.Regular);
                groupBox3.Font = new Font("新細明體", 9, FontStyle.Regular);
                button8.Font = new Font("新細明體", 9, FontStyle.Regular);
                button10.Font = new Font("新細明體", 9, FontStyle.Regular);
                button12.Font = new Font("新細明體", 9, FontStyle.Regular);
                groupBox4.Font = new Font("新細明體", 9, FontStyle.Regular);
                button5.Font = new Font("新細明體", 9, FontStyle.Regular);
                button1.Font = new Font("新細明體", 9, FontStyle.Regular);
            }
            #endregion

            this.Text = Form1.words[34];
            labelUPS.Text = Form1.words[219];
            labelOS.Text = Form1.words[245];
            labelOSM.Text = labelUPSM.Text = Form1.words[220];
            label33.Text = Form1.words[(int)Form1.wordName.MachineName] + ":";
            groupBox3.Text = Form1.words[86];
            button8.Text = Form1.words[87];
            button10.Text = Form1.words[88];
            button12.Text = Form1.words[89];
            groupBox4.Text = Form1.words[218];
            button5.Text = Form1.words[221];
            button1.Text = Form1.words[92];

            // MachineCount is compared as a string; "1" lists the single machine alone, while "2"
            // to "4" put "All" at index 0 ahead of the names, so a machine's combo index is its
            // MachineName index plus one.
            if (Form1.MachineCount == "1")
            {
                comboBox2.Items.Add(Form1.MachineName[0]);
            }
            else if (Form1.MachineCount == "2")
            {
                comboBox2.Items.Add("All");
                comboBox2.Items.Add(Form1.MachineName[0]);
                comboBox2.Items.Add(Form1.MachineName[1]);
            }
            else if (Form1.MachineCount == "3")
            {
                comboBox2.Items.Add("All");
                comboBox2.Items.Add(Form1.MachineName[0]);
                comboBox2.Items.Add(Form1.MachineName[1]);
                comboBox2.Items.Add(Form1.MachineName[2]);
            }
            else if (Form1.MachineCount == "4")
            {
                comboBox2.Items.Add("All");
                comboBox2.Items.Add(Form1.MachineName[0]);
                comboBox2.Items.Add(Form1.MachineName[1]);
                comboBox2.Items.Add(Form1.MachineName[2]);
                comboBox2.Items.Add(Form1.MachineName[3]);
            }
            // Starts on the first item: the only machine, or "All" when there are several.
            comboBox2.SelectedIndex = 0;
        }

        /// <summary>
        /// Takes the connection as object and casts it to NetClient, so passing any other type
        /// throws InvalidCastException here.
        /// </summary>
        public void UseNet(object o)
        {
            mynet = (NetClient)o;
        }

        #region Button

        private void button8_Click(object sender, EventArgs e)//  Test Self
        {
            // With one machine the bare command is sent; otherwise the selected combo index is
            // appended, where 0 means "All", e.g. the third entry gives "TestSoft:T,2".
            if (Form1.MachineCount == "1")
            {
                mynet.ClientSendCommand("TestSoft:T");
            }
            else
            {
                int index = comboBox2.SelectedIndex;
                mynet.ClientSendCommand("TestSoft:T," + index.ToString());
            }
        }

        /// <summary>
        /// Same target rule as button8_Click, with the TL command.
        /// </summary>
        private void button10_Click(object sender, EventArgs e)//  Test to low
        {
            if (Form1.MachineCount == "1")
            {
                mynet.ClientSendCommand("TestSoft:TL");
            }
            else
            {
                int index = comboBox2.SelectedIndex;
                mynet.ClientSendCommand("TestSoft:TL," + index.ToString());
            }
        }

        /// <summary>
        /// Same target rule as button8_Click, with the CT command.
        /// </summary>
        private void button12_Click(object sender, EventArgs e)//  Cancel Test
        {
            if (Form1.MachineCount == "1")
            {
                mynet.ClientSendCommand("TestSoft:CT");
            }
            else
            {
                int index = comboBox2.SelectedIndex;
                mynet.ClientSendCommand("TestSoft:CT," + index.ToString());
            }
        }

        /// <summary>
        /// Starts the OS countdown when checkBox1 is checked and the UPS countdown plus a network
        /// command when checkBox2 is checked; the OS countdown sends no command. With neither box
        /// checked only TopMost changes.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)//  Shutdown
        {
            TopMost = false;
            string s = "TestSoft:S";
            // Both boxes must be non-empty even if only one is used; KeyPress keeps typed input to
            // digits and MaxLength caps it at two characters.
            if (textBoxOS.Text.Length < 1 || textBoxUPS.Text.Length < 1) return;

            // With both boxes checked the OS delay may not exceed the UPS delay: OS 5 and UPS 3
            // shows the message and starts nothing.
            if (checkBox1.Checked && checkBox2.Checked)
            {
                int OSNum = Convert.ToInt16(textBoxOS.Text);
                int UPSNum = Convert.ToInt16(textBoxUPS.Text);
                if (OSNum > UPSNum)
                {
                    MessageBox.Show(Form1.words[187]);
                    return;
                }
            }
            if (checkBox1.Checked)
            {
                // Minutes times 60 go to ShutdownStart, e.g. "1" gives 60; a value of 0 passes 6
                // instead.
                int ShutdonTime = Convert.ToInt16(textBoxOS.Text);

                if (ShutdonTime != 0)
                {
                    // Reuses a live OS countdown window rather than opening a second one.
                    if (Shutdown == null || Shutdown.IsDisposed)
                    {
                        Shutdown = new ShutdownForm();
                    }
                    Shutdown.ControlSwitch = true;
                    Shutdown.Show();
                    Shutdown.ShutdownStart(ShutdonTime * 60);

                }
                else
                {
                    if (Shutdown == null || Shutdown.IsDisposed)
                    {
                        Shutdown = new ShutdownForm();
                    }
                    Shutdown.ControlSwitch = true;
                    Shutdown.Show();
                    Shutdown.ShutdownStart(6);
                }
            }

            if (checkBox2.Checked)
            {
                if (ShutdownUPS == null || ShutdownUPS.IsDisposed)
                {
                    ShutdownUPS = new ShutdownUPSForm();
                }
                ShutdownUPS.Show();

                // Zero minutes starts the UPS countdown with 6 and appends ".1"; otherwise the
                // value is padded to two digits, so "3" yields "TestSoft:S03" and a countdown of
                // 180.
                if (Convert.ToInt16(textBoxUPS.Text) == 0)
                {
                    ShutdownUPS.ShutdownStart(6);
                    s += ".1";
                }
                else
                {
                    ShutdownUPS.ShutdownStart(Convert.ToInt16(textBoxUPS.Text) * 60);
                    s += textBoxUPS.Text.PadLeft(2, '0');
                }
                // With several machines the target index is appended, e.g. "TestSoft:S03,2" for
                // the third combo entry.
                if (Form1.MachineCount != "1")
                {
                    s += "," + comboBox2.SelectedIndex.ToString();
                }
                mynet.ClientSendCommand(s);
            }
        }

        /// <summary>
        /// Sends the cancel command to the selected target, then stops whichever local countdowns
        /// are still alive; FormClosing also calls this method.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)//  shutdown cancel
        {
            if (Form1.MachineCount == "1")
            {
                mynet.ClientSendCommand("TestSoft:C");
            }
            else
            {
                int index = comboBox2.SelectedIndex;
                mynet.ClientSendCommand("TestSoft:C," + index.ToString());
            }

            if (Shutdown != null && !Shutdown.IsDisposed)
            {
                Shutdown.ShutdownStop();
            }
            if (ShutdownUPS != null && !ShutdownUPS.IsDisposed)
            {
                ShutdownUPS.ShutdownStop();
            }
        }

        #endregion

        #region 只能輸入數字

        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Rejects every key except '0' to '9' and backspace (char 8) by marking it handled.
            if (((e.KeyChar < '0') | (e.KeyChar > '9')) & !(e.KeyChar == 8)) e.Handled = true;
        }

        #endregion

        #region 重複更新顯示

        /// <summary>
        /// Fires every 1000 ms while enabled and keeps the UPS checkbox in step with
        /// Form1.OutputControl.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!Form1.OutputControl)
            {
                checkBox2.Checked = false;
                checkBox2.Enabled = false;
            }
            else
            {
                checkBox2.Enabled = true;
            }

            // Cancel Shutdown is enabled only while at least one countdown window exists and is
            // not disposed.
            if (ShutdownUPS != null && !ShutdownUPS.IsDisposed || Shutdown != null && !Shutdown.IsDisposed) button1.Enabled = true; else button1.Enabled = false;
        }

        /// <summary>
        /// No Interval is set for this timer, so it ticks at the WinForms default of 100 ms.
        /// </summary>
        private void timerTestStatus_Tick(object sender, EventArgs e)
        {
            // Only row 0 of RealTimeStatus is checked, whatever machine is selected; while it
            // reads "Testing", starting tests is blocked and only Cancel Test is enabled.
            if (NetClient.RealTimeStatus[0, 6] == "Testing")
            {
                button10.Enabled = button8.Enabled = false;
                button12.Enabled = true;
            }
            else
            {
                button10.Enabled = button8.Enabled = true;
                button12.Enabled = false;
            }
        }

        #endregion

        private void ControlForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops both timers so their ticks no longer touch this form's controls after it
            // closes.
            timer1.Enabled = timerTestStatus.Enabled = false;
        }

        private void ControlForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Asks only while a countdown window is alive; Yes cancels the shutdowns and lets the
            // form close, No sets e.Cancel and keeps it open.
            if ((Shutdown != null && !Shutdown.IsDisposed) || (ShutdownUPS != null && !ShutdownUPS.IsDisposed))
            {
                DialogResult result = MessageBox.Show(Form1.words[305], Form1.words[306], MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    button1_Click(sender, e);
                }
                e.Cancel = result == DialogResult.No;
            }
        }
    }
}
