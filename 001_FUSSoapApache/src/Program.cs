/*
 * Startup for a tray-only program. It sets up the FU-IN, FU-OUT and FU-LOG folders one level above
 * the executable's folder, loads the password and port from the current-user registry, and exits
 * if another copy is running. It then starts AppHelpers.aTcpServer on a background task and runs a
 * message loop whose only UI is the tray icon. The port is loaded before the server task starts,
 * so anything in it that reads AppParameters.iPort sees the stored value.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.Reflection;
using System.IO;
using System.Threading.Tasks;

namespace FUSSoapApache
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string p = Assembly.GetExecutingAssembly().Location;
            string th = Path.GetDirectoryName(p);

            //
            // Prvo definiraj path-ove za ulaz, izlaz i log
            //
            RegParams.AssemblyProduct = AppHelpers.GetAssembProduct();
            RegParams.AssemblyVersion = AppHelpers.GetAssembVer();

            // For example, with the executable at C:\App\bin\x.exe, th is C:\App\bin and
            // grandParent is C:\App, so sInDir becomes C:\App\FU-IN. If th is a drive root,
            // GetDirectoryName returns null and the paths become just \FU-IN and so on.
            ExchangeParameters.grandParent = Path.GetDirectoryName(th);

            ExchangeParameters.sInDir = ExchangeParameters.grandParent + @"\FU-IN";
            ExchangeParameters.sOutDir = ExchangeParameters.grandParent + @"\FU-OUT";
            ExchangeParameters.sLogDir = ExchangeParameters.grandParent + @"\FU-LOG";

            AppHelpers.DelRenamedFiles(th);

            if (!Directory.Exists(ExchangeParameters.sInDir)) Directory.CreateDirectory(ExchangeParameters.sInDir);
            if (!Directory.Exists(ExchangeParameters.sOutDir)) Directory.CreateDirectory(ExchangeParameters.sOutDir);
            if (!Directory.Exists(ExchangeParameters.sLogDir)) Directory.CreateDirectory(ExchangeParameters.sLogDir);

            //
            //Inicijalizacija parametara
            //
            RegParams.PwdDefault = "demo";

            // These resets mean a missing registry key leaves both password fields empty, so the
            // default below applies.
            RegParams.EncodedPwdConfig = "";
            RegParams.PwdConfig = "";

            //ucitavanje parametara iz registry-Ja
            RegistryKey reg_key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\MIVAREL\\FUSOAP\\VER.01");
            if (reg_key != null)
            {
                RegParams.EncodedPwdConfig = (string)reg_key.GetValue("PwdConfig", "");
                if (RegParams.EncodedPwdConfig.Length > 0) 
                    RegParams.PwdConfig = AppHelpers.HexToStr(AppHelpers.DecodeFom(RegParams.EncodedPwdConfig));

                string ss = (string)reg_key.GetValue("sPort", "41747");
                // On failure TryParse sets iPort to 0, so this line restores 41747. A value that
                // does parse is not range-checked here.
                if (!int.TryParse(ss, out AppParameters.iPort)) AppParameters.iPort = 41747;

                reg_key.Close();
            }
            // A missing key, an empty stored value, or one that decodes to empty, falls back to
            // PwdDefault.
            if (RegParams.PwdConfig.Length == 0)
                RegParams.PwdConfig = RegParams.PwdDefault;

            ///// Samo jedna instanca programa
            Process proc = Process.GetCurrentProcess();
            // This counts processes with this name on this machine, including the current one, so
            // more than one means another copy exists. Environment.Exit stops before the server
            // task or the tray icon are started.
            if (Process.GetProcessesByName(proc.ProcessName, proc.MachineName).Length > 1)
            {
                //Zatvori proces ...
                MessageBox.Show("Can't duplicate run this program..");
                Environment.Exit(0);
            }

            // StartNew runs the server on a pool thread, so Main continues straight on to the
            // message loop.
            Task.Factory.StartNew(() => AppHelpers.aTcpServer());

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Primjer kreiranja ikone da ostane u taskbaru
            using (ProcessIcon pi = new ProcessIcon())
            {
                // Application.Run with no form keeps the loop running until Application.Exit is
                // called. Only then does the using block dispose the icon, which removes it from
                // the tray.
                pi.Display();

                // Make sure the application runs!
                Application.Run();
            }
        }
    }
}
