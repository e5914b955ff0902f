/*
 * Drives a weighing scale through a native sensor library. ScaleInit stores baud rate, data bits
 * and port name from a positional array, and Open passes the stored port and baud to the native
 * open. GetScaleReturnParams reads a comma-separated text reading and turns it into a dictionary
 * of weight and status strings. The public isOpen field is the shared state: Open calls the native
 * open only while it is false, and Close calls the native close only while it is true. Every
 * public method first resets Messages to empty and Returns to SUCCESS and overwrites them on
 * failure, so callers read the outcome from those two members rather than from a return value.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class AclasTsx4_CS : CalulateWeight
    {
        /// <summary>
        /// True only after the native open reports success, until a native close reports success;
        /// Open and Close check it so the native calls are not repeated.
        /// </summary>
        public bool isOpen = false;
        /// <summary>
        /// Static display text for this scale type; the part after the asterisk equals this class's
        /// name.
        /// </summary>
        public static string ScaleNameType = "顶尖-AclasTsx4_CS-计价秤*AclasTsx4_CS";

        /// <summary>
        /// Every import binds an export of the same native library by explicit entry point, with
        /// ANSI strings and the stdcall convention; the C# names differ from the exported ones, so
        /// search by EntryPoint when tracing a call.
        /// </summary>
        [DllImport("SensorDll_tsx4.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "__Open")]
        private static extern bool open_tsx4(string pchar, int baudrate);

        [DllImport("SensorDll_tsx4.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "__Close")]
        private static extern bool close_tsx4();

        /// <summary>
        /// Two bindings share the __GetWeight export: this one lets the marshaller turn the
        /// returned char pointer into a string, while the IntPtr form below hands back the raw
        /// pointer, which GetScaleReturnParams converts itself with Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("SensorDll_tsx4.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "__GetWeight")]
        private static extern string getweight_tsx4();

        [DllImport("SensorDll_tsx4.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "__GetWeight")]
        private static extern IntPtr getweight_tsx4_ptr();

        [DllImport("SensorDll_tsx4.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "__Tare")]
        private static extern int tare_tsx4(string id);

        [DllImport("SensorDll_tsx4.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "__Zero")]
        private static extern int zero_tsx4(string id);

        [DllImport("SensorDll_tsx4.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, EntryPoint = "__SetUnitValue")]
        private static extern int SetUnitValue_tsx4(int value, string id);

        /// <summary>
        /// Default serial settings as string pairs, built fresh on each call so a caller may change
        /// its copy; ScaleInit takes its values from a positional array rather than from these
        /// keys.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>()
            {
                {
                    "WeighPort",
                    "COM1"
                },
                {
                    "BaudRate",
                    "9600"
                },
                {
                    "DataLength",
                    "8"
                },
                {
                    "StopLength",
                    "1"
                },
                {
                    "OddEven",
                    "0"
                }
            };
        }

        /// <summary>
        /// Adds this scale's UI settings to the caller's dictionary; Dictionary.Add throws
        /// ArgumentException on a duplicate key, so the dictionary passed in must not already hold
        /// any of these keys. The weight panel, buttons and weight labels are shown, while the
        /// zero, net and tare indicators are hidden, which matches GetScaleReturnParams always
        /// leaving those flags false and the tare at 0.
        /// </summary>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            ControlParams.Add("PanelWeightState", "false");
            ControlParams.Add("PanelWeightData", "true");
            ControlParams.Add("PanelWeightButton", "true");
            ControlParams.Add("lblWeightState", "false");
            ControlParams.Add("plStable", "false");
            ControlParams.Add("lblStable", "false");
            ControlParams.Add("plZero", "false");
            ControlParams.Add("lblZero", "false");
            ControlParams.Add("plSuttle", "false");
            ControlParams.Add("lblSuttle", "false");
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

        public override void ScaleInit(string[] comParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("AclasTsx4_CS的ScaleInit：", "初始参数为空", null);
                this.Messages = "AclasTsx4_CS的ScaleInit：初始参数为空";
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                // Parameters are positional: index 0 is the baud rate, 1 the data bits and 2 the
                // port name, so {"9600","8","COM1"} gives BaudRate 9600, DataBits 8 and PortName
                // COM1; a short array or non-numeric text throws inside the try and ends as FAILED
                // with the exception text in Messages.
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasTsx4_CS", "ScaleInit: " + ex.ToString(), null);
                this.Messages = "AclasTsx4_CS的ScaleInit：" + ex.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void Open()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // The guard makes repeated Open calls harmless: once open, the call returns with
                // the SUCCESS status set at the top and makes no native call.
                if (!this.isOpen)
                {
                    this.isOpen = open_tsx4(this.PortName, this.BaudRate);
                    // Port and baud are concatenated without a separator, so COM1 at 9600 is
                    // logged as COM19600.
                    Km_ScaleLog.WriteLog("AclasTsx4_CS", "请求打开端口状态：" + this.PortName + this.BaudRate.ToString(), null);
                    if (!this.isOpen)
                    {
                        this.Messages = "AclasTsx4_CS请求打开端口失败：" + this.PortName + this.BaudRate.ToString();
                        this.Returns = ScaleFunctionReturnValue.FAILED;
                    }
                    else
                    {
                        this.Messages = "AclasTsx4_CS请求打开端口成功：" + this.PortName + this.BaudRate.ToString();
                        this.Returns = ScaleFunctionReturnValue.SUCCESS;
                    }
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasTsx4_CS", "请求打开端口状态异常：" + this.isOpen.ToString() + ex.Message, null);
                this.Messages = "AclasTsx4_CS请求打开端口状态异常：" + this.isOpen.ToString() + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void Close()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            Km_ScaleLog.WriteLog("AclasTsx4_CS", "CloseBegin", null);
            try
            {
                if (this.isOpen)
                {
                    // The native close returns true on success, so isOpen drops to false only
                    // then; if it returns false the flag stays true and the next Close calls the
                    // native close again.
                    this.isOpen = !close_tsx4();
                    Km_ScaleLog.WriteLog("AclasTsx4_CS", "Close关闭成功", null);
                    this.Messages = "AclasTsx4_CS请求关闭端口成功";
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception ex)
            {
                // MessageOut is appended to rather than replaced, so close errors pile up after
                // earlier text until a successful weight read clears it.
                this.MessageOut = this.MessageOut + "\n请求关闭端口过程出错。\n错误原因：" + ex.Message;
                Km_ScaleLog.WriteLog("AclasTsx4_CS", "请求关闭端口异常" + ex.Message, null);
                this.Messages = "AclasTsx4_CS请求关闭端口异常：" + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            Km_ScaleLog.WriteLog("AclasTsx4_CS", "CloseEnd", null);
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal TareWeight = 0M;
            // -1 marks "no reading": the checks below treat a weight still equal to -1 as failure,
            // so a real reading of exactly -1 is also reported as an error.
            decimal weight = -1M;
            bool isStable = false;
            bool isZero = false;
            bool isSuttle = false;
            bool isOverLoad = false;
            bool isBelowLoad = false;
            string source = string.Empty;
            string str = string.Empty;
            dictParams = new Dictionary<string, string>();
            try
            {
                // The raw pointer is converted here; a null pointer yields a null string, Split
                // then throws, and the catch only logs it while weight stays -1.
                source = Marshal.PtrToStringAnsi(AclasTsx4_CS.getweight_tsx4_ptr());
                string[] strArray = source.Split(',');
                if (!string.IsNullOrWhiteSpace(source.ToString()))
                {
                    // The reading is comma-separated: field 0 is the stability flag, field 1 the
                    // sign and field 2 the magnitude, parsed with the invariant culture so a dot
                    // is the decimal separator. For S,-,0.125 the weight is -0.125 and isStable is
                    // true; any field 0 other than S gives false, and too few fields throw
                    // IndexOutOfRangeException into the catch.
                    if (strArray[1] == "-")
                        weight = 0.0M - Convert.ToDecimal(strArray[2], CultureInfo.InvariantCulture);
                    else
                        weight = Convert.ToDecimal(strArray[2], CultureInfo.InvariantCulture);
                    isStable = strArray[0] == "S";
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasTsx4_CS", "GetWeightFromScale的GetWeight方法，电子秤称重：" + source + ex.Message, null);
            }
            // On success MessageOut is cleared; on failure the hint is appended, so several failed
            // reads in a row leave the hint repeated in ErrorMessage.
            if (weight != -1M)
                this.MessageOut = string.Empty;
            else
            {
                str = "\n请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";
                this.MessageOut += str;
                this.Messages = "AclasTsx4_CS请求获取称重商品重量过程出错，请检查串口连接是否正确或电子秤类型选择正确。";
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
            // Only IsStable and Weight come from the device; the other flags stay false and
            // TareWeight stays 0. Weight is formatted with the current culture, unlike the
            // invariant parse above.
            dictParams.Add("IsStable", isStable.ToString());
            dictParams.Add("IsZero", isZero.ToString());
            dictParams.Add("IsSuttle", isSuttle.ToString());
            dictParams.Add("IsOverLoad", isOverLoad.ToString());
            dictParams.Add("IsBelowLoad", isBelowLoad.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", TareWeight.ToString());
            dictParams.Add("ErrorMessage", this.MessageOut);
            if (weight != -1M)
            {
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
        }

        /// <summary>
        /// rbuf is not passed on; the native tare gets a fixed id string and its int result is
        /// discarded, so only an exception from the call sets FAILED.
        /// </summary>
        public override void SendTare(string rbuf)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                AclasTsx4_CS.tare_tsx4("1234");
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                this.Messages = "AclasTsx4_CS去皮异常:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// Same pattern as SendTare: fixed id string, result discarded, and FAILED only when the
        /// call throws.
        /// </summary>
        public override void SendZero()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                AclasTsx4_CS.zero_tsx4("1234");
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                this.Messages = "AclasTsx4_CS清零异常:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
    }
}
