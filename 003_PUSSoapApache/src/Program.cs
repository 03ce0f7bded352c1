/*
 * Starts a tray-only program and keeps its shared state in static classes. Main derives the PU-IN,
 * PU-OUT and PU-LOG folders from the parent of the executable's directory and creates any that are
 * missing. It then loads the configuration password and port from the per-user settings key,
 * falling back to defaults. It exits if another process with the same name is running, starts
 * utt.TcpServer on a background task, and keeps the process alive with a message loop while
 * ProcessIcon shows the tray icon. Static fields are shared by every thread in the process.
 */
using System;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Diagnostics;
using System.Security;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;

namespace PUSSoapApache
{
    /// <summary>
    /// The default port of 41272 matches the fallback in Main and the initial value of numPort in
    /// PU_CONFIG. Main overwrites it from the registry, and PU_CONFIG's Save writes it back.
    /// </summary>
    public static class AppParams
    {
        public static int iPort = 41272; // Ovo je default servisa

        public static string sRetMsg = String.Empty;
        public static string TaxId = String.Empty;
        public static string ZkiCode = String.Empty;    // ZKI kod
        public static string AuthToken = "<auth-token>";

    }

    /// <summary>
    /// Main fills grandParent, sInDir, sOutDir and sLogDir at startup.
    /// </summary>
    public static class ExportParams
    {
        public static string oibIzCert = "";
        public static bool bStatusActiv = false;
        public static bool bActiv = false;
        public static bool bDescRacun = false;
        public static bool bDescEcho = false;
        public static bool bDescPProstora = false;
        public static int iPwdCall = 0;
        public static string pwdString = "demo";

        public static string tmp1 = "";

        public static int iPDV = 0;
        public static int iPP = 0;
        public static int iOP = 0;
        public static int iNAK = 0;
        public static int iPer = 0;
        public static string sPerMsg = "";

        public static string grandParent = "";
        public static string sInDir = "";
        public static string sOutDir = "";
        public static string sLogDir = "";
        public static string sFileExcept = "";



    }

    /// <summary>
    /// PwdConfig holds the plain configuration password and EncodedPwdConfig holds the form stored
    /// in the registry. PwdDefault is what PwdConfig becomes when no stored password is found.
    /// </summary>
    public static class RegistryParams
    {
        public static string PwdDefault = "";
        public static string EncodedPwdConfig = "";
        public static string PwdConfig = "";

        public static string UriWebIni = "http://www.vendor.example/BinLog/";

        public static string AssemblyProduct = "";
        public static string AssemblyVersion = "";
    }

    public static class PremisesData
    {
        public static string Oib = "";
        public static string OznakaPoslProstora= "";
        public static string OstaliTipoviAdrese = "";
        public static string Ulica = "";
        public static string KucniBroj = "";
        public static string DodatakNaKB = "";
        public static string BrojPoste = "";
        public static string Naselje = "";
        public static string Opcina = "";
        public static string RadnoVrijeme = "";
        public static string DatumPocetkaPrimjene = "";
        public static string OznakaZatvaranja = "";
        public static string SpecificnaNamjena = "";

        public static string DatumZadnjePrijave = "";
        public static string PrijavaProslaOk = "";
        public static string IdPrijavePP = "";



    }

    public static class ReceiptFileData
    {
 
        public static string sFilePath = "";
        public static string sFileBody = "";
        public static string sFileExt = "";
        public static string sFileOut = "";
        public static string sFileNameErr = "";
        public static string sFileWait = "";
        public static string BrOznRac = "0";
        public static string OznPosPr = "";
        public static string OznNapUr = "";
        public static string ProknjBrojRac = "0";
    }

    public static class InvoiceHeaderData
    {
    public static string Oib = "";
    public static bool USustPdv = false;
    public static string DatVrijeme = "";
    public static string OznSlijed = "";
    }

    /// <summary>
    /// The arrays are static, so every VatBreakdown instance shares the same 20 slots, and an index
    /// of 20 or more throws IndexOutOfRangeException. The same holds for the classes below, except
    /// that xopor has 10 slots.
    /// </summary>
    public class VatBreakdown
    {
        public VatBreakdown()
        { }

        public static string[] Stopa = new string[20];
        public static string[] Osnovica  = new string[20];
        public static string[] Iznos = new string[20];

    }

    public class ConsumptionTaxBreakdown
    {
        public ConsumptionTaxBreakdown()
        { }

        public static string[] Stopa = new string[20];
        public static string[] Osnovica = new string[20];
        public static string[] Iznos = new string[20];

    }

    public class xopor
    {
        public xopor()
        { }

        public static string[] Naziv = new string[10];
        public static string[] Stopa = new string[10];
        public static string[] Osnovica = new string[10];
        public static string[] Iznos = new string[10];

    }

    public class Reimbursements
    {
        public Reimbursements()
        { }

        public static string[] Naziv = new string[20];
        public static string[] Iznos = new string[20];
    }

    public static class xspec
    {
        public static bool IznosOslobPdvSpecified = false;
        public static string IznosOslobPdv = "";
        public static bool IznosMarzaSpecified = false;
        public static string IznosMarza = "";
        public static bool IznosNePodlOporSpecified = false;
        public static string IznosNePodlOpor = "";
    }

    public static class ReceiptData
    {
        public static string IznosUkupno = "";
        public static string NacinPlac = "";
        public static string OibOper = "";
        public static string ZastKod = "";
        public static bool NakDost = false;
        public static string ParagonBrRac = "";
        public static string SpecNamj = "";
    }

    public static class XmlScanner
    {
        public static bool bInit = false;

        public static int iBeg = 0;
        public static int iEnd = 0;
        public static int iCursor = 0;
        public static string sMid = "";
        public static string sMsg = "";
    }

    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Location is the full path of the running assembly file, so BaseDirectory is the
            // folder that holds the executable.
            string BaseDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            RegistryParams.AssemblyProduct = utt.GetAssembProduct();
            RegistryParams.AssemblyVersion = utt.GetAssembVer();

            // The working folders sit beside the executable's folder, not inside it: an executable
            // in C:\App\bin gives C:\App\PU-IN, C:\App\PU-OUT and C:\App\PU-LOG.
            ExportParams.grandParent = Path.GetDirectoryName(BaseDirectory);
            ExportParams.sInDir = ExportParams.grandParent + @"\PU-IN";
            ExportParams.sOutDir = ExportParams.grandParent + @"\PU-OUT";
            ExportParams.sLogDir = ExportParams.grandParent + @"\PU-LOG";

            utt.DelRenamedFiles(BaseDirectory);

             // if directory does not exist, then make new
            if (!System.IO.Directory.Exists(ExportParams.sInDir))
            { System.IO.Directory.CreateDirectory(ExportParams.sInDir); }
            if (!System.IO.Directory.Exists(ExportParams.sOutDir))
            { System.IO.Directory.CreateDirectory(ExportParams.sOutDir); }
            if (!System.IO.Directory.Exists(ExportParams.sLogDir))
            { System.IO.Directory.CreateDirectory(ExportParams.sLogDir); }

            // Clearing both password fields first makes the later empty check depend only on what
            // this run read from the registry.
            RegistryParams.PwdDefault = "demo";
            RegistryParams.EncodedPwdConfig = ""; RegistryParams.PwdConfig = "";
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\MIVAREL\PUSOAP\VER.01");
            if (key != null)
            {
                RegistryParams.EncodedPwdConfig = (string)key.GetValue("PwdConfig", "");
                if (RegistryParams.EncodedPwdConfig.Length > 0)
                {
                    // Decoding runs in the reverse order of PU_CONFIG's Save: utt.DecodeFom first,
                    // then utt.HexToStr.
                    RegistryParams.PwdConfig = utt.HexToStr(utt.DecodeFom(RegistryParams.EncodedPwdConfig));
                }
                string s1;
                s1 = (string)key.GetValue("sPort", "41272");
                // TryParse sets iPort to 0 when the text does not parse, so the fallback
                // assignment is needed: "abc" gives 41272, while "8080" gives 8080. Numbers
                // outside 1 to 64000 also parse and are kept.
                if (!Int32.TryParse(s1, out AppParams.iPort)) AppParams.iPort = 41272;

                key.Close();

            }
            // A missing key, or a decode that yields an empty string, falls back to PwdDefault.
            if (RegistryParams.PwdConfig.Length == 0)
            {
                RegistryParams.PwdConfig = RegistryParams.PwdDefault; 
            }

            // Provjera je li vec instaniran program
            Process currentProc = Process.GetCurrentProcess();
            // The result includes the current process, so a length above 1 means at least one
            // other process with the same name is running on this machine. The check runs before
            // the server task is started.
            Process[] foundProcs = Process.GetProcessesByName(currentProc.ProcessName, currentProc.MachineName);
            if (foundProcs.Length > 1)
            {
                MessageBox.Show("Can't duplicate run this program..");
                System.Environment.Exit(0);
            }


            // The task runs on the thread pool and is not awaited, so Main moves straight on to
            // the UI setup. Any exception thrown inside utt.TcpServer stays in the task.
            Task.Factory.StartNew(() => utt.TcpServer());



            // Both calls must come before any window is created; SetCompatibleTextRenderingDefault
            // throws InvalidOperationException after that point.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Application.Run with no form runs the message loop until Application.Exit is called,
            // which keeps the tray icon responsive. Leaving the using block then disposes the icon
            // and removes it from the tray.
            using (ProcessIcon pi = new ProcessIcon())
            {
                pi.Display();
                // Make sure the application runs!
                Application.Run();
            }
 
        }     // end of main
    }
}   // end of PUSSoapApache
