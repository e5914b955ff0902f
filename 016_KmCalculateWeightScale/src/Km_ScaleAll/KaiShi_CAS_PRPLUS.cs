/*
 * Takes weights from a scale that sends continuously over a serial port, driven by the
 * DataReceived event. Open creates the port once, with a 25-byte event threshold and the handler
 * attached, then opens it. Close only closes the port, so reopening reuses both. Each event reads
 * the buffer, parses six characters taken a fixed distance from its end and updates IsStable,
 * oldWeight and WeightOut. GetScaleReturnParams reports IsStable and WeightOut from the last
 * event, with fixed values for the other fields.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class KaiShi_CAS_PRPLUS : CalulateWeight
    {
        //支持的秤
        public static string ScaleNameType = "上海凯士-PR PLUS-计价秤*KaiShi_CAS_PRPLUS";

        //告示信息
        public static string ScaleTip = @"该电子秤设置说明和使用注意事项： 
1.长按[清除]直到屏幕显示“trans type”,
  点击[2]将通信方式设为连续方式 
2.长按[.],直到屏幕显示“trans start” 
  a.屏幕显示“trans start”表示开始通信 
  b.屏幕显示“trans stop” 表示停止通信 ";

        /// <summary>
        /// Holds the previous parsed weight. Because it starts at 0, the first reading counts as
        /// stable only if it is 0.
        /// </summary>
        public decimal oldWeight = 0;

        /// <summary>
        /// 默认值
        /// </summary>
        /// <returns></returns>
        public static new Dictionary<string, string> defaultArguments()
        {
            // OddEven "0" stands for no parity, matching ScaleTip.
            return new Dictionary<string, string> { 
                { "WeighPort", "COM1"},
                {"BaudRate","9600"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","0"}
            };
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
                if (this.SerialPortCurrentInstance == null)
                {
                    // The port and its handler are created only when no instance exists yet.
                    this.SerialPortCurrentInstance = new SerialPort(base.PortName, base.BaudRate, base.MyParity, base.DataBits, base.StopBits);
                    // With this threshold the event fires once at least 25 bytes are buffered,
                    // enough for the handler's read that starts 23 characters from the end.
                    this.SerialPortCurrentInstance.ReceivedBytesThreshold = 25;  //接收限制字节数
                    this.SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
                }
                if (!this.SerialPortCurrentInstance.IsOpen)
                {
                    // IsOpened is not updated here, though Close sets it to false.
                    this.SerialPortCurrentInstance.Open();
                }
                if (!this.SerialPortCurrentInstance.IsOpen)
                {
                    Messages = "KaiShi_CAS_PRPLUS打开端口失败" + this.SerialPortCurrentInstance.IsOpen.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED; //端口没有打开的情况
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                // Logs the real port state after the open attempt.
                Km_ScaleLog.WriteLog("打开端口,端口状态：" + this.SerialPortCurrentInstance.IsOpen.ToString(), "", null);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("端口打开异常：" + ex.Message.ToString(), "", null);
                Messages = "KaiShi_CAS_PRPLUS端口打开异常:" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED; //端口打开失败
            }
        }
        /// <summary>
        /// 关闭端口
        /// </summary>
        public override void Close()
        {
            // The port is closed so that it is free again; a later Open reopens the same
            // instance without attaching the handler again.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (SerialPortCurrentInstance != null && SerialPortCurrentInstance.IsOpen)
                {
                    SerialPortCurrentInstance.Close();
                }
                IsOpened = false;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("端口关闭异常：" + ex.Message, "", null);
                Messages = "KaiShi_CAS_PRPLUS端口关闭异常:" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Runs on SerialPort's secondary thread whenever the byte threshold is reached.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal weight = 0;
            string data;
            data = this.SerialPortCurrentInstance.ReadExisting();
            try
            {
                // Takes six characters starting 23 from the end; for a 30-character buffer that is
                // indexes 7 to 12. Any parse failure, such as a buffer under 23 characters, lands
                // in the empty catch and leaves the weight, oldWeight and IsStable unchanged.
                data = data.Substring(data.Length - 23, 6);
                weight = Convert.ToDecimal(data, CultureInfo.InvariantCulture);
                // The difference is converted to double and compared with exactly ±0.002. Example:
                // 1.234 after 1.232 counts as stable, while 1.235 after 1.232 does not.
                double weightSub = Convert.ToDouble(weight - oldWeight);
                if (weight == oldWeight || weightSub == 0.002 || weightSub == -0.002)
                    this.IsStable = true;
                else
                    this.IsStable = false;

                // oldWeight changes only after a successful parse, so failed reads do not move the
                // baseline.
                oldWeight = weight;
                WeightOut = weight;
            }
            catch { }
        }
        /// <summary>
        /// 获取数据到返回值
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            //解析返回值并返回
            dictParams = new Dictionary<string, string>();
            // Only IsStable and Weight come from the scale; the zero, net, overload and underload
            // flags are fixed at "false" and the tare at "0".
            dictParams.Add("IsStable", this.IsStable.ToString());
            dictParams.Add("IsZero", "false");
            dictParams.Add("IsSuttle", "false");
            dictParams.Add("IsOverLoad", "false");
            dictParams.Add("IsBelowLoad", "false");
            dictParams.Add("Weight", this.WeightOut.ToString());
            dictParams.Add("TareWeight", "0");
            dictParams.Add("ErrorMessage", this.MessageOut);
        }
    }
}
