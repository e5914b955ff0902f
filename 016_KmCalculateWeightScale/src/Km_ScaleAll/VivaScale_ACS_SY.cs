/*
 * Talks to a price-computing scale over a serial port. ScaleInit stores the port settings, and
 * Open builds the SerialPort and attaches a receive handler. Short fixed byte commands request a
 * weight, zero or tare the scale, or set a unit price, and every one of them goes through
 * SendDataToScale, which writes only while IsOpened is true. Replies arrive at the handler, which
 * accepts only 26-byte frames and updates WeightOut, IsStable, IsZero, IsOverLoad and IsBelowLoad.
 * GetScaleReturnParams copies those shared fields for the caller, and errors are logged and
 * reported through Messages and Returns rather than thrown.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 托利多-ACS-SY
    /// </summary>
    public class VivaScale_ACS_SY : CalulateWeight
    {
        /// <summary>
        /// The text after '*' matches the class name.
        /// </summary>
        public static string ScaleNameType = "托利多-ACS-SY(VIVA)*VivaScale_ACS_SY";
        /// <summary>
        /// Menu setup notes for the scale, including the data-bit and protocol choices, held as one
        /// CRLF-separated string.
        /// </summary>
        public static string ScaleTip = "该电子称设置说明和使用注意事项：\r\n启动时，按住>0<键直到屏幕显示“grP1”,>0<:此键用于确认键，\r\n并且进入下一个菜单>T<:此键用于选项选择\r\n在设置参数时，特别注意，数据位需设置为1 =8 数据位，协议选择需设置为4 =Dialog 02/04\r\n设置完成，保存退出。";

        public byte[] SaveData = new byte[1];
        public VivaScale_ACS_SY()
            : base()
        {
        }

        /// <summary>
        /// These defaults give 8 data bits, matching what the setup text asks for on the scale.
        /// </summary>
        public static Dictionary<String, String> defaultArguments()
        {
            return new Dictionary<String, String>
                    {
                        {"WeighPort","COM1"},
                        {"BaudRate","9600"},
                        {"DataLength","8"},
                        {"StopLength","1"},
                        {"OddEven","0"}
                    };
        }

        /// <summary>
        /// 显示及操作控件
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Enables the button panel and the zero action, and hides the tare actions and tare
            // display. Dictionary.Add throws if any of these keys is already in ControlParams.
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
        /// 打开口
        /// </summary>
        public override void Open()
        {
            // Status is reset first so that a FAILED left by an earlier call does not outlive a
            // successful open.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // While already open, no new port is created. After Close, a fresh SerialPort is
                // built from the current fields and receives its own handler.
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    // The 26-byte threshold equals the only frame length the receive handler
                    // accepts, so the event waits until a whole frame could be present.
                    SerialPortCurrentInstance.ReceivedBytesThreshold = 26;
                    //记录事件
                    SerialPortCurrentInstance.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
                    SerialPortCurrentInstance.Open();
                    // IsOpened copies the port's real state, so the check below catches a port
                    // that did not open.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                if (!IsOpened)
                {
                    Messages = "VivaScale_ACS_SY请求打开端口失败：" + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString() + "状态：" + SerialPortCurrentInstance.IsOpen.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                // This reads SerialPortCurrentInstance, so a port object must already exist from
                // this call or an earlier one.
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY", "请求打开端口状态：" + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString() + "状态：" + SerialPortCurrentInstance.IsOpen.ToString());
            }
            catch (Exception e)
            {
                // Exceptions from the constructor or from Open, such as an invalid setting or a
                // port that cannot be opened, end here as a FAILED result.
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY", "打开串口：" + IsOpened.ToString() + " 错误:" + e.ToString());
                Messages = "VivaScale_ACS_SY的打开串口：" + IsOpened.ToString() + " 错误:" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 将串口连接关闭
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Only a port this object opened is closed. The SerialPort object is kept until
                // the next Open replaces it.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY的关闭串口：", IsOpened.ToString());
                Messages = "VivaScale_ACS_SY的关闭串口：" + IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 初始化，设置
        /// </summary>
        /// <returns></returns>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // A null array only records FAILED at this point. Execution still enters the try
            // block, where the indexing throws and the catch replaces Messages with the exception
            // text.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY的ScaleInit：", "初始参数为空");
                Messages = "VivaScale_ACS_SY的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            try
            {
                // Positions are fixed: [0] baud rate, [1] data bits, [2] port name, [3] stop-bit
                // code, [4] parity code. For example, {"9600","8","COM1","1","0"} gives 9600 baud,
                // 8 data bits, COM1, one stop bit and no parity. A non-numeric entry throws after
                // the earlier fields have been assigned.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string sAvailableStop = Convert.ToString(comParams[3].ToString());
                string sAvailableParity = Convert.ToString(comParams[4].ToString());
                // Codes "0" to "3" map to None, One, Two and OnePointFive; any other text falls
                // back to None.
                switch (sAvailableStop)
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

                // Codes "0" to "4" map to None, Odd, Even, Mark and Space; any other text gives
                // None.
                switch (sAvailableParity)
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
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY", "ScaleInit: " + e.ToString());
                Messages = "VivaScale_ACS_SY的ScaleInit：" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

        }

        /// <summary>
        /// 发送询价指令
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            // Five fixed bytes. SendZero and SendTare below use the same framing and differ from
            // this request only in the fourth byte.
            byte[] sSend = new byte[] { 0x04, 0x02, 0x31, 0x30, 0x03 };
            SendDataToScale(sSend);

        }

        /// <summary>
        /// 发送询价指令
        /// </summary>
        public override void SendTareWeightCommandToScale()
        {
            // These are exactly the same bytes as SendFirstCommandToScale, so the scale cannot
            // tell the two calls apart.
            byte[] sSend = new byte[] { 0x04, 0x02, 0x31, 0x30, 0x03 };
            SendDataToScale(sSend);

        }

        /// <summary>
        /// 发送数据
        /// </summary>
        public override void SendDataToScale(byte[] buffer)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {

                //发送数据。
                if (IsOpened)
                {
                    // While the port is closed, nothing is written and the call still ends with
                    // SUCCESS.
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                // After a failed write, the bytes are rendered as text so the log and Messages
                // show what was being sent.
                string sSend = CharTranslateUtil.BytesToString(buffer);
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY的发送命令状态：", "命令发送失败" + sSend);
                Messages = "VivaScale_ACS_SY的发送命令状态：命令发送失败" + sSend;
                Returns = ScaleFunctionReturnValue.FAILED;
            }

        }

        /// <summary>
        /// 串口数据事件
        /// </summary>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // The 50 ms pause lets the rest of a frame arrive before ReadExisting drains
                // everything that is buffered.
                Thread.Sleep(50);
                string receivecharData = SerialPortCurrentInstance.ReadExisting();
                Km_ScaleLog.WriteLog("获取数据：" + receivecharData);
                // The received text becomes a byte array through CharTranslateUtil, so that single
                // positions can be compared by value.
                byte[] rbuf = CharTranslateUtil.StrToAsciiByte(receivecharData);
                // A frame is accepted only when it is non-empty, exactly 26 bytes long, starts
                // with a byte of value 2 and ends with a byte of value 3. Anything else is
                // dropped, and the previous readings stay. IsNullOrEmpty is tested first, so empty
                // input never reaches the index reads.
                if (!string.IsNullOrEmpty(receivecharData) && rbuf[0].ToString() == "2" && rbuf[rbuf.Length - 1].ToString() == "3" && rbuf.Length == 26)
                {
                    // The loop body runs once, with i = 0, so the offsets below are the fixed
                    // positions 6 to 10.
                    for (int i = 0; i < 1; i++)
                    {
                        rbuf[i] = 0x02;
                        // Five characters are read from positions 6 to 10, and a point is inserted
                        // after the second one. For example, "01250" becomes "01.250", which is
                        // two whole digits and three decimals.
                        string sWeightp = CharTranslateUtil.AsciiByteToStr(new byte[] { rbuf[i + 6], rbuf[i + 7], rbuf[i + 8], rbuf[i + 9], rbuf[i + 10] });
                        string sweightP1 = sWeightp.Substring(0, 2);
                        string sweigD = sWeightp.Substring(2, 3);
                        sWeightp = sweightP1 + "." + sweigD;

                       //判断当前重量为超载、负载

                        if (sWeightp.Trim() == "^^.^^^")
                        {
                            // Five '^' characters set IsOverLoad and clear IsStable, and the parse
                            // below is then skipped, so WeightOut keeps its previous value.
                            IsOverLoad = true;
                            IsStable = false;
                        }
                        else
                        {
                            IsOverLoad = false;
                        }
                        if (sWeightp.Trim() == "uu.uuu")
                        {
                            // Five 'u' characters set IsBelowLoad in the same way. Both flags are
                            // recomputed on every accepted frame, so they clear once normal digits
                            // return.
                            IsBelowLoad = true;
                            IsStable = false;
                        }
                        else
                        {
                            IsBelowLoad = false;
                        }
                        // The text is parsed with the invariant culture, so its "." is the decimal
                        // separator whatever the machine's culture.
                        if (!string.IsNullOrEmpty(sWeightp) && !IsOverLoad && !IsBelowLoad) WeightOut = Convert.ToDecimal(sWeightp, CultureInfo.InvariantCulture);

                        // IsZero follows WeightOut. On an over- or under-load frame, WeightOut
                        // still holds the last parsed weight, so IsZero reflects that weight.
                        if (WeightOut == 0)
                        {
                            IsZero = true;
                        }
                        else
                        {
                            IsZero = false;
                        }
                    }
                    // Character 4 of the text carries stability: "0" sets IsStable true, "1" sets
                    // it false, and any other character leaves it unchanged. This runs after the
                    // load checks, so a "0" sets IsStable true even on a frame flagged over or
                    // under load.
                    if (receivecharData.Substring(4, 1) == "0")
                    {
                        IsStable = true;
                    }
                    else if (receivecharData.Substring(4, 1) == "1")
                    {
                        IsStable = false;
                    }
                }
            }
            catch (Exception se)
            {
                // The handler runs on a SerialPort event thread, so errors are stored in Messages
                // and Returns for the caller to find rather than thrown.
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY：", "取重异常" + se.ToString());
                Messages = "VivaScale_ACS_SY：取重异常" + se.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 获取称重数据
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // A new dictionary is built on each call from the fields the receive handler last set;
            // Weight is formatted by decimal.ToString in the current culture.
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
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            // This uses the same framing as the weight request with a different fourth byte. The
            // log line is written even when the send fails, so the actual outcome must be read
            // from Returns.
            byte[] sSend = new byte[] { 0x04, 0x02, 0x31, 0x31, 0x03 };
            SendDataToScale(sSend);
            Km_ScaleLog.WriteLog("VivaScale_ACS_SY：", "置零");
        }

        /// <summary>
        /// 去皮
        /// </summary>
        public override void SendTare(string rbuf)
        {
            // The rbuf argument is not used, and the same fixed bytes go out on every call.
            byte[] sSend = new byte[] { 0x04, 0x02, 0x31, 0x32, 0x03 };
            SendDataToScale(sSend);
            Km_ScaleLog.WriteLog("VivaScale_ACS_SY：", "去皮");
        }

        /// <summary>
        /// 单价
        /// </summary>
        public override void SendPriceCommandToScale(string priceParams)
        {
            // Null or empty input becomes "0.0", which yields the digit string "000000".
            if (priceParams == null || priceParams == "")
            {
                priceParams = "0.0";
            }

            // The whole part is padded left to four digits and cut to its first four, and the
            // fraction is padded right to two and cut to two. For example, "12.5" gives "0012" and
            // "50", so "001250", and "3" gives "000300". A whole part such as "12345" keeps only
            // "1234". With three or more parts, as in "1.2.3", the fraction stays "00".
            string[] returnArra = priceParams.Split('.');
            string iNum = returnArra[0].PadLeft(4, '0').Substring(0, 4);
            string dNum = "00";

            if (returnArra.Length == 1)
            {
                dNum = "00";
            }
            else if (returnArra.Length == 2)
            {
                dNum = returnArra[1].ToString().PadRight(2, '0').Substring(0, 2);
            }

            //组合SP单价指令
            priceParams = iNum + dNum;
            string sJingWen = priceParams;
            int val0 = 0;
            int val1 = 0;
            int val2 = 0;
            int val3 = 0;
            int val4 = 0;
            int val5 = 0;
            // iNum is always four characters and dNum always two, so this check always holds and
            // the six values are always filled.
            if (sJingWen.Length == 6)
            {
                // Each of the six characters is converted on its own by
                // CharTranslateUtil.NumberAsciiValue, from the highest whole digit to the second
                // decimal.
                val0 = CharTranslateUtil.NumberAsciiValue(sJingWen.Substring(0, 1));
                val1 = CharTranslateUtil.NumberAsciiValue(sJingWen.Substring(1, 1));
                val2 = CharTranslateUtil.NumberAsciiValue(sJingWen.Substring(2, 1));
                val3 = CharTranslateUtil.NumberAsciiValue(sJingWen.Substring(3, 1));
                val4 = CharTranslateUtil.NumberAsciiValue(sJingWen.Substring(4, 1));
                val5 = CharTranslateUtil.NumberAsciiValue(sJingWen.Substring(5, 1));
            }

            Thread.Sleep(50);
            // Thirteen bytes: a four-byte header, the six digit values between two 0x1B bytes, and
            // a closing 0x03. The (byte) casts keep only the low eight bits of each value.
            byte[] buffer = { 0x04, 0x02, 0x30, 0x31, 0x1B, (byte)val0, (byte)val1, (byte)val2, (byte)val3, (byte)val4, (byte)val5, 0x1B, 0x03 };
            SendDataToScale(buffer);

            // The log shows the six-digit string that was encoded, not the caller's original text.
            Km_ScaleLog.WriteLog("VivaScale_ACS_SY：", "发送单价" + priceParams.ToString());

        }
    }
}
