/*
 * Drives a PC scale through a native library using P/Invoke. ScaleInit keeps the baud rate, data
 * bits and port name. Open and Close call the library's __Open and __Close and track the result in
 * the class's own isOpen flag. GetScaleReturnParams polls the library for a comma-separated
 * reading and splits it into stability, weight, zero and net-weight values. Zero and tare commands
 * go straight to library functions, and the last weight read is copied into the inherited
 * WeightOut.
 */
using System;
using System.Globalization;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class AclasTsx4 : CalulateWeight
    {
        public static string ScaleNameType = "顶尖-AclasTsx4-PC秤*AclasTsx4";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、其他设置无要求\r\n注意：打印使用指令打印，可根据情况自行选择";

        public bool isOpen = false;
        
        #region 顶尖专属DLL调用
        /// <summary>
        /// No CallingConvention is named here, so __Open and __Close use the default Winapi
        /// convention, while the later imports state StdCall explicitly.
        /// </summary>
        [DllImport("AclasTsx4.dll", EntryPoint = "__Open")]
        private extern static bool __Open(string CommName, int BaudRate);
        [DllImport("AclasTsx4.dll", EntryPoint = "__Close")]
        private extern static bool __Close();
        /// <summary>
        /// The same export is declared twice. With the string form, the marshaller would free the
        /// returned buffer. GetScaleReturnParams uses the IntPtr form and copies the text with
        /// Marshal.PtrToStringAnsi, leaving the buffer to the library.
        /// </summary>
        [DllImport("AclasTsx4.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "__GetWeight")]
        private extern static string __GetWeight();
        [DllImport("AclasTsx4.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "__GetWeight")]
        private extern static IntPtr __GetWeightPtr();
        [DllImport("AclasTsx4.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "__udeTare")]
        private extern static int __udeTare();
        [DllImport("AclasTsx4.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "__uCleart")]
        private extern static bool __uCleart();
        

        
        /// <summary>
        ///重量称返回值：
        /// 
        ///NetWeight：净重；
        ///Tare：去皮重量；
        ///Grossweight：毛重；
        ///Mode：工作模式：01表明称处于计量模式；
        ///        02表明称处于计数模式；
        ///        03表明称处于百分比计价模式；
        ///DecimalDigit：小数点：0 代表 dp0, 1 代表 dp1, 2 代表 dp2, 3 代表 dp3 ,4 代表 dp4, 5 代表 dp5, 6 代表 dp6；
        ///UnitChar：重量单位：0 公克，1 公斤，2 公吨，3 分(香港), 4 钱(香港), 5 两(香港), 6 斤(香港), 7 担(香港), 8 分(台湾), 9 钱(台湾), 10 两(台湾), 11 斤(台湾), 12 担(台湾), 13 盎司, 14 磅, 15 千磅；
        ///OldAd:老ＡＤ
        ///FilterAd:滤波ＡＤ
        ///ZeroAd:零点ＡＤ
        ///WeightAd:重量ＡＤ
        ///flag:标志字节
        /// </summary>
        public delegate void SensorInfo(double NetWeight
            , double Tare
            , double Grossweight
            , Int32 Mode
            , Int32 DecimalDigit
            , Int32 UnitChar
            , Int32 OldAd
            , Int32 FilterAd
            , Int32 ZeroAd
            , Int32 WeightAd
            , Int32 flag
            );
        /// <summary>
        /// A delegate handed to native code must stay referenced from managed code for as long as
        /// the library may call it. Otherwise the garbage collector can collect it, and a later
        /// callback would reach freed memory.
        /// </summary>
        [DllImport("AclasTsx4.dll", EntryPoint = "__SetCallBackFunc")]
        private extern static void __SetCallBackFunc(string funcId, SensorInfo funcInfo);

        /// <summary>
        /// Index i holds the name for UnitChar code i from the list above, from 0 for grams up to
        /// 15.
        /// </summary>
        private string[] WeithUnit =new string[] {"公克", "公斤", "公吨", "分(香港)", "钱(香港)", "两(香港)", "斤(香港)", "担(香港)", "分(台湾)", "钱(台湾)", "两(台湾)", "斤(台湾)", "担(台湾)", "盎司", "磅", "千磅"};
        public string SaveData = "";

        #region 打印用
        [DllImport("AclasTsx4.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "__udeWeight")]
        private extern static string __udeWeight();
        [DllImport("AclasTsx4.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "__udeWeight")]
        private extern static IntPtr __udeWeightPtr();
        #endregion

        /// <summary>
        /// Imported from a second native library, which must also be loadable when this function is
        /// called.
        /// </summary>
        [DllImport("DJChangeProtocol.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "__ChangeProtocol")]
        private extern static bool __ChangeProtocol(ushort value);

        #endregion

        #region  电子秤实现规范
        /// <summary>
        /// Only baud rate, data bits and port name are read by ScaleInit, and __Open takes just
        /// port name and baud rate. The stop and parity entries never reach the device.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>
            {
                { "WeighPort",  "COM1"},
                { "BaudRate",   "9600"},
                { "DataLength", "7"},
                { "StopLength", "1"},//只能设置为1
                { "OddEven",    "0"}
            };
        }

        //初始化界面状态
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Add throws if ControlParams already has any of these keys. Unlike the other scales,
            // the zero and tare buttons are enabled here and Interval is "100".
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
            ControlParams.Add("Interval", "100");
        }

        //模块1:电子秤初始化
        public override void ScaleInit(string[] comParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            // Execution continues after a null array; the first index in the try block throws, and
            // the catch leaves Returns FAILED.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("AclasTsx4的ScaleInit：", "初始参数为空");
                this.Messages = "AclasTsx4的ScaleInit：初始参数为空";
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                //根据传入的comParams，设置称的初始化属性
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());                
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasTsx4", "ScaleInit: " + ex.ToString());
                this.Messages = "AclasTsx4的ScaleInit：" + ex.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        //模块2:打开端口
        public override void Open()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Opening is tried only while isOpen is false, so a failed __Open can be retried.
                // A second Open after success does nothing and returns SUCCESS with an empty
                // message.
                if (!isOpen)
                {
                    isOpen = __Open(this.PortName, this.BaudRate);
                    if (!isOpen)
                    {
                        this.Messages = "AclasTsx4请求打开端口失败：" + this.PortName + this.BaudRate.ToString();
                        this.Returns = ScaleFunctionReturnValue.FAILED;
                    }
                    else
                    {
                        this.Messages = "AclasTsx4请求打开端口成功：" + this.PortName + this.BaudRate.ToString();
                        this.Returns = ScaleFunctionReturnValue.SUCCESS;
                    }                    
                    Km_ScaleLog.WriteLog("AclasTsx4:", "请求打开端口状态：" + isOpen.ToString()+this.PortName + this.BaudRate.ToString());
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasTsx4", "请求打开端口状态问题：" + isOpen.ToString()+ex.Message);
                this.Messages = "AclasTsx4请求打开端口状态异常：" + isOpen.ToString()+ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }        
        }

        //模块3:关闭端口
        public override void Close()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (isOpen)
                {
                    // The bool from __Close is ignored, so isOpen becomes false even if the
                    // library reports a failure.
                    __Close();
                    isOpen = false;
                    Km_ScaleLog.WriteLog("AclasTsx4", "Close关闭成功");
                    this.Messages = "AclasTsx4请求关闭端口成功";
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasTsx4", "请求关闭端口状态问题：" + isOpen.ToString()+ex.Message);
                this.Messages = "AclasTsx4请求打开端口异常：" + isOpen.ToString() + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            } 
        }

        //模块6:获取电子秤指定数据
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal tareWeight;
            tareWeight = 0;
            Decimal scaleWeight;
            scaleWeight = 0;
            bool isStable;
            isStable = false;
            bool isZero;
            isZero = false;
            bool isSuttle;
            isSuttle = false;
            bool isOverLoad;
            isOverLoad = false;
            bool isBelowLoad;
            isBelowLoad = false;
            dictParams = new Dictionary<string, string>();
            // The reading needs at least five comma-separated fields. Field 0 is the stability
            // mark, fields 1 and 2 are joined without spaces to form the number, and field 4
            // decides the net flag. For "S,-,1.250,kg,30", isStable is true, "-" and "1.250" join
            // to -1.250, and isSuttle is true. With fewer than five fields, the values parsed
            // before the missing index stay set. The catch reports FAILED, but that partial weight
            // is still returned.
            string str = "";
            try
            {
                str = Marshal.PtrToStringAnsi(__GetWeightPtr());
                // When the first query yields null or only whitespace, the second export is asked.
                // If that also yields null or an empty string, every value stays at its default
                // and Returns stays SUCCESS.
                if (string.IsNullOrWhiteSpace(str))
                {
                    str = Marshal.PtrToStringAnsi(__udeWeightPtr());
                }
                if (!string.IsNullOrEmpty(str))
                {
                    string[] fields = str.Split(new char[] { ',' });
                    // Spaces are removed first, so " S " also counts as stable; any other mark
                    // means unstable.
                    if (fields[0].Replace(" ", "").ToString() == "S")
                    {
                        isStable = true;
                    }
                    else
                    {
                        isStable = false;
                    }
                    scaleWeight = Convert.ToDecimal(string.Concat(fields[1].Replace(" ", "").ToString(), fields[2].Replace(" ", "").ToString()), CultureInfo.InvariantCulture);
                    // Decimal equality ignores trailing zeros, so 0.000 also counts as zero.
                    if (scaleWeight == new decimal(0))
                    {
                        isZero = true;
                    }
                    else
                    {
                        isZero = false;
                    }
                    if (fields[4].Replace(" ", "").ToString() == "30")
                    {
                        isSuttle = true;
                    }
                    else
                    {
                        isSuttle = false;
                    }
                    this.Messages = "";
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception exception)
            {
                string exMessage = "异常:" + exception.Message.ToString();
                string strError = string.Concat("GetWeightFromScale 返回取重完整数据：", str, exMessage);
                Km_ScaleLog.WriteLog("AclasTsx4", strError);
                this.Messages = "AclasTsx4 GetWeightFromScale 返回取重完整数据：" + str + exMessage;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            // Set on every path, so a failed read stores 0 or the partial weight parsed before the
            // error.
            this.WeightOut = scaleWeight;
            dictParams.Add("IsStable", isStable.ToString());
            dictParams.Add("IsZero", isZero.ToString());
            dictParams.Add("IsSuttle", isSuttle.ToString());
            dictParams.Add("IsOverLoad", isOverLoad.ToString());
            dictParams.Add("IsBelowLoad", isBelowLoad.ToString());
            // The "f3" format gives three decimals with the current culture's separator, so 1.25
            // is reported as "1.250".
            dictParams.Add("Weight", scaleWeight.ToString("f3"));
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        //模块8:清零
        public override void SendZero()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Neither the returned bool nor isOpen is checked; only an exception, such as a
                // missing library, sets FAILED.
                __uCleart();
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                this.Messages = "AclasTsx4清零异常:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        //模块7:去皮
        public override void SendTare(string rbuf)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Same pattern as SendZero; the int that __udeTare returns is ignored.
                __udeTare();
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                this.Messages = "AclasTsx4去皮异常:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        #endregion
    
    }
}
