/*
 * Drives a price-computing scale over a serial port in push mode. Open builds the SerialPort from
 * the settings stored by ScaleInit, sets ReceivedBytesThreshold to 26, and attaches
 * SerialPortCurrentInstance_DataReceived before opening. That handler runs on the thread
 * SerialPort raises events on and accepts only a read holding exactly one 26-byte frame. From it,
 * the handler writes the weight, stability, zero and load flags into base-class fields that
 * callers later read from their own threads. GetScaleReturnParams does no I/O and only copies
 * those fields, so it reports the most recently accepted frame. Commands go out through
 * SendDataToScale as fixed ASCII frames, and failures are reported in Messages and Returns instead
 * of being thrown.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 托利多-VIVA 图片：复杂指令多打印类型。把串口调通即可
    /// </summary>
    public class VivaScale3111 : CalulateWeight
    {
        //托利多-VIVA 3111秤
        public static string ScaleNameType = "托利多-VIVA3111-计价秤*VivaScale3111";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：7位\r\n4、停止位：1个\r\n5、奇偶校验：奇\r\n注意：打印使用指令打印，可根据情况自行选择";

        /// <summary>
        /// 字节数组来接收电子秤返回值
        /// </summary>
        public byte[] SaveData = new byte[1];

        public VivaScale3111()
        {
        }

        /// <summary>
        /// 去除默认参数设置
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // Returns the serial settings as strings keyed by setting name, in a new dictionary on
            // every call.
            Dictionary<string, string> Params = new Dictionary<string, string>();
            Params.Add("WeighPort", "COM1");
            Params.Add("BaudRate", "9600");
            Params.Add("DataLength", "7");
            Params.Add("StopLength", "1");
            Params.Add("OddEven", "1");
            return Params;
        }
        /// <summary>
        /// 界面控制
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Add throws if ControlParams already holds any of these keys. Values are "true" and
            // "false" strings.
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "true");
            ControlParams.Add("lblZero", "true");
            ControlParams.Add("plSuttle", "true");
            ControlParams.Add("lblSuttle", "true");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "false");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "150");
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // The handler is attached only when a new port is built. After Close, the next
                // Open creates a fresh SerialPort and attaches the handler to that one.
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                    // DataReceived is raised once at least 26 bytes are buffered, the size of one
                    // frame, so the handler usually sees a whole frame rather than fragments.
                    SerialPortCurrentInstance.ReceivedBytesThreshold = 26;
                    // Attached before Open, so no data event is missed once the port starts
                    // receiving.
                    SerialPortCurrentInstance.DataReceived += SerialPortCurrentInstance_DataReceived;
                    this.SerialPortCurrentInstance.Open();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                if (!this.IsOpened)
                {
                    // Reading SerialPortCurrentInstance.IsOpen here needs the port object, which
                    // exists because it was built above or on an earlier call.
                    Messages = "VIVA3111请求打开端口失败：" + this.PortName + " " + this.BaudRate.ToString() + " " + this.MyParity.ToString() + " " + this.DataBits.ToString() + " " + this.StopBits.ToString() + "状态：" + SerialPortCurrentInstance.IsOpen.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "VIVA3111请求打开端口成功";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                Km_ScaleLog.WriteLog("VIVA3111", "请求打开端口状态：" + this.PortName + " " + this.BaudRate.ToString() + " " + this.MyParity.ToString() + " " + this.DataBits.ToString() + " " + this.StopBits.ToString() + "状态：" + SerialPortCurrentInstance.IsOpen.ToString(), null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("VivaScale", "VIVA3111的打开串口：" + this.IsOpened.ToString() + " 错误:" + ex.ToString(), null);
                Messages = "VIVA3111的打开串口：" + this.IsOpened.ToString() + " 错误:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public override void Close()
        {
            // Closing leaves the old port object in place. The next Open replaces it rather than
            // reopening it.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (this.IsOpened)
                {
                    this.SerialPortCurrentInstance.Close();
                    this.IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Km_ScaleLog.WriteLog("VIVA3111的关闭串口：", this.IsOpened.ToString(), null);
                Messages = "VIVA3111的关闭串口：" + this.IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 秤初始化参数
        /// </summary>
        /// <param name="comParams"></param>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // A null array sets FAILED here, but the try block still runs. Its indexing throws,
            // and the catch replaces Messages with the exception text.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("VIVA3111的ScaleInit：", "初始参数为空", null);
                Messages = "VIVA3111的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            try
            {
                // Expected order is [0] baud rate, [1] data bits, [2] port name, [3] stop-bit
                // code, [4] parity code. A shorter array or non-numeric numbers throw and are
                // reported by the catch.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string stop = Convert.ToString(comParams[3].ToString());
                string par = Convert.ToString(comParams[4].ToString());
                // Stop-bit codes are 0 None, 1 One, 2 Two and 3 OnePointFive, and other text falls
                // back to None. SerialPort rejects StopBits.None, so Open then reports FAILED.
                switch (stop)
                {
                    case "0":
                        StopBits = StopBits.None;
                        break;
                    case "1":
                        StopBits = StopBits.One;
                        break;
                    case "2":
                        StopBits = StopBits.Two;
                        break;
                    case "3":
                        StopBits = StopBits.OnePointFive;
                        break;
                    default:
                        StopBits = StopBits.None;
                        break;
                }
                // Parity codes are 0 None, 1 Odd, 2 Even, 3 Mark and 4 Space, and other text falls
                // back to None.
                switch (par)
                {
                    case "0":
                        MyParity = Parity.None;
                        break;
                    case "1":
                        MyParity = Parity.Odd;
                        break;
                    case "2":
                        MyParity = Parity.Even;
                        break;
                    case "3":
                        MyParity = Parity.Mark;
                        break;
                    case "4":
                        MyParity = Parity.Space;
                        break;
                    default:
                        MyParity = Parity.None;
                        break;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("VIVA3111", "ScaleInit: " + ex.ToString(), null);
                Messages = "VIVA3111的ScaleInit：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

        }
        /// <summary>
        /// 初始发送公零指令
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            // Sends command "13", the same bytes that SendTareWeightCommandToScale sends.
            byte[] buffer = { 0x04, 0x02, 0x31, 0x33, 0x03 };
            SendDataToScale(buffer);
        }
        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTareWeightCommandToScale()
        {
            byte[] buffer = { 0x04, 0x02, 0x31, 0x33, 0x03 };
            SendDataToScale(buffer);
        }

        /// <summary>
        /// 发送命令
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(byte[] buffer)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // When the port is not open, nothing is written and Returns stays SUCCESS.
                if (IsOpened)
                {
                    this.SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                string SendParams = CharTranslateUtil.BytesToString(buffer);
                Km_ScaleLog.WriteLog("VIVA3111的发送命令状态：", "命令发送失败" + SendParams, null);
                Messages = "VIVA3111的发送命令状态：命令发送失败" + SendParams;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 串口数据接收事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SerialPortCurrentInstance_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            // Resets Messages and Returns on the event thread, so a result set by a caller's
            // command can be replaced when data arrives.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // The 50 ms pause gives the rest of a frame time to arrive before ReadExisting
                // takes everything in the buffer.
                System.Threading.Thread.Sleep(50);
                string inputData = SerialPortCurrentInstance.ReadExisting();
                Km_ScaleLog.WriteLog("获取数据：" +inputData, null, null);
                byte[] bytes = CharTranslateUtil.StrToAsciiByte(inputData);
                // Accepts only a read that is exactly one frame: 26 bytes, STX (2) first and ETX
                // (3) last. A read with more or fewer bytes, such as two frames or half a frame,
                // is dropped whole and the previous values stay. The IsNullOrEmpty test comes
                // first, so bytes[0] is never read on an empty string.
                if (!string.IsNullOrEmpty(inputData) && bytes[0].ToString() == "2" && bytes[bytes.Length - 1].ToString() == "3" && bytes.Length == 26)
                {
                    //VIVA标准秤的指令过滤
                    for (int i = 0; i < 1; i++)
                    {
                        bytes[i] = 2;
                        // Weight is frame bytes 6 to 10, five ASCII characters split into two
                        // integer digits and three decimals; for example, "01234" gives 1.234.
                        string str = CharTranslateUtil.AsciiByteToStr(new byte[] { bytes[i + 6], bytes[i + 7], bytes[i + 8], bytes[i + 9], bytes[i + 10] });  //取称重重量
                        string intWeight = str.Substring(0, 2);
                        string pointWeight = str.Substring(2, 3);
                        str = intWeight + "." + pointWeight;
                        //200.00  |  一位uu.uuu 二位^^.^^^
                        //^^^^^ //举例输出传感器过载1 uuuuu 输出传感器不在区内
                        if (str.Trim() == "^^.^^^")
                        {
                            IsOverLoad = true;
                            IsStable = false;
                        }
                        else
                        {
                            IsOverLoad = false;
                        }
                        if (str.Trim() == "uu.uuu")
                        {
                            IsBelowLoad = true;
                            IsStable = false;
                        }
                        else
                        {
                            IsBelowLoad = false;
                        }
                        //如果接受到的数据不为空
                        if (!String.IsNullOrEmpty(str) && !IsOverLoad && !IsBelowLoad )
                        {
                            // Marker fields are never converted. On overload or under-range,
                            // WeightOut keeps the last good weight, and IsZero below is judged
                            // from that value.
                            WeightOut = Convert.ToDecimal(str, CultureInfo.InvariantCulture);
                        }
                        //是否零位
                        if (WeightOut == 0)
                        {
                            this.IsZero = true;
                        }
                        else
                        {
                            this.IsZero = false;
                        }
                    }
                    // Stability is frame byte 4, read from the string: '0' means stable, '1' means
                    // unstable, and anything else leaves IsStable as it was. This runs after the
                    // marker checks, so a marker frame with status '0' still ends with IsStable
                    // true.
                    if (inputData.Substring(4,1) == "0")                   //取稳定状态
                    {
                        this.IsStable = true;
                    }
                    else if (inputData.Substring(4, 1) == "1")
                    {
                        this.IsStable = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and stored here, not rethrown to the event thread.
                Km_ScaleLog.WriteLog("VIVA3111：", "取重异常" + ex.ToString(), null);
                Messages = "VIVA3111：取重异常" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 提供给plugin获取电子秤返回的稳定状态 零位状态 毛重 皮重
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Only copies cached fields, with no serial I/O, so it returns at once and reflects
            // the last frame the handler accepted. Flags appear as "True" or "False", and Weight
            // uses the current culture's number format.
            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 置零
        /// </summary>
        public override void SendZero()
        {
            // Sends command "11" and logs it.
            byte[] buffer = { 0x04, 0x02, 0x31, 0x31, 0x03 };
            SendDataToScale(buffer);
            Km_ScaleLog.WriteLog("VIVA3111：", "置零", null);
        }

        /// <summary>
        /// 去皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            // Sends command "12" and logs it.
            byte[] buffer = { 0x04, 0x02, 0x31, 0x32, 0x03 };
            SendDataToScale(buffer);
            Km_ScaleLog.WriteLog("VIVA3111：", "去皮", null);
        }
        /// <summary>
        /// 设置单价
        /// </summary>
        /// <param name="priceParams"></param>
        public override void SendPriceCommandToScale(string priceParams)
        {
            // A null or empty price becomes "0.0", which encodes as "000000".
            if (priceParams == null || priceParams == "")
            {
                priceParams = "0.0";
            }
            // The price becomes four integer digits and two decimals. For example, "7" gives
            // "0007" and "00", so "000700", and "3.14159" gives "0003" and "14", so "000314".
            // Integer parts longer than four digits keep only their first four.
            string[] strPrice = priceParams.Split('.');
            string intprice = strPrice[0].PadLeft(4, '0').Substring(0, 4);
            string decimailprice = "00";
            if (strPrice.Length == 1)
            {
                decimailprice = "00";
            }
            else if (strPrice.Length == 2)
            {
                decimailprice = strPrice[1].ToString().PadRight(2, '0').Substring(0, 2);
            }
            priceParams = intprice + decimailprice;

            string price = priceParams;
            int int1 = 0;
            int int2 = 0;
            int int3 = 0;
            int int4 = 0;
            int int5 = 0;
            int int6 = 0;
            // The two parts are always four and two characters long, so all six characters are
            // converted.
            if (price.Length == 6)
            {
                int1 = CharTranslateUtil.NumberAsciiValue(price.Substring(0, 1));
                int2 = CharTranslateUtil.NumberAsciiValue(price.Substring(1, 1));
                int3 = CharTranslateUtil.NumberAsciiValue(price.Substring(2, 1));
                int4 = CharTranslateUtil.NumberAsciiValue(price.Substring(3, 1));
                int5 = CharTranslateUtil.NumberAsciiValue(price.Substring(4, 1));
                int6 = CharTranslateUtil.NumberAsciiValue(price.Substring(5, 1));
            }
            // A fixed 50 ms pause comes before every price write.
            System.Threading.Thread.Sleep(50);
            // Command "01" carries the six converted values between two ESC (0x1B) bytes, then
            // ETX.
            byte[] buffer = { 0x04, 0x02, 0x30, 0x31, 0x1B, (byte)int1, (byte)int2, (byte)int3, (byte)int4, (byte)int5, (byte)int6, 0x1B, 0x03 };
            SendDataToScale(buffer);
            Km_ScaleLog.WriteLog("VIVA3111：", "发送单价" + priceParams.ToString(), null);
        }
    }
}
