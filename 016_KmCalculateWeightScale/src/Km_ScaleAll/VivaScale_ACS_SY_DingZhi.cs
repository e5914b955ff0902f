/*
 * Drives a scale over a serial port: ScaleInit turns a five-element string array into port
 * settings, Open builds the SerialPort from them and attaches a receive handler, and that handler
 * decodes 26-byte frames into the weight and status fields that GetScaleReturnParams later
 * reports. Calls need that order, since Open reads the fields ScaleInit sets and the handler only
 * runs on an open port. The handler is raised on the port's own event thread, so the shared fields
 * are written there and read from the caller's thread. Zero, tare and unit-price commands are
 * fixed byte frames written through SendDataToScale. Open, Close, ScaleInit, SendDataToScale and
 * the handler reset Messages and Returns at entry and report errors through them instead of
 * throwing.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Threading;
using System.IO.Ports;




namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 托利多-ACS-SY
    /// </summary>
    public class VivaScale_ACS_SY_DingZhi : CalulateWeight
    {

        /// <summary>
        /// 类名称;
        /// </summary>
        public static string ScaleNameType = "托利多-ACS-SY(VIVA定制版)" + "*" + "VivaScale_ACS_SY_DingZhi";

        /// <summary>
        /// Setup text for the user; it asks for 8 data bits and a fixed protocol choice on the
        /// device, which the 26-byte frame handling below relies on.
        /// </summary>
        public static string ScaleTip = @"该电子称设置说明和使用注意事项：
启动时，按住>0<键直到屏幕显示“grP1”,>0<:此键用于确认键，
并且进入下一个菜单>T<:此键用于选项选择
在设置参数时，特别注意，数据位需设置为1 =8 数据位，协议选择需设置为4 =Dialog 02/04
设置完成，保存退出。";

        /// <summary>
        /// 默认参数
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // Under ScaleInit's code tables, OddEven "1" means Parity.Odd and StopLength "1" means
            // one stop bit.
            return new Dictionary<string, string> { 
                { "WeighPort", "COM1" },
                { "BaudRate", "9600"},
                { "DataLength", "8" }, 
                { "StopLength", "1" }, 
                { "OddEven", "1" }
                };
        }


        //绑定秤工具的显示控件：1、数据  2、状态  3、按钮
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Dictionary.Add throws ArgumentException on a key that is already present, so the
            // caller must pass a dictionary holding none of these keys; every value is the string
            // "true" or "false", apart from Interval.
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
            //默认false为不显示
            ControlParams.Add("btnRefWeight", "false");
            //发送去零
            ControlParams.Add("SendZero", "true");
            //发送去皮
            ControlParams.Add("SendTare", "false");
            //清除去皮
            ControlParams.Add("CleanTare", "false");
            //跟随时间间隔毫秒数
            ControlParams.Add("Interval", "150");
        }

        //打开串口
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    // DataReceived is raised when 26 or more bytes are buffered, the exact length
                    // of a frame the handler accepts, so a half-received frame does not trigger a
                    // decode.
                    SerialPortCurrentInstance.ReceivedBytesThreshold = 26;
                    // The handler is attached before Open so no early frame is missed.
                    SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
                    SerialPortCurrentInstance.Open();
                    // IsOpened gates later calls: Open skips creating a second port while it is
                    // true, and Close and SendDataToScale touch the port only while it is true.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                if (!IsOpened)
                {
                    Messages = "VivaScale_ACS_SY_DingZhi请求打开端口失败：" + PortName + " " + BaudRate + " " + MyParity + " " + DataBits + " " + StopBits + "状态：" + SerialPortCurrentInstance.IsOpen;
                    Returns = ScaleFunctionReturnValue.FAILED;
                }

                // Written on success as well as failure, with the settings the port was built
                // from.
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY_DingZhi", "请求打开端口状态：" + PortName + " " + BaudRate + " " + MyParity + " " + DataBits + " " + StopBits + "状态：" + SerialPortCurrentInstance.IsOpen);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY_DingZhi", "打开串口：" + IsOpened + " 错误:" + ex.ToString());
                Messages = "VivaScale_ACS_SY_DingZhi的打开串口：" + IsOpened + " 错误:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        //关闭串口
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A port that was never opened is left alone and the call still returns SUCCESS.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

            }
            catch
            {
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY_DingZhi的关闭串口：", IsOpened.ToString());
                Messages = "VivaScale_ACS_SY_DingZhi的关闭串口：" + IsOpened;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        //ScaleInit初始化 
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY_DingZhi的ScaleInit：", "初始参数为空");
                Messages = "VivaScale_ACS_SY_DingZhi的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            try
            {
                // Positions are fixed: [0] baud rate, [1] data bits, [2] port name, [3] stop-bits
                // code, [4] parity code; a short array or a non-numeric baud or data-bit value
                // throws into the catch below.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());

                string StopBitsStr = Convert.ToString(comParams[3].ToString());
                string ParityStr = Convert.ToString(comParams[4].ToString());

                // Codes outside the table fall to the default branch instead of failing; for
                // example stop code "5" gives StopBits.None and parity "E" gives Parity.None.
                switch (StopBitsStr)
                {
                    case "0": StopBits = StopBits.None; break;
                    case "1": StopBits = StopBits.One; break;
                    case "2": StopBits = StopBits.Two; break;
                    case "3": StopBits = StopBits.OnePointFive; break;
                    default: StopBits = StopBits.None; break;
                }
                switch (ParityStr)
                {
                    case "0": MyParity = Parity.None; break;
                    case "1": MyParity = Parity.Odd; break;
                    case "2": MyParity = Parity.Even; break;
                    case "3": MyParity = Parity.Mark; break;
                    case "4": MyParity = Parity.Space; break;
                    default: MyParity = Parity.None; break;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY_DingZhi", "ScaleInit: " + ex.ToString());
                Messages = "VivaScale_ACS_SY_DingZhi的ScaleInit：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }


        }


        //发送设置命令
        public override void SendFirstCommandToScale()
        {
            // Fixed five-byte frame, written unchanged through SendDataToScale.
            byte[] buf = new byte[] { 0x04, 0x02, 0x31, 0x30, 0x03 };
            SendDataToScale(buf);
        }

        //发送去皮命令
        public override void SendTareWeightCommandToScale()
        {
            byte[] buf = new byte[] { 0x04, 0x02, 0x31, 0x30, 0x03 };
            SendDataToScale(buf);
        }

        /// <summary>
        /// 发送命令到电子秤
        /// </summary>
        public override void SendDataToScale(byte[] buffer)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // While the port is closed nothing is written and SUCCESS is still returned; a
                // write error is logged with the bytes rendered by
                // CharTranslateUtil.BytesToString.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                String str = CharTranslateUtil.BytesToString(buffer);
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY_DingZhi的发送命令状态：", "命令发送失败" + str);
                Messages = "VivaScale_ACS_SY_DingZhi的发送命令状态：命令发送失败" + str;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }


        /// <summary>
        /// Runs each time the receive threshold set in Open is reached and updates WeightOut,
        /// IsOverLoad, IsBelowLoad, IsZero and IsStable, which GetScaleReturnParams reads.
        /// </summary>
        void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                //增加延时，不然会出现收不到完整数据问题
                Thread.Sleep(50);
                // ReadExisting takes everything buffered, so when more than one frame is waiting
                // the exact-length test below rejects the whole read and all fields keep their old
                // values.
                string r_buffer = SerialPortCurrentInstance.ReadExisting();

                Km_ScaleLog.WriteLog("获取数据：" + r_buffer);
                byte[] resultByte = CharTranslateUtil.StrToAsciiByte(r_buffer);
                // Accepted only when the read is exactly 26 bytes with first byte value 2 and last
                // byte value 3; the empty test comes first, so the array is never indexed when it
                // is empty.
                if (!string.IsNullOrEmpty(r_buffer) && resultByte[0].ToString() == "2" && resultByte[resultByte.Length - 1].ToString() == "3" && resultByte.Length == 26)
                {
                    // The body runs once, with k = 0, so the offsets below are the fixed positions
                    // 6 to 10.
                    for (int k = 0; k < 1; k++)
                    {
                        resultByte[k] = 0x02;
                        // The five weight characters get a point after the second one: the bytes
                        // for "01234" become "01.234", which parses to 1.234.
                        string weigth = CharTranslateUtil.AsciiByteToStr(new byte[] { resultByte[k + 6], resultByte[k + 7], resultByte[k + 8], resultByte[k + 9], resultByte[k + 10] });
                        string wt1 = weigth.Substring(0, 2);
                        string wt2 = weigth.Substring(2, 3);
                        weigth = wt1 + "." + wt2;
                        // Overload shows as '^' and underload as 'u' in all five positions; either
                        // one clears IsStable.
                        if (weigth.Trim() == "^^.^^^")
                        {
                            IsOverLoad = true;
                            IsStable = false;
                        }
                        else
                        {
                            IsOverLoad = false;
                        }
                        if (weigth.Trim() == "uu.uuu")
                        {
                            IsBelowLoad = true;
                            IsStable = false;
                        }
                        else
                        {
                            IsBelowLoad = false;
                        }
                        if (!string.IsNullOrEmpty(weigth) && !IsOverLoad && !IsBelowLoad)
                        {
                            // Parsed with the invariant culture so the '.' inserted above is the
                            // decimal point in any locale. On overload or underload this is
                            // skipped and WeightOut keeps the previous reading.
                            WeightOut = Convert.ToDecimal(weigth, CultureInfo.InvariantCulture);
                        }
                        // IsZero is computed from WeightOut even when this frame did not update
                        // it, so an overload that follows a zero reading leaves IsZero true.
                        if (WeightOut == 0)
                        {
                            IsZero = true;
                        }
                        else
                        {
                            IsZero = false;
                        }
                    }

                    // The character at index 4 of the read carries motion state: "0" sets
                    // IsStable, "1" clears it, and any other character leaves it unchanged.
                    string result = r_buffer.Substring(4, 1);
                    if (result == "0")
                    {
                        IsStable = true;
                    }
                    else if (result == "1")
                    {
                        IsStable = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY_DingZhi：", "取重异常" + ex.ToString());
                Messages = "VivaScale_ACS_SY_DingZhi：取重异常" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 获取电子秤返回的参数
        /// </summary>
        /// <returns></returns>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Reports the values last set by the receive handler without reading the port; every
            // value goes through ToString, so flags appear as "True" or "False".
            dictParams = new Dictionary<string, string>();
            //电构秤稳定标识
            dictParams.Add("IsStable", this.IsStable.ToString());
            //当前总量是否为零
            dictParams.Add("IsZero", this.IsZero.ToString());
            //净重状态
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            //超载状态
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            //欠载状态
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            //电子称重量
            dictParams.Add("Weight", this.WeightOut.ToString());
            //皮重
            dictParams.Add("TareWeight", (this.tareWeight).ToString());
            //错误提示
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        /// <summary>
        /// 发送去零命令
        /// </summary>
        public override void SendZero()
        {
            // Fixed zero frame; it differs from the tare frame only in its fourth byte.
            byte[] buf = new byte[] { 0x04, 0x02, 0x31, 0x31, 0x03 };
            SendDataToScale(buf);
            Km_ScaleLog.WriteLog("VivaScale_ACS_SY_DingZhi：", "置零");
        }

        /// <summary>
        /// 发送皮重命令
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            // Fixed tare frame, whatever rbuf holds.
            byte[] buf = new byte[] { 0x04, 0x02, 0x31, 0x32, 0x03 };
            SendDataToScale(buf);
            Km_ScaleLog.WriteLog("VivaScale_ACS_SY_DingZhi：", "去皮");
        }

        public override void SendPriceCommandToScale(string priceParams)
        {
            // A null or empty price is handled as "0.0", which yields the digits "000000".
            if (priceParams == null || priceParams == "")
            {
                priceParams = "0.0";
            }

            // Example: "12.5" splits into "12" and "5", giving IntPart "0012", DecPart "50" and
            // the six digits "001250".
            string[] info = priceParams.Split('.');
            // PadLeft then Substring keeps the first four characters, so a longer integer part is
            // cut on the right: "12345" becomes "1234".
            string IntPart = info[0].PadLeft(4, '0').Substring(0, 4);
            string DecPart = "00";
            // Any other part count, such as "1.2.3", leaves DecPart at "00".
            if (info.Length == 1)
            {
                DecPart = "00";
            }
            else if (info.Length == 2)
            {
                // Decimals are padded or cut to two with no rounding: "5" becomes "50" and "567"
                // becomes "56".
                DecPart = info[1].ToString().PadRight(2, '0').Substring(0, 2);
            }
            //构建价格
            priceParams = IntPart + DecPart;
            string pAddr = priceParams;

            int P1 = 0;
            int P2 = 0;
            int P3 = 0;
            int P4 = 0;
            int P5 = 0;
            int P6 = 0;

            // IntPart is always four characters and DecPart two, so this test holds for every
            // price that reaches it and each P value comes from CharTranslateUtil.NumberAsciiValue
            // of one digit.
            if (pAddr.Length == 6)
            {
                P1 = CharTranslateUtil.NumberAsciiValue(pAddr.Substring(0, 1));
                P2 = CharTranslateUtil.NumberAsciiValue(pAddr.Substring(1, 1));
                P3 = CharTranslateUtil.NumberAsciiValue(pAddr.Substring(2, 1));
                P4 = CharTranslateUtil.NumberAsciiValue(pAddr.Substring(3, 1));
                P5 = CharTranslateUtil.NumberAsciiValue(pAddr.Substring(4, 1));
                P6 = CharTranslateUtil.NumberAsciiValue(pAddr.Substring(5, 1));
            }
            //延时
            Thread.Sleep(50);
            // Layout: four leading bytes, a 0x1B separator, the six digit values in price order,
            // another 0x1B, then a closing 0x03.
            byte[] buf = new byte[] { 0x04, 0x02, 0x30, 0x31, 0x1B, (byte)P1, (byte)P2, (byte)P3, (byte)P4, (byte)P5, (byte)P6, 0x1B, 0x03 };
            SendDataToScale(buf);
            Km_ScaleLog.WriteLog("VivaScale_ACS_SY_DingZhi：", "发送单价" + priceParams.ToString());
        }

        public byte[] SaveData = new byte[1];
    }
}
