/*
 * Decides how to open a cash drawer for one request. SetPrint picks a printer implementation by
 * type and stores the name, port and baud rate. UsbOpenCashBox then waits the given interval and
 * routes by BoxPort. An empty port or "NONE" sends the command bytes through the chosen printer,
 * and "Lpt" does the same. "HUI" calls the Pos_ad_dll drawer function and treats 240 as success.
 * "DLL" toggles a GPIO register through physical-memory writes. Any other value goes to a serial
 * port. OrderPrint only queues buffers.
 */
using System;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace CashBoxService.Print
{
    public class PrintHelper
    {
        private IPrinterService printerService;
        private string printName;
        private string com;
        private string baudRate;

        [DllImport("Pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int OpenCashDrawerEx();

        [DllImport("SvApiLib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern bool SvApiLibInitialize();

        [DllImport("SvApiLib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int SvWritePhysicalMemory(UIntPtr address,byte[] buffer,UInt32 count,UInt32 unitSize);

        [DllImport("SvApiLib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int SvReadPhysicalMemory(UInt32 address, ref byte buffer,UInt32 count, UInt32 unitSize);

        ConcurrentQueue<byte[]> OrderPrintQueue = new ConcurrentQueue<byte[]>();
        ConcurrentQueue<byte[]> TaskPrintQueue = new ConcurrentQueue<byte[]>();
        public PrintHelper()
        {
        }
        /// <summary>
        /// 桑达gpio引脚宏定义开钱箱
        /// </summary>
        uint N_GPIO_18 = 0xD0C50590u;
        
        /// <summary>
        /// 析构函数
        /// </summary>
        ~PrintHelper()
        {
        }
        /// <summary>
        /// 设置打印类型和名称
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        /// <param name="com"></param>
        /// <param name="baudRate"></param>
        public void SetPrint(string type, string name, string com,string baudRate)
        {
            // Any other type leaves printerService unchanged, or null before the first match.
            // "Drv" builds a UsbPrinterImpl, the same as "Usb".
            switch (type)
            {
                case "Usb":
                    printerService = new UsbPrinterImpl();
                    break;
                case "Com":
                    printerService = new ComPrinterImpl();
                    break;
                case "Drv":
                    printerService = new UsbPrinterImpl();
                    break;
                case "Lpt":
                    printerService = new LPTPrinterImpl();
                    break;
            }
            Console.WriteLine("type:" + type);
            printName = name;
            this.com = com;
            this.baudRate = baudRate;
        }
        /// <summary>
        /// usb口打印机开钱箱
        /// </summary>
        /// <returns>成功返回Ture,不成功返回False</returns>
        public bool UsbOpenCashBox(string BoxPort, string Dictate, int interval)
        {
            string moneyBoxPort = BoxPort;//钱箱端口
            string moneyDictate = Dictate;//开钱箱指令
            // The wait happens before any check, so it applies even when nothing is sent.
            System.Threading.Thread.Sleep(interval);
            Console.WriteLine(string.Format("BoxPort:{0}---Dictate:{1}---interval:{2}", BoxPort,Dictate,interval));
            try
            {
                if (string.IsNullOrEmpty(moneyBoxPort) || moneyBoxPort == "NONE")
                {
                    Console.WriteLine("打印机开钱箱");
                    if (!string.IsNullOrEmpty(moneyDictate) && !string.IsNullOrEmpty(printName))
                    {
                        Console.WriteLine("打印机开钱箱:"+printName);
                        // The command is a list of comma-separated decimal numbers. For example,
                        // "27,112" becomes {27, 112}. A value above 255 wraps through the byte
                        // cast ("300" gives 44). A non-number throws FormatException, and the
                        // outer catch turns that into false.
                        string[] tempstr = moneyDictate.Split(',');
                        byte[] buffer = new byte[tempstr.Length];
                        for (int i = 0; i < tempstr.Length; i++)
                        {
                            buffer[i] = (byte)Convert.ToInt32(tempstr[i]);
                        }
                        try
                        {
                            //连接打印机
                            printerService.Connect(printName,com,baudRate);
                            bool result = printerService.WriteRaw(buffer);
                            return result;
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // Contains is case-sensitive, so a lower-case "lpt" falls through to the
                    // serial branch. A null command throws at Split, and the outer catch returns
                    // false.
                    if (moneyBoxPort.Contains("Lpt"))
                    {
                        string[] tempstr = moneyDictate.Split(',');
                        byte[] buffer = new byte[tempstr.Length];
                        for (int i = 0; i < tempstr.Length; i++)
                        {
                            buffer[i] = (byte)Convert.ToInt32(tempstr[i]);
                        }
                        Console.WriteLine("并口开钱箱");
                        printerService.Connect(printName, com, baudRate);
                        bool result = printerService.WriteRaw(buffer);
                        return result;
                    }
                    else if (moneyBoxPort.Contains("HUI"))
                    {
                        // True only when the DLL returns 240.
                        return OpenCashBox().ToString() == "240" ? true : false;
                    }
                    else if(moneyBoxPort.Contains("DLL"))
                    {
                        Share.WriteLog("SanDa_OpenCashBox", "进入桑达秤:", null);
                        // Success only when the driver initialised and the GPIO writes ran without
                        // throwing; their return values are not checked.
                        return SanDa_OpenCashBox() == 0;
                    }
                    else
                    {
                        // An empty command skips sending and falls through to the final false.
                        if (!string.IsNullOrEmpty(moneyDictate))
                        {
                            bool result = ComOpenCashBox(moneyBoxPort, moneyDictate);
                            return result;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            // Reached when the printer branch had no command or no printer name, or when the
            // serial branch was given no command.
            return false;
        }
        /// <summary>
        /// 老usb连接方式
        /// </summary>
        /// <returns></returns>
        public int OpenCashBox()
        {
            int result = 0;
            // The DLL's result is returned as-is; UsbOpenCashBox compares it with 240.
            result = OpenCashDrawerEx();
            if (result.ToString() == "240")
            {
               string a = "成功";
                return result;
            }
            else
            {
                string a = "失败";
                return result;
            }

        }
        /// <summary>
        /// 桑达开钱箱驱动
        /// </summary>
        /// <returns></returns>
        public int SanDa_OpenCashBox()
        {
            // Stays -1 unless initialisation succeeded and both writes ran without throwing.
            int result = -1;
            try
            {
                Share.WriteLog("SanDa_OpenCashBox", "进入方法SanDa_Open", null);
                //工位机桑达驱动打开钱箱
                bool status = SvApiLibInitialize();
                Share.WriteLog("SanDa_OpenCashBox", string.Format("调用方法初始化:{0}", status), null);
                if (status)
                {
                    Share.WriteLog("SanDa_OpenCashBox", "调用方法初始化:打开驱动", null);
                    UIntPtr gpioAddr = new UIntPtr(N_GPIO_18);
                    // Writes a single 4-byte unit at the GPIO address. The second value is written
                    // 100 ms later at the same address.
                    SvWritePhysicalMemory(gpioAddr, BitConverter.GetBytes(0x44000200), 1, 4);//申明写入的数据不超过4BYTE
                    System.Threading.Thread.Sleep(100);//这里sleep100毫秒 延长方向电平持续时间，确保钱柜能通过电平持续检测
                    SvWritePhysicalMemory(gpioAddr, BitConverter.GetBytes(0x44000201), 1, 4);//申明写入的数据不超过4BYTE
                    result = 0;
                }
                Share.WriteLog("SanDa_OpenCashBox", "调用打开钱箱方法完成", null);
            }
            catch ( Exception ex)
            {
                Share.WriteLog("SanDa_OpenCashBox", "调用打开钱箱方法发生错误：" + ex.Message, null);
            }
            // Returns 0 once the GPIO writes ran, -1 when initialisation failed or a call threw.
            return result;
        }
        /// <summary>
        /// com口打印机开钱箱
        /// </summary>
        /// <returns></returns>
        public bool ComOpenCashBox(string moneyBoxPort, string moneyDictate)
        {
            
            SerialPort print = null;
            try
            {
                string[] tempstr = moneyDictate.Split(',');
                byte[] buffer = new byte[tempstr.Length];
                for (int i = 0; i < tempstr.Length; i++)
                {
                    buffer[i] = (byte)Convert.ToInt32(tempstr[i]);
                }
                bool issuccess = false;
                string failmsg = string.Empty;
                // Only names starting with "COM" (case-sensitive) are opened. Anything else
                // returns false.
                if (moneyBoxPort.StartsWith("COM"))//串口开钱箱
                {

                    // Only the port name is set, so the other serial settings keep SerialPort's
                    // defaults, such as 9600 baud.
                    using (print = new SerialPort())
                    {
                        print.PortName = moneyBoxPort;
                        print.Open();
                        try
                        {
                            // Clears any pending input before the command is sent.
                            print.DiscardInBuffer();//清除缓冲区数据
                            print.Write(buffer, 0, buffer.Length);
                            DateTime dt = DateTime.Now;
                            issuccess = true;
                            // Returning from inside the using block disposes the port before the
                            // finally below runs.
                            return true;
                        }
                        catch (Exception ex)
                        {
                            failmsg = ex.Message;
                            issuccess = false;
                            return false;
                        }
                    }
                }
                else
                {
                    if (!issuccess)
                    {
                        // issuccess is still false on this path, so non-COM names always return
                        // false.
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (print != null)
                {
                    print.Close();//关闭串口
                }
            }
            return false;
        }

        /// <summary>
        /// 写入订单打印队列
        /// </summary>
        /// <param name="buffer"></param>
        public void OrderPrint(byte[] buffer)
        {
            //将打印内容推入对应的打印队列
            OrderPrintQueue.Enqueue(buffer);
        }

    }
}
