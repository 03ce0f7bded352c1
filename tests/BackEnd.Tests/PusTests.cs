/*
 * Exercises the fiscal SOAP program: its TCP listener refusing receipt and premises messages for
 * an unlicensed OIB, the premises request built behind that check from D160–D165 records, and its
 * password-guarded tray windows. Record strings are fixed-width constants shared by the tests, the
 * listener starts once on first use, and a KeptKey is disposed after each test. Premises drives
 * the record parsers and CallPprostor directly and returns AppParams.sRetMsg, which the XML tests
 * parse with the tns namespace. The last test runs a copy of the program as its own process, using
 * settings saved through the form.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using PUSSoapApache;
using PUSSoapApache.Fiscalization;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>003_PUSSoapApache: its listener, the premises request behind the OIB check, its tray windows.</summary>
    public class PusTests : IDisposable
    {
        /// <summary>
        /// An 11-digit OIB used in every record; the error test cuts it to 10 digits.
        /// </summary>
        const string Oib = "12345678903";
        const string Key = @"SOFTWARE\MIVAREL\PUSOAP\VER.01";
        /// <summary>
        /// The reply for an unlicensed OIB, expected by both TCP tests and by the started copy.
        /// </summary>
        const string Refused = "ERROR missing OIB PHP format??";
        /// <summary>
        /// xUnit builds a fresh instance per test, so this KeptKey's Dispose runs after every test.
        /// </summary>
        readonly KeptKey kept = new KeptKey(Key);

        public void Dispose() { kept.Dispose(); }

        /// <summary>
        /// Created on first use and shared; grandParent is set before StartListening is handed to
        /// Net.Listen.
        /// </summary>
        static readonly Lazy<int> port = new Lazy<int>(() =>
        {
            ExportParams.grandParent = Net.TempDir("PU-LOG");
            return Net.Listen(AsynchronousSocketListener.StartListening);
        });

        /// <summary>
        /// Fixed-width fields padded with PadRight or PadLeft; when sent, the records are joined
        /// with ; and closed by ;&lt;EOF&gt;.
        /// </summary>
        static readonly string[] Receipt = {
            "D100" + "77".PadRight(20) + "PP1".PadRight(20) + "NAP1", "D101" + Oib + "1P" + "10.07.2018T10:20:30",
            "D102" + Oib + "G" + "125,00", "D1040", "D110" + "25,00 " + "100,00".PadLeft(15) + "25,00",
            "DOIB" + Oib, "DZKI" + new string('a', 32) };
        const string D160 = "D160" + Oib + "PP1";
        /// <summary>
        /// Fields of 35, 35, 12, 4 and 4 characters and then the rest: Zagreb, Zagreb, 10000, a,
        /// 12, Ilica, 99 characters in all. The XML test expects them in reverse order as Ulica,
        /// KucniBroj, KucniBrojDodatak, BrojPoste, Naselje and Opcina.
        /// </summary>
        static readonly string D161 = "D161" + "Zagreb".PadRight(35) + "Zagreb".PadRight(35) + "10000".PadRight(12) + "a".PadRight(4) + "12".PadRight(4) + "Ilica";
        const string D163 = "D163" + "Pon-Pet 08-16";
        /// <summary>
        /// Only a date; the closing test appends Z to this record.
        /// </summary>
        const string D164 = "D164" + "10.07.2018";
        const string D165 = "D165" + Oib;

        [Fact]
        public void ReceiptOverTcpIsRefusedWithoutLicensedOib()
        {
            // Sent as UTF-8; the answer is the refusal text, not a receipt reply.
            Assert.Equal(Refused, Net.Send(port.Value, string.Join(";", Receipt) + ";<EOF>", Encoding.UTF8));
        }

        [Fact]
        public void PremisesOverTcpIsRefusedWithoutLicensedOib()
        {
            Assert.Equal(Refused, Net.Send(port.Value, string.Join(";", D160, D161, D163, D164, D165, "DOIB" + Oib) + ";<EOF>", Encoding.UTF8));
        }

        /// <summary>Behind the OIB check: the premises records read in, then CallPprostor.</summary>
        static string Premises(params string[] lines)
        {
            // Clears the premises state and the reply so an earlier call leaves nothing behind.
            // Each line then goes to its parser by prefix, and any line that is not D160–D164
            // falls to GetD165, including the short OIB line of the error test.
            utt.Clear_rpro();
            AppParams.sRetMsg = "";
            foreach (string l in lines)
            {
                if (l.StartsWith("D160")) Razno.GetD160(l);
                else if (l.StartsWith("D161")) Razno.GetD161(l);
                else if (l.StartsWith("D162")) Razno.GetD162(l);
                else if (l.StartsWith("D163")) Razno.GetD163(l);
                else if (l.StartsWith("D164")) Razno.GetD164(l);
                else Razno.GetD165(l);
            }
            // CallPprostor leaves its answer, either the request XML or an ERROR text, in
            // AppParams.sRetMsg.
            Razno.CallPprostor();
            return AppParams.sRetMsg;
        }

        static XmlNamespaceManager Tns(XmlDocument d)
        {
            // XPath 1.0 has no default namespace, so the f73 namespace needs a prefix, tns, for
            // SelectSingleNode to find the elements.
            XmlNamespaceManager m = new XmlNamespaceManager(d.NameTable);
            m.AddNamespace("tns", "http://www.apis-it.hr/fin/2012/types/f73");
            return m;
        }

        [Fact]
        public void CallPprostorBuildsPoslovniProstorZahtjev()
        {
            string reply = Premises(D160, D161, D163, D164, D165);
            Assert.Contains("<tns:PoslovniProstorZahtjev", reply);
            XmlDocument d = new XmlDocument();
            d.LoadXml(reply);
            XmlNamespaceManager m = Tns(d);
            // No OznakaZatvaranja is expected because D164 carries only the date, SpecNamj repeats
            // the D165 OIB, and IdPoruke is only checked to exist.
            Assert.Equal("signXmlId", d.DocumentElement.GetAttribute("Id"));
            string pp = "/tns:PoslovniProstorZahtjev/tns:PoslovniProstor/";
            Assert.Equal(Oib, d.SelectSingleNode(pp + "tns:Oib", m).InnerText);
            Assert.Equal("PP1", d.SelectSingleNode(pp + "tns:OznPoslProstora", m).InnerText);
            string adr = pp + "tns:AdresniPodatak/tns:Adresa/";
            Assert.Equal("Ilica|12|a|10000|Zagreb|Zagreb", string.Join("|",
                new[] { "Ulica", "KucniBroj", "KucniBrojDodatak", "BrojPoste", "Naselje", "Opcina" }.Select(n => d.SelectSingleNode(adr + "tns:" + n, m).InnerText)));
            Assert.Equal("Pon-Pet 08-16", d.SelectSingleNode(pp + "tns:RadnoVrijeme", m).InnerText);
            Assert.Equal("10.07.2018", d.SelectSingleNode(pp + "tns:DatumPocetkaPrimjene", m).InnerText);
            Assert.Null(d.SelectSingleNode(pp + "tns:OznakaZatvaranja", m));
            Assert.Equal(Oib, d.SelectSingleNode(pp + "tns:SpecNamj", m).InnerText);
            Assert.NotNull(d.SelectSingleNode("/tns:PoslovniProstorZahtjev/tns:Zaglavlje/tns:IdPoruke", m));
        }

        [Fact]
        public void CallPprostorWithOtherAddressTypeAndClosing()
        {
            XmlDocument d = new XmlDocument();
            // Adding D162 replaces Adresa with OstaliTipoviPP even though D161 is still sent, and
            // the Z after the D164 date becomes OznakaZatvaranja.
            d.LoadXml(Premises(D160, D161, "D162" + "Pokretni prodajni objekt", D163, D164 + "Z", D165));
            XmlNamespaceManager m = Tns(d);
            string pp = "/tns:PoslovniProstorZahtjev/tns:PoslovniProstor/";
            Assert.Equal("Pokretni prodajni objekt", d.SelectSingleNode(pp + "tns:AdresniPodatak/tns:OstaliTipoviPP", m).InnerText);
            Assert.Null(d.SelectSingleNode(pp + "tns:AdresniPodatak/tns:Adresa", m));
            Assert.Equal("Z", d.SelectSingleNode(pp + "tns:OznakaZatvaranja", m).InnerText);
        }

        [Theory]
        [InlineData("ERROR Podaci o adresi nisu podpuni.??", "D161")]
        [InlineData("ERROR U polje specifične namjene potrebno je unijeti OIB servisera aplikacije ??", "D165")]
        [InlineData("ERROR Niste unijeli podatke o radnom vremenu ??", "D163")]
        public void CallPprostorErrors(string answer, string left)
        {
            // Each case drops the records starting with left; for D165 the 10-digit shortD165
            // takes D165's place, and the filter keeps it though it starts with D165. For example,
            // left D163 sends D160, D161, D164 and D165 and expects the working-hours error.
            string shortD165 = "D165" + "1234567890";
            string[] lines = { D160, D161, D163, D164, left == "D165" ? shortD165 : D165 };
            Assert.Equal(answer, Premises(lines.Where(l => l == shortD165 || !l.StartsWith(left)).ToArray()));
        }

        [Fact]
        public void ConfigurationWithStoredPasswordOpensSettings()
        {
            // The stored password is typed correctly, so the settings show port and password and
            // iPwdCall stays 0.
            RegistryParams.PwdConfig = "tajna";
            AppParams.iPort = 41272;
            ContextMenuStrip menu = new ContextMenus().Create();
            string shown = null;
            Ui.ThroughPassword(menu, "Configuration", "tajna", f => shown = Ui.PortAndPassword(f));
            Assert.Equal("41272 tajna", shown);
            Assert.Equal(0, ExportParams.iPwdCall);
        }

        /// <summary>
        /// A wrong password shows only a message; the right one then opens the settings. Each
        /// window is disposed once closed: under Mono the finalizer of a closed, undisposed window
        /// lays out its owner after the owner's fonts are freed, and that ends the process.
        /// </summary>
        [Fact]
        public void ConfigurationWithWrongThenRightPasswordDisposesItsWindows()
        {
            // With kriva, opened holds the password window and then a message box; the right
            // password adds a password window and the settings window. The disposed ones, in
            // order, must be the two password windows and the settings, so the message box is not
            // among them.
            RegistryParams.PwdConfig = "tajna";
            ContextMenuStrip menu = new ContextMenus().Create();
            var opened = Ui.ThroughPassword(menu, "Configuration", "kriva", f => { });
            Assert.Equal(2, opened.Count);
            Assert.Contains("MessageBox", opened[1].GetType().Name);
            opened.AddRange(Ui.ThroughPassword(menu, "Configuration", "tajna", f => { }));
            Assert.Equal(new[] { "PU_PWD", "PU_PWD", "PU_CONFIG" },
                opened.Where(f => f.IsDisposed).Select(f => f.GetType().Name));
            // Dropping the list and running three collection and finalizer rounds makes any
            // finalizer of these windows run inside this test.
            opened = null;
            for (int i = 0; i < 3; i++) { GC.Collect(); GC.WaitForPendingFinalizers(); }
        }

        [Fact]
        public void KeyboardAndAutostartInSettings()
        {
            Ui.Shown(new PU_CONFIG(), Ui.KeyboardAndAutostart);
        }

        /// <summary>
        /// The whole program: Save stores port and password, the program started from a copy
        /// reads the port back, makes PU-IN, PU-OUT and PU-LOG beside its folder and answers.
        /// </summary>
        [Fact]
        public void StartReadsSavedPortMakesFoldersAndListens()
        {
            // The port is a free one saved through the form, so the started copy can only listen
            // on it after reading it back.
            int p = Net.FreePort();
            Ui.Shown(new PU_CONFIG(), f =>
            {
                Ui.Find<NumericUpDown>(f, "numPort").Value = p;
                Ui.Find<TextBox>(f, "textBoxPwdConfig").Text = "nova";
                Ui.Click(f, "buttonSpremiConf");
            });
            // The saved password is encoded; DecodeFom and then HexToStr give nova back.
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key))
                Assert.Equal("nova", utt.HexToStr(utt.DecodeFom((string)k.GetValue("PwdConfig"))));
            string root = Net.TempDir();
            // The copy runs as its own process in a fresh root and is killed in the finally even
            // if an assertion fails; the folders are checked only once the port accepts
            // connections, within 30 seconds.
            using (Process proc = Ui.StartCopy(typeof(utt).Assembly, root))
            {
                try
                {
                    IPAddress ip = IPAddress.Parse(utt.GetLocalIPAddress());
                    Net.WaitFor(() => Net.CanConnect(ip, p), 30000);
                    foreach (string dir in new[] { "PU-IN", "PU-OUT", "PU-LOG" })
                        Assert.True(Directory.Exists(Path.Combine(root, dir)), dir);
                    // Both sends, before and after ResetInMessage, must get the refusal, so the
                    // copy answers the same way after the reset.
                    Assert.Equal(Refused, Net.Send(ip, p, string.Join(";", Receipt) + ";<EOF>", Encoding.UTF8));
                    Net.ResetInMessage(ip, p);
                    Assert.Equal(Refused, Net.Send(ip, p, string.Join(";", Receipt) + ";<EOF>", Encoding.UTF8));
                }
                finally { proc.Kill(); }
            }
        }
    }
}
