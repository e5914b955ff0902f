/*
 * Reads a scale that pushes weight text over a serial port. GetScaleReturnParams never writes; it
 * only reads what is buffered, logs it, and hands it to GetWeight when it is at least 10
 * characters long. ScaleInit fills the inherited port settings that Open uses to build the
 * SerialPort, so ScaleInit must come first, and reading needs the port open. GetWeight takes
 * either a dotted number at a fixed offset or a 3- or 4-digit field with an implied decimal point.
 * Failures are caught and reported through Messages and Returns.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class DaHua_Asc60AB : CalulateWeight
    {
        public static string ScaleNameType = "大华-ASC-60AB-计价秤*DaHua_Asc60AB";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";

        public DaHua_Asc60AB()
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
        /// Dictionary.Add throws on an existing key, so the caller must pass a dictionary holding
        /// none of these keys.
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

            // On null, the try still runs; indexing throws, and the catch's exception text
            // replaces this message.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("大华-ASC-60AB的ScaleInit：", "初始参数为空", null);
                Messages = "大华-ASC-60AB的ScaleInit:初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            try
            {
                BaudRate = Convert.ToInt32(comParams[0].ToString());		//波特率
                DataBits = Convert.ToInt32(comParams[1].ToString());		//数据位;
                PortName = Convert.ToString(comParams[2].ToString());		//端口号
                string TmpStopBits = Convert.ToString(comParams[3].ToString());		//停止位
                string TmpMyParity = Convert.ToString(comParams[4].ToString());		//校验位

                // Codes "0" to "3" give None, One, Two and OnePointFive; for example, "2" gives
                // StopBits.Two, and unknown text gives None.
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

                // Codes "0" to "4" give None, Odd, Even, Mark and Space in order; anything else
                // gives None.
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
                Km_ScaleLog.WriteLog("大华-ASC-60AB", "ScaleInit: " + ex.ToString(), null);
                Messages = "大华-ASC-60AB的ScaleInit异常：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        public override void SendFirstCommandToScale()
        {
            //先发送一次"P"命令 让该电子秤显示计算重量
            byte[] tmp = new byte[1];
            // Sent only if the port is already open, through SendDataToScale; GetScaleReturnParams
            // sends nothing afterwards.
            tmp[0] = 0x50;
            SendDataToScale(tmp);
        }

        //发送命令到电子秤
        public override void SendDataToScale(byte[] buffer)
        {
            // While IsOpened is false the write is skipped and SUCCESS is still reported, so
            // callers cannot tell that nothing was sent.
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
                Km_ScaleLog.WriteLog("大华-ASC-60AB的发送命令状态：", "命令发送失败" + buffer?.ToString(), null);
                Messages = "大华-ASC-60AB的发送命令状态：命令发送失败" + buffer?.ToString();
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
                    // Uses the fields ScaleInit filled. SerialPort.Open throws for a missing or
                    // busy port, and the catch reports ex.Message.
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                if (!IsOpened)
                {
                    Messages = "大华-ASC-60AB打开端口失败！" + IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                Km_ScaleLog.WriteLog("大华-ASC-60AB", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString(), null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("大华-ASC-60AB", "Open打开异常：" + ex.Message, null);
                Messages = "大华-ASC-60ABOpen打开异常：" + ex.Message;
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
                // stays assigned, and the next Open builds a new one because IsOpened is then
                // false.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                if (IsOpened)
                {
                    Messages = "大华-ASC-60AB的关闭串口失败！" + IsOpened.ToString();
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
                Km_ScaleLog.WriteLog("大华-ASC-60AB的关闭串口：", IsOpened.ToString(), null);
                Messages = "大华-ASC-60AB的关闭串口：" + IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        //获取重量
        private decimal GetWeight(string resultByte)
        {
            // Called only with reads of 10 or more characters, so Substring(0, 7) stays in range.
            // The dotted branch needs 11, since Substring(3, 8) reaches index 10, so a
            // 10-character read whose first field is not 3 or 4 characters long throws there and
            // returns 0 with FAILED.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            decimal weight = 0;
            string whole = string.Empty;
            string dot1 = string.Empty;
            string result = string.Empty;

            try
            {
                //13:47:16.313  接收<-- 43 41 3F 20 20 30 30 30 2E 30 30 20 6B 67 0D 0A
                result = resultByte.Substring(0, 7).Trim();
                // A 3-character field such as "123" gives 1.23 kg and a 4-character field such as
                // "1234" gives 12.34 kg; a frame with a status prefix, as above, has its weight
                // field after the prefix, such as "000.00", read in kg.
                if (result.Length != 3 && result.Length != 4 && resultByte.Substring(3, 8).Trim().IndexOf('.') > 0)
                {
                    // Example: "ABC 012.34 kg" gives a first field "ABC 012" of 7 characters, so
                    // this branch applies; characters 3 to 10 are " 012.34 ", which trims to
                    // "012.34" and gives 12.34.
                    weight = Convert.ToDecimal(resultByte.Substring(3, 8).Trim(), CultureInfo.InvariantCulture);
                }
                // A 3- or 4-character field takes precedence because the dotted test is skipped
                // for those lengths. Any other length without a dot in the offset-3 field leaves
                // weight at 0 with SUCCESS.
                if (result.Length == 3)
                {
                    whole = result.Substring(0, 1);
                    dot1 = result.Substring(1, 2);
                    weight = Convert.ToDecimal(whole + "." + dot1, CultureInfo.InvariantCulture);
                }
                if (result.Length == 4)
                {
                    whole = result.Substring(0, 2);
                    dot1 = result.Substring(2, 2);
                    weight = Convert.ToDecimal(whole + "." + dot1, CultureInfo.InvariantCulture);
                }

                Km_ScaleLog.WriteLog("大华-ASC-60AB", "重量: " + weight.ToString(), null);
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                // Every exception path returns 0, since each Convert call fails before weight is
                // assigned.
                Km_ScaleLog.WriteLog("大华-ASC-60AB", "1111: " + ex.ToString(), null);
                Messages = "大华-ASC-60AB取重异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            return weight;
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>();

            try
            {
                // ReadExisting returns only what is already buffered, without waiting, and throws
                // if Open never ran or the port is closed.
                string resultBytes = SerialPortCurrentInstance.ReadExisting();
                // Every read is logged before the length check, empty ones included.
                Km_ScaleLog.WriteLog("大华-ASC-60AB", "获取数据:" + resultBytes, null);
                // Shorter reads leave WeightOut and IsStable as they were, and the method pauses
                // 100 ms.
                if (!string.IsNullOrEmpty(resultBytes) && resultBytes.Length >= 10)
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
                Km_ScaleLog.WriteLog("大华-ASC-60AB", "GetScaleReturnParams: " + ex.ToString(), null);
                Messages = "大华-ASC-60ABGetScaleReturnParams异常: " + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // The eight keys are added after the try, so they are present even when reading
            // failed. ErrorMessage carries MessageOut, which this class never assigns.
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
