/*
 * Opens a device path, such as a parallel port, through Win32 CreateFile and writes bytes to the
 * handle with WriteFile. Open tries once and, on failure, up to three more times. It logs each
 * handle and last-error value through Share.WriteLog, then sets the timeouts on the handle. Write
 * encodes a string before sending it, while WriteBytes sends bytes and logs the result. Close
 * releases the handle and always clears the open flag. LPTName must be set before Open.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CashBoxService.Print
{
    public class LPTController
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct COMMTIMEOUTS
        {
            public int ReadIntervalTimeout;
            public int ReadTotalTimeoutMultiplier;
            public int ReadTotalTimeoutConstant;
            public int WriteTotalTimeoutMultiplier;
            public int WriteTotalTimeoutConstant;
        }
        [StructLayout(LayoutKind.Sequential)]
        private struct OVERLAPPED
        {
            private int Internal;
            private int InternalHigh;
            private int Offset;
            private int OffSetHigh;
            private int hEvent;
        }

        private bool _isOpen = false;
        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        /// <summary>
        /// Holds the handle from CreateFile; -1 means the open failed.
        /// </summary>
        private int iHandle;
        private int FILE_ATTRIBUTE_NORMAL = 0x80;
        private int FILE_FLAG_OVERLAPPED = 0x40000000;
        [DllImport("kernel32.dll")]
        private static extern int CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, int lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);

        [DllImport("kernel32.dll")]
        private static extern bool WriteFile(int hFile, byte[] lpBuffer, int nNumberOfBytesToWrite, out int lpNumberOfBytesWritten, out OVERLAPPED lpOverlapped);
        [DllImport("kernel32.dll")]
        private static extern bool GetCommTimeouts(int hFile, ref COMMTIMEOUTS lpCommTimeouts);
        [DllImport("kernel32.dll")]
        private static extern bool SetCommTimeouts(int hFile, ref COMMTIMEOUTS lpCommTimeouts);
        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(int hObject);
        [DllImport("kernel32.dll")]
        private static extern long GetLastError();  
        public string LPTName { get; set; } = string.Empty;
        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
        }
        public bool Open()
        {
            // Returns true straight away while already open, so a new LPTName takes effect only
            // after Close.
            if (_isOpen) { return true; }
            if (string.IsNullOrEmpty(LPTName))  { return false; }
            try
            {
                COMMTIMEOUTS timeoutStruc;
                timeoutStruc = new COMMTIMEOUTS();
                Console.WriteLine("当前并口:" + LPTName);
                // Asks for read and write access with share mode 0 (exclusive) and creation
                // disposition 3, which is OPEN_EXISTING, so the device must already exist.
                iHandle = CreateFile(LPTName, GENERIC_READ | GENERIC_WRITE, 0, 0, 3,0, 0);
                Console.WriteLine(string.Format("Open:{0}",iHandle));
                Share.WriteLog("LPTController", string.Format("Open:{0}", iHandle), null);
                // The error code is only logged. Success is decided by the handle value alone.
                long error = GetLastError();
                Share.WriteLog("LPTController", string.Format("Open_GetLastError:{0}", error), null);
                int count = 0;
                if (iHandle == -1)
                {
                    // Up to three retries, so at most four CreateFile calls in all. A 50 ms pause
                    // follows each failed retry, including the last one.
                    while (count < 3)
                    {
                        Console.WriteLine("当前并口:" + LPTName);
                        iHandle = CreateFile(LPTName, GENERIC_READ | GENERIC_WRITE, 0, 0, 3, 0, 0);
                        Share.WriteLog("LPTController", string.Format("Open:{0}", iHandle), null);
                        error = GetLastError();
                        Share.WriteLog("LPTController", string.Format("Open_GetLastError:{0}", error), null);
                        if (iHandle != -1) { break; }
                        count++;
                        System.Threading.Thread.Sleep(50);
                    }
                }

                if (iHandle != -1)
                {
                    _isOpen = true;
                    //获取当前端口超时时间
                    GetCommTimeouts(iHandle, ref timeoutStruc);
                    //设置时间
                    timeoutStruc.ReadTotalTimeoutConstant = 5000;
                    timeoutStruc.ReadTotalTimeoutMultiplier = 0;//如果不需要读取 请把该值设置为0
                    timeoutStruc.WriteTotalTimeoutMultiplier = 0;
                    timeoutStruc.WriteTotalTimeoutConstant = 3000;
                    //设置端口超时
                    SetCommTimeouts(iHandle, ref timeoutStruc);
                    return true;
                }
                // All attempts returned -1.
                _isOpen = false;
                return false;
            }
            catch (Exception)
            {
                _isOpen = false;
                return false;
            }
        }
        /// <summary>
        /// 写入打印机端口
        /// </summary>
        /// <param name="content">要打印的字符串</param>
        /// <returns>成功返回True，不成功返回False</returns>
        public bool Write(string content,string encoding= "utf-8")    // 写串口函数 
        {
            // Only the handle value is checked; _isOpen is not consulted.
            if (iHandle != -1)
            {
                int written = 0;
                OVERLAPPED lpOverlapped;
                lpOverlapped = new OVERLAPPED();
                // The encoding name defaults to utf-8. An unknown name makes GetEncoding throw,
                // and this method does not catch it.
                byte[] bytes = Encoding.GetEncoding(encoding).GetBytes(content);
                return WriteFile(iHandle, bytes, bytes.Length, out written, out lpOverlapped);
                
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 写入打印机端口
        /// </summary>
        /// <param name="sendData">字节</param>
        /// <returns>成功返回True，不成功返回False</returns>
        public bool WriteBytes(byte[] sendData)    // 写串口函数 
        {
            if (iHandle != -1)
            {
                int written = 0;
                OVERLAPPED lpOverlapped;
                lpOverlapped = new OVERLAPPED();
                bool result = WriteFile(iHandle, sendData, sendData.Length, out written, out lpOverlapped);
                Console.WriteLine(string.Format("WriteBytes:{0}", result));
                Share.WriteLog("LPTController", string.Format("WriteBytes:{0}", result), null);
                // The last-error value is printed and logged whatever WriteFile returned.
                long error = GetLastError();
                Console.WriteLine(string.Format("{0}", error));
                Share.WriteLog("LPTController" , string.Format("WriteBytes_GetLastError:{0}", error), null);
                return result;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 关闭打印机端口
        /// </summary>
        /// <returns>成功返回True，不成功返回False</returns>
        public bool Close()
        {
            try
            {
                if (iHandle != -1)
                {
                    // Returns CloseHandle's own result. A handle of -1 gives false without any
                    // call.
                    return CloseHandle(iHandle);
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Runs on every path, so IsOpen reads false after Close even if CloseHandle
                // failed.
                _isOpen = false;
            }

        }
    }
}
