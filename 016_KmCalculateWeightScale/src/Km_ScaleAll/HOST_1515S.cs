/*
 * Reads weights from a serial scale whose reply carries both a net value and a tare value.
 * ScaleInit maps five string parameters to port settings, and Open opens a port only when none is
 * held. GetScaleReturnParams reads the buffered reply and passes it to GetWeight, which sets the
 * overload, underload, stable, net and zero flags and returns the net weight. Close checks that
 * the port really closed. Settings, port and flags are inherited members shared by these calls, so
 * ScaleInit must come before Open, and Open before reading.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 好事特-HOST-1515-PC秤
    /// </summary>

    public class HOST_1515S : CalulateWeight
    {
        /// <summary>
        /// 好事特-HOST-1515-PC秤
        /// </summary>
        public static string ScaleNameType = "好事特-HOST-1515-PC秤*HOST_1515S";
        /// <summary>
        /// 设置提示
        /// </summary>
        public static string ScaleTip = "如果该PC秤出现取值不正确的现象，\r\n可尝试修改该秤在PC秤的内部设置：\r\n" +
                    "  1.往右拨动开关[CAL]，按住[去皮]上电，进入内部设定。\r\n" +
                    "    (屏幕显示CAL。松开去皮键，CAL闪烁三次，显示F1) \r\n" +
                    "  2.将设置调到F5-1将波特率修改为“19200” \r\n" +
                    "  3.将设置调到F5-2将RS232奇偶校验位修改为“none”(无校验位)  \r\n" +
                    "  4.将设置调到F5-3将通讯协议修改为“STE-1”(通讯格式)  \r\n" +
                    "注意：[↑] 用于选择选项，[去皮]用于进去设置项目以及确定，[置零]用于返回\r\n" +
                    "PC秤默认端口COM2，打印机使用驱动打印，端口默认USB端口。";

        public HOST_1515S()
        {
        }

        /// <summary>
        /// 五种参数 端口，速率，数据长度，停止长度，奇偶校验
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            // "无" is not one of ScaleInit's parity codes, so it falls to the default Parity.None;
            // the other defaults are 19200 baud, 8 data bits and one stop bit.
            return new Dictionary<string, string>
            {
                {"WeighPort","Com2"},
                {"BaudRate","19200"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","无" }
            };
        }
        #region 串口操作和类属性

        /// <summary>
        /// 打开串口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A new port instance is created each time a closed port is opened so the current
                // ScaleInit settings are used.
                if (IsOpened == false)
                {
                    SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                    SerialPortCurrentInstance.Open();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                // An already open port is kept as is, so settings changed by a later ScaleInit
                // apply only after Close and Open.
                if (IsOpened == false)//没有打开端口
                {
                    Messages = "HOST_1515S打开端口失败！" + this.IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                // Logs the open state and all five settings, whether or not opening worked.
                Km_ScaleLog.WriteLog("HOST_1515S", "请求打开端口状态：" + this.IsOpened.ToString() + " " + this.PortName + " " + this.BaudRate.ToString() + " " + this.MyParity.ToString() + " " + this.DataBits.ToString() + " " + this.StopBits.ToString());
            }
            catch (System.Exception ex)
            {
                // Exceptions from opening become FAILED with the message; nothing is rethrown.
                Km_ScaleLog.WriteLog("HOST_1515S", "Open打开异常：" + ex.Message);
                Messages = "HOST_1515SOpen打开异常:" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 电子秤初始化
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("HOST_1515S的ScaleInit：", "初始参数为空");
                Messages = "HOST_1515S的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                // Order is baud rate, data bits, port name, stop-bit code, parity code. A missing
                // entry or a bad number is reported by the catch.
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                // These locals hide the StopBits and MyParity properties; the switches read the
                // codes, and the this.-prefixed assignments set the properties.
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

                // "0" to "4" give None, Odd, Even, Mark and Space; anything else, such as "无",
                // gives None.
                switch (MyParity)
                {
                    case "0":
                        this.MyParity = Parity.None;
                        break;
                    case "1":
                        this.MyParity = Parity.Odd;
                        break;
                    case "2":
                        this.MyParity = Parity.Even;
                        break;
                    case "3":
                        this.MyParity = Parity.Mark;
                        break;
                    case "4":
                        this.MyParity = Parity.Space;
                        break;
                    default:
                        this.MyParity = Parity.None;
                        break;
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("HOST_1515S", "ScaleInit: " + ex.ToString());
                Messages = "HOST_1515S的ScaleInit异常：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #endregion

        #region 电子称获取数值方法

        /// <summary>
        /// 取重
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            decimal resultValue = 0;
            dictParams = new Dictionary<string, string>();
            try
            {
                // ReadExisting hands back only what is already buffered.
                string data = SerialPortCurrentInstance.ReadExisting();
                Km_ScaleLog.WriteLog("HOST_1515S的GetWeight.resultValue", "电子秤返回数据" + data);
                // GetWeight catches its own parse errors, so this catch covers failures of the
                // read itself; resultValue then stays 0.
                resultValue = WeightOut = GetWeight(data);

            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("HOST_1515S", "GetScaleReturnParams: " + ex.ToString());
                Messages = "HOST_1515SGetScaleReturnParams:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // The flags come from GetWeight when it ran, otherwise from their previous values.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", resultValue.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }


        private decimal GetWeight(string resultValue)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // Stability and load flags start cleared. IsZero and IsSuttle change only below, so an
            // OF or UF reply leaves them as they were.
            IsStable = false;
            IsOverLoad = false; IsBelowLoad = false;
            decimal retResult = 0;
            // Processing continues past this point. An empty reply fails in the Substring call
            // below and null fails in Contains; either way, the catch returns 0 with FAILED.
            if (string.IsNullOrEmpty(resultValue))
            {
                Km_ScaleLog.WriteLog("HOST_1515S的GetWeight.resultValue", "电子秤返回数据有问题" + resultValue);
                IsStable = false; IsZero = false; IsSuttle = false;
            }
            try
            {
                // "OF" anywhere in the reply sets IsOverLoad and "UF" sets IsBelowLoad. Both
                // report weight 0 and are checked before any parsing.
                if (resultValue.Contains("OF"))
                {
                    IsOverLoad = true;
                    retResult = 0;
                }
                else if (resultValue.Contains("UF"))
                {
                    IsBelowLoad = true;
                    retResult = 0;
                }
                else
                {
                    // The net weight is the trimmed character at index 1 followed by the trimmed
                    // six characters from index 2. For the example reply "S-01.250 000.500", "-" +
                    // "01.250" gives -1.250.
                    decimal rateval = Convert.ToDecimal(resultValue.Substring(1, 1).Trim() + resultValue.Substring(2, 6).Trim(), CultureInfo.InvariantCulture);
                    // Formatting with "0.000" and parsing again rounds the net value to three
                    // decimals.
                    retResult = Convert.ToDecimal(rateval.ToString("0.000"));
                    // The tare is the seven characters from index 9. In the example, "000.500"
                    // gives 0.500, so the reply must be at least 16 characters long.
                    rateval = Convert.ToDecimal(resultValue.Substring(9, 7).Trim(), CultureInfo.InvariantCulture);
                    string tareval = rateval.ToString("0.000");
                    IsStable = true;
                    // A zero tare sets IsSuttle; a nonzero tare clears it.
                    if (Convert.ToDecimal(tareval) == 0)
                    {
                        IsSuttle = true;
                    }
                    else
                    {
                        IsSuttle = false;
                    }
                    // IsZero is set when the net value equals the tare negated. Tare 0.500 with
                    // net -0.500 sets it, while the example's net of -1.250 does not.
                    if (0 - Convert.ToDecimal(tareval) == retResult)
                    {
                        IsZero = true;
                    }
                    else
                    {
                        IsZero = false;
                    }
                }
                // Any reply that parsed, including OF and UF, ends with SUCCESS.
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
                return retResult;
            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("HOST_1515S", "GetWeight: " + ex.ToString());
                Messages = "HOST_1515SGetWeight异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
                return 0;
            }
        }
        #endregion

        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Only a port marked open is closed, and IsOpened is refreshed from the port.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                // A port still open after Close is reported as FAILED.
                if (IsOpened == true)//没有关闭端口
                {
                    Messages = "HOST_1515S的关闭串口失败！" + this.IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch
            {
                Km_ScaleLog.WriteLog("HOST_1515S的关闭串口：", this.IsOpened.ToString());
                Messages = "HOST_1515S的关闭串口异常：" + this.IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
    }
}
