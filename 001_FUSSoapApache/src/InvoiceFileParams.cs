/*
 * Static strings for the current file's path, body, extension, output name, error name and wait
 * name, plus invoice-numbering fields. BrOznRac and ProknjBrojRac start at "0" and every other
 * field starts empty.
 */
using System.Collections.Generic; // za Dictionary

using System.Diagnostics; //trace

namespace FUSSoapApache
{
    public static class ReceiptReferenceData
    {

        public static string sFilePath = "";  //str0
        public static string sFileBody = "";  //str1
        public static string sFileExt = "";   //str2
        public static string sFileOut = "";   //str
        public static string sFileNameErr = "";  // str3

        public static string sFileWait = "";   //F_waitLog ?
        //
        // 2.4.2016 - za brojeve računa
        //

        public static string BrOznRac = "0";
        public static string OznPosPr = "";
        public static string OznNapUr = "";
        public static string bookSerNum = "";
        public static string ProknjBrojRac = "0";

    }
}
