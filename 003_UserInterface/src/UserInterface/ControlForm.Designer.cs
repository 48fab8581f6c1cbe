using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UserInterface
{
    partial class ControlForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlForm));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.button8 = new System.Windows.Forms.Button();
            this.button10 = new System.Windows.Forms.Button();
            this.button12 = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.labelUPS = new System.Windows.Forms.Label();
            this.textBoxUPS = new System.Windows.Forms.TextBox();
            this.labelUPSM = new System.Windows.Forms.Label();
            this.labelOS = new System.Windows.Forms.Label();
            this.textBoxOS = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.labelOSM = new System.Windows.Forms.Label();
            this.button5 = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.label33 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timerTestStatus = new System.Windows.Forms.Timer(this.components);
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.button8);
            this.groupBox3.Controls.Add(this.button10);
            this.groupBox3.Controls.Add(this.button12);
            this.groupBox3.Location = new System.Drawing.Point(8, 35);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(191, 149);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Test Manu";
            // 
            // button8
            // 
            this.button8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button8.Location = new System.Drawing.Point(13, 25);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(165, 25);
            this.button8.TabIndex = 6;
            this.button8.Text = "Self Test";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new System.EventHandler(this.button8_Click);
            // 
            // button10
            // 
            this.button10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button10.Location = new System.Drawing.Point(13, 71);
            this.button10.Name = "button10";
            this.button10.Size = new System.Drawing.Size(165, 25);
            this.button10.TabIndex = 7;
            this.button10.Text = "Test to battery low";
            this.button10.UseVisualStyleBackColor = true;
            this.button10.Click += new System.EventHandler(this.button10_Click);
            // 
            // button12
            // 
            this.button12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button12.Location = new System.Drawing.Point(13, 117);
            this.button12.Name = "button12";
            this.button12.Size = new System.Drawing.Size(165, 25);
            this.button12.TabIndex = 8;
            this.button12.Text = "Cancel Test";
            this.button12.UseVisualStyleBackColor = true;
            this.button12.Click += new System.EventHandler(this.button12_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.checkBox2);
            this.groupBox4.Controls.Add(this.checkBox1);
            this.groupBox4.Controls.Add(this.labelUPS);
            this.groupBox4.Controls.Add(this.textBoxUPS);
            this.groupBox4.Controls.Add(this.labelUPSM);
            this.groupBox4.Controls.Add(this.labelOS);
            this.groupBox4.Controls.Add(this.textBoxOS);
            this.groupBox4.Controls.Add(this.button1);
            this.groupBox4.Controls.Add(this.labelOSM);
            this.groupBox4.Controls.Add(this.button5);
            this.groupBox4.Location = new System.Drawing.Point(212, 35);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(405, 149);
            this.groupBox4.TabIndex = 13;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "UPS && OS Shutdown Manu";
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Location = new System.Drawing.Point(25, 30);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(15, 14);
            this.checkBox2.TabIndex = 166;
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(25, 76);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(15, 14);
            this.checkBox1.TabIndex = 165;
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // labelUPS
            // 
            this.labelUPS.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelUPS.Location = new System.Drawing.Point(46, 17);
            this.labelUPS.Name = "labelUPS";
            this.labelUPS.Size = new System.Drawing.Size(177, 40);
            this.labelUPS.TabIndex = 162;
            this.labelUPS.Text = "UPS Shutdown Buffter Time ";
            this.labelUPS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxUPS
            // 
            this.textBoxUPS.Location = new System.Drawing.Point(229, 26);
            this.textBoxUPS.MaxLength = 2;
            this.textBoxUPS.Name = "textBoxUPS";
            this.textBoxUPS.Size = new System.Drawing.Size(70, 22);
            this.textBoxUPS.TabIndex = 163;
            this.textBoxUPS.Text = "3";
            this.textBoxUPS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // labelUPSM
            // 
            this.labelUPSM.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelUPSM.Location = new System.Drawing.Point(307, 24);
            this.labelUPSM.Name = "labelUPSM";
            this.labelUPSM.Size = new System.Drawing.Size(72, 27);
            this.labelUPSM.TabIndex = 164;
            this.labelUPSM.Text = "Minute";
            this.labelUPSM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelOS
            // 
            this.labelOS.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelOS.Location = new System.Drawing.Point(46, 63);
            this.labelOS.Name = "labelOS";
            this.labelOS.Size = new System.Drawing.Size(177, 40);
            this.labelOS.TabIndex = 159;
            this.labelOS.Text = "OS Shutdown Buffter Time ";
            this.labelOS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxOS
            // 
            this.textBoxOS.Location = new System.Drawing.Point(229, 72);
            this.textBoxOS.MaxLength = 2;
            this.textBoxOS.Name = "textBoxOS";
            this.textBoxOS.Size = new System.Drawing.Size(70, 22);
            this.textBoxOS.TabIndex = 160;
            this.textBoxOS.Text = "1";
            this.textBoxOS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // button1
            // 
            this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button1.Location = new System.Drawing.Point(214, 117);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(165, 25);
            this.button1.TabIndex = 11;
            this.button1.Text = "Cancel Shutdown";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // labelOSM
            // 
            this.labelOSM.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelOSM.Location = new System.Drawing.Point(307, 70);
            this.labelOSM.Name = "labelOSM";
            this.labelOSM.Size = new System.Drawing.Size(72, 27);
            this.labelOSM.TabIndex = 161;
            this.labelOSM.Text = "Minute";
            this.labelOSM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // button5
            // 
            this.button5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button5.Location = new System.Drawing.Point(14, 117);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(165, 25);
            this.button5.TabIndex = 9;
            this.button5.Text = "Start Shutdown";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // comboBox2
            // 
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Location = new System.Drawing.Point(135, 7);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(111, 20);
            this.comboBox2.TabIndex = 16;
            // 
            // label33
            // 
            this.label33.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label33.Location = new System.Drawing.Point(15, 5);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(115, 23);
            this.label33.TabIndex = 15;
            this.label33.Text = "Machine Name:";
            this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timerTestStatus
            // 
            this.timerTestStatus.Tick += new System.EventHandler(this.timerTestStatus_Tick);
            // 
            // ControlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(638, 195);
            this.Controls.Add(this.comboBox2);
            this.Controls.Add(this.label33);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ControlForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Control";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ControlForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ControlForm_FormClosed);
            this.Load += new System.EventHandler(this.ControlForm_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        
        private GroupBox groupBox3;
        private Button button8;
        private Button button10;
        private Button button12;
        private GroupBox groupBox4;
        private Button button1;
        private Button button5;
        private ToolTip toolTip1;
        private ComboBox comboBox2;
        private Label label33;
        private Label labelOS;
        private TextBox textBoxOS;
        private Label labelOSM;
        private Label labelUPS;
        private TextBox textBoxUPS;
        private Label labelUPSM;
        private CheckBox checkBox1;
        private CheckBox checkBox2;
        private Timer timer1;
        private Timer timerTestStatus;
    }
}
