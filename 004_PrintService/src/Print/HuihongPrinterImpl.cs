using System.Runtime.InteropServices;

namespace PrintService.Print
{
    /// <summary>
    /// Drives a printer through native exports of Pos_ad_dll.dll: Connect opens a session and
    /// records it in isOpen, WriteRaw prints one job, and Disconnect closes the session, which
    /// WriteRaw does itself at the end of each job.
    /// </summary>
    public class HuihongPrinterImpl : IPrinterService
    {
        public string Ip { get; set; }
        public int Port { get; set; }
        /// <summary>
        /// isOpen is set when OpenPrinter succeeds, so Disconnect calls ClosePrinterEx only for an open session.
        /// </summary>
        public bool Conected
        {
            get
            {
                return this.isOpen;
            }
        }
        private bool isOpen = false;
        /// <summary>
        /// Holds the return code of the most recent native call; it is -1 until the first call, and
        /// the code counts only 240 as success.
        /// </summary>
        private int PrinterStatus = -1;

        /// <summary>
        /// Each extern binds by EntryPoint name with StdCall, so the loader must find the DLL and
        /// that exact export when the method is first called; a missing DLL or name throws then,
        /// not when the object is built.
        /// </summary>
        [DllImport("Pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "OpenPrinter")]
        private static extern int OpenPrinter();

        [DllImport("Pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "ClosePrinterEx")]
        private static extern int ClosePrinterEx();

        [DllImport("Pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "PrintText")]
        private static extern int PrintText(byte[] str, int FontSize);

        [DllImport("Pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "PrintTextByPaperWidth")]
        private static extern int PrintTextByPaperWidth(byte[] str, int FontSize, int PaperWidth);

        [DllImport("Pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "BeginPrint")]
        private static extern int BeginPrint(int PrintType);

        [DllImport("Pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "PrintLabelImage")]
        private static extern int PrintLabelImage(byte[] ImageData, int ImageDataBytes, int LabelPaperWidth, int LabelAngle);

        [DllImport("Pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "PrintBitmapFile")]
        private static extern int PrintBitmapFile(byte[] BmpFileName, int LabelAngle);
        public void Connect(string printerName, string com, string baudRateStr)
        {
            PrinterStatus = OpenPrinter();
            // Any status other than 240 leaves isOpen false, so a later Disconnect skips
            // ClosePrinterEx.
            this.isOpen = (PrinterStatus == 240);
            string uResult = (PrinterStatus.ToString() == "240") ? "成功" : "失败";
        }

        public void Disconnect()
        {
            if (this.Conected)
            {
                PrinterStatus = ClosePrinterEx();
                // isOpen is cleared whatever ClosePrinterEx returns, so a second Disconnect will
                // not retry a failed close.
                this.isOpen = false;
                string uResult = (PrinterStatus.ToString() == "240") ? "成功" : "失败";
            }
        }

        public bool Print(string str)
        {
            return true;
        }

        public void WriteRaw(byte[] data)
        {
            // Sends the bytes as text at font size 24, then BeginPrint(0) starts the output. A
            // failure of either call is thrown after the disconnect, so the job is not lost unseen.
            PrinterStatus = PrintText(data, 24);
            string uResult = (PrinterStatus.ToString() == "240") ? "成功" : "失败";

            PrinterStatus = BeginPrint(0);
            // Keeps the earlier result once it is a failure, so a successful BeginPrint cannot
            // hide a failed PrintText; BeginPrint still runs after PrintText has failed.
            uResult = (PrinterStatus.ToString() == "240") ? uResult : "失败";

            // Runs before the throw, so the session closes on both success and failure; WriteRaw
            // does not check isOpen, so the next job needs a new Connect first.
            Disconnect();
            if (uResult == "失败")
                throw new System.InvalidOperationException("打印失败");
        }
    }
}
