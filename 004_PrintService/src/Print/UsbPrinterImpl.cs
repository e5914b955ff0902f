/*
 * Sends raw bytes to a Windows printer queue through winspool. Connect opens a printer handle by
 * name, and WriteRaw wraps the bytes in one RAW document of one page. Disconnect closes the
 * handle. SendBytesToPrinter ignores its name parameter and uses only the stored handle, so
 * Connect must come before WriteRaw. Conected reports whether a handle is held.
 */
namespace PrintService.Print
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    public class UsbPrinterImpl : IPrinterService// USB 打印机
    {
        public string PrinterName { get; set; }
        public UsbPrinterImpl()
        {
        }
        public UsbPrinterImpl(string _printerName)
        {
            this.PrinterName = _printerName;
        }

        /// <summary>
        /// Zero means not connected. Connect fills it through OpenPrinter's out parameter and
        /// Disconnect resets it.
        /// </summary>
        private IntPtr printerHandle = new IntPtr(0);

        public bool Conected
        {
            get
            {
                return printerHandle != IntPtr.Zero;
            }
        }

        public string Ip { get; set; }
        public int Port { get; set; }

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

        // SendBytesToPrinter()
        // Sends the given bytes as a raw document to the opened printer.
        public void SendBytesToPrinter(string szPrinterName, Byte[] data)
        {
            Int32 dwWritten = 0;
            DOCINFOA di = new DOCINFOA();
            IntPtr pUnmanagedBytes = new IntPtr(0);
            // The "RAW" data type makes the spooler pass the bytes to the printer without
            // rendering. pOutputFile stays null, so output goes to the printer rather than a file.
            di.pDocName = "EscPosData";
            di.pDataType = "RAW";

            // Allocate some unmanaged memory for those bytes.
            pUnmanagedBytes = Marshal.AllocCoTaskMem(data.Length);

            // Copy the managed byte array into the unmanaged array.
            Marshal.Copy(data, 0, pUnmanagedBytes, data.Length);

            // Send the unmanaged bytes to the printer.
            bool bSuccess = StartDocPrinter(printerHandle, 1, di);
            // The error code is captured right after the failing call, before later cleanup calls
            // can overwrite the thread's last-error value.
            int error = bSuccess ? 0 : Marshal.GetLastWin32Error();
            if (bSuccess)
            {
                // The calls must nest as StartDoc, StartPage, Write, EndPage, EndDoc. A failed
                // step raises an error after the open document and page are closed.
                bSuccess = StartPagePrinter(printerHandle);
                if (bSuccess)
                {
                    // A short write also counts as failure; for example, 500 bytes requested with
                    // 300 written gives false.
                    bSuccess = WritePrinter(printerHandle, pUnmanagedBytes, data.Length, out dwWritten) && dwWritten == data.Length;
                    if (!bSuccess) error = Marshal.GetLastWin32Error();
                    // EndPagePrinter runs even after a failed write so the page is closed. Its
                    // error is recorded only if nothing failed earlier, so the first failure's
                    // code is kept.
                    bool bPageEnded = EndPagePrinter(printerHandle);
                    if (bSuccess && !bPageEnded) { bSuccess = false; error = Marshal.GetLastWin32Error(); }
                }
                else error = Marshal.GetLastWin32Error();
                // Likewise, the document is ended on every path after StartDocPrinter succeeds,
                // and only the first error code is kept.
                bool bDocEnded = EndDocPrinter(printerHandle);
                if (bSuccess && !bDocEnded) { bSuccess = false; error = Marshal.GetLastWin32Error(); }
            }

            // Free the unmanaged memory that you allocated earlier.
            Marshal.FreeCoTaskMem(pUnmanagedBytes);
            // The unmanaged buffer is already freed when the exception is thrown, so a failure
            // does not leak it.
            if (!bSuccess)
                throw new Win32Exception(error);
        }

        /// <summary>
        /// A class passed as LPStruct marshals as a pointer to a sequential ANSI structure. The
        /// field order matches DOC_INFO_1, so it must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]// Win32 Data Structures
        private class DOCINFOA
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)]
            public string pDataType;
        }

        /// <summary>
        /// Only printerName is used, after Unicode normalization. The OpenPrinter result is not
        /// checked, so Conected reflects only whether a nonzero handle came back.
        /// </summary>
        public void Connect(string printerName, string com, string baudRateStr)
        {
            OpenPrinter(printerName.Normalize(), out printerHandle, IntPtr.Zero);
        }

        /// <summary>
        /// The handle is closed only when nonzero and then reset, so later calls do nothing.
        /// </summary>
        public void Disconnect()
        {
            if (this.Conected)
                ClosePrinter(this.printerHandle);
            this.printerHandle = IntPtr.Zero;
        }

        /// <summary>
        /// Leaves the handle open after writing; only Disconnect closes it.
        /// </summary>
        public void WriteRaw(byte[] data)
        {
            SendBytesToPrinter(PrinterName, data);
        }

        /// <summary>
        /// Returns true without sending anything to the printer.
        /// </summary>
        public bool Print(string str)
        {
            return true;
        }
    }
}
