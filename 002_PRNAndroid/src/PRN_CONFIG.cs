/*
 * Lets the user view, edit and save the settings of one of seven printer slots, PRN1 to PRN7,
 * chosen by sPrn, and print a test page on the chosen printer. On load the slot's values are
 * copied from rpar into the controls, and saving copies them back into rpar and writes them as
 * strings under a key in HKEY_CURRENT_USER. The test page is built from CEscape sequences sent
 * through an LPrinter and can include the shown picture. That picture is saved to a temporary BMP,
 * reloaded by GetBitmapData as a one-bit dot grid scaled to about 570 dots wide, and sent by
 * PrintBitmap as 24-dot bands of ESC/POS bit-image commands. sPrn must be set before the form is
 * shown, because loading and saving both branch on it.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;

#region register
using System.Security.AccessControl;
using System.Security.Permissions;

using Microsoft.Win32;
#endregion register

namespace PRNAndroid
{
    public partial class PRN_CONFIG : Form
    {
        /// <summary>
        /// Slot name, "PRN1" to "PRN7", that the caller sets before showing the form; any other
        /// value makes loading and saving show an error and close the form.
        /// </summary>
        public string sPrn = string.Empty;

        /// <summary>
        /// Created once in the constructor and kept for the life of the form, so a printer picked
        /// with btnChoosePrinter_Click stays set between clicks.
        /// </summary>
        LPrinter lp;
        CEscape esq;

        /// <summary>
        /// InitializeComponent must run before anything touches the controls. The printer name
        /// starts empty and is set later from the dialog or from txtPrinter at print time.
        /// </summary>
        public PRN_CONFIG()
        {
            InitializeComponent();

            lp = new LPrinter();
            esq = new CEscape();
            
            lp.PrinterName = string.Empty;
        }

        private void PRN_CONFIG_Load(object sender, EventArgs e)
        {
            {
                // On an unknown slot ShowPrnParams calls Close, but Close does not stop this
                // handler, so the resource image below is still loaded.
                ShowPrnParams();
            }
            Image bm = Properties.Resources.bmp_test;
            imgTest.Image = bm;
            imgTest.Height = bm.Height;
            imgTest.Width = bm.Width;
            // Height is written before width, so a 200-high, 570-wide image shows as 200X570.
            lblResolution.Text = bm.Height.ToString() + "X" + bm.Width.ToString();
        }

        /// <summary>
        /// Copies the stored settings of the slot named by sPrn into the controls; each branch is
        /// identical except for which rpar members it reads.
        /// </summary>
        private void ShowPrnParams()
        {
            lblPrn.Text = sPrn;

            if (sPrn == "PRN1")
            {
                txtPrinter.Text = rpar.Prn1PrinterName;
                // The combo box is not a drop-down list, so a stored code page that is not one of
                // its listed items still shows as typed text.
                cmbCp.Text = rpar.Prn1CodePage;
                // Assigning NumericUpDown.Value outside Minimum..Maximum throws
                // ArgumentOutOfRangeException; the designer limits are 0–6 for cutter row, 0–20
                // for skip and the default 0–100 for left margin and wait.
                numLeftMargin.Value = rpar.Prn1LeftMargin;
                numSkip.Value = rpar.Prn1Skip;
                numWait.Value = rpar.Prn1Wait;
                numCutterRow.Value = rpar.Prn1CutterRow;
                // Only 0 clears the box; any other stored value, not just 1, checks it.
                if (rpar.Prn1UpperHead == 0)
                {
                    chkUperHeader.Checked = false;
                }
                else
                {
                    chkUperHeader.Checked = true;
                }
            }
            else if (sPrn == "PRN2")
            {
                txtPrinter.Text = rpar.Prn2PrinterName;
                cmbCp.Text = rpar.Prn2CodePage;
                numLeftMargin.Value = rpar.Prn2LeftMargin;
                numSkip.Value = rpar.Prn2Skip;
                numWait.Value = rpar.Prn2Wait;
                numCutterRow.Value = rpar.Prn2CutterRow;
                if (rpar.Prn2UpperHead == 0)
                {
                    chkUperHeader.Checked = false;
                }
                else
                {
                    chkUperHeader.Checked = true;
                }
            }
            else if (sPrn == "PRN3")
            {
                txtPrinter.Text = rpar.Prn3PrinterName;
                cmbCp.Text = rpar.Prn3CodePage;
                numLeftMargin.Value = rpar.Prn3LeftMargin;
                numSkip.Value = rpar.Prn3Skip;
                numWait.Value = rpar.Prn3Wait;
                numCutterRow.Value = rpar.Prn3CutterRow;
                if (rpar.Prn3UpperHead == 0)
                {
                    chkUperHeader.Checked = false;
                }
                else
                {
                    chkUperHeader.Checked = true;
                }
            }
            else if (sPrn == "PRN4")
            {
                txtPrinter.Text = rpar.Prn4PrinterName;
                cmbCp.Text = rpar.Prn4CodePage;
                numLeftMargin.Value = rpar.Prn4LeftMargin;
                numSkip.Value = rpar.Prn4Skip;
                numWait.Value = rpar.Prn4Wait;
                numCutterRow.Value = rpar.Prn4CutterRow;
                if (rpar.Prn4UpperHead == 0)
                {
                    chkUperHeader.Checked = false;
                }
                else
                {
                    chkUperHeader.Checked = true;
                }
            }
            else if (sPrn == "PRN5")
            {
                txtPrinter.Text = rpar.Prn5PrinterName;
                cmbCp.Text = rpar.Prn5CodePage;
                numLeftMargin.Value = rpar.Prn5LeftMargin;
                numSkip.Value = rpar.Prn5Skip;
                numWait.Value = rpar.Prn5Wait;
                numCutterRow.Value = rpar.Prn5CutterRow;
                if (rpar.Prn5UpperHead == 0)
                {
                    chkUperHeader.Checked = false;
                }
                else
                {
                    chkUperHeader.Checked = true;
                }
            }
            else if (sPrn == "PRN6")
            {
                txtPrinter.Text = rpar.Prn6PrinterName;
                cmbCp.Text = rpar.Prn6CodePage;
                numLeftMargin.Value = rpar.Prn6LeftMargin;
                numSkip.Value = rpar.Prn6Skip;
                numWait.Value = rpar.Prn6Wait;
                numCutterRow.Value = rpar.Prn6CutterRow;
                if (rpar.Prn6UpperHead == 0)
                {
                    chkUperHeader.Checked = false;
                }
                else
                {
                    chkUperHeader.Checked = true;
                }
            }
            else if (sPrn == "PRN7")
            {
                txtPrinter.Text = rpar.Prn7PrinterName;
                cmbCp.Text = rpar.Prn7CodePage;
                numLeftMargin.Value = rpar.Prn7LeftMargin;
                numSkip.Value = rpar.Prn7Skip;
                numWait.Value = rpar.Prn7Wait;
                numCutterRow.Value = rpar.Prn7CutterRow;
                if (rpar.Prn7UpperHead == 0)
                {
                    chkUperHeader.Checked = false;
                }
                else
                {
                    chkUperHeader.Checked = true;
                }
            }
            else
            {
                // Reached for an empty or unrecognised slot name; no control is filled.
                MessageBox.Show("Error device: " + sPrn);
                this.Close();
            }
        }

        /// <summary>
        /// Saves the controls into rpar and then into the registry for the slot named by sPrn.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // CreateSubKey opens the key if it exists or creates it, in both cases with write
            // access.
            Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\ELNOTRA_DG\\xprog\\Params");

            if (regKey != null)
            {
                if (sPrn == "PRN1")
                {
                    // rpar is updated before the registry, so code that reads rpar sees the new
                    // values at once, even if a later SetValue call throws.
                    rpar.Prn1PrinterName = txtPrinter.Text;
                    rpar.Prn1CodePage = cmbCp.Text;
                    // Casting decimal to int truncates; the controls keep no decimal places, so
                    // the values are already whole.
                    rpar.Prn1LeftMargin = (int)numLeftMargin.Value;
                    rpar.Prn1Skip = (int)numSkip.Value;
                    rpar.Prn1Wait = (int)numWait.Value;
                    rpar.Prn1CutterRow = (int)numCutterRow.Value;
                    // Stored as 1 or 0, matching the zero test in ShowPrnParams.
                    if (chkUperHeader.Checked) { rpar.Prn1UpperHead = 1; } else { rpar.Prn1UpperHead = 0; }
                    regKey.SetValue("Prn1PrinterName", rpar.Prn1PrinterName);
                    regKey.SetValue("Prn1CodePage", rpar.Prn1CodePage);
                    // Numbers are written with ToString, so they are stored as registry strings
                    // and must be parsed when read back.
                    regKey.SetValue("Prn1LeftMargin", rpar.Prn1LeftMargin.ToString());
                    regKey.SetValue("Prn1Skip", rpar.Prn1Skip.ToString());
                    regKey.SetValue("Prn1Wait", rpar.Prn1Wait.ToString());
                    regKey.SetValue("Prn1CutterRow", rpar.Prn1CutterRow.ToString());
                    regKey.SetValue("Prn1UpperHead", rpar.Prn1UpperHead.ToString());
                }
                else if (sPrn == "PRN2")
                {
                    rpar.Prn2PrinterName = txtPrinter.Text;
                    rpar.Prn2CodePage = cmbCp.Text;
                    rpar.Prn2LeftMargin = (int)numLeftMargin.Value;
                    rpar.Prn2Skip = (int)numSkip.Value;
                    rpar.Prn2Wait = (int)numWait.Value;
                    rpar.Prn2CutterRow = (int)numCutterRow.Value;
                    if (chkUperHeader.Checked) { rpar.Prn2UpperHead = 1; } else { rpar.Prn2UpperHead = 0; }
                    regKey.SetValue("Prn2PrinterName", rpar.Prn2PrinterName);
                    regKey.SetValue("Prn2CodePage", rpar.Prn2CodePage);
                    regKey.SetValue("Prn2LeftMargin", rpar.Prn2LeftMargin.ToString());
                    regKey.SetValue("Prn2Skip", rpar.Prn2Skip.ToString());
                    regKey.SetValue("Prn2Wait", rpar.Prn2Wait.ToString());
                    regKey.SetValue("Prn2CutterRow", rpar.Prn2CutterRow.ToString());
                    regKey.SetValue("Prn2UpperHead", rpar.Prn2UpperHead.ToString());
                }
                else if (sPrn == "PRN3")
                {
                    rpar.Prn3PrinterName = txtPrinter.Text;
                    rpar.Prn3CodePage = cmbCp.Text;
                    rpar.Prn3LeftMargin = (int)numLeftMargin.Value;
                    rpar.Prn3Skip = (int)numSkip.Value;
                    rpar.Prn3Wait = (int)numWait.Value;
                    rpar.Prn3CutterRow = (int)numCutterRow.Value;
                    if (chkUperHeader.Checked) { rpar.Prn3UpperHead = 1; } else { rpar.Prn3UpperHead = 0; }
                    regKey.SetValue("Prn3PrinterName", rpar.Prn3PrinterName);
                    regKey.SetValue("Prn3CodePage", rpar.Prn3CodePage);
                    regKey.SetValue("Prn3LeftMargin", rpar.Prn3LeftMargin.ToString());
                    regKey.SetValue("Prn3Skip", rpar.Prn3Skip.ToString());
                    regKey.SetValue("Prn3Wait", rpar.Prn3Wait.ToString());
                    regKey.SetValue("Prn3CutterRow", rpar.Prn3CutterRow.ToString());
                    regKey.SetValue("Prn3UpperHead", rpar.Prn3UpperHead.ToString());
                }
                else if (sPrn == "PRN4")
                {
                    rpar.Prn4PrinterName = txtPrinter.Text;
                    rpar.Prn4CodePage = cmbCp.Text;
                    rpar.Prn4LeftMargin = (int)numLeftMargin.Value;
                    rpar.Prn4Skip = (int)numSkip.Value;
                    rpar.Prn4Wait = (int)numWait.Value;
                    rpar.Prn4CutterRow = (int)numCutterRow.Value;
                    if (chkUperHeader.Checked) { rpar.Prn4UpperHead = 1; } else { rpar.Prn4UpperHead = 0; }
                    regKey.SetValue("Prn4PrinterName", rpar.Prn4PrinterName);
                    regKey.SetValue("Prn4CodePage", rpar.Prn4CodePage);
                    regKey.SetValue("Prn4LeftMargin", rpar.Prn4LeftMargin.ToString());
                    regKey.SetValue("Prn4Skip", rpar.Prn4Skip.ToString());
                    regKey.SetValue("Prn4Wait", rpar.Prn4Wait.ToString());
                    regKey.SetValue("Prn4CutterRow", rpar.Prn4CutterRow.ToString());
                    regKey.SetValue("Prn4UpperHead", rpar.Prn4UpperHead.ToString());
                }
                else if (sPrn == "PRN5")
                {
                    rpar.Prn5PrinterName = txtPrinter.Text;
                    rpar.Prn5CodePage = cmbCp.Text;
                    rpar.Prn5LeftMargin = (int)numLeftMargin.Value;
                    rpar.Prn5Skip = (int)numSkip.Value;
                    rpar.Prn5Wait = (int)numWait.Value;
                    rpar.Prn5CutterRow = (int)numCutterRow.Value;
                    if (chkUperHeader.Checked) { rpar.Prn5UpperHead = 1; } else { rpar.Prn5UpperHead = 0; }
                    regKey.SetValue("Prn5PrinterName", rpar.Prn5PrinterName);
                    regKey.SetValue("Prn5CodePage", rpar.Prn5CodePage);
                    regKey.SetValue("Prn5LeftMargin", rpar.Prn5LeftMargin.ToString());
                    regKey.SetValue("Prn5Skip", rpar.Prn5Skip.ToString());
                    regKey.SetValue("Prn5Wait", rpar.Prn5Wait.ToString());
                    regKey.SetValue("Prn5CutterRow", rpar.Prn5CutterRow.ToString());
                    regKey.SetValue("Prn5UpperHead", rpar.Prn5UpperHead.ToString());
                }
                else if (sPrn == "PRN6")
                {
                    rpar.Prn6PrinterName = txtPrinter.Text;
                    rpar.Prn6CodePage = cmbCp.Text;
                    rpar.Prn6LeftMargin = (int)numLeftMargin.Value;
                    rpar.Prn6Skip = (int)numSkip.Value;
                    rpar.Prn6Wait = (int)numWait.Value;
                    rpar.Prn6CutterRow = (int)numCutterRow.Value;
                    if (chkUperHeader.Checked) { rpar.Prn6UpperHead = 1; } else { rpar.Prn6UpperHead = 0; }
                    regKey.SetValue("Prn6PrinterName", rpar.Prn6PrinterName);
                    regKey.SetValue("Prn6CodePage", rpar.Prn6CodePage);
                    regKey.SetValue("Prn6LeftMargin", rpar.Prn6LeftMargin.ToString());
                    regKey.SetValue("Prn6Skip", rpar.Prn6Skip.ToString());
                    regKey.SetValue("Prn6Wait", rpar.Prn6Wait.ToString());
                    regKey.SetValue("Prn6CutterRow", rpar.Prn6CutterRow.ToString());
                    regKey.SetValue("Prn6UpperHead", rpar.Prn6UpperHead.ToString());
                }
                else if (sPrn == "PRN7")
                {
                    rpar.Prn7PrinterName = txtPrinter.Text;
                    rpar.Prn7CodePage = cmbCp.Text;
                    rpar.Prn7LeftMargin = (int)numLeftMargin.Value;
                    rpar.Prn7Skip = (int)numSkip.Value;
                    rpar.Prn7Wait = (int)numWait.Value;
                    rpar.Prn7CutterRow = (int)numCutterRow.Value;
                    if (chkUperHeader.Checked) { rpar.Prn7UpperHead = 1; } else { rpar.Prn7UpperHead = 0; }
                    regKey.SetValue("Prn7PrinterName", rpar.Prn7PrinterName);
                    regKey.SetValue("Prn7CodePage", rpar.Prn7CodePage);
                    regKey.SetValue("Prn7LeftMargin", rpar.Prn7LeftMargin.ToString());
                    regKey.SetValue("Prn7Skip", rpar.Prn7Skip.ToString());
                    regKey.SetValue("Prn7Wait", rpar.Prn7Wait.ToString());
                    regKey.SetValue("Prn7CutterRow", rpar.Prn7CutterRow.ToString());
                    regKey.SetValue("Prn7UpperHead", rpar.Prn7UpperHead.ToString());
                }
                else
                {
                    // Nothing is written for an unknown slot; the key is still closed after this
                    // branch.
                    MessageBox.Show("Error device: " + sPrn);
                    this.Close();
                
                }
                // Runs after every slot branch, including the error branch, releasing the key
                // handle.
                regKey.Close();
                
            }
            else
            {
                MessageBox.Show("Error open RegistryKey BLG-a: BlgReg");
                this.Close();
            }
         

        }
        #region IMAGE METHODS
        private void btnChooseImage_Click(object sender, EventArgs e)
        {

            // Only .bmp files are offered.
            OpenFileDialog open = new OpenFileDialog();
            open.Title = "Open BMP File";
            open.Filter = "BMP files|*.bmp";
            open.InitialDirectory = @"C:\";
            if (open.ShowDialog() == DialogResult.OK)
            {
                txtImage.Text = open.FileName;
            }
            open.Dispose();
            // The path is read from the text box even when the dialog was cancelled, so a cancel
            // reloads the previous or hand-typed path, and an empty box leaves the picture
            // unchanged.
            string filename = txtImage.Text.Trim();
            if (filename.Length > 0)
            {
                // Image.FromFile keeps the file open while the image is in use, and a file that is
                // not a valid image throws here. The image shown before is released.
                Image bm = Image.FromFile(filename);
                Image old = imgTest.Image;
                imgTest.Image = bm;
                // The old image is disposed only after the PictureBox holds the new one, so the
                // control never paints a disposed image.
                if (old != null) old.Dispose();
                imgTest.Height = bm.Height;
                imgTest.Width = bm.Width;
                lblResolution.Text = bm.Height.ToString() + "X" + bm.Width.ToString();
            }
        }

        /// <summary>
        /// Dot grid in row-major order: Dots[y * Width + x] is true where a black dot is to be
        /// printed, and Dots.Length equals Width * Height.
        /// </summary>
        public class BitmapData
        {
            public BitArray Dots { get; set; }

            public int Height { get; set; }

            public int Width { get; set; }
        }

        /// <summary>
        /// Loads a bitmap, scales it so its width is about 570 dots, and turns every scaled pixel
        /// into one dot bit by brightness.
        /// </summary>
        public BitmapData GetBitmapData(string bmpFileName)
        {
            // The using block disposes the bitmap before returning, which releases the file lock
            // that Image.FromFile holds.
            using (var bitmap = (Bitmap)Image.FromFile(bmpFileName))
            {
                var threshold = 127;
                var index = 0;
                // Target width in dots; scale stretches or shrinks the source to it. A 285x100
                // image gives scale 2.0, a 570x200 grid and 114000 bits; a 1140-wide image gives
                // 0.5 and is halved.
                double multiplier = 570;
                double scale = multiplier / bitmap.Width;
                int xheight = (int)(bitmap.Height * scale);
                int xwidth = (int)(bitmap.Width * scale);
                var dimensions = xwidth * xheight;
                var dots = new BitArray(dimensions);

                for (var y = 0; y < xheight; y++)
                {
                    for (var x = 0; x < xwidth; x++)
                    {
                        // Nearest-neighbour sampling: each target dot reads the source pixel at
                        // its position divided by scale, so with scale 2.0 target x 5 reads source
                        // x 2.
                        var _x = (int)(x / scale);
                        var _y = (int)(y / scale);
                        var color = bitmap.GetPixel(_x, _y);
                        // Weighted grey level with weights 0.3, 0.59 and 0.11. Pure red (255,0,0)
                        // gives 76, below the threshold, so it prints; white gives 255 and stays
                        // blank.
                        var luminance = (int)(color.R * 0.3 + color.G * 0.59 + color.B * 0.11);
                        dots[index] = (luminance < threshold);
                        index++;
                    }
                }

                // Width and Height use the same expressions as xwidth and xheight, keeping
                // Dots.Length equal to Width * Height for PrintBitmap's index checks.
                return new BitmapData()
                {
                    Dots = dots,
                    Height = (int)(bitmap.Height * scale),
                    Width = (int)(bitmap.Width * scale)
                };
            }
        }
        #endregion IMAGE METHODS
        #region Print methods
        /// <summary>
        /// Whatever LPrinter leaves in PrinterName after its chooser is copied into the text box;
        /// the box stays editable, and its text is what printing uses.
        /// </summary>
        private void btnChoosePrinter_Click(object sender, EventArgs e)
        {
            lp.ChoosePrinter();
            txtPrinter.Text = lp.PrinterName;
        }

        /// <summary>
        /// Prints a fixed test page, in order: reset and code page, a double-height bold heading,
        /// fixed text with accented letters, the optional user text, the optional image, drawer
        /// pulses, a paper feed and a cut.
        /// </summary>
        private void btnPrintTest_Click(object sender, EventArgs e)
        {
            // Relative path, so the file lands in the process's current directory and is
            // overwritten on each print.
            string tmpImage = "test_image.bmp";
            if (chkWithImage.Checked)
            {
                try
                {
                    if (imgTest.Image != null)
                    {
                        // The shown picture is written to disk because PrintBitmap reads the image
                        // from a file path.
                        imgTest.Image.Save(tmpImage);
                    }
                    else
                    {
                        MessageBox.Show("No any image.. ??");
                        return;
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("There was a problem saving the image file file.. Check the file permissions.");
                    return;
                }
            }
            //put choosen printer
            lp.PrinterName = txtPrinter.Text.Trim();
            //open printer
            if (!lp.Open("Test Page")) return;

            // Code page and fonts are sent before any text so the following lines use them.
            lp.Print(esq.InitializePrinter() + esq.SelectCP852() + esq.SetEXYuFont() + esq.SetNormalFont());
            lp.Print(esq.SetDoubleHeightFontA() + esq.BoldON() + esq.PrintCenterText() + "Select font A and print bolded double height" + "\r\n");
            lp.Print(esq.SetNormalFont());
            lp.Print("This text is sent to a line printer\r\n");
            lp.Print("===================================\r\n");
            // These accented letters are printed with the code page selected in the first Print
            // call, so they show whether that selection matches the printer.
            lp.Print("čćžšđČĆŽŠĐčćžšđČĆŽŠĐčćžšđČĆŽŠĐčćžšđČĆŽŠĐ" + "\r\n");
            // Trimmed text is added only when something remains after trimming; an empty box adds
            // no line.
            if (txtTestPageText.Text.Trim().Length>0) { lp.Print(txtTestPageText.Text.Trim() + "\r\n"); }

            if (chkWithImage.Checked)
            {
                // PrintBitmap sends its own ESC @ reset, so fonts and styles set above do not
                // carry into the image.
                PrintBitmap(tmpImage);
            }

            // Both drawer sequences are sent, one after the other.
            lp.Print(esq.OpenCashDrawer2Pin());
            lp.Print(esq.OpenCashDrawer5Pin());

            // The feed comes before the cut, so the paper advances past the last printed line
            // before it is cut.
            lp.Print(esq.PrintAndFeedPaper(2));
            lp.Print(esq.CutPaper());

            lp.Close();

        }
        #endregion
        /// <summary>
        /// Sends the image in the given file as ESC/POS bit-image bands through PrintByte; a
        /// missing file returns null and prints nothing.
        /// </summary>
        private string PrintBitmap(string sFileBmp)
        {
            if (!File.Exists(sFileBmp))
            {
                return null;
            }

            string rqS = "";

            var data = GetBitmapData(sFileBmp);
            var dots = data.Dots;
            var width = (BitConverter.GetBytes(data.Width));

            int offset = 0;
            var stream = new MemoryStream();

            // ESC @ resets the printer to its power-on settings before the image.
            lp.PrintByte(0x1B); lp.PrintByte(0x40);

            //set line height 24
            lp.PrintByte(0x1B); lp.PrintByte(0x33); lp.PrintByte(24);


            #region Read Bitmap bytearray and send
            while (offset < data.Height)
            {
                // ESC * with mode 33 selects 24-dot double density; the next two bytes are the
                // column count, low byte first as BitConverter gives it on little-endian machines,
                // so 570 is sent as 0x3A, 0x02.
                lp.PrintByte(0x1B); lp.PrintByte(0x2A); lp.PrintByte(33); lp.PrintByte(width[0]); lp.PrintByte(width[1]);

                for (var x = 0; x < data.Width; ++x)
                {
                    // Three bytes per column make one 24-dot-high slice.
                    for (var k = 0; k < 3; ++k)
                    {
                        byte slice = 0;
                        for (var b = 0; b < 8; ++b)
                        {
                            // Because offset is a multiple of 24, y % 8 equals b, so the top dot
                            // of each byte goes to bit 7. Example: offset 24, k 1, b 2 gives y =
                            // 34.
                            var y = (((offset / 8) + k) * 8) + b;

                            var i = (y * data.Width) + x;
                            bool v = false;
                            // Rows past the end of the grid stay blank. With a height of 200 the
                            // last band starts at row 192, and rows 200 to 215 are padded with
                            // white.
                            if (i < dots.Length)
                            {
                                v = dots[i];
                            }
                            slice |= (byte)((v ? 1 : 0) << (7 - (y % 8)));
                        }
                        lp.PrintByte(slice);
                    }
                }
                // Advances by 24 rows, the 3 bytes times 8 dots sent for each column in this band.
                offset += 24;
                // The line feed prints the band and moves the paper by the 24-dot spacing set
                // above, so consecutive bands meet without gaps.
                lp.PrintByte(0x0A);
            }
            #endregion Read Bitmap bytearray and send

            // Restore the line spacing to the default of 30 dots
            lp.PrintByte(0x1B); lp.PrintByte(0x33); lp.PrintByte(30);

            var dt = stream.ToArray();
            string rS = System.Text.Encoding.Default.GetString(dt);

            rqS = rqS + rS;

            return rqS;

        }

    }
}
