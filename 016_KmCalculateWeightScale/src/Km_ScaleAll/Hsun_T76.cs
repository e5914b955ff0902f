/*
 * Reads weights from the scale over a serial port, driven by the port's DataReceived event rather
 * than by polling. Open builds the SerialPort once from the base class's port settings, attaches
 * the handler and opens it. Close only closes the port, so a later Open reuses the same instance
 * and handler. Each event reads the buffered text, turns its first five characters into WeightOut
 * and updates IsZero and IsStable from a rolling history of readings. GetScaleReturnParams reads
 * nothing from the port; it copies the state left by the last event into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class Hsun_T76 : CalulateWeight
    {
        //支持的秤
        public static string ScaleNameType = "浩顺-T76-计价秤*Hsun_T76";

        //告示信息
        public static string ScaleTip = @"1、端口默认为COM1，可根据情况自行选择
2、波特率：9600
3、数据位：8位
4、停止位：1个
5、奇偶校验：无";

        /// <summary>
        /// 默认值
        /// </summary>
        /// <returns></returns>
        public static new Dictionary<string, string> defaultArguments()
        {
            // Because of 'new', this hides the base defaultArguments rather than overriding it, so
            // the static type used in the call decides which defaults come back.
            return new Dictionary<string, string> { 
                { "WeighPort", "COM4"},
                {"BaudRate","9600"},
                {"DataLength","8"},
                {"StopLength","1"},
                {"OddEven","0"}
            };
        }
        //保存最近的称重数据
        private List<decimal> weightHistory =new List<decimal>();
        public Hsun_T76()
        {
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
                    // The port is built only once, so the DataReceived handler is attached a
                    // single time however often Open is called.
                    this.SerialPortCurrentInstance = new SerialPort(base.PortName, base.BaudRate, base.MyParity, base.DataBits, base.StopBits);
                    // DataReceived is raised only once at least 20 bytes are buffered, which
                    // matches the 20-character cut made in the handler.
                    this.SerialPortCurrentInstance.ReceivedBytesThreshold = 20;
                    this.SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
                }
                // IsOpened and IsCheck are set only when this call opens the port itself; if the
                // port was already open they keep their earlier values.
                if (!this.SerialPortCurrentInstance.IsOpen)
                {
                    this.SerialPortCurrentInstance.Open();
                    this.IsOpened = true;
                    this.IsCheck = true;
                }
                if (!this.SerialPortCurrentInstance.IsOpen)
                {
                    Messages = "浩顺-T76打开端口失败：" + this.SerialPortCurrentInstance.IsOpen.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                Km_ScaleLog.WriteLog("打开端口,端口状态：" + this.SerialPortCurrentInstance.IsOpen.ToString(), "", null);
            }
            catch (Exception ex)
            {
                // Exceptions from building or opening the port are logged and turned into FAILED
                // instead of being passed to the caller.
                Km_ScaleLog.WriteLog("端口打开异常：" + ex.Message.ToString(), "", null);
                Messages = "浩顺-T76端口打开异常：" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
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
                Messages = "浩顺-T76端口关闭异常:" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 获取电子秤数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // SerialPort raises this event on a secondary thread, so the fields it writes change
            // outside any call the caller makes.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            string result = "test";
            try
            {
                Km_ScaleLog.WriteLog("开始： 获取值开始  重量：" + WeightOut.ToString() + "  稳定位：" + IsStable.ToString() + " 是否归零" + IsZero.ToString(), "", null);
                result = this.SerialPortCurrentInstance.ReadExisting();
                Km_ScaleLog.WriteLog("端口返回值：" + result, "", null);
                // Surrounding whitespace is trimmed first, then at most 20 characters are kept.
                result = result.Trim();
                if (result.Length > 20) result = result.Substring(0, 20);
                // An empty reply clears IsZero and IsStable and reports FAILED, while WeightOut
                // keeps its previous value.
                if (result == "")
                {
                    IsZero = false;
                    IsStable = false;
                    Km_ScaleLog.WriteLog("获取值异常-----------  readString：" + WeightOut.ToString() + "  稳定位：" + IsStable.ToString() + " 是否归零" + IsZero.ToString(), "", null);
                    Messages = "浩顺-T76获取值异常：readString：" + WeightOut.ToString() + "稳定位：" + IsStable.ToString() + "是否归零" + IsZero.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    // The first five characters are parsed as a number and divided by 1000, e.g.
                    // "01250" gives 1.25. Convert.ToDecimal uses the current culture here, and a
                    // reply shorter than five characters throws into the catch.
                    WeightOut = Convert.ToDecimal(result.Substring(0, 5)) / 1000;
                    // IsZero is true only when the parsed weight is exactly 0.
                    IsZero = WeightOut == 0;
                    //获取稳定位
                    if (weightHistory.Count > 1024)//开始结束之间的添加值超过1024时清除
                    {
                        // After the history is cleared, IsStable keeps its last value until four
                        // new readings have collected.
                        weightHistory.Clear();
                    }
                    if (weightHistory.Count >= 4)
                    {
                        // Compares the fourth-last and the last stored readings, both taken before
                        // the current one. Example: a history of 1.000, 1.001, 1.002, 1.002 gives
                        // 0.002, which counts as stable.
                        decimal WeighF = Math.Abs(weightHistory[weightHistory.Count - 4] - weightHistory[weightHistory.Count - 1]);//计算四次和本次的值
                        //如果前后称重相差很小说明稳定
                        IsStable = WeighF <= (decimal)0.002 ? true : false;
                    }
                    // The current reading is added only after the check, so it first takes part in
                    // the next event's comparison.
                    weightHistory.Add(WeightOut);//添加本次称重结果
                    Km_ScaleLog.WriteLog("结束：获取值结束  重量：" + WeightOut.ToString() + "  稳定位：" + IsStable.ToString() + " 是否归零：" + IsZero.ToString(), "", null);
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception ex)
            {
                // The pause runs on the event thread before the error is logged.
                System.Threading.Thread.Sleep(100);
                Km_ScaleLog.WriteLog("获取值：" + result + "错误：" + ex.Message.ToString(), "", null);
                Messages = "浩顺-T76获取值：" + result + "错误：" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary>
        /// 秤返回值得到
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            //解析返回值并返回
            dictParams = new Dictionary<string, string>();
            // IsSuttle, IsOverLoad and IsBelowLoad are never set in this class, so they report
            // whatever the base class holds.
            dictParams.Add("IsStable", this.IsStable.ToString());
            dictParams.Add("IsZero", this.IsZero.ToString());
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            dictParams.Add("Weight", this.WeightOut.ToString());
            dictParams.Add("TareWeight", base.tareWeight.ToString());
            // ErrorMessage comes from MessageOut, which this class never writes, not from
            // Messages.
            dictParams.Add("ErrorMessage", this.MessageOut);
        }
    }

}
