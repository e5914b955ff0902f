/*
 * Drives a scale over a System.IO.Ports serial port that sends a weight only after it is polled
 * with a text command. ScaleInit must run first to turn the string parameters into baud rate, data
 * bits, port name, stop bits and parity. Open builds and opens the SerialPort from those values,
 * and Close releases it. Each GetScaleReturnParams call writes the poll command through
 * SendDataToScale, waits, reads whatever has arrived and parses a fixed-position field as the
 * weight. The port methods and the poll report their outcome through the inherited Messages and
 * Returns and do not throw to the caller.
 */
using Km_ScaleCommu;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// 碧彩电子秤，称重方式：串口发送eco000000指令（利用功能按键键内部设置），返回称重值 计价秤
    /// </summary>
    public class ACS_ECO_ASIA : CalulateWeight
    {
        /// <summary>
        /// The text after the asterisk in ScaleNameType matches this class name. ScaleTip is the
        /// setup help shown to the operator, and it names the mode in which the scale replies only
        /// after a command.
        /// </summary>
        public static string ScaleNameType = "碧彩-ACS-ECO-ASIA*ACS_ECO_ASIA";
        public static string ScaleTip = "该电子称需在称上设置操作才可正常使用，设置如下：\r\n-开机自检按<扣重>键，输入密码，按<扣重>键进入参数设定，进入参数设置后按数字键2及00键，\r\n   显示F12，按<扣重>键查看串口方式，按<保存>键修改串口开关方式，再次<扣重>键，回到设定\r\n   状态，按<归零>键退出待本机重新自检后可开始正常称重。\r\n-串口输出模式\r\n   BIZERB:碧彩自定义模式,称重稳定后等待POS给出“eco00000”指令，接到指令后输出净重值。\r\n   PRINT:打印机模式，支持LP50打印机输出。\r\n   EASY:简化模式，电子称称重稳定时，自动输出净重量，零值不输出。";

        /// <summary>
        /// 暂存上一次返回的数据
        /// </summary>
        public byte[] SaveData = new byte[1];




        /// <summary>
        /// 默认参数对应的电子秤类型（对应本类型的电子秤，必须提供默认串口参数属性功能，返回本类型电子秤默认参数）
        /// 供UI调用返回默认电子秤的串口参数
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // The values use the same codes that ScaleInit's switches read, so StopLength "1"
            // becomes StopBits.One and OddEven "0" becomes Parity.None.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("WeighPort", "COM1");
            dict.Add("BaudRate", "9600");
            dict.Add("DataLength", "8");
            dict.Add("StopLength", "1");
            dict.Add("OddEven", "0");
            return dict;
        }

        /// <summary>
        /// 根据秤种控制界面组件
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {

            // Dictionary.Add throws ArgumentException if the caller's dictionary already holds any
            // of these keys, so the dictionary must arrive without them. This scale shows the
            // state panel with its stable, zero and Suttle indicators, and hides the tare labels,
            // btnRefWeight and the zero, tare and clean-tare controls.
            ControlParams.Add("PanelWeightState", "true");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "false");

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
            ControlParams.Add("SendZero", "false");
            ControlParams.Add("SendTare", "false");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "300");
        }





        /// <summary>
        /// 初始化电子秤参数
        /// </summary>
        /// <param name="comParams">电子秤的初始参数（波特率，数据位，端口名，停止位，奇偶校验）</param>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            // A null array is logged and flagged here, but execution still enters the try below.
            // Indexing the array there throws, the catch replaces Messages with the exception
            // text, and Returns stays Error.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("ACS_ECO_ASIA的ScaleInit：", "初始参数为空", null);
                Messages = "ACS_G310的ScaleInit：初始参数为空";
                Returns = (int)ReturnEnum.Error;
            }
            // comParams must hold at least five strings in this order: baud rate, data bits, port
            // name, stop-bits code, parity code. Fewer entries throw IndexOutOfRangeException, and
            // a non-numeric baud rate or data-bits value throws FormatException; both land in the
            // catch.
            try
            {
                //波特率
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                //数据位
                DataBits = Convert.ToInt32(comParams[1].ToString());
                //端口名
                PortName = Convert.ToString(comParams[2].ToString());
                //停止位
                string strStopBits = Convert.ToString(comParams[3].ToString());
                //奇偶校验
                string strMyParity = Convert.ToString(comParams[4].ToString());


                // Stop bits arrive as a one-character code. Any text outside "0" to "3" falls back
                // to None instead of failing.
                switch (strStopBits)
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

                // Parity codes "0" to "4" select None, Odd, Even, Mark and Space in that order.
                // Any other code falls back to None.
                switch (strMyParity)
                {
                    case "0":
                        MyParity = Parity.None;
                        break;
                    case "1":
                        MyParity = Parity.Odd;
                        break;
                    case "2":
                        MyParity = Parity.Even;
                        break;
                    case "3":
                        MyParity = Parity.Mark;
                        break;
                    case "4":
                        MyParity = Parity.Space;
                        break;
                    default:
                        MyParity = Parity.None;
                        break;
                }
                Messages = "";
                Returns = (int)ReturnEnum.Succee;
            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("ACS_ECO_ASIA", "ScaleInit: " + ex.ToString(), null);
                Messages = "ACS_ECO_ASIAScaleInit:" + ex.ToString();
                Returns = (int)ReturnEnum.Error;

            }
        }

        /// <summary>
        /// 向电子秤发送数据
        /// </summary>
        /// <param name="buffer"></param>
        public override void SendDataToScale(string buffer)
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            try
            {
                // When the port is not open nothing is written, yet Returns still ends as Success.
                // A poll on a closed port therefore fails later, at the read.
                if (IsOpened == true)
                {
                    // SerialPort.Write(string) sends the text through the port's Encoding, which
                    // is ASCII by default, and appends no line terminator.
                    SerialPortCurrentInstance.Write(buffer);
                }
                Messages = "";
                Returns = (int)ReturnEnum.Succee;
            }
            catch
            {
                Km_ScaleLog.WriteLog("ACS_ECO_ASIA的发送命令状态：", "命令发送失败" + buffer, null);
                Messages = "ACS_ECO_ASIA的发送命令状态：命令发送失败" + buffer;
                Returns = (int)ReturnEnum.Error;
            }
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            try
            {
                // A new SerialPort is built only while IsOpened is false. A second Open on an open
                // port keeps the existing instance and only reports success again.
                if (IsOpened == false)
                {
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    // IsOpened copies SerialPort.IsOpen after the call. SerialPort.Open throws
                    // when the port cannot be opened, which lands in the catch with IsOpened still
                    // false.
                    SerialPortCurrentInstance.Open(); IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                if (IsOpened == false)
                {
                    Messages = "ACS_ECO_ASIA请求打开端口失败：" + PortName + BaudRate.ToString();
                    Returns = (int)ReturnEnum.Error;
                }
                else
                {
                    Messages = "ACS_ECO_ASIA请求打开端口成功：" + PortName + BaudRate.ToString();
                    Returns = (int)ReturnEnum.Succee;
                }
                Km_ScaleLog.WriteLog("ACS_ECO_ASIA", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString(), null);
            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("ACS_ECO_ASIA", "Open打开异常：" + ex.Message, null);
                Messages = "ACS_ECO_ASIAOpen打开异常：" + IsOpened.ToString() + ex.Message;
                Returns = (int)ReturnEnum.Error;
            }

        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = (int)ReturnEnum.Succee;
            try
            {
                // Close acts only when IsOpened is true, so closing twice, or before Open, ends as
                // a silent success. After SerialPort.Close, IsOpen reads false and IsOpened
                // follows it, which lets a later Open build a fresh port.
                if (IsOpened == true)
                {
                    SerialPortCurrentInstance.Close(); IsOpened = SerialPortCurrentInstance.IsOpen;
                    Messages = "";
                    Returns = (int)ReturnEnum.Succee;
                }
            }
            catch
            {
                Km_ScaleLog.WriteLog("ACS_ECO_ASIA的关闭串口：", IsOpened.ToString(), null);
                Messages = "ACS_ECO_ASIA的关闭串口：" + IsOpened.ToString();
                Returns = (int)ReturnEnum.Error;
            }
        }

        /// <summary>
        /// 获取电子秤返回数据
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // This local hides the inherited weightOut field. The Weight entry is therefore 0
            // after an empty reply or any failure, while the WeightOut property keeps the last
            // value that parsed.
            decimal weightOut = 0;
            dictParams = new Dictionary<string, string>();
            try
            {
                //下发指令 只返回总重量
                string sendstr = "eco000000";
                // SendDataToScale resets Messages and Returns and can set Error on a failed write.
                // That result is overwritten below if the read and parse succeed.
                SendDataToScale(sendstr);
                // The scale is given 100 ms to answer before ReadExisting takes what is buffered.
                System.Threading.Thread.Sleep(100);
                // ReadExisting returns only the characters already buffered and does not wait for
                // more. If the port was never opened it throws, and the catch reports Error.
                string rbuf = SerialPortCurrentInstance.ReadExisting();

                Km_ScaleLog.WriteLog("ACS_ECO_ASIA", "读取返回值: " + rbuf, null);

                // An empty read leaves the reported weight at 0 and IsStable at whatever it held
                // before, and still reports Success.
                if (!string.IsNullOrEmpty(rbuf))
                {
                    // The reply must be at least 22 characters long. The eight characters starting
                    // at index 14 are parsed as the weight with the invariant culture, so a
                    // shorter or non-numeric reply throws into the catch. The value is stored in
                    // both the WeightOut property and the local.
                    weightOut = this.WeightOut = Convert.ToDecimal(rbuf.Substring(14, 8), CultureInfo.InvariantCulture);
                    // IsStable is inherited and this class never sets it back to false, so once
                    // set it stays true through later empty replies.
                    IsStable = true;
                }
                Messages = "";
                Returns = (int)ReturnEnum.Succee;
            }
            catch (System.Exception ex)
            {
                Km_ScaleLog.WriteLog("ACS_ECO_ASIA", "GetScaleReturnParams: " + ex.ToString(), null);

                Messages = "ACS_ECO_ASIAGetScaleReturnParams:" + ex.ToString();
                Returns = (int)ReturnEnum.Error;
            }
            // IsZero, IsSuttle, IsOverLoad and IsBelowLoad are inherited and never changed in this
            // class, so they report whatever the base type holds.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // Weight uses decimal's default formatting, so it keeps the decimal places of the
            // parsed text and is not padded to a fixed count.
            dictParams.Add("Weight", weightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }
    }
}
