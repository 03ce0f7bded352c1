/*
 * Provides a small settings window for three values: whether the program starts with Windows, the
 * configuration password and the port. On load it reads the per-user Run key and the static
 * RegistryParams and AppParams, which Program.Main has already filled from the per-user settings
 * key. Ticking the box writes or removes the Run entry at once. The password and port reach the
 * registry only when Save is pressed, in the encoded form that Main decodes at startup.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Net.Sockets;
using System.Security;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;

namespace PUSSoapApache
{
    public class PU_CONFIG : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxCertifikati;
        private System.Windows.Forms.Label labelOibDescrip;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox checkAutoStart;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxPwdConfig;
        private System.Windows.Forms.Button buttonSpremiConf;
        private System.Windows.Forms.NumericUpDown numPort;
        private System.Windows.Forms.Label label1;

        public PU_CONFIG()

        {
            InitializeComponent();
            this.Load += new EventHandler(PU_CONFIG_Load);
        }

        private void PU_CONFIG_Load(object sender, EventArgs e)
        {
            // Setting Checked to true raises CheckedChanged, so an existing Run entry is rewritten
            // with the current executable path. A box that stays unchecked raises no event.
            this.checkAutoStart.Checked = RegisterIsChecked("FUSSoap-Apache");
            this.textBoxPwdConfig.Text = RegistryParams.PwdConfig;
            // The port must lie within numPort's range of 1 to 64000, set in InitializeComponent,
            // because NumericUpDown throws ArgumentOutOfRangeException for any value outside it.
            this.numPort.Value = AppParams.iPort;
        }

 

        private void button2_Click(object sender, EventArgs e)
        {
            utt.StartOSK();

        }


        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
 
        }

        private void checkAutoStart_CheckedChanged(object sender, EventArgs e)
        {
            if (checkAutoStart.Checked == true)
            {
                RegisterInStartup(true, "FUSSoap-Apache");
            }
            else
            {
                RegisterInStartup(false, "FUSSoap-Apache");
            }
        }


        /// <summary>
        /// Opens the per-user Run key, or creates it if absent. A value named sAppName that holds
        /// the executable path makes Windows launch the program at logon, and removing that value
        /// stops it.
        /// </summary>
        private void RegisterInStartup(bool isChecked, string sAppName)
        {
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
            if (isChecked)
            {
                registryKey.SetValue(sAppName, Application.ExecutablePath);
            }
            else
            {
                // A value that is already absent is left as it is.
                registryKey.DeleteValue(sAppName, false);
            }
            registryKey.Close();
        }

        /// <summary>
        /// Returns true only when the Run key exists and holds a non-empty value under sAppName. A
        /// missing value reads as the default empty string and gives false, as does a missing key.
        /// </summary>
        private bool RegisterIsChecked(string sAppName)
        {
            bool bIsRunInWin;
            RegistryKey rkApp = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run\");
            if (rkApp != null)
            {
                string sSubKeyV = (string)rkApp.GetValue(sAppName, "");
                if (sSubKeyV.Length == 0)
                {
                    bIsRunInWin = false;
                }
                else
                {
                    bIsRunInWin = true;
                }
                rkApp.Close();
            }
            else
            {
                bIsRunInWin = false;
            }
            return bIsRunInWin;
        }







        /// <summary>
        /// The port is copied into AppParams before the key is opened, so it changes in memory even
        /// when the registry write is skipped.
        /// </summary>
        private void buttonSpremiConf_Click(object sender, EventArgs e)
        {
            // Is stored in CURRENT_USER also CURRENT_MACHINE NO
            AppParams.iPort = (int)this.numPort.Value;

            RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\MIVAREL\PUSOAP\VER.01");
            if (key != null)
            {
                RegistryParams.PwdConfig = this.textBoxPwdConfig.Text;
                // The password is turned into hex by utt.StrToHex and then passed to utt.EncodeTo.
                // Program.Main reverses this with utt.DecodeFom and then utt.HexToStr, so both
                // sides must change together.
                RegistryParams.EncodedPwdConfig = utt.EncodeTo( utt.StrToHex(RegistryParams.PwdConfig));
 
                key.SetValue("PwdConfig", RegistryParams.EncodedPwdConfig);
                // The port is stored as text, and Main reads it back with Int32.TryParse.
                key.SetValue("sPort", AppParams.iPort.ToString());
 
 
                key.Close();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Error - problem sa Registry parametrima ??");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PU_CONFIG));
            this.groupBoxCertifikati = new System.Windows.Forms.GroupBox();
            this.buttonSpremiConf = new System.Windows.Forms.Button();
            this.checkAutoStart = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.numPort = new System.Windows.Forms.NumericUpDown();
            this.textBoxPwdConfig = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelOibDescrip = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.groupBoxCertifikati.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxCertifikati
            // 
            this.groupBoxCertifikati.BackColor = System.Drawing.SystemColors.Info;
            this.groupBoxCertifikati.Controls.Add(this.buttonSpremiConf);
            this.groupBoxCertifikati.Controls.Add(this.checkAutoStart);
            this.groupBoxCertifikati.Controls.Add(this.label4);
            this.groupBoxCertifikati.Controls.Add(this.numPort);
            this.groupBoxCertifikati.Controls.Add(this.textBoxPwdConfig);
            this.groupBoxCertifikati.Controls.Add(this.label1);
            this.groupBoxCertifikati.Controls.Add(this.labelOibDescrip);
            this.groupBoxCertifikati.Location = new System.Drawing.Point(2, 1);
            this.groupBoxCertifikati.Name = "groupBoxCertifikati";
            this.groupBoxCertifikati.Size = new System.Drawing.Size(409, 87);
            this.groupBoxCertifikati.TabIndex = 0;
            this.groupBoxCertifikati.TabStop = false;
            this.groupBoxCertifikati.Text = "Module params";
            // 
            // buttonSpremiConf
            // 
            this.buttonSpremiConf.Location = new System.Drawing.Point(267, 47);
            this.buttonSpremiConf.Name = "buttonSpremiConf";
            this.buttonSpremiConf.Size = new System.Drawing.Size(48, 23);
            this.buttonSpremiConf.TabIndex = 209;
            this.buttonSpremiConf.Text = "Save";
            this.buttonSpremiConf.UseVisualStyleBackColor = true;
            this.buttonSpremiConf.Click += new System.EventHandler(this.buttonSpremiConf_Click);
            // 
            // checkAutoStart
            // 
            this.checkAutoStart.AutoSize = true;
            this.checkAutoStart.Location = new System.Drawing.Point(198, 19);
            this.checkAutoStart.Name = "checkAutoStart";
            this.checkAutoStart.Size = new System.Drawing.Size(132, 17);
            this.checkAutoStart.TabIndex = 0;
            this.checkAutoStart.Text = "Start module at run PC";
            this.checkAutoStart.UseVisualStyleBackColor = true;
            this.checkAutoStart.CheckedChanged += new System.EventHandler(this.checkAutoStart_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(2, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(104, 13);
            this.label4.TabIndex = 207;
            this.label4.Text = "Configuration  PWD:";
            // 
            // numPort
            // 
            this.numPort.Location = new System.Drawing.Point(97, 16);
            this.numPort.Maximum = new decimal(new int[] {
            64000,
            0,
            0,
            0});
            this.numPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numPort.Name = "numPort";
            this.numPort.Size = new System.Drawing.Size(82, 20);
            this.numPort.TabIndex = 205;
            this.numPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numPort.Value = new decimal(new int[] {
            41272,
            0,
            0,
            0});
            // 
            // textBoxPwdConfig
            // 
            this.textBoxPwdConfig.Location = new System.Drawing.Point(97, 49);
            this.textBoxPwdConfig.MaxLength = 128;
            this.textBoxPwdConfig.Name = "textBoxPwdConfig";
            this.textBoxPwdConfig.PasswordChar = '*';
            this.textBoxPwdConfig.Size = new System.Drawing.Size(82, 20);
            this.textBoxPwdConfig.TabIndex = 207;
            this.textBoxPwdConfig.Text = "<password>";
            this.textBoxPwdConfig.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(31, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 13);
            this.label1.TabIndex = 204;
            this.label1.Text = "Port:";
            // 
            // labelOibDescrip
            // 
            this.labelOibDescrip.AutoSize = true;
            this.labelOibDescrip.Location = new System.Drawing.Point(273, 56);
            this.labelOibDescrip.Name = "labelOibDescrip";
            this.labelOibDescrip.Size = new System.Drawing.Size(10, 13);
            this.labelOibDescrip.TabIndex = 202;
            this.labelOibDescrip.Text = ".";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(417, 52);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 204;
            this.button1.Text = "Exit";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(417, 17);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 206;
            this.button2.Text = "Keyboard";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // PU_CONFIG
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ClientSize = new System.Drawing.Size(498, 92);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBoxCertifikati);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PU_CONFIG";
            this.Text = "Configuration";
            this.groupBoxCertifikati.ResumeLayout(false);
            this.groupBoxCertifikati.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
            this.ResumeLayout(false);
        }

    }  // end of class


}  // end of namespace
