/*
 * Serial-port driver for one scale model, built on CalulateWeight. ScaleInit stores the port
 * settings and Open builds and opens a SerialPort from them. The UI then polls
 * GetScaleReturnParams, which writes a one-byte request, waits, reads whatever text has arrived
 * and turns its first seven characters into a decimal weight through GetWeight. Results travel
 * through the inherited Returns and Messages, which each public method resets to success on entry
 * and overwrites on failure. The static defaultArguments and ScaleTip give the default settings
 * and setup notes, and Close or Dispose releases the port.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// Overrides initialisation, opening, closing, byte sending and status polling; zero, tare,
    /// printing and the other operations keep the base placeholders.
    /// </summary>
    public class DaHua_15AB_CeShi : CalulateWeight
    {
        public DaHua_15AB_CeShi() { }

        public string SaveData = "";

        /// <summary>
        /// 电子秤类型
        /// </summary>
        public static string ScaleNameType = "大华-ASC-15AB-试用版-计价秤*DaHua_15AB_CeShi";

        /// <summary>
        /// 电子秤的调试说明
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：8位\r\n4、停止位：1个\r\n5、奇偶校验：无";

        /// <summary>
        /// 电子秤的初始参数
        /// </summary>
        /// <returns>返回键值对</returns>
        public static Dictionary<string, String> defaultArguments()
        {
            // StopLength "1" and OddEven "0" use the codes that ScaleInit's switches read, giving
            // one stop bit and no parity, which matches ScaleTip.
            return new Dictionary<string, string>
            {
                {"WeighPort","COM1"},
                {"BaudRate","9600"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","0"}
            };
        }

        /// <summary>
        /// 控制
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Same keys and values as the base UIControl except Interval, which is "200" here
            // instead of "100"; the same rule against keys already present applies.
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

        public override void ScaleInit(string[] comParams)
        {
            // Resetting on entry means a successful call clears a failure left by an earlier one.
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("大华-ASC-15AB-试用版的ScaleInit：", "初始参数为空");
                this.Messages = "大华-ASC-15AB-试用版的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            try
            {
                // Same five-element layout and code mapping as the base ScaleInit, but the
                // resolved settings are not logged; a missing or non-numeric element is caught and
                // reported as FAILED.
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                String _StopBits = Convert.ToString(comParams[3].ToString());
                String _Parity = Convert.ToString(comParams[4].ToString());

                switch (_StopBits)
                {
                    case "0":
                        this.StopBits = System.IO.Ports.StopBits.None;
                        break;
                    case "1":
                        this.StopBits = System.IO.Ports.StopBits.One;
                        break;
                    case "2":
                        this.StopBits = System.IO.Ports.StopBits.Two;
                        break;
                    case "3":
                        this.StopBits = System.IO.Ports.StopBits.OnePointFive;
                        break;
                    default:
                        this.StopBits = System.IO.Ports.StopBits.None;
                        break;
                }

                switch (_Parity)
                {
                    case "0":
                        this.MyParity = System.IO.Ports.Parity.None;
                        break;
                    case "1":
                        this.MyParity = System.IO.Ports.Parity.Odd;
                        break;
                    case "2":
                        this.MyParity = System.IO.Ports.Parity.Even;
                        break;
                    case "3":
                        this.MyParity = System.IO.Ports.Parity.Mark;
                        break;
                    case "4":
                        this.MyParity = System.IO.Ports.Parity.Space;
                        break;
                    default:
                        this.MyParity = System.IO.Ports.Parity.None;
                        break;
                }

                this.Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception Exp)
            {
                Km_ScaleLog.WriteLog("大华-ASC-15AB-试用版", "ScaleInit: " + Exp.ToString());
                this.Messages = "大华-ASC-15AB-试用版 ScaleInit：" + Exp.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void SendFirstCommandToScale()
        {
            // The same one-byte request that each GetScaleReturnParams poll sends.
            byte[] PrefaceByte = new byte[] { Convert.ToByte(80) };

            this.SendDataToScale(PrefaceByte);
        }

        public override void SendDataToScale(byte[] buffer)
        {
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // Writes only when IsOpened is true; on a closed driver nothing is sent and the
                // call still ends with SUCCESS.
                if (this.IsOpened == true)
                {
                    this.SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }

                this.Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch
            {
                // byte[].ToString gives the type name, so the log shows "System.Byte[]" rather
                // than the bytes.
                Km_ScaleLog.WriteLog("大华-ASC-15AB-试用版的发送命令状态：", "命令发送失败" + (buffer == null ? null : buffer.ToString()));
                this.Messages = "大华-ASC-15AB-试用版的发送命令状态：" + "命令发送失败" + (buffer == null ? null : buffer.ToString());
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void Open()
        {
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // A new SerialPort is built only when IsOpened is false, so Open on an already
                // open driver keeps the current port, and settings from a later ScaleInit apply
                // only after Close.
                if (this.IsOpened == false)
                {
                    this.SerialPortCurrentInstance = new System.IO.Ports.SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                    this.SerialPortCurrentInstance.Open();
                    // IsOpened mirrors the port's own state instead of being set to true outright.
                    this.IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }

                if (this.IsOpened == false)
                {
                    this.Messages = "大华-ASC-15AB-试用版打开端口失败！" + this.IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    this.Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }

                Km_ScaleLog.WriteLog("大华-ASC-15AB-试用版", "请求打开端口状态：" + this.IsOpened.ToString() + " " + this.PortName + " " + this.BaudRate.ToString() + " " + this.MyParity.ToString() + " " + this.DataBits.ToString() + " " + this.StopBits.ToString());
            }
            catch (Exception Exp)
            {
                // When the constructor succeeds but Open throws, for example on a missing or busy
                // port, SerialPortCurrentInstance keeps the unopened port.
                Km_ScaleLog.WriteLog("大华-ASC-15AB-试用版", "Open打开异常：" + Exp.Message);
                this.Messages = "大华-ASC-15AB-试用版Open打开异常：" + Exp.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void Close()
        {
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // Closes only when IsOpened is true, then re-reads IsOpen; a port that is still
                // open afterwards is reported as FAILED.
                if (this.IsOpened == true)
                {
                    this.SerialPortCurrentInstance.Close();
                    this.IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }

                if (this.IsOpened == true)
                {
                    this.Messages = "大华-ASC-15AB-试用版关闭端口失败！" + this.IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    this.Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch
            {
                // The error text carries only the IsOpened flag, not the exception.
                Km_ScaleLog.WriteLog("大华-ASC-15AB-试用版的关闭串口：", this.IsOpened.ToString());
                this.Messages = "大华-ASC-15AB-试用版的关闭串口：" + this.IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        private decimal GetWeight(String resultByte)
        {
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            // Stays 0 when the trimmed field has a length other than 4 or 5, and that case still
            // reports SUCCESS.
            decimal weight = 0.0M;

            Km_ScaleLog.WriteLog("DaHua_30AB", "获取数据:" + resultByte);

            string intWeight = string.Empty;
            string pointWeight = string.Empty;
            string heavyWeight = string.Empty;

            try
            {
                // Only the first seven characters are read, with spaces trimmed; a reply shorter
                // than seven makes Substring throw, and the catch reports FAILED and the method
                // returns 0.
                heavyWeight = resultByte.Substring(0, 7).Trim();

                // Four characters are one whole digit and three decimals, so "   1234" gives
                // 1.234; five are two and three, so "  12345" gives 12.345; both branches yield
                // three decimal places.
                if (heavyWeight.Length == 4)
                {
                    intWeight = heavyWeight.Substring(0, 1);
                    pointWeight = heavyWeight.Substring(1, 3);
                    // InvariantCulture makes '.' the separator on any locale; a character in the
                    // field that is not part of a number makes the conversion throw.
                    weight = Convert.ToDecimal(intWeight + "." + pointWeight, CultureInfo.InvariantCulture);
                }

                if (heavyWeight.Length == 5)
                {
                    intWeight = heavyWeight.Substring(0, 2);
                    pointWeight = heavyWeight.Substring(2, 3);
                    weight = Convert.ToDecimal(intWeight + "." + pointWeight, CultureInfo.InvariantCulture);
                }

                Km_ScaleLog.WriteLog("DaHua_30AB", "重量: " + weight);

                this.Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception Exp)
            {
                Km_ScaleLog.WriteLog("大华-ASC-15AB-试用版", "1111: " + Exp.ToString());
                this.Messages = "大华-ASC-15AB-试用版GetWeight取重异常:" + Exp.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            return weight;
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
 
            // The dictionary is created before the try, so it is filled with the last known state
            // even when the poll throws.
            dictParams = new Dictionary<string, string>();

            try
            {
                // Each poll sends its own request, so polling does not depend on an earlier call
                // to SendFirstCommandToScale.
                byte[] PrefaceByte = new byte[] { Convert.ToByte(80) };

                this.SendDataToScale(PrefaceByte);

                // Wait for the reply to the byte just sent to arrive, then ReadExisting returns
                // what is buffered. On a port that is not open, it throws and the catch reports -1.
                System.Threading.Thread.Sleep(100);
                // The reply goes into a local named messageOut that hides the field of that name,
                // so the poll does not update MessageOut or the "ErrorMessage" entry.
                string messageOut = this.SerialPortCurrentInstance.ReadExisting();
                bool weightParsed = true;

                // A reply of five or six characters passes this check but makes GetWeight fail.
                // In that case the Returns and Messages that GetWeight sets are kept.
                if (!string.IsNullOrEmpty(messageOut) && messageOut.Length >= 5)
                {
                    decimal weight = this.GetWeight(messageOut);
                    weightParsed = (Returns == ScaleFunctionReturnValue.SUCCESS);
                    // IsStable is set true on a reply that parses, and false when it does not;
                    // WeightOut keeps its previous value on failure.
                    if (weightParsed)
                    {
                        this.WeightOut = weight;
                    }
                    this.IsStable = weightParsed;
                }
                else
                {
                    // With no usable reply, the previous weight and IsStable are kept, and the
                    // extra 50 ms lengthens this poll.
                    System.Threading.Thread.Sleep(50);
                }

                if (weightParsed)
                {
                    this.Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception Exp)
            {
                Km_ScaleLog.WriteLog("大华-ASC-15AB-试用版", "GetScaleReturnParams: " + Exp.ToString());
                this.Messages = "大华-ASC-15AB-试用版GetScaleReturnParams异常：" + Exp.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            // Unlike the base version, this ignores IsCheck and j; IsZero, IsSuttle, IsOverLoad
            // and IsBelowLoad are not set anywhere in this class, so they report their initial
            // False.
            dictParams.Add("IsStable", this.IsStable.ToString());
            dictParams.Add("IsZero", this.IsZero.ToString());
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            dictParams.Add("Weight", this.WeightOut.ToString());
            dictParams.Add("TareWeight", this.tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }
    }
}
