/*
 * Reads weights from a scale over a System.IO.Ports SerialPort that the driver creates itself.
 * ScaleInit parses the baud rate, data bits, port name and numeric stop-bit and parity codes, and
 * Open builds and opens the port from them. GetScaleReturnParams reads whatever text is buffered
 * and parses its first ten characters as the weight. The port, the weight and the status flags are
 * fields of the CalulateWeight base class, so a call that finds no new data reports the values
 * left by earlier reads. SendFirstCommandToScale goes through SendDataToScale, which writes only
 * while the port is open, so Open must run first.
 */
#region Using Directives

using System;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;

#endregion


namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class TCS_HX : CalulateWeight
    {
        /// <summary>
        /// 秤类型-TCS衡新
        /// </summary>
        public static string ScaleNameType = "衡新TCS*TCS_HX";

        /// <summary>
        /// Setup hint text describing front-panel steps for setting the baud rate and the serial
        /// data format on the scale.
        /// </summary>
        public static string ScaleTip = "如果该电子秤出现取值不正确的现象，可尝试将该电子称在称上设置为连续发送数据模式，设置如下： \r\n1.开机，在机器自检过程中按一次MODE键，机器显示一组数据，按三次去皮键，机器显示br-96 按MODE键可循环设置波特率 \r\n2.设置好波特率后，在按去皮键一次，机器显示rs-xx,按MODE键可循环设置串口数据格式，设置为rs-H0";
        public string SaveData = "";

        public TCS_HX() { }

        /// <summary>
        /// Defaults for a serial scale: COM1, 9600 baud, 8 data bits, StopLength 1 and OddEven 0.
        /// The stop and parity entries use the numeric codes of the switches in ScaleInit, where 1
        /// maps to StopBits.One and 0 to Parity.None.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>()
            {
                {"WeighPort", "COM1" },
                {"BaudRate", "9600" },
                {"DataLength", "8" },
                {"StopLength", "1" },
                {"OddEven", "0" }
            };
        }

        /// <summary>
        /// Unlike the two DLL-based drivers, the weight-state panel and the stable lamp are on
        /// here, and GetScaleReturnParams does set IsStable. As there, Add throws if a key is
        /// already present.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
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
        /// 秤初始化
        /// </summary>
        /// <param name="comParams">一定有的初始化-在如何制作电子秤dll文档第2.1章节描述：
        /// 1.端口
        /// 2.波特率；
        /// 3.数据位；
        /// 4.停止位：（One|OnePointFive|Two|None）# 交流和acs票秤无此参数
        /// 5.校验位：（Even|Mark|None|Odd|Space）|4程方（校验位）：#交流和acs票秤无此参数
        /// 6.发送次数（SendTime）是方法SendFirstCommandFormScale()参数次数,每次发送参数间隔150毫秒
        /// </param>
        public override void ScaleInit(String[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // A null array falls through to the try, where indexing throws and the catch reports
            // FAILED with the exception text.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("衡新TCS的ScaleInit：", "初始参数为空");
                Messages = "衡新TCS的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                // Positions are fixed: 0 baud rate, 1 data bits, 2 port name, 3 stop-bit code, 4
                // parity code. {"9600","8","COM1","1","0"} gives 9600 baud, 8 data bits, COM1, one
                // stop bit and no parity. An array shorter than five throws
                // IndexOutOfRangeException, and the fields assigned before the failure keep their
                // new values.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string stopBits = Convert.ToString(comParams[3].ToString());
                string parity = Convert.ToString(comParams[4].ToString());

                // Codes 0 to 3 map to None, One, Two and OnePointFive; any other text also falls
                // back to StopBits.None.
                switch (stopBits)
                {
                    case "0":
                        StopBits = StopBits.None;
                        break;
                    case "1":
                        StopBits = StopBits.One;
                        break;
                    case "2":
                        StopBits = StopBits.Two;
                        break;
                    case "3":
                        StopBits = StopBits.OnePointFive;
                        break;
                    default:
                        StopBits = StopBits.None;
                        break;
                } //switch (sbit)

                // Codes 0 to 4 map to None, Odd, Even, Mark and Space; unknown text falls back to
                // Parity.None.
                switch (parity)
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
                } //switch (sparity)
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }//try
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("衡新TCS", "ScaleInit: " + e.ToString());
                Messages = "衡新TCS ScaleInit：" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        } // ScaleInit()

        /// <summary>
        /// 对电子秤下达第一次指令
        /// </summary>
        public override void SendFirstCommandToScale()
        {
            // The single byte is written as it is; because this goes through SendDataToScale,
            // nothing is sent while the port is closed.
            byte[] FirstCommand = { 80 }; //0x50
            SendDataToScale(FirstCommand);
        }

        /// <summary>
        /// 发送指令到电子秤
        /// </summary>
        /// <param name="buffer">指令缓冲区</param>
        public override void SendDataToScale(byte[] buffer)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A closed port is not treated as an error: nothing is written and Returns stays
                // SUCCESS.
                if (IsOpened)
                {
                    // Exceptions from Write, such as InvalidOperationException when the port is no
                    // longer open or TimeoutException, are caught below and reported as FAILED.
                    SerialPortCurrentInstance.Write(buffer, 0, buffer.Length);
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch
            {
                Km_ScaleLog.WriteLog("衡新TCS的发送命令状态：", "命令发送失败" + buffer);
                Messages = "衡新TCS的发送命令状态：命令发送失败" + buffer;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// //打开端口，电子秤连通端口命令
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A new SerialPort is created only while IsOpened is false, so a port that is
                // already open is kept.
                if (!IsOpened)
                {
                    // The port is built from the fields ScaleInit filled, so ScaleInit must run
                    // first. Open throws UnauthorizedAccessException when another process holds
                    // the port and IOException when the port does not exist, both caught below.
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    SerialPortCurrentInstance.Open();
                    // IsOpened is read back from the port rather than assumed, and Close and
                    // SendDataToScale test it.
                    IsOpened = SerialPortCurrentInstance.IsOpen; //如果打开就为真
                }
                if (!IsOpened)
                {
                    Messages = "衡新TCS打开端口失败！" + IsOpened.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                else
                {
                    Messages = "";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                // Logged after success and after failure, with every setting separated by spaces,
                // for example True COM1 9600 None 8 One.
                Km_ScaleLog.WriteLog("衡新TCS", "请求打开端口状态：" + IsOpened.ToString() + " " + PortName + " " + BaudRate.ToString() + " " + MyParity.ToString() + " " + DataBits.ToString() + " " + StopBits.ToString());
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("衡新TCS", "Open打开异常：" + ex.Message);
                Messages = "衡新TCSOpen打开异常：" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        } // Open()

        /// <summary>
        /// 关闭端口；应该在电脑关闭时关掉端口
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // When IsOpened is false, nothing is closed and the method reports SUCCESS.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    // IsOpened is read back after Close, so a port that still reports open gives
                    // FAILED below.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                if (IsOpened)
                {
                    Messages = "衡新TCS关闭端口失败！" + IsOpened.ToString();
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
                Km_ScaleLog.WriteLog("衡新TCS的关闭串口：", IsOpened.ToString());
                Messages = "大衡新TCS的关闭串口：" + IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        } // Close()

        /// <summary>
        /// 获取重量
        /// </summary>
        private decimal GetWeight(string resultByte)
        {

            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // d stays 0 when parsing fails, so a bad frame reaches the caller as a zero weight.
            decimal d = 0;

            Km_ScaleLog.WriteLog("衡新TCS", "获取数据:" + resultByte);
            String szChar = String.Empty;
            try
            {
                // Only the first ten characters are used, even if ReadExisting returned several
                // frames: "    1.250 kg" becomes "    1.250 " and then 1.250 after Trim and
                // invariant parsing. Text of five to nine characters passes the caller's length
                // check, but Substring throws ArgumentOutOfRangeException here, so the method
                // returns 0.
                String weight = resultByte.Substring(0, 10).Trim();
                Km_ScaleLog.WriteLog("衡新TCS", "重量: " + d.ToString());
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
                d = Convert.ToDecimal(weight, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("衡新TCS", "1111: " + e.ToString());
                Messages = "衡新TCSGetWeight取重异常:" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            return d;
        }

        /// <summary>
        /// 返回指定称的参数；称重原返回的值;//每次读最长说不长，说短不短；按指令长度读取，或读前8位？先读全部看一看是个怎样的情况；失真不应该
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<String, String> dictParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            dictParams = new Dictionary<String, String>();
            try
            {
                // ReadExisting returns at once with whatever is buffered, which may be a partial
                // frame or several frames. It throws InvalidOperationException if the port is not
                // open, and the catch then reports FAILED.
                string resultStr = SerialPortCurrentInstance.ReadExisting();
                // 有数据
                if (!string.IsNullOrEmpty(resultStr) && resultStr.Length >= 5)
                {
                    // Any read of five or more characters is parsed, and IsStable is then set
                    // true. Nothing in this class sets IsStable false again, so once set it stays
                    // True.
                    WeightOut = GetWeight(resultStr);

                    IsStable = true;

                }
                else
                {
                    // 无数据暂休息50ms
                    System.Threading.Thread.Sleep(50);
                }
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("衡新TCS", "GetScaleReturnParams: " + e.ToString());
                Messages = "衡新TCSGetScaleReturnParams异常：" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // Every value comes from a base-class field, so when no data arrived the previous
            // weight and flags are reported again; IsZero, IsSuttle, IsOverLoad, IsBelowLoad and
            // tareWeight are not assigned in this class.
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", WeightOut.ToString());
            dictParams.Add("TareWeight", tareWeight.ToString());
            // ErrorMessage carries MessageOut, which this class never writes.
            dictParams.Add("ErrorMessage", MessageOut);
        }//GetScaleReturnParams();
    } //TCS_HX


}
