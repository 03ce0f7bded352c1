/*
 * Static configuration strings. Program.Main sets the password fields and the assembly product and
 * version at startup, and PU_CONFIG rewrites PwdConfig and EncodedPwdConfig when settings are
 * saved.
 */
namespace FUSSoapApache
{
    public static class RegParams
    {
        //
        // OPĆENITI PARAMETRI
        //

        public static string PwdDefault = "";
        public static string EncodedPwdConfig = "";
        public static string PwdConfig = "";
        public static string UriWebIni = "http://www.vendor.example/BinLog/";
        public static string AssemblyProduct = "";
        public static string AssemblyVersion = "";

    }
}
