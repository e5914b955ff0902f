/*
 * Talks to one model of price-computing scale over a serial port and turns the text it sends into
 * a decimal weight. ScaleInit stores baud rate, data bits, port name and stop-bit and parity codes
 * in inherited fields, and Open builds the SerialPort from them, so ScaleInit must run first.
 * SendFirstCommandToScale writes one command byte once the port is open. After that,
 * GetScaleReturnParams only reads what the scale has pushed, parses it through GetWeight and
 * returns the inherited status fields as strings. Port and parsing methods catch their own
 * exceptions and report through the shared Messages and Returns fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Threading;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class DaHua_30AB : CalulateWeight
    {  
        /// <summary>
        /// The text after the asterisk matches this class's name.
        /// </summary>
        public static  string ScaleNameType = "大华-ASC-30AB-计价秤*DaHua_30AB";
        /// <summary>
        /// Keypad steps for putting the scale into continuous sending, with lines split by \r\n;
        /// that mode suits GetScaleReturnParams, which never sends a request and only reads what is
        /// pushed.
        /// </summary>
        public static string ScaleTip = "'如果该电子秤出现取值不正确的现象，\r\n可尝试将该电子秤在秤上设置为连续模式，设置如下：\r\n  1.同时按下 “清除”+“6”键，进入通讯模式设置界面\r\n  2.输入“1”为连续发送模式（RS232-1）\r\n  3.按“累计”保存设置";

        public DaHua_30AB()
        {

        }

        /// <summary>
        /// Builds a new dictionary on each call. Its values use the codes ScaleInit's switches
        /// read: OddEven "0" selects Parity.None and StopLength "1" selects StopBits.One.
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
        /// Dictionary.Add throws ArgumentException on a key that is already present, so the caller
        /// must pass a dictionary that holds none of these keys.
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
        /// comParams must hold at least five strings in this order: baud rate, data bits, port
        /// name, stop-bit code, parity code. Nothing is opened here; Open reads these fields later.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            // A null array is flagged here but the try still runs; comParams[0] then throws, so
            // the catch's exception text becomes the final Messages and Returns stays FAILED.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("DaHua_30AB的ScaleInit：", "初始参数为空", null);
                Messages = "DaHua_30AB的ScaleInit:初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            try
            {
                // Too few entries or a non-numeric baud rate or data-bit value throws into the
                // catch; fields assigned before the failing line keep their new values.
                BaudRate = Convert.ToInt32(comParams[0].ToString());		//波特率
                DataBits = Convert.ToInt32(comParams[1].ToString());		//数据位;
                PortName = Convert.ToString(comParams[2].ToString());		//端口号
                string TmpStopBits = Convert.ToString(comParams[3].ToString());		//停止位
                string TmpMyParity = Convert.ToString(comParams[4].ToString());		//校验位

                // Codes "0" to "3" give None, One, Two and OnePointFive, so "3" yields
                // StopBits.OnePointFive; any other text, "" included, falls to the default.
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

                // Codes "0" to "4" give None, Odd, Even, Mark and Space in that order; unknown
                // codes also give None.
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
                Km_ScaleLog.WriteLog("DaHua_30AB", "ScaleInit: " + ex.ToString(), null);
                Messages = "DaHua_30ABScaleInit:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        public override void SendFirstCommandToScale()
        {
            //先发送一次"P"命令 让该电子秤显示计算重量
            byte[] tmp = new byte[1];
            tmp[0] = 0x50;
            SendDataToScale(tmp);
        }
        //发送命令到电子秤
        public override void SendDataToScale(byte[] buffer)
        {
            // Writes only while IsOpened is true; on a closed port nothing is sent and Returns
            // stays SUCCESS. In the catch, buffer?.ToString() yields the array's type name, not
            // its bytes.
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
                Km_ScaleLog.WriteLog("DaHua_30AB的发送命令状态：", "命令发送失败" + buffer?.ToString(), null);
                Messages = "DaHua_30AB的发送命令状态：命令发送失败" + buffer?.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // A new SerialPort is created only while IsOpened is false, so a port that is
                // already open is kept.
                if (!IsOpened)
                {
                    // Takes whatever ScaleInit left in the five port fields; SerialPort.Open
                    // throws for a missing or busy port, and the catch reports ex.Message.
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                if (!IsOpened)
                {
                    Messages = "DaHua_30AB打开端口失败！" + IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                // Written on both the success and the failure path, so the settings used appear in
                // the log even when no exception occurred.
                Km_ScaleLog.WriteLog("DaHua_30AB", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString(), null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("DaHua_30AB", "Open打开异常：" + ex.Message, null);
                Messages = "DaHua_30ABOpen打开异常：" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // An unopened port is left alone and reported as SUCCESS. The closed SerialPort
                // object stays assigned, and the next Open replaces it because IsOpened is then
                // false.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                if (IsOpened)
                {
                    Messages = "DaHua_30AB的关闭串口失败！" + IsOpened.ToString();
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
                Km_ScaleLog.WriteLog("DaHua_30AB的关闭串口：", IsOpened.ToString(), null);
                Messages = "DaHua_30AB的关闭串口异常：" + IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        //获取重量
        private decimal GetWeight(string resultByte)
        {
            // Reached only from GetScaleReturnParams with at least 19 characters, which keeps
            // Substring(0, 7) in range. The number just before the last "KG" is tried first, then
            // a fixed-width field at the start of the text.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            Km_ScaleLog.WriteLog("DaHua_30AB", "获取数据: " + resultByte, null);

            decimal weight = 0;
            string whole = string.Empty;
            string dot1 = string.Empty;
            string result = string.Empty;

            try
            {
                //10:42:28.008  接收<-- CE AC CE AC CE AC 43 41 3F 20 30 30 30 2E 30 30 30 20 4B 47 0D 0A CE AC CE AC CE AC 43 41 3F 20 30 30 30 2E 30 30 30 20 4B 47 0D 0A CE AC CE AC CE AC 43 41 3F 20 30 30 30 2E 30 30 30 20 4B 47 0D 0A CE AC CE AC CE AC 43 41 3F 20 30 30 30 2E 30 30 30 20 4B 47 0D 0A CE AC CE AC CE AC 43 41 3F 20 30 30 30 2E 30 30 30 20 4B 47 0D 0A CE AC CE AC CE AC 43 41 3F 20 30 30 30 2E 30 30 30 20 4B 47 0D
                result = resultByte.Substring(0, 7).Trim();
                // A read can hold several frames back to back, so LastIndexOf takes the last one.
                // With no "KG", Math.Max turns -1 into 0, the prefix is empty and the dotted test
                // below fails.
                int kgIndex = resultByte.LastIndexOf("KG");
                string[] parts = resultByte.Substring(0, Math.Max(kgIndex, 0)).Trim().Split(' ');
                // Example: "AB 001.250 KG" gives the prefix "AB 001.250" and the last
                // space-separated token "001.250", with '.' at index 3, so weight is 1.250. A
                // token starting with '.' fails the > 0 test.
                if (parts[parts.Length - 1].IndexOf('.') > 0)
                {
                    weight = Convert.ToDecimal(parts[parts.Length - 1], CultureInfo.InvariantCulture);
                    result = string.Empty;
                }
                // Unless a dotted weight was found before "KG", any other trimmed length leaves
                // weight at 0 with Returns still 1, so an unexpected frame shows as zero, not as an error.
                if (result.Length == 4)
                {
                    // Example: a trimmed start of "1234" splits 1 + 3 into "1.234", giving 1.234.
                    whole = result.Substring(0, 1);
                    dot1 = result.Substring(1, 3);
                    weight = Convert.ToDecimal(whole + "." + dot1, CultureInfo.InvariantCulture);
                }
                if (result.Length == 5)
                {
                    // Example: "12345" splits 2 + 3 into "12.345", giving 12.345.
                    whole = result.Substring(0, 2);
                    dot1 = result.Substring(2, 3);
                    weight = Convert.ToDecimal(whole + "." + dot1, CultureInfo.InvariantCulture);
                }

                Km_ScaleLog.WriteLog("DaHua_30AB", "重量:" + weight.ToString(), null);
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                // Every exception path returns 0, since each Convert call fails before weight is
                // assigned.
                Km_ScaleLog.WriteLog("DaHua_30AB", "1111: " + ex.ToString(), null);
                Messages = "DaHua_30ABGetWeight取重异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            return weight;
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>();

            try
            {
                // ReadExisting returns only what is already buffered, without waiting. It throws
                // if Open never ran or the port is closed, and the catch records that.
                string resultBytes = SerialPortCurrentInstance.ReadExisting();
                // Shorter reads are not parsed: WeightOut and IsStable keep their values from
                // earlier calls, and the method pauses 100 ms.
                if (!string.IsNullOrEmpty(resultBytes) && resultBytes.Length >= 19)
                {
                    WeightOut = GetWeight(resultBytes);
                    // Set after any parse attempt, even one GetWeight reported as FAILED; nothing
                    // in this class sets IsStable back to false.
                    IsStable = true;
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
      
                Km_ScaleLog.WriteLog("DaHua_30AB", "GetScaleReturnParams: " + ex.ToString(), null);
                Messages = "DaHua_30ABGetScaleReturnParams:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // The eight keys are added after the try, so the dictionary is filled even when
            // reading failed; booleans appear as "True" or "False". ErrorMessage carries
            // MessageOut, which this class never assigns.
            dictParams.Add("IsStable", IsStable.ToString());        //稳定状态
            dictParams.Add("IsZero", IsZero.ToString());            //零位
            dictParams.Add("IsSuttle", IsSuttle.ToString());        //净重 
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());    //超载
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());  //欠载
            dictParams.Add("Weight", WeightOut.ToString());         //重量值
            dictParams.Add("TareWeight", tareWeight.ToString());    //去皮重量值
            dictParams.Add("ErrorMessage", MessageOut);             //返回值
        }
    }
}
