/*
 * Opens a parallel port by name through Win32 CreateFile, gives the handle 5-second read and write
 * timeouts, and writes strings or byte arrays to it, logging handle values and last-error codes
 * through Share.WriteLog. Open stores the handle in iHandle and sets the open flag. Write and
 * WriteBytes use that handle. Close releases the handle and clears the flag.
 */
namespace PrintService.Print
{
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;

    public class LPTController
    {
        /// <summary>
        /// Field order matches the Win32 COMMTIMEOUTS layout, which is marshalled by position, so
        /// the fields must keep this order.
        /// </summary>
        private struct COMMTIMEOUTS
        {
            public int ReadIntervalTimeout;
            public int ReadTotalTimeoutMultiplier;
            public int ReadTotalTimeoutConstant;
            public int WriteTotalTimeoutMultiplier;
            public int WriteTotalTimeoutConstant;
        }
        /// <summary>
        /// Used only as the out argument of WriteFile; each write passes a fresh zeroed instance.
        /// </summary>
        private struct OVERLAPPED
        {
            int Internal;
            int InternalHigh;
            int Offset;
            int OffSetHigh;
            int hEvent;
        }

        public string LPTName { get; set; } = string.Empty;

        //  打开或者关闭
        public bool IsOpen
        {
            get { return _isOpen; }
        }

        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        /// <summary>
        /// Holds the CreateFile result; -1 (INVALID_HANDLE_VALUE) marks a failed open and makes
        /// Write, WriteBytes and Close return false.
        /// </summary>
        private int iHandle;
        private int FILE_ATTRIBUTE_NORMAL = 0x80;
        private int FILE_FLAG_OVERLAPPED = 0x40000000;// 异步标识
        [DllImport("kernel32.dll", EntryPoint = "CreateFile")]
        private static extern int CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, int lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);
        [DllImport("kernel32.dll", EntryPoint = "WriteFile")]
        private static extern Boolean WriteFile(int hFile, byte[] lpBuffer, int nNumberOfBytesToWrite, out int lpNumberOfBytesWritten, out OVERLAPPED lpOverlapped);
        [DllImport("kernel32.dll", EntryPoint = "GetCommTimeouts")]
        private static extern bool GetCommTimeouts(int hFile, ref COMMTIMEOUTS lpCommTimeouts);
        [DllImport("kernel32.dll", EntryPoint = "SetCommTimeouts")]
        private static extern bool SetCommTimeouts(int hFile, ref COMMTIMEOUTS lpCommTimeouts);
        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        private static extern bool CloseHandle(int hObject);
        [DllImport("kernel32.dll", EntryPoint = "GetLastError")]
        private static extern long GetLastError();

        private bool _isOpen = false;

        public LPTController()
        {

        }

        /// <summary>
        /// Returns true at once if already open and false for an empty name. Otherwise it makes one
        /// CreateFile attempt plus up to three retries, and on success applies the timeouts before
        /// reporting true. Any exception leaves the port marked closed and returns false.
        /// </summary>
        public bool Open()
        {
            if (_isOpen)
            {
                return true;
            }
            if (string.IsNullOrEmpty(LPTName))
            {
                return false;
            }
            try
            {
                COMMTIMEOUTS timeouts = new COMMTIMEOUTS();
                Console.WriteLine("当前并口:" + LPTName);
                // Share mode 0 asks for exclusive access, 3 is OPEN_EXISTING, and flags 0 mean the
                // handle does synchronous I/O.
                iHandle = CreateFile(LPTName, GENERIC_READ | GENERIC_WRITE, 0, 0x00, 0X03, 0, 0);
                Console.WriteLine($"Open:{iHandle}");
                Share.WriteLog("LPTController", $"Open:{iHandle}");
                long ss = GetLastError();
                Share.WriteLog("LPTController", $"Open_GetLastError:{ss}");
                int retries = 0;
                if (iHandle == -1)
                {
                    // Each failed retry increments retries and sleeps 50 ms. The counter goes 0 to
                    // 1 to 2 to 3, so there are at most four CreateFile calls in all and about 150
                    // ms of waiting.
                    while (retries < 3)
                    {
                        Console.WriteLine("当前并口:" + LPTName);
                        iHandle = CreateFile(LPTName, GENERIC_READ | GENERIC_WRITE, 0, 0x00, 0X03, 0, 0);
                        Share.WriteLog("LPTController", $"Open:{iHandle}");
                        ss = GetLastError();
                        Share.WriteLog("LPTController", $"Open_GetLastError:{ss}");
                        if (iHandle != -1)
                        {
                            break;
                        }
                        retries++;
                        System.Threading.Thread.Sleep(50);
                    }
                }
                if (iHandle != -1)
                {
                    _isOpen = true;
                    // The current timeouts are read first so that ReadIntervalTimeout keeps its
                    // value. Zero multipliers with a 5000 ms constant make each read or write time
                    // out after 5 s, whatever its length.
                    GetCommTimeouts(iHandle, ref timeouts);
                    timeouts.ReadTotalTimeoutConstant = 5000;
                    timeouts.ReadTotalTimeoutMultiplier = 0;
                    timeouts.WriteTotalTimeoutMultiplier = 0;
                    timeouts.WriteTotalTimeoutConstant = 5000;
                    SetCommTimeouts(iHandle, ref timeouts);
                    return true;
                }
                else
                {
                    _isOpen = false;
                    return false;
                }
            }
            catch (Exception ex)
            {
                _isOpen = false;
                return false;
            }
        }
        /// <summary>
        /// Encodes with the named encoding (UTF-8 by default) and writes everything in one
        /// WriteFile call. It returns WriteFile's result without comparing the byte count. An
        /// unknown encoding name throws from GetEncoding.
        /// </summary>
        public bool Write(string content, string encoding = "utf-8")
        {
            if (iHandle != -1)
            {
                int numReturn = 0;
                OVERLAPPED overLap = new OVERLAPPED();
                byte[] bytes = Encoding.GetEncoding(encoding).GetBytes(content);
                return WriteFile(iHandle, bytes, bytes.Length, out numReturn, out overLap);
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Writes in chunks of at most 4096 bytes. For 10000 bytes the chunks are 4096, 4096 and
        /// 1808. index advances by the bytes actually written, so after a short write the next
        /// chunk starts right after the last byte sent. A false result or zero bytes written stops
        /// the loop and returns false. An empty array returns true without any write.
        /// </summary>
        public bool WriteBytes(byte[] sendData)
        {
            if (iHandle == -1)
            {
                return false;
            }
            int index = 0;
            int Len = 4096;//每次写 Len bytes
            while (index < sendData.Length)
            {
                int len = Math.Min(Len, sendData.Length - index);
                byte[] send = new byte[len];
                Array.Copy(sendData, index, send, 0, len);
                int WriteNum = 0;
                OVERLAPPED overLap = new OVERLAPPED();
                bool bIsWriteOK = WriteFile(this.iHandle, send, len, out WriteNum, out overLap);
                Console.WriteLine($"WriteBytes: {bIsWriteOK}");
                Share.WriteLog("LPTController", $"WriteBytes: {bIsWriteOK}");
                if (!bIsWriteOK || WriteNum <= 0)
                {
                    long ss = GetLastError();
                    Console.WriteLine($"{ss}");
                    Share.WriteLog("LPTController", $"WriteBytes_GetLastError: {ss}");
                    return false;
                }
                index += WriteNum;
            }
            return true;
        }

        //关闭端口， 并返回状态
        public bool Close()
        {
            // The finally block clears _isOpen on every path, including a -1 handle or an
            // exception. iHandle itself keeps its value.
            try
            {
                if (iHandle != -1)
                {
                    return CloseHandle(iHandle);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                _isOpen = false;
            }
        }
    }
}
