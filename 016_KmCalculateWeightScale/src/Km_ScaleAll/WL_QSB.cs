/*
 * Drives a scale through the native SensorDll.dll library. ScaleInit stores baud rate, data bits
 * and port name, Open and Close pass them to the library and keep the outcome in IsOpen, and
 * SendZero and SendTare succeed only when the library returns 1. GetScaleReturnParams fetches a
 * comma-separated reply through __udeWeight, derives stability, weight, zero and net flags from
 * it, copies the weight into WeightOut and returns all values as strings. The static helpers
 * SetProtecol and SetUnit call the library directly without looking at IsOpen. Every instance
 * operation except UIControl resets Messages and Returns at its start, so they report only the
 * latest call.
 */
using System;
using System.Globalization;
using System.Text;
using System.IO.Ports;
using System.Collections.Generic;
using System.Runtime.InteropServices;



namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class WL_QSB : CalulateWeight
    {
        /// <summary>
        /// Holds the boolean from __Open and is cleared only after __Close returns true; Open and
        /// Close skip the library when it already matches the wanted state.
        /// </summary>
        private bool IsOpen = false;

        #region SensorDll.dll
        [DllImport("SensorDll.dll", EntryPoint = "__Open", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern bool __Open(string CommName, int BaudRate);
        [DllImport("SensorDll.dll", EntryPoint = "__Close")]
        private static extern bool __Close();

        /// <summary>
        /// The return value is declared as string, so the marshaller converts it.
        /// GetScaleReturnParams uses __udeWeight instead and converts the returned pointer itself
        /// with PtrToStringAnsi.
        /// </summary>
        [DllImport("SensorDll.dll", EntryPoint = "__GetWeight")]
        private static extern string __GetWeight();

        [DllImport("SensorDll.dll", EntryPoint = "__GetWeightEx")]
        private static extern bool __GetWeightEx(ref StringBuilder ret);

        [DllImport("SensorDll.dll", EntryPoint = "__Weight")]
        private static extern bool __Weight(string Id);

        [DllImport("SensorDll.dll", EntryPoint = "__udeWeight")]
        private static extern IntPtr __udeWeight();

        /// <summary>
        /// Called by SetUnit with a QSBUnit value cast to UInt16.
        /// </summary>
        [DllImport("SensorDll.dll", EntryPoint = "__SetUnitValue")]
        private static extern bool __SetUnitValue(UInt16 value, string Id);//设置单位  kg,g,lb,oz

        [DllImport("SensorDll.dll", EntryPoint = "__Zero")]
        private static extern bool __Zero(string Id);//清零
        [DllImport("SensorDll.dll", EntryPoint = "__Tare")]
        private static extern bool __Tare(string Id);//去皮

        [DllImport("SensorDll.dll", EntryPoint = "__SetCallBackFunc")]
        private static extern void __SetCallBackFunc(string funcId, Delegate funcInfo);//电子秤数据返回

        /// <summary>
        /// Reached only through SetProtecol, which lets through just the values 1, 2 and 3.
        /// </summary>
        [DllImport("SensorDll.dll", EntryPoint = "__ChangeProtocol")]
        private static extern bool __ChangeProtocol(UInt16 value);//设置通讯协议

        [DllImport("SensorDll.dll", EntryPoint = "__EnumUsbDeviceStr")]
        private static extern bool __EnumUsbDeviceStr(ref StringBuilder devs); //查询USB设备
        [DllImport("SensorDll.dll", EntryPoint = "__SetCommMode")]
        private static extern bool __SetCommMode(UInt16 iMode);//设置设备通讯模式
        [DllImport("SensorDll.dll", EntryPoint = "__SetUsbDeviceStr")]
        private static extern bool __SetUsbDeviceStr(string sDev); //设置Usb设备

        [DllImport("SensorDll.dll", EntryPoint = "__udeTare", CallingConvention = CallingConvention.StdCall)]
        private static extern int __udeTare();  //去皮

        /// <summary>
        /// In this library the entry point is declared as returning int, and SendZero treats 1 as
        /// success and every other value as failure.
        /// </summary>
        [DllImport("SensorDll.dll", EntryPoint = "__uCleart", CallingConvention = CallingConvention.StdCall)]
        private static extern int __uCleart();  //自动去皮
        #endregion


        /// <summary>
        /// WL_QSB沃立青松柏智能电子秤
        /// </summary>
        /// <returns></returns>
        static public Dictionary<string, string> defaultArguments()
        {
            // Uses the same five keys as the other scale classes, defaulting to COM2 at 9600 baud
            // with seven data bits, all as strings.
            return new Dictionary<string, string>{
                                                    { "WeighPort", "COM2"},
                                                    {"BaudRate","9600" },
                                                    {"DataLength","7"},
                                                    {"StopLength","1"},
                                                    {"OddEven","0"}
                                                  };
        }

        /// <summary>
        /// Reads the positional array, where index 0 is the baud rate, 1 the data bits and 2 the
        /// port name, e.g. {"9600","7","COM2"}. Non-numeric text, a null element or fewer than
        /// three items throws, and the catch sets FAILED with the exception text. Parity and stop
        /// bits are not read.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("沃立青松柏智能电子秤初始化：", "初始参数为空");
                Messages = "沃立青松柏智能电子秤初始化：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("WL_QSB", "ScaleInit: " + ex.ToString());
                Messages = "沃立青松柏智能电子秤初始化错误：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// Fills the caller's dictionary with string flags: weight panels and the stability, zero
        /// and net indicators on; tare labels and the refresh button off; zero and tare buttons on;
        /// clear-tare off; and an Interval of 100. Dictionary.Add throws ArgumentException if any
        /// of these keys is already present.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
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
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "false");
            ControlParams.Add("Interval", "100");//检测网口空闲间隔时间
        }

        /// <summary>
        /// 打开电子秤
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // When already open, no native call is made and SUCCESS is reported.
                if (!IsOpen)
                {
                    // A failed open leaves IsOpen false, so a later Open retries with the same
                    // PortName and BaudRate.
                    this.IsOpen = __Open(this.PortName, this.BaudRate);
                    Km_ScaleLog.WriteLog("WL_QSB", "请求打开端口状态：" + IsOpen.ToString() + PortName + BaudRate.ToString());
                    if (this.IsOpen)
                    {
                        Messages = "";
                        Returns = ScaleFunctionReturnValue.SUCCESS;
                    }
                    else
                    {
                        Messages = "WL_QSB 请求打开端口失败,状态：" + IsOpen.ToString() + PortName + BaudRate.ToString();
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("WL_QSB", "打开端口失败：" + IsOpen.ToString() + ex.Message);
                Messages = "WL_QSB打开端口失败:" + IsOpen.ToString() + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 关闭电子称
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Closing while not open is a no-op reporting SUCCESS. A false result from __Close
                // keeps IsOpen true, so a later Close tries again.
                if (IsOpen)
                {
                    if (__Close())
                    {
                        IsOpen = false;
                        Km_ScaleLog.WriteLog("WL_QSB", "Close关闭成功");
                        Messages = "";
                        Returns = ScaleFunctionReturnValue.SUCCESS;
                    }
                    else
                    {
                        Messages = "WL_QSB关闭端口失败!";
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("WL_QSB", "关闭端口失败：" + IsOpen.ToString() + ex.Message);
                Messages = "WL_QSB关闭端口失败：" + IsOpen.ToString() + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 取重量
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal decimalTareWeight = 0;
            decimal decimalWeight = 0;
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;
            dictParams = new Dictionary<string, string>();
            string resultBytes = "";
            try
            {
                // PtrToStringAnsi gives null for a zero pointer, which the check below treats the
                // same as an empty string.
                resultBytes = Marshal.PtrToStringAnsi(__udeWeight());
                if (string.IsNullOrEmpty(resultBytes))
                {
                    Km_ScaleLog.WriteLog("WL_QSB", "__GetWeightEx取重返回结果失败！");
                    Messages = "沃立青松柏智能电子秤取重失败！";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                // A well-formed reply has exactly five comma-separated fields: the stability mark,
                // two parts of the weight, an unread field, and field 4 (held in OptUnit), which
                // decides the net flag.
                string[] strResults = resultBytes.Split(',');
                if (strResults.Length != 5)
                {
                    Km_ScaleLog.WriteLog("WL_QSB", "__GetWeightEx取重返回结果不正确:" + resultBytes.ToString());
                    Messages = "沃立青松柏智能电子秤返回结果不正确！";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
                string OptCode1 = strResults[0];//操作码1
                string OptCode2 = strResults[1];//操作码2
                string OptCode3 = strResults[2];//操作码3
                string OptUnit = strResults[4];//单位


                //秤状态 稳定 or 不稳定
                if (OptCode1.Trim() == "S")
                {
                    IsStable = true;
                }
                else
                {
                    IsStable = false;
                }
                //重量
                decimalWeight = Convert.ToDecimal(OptCode2.Trim() + OptCode3.Trim(), CultureInfo.InvariantCulture);

                //净重为 0
                if (decimalWeight == 0)
                {
                    IsZero = true;
                }
                else
                {
                    IsZero = false;
                }
                //是否为净重
                if (OptUnit.Trim() == "30")
                {
                    IsSuttle = true;
                }
                else
                {
                    IsSuttle = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception ends parsing here, such as a FormatException from the weight or an
                // IndexOutOfRangeException from a short reply. Flags and the weight set before the
                // failing line keep their values.
                string ExceptionString = "GetWeightFromScale 返回取重完整数据异常：" + ex.Message.ToString();
                Km_ScaleLog.WriteLog("WL_QSB", ExceptionString);
                Messages = ExceptionString;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            // This runs on every path, so the dictionary holds the same eight keys whether or not
            // the read failed.
            this.WeightOut = decimalWeight;
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // "f3" gives three decimals in the current culture, e.g. 2.5 becomes "2.500".
            dictParams.Add("Weight", decimalWeight.ToString("f3"));
            dictParams.Add("TareWeight", decimalTareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        /// <summary>
        /// 清零
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // The library signals success with 1; any other value gives FAILED with a message.
                if(__uCleart()==1)
                {
                    Messages = "清零成功";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                else
                {
                    Messages = "调用SendZero失败!";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("WL_QSB 调用SendZero异常：", ex.Message.ToString());
                Messages = "WL_QSB 调用SendZero异常：" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 去皮
        /// </summary>
        /// <param name="rbuf"></param>
        public override void SendTare(string rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // rbuf is not passed on; the tare depends only on __udeTare returning 1.
                if(__udeTare() == 1)
                {
                    Messages = "去皮成功";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                else
                {
                    Messages = "调用SendTare失败!";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("WL_QSB 调用SendZero异常：", ex.Message.ToString());
                Messages = "WL_QSB 调用SendZero异常：" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 设置通讯协议
        /// </summary>
        /// <param name="val">1 || 自动识别</param>
        /// <param name="val">2 || 等于105、BFWM</param>
        /// <param name="val">3 || 台湾协议</param>
        /// <returns/>
        static private bool SetProtecol(ushort val = 1)
        {
            //通讯协议
            //1 || 自动识别
            //2 || 等于105、BFWM
            //3 || 台湾协议
            if (val == 1 | val == 2 | val == 3)
                return __ChangeProtocol(val);

            // Values outside 1 to 3, including 0 and the default-free cases, return false without
            // calling the library. The single | is a non-short-circuit OR, which gives the same
            // result here as ||.
            return false;
        }

        private string[] WeithUnit = new string[] { "公斤", "克", "港斤", "港两", "台斤", "台两", "磅", "盎司" };

        /// <summary>
        /// 设置单位
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static bool SetUnit(QSBUnit unit = QSBUnit.Kg)
        {
            // The QSBUnit value is cast to ushort and sent with a fixed id string; the library's
            // boolean is returned unchanged and IsOpen is not checked first.
            return __SetUnitValue((ushort)unit, "1234"); //设置单位
        }

        /// <summary>
        /// A display name and the class name, separated by '*'.
        /// </summary>
        public static string ScaleNameType = "沃立青松柏智能电子秤*WL_QSB";

        /// <summary>
        /// Help text whose lines are separated by \r\n.
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM2，可根据情况自行选择\r\n2、波特率：9600\r\n3、其他设置无要求";
    }
}
