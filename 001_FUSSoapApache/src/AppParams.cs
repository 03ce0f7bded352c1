/*
 * Process-wide static settings; iPort starts at 41747 and Program.Main replaces it from the
 * registry.
 */
namespace FUSSoapApache
{
    public static class AppParameters
    {
        public static int iPort = 41747;
        public static string sRetMsg = string.Empty;
        public static string sIdst = string.Empty;

        public static string sZoi = string.Empty;
        public static string sUsd = @"a140058591d";
    }
}
