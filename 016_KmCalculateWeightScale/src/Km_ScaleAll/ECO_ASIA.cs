/*
 * Drives a serial scale that answers a text request. ScaleInit maps five string parameters to port
 * settings, and Open builds a SerialPort from them. SendFirstCommandToScale and
 * SendTareWeightCommandToScale both write the same request string, and GetScaleReturnParams reads
 * the buffered reply and hands it to GetWeight. GetWeight splits the reply on commas and takes the
 * weight from the third field only when the second field is "ST"; otherwise the previously stored
 * weight is kept. UIControl tells the front end which panels and buttons to show, and the port and
 * flags are inherited state shared by all these calls.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 碧彩-ECO_ASIA-计价秤
    /// </summary>
    public class ECO_ASIA : CalulateWeight
    {
        /// <summary>
        /// 碧彩-ECO_ASIA-计价秤
        /// </summary>
        public static string ScaleNameType = "碧彩-ECO_ASIA-计价秤*ECO_ASIA";
        /// <summary>
        /// 设置提示
        /// </summary>
        public static string ScaleTip = "该电子称需在称上设置操作才可正常使用，设置如下：\r\n" +
            "-开机自检按<扣重>键，输入密码，按<扣重>键进入参数设定，进入参数设置后按数字键2及00键，\r\n" +
            "   显示F12，按<扣重>键查看串口方式，按<保存>键修改串口开关方式，再次<扣重>键，回到设定\r\n" +
            "   状态，按<归零>键退出待本机重新自检后可开始正常称重。\r\n" +
            "-串口输出模式\r\n" +
            "   BIZERB:碧彩自定义模式,称重稳定后等待POS给出“eco00000”指令，接到指令后输出净重值。\r\n" +
            "   PRINT:打印机模式，支持LP50打印机输出。\r\n" +
            "   EASY:简化模式，电子称称重稳定时，自动输出净重量，零值不输出。";
        public byte[] SaveData = new Byte[1];
        public ECO_ASIA()
        {
        }

        /// <summary>
        /// 五种参数 端口，速率，数据长度，停止长度，奇偶校验
        /// </summary>
        public static  Dictionary<string, string> defaultArguments()
        {
            // The defaults use seven data bits, and an OddEven of "1" becomes Parity.Odd under
            // ScaleInit's mapping.
            return new Dictionary<string, string>
            {
                {"WeighPort","COM1"},
                {"BaudRate","9600"},
                {"DataLength","7"},
                {"StopLength","1"},
                {"OddEven","1" }
            };
        }

        /// <summary>
        /// 传给前台UI的界面控制参数
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Dictionary.Add throws on a duplicate key, so the caller must pass a dictionary that
            // holds none of these keys. Values are the strings "true" or "false"; here zeroing is
            // offered, but tare and clear-tare are not.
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
            ControlParams.Add("Interval", "290");
        }

        #region 串口操作和类属性

        public override void Open()
        {
            // Status is reset so Messages and Returns describe only this attempt.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A port still held from an earlier call is closed first, so the new instance
                // below is always the one that gets opened.
                if (IsOpened && SerialPortCurrentInstance != null)
                {
                    SerialPortCurrentInstance.Close();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                if (IsOpened == false)
                {
                    SerialPortCurrentInstance.Open();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                // Open can return without throwing yet leave the port closed; that is reported as
                // FAILED with the port name and rate.
                if (IsOpened == false)//没有打开端口
                {
                    Messages = "ECO_ASIA请求打开端口失败：" + this.PortName + this.BaudRate.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                Km_ScaleLog.WriteLog("ECO_ASIA", "请求打开端口状态：" + this.PortName + " " + this.BaudRate.ToString() + " " + this.MyParity.ToString() + " " + this.DataBits.ToString() + " " + this.StopBits.ToString());
            }
            catch (System.Exception ex)
            {
                // Any exception while building or opening the port becomes FAILED with its full
                // text; nothing is rethrown.
                Km_ScaleLog.WriteLog("ECO_ASIA的打开串口：", this.IsOpened.ToString() + " 错误:" + ex.ToString());
                Messages = "ECO_ASIA的打开串口：" + this.IsOpened.ToString() + "错误:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // IsOpened is refreshed from the port, so Open knows whether a port is still held.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Km_ScaleLog.WriteLog("ECO_ASIA的关闭串口：", this.IsOpened.ToString());
                Messages = "ECO_ASIA的关闭串口：" + this.IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("ECO_ASIA的ScaleInit：", "初始参数为空");
                Messages = "ECO_ASIA的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                // comParams order is baud rate, data bits, port name, stop-bit code, parity code.
                // A missing entry or a bad number throws, and the catch reports it.
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                // These locals hide the StopBits and MyParity properties; the switches test the
                // string codes, and the this.-prefixed assignments set the properties.
                string StopBits = Convert.ToString(comParams[3].ToString());
                string MyParity = Convert.ToString(comParams[4].ToString());

                // "0" to "3" give None, One, Two and OnePointFive; anything else gives None.
                switch (StopBits)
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

                // "0" to "4" give None, Odd, Even, Mark and Space; anything else gives None.
                switch (MyParity)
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
            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("ECO_ASIA", "ScaleInit: " + ex.ToString());
                Messages = "ECO_ASIA的ScaleInit：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void SendFirstCommandToScale()
        {
            // This method and the tare command send the same request text.
            String buffer = "eco000000";//发送取重命令
            this.SendDataToScale(buffer);
        }

        public override void SendTareWeightCommandToScale()
        {
            String buffer = "eco000000";//发送取重命令
            this.SendDataToScale(buffer);
        }

        public override void SendDataToScale(String buffer)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // With no open port, nothing is written and the call ends with SUCCESS.
                // Write(string) encodes the text using the port's Encoding property.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer);
                }
            }
            catch
            {

                // On a write failure, the command text is logged and FAILED is set.
                Km_ScaleLog.WriteLog("ECO_ASIA的发送命令状态：", "命令发送失败" + buffer);
                Messages = "ECO_ASIA的发送命令状态：命令发送失败" + buffer;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #endregion

        #region 获取电子秤数据的方法
        private decimal GetWeight(string resultByte)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            Km_ScaleLog.WriteLog("获取值：" + resultByte.ToString(), "");
            // A reply with no comma yields a single field, so data[1] throws and the catch turns
            // that into FAILED.
            string[] data = resultByte.Split(',');

            try
            {
                if (data.Length > 0)
                {
                    // Example: "A,ST,0001.25kg" has "ST" in field 1, and the first seven
                    // characters of field 2, "0001.25", parse with invariant culture to 1.25. If
                    // field 2 is shorter than seven characters, the call throws.
                    if (data[1] == "ST")
                    {
                        String rateval = data[2].Substring(0, 7);
                        WeightOut = Convert.ToDecimal(rateval, CultureInfo.InvariantCulture);

                        // Inside this branch the reply contains "ST", so IsStable is set true
                        // here.
                        IsStable = resultByte.Contains("ST") ? true : false;
                        // A negative reading sets IsBelowLoad; a reading of exactly zero sets
                        // IsZero.
                        IsBelowLoad = WeightOut < 0 ? true : false;
                        IsZero = WeightOut == 0M ? true : false;
                    }
                    else
                    {
                        //获取称量状况异常，电子秤RS232输出格式不为简化模式EASY，称重不稳定时电子秤RS232未自动输出数据。
                        Thread.Sleep(80);
                    }
                }
            }
            catch (Exception ex)
            {
                // After a parse failure, the method pauses briefly, records FAILED and still
                // returns the weight stored before.
                Thread.Sleep(100);
                Km_ScaleLog.WriteLog("获取值：" + (data == null ? null : data.ToString()) + "错误：" + ex.Message.ToString(), "");
                Messages = "获取值：" + (data == null ? null : data.ToString()) + "错误：" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            // Returns the stored WeightOut. This is the new value only when an "ST" frame parsed;
            // otherwise it is the last good value.
            return WeightOut;
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Messages and Returns are reset inside GetWeight, not here.
            decimal resultValue = 0;
            dictParams = new Dictionary<string, string>();
            try
            {
                // ReadExisting returns only data already buffered. An empty reply splits into one
                // field, so data[1] throws inside GetWeight.
                string data = SerialPortCurrentInstance.ReadExisting();
                // GetWeight catches its own exceptions, so this catch is reached by failures of
                // the read itself, such as a port that is closed or was never created; resultValue
                // then stays 0.
                resultValue = WeightOut = GetWeight(data);//只有该方法的按ECO方式
            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("ECO_ASIA", "GetScaleReturnParams的GetWeight方法，电子秤称重：" + resultValue.ToString() + ex.Message);
                Messages = "ECO_ASIAGetScaleReturnParams的GetWeight方法，电子秤称重：" + resultValue.ToString() + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }

            // The dictionary is built even after a failure; the flags, tare and error text come
            // from inherited state as last set.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", resultValue.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }
        #endregion

        public override void SendZero()
        {
            String buffer = "";//发送置零命令
            this.SendDataToScale(buffer);
        }
        public override void SendTare(string rbuf)
        {
            String buffer = "";
            this.SendDataToScale(buffer);
        }
    }
}
