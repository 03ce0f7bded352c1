/*
 * Static helpers for a fiscal receipt client: assembly metadata lookups, TCP listener start-up,
 * daily log files, decimal and OIB input checks, hex and character-shift conversions, registry
 * storage of premise and receipt numbering, a cursor-based XML text scanner, and file cleanup and
 * permission helpers. Almost all state lives in shared static classes (BusinessPremiseData,
 * ReceiptReferenceData, InvoiceHeaderData, ReceiptData, XmlScanState, ExchangeParameters), which
 * these methods clear, fill and persist. The registry helpers keep one order: the VER.01 key names
 * the current premise, and a subkey named after that premise holds its details, so the premise
 * name must be read or written first. PXml keeps its position in XmlScanState between calls, so a
 * scan starts with iMod -1 or 0 and then continues with other iMod values.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;
using System.Reflection;
using System.Linq;

using Microsoft.Win32;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;

using System.Data.Common;
using System.Data.SqlClient;


namespace FUSSoapApache
{
    public static class AppHelpers
    {
        public static string GetAssembVer()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public static string GetAssembProduct()
        {
            object[] theResObj = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
            // Returns an empty string when the assembly has no product attribute; otherwise the
            // first attribute found is used.
            if (theResObj.Length == 0) return ""; else return ((System.Reflection.AssemblyProductAttribute)theResObj[0]).Product;
        }


        /// <summary>
        /// Uses the title attribute when it exists and is not empty; otherwise falls back to the
        /// assembly's file name without extension, taken from CodeBase.
        /// </summary>
        public static string GetAssembTitle()
        {
            object[] customAttributes = (Assembly.GetExecutingAssembly()).GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            if (customAttributes.Length > 0)
            {
                AssemblyTitleAttribute titleAttribute = ((AssemblyTitleAttribute)customAttributes[0]);
                if (titleAttribute.Title != "")
                {
                    return titleAttribute.Title;
                }
            }
            return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
        }


        public static string GetAssembDescription()
        {
            object[] theResObj = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyDescriptionAttribute), false);
            // Returns an empty string when no description attribute is present.
            if (theResObj.Length == 0) return ""; else return ((System.Reflection.AssemblyDescriptionAttribute)theResObj[0]).Description;
        }


        public static string GetAssembCopyright()
        {
            object[] theResObj = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);
            if (theResObj.Length == 0) return ""; else return ((System.Reflection.AssemblyCopyrightAttribute)theResObj[0]).Copyright;
        }


        public static string GetAssembCompany()
        {
            object[] theResObj = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false);
            // Returns an empty string when no company attribute is present.
            if (theResObj.Length == 0) return ""; else return ((System.Reflection.AssemblyCompanyAttribute)theResObj[0]).Company;
        }


        // ********************************************************
        // ** Metoda za TCP server
        // ********************************************************
        public static void TcpServer()
        {
            // Binds the synchronous listener to the first IPv4 address of this host (or loopback)
            // on the port from AppParameters.iPort.
            synsocketserver theSynSocket = new synsocketserver();
            theSynSocket.StartListening(IPAddress.Parse(GetLocalIPAddress()), AppParameters.iPort);
        }

        public static void aTcpServer()
        {
            // Same address and port as TcpServer, but handed to the asynchronous listener.
            AsynchronousSocketListener.StartListening(IPAddress.Parse(GetLocalIPAddress()), AppParameters.iPort);
        }

        public static string GetLocalIPAddress()
        {
            IPHostEntry host;
            host = Dns.GetHostEntry(Dns.GetHostName());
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
            // One file per day, for example A20240131.log, under grandParent\FU-LOG; the FU-LOG
            // folder must already exist, since AppendText does not create directories.
            string strFilePath = string.Format(@ExchangeParameters.grandParent + "\\FU-LOG\\A{0:yyyyMMdd}.log", DateTime.Now);

            // The lock spans opening, writing and closing, so two threads never append to the same
            // file at once.
            lock (logLock)
            using (StreamWriter sw = File.AppendText(strFilePath))
            {
                // The description is padded to four characters so that log text lines up in a
                // column.
                sw.WriteLine("{0} {1}", sDesc.PadRight(4), sLogString);
                sw.Flush();
                sw.Close();
            }
        }

        /// <summary>
        /// Rounds a numeric string to iDec decimals. Empty or blank input and a lone "," become
        /// "0,00", which assumes a culture whose decimal separator is a comma. Example with a comma
        /// culture: "12,345" and iDec 2 give Math.Round's default to-even result 12,34, which is
        /// then formatted as "0.00" and parsed back to 12.34.
        /// </summary>
        public static decimal RoundDec(string sInString, int iDec)
        {
            string s;
            if (string.IsNullOrEmpty(sInString.Trim()) || sInString.Trim().Length == 0) s = "0,00"; else s = sInString.Trim();
            if (s.Length == 1)
            {
                if (s == ",") s = "0,00";
            }
            decimal d = Math.Round(Convert.ToDecimal(s), iDec);
            // Builds a format such as "{0:0.000}" for iDec 3, so the result carries exactly iDec
            // decimal places.
            String format = "{0:0." + new String('0', iDec) + "}";
            String s1 = String.Format(format, d); //"0.123"
            return Convert.ToDecimal(s1);
        }

        /// <summary>
        /// Normalizes a number string to a dot separator with exactly two decimals, cutting extra
        /// digits rather than rounding. Examples: "7" gives "7.00", "12,5" gives "12.50", "12.345"
        /// gives "12.34". Blank input returns "".
        /// </summary>
        public static string StrDec(string sInString, int iDec)
        {
            if (string.IsNullOrEmpty(sInString.Trim()) || sInString.Trim().Length == 0) return ""; else
            {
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


        /// <summary>
        /// Key filter for numeric entry: returns true for a second comma when the text already has
        /// one, and for any key outside digits, backspace (8), enter (13), comma and minus; returns
        /// false for the allowed keys.
        /// </summary>
        public static bool ChecNumber(char keyChar, string sText)
        {
            if (keyChar == ',' && sText.Contains(",")) return true;
            else if (!Char.IsDigit(keyChar) && keyChar != 8 && keyChar != 13 && keyChar != ',' && keyChar != '-') { return true; } else return false;
        }

        /// <summary>
        /// Key filter for OIB entry, with the opposite polarity to ChecNumber: true accepts a
        /// digit. The first ten digits are accepted freely; the eleventh is accepted only if the
        /// full eleven-digit number passes VerifyOIB; further digits and every non-digit are
        /// refused. ExchangeParameters.tmpMsg is set only for the eleventh-digit and over-length
        /// cases.
        /// </summary>
        public static bool ChecOib(char keyChar, string sText)
        {
            if (keyChar > 47 && keyChar < 58)
            {
                if (sText.Length < 10) return true;
                else if (sText.Length == 10)
                {
                    string sX = sText + keyChar;
                    if (VerifyOIB(sX))
                    {
                        ExchangeParameters.tmpMsg = "Verifikacija broja je OK";
                        return true;
                    }
                    else { ExchangeParameters.tmpMsg = "OIB nije ispravno unesen"; return false; }
                }
                else { ExchangeParameters.tmpMsg = "OIB ima maksimalno 11 brojeva"; return false; }
            }
            else return false;
        }

        /// <summary>
        /// Checks an 11-digit OIB with the ISO 7064 MOD 11,10 check digit. Any length other than 11
        /// or any non-digit returns false.
        /// </summary>
        public static bool VerifyOIB(string sOib)
        {
            if (sOib.Length != 11) return false;
            for (int i = 0; i < 11; i++)
            {
                if (sOib[i] < '0' || sOib[i] > '9') return false;
            }
            // The running value starts at 10. Each of the first ten digits is added mod 10 (a 0
            // becomes 10), doubled, then taken mod 11. Example first step with digit 1: 10+1=11,
            // mod 10 gives 1, doubled 2, mod 11 stays 2.
            int n = 10;
            for (int i = 0; i < 10; i++)
            {
                n = n + (Convert.ToInt32(sOib[i] - 48));
                n = n % 10;
                if (n == 0) n = 10;
                n = n * 2;
                n = n % 11;
            }
            // The check digit is 11 minus the final value, with 10 mapped to 0; it must equal the
            // eleventh digit.
            int erot = 11 - n;
            if (erot == 10) erot = 0;
            if (erot != (Convert.ToInt32(sOib[10] - 48))) return false;
            return true;
        }

        /// <summary>
        /// True only when every character is an ASCII digit; an empty string also returns true, and
        /// there is no sign or separator handling.
        /// </summary>
        public static bool IsNumber(string sText)
        {
            int iTxtLen = sText.Length;
            for (int i = 0; i < iTxtLen; i++)
            {
                if (sText[i] < '0' || sText[i] > '9') return false;
            }
            return true;
        }

        /// <summary>
        /// Extension method returning the last iMaxLength characters, for example "abcdef" with 3
        /// gives "def". Null or empty input gives an empty string, and a shorter string is returned
        /// whole.
        /// </summary>
        public static string Right(this string sValue, int iMaxLength)
        {
            if (string.IsNullOrEmpty(sValue))
            {
                sValue = string.Empty;
            }
            else if (sValue.Length > iMaxLength)
            {
                sValue = sValue.Substring(sValue.Length - iMaxLength, iMaxLength);
            }
            return sValue;
        }

        /// <summary>
        /// Returns the first iLength characters, for example "abcdef" with 2 gives "ab"; shorter
        /// strings are returned whole and null becomes empty.
        /// </summary>
        public static string Left(string sValue, int iLength)
        {
            if (string.IsNullOrEmpty(sValue))
            {
                return string.Empty;
            }
            else if (sValue.Length < iLength)
            {
                return sValue;
            }
            return sValue.Substring(0, iLength);
        }

        // *****************************************************
        // ** Metoda za pretvaranje u heksadecimalne znakove
        // *****************************************************
        public static string StrToHex(string asciiString)
        {
            // Each character becomes its code in lowercase hex with at least two digits, so "A"
            // gives "41". Characters above 0xFF produce more than two digits, which HexToStr
            // cannot read back.
            string sHex = "";
            string s = asciiString;
            foreach (char c in s)
            {
                int tmp = c;
                sHex += string.Format("{0:x2}", (uint)Convert.ToUInt32(tmp.ToString()));
            }
            return sHex;
        }

        /// <summary>
        /// Reads the input two hex digits at a time and turns each pair into one character, so
        /// "4142" gives "AB". The input must have an even length, or the last Substring(0, 2)
        /// throws.
        /// </summary>
        public static string HexToStr(string HexValue)
        {
            string StrValue = "";
            while (HexValue.Length > 0)
            {
                StrValue += System.Convert.ToChar(System.Convert.ToUInt32(HexValue.Substring(0, 2), 16)).ToString();
                HexValue = HexValue.Substring(2, HexValue.Length - 2);
            }
            return StrValue;
        }

        // *********************************************
        // * De/Ecryption
        // *********************************************
        public static string EncodeTo(string HexValue)
        {
            // Shifts each character up by an offset that starts at 6 and grows by 2 up to 24, then
            // restarts at 6, giving a repeating cycle of ten offsets. Example: "AA" (65, 65)
            // becomes 71 and 73, that is "GI". DecodeFom applies the same offsets in reverse.
            int i, int1, ival;
            string s = ""; ;
            ival = HexValue.Length;
            int1 = 6;
            for (i = 0; i < ival; i++)
            {
                if (int1 > 24) int1 = 6;
                s = s + (char)((int)(HexValue[i]) + int1);
                int1 = int1 + 2;
            }
            return s;
        }

        /// <summary>
        /// Undoes EncodeTo by subtracting the same 6, 8, ..., 24 offset cycle, so "GI" returns to
        /// "AA". The cycle is tied to position, so the encoded string must be decoded whole and
        /// from its first character.
        /// </summary>
        public static string DecodeFom(string sEncoded)
        {
            int i, int1, ival;
            string s = ""; ;
            ival = sEncoded.Length;
            int1 = 6;
            for (i = 0; i < ival; i++)
            {
                if (int1 > 24) int1 = 6;
                s = s + (char)((int)(sEncoded[i]) - int1);
                int1 = int1 + 2;
            }
            return s;
        }

        /// <summary>
        /// Resets the premise fields in BusinessPremiseData to empty strings; Get_rpro calls it
        /// first so values missing from the registry end up as "".
        /// </summary>
        public static void Clear_rpro()
        {
            BusinessPremiseData.Oib = "";
            BusinessPremiseData.OznakaPoslProstora = "";
            BusinessPremiseData.OstaliTipoviAdrese = "";
            BusinessPremiseData.Ulica = "";
            BusinessPremiseData.KucniBroj = "";
            BusinessPremiseData.DodatakNaKB = "";
            BusinessPremiseData.BrojPoste = "";
            BusinessPremiseData.Naselje = "";
            BusinessPremiseData.sPosta = "";
            BusinessPremiseData.DatumPocetkaPrimjene = "";
            BusinessPremiseData.OznakaZatvaranja = "";
            BusinessPremiseData.SpecificnaNamjena = "";
            BusinessPremiseData.sKatasStevPP = "";
            BusinessPremiseData.sStevStavbePP = "";
            BusinessPremiseData.sStevDelaStavbePP = "";
            BusinessPremiseData.sNaslovPP = "";
            BusinessPremiseData.OstaliTipoviAdrese = "";
            BusinessPremiseData.sSoftwareInSlo = "";
            BusinessPremiseData.sSoftwareIdstSlo = "";
            BusinessPremiseData.sStraniSoft = "";
        }


        /// <summary>
        /// Writes the premise designation to VER.01 first, then writes all premise details under a
        /// subkey named after that designation. Changing OznakaPoslProstora before saving therefore
        /// creates a new subkey and leaves the old one in place.
        /// </summary>
        public static void Save_rpro()
        {
            RegistryKey regKey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\RIPOSHR\FUSOAP\VER.01");
            if (regKey != null)
            {
                regKey.SetValue("OznakaPoslProstora", BusinessPremiseData.OznakaPoslProstora);
                regKey.Close();
            }
            else MessageBox.Show("Error - problem sa Registry parametrima ??");

            RegistryKey regKey1 = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\RIPOSHR\FUSOAP\" + BusinessPremiseData.OznakaPoslProstora);
            if (regKey1 != null)
            {
                regKey1.SetValue("OstaliTipoviAdrese", BusinessPremiseData.OstaliTipoviAdrese);
                regKey1.SetValue("Ulica", BusinessPremiseData.Ulica);
                regKey1.SetValue("KucniBroj", BusinessPremiseData.KucniBroj);
                regKey1.SetValue("DodatakNaKB", BusinessPremiseData.DodatakNaKB);
                regKey1.SetValue("BrojPoste", BusinessPremiseData.BrojPoste);
                regKey1.SetValue("Naselje", BusinessPremiseData.Naselje);
                regKey1.SetValue("Posta", BusinessPremiseData.sPosta);
                regKey1.SetValue("DatumPocetkaPrimjene", BusinessPremiseData.DatumPocetkaPrimjene);
                regKey1.SetValue("OznakaZatvaranja", BusinessPremiseData.OznakaZatvaranja);
                regKey1.SetValue("SpecificnaNamjena", BusinessPremiseData.SpecificnaNamjena);
                regKey1.SetValue("DatumZadnjePrijave", BusinessPremiseData.DatumZadnjePrijave);
                regKey1.SetValue("PrijavaProslaOk", BusinessPremiseData.PrijavaProslaOk);
                regKey1.SetValue("sKatasStevPP", BusinessPremiseData.sKatasStevPP);
                regKey1.SetValue("sStevStavbePP", BusinessPremiseData.sStevStavbePP);
                regKey1.SetValue("sStevDelaStavbePP", BusinessPremiseData.sStevDelaStavbePP);
                regKey1.SetValue("sNaslovPP", BusinessPremiseData.sNaslovPP);
                regKey1.SetValue("OstaliTipoviAdrese", BusinessPremiseData.OstaliTipoviAdrese);
                regKey1.SetValue("sSoftwareInSlo", BusinessPremiseData.sSoftwareInSlo);
                regKey1.SetValue("sSoftwareIdstSlo", BusinessPremiseData.sSoftwareIdstSlo);
                regKey1.SetValue("sStraniSoft", BusinessPremiseData.sStraniSoft);
                regKey1.Close();
            }
            else MessageBox.Show("Error - problem sa Registry parametrima ??");
        }

        /// <summary>
        /// Reads back what Save_rpro wrote: the designation from VER.01 decides which subkey is
        /// read. OpenSubKey returns null when VER.01 is missing, which shows the message box; the
        /// premise subkey is opened with CreateSubKey, so reading creates it when absent. Values
        /// missing from the registry come back as "".
        /// </summary>
        public static void Get_rpro()
        {
            AppHelpers.Clear_rpro();
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\RIPOSHR\FUSOAP\VER.01");
            if (regKey != null)
            {
                BusinessPremiseData.OznakaPoslProstora = (string)regKey.GetValue("OznakaPoslProstora", "");
                regKey.Close();
            }
            else MessageBox.Show("Error - problem sa Registry parametrima ??");

            RegistryKey regKey1 = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\RIPOSHR\FUSOAP\" + BusinessPremiseData.OznakaPoslProstora);
            if (regKey1 != null)
            {
                BusinessPremiseData.OstaliTipoviAdrese = (string)regKey1.GetValue("OstaliTipoviAdrese", "");
                BusinessPremiseData.Ulica = (string)regKey1.GetValue("Ulica", "");
                BusinessPremiseData.KucniBroj = (string)regKey1.GetValue("KucniBroj", "");
                BusinessPremiseData.DodatakNaKB = (string)regKey1.GetValue("DodatakNaKB", "");
                BusinessPremiseData.BrojPoste = (string)regKey1.GetValue("BrojPoste", "");
                BusinessPremiseData.Naselje = (string)regKey1.GetValue("Naselje", "");
                BusinessPremiseData.sPosta = (string)regKey1.GetValue("Posta", "");
                BusinessPremiseData.DatumPocetkaPrimjene = (string)regKey1.GetValue("DatumPocetkaPrimjene", "");
                BusinessPremiseData.OznakaZatvaranja = (string)regKey1.GetValue("OznakaZatvaranja", "");
                BusinessPremiseData.SpecificnaNamjena = (string)regKey1.GetValue("SpecificnaNamjena", "");
                BusinessPremiseData.DatumZadnjePrijave = (string)regKey1.GetValue("DatumZadnjePrijave", "");
                BusinessPremiseData.PrijavaProslaOk = (string)regKey1.GetValue("PrijavaProslaOk", "");
                BusinessPremiseData.sKatasStevPP = (string)regKey1.GetValue("sKatasStevPP", "");
                BusinessPremiseData.sStevStavbePP = (string)regKey1.GetValue("sStevStavbePP", "");
                BusinessPremiseData.sStevDelaStavbePP = (string)regKey1.GetValue("sStevDelaStavbePP", "");
                BusinessPremiseData.sNaslovPP = (string)regKey1.GetValue("sNaslovPP", "");
                BusinessPremiseData.sSoftwareInSlo = (string)regKey1.GetValue("sSoftwareInSlo", "");
                BusinessPremiseData.sSoftwareIdstSlo = (string)regKey1.GetValue("sSoftwareIdstSlo", "");
                BusinessPremiseData.sStraniSoft = (string)regKey1.GetValue("sStraniSoft", "");
                regKey1.Close();
            }
            else MessageBox.Show("Error - problem sa Registry parametrima ??");
        }

        /// <summary>
        /// Resets receipt numbering; ProknjBrojRac is reset to the text "0" rather than to an empty
        /// string.
        /// </summary>
        public static void Clear_rrac()
        {
            ReceiptReferenceData.BrOznRac = "";
            ReceiptReferenceData.OznPosPr = "";
            ReceiptReferenceData.OznNapUr = "";
            ReceiptReferenceData.bookSerNum = "";
            ReceiptReferenceData.ProknjBrojRac = "0";
        }

        /// <summary>
        /// Reads the receipt premise designation from VER.01, then the device designation and
        /// receipt number from the premise subkey. It shares that subkey layout with Get_rpro, but
        /// under its own value names.
        /// </summary>
        public static void Get_rrac()
        {
            AppHelpers.Clear_rrac();
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\RIPOSHR\FUSOAP\VER.01");
            if (regKey != null)
            {
                ReceiptReferenceData.OznPosPr = (string)regKey.GetValue("OznPosPr", "");
                regKey.Close();
            }
            else MessageBox.Show("Error - problem sa Registry parametrima ??");

            RegistryKey regKey1 = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\RIPOSHR\FUSOAP\" + ReceiptReferenceData.OznPosPr);
            if (regKey1 != null)
            {
                ReceiptReferenceData.OznNapUr = (string)regKey1.GetValue("OznNapUr", "");
                ReceiptReferenceData.BrOznRac = (string)regKey1.GetValue("BrOznRac", "");
                regKey1.Close();
            }
            else MessageBox.Show("Error - problem sa Registry parametrima ??");
        }


        /// <summary>
        /// Saves in the same order as Save_rpro: the premise designation in VER.01 first, then the
        /// device designation and receipt number under the subkey for that premise.
        /// </summary>
        public static void Save_rrac()
        {
            RegistryKey regKey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\RIPOSHR\FUSOAP\VER.01");
            if (regKey != null)
            {
                regKey.SetValue("OznPosPr", ReceiptReferenceData.OznPosPr);
                regKey.Close();
            }
            else MessageBox.Show("Error - problem sa Registry parametrima ??");

            RegistryKey regKey1 = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\RIPOSHR\FUSOAP\" + ReceiptReferenceData.OznPosPr);
            if (regKey1 != null)
            {
                regKey1.SetValue("OznNapUr", ReceiptReferenceData.OznNapUr);
                regKey1.SetValue("BrOznRac", ReceiptReferenceData.BrOznRac);
                regKey1.Close();
            }
            else MessageBox.Show("Error - problem sa Registry parametrima ??");
        }

        /// <summary>
        /// Same layout as Get_rrac, but every value name carries a "Book" suffix and the serial
        /// number is read as well, so this numbering is stored apart from the regular one.
        /// </summary>
        public static void Get_rrac_book()
        {
            AppHelpers.Clear_rrac();

            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\RIPOSHR\FUSOAP\VER.01");
            if (regKey != null)
            {
                ReceiptReferenceData.OznPosPr = (string)regKey.GetValue("OznPosPrBook", "");
                regKey.Close();
            }
            else MessageBox.Show("Error - Registry params ??");

            RegistryKey regKey1 = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\RIPOSHR\FUSOAP\" + ReceiptReferenceData.OznPosPr);
            if (regKey1 != null)
            {
                ReceiptReferenceData.OznNapUr = (string)regKey1.GetValue("OznNapUrBook", "");
                ReceiptReferenceData.BrOznRac = (string)regKey1.GetValue("BrOznRacBook", "");
                ReceiptReferenceData.bookSerNum = (string)regKey1.GetValue("SerNumBook", "");
                regKey1.Close();
            }
            else MessageBox.Show("Error - Registry params ??");
        }

        /// <summary>
        /// Writes the "Book" counterparts that Get_rrac_book reads, including the serial number,
        /// under the same per-premise subkey.
        /// </summary>
        public static void Save_rrac_book()
        {
            RegistryKey regKey = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\RIPOSHR\FUSOAP\VER.01");
            if (regKey != null)
            {
                regKey.SetValue("OznPosPrBook", ReceiptReferenceData.OznPosPr);
                regKey.Close();
            }
            else MessageBox.Show("Error - Registry params ??");

            RegistryKey regKey1 = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\RIPOSHR\FUSOAP\" + ReceiptReferenceData.OznPosPr);
            if (regKey1 != null)
            {
                regKey1.SetValue("OznNapUrBook", ReceiptReferenceData.OznNapUr);
                regKey1.SetValue("BrOznRacBook", ReceiptReferenceData.BrOznRac);
                regKey1.SetValue("SerNumBook", ReceiptReferenceData.bookSerNum);
                regKey1.Close();
            }
            else MessageBox.Show("Error - Registry params ??");
        }



        /// <summary>
        /// Extracts the text between sValueBeg and sValueEnd into XmlScanState.sMid and moves
        /// XmlScanState.iCursor past sValueEnd, so repeated calls walk through successive matches.
        /// iMod -1 resets the state and starts after the first sGroupBeg; iMod 0 resets and
        /// searches from the start; any other value continues from the saved cursor. Example with
        /// "&lt;a&gt;&lt;v&gt;1&lt;/v&gt;&lt;v&gt;2&lt;/v&gt;&lt;/a&gt;": group
        /// "&lt;a&gt;"/"&lt;/a&gt;" and value "&lt;v&gt;"/"&lt;/v&gt;" with -1 give "1", the next
        /// call with 1 gives "2", and a third returns false.
        /// </summary>
        public static bool PXml(string sXml, string sValueBeg, string sValueEnd, string sGroupBeg, string sGroupEnd, int iMod)
        {
            if (iMod == -1 || iMod == 0)
            {   // First time or Reset
                XmlScanState.bInit = false;
                XmlScanState.iBeg = 0;
                XmlScanState.iEnd = 0;
                XmlScanState.iCursor = 0;
                XmlScanState.sMid = "";
                XmlScanState.sMsg = "";
                // For iMod 0 there is no group, so the end marker is set to a large sentinel;
                // bInit stays false in this mode.
                if (iMod == 0) XmlScanState.iEnd = 999999;
            }

            if (iMod == -1) // First time params
            {
                XmlScanState.bInit = true;
                if (string.IsNullOrEmpty(sGroupBeg.Trim()) || string.IsNullOrEmpty(sGroupEnd.Trim()))
                {
                    XmlScanState.sMsg = "Error group params ?";
                    return false;
                }
                XmlScanState.iBeg = sXml.IndexOf(sGroupBeg, 0);
                if (XmlScanState.iBeg < 0)
                {
                    XmlScanState.sMsg = "Error begin group value not found ?";
                    return false;
                }
                XmlScanState.iCursor = XmlScanState.iBeg + sGroupBeg.Length;
                // The group end only has to exist; the value search below starts from the cursor
                // and replaces iEnd with the end of the value.
                XmlScanState.iEnd = sXml.IndexOf(sGroupEnd, XmlScanState.iCursor);
                if (XmlScanState.iEnd < 0)
                {
                    XmlScanState.sMsg = "Error end group value not found ?";
                    return false;
                }
            }

            // Every failure path returns false and leaves an explanation in XmlScanState.sMsg; the
            // cursor is not advanced on failure.
            if (string.IsNullOrEmpty(sValueBeg.Trim()) || string.IsNullOrEmpty(sValueEnd.Trim()))
            {
                XmlScanState.sMsg = "Error search params ?";
                return false;
            }
            else
            {
                XmlScanState.iBeg = sXml.IndexOf(sValueBeg, XmlScanState.iCursor);
                if (XmlScanState.iBeg < 0)
                {
                    XmlScanState.sMsg = "Error begin search params not found ?";
                    return false;
                }
                else
                {
                    XmlScanState.iCursor = XmlScanState.iBeg + sValueBeg.Length;
                    XmlScanState.iEnd = sXml.IndexOf(sValueEnd, XmlScanState.iCursor);
                    if (XmlScanState.iEnd < 0)
                    {
                        XmlScanState.sMsg = "Error search end params not found ?";
                        return false;
                    }
                    else
                    {
                        XmlScanState.sMid = sXml.Substring(XmlScanState.iCursor, XmlScanState.iEnd - XmlScanState.iCursor);
                        // Moving the cursor past the closing marker keeps the next call from
                        // matching the same value again.
                        XmlScanState.iCursor = XmlScanState.iEnd + sValueEnd.Length;
                        return true;
                    }
                }
            }
        }


        /// <summary>
        /// Resets the shared receipt, header and payment state before a new receipt is built. Most
        /// text fields become "", but BrOznRac and ProknjBrojRac become "0" and bElekNaprava
        /// becomes true. Each optional xspec amount is cleared together with its Specified flag.
        /// </summary>
        public static void ClearRacunParams()
        {
            ExchangeParameters.iPDV = 0;
            ExchangeParameters.iPAU = 0;
            ExchangeParameters.bDescRacun = false;
            ExchangeParameters.bDescPProstora = false;
            ReceiptReferenceData.sFilePath = "";
            ReceiptReferenceData.sFileBody = "";
            ReceiptReferenceData.sFileExt = "";
            ReceiptReferenceData.sFileOut = "";
            ReceiptReferenceData.sFileNameErr = "";
            ReceiptReferenceData.sFileWait = "";
            ReceiptReferenceData.BrOznRac = "0";
            ReceiptReferenceData.OznPosPr = "";
            ReceiptReferenceData.OznNapUr = "";
            ReceiptReferenceData.ProknjBrojRac = "0";
            InvoiceHeaderData.Oib = "";
            InvoiceHeaderData.bVKR = false;
            InvoiceHeaderData.bElekNaprava = true;
            InvoiceHeaderData.DatVrijeme = "";
            InvoiceHeaderData.DatVrijSprem = "";
            InvoiceHeaderData.DatVrijSpremKnji = "";
            InvoiceHeaderData.DatVrijSprem = "DatVrijSpremRef";
            InvoiceHeaderData.OznSlijed = "";
            xspec.IznosOslobPdvSpecified = false;
            xspec.IznosOslobPdv = 0.00M;
            xspec.IznosMarzaSpecified = false;
            xspec.IznosMarza = 0.00M;
            xspec.IznosNePodlOporSpecified = false;
            xspec.IznosNePodlOpor = 0.00M;
            ReceiptData.IznosUkupno = "";
            ReceiptData.ZaPlacilo = "";
            ReceiptData.ZaPovračil = "";
            ReceiptData.OtherTaxesAmount = "";
            ReceiptData.OprostDobav = "";
            ReceiptData.dobavPo76ClZak = "";
            ReceiptData.neondavDobav = "";
            ReceiptData.dobavPosebUred = "";
            ReceiptData.SellerTaxNum = "";
            ReceiptData.NacinPlac = "";
            ReceiptData.OibOper = "";
            ReceiptData.ZastKod = "";
            ReceiptData.ZastKod10 = "";
            ReceiptData.NakDost = false;
            ReceiptData.ParagonBrRac = "";
            ReceiptData.SpecNamj = "";
            ReceiptData.CustemVatNum = "";
            ReceiptData.RefBlg = false;
            ReceiptData.RefBlgPP = "";
            ReceiptData.RefBlgOznaka = "";
            ReceiptData.RefBlgRacun = "";
            ReceiptData.RefBlgDatTime = "";
            ReceiptData.RefVkr = false;
            ReceiptData.RefVkrRacun = "";
            ReceiptData.RefVkrSetBr = "";
            ReceiptData.RefVkrSerijBr = "";
            ReceiptData.RefVkrDatum = "";
        }

        /// <summary>
        /// Looks for the on-screen keyboard in the sysnative folder first, which lets a 32-bit
        /// process on 64-bit Windows reach the real System32 copy. It then tries system32, and
        /// finally runs a bare "osk.exe" through the search path.
        /// </summary>
        public static void StartOSK() // Onscreen Keyboard
        {
            string systemDir = Environment.GetEnvironmentVariable("WINDIR");
            string path = null;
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

        /// <summary>
        /// Seconds since midnight, from 0 to 86399; for example 13:05:09 gives 9 + 300 + 46800 =
        /// 47109.
        /// </summary>
        public static int GetCurrentIntTime()
        {
            int iTime = 0;
            DateTime theDate = DateTime.Now;
            iTime = theDate.Second + (theDate.Minute * 60) + (theDate.Hour * 3600);
            return iTime;
        }

        /// <summary>
        /// Appends to a daily file named like 20240131-Error.log under grandParent\FU-LOG; each
        /// line holds the description, a sortable timestamp such as 2024-01-31T13:05:09, and the
        /// text.
        /// </summary>
        public static void TrcLogError(string sDesc, string sLogString)
        {
            string s = string.Format("{0:s}", DateTime.Now);
            string strFilePath;
            string sFile = string.Format("{0:yyyyMMdd}-Error", DateTime.Now);
            strFilePath = string.Format(@ExchangeParameters.grandParent + "\\FU-LOG\\{0}.log", sFile);

            using (StreamWriter sw = File.AppendText(strFilePath))
            {
                sw.WriteLine("{0} {1} {2}", sDesc, s, sLogString);
                sw.Flush();
                sw.Close();
            }
        }


        /// <summary>
        /// Logs the restart, launches a hidden cmd that pings loopback three times (about two
        /// seconds) before starting this executable again, and then exits. The delay gives the
        /// current instance time to close before the new one starts.
        /// </summary>
        public static void RestartAppItself(string sWay)
        {
            AppHelpers.TrcLogError("App Restarted..", sWay);

            ProcessStartInfo Info = new ProcessStartInfo();
            Info.Arguments = "/C ping 127.0.0.1 -n 3 && \"" + System.Windows.Forms.Application.ExecutablePath + "\"";
            Info.WindowStyle = ProcessWindowStyle.Hidden;
            Info.CreateNoWindow = true;
            Info.FileName = "cmd.exe";
            Process.Start(Info);

            System.Windows.Forms.Application.Exit();
        }


        /// <summary>
        /// Rejects empty input and input longer than 10 characters with no message. Otherwise
        /// Convert.ToInt32 decides, and its exception text is returned in sMsg, for example when a
        /// 10-digit value exceeds Int32.MaxValue.
        /// </summary>
        public static bool CovertStrToInt32(string sIn, out Int32 iOut, out string sMsg)
        {
            iOut = 0;
            sMsg = "";
            if (sIn.Length == 0 || sIn.Length > 10) return false;
            try
            {
                iOut = Convert.ToInt32(sIn);
            }
            catch (Exception e)
            {
                sMsg = e.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts only numbers from 10000000 to 99999999, that is eight digits with no leading
        /// zero. For example "01234567" parses to 1234567 and is rejected with the tax-number
        /// message; text that does not parse returns the parser's message instead.
        /// </summary>
        public static Boolean VerifyIDST(string sIn, out string sMsg)
        {
            sMsg = "";
            int iVal = 0;
            string sm = "";
            if (CovertStrToInt32(sIn, out iVal, out sm))
            {
                if (iVal > 99999999 || iVal < 10000000)
                {
                    sMsg = "Error - Davčna številka ";
                    return false;
                }
            }
            else
            {
                sMsg = sm;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true without changes when no file exists at the path. Otherwise it adds an allow
        /// rule giving the world SID (Everyone) full control, with inheritance to files and
        /// subfolders, and returns false only when SetAccessControl throws. Errors from
        /// GetAccessControl are not caught.
        /// </summary>
        public static bool GrantAccess(string fullPath)
        {
            if (!File.Exists(fullPath)) return true;
            DirectoryInfo dInfo = new DirectoryInfo(fullPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            System.Threading.Thread.Sleep(50);
            try
            { dInfo.SetAccessControl(dSecurity); return true; }
            catch(Exception )
            { return false; }
        }

        /// <summary>
        /// "R" sets ReadOnly, "H" sets Hidden, and any other value sets Normal. Each call replaces
        /// all attributes rather than adding one, so setting "R" also clears Hidden. A missing file
        /// is ignored.
        /// </summary>
        public static void SetFileAtribut(string fullPath, string sAtr)
        {
            if (!File.Exists(fullPath)) return;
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

        /// <summary>
        /// Puts an underscore in front of the file-name part of a path: "C:\app\x.dll" becomes
        /// "C:\app\_x.dll" and "x.dll" becomes "_x.dll"; empty input returns "". DelRenamedFiles
        /// later removes files with this prefix.
        /// </summary>
        public static string sRenameFor(string strIn)
        {
            string sAns = "";
            int ilen = strIn.Length;
            if (ilen == 0) return sAns;
            int ipos = strIn.LastIndexOf("\\");
            if (ipos < 0)
            {
                sAns = "_" + strIn;
            }
            else
            {
                int ipos1 = ipos + 1;
                string str0, str1;
                str0 = str1 = "";
                str0 = strIn.Substring(0, ipos1);
                str1 = strIn.Substring(ipos1, ilen - ipos1);
                sAns = str0 + "_" + str1; // path
            }
            return sAns;
        }

        /// <summary>
        /// Returns false with the exception text instead of throwing when the delete fails.
        /// </summary>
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
                strMsg = e.Message;
            }
            return false;
        }


        /// <summary>
        /// Six text columns, filled in order by PopulateLc from semicolon-separated fields.
        /// </summary>
        public static DataTable CreateTableLc()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Oib", typeof(string));     //1
            dt.Columns.Add("Firma", typeof(string));   //2
            dt.Columns.Add("TimeBeg", typeof(string));   //3
            dt.Columns.Add("TimeEnd", typeof(string));   //4
            dt.Columns.Add("Period", typeof(string));   //5
            dt.Columns.Add("Note", typeof(string));     //6
            return dt;
        }

        /// <summary>
        /// Scans the text line by line and skips blank lines, lines starting with '#', lines
        /// shorter than 10 characters and lines not starting with sOib. The first line with at
        /// least six fields is added as a row and the scan stops. The return value is the table's
        /// total row count, so rows already in the table also count.
        /// </summary>
        public static int PopulateLc(string sLcInfo, DataTable dtLcInfo, string sOib)
        {
            int iRet = 0;
            DataRow dr;
            using (StringReader sr = new StringReader(sLcInfo))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    if (line.Length == 0 || line[0] == '#' || line.Length < 10 || !line.StartsWith(sOib)) continue;
                    string[] words = line.Split(';');
                    if (words.Count<string>() < 6) continue;
                    dr = dtLcInfo.NewRow();
                    dr["Oib"] = words[0];
                    dr["Firma"] = words[1];
                    dr["TimeBeg"] = words[2];
                    dr["TimeEnd"] = words[3];
                    dr["Period"] = words[4];
                    dr["Note"] = words[5];
                    dtLcInfo.Rows.Add(dr);
                    break;
                }
            }
            iRet = dtLcInfo.Rows.Count;
            return iRet;
        }

        /// <summary>
        /// Returns false with an empty message when the OIB is shorter than 8 characters. Otherwise
        /// it needs a successful read of lc.txt from RegParams.UriWebIni, and then PopulateLc must
        /// leave at least one row in dtLc; each failure sets its own message.
        /// </summary>
        public static bool CheckOibVerify(string sOib, DataTable dtLc, out string sMsg)
        {
            sMsg = "";
            bool bRet = false;
            if (sOib.Length < 8) return bRet;

            string errMsg = "";
            string strOut = "";

            if (valnelia.webdata.ReadWebFileToString(RegParams.UriWebIni, "lc.txt", out strOut, out errMsg))
            {
                if (AppHelpers.PopulateLc(errMsg, dtLc, sOib) > 0)
                {
                    bRet = true;
                }
                else sMsg = "Error - No data DataTable Lc Info..";
            }
            else sMsg = "Error - Download data..";
            return bRet;
        }


        /// <summary>
        /// Five text columns, filled in order by PopulateApp.
        /// </summary>
        public static DataTable CreateTableApp()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Tip", typeof(string));         //1
            dt.Columns.Add("AppName", typeof(string));   //2
            dt.Columns.Add("Path", typeof(string));   //3
            dt.Columns.Add("Version", typeof(string));   //4
            dt.Columns.Add("DateVersion", typeof(string));   //5
            return dt;
        }

        /// <summary>
        /// Finds every file whose name starts with an underscore in AppDir and its subfolders. Each
        /// one has its attributes set to Normal, gets the access rule from GrantAccess, and is then
        /// deleted. A failed delete makes the result false but does not stop the loop, and a
        /// missing directory gives a count of zero and returns true.
        /// </summary>
        public static bool DelRenamedFiles(string AppDir)
        {
            bool bAns = true;
            int iCntN = 0;
            int i;
            string errMsg = "";
            string[] stArrFilesN = AppHelpers.GetAllFiles(AppDir, "_*.*", out iCntN);
            if (iCntN > 0)
            {
                for (i = 0; i < iCntN; i++)
                {
                    AppHelpers.SetFileAtribut(stArrFilesN[i], "N");
                    System.Threading.Thread.Sleep(50);
                    AppHelpers.GrantAccess(stArrFilesN[i]);
                    if (!AppHelpers.TryToDelete(stArrFilesN[i], out errMsg)) bAns = false;
                }
            }
            return bAns;
        }

        /// <summary>
        /// Searches recursively with the given pattern; returns null with iCount 0 when the
        /// directory does not exist, so callers must check iCount before using the array.
        /// </summary>
        public static string[] GetAllFiles(string sDirectory, string sWay, out int iCount)
        {
            iCount = 0;
            if (Directory.Exists(sDirectory))
            {
                string[] stArrFiles = System.IO.Directory.GetFiles(sDirectory, sWay, System.IO.SearchOption.AllDirectories);
                iCount = stArrFiles.Count<string>();
                return stArrFiles;
            }
            return null;
        }

        /// <summary>
        /// Like PopulateLc but keyed on sTip, needs at least five fields, and adds every matching
        /// line instead of stopping at the first. The return value is the table's total row count.
        /// </summary>
        public static int PopulateApp(string sDataInfo, DataTable dtAppInfo, string sTip)
        {
            int iRet = 0;
            DataRow dr;
            using (StringReader sr = new StringReader(sDataInfo))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    if (line.Length == 0 || line[0] == '#' || line.Length < 10 || !line.StartsWith(sTip)) continue;
                    string[] words = line.Split(';');
                    if (words.Count<string>() < 5) continue;
                    dr = dtAppInfo.NewRow();
                    dr["Tip"] = words[0];
                    dr["AppName"] = words[1];
                    dr["Path"] = words[2];
                    dr["Version"] = words[3];
                    dr["DateVersion"] = words[4];
                    dtAppInfo.Rows.Add(dr);
                }
            }
            iRet = dtAppInfo.Rows.Count;
            return iRet;

        }

        /// <summary>
        /// Converts with the current culture and returns 0 on failure with the exception text in
        /// sMsg; because 0 is also a valid result, callers must check sMsg to tell the two apart.
        /// </summary>
        public static double TryConvertToDouble(string inStr, out string sMsg)
        {
            sMsg = "";
            double dbRetVal = 0;
            try
            {
                dbRetVal = Convert.ToDouble(inStr);
            }
            catch (Exception e)
            {
                sMsg = e.Message;
            }
            return dbRetVal;
        }

    }
}
