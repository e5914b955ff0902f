/*
 * Drives a scale through a native DLL called with P/Invoke instead of a SerialPort. ScaleInit
 * stores the baud rate, data bits and port name, and Open passes only the port name to OPO_Open.
 * GetScaleReturnParams asks OPO_GetResult for a comma-separated status line and turns its fields
 * into the same string dictionary the other drivers here build. The isOpen field is set by Open
 * and cleared by Close, so repeated calls neither reopen nor re-close the native connection, and
 * Open must succeed before readings mean anything. Each public method first resets the inherited
 * Messages and Returns to an empty message and SUCCESS, and sets FAILED with a message only on
 * error.
 */
#region Using Directives

using System;
using System.Globalization;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO.Ports;
using System.Text;

#endregion


namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary> 壹佳一电子秤
    /// </summary>
    public class OnePlusOne_CP1 : CalulateWeight
    {
        /// <summary>
        /// 秤类型-壹佳一电子秤
        /// </summary>
        public static string ScaleNameType = "壹佳一C-P1*OnePlusOne_CP1";

        /// <summary>
        /// Setup hint text for this scale type; the port and baud rate it names are the same as the
        /// WeighPort and BaudRate defaults in defaultArguments.
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM2，可根据情况自行选择\r\n2、波特率：115200\r\n3、其他设置无要求";
        //操作针对Dll文件
        private const string dllname = "ScalesSDK.dll";
        #region 成员变量
        //**********************************变量声明**********************************************************************************************************

        public delegate void OnCallBack(string sResult, int sResultLength);
        public static OnCallBack OnOPOModule;
        /// <summary>
        /// 端口打开状态判定,初始未打开
        /// </summary> 
        public bool isOpen;
        #endregion


        /// <summary>设置模块回调函数
        /// </summary> 
        [DllImport(dllname, EntryPoint = "OPO_SetModuleCallBack")]
        private static extern int OPO_SetModuleCallBack(OnCallBack OnOPOMoudle);
        /// <summary>启动自动模式
        /// </summary> 
        [DllImport(dllname, EntryPoint = "OPO_SetAutoMode")]
        private static extern int OPO_SetAutoMode();
        /// <summary>电子秤连接开启指令
        /// </summary> 
        [DllImport(dllname, EntryPoint = "OPO_Open")]
        private static extern int OPO_Open(string sConnect);
        /// <summary>电子秤连接关闭指令
        /// </summary>
        [DllImport(dllname, EntryPoint = "OPO_Close")]
        private static extern int OPO_Close();

        /// <summary>获取结果 返回值：为1表示成功，返回其他值表示失败
        /// </summary> 
        [DllImport(dllname, EntryPoint = "OPO_GetResult")]
        private static extern int OPO_GetResult(StringBuilder sWeight);
        [DllImport(dllname, EntryPoint = "OPO_AngleGetResult")]
        private static extern int OPO_AngleGetResult(StringBuilder sWeight);

        /// <summary>设置发送频率为输入的数字
        /// </summary>
        [DllImport(dllname, EntryPoint = "OPO_SendFre")]
        private static extern int OPO_SendFre(int Value);

        /// <summary>电子秤清零指令
        /// </summary>
        [DllImport(dllname, EntryPoint = "OPO_Zero")]
        private static extern int OPO_Zero();

        /// <summary>电子秤去皮指令
        /// </summary> 
        [DllImport(dllname, EntryPoint = "OPO_Tare")]
        private static extern int OPO_Tare();

        /// <summary>预去皮指令
        /// </summary> 
        [DllImport(dllname, EntryPoint = "OPO_PreTare")]
        private static extern int OPO_PreTare(int Value);

        /// <summary>设置单位
        /// </summary>
        [DllImport(dllname, EntryPoint = "OPO_SetUnit")]
        private static extern int OPO_SetUnit(int Value);

        /// <summary>
        /// Parameterless constructor; every connection setting arrives later through ScaleInit.
        /// </summary>
        public OnePlusOne_CP1() { }

        /// <summary>
        /// Static, so defaults can be read without creating a driver; every value is a string.
        /// StopLength and OddEven appear in the key set, but this class never reads a stop-bit or
        /// parity value, because ScaleInit here takes only three parameters.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>()
            {
                {"WeighPort", "COM2" },
                {"BaudRate", "115200" },
                {"DataLength", "7" },
                {"StopLength", "0" },
                {"OddEven", "0" }
            };
        }

        /// <summary>
        /// Values are the strings "true" and "false". Dictionary.Add throws ArgumentException on an
        /// existing key, so the caller must pass a dictionary that holds none of these keys.
        /// Stability, zero, net and tare displays are off, and only the weight labels and the zero
        /// and tare buttons are on.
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
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "false");
            // Interval is a string like the flags; this driver uses 300, the serial driver in
            // TCS_HX.cs uses 200.
            ControlParams.Add("Interval", "300");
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
            // A null array is logged and marked FAILED, but execution continues into the try,
            // where indexing throws NullReferenceException; the catch then replaces Messages with
            // the exception text and Returns stays FAILED.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("OnePlusOne_CP1的ScaleInit：", "初始参数为空");
                Messages = "OnePlusOne_CP1的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                // Positions are read as coded, not in the order the doc comment lists: index 0 is
                // the baud rate, 1 the data bits, 2 the port name. For {"115200", "7", "COM2"}
                // this gives BaudRate 115200, DataBits 7 and PortName COM2. A non-numeric number
                // throws FormatException and a shorter array throws IndexOutOfRangeException, both
                // caught below.
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }//try

            catch (Exception e)
            {
                // e.ToString() includes the stack trace, and it goes to both the log and Messages.
                Km_ScaleLog.WriteLog("OnePlusOne_CP1", "ScaleInit: " + e.ToString());
                Messages = "OnePlusOne_CP1的ScaleInit：" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        } // ScaleInit()


        /// <summary>
        /// 打开端口
        /// </summary>
        public override void Open()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Once isOpen is true, nothing runs here and the empty message and SUCCESS set
                // above are returned.
                if (!isOpen)
                {
                    // Only PortName reaches the native call; BaudRate is used here just in the log
                    // and message text. A return of exactly 1 is the only value treated as opened.
                    if (OPO_Open(PortName) == 1)
                    {
                        isOpen = true;
                    }
                    else
                    {
                        isOpen = false;
                    }
                    // PortName and BaudRate are joined without a separator, so COM2 at 115200 is
                    // logged as COM2115200.
                    Km_ScaleLog.WriteLog("OnePlusOne_CP1", "请求打开端口状态：" + PortName + BaudRate.ToString());
                    if (!isOpen)
                    {
                        Messages = "OnePlusOne_CP1请求打开端口失败：" + PortName + BaudRate.ToString();
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                    else
                    {
                        Messages = "OnePlusOne_CP1请求打开端口成功：" + PortName + BaudRate.ToString();
                        Returns = ScaleFunctionReturnValue.SUCCESS;
                    }

                }
            }
            catch (Exception ex)
            {
                // A missing DLL or entry point surfaces here as DllNotFoundException or
                // EntryPointNotFoundException from the first P/Invoke call.
                Km_ScaleLog.WriteLog("OnePlusOne_CP1", "请求打开端口状态异常：" + isOpen.ToString() + ex.Message);
                Messages = "OnePlusOne_CP1请求打开端口状态异常：" + isOpen.ToString() + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }// Open()

        /// <summary>
        /// 关闭端口；
        /// </summary>
        public override void Close()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            Km_ScaleLog.WriteLog("OnePlusOne_CP1", "CloseBegin");
            try
            {
                // When isOpen is false, the method only writes the begin and end log lines and
                // reports SUCCESS.
                if (isOpen)
                {
                    // The native return code is not checked; isOpen is cleared after any return
                    // value, so the next Open calls OPO_Open again.
                    OPO_Close();
                    isOpen = false;
                    Km_ScaleLog.WriteLog("OnePlusOne_CP1", "Close关闭成功");
                    Messages = "OnePlusOne_CP1请求关闭端口成功";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception ex)
            {
                // Close errors are appended to the inherited MessageOut, which
                // GetScaleReturnParams reports under ErrorMessage, as well as being written to
                // Messages.
                MessageOut = MessageOut + "\n请求关闭端口过程出错。\n错误原因：" + ex.Message;
                Km_ScaleLog.WriteLog("OnePlusOne_CP1", "请求打开端口异常" + ex.Message);
                Messages = "OnePlusOne_CP1请求打开端口异常：" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            Km_ScaleLog.WriteLog("OnePlusOne_CP1", "CloseEnd");
        } // Close()

        /// <summary>
        /// 返回指定称的参数；称重原返回的值;//每次读最长说不长，说短不短；按指令长度读取，或读前8位？先读全部看一看是个怎样的情况；失真不应该
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<String, String> dictParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // These defaults are returned when nothing is parsed: weight -1, tare 0 and every flag
            // false. overload and belowload are never changed in this method, so they always go
            // out as False.
            decimal taraweight = 0;
            decimal weight = -1;
            bool stable = false;
            bool nozero = false;
            bool nosuttle = false;
            bool overload = false;
            bool belowload = false;
            String szChar = string.Empty;

            dictParams = new Dictionary<String, String>();
            try
            {
                StringBuilder weightStr = new StringBuilder(100);
                // Any nonzero return is taken as a result to parse; a zero return leaves every
                // default in place while Returns stays SUCCESS.
                if (OPO_GetResult(weightStr) != 0)
                {
                    // Fields are read by position after splitting on commas. For example,
                    // N,S,->0<-,x,1.250,0.100 sets nosuttle, stable and nozero, reads weight 1.250
                    // and tare 0.100, and ignores field 3.
                    String[] resultStr = weightStr.ToString().Split(new char[] { ',' });
                    for (int i = 0; i < resultStr.Length; i++)
                    {
                        // Matches are exact string comparisons, so any other text in positions 0
                        // to 2 leaves that flag false.
                        if (i == 0 && resultStr[i] == "N") //净值
                        {
                            nosuttle = true; //无净重
                        }
                        if (i == 1 && resultStr[i] == "S") //稳定
                        {
                            stable = true;
                        }
                        if (i == 2 && resultStr[i] == "->0<-")//称重指示
                        {
                            nozero = true; //称上无称重物品
                        }
                        if (i == 4)//重量
                        {
                            // The invariant culture makes a dot the decimal separator. A
                            // non-numeric field throws FormatException, the catch reports FAILED,
                            // and any value parsed before it is still returned.
                            weight = Convert.ToDecimal(resultStr[i].Trim(), CultureInfo.InvariantCulture);
                        }
                        if (i == 5)//皮重
                        {
                            taraweight = Convert.ToDecimal(resultStr[i].Trim(), CultureInfo.InvariantCulture);
                        }
                    }

                }
            }//try
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("OnePlusOne_CP1", "GetScaleReturnParams方法电子秤称重：" + szChar + ex.Message);
                Messages = "OnePlusOne_CP1GetScaleReturnParams方法，电子秤称重：" + szChar + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            //返回参数包装
            dictParams.Add("IsStable", stable.ToString());
            dictParams.Add("IsZero", nozero.ToString());
            dictParams.Add("IsSuttle", nosuttle.ToString());
            dictParams.Add("IsOverLoad", overload.ToString());
            dictParams.Add("IsBelowLoad", belowload.ToString());
            // Decimal.ToString() uses the current culture, so on some locales the weight goes out
            // with a comma separator; bools go out as True or False.
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", taraweight.ToString());
            // This method does not reset MessageOut, so a Close error appended earlier is repeated
            // in every later result.
            dictParams.Add("ErrorMessage", MessageOut);
        }//GetScaleReturnParams();

        /// <summary>去皮
        /// </summary>
        /// <param name="rbuf">指令缓冲去</param>
        public override void SendTare(string rbuf)//电子秤去皮操作，传入命令（通用命令：TC(无调试)，RT(有调试)）
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("OnePlusOne_CP1", "OnePlusOne_CP1去皮异常：" + ex.Message);//写入日志
                Messages = "OnePlusOne_CP1去皮异常:" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>清零
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("OnePlusOne_CP1", "OnePlusOne_CP1清零异常：" + ex.Message);//写入日志
                Messages = "OnePlusOne_CP1清零异常:" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
    }

}
