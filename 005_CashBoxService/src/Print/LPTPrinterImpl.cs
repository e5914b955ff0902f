/*
 * Fits LPTController to the printer interface. Connect takes the com argument as the device path
 * and opens it. WriteRaw sends the bytes and disconnects at once, so each write needs a Connect
 * just before it. Conected reflects the controller's open flag, and Print does nothing and returns
 * false.
 */
using System;

namespace CashBoxService.Print
{
    public class LPTPrinterImpl: IPrinterService
    {
        /// <summary>
        /// 打印机ip地址
        /// </summary>
        public string Ip { get; set; }

        /// <summary>
        /// 打印机端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 是否连通
        /// </summary>
        public bool Conected
        {
            get
            {
                // Reads the controller's flag, which Open sets and Close clears.
                return _lptController != null && _lptController.IsOpen;
            }
        }


        private LPTController _lptController;
        public LPTPrinterImpl()
        {
            _lptController = new LPTController();
        }

        /// <summary>
        /// 连接打印机
        /// </summary>
        public void Connect(string printerName, string com, string baudRateStr)
        {
            try
            {
                Console.WriteLine("开始连接:" + com);
                string portName = com;
                // An empty port name returns before opening, which leaves the controller closed.
                if (string.IsNullOrEmpty(portName))
                {
                    Console.WriteLine("并口号不能为空");
                    return;
                }
                Console.WriteLine("Connect:" + printerName+"---"+com+"---"+baudRateStr);

                _lptController.LPTName = portName;
                // The result of Open is not returned here; callers see it through Conected.
                _lptController.Open();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        public void Disconnect()
        {
            try
            {
                bool closed = _lptController.Close();
                Console.WriteLine(string.Format("Disconnect:{0}", closed));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 打印字符串
        /// </summary>
        public bool Print(string str)
        {
            return false;
        }

        public bool WriteRaw(byte[] data)
        {
            try
            {
                // A null array throws at data.Length, and the catch returns false.
                Console.WriteLine(string.Format("开钱箱数据:{0}", data.Length));
                bool result = _lptController.WriteBytes(data);
                // Disconnect runs after every write attempt, whether it succeeded or failed, so
                // the port is not held open between requests.
                Disconnect();
                return result;
            }
            catch (Exception)
            {

                return false;
            }
        }
    }
}
