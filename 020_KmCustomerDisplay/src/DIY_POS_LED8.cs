/*
 * Drives an LED price display through native calls into API_COM.DLL. Init resets the port with
 * com_rest and then calls Open, which turns the trailing digits of PortName into a port number for
 * com_init at a fixed 2400 baud. The class-wide isOpen flag stores the result. DisplayData
 * initialises the port on first use, then builds and sends frames in one of two formats, chosen by
 * CustomerDisplayInfo.DefaultDisplayCnt, with a Share.Delay pause between sends.
 * CustomerDisplayInfo is created lazily with this driver's fixed settings and command codes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO.Ports;

namespace KmCustomerDisplay
{
    /// <summary>
    /// 文件名：DIY_POS_LED8.cs
    /// 功能描述：DIY_POS_LED8驱动程序
    /// </summary>
    public class DIY_POS_LED8 : IKmCustomerDisplay
    {
        /// <summary>
        /// These imports are static native calls, so every instance of this class talks to the same
        /// library state.
        /// </summary>
        [DllImport("API_COM.DLL", EntryPoint = "com_init")]
        static private extern bool com_init(int com, int baud);

        [DllImport("API_COM.DLL", EntryPoint = "com_send")]
        static private extern bool com_send(string data, int length);

        [DllImport("API_COM.DLL", EntryPoint = "com_rest")]
        static private extern bool com_rest();

        /// <summary>
        /// 默认波特率
        /// </summary>
        public const int BOUND_RATE = 2400;

        /// <summary>
        /// 停止位
        /// </summary>
        public const StopBits STOPBITS = StopBits.One;

        /// <summary>
        /// 数据位
        /// </summary>
        public const int DATABITS = 8;

        /// <summary>
        /// Every read builds a new dictionary. Its keys are the upper-case command names that
        /// DisplayData looks up, and its values are the codes placed at the end of the mode frame.
        /// </summary>
        static public Dictionary<string, string> DisplayCommand
        {
            get
            {
                Dictionary<string, string> diCommand = new Dictionary<string, string>();

                diCommand.Add("CLEAR", "0");//显示REATY....
                diCommand.Add("PRICE", "1");//单价显示
                diCommand.Add("TOTAL", "2");//总额显示
                diCommand.Add("RECEIVE", "3");//实收显示
                diCommand.Add("CHANGE", "4");//找零显示

                return diCommand;
            }
        }

        /// <summary>
        /// 是否打开端口
        /// </summary>
        static private bool isOpen = false;

        /// <summary>
        /// 打开串口
        /// </summary>
        /// <param name="portName"></param>
        /// <returns></returns>
        public bool Open(string portName)
        {
            Share.WriteLog("DIY_POS_LED8", "Open Begin", null);
            // A null portName throws NullReferenceException at the length check below.
            int iComPort = 1;
            // The trailing digits of the port name are used: "COM3" gives 3 and "COM10" gives
            // 10. If the name does not end in a digit, the initial 1 is kept.
            int digitStart = portName.Length;
            while (digitStart > 0 && char.IsDigit(portName[digitStart - 1])) digitStart--;
            if (!int.TryParse(portName.Substring(digitStart), out iComPort)) iComPort = 1;
            Share.WriteLog("DIY_POS_LED8", "Open End", null);
            // Always uses BOUND_RATE, so changing CustomerDisplayInfo.BaudRate has no effect on
            // the port. "Open End" is logged before com_init runs, so that log line does not show
            // whether the port opened.
            return com_init(iComPort, DIY_POS_LED8.BOUND_RATE);
        }

        /// <summary>
        /// 支持两行显示
        /// </summary>
        /// <param name="data"></param>
        /// <param name="commandType"></param>
        /// <returns></returns>
        public bool DisplayData(string data, string commandType)
        {
            try
            {
                Share.WriteLog("DIY_POS_LED8", "DisplayData isOpen" + isOpen.ToString(), null);
                // isOpen is static, so one successful Init serves every instance of this class.
                // The return value of Init is ignored: if Init fails, the sends below still run,
                // and Init is tried again on the next call.
                if (!isOpen)
                {
                    this.Init();
                }

                Share.WriteLog("DIY_POS_LED8", "DisplayData Begin", null);

                // A null commandType throws here. Like every exception in this try, it is logged
                // and rethrown by the catch.
                commandType = commandType.ToUpper();

                string commandLog = string.Format("data:{0};commandType:{1}", data, commandType);
                Share.WriteLog("DIY_POS_LED8", commandLog, null);

                string lastData = string.Empty;

                // dataLen is read only in the else branch, where DefaultDisplayCnt is not 8, so
                // there it is always 12.
                int dataLen = this.CustomerDisplayInfo.DefaultDisplayCnt == 8 ? this.CustomerDisplayInfo.DefaultDisplayCnt : 12;//位数

                // The getter below sets DefaultDisplayCnt to 8, so this branch runs unless a
                // caller has changed that value.
                if (this.CustomerDisplayInfo.DefaultDisplayCnt == 8)
                {
                    //默认切换为7位数字
                    com_send("~h0C", 1);
                    Share.Delay(50);

                    // Mode frame: two fixed characters followed by the command code. A commandType
                    // other than CLEAR, PRICE, TOTAL, RECEIVE or CHANGE throws
                    // KeyNotFoundException here.
                    lastData = Share.GetCharByNumber(27) + Share.GetCharByNumber(115) + this.CustomerDisplayInfo.DisplayCommand[commandType].ToString();
                    Share.WriteLog("DIY_POS_LED8", string.Format("com_send lastData:{0}", lastData), null);

                    com_send(lastData, lastData.Length);
                    Share.Delay(50);

                    //清除后，面板转换通知、小数据输入模式1
                    data = (data.Trim().Length == 0 ? "0.00" : data);
                    // Value frame: three leading characters, then the amount text untrimmed
                    // ("0.00" when blank), then one closing character.
                    lastData = Share.GetCharByNumber(27) + Share.GetCharByNumber(81) + Share.GetCharByNumber(65) + data + Share.GetCharByNumber(13);
                    Share.WriteLog("DIY_POS_LED8", string.Format("com_send lastData:{0}", lastData), null);

                    com_send(lastData, lastData.Length);
                    Share.Delay(50);
                }
                else
                {
                    lastData = data.Trim();
                    if (lastData.Length == 0)
                    {
                        lastData = Share.GetFill(':'.ToString(), dataLen);//全部小数点:
                        Share.WriteLog("DIY_POS_LED8", string.Format("com_send GetFill:{0}", lastData), null);
                    }
                    else
                    {
                        int index = lastData.IndexOf(".");
                        // Requires at least one character before the point. A leading point such
                        // as ".5", or no point at all, goes to the padding branch.
                        if (index > 0)
                        {
                            // Keeps the text up to the point, then adds one character whose number
                            // is the Share.GetASCII code of the digit before the point plus
                            // dataLen − 1 (11), then the point and the rest. For "12.50" this
                            // gives "12", that character, then ".50".
                            lastData = lastData.Substring(0, index) + Share.GetCharByNumber(Convert.ToInt32(Share.GetASCII(lastData.Substring(index - 1, 1))) + (dataLen - 1)) + lastData.Substring(index);
                        }
                        else
                        {
                            // The fill goes in front, and as many leading characters as the value
                            // has are cut off. The result is therefore exactly as long as the
                            // fill, with the value right-aligned. A value longer than the fill
                            // loses its leftmost characters.
                            lastData = (Share.GetFill(Share.GetCharByNumber(58), dataLen) + lastData).Substring(lastData.Length);
                        }

                        // TOTAL gets the two trailing characters in one order, and every other
                        // command gets them in the reverse order.
                        if (commandType == "TOTAL")
                        {
                            lastData = lastData + Share.GetCharByNumber(255) + Share.GetCharByNumber(1);
                        }
                        else
                        {
                            lastData = lastData + Share.GetCharByNumber(1) + Share.GetCharByNumber(255);
                        }

                        Share.WriteLog("DIY_POS_LED8", string.Format("commandType:{0} lastData:{1}", commandType, lastData), null);

                        // The send length is lastData.Length.
                        Share.Delay(50);
                        //发送数据
                        if (!com_send(lastData, lastData.Length))
                        {
                            Share.WriteLog("DIY_POS_LED8  客显数据传送错误", "IsDisplayData(string data, string commandType)", null);
                            throw new Exception("客显数据传送错误，建议重新启动。");
                        }
                    }
                }

                Share.WriteLog("DIY_POS_LED8", "DisplayData End", null);
                return true;
            }
            catch (Exception ex)
            {
                Share.WriteLog("DIY_POS_LED8", "IsDisplayData(string data, string commandType)", ex);
                // Rethrown after logging, so DisplayData either returns true or throws; it never
                // returns false.
                throw ex;
            }
        }

        /// <summary>
        /// 初使化数码管
        /// </summary>
        public bool Init()
        {
            // If com_rest returns false, Open is skipped. isOpen takes the result, so a failed
            // Init is retried on the next DisplayData. Open reads PortName, which this class never
            // sets, so callers must assign it first.
            bool result = com_rest()
                && Open(this.CustomerDisplayInfo.PortName);
            isOpen = result;
            return result;
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        public bool OpenCurrencyBox()
        {
            // Always false, which matches IsCanOpenCurrencyBox = false below.
            return false;
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            Share.WriteLog("DIY_POS_LED8", "Close Begin", null);
            // The flag is cleared before com_rest runs, so the next DisplayData calls Init again
            // whatever com_rest returns.
            isOpen = false;
            return com_rest();
        }

        /// <summary>
        /// 客显信息
        /// </summary>
        private CustomerDisplayInfo customerDisplayInfo;

        /// <summary>
        /// 客显信息
        /// </summary>
        public CustomerDisplayInfo CustomerDisplayInfo
        {
            get
            {
                // Built once per instance and then returned as the same object, so values a caller
                // sets, such as PortName, persist.
                if (customerDisplayInfo == null)
                {
                    customerDisplayInfo = new CustomerDisplayInfo();
                    customerDisplayInfo.CustomerDisplayType = "DIY_POS_LED8";
                    customerDisplayInfo.CustomerDisplayName = "DIY_POS_LED8";
                    customerDisplayInfo.StopBits = STOPBITS;
                    customerDisplayInfo.BaudRate = BOUND_RATE;
                    customerDisplayInfo.DataBits = DATABITS;
                    customerDisplayInfo.IsCanUseSpeak = false;
                    customerDisplayInfo.IsCanDynamicPrice = false;
                    customerDisplayInfo.IsCanOpenCurrencyBox = false;
                    customerDisplayInfo.IsCanDoubleRowDisplay = false;
                    // The value 8 selects the mode-frame branch of DisplayData.
                    customerDisplayInfo.DefaultDisplayCnt = 8;
                    // Stores one dictionary from the static property. Later reads of that property
                    // build separate copies, so edits to this dictionary affect only this
                    // instance.
                    customerDisplayInfo.DisplayCommand = DisplayCommand;
                }

                return customerDisplayInfo;
            }
        }
    }
}
