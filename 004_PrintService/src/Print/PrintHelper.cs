/*
 * Selects a printer backend from a type string and stores its name, port and baud text. Raw byte
 * buffers go to it either directly through OrderPrint or from a background loop that polls two
 * concurrent queues every 200 ms. Cash drawers are opened by several routes: decimal byte commands
 * sent through the printer, a parallel port or a serial port, a native drawer library, or two
 * physical-memory writes. printerService starts null, so SetPrint has to run before anything
 * reaches it.
 */
namespace PrintService.Print
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading.Tasks;

    public class PrintHelper // 打印机
    {
        #region private properties 成员变量

        /// <summary>
        /// Null until SetPrint assigns it; each matching SetPrint replaces it with a new instance.
        /// </summary>
        private IPrinterService printerService;
        private string printName;
        private string com;
        private string baudRate;
        #endregion

        #region public properties 外部属性
        [DllImport("Pos_ad_dll.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "OpenCashDrawerEx")]
        static extern int OpenCashDrawerEx();

        [DllImport("SvApiLib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "SvApiLibInitialize")]
        static extern bool SvApiLibInitialize();   //初始化

        [DllImport("SvApiLib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "SvWritePhysicalMemory")]
        static extern int SvWritePhysicalMemory(
                    nuint address,
                    byte[] buffer,
                    uint count,
                    uint unitSize
                    );

        [DllImport("SvApiLib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "SvReadPhysicalMemory")]
        static extern int SvReadPhysicalMemory(
                            uint address,
                            ref byte buffer,
                            uint count,
                            uint unitSize
                            );


        /// <summary>
        /// 厨打打印队列
        /// </summary>
        private ConcurrentQueue<byte[]> OrderPrintQueue = new ConcurrentQueue<byte[]>();

        /// <summary>
        /// 关台打印队列
        /// </summary>
        private ConcurrentQueue<byte[]> TaskPrintQueue = new ConcurrentQueue<byte[]>();

        /// <summary>
        /// Physical address that SanDa_OpenCashBox writes to through SvWritePhysicalMemory.
        /// </summary>
        private uint N_GPIO_18 = 0xD0C50590;

        #endregion

        #region 构造函数 初始化

        /// <summary>
        /// Starts a polling task that never returns. Each buffer taken from the queue gets a
        /// Connect and then a WriteRaw, because backends such as the parallel port close after
        /// every write. An exception from Connect or WriteRaw ends the task and the loop does not
        /// restart. A null printerService before SetPrint counts as such an exception.
        /// </summary>
        public PrintHelper()
        {
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    // The check passes when either queue holds data, but only OrderPrintQueue is
                    // dequeued here.
                    if (!(this.OrderPrintQueue.IsEmpty && this.TaskPrintQueue.IsEmpty))
                    {
                        byte[] sendBuffer = null;
                        this.OrderPrintQueue.TryDequeue(out sendBuffer);
                        if (sendBuffer != null)
                        {
                            printerService.Connect(printName, com, baudRate);
                            printerService.WriteRaw(sendBuffer);
                        }
                    }
                    // One buffer per pass plus a 200 ms sleep limits the loop to about five
                    // buffers per second.
                    System.Threading.Thread.Sleep(200);
                }


            });
        }
        #endregion
        ~PrintHelper()
        {
        }

        #region 设置打印机
        /// <summary>
        /// Type matching is case-sensitive on "Usb", "Com", "Drv", "Lpt" and "HUI". Any other
        /// string leaves printerService unchanged, but the name, port and baud text are still
        /// stored.
        /// </summary>
        public void SetPrint(string type, string name, string com, string baudRate)
        {
            switch (type)
            {
                case "Usb":
                    printerService = new UsbPrinterImpl();
                    break;
                case "Com":
                    printerService = new ComPrinterImpl();
                    break;   //串口打印
                case "Drv":
                    printerService = new DrivePrinterImpl();
                    break;
                case "Lpt":
                    printerService = new LPTPrinterImpl();
                    break;
                case "HUI":
                    printerService = new HuihongPrinterImpl();
                    break;
            }
            this.printName = name;
            this.com = com;
            this.baudRate = baudRate;
        }
        #endregion

        #region 启动线程

        /// <summary>
        /// Picks a route from BoxPort. A null, empty or "NONE" BoxPort sends Dictate through the
        /// current printer, and only when both Dictate and printName are non-empty. Otherwise
        /// substrings are tested in order: "Lpt", "HUI", "DLL", and anything else goes to the
        /// serial path when Dictate is non-empty. All exceptions are swallowed.
        /// </summary>
        public void UsbOpenCashBox(string BoxPort, string Dictate)
        {
            string portname = BoxPort;
            string MoneyDriver = Dictate;
            try
            {
                if (portname == null || portname == "" || portname == "NONE")
                {
                    if (!string.IsNullOrEmpty(MoneyDriver) && !string.IsNullOrEmpty(this.printName))
                    {
                        // Dictate is a comma-separated list of decimal numbers, one byte each.
                        // "27, 112,0" gives 3 bytes, since Convert.ToInt32 accepts surrounding
                        // spaces. A value above 255 wraps in the unchecked cast, so 300 becomes
                        // 44. A non-numeric entry throws and the drawer is not opened.
                        string[] codes = MoneyDriver.Split(',');
                        byte[] command = new byte[codes.Length];
                        for (int i = 0; i < codes.Length; i++)
                        {
                            command[i] = (byte)Convert.ToInt32(codes[i]);
                        }
                        try
                        {
                            IPrinterService s = this.printerService;
                            // A DrivePrinterImpl is replaced by a new UsbPrinterImpl for this
                            // command, so the bytes go out as raw winspool data for printName.
                            if (this.printerService is DrivePrinterImpl)
                            {
                                s = new UsbPrinterImpl();
                            }
                            s.Connect(this.printName, this.com, this.baudRate);
                            s.WriteRaw(command);
                            return;
                        }
                        catch
                        {
                            return;
                        }
                    }
                }
                else
                {
                    if (portname.Contains("Lpt"))
                    {
                        // Dictate is not null-checked on this path; a null value throws and is
                        // swallowed by the outer catch.
                        string[] codes = MoneyDriver.Split(',');
                        byte[] command = new byte[codes.Length];
                        for (int i = 0; i < codes.Length; i++)
                        {
                            command[i] = (byte)Convert.ToInt32(codes[i]);
                        }
                        // The parallel port opened is this.com from SetPrint, not BoxPort; BoxPort
                        // only selects this branch.
                        LPTPrinterImpl lptPrinter = new LPTPrinterImpl();
                        lptPrinter.Connect(printName, com, baudRate);
                        lptPrinter.WriteRaw(command);
                    }
                    else if (portname.Contains("HUI"))
                    {
                        OpenCashBox();
                    }
                    else if (portname.Contains("DLL"))//桑达秤打开钱箱
                    {
                        Share.WriteLog("SanDa_OpenCashBox", $"进入桑达秤:");
                        SanDa_OpenCashBox();
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(MoneyDriver))
                        {
                            ComOpenCashBox(portname, MoneyDriver);
                        }
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the native result code unchanged; UsbOpenCashBox ignores it.
        /// </summary>
        public int OpenCashBox()
        {
            int IRes = OpenCashDrawerEx();
            string Result = IRes.ToString() == "240" ? "成功" : "失败";
            return IRes;
        }

        /// <summary>
        /// If library initialization succeeds, it writes one 4-byte unit to N_GPIO_18 twice, 100 ms
        /// apart. The second value differs from the first only in bit 0. BitConverter uses machine
        /// byte order. The method always returns 0, and errors only go to the log.
        /// </summary>
        public int SanDa_OpenCashBox()
        {
            try
            {
                Share.WriteLog("SanDa_OpenCashBox", $"进入方法SanDa_Open");
                bool bResult = SvApiLibInitialize();
                Share.WriteLog("SanDa_OpenCashBox", $"调用方法初始化:{bResult}");
                if (bResult)
                {
                    Share.WriteLog("SanDa_OpenCashBox", $"调用方法初始化:打开驱动");
                    nuint address = new UIntPtr(N_GPIO_18);

                    SvWritePhysicalMemory(address, BitConverter.GetBytes(0x44000200), 1, 4);
                    System.Threading.Thread.Sleep(100);
                    SvWritePhysicalMemory(address, BitConverter.GetBytes(0x44000201), 1, 4);

                }
                Share.WriteLog("SanDa_OpenCashBox", "调用打开钱箱方法完成");
            }
            catch (Exception ex)
            {
                Share.WriteLog("SanDa_OpenCashBox", "调用打开钱箱方法发生错误：" + ex.Message);
            }


            return 0;
        }

        /// <summary>
        /// Acts only on port names starting with "COM"; for any other name it does nothing. The
        /// SerialPort keeps its .NET defaults of 9600 baud, 8 data bits, no parity and one stop
        /// bit. The using block disposes the port. Success or failure is not reported to the
        /// caller.
        /// </summary>
        public void ComOpenCashBox(string moneyBoxPort, string moneyDictate)
        {
            System.IO.Ports.SerialPort sPort = null;

            try
            {
                string[] codes = moneyDictate.Split(',');
                byte[] command = new byte[codes.Length];
                for (int i = 0; i < codes.Length; i++)
                {
                    command[i] = (byte)Convert.ToInt32(codes[i]);
                }

                bool OpenSuccess = false;
                string errMsg = string.Empty;
                if (moneyBoxPort.StartsWith("COM"))
                {
                    using (sPort = new System.IO.Ports.SerialPort())
                    {
                        sPort.PortName = moneyBoxPort;//对应的端口号
                        sPort.Open();//打开端口  
                        try
                        {
                            // Discarding the input buffer first drops any bytes left from earlier
                            // traffic before the command is written.
                            sPort.DiscardInBuffer();//清空输入缓存区  
                            sPort.Write(command, 0, command.Length);//发送命令串口打开钱箱指令或蜂鸣器指令  

                            DateTime dateNow = DateTime.Now;
                            OpenSuccess = true;
                        }
                        catch (Exception exv)
                        {
                            errMsg = exv.Message;
                            OpenSuccess = false;
                        }
                    }
                }

            }
            catch
            {
            }
            finally
            {
                if (sPort != null)
                {
                    sPort.Close();
                }
            }
        }

        /// <summary>
        /// 打印厨打
        /// </summary>
        public void OrderPrint(byte[] buffer, int interval)
        {
            // Blocks the calling thread for interval milliseconds first. -1 waits forever, and
            // other negative values throw ArgumentOutOfRangeException. Connect runs before each
            // write because some backends close after WriteRaw.
            System.Threading.Thread.Sleep(interval);
            printerService.Connect(printName, com, baudRate);
            printerService.WriteRaw(buffer);
        }
        #endregion
    }
}
