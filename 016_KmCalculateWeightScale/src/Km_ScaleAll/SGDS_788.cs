/*
 * Drives a price-computing scale over a serial port. ScaleInit turns positional text settings into
 * port fields. Open builds and opens the SerialPort from those fields and attaches a receive
 * handler, which parses each incoming frame into the shared weight and stability fields.
 * GetScaleReturnParams copies those fields into a string dictionary, so it reports whatever the
 * latest frame left behind. ScaleInit must run before Open, and Close and SendDataToScale act only
 * while IsOpened is true. Failures are logged and reported through Messages and Returns rather
 * than thrown.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Threading;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 寺冈-DS-788-计价称
    /// </summary>
    public class SGDS_788 : CalulateWeight
    {

        /// <summary>
        /// The text after '*' matches the class name, and the part before it is a readable label.
        /// </summary>
        public static string ScaleNameType = "寺冈-DS-788-计价称*SGDS_788";
        /// <summary>
        /// Front-panel setup steps for the scale, held as one string with CRLF line breaks.
        /// </summary>
        public static string ScaleTip = "该电子称需在称上设置操作才可正常使用，设置如下：\r\n 1.按住“置零”不放，再按右边数字键141进入设置，显示 SPC00 0000 0000\r\n 2.按“累加”三下，进入设置第三项，此时显示 SPC03 XXXX 0000,\r\n   再按1011，置零（保存第三项），第三项会显示成 SPC03 1011 0000\r\n 3.按累加，进入设置第四项（SPC04 XXXX 0000）,\r\n   再按0000，置零（保存第四项），第四项会显示成 SPC04 0000 0000\r\n 4.按累加，进入设置第五项（SPC05 XXXX 0000),\r\n   再按0001，置零（保存第五项），第五项显示成   SPC05 0001 0000\r\n 5.最后按“去皮”，保存设置";

        public byte[] SaveData = new byte[1];
        public SGDS_788()
            : base()
        {
        }

        /// <summary>
        /// A new dictionary is built on each call, so a caller can change the result without
        /// affecting later calls; this model defaults to seven data bits and OddEven "0".
        /// </summary>
        public static Dictionary<String, String> defaultArguments()
        {
            return new Dictionary<String, String>
                    {
                        {"WeighPort","COM1"},
                        {"BaudRate","9600"},
                        {"DataLength","7"},
                        {"StopLength","1"},
                        {"OddEven","0"}
                    };
        }

        /// <summary>
        /// 显示及操作控件
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Dictionary.Add throws on a key that is already present, so ControlParams must arrive
            // without any of these keys; each value is text, including Interval.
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
            ControlParams.Add("Interval", "150");
        }

        /// <summary>
        /// 打开口
        /// </summary>
        public override void Open()
        {
            // Status is reset first so that a FAILED left by an earlier call does not outlive a
            // successful open.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // While already open, no new port is created, so the handler is attached only once
                // per opened port. After Close, IsOpened is false and a fresh SerialPort with its
                // own handler is built.
                if (!IsOpened)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    // DataReceived is raised only once at least 26 bytes are waiting, so shorter
                    // bursts sit in the buffer until more data arrives.
                    SerialPortCurrentInstance.ReceivedBytesThreshold = 26;
                    //记录事件
                    SerialPortCurrentInstance.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);

                    SerialPortCurrentInstance.Open();
                    // IsOpened copies the port's real state, so the check below catches a port
                    // that did not open.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                if (!IsOpened)
                {
                    Messages = "VivaScale_ACS_SY请求打开端口失败：" + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString() + "状态：" + SerialPortCurrentInstance.IsOpen.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                // This logs on both outcomes and reads SerialPortCurrentInstance, so a port object
                // must already exist from this call or an earlier one.
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY", "请求打开端口状态：" + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString() + "状态：" + SerialPortCurrentInstance.IsOpen.ToString());
            }
            catch (Exception e)
            {
                // Exceptions from the constructor or from Open, such as an invalid setting or a
                // port that cannot be opened, end here as a FAILED result instead of propagating.
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY", "打开串口：" + IsOpened.ToString() + " 错误:" + e.ToString());
                Messages = "VivaScale_ACS_SY的打开串口：" + IsOpened.ToString() + " 错误:" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 初始化，设置
        /// </summary>
        /// <returns></returns>
        public override void ScaleInit(string[] comParams) 
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // A null array only records FAILED at this point. Execution still enters the try
            // block, where the indexing throws and the catch replaces Messages with the exception
            // text.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY的ScaleInit：", "初始参数为空");
                Messages = "VivaScale_ACS_SY的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            try
            {
                // Positions are fixed: [0] baud rate, [1] data bits, [2] port name, [3] stop-bit
                // code, [4] parity code. For example, {"9600","7","COM1","1","0"} gives 9600 baud,
                // 7 data bits, COM1, one stop bit and no parity. A non-numeric entry throws after
                // the earlier fields have been assigned, and those keep their new values.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string sAvailableStop = Convert.ToString(comParams[3].ToString());
                string sAvailableParity = Convert.ToString(comParams[4].ToString());
                // Codes "0" to "3" map to None, One, Two and OnePointFive; any other text falls
                // back to None.
                switch (sAvailableStop)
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

                // Codes "0" to "4" map to None, Odd, Even, Mark and Space; any other text gives
                // None.
                switch (sAvailableParity)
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
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY", "ScaleInit: " + e.ToString());
                Messages = "VivaScale_ACS_SY的ScaleInit：" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

        }

        /// <summary>
        /// 将串口连接关闭
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Only a port this object opened is closed. The SerialPort object is kept until
                // the next Open replaces it.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY的关闭串口：", IsOpened.ToString());
                Messages = "VivaScale_ACS_SY的关闭串口：" + IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        public override void SendDataToScale(byte[] buffer)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                //发送数据。
                if (IsOpened)
                {
                    // While the port is closed, nothing is written and the call still ends with
                    // SUCCESS.
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                // After a failed write, the bytes are rendered as text so the log and Messages
                // show what was being sent.
                string sSend = CharTranslateUtil.BytesToString(buffer);
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY的发送命令状态：", "命令发送失败" + sSend);
                Messages = "VivaScale_ACS_SY的发送命令状态：命令发送失败" + sSend;
                Returns = ScaleFunctionReturnValue.FAILED;
            }

        }

        /// <summary>
        /// 发送询价指令(重量变化则不用发送)
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            // The text goes to the string overload of SendDataToScale. The tare method below sends
            // the same text, so the scale receives identical requests from both.
            String sSend = "V1.03";
            SendDataToScale(sSend);
        }
        /// <summary>
        /// 发送去皮指令
        /// </summary>
        public override void SendTareWeightCommandToScale()
        {
            String sSend = "V1.03";
            SendDataToScale(sSend);
        }

        /// <summary>
        /// 串口数据事件
        /// </summary>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                string sString = "";
                // The 50 ms pause lets the rest of a frame arrive before ReadExisting drains
                // everything that is buffered.
                Thread.Sleep(50);
                //获取串口里面返回的数据
                String s = SerialPortCurrentInstance.ReadExisting();

                Km_ScaleLog.WriteLog("获取数据：" + s); 

                // Reads without '@' are ignored and leave the previous weight and flags untouched.
                if (!string.IsNullOrEmpty(s) && s.Contains("@"))
                {
                    sString = s.Substring(s.IndexOf('@') + 1, s.Length - s.IndexOf('@') - 1); //截取完整数据 

                    // Convert.ToDecimal uses the invariant culture, and any non-numeric tail throws
                    // and ends in FAILED while keeping the previous weight.
                    WeightOut = weightOut = Convert.ToDecimal(sString, CultureInfo.InvariantCulture);

                    // This is set on every parsed frame and never cleared in this class, so
                    // IsStable stays true once any frame has been read.
                    IsStable = true;
                }
            }
            catch (Exception se)
            {
                // The handler runs on a SerialPort event thread, so errors are stored in Messages
                // and Returns for the caller to find rather than thrown.
                Km_ScaleLog.WriteLog("VivaScale_ACS_SY：", "取重异常" + se.ToString());
                Messages = "VivaScale_ACS_SY：取重异常" + se.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 获取称重数据
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // A new dictionary is built on each call from the fields the receive handler last set;
            // Weight is formatted by decimal.ToString in the current culture.
            dictParams = new Dictionary<string, string>();
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }
    }
}
