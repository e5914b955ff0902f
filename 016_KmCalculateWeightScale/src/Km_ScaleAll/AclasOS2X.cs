/*
 * Reads a price-computing scale through native functions exported by SensorDll.dll, which handles
 * the serial port itself. ScaleInit stores the baud rate, data bits and port name, and Open passes
 * the port name and baud rate to the DLL. GetScaleReturnParams fetches a comma-separated reply and
 * parses a stability flag, the weight and a net flag from it. SendZero and SendTare call the DLL's
 * zero and tare functions, and Close shuts the DLL's port. The isOpen flag is the only state kept
 * between calls, and it decides whether Open and Close reach the DLL at all.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
   public class AclasOS2X : CalulateWeight
    {
        /// <summary>
        /// Tracks the DLL's port state. Open skips __Open while it is true, and Close clears it
        /// only when __Close reports success, so a failed close can be retried.
        /// </summary>
        public bool isOpen = false;
        /// <summary>
        /// The port name is marshaled as an ANSI string; the call returns true when the DLL has
        /// opened the port.
        /// </summary>
        [DllImport("SensorDll.dll", EntryPoint = "__Open", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern bool __Open(string CommName, int BaudRate);
        [DllImport("SensorDll.dll", EntryPoint = "__Close")]
        private static extern bool __Close();
        /// <summary>
        /// Declared as IntPtr rather than string, so Marshal.PtrToStringAnsi copies the reply and
        /// the marshaler does not try to free the DLL's buffer.
        /// </summary>
        [DllImport("SensorDll.dll", EntryPoint = "__GetWeight")]
        private static extern IntPtr __GetWeight();
        /// <summary>
        /// Both functions return an int. SendZero treats 1 from __uCleart as success, while
        /// SendTare does not read the result of __udeTare.
        /// </summary>
        [DllImport("SensorDll.dll", EntryPoint = "__udeTare", CallingConvention = CallingConvention.StdCall)]
        private static extern int __udeTare();
        [DllImport("SensorDll.dll", EntryPoint = "__uCleart", CallingConvention = CallingConvention.StdCall)]
        private static extern int __uCleart();

        private string[] WeithUnit = new string[] { "公克", "公斤", "公吨", "分(香港)", "钱(香港)", "两(香港)", "斤(香港)", "担(香港)", "分(台湾)", "钱(台湾)", "两(台湾)",
            "斤(台湾)", "担(台湾)", "盎司", "磅", "千磅" };

        /// <summary>
        /// Display text and class name joined by '*'.
        /// </summary>
        public static string ScaleNameType = "顶尖-Os2x-计价秤*AclasOS2X";
        /// <summary>
        /// Setup tips shown to the user: the port defaults to COM1 and can be changed, the baud
        /// rate is 9600, and no other settings are needed.
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n" +
       "2、波特率：9600\r\n" +
       "3、其他设置无要求\r\n" +
       "注意：打印使用指令打印，可根据情况自行选择";

        /// <summary>
        /// Returns a new dictionary on each call. Of these values, Open passes only the port and
        /// baud rate to the DLL.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>() {
                {"WeighPort","COM1"},
                {"BaudRate","9600"},
                {"DataLength","7"},
                {"StopLength","1"},
                {"OddEven","0"}
            };
        }

        /// <summary>
        /// Unlike ACLASTSX3, this shows the status panel with the stable, zero and net indicators
        /// that GetScaleReturnParams fills, and it enables the zero and tare buttons; Interval is
        /// 100. Add throws if a key is already present.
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
            ControlParams.Add("Interval", "100");
        }

        /// <summary>
        /// Same parameter order as ACLASTSX3: baud rate, data bits, port name. A null array first
        /// sets FAILED; indexing it then throws, and the catch block replaces the message with the
        /// exception text.
        /// </summary>
        public override void ScaleInit(string[] comParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("AclasOs2x的ScaleInit：", "初始参数为空");
                this.Messages = "AclasOs2x的ScaleInit：初始参数为空" ;
                this.Returns = ScaleFunctionReturnValue.FAILED ;
            }
            try
            {
                this.BaudRate = Convert.ToInt32(comParams[0].ToString());
                this.DataBits = Convert.ToInt32(comParams[1].ToString());
                this.PortName = Convert.ToString(comParams[2].ToString());
                this.Messages = "";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasOs2x", "ScaleInit: " + ex.ToString());
                this.Messages = "AclasOs2x的ScaleInit：" + ex.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void Open()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A port that is already open is left alone, and the call reports SUCCESS with no
                // message.
                if (isOpen == false)
                {
                    // The DLL's result is assigned directly, so a false return leaves isOpen false
                    // and the next Open tries again.
                    isOpen = __Open(PortName, BaudRate);
                    Km_ScaleLog.WriteLog("AclasOs2x", "请求打开端口状态：" + isOpen + PortName + BaudRate);
                    if (isOpen == true)
                    {
                        this.Messages = "";
                        this.Returns = ScaleFunctionReturnValue.SUCCESS;
                    }
                    else
                    {
                        this.Messages = "AclasOs2x 请求打开端口失败,状态：" + isOpen + PortName + BaudRate;
                        this.Returns = ScaleFunctionReturnValue.FAILED;
                    }
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasOs2x", "请求打开端口状态问题：" + isOpen + ex.Message);
                this.Messages = "AclasPBX请求打开端口状态问题:" + isOpen + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void Close()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                if (isOpen == true)
                {
                    if (__Close() == true)
                    {
                        isOpen = false;
                        Km_ScaleLog.WriteLog("AclasOs2x", "Close关闭成功");
                        this.Messages = "";
                        this.Returns = ScaleFunctionReturnValue.SUCCESS;
                    }
                    else
                    {
                        this.Messages = "AclasOs2x关闭端口失败!";
                        this.Returns = ScaleFunctionReturnValue.FAILED;
                    }
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasOs2x", "请求关闭端口状态问题：" + isOpen + ex.Message);
                this.Messages = "AclasOs2x请求关闭端口状态问题：" + isOpen + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            //商品数据初始化
            decimal tareWeight = 0;
            // Starts at 0. An empty reply, or a reply whose weight fails to parse, therefore
            // reports 0.000 with IsZero False, because IsZero is set only after a successful
            // parse.
            decimal weightOut = 0;
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;

            dictParams = new Dictionary<string, string>();
            string retString = "";
            try
            {
                // The reply is split on commas and needs at least five fields. A shorter reply
                // throws IndexOutOfRangeException at the first missing index and lands in the
                // catch block, keeping any flags already set.
                retString = Marshal.PtrToStringAnsi(__GetWeight());
                if (!string.IsNullOrEmpty(retString))
                {
                    string[] data = retString.Split(',');
                    // Spaces are removed from each field before it is compared; field 0 equal to
                    // "S" marks the reading stable, and anything else marks it unstable.
                    if (data[0].Replace(" ", "").ToString() == "S")
                    {
                        IsStable = true;
                    }
                    else
                    {
                        IsStable = false;
                    }
                    // Fields 1 and 2 are joined and parsed with the invariant culture, so '.' is
                    // the decimal separator whatever the PC's locale. For fields "-" and " 1.250",
                    // the joined text "-1.250" gives -1.250.
                    weightOut = Convert.ToDecimal(data[1].Replace(" ", "").ToString() + data[2].Replace(" ", "").ToString(), CultureInfo.InvariantCulture);
                    if (weightOut == 0.000M)
                    {
                        IsZero = true;
                    }
                    else
                    {
                        IsZero = false;
                    }
                    // Field 4 equal to "30" marks the weight as net; any other value clears the
                    // flag.
                    if (data[4].Replace(" ", "").ToString() == "30")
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
                string exCEPTION = "异常:" + ex.Message.ToString();
                string logTEXT = "GetWeightFromScale 返回取重完整数据：" + retString + exCEPTION;
                Km_ScaleLog.WriteLog("AclasOs2x", logTEXT);
                this.Messages = logTEXT;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }

            // The base class's WeightOut receives the same value that is reported under Weight.
            this.WeightOut = weightOut;
            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // Formats with "f3", so 1.25 becomes "1.250". TareWeight is always 0.000 here because
            // nothing assigns it. ReturnValue carries the raw DLL reply.
            dictParams.Add("Weight", weightOut.ToString("f3"));
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
            dictParams.Add("ReturnValue", retString);
            // Messages and Returns are reset after the dictionary is built, so the caller sees
            // SUCCESS even after the catch block ran. Parse failures show only in the log and in
            // ReturnValue.
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
        }


        public override void SendZero()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Only a return value of exactly 1 counts as success; any other value reports
                // FAILED.
                if (__uCleart() == 1)
                {
                    this.Messages = "清零成功";
                    this.Returns = ScaleFunctionReturnValue.SUCCESS;
                }
                else
                {
                    this.Messages = "调用SendZero失败!";
                    this.Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasOs2x 调用SendZero异常：", ex.Message.ToString());
                this.Messages = "AclasOs2x 调用SendZero异常：" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        public override void SendTare(string rbuf)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // SUCCESS is reported whatever __udeTare returns; only an exception from the call
                // yields FAILED.
                __udeTare();
                this.Messages = "去皮成功";
                this.Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("AclasOs2x 调用SendZero异常：", ex.Message.ToString());
                this.Messages = "AclasOs2x 调用SendZero异常：" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

    }
}
