/*
 * Writes to a printer device path through a Win32 handle. Open gets a write-only handle and
 * retries once. Write sends text in Encoding.Default, WriteBytes sends bytes as they are, CutPaper
 * sends a fixed 4-byte sequence, and Close releases the handle. Every write needs a successful
 * Open first. CutPaper throws when the handle is -1, while the write methods return false.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CashBoxService.Print
{
    public class ZebraGesigner
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct OVERLAPPED
        {
            private int Internal;
            private int InternalHigh;
            private int Offset;
            private int OffSetHigh;
            private int hEvent;
        }
        /// <summary>
        /// Handle from CreateFile; -1 marks a failed open.
        /// </summary>
        private int iHandle;
        [DllImport("kernel32.dll")]
        private static extern int CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, int lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);

        [DllImport("kernel32.dll")]
        private static extern bool WriteFile(int hFile, byte[] lpBuffer, int nNumberOfBytesToWriter, out int lpNumberOfBytesWriten, out OVERLAPPED lpOverLapped);
        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(int hObject);
        /// <summary>
        /// 打开打印机端口
        /// </summary>
        /// <param name="port">打印机端口</param>
        /// <returns>成功返回True，不成功返回False</returns>
        public bool Open(string port)
        {
            try
            {
                //打开并口文件。  
                iHandle = CreateFile(port, 0x40000000, 0, 0, 3, 0, 0);
                // After a failed first try, Close is called on the -1 handle and CreateFile is
                // tried once more.
                if (iHandle == -1)
                {
                    Close();
                    // 0x40000000 is GENERIC_WRITE. With share mode 0 and disposition 3
                    // (OPEN_EXISTING), the handle is exclusive and write-only, and the device must
                    // already exist.
                    iHandle = CreateFile(port, 0x40000000, 0, 0, 3, 0, 0);
                    if (iHandle == -1) return false;
                }
                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }
        /// <summary>
        /// 写入打印机端口
        /// </summary>
        /// <param name="MyString">要打印的字符串</param>
        /// <returns>成功返回True，不成功返回False</returns>
        public bool Write(string MyString)    // 写串口函数 
        {
            if (iHandle != -1)
            {
                try
                {
                    int ByteNum;
                    OVERLAPPED stu;
                    // Encoding.Default depends on the runtime and the system settings, so the
                    // bytes sent can differ between machines.
                    byte[] mybyte; mybyte = System.Text.Encoding.Default.GetBytes(MyString);
                    // The result is WriteFile's success flag. The count in ByteNum is not compared
                    // with the buffer length.
                    bool bok = WriteFile(iHandle, mybyte, mybyte.Length, out ByteNum, out stu);
                    return bok;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 写入打印机端口
        /// </summary>
        /// <param name="sendByte">字节</param>
        /// <returns>成功返回True，不成功返回False</returns>
        public bool WriteBytes(byte[] sendByte)    // 写串口函数 
        {
            if (iHandle != -1)
            {
                try
                {
                    int ByteNum;
                    OVERLAPPED Overlapstruc;
                    bool bok = WriteFile(iHandle, sendByte, sendByte.Length, out ByteNum, out Overlapstruc);
                    return bok;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 打印机切纸
        /// </summary>
        /// <returns>成功返回Ture,不成功返回False</returns>
        public bool CutPaper()
        {
            if (iHandle != -1)
            {
                int pn;
                OVERLAPPED Overlapstruc;
                // The whole fixed sequence goes out in one WriteFile call.
                byte[] cut = new byte[] { 0x1d, 0x56, 0x42, 0x01 };

                return WriteFile(iHandle, cut, cut.Length, out pn, out Overlapstruc);
            }
            else
            {
                // Throws instead of returning false, so callers must catch this.
                throw new System.Exception("端口未打开~！");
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
                // Returns CloseHandle's result. iHandle keeps its old value afterwards.
                return CloseHandle(iHandle);
            }
            catch (Exception)
            {

                return false;
            }
        }
    }
}
