/*
 * Static holders for one invoice: header fields, receipt fields, up to twenty VAT and flat-rate
 * rows, decimal amounts paired with Specified flags, and a text-scan position. Every field is
 * static, so all callers in the process share one copy, and a value set for one invoice stays
 * until something overwrites it.
 */
using System;

namespace FUSSoapApache
{
    public static class InvoiceHeaderData
    {
        public static string Oib = ""; 
        public static string DatVrijeme = "";
        public static string DatVrijSprem = "";
        public static string DatVrijSpremKnji = "";
        public static string OznSlijed = "";
        
        public static bool bVKR = false;
        /// <summary>
        /// The two flags start opposite: bElekNaprava is true by default, bVKR false.
        /// </summary>
        public static bool bElekNaprava = true;
    }

    /// <summary>
    /// Every string field starts as "" and the three bools NakDost, RefBlg and RefVkr start false.
    /// The RefBlg... and RefVkr... strings are grouped under those two flags.
    /// </summary>
    public static class ReceiptData
    {
        public static string IznosUkupno = "";
        public static string ZaPlacilo = "";
        public static string ZaPovračil = "";
        public static string OtherTaxesAmount = "";
        public static string OprostDobav = "";  // Dostava nije oporezivana po čl.76
        public static string dobavPo76ClZak = "";  // Dostava nije oporezivana prema članku 76. Zakona o PDV-u  <= iz UF.xml
        public static string neondavDobav = "";  // Dostava nije oporezovana
        public static string dobavPosebUred = ""; // Za RacunPosebneNamjene, dostava nije oporezovana <= iz UF.xml
        public static string SellerTaxNum = "";
        public static string NacinPlac = "";
        public static string OibOper = "";
        public static string ZastKod = "";
        public static string ZastKod10 = "";
        public static bool NakDost = false;  // Nakna za dostavu  
        public static string ParagonBrRac = "";  //20.9.17.
        public static string SpecNamj = ""; 
        public static string CustemVatNum = "";  // 17.8.17.
        public static bool RefBlg = false;       // 6.11.17.
        public static string RefBlgPP = "";      // 6.11.17.
        public static string RefBlgOznaka = "";  // 20.9.17.
        public static string RefBlgRacun = "";   // 20.9.17.
        public static string RefBlgDatTime = ""; // 20.9.17.
        public static bool RefVkr = false;          // 6.11.17.
        public static string RefVkrRacun = "";   // 20.9.17.
        public static string RefVkrSetBr = "";   // 20.9.17.
        public static string RefVkrSerijBr = ""; // 20.9.17.
        public static string RefVkrDatum = "";   // 20.9.17.
    }

    /// <summary>
    /// The constructor creates an instance, but all three arrays are static, so every instance and
    /// every caller shares the same arrays. Row i is Stopa[i], Osnovica[i] and Iznos[i], for i from
    /// 0 to 19. Index 20 throws IndexOutOfRangeException, and unused slots hold null rather than
    /// "".
    /// </summary>
    public class VatRateData
    {
        public VatRateData() { }
        public static string[] Stopa = new string[20];        // String array
        public static string[] Osnovica = new string[20];        // String array
        public static string[] Iznos = new string[20];        // String array
    }
    public class FlatRateData
    {
        /// <summary>
        /// As with VatRateData, the arrays are static, so separate instances do not get separate
        /// rows.
        /// </summary>
        public FlatRateData() { }
        /// <summary>
        /// Same layout and twenty-slot limit as VatRateData.
        /// </summary>
        public static string[] Stopa = new string[20];        // String array
        public static string[] Osnovica = new string[20];        // String array
        public static string[] Iznos = new string[20];        // String array
    }


    /// <summary>
    /// Each decimal is paired with a ...Specified bool. The amounts start at 0.00M and the flags
    /// start false, so the flag is what tells a deliberate zero from an amount never set.
    /// </summary>
    public static class xspec
    {
        public static bool IznosOslobPdvSpecified = false;
        public static decimal IznosOslobPdv = 0.00M;
        public static bool IznosMarzaSpecified = false;
        public static decimal IznosMarza = 0.00M;
        public static bool IznosNePodlOporSpecified = false;
        public static decimal IznosNePodlOpor = 0.00M;
    }

    /// <summary>
    /// bInit starts false and iBeg, iEnd and iCursor start at 0. Because they are static, any two
    /// scans running at once would share and overwrite the same positions.
    /// </summary>
    public static class XmlScanState
    {
        public static bool bInit = false;
        public static int iBeg = 0;
        public static int iEnd = 0;
        public static int iCursor = 0;
        public static string sMid = "";
        public static string sMsg = "";

    }
}
