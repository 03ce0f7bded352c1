/*
 * Exercises the printer-side program through its static parameter holders and its forms: BLG
 * database checks against a SQL Server stub, the echo listener, password-guarded settings, the
 * seven printer slots, printer and image choice, and an ESC/POS test page written to a spool
 * folder. The SQL stub and the listener each start on first use and are then shared by every test
 * in the class. Each test instance disposes its own KeptKey over the program's registry key. The
 * last test saves settings through the form and then runs a copy of the program as its own process
 * against them.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using PRNAndroid;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>002_PRNAndroid: the BLG database check, the echo listener, settings, printer slots, test page.</summary>
    public class PrnTests : IDisposable
    {
        const string Key = @"SOFTWARE\ELNOTRA_DG\xprog\Params";
        /// <summary>
        /// xUnit makes a new instance for each test and calls Dispose after it, so this KeptKey for
        /// Key lasts exactly one test.
        /// </summary>
        readonly KeptKey kept = new KeptKey(Key);

        public void Dispose() { kept.Dispose(); }

        /// <summary>The SQL Server stand-in, on a free loopback port.</summary>
        static readonly Lazy<int> sqlPort = new Lazy<int>(() => Net.Listen(TdsStub.Server.Run));

        /// <summary>
        /// Created on first use and shared by every test that reads port; grandParent is set first
        /// so it is already in place when StartListening is handed to Net.Listen.
        /// </summary>
        static readonly Lazy<int> port = new Lazy<int>(() =>
        {
            xpar.grandParent = Net.TempDir("PU-LOG");
            return Net.Listen(new synsocketserver().StartListening);
        });

        /// <summary>
        /// Fills the BLG connection fields and then builds the connection string from them; the
        /// unreachable-database test appends to bpar.sCnstrBlg after this call, so GetConStringBlg
        /// must run last here.
        /// </summary>
        static void Blg(string host)
        {
            bpar.szHostBlg = host;
            bpar.szDatabaseBlg = "BLG";
            bpar.szUidBlg = "blg";
            bpar.szSfrBlg = "tajna";
            utt.GetConStringBlg();
        }

        [Fact]
        public void BlgDatabaseOpensOnTheSqlServer()
        {
            Blg("127.0.0.1," + sqlPort.Value);
            string msg;
            // A result of 0 with an empty message is the success case, with the stub on sqlPort
            // acting as the server.
            Assert.Equal(0, utt.DbCheckOpenBlg(out msg));
            Assert.Equal("", msg);
        }

        [Fact]
        public void UnreachableBlgDatabaseGivesErrorText()
        {
            // No listener is started on the port FreePort gives, so the open should fail; the
            // 2-second Connect Timeout keeps that failure quicker than SqlClient's default of 15
            // seconds.
            Blg("127.0.0.1," + Net.FreePort());
            bpar.sCnstrBlg += ";Connect Timeout=2";
            string msg;
            // Failure shows as a negative return together with non-empty error text.
            Assert.True(utt.DbCheckOpenBlg(out msg) < 0);
            Assert.NotEqual("", msg);
        }

        [Fact]
        public void ListenerSendsEachMessageBackToItsSender()
        {
            // Both messages go to the one shared listener, so it must keep serving after the
            // first; the second holds non-ASCII letters, which compare equal only if the bytes
            // come back unchanged and are read with the same encoding.
            Assert.Equal("prvi<EOF>", Net.Send(port.Value, "prvi<EOF>", Encoding.Default));
            Assert.Equal("drugi račun<EOF>", Net.Send(port.Value, "drugi račun<EOF>", Encoding.Default));
        }

        [Fact]
        public void ConfigurationWithStoredPasswordOpensSettings()
        {
            // These static fields are set before the menu is built so the settings window behind
            // the password prompt shows them; the expected text joins port, password and the Prn2
            // printer name with spaces.
            rpar.PwdConfig = "tajna";
            apar.iPort = 45017;
            rpar.Prn2PrinterName = "POS80";
            string shown = null;
            Ui.ThroughPassword(new ContextMenus().Create(), "Configuration", "tajna",
                f => shown = Ui.PortAndPassword(f) + " " + Ui.Find<TextBox>(f, "txtPrn2").Text);
            Assert.Equal("45017 tajna POS80", shown);
        }

        [Fact]
        public void KeyboardAndAutostartInSettings()
        {
            Ui.Shown(new PU_CONFIG(), Ui.KeyboardAndAutostart);
        }

        [Fact]
        public void PrinterSlotsOpenTheirSettingsAndSaveThem()
        {
            Ui.Shown(new PU_CONFIG(), settings =>
            {
                // Each slot starts with label PRN<n> and skip 3; the loop saves the name Printer
                // <n> and skip n, then checks that the main settings window shows the new name.
                // For example, n = 7 gives Printer 7 with skip 7.
                for (int n = 1; n <= 7; n++)
                {
                    string slot = null;
                    Ui.Modal(() => Ui.Click(settings, "btnPrn" + n), f =>
                    {
                        slot = Ui.Find<Label>(f, "lblPrn").Text + " " + Ui.Find<NumericUpDown>(f, "numSkip").Value;
                        Ui.Find<TextBox>(f, "txtPrinter").Text = "Printer " + n;
                        Ui.Find<NumericUpDown>(f, "numSkip").Value = n;
                        Ui.Click(f, "btnSave");
                        f.Close();
                    });
                    Assert.Equal("PRN" + n + " 3", slot);
                    Assert.Equal("Printer " + n, Ui.Find<TextBox>(settings, "txtPrn" + n).Text);
                }
            });
            // Only slot 7 is read back from the registry: values are stored as strings, and
            // Prn7CutterRow holds 4 though the test never set it, so saving writes that field too.
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key))
            {
                Assert.Equal("Printer 7", k.GetValue("Prn7PrinterName"));
                Assert.Equal("7", k.GetValue("Prn7Skip"));
                Assert.Equal("4", k.GetValue("Prn7CutterRow"));
            }
        }

        [Fact]
        public void ChoosePrinterOpensPrintDialogAndChooseImageShowsItsSize()
        {
            string bmp = Path.Combine(Net.TempDir(), "logo.bmp");
            // The image is 40 wide and 20 high, and the form reports it as 20X40, height before
            // width.
            using (Bitmap b = new Bitmap(40, 20)) b.Save(bmp, System.Drawing.Imaging.ImageFormat.Bmp);
            PRN_CONFIG prn = new PRN_CONFIG();
            prn.sPrn = "PRN1";
            Ui.Shown(prn, f =>
            {
                // Each button must open exactly one modal dialog, which is closed at once so the
                // click can return.
                var dialogs = Ui.Modal(() => Ui.Click(f, "btnChoosePrinter"), d => d.Close());
                Assert.Single(dialogs);
                Ui.Find<TextBox>(f, "txtImage").Text = bmp;
                dialogs = Ui.Modal(() => Ui.Click(f, "btnChooseImage"), d => d.Close());
                Assert.Single(dialogs);
                Assert.Equal("20X40", Ui.Find<Label>(f, "lblResolution").Text);
            });
        }

        [Fact]
        public void TestPageGoesToThePrinterInEscPos()
        {
            // Spooled output goes to a fresh folder named in WINSPOOL_DIR, and the current
            // directory moves there too; the finally restores the directory even if the form
            // throws.
            string dir = Net.TempDir();
            string cwd = Environment.CurrentDirectory;
            Environment.SetEnvironmentVariable("WINSPOOL_DIR", dir);
            Environment.CurrentDirectory = dir;
            PRN_CONFIG prn = new PRN_CONFIG();
            prn.sPrn = "PRN1";
            try
            {
                Ui.Shown(prn, f =>
                {
                    Ui.Find<TextBox>(f, "txtPrinter").Text = "POS58";
                    Ui.Find<TextBox>(f, "txtTestPageText").Text = "Dodatna vrstica";
                    Ui.Find<CheckBox>(f, "chkWithImage").Checked = true;
                    Ui.Click(f, "btnPrintTest");
                });
            }
            finally { Environment.CurrentDirectory = cwd; }
            // The page is read from a file named after the printer entered in the form, POS58.
            byte[] page = File.ReadAllBytes(Path.Combine(dir, "POS58.prn"));
            // Code page 852 maps every byte to one character, so the positions and lengths below
            // count bytes.
            string text = Encoding.GetEncoding(852).GetString(page);
            Assert.StartsWith("\u001B@\u001Bt\x12\u001BR\x0E\u001B!\0\u001B!\x10\u001BE\x01\u001Ba\x01Select font A", text);
            Assert.Contains("čćžšđČĆŽŠĐ\r\n", text);
            Assert.Contains("Dodatna vrstica\r\n", text);
            // The blank 100x50 bitmap scaled to 570 dots: 12 bands of 24 dots, 570 columns of 3 bytes.
            int band = text.IndexOf("\u001B*!\x3A\x02");
            // IndexOf gives -1 when the header is missing, so band > 0 checks both that an image
            // band exists and that text comes before it. The header's last two bytes give the
            // column count low byte first: 0x3A + 0x02 × 256 = 570.
            Assert.True(band > 0);
            // Each band is a 5-byte header, 570 × 3 data bytes and one closing byte, 1716 in all.
            // Integer division lets the shorter trailing commands pass, so the text from band on
            // must be 20592 to 22307 bytes long. Twelve bands follow from a height of 50 scaled by
            // 570/100 to 285 dots, and 285/24 = 11.875 rounded up.
            Assert.Equal(12, (text.Length - band) / (5 + 570 * 3 + 1));
            Assert.EndsWith("\u001B\x33\x1E\u001Bp\0\x19x\u001Bp\x01\x19x\u001Bd\x02\u001DV\0", text);
        }

        /// <summary>
        /// The whole program: BLG settings point at the SQL Server stand-in, Save stores port and
        /// password under the program's key, and the program started from a copy reads them back,
        /// opens the database, makes its folders and echoes a message.
        /// </summary>
        [Fact]
        public void StartOpensBlgReadsSavedPortAndListens()
        {
            // The BLG connection values go straight into the program's registry key for the
            // started copy to read; reading sqlPort.Value starts the SQL stub if no earlier test
            // has.
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
            {
                k.SetValue("host", "127.0.0.1," + sqlPort.Value);
                k.SetValue("database", "BLG");
                k.SetValue("user", "blg");
                k.SetValue("password", "tajna");
            }
            int p = Net.FreePort();
            Ui.Shown(new PU_CONFIG(), f =>
            {
                Ui.Find<NumericUpDown>(f, "numPort").Value = p;
                Ui.Find<TextBox>(f, "textBoxPwdConfig").Text = "nova";
                Ui.Click(f, "buttonSpremiConf");
            });
            // PwdConfig is not stored as plain text: DecodeFom and then HexToStr turn it back into
            // nova.
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key))
                Assert.Equal("nova", utt.HexToStr(utt.DecodeFom((string)k.GetValue("PwdConfig"))));
            string root = Net.TempDir();
            // The copy runs as its own process in a fresh root folder; Kill in the finally ends it
            // even when an assertion fails.
            using (Process proc = Ui.StartCopy(typeof(utt).Assembly, root))
            {
                try
                {
                    // The test connects to the address GetLocalIPAddress reports and allows up to
                    // 30 seconds for the port to accept connections before the folders are
                    // checked.
                    IPAddress ip = IPAddress.Parse(utt.GetLocalIPAddress());
                    Net.WaitFor(() => Net.CanConnect(ip, p), 30000);
                    foreach (string dir in new[] { "PU-IN", "PU-OUT", "PU-LOG" })
                        Assert.True(Directory.Exists(Path.Combine(root, dir)), dir);
                    Assert.Equal("račun<EOF>", Net.Send(ip, p, "račun<EOF>", Encoding.Default));
                    // The send after ResetInMessage must echo the same text, so the program keeps
                    // answering after that step.
                    Net.ResetInMessage(ip, p);
                    Assert.Equal("račun<EOF>", Net.Send(ip, p, "račun<EOF>", Encoding.Default));
                }
                finally { proc.Kill(); }
            }
        }
    }
}
