/*
 * Reads weights from a price-computing scale over a serial port, using the CalulateWeight contract
 * that the other scale drivers share. ScaleInit copies the port settings from a string array into
 * inherited fields. Open builds and opens a SerialPort from those fields. GetScaleReturnParams
 * drains whatever text the port has buffered, hands it to GetWeight to parse, and packs the flags
 * and weight into a dictionary of strings. Each public method first resets Messages and Returns
 * and sets them to a message and FAILED when something goes wrong, so callers check them after
 * each call; ScaleInit has to run before Open, and Open before any reading.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Concurrent;
using System.IO.Ports;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// UIControl switches off the zero, tare and clear-tare buttons, which matches that TScale
    /// overrides none of those commands and only listens to the stream.
    /// </summary>
    public class TScale : CalulateWeight
    {
        public string SaveData = "";

        /// <summary>
        /// Nothing is set up here; the port settings come only from ScaleInit.
        /// </summary>
        public TScale()
        {

        }

        /// <summary>
        /// Builds a fresh dictionary on each call with the default settings: COM1, 9600 baud, 8
        /// data bits, 1 stop bit and parity code "0", which ScaleInit maps to Parity.None. These
        /// named keys differ in order from ScaleInit's positional array, so the values have to be
        /// placed there as baud, data bits, port, stop bits, parity.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("WeighPort", "COM1");
            args.Add("BaudRate", "9600");
            args.Add("DataLength", "8");
            args.Add("StopLength", "1");
            args.Add("OddEven", "0");
            return args;
        }

        /// <summary>
        /// 显示界面控制组件
        /// </summary>
        /// <param name="ControlParams">控制参数</param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Flags are added as text to the caller's dictionary, and Dictionary.Add throws
            // ArgumentException on a key already present, so the caller must pass a dictionary
            // without these keys.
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
        /// ScaleInit 设置运行参数
        /// </summary>
        /// <param name="comParams">运行参数</param>
        public override void ScaleInit(string[] comParams)
        {
            // Status is reset first so that a failure from an earlier call does not outlive a
            // later successful one.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("TScale的ScaleInit：", "初始参数为空");
                Messages = "TScale的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                // comParams is positional: [0] baud rate, [1] data bits, [2] port name, [3]
                // stop-bit code, [4] parity code. A non-numeric baud or data-bit entry makes
                // Convert.ToInt32 throw FormatException, and fewer than five entries throw
                // IndexOutOfRangeException; both end in the catch with Returns set to FAILED.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                string stopbit = Convert.ToString(comParams[3].ToString());
                string paritybit = Convert.ToString(comParams[4].ToString());
                // Stop-bit codes map as 0 None, 1 One, 2 Two, 3 OnePointFive; any other text, such
                // as "1.5", falls to None.
                switch (stopbit)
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
                }
                // Parity codes map as 0 None, 1 Odd, 2 Even, 3 Mark, 4 Space, and unknown codes
                // give None; the default "0" therefore yields Parity.None.
                switch (paritybit)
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
            }
            catch (Exception ex)
            {
                // ex.ToString() includes the stack trace, so Messages can be long here.
                Km_ScaleLog.WriteLog("TScale", "ScaleInit: " + ex.ToString());
                Messages = "TScale的ScaleInit：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// Open 打开端口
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
                    // The port is built from the fields ScaleInit set, so Open uses whatever
                    // values those fields hold at this moment.
                    SerialPortCurrentInstance = new SerialPort(PortName, BaudRate, MyParity, DataBits, StopBits);
                    //窗口提供打开，之前有打开则跳过
                    SerialPortCurrentInstance.Open();
                    // IsOpened mirrors the port's own IsOpen flag, and both Close and later Open
                    // calls decide what to do from it.
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
                // This check is reached on both paths, so a port left closed reports FAILED even
                // when no exception occurred.
                if (!IsOpened)
                {
                    Messages = "TScale请求打开端口失败：" + this.PortName + this.BaudRate.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                // An exception from SerialPort.Open, such as UnauthorizedAccessException for a
                // port in use, skips this log line and goes to the catch.
                Km_ScaleLog.WriteLog("TScale", "请求打开端口状态：" + PortName + " " + BaudRate + " " + MyParity + " " + DataBits + " " + StopBits);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("TScale", "Open打开异常：" + ex.Message);
                Messages = "TScaleOpen打开异常：" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        ///Close 关闭端口
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Closing only happens while IsOpened is set, so a second Close does nothing;
                // IsOpened is then refreshed from the port's IsOpen.
                if (IsOpened)
                {
                    SerialPortCurrentInstance.Close();
                    IsOpened = SerialPortCurrentInstance.IsOpen;
                }
            }
            catch
            {
                // Only the IsOpened flag is logged here, not the exception text.
                Km_ScaleLog.WriteLog("TScale的关闭串口：", this.IsOpened.ToString());
                Messages = "TScale的关闭串口：" + this.IsOpened.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }



        /// <summary>
        /// 返回运行参数
        /// </summary>
        /// <param name="返回参数内容"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Weight stays 0 if the read or the parse throws, and the dictionary still gets all
            // eight keys, so the caller has to check Returns to tell a failure from an empty
            // scale.
            decimal Weight = 0;
            string resultValue = string.Empty;
            dictParams = new Dictionary<string, string>();
            try
            {
                // ReadExisting returns everything buffered without waiting, which may be several
                // frames or a partial one; on a port that is not open it throws
                // InvalidOperationException into the catch.
                resultValue = SerialPortCurrentInstance.ReadExisting();
                Km_ScaleLog.WriteLog("TScale的GetWeight.resultValue", "电子秤返回数据" + resultValue);
                // GetWeight also sets IsStable, IsZero and IsSuttle, which the dictionary entries
                // below read back.
                Weight = WeightOut = GetWeight(resultValue);
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("TScale", "GetScaleReturnParams: " + ex.ToString());
                Messages = "TScaleGetScaleReturnParams:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            dictParams.Add("Weight", Weight.ToString());
            // TareWeight reads the inherited tareWeight, which TScale itself never assigns.
            dictParams.Add("TareWeight", tareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// GetWeight  字符串拆分获取数据
        /// </summary>
        /// <param name="resultValue">原始数据字符串</param>
        /// <returns></returns>
        private decimal GetWeight(string resultValue)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // IsStable is cleared up front, so when no frame is found the result is 0 and
            // unstable, while IsZero and IsSuttle keep their earlier values.
            IsStable = false;
            decimal result = 0;
            #region
            /*************************
            [GS]
            [NT]
            [PV]
            ST,NT,+    1151.9kg
            OutMode:1151.9kg
             */
            #endregion
            if (string.IsNullOrEmpty(resultValue))
            {
                // An empty string is flagged FAILED and still parsed: it splits into one empty
                // piece that fails the frame test, so 0 comes back. A null string throws at Split,
                // and the catch returns 0.
                Km_ScaleLog.WriteLog("TScale的GetWeight.resultValue", "电子秤返回数据有问题" + resultValue);
                Messages = "TScale的GetWeight.resultValue电子秤返回数据有问题" + resultValue;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                // Splitting on '\r' leaves any '\n' at the start of the next piece; the Trim on
                // the first two fields removes it.
                string[] returnValues = resultValue.Split('\r');
                // Scanning from the last piece backward lets the newest complete frame win; a
                // trailing piece shorter than 15 characters, such as a frame cut off mid-read, is
                // passed over.
                for (int i = returnValues.Length - 1; i >= 0; i--)
                {
                    // Trace: "ST,NT,+    1151.9kg" has 19 characters and a comma, so it is
                    // accepted and splits into "ST", "NT" and "+    1151.9kg".
                    if (returnValues[i].Contains(',') && returnValues[i].Length >= 15)
                    {
                        string[] value = returnValues[i].ToString().Split(',');
                        // ST sets IsStable and NT sets IsSuttle; any other code in these fields
                        // clears the flag.
                        string state = value[0].Trim();
                        string isMount = value[1].Trim();
                        // Only digits, the decimal point and the minus sign are kept from the third
                        // field, so "+    1151.9kg" becomes "1151.9".
                        string weigh = new string(value[2].Where(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
                        IsStable = state == "ST" ? true : false;
                        // IsZero compares the filtered number with 0, so "+    0.0kg" filters to
                        // "0.0" and gives true.
                        IsZero = Convert.ToDecimal(weigh, CultureInfo.InvariantCulture) == 0 ? true : false;
                        IsSuttle = isMount == "NT" ? true : false;
                        if (string.IsNullOrEmpty(weigh))
                        {
                            break;
                        }
                        if (weigh.Contains("-"))
                        {
                            // Spaces are removed from negative values, for example "-    0.5"
                            // becoming "-0.5"; the filter above has already dropped them.
                            weigh = weigh.Replace(" ", "");
                        }
                        // InvariantCulture keeps '.' as the decimal separator whatever the
                        // machine's regional settings.
                        result = Convert.ToDecimal(weigh, CultureInfo.InvariantCulture);
                        // Stopping at the first frame found from the end means older frames in the
                        // same buffer are ignored.
                        break;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("TScale", "GetWeight: " + ex.ToString());
                Messages = "TScaleGetWeight:" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
                return 0;
            }
        }

        /// <summary>
        /// 静态属性 秤的类型名称
        /// </summary>
        public static string ScaleNameType = "台衡-JSC-AHW-15-计价秤*TScale";
        /// <summary>
        /// 电子秤说明
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n" +
            "2、波特率：9600\r\n" +
            "3、数据位：8位\r\n" +
            "4、停止位：1个\r\n" +
            "5、奇偶校验：无\r\n" + "注意：打印使用指令打印，可根据情况自行选择";
    }
}
