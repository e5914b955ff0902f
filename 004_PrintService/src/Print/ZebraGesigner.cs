/*
 * Writes printer commands straight to a COM or LPT port through Win32 file handles. Open gets a
 * handle, Write, WriteBytes and CutPaper send data through WriteFile, and Close releases it. All
 * of these share iHandle, so Open has to succeed before any write, and each write returns what
 * WriteFile returns.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PrintService.Print
{
    /// <summary>
    /// 指定打印机COM/LPT
    /// </summary>
    public class ZebraGesigner
    {
        private const int OPEN_EXISTING = 3;
        private const int FILE_ATTRIBUTE_NORMAL = 0;

        /// <summary>
        /// Holds the handle as an int, with -1 marking a failed open.
        /// </summary>
        private int iHandle;
        [DllImport("kernel32.dll")]
        extern static int CreateFile
            (
            string lpFileName,
            uint dwDesiredAccess,
            int dwShareMode, int lpSecurityAttributes,
            int dwCreationDisposition, int dwFlagsAndAttributes,
            int hTemplateFile
            );

        [StructLayout(LayoutKind.Sequential)]
        struct OVERLAPPED
        {
            private int Internal; private int InternalHigh;
            private int Offset; private int OffSetHigh;
            private int hEvent;
        }


        [DllImport("kernel32.dll")]
        extern static bool WriteFile
            (
            int hFile, byte[] lpBuffer,
            int nNumberOfBytesToWriter,
            out int lpNumberOfBytesWriten,
            out OVERLAPPED lpOverLapped
            );

        [DllImport("kernel32.dll")]
        extern static bool CloseHandle(int hObject);

        /// <summary>
        /// 打开端口(LPT1,COM1)
        /// </summary>
        /// <param name="port">端口类型(LPT1,COM1)</param>
        /// <returns>是否可以打开</returns>
        public bool Open(String port)
        {
            try
            {
                // Asks for write access (GENERIC_WRITE) with no sharing, on a device that must
                // already exist.
                iHandle = CreateFile(port, 0X40000000, 0, 0,
                    OPEN_EXISTING, FILE_ATTRIBUTE_NORMAL, 0);
                if (iHandle != -1) return true;

                // After a failed open, Close is called and the open is tried exactly once more.
                // Two failures return false.
                Close();
                iHandle = CreateFile(port, 0X40000000, 0, 0,
                    OPEN_EXISTING, FILE_ATTRIBUTE_NORMAL, 0);
                if (iHandle != -1) return true;

                return false;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// 写入指令字符串
        /// </summary>
        /// <param name="MyString">指令字符串</param>
        /// <returns>是否写入成功</returns>
        public bool Write(String MyString)
        {
            if (iHandle != -1)
            {
                try
                {
                    int iBytesWriten;
                    OVERLAPPED iReserved;
                    //按指定的字符串编码方式进行编码
                    Byte[] arr = System.Text.Encoding.Default.GetBytes(MyString);
                    bool iReturn = WriteFile(iHandle, arr, arr.Length,
                        out iBytesWriten, out iReserved);
                    return iReturn;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// 写入字节数组(ZPL,Zebra图形指令转换成16进制的字节数组);
        /// </summary>
        /// <param name="sendByte">字节数组</param>
        /// <returns>是否写入成功</returns>
        public bool WriteBytes(byte[] sendByte)
        {
            if (iHandle != -1)
            {
                try
                {
                    int iBytesWriten;
                    OVERLAPPED iReserved;
                    // The bytes go out unchanged, with no encoding step.
                    bool iReturn = WriteFile(iHandle, sendByte, sendByte.Length,
                        out iBytesWriten, out iReserved);
                    return iReturn;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// 切纸（需要打印机硬件有切纸功能支持）
        /// </summary>
        /// <returns></returns>
        public bool CutPaper()
        {
            if (iHandle != -1)
            {
                int iBytesWriten;
                OVERLAPPED iReserved;
                // The fixed four-byte command is sent outside any try block, so an exception from
                // WriteFile reaches the caller.
                Byte[] arr = new byte[] { 0x1D, 0x56, 0x42, 0x01 };
                bool iReturn = WriteFile(iHandle, arr, arr.Length,
                    out iBytesWriten, out iReserved);
                return iReturn;
            }
            else
                return false;

        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            try
            {
                // Returns whether Windows closed the handle.
                return CloseHandle(iHandle);
            }
            catch (Exception)
            {
                return false;
            }

        }
    }
}
