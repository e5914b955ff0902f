/*
 * Provides two static network helpers for AiProcess. One picks a TCP port no listener is using for
 * the child, and the other tests whether anything accepts connections on a local port.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace EvdaRen.TorriVia
{
    public class AiTools
    {
        /// <summary>
        /// 获取随机可用端口
        /// </summary>
        /// <returns></returns>
        public static int GetRandomPort()
        {
            Random random = new Random();
            // Random.Next's upper bound is exclusive, so ports fall in 10000 to 44999. A new port
            // is drawn while any active TCP listener already uses the current one.
            int randomPort = random.Next(10000, 45000);

            // Get a list of all active TCP listeners.
            while (IPGlobalProperties.GetIPGlobalProperties()
                .GetActiveTcpListeners().Any(p => p.Port == randomPort))
            {
                randomPort = random.Next(10000, 45000);
            }

            return randomPort;
        }

        /// <summary>
        /// 检测指定端口是否被占用
        /// </summary>
        /// <param name="hostUri"></param>
        /// <param name="portNumber"></param>
        /// <returns></returns>
        public static bool PingHost(string hostUri, int portNumber)
        {
            try
            {
                // Success means something accepted the connection, and the client is disposed at
                // once. Any exception, such as a refused connection, counts as false.
                using (new TcpClient(hostUri, portNumber))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
