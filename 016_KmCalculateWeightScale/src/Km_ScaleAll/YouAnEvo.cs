/*
 * Drives a scale with a built-in printer and cash drawer entirely through functions exported by
 * pos_ad_UAN.dll, plus the system Beep for alarms. GetScaleReturnParams fills a 32-byte buffer
 * from read_standard_stdcall and uses the return code to choose overload, level error, success or
 * failure. On success it decodes a status bit field and fixed-width net and tare text fields, then
 * returns them as strings. Tare, pre-tare and clear-tare pass the caller's rbuf to the DLL as
 * ASCII bytes. Print renders the <ele> elements of an XML file as text lines, then starts
 * printing.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Ports;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    /// <summary>
    /// Messages, Returns, WeightOut, MessageOut, IsPCPrint and Print_Cut are not declared in this
    /// class, so they come from CalulateWeight. Every native call whose result is checked treats
    /// 240 as success.
    /// </summary>
    public class YouAnEvo : CalulateWeight
    {
        /// <summary>
        /// 该秤的名称：有安友安T-5158-PC*YouAnEvo。
        /// </summary>
        public static string ScaleNameType = "有安T-5158-PC秤*YouAnEvo";
        //说明
        public static string ScaleTip = "1、对设置项无要求，选秤即可\r\n注意：打印使用驱动打印，选择打印类型即可";


        #region 称重DLL
        //正常返回位长度是18位，第1位是状态，第二位至第八位是净重，第九位是固定空格，十至十六位是皮重
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "read_baseinfo", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int read_baseinfo(byte[] buf);



        /// <summary>
        /// 读秤数据 返回数组长32位
        /// </summary>
        /// <param name="str">字节数组长度必需32位（不然会出错）,注意使用byte[32]灵活定义</param>
        /// <returns>
        /// -1 水平异常
        /// -2 超载异常
        /// 240-0xF0 成功
        /// </returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "read_standard_stdcall", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int read_standard_stdcall(byte[] str);
        #endregion

        #region 打印DLL
        /// <summary>
        /// 打开端口
        /// </summary>
        /// <returns>
        /// 0xF0   成
        /// 0x90   失败
        /// </returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "OpenPrinter", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int OpenPrinter();

        /// <summary>
        /// 关闭端口
        /// </summary>
        /// <returns>
        /// 0xF0   成
        /// 0x90   失败
        /// </returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "ClosePrinterEx", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int ClosePrinterEx();

        /// <summary>
        /// 设定支持打印机类型
        /// </summary>
        /// <param name="scaleType">1 台式，2 袖珍，3 电子发票</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "SetScaleType", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int SetScaleType(int scaleType);
        /// <summary>
        /// 开始打
        /// </summary>
        /// <param name="PrintType">0=取消切纸；1=切纸</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "BeginPrint", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int BeginPrint(int PrintType);
        /// <summary>
        /// 设置发票模式的参数
        /// </summary>
        /// <param name="HeaderReserveRows">发票头部预留打印行数</param>
        /// <param name="DataRows">数据部分打印行数，打印走纸距离=(行数-1)*24点，当数据部分大于一行时HeaderReserveRows和DataRows必需比实际打印的行数多1行，否则实际打印的内容靠近纸张边缘有问题</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "SetInvoiceParameter", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int SetInvoiceParameter(int HeaderReserveRows, int DataRows);
        /// <summary>
        /// 打文字
        /// </summary>
        /// <param name="str">打印字符串内容</param>
        /// <param name="FontSize">0-24点阵 1-16点阵 23-16点阵加粗</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "PrintText", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int PrintText(string str, int FontSize);
        /// <summary>
        /// 打文字
        /// </summary>
        /// <param name="str">打印字符串内容</param>
        /// <param name="FontSize">0-24点阵 1-16点阵 23-16点阵加粗</param>
        /// <param name="PaperWidth">纸张宽度点数（发票纸768点，打印纸576点）</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "PrintTextByPaperWidth", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int PrintTextByPaperWidth(string str, int FontSize, int PaperWidth);

        /// <summary>
        /// 设置浓度
        /// </summary>
        /// <param name="Contrast"> 0-7之间，默认设为2</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "SetPrintContrast", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int SetPrintContrast(int Contrast);

        /// <summary>
        /// 打印位图
        /// </summary>
        /// <param name="bmpFilePath">图片路径.png .jpg .gif</param>
        /// <param name="LabelAngle">保留字段，暂时没用</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "PrintBitmapFile", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int PrintBitmapFile(string bmpFilePath, int LabelAngle);

        /// <summary>
        /// 清零
        /// </summary>
        /// <returns>0xF0 成功</returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "send_zero", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int send_zero();

        /// <summary>
        /// 预置皮 - 只在显示价格、金额或其它需要获得标准重量的情况下才调用
        /// </summary>
        /// <param name="str">字节数组长度必需9位（不然会出错）,注意ascii码</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "send_pre_tare", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int send_pre_tare(byte[] str);

        /// <summary>
        /// 按键去皮 - 称重显示上的去皮
        /// </summary>
        /// <param name="str">字节数组长度必需9位（不然会出错）,注意ascii码</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "set_tare_bykey", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int set_tare_bykey(byte[] str);

        /// <summary>
        /// 取消皮重
        /// </summary>
        /// <param name="str">字节数组长度必需9位（不然会出错）,注意ascii码</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "clear_tare", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int clear_tare(byte[] str);

        /// <summary>
        /// 钱箱打开
        /// </summary>
        /// <returns>240-0xf0表示成功</returns>
        [System.Runtime.InteropServices.DllImport("pos_ad_UAN.dll", EntryPoint = "OpenCashDrawerEx", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        private static extern int OpenCashDrawerEx();
        /// <summary>
        /// 蜂鸣器
        /// </summary>
        /// <param name="dw">时间</param>
        /// <param name="du">其它参数</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern int Beep(int dw, int du);
        #endregion


        /// <summary>
        /// 构造函数
        /// </summary>
        public YouAnEvo()
        {
            IsPCPrint = true;//1 驱动打印；false 打印机打印
        }

        /// <summary>
        /// 功能描述：增加秤与其他构件的显示控制。
        /// 参数：ControlParams：true-显示；flase-不显示、Interval-设置时间间隔（单位:毫秒）
        /// </summary>
        /// <param name="ControlParams"></param>
        public override void UIControl(Dictionary<String, String> ControlParams)
        {
            // Dictionary.Add throws on an existing key, so the dictionary passed in must not hold
            // these names yet. All weight panels, labels and the zero, tare and clear-tare buttons
            // are shown, the refresh button is hidden, and Interval is 100 ms.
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
            ControlParams.Add("lblTareWeight", "true");
            ControlParams.Add("lblNumTareWeight", "true");
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "true");
            ControlParams.Add("Interval", "100");
        }

        /// <summary>
        /// 功能描述：读取秤的状态（清零、稳定、皮重）、毛重、净重、皮重。
        /// 参数/返回值：dictParams返回状态、毛重、净重、皮重...
        /// </summary>
        /// <param name="dictParams"></param>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // The -1 and -2 read codes leave Returns at SUCCESS, so callers detect them through
            // the IsBelowLoad and IsOverLoad flags, not through Returns.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal outTareWeight = 0.0000M, outWeight = 0.0000M;
            bool IsStable = false, IsZero = false, IsSuttle = false, IsOverLoad = false, IsBelowLoad = false;

            dictParams = new Dictionary<string, string>();

            int result = 0;
            // The buffer is exactly 32 bytes, the size the read function's declaration requires;
            // the DLL writes the reply into it in place.
            byte[] buffall = new byte[32];
            string outmsg = string.Empty;
            try
            {
                // Log lines are written before and after the native call on every read, so a call
                // that never returns shows in the log as a start entry with no matching entry
                // after it.
                Km_ScaleLog.WriteLog("------------------------------", "");
                Km_ScaleLog.WriteLog("YouAnEvo开始取重。", "");
                result = read_standard_stdcall(buffall);
                Km_ScaleLog.WriteLog("YouAnEvo读取成功。", "");
                // buffall is always 32 bytes long, so this check always passes and control goes on
                // to the switch on the return code.
                if (buffall.Length >= 18)
                {
                    // The branch is chosen by the native return code, not by the buffer content.
                    // Only -2, -1 and 240 have their own cases.
                    switch (result)
                    {
                        // -2 means overload: the flag is set, Beep sounds a 1000 Hz tone for 100
                        // ms and blocks for that time, and weight and tare stay 0.
                        case -2:
                            IsOverLoad = true;
                            Beep(1000, 100);//超载
                            break;
                        // -1 is the level error. It is reported through IsBelowLoad, with the same
                        // beep, and the weights stay 0.
                        case -1:
                            IsBelowLoad = true;
                            Beep(1000, 100);//水平异常
                            break;
                        case 240:
                            {
                                outmsg = "成功--"; //正常返回位长度是18位，第1位是状态，第二位至第八位是净重，第九位是固定空格，十至第十六位是皮重
                                outmsg += "\n State：";
                                // The first byte is a bit field: bit 0 means stable, bit 1 zero,
                                // bit 2 tare set. Example: 0x05 gives stable, not zero, tare set;
                                // 0x02 gives moving and zero, with no tare.
                                byte CharItem = buffall[0];
                                if ((CharItem & 0x01) == 0x01)//判断称是否稳定
                                {
                                    IsStable = true;
                                    outmsg += "稳定";
                                }
                                else
                                {
                                    IsStable = false;
                                    outmsg += "动态";
                                }
                                if ((CharItem & 0x02) == 0x02) //判断是否是零位
                                {
                                    IsZero = true;
                                    outmsg += "零位";
                                }
                                else
                                {
                                    IsZero = false;
                                    outmsg += "非零位";
                                }
                                if ((CharItem & 0x04) == 0x04)  //判断是否有皮重
                                {
                                    IsSuttle = true;
                                    outmsg += "有皮重";
                                }
                                else
                                {
                                    IsSuttle = false;
                                    outmsg += "无皮重";
                                }
                                // Bytes 1 to 7 hold the net weight text, byte 8 is a separator and
                                // bytes 9 to 15 hold the tare text; the bytes after that are not
                                // read.
                                outmsg += "\n Net_weight：" + System.Text.Encoding.Default.GetString(buffall, 1, 7);
                                outmsg += "\n FixSeparator：" + System.Text.Encoding.Default.GetString(buffall, 8, 1);
                                outmsg += "\n Tare_weight：" + System.Text.Encoding.Default.GetString(buffall, 9, 7);
                                // Convert.ToDecimal uses the invariant culture and throws on a blank
                                // or malformed field, which sends control to the catch with
                                // Returns = -1.
                                outWeight = Convert.ToDecimal(System.Text.Encoding.Default.GetString(buffall, 1, 7), CultureInfo.InvariantCulture);
                                // Example: net bytes "  1.250" and tare bytes "  0.100" parse to
                                // 1.250 and 0.100, and decimal keeps the three decimals. If the
                                // tare text fails after the net parsed, the catch runs, but
                                // WeightOut still receives the parsed net value.
                                outTareWeight = Convert.ToDecimal(System.Text.Encoding.Default.GetString(buffall, 9, 7), CultureInfo.InvariantCulture);
                                break;
                            }
                        // Any other code, including 0, counts as a failed read. Returns becomes
                        // FAILED, the flags stay false, the weights stay 0, and no beep sounds.
                        default://默认返回
                            {
                                outmsg = "失败";
                                Messages = "YouAnEvo取重失败";
                                Returns = ScaleFunctionReturnValue.FAILED;
                                break;
                            }

                    }
                }
            }
            catch (Exception E)
            {
                outmsg = "异常:" + E.Message.ToString();
                // The log carries the exception text and the first 31 buffer bytes decoded as
                // text, so the raw device reply can be inspected.
                string Str = "GetWeightFromScale 返回取重完整数据：" + outmsg + System.Text.Encoding.Default.GetString(buffall, 0, buffall.Length - 1);

                Km_ScaleLog.WriteLog("YouAnEvo", Str);

                Messages = "YouAnEvo" + Str;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            Km_ScaleLog.WriteLog("YouAnEvo解析成功返回数据：" + outWeight.ToString(), "");

            // WeightOut is written on every path; after -1, -2 or an unknown code it is 0.
            WeightOut = outWeight;

            dictParams.Add("IsStable", IsStable.ToString());
            dictParams.Add("IsZero", IsZero.ToString());
            dictParams.Add("IsSuttle", IsSuttle.ToString());
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());
            // decimal.ToString() uses the current culture and keeps the value's own scale, not a
            // fixed three decimals. A parsed 1.250 stays "1.250", while the untouched initial
            // 0.0000M prints as "0.0000".
            dictParams.Add("Weight", outWeight.ToString());
            dictParams.Add("TareWeight", outTareWeight.ToString());
            dictParams.Add("ErrorMessage", MessageOut);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Open()
        {
            // The DLL is loaded on the first native call, so nothing is opened here; only the
            // status is reset.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 关闭并回收内存
        /// </summary>
        public override void Close()
        {
            // The printer port is not closed here; only ClosePrinter closes it.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 功能描述：打印机初始化，并验证是否正常。
        /// 返回值：Messages：异常信息，返回为1，正常为空，异常则返回异常描述。
        ///         Returns：返回代码，1正常、-1异常
        /// </summary>
        public override void OpenPrinterInit()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // OpenPrinter opens the printer port inside the DLL. 240 is success, and any other
                // code, such as the documented 0x90, gives FAILED.
                if (OpenPrinter() != 240)
                {
                    Km_ScaleLog.WriteLog("YouAnEvo", "OpenPrinterInit 返回打印状态：失败");
                    Messages = "YouAnEvoOpenPrinterInit 返回打印状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("YouAnEvo", "OpenPrinterInit ：" + Ex.ToString());
                Messages = "YouAnEvoOpenPrinterInit:" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 打印机关闭。
        /// 参数：无
        /// 返回值：无
        /// </summary>
        public override void ClosePrinter()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Closes the DLL's printer port with the same 240 convention. An exception, for
                // example when the DLL cannot be loaded, is reported as FAILED.
                if (ClosePrinterEx() != 240)
                {
                    Km_ScaleLog.WriteLog("YouAnEvo", "ClosePrinter 返回打印状态：失败");
                    Messages = "YouAnEvoClosePrinter 返回打印状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("YouAnEvo", "ClosePrinter ：" + Ex.ToString());
                Messages = "YouAnEvoClosePrinter:" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 功能描述：修改预置皮重。
        /// 参数/返回值：
        /// Messages：异常信息，返回为1，正常为空，异常则返回异常描述。
        /// Returns：返回代码，1正常、-1异常
        /// </summary>
        public override void SendPreTare(String rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // rbuf is sent as ASCII, one byte per character, with non-ASCII characters encoded
                // as '?'. The declaration asks for exactly 9 bytes, so rbuf has to be 9
                // characters. A null rbuf makes GetBytes throw ArgumentNullException, which ends
                // as FAILED.
                if (send_pre_tare(System.Text.Encoding.ASCII.GetBytes(rbuf)) != 240)//去皮
                {
                    Km_ScaleLog.WriteLog("YouAnEvo", "SendPreTare 返回去皮状态：失败");
                    Messages = "YouAnEvoSendPreTare 返回去皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("YouAnEvo", "SendPreTare ：" + Ex.ToString());
                Messages = "YouAnEvoSendPreTare:" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 功能描述：修改皮重。
        /// 参数/返回值：
        /// Messages：异常信息，返回为1，正常为空，异常则返回异常描述。
        /// Returns：返回代码，1正常、-1异常
        /// </summary>
        public override void SendTare(String rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Same ASCII conversion and 9-character length as SendPreTare, but this uses the
                // DLL's tare-by-key function instead of presetting a tare value.
                if (set_tare_bykey(System.Text.Encoding.ASCII.GetBytes(rbuf)) != 240)//去皮
                {
                    Km_ScaleLog.WriteLog("YouAnEvo", "SendTare 返回去皮状态：失败");
                    Messages = "YouAnEvoSendTare返回去皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("YouAnEvo", "SendTare ：" + Ex.ToString());
                Messages = "YouAnEvoSendTare:" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 功能描述：清除皮重。
        /// 参数/返回值：
        /// Messages：异常信息，返回为1，正常为空，异常则返回异常描述。
        /// Returns：返回代码，1正常、-1异常
        /// </summary>
        public override void CleanTare(String rbuf)
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // Clears the tare, passing rbuf the same ASCII way; any code other than 240 gives
                // FAILED.
                if (clear_tare(System.Text.Encoding.ASCII.GetBytes(rbuf)) != 240)//清除预置皮重
                {
                    Km_ScaleLog.WriteLog("YouAnEvo", "CleanTare 返回清皮状态：失败");
                    Messages = "YouAnEvoCleanTare返回清皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("YouAnEvo", "CleanTare ：" + Ex.ToString());
                Messages = "YouAnEvoCleanTare:" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 功能描述：清零。
        /// 参数/返回值：
        /// Messages：异常信息，返回为1，正常为空，异常则返回异常描述。
        /// Returns：返回代码，1正常、-1异常
        /// </summary>
        public override void SendZero()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // send_zero takes no argument; any code other than 240 is logged and gives FAILED.
                if (send_zero() != 240)
                {
                    Km_ScaleLog.WriteLog("YouAnEvo", "SendZero 返回清零状态：失败");
                    Messages = "YouAnEvoSendZero返回清零状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("YouAnEvo", "SendZero ：" + Ex.ToString());
                Messages = "YouAnEvoSendZero:" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 功能描述：打开钱箱。
        /// 参数/返回值：
        /// Messages：异常信息，返回为1，正常为空，异常则返回异常描述。
        /// Returns：返回代码，1正常、-1异常
        /// </summary>
        public override void OpenCashDrawer()
        {
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            // The drawer call runs on a new thread, so the caller is not held up. Returns is
            // SUCCESS when the thread starts; a failure is written later by that thread and may
            // come after the caller has already read the status.
            new System.Threading.Thread(delegate ()
            {
                try
                {
                    if (OpenCashDrawerEx() != 240)//打开钱箱
                    {
                        Km_ScaleLog.WriteLog("YouAnEvo", "OpenCashDrawer 返回钱箱状态：失败");
                        Messages = "YouAnEvoOpenCashDrawer返回钱箱状态：失败";
                        Returns = ScaleFunctionReturnValue.FAILED;
                    }
                }
                catch (Exception Ex)
                {
                    Km_ScaleLog.WriteLog("YouAnEvo", "OpenCashDrawer ：" + Ex.ToString());
                    Messages = "YouAnEvoOpenCashDrawer:" + Ex.ToString();
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }).Start();
        }

        /// <summary>
        /// 功能描述：打印秤单功能。
        /// 参数/返回值：printParams：打印参数集合。
        /// 返回值：相关异常信息在该对象中返回。
        /// </summary>
        /// <param name="printParams"></param>
        public override void Print(Dictionary<String, String> printParams)
        {
            // "charWidth" must be present and an integer, otherwise int.Parse or the indexer
            // throws; that, an unreadable file or a failing print call is caught and reported
            // through Messages and Returns.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
            int iWidth = int.Parse(printParams["charWidth"].ToString());
            string PrintXmlName = printParams["PrintXmlName"].ToString();

            // Contrast is set to 5, within the 0 to 7 range the declaration gives, before any text
            // is queued.
            SetPrintContrast(5);
            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.Load(PrintXmlName);
            // Each <ele> element under the root is processed in document order; its row attribute
            // decides how it prints.
            foreach (System.Xml.XmlNode node in xmldoc.DocumentElement.GetElementsByTagName("ele"))
            {
                string s = ((System.Xml.XmlElement)node).InnerText;
                // 打印小票信息
                string sRow = ((System.Xml.XmlElement)node).GetAttribute("row").ToString();
                switch (sRow)
                {
                    case "br":
                        // A br row prints a line of iWidth spaces, so charWidth "32" gives 32
                        // spaces, using the same font and width arguments as text lines.
                        PrintTextByPaperWidth(new String(' ', iWidth), 23, 52);
                        break;
                    case "QRCode":
                        // A QRCode row ignores the element text and prints QrCode.bmp from the
                        // application base directory; if that file does not exist the row prints
                        // nothing.
                        string temImgPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QrCode.bmp";
                        if (System.IO.File.Exists(temImgPath))
                        {
                            PrintBitmapFile(temImgPath, 0); //打印图片
                        }
                        break;
                    // Barcode rows are printed as plain text, the same as the default case.
                    case "barcode":
                        PrintTextByPaperWidth(s, 23, 52);
                        break;
                    default:
                        PrintTextByPaperWidth(s, 23, 52);
                        break;
                }
            }
            // Three blank lines of iWidth spaces follow the last element, before printing starts.
            PrintTextByPaperWidth(new String(' ', iWidth), 23, 52);
            PrintTextByPaperWidth(new String(' ', iWidth), 23, 52);
            PrintTextByPaperWidth(new String(' ', iWidth), 23, 52);
            // BeginPrint(0) prints the queued content without cutting. When Print_Cut is "1", a
            // second call, BeginPrint(8), follows. The return codes of the print calls are not
            // checked, so only an exception marks Print as FAILED.
            BeginPrint(0);
            if (Print_Cut == "1")
            {
                BeginPrint(8);
            }
            }
            catch (Exception Ex)
            {
                Km_ScaleLog.WriteLog("YouAnEvo", "Print ：" + Ex.ToString());
                Messages = "YouAnEvoPrint:" + Ex.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }
    }
}
