/*
 * Modal password prompt in front of the configuration window. The Confirm button, or Enter in the
 * masked box, compares the entry with RegistryParams.PwdConfig. On a match it shows PU_CONFIG
 * modally, and then the prompt closes. The prompt depends on the caller having set
 * ExportParams.iPwdCall just before it is shown.
 */
using System;
using System.Windows.Forms;

namespace PUSSoapApache
{
    /// <summary>
    /// Password prompt that stands in front of the settings window (a copy of 001's PU_PWD).
    /// </summary>
    public class PU_PWD : Form
    {
        #region inicializacije

        private PictureBox pictureBox1;
        private Button buttonPwd;
        private TextBox textPwd;
        private System.ComponentModel.IContainer components = null;

        #endregion

        public PU_PWD()
        {
            InitializeComponent();
        }

        private void PU_PWD_Load(System.Object sender, System.EventArgs e)
        {
        }


        private void buttonPwd_Click(object sender, EventArgs e)
        {
            // Settings open only when iPwdCall is 1 and the entry exactly equals
            // RegistryParams.PwdConfig. Every exit resets the flag to 0, so each caller must set it
            // again before showing this form.
            if (ExportParams.iPwdCall == 1)
            {
                // The string comparison is exact and case-sensitive, so surrounding spaces or a
                // different letter case count as a wrong password.
                if (textPwd.Text == RegistryParams.PwdConfig)
                {
                    // ShowDialog blocks until the settings window is closed, so the window is
                    // disposed right after that, and this prompt closes only when the settings are
                    // done.
                    PU_CONFIG F3 = new PU_CONFIG();
                    F3.ShowDialog();
                    F3.Dispose();
                }
                else
                    MessageBox.Show("Wrong password");
            }
            ExportParams.iPwdCall = 0;
            this.Close();
        }

        private void textPwd_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r') //Enter key pritisnut, isto je i natisnuti gumb
            {
                e.Handled = true;  // TRUE anulira normalnu obradu od Enter-a
                // The KeyPress sender and arguments are passed straight on; the click handler
                // reads neither of them.
                this.buttonPwd_Click(sender, e);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the child controls are released by the
            // base Form dispose.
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
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.buttonPwd = new System.Windows.Forms.Button();
            this.textPwd = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(-7, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 50);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // buttonPwd
            // 
            this.buttonPwd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.buttonPwd.Location = new System.Drawing.Point(248, 21);
            this.buttonPwd.Name = "buttonPwd";
            this.buttonPwd.Size = new System.Drawing.Size(75, 23);
            this.buttonPwd.TabIndex = 2;
            this.buttonPwd.Text = "Confirm";
            this.buttonPwd.UseVisualStyleBackColor = true;
            this.buttonPwd.Click += new System.EventHandler(this.buttonPwd_Click);
            // 
            // textPwd
            // 
            this.textPwd.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.textPwd.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.textPwd.Location = new System.Drawing.Point(95, 19);
            this.textPwd.MaxLength = 32;
            this.textPwd.Name = "textPwd";
            this.textPwd.PasswordChar = '*';
            this.textPwd.Size = new System.Drawing.Size(147, 26);
            this.textPwd.TabIndex = 1;
            this.textPwd.Text = "";
            this.textPwd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textPwd.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textPwd_KeyPress);
            // 
            // PU_PWD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ClientSize = new System.Drawing.Size(337, 63);
            this.Controls.Add(this.textPwd);
            this.Controls.Add(this.buttonPwd);
            this.Controls.Add(this.pictureBox1);
            this.Icon = global::PUSSoapApache.Properties.Resources.PUSSoap_prod;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PU_PWD";
            this.Text = "Login";
            this.Load += new System.EventHandler(this.PU_PWD_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
