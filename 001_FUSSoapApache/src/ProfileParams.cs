/*
 * Static string fields for one business premise, from Oib and OznakaPoslProstora through the
 * location fields to the sSoftware... and sStraniSoft fields. All start as "" and, being static,
 * describe a single premise for the whole process until overwritten.
 */
namespace FUSSoapApache
{
    public static class BusinessPremiseData
    {
        public static string Oib = "";
        public static string OznakaPoslProstora = "";
        public static string OstaliTipoviAdrese = "";
        public static string Ulica = "";
        public static string KucniBroj = "";
        public static string DodatakNaKB = "";
        public static string BrojPoste = "";
        public static string Naselje = "";
        public static string sPosta = "";
        public static string DatumPocetkaPrimjene = "";
        public static string OznakaZatvaranja = "";
        public static string SpecificnaNamjena = "";
        public static string DatumZadnjePrijave = "";
        /// <summary>
        /// PrijavaProslaOk and the date fields are strings too, so callers read and compare them as
        /// text, not as bool or DateTime.
        /// </summary>
        public static string PrijavaProslaOk = "";
        public static string IdPrijavePP = "";
        public static string sKatasStevPP = "";
        public static string sStevStavbePP = "";
        public static string sStevDelaStavbePP = "";
        public static string sNaslovPP = "";
        public static string sSoftwareInSlo = "";
        public static string sSoftwareIdstSlo = "";
        public static string sStraniSoft = "";
    }
}
