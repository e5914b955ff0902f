/*
 * Drives another price-computing scale over a serial port by polling. Each GetScaleReturnParams
 * call writes a single command byte, waits, reads what arrived and passes it to GetWeight.
 * ScaleInit has to fill the port settings before Open builds the SerialPort, and both sending and
 * reading need the port open. GetWeight converts the reply with CharTranslateUtil.StringToHex,
 * compares the result with fixed markers for an unstable or empty reading, and picks the weight
 * digits from fixed positions. The class has no access modifier, so it is internal to its
 * assembly.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    class DaHua_Acs15AB : CalulateWeight
    {
        public static string ScaleNameType = "大华-ASC-15AB-计价秤*DaHua_Acs15AB";
        /// <summary>
        /// The hint lists the same values defaultArguments supplies: COM1, 9600 baud, 8 data bits,
        /// 1 stop bit and no parity.
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";

        public DaHua_Acs15AB()
        {

        }
        /// <summary>
        /// A new dictionary on each call; "OddEven" "0" and "StopLength" "1" are the codes
        /// ScaleInit maps to Parity.None and StopBits.One.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>
            {
                {"WeighPort", "COM1"},
                {"BaudRate", "9600"},
                {"DataLength", "8"},
                {"StopLength", "1"},
                {"OddEven", "0"},
            };
        }

        public string SaveData = "";

        /// <summary>
        /// Dictionary.Add throws on an existing key, so the dictionary passed in must hold none of
        /// these keys yet.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "true");
            //电子称称状态：稳定
            ControlParams.Add("plStable", "true");
            ControlParams.Add("lblStable", "true");
            //电子秤稳态：去皮，称为00.00kg
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            //电子秤称重状态：有重量显示
            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");
            //称盘小票重量值/电子称称重重量
            ControlParams.Add("lblScaleWeight", "true");
            ControlParams.Add("lblNumScaleWeight", "true");
            //去皮重量归零（不去皮），去皮重量等于去皮按钮caption值
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            //去皮按钮恢复默认文字
            ControlParams.Add("btnRefWeight", "false");
            //去皮功能
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "200");
        }
        /// <summary>
        /// Expects at least five strings in this order: baud rate, data bits, port name, stop-bit
        /// code, parity code.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            // On null, the try still runs; comParams[0] then throws and the catch's text replaces
            // this message.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("大华-ASC-15AB的ScaleInit：", "初始参数为空", null);
                Messages = "大华-ASC-15AB的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            try
            {
                BaudRate = Convert.ToInt32(comParams[0].ToString());		//波特率
                DataBits = Convert.ToInt32(comParams[1].ToString());		//数据位;
                PortName = Convert.ToString(comParams[2].ToString());		//端口号
                string TmpStopBits = Convert.ToString(comParams[3].ToString());		//停止位
                string TmpMyParity = Convert.ToString(comParams[4].ToString());		//校验位

                // Unrecognised stop-bit and parity codes both fall back to None rather than
                // failing.
                switch (TmpStopBits)
                {
                    case "0":
                        StopBits = System.IO.Ports.StopBits.None;
                        break;
                    case "1":
                        StopBits = System.IO.Ports.StopBits.One;
                        break;
                    case "2":
                        StopBits = System.IO.Ports.StopBits.Two;
                        break;
                    case "3":
                        StopBits = System.IO.Ports.StopBits.OnePointFive;
                        break;
                    default:
                        StopBits = System.IO.Ports.StopBits.None;
                        break;
                }

                switch (TmpMyParity)
                {
                    case "0":
                        MyParity = System.IO.Ports.Parity.None;
                        break;
                    case "1":
                        MyParity = System.IO.Ports.Parity.Odd;
                        break;
                    case "2":
                        MyParity = System.IO.Ports.Parity.Even;
                        break;
                    case "3":
                        MyParity = System.IO.Ports.Parity.Mark;
                        break;
                    case "4":
                        MyParity = System.IO.Ports.Parity.Space;
                        break;
                    default:
                        MyParity = System.IO.Ports.Parity.None;
                        break;
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("大华-ASC-15AB", "ScaleInit: " + ex.ToString(), null);
                Messages = "大华-ASC-15AB的ScaleInit：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        public override void SendFirstCommandToScale()
        {
            //先发送一次"P"命令 让该电子秤显示计算重量
            byte[] tmp = new byte[1];
            // This is the same byte GetScaleReturnParams writes on every poll.
            tmp[0] = 0x50;
            SendDataToScale(tmp);
        }

        //发送命令到电子秤
        public override void SendDataToScale(byte[] buffer)
        {
            // Nothing is written while IsOpened is false, and that case still reports SUCCESS. A
            // poll on a closed port therefore fails only later, at ReadExisting.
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
                Km_ScaleLog.WriteLog("大华-ASC-15AB的发送命令状态：", "命令发送失败" + buffer?.ToString(), null);
                Messages = "大华-ASC-15AB的发送命令状态：命令发送失败" + buffer?.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // A port is built only while IsOpened is false, so repeated calls keep the
                // existing one; its settings come from the fields ScaleInit fills.
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                if (!IsOpened)
                {
                    Messages = "大华-ASC-15AB打开端口失败！" + IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                Km_ScaleLog.WriteLog("大华-ASC-15AB", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString(), null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("大华-ASC-15AB", "Open打开异常：" + ex.Message, null);
                Messages = "大华-ASC-15ABOpen打开异常：" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // Closing a port that was never opened touches nothing and reports SUCCESS.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                if (IsOpened)
                {
                    Messages = "大华-ASC-15AB的关闭串口失败！" + IsOpened.ToString();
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
                Km_ScaleLog.WriteLog("大华-ASC-15AB的关闭串口：", IsOpened.ToString(), null);
                Messages = "大华-ASC-15AB的关闭串口！" + IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        //获取重量
        private decimal GetWeight(string resultByte)
        {
            // Works only on the converted string. After the unstable and empty checks, it drops
            // any text before the first "22020" and then reads a ten-character window from index
            // 5. Returns 0 whenever no digits are parsed or a step throws.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal weight = 0;
            try
            {
                // The caller has already read the reply, so this pause delays the poll but does
                // not change the text parsed here.
                System.Threading.Thread.Sleep(100);
                string hexByte = CharTranslateUtil.StringToHex(resultByte);
                string showLog = string.Format("返回电子秤称重数据：{0}，十六进制数据：{1}", resultByte, hexByte);
                Km_ScaleLog.WriteLog("Acs1SAB", showLog, null);
                // GetScaleReturnParams uses the same marker to clear IsStable; here it only sets
                // messages, and parsing continues below.
                if (hexByte == "3F3F3F3F3F")
                {
                    MessageOut = "\n电子秤不稳定，获得称重商品的重量无效。";
                    Messages = "电子秤不稳定，获得称重商品的重量无效。";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                // An empty conversion skips every later branch, so the method returns 0 while
                // WeightOut is set to -1.
                if (string.IsNullOrEmpty(hexByte))
                {
                    WeightOut = -1;
                    MessageOut = "\n电子秤称重为0，请检查电子秤是否已放商品。";
                    Messages = "电子秤称重为0，请检查电子秤是否已放商品。";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                // If "22020" does not appear at all, IndexOf returns -1 and Substring(-1, ...)
                // throws, so the reply is reported as a failure with weight 0.
                if (!hexByte.StartsWith("22020") && hexByte.Length > 5)
                {
                    int index = hexByte.IndexOf("22020");
                    hexByte = hexByte.Substring(index, hexByte.Length - index);
                }
                // This branch runs only when the reply starts with one of the zero-weight prefixes,
                // setting WeightOut to -1 and a zero-weight message.
                if (hexByte.StartsWith("22020302E303030204B47") || hexByte.StartsWith("22020302E303030"))
                {
                    WeightOut = -1;
                    MessageOut = "\n电子秤称重为0，请检查电子秤是否已放商品。";
                    Messages = "电子秤称重为0，请检查电子秤是否已放商品。";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                if (!string.IsNullOrEmpty(hexByte))
                {
                    // Needs at least 15 characters after the trim above; a shorter string throws
                    // here and is caught.
                    string TmpWeight = hexByte.Substring(5, 10);
                    if (!string.IsNullOrEmpty(TmpWeight))
                    {
                        // Example: a window of "312E323530" gives whole "31", which contains '3',
                        // so it becomes "1"; characters 5, 7 and 9 are '2', '5' and '0', giving
                        // 1.250. A start without '3', such as "12", is kept whole.
                        string whole = TmpWeight.Substring(0, 2);
                        if (whole.Contains("3"))
                        {
                            whole = whole.Substring(1, 1);
                        }
                        string dot1 = TmpWeight.Substring(5, 1);
                        string dot2 = TmpWeight.Substring(7, 1);
                        string dot3 = TmpWeight.Substring(9, 1);
                        weight = Convert.ToDecimal(whole + "." + dot1 + dot2 + dot3, CultureInfo.InvariantCulture);
                    }
                }

                // Any run that reaches this point without an exception ends as SUCCESS; the
                // warnings from the checks above remain in MessageOut.
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
                Km_ScaleLog.WriteLog("大华-ASC-15AB", "重量: " + weight.ToString(), null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("大华-ASC-15AB", "1111: " + ex.ToString(), null);
                Messages = "大华-ASC-15AB取重异常: " + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            return weight;
        }
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // The "Weight" key is filled from this local, not from WeightOut, so the -1 that
            // GetWeight can store in WeightOut does not reach the dictionary; a failed poll
            // reports 0.
            decimal weight = 0;
            dictParams = new Dictionary<string, string>();

            try
            {
                //发送一个p命令，串口方式发送命令
                byte[] tmp = new byte[1];
                tmp[0] = 0x50;
                // Wait for the reply to the poll just written to arrive, then ReadExisting returns
                // what is buffered.
                SendDataToScale(tmp);
                System.Threading.Thread.Sleep(100);
                // Throws when the port was never opened or is closed, and the catch then leaves
                // weight at 0.
                string resultBytes = SerialPortCurrentInstance.ReadExisting();
                weight = GetWeight(resultBytes);
                // Stability is judged on the raw reply: any non-empty reply whose conversion
                // differs from the unstable marker counts as stable. StringToHex runs here again,
                // besides the call inside GetWeight.
                if (!string.IsNullOrEmpty(resultBytes) && CharTranslateUtil.StringToHex(resultBytes) != "3F3F3F3F3F")
                {
                    IsStable = true;
                }
                else
                {
                    // Unlike DaHua_30AB and DaHua_Asc60AB, this class sets IsStable back to false
                    // on an empty or unstable reply.
                    IsStable = false;
                    System.Threading.Thread.Sleep(1);
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("大华-ASC-15AB", "GetScaleReturnParams: " + ex.ToString(), null);
                Messages = "大华-ASC-15ABGetScaleReturnParams异常: " + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // The eight keys are added even after an exception. ErrorMessage shows MessageOut,
            // which holds GetWeight's last warning; nothing in this class clears it when a later
            // reply parses cleanly.
            dictParams.Add("IsStable", IsStable.ToString());        //稳定状态
            dictParams.Add("IsZero", IsZero.ToString());            //零位
            dictParams.Add("IsSuttle", IsSuttle.ToString());        //净重 
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());    //超载
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());  //欠载
            dictParams.Add("Weight", weight.ToString());         //重量值
            dictParams.Add("TareWeight", tareWeight.ToString());    //去皮重量值
            dictParams.Add("ErrorMessage", MessageOut);             //返回值
        }

    }
}
