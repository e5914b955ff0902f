/*
 * Talks to a price-computing scale through stdcall functions of a native DLL. ScaleInit stores the
 * baud rate, data bits and port name, and Open turns a name like COM3 into the port number that
 * OpenADCom takes. GetScaleReturnParams reads one fixed-format status string: its first character
 * is the status, and the text is split at the letter P into weight and tare. SendZero, SendTare
 * and SendPreTare each call one native command. An isOpen field guards Open and Close so the
 * native port is opened and closed once per pair of calls, and readings need a prior successful
 * Open.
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
    /// <summary> 中科英泰-S210计价称 上海众衡 电子秤
    /// </summary>
    public class WintecAnyPos_S210 : CalulateWeight
    {
        /// <summary>
        /// 秤类型-中科英泰计价秤
        /// </summary>
        public static string ScaleNameType = "中科英泰-ACS_S210-计价秤*WintecAnyPos_S210";

        /// <summary>
        /// Setup hint text about the default port and a built-in receipt printer; nothing in this
        /// class sends anything to a printer.
        /// </summary>
        public static string ScaleTip = "1、端口默认为COM1，可根据情况自行选择\r\n2、 打印小票请选择打印机“ACS-S210[中科英泰PC秤自带打印机]”\r\n3、 打印机默认端口USB\r\n注意：打印使用指令打印，可根据情况自行选择";

        #region 成员变量
        //**********************************变量声明**********************************************************************************************************
        /// <summary>
        /// 端口打开状态判定,初始未打开
        /// </summary> 
        public bool isOpen;
        #endregion

        /// <summary>打开关闭端口
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenADCom_stdcall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern bool OpenADCom(int port, int baud);
        [DllImport("pos_ad_dll.dll", EntryPoint = "CloseADCom_stdcall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern bool CloseADCom();

        /// <summary>电子秤清零指令
        ///上海众衡 - ACS-S210小票计价秤
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "send_zero_stdcall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int send_zero_zk();

        /// <summary>称重去皮指令
        ///上海众衡 - ACS-S210小票计价秤
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "send_tare_stdcall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int send_tare_zk(string str);

        /// <summary>预去皮指令
        /// </summary> 
        [DllImport("pos_ad_dll.dll", EntryPoint = "send_tare_pre_stdcall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int send_tare_prezk(string str);

        /// <summary>消除去皮指令
        ///上海众衡 - ACS-S210小票计价秤
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "clear_tare_stdcall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int clear_tare_zk(string str);

        /// <summary>获取众衡电子秤数据
        ///上海众衡 - ACS-S210小票计价秤
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "read_standard_stdcall", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int read_standard_zk(StringBuilder str);

        public WintecAnyPos_S210() { }

        /// <summary>
        /// Defaults of COM1 and 9600 baud. The data-length, stop and parity entries have no effect
        /// on the connection, because only the port number and baud rate reach OpenADCom.
        /// </summary>
        public static Dictionary<string, string> defaultArguments()
        {
            return new Dictionary<string, string>()
            {
                {"WeighPort", "COM1" },
                {"BaudRate", "9600" },
                {"DataLength", "8" },
                {"StopLength", "1" },
                {"OddEven", "1" }
            };
        }

        /// <summary>
        /// Every status lamp and the zero and tare buttons are off; only the weight panels, the
        /// weight labels and the button panel are shown.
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
            // A null array falls through to the try, where indexing throws NullReferenceException
            // and the catch reports FAILED.
            if (comParams == null)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_S210的ScaleInit：", "初始参数为空");
                Messages = "WintecAnyPos_S210的ScaleInit：初始参数为空";
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            try
            {
                // The till passes baud rate, data bits and port name in that order, as to every
                // driver (weightCalculateFactory.ScaleInit).
                BaudRate = Convert.ToInt32(comParams[0].ToString());
                // DataBits is stored, but OpenADCom takes no data-bit argument.
                DataBits = Convert.ToInt32(comParams[1].ToString());
                PortName = Convert.ToString(comParams[2].ToString());
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }//try
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_S210", "ScaleInit: " + e.ToString());
                Messages = "WintecAnyPos_S210的ScaleInit：" + e.ToString();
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
                // When isOpen is already true, the method returns SUCCESS with an empty message.
                if (!isOpen)
                {
                    // Port 1 is used when nothing follows COM in PortName.
                    int portind = 1;
                    int comIndex = PortName.IndexOf("COM");
                    // The number is whatever follows the first COM: COM3 gives 3, COM12 gives 12,
                    // and plain COM keeps 1. A suffix that is not a number, such as COM3A, throws
                    // FormatException, and a null PortName throws NullReferenceException; both are
                    // caught below.
                    if (comIndex >= 0 && PortName.Length > comIndex + 3)
                    {
                        portind = Convert.ToInt32(PortName.Substring(comIndex + 3));
                    }
                    // The bool from OpenADCom is the only record of success; on success Messages
                    // stays empty and Returns stays SUCCESS.
                    isOpen = OpenADCom(portind, BaudRate);
                    Km_ScaleLog.WriteLog("WintecAnyPos_S210", "请求打开端口状态：" + PortName + BaudRate.ToString());
                    if (!isOpen)
                    {
                        Messages = "WintecAnyPos_S210请求打开端口失败：" + PortName + BaudRate.ToString();
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                }
            }
            catch (Exception ex)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos_S210", "请求打开端口状态异常：" + isOpen.ToString() + ex.Message);
                Messages = "WintecAnyPos_S210请求打开端口状态异常：" + isOpen.ToString() + ex.Message;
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
            Km_ScaleLog.WriteLog("WintecAnyPos_S210", "CloseBegin");
            try
            {
                // The result of CloseADCom is ignored and isOpen is cleared, so the next Open
                // calls OpenADCom again.
                if (isOpen)
                {
                    CloseADCom();
                    isOpen = false;
                    Km_ScaleLog.WriteLog("WintecAnyPos_S210", "Close关闭成功");
                    Messages = "WintecAnyPos_S210请求关闭端口成功";
                    Returns = ScaleFunctionReturnValue.SUCCESS;
                }
            }
            catch (Exception ex)
            {
                // GetScaleReturnParams clears MessageOut at its start, so this text never reaches
                // the ErrorMessage of a later reading.
                MessageOut = MessageOut + "\n请求关闭端口过程出错。\n错误原因：" + ex.Message;
                Km_ScaleLog.WriteLog("WintecAnyPos_S210", "请求关闭端口异常" + ex.Message);
                Messages = "WintecAnyPos_S210请求关闭端口异常：" + ex.Message;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            Km_ScaleLog.WriteLog("WintecAnyPos_S210", "CloseEnd");
        } // Close()

        /// <summary>
        /// 返回指定称的参数；称重原返回的值;//每次读最长说不长，说短不短；按指令长度读取，或读前8位？先读全部看一看是个怎样的情况；失真不应该
        /// </summary>
        public override void GetScaleReturnParams(out Dictionary<String, String> dictParams)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // Nothing later in this method writes MessageOut, so the ErrorMessage entry below is
            // always empty.
            MessageOut = "";
            decimal weight = 0;           //重量
            // Tare stays -1 on overload, underload, an empty read, and a parse that fails before
            // the tare field.
            decimal taraweight = -1;      //皮重
            bool stable = false;          //静态
            bool nozero = false;          //零位
            bool nosuttle = false;        //净值
            bool overload = false;        //超重
            bool belowload = false;       //欠重
            String szChar = string.Empty;

            // Capacity 18 for the native read; the buffer's text is also returned unchanged under
            // ReturnValue.
            StringBuilder weightStr = new StringBuilder(18);
            dictParams = new Dictionary<String, String>();
            try
            {
                var isFunctLoop = true;
                // The loop ends after one read. If the scale does not answer, an error is reported
                // and the caller polls again.
                while (isFunctLoop)
                {
                    // The native return code is ignored; an empty buffer is the only sign that
                    // nothing was read.
                    read_standard_zk(weightStr);//称重指令
                    string val = weightStr?.ToString();
                    Km_ScaleLog.WriteLog(val, "");
                    if (!String.IsNullOrEmpty(val))
                    {
                        // OL or UL anywhere in the text skips parsing: weight is reported as 0,
                        // tare stays -1 and stable stays false.
                        if (val.Contains("OL")) //超重
                        {
                            overload = true;
                            weight = 0;
                        }
                        else if (val.Contains("UL")) //欠重
                        {
                            belowload = true;
                            weight = 0;
                        }
                        else
                        {
                            // The weight is the text from index 1 up to the first P, and the tare
                            // is the seven characters after it. For "1  1.250P  0.000" the status
                            // is 1, the weight 1.250 and the tare 0.000. Without a P, IndexOf
                            // returns -1 and Substring gets a negative length and throws. Fewer
                            // than seven characters after P also throws, and the catch keeps
                            // whatever was parsed before the failure.
                            weight = Convert.ToDecimal(val.Substring(1, val.IndexOf('P') - 1).Trim(), CultureInfo.InvariantCulture);//称重
                            taraweight = Convert.ToDecimal(val.Substring(val.IndexOf('P') + 1, 7).Trim(), CultureInfo.InvariantCulture);//去皮
                            string flag = val.Substring(0, 1);
                            // Odd status digits 1, 3, 5 and 7 set stable; 7 also forces the weight
                            // to 0, so status 7 always reports stable and zero together.
                            if (flag == "1" || flag == "3" || flag == "5" || flag == "7")//静态指示
                            {
                                stable = true;
                            }
                            if (flag == "7") //零位指示
                            {
                                weight = 0;
                            }
                            // Any weight of exactly 0, parsed or forced by status 7, sets nozero.
                            if (weight == 0) //称上无物品
                            {
                                nozero = true;
                            }
                            // With weight 1.250 and tare 0.000, nosuttle is true; with weight 0
                            // and tare 0 it stays false.
                            if (weight>taraweight) //称上有物品
                            {
                                nosuttle = true;
                            }
                        }
                        isFunctLoop = false;
                    }
                    else
                    {
                        Messages = "WintecAnyPos_S210称重错误:未读取到数据";
                        Returns = ScaleFunctionReturnValue.FAILED;
                        isFunctLoop = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Messages gets only ex.Message, while the log line also includes the raw buffer
                // text.
                Messages = "WintecAnyPos_S210称重错误:" + ex.Message;
                Km_ScaleLog.WriteLog("WintecAnyPos_S210", "GetWeightFromScale的GetWeight方法，电子秤称重：" + weightStr + ex.Message);
                Returns = ScaleFunctionReturnValue.FAILED;
            }

            //返回参数包装
            dictParams.Add("IsStable", stable.ToString());
            dictParams.Add("IsZero", nozero.ToString());
            dictParams.Add("IsSuttle", nosuttle.ToString());
            dictParams.Add("IsOverLoad", overload.ToString());
            dictParams.Add("IsBelowLoad", belowload.ToString());
            dictParams.Add("Weight", weight.ToString());
            dictParams.Add("TareWeight", taraweight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
            // ReturnValue is an extra key holding the raw native text, added after the keys shared
            // with the other drivers.
            dictParams.Add("ReturnValue", weightStr.ToString());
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
                // The tare command gets an empty string and its return code is not checked, so
                // SUCCESS only means no exception was raised.
                send_tare_zk("");
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Messages = "WintecAnyPos_S210去皮异常:" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>预去皮
        /// </summary>
        /// <param name="rbuf">指令缓冲去</param>
        public override void SendPreTare(string rbuf)//电子秤预去皮操作，传入命令（通用命令：TC(无调试)，RT(有调试)）
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Same pattern as SendTare: the pre-tare command gets an empty string and its
                // result is not examined.
                send_tare_prezk("");
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Messages = "WintecAnyPos_S210去皮异常:" + ex.Message.ToString();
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
                // The int result is discarded; only an exception, such as DllNotFoundException
                // when the library cannot be loaded, leads to FAILED.
                send_zero_zk();
                Messages = "";
                Returns = ScaleFunctionReturnValue.SUCCESS;
            }
            catch (Exception ex)
            {
                Messages = "WintecAnyPos_S210清零异常:" + ex.Message.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

        }
    }
}
