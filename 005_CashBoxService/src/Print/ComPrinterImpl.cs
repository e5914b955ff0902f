using System;
using System.IO.Ports;

namespace CashBoxService.Print
{
    /// <summary>
    /// Sends raw bytes to a printer over a serial port. Connect closes any earlier port, opens a
    /// new SerialPort with the given name and baud rate, and records the result in isOpen. WriteRaw
    /// writes once and then closes the port, so each write needs its own Connect. Print does
    /// nothing and returns false.
    /// </summary>
    public class ComPrinterImpl: IPrinterService
    {
        /// <summary>
        /// 打印机
        /// </summary>
        private SerialPort print = null;

        /// <summary>
        /// 串口号 
        /// </summary>
        private string Com = string.Empty;

        /// <summary>
        /// 波特率
        /// </summary>
        private int BaudRate = 9600;

        /// <summary>
        /// 是否成功打开
        /// </summary>
        private bool isOpen = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ComPrinterImpl()
        {
            
        }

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
                return isOpen;
            }
        }

        /// <summary>
        /// 连接打印机
        /// </summary>
        public void Connect(string printerName, string com,string baudRateStr)
        {
            if (print != null && print.IsOpen)
                print.Close();
            isOpen = false;
            print = new SerialPort();
            try
            {
                Com = com;
                // TryParse writes straight into the BaudRate field. When baudRateStr is empty, the
                // short-circuit skips it and the last value stays, which is 9600 at first.
                if (!string.IsNullOrEmpty(baudRateStr) && int.TryParse(baudRateStr, out BaudRate))
                {

                }
                print.PortName = Com;
                print.BaudRate = BaudRate;
                print.Open();
                // An exception from Open, for example an unknown port name, is caught and leaves
                // isOpen false.
                isOpen = print.IsOpen;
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
            // Closes only when isOpen is set, so calling this before a successful Connect does
            // nothing.
            if (Conected)
                print.Close();
        }

        /// <summary>
        /// 打印字符串
        /// </summary>
        public bool Print(string str)
        {
            return false;
        }

        public bool WriteRaw(byte[] data )
        {
            if (Conected && data != null)
            {
                print.Write(data, 0, data.Length);
                // The port is closed after a single write, so Conected becomes false and the next
                // write needs Connect again.
                print.Close();
                isOpen = false;
                return true;
            }
            else
                return false;
        }
    }
}
