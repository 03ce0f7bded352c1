/*
 * Loads configuration for a background print service and starts it without a main window. Main
 * derives the PU-IN, PU-OUT and PU-LOG folders from the parent of the application folder. It reads
 * a password, a TCP port, seven printer setting groups and the BLG database login from the current
 * user's registry. It then checks the database and that only one copy is running, and exits after
 * a message box on any failure. Only after that does it start utt.TcpServer on a background task
 * and run the message loop around a ProcessIcon; the static classes below hold the process-wide
 * state these steps fill.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace PRNAndroid
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // The folder holding the running assembly; its parent becomes the base for the working
            // folders.
            string sApp = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            rpar.AssemblyProduct = utt.GetAssembProduct();
            rpar.AssemblyVersion = utt.GetAssembVer();

            // The working folders sit beside the application folder, not inside it: for an
            // assembly in C:\App\bin, grandParent is C:\App and sInDir is C:\App\PU-IN.
            xpar.grandParent = Path.GetDirectoryName(sApp);
            xpar.sInDir = xpar.grandParent + @"\PU-IN";
            xpar.sOutDir = xpar.grandParent + @"\PU-OUT";
            xpar.sLogDir = xpar.grandParent + @"\PU-LOG";

            utt.DelRenamedFiles(sApp);

            // A folder is created only when it is missing, so existing files in it are kept across
            // restarts.
            if (!Directory.Exists(xpar.sInDir)) Directory.CreateDirectory(xpar.sInDir);
            if (!Directory.Exists(xpar.sOutDir)) Directory.CreateDirectory(xpar.sOutDir);
            if (!Directory.Exists(xpar.sLogDir)) Directory.CreateDirectory(xpar.sLogDir);

            // PwdDefault is the fallback used below whenever no stored password decodes to a
            // non-empty string.
            rpar.PwdDefault = "demo";
            rpar.EncodedPwdConfig = "";
            rpar.PwdConfig = "";

            // CreateSubKey opens the key or creates it empty, so on a first run every setting
            // below takes its default; the else branch is reached only when the key cannot be
            // opened or created.
            RegistryKey regkey = Registry.CurrentUser.CreateSubKey("SOFTWARE\\ELNOTRA_DG" + @"\xprog" + @"\Params");
            if (regkey != null)
            {
                // Every value is cast to string, so settings are expected as string registry
                // values; GetValue returns the given default when a name is absent.
                rpar.EncodedPwdConfig = (string)regkey.GetValue("PwdConfig", "");
                // The stored password is decoded in two steps, DecodeFom first and then HexToStr
                // on its result; an absent value skips decoding and leaves PwdConfig empty.
                if (rpar.EncodedPwdConfig.Length > 0)
                    rpar.PwdConfig = utt.HexToStr(utt.DecodeFom(rpar.EncodedPwdConfig));
                // An absent password and one that decodes to an empty string both end as
                // PwdDefault.
                if (rpar.PwdConfig.Length == 0) rpar.PwdConfig = rpar.PwdDefault;

                // int.TryParse sets the out field to 0 when it fails, so the assignment after it
                // restores 45017; a stored "abc" ends as 45017, not 0.
                if (!int.TryParse((string)regkey.GetValue("sPort", "45017"), out apar.iPort)) apar.iPort = 45017;

                // Printer slots 1 to 7 each get a name and a code page; a slot with no stored name
                // keeps an empty string.
                rpar.Prn1PrinterName = (string)regkey.GetValue("Prn1PrinterName", "");
                rpar.Prn2PrinterName = (string)regkey.GetValue("Prn2PrinterName", "");
                rpar.Prn3PrinterName = (string)regkey.GetValue("Prn3PrinterName", "");
                rpar.Prn4PrinterName = (string)regkey.GetValue("Prn4PrinterName", "");
                rpar.Prn5PrinterName = (string)regkey.GetValue("Prn5PrinterName", "");
                rpar.Prn6PrinterName = (string)regkey.GetValue("Prn6PrinterName", "");
                rpar.Prn7PrinterName = (string)regkey.GetValue("Prn7PrinterName", "");

                rpar.Prn1CodePage = (string)regkey.GetValue("Prn1CodePage", "");
                rpar.Prn2CodePage = (string)regkey.GetValue("Prn2CodePage", "");
                rpar.Prn3CodePage = (string)regkey.GetValue("Prn3CodePage", "");
                rpar.Prn4CodePage = (string)regkey.GetValue("Prn4CodePage", "");
                rpar.Prn5CodePage = (string)regkey.GetValue("Prn5CodePage", "");
                rpar.Prn6CodePage = (string)regkey.GetValue("Prn6CodePage", "");
                rpar.Prn7CodePage = (string)regkey.GetValue("Prn7CodePage", "");

                // Each numeric setting follows the port pattern, and the registry default, the
                // failure fallback and the rpar initializer are the same number, so an
                // unconfigured slot ends with UpperHead 1, Wait 0, Skip 3, LeftMargin 0 and
                // CutterRow 4.
                if (!int.TryParse((string)regkey.GetValue("Prn1UpperHead", "1"), out rpar.Prn1UpperHead)) rpar.Prn1UpperHead = 1;
                if (!int.TryParse((string)regkey.GetValue("Prn2UpperHead", "1"), out rpar.Prn2UpperHead)) rpar.Prn2UpperHead = 1;
                if (!int.TryParse((string)regkey.GetValue("Prn3UpperHead", "1"), out rpar.Prn3UpperHead)) rpar.Prn3UpperHead = 1;
                if (!int.TryParse((string)regkey.GetValue("Prn4UpperHead", "1"), out rpar.Prn4UpperHead)) rpar.Prn4UpperHead = 1;
                if (!int.TryParse((string)regkey.GetValue("Prn5UpperHead", "1"), out rpar.Prn5UpperHead)) rpar.Prn5UpperHead = 1;
                if (!int.TryParse((string)regkey.GetValue("Prn6UpperHead", "1"), out rpar.Prn6UpperHead)) rpar.Prn6UpperHead = 1;
                if (!int.TryParse((string)regkey.GetValue("Prn7UpperHead", "1"), out rpar.Prn7UpperHead)) rpar.Prn7UpperHead = 1;

                if (!int.TryParse((string)regkey.GetValue("Prn1Wait", "0"), out rpar.Prn1Wait)) rpar.Prn1Wait = 0;
                if (!int.TryParse((string)regkey.GetValue("Prn2Wait", "0"), out rpar.Prn2Wait)) rpar.Prn2Wait = 0;
                if (!int.TryParse((string)regkey.GetValue("Prn3Wait", "0"), out rpar.Prn3Wait)) rpar.Prn3Wait = 0;
                if (!int.TryParse((string)regkey.GetValue("Prn4Wait", "0"), out rpar.Prn4Wait)) rpar.Prn4Wait = 0;
                if (!int.TryParse((string)regkey.GetValue("Prn5Wait", "0"), out rpar.Prn5Wait)) rpar.Prn5Wait = 0;
                if (!int.TryParse((string)regkey.GetValue("Prn6Wait", "0"), out rpar.Prn6Wait)) rpar.Prn6Wait = 0;
                if (!int.TryParse((string)regkey.GetValue("Prn7Wait", "0"), out rpar.Prn7Wait)) rpar.Prn7Wait = 0;

                // Without the fallback assignment a stored "x" would leave Prn1Skip at 0 from
                // TryParse instead of 3.
                if (!int.TryParse((string)regkey.GetValue("Prn1Skip", "3"), out rpar.Prn1Skip)) rpar.Prn1Skip = 3;
                if (!int.TryParse((string)regkey.GetValue("Prn2Skip", "3"), out rpar.Prn2Skip)) rpar.Prn2Skip = 3;
                if (!int.TryParse((string)regkey.GetValue("Prn3Skip", "3"), out rpar.Prn3Skip)) rpar.Prn3Skip = 3;
                if (!int.TryParse((string)regkey.GetValue("Prn4Skip", "3"), out rpar.Prn4Skip)) rpar.Prn4Skip = 3;
                if (!int.TryParse((string)regkey.GetValue("Prn5Skip", "3"), out rpar.Prn5Skip)) rpar.Prn5Skip = 3;
                if (!int.TryParse((string)regkey.GetValue("Prn6Skip", "3"), out rpar.Prn6Skip)) rpar.Prn6Skip = 3;
                if (!int.TryParse((string)regkey.GetValue("Prn7Skip", "3"), out rpar.Prn7Skip)) rpar.Prn7Skip = 3;

                if (!int.TryParse((string)regkey.GetValue("Prn1LeftMargin", "0"), out rpar.Prn1LeftMargin)) rpar.Prn1LeftMargin = 0;
                if (!int.TryParse((string)regkey.GetValue("Prn2LeftMargin", "0"), out rpar.Prn2LeftMargin)) rpar.Prn2LeftMargin = 0;
                if (!int.TryParse((string)regkey.GetValue("Prn3LeftMargin", "0"), out rpar.Prn3LeftMargin)) rpar.Prn3LeftMargin = 0;
                if (!int.TryParse((string)regkey.GetValue("Prn4LeftMargin", "0"), out rpar.Prn4LeftMargin)) rpar.Prn4LeftMargin = 0;
                if (!int.TryParse((string)regkey.GetValue("Prn5LeftMargin", "0"), out rpar.Prn5LeftMargin)) rpar.Prn5LeftMargin = 0;
                if (!int.TryParse((string)regkey.GetValue("Prn6LeftMargin", "0"), out rpar.Prn6LeftMargin)) rpar.Prn6LeftMargin = 0;
                if (!int.TryParse((string)regkey.GetValue("Prn7LeftMargin", "0"), out rpar.Prn7LeftMargin)) rpar.Prn7LeftMargin = 0;

                if (!int.TryParse((string)regkey.GetValue("Prn1CutterRow", "4"), out rpar.Prn1CutterRow)) rpar.Prn1CutterRow = 4;
                if (!int.TryParse((string)regkey.GetValue("Prn2CutterRow", "4"), out rpar.Prn2CutterRow)) rpar.Prn2CutterRow = 4;
                if (!int.TryParse((string)regkey.GetValue("Prn3CutterRow", "4"), out rpar.Prn3CutterRow)) rpar.Prn3CutterRow = 4;
                if (!int.TryParse((string)regkey.GetValue("Prn4CutterRow", "4"), out rpar.Prn4CutterRow)) rpar.Prn4CutterRow = 4;
                if (!int.TryParse((string)regkey.GetValue("Prn5CutterRow", "4"), out rpar.Prn5CutterRow)) rpar.Prn5CutterRow = 4;
                if (!int.TryParse((string)regkey.GetValue("Prn6CutterRow", "4"), out rpar.Prn6CutterRow)) rpar.Prn6CutterRow = 4;
                if (!int.TryParse((string)regkey.GetValue("Prn7CutterRow", "4"), out rpar.Prn7CutterRow)) rpar.Prn7CutterRow = 4;

                // Password, user and database are required by the checks below; host is read but
                // not checked here.
                bpar.szSfrBlg = (string)regkey.GetValue("password", "");
                bpar.szUidBlg = (string)regkey.GetValue("user", "");
                bpar.szDatabaseBlg = (string)regkey.GetValue("database", "");
                bpar.szHostBlg = (string)regkey.GetValue("host", "");
                regkey.Close();
            }
            else
            {
                // Environment.Exit ends the process at once, so nothing after this branch runs
                // without the settings.
                MessageBox.Show("Error open RegistryKey BLG-a: BlgReg");
                Environment.Exit(0);
            }



            // The checks run in order, so only the first missing field is reported; every exit
            // here uses code 0.
            if (bpar.szDatabaseBlg.Length == 0)
            {
                MessageBox.Show("Error BLG database params not exist");
                Environment.Exit(0);
            }

            if (bpar.szUidBlg.Length == 0)
            {
                MessageBox.Show("Error BLG database user ?");
                Environment.Exit(0);
            }

            if (bpar.szSfrBlg.Length == 0)
            {
                MessageBox.Show("Error BLG database pwdr ?");
                Environment.Exit(0);
            }

            // Reached only after the three required fields pass, and before the database check
            // that follows.
            utt.GetConStringBlg();  // Dohvaćanje connection stringa BLG baze

            // The same folder as sApp but with a trailing backslash, so file names can be appended
            // directly.
            bpar.sStartupPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\";

            string szMsg = string.Empty;

            // A negative result is a failure and szMsg carries the text shown before exiting; zero
            // or a positive value continues.
            if (utt.DbCheckOpenBlg(out szMsg) < 0)
            { MessageBox.Show(szMsg); Environment.Exit(0); }

            // The list holds every process with this executable's name, including the current one.
            // This check runs after the registry read and database test, so a second copy does
            // both before exiting.
            Process currentProcess = Process.GetCurrentProcess();
            Process[] arrProcesses = Process.GetProcessesByName(currentProcess.ProcessName, currentProcess.MachineName);

            // More than one entry means another copy is already running.
            if (arrProcesses.Length > 1)
            {
                System.Windows.Forms.MessageBox.Show("Can't duplicate run this program..");
                Environment.Exit(0);
            }

            // The TCP server runs on a thread-pool task whose Task is not kept, so Main goes
            // straight on to the message loop.
            Task.Factory.StartNew(() => { utt.TcpServer(); });

            // Both calls must come before the first WinForms window is created, which is why they
            // precede ProcessIcon.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Application.Run with no form keeps the message loop alive until Application.Exit or
            // ExitThread is called elsewhere; when it returns, the using block disposes the icon
            // before Main ends.
            using (ProcessIcon pi = new ProcessIcon())
            {
                pi.Display();
                Application.Run();
            }

        }
    }

    /// <summary>
    /// TCP-side globals shared across the process; iPort is overwritten in Main, and its
    /// initializer matches the registry fallback.
    /// </summary>
    public static class apar
    {
        public static int iPort = 45017; // TCP port
        public static string sRetMsg = "";
        public static string sOib = "";
        public static string sZki = "";
        public static string sUsd = "a08792975704d";
    }

    /// <summary>
    ///  Database params
    /// </summary>
    public static class bpar
    {
        /// <summary>
        /// Shared by the whole process; Main fills only the Blg login fields and sStartupPath, so
        /// the other fields keep their initializers unless set elsewhere.
        /// </summary>
        public static int iCommandTimeOut = 30;
        public static string sDflDir = @"C:\1XSERVIS\SqlErrorLog\";
        public static string sStartupPath = "";

        public static string sCnstr = "";

        public static string sCnstrMat = "";
        public static string szHostMat = "";
        public static string szDatabaseMat = "";
        public static string szSfrMat = "";
        public static string szUidMat = "";

        public static string sCnstrBlg = "";
        public static string szHostBlg = "";
        public static string szDatabaseBlg = "";
        public static string szSfrBlg = "";
        public static string szUidBlg = "";

    }

    /// <summary>
    ///  Pos module global params
    /// </summary>

    public static class xpar
    {
        /// <summary>
        /// All paths stay empty until Main sets them, so code reading them earlier gets empty
        /// strings.
        /// </summary>
        public static int iPwdCall = 0;
        public static string grandParent = "";
        public static string sInDir = "";
        public static string sOutDir = "";
        public static string sLogDir = "";
    }
    /// <summary>
    ///  Pos module runtime params
    /// </summary>
    public static class rpar
    {

        /// <summary>
        /// After Main, PwdConfig holds the decoded password and EncodedPwdConfig the raw registry
        /// text.
        /// </summary>
        public static string PwdDefault = "";
        public static string EncodedPwdConfig = "";
        public static string PwdConfig = "";

        public static string UriWebIni = @"http://www.printservice.example/BinLog/";

        public static string AssemblyProduct = "";
        public static string AssemblyVersion = "";

        /// <summary>
        /// Seven parallel field groups, one per printer slot and told apart only by the digit in
        /// the name; another slot needs new fields here and new reads in Main.
        /// </summary>
        public static string Prn1PrinterName = "";
        public static string Prn2PrinterName = "";
        public static string Prn3PrinterName = "";
        public static string Prn4PrinterName = "";
        public static string Prn5PrinterName = "";
        public static string Prn6PrinterName = "";
        public static string Prn7PrinterName = "";

        public static string Prn1CodePage = "";
        public static string Prn2CodePage = "";
        public static string Prn3CodePage = "";
        public static string Prn4CodePage = "";
        public static string Prn5CodePage = "";
        public static string Prn6CodePage = "";
        public static string Prn7CodePage = "";

        public static int Prn1UpperHead = 1;
        public static int Prn2UpperHead = 1;
        public static int Prn3UpperHead = 1;
        public static int Prn4UpperHead = 1;
        public static int Prn5UpperHead = 1;
        public static int Prn6UpperHead = 1;
        public static int Prn7UpperHead = 1;

        public static int Prn1Wait = 0;
        public static int Prn2Wait = 0;
        public static int Prn3Wait = 0;
        public static int Prn4Wait = 0;
        public static int Prn5Wait = 0;
        public static int Prn6Wait = 0;
        public static int Prn7Wait = 0;

        public static int Prn1Skip = 3;
        public static int Prn2Skip = 3;
        public static int Prn3Skip = 3;
        public static int Prn4Skip = 3;
        public static int Prn5Skip = 3;
        public static int Prn6Skip = 3;
        public static int Prn7Skip = 3;

        public static int Prn1LeftMargin = 0;
        public static int Prn2LeftMargin = 0;
        public static int Prn3LeftMargin = 0;
        public static int Prn4LeftMargin = 0;
        public static int Prn5LeftMargin = 0;
        public static int Prn6LeftMargin = 0;
        public static int Prn7LeftMargin = 0;

        public static int Prn1CutterRow = 4;
        public static int Prn2CutterRow = 4;
        public static int Prn3CutterRow = 4;
        public static int Prn4CutterRow = 4;
        public static int Prn5CutterRow = 4;
        public static int Prn6CutterRow = 4;
        public static int Prn7CutterRow = 4;
    }

    // posebno za XML
    ///<summary>
    /// Pomocne varijable XML
    ///</summary>
    public static class XmlScanState
    {
        /// <summary>
        /// One static copy for the whole process, kept between calls and shared by every caller.
        /// </summary>
        public static bool bInit = false;
        public static int iBeg = 0;
        public static int iEnd = 0;
        public static int iCursor = 0;
        public static string sMid = "";
        public static string sMsg = "";
    }
}
