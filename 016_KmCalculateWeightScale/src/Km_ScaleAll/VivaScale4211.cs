/*
 * Drives a price-computing scale over a serial port. ScaleInit turns text settings into port
 * fields, Open builds the SerialPort from them and attaches the receive handler, and that handler
 * parses each frame the scale pushes into the inherited weight, stability, zero and load flags.
 * GetScaleReturnParams only reports those stored values, so its result is as fresh as the last
 * valid frame. Zero, tare and price commands are byte frames written by SendDataToScale, which
 * sends nothing while the port is closed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO.Ports;
using System;
using System.Globalization;
using Newtonsoft.Json;
using System.Threading;


namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class VivaScale4211 : CalulateWeight
    {
        public byte[] SaveData = new byte[1];

        /// <summary>
        /// 称的描述
        /// </summary>
        public static string ScaleNameType = "托利多-VIVA4211定制版-计价秤" + "*" + "VivaScale4211";

        /// <summary>
        /// ScaleNameType above and ScaleTip here are read by name through reflection in
        /// weightCalculateFactory; the text after '*' in ScaleNameType must equal this class name,
        /// ignoring case, for the scale to be listed and loaded.
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、数据位：7位\r\n4、停止位：1个\r\n5、奇偶校验：奇\r\n注意：打印使用指令打印，可根据情况自行选择";

        public VivaScale4211() : base() { }

        /// <summary>
        /// 获取默认值
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // Called by name through reflection in weightCalculateFactory.GetScaleSetting, so it
            // must stay public and static. The stop and parity codes follow the ScaleInit
            // switches: "1" gives StopBits.One and "2" gives Parity.Even.
            Dictionary<string, string> SettingParams = new Dictionary<string, string>();
            SettingParams.Add("WeighPort", "COM1");
            SettingParams.Add("BaudRate", "9600");
            SettingParams.Add("DataLength", "7");
            SettingParams.Add("StopLength", "1");
            SettingParams.Add("OddEven", "2");
            return SettingParams;
        }

        /// <summary>
        /// 初始化称UI控制
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Uses Dictionary.Add, which throws ArgumentException on an existing key, so the
            // dictionary must not already hold these keys, as it would after
            // weightCalculateFactory.DefaultUIControl, which adds the same set. Against those
            // defaults this enables the state, weight and zero controls and sets Interval to 150
            // instead of 1000.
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
        /// 重称端口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                if (!IsOpened)
                {
                    // Built from the fields ScaleInit filled; the IsOpened guard stops a second
                    // Open from creating another port.
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);

                    // DataReceived fires only once 18 bytes are buffered, not once per byte; the
                    // rest of the 26-byte frame is awaited by the pause at the start of the
                    // handler.
                    SerialPortCurrentInstance.ReceivedBytesThreshold = 18;
                    SerialPortCurrentInstance.DataReceived += new SerialDataReceivedEventHandler(SerialPortCurrentInstance_DataReceived);
                    SerialPortCurrentInstance.Open();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }

                if (!IsOpened)
                {
                    Messages = "VivaScale请求打开端口失败：" + PortName + BaudRate.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }

                Km_ScaleLog.WriteLog("VivaScale", "请求打开端口状态：" + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString() + "状态：" + SerialPortCurrentInstance.IsOpen.ToString());
            }
            catch (Exception ex)
            {
                // An unknown or busy port makes the constructor or Open throw; this sets FAILED,
                // and IsOpened keeps its earlier value.
                Km_ScaleLog.WriteLog("VivaScale的打开串口：", IsOpened.ToString() + " 错误:" + ex.ToString());
                Messages = "VivaScale的打开串口：" + IsOpened.ToString() + " 错误:" + ex.ToString();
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
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                Km_ScaleLog.WriteLog("VivaScale的关闭串口：", IsOpened.ToString());
                Messages = "VivaScale的关闭串口：" + IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 初始化秤
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            // comParams order is [0] baud rate, [1] data bits, [2] port name, [3] stop-bit code,
            // [4] parity code. The values are only stored, and Open builds the port from them.
            // Non-numeric numbers or fewer than five elements throw into the catch, leaving
            // Returns FAILED.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            // Execution continues into the try, where comParams[0] throws and the catch replaces
            // Messages with the exception text; Returns ends FAILED either way.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("VivaScale的ScaleInit：", "初始参数为空");
                Messages = "VivaScale的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            try
            {
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());

                string StopLength = Convert.ToString(comParams[3].ToString());
                string OddEven = Convert.ToString(comParams[4].ToString());

                // Code "3" is one and a half stop bits and "2" is two; "0" and unknown text fall
                // back to StopBits.None.
                switch (StopLength)
                {
                    case "0":
                        StopBits = System.IO.Ports.StopBits.None; break;
                    case "1":
                        StopBits = System.IO.Ports.StopBits.One; break;
                    case "2":
                        StopBits = System.IO.Ports.StopBits.Two; break;
                    case "3":
                        StopBits = System.IO.Ports.StopBits.OnePointFive; break;
                    default:
                        StopBits = System.IO.Ports.StopBits.None; break;
                }

                // Unknown parity text falls back to Parity.None without reporting an error.
                switch (OddEven)
                {
                    case "0":
                        MyParity = System.IO.Ports.Parity.None; break;
                    case "1":
                        MyParity = System.IO.Ports.Parity.Odd; break;
                    case "2":
                        MyParity = System.IO.Ports.Parity.Even; break;
                    case "3":
                        MyParity = System.IO.Ports.Parity.Mark; break;
                    case "4":
                        MyParity = System.IO.Ports.Parity.Space; break;
                    default:
                        MyParity = System.IO.Ports.Parity.None; break;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("VivaScale", "ScaleInit: " + ex.ToString());
                Messages = "VivaScale的ScaleInit：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        /// <summary> 
        ///  在传递单价之前必须先发送此令 
        /// </summary> 
        public override void SendFirstCommandToScale()
        {
            byte[] PriceCmd = new byte[] { (byte)(0x04), (byte)(0x02), (byte)(0x31), (byte)(0x33), (byte)(0x03) };
            SendDataToScale(PriceCmd);
        }


        /// <summary> 
        /// 发送去皮命令 
        /// </summary> 
        public override void SendTareWeightCommandToScale()
        {

            byte[] TareNetCmd = new byte[] { (byte)(0x04), (byte)(0x02), (byte)(0x31), (byte)(0x33), (byte)(0x03) };
            SendDataToScale(TareNetCmd);
        }


        /// <summary> 
        /// 向电子称发送数据 
        /// </summary> 
        public override void SendDataToScale(byte[] buffer)
        {
            // When IsOpened is false nothing is written and Returns still says SUCCESS. A write
            // exception is caught, and the buffer, rendered by CharTranslateUtil.BytesToString,
            // goes to the log and to Messages.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
            }
            catch
            {
                string result = CharTranslateUtil.BytesToString(buffer);
                Km_ScaleLog.WriteLog("VivaScale的发送命令状态：", "命令发送失败" + result);
                Messages = "VivaScale的发送命令状态：命令发送失败" + result;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }


        /// <summary>
        /// SerialPort raises this on a worker thread, so the fields written here can change while
        /// GetScaleReturnParams reads them. Messages and Returns are reset on every event, so an
        /// earlier command failure can be cleared by the next frame.
        /// </summary>
        private void SerialPortCurrentInstance_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                //获取的数据是：〖STX〗〖status〗〖weighing data〗〖unit〗〖index〗〖ETX〗
                Thread.Sleep(50);


                // The 50 ms pause above lets the bytes past the 18-byte threshold arrive before
                // ReadExisting; a frame that is still incomplete here fails the checks below and
                // is dropped.
                string res = SerialPortCurrentInstance.ReadExisting();
                Km_ScaleLog.WriteLog("获取数据：" + res);

                byte[] data = CharTranslateUtil.StrToAsciiByte(res);


                // Only a frame of exactly 26 bytes that starts with byte 2 and ends with byte 3 is
                // parsed; a partial frame or two frames read together leave all flags and
                // WeightOut unchanged.
                if (!string.IsNullOrEmpty(res) && data[0].ToString() == "2" && data[data.Length - 1].ToString() == "3" && data.Length == 26) 
                {
                    for (int i = 0; i < 1; i++)
                    {
                        data[i] = (byte)(0x02);
                        // The loop body runs once, with i = 0, so the weight is always bytes 6 to
                        // 10 of the frame. Below, those five characters split into two integer
                        // digits and three decimals, so "01234" becomes "01.234" and parses as
                        // 1.234.
                        string str = CharTranslateUtil.AsciiByteToStr(
                            new byte[] { 
                        data[(i + 6)], data[(i + 7)], 
                        data[(i + 8)], data[(i + 9)], 
                        data[(i + 10)]
                            });
                        string intWeight = str.Substring(0, 2);
                        string pointWeight = str.Substring(2, 3);
                        str = intWeight + "." + pointWeight;

                        // Five '^' characters mark overload and five 'u' characters mark
                        // underload. Both clear IsStable, though the status character checked at
                        // the end can set it again.
                        if (str.Trim() == "^^.^^^")
                        {
                            IsOverLoad = true;
                            IsStable = false;
                        }
                        else
                        {
                            IsOverLoad = false;
                        }

                        if (str.Trim() == "uu.uuu")
                        {
                            IsBelowLoad = true;
                            IsStable = false;
                        }
                        else
                        {
                            IsBelowLoad = false;
                        }

                        // On overload or underload WeightOut keeps the previous frame's weight,
                        // and IsZero below is judged on that old value. Other non-digit text makes
                        // Convert.ToDecimal throw into the catch.
                        if (!string.IsNullOrEmpty(str) && !IsOverLoad && !IsBelowLoad) 
                        {
                            WeightOut = Convert.ToDecimal(str, CultureInfo.InvariantCulture);
                        }

                        if (WeightOut == decimal.Zero)
                        {
                            IsZero = true;
                        }
                        else
                        {
                            IsZero = false;
                        }
                    }

                    // Stability is the character at index 4 of the raw text: "0" means stable, "1"
                    // unstable, and anything else leaves IsStable unchanged.
                    if (res.Substring(4, 1) == "0")
                    {
                        IsStable = true;
                    }
                    else if (res.Substring(4, 1) == "1")
                    {
                        IsStable = false;
                    }
                }
            }
            catch (Exception ex) 
            {
                Km_ScaleLog.WriteLog("VivaScale：", "取重异常" + ex.ToString());
                Messages = "VivaScale：取重异常" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }


        /// <summary> 
        ///  获取参数以返回到主窗体数据，0=稳定，1=不稳定“；0=有皮，1=无皮”；0=有置零，1=无置零” 
        /// </summary> 
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Reads no data from the port; it copies the values the receive handler last stored.
            // Weight uses the default decimal format, not the "f3" format that Vtop_15t uses.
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


        /// <summary> 
        /// 重称置零 
        /// </summary> 
        public override void SendZero()
        {
            // Logs the zero request whether or not the port was open and the frame was sent.
            byte[] _Cmd = new byte[] { (byte)(0x04), (byte)(0x02), (byte)(0x31), (byte)(0x31), (byte)(0x03) };
            this.SendDataToScale(_Cmd);
            Km_ScaleLog.WriteLog("VivaScale：", "置零");
        }
        /// <summary> 
        /// 重称去皮 
        /// </summary> 
        public override void SendTare(string rbuf)
        {
            byte[] _Cmd = new byte[] { (byte)(0x04), (byte)(0x02), (byte)(0x31), (byte)(0x32), (byte)(0x03) };
            this.SendDataToScale(_Cmd);
            Km_ScaleLog.WriteLog("VivaScale：", "去皮");
        }

        /// <summary> 
        /// 重称发送单价 
        /// </summary> 
        public override void SendPriceCommandToScale(string priceParams)
        {
            if (priceParams == null || priceParams == "")
            {
                priceParams = "0.0";
            }
            // Builds six characters: the integer part left-padded to four digits or cut to its
            // first four, then two decimals padded with '0' or cut. "12.5" gives "0012"+"50", and
            // "12345.678" gives "1234"+"67". Null or empty input became "0.0" above, which gives
            // "000000".
            string[] signalPrice = priceParams.Split('.');
            string pricestr = signalPrice[0].PadLeft(4, '0').Substring(0, 4);

            string suffix = "00";
            // Text with more than one '.' splits into three or more parts and keeps "00" as
            // decimals.
            if (signalPrice.Length == 1) suffix = "00";
            else if (signalPrice.Length == 2) suffix = signalPrice[1].ToString().PadRight(2, '0').Substring(0, 2);

            priceParams = pricestr + suffix;
            string src = priceParams;

            int src1 = 0, src2 = 0, src3 = 0, src4 = 0, src5 = 0, src6 = 0;
            // The fixed widths above make src six characters long here, so all six values are set.
            // Each character passes through CharTranslateUtil.NumberAsciiValue and is cast to one
            // frame byte.
            if (src.Length == 6)
            {
                src1 = CharTranslateUtil.NumberAsciiValue(src.Substring(0, 1));
                src2 = CharTranslateUtil.NumberAsciiValue(src.Substring(1, 1));
                src3 = CharTranslateUtil.NumberAsciiValue(src.Substring(2, 1));
                src4 = CharTranslateUtil.NumberAsciiValue(src.Substring(3, 1));
                src5 = CharTranslateUtil.NumberAsciiValue(src.Substring(4, 1));
                src6 = CharTranslateUtil.NumberAsciiValue(src.Substring(5, 1));
            }

            Thread.Sleep(50);

            byte[] PriceCmd = new byte[] { (byte)(0x04), (byte)(0x02), (byte)(0x30), (byte)(0x31), (byte)(0x1B),
            (byte)(src1), (byte)(src2), (byte)(src3), (byte)(src4), (byte)(src5), (byte)(src6), (byte)(0x1B), (byte)(0x03)}; //发送单价源代码，注意不能改动
            SendDataToScale(PriceCmd);
            Km_ScaleLog.WriteLog("VivaScale：", "发送单价" + priceParams.ToString());
        }
    }
}
