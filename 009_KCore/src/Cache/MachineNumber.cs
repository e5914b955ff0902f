using System;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace K.Core.Cache
{
    /// <summary>
    /// Machine identity for CommHelper: network card address, IPv4 address, processor id and BIOS
    /// serial. Each gives "" when the value can't be had.
    /// </summary>
    public static class MachineNumber
    {
        /// <summary>MAC of the first working, non-loopback card with an IPv4 address, as XX-XX-XX-XX-XX-XX.</summary>
        public static string NetworkInfo()
        {
            try
            {
                var ni = ActiveInterfaces().FirstOrDefault();
                if (ni == null)
                    return "";
                return string.Join("-", ni.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>IPv4 address of that card.</summary>
        public static string GetIP()
        {
            try
            {
                var ni = ActiveInterfaces().FirstOrDefault();
                if (ni == null)
                    return "";
                var addr = ni.GetIPProperties().UnicastAddresses.First(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                return addr.Address.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>ProcessorId of the first processor (WMI Win32_Processor).</summary>
        public static string GetCPUNumber()
        {
            return Wmi("Win32_Processor", "ProcessorId");
        }

        /// <summary>Serial number of the BIOS (WMI Win32_BIOS).</summary>
        public static string GetBiosSN()
        {
            return Wmi("Win32_BIOS", "SerialNumber");
        }

        private static System.Collections.Generic.IEnumerable<NetworkInterface> ActiveInterfaces()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                && n.OperationalStatus == OperationalStatus.Up
                && n.GetPhysicalAddress().GetAddressBytes().Length > 0
                && n.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork));
        }

        private static string Wmi(string wmiClass, string property)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT " + property + " FROM " + wmiClass))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        var value = mo[property];
                        if (value != null)
                            return value.ToString().Trim();
                    }
                }
            }
            catch (Exception)
            {
            }
            return "";
        }
    }
}
