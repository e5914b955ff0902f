/*
 * Drives a price-computing scale over a serial port. ScaleInit turns a five-item string array into
 * port settings, Open builds and opens a SerialPort from them, the send methods write fixed
 * five-byte frames, and GetScaleReturnParams parses a weight from whatever text is buffered. Open,
 * Close, ScaleInit, SendDataToScale and GetScaleReturnParams each reset Messages and Returns on
 * entry, then set FAILED with a logged message on failure instead of throwing, so callers check
 * Returns after each call. Open needs the settings ScaleInit stored, and reads and writes need the
 * port Open made.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    ///迪宝-G100-计价秤
    /// </summary>
    public class DiBao_G100 : CalulateWeight
    {
        /// <summary>
        /// 迪宝-G100-计价秤
        /// </summary>
        public static string ScaleNameType = "迪宝-G100-计价秤*DiBao_G100";
        /// <summary>
        /// 设置提示
        /// </summary>
        public static string ScaleTip = "";
        public DiBao_G100()
        {
        }

        /// <summary>
        /// 五种参数 端口，速率，数据长度，停止长度，奇偶校验
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            // Keys are named here, but ScaleInit reads a positional array in another order: baud
            // rate, data bits, port, stop bits, parity. Through ScaleInit's codes, StopLength "1"
            // becomes StopBits.One and OddEven "0" becomes Parity.None.
            return new Dictionary<string, string>
            {
                {"WeighPort","COM1"},
                {"BaudRate","9600"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","0" }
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
                // Closing the old instance before replacing it releases the port name, so the new
                // SerialPort can open the same port again.
                if (IsOpened && SerialPortCurrentInstance != null)
                {
                    SerialPortCurrentInstance.Close();
                    this.IsOpened = false;
                }
                SerialPortCurrentInstance = new SerialPort(this.PortName, this.BaudRate, this.MyParity, this.DataBits, this.StopBits);
                // A port left open by an earlier call is closed first, so the new instance is
                // always opened.
                if (IsOpened == false)
                {
                    SerialPortCurrentInstance.Open();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                if (IsOpened == false)//没有打开端口
                {
                    Messages = "DiBao_G100打开端口失败！" + this.IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                Km_ScaleLog.WriteLog("DiBao_G100", "请求打开端口状态：" + this.IsOpened.ToString() + " " + this.PortName + " " + this.BaudRate.ToString() + " " + this.MyParity.ToString() + " " + this.DataBits.ToString() + " " + this.StopBits.ToString());
            }
            catch (System.Exception ex)
            {
                // Errors from the constructor or from opening, such as a port in use, end here and
                // are reported through Messages and Returns.
                Km_ScaleLog.WriteLog("DiBao_G100", "Open打开异常：" + ex.Message);
                Messages = "DiBao_G100Open打开异常:" + ex.Message;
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
                // With IsOpened false, a second Close or one before Open does nothing and still
                // reports success.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    this.IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                // IsOpened keeps its value here, so a later Open tries to close this same instance
                // again.
                Km_ScaleLog.WriteLog("DiBao_G100的关闭串口：", this.IsOpened.ToString());
                Messages = "DiBao_G100的关闭串口：" + this.IsOpened.ToString();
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
                Km_ScaleLog.WriteLog("DiBao_G100的ScaleInit：", "初始参数为空");
                Messages = "DiBao_G100的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                // comParams is positional: [0] baud rate, [1] data bits, [2] port name, [3]
                // stop-bits code, [4] parity code. Non-numeric text or fewer than five items
                // throws into the catch, and fields set before the throw keep their new values.
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                string StopBits = Convert.ToString(comParams[3].ToString());
                string MyParity = Convert.ToString(comParams[4].ToString());

                // The locals StopBits and MyParity shadow the properties of the same name, so each
                // switch reads the local text and writes through this. Codes 0 to 3 equal the
                // StopBits enum values, so "3" gives OnePointFive; any other text gives None.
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

                // Codes 0 to 4 follow the Parity enum order None, Odd, Even, Mark, Space, so "2"
                // gives Even and "7" falls to None.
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
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("DiBao_G100", "ScaleInit: " + ex.ToString());
                Messages = "DiBao_G100的ScaleInit异常：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }


        /// <summary>
        /// Byte类型给秤发送命令
        /// </summary>
        /// <param name="buffer">命令</param>
        public override void SendDataToScale(byte[] buffer)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // With the port not open, nothing is written and the call still reports success.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                string strToSend = CharTranslateUtil.BytesToString(buffer);
                Km_ScaleLog.WriteLog("DiBao_G100的发送命令状态：", "命令发送失败" + strToSend);
                Messages = "DiBao_G100的发送命令状态：命令发送失败" + strToSend;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 发送第一条命令
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            //字符0的ASCII码为十进制：48，十六进制：30，前面0代表去皮，其实有3种命令1外设启动，2去皮，3置零
            byte[] buffer = new byte[] { 0x04, 0x02, 0x31, 0x30, 0x03 };//1外设启动 
            // Going through SendDataToScale gives this frame that method's open check and its
            // Messages and Returns handling.
            this.SendDataToScale(buffer);
        }

        /// <summary>
        /// 发送去皮命令
        /// </summary>
        public override void SendTareWeightCommandToScale()
        {
            //字符0的ASCII码为十进制：48，十六进制：30，前面0代表去皮，其实有3种命令1外设启动，2去皮，3置零
            byte[] buffer = new byte[] { 0x04, 0x02, 0x31, 0x33, 0x03 };//发送置零命令
            // Framed like the first command; only the fourth byte differs, 0x33 here against 0x30
            // there.
            this.SendDataToScale(buffer);
        }

        /// <summary>
        /// 取重
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // resultValue is assigned only by a successful parse, so after a failure Weight is
            // reported as 0.
            decimal resultValue = 0;
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            dictParams = new Dictionary<string, string>();
            try
            {
                // ReadExisting returns the buffered text without waiting, which may be empty or
                // end mid-reading; a closed port makes it throw into the catch.
                string data = SerialPortCurrentInstance.ReadExisting();
                Km_ScaleLog.WriteLog("DiBao_G100", "读取返回数据：" + data);

                // The read can hold several readings, one a line; the newest whole one is the last
                // line that a line break ends (the whole read when it has no line break).
                string[] readings = data.Split('\r', '\n');
                // Example: "0012.50\r\n0012.55\r\n001" splits into "0012.50", "", "0012.55", "",
                // "001"; dropping the last piece leaves "0012.55" as the last nonblank one. With
                // no line break, such as "0012.55", nothing is left, LastOrDefault yields null and
                // the whole read is used.
                string reading = readings.Take(readings.Length - 1).LastOrDefault(r => r.Trim().Length > 0) ?? data;

                // The first seven characters after trimming are parsed with the invariant culture,
                // so '.' is the decimal point on any machine: "0012.55" gives 12.55. Fewer than
                // seven characters, an empty read included, make Substring throw. IsStable below
                // is set only when this parse succeeds.
                resultValue = WeightOut = Convert.ToDecimal(reading.Trim().Substring(0, 7), CultureInfo.InvariantCulture);
                IsStable = true;

            }
            catch (System.Exception ex)
            {

                Km_ScaleLog.WriteLog("DiBao_G100", "GetScaleReturnParams方法异常：" + resultValue.ToString() + ex.Message);
                Messages = "DiBao_G100GetScaleReturnParams方法异常，电子秤称重：" + resultValue.ToString() + ex.Message;

                this.Returns = ScaleFunctionReturnValue.FAILED;
            }

            // The dictionary is filled even after a failure, so callers get these eight keys on
            // every call. It is new each time, so Add meets no duplicate key. IsZero, IsSuttle,
            // IsOverLoad, IsBelowLoad and tareWeight are not set in this method and report the
            // values they already held.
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
    }
}
