namespace PRNAndroid
{
    /// <summary>
    /// ESC/POS commands for the receipt printers, as text for LPrinter.Print.
    /// </summary>
    public class CEscape
    {
        const string ESC = "\x1B";
        const string GS = "\x1D";

        /// <summary>ESC @: clears the buffer and resets the printer.</summary>
        public string InitializePrinter() { return ESC + "@"; }

        /// <summary>ESC t 18: character code table PC852 (Latin 2).</summary>
        public string SelectCP852() { return ESC + "t" + (char)18; }

        /// <summary>ESC R 14: international character set Slovenia/Croatia.</summary>
        public string SetEXYuFont() { return ESC + "R" + (char)14; }

        /// <summary>ESC ! 0: font A, normal size, no emphasis.</summary>
        public string SetNormalFont() { return ESC + "!" + (char)0; }

        /// <summary>ESC ! 16: font A, double height.</summary>
        public string SetDoubleHeightFontA() { return ESC + "!" + (char)16; }

        /// <summary>ESC E 1: emphasized (bold) on.</summary>
        public string BoldON() { return ESC + "E" + (char)1; }

        /// <summary>ESC a 1: centred text.</summary>
        public string PrintCenterText() { return ESC + "a" + (char)1; }

        /// <summary>ESC p 0 t1 t2: drawer pulse on connector pin 2 (25 x 2 ms on, 120 x 2 ms off).</summary>
        public string OpenCashDrawer2Pin() { return ESC + "p" + (char)0 + (char)25 + (char)120; }

        /// <summary>ESC p 1 t1 t2: drawer pulse on connector pin 5.</summary>
        public string OpenCashDrawer5Pin() { return ESC + "p" + (char)1 + (char)25 + (char)120; }

        /// <summary>ESC d n: prints the buffer and feeds n lines.</summary>
        public string PrintAndFeedPaper(int n) { return ESC + "d" + (char)n; }

        /// <summary>GS V 0: cuts the paper.</summary>
        public string CutPaper() { return GS + "V" + (char)0; }
    }
}
