namespace PRNAndroid
{
    partial class PU_CONFIG
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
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
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnPrn1;
        private System.Windows.Forms.TextBox txtPrn2;
        private System.Windows.Forms.Button btnPrn2;
        private System.Windows.Forms.TextBox txtPrn1;
        private System.Windows.Forms.Button btnPrn3;
        private System.Windows.Forms.TextBox txtPrn7;
        private System.Windows.Forms.Button btnPrn7;
        private System.Windows.Forms.TextBox txtPrn6;
        private System.Windows.Forms.Button btnPrn6;
        private System.Windows.Forms.TextBox txtPrn5;
        private System.Windows.Forms.Button btnPrn5;
        private System.Windows.Forms.TextBox txtPrn4;
        private System.Windows.Forms.Button btnPrn4;
        private System.Windows.Forms.TextBox txtPrn3;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtPrn7 = new System.Windows.Forms.TextBox();
            this.btnPrn7 = new System.Windows.Forms.Button();
            this.txtPrn6 = new System.Windows.Forms.TextBox();
            this.btnPrn6 = new System.Windows.Forms.Button();
            this.txtPrn5 = new System.Windows.Forms.TextBox();
            this.btnPrn5 = new System.Windows.Forms.Button();
            this.txtPrn4 = new System.Windows.Forms.TextBox();
            this.btnPrn4 = new System.Windows.Forms.Button();
            this.txtPrn3 = new System.Windows.Forms.TextBox();
            this.btnPrn3 = new System.Windows.Forms.Button();
            this.txtPrn2 = new System.Windows.Forms.TextBox();
            this.btnPrn2 = new System.Windows.Forms.Button();
            this.txtPrn1 = new System.Windows.Forms.TextBox();
            this.btnPrn1 = new System.Windows.Forms.Button();
            this.groupBoxCertifikati.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
            this.groupBox1.SuspendLayout();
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
            this.groupBoxCertifikati.Size = new System.Drawing.Size(530, 87);
            this.groupBoxCertifikati.TabIndex = 0;
            this.groupBoxCertifikati.TabStop = false;
            this.groupBoxCertifikati.Text = "Module params";
            // 
            // buttonSpremiConf
            // 
            this.buttonSpremiConf.Location = new System.Drawing.Point(452, 51);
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
            this.checkAutoStart.Location = new System.Drawing.Point(214, 17);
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
            45017,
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
            this.textBoxPwdConfig.Text = "CONFIG_PASSWORD";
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
            this.button1.Location = new System.Drawing.Point(538, 52);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 204;
            this.button1.Text = "Exit";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(538, 17);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 206;
            this.button2.Text = "Keyboard";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Info;
            this.groupBox1.Controls.Add(this.txtPrn7);
            this.groupBox1.Controls.Add(this.btnPrn7);
            this.groupBox1.Controls.Add(this.txtPrn6);
            this.groupBox1.Controls.Add(this.btnPrn6);
            this.groupBox1.Controls.Add(this.txtPrn5);
            this.groupBox1.Controls.Add(this.btnPrn5);
            this.groupBox1.Controls.Add(this.txtPrn4);
            this.groupBox1.Controls.Add(this.btnPrn4);
            this.groupBox1.Controls.Add(this.txtPrn3);
            this.groupBox1.Controls.Add(this.btnPrn3);
            this.groupBox1.Controls.Add(this.txtPrn2);
            this.groupBox1.Controls.Add(this.btnPrn2);
            this.groupBox1.Controls.Add(this.txtPrn1);
            this.groupBox1.Controls.Add(this.btnPrn1);
            this.groupBox1.Location = new System.Drawing.Point(2, 95);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(611, 227);
            this.groupBox1.TabIndex = 207;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "POS Printers";
            // 
            // txtPrn7
            // 
            this.txtPrn7.Enabled = false;
            this.txtPrn7.Location = new System.Drawing.Point(91, 194);
            this.txtPrn7.Name = "txtPrn7";
            this.txtPrn7.Size = new System.Drawing.Size(511, 20);
            this.txtPrn7.TabIndex = 20;
            // 
            // btnPrn7
            // 
            this.btnPrn7.Location = new System.Drawing.Point(10, 192);
            this.btnPrn7.Name = "btnPrn7";
            this.btnPrn7.Size = new System.Drawing.Size(75, 23);
            this.btnPrn7.TabIndex = 19;
            this.btnPrn7.Text = "PRN 7";
            this.btnPrn7.UseVisualStyleBackColor = true;
            this.btnPrn7.Click += new System.EventHandler(this.btnPrn7_Click);
            // 
            // txtPrn6
            // 
            this.txtPrn6.Enabled = false;
            this.txtPrn6.Location = new System.Drawing.Point(91, 165);
            this.txtPrn6.Name = "txtPrn6";
            this.txtPrn6.Size = new System.Drawing.Size(511, 20);
            this.txtPrn6.TabIndex = 18;
            // 
            // btnPrn6
            // 
            this.btnPrn6.Location = new System.Drawing.Point(10, 163);
            this.btnPrn6.Name = "btnPrn6";
            this.btnPrn6.Size = new System.Drawing.Size(75, 23);
            this.btnPrn6.TabIndex = 17;
            this.btnPrn6.Text = "PRN 6";
            this.btnPrn6.UseVisualStyleBackColor = true;
            this.btnPrn6.Click += new System.EventHandler(this.btnPrn6_Click);
            // 
            // txtPrn5
            // 
            this.txtPrn5.Enabled = false;
            this.txtPrn5.Location = new System.Drawing.Point(91, 136);
            this.txtPrn5.Name = "txtPrn5";
            this.txtPrn5.Size = new System.Drawing.Size(511, 20);
            this.txtPrn5.TabIndex = 16;
            // 
            // btnPrn5
            // 
            this.btnPrn5.Location = new System.Drawing.Point(10, 134);
            this.btnPrn5.Name = "btnPrn5";
            this.btnPrn5.Size = new System.Drawing.Size(75, 23);
            this.btnPrn5.TabIndex = 15;
            this.btnPrn5.Text = "PRN 5";
            this.btnPrn5.UseVisualStyleBackColor = true;
            this.btnPrn5.Click += new System.EventHandler(this.btnPrn5_Click);
            // 
            // txtPrn4
            // 
            this.txtPrn4.Enabled = false;
            this.txtPrn4.Location = new System.Drawing.Point(91, 107);
            this.txtPrn4.Name = "txtPrn4";
            this.txtPrn4.Size = new System.Drawing.Size(511, 20);
            this.txtPrn4.TabIndex = 14;
            // 
            // btnPrn4
            // 
            this.btnPrn4.Location = new System.Drawing.Point(10, 105);
            this.btnPrn4.Name = "btnPrn4";
            this.btnPrn4.Size = new System.Drawing.Size(75, 23);
            this.btnPrn4.TabIndex = 13;
            this.btnPrn4.Text = "PRN 4";
            this.btnPrn4.UseVisualStyleBackColor = true;
            this.btnPrn4.Click += new System.EventHandler(this.btnPrn4_Click);
            // 
            // txtPrn3
            // 
            this.txtPrn3.Enabled = false;
            this.txtPrn3.Location = new System.Drawing.Point(91, 78);
            this.txtPrn3.Name = "txtPrn3";
            this.txtPrn3.Size = new System.Drawing.Size(511, 20);
            this.txtPrn3.TabIndex = 12;
            // 
            // btnPrn3
            // 
            this.btnPrn3.Location = new System.Drawing.Point(10, 76);
            this.btnPrn3.Name = "btnPrn3";
            this.btnPrn3.Size = new System.Drawing.Size(75, 23);
            this.btnPrn3.TabIndex = 11;
            this.btnPrn3.Text = "PRN 3";
            this.btnPrn3.UseVisualStyleBackColor = true;
            this.btnPrn3.Click += new System.EventHandler(this.btnPrn3_Click);
            // 
            // txtPrn2
            // 
            this.txtPrn2.Enabled = false;
            this.txtPrn2.Location = new System.Drawing.Point(91, 49);
            this.txtPrn2.Name = "txtPrn2";
            this.txtPrn2.Size = new System.Drawing.Size(511, 20);
            this.txtPrn2.TabIndex = 10;
            // 
            // btnPrn2
            // 
            this.btnPrn2.Location = new System.Drawing.Point(10, 47);
            this.btnPrn2.Name = "btnPrn2";
            this.btnPrn2.Size = new System.Drawing.Size(75, 23);
            this.btnPrn2.TabIndex = 9;
            this.btnPrn2.Text = "PRN 2";
            this.btnPrn2.UseVisualStyleBackColor = true;
            this.btnPrn2.Click += new System.EventHandler(this.btnPrn2_Click);
            // 
            // txtPrn1
            // 
            this.txtPrn1.Enabled = false;
            this.txtPrn1.Location = new System.Drawing.Point(91, 19);
            this.txtPrn1.Name = "txtPrn1";
            this.txtPrn1.Size = new System.Drawing.Size(511, 20);
            this.txtPrn1.TabIndex = 8;
            // 
            // btnPrn1
            // 
            this.btnPrn1.Location = new System.Drawing.Point(10, 17);
            this.btnPrn1.Name = "btnPrn1";
            this.btnPrn1.Size = new System.Drawing.Size(75, 23);
            this.btnPrn1.TabIndex = 7;
            this.btnPrn1.Text = "PRN 1";
            this.btnPrn1.UseVisualStyleBackColor = true;
            this.btnPrn1.Click += new System.EventHandler(this.btnPrn1_Click);
            // 
            // PU_CONFIG
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ClientSize = new System.Drawing.Size(616, 324);
            this.Controls.Add(this.groupBox1);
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
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
