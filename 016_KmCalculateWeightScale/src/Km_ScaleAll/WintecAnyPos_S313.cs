/*
 * Drives a scale over a serial port by polling: ScaleInit stores port settings from a five-element
 * string array, Open creates the SerialPort from them, and each GetScaleReturnParams call reads
 * whatever bytes have arrived, decodes the last whole 18-character frame through GetWeight and
 * reports the weight and status flags. No receive event is attached, so readings change only when
 * GetScaleReturnParams runs. WeightOut and the status flags persist between polls and are reused
 * when a read holds no whole frame. Zero and tare go out as text commands. Most methods set
 * Messages to empty and Returns to SUCCESS at entry and report errors through those fields instead
 * of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    ///  中科英泰TT-S313
    /// </summary>
    public class WintecAnyPos_S313 : CalulateWeight
    {

        /// <summary>
        /// 类名称;
        /// </summary>
        public static string ScaleNameType = "中科英泰-TT-S313-PC秤" + "*" + "WintecAnyPos_S313";

        /// <summary>
        /// 提示信息
        /// </summary>
        public static string ScaleTip = @"1. 该PC秤默认端口COM2；
2. 打印小票请选择打印机“TT-S313[中科英泰PC秤自带打印机]”
   打印机默认端口COM5；";

        /// <summary>
        /// 默认参数
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {

            return new Dictionary<string, string> { { "WeighPort", "COM2" }, { "BaudRate", "19200" }, { "DataLength", "8" }, { "StopLength", "1" }, { "OddEven", "O" } };
        }


        /// <summary>
        /// ScaleInit初始化 
        /// </summary>
        /// <param name="comParams"></param>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_S313的ScaleInit：", "初始参数为空");
                Messages = "WintecAnyPos_S313的ScaleInit：初始参数为空";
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

                // Unknown codes fall to the default branch instead of failing; for example stop
                // code "5" gives StopBits.None and parity "E" gives Parity.None.
                switch (StopBitsStr)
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
                switch (ParityStr)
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
                // Reached only after every element converted, so SUCCESS here means all five
                // settings were stored.
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_S313", "ScaleInit: " + ex.ToString());
                Messages = "WintecAnyPos_S313的ScaleInit异常：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        ///  获取电子秤返回的参数
        /// </summary>
        /// <returns></returns>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Stays 0 when ReadExisting or the decode throws, so on that path the Weight entry is
            // 0 while WeightOut keeps its old value.
            decimal weight = 0;
            dictParams = new Dictionary<string, string>();
            try
            {
                // The port is polled here instead of through an event, so each call decodes the
                // last whole frame among the bytes that have arrived since the previous call. A
                // frame split across two calls is not decoded.
                byte[] resultByte = CharTranslateUtil.StrToAsciiByte(SerialPortCurrentInstance.ReadExisting());            //转为Ascii             
                // Both the reported weight and WeightOut take GetWeight's result, which is the
                // previous WeightOut when the read held no whole frame.
                weight = WeightOut = GetWeight(resultByte);
            }

            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_S313", "GetScaleReturnParams的GetWeight方法，电子秤称重：" + weight + ex.Message);
                Messages = "WintecAnyPos_S313GetScaleReturnParams的GetWeight方法，电子秤称重：" + weight + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // The flags come from fields GetWeight just updated, or from an earlier poll when this
            // read held no whole frame.
            dictParams.Add("IsStable", this.IsStable.ToString());
            //当前总量是否为零
            dictParams.Add("IsZero", this.IsZero.ToString());
            //净重状态
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            //超载状态
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            //欠载状态
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            // 电子称重量
            dictParams.Add("Weight", weight.ToString());
            // 皮重
            dictParams.Add("TareWeight", this.tareWeight.ToString());
            // 错误提示
            dictParams.Add("ErrorMessage", this.MessageOut);


        }


        /// <summary>
        ///  发送命令到电子秤
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(byte[] buffer)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // While the port is closed nothing is written and SUCCESS is still returned.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_S313的发送命令状态：", "命令发送失败" + buffer?.ToString());
                Messages = "WintecAnyPos_S313的发送命令状态：命令发送失败" + buffer?.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 发送去零
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // The command is ZERO followed by CR LF, passed as a string rather than as a byte
            // array.
            string sBuffer = "ZERO\r\n";
            try
            {
                SendDataToScale(sBuffer);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_S313调用SendZero异常：", ex.Message.ToString());
                Messages = "WintecAnyPos_S313调用SendZero异常：" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }



        /// <summary>
        /// 发送皮重命令
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // The command is TARE followed by CR LF, passed as a string; rbuf does not change it.
            string sBuffer = "TARE\r\n";
            try
            {
                SendDataToScale(sBuffer);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_S313调用SendTare异常：", ex.Message.ToString());
                Messages = "WintecAnyPos_S313调用SendTare异常：" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        #region--实现主要方法--


        /// <summary>
        /// //打开串口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (!IsOpened)
                {
                    // No DataReceived handler or byte threshold is set, so incoming data waits in
                    // the port buffer until the next GetScaleReturnParams call reads it.
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    // IsOpened gates later calls: Open skips creating a second port while it is
                    // true, and Close and SendDataToScale touch the port only while it is true.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                if (!IsOpened)
                {
                    Messages = "WintecAnyPos_S313打开端口失败！" + IsOpened;
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                Km_ScaleLog.WriteLog("WintecAnyPos_S313", "请求打开端口状态：" + IsOpened + " " + PortName + " " + BaudRate + " " + MyParity + " " + DataBits + " " + StopBits);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_S313", "Open打开异常：" + ex.Message);
                Messages = "WintecAnyPos_S313Open打开异常:" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                // Reports FAILED when the port still says it is open after Close.
                if (IsOpened)
                {
                    Messages = "WintecAnyPos_S313的关闭串口失败！" + IsOpened;
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_S313的关闭串口：", IsOpened.ToString());
                Messages = "WintecAnyPos_S313的关闭串口异常：" + IsOpened;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 解析电子秤返回的重量
        /// </summary>
        /// <param name="resultByte"></param>
        /// <returns></returns>
        private decimal GetWeight(byte[] resultByte)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // Keeps the last reported weight when no whole frame is found, so a read with only
            // partial data does not report zero.
            decimal resultReturn = WeightOut;
            decimal weight;
            string weightStr;
            // Back to text so the frame can be searched by character and sliced with Substring.
            string r_buffer = CharTranslateUtil.AsciiByteToStr(resultByte);
            // Empty input is flagged here but execution continues. The frame search below then
            // returns the last weight without touching IsOverLoad or IsBelowLoad.
            if (string.IsNullOrEmpty(r_buffer))
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_S313的GetWeight.resultByte.ToString", "电子秤返回数据有问题" + r_buffer);
                IsStable = false;
                IsZero = false;
                IsSuttle = false;
                Messages = "WintecAnyPos_S313的GetWeight.resultByte.ToString电子秤返回数据有问题" + r_buffer;
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            try
            {

                // The last whole 18-byte frame of the read is decoded: its 'P' at index 11 is
                // followed by the 6 tare characters. A read without one keeps the previous weight
                // and status flags.
                int frameEnd = r_buffer.LastIndexOf('P', Math.Max(r_buffer.Length - 7, 0)) + 7;
                // Example: a 25-character read with a partial frame at 0 to 6 and a whole frame at
                // 7 to 24 has that frame's 'P' at 18; the search starts at 18, frameEnd is 25 and
                // the slice starts at 7. With no 'P', frameEnd is 6 and this test fails.
                if (frameEnd >= 18)
                {
                    r_buffer = r_buffer.Substring(frameEnd - 18, 18);
                    // Each frame sets IsOverLoad and IsBelowLoad anew.
                    IsOverLoad = false;
                    IsBelowLoad = false;
                    // An overload or underload marker anywhere in the frame reports 0 and leaves
                    // IsStable, IsZero and IsSuttle as they were.
                    if (r_buffer.Contains("--OL--"))
                    {
                        IsOverLoad = true;
                        resultReturn = 0;
                    }
                    else if (r_buffer.Contains("--UL--"))
                    {
                        IsBelowLoad = true;
                        resultReturn = 0;
                    }
                    else
                    {
                        // Characters 5 to 10 hold the weight: " 1.250" trims to "1.250". It is
                        // then formatted to three decimals, so "2.5" becomes "2.500", and parsed
                        // again below.
                        weight = Convert.ToDecimal(r_buffer.Substring(5, 6).Trim(), CultureInfo.InvariantCulture);
                        weightStr = weight.ToString("0.000");
                        // Reads the six characters after the first 'P'. The parsed tare is not
                        // stored anywhere, but a tare that is not a number throws, and the whole
                        // frame then returns 0.
                        weight = Convert.ToDecimal(r_buffer.Substring(r_buffer.IndexOf('P') + 1, 6).Trim());
                        string tare = weight.ToString("0.000");

                        // The hex status digit at index 4 is turned into binary padded to four
                        // characters. For example, "9" becomes "1001", giving stable = 1, zero = 0,
                        // net = 0.
                        string state = Convert.ToString(Convert.ToInt32(r_buffer.Substring(4, 1).Trim(), 16), 2).PadLeft(4, '0');
                        // Assigned only after the tare and status parses above succeeded, so a
                        // status character that is not hex ends in the catch and returns 0.
                        resultReturn = Convert.ToDecimal(weightStr);
                        // Binary digits are read from the right: index 3 is the lowest bit
                        // (stable), index 2 the next (zero), index 1 the next (net); the highest
                        // bit sets nothing. For "6", state "0110" gives stable false, zero true,
                        // net true.
                        if (state.Substring(3, 1) == "1")
                        {
                            IsStable = true;
                        }
                        else
                        {
                            IsStable = false;
                        }
                        if (state.Substring(2, 1) == "1")
                        {
                            IsZero = true;
                        }
                        else
                        {
                            IsZero = false;
                        }
                        if (state.Substring(1, 1) == "1")
                        {
                            IsSuttle = true;
                        }
                        else
                        {
                            IsSuttle = false;
                        }
                    }
                }
                return resultReturn;


            }
            catch (Exception ex)
            {
                // Any parse failure returns 0, not the previous weight, so GetScaleReturnParams
                // then stores 0 in WeightOut and reports it.
                Km_ScaleLog.WriteLog("WintecAnyPos_S313的GetWeight:", "电子秤返回数据有问题" + ex.ToString());
                Messages = "WintecAnyPos_S313的GetWeight:电子秤返回数据有问题" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
                return 0;
            }
        }

        #endregion--实现主要方法--
    }
}
