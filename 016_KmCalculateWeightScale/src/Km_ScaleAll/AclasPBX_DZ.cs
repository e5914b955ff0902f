/*
 * Another SensorDll.dll scale driver, which keeps its readings on inherited instance members
 * (IsOpened, IsStable, IsZero, IsSuttle, weightOut, tareWeight) rather than locals. Open and Close
 * drive the DLL's port using the inherited PortName and BaudRate. GetScaleReturnParams parses the
 * same comma-separated reply format as AclasOS2X into those members and then copies them into the
 * dictionary. SendZero and SendTare forward to the DLL.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class AclasPBX_DZ : CalulateWeight
    {
        #region DZ_dll

        [DllImport("SensorDll.dll", EntryPoint = "__Open")]
        private static extern bool __Open(string CommName, int BaudRate);
        [DllImport("SensorDll.dll", EntryPoint = "__Close")]
        private static extern bool __Close();
        [DllImport("SensorDll.dll", EntryPoint = "__GetWeight", CallingConvention = CallingConvention.StdCall)]
        private static extern string __GetWeight();
        /// <summary>
        /// Binds the same __GetWeight entry point as the declaration above. With a string return
        /// type, the marshaler frees the returned buffer with CoTaskMemFree; this IntPtr form, used
        /// by GetScaleReturnParams, copies the text with PtrToStringAnsi and leaves the buffer to
        /// the DLL.
        /// </summary>
        [DllImport("SensorDll.dll", EntryPoint = "__GetWeight", CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr __GetWeightPtr();
        [DllImport("SensorDll.dll", EntryPoint = "__udeTare", CallingConvention = CallingConvention.StdCall)]
        private static extern int __udeTare();
        [DllImport("SensorDll.dll", EntryPoint = "__uCleart", CallingConvention = CallingConvention.StdCall)]
        private static extern bool __uCleart();
        [DllImport("SensorDll.dll", EntryPoint = "__SetCallBackFunc")]
        private static extern void __SetCallBackFunc(string funcId, SensorInfo funcInfo);
        /// <summary>
        /// Signature for callbacks registered through __SetCallBackFunc. A delegate handed to
        /// native code must stay referenced from managed code for as long as the DLL may call it,
        /// or the garbage collector can reclaim it.
        /// </summary>
        public delegate void SensorInfo(double NetWeight, double Tare, double Grossweight, int Mode, int DecimalDigit, int UnitChar, int OldAd,
    int FilterAd, int ZeroAd, int WeightAd, int flag);

        #endregion

        private string[] WeithUnit = new string[] { "公克", "公斤", "公吨", "分(香港)", "钱(香港)", "两(香港)", "斤(香港)", "担(香港)", "分(台湾)", "钱(台湾)", "两(台湾)",
            "斤(台湾)", "担(台湾)", "盎司", "磅", "千磅" };

        /// <summary>
        /// Display text and class name joined by '*'.
        /// </summary>
        public static string ScaleNameType = "顶尖-AclasPBX_DZ-PC秤定制版*AclasPBX_DZ";
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n" +
       "2、波特率：9600\r\n" +
       "3、其他设置无要求\r\n" +
       "注意：打印使用指令打印，可根据情况自行选择";
        /// <summary>
        /// Returns a new dictionary on each call, with the same defaults as AclasOS2X.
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

        public override void Open()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Opening is skipped while IsOpened is true. On success Messages stays empty and
                // Returns stays SUCCESS, and the state is logged either way.
                if (this.IsOpened == false)
                {
                    this.IsOpened = __Open(PortName, BaudRate);
                    if (this.IsOpened == false)
                    {
                        this.Messages = "维拓Vtop_15t请求打开端口失败：" + this.IsOpened + PortName + BaudRate;
                        this.Returns = ScaleFunctionReturnValue.FAILED;
                    }
                    Km_ScaleLog.WriteLog("维拓Vtop_15t", "请求打开端口状态：" + this.IsOpened + PortName + BaudRate);
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("维拓Vtop_15t", "请求打开端口状态问题：" + this.IsOpened + ex.Message);
                this.Messages = "维拓Vtop_15t请求打开端口状态问题：" + this.IsOpened + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void Close()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS ;
            try
            {
                if (this.IsOpened == true)
                {
                    // The result of __Close is not read, so IsOpened is cleared whenever the call
                    // returns without an exception.
                    __Close();
                    this.IsOpened = false ;
                    Km_ScaleLog.WriteLog("维拓Vtop_15t", "Close关闭成功");
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("维拓Vtop_15t", "请求关闭端口状态问题：" + this.IsOpened + ex.Message);
                this.Messages = "维拓Vtop_15t请求关闭端口状态问题：" + this.IsOpened + ex.Message;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS ;
            dictParams = new Dictionary<string, string>();
            string retString = "";
            try
            {
                retString = Marshal.PtrToStringAnsi(__GetWeightPtr());
                // Flags and weight live on the instance, so on an empty reply or an exception the
                // values from the previous reading are reported again, with Returns -1.
                if (!string.IsNullOrEmpty(retString))
                {
                    // Parsing matches AclasOS2X: spaces are stripped, field 0 "S" means stable,
                    // fields 1 and 2 are joined and parsed with the invariant culture, and field 4
                    // "30" means net. A reply with fewer than five fields throws partway through
                    // and lands in the catch block with only the flags set so far.
                    string[] data = retString.Split(',');
                    if (data[0].Replace(" ", "").ToString() == "S")
                    {
                        this.IsStable = true;
                    }
                    else
                    {
                        this.IsStable = false;
                    }
                    this.weightOut = Convert.ToDecimal(data[1].Replace(" ", "").ToString() + data[2].Replace(" ", "").ToString(), CultureInfo.InvariantCulture);
                    if (weightOut == 0.000M)
                    {
                        this.IsZero = true;
                    }
                    else
                    {
                        this.IsZero = false;
                    }
                    if (data[4].Replace(" ", "").ToString() == "30")
                    {
                        this.IsSuttle = true;
                    }
                    else
                    {
                        this.IsSuttle = false;
                    }
                }
                else
                {
                    this.Messages = "维拓Vtop_15t" + "GetWeightFromScale 返回取重数据为空";
                    this.Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                string exCEPTION = "异常:" + ex.Message.ToString();
                string logTEXT = "GetWeightFromScale 返回取重完整数据：" + retString + exCEPTION;
                Km_ScaleLog.WriteLog("维拓Vtop_15t", logTEXT);
                this.Messages = "维拓Vtop_15t" + logTEXT;
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }

            // The raw reply is logged on every poll, empty ones included. Unlike AclasOS2X, there
            // is no ReturnValue key, and Messages and Returns keep whatever the try or catch block
            // set, so failures reach the caller.
            this.WeightOut = weightOut;
            Km_ScaleLog.WriteLog("维拓Vtop_15t", retString);
            dictParams.Add("IsStable", this.IsStable.ToString());
            dictParams.Add("IsZero", this.IsZero.ToString());
            dictParams.Add("IsSuttle", this.IsSuttle.ToString());
            dictParams.Add("IsOverLoad", this.IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", this.IsBelowLoad.ToString());
            dictParams.Add("Weight", weightOut.ToString("f3"));
            // Nothing in this class assigns tareWeight, so TareWeight reports whatever the
            // inherited member holds.
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
        }

        public override void SendZero()
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // The DLL's result is discarded; only an exception, such as a missing DLL or entry
                // point, makes SendZero report FAILED.
                __uCleart();
            }
            catch (Exception ex)
            {
                this.Messages = "顶尖-AclasPBX_DZ清零异常:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        public override void SendTare(string rbuf)
        {
            this.Messages = "";
            this.Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // The return value of __udeTare is discarded, so only an exception yields FAILED.
                __udeTare();
            }
            catch (Exception ex)
            {
                this.Messages = "顶尖-AclasPBX_DZ去皮异常:" + ex.Message.ToString();
                this.Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

    }
}
