namespace FUSSoapApache
{
    public static class ExchangeParameters
    {
        public static bool bDescRacun = false;
        public static bool bDescPProstora = false;

        /// <summary>
        /// Gate for the password window. PU_PWD opens the settings only when this is 1, then resets
        /// it to 0.
        /// </summary>
        public static int iPwdCall = 0;
        public static string pwdString = "demo";

        public static string tmpMsg = "";
        public static string tmp1 = "";
        //
        public static int iPDV = 0;    // brojaci za PDV debug u InvoiceData.cs
        public static int iPAU = 0;    // brojaci za PAU debug u InvoiceData.cs
        public static int iPer = 0;    // brojaci za PERIODE debug u InvoiceData.cs

        /// <summary>
        /// Parent of the executable's folder, set in Main. The three folder paths below are built
        /// from it.
        /// </summary>
        public static string grandParent = "";
        public static string sInDir = "";
        public static string sOutDir = "";
        public static string sLogDir = "";

    }
}
