/*
 * Fills the form from the shared rpar and apar values when it loads and reads the per-user startup
 * entry from the registry. The user can then toggle that entry, save the port and configuration
 * password to the registry, or open a printer dialog for each of seven slots. Each printer button
 * refreshes its read-only text box from rpar after its dialog closes.
 */
using System;
using System.Data;
using Microsoft.Win32;
using System.Windows.Forms;

namespace PRNAndroid
{
    public partial class PU_CONFIG : Form
    {

        public PU_CONFIG()
        {
            this.InitializeComponent();
            // The handler runs after InitializeComponent has built the controls it writes to.
            this.Load += new EventHandler(this.PU_CONFIG_Load);
        }


        private void PU_CONFIG_Load(object sender, EventArgs e)
        {
            
            // Setting Checked to true raises CheckedChanged, which InitializeComponent has already
            // wired, so an existing entry is written again with the current executable path. When
            // the entry is absent the box stays false and no event fires.
            this.checkAutoStart.Checked = this.RegisterIsChecked("FUSSoap-Apache");
            this.textBoxPwdConfig.Text = rpar.PwdConfig;
            // NumericUpDown here accepts only 1 to 64000, so a stored port outside that range
            // makes this assignment throw ArgumentOutOfRangeException.
            this.numPort.Value = apar.iPort;


            this.txtPrn1.Text = rpar.Prn1PrinterName;
            this.txtPrn2.Text = rpar.Prn2PrinterName;
            this.txtPrn3.Text = rpar.Prn3PrinterName;
            this.txtPrn4.Text = rpar.Prn4PrinterName;
            this.txtPrn5.Text = rpar.Prn5PrinterName;
            this.txtPrn6.Text = rpar.Prn6PrinterName;
            this.txtPrn7.Text = rpar.Prn7PrinterName;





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
            // Runs for user clicks and for the change made in PU_CONFIG_Load. It adds or removes
            // the same Run value that RegisterIsChecked reads.
            if (this.checkAutoStart.Checked)
            {
                this.RegisterInStartup(true, "FUSSoap-Apache");
            }
            else
            {
                this.RegisterInStartup(false, "FUSSoap-Apache");
            }
        }

        /// <summary>
        /// CreateSubKey opens the Run key, or makes it when it is missing. Removing a value that is
        /// already absent does nothing.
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
                registryKey.DeleteValue(sAppName, false);
            }
            registryKey.Close();
        }

        /// <summary>
        /// Returns true only when the Run key exists and holds a non-empty value for sAppName. A
        /// missing value yields the "" default from GetValue and so gives false, as does a missing
        /// key.
        /// </summary>
        private bool RegisterIsChecked(string sAppName)
        {
            bool bRet = true;
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run\\");
            if (registryKey != null)
            {
                if ((string)registryKey.GetValue(sAppName, "") == "")
                {
                    bRet = false;
                }
                registryKey.Close();
            }
            else
            {
                bRet = false;
            }
            return bRet;
        }

        private void buttonSpremiConf_Click(object sender, EventArgs e)
        {
            // The port is copied into apar before the registry key is opened, so the in-memory
            // value changes even when nothing is written below.
            apar.iPort = (int)numPort.Value;

            var subKey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\ELNOTRA_DG\xprog\Params");

            if (subKey != null)
            {
                rpar.PwdConfig = this.textBoxPwdConfig.Text;
                // Only the encoded form of the password is written to the registry, while rpar
                // keeps both the plain and encoded text. The port is stored as a string under
                // "sPort".
                rpar.EncodedPwdConfig = utt.EncodeTo(utt.StrToHex(rpar.PwdConfig));

                subKey.SetValue("PwdConfig", rpar.EncodedPwdConfig);
                subKey.SetValue("sPort", apar.iPort.ToString());

                subKey.Close();
            }
            else
            {
                MessageBox.Show("Error - problem sa Registry parametrima ??");
            }
        }

        private void btnPrn1_Click(object sender, EventArgs e)
        {
            // Every printer button follows this pattern with its own slot name, "PRN1" to "PRN7".
            // ShowDialog blocks until the dialog closes, and the text box is then re-read from
            // rpar so the disabled field shows the name rpar now holds.
            PRN_CONFIG pc = new PRN_CONFIG();
            pc.sPrn = "PRN1";
            pc.ShowDialog();
            pc.Dispose();
            txtPrn1.Text = rpar.Prn1PrinterName;
        }

        private void btnPrn2_Click(object sender, EventArgs e)
        {
            PRN_CONFIG pc = new PRN_CONFIG();
            pc.sPrn = "PRN2";
            pc.ShowDialog();
            pc.Dispose();
            txtPrn2.Text = rpar.Prn2PrinterName;
        }

        private void btnPrn3_Click(object sender, EventArgs e)
        {
            PRN_CONFIG pc = new PRN_CONFIG();
            pc.sPrn = "PRN3";
            pc.ShowDialog();
            pc.Dispose();
            txtPrn3.Text = rpar.Prn3PrinterName;
        }
        private void btnPrn4_Click(object sender, EventArgs e)
        {
            PRN_CONFIG pc = new PRN_CONFIG();
            pc.sPrn = "PRN4";
            pc.ShowDialog();
            pc.Dispose();
            txtPrn4.Text = rpar.Prn4PrinterName;
        }
        private void btnPrn5_Click(object sender, EventArgs e)
        {
            PRN_CONFIG pc = new PRN_CONFIG();
            pc.sPrn = "PRN5";
            pc.ShowDialog();
            pc.Dispose();
            txtPrn5.Text = rpar.Prn5PrinterName;
        }
        private void btnPrn6_Click(object sender, EventArgs e)
        {
            PRN_CONFIG pc = new PRN_CONFIG();
            pc.sPrn = "PRN6";
            pc.ShowDialog();
            pc.Dispose();
            txtPrn6.Text = rpar.Prn6PrinterName;
        }

        private void btnPrn7_Click(object sender, EventArgs e)
        {
            PRN_CONFIG pc = new PRN_CONFIG();
            pc.sPrn = "PRN7";
            pc.ShowDialog();
            pc.Dispose();
            txtPrn7.Text = rpar.Prn7PrinterName;
        }
    }
}
