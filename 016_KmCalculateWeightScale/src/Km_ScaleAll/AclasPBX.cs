/*
 * Drives a scale through the native SensorDll_AI.dll library rather than a managed serial port.
 * ScaleInit stores baud rate, data bits and port name, and Open and Close pass them to the library
 * and track the result in isOpen. SendZero and SendTare each forward a single native call.
 * GetScaleReturnParams asks the library for a comma-separated reply, parses stability, weight,
 * zero and net flags from it, copies the weight into WeightOut and returns every value as a string
 * in a dictionary. ScaleInit, Open, Close, the weight read and the zero and tare calls each start
 * by resetting Messages and Returns, so those two only describe the most recent call.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;


namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class AclasPBX : CalulateWeight
    {
        /// <summary>
        /// Set from the boolean that __Open returns and cleared only when __Close reports success;
        /// Open and Close use it to skip the native call when the state already matches.
        /// </summary>
        public bool isOpen = false;

        #region SensorDll.dll     
        [DllImport("SensorDll_AI.dll", EntryPoint = "__Open")]
        private static extern bool __Open(string CommName, int BaudRate);
        [DllImport("SensorDll_AI.dll", EntryPoint = "__Close")]//关闭通讯线口
        private static extern bool __Close();

        /// <summary>
        /// Returns a pointer that GetScaleReturnParams reads as an ANSI string; for a zero pointer
        /// PtrToStringAnsi gives null, which is then handled like an empty reply.
        /// </summary>
        [DllImport("SensorDll_AI.dll", EntryPoint = "__GetWeight", CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr __GetWeight();
        [DllImport("SensorDll_AI.dll", EntryPoint = "__udeTare", CallingConvention = CallingConvention.StdCall)]
        private static extern int __udeTare();  //去皮
        [DllImport("SensorDll_AI.dll", EntryPoint = "__uCleart", CallingConvention = CallingConvention.StdCall)]
        private static extern bool __uCleart();  //自动去皮
        [DllImport("SensorDll_AI.dll", EntryPoint = "__SetCallBackFunc")]
        private static extern void __SetCallBackFunc(string funcId, SensorInfo funcInfo);//电子秤数据的回调

        /// <summary>
        /// Signature of the data callback that __SetCallBackFunc takes, carrying eleven values per
        /// notification.
        /// </summary>
        public delegate void SensorInfo(double NetWeight, double Tare, double Grossweight, int Mode, int DecimalDigit, int UnitChar, int OldAd, int FilterAd, int ZeroAd, int WeightAd, int flag);

        #endregion

        /// <summary>
        /// 顶尖PBX称保存configxml通迅参数
        /// </summary>
        /// <returns></returns>
        static public Dictionary<string, string> defaultArguments()
        {
            // Keys and values are both strings; ScaleInit in this class takes only baud rate, data
            // bits and port name from its own array argument.
            return new Dictionary<string, string>  {
                                                    { "WeighPort", "COM1"},
                                                    {"BaudRate","9600" },
                                                    {"DataLength","7"},
                                                    {"StopLength","1"},
                                                    {"OddEven","0"}
                                                  };
        }

        private string[] WeithUnit = new string[] {
            "公克"
            ,"公斤"
            ,"公吨"
            ,"分(香港)"
            ,"钱(香港)"
            ,"两(香港)"
            ,"斤(香港)"
            ,"担(香港)"
            ,"分(台湾)"
            ,"钱(台湾)"
            ,"两(台湾)"
            ,"斤(台湾)"
            ,"担(台湾)"
            ,"盎司"
            ,"磅"
            ,"千磅"};

        #region UI界面设置屏蔽无关按钮以及定义默认值
        /// <summary>
        /// UI界面设置
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            //重量显示
            ControlParams.Add("PanelWeightState", "true");
            // Dictionary.Add throws ArgumentException if the caller's dictionary already holds any
            // of these keys, so it must be passed in without them.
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
            // The tare labels are hidden, which matches GetScaleReturnParams reporting a tare of
            // 0.000 on every read.
            ControlParams.Add("lblTareWeight", "false");
            ControlParams.Add("lblNumTareWeight", "false");
            //屏蔽按键
            ControlParams.Add("btnRefWeight", "false");
            //启用按键
            ControlParams.Add("SendZero", "true");
            // SendZero and SendTare below both have native calls behind them, so their buttons are
            // turned on.
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "false");//false屏蔽CleanTare;
            //检测空闲间隔时间
            ControlParams.Add("Interval", "100");//检测网口空闲间隔时间
        }
        #endregion
        #region 初始化参数Init
        /// <summary>
        /// comParams获得通讯口COM1  比特率9600  数据位 7 停止位 1
        /// </summary>
        /// <param name="comParams"></param>
        public override void ScaleInit(string[] comParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("AclasPBX的ScaleInit：", "初始参数为空");
                Messages = "AclasPBX的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                // The array is positional: index 0 is the baud rate, 1 the data bits and 2 the
                // port name, e.g. {"9600","7","COM1"}. A non-numeric entry, a null element or an
                // array with fewer than three items throws and lands in the catch with FAILED.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                // Parity and stop bits are not read here.
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasPBX", "ScaleInit: " + ex.ToString());
                Messages = "AclasPBX的ScaleInit：" + ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #endregion
        #region 打开端口
        /// <summary>
        /// 打开电子秤
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // When the port is already open, the native call is skipped and the method reports
                // SUCCESS without touching the port.
                if (!isOpen)
                {
                    // isOpen takes the library's result directly, so after a failed open it stays
                    // false and a later Open tries again.
                    this.isOpen = __Open(this.PortName, this.BaudRate);
                    Km_ScaleLog.WriteLog("AclasPBX", "请求打开端口状态：" + isOpen.ToString() + PortName + BaudRate.ToString());
                    if (this.isOpen)
                    {
                        Messages = "";
                        Returns = ScaleFunctionReturnValue.SUCCESS;
                    }
                    else
                    {
                        Messages = "AclasPBX 请求打开端口失败,状态：" + isOpen.ToString() + PortName + BaudRate.ToString();
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasPBX", "请求打开端口状态问题：" + isOpen.ToString() + ex.Message);
                Messages = "AclasPBX请求打开端口状态问题:" + isOpen.ToString() + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #endregion
        #region 关闭端口
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Closing while not open does nothing and reports SUCCESS. isOpen is cleared only
                // when __Close returns true, so after a failed close a later Close calls the
                // library again.
                if (isOpen)
                {
                    if (__Close())
                    {
                        isOpen = false;
                        Km_ScaleLog.WriteLog("AclasPBX", "Close关闭成功");
                        Messages = "";
                        Returns = ScaleFunctionReturnValue.SUCCESS;
                    }
                    else
                    {
                        Messages = "AclasPBX关闭端口失败!";
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasPBX", "请求关闭端口状态问题：" + isOpen.ToString() + ex.Message);
                Messages = "AclasPBX请求关闭端口状态问题：" + isOpen.ToString() + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #endregion
        #region 获得检测完整数据
        /// <summary>
        /// 取重量
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // Tare, overload and underload are never read from the reply, so they are reported as
            // 0 and false on every call.
            decimal decimalTareWeight = 0;        //皮重
            decimal decimalWeight = 0;            //重量
            bool IsStable = false;                //检测称状态——正常
            bool IsZero = false;                  //检测称状态——净重=0
            bool IsSuttle = false;                //检测称状态——净重
            bool IsOverLoad = false;              //检测称状态——超重
            bool IsBelowLoad = false;             //检测称状态——欠载
            dictParams = new Dictionary<string, string>();
            string resultBytes = "";

            try
            {
                resultBytes = Marshal.PtrToStringAnsi(__GetWeight());
                if (!string.IsNullOrEmpty(resultBytes))
                {
                    // The reply is split on commas. Field 0 is the stability mark, fields 1 and 2
                    // are joined to form the weight, and field 4 is compared with "30". Field 3 is
                    // not read.
                    string[] strResults = resultBytes.Split(',');

                    //秤状态 稳定 or 不稳定
                    if (strResults[0].Replace(" ", "").ToString() == "S")
                    {
                        IsStable = true;
                    }
                    else
                    {
                        IsStable = false;
                    }
                    //重量
                    decimalWeight = Convert.ToDecimal(strResults[1].Replace(" ", "").ToString() + strResults[2].Replace(" ", "").ToString(), CultureInfo.InvariantCulture);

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
                    if (strResults[4].Replace(" ", "").ToString() == "30")
                    {
                        IsSuttle = true;
                    }
                    else
                    {
                        IsSuttle = false;
                    }
                }
            }
            catch (Exception ex)
            {
                string Ex = "异常:" + ex.Message.ToString();
                // The raw reply is included in the log text so that a malformed reply can be
                // inspected.
                string exception = "GetWeightFromScale 返回取重完整数据：" + resultBytes + Ex;
                Km_ScaleLog.WriteLog("AclasPBX", exception);
                Messages = exception;
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // This runs after the try/catch, so the caller gets all eight keys even when parsing
            // failed; in that case the weight is whatever was parsed before the failure, or 0.
            this.WeightOut = decimalWeight;

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // "f3" gives three decimals in the current culture, e.g. 1.25 becomes "1.250" and 0
            // becomes "0.000".
            dictParams.Add("Weight", decimalWeight.ToString("f3"));
            dictParams.Add("TareWeight", decimalTareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", this.MessageOut);
            if (Returns != ScaleFunctionReturnValue.FAILED)
            {
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
        }
        #endregion
        #region 清零
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Success depends only on the boolean that __uCleart returns.
                if (__uCleart())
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
                Km_ScaleLog.WriteLog("AclasPBX 调用SendZero异常：", ex.Message.ToString());
                Messages = "AclasPBX 调用SendZero异常：" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #endregion
        #region 去皮
        public override void SendTare(string rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // The int from __udeTare is not checked and rbuf is not used, so SUCCESS is
                // reported whenever the call does not throw.
                __udeTare();
                Messages = "去皮成功";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasPBX 调用SendZero异常：", ex.Message.ToString());
                Messages = "AclasPBX 调用SendZero异常：" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #endregion
        /// <summary>
        /// Two parts separated by '*': a display name, then the class name.
        /// </summary>
        public static string ScaleNameType = "顶尖-PBX-计价秤*AclasPBX";
        /// <summary>
        /// Help text whose lines are separated by \r\n.
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、其他设置无要求\r\n注意：打印使用指令打印，可根据情况自行选择";
    }
}
