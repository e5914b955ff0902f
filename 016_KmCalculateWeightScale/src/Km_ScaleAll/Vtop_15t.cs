/*
 * Reads a scale through the native SensorDll.dll rather than through managed serial code. Open and
 * Close call the library's open and close exports, and zero and tare are single native calls.
 * GetScaleReturnParams polls the library on each call and parses its comma-separated text into the
 * inherited stability, weight, zero and IsSuttle fields before building the result dictionary.
 * Managed exceptions from these calls, such as a missing DLL or export, are caught and reported
 * through Messages and Returns.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class Vtop_15t : CalulateWeight
    {

        /// <summary>
        /// 称的描述
        /// </summary>
        public static string ScaleNameType = "唯拓-Vtop-15t-PC秤" + "*" + "Vtop_15t";

        /// <summary>
        /// ScaleNameType's text after '*' must match this class name, ignoring case, for
        /// weightCalculateFactory to list and load it; ScaleTip is read by name through reflection.
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、波特率：9600\r\n3、其他设置无要求\r\n注意：打印使用指令打印，可根据情况自行选择";

        public delegate void SensorInfo(double NetWeight, double Tare, double Grossweight, int Mode, int DecimalDigit, int UnitChar, int OldAd, int FilterAd, int ZeroAd, int WeightAd, int flag);

        //获取唯拓的dll的指针
        [System.Runtime.InteropServices.DllImport("SensorDll.dll")]
        private static extern bool __Open(string CommName, int BaudRate);

        [System.Runtime.InteropServices.DllImport("SensorDll.dll")]
        private static extern bool __Close();

        /// <summary>
        /// The comment says only StdCall worked for these calls; the native pointer is returned
        /// as it is and read into a string by the caller.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("SensorDll.dll",
         CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]//只有StdCall才行
        private static extern IntPtr __GetWeight();

        [System.Runtime.InteropServices.DllImport("SensorDll.dll",
        CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]//只有StdCall才行
        private static extern int __udeTare();

        [System.Runtime.InteropServices.DllImport("SensorDll.dll",
        CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]//只有StdCall才行
        private static extern bool __uCleart();

        [System.Runtime.InteropServices.DllImport("SensorDll.dll")]
        private static extern void __SetCallBackFunc(string funcId, SensorInfo funcInfo);       

        string[] WeithUnit = new string[]
        {
            "公克",
            "公斤",
            "公吨",
            "分(香港)",
            "钱(香港)",
            "两(香港)",
            "斤(香港)",
            "担(香港)",
            "分(台湾)",
            "钱(台湾)",
            "两(台湾)",
            "斤(台湾)",
            "担(台湾)",
            "盎司",
            "磅",
            "千磅"
        };

        public Vtop_15t() : base() { }

        #region 供应接口

        /// <summary>
        /// 默认参数
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> defaultArguments()
        {
            // Called by name through reflection in weightCalculateFactory.GetScaleSetting. Only
            // the port name and baud rate reach the native library, since Open passes nothing else
            // to __Open.
            Dictionary<string, string> SettingParams = new Dictionary<string, string>();
            SettingParams.Add("WeighPort", "COM1");
            SettingParams.Add("BaudRate", "9600");
            SettingParams.Add("DataLength", "7");
            SettingParams.Add("StopLength", "1");
            SettingParams.Add("OddEven", "0");
            return SettingParams;
        }

        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                if (!IsOpened)
                {
                    // IsOpened takes the native boolean result; while it is set, Open neither
                    // calls __Open again nor logs.
                    IsOpened = __Open(PortName, BaudRate);

                    if (!IsOpened)
                    {
                            Messages = "维拓Vtop_15t请求打开端口失败：" + IsOpened.ToString() + PortName + BaudRate.ToString();
                            Returns = ScaleFunctionReturnValue.FAILED;
                    }
                        
                    Km_ScaleLog.WriteLog("维拓Vtop_15t", "请求打开端口状态：" + IsOpened.ToString() + PortName + BaudRate.ToString());
                }
            }
            catch (Exception ex)
            {
                // A missing SensorDll.dll or export surfaces on the first call as
                // DllNotFoundException or EntryPointNotFoundException and lands here.
                Km_ScaleLog.WriteLog("维拓Vtop_15t", "请求打开端口状态问题：" + IsOpened.ToString() + ex.Message);
                Messages = "维拓Vtop_15t请求打开端口状态问题：" + IsOpened.ToString() + ex.Message;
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
                    __Close();

                    // Cleared whatever __Close returns, so a later Open always calls __Open again.
                    IsOpened = false;
                    Km_ScaleLog.WriteLog("维拓Vtop_15t", "Close关闭成功");
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("维拓Vtop_15t", "请求关闭端口状态问题：" + IsOpened.ToString() + ex.Message);
                Messages = "维拓Vtop_15t请求关闭端口状态问题：" + IsOpened.ToString() + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 获取称重机的参数
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Polls the device on every call. The dictionary is built even after a failed or empty
            // reading; it then holds the last stored weight and flags, plus whatever was parsed
            // before the failure.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            dictParams = new Dictionary<string, string>();
            string errorString = "";
            try
            {
                // PtrToStringAnsi copies the native ANSI text and returns null for a null pointer,
                // which the empty check below treats as a failed reading.
                string str = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(__GetWeight());

                errorString = str;

                if (!string.IsNullOrEmpty(str))
                {
                    // Fields are read by position after removing spaces: field 0 equal to "S"
                    // means stable, fields 1 and 2 are joined into the weight, and field 4 equal
                    // to "30" sets IsSuttle. With too few fields the indexer throws into the
                    // catch, after the earlier fields were already applied.
                    string[] strW = str.Split(',');

                    if (strW[0].Replace(" ", "").ToString() == "S")
                    {
                        IsStable = true;
                    }
                    else
                    {
                        IsStable = false;
                    }

                    // Example: fields "12" and ".345" join to "12.345" and give 12.345; the
                    // invariant culture keeps '.' as the separator regardless of regional
                    // settings.
                    weightOut = Convert.ToDecimal(strW[1].Replace(" ", "").ToString() + strW[2].Replace(" ", "").ToString(), CultureInfo.InvariantCulture);

                    if (weightOut == decimal.Zero)
                    {
                        IsZero = true;
                    }
                    else
                    {
                        IsZero = false;
                    }

                    if (strW[4].Replace(" ", "").ToString() == "30")
                    {
                        IsSuttle = true;
                    }
                    else
                    {
                        IsSuttle = false;
                    }
                }
                else
                {
                    Messages = "维拓Vtop_15t" + "GetWeightFromScale 返回取重数据为空";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception ex)
            {
                string errorm = "异常:" + ex.Message.ToString();
                string str = "GetWeightFromScale 返回取重完整数据：" + errorString + errorm;
                Km_ScaleLog.WriteLog("维拓Vtop_15t", str);
                
                Messages = "维拓Vtop_15t" + str;
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            // Runs after success and failure alike, so WeightOut and weightOut always match when
            // the dictionary is filled.
            WeightOut = weightOut;

            // The raw reading is logged on every poll, whether it succeeded or not.
            Km_ScaleLog.WriteLog("维拓Vtop_15t", errorString);

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // Three decimals are always shown, so a weight of 1.5 is reported as "1.500".
            dictParams.Add("Weight", weightOut.ToString("f3"));
            dictParams.Add("TareWeight", tareWeight.ToString("f3"));
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 置零
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // Returns turns FAILED only on a managed exception; the native call's boolean
                // result does not affect it.
                __uCleart();
            }
            catch (Exception e)
            {
                Messages = "唯拓-Vtop-15t清零异常:" + e.Message.ToString();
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
                // As with zeroing, the native integer result is not checked; only an exception
                // changes Returns.
                __udeTare();
            }
            catch (Exception e)
            {
                Messages = "唯拓-Vtop-15t去皮异常:" + e.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
        #endregion
    }
}
