using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests
{
    /// <summary>
    /// What the tests of all three programs share: a free loopback port, a client that sends one
    /// message and reads the answer up to the close, temporary folders.
    /// </summary>
    public static class Net
    {
        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Starts a listener's blocking StartListening on a background thread.</summary>
        public static int Listen(Action<IPAddress, int> startListening)
        {
            int port = FreePort();
            Thread t = new Thread(() => startListening(IPAddress.Loopback, port));
            t.IsBackground = true;
            t.Start();
            WaitFor(() => CanConnect(port), 10000);
            return port;
        }

        public static bool CanConnect(int port) { return CanConnect(IPAddress.Loopback, port); }

        public static bool CanConnect(IPAddress ip, int port)
        {
            try { using (TcpClient c = new TcpClient()) { c.Connect(ip, port); return true; } }
            catch (SocketException) { return false; }
        }

        /// <summary>Sends text as a client does, then reads the answer until the server closes.</summary>
        public static string Send(int port, string text, Encoding enc)
        {
            return Send(IPAddress.Loopback, port, text, enc);
        }

        public static string Send(IPAddress ip, int port, string text, Encoding enc)
        {
            using (TcpClient c = new TcpClient())
            {
                c.Connect(ip, port);
                c.ReceiveTimeout = 10000;
                NetworkStream s = c.GetStream();
                byte[] b = enc.GetBytes(text);
                s.Write(b, 0, b.Length);
                MemoryStream ms = new MemoryStream();
                byte[] buf = new byte[4096];
                while (true)
                {
                    int n = s.Read(buf, 0, buf.Length);
                    if (n <= 0) break;
                    ms.Write(buf, 0, n);
                }
                return enc.GetString(ms.ToArray());
            }
        }

        /// <summary>A client that resets its connection in the middle of a message.</summary>
        public static void ResetInMessage(IPAddress ip, int port)
        {
            using (Socket c = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
            {
                c.Connect(ip, port);
                c.Send(Encoding.UTF8.GetBytes("D1"));
                Thread.Sleep(500);
                c.LingerState = new LingerOption(true, 0);
            }
            Thread.Sleep(1000);
        }

        public static void WaitFor(Func<bool> cond, int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!cond())
            {
                if (DateTime.Now > end) throw new TimeoutException();
                Thread.Sleep(50);
            }
        }

        public static string TempDir(params string[] subDirs)
        {
            string d = Path.Combine(Path.GetTempPath(), "backend-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            foreach (string s in subDirs) Directory.CreateDirectory(Path.Combine(d, s));
            return d;
        }
    }
}

namespace BackEnd.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Drives modal windows the way a user does: while start() runs its dialogs, every window
    /// that opens is handed to onOpen inside the message loop, where a test reads it, types into
    /// it and clicks its buttons.
    /// </summary>
    public static class Ui
    {
        public static List<Form> Modal(Action start, Action<Form> onOpen)
        {
            List<Form> seen = new List<Form>();
            List<Form> before = Application.OpenForms.Cast<Form>().ToList();
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 100;
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (seen.Contains(f) || before.Contains(f) || !f.Visible) continue;
                    seen.Add(f);
                    Form form = f;
                    form.BeginInvoke(new Action(() => onOpen(form)));
                }
            };
            t.Start();
            try { start(); }
            finally { t.Stop(); t.Dispose(); }
            return seen;
        }

        /// <summary>
        /// The tray's settings item: types the password into PU_PWD and confirms it; a PU_CONFIG
        /// that opens is handed to onSettings and closed, any other window is closed.
        /// Returns the windows that opened, in order.
        /// </summary>
        public static List<Form> ThroughPassword(ContextMenuStrip menu, string item, string password, Action<Form> onSettings)
        {
            return Modal(() => MenuItem(menu, item).PerformClick(), f =>
            {
                if (f.GetType().Name == "PU_PWD") { Find<TextBox>(f, "textPwd").Text = password; Click(f, "buttonPwd"); }
                else
                {
                    if (f.GetType().Name == "PU_CONFIG") onSettings(f);
                    f.Close();
                }
            });
        }

        /// <summary>
        /// The settings window's Keyboard button starts the osk stand-in from WINDIR, and its
        /// autostart box writes and removes the Run value (named FUSSoap-Apache in all three).
        /// </summary>
        public static void KeyboardAndAutostart(Form settings)
        {
            const string run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
            string log = Path.Combine(Net.TempDir(), "osk.log");
            Environment.SetEnvironmentVariable("WINDIR", Path.Combine(RepoDir(), "stubs", "windows"));
            Environment.SetEnvironmentVariable("OSK_LOG", log);
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(run).Close();
            Click(settings, "button2");
            CheckBox box = Find<CheckBox>(settings, "checkAutoStart");
            box.Checked = true;
            using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(run))
                Assert.Equal(Application.ExecutablePath, k.GetValue("FUSSoap-Apache"));
            box.Checked = false;
            using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(run))
                Assert.Null(k.GetValue("FUSSoap-Apache"));
            Net.WaitFor(() => File.Exists(log), 10000);
            Assert.StartsWith("osk.exe stand-in started", File.ReadAllText(log));
        }

        /// <summary>Port and password as the settings window shows them.</summary>
        public static string PortAndPassword(Form settings)
        {
            return Find<NumericUpDown>(settings, "numPort").Value + " " + Find<TextBox>(settings, "textBoxPwdConfig").Text;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static void Click(Control parent, string name)
        {
            Find<Button>(parent, name).PerformClick();
        }

        public static ToolStripItem MenuItem(ContextMenuStrip menu, string text)
        {
            return menu.Items.Cast<ToolStripItem>().First(i => i.Text == text);
        }

        /// <summary>Shows a window as the program does, hands it to act, then closes it.</summary>
        public static void Shown(Form f, Action<Form> act)
        {
            f.Show();
            Application.DoEvents();
            try { act(f); }
            finally { f.Close(); f.Dispose(); }
        }

        /// <summary>
        /// Starts a copy of a whole program (its exe and the libraries beside it) from root\bin
        /// under Mono, so that the program makes its folders in root.
        /// </summary>
        public static System.Diagnostics.Process StartCopy(System.Reflection.Assembly program, string root)
        {
            string from = Path.GetDirectoryName(new Uri(program.CodeBase).LocalPath);
            string exe = Path.GetFileName(new Uri(program.CodeBase).LocalPath);
            Directory.CreateDirectory(Path.Combine(root, "bin"));
            foreach (string n in new[] { exe }.Concat(Directory.GetFiles(from, "System.*.dll").Select(Path.GetFileName)))
                File.Copy(Path.Combine(from, n), Path.Combine(root, "bin", n));
            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo("mono", "\"" + Path.Combine(root, "bin", exe) + "\"");
            psi.UseShellExecute = false;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return System.Diagnostics.Process.Start(psi);
        }

        /// <summary>The repository's folder, found from the test assembly's place.</summary>
        public static string RepoDir()
        {
            string d = Path.GetDirectoryName(new Uri(typeof(Ui).Assembly.CodeBase).LocalPath);
            while (!Directory.Exists(Path.Combine(d, "stubs"))) d = Path.GetDirectoryName(d);
            return d;
        }
    }
}

namespace BackEnd.Tests
{
    using System.Collections.Generic;
    using Microsoft.Win32;

    /// <summary>Puts the values of an HKCU key back as they were when the test began.</summary>
    public sealed class KeptKey : IDisposable
    {
        readonly string key;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public KeptKey(string key)
        {
            this.key = key;
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(key))
                if (k != null) foreach (string n in k.GetValueNames()) values[n] = k.GetValue(n);
        }

        public void Dispose()
        {
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key))
            {
                foreach (string n in k.GetValueNames()) if (!values.ContainsKey(n)) k.DeleteValue(n);
                foreach (KeyValuePair<string, object> v in values) k.SetValue(v.Key, v.Value);
            }
        }
    }
}
