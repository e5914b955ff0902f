using System.Runtime.InteropServices;

namespace K.CardDeviceService
{    
    /// <summary>
    /// WIN API
    /// </summary>
    public static class WinAPIHelper
    {
        /// <summary>
        /// HCE300读写器连接
        /// </summary>
        /// <param name="comPort">COM口</param>
        /// <returns></returns>
        [DllImport("hce300_api.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int HCE300_Open(int comPort);
        /// <summary>
        /// HCE300读写器写磁道
        /// </summary>
        /// <param name="trackNo">磁道</param>
        /// <param name="writeData">写入信息</param>
        /// <returns></returns>
        [DllImport("hce300_api.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int HCE300_Write(int trackNo, [MarshalAs(UnmanagedType.LPStr)] string writeData);

        /// <summary>
        /// HCE300读写器读磁道数据
        /// </summary>
        /// <param name="trackNo">磁道</param>
        /// <param name="ReadData">信息</param>
        /// <returns></returns>
        [DllImport("hce300_api.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int HCE300_Read(int trackNo, byte[] ReadData);

        /// <summary>
        /// HCE300读写器关闭
        /// </summary>
        /// <returns></returns>
        [DllImport("hce300_api.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int HCE300_Close();
        /// <summary>
        /// HCE300 读卡器取消写磁道等待超时
        /// </summary>
        /// <returns></returns>
        [DllImport("hce300_api.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int HCE300_Break();
    }
}
