/*
 * Drives three serial-port scale models, one class each, on top of the CalulateWeight base class,
 * sharing its fields for port settings, open state, weight and status text. A caller runs
 * ScaleInit to store the port settings, then Open to build and open the SerialPort, then polls
 * GetScaleReturnParams for a dictionary of string values. DaHua_TCS_150AB only reads what the
 * scale has already sent, cuts it into 19-character frames and keeps any partial frame between
 * polls. The other two classes share the same logic: each poll writes a one-byte query and parses
 * a hex string of the reply. The port-facing methods catch their exceptions and report through
 * Messages and Returns.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;

// 大华-台式可充电式计价秤-TCS-150AB
namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// Passive reader: GetScaleReturnParams writes nothing to the port, so the weight comes only
    /// from data the scale sends on its own; SendFirstCommandToScale is the one fixed command this
    /// class writes.
    /// </summary>
    public class DaHua_TCS_150AB : CalulateWeight
    {
        /// <summary>
        /// 通讯的数据存储
        /// </summary>
        public string SaveData = "";

        /// <summary>
        /// 默认参数
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            // A fresh dictionary is built on each call, so a caller can change it without
            // affecting other callers. StopLength and OddEven hold the codes that ScaleInit maps
            // to StopBits and Parity, here one stop bit and no parity.
            return new Dictionary<string, string>()
            {
                {"WeighPort", "COM1"},
                {"BaudRate", "9600"},
                {"DataLength", "8"},
                {"StopLength", "1"},
                {"OddEven", "0"}
            };
        }

        /// <summary>
        /// 电子秤类型
        /// </summary>
        public static string ScaleNameType = "大华-TCS-150AB-计价秤*DaHua_TCS_150AB";


        /// <summary>
        /// 电子秤提示信息
        /// </summary>
        public static string ScaleTip = "";

        /// <summary>
        /// UI界面控制参数
        /// </summary>
        /// <returns></returns>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Fills the caller's dictionary with the strings "true" or "false" and one setting.
            // Dictionary.Add throws ArgumentException on a key that is already present, so the
            // dictionary passed in must not yet hold any of these keys, and calling this twice on
            // the same dictionary fails. The stable indicator and scale weight are shown, while
            // the Zero, Suttle and tare items are hidden.
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "false");
            // Passed on as the string "200"; nothing in this class reads it back.
            ControlParams.Add("Interval", "200");
        }

        #region

        /// <summary>
        /// 初始化称、获取系列值、并打开串口
        /// </summary>
        /// <param name="comParams"></param>
        public override void ScaleInit(string[] comParams)
        {
            // The status is reset first, so a failure left by an earlier call does not linger.
            // Only fields are set here and the port is not opened; Open must follow and builds the
            // port from whatever these fields then hold.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("DaHua_TCS_150AB的ScaleInit：", "初始参数为空");
                Messages = "DaHua_TCS_150AB的ScaleInit:初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
                return;
            }

            try
            {
                // Array positions are fixed: 0 baud rate, 1 data bits, 2 port name, 3 stop-bit
                // code, 4 parity code. Fewer than five entries, a null entry, or a non-numeric
                // baud rate or data-bit count throws, and the catch reports FAILED; fields
                // assigned before the failing one keep their new values.
                BaudRate = Convert.ToInt32(comParams[0].ToString()); //获取传入的波特率
                DataBits = Convert.ToInt32(comParams[1].ToString()); //获取传入的数据位
                PortName = Convert.ToString(comParams[2].ToString()); //获取传入的端口号
                string strStopLength = Convert.ToString(comParams[3].ToString()); //停止位 0，1，2
                string strOddEven = Convert.ToString(comParams[4].ToString()); //校验位 0,1,2,3,4

                //停止位
                switch (strStopLength)
                {
                    // Any stop-bit code other than "1", "2" or "3" falls back to StopBits.None,
                    // the same as "0", and no error is reported for it.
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

                //校验位
                switch (strOddEven)
                {
                    // Codes "0" to "4" select None, Odd, Even, Mark and Space in that order; an
                    // unknown code quietly gives Parity.None, so a mistyped code does not make
                    // ScaleInit fail.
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

                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the stack trace, so the whole trace goes both to the log
                // and into Messages.
                Km_ScaleLog.WriteLog("DaHua_TCS_150AB", "ScaleInit: " + ex.ToString());
                Messages = "DaHua_TCS_150ABScaleInit:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 称第一次连接后发送的指令
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            // Writes the single byte 0x50, the same byte the two other classes send on every poll.
            // It goes through SendDataToScale, so nothing is written while IsOpened is false.
            byte[] sAskData = new byte[] { 0x50 };
            SendDataToScale(sAskData);
        }

        /// <summary>
        /// 给电子秤发送命令
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(byte[] buffer)
        {
            // While IsOpened is false the write is skipped and SUCCESS is still reported, so
            // Returns cannot tell a skipped write from a sent one. A null buffer on an open port
            // throws at buffer.Length and ends in the catch with FAILED.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }

                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch
            {
                Km_ScaleLog.WriteLog("DaHua_TCS_150AB的发送命令状态：", "命令发送失败" + buffer);
                Messages = "DaHua_TCS_150AB的发送命令状态：命令发送失败" + buffer;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 开启电子秤
        /// </summary>
        public override void Open()
        {
            // IsOpened is the flag that Open, Close and SendDataToScale all test. It is always
            // taken from SerialPort.IsOpen after an Open or Close call, never set directly to true
            // or false.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A new SerialPort object is created only while IsOpened is false. When the port is
                // already open, the existing object is kept.
                if (!IsOpened)
                {
                    // Built from the fields set by ScaleInit; if ScaleInit was never called, the
                    // port uses whatever values those fields already hold. When SerialPort.Open
                    // cannot open the port it throws, and the catch reports FAILED with only the
                    // exception message.
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                // Tested after the block so that a fresh open and a port that was already open end
                // the same way; an already open port gives SUCCESS without the port being touched.
                if (!IsOpened)
                {
                    Messages = "DaHua_TCS_150AB打开端口失败！" + IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }

                // Written on both outcomes with all five settings, so a failed open can be matched
                // to the settings that were used.
                Km_ScaleLog.WriteLog("DaHua_TCS_150AB", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " +
                                                        BaudRate + " " + MyParity + " " + DataBits + " " + StopBits);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DaHua_TCS_150AB", "Open打开异常：" + ex.Message);
                Messages = "DaHua_TCS_150ABOpen打开异常：" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 关闭电子秤
        /// </summary>
        public override void Close()
        {
            // The port is closed only when IsOpened is true; a second Close, or a Close before
            // Open, does nothing and reports SUCCESS. The SerialPort object is kept, and because
            // IsOpened then reads false, the next Open replaces it with a new one.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                // Still true here means SerialPort.Close returned without closing the port; this
                // is reported as FAILED rather than thrown.
                if (IsOpened)
                {
                    Messages = "DaHua_TCS_150AB的关闭串口失败！" + IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch
            {
                // Only the open flag is logged here, not the exception itself.
                Km_ScaleLog.WriteLog("DaHua_TCS_150AB的关闭串口：", IsOpened.ToString());
                Messages = "DaHua_TCS_150AB的关闭串口异常：" + IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 获取重量
        /// </summary>
        private decimal GetWeight(string resultByte)
        {
            // Parses the first seven characters of one 19-character frame as the weight, with the
            // last three digits taken as the fraction. After trimming, only lengths 4 and 5 are
            // read: "1234" becomes 1.234 and "12345" becomes 12.345. Any other length leaves the
            // result at 0 with SUCCESS.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            Km_ScaleLog.WriteLog("DaHua_TCS_150AB", "获取数据: " + resultByte);
            decimal result = 0.0m;
            string strHandle = string.Empty;
            string strScaleWeight = string.Empty;
            string strWeight = string.Empty;

            try
            {
                // Trim drops spaces at both ends. A string shorter than seven characters makes
                // Substring throw; GetScaleReturnParams always passes exactly 19 characters.
                strWeight = resultByte.Substring(0, 7).Trim(); //kg 重量  OF  kg  L
                if (strWeight.Length == 4)
                {
                    strHandle = strWeight.Substring(0, 1);
                    strScaleWeight = strWeight.Substring(1, 3);
                    // InvariantCulture fixes "." as the decimal separator, so the parse does not
                    // depend on the machine's regional settings. A non-digit inside the four or
                    // five characters makes it throw, and the result is FAILED with 0.
                    result = Convert.ToDecimal(strHandle + "." + strScaleWeight, CultureInfo.InvariantCulture); //最大18.000  最小 0.000
                }

                if (strWeight.Length == 5)
                {
                    strHandle = strWeight.Substring(0, 2);
                    strScaleWeight = strWeight.Substring(2, 3);
                    result = Convert.ToDecimal(strHandle + "." + strScaleWeight, CultureInfo.InvariantCulture); //最大18.000  最小 0.000
                }

                Km_ScaleLog.WriteLog("DaHua_TCS_150AB", "重量:" + result);
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DaHua_TCS_150AB", "1111: " + ex.ToString());
                Messages = "DaHua_TCS_150ABGetWeight取重异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // On any failure 0 is returned, the same value as an empty scale; only Returns tells
            // the two apart.
            return result;
        }

        /// <summary>
        /// 获取电子秤返回参数
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // The out dictionary is created before the try, so it is assigned on every call, even
            // when the read throws.
            string ResultByte = string.Empty;
            dictParams = new Dictionary<string, string>();

            try
            {
                // No query is sent before this read. This model depends on data already arriving
                // on the port; the part of a frame kept from the last read leads it.
                ResultByte = SaveData + SerialPortCurrentInstance.ReadExisting();

                // Frames are 19 characters. The last whole one is read, and what follows it is kept
                // in SaveData for the next read. With no whole frame, WeightOut keeps its previous
                // value, which is reported again below.
                if (!string.IsNullOrEmpty(ResultByte) && ResultByte.Length >= 19)
                {
                    // Example: with 45 characters, 45 % 19 is 7, so SaveData gets the last 7
                    // characters (offset 38 onward) and the frame starts at 45 - 7 - 19 = 19. That
                    // is the second whole frame, and the first is dropped. With exactly 38
                    // characters SaveData becomes empty and the frame still starts at 19.
                    SaveData = ResultByte.Substring(ResultByte.Length - ResultByte.Length % 19);
                    WeightOut = GetWeight(ResultByte.Substring(ResultByte.Length - SaveData.Length - 19, 19));
                    // This class only ever sets IsStable to true; nothing in it sets the flag back
                    // to false after a frame has been parsed.
                    IsStable = true; //20181117
                }
                else
                {
                    // With fewer than 19 characters, everything read so far is kept, so SaveData
                    // grows over several polls until a whole frame is present. The sleep pauses
                    // before the next poll.
                    SaveData = ResultByte;
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // If SerialPortCurrentInstance is null or closed, ReadExisting throws; SaveData
                // and WeightOut stay as they were, and the dictionary below is still filled.
                Km_ScaleLog.WriteLog("DaHua_TCS_150AB", "GetScaleReturnParams: " + ex.ToString());
                Messages = "DaHua_TCS_150ABGetScaleReturnParams:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // Returns is not reset at the top of this method, so it changes only when GetWeight
            // runs or an exception is caught. Apart from IsStable, the flags come from base-class
            // fields that this class never assigns.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            // MessageOut is not assigned anywhere in this class, so ErrorMessage passes on
            // whatever value the base holds.
            dictParams.Add("ErrorMessage", MessageOut);
        }
        #endregion
    }

    /// <summary>
    /// Query-and-answer driver: each poll writes one byte, waits, reads the reply, turns it into a
    /// hex string and takes the weight digits from fixed offsets in that string.
    /// </summary>
    public class DaHua_ACS_15AA_1_B : CalulateWeight
    {
        /// <summary>
        /// 通讯的数据存储
        /// </summary>
        public string SaveData = "";

        /// <summary>
        /// 默认参数
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            // ScaleInit does not read this dictionary; the caller must turn it into the ordered
            // array that ScaleInit expects.
            return new Dictionary<string, string>()
            {
                {"WeighPort", "COM1"},
                {"BaudRate", "9600"},
                {"DataLength", "8"},
                {"StopLength", "1"},
                {"OddEven", "0"}
            };
        }

        /// <summary>
        /// 电子秤类型
        /// </summary>
        public static string ScaleNameType = "大华ACS-15AA-1-B*DaHua_ACS_15AA_1_B";


        /// <summary>
        /// 电子秤提示信息
        /// </summary>
        public static string ScaleTip =
            "如果该电子秤出现取值不正确的现象:\r\n可尝试将该电子称在称上设置为应答模式，设置如下：\r\n 1.同时按下 “清除”+“6”键，进入通讯模式设置界面\r\n 2.输入模式代码（0、1、2、3）3为应答模式\r\n 3.按“累计”保存设置";

        /// <summary>
        /// UI界面控制参数
        /// </summary>
        /// <returns></returns>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Same keys and values as DaHua_TCS_150AB.UIControl, and none of them may already be
            // in the dictionary passed in.
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "200");
        }

        #region

        /// <summary>
        /// 初始化称、获取系列值、并打开串口
        /// </summary>
        /// <param name="comParams"></param>
        public override void ScaleInit(string[] comParams)
        {
            // Parses comParams like DaHua_TCS_150AB does: positions 0 to 4 are baud rate, data
            // bits, port name, stop-bit code and parity code, and missing or malformed entries end
            // in FAILED through the catch.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("DaHua_ACS_15AA_1_B：", "初始参数为空");
                Messages = "DaHua_ACS_15AA_1_B的ScaleInit:初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
                return;
            }

            try
            {
                BaudRate = Convert.ToInt32(comParams[0].ToString()); //获取传入的波特率
                DataBits = Convert.ToInt32(comParams[1].ToString()); //获取传入的数据位
                PortName = Convert.ToString(comParams[2].ToString()); //获取传入的端口号
                string strStopLength = Convert.ToString(comParams[3].ToString()); //停止位 0，1，2
                string strOddEven = Convert.ToString(comParams[4].ToString()); //校验位 0,1,2,3,4

                //停止位
                switch (strStopLength)
                {
                    // Unknown stop-bit codes fall back to None, as "0" does.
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

                //校验位
                switch (strOddEven)
                {
                    // Unknown parity codes fall back to None without an error.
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

                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DaHua_ACS_15AA_1_B", "ScaleInit: " + ex.ToString());
                Messages = "DaHua_ACS_15AA_1_B的ScaleInit异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 称第一次连接后发送的指令
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            // The same one-byte query that GetScaleReturnParams writes on every poll.
            byte[] sAskData = new byte[] { 0x50 };
            SendDataToScale(sAskData);
        }

        /// <summary>
        /// 给电子秤发送命令
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(byte[] buffer)
        {
            // GetScaleReturnParams sends its query through this method. A closed port is not
            // reported here, since the write is just skipped; it shows up as a failing read there
            // instead.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }

                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch
            {
                Km_ScaleLog.WriteLog("DaHua_ACS_15AA_1_B的发送命令状态：", "命令发送失败" + buffer);
                Messages = "DaHua_ACS_15AA_1_B的发送命令状态：命令发送失败" + buffer;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 开启电子秤
        /// </summary>
        public override void Open()
        {
            // The result comes from SerialPort.IsOpen, and IsOpened is the flag shared with Close
            // and SendDataToScale.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A new SerialPort object is created only while IsOpened is false. When the port is
                // already open, the existing object is kept.
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                if (!IsOpened)
                {
                    Messages = "DaHua_ACS_15AA_1_B打开端口失败！" + IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }

                Km_ScaleLog.WriteLog("DaHua_ACS_15AA_1_B", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " +
                                                        BaudRate + " " + MyParity + " " + DataBits + " " + StopBits);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DaHua_ACS_15Aa_1_b", "Open打开异常：" + ex.Message);
                Messages = "DaHua_ACS_15AA_1_B中Open打开异常！" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 关闭电子秤
        /// </summary>
        public override void Close()
        {
            // A Close that is repeated or comes before Open does nothing and reports SUCCESS. The
            // SerialPort object is kept, and the next Open replaces it because IsOpened then reads
            // false.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                if (IsOpened)
                {
                    Messages = "DaHua_ACS_15AA_1_B的关闭串口失败！" + IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch
            {
                Km_ScaleLog.WriteLog("DaHua_ACS_15AA_1_B的关闭串口：", IsOpened.ToString());
                Messages = "DaHua_ACS_15AA_1_B的关闭串口：" + IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 获取重量
        /// </summary>
        private decimal GetWeight(string resultByte)
        {
            // Works only on the hex string that CharTranslateUtil.StringToHex makes from the raw
            // reply. The two whole-string checks below only set messages and WeightOut; they do
            // not stop the parse further down.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            decimal result = 0.0m;
            try
            {
                // This runs after the reply has already been read, so it does not change what is
                // parsed; with the wait in GetScaleReturnParams, each poll sleeps about 200 ms.
                System.Threading.Thread.Sleep(100);
                string stringHex = CharTranslateUtil.StringToHex(resultByte);

                // Compared as a whole string, so this matches only when the unstable reply arrives
                // with nothing else in front of it or after it.
                if (stringHex == "3F3F3F3F3F")
                {
                    MessageOut = "\n电子秤不稳定，获得称重商品的重量无效。";
                    Messages = "电子秤不稳定，获得称重商品的重量无效。";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }

                // WeightOut becomes -1 here, but GetScaleReturnParams reports its own local
                // weight, not WeightOut.
                if (stringHex == "22020302E303030204B47" || stringHex == "22020302E303030" ||
                    string.IsNullOrEmpty(stringHex))
                {
                    WeightOut = -1.0m;
                    MessageOut = "\n电子秤称重为0，请检查电子秤是否已放商品。";
                    Messages = "电子秤称重为0，请检查电子秤是否已放商品。";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }

                // A hex string shorter than 15 characters makes Substring(5, 10) throw. The
                // ten-character unstable reply is one such case, so it ends in the catch with
                // FAILED and a result of 0.
                if (!string.IsNullOrEmpty(stringHex))
                {
                    string stringWeight = stringHex.Substring(5, 10);

                    if (!string.IsNullOrEmpty(stringWeight))
                    {
                        // Example: for the slice "0123456789", head is "01", which contains no "3"
                        // and stays as it is. The fraction digits come from offsets 5, 7 and 9,
                        // giving "01.579" and the weight 1.579. A head that contains "3" anywhere,
                        // such as "37" or "13", keeps only its second character.
                        string head = stringWeight.Substring(0, 2); //头十位数
                        if (head.Contains("3"))
                        {
                            head = head.Substring(1, 1);
                        }

                        string tailOne = stringWeight.Substring(5, 1);
                        string tailTwo = stringWeight.Substring(7, 1);
                        string tailThree = stringWeight.Substring(9, 1);
                        // Any hex letter at the head or at offsets 5, 7 or 9 makes the parse
                        // throw, which ends in FAILED and 0; InvariantCulture fixes "." as the
                        // separator.
                        result = Convert.ToDecimal(head + "." + tailOne + tailTwo + tailThree, CultureInfo.InvariantCulture); //最大18.000  最小 0.000
                    }
                }

                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DaHua_ACS_15AA_1_B", "异常: " + ex.ToString());
                Messages = "DaHua_ACS_15AA_1_B中GetWeight异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // 0 here means either a parsed zero or a failure in the catch.
            return result;
        }

        /// <summary>
        /// 获取电子秤返回参数
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // weight stays 0 when anything before or inside GetWeight fails, and that 0 is what
            // the Weight entry reports.
            decimal weight = 0.0m;
            dictParams = new Dictionary<string, string>();

            try
            {
                byte[] buffer = new byte[] { 0x50 };

                // SendDataToScale catches its own errors, so a failed write does not stop the read
                // below.
                SendDataToScale(buffer);
                // Wait for the reply to the 0x50 just written to arrive, then ReadExisting returns
                // whatever is buffered.
                System.Threading.Thread.Sleep(100);
                // Everything in the receive buffer is returned, including any bytes left from
                // earlier polls. Those bytes shift the offsets that GetWeight reads.
                string ResultByte = SerialPortCurrentInstance.ReadExisting();
                weight = GetWeight(ResultByte);

                // A non-empty reply marks the scale stable, unless it is the unstable reply.
                if (!string.IsNullOrEmpty(ResultByte) && CharTranslateUtil.StringToHex(ResultByte) != "3F3F3F3F3F")
                {
                    IsStable = true; //20181117
                }
                else
                {
                    IsStable = false;
                    // Only a 1 ms pause on the unstable or empty path.
                    System.Threading.Thread.Sleep(1);
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DaHua_ACS_15AA_1_B", "GetScaleReturnParams: " + ex.ToString());
                Messages = "DaHua_ACS_15AA_1_B中GetScaleReturnParams异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // Logged on every call, failures included, so the log shows 0 for polls that could not
            // be parsed.
            Km_ScaleLog.WriteLog("DaHua_ACS_15AA_1_B", "重量: " + weight.ToString());
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            // This class sets MessageOut but never clears it, so after a warning the ErrorMessage
            // entry keeps that text on later polls.
            dictParams.Add("ErrorMessage", MessageOut);
        }
        #endregion
    }

    /// <summary>
    /// Same query-and-parse logic as DaHua_ACS_15AA_1_B, apart from names and message texts; a
    /// change to one needs the same change in the other to keep them in step.
    /// </summary>
    public class DaHua_ACSA : CalulateWeight
    {
        /// <summary>
        /// 通讯的数据存储
        /// </summary>
        public string SaveData = "";

        /// <summary>
        /// 默认参数
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            // Same defaults as the other two classes; ScaleInit reads an ordered array, not this
            // dictionary.
            return new Dictionary<string, string>()
            {
                {"WeighPort", "COM1"},
                {"BaudRate", "9600"},
                {"DataLength", "8"},
                {"StopLength", "1"},
                {"OddEven", "0"}
            };
        }

        /// <summary>
        /// 电子秤类型
        /// </summary>
        public static string ScaleNameType = "大华-ACS-A系列*DaHua_ACSA";


        /// <summary>
        /// 电子秤提示信息
        /// </summary>
        public static string ScaleTip =
            "如果该电子秤出现取值不正确的现象:\r\n可尝试将该电子称在称上设置为应答模式，设置如下：\r\n 1.同时按下 “清除”+“6”键，进入通讯模式设置界面\r\n 2.输入模式代码（0、1、2、3）3为应答模式\r\n 3.按“累计”保存设置";

        /// <summary>
        /// UI界面控制参数
        /// </summary>
        /// <returns></returns>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Same flags as the other classes; the dictionary must not already hold any of these
            // keys, or Add throws.
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "true");
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "200");
        }

        #region

        /// <summary>
        /// 初始化称、获取系列值、并打开串口
        /// </summary>
        /// <param name="comParams"></param>
        public override void ScaleInit(string[] comParams)
        {
            // Same parsing as the other two classes: positions 0 to 4 are baud rate, data bits,
            // port name, stop-bit code and parity code, with FAILED on missing or malformed
            // entries.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("DaHua_ACSA：", "初始参数为空");
                Messages = "DaHua_ACSA的ScaleInit:初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
                return;
            }

            try
            {
                BaudRate = Convert.ToInt32(comParams[0].ToString()); //获取传入的波特率
                DataBits = Convert.ToInt32(comParams[1].ToString()); //获取传入的数据位
                PortName = Convert.ToString(comParams[2].ToString()); //获取传入的端口号
                string strStopLength = Convert.ToString(comParams[3].ToString()); //停止位 0，1，2
                string strOddEven = Convert.ToString(comParams[4].ToString()); //校验位 0,1,2,3,4

                //停止位
                switch (strStopLength)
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

                //校验位
                switch (strOddEven)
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

                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DaHua_ACSA", "ScaleInit: " + ex.ToString());
                Messages = "DaHua_ACSA的ScaleInit异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 称第一次连接后发送的指令
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            // The same one-byte query that each poll in GetScaleReturnParams sends.
            byte[] sAskData = new byte[] { 0x50 };
            SendDataToScale(sAskData);
        }

        /// <summary>
        /// 给电子秤发送命令
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(byte[] buffer)
        {
            // The write is skipped and SUCCESS is still reported while IsOpened is false.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }

                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch
            {
                Km_ScaleLog.WriteLog("DaHua_ACSA的发送命令状态：", "命令发送失败" + buffer);
                Messages = "DaHua_ACSA的发送命令状态：命令发送失败" + buffer;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 开启电子秤
        /// </summary>
        public override void Open()
        {
            // Builds the port only when IsOpened is false, and takes the result from
            // SerialPort.IsOpen.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A new SerialPort object is created only while IsOpened is false. When the port is
                // already open, the existing object is kept.
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                if (!IsOpened)
                {
                    Messages = "DaHua_ACSA打开端口失败！" + IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }

                Km_ScaleLog.WriteLog("DaHua_ACSA", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " +
                                                        BaudRate + " " + MyParity + " " + DataBits + " " + StopBits);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DaHua_ACSA", "Open打开异常：" + ex.Message);
                Messages = "DaHua_ACSA中Open打开异常！" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 关闭电子秤
        /// </summary>
        public override void Close()
        {
            // A Close that is repeated or comes before Open is a no-op reported as SUCCESS; the
            // next Open builds a new SerialPort.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                if (IsOpened)
                {
                    Messages = "DaHua_ACSA的关闭串口失败！" + IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch
            {
                Km_ScaleLog.WriteLog("DaHua_ACSA的关闭串口：", IsOpened.ToString());
                Messages = "DaHua_ACSA的关闭串口：" + IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 获取重量
        /// </summary>
        private decimal GetWeight(string resultByte)
        {
            // Same parse as in DaHua_ACS_15AA_1_B: the reply is turned into hex, whole-string
            // checks set messages only, and the digits are taken from characters 5 to 14.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            decimal result = 0.0m;
            try
            {
                System.Threading.Thread.Sleep(100);
                string stringHex = CharTranslateUtil.StringToHex(resultByte);

                if (stringHex == "3F3F3F3F3F")
                {
                    MessageOut = "\n电子秤不稳定，获得称重商品的重量无效。";
                    Messages = "电子秤不稳定，获得称重商品的重量无效。";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }

                if (stringHex == "22020302E303030204B47" || stringHex == "22020302E303030" ||
                    string.IsNullOrEmpty(stringHex))
                {
                    WeightOut = -1.0m;
                    MessageOut = "\n电子秤称重为0，请检查电子秤是否已放商品。";
                    Messages = "电子秤称重为0，请检查电子秤是否已放商品。";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }

                if (!string.IsNullOrEmpty(stringHex))
                {
                    // Needs at least 15 hex characters; a shorter string, such as the unstable
                    // reply, throws and gives 0 with FAILED.
                    string stringWeight = stringHex.Substring(5, 10);

                    if (!string.IsNullOrEmpty(stringWeight))
                    {
                        // Example: for the slice "3012345678", head "30" contains "3" and shrinks
                        // to "0". Offsets 5, 7 and 9 give "4", "6" and "8", so the result is
                        // 0.468.
                        string head = stringWeight.Substring(0, 2); //头十位数
                        if (head.Contains("3"))
                        {
                            head = head.Substring(1, 1);
                        }

                        string tailOne = stringWeight.Substring(5, 1);
                        string tailTwo = stringWeight.Substring(7, 1);
                        string tailThree = stringWeight.Substring(9, 1);
                        result = Convert.ToDecimal(head + "." + tailOne + tailTwo + tailThree, CultureInfo.InvariantCulture); //最大18.000  最小 0.000
                    }
                }

                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DaHua_ACSA", "异常: " + ex.ToString());
                Messages = "DaHua_ACSA中GetWeight异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            return result;
        }

        /// <summary>
        /// 获取电子秤返回参数
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // The Weight entry reports this local value, 0 after any failure, rather than
            // WeightOut.
            decimal weight = 0.0m;
            dictParams = new Dictionary<string, string>();

            try
            {
                byte[] buffer = new byte[] { 0x50 };

                SendDataToScale(buffer);
                // Wait for the reply to the 0x50 just sent to arrive, then ReadExisting returns
                // what is buffered.
                System.Threading.Thread.Sleep(100);
                // Returns the whole receive buffer, including any bytes left from earlier polls.
                string ResultByte = SerialPortCurrentInstance.ReadExisting();
                weight = GetWeight(ResultByte);

                if (!string.IsNullOrEmpty(ResultByte) && CharTranslateUtil.StringToHex(ResultByte) != "3F3F3F3F3F")
                {
                    // A non-empty reply marks the scale stable, unless it is the unstable reply.
                    IsStable = true; //20181117
                }
                else
                {
                    IsStable = false;
                    System.Threading.Thread.Sleep(1);
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DaHua_ACSA", "GetScaleReturnParams: " + ex.ToString());
                Messages = "DaHua_ACSA中GetScaleReturnParams异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // Logged on every poll, failed ones included.
            Km_ScaleLog.WriteLog("DaHua_ACSA", "重量: " + weight.ToString());
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            // This class never clears MessageOut, so an earlier warning stays in ErrorMessage on
            // later polls.
            dictParams.Add("ErrorMessage", MessageOut);
        }
        #endregion
    }
}
