using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using FUSSoapApache;
using Microsoft.Win32;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>001_FUSSoapApache: its tray menu, settings windows and a whole start.</summary>
    public class FusWindowsTests : IDisposable
    {
        const string Key = @"SOFTWARE\MIVAREL\FUSOAP\VER.01";
        readonly KeptKey kept = new KeptKey(Key);

        public void Dispose() { kept.Dispose(); }

        static void Settings(Action<Form> act) { Ui.Shown(new PU_CONFIG(), act); }

        [Fact]
        public void NastavitveWithStoredPasswordOpensSettings()
        {
            RegParams.PwdConfig = "tajno";
            AppParameters.iPort = 41747;
            ContextMenuStrip menu = new ContextMenus().Create();
            string shown = null;
            Ui.ThroughPassword(menu, "Nastavitve", "tajno", f => shown = Ui.PortAndPassword(f));
            Assert.Equal("41747 tajno", shown);
            Assert.Equal(0, ExchangeParameters.iPwdCall);
        }

        [Fact]
        public void NastavitveWithWrongPasswordShowsMessageOnly()
        {
            RegParams.PwdConfig = "tajno";
            ContextMenuStrip menu = new ContextMenus().Create();
            var opened = Ui.ThroughPassword(menu, "Nastavitve", "narobe", f => { });
            Assert.Equal(2, opened.Count);
            Assert.IsType<PU_PWD>(opened[0]);
            Assert.Contains("MessageBox", opened[1].GetType().Name);

            // Confirmed with nothing typed: the prompt holds no password of its own.
            RegParams.PwdConfig = "demo-pwd";
            opened = Ui.Modal(() => Ui.MenuItem(menu, "Nastavitve").PerformClick(), f =>
            {
                if (f is PU_PWD) Ui.Click(f, "buttonPwd"); else f.Close();
            });
            Assert.Equal(2, opened.Count);
            Assert.Contains("MessageBox", opened[1].GetType().Name);
        }

        [Fact]
        public void VizitkaShowsAssemblyInformation()
        {
            ContextMenuStrip menu = new ContextMenus().Create();
            string shown = null;
            Ui.Modal(() => Ui.MenuItem(menu, "Vizitka").PerformClick(), f =>
            {
                shown = string.Join("|", f.Controls.Cast<Control>().Where(c => !(c is Button)).Select(c => c.Text));
                Ui.Click(f, "okButton");
            });
            Assert.Equal("FUSSoap-Apache|Verzija 1.0.0.0|Copyright © MIVAREL 2018|MIVAREL|WEB Interface izmenjava računa", shown);
        }

        [Fact]
        public void SaveWritesPortAndEncodedPassword()
        {
            Settings(f =>
            {
                Ui.Find<NumericUpDown>(f, "numPort").Value = 41999;
                Ui.Find<TextBox>(f, "textBoxPwdConfig").Text = "novo";
                Ui.Click(f, "buttonSpremiConf");
            });
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key))
            {
                Assert.Equal("41999", k.GetValue("sPort"));
                string stored = (string)k.GetValue("PwdConfig");
                Assert.NotEqual("novo", stored);
                Assert.Equal("novo", AppHelpers.HexToStr(AppHelpers.DecodeFom(stored)));
            }
            Assert.Equal(41999, AppParameters.iPort);
        }

        [Fact]
        public void KeyboardAndAutostartInSettings()
        {
            Settings(Ui.KeyboardAndAutostart);
        }

        /// <summary>
        /// The whole program: Save in the settings stores a port, the program started from a copy
        /// makes its folders beside its own, opens the listener on that port of the machine
        /// address and answers a receipt.
        /// </summary>
        [Fact]
        public void StartReadsSavedPortMakesFoldersAndListens()
        {
            int port = Net.FreePort();
            Settings(f =>
            {
                Ui.Find<NumericUpDown>(f, "numPort").Value = port;
                Ui.Click(f, "buttonSpremiConf");
            });
            string root = Net.TempDir();
            using (Process p = Ui.StartCopy(typeof(AppHelpers).Assembly, root))
            {
                try
                {
                    IPAddress ip = IPAddress.Parse(AppHelpers.GetLocalIPAddress());
                    Net.WaitFor(() => Net.CanConnect(ip, port), 30000);
                    Assert.True(Directory.Exists(Path.Combine(root, "FU-IN")));
                    Assert.True(Directory.Exists(Path.Combine(root, "FU-OUT")));
                    Assert.True(Directory.Exists(Path.Combine(root, "FU-LOG")));
                    string reply = Net.Send(ip, port, FusTests.Msg("D140" + "0C" + FusTests.Idst + "2018-07-10T10:20:30", "IDST12345678"), Encoding.UTF8);
                    Assert.Equal("ERROR missing IDŠT PHP format??", reply);

                    Net.ResetInMessage(ip, port);
                    Assert.Equal(reply, Net.Send(ip, port, FusTests.Msg("IDST12345678"), Encoding.UTF8));
                }
                finally { p.Kill(); }
            }
        }
    }
}
