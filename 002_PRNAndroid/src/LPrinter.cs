/*
 * Sends raw bytes to a named Windows printer through the spooler, so printer control codes reach
 * the device unchanged. A caller sets PrinterName, either directly or through ChoosePrinter. It
 * then calls Open, any number of Print or PrintByte calls, and Close. The printer handle kept in
 * the instance between these calls is the state they share. Text is converted to code page 852
 * bytes before it is written.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace PRNAndroid
{
    /// <summary>
    /// Raw printing to a named Windows printer through the spooler (winspool.drv): the bytes go
    /// to the printer as they are, so ESC/POS commands reach it unchanged.
    /// </summary>
    public class LPrinter
    {
        /// <summary>
        /// The sequential ANSI layout matches the DOC_INFO_1A structure that StartDocPrinterA
        /// reads: three string pointers in this order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        class DOCINFOA
        {
            [MarshalAs(UnmanagedType.LPStr)] public string pDocName;
            /// <summary>
            /// Left null, so the job goes to the printer and not to a file.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)] public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)] public string pDataType;
        }

        /// <summary>
        /// The A entry points take ANSI strings, which matches the CharSet of the struct.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi)]
        static extern bool OpenPrinter(string szPrinter, out IntPtr hPrinter, IntPtr pd);

        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = CharSet.Ansi)]
        static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

        [DllImport("winspool.drv", EntryPoint = "EndDocPrinter", SetLastError = true)]
        static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartPagePrinter", SetLastError = true)]
        static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "EndPagePrinter", SetLastError = true)]
        static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "WritePrinter", SetLastError = true)]
        static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        /// <summary>
        /// Holds zero outside an Open/Close pair. Print and PrintByte use whatever handle is stored
        /// here, so they must follow a successful Open.
        /// </summary>
        IntPtr hPrinter = IntPtr.Zero;

        /// <summary>Text goes to the printer in code page 852, the one the test page selects.</summary>
        static readonly Encoding cp852 = Encoding.GetEncoding(852);

        /// <summary>
        /// Must hold an installed printer's name before Open is called. ChoosePrinter changes it
        /// only when the dialog ends with OK and otherwise leaves the old value.
        /// </summary>
        public string PrinterName = string.Empty;

        /// <summary>Shows the print dialog; the chosen printer becomes PrinterName.</summary>
        public void ChoosePrinter()
        {
            using (PrintDialog pd = new PrintDialog())
                if (pd.ShowDialog() == DialogResult.OK)
                    PrinterName = pd.PrinterSettings.PrinterName;
        }

        /// <summary>Opens PrinterName and starts a raw document and its page.</summary>
        public bool Open(string docName)
        {
            // The RAW data type tells the spooler to pass the bytes straight through, without a
            // print processor converting them.
            DOCINFOA di = new DOCINFOA();
            di.pDocName = docName;
            di.pDataType = "RAW";
            if (!OpenPrinter(PrinterName, out hPrinter, IntPtr.Zero))
                return false;
            // Level 1 makes the spooler read di as DOC_INFO_1. Both the document and its page must
            // be started before any write. If either step fails, the handle is closed and cleared,
            // so Open returns false with no handle kept.
            if (StartDocPrinter(hPrinter, 1, di) && StartPagePrinter(hPrinter))
                return true;
            ClosePrinter(hPrinter);
            hPrinter = IntPtr.Zero;
            return false;
        }

        public bool Print(string sText)
        {
            // Each character becomes one byte in code page 852. Characters outside that code page
            // are replaced by the encoder's fallback character.
            byte[] b = cp852.GetBytes(sText);
            int written;
            return WritePrinter(hPrinter, b, b.Length, out written);
        }

        /// <summary>
        /// Writes one byte as given, without the code-page conversion that Print applies.
        /// </summary>
        public bool PrintByte(byte bValue)
        {
            int written;
            return WritePrinter(hPrinter, new byte[] { bValue }, 1, out written);
        }

        /// <summary>
        /// Ends the page, then the document, which reverses the order used in Open, before the
        /// handle is released. hPrinter is reset so the instance can be opened again.
        /// </summary>
        public void Close()
        {
            EndPagePrinter(hPrinter);
            EndDocPrinter(hPrinter);
            ClosePrinter(hPrinter);
            hPrinter = IntPtr.Zero;
        }
    }
}
