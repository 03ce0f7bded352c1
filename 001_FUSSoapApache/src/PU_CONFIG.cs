/*
 * Settings dialog for the listening port, the configuration password and autostart with Windows.
 * On load it reads the current-user Run key, RegParams.PwdConfig and AppParameters.iPort. Ticking
 * the box writes or removes the Run entry immediately. The save button updates iPort, encodes the
 * password with StrToHex and then EncodeTo, and writes both values to the key that Program.Main
 * reads at startup.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Drawing;
using Microsoft.Win32;

namespace FUSSoapApache
{
    public class PU_CONFIG : Form
    {
        #region inicializacije

        private GroupBox groupBoxCertifikati;
        private Label labelOibDescrip;
        private Button button1;
        private CheckBox checkAutoStart;
        private Button button2;
        private Label label4;
        private TextBox textBoxPwdConfig;
        private Button buttonSpremiConf;
        private NumericUpDown numPort;
        private Label label1;
        private System.ComponentModel.IContainer components = null;

        #endregion

        public PU_CONFIG()
        {
            InitializeComponent();
            // The designer code does not hook Load, so PU_CONFIG_Load only runs because of this
            // line. Without it the form would open showing designer defaults for the port and
            // password.
            Load += new System.EventHandler(this.PU_CONFIG_Load);  // Important !!
        }

        private void PU_CONFIG_Load(System.Object sender, System.EventArgs e)
        {
            // If this returns true, setting Checked raises CheckedChanged, because the designer
            // default is false. That handler then rewrites the Run entry with the current
            // executable path.
            checkAutoStart.Checked = RegisterIsChecked("FUSSoap-Apache");        //AutoStart
            //
            // ucitavanje parametara iz privremene memorije
            //
            textBoxPwdConfig.Text = RegParams.PwdConfig;   // password za pristup i update parametara
            // numPort only accepts 1 to 64000, so an iPort outside that range makes this
            // assignment throw ArgumentOutOfRangeException during load.
            numPort.Value = AppParameters.iPort;
        }

        private void button2_Click(object sender, System.EventArgs e)
        {
            AppHelpers.StartOSK();
        }
        private void button1_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void checkAutoStart_CheckedChanged(object sender, System.EventArgs e)
        {
            //registry
            if (checkAutoStart.Checked) RegisterInStartup(true, "FUSSoap-Apache");
            else RegisterInStartup(false, "FUSSoap-Apache");
        }

        private void RegisterInStartup(bool isChecked, string sAppName)
        {
            // CreateSubKey opens the Run key for writing, creating it if needed. The value name is
            // the application name and the data is the full executable path.
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
            if (isChecked)
            {
                registryKey.SetValue(sAppName, Application.ExecutablePath);
            }
            else
            {
                // Passing false means no exception is thrown if the value is already absent, so
                // unticking when no entry exists does nothing.
                registryKey.DeleteValue(sAppName, false);
            }
            registryKey.Close();
        }

        /// <summary>
        /// Returns true only when the Run key exists and holds a non-empty string under sAppName. A
        /// missing key, a missing value or an empty string all give false.
        /// </summary>
        private bool RegisterIsChecked(string sAppName)
        {
            bool bRet = true;
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run\\");
            if (registryKey != null)
            {
               var app =  (string)registryKey.GetValue(sAppName, "");
               if (app.Length == 0)
                  bRet = false;
               registryKey.Close();
            }
            else bRet = false;

            return bRet;
        }

        private void buttonSpremiConf_Click(object sender, EventArgs e)
        {
            // The in-memory port changes before the registry write, so it takes effect for this
            // session even if the key cannot be created.
            AppParameters.iPort = (int)numPort.Value;
            RegistryKey reg_key = Registry.CurrentUser.CreateSubKey("SOFTWARE\\MIVAREL\\FUSOAP\\VER.01");
            if (reg_key != null)
            {
                RegParams.PwdConfig = textBoxPwdConfig.Text;
                // Only the encoded form is written. Program.Main reverses it with DecodeFom and
                // then HexToStr, so those two must stay exact inverses of EncodeTo and StrToHex.
                RegParams.EncodedPwdConfig = AppHelpers.EncodeTo(AppHelpers.StrToHex(RegParams.PwdConfig));
                reg_key.SetValue("PwdConfig", RegParams.EncodedPwdConfig);
                // The port is stored as a string. Program.Main parses it back with int.TryParse
                // and falls back to 41747.
                reg_key.SetValue("sPort", AppParameters.iPort.ToString());
                reg_key.Close();
            }
            else MessageBox.Show("Error - problem sa Registry parametrima ??");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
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
            this.groupBoxCertifikati.Text = "Parametri modula";
            // 
            // buttonSpremiConf
            // 
            this.buttonSpremiConf.Location = new System.Drawing.Point(267, 47);
            this.buttonSpremiConf.Name = "buttonSpremiConf";
            this.buttonSpremiConf.Size = new System.Drawing.Size(48, 23);
            this.buttonSpremiConf.TabIndex = 209;
            this.buttonSpremiConf.Text = "Shrani";
            this.buttonSpremiConf.UseVisualStyleBackColor = true;
            this.buttonSpremiConf.Click += new System.EventHandler(this.buttonSpremiConf_Click);
            // 
            // checkAutoStart
            // 
            this.checkAutoStart.AutoSize = true;
            this.checkAutoStart.Location = new System.Drawing.Point(198, 19);
            this.checkAutoStart.Name = "checkAutoStart";
            this.checkAutoStart.Size = new System.Drawing.Size(200, 17);
            this.checkAutoStart.TabIndex = 0;
            this.checkAutoStart.Text = "Zaženi modul ob zagonu računalnika";
            this.checkAutoStart.UseVisualStyleBackColor = true;
            this.checkAutoStart.CheckedChanged += new System.EventHandler(this.checkAutoStart_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(2, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(90, 13);
            this.label4.TabIndex = 207;
            this.label4.Text = "Nastavitve PWD:";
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
            41747,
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
            this.textBoxPwdConfig.Text = "okNarbanSev";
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
            this.button1.Text = "Izhod ";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(417, 17);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 206;
            this.button2.Text = "Tipkovnica";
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
            this.Text = "Nastavitve";
            this.groupBoxCertifikati.ResumeLayout(false);
            this.groupBoxCertifikati.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
