namespace CashBoxService.Print
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sends raw bytes through the Windows print spooler: Connect opens the printer by name, and
    /// the handle is kept until Disconnect.
    /// </summary>
    public class UsbPrinterImpl : IPrinterService// USB 打印机
    {
        /// <summary>
        /// IntPtr.Zero means not connected. Disconnect always resets the handle to it, so the same
        /// handle is never closed twice.
        /// </summary>
        private IntPtr printerHandle = IntPtr.Zero;

        public bool Conected
        {
            get
            {
                return printerHandle != IntPtr.Zero;
            }
        }

        public string Ip { get; set; }
        public int Port { get; set; }

        /// <summary>
        /// The ANSI entry point marshals the printer name in the system code page.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "OpenPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, IntPtr pd);

        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool StartDocPrinter(IntPtr hPrinter, Int32 level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA di);

        [DllImport("winspool.drv", EntryPoint = "EndDocPrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "EndPagePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "WritePrinter", SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool WritePrinter(IntPtr hPrinter, IntPtr pBytes, Int32 dwCount, out Int32 dwWritten);

        /// <summary>
        /// Field order must match the native DOC_INFO_1 layout: document name, output file, data
        /// type.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class DOCINFOA
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDataType;
        }

        public void Connect(string printerName, string com, string baudRateStr)
        {
            // Normalize gives the name Unicode form C before it is marshalled to ANSI.
            OpenPrinter(printerName.Normalize(), out printerHandle, IntPtr.Zero);
        }

        public void Disconnect()
        {
            // ClosePrinter runs only for a non-zero handle, but the handle is cleared either way.
            if (this.Conected)
                ClosePrinter(this.printerHandle);
            this.printerHandle = IntPtr.Zero;
        }

        /// <summary>
        /// Sends the bytes as one RAW spooler document; the result is that of WritePrinter.
        /// </summary>
        public bool WriteRaw(byte[] data)
        {
            Int32 dwWritten = 0;
            DOCINFOA di = new DOCINFOA();
            di.pDocName = "EscPosData";
            // RAW makes the spooler pass the bytes through without rendering, so ESC/POS commands
            // arrive unchanged.
            di.pDataType = "RAW";
            // WritePrinter needs unmanaged memory, which is freed only after the document has
            // ended.
            IntPtr pUnmanagedBytes = Marshal.AllocCoTaskMem(data.Length);
            Marshal.Copy(data, 0, pUnmanagedBytes, data.Length);
            // The spooler calls must pair in this order: start doc, start page, write, end page,
            // end doc.
            StartDocPrinter(printerHandle, 1, di);
            StartPagePrinter(printerHandle);
            bool bSuccess = WritePrinter(printerHandle, pUnmanagedBytes, data.Length, out dwWritten);
            EndPagePrinter(printerHandle);
            EndDocPrinter(printerHandle);
            Marshal.FreeCoTaskMem(pUnmanagedBytes);
            return bSuccess;
        }

        public bool Print(string str)
        {
            return true;
        }

        /// <summary>
        /// 打印机开钱箱: sends the ESC/POS drawer kick (ESC p 0 60 255, pin 2) to the named printer.
        /// </summary>
        public static bool OpenDrawer(string printName)
        {
            // A fresh instance per call, so the drawer kick opens and closes its own handle.
            UsbPrinterImpl printer = new UsbPrinterImpl();
            printer.Connect(printName, string.Empty, string.Empty);
            try
            {
                // When the open failed, WriteRaw is skipped and false is returned.
                return printer.Conected && printer.WriteRaw(new byte[] { 27, 112, 0, 60, 255 });
            }
            finally
            {
                // Runs even if WriteRaw throws, so the printer handle is always released.
                printer.Disconnect();
            }
        }
    }
}
