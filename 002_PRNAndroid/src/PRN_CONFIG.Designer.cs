namespace PRNAndroid
{
    partial class PRN_CONFIG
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
            this.btnChoosePrinter = new System.Windows.Forms.Button();
            this.txtPrinter = new System.Windows.Forms.TextBox();
            this.grpPrinter = new System.Windows.Forms.GroupBox();
            this.lblCutterRow = new System.Windows.Forms.Label();
            this.numCutterRow = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.numWait = new System.Windows.Forms.NumericUpDown();
            this.chkUperHeader = new System.Windows.Forms.CheckBox();
            this.lblSkip = new System.Windows.Forms.Label();
            this.numSkip = new System.Windows.Forms.NumericUpDown();
            this.lblLeftMargin = new System.Windows.Forms.Label();
            this.cblCP = new System.Windows.Forms.Label();
            this.numLeftMargin = new System.Windows.Forms.NumericUpDown();
            this.cmbCp = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblPrn = new System.Windows.Forms.Label();
            this.grpTestPrinter = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTestPageText = new System.Windows.Forms.TextBox();
            this.btnChooseImage = new System.Windows.Forms.Button();
            this.txtImage = new System.Windows.Forms.TextBox();
            this.chkWithImage = new System.Windows.Forms.CheckBox();
            this.btnPrintTest = new System.Windows.Forms.Button();
            this.imgTest = new System.Windows.Forms.PictureBox();
            this.lblResolution = new System.Windows.Forms.Label();
            this.grpPrinter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCutterRow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWait)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSkip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLeftMargin)).BeginInit();
            this.grpTestPrinter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgTest)).BeginInit();
            this.SuspendLayout();
            // 
            // btnChoosePrinter
            // 
            this.btnChoosePrinter.Location = new System.Drawing.Point(6, 37);
            this.btnChoosePrinter.Name = "btnChoosePrinter";
            this.btnChoosePrinter.Size = new System.Drawing.Size(89, 24);
            this.btnChoosePrinter.TabIndex = 1;
            this.btnChoosePrinter.Text = "Choose printer";
            this.btnChoosePrinter.UseVisualStyleBackColor = true;
            this.btnChoosePrinter.Click += new System.EventHandler(this.btnChoosePrinter_Click);
            // 
            // txtPrinter
            // 
            this.txtPrinter.Location = new System.Drawing.Point(101, 40);
            this.txtPrinter.Name = "txtPrinter";
            this.txtPrinter.Size = new System.Drawing.Size(677, 20);
            this.txtPrinter.TabIndex = 3;
            // 
            // grpPrinter
            // 
            this.grpPrinter.BackColor = System.Drawing.SystemColors.Info;
            this.grpPrinter.Controls.Add(this.lblCutterRow);
            this.grpPrinter.Controls.Add(this.numCutterRow);
            this.grpPrinter.Controls.Add(this.label1);
            this.grpPrinter.Controls.Add(this.numWait);
            this.grpPrinter.Controls.Add(this.chkUperHeader);
            this.grpPrinter.Controls.Add(this.lblSkip);
            this.grpPrinter.Controls.Add(this.numSkip);
            this.grpPrinter.Controls.Add(this.lblLeftMargin);
            this.grpPrinter.Controls.Add(this.cblCP);
            this.grpPrinter.Controls.Add(this.numLeftMargin);
            this.grpPrinter.Controls.Add(this.cmbCp);
            this.grpPrinter.Controls.Add(this.btnSave);
            this.grpPrinter.Controls.Add(this.lblPrn);
            this.grpPrinter.Controls.Add(this.btnChoosePrinter);
            this.grpPrinter.Controls.Add(this.txtPrinter);
            this.grpPrinter.Location = new System.Drawing.Point(10, 12);
            this.grpPrinter.Name = "grpPrinter";
            this.grpPrinter.Size = new System.Drawing.Size(784, 157);
            this.grpPrinter.TabIndex = 4;
            this.grpPrinter.TabStop = false;
            this.grpPrinter.Text = "Printer: ";
            // 
            // lblCutterRow
            // 
            this.lblCutterRow.AutoSize = true;
            this.lblCutterRow.Location = new System.Drawing.Point(255, 97);
            this.lblCutterRow.Name = "lblCutterRow";
            this.lblCutterRow.Size = new System.Drawing.Size(63, 13);
            this.lblCutterRow.TabIndex = 16;
            this.lblCutterRow.Text = "Cutter Row:";
            // 
            // numCutterRow
            // 
            this.numCutterRow.Location = new System.Drawing.Point(322, 95);
            this.numCutterRow.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numCutterRow.Name = "numCutterRow";
            this.numCutterRow.Size = new System.Drawing.Size(78, 20);
            this.numCutterRow.TabIndex = 15;
            this.numCutterRow.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(286, 123);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = "Wait:";
            // 
            // numWait
            // 
            this.numWait.Location = new System.Drawing.Point(322, 121);
            this.numWait.Name = "numWait";
            this.numWait.Size = new System.Drawing.Size(78, 20);
            this.numWait.TabIndex = 13;
            // 
            // chkUperHeader
            // 
            this.chkUperHeader.AutoSize = true;
            this.chkUperHeader.Checked = true;
            this.chkUperHeader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUperHeader.Location = new System.Drawing.Point(470, 96);
            this.chkUperHeader.Name = "chkUperHeader";
            this.chkUperHeader.Size = new System.Drawing.Size(93, 17);
            this.chkUperHeader.TabIndex = 12;
            this.chkUperHeader.Text = "Upper Header";
            this.chkUperHeader.UseVisualStyleBackColor = true;
            // 
            // lblSkip
            // 
            this.lblSkip.AutoSize = true;
            this.lblSkip.Location = new System.Drawing.Point(65, 123);
            this.lblSkip.Name = "lblSkip";
            this.lblSkip.Size = new System.Drawing.Size(31, 13);
            this.lblSkip.TabIndex = 11;
            this.lblSkip.Text = "Skip:";
            // 
            // numSkip
            // 
            this.numSkip.Location = new System.Drawing.Point(101, 121);
            this.numSkip.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numSkip.Name = "numSkip";
            this.numSkip.Size = new System.Drawing.Size(79, 20);
            this.numSkip.TabIndex = 10;
            this.numSkip.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // lblLeftMargin
            // 
            this.lblLeftMargin.AutoSize = true;
            this.lblLeftMargin.Location = new System.Drawing.Point(35, 97);
            this.lblLeftMargin.Name = "lblLeftMargin";
            this.lblLeftMargin.Size = new System.Drawing.Size(63, 13);
            this.lblLeftMargin.TabIndex = 9;
            this.lblLeftMargin.Text = "Left Margin:";
            // 
            // cblCP
            // 
            this.cblCP.AutoSize = true;
            this.cblCP.Location = new System.Drawing.Point(34, 71);
            this.cblCP.Name = "cblCP";
            this.cblCP.Size = new System.Drawing.Size(63, 13);
            this.cblCP.TabIndex = 8;
            this.cblCP.Text = "Code Page:";
            // 
            // numLeftMargin
            // 
            this.numLeftMargin.Location = new System.Drawing.Point(102, 95);
            this.numLeftMargin.Name = "numLeftMargin";
            this.numLeftMargin.Size = new System.Drawing.Size(78, 20);
            this.numLeftMargin.TabIndex = 7;
            // 
            // cmbCp
            // 
            this.cmbCp.FormattingEnabled = true;
            this.cmbCp.Items.AddRange(new object[] {
            "852",
            "437",
            "1250",
            "Default"});
            this.cmbCp.Location = new System.Drawing.Point(101, 68);
            this.cmbCp.Name = "cmbCp";
            this.cmbCp.Size = new System.Drawing.Size(121, 21);
            this.cmbCp.TabIndex = 6;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(612, 116);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(157, 25);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "Save printer configuration";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblPrn
            // 
            this.lblPrn.AutoSize = true;
            this.lblPrn.Location = new System.Drawing.Point(105, 21);
            this.lblPrn.Name = "lblPrn";
            this.lblPrn.Size = new System.Drawing.Size(40, 13);
            this.lblPrn.TabIndex = 4;
            this.lblPrn.Text = "Printer:";
            // 
            // grpTestPrinter
            // 
            this.grpTestPrinter.BackColor = System.Drawing.SystemColors.Info;
            this.grpTestPrinter.Controls.Add(this.lblResolution);
            this.grpTestPrinter.Controls.Add(this.label2);
            this.grpTestPrinter.Controls.Add(this.txtTestPageText);
            this.grpTestPrinter.Controls.Add(this.btnChooseImage);
            this.grpTestPrinter.Controls.Add(this.txtImage);
            this.grpTestPrinter.Controls.Add(this.chkWithImage);
            this.grpTestPrinter.Controls.Add(this.btnPrintTest);
            this.grpTestPrinter.Controls.Add(this.imgTest);
            this.grpTestPrinter.Location = new System.Drawing.Point(13, 174);
            this.grpTestPrinter.Name = "grpTestPrinter";
            this.grpTestPrinter.Size = new System.Drawing.Size(781, 376);
            this.grpTestPrinter.TabIndex = 5;
            this.grpTestPrinter.TabStop = false;
            this.grpTestPrinter.Text = "Test printer";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(434, 311);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(123, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Text to add to test page:";
            // 
            // txtTestPageText
            // 
            this.txtTestPageText.Location = new System.Drawing.Point(437, 50);
            this.txtTestPageText.Multiline = true;
            this.txtTestPageText.Name = "txtTestPageText";
            this.txtTestPageText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtTestPageText.Size = new System.Drawing.Size(329, 258);
            this.txtTestPageText.TabIndex = 8;
            this.txtTestPageText.WordWrap = false;
            // 
            // btnChooseImage
            // 
            this.btnChooseImage.Location = new System.Drawing.Point(17, 345);
            this.btnChooseImage.Name = "btnChooseImage";
            this.btnChooseImage.Size = new System.Drawing.Size(89, 24);
            this.btnChooseImage.TabIndex = 7;
            this.btnChooseImage.Text = "Choose image";
            this.btnChooseImage.UseVisualStyleBackColor = true;
            this.btnChooseImage.Click += new System.EventHandler(this.btnChooseImage_Click);
            // 
            // txtImage
            // 
            this.txtImage.Location = new System.Drawing.Point(112, 347);
            this.txtImage.Name = "txtImage";
            this.txtImage.Size = new System.Drawing.Size(663, 20);
            this.txtImage.TabIndex = 6;
            // 
            // chkWithImage
            // 
            this.chkWithImage.AutoSize = true;
            this.chkWithImage.Location = new System.Drawing.Point(609, 24);
            this.chkWithImage.Name = "chkWithImage";
            this.chkWithImage.Size = new System.Drawing.Size(147, 17);
            this.chkWithImage.TabIndex = 5;
            this.chkWithImage.Text = "Print test page with image";
            this.chkWithImage.UseVisualStyleBackColor = true;
            // 
            // btnPrintTest
            // 
            this.btnPrintTest.Location = new System.Drawing.Point(437, 19);
            this.btnPrintTest.Name = "btnPrintTest";
            this.btnPrintTest.Size = new System.Drawing.Size(157, 25);
            this.btnPrintTest.TabIndex = 4;
            this.btnPrintTest.Text = "Print test page";
            this.btnPrintTest.UseVisualStyleBackColor = true;
            this.btnPrintTest.Click += new System.EventHandler(this.btnPrintTest_Click);
            // 
            // imgTest
            // 
            this.imgTest.Location = new System.Drawing.Point(17, 19);
            this.imgTest.Name = "imgTest";
            this.imgTest.Size = new System.Drawing.Size(403, 305);
            this.imgTest.TabIndex = 0;
            this.imgTest.TabStop = false;
            // 
            // lblResolution
            // 
            this.lblResolution.AutoSize = true;
            this.lblResolution.Location = new System.Drawing.Point(148, 327);
            this.lblResolution.Name = "lblResolution";
            this.lblResolution.Size = new System.Drawing.Size(14, 13);
            this.lblResolution.TabIndex = 13;
            this.lblResolution.Text = "X";
            // 
            // PRN_CONFIG
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 553);
            this.Controls.Add(this.grpTestPrinter);
            this.Controls.Add(this.grpPrinter);
            this.Name = "PRN_CONFIG";
            this.Text = "Printer configuration: ";
            this.Load += new System.EventHandler(this.PRN_CONFIG_Load);
            this.grpPrinter.ResumeLayout(false);
            this.grpPrinter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCutterRow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWait)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSkip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLeftMargin)).EndInit();
            this.grpTestPrinter.ResumeLayout(false);
            this.grpTestPrinter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgTest)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnChoosePrinter;
        private System.Windows.Forms.TextBox txtPrinter;
        private System.Windows.Forms.GroupBox grpPrinter;
        private System.Windows.Forms.GroupBox grpTestPrinter;
        private System.Windows.Forms.PictureBox imgTest;
        private System.Windows.Forms.CheckBox chkWithImage;
        private System.Windows.Forms.Button btnPrintTest;
        private System.Windows.Forms.Label lblPrn;
        private System.Windows.Forms.Button btnChooseImage;
        private System.Windows.Forms.TextBox txtImage;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.TextBox txtTestPageText;
        private System.Windows.Forms.Label cblCP;
        private System.Windows.Forms.NumericUpDown numLeftMargin;
        private System.Windows.Forms.ComboBox cmbCp;
        private System.Windows.Forms.Label lblLeftMargin;
        private System.Windows.Forms.Label lblSkip;
        private System.Windows.Forms.NumericUpDown numSkip;
        private System.Windows.Forms.CheckBox chkUperHeader;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numWait;
        private System.Windows.Forms.Label lblCutterRow;
        private System.Windows.Forms.NumericUpDown numCutterRow;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblResolution;
    }
}
