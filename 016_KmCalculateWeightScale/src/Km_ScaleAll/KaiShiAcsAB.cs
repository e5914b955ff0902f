/*
 * Configures and polls the scale over a serial port without an event handler. ScaleInit copies
 * five string settings into the base port fields, and Open builds and opens a SerialPort from
 * them. SendFirstCommandToScale writes a single command byte. GetScaleReturnParams reads whatever
 * text is buffered, passes replies of 19 or more characters to GetWeight and then copies the
 * shared state into a dictionary. GetWeight turns the start of the reply into a weight with three
 * decimals and updates IsStable from a rolling history. ScaleInit has to come before Open, because
 * Open reads the fields that ScaleInit sets.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Threading;
using System.IO.Ports;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class KaiShiAcsAB : CalulateWeight
    {
        //支持的秤
        public static string ScaleNameType = "上海凯士-ACS-AB系列*KaiShiAcsAB";

        //告示信息
        public static string ScaleTip = @"1、端口默认为COM1，可根据情况自行选择
2、波特率：9600
3、数据位：8位
4、停止位：1个
5、奇偶校验：无";

        public string SaveData = "";

        /// <summary>
        /// Keeps the parsed weights across polls so that GetWeight can judge stability.
        /// </summary>
        private List<decimal> weightHistory = new List<decimal>();
        /// <summary>
        /// 默认值
        /// </summary>
        /// <returns></returns>
        public static new Dictionary<string, string> defaultArguments()
        {
            // OddEven "0" maps to Parity.None in ScaleInit's parity mapping.
            return new Dictionary<string, string> { 
                { "WeighPort", "COM1"},
                {"BaudRate","9600"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","0"}
            };
        }

        /// <summary>
        /// UI的显示类型
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Dictionary.Add throws on a duplicate key, so the caller must pass a dictionary that
            // holds none of these keys yet.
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

        /// <summary>
        /// 电子秤参数初始化
        /// </summary>
        /// <param name="comParams">各种参数</param>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // A null array fails before any setting is touched. An array shorter than five entries
            // throws inside the try and ends up in the catch.
            if (comParams == null)
            {
                //写日志
                Km_ScaleLog.WriteLog("KaiShiAcsAB的ScaleInit：", "初始参数为空", null);
                Messages = "KaiShiAcsAB的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
                return;
            }
            try
            {
                // Expected order: [0] baud rate, [1] data bits, [2] port name, [3] stop-bit code,
                // [4] parity code. Example: {"9600","8","COM1","1","0"} gives 9600 baud, 8 data
                // bits, COM1, StopBits.One and Parity.None. If a later entry fails to convert, the
                // fields already assigned stay changed.
                base.BaudRate = Convert.ToInt32(comParams[0].ToString()); // 波特率
                base.DataBits = Convert.ToInt32(comParams[1].ToString());   // 数据位
                base.PortName = Convert.ToString(comParams[2].ToString());   // 端口号
                string stopbit = Convert.ToString(comParams[3].ToString());  // 停止位 0无 1一位 2两位
                string oddeven = Convert.ToString(comParams[4].ToString());  // 校验位 0无 奇 偶

                // Codes "0" to "3" choose a StopBits value; any other code falls back to the same
                // value as "0".
                switch (stopbit)
                {
                    case "0": base.StopBits = StopBits.None; break;
                    case "1": base.StopBits = StopBits.One; break;
                    case "2": base.StopBits = StopBits.Two; break;
                    case "3": base.StopBits = StopBits.OnePointFive; break;
                    default: base.StopBits = StopBits.None; break;
                }
                // Codes "0" to "4" choose None, Odd, Even, Mark and Space in that order; any other
                // code gives Parity.None.
                switch (oddeven)
                {
                    case "0": base.MyParity = Parity.None; break;
                    case "1": base.MyParity = Parity.Odd; break;
                    case "2": base.MyParity = Parity.Even; break;
                    case "3": base.MyParity = Parity.Mark; break;
                    case "4": base.MyParity = Parity.Space; break;
                    default: base.MyParity = Parity.None; break;
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                //写日志
                Km_ScaleLog.WriteLog("KaiShiAcsAB", "ScaleInit: " + ex.ToString(), null);
                Messages = "KaiShiAcsAB的ScaleInit异常：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 发获第一条命令给电子秤
        /// </summary>
        public override void SendFirstCommandToScale()
        {
             //开市普通电子秤的发送命令给电子秤的代码
            byte[] buffer = new byte[] { 0x50 };
            // The byte goes through SendDataToScale, so nothing is sent while IsOpened is false.
            SendDataToScale(buffer);
        }
        /// <summary>
        /// 通过秤端口发送数据
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(byte[] buffer)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // When IsOpened is false nothing is written, and the call still reports SUCCESS.
                if (this.IsOpened)
                {
                    this.SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch
            {
                string b = "KaiShiAcsAB的发送命令状态：";
                string a = "命令发送失败";
                byte[] bytes = buffer;
                // ToString on a byte array returns the type name, so the log names the array type
                // rather than listing its bytes.
                string str2 = ((bytes == null) ? null : bytes.ToString());
                Km_ScaleLog.WriteLog(b, a + str2, null);

                string c = "KaiShiAcsAB的ScaleInit发送命令状态：命令发送失败";
                byte[] bufferT = buffer;
                string str4 = ((bufferT == null) ? null : bufferT.ToString());
                Messages = c + str4;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A new SerialPort is created only while IsOpened is false, so a port that is
                // already open is kept.
                if (!this.IsOpened)
                {
                    this.SerialPortCurrentInstance = new SerialPort(base.PortName, base.BaudRate, base.MyParity, base.DataBits, base.StopBits);
                    this.SerialPortCurrentInstance.Open();
                    // IsOpened is taken from the port's actual state, not set to true directly.
                    this.IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }
                if (!this.IsOpened)
                {
                    Messages = "KaiShiAcsAB打开端口失败！" + IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                // The log records the open state together with every port setting used, which
                // helps when matching these against the scale's own configuration.
                Km_ScaleLog.WriteLog("KaiShiAcsAB", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " + BaudRate.ToString() +
                    " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString(), null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("KaiShiAcsAB", "Open打开异常：" + ex.Message, null);
                Messages = "KaiShiAcsAB的Open打开异常：" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // The port is closed only while IsOpened is true; IsOpened is then read back from
                // the port, so FAILED is reported if the port is still open.
                if (this.IsOpened)
                {
                    this.SerialPortCurrentInstance.Close();
                    this.IsOpened = this.SerialPortCurrentInstance.IsOpen;
                }
                if (this.IsOpened)
                {
                    Messages = "KaiShiAcsAB的关闭串口失败！" + IsOpened.ToString();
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
                // In the catch, IsOpened still holds its value from before the failed close.
                Km_ScaleLog.WriteLog("KaiShiAcsAB的关闭串口：", IsOpened.ToString(), null);
                Messages = "KaiShiAcsAB的关闭串口异常:" + IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 字节 重量转换
        /// </summary>
        /// <param name="resultByte"></param>
        /// <returns></returns>
        private decimal GetWeight(string resultByte)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            Km_ScaleLog.WriteLog("KaiShiAcsAB", "获取数据: " + resultByte, null);
            decimal weight = 0;
            string tempStr1 = string.Empty;
            string tempStr2 = string.Empty;
            string newStr = string.Empty;
            try
            {
                // Only the first seven characters, trimmed, are used. The caller passes replies of
                // at least 19 characters, so this Substring does not throw for them.
                newStr = resultByte.Substring(0, 7).Trim();
                // Four digits become one whole digit and three decimals, e.g. "1250" gives 1.250.
                // Five digits become two and three, e.g. "12500" gives 12.500. Any other length
                // leaves the weight at 0, which is still added to the history and reported as
                // SUCCESS.
                if (newStr.Length == 4)
                {
                    tempStr1 = newStr.Substring(0, 1);
                    tempStr2 = newStr.Substring(1, 3);
                    // The invariant culture makes '.' the decimal separator whatever the machine's
                    // locale is.
                    weight = Convert.ToDecimal(tempStr1 + "." + tempStr2, CultureInfo.InvariantCulture);
                }
                if (newStr.Length == 5)
                {
                    tempStr1 = newStr.Substring(0, 2);
                    tempStr2 = newStr.Substring(2, 3);
                    weight = Convert.ToDecimal(tempStr1 + "." + tempStr2, CultureInfo.InvariantCulture);
                }
                // Once the history is past 1024 entries it is cleared, and IsStable keeps its last
                // value until four new readings exist.
                if (weightHistory.Count > 1024)//开始结束之间的添加值超过1024时清除
                {
                    weightHistory.Clear();
                }
                if (weightHistory.Count >= 4)
                {
                    // Compares the fourth-last and the last stored readings, both older than the
                    // current one. Example: 2.000 and then 2.003 gives 0.003, which is not stable.
                    decimal WeighF = Math.Abs(weightHistory[weightHistory.Count - 4] - weightHistory[weightHistory.Count - 1]);//计算四次和本次的值
                    //如果前后称重相差很小说明稳定
                    IsStable = WeighF <= (decimal)0.002 ? true : false;
                }
                // The current reading is stored only after the check, so it first counts in the
                // next call.
                weightHistory.Add(weight);//添加本次称重结果
                Km_ScaleLog.WriteLog("KaiShiAcsAB", "重量: " + weight.ToString(), null);
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("KaiShiAcsAB", "1111: " + ex.ToString(), null);
                Messages = "KaiShiAcsAB取重异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            // On any exception the method returns 0, and the caller writes that into WeightOut.
            return weight;
        }
        /// <summary>
        /// 获取数据到返回值
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            dictParams = new Dictionary<string, string>();
            try
            {
                //实现获取电子秤的数据的改写的地方
                string data = this.SerialPortCurrentInstance.ReadExisting();
                // Replies shorter than 19 characters, or empty ones, are not parsed. The call then
                // waits 100 ms and WeightOut keeps its previous value.
                if (!string.IsNullOrEmpty(data) && data.Length >= 19)
                {
                    // WeightOut is replaced on every parsed reply, including the 0 that a failed
                    // parse returns.
                    WeightOut = GetWeight(data);
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("KaiShiAcsAB", "GetScaleReturnParams: " + ex.ToString(), null);
                Messages = "KaiShiAcsAB的GetScaleReturnParams异常:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            //解析返回值并返回
            dictParams.Add("IsStable", this.IsStable.ToString());
            // The keys are added after the try, so all eight are present even when reading threw;
            // IsZero is never set in this class.
            dictParams.Add("IsZero", this.IsZero.ToString());         
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            dictParams.Add("Weight", this.WeightOut.ToString());
            dictParams.Add("TareWeight", base.tareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
        }
    }
}
