using System.Net.Sockets;
using System.Management;
namespace K.Core.Tools
{
    /// <summary>
    /// WMI 查询的类别
    /// </summary>
    internal enum WmiType
    {
        /// <summary>
        /// CPU使用时长 
        /// </summary>
        Win32_Processor,
        /// <summary>
        /// 内存信息
        /// </summary>
        Win32_PerfFormattedData_PerfOS_Memory,
        /// <summary>
        /// 内存使用情况
        /// </summary>
        Win32_PhysicalMemory,
        /// <summary>
        /// MAC地址
        /// </summary>
        Win32_NetworkAdapterConfiguration,
        /// <summary>
        /// 磁盘信息 
        /// </summary>
        Win32_LogicalDisk
    }
}
