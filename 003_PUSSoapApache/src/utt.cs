/*
 * Static helpers used across the program. They read assembly metadata, start the TCP listener on
 * the machine's first IPv4 address and append to a daily trace log. They also format amounts to
 * two decimals, provide a hex conversion and a reversible character shift, and reset the static
 * receipt and premises data between messages. Further helpers launch the on-screen keyboard and
 * delete files whose names begin with an underscore. The clearing methods write straight into
 * other classes' static fields, so they must run before the next message fills those fields.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.AccessControl;
using System.Security.Principal;

namespace PUSSoapApache
{
    /// <summary>
    /// Helpers of the program; the same helpers as 001's AppHelpers, pointed at this program's
    /// parameters and its PU-LOG folder.
    /// </summary>
    public static class utt
    {
        public static string GetAssembVer()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public static string GetAssembProduct()
        {
            object[] theResObj = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
            // Returns an empty string when the assembly carries no product attribute.
            if (theResObj.Length == 0) return ""; else return ((System.Reflection.AssemblyProductAttribute)theResObj[0]).Product;
        }

        // ********************************************************
        // ** Metoda za TCP server
        // ********************************************************
        public static void TcpServer()
        {
            // StartListening loops accepting connections and returns only after an exception, so
            // this call blocks its thread for as long as the listener runs.
            AsynchronousSocketListener.StartListening(IPAddress.Parse(GetLocalIPAddress()), AppParams.iPort);
        }

        public static string GetLocalIPAddress()
        {
            IPHostEntry host;
            host = Dns.GetHostEntry(Dns.GetHostName());
            // Returns the first IPv4 address that DNS lists for this host. If there is none, the
            // listener binds to loopback and only local clients can reach it.
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            return "127.0.0.1";
        }

        // The accept loop and the socket callbacks log at the same time; one writer at a time.
        private static readonly object logLock = new object();

        public static void TrcLogA(string sDesc, string sLogString)
        {
            // The file name is A followed by the current date as yyyyMMdd, so each day starts a
            // new file in the PU-LOG folder under grandParent.
            string strFilePath = string.Format(@ExportParams.grandParent + "\\PU-LOG\\A{0:yyyyMMdd}.log", DateTime.Now);

            lock (logLock)
            using (StreamWriter sw = File.AppendText(strFilePath))
            {
                // The tag is padded to four characters so the messages line up in one column.
                sw.WriteLine("{0} {1}", sDesc.PadRight(4), sLogString);
                sw.Flush();
                sw.Close();
            }
        }

        public static string StrDec(string sInString, int iDec)
        {
            // Empty or whitespace-only input yields an empty string.
            if (string.IsNullOrEmpty(sInString.Trim()) || sInString.Trim().Length == 0) return ""; else
            {
                // A comma becomes a point. A single part gets .00 appended, and two parts get the
                // fraction padded or cut to two digits, so 12,5 gives 12.50 and 3.456 gives 3.45,
                // cut rather than rounded.
                string sr = sInString.Trim().Replace(",", ".");
                string[] words = sr.Split('.');
                if (words.Length == 1)
                {
                    sr = words[0] + ".00";
                }
                else if (words.Length == 2)
                {
                    if (words[1].Length < 2) words[1] = words[1].PadRight(2, '0');
                    sr = words[0] + "." + words[1].Substring(0, 2);
                }
                else sr = sInString;
                return sr;
            }
        }

        public static string StrToHex(string asciiString)
        {
            string sHex = "";
            string s = asciiString;
            foreach (char c in s)
            {
                // Each character is written as its code in lowercase hex, so A gives 41. HexToStr
                // reads two digits per character, so only codes below 0x100 convert back.
                int tmp = c;
                sHex += string.Format("{0:x2}", (uint)Convert.ToUInt32(tmp.ToString()));
            }
            return sHex;
        }

        public static string HexToStr(string HexValue)
        {
            string StrValue = "";
            while (HexValue.Length > 0)
            {
                // Consumes two hex digits per pass, so 4142 gives AB.
                StrValue += System.Convert.ToChar(System.Convert.ToUInt32(HexValue.Substring(0, 2), 16)).ToString();
                HexValue = HexValue.Substring(2, HexValue.Length - 2);
            }
            return StrValue;
        }

        public static string EncodeTo(string HexValue)
        {
            int i, int1, ival;
            string s = ""; ;
            ival = HexValue.Length;
            int1 = 6;
            // Shifts each character up by a key that starts at 6, grows by 2 and wraps back to 6
            // after 24, which gives a cycle of ten steps. For example, AAA gives GIK.
            for (i = 0; i < ival; i++)
            {
                if (int1 > 24) int1 = 6;
                s = s + (char)((int)(HexValue[i]) + int1);
                int1 = int1 + 2;
            }
            return s;
        }

        public static string DecodeFom(string sEncoded)
        {
            int i, int1, ival;
            string s = ""; ;
            ival = sEncoded.Length;
            int1 = 6;
            // Subtracts the same 6-to-24 key cycle that EncodeTo adds, so DecodeFom(EncodeTo(s))
            // returns s as long as both keep the same start, step and wrap.
            for (i = 0; i < ival; i++)
            {
                if (int1 > 24) int1 = 6;
                s = s + (char)((int)(sEncoded[i]) - int1);
                int1 = int1 + 2;
            }
            return s;
        }

        public static void ClearRacunParams()
        {
            // Resets the static fields a receipt message fills, so values from the previous
            // message do not carry into the next. Counters go back to 0 and flags to false.
            ExportParams.iPDV = 0;
            ExportParams.iPP = 0;
            ExportParams.iOP = 0;
            ExportParams.iNAK = 0;
            ExportParams.bDescRacun = false;
            ExportParams.bDescPProstora = false;
            ReceiptFileData.sFilePath = "";
            ReceiptFileData.sFileBody = "";
            ReceiptFileData.sFileExt = "";
            ReceiptFileData.sFileOut = "";
            ReceiptFileData.sFileNameErr = "";
            ReceiptFileData.sFileWait = "";
            // The bill number and the booked bill number reset to "0" rather than to an empty
            // string.
            ReceiptFileData.BrOznRac = "0";
            ReceiptFileData.OznPosPr = "";
            ReceiptFileData.OznNapUr = "";
            ReceiptFileData.ProknjBrojRac = "0";
            InvoiceHeaderData.Oib = "";
            InvoiceHeaderData.USustPdv = false;
            InvoiceHeaderData.DatVrijeme = "";
            InvoiceHeaderData.OznSlijed = "";
            // Each Specified flag is cleared together with its amount, so the pair is reset as
            // one.
            xspec.IznosOslobPdvSpecified = false;
            xspec.IznosOslobPdv = "";
            xspec.IznosMarzaSpecified = false;
            xspec.IznosMarza = "";
            xspec.IznosNePodlOporSpecified = false;
            xspec.IznosNePodlOpor = "";
            ReceiptData.IznosUkupno = "";
            ReceiptData.NacinPlac = "";
            ReceiptData.OibOper = "";
            ReceiptData.ZastKod = "";
            ReceiptData.NakDost = false;
            ReceiptData.ParagonBrRac = "";
            ReceiptData.SpecNamj = "";
        }

        public static void Clear_rpro()
        {
            // Blanks the premises fields, including the closing mark, before the next premises
            // message is read.
            PremisesData.Oib = "";
            PremisesData.OznakaPoslProstora = "";
            PremisesData.OstaliTipoviAdrese = "";
            PremisesData.Ulica = "";
            PremisesData.KucniBroj = "";
            PremisesData.DodatakNaKB = "";
            PremisesData.BrojPoste = "";
            PremisesData.Naselje = "";
            PremisesData.Opcina = "";
            PremisesData.RadnoVrijeme = "";
            PremisesData.DatumPocetkaPrimjene = "";
            PremisesData.OznakaZatvaranja = "";
            PremisesData.SpecificnaNamjena = "";
        }

        public static void StartOSK() // Onscreen Keyboard
        {
            string systemDir = Environment.GetEnvironmentVariable("WINDIR");
            string path = null;
            // Tries sysnative first, the path a 32-bit process on 64-bit Windows uses to reach the
            // real system32. It then tries system32 itself, and finally a bare name resolved
            // through PATH.
            if (path == null)
            {
                path = Path.Combine(Path.Combine(systemDir, "sysnative"), "osk.exe");
                if (!File.Exists(path))
                    path = null;
            }
            if (path == null)
            {
                path = Path.Combine(Path.Combine(systemDir, "system32"), "osk.exe");
                if (!File.Exists(path))
                    path = null;
            }
            if (path == null)
                path = "osk.exe"; // fallback call and hope it is in %PATH%
            Process.Start(path);
        }

        public static bool GrantAccess(string fullPath)
        {
            // A path that is not an existing file is left unchanged and reported as success.
            if (!File.Exists(fullPath)) return true;
            DirectoryInfo dInfo = new DirectoryInfo(fullPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            // Adds a full-control allow rule for the world SID, inheriting to child files and
            // folders. The result is false only when applying the changed ACL throws.
            dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            System.Threading.Thread.Sleep(50);
            try
            { dInfo.SetAccessControl(dSecurity); return true; }
            catch(Exception )
            { return false; }
        }

        public static void SetFileAtribut(string fullPath, string sAtr)
        {
            if (!File.Exists(fullPath)) return;
            // R sets read-only, H sets hidden and any other value sets normal. Each call replaces
            // the whole attribute set instead of adding one flag, so two calls cannot combine
            // hidden with read-only.
            if (sAtr == "R")
            {
                FileAttributes attributes = File.GetAttributes(fullPath);
                File.SetAttributes(fullPath, FileAttributes.ReadOnly);
            }
            else if (sAtr == "H")
            {
                FileAttributes attributes = File.GetAttributes(fullPath);
                File.SetAttributes(fullPath, FileAttributes.Hidden);
            }
            else
            {
                FileAttributes attributes = File.GetAttributes(fullPath);
                File.SetAttributes(fullPath, FileAttributes.Normal);
            }
            System.Threading.Thread.Sleep(50);
        }

        public static bool TryToDelete(string sFilePath, out string strMsg)
        {
            strMsg = "";
            try
            {
                File.Delete(sFilePath);
                return true;
            }
            catch (Exception e)
            {
                // A failure comes back as false with the exception message instead of an
                // exception.
                strMsg = e.Message;
            }
            return false;
        }

        public static bool DelRenamedFiles(string AppDir)
        {
            bool bAns = true;
            int iCntN = 0;
            int i;
            string errMsg = "";
            // Matches names starting with an underscore in this folder and every subfolder. A
            // missing folder gives a null array with a count of 0, so the loop is skipped and the
            // result is true.
            string[] stArrFilesN = utt.GetAllFiles(AppDir, "_*.*", out iCntN);
            if (iCntN > 0)
            {
                for (i = 0; i < iCntN; i++)
                {
                    // Attributes are reset to normal before deleting, since File.Delete throws on
                    // a read-only file. One failed delete makes the result false, but the loop
                    // still tries the remaining files.
                    utt.SetFileAtribut(stArrFilesN[i], "N");
                    System.Threading.Thread.Sleep(50);
                    utt.GrantAccess(stArrFilesN[i]);
                    if (!utt.TryToDelete(stArrFilesN[i], out errMsg)) bAns = false;
                }
            }
            return bAns;
        }

        public static string[] GetAllFiles(string sDirectory, string sWay, out int iCount)
        {
            iCount = 0;
            if (Directory.Exists(sDirectory))
            {
                string[] stArrFiles = System.IO.Directory.GetFiles(sDirectory, sWay, System.IO.SearchOption.AllDirectories);
                // iCount equals the array length. When the folder does not exist, it stays 0 and
                // the method returns null.
                iCount = stArrFiles.Count<string>();
                return stArrFiles;
            }
            return null;
        }
    }
}
