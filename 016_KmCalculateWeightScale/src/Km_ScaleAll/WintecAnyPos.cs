/*
 * Talks to a scale with a built-in printer through native calls into WintecAnyPos.dll.
 * GetScaleReturnParams reads a 32-byte record, decodes the state flags and the net and tare text
 * fields, and returns them as a dictionary of strings. Zero, tare and printer methods each make
 * one native call, where only 240 counts as success. Every public method except UIControl and
 * ScalePrintInfo first resets Messages to empty and Returns to SUCCESS, then sets FAILED on a bad
 * code or an exception, so callers read the outcome from those members after each call. Open and
 * Close touch no device; the native calls are made without any port being opened here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Km_CalculateWeightScale.Km_ScaleAll
{
    public class WintecAnyPos : CalulateWeight
    {

        /// <summary>
        /// 秤和打印机类型
        /// </summary>
        public static string ScaleNameType = "中科英泰-PC秤*WintecAnyPos";

        /// <summary>
        /// 默认配置说明
        /// </summary>
        public static string ScaleTip = "1、对设置项无要求，选秤即可\r\n注意：打印使用指令打印，选择COM4";

        /// <summary>
        /// Holds the last read_standard result. A failed read is cleared so the next
        /// GetScaleReturnParams call reads again.
        /// </summary>
        public int returnValues = 0;

        /// <summary>
        /// Every native function below returns an int status. The methods in this class treat 240
        /// as the only success code.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"WintecAnyPos.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int read_standard(Byte[] str);

        [System.Runtime.InteropServices.DllImport(@"WintecAnyPos.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int OpenPrinter();

        [System.Runtime.InteropServices.DllImport(@"WintecAnyPos.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int PrintText(Byte[] str, int FontSize);

        [System.Runtime.InteropServices.DllImport(@"WintecAnyPos.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int ClosePrinterEx();

        [System.Runtime.InteropServices.DllImport(@"WintecAnyPos.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int BeginPrint(int PrintType);

        [System.Runtime.InteropServices.DllImport(@"WintecAnyPos.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int PrintBitmap(string bmpFilePath, int LabelAngle);

        [System.Runtime.InteropServices.DllImport(@"WintecAnyPos.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int send_zero();

        [System.Runtime.InteropServices.DllImport(@"WintecAnyPos.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int send_tare(string rbuf);

        [System.Runtime.InteropServices.DllImport(@"WintecAnyPos.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int OpenCashDrawerEx();

        [System.Runtime.InteropServices.DllImport(@"WintecAnyPos.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int CutPaper();

        /// <summary>
        /// 主界面使用控件显示控制--继承实现
        /// </summary>
        /// <param name="ControlParams">控件新增时必须新增控件显示逻辑</param>
        public override void UIControl(Dictionary<string, string> ControlParams)
        {
            // Add throws ArgumentException if a key is already present, so the caller must pass a
            // dictionary that holds none of these keys.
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
            // Every entry is shown except the refresh-weight button. Interval carries the number
            // 100 as text rather than a true/false flag.
            ControlParams.Add("btnRefWeight", "false");
            ControlParams.Add("SendZero", "true");
            ControlParams.Add("SendTare", "true");
            ControlParams.Add("CleanTare", "true");
            ControlParams.Add("Interval", "100");

        }


        /// <summary>
        /// 取得称重状态、重量信息
        /// </summary>
        /// <param name="dictParams">返回包含状态信息、称重信息的集合</param>
        /// <remarks>返回重量、皮重信息</remarks>
        public override void GetScaleReturnParams(out Dictionary<string, string> dictParams)
        {
            // Status starts as success, so a call that ends without error leaves Messages empty
            // and Returns at SUCCESS.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            decimal VTareWeight = 0;//皮重
            decimal VWeight = 0;//毛重
            bool IsStable = false;
            bool IsZero = false;
            bool IsSuttle = false;
            bool IsOverLoad = false;
            bool IsBelowLoad = false;
            // The flags and weights start at false and 0, so every path, including a failed read
            // or an exception, still yields the full set of keys with 0.000 weights.
            dictParams = new Dictionary<string, string>();

            // read_standard fills this buffer. The parsing below reads byte 0 as status flags,
            // bytes 1–7 as net weight text, byte 8 as a separator and bytes 9–15 as tare text.
            Byte[] str = new Byte[32];
            string WeightInfo = string.Empty;
            try
            {
                // The else branch below resets any non-240 code to 0, so after a read that
                // returns, the stored value is 0 or 240 and the next call reads again.
                if (returnValues != 255)
                {
                    returnValues = read_standard(str);
                    // The array is 32 bytes, so this holds here. Any buffer used must cover bytes
                    // 0 to 15, which the parsing reads.
                    if (str.Length >= 18)
                    {
                        if (returnValues == 240)
                        {
                            WeightInfo = "成功--";
                            WeightInfo += "\n State：";

                            // Each state is one bit of the first byte. Example: 0x05 has bits 0x01
                            // and 0x04 set, giving stable, not at zero, tare present.
                            byte stateFlag = str[0];
                            if ((stateFlag & (byte)0x01) == (byte)0x01)
                            {
                                IsStable = true;
                                WeightInfo += "稳定";
                            }
                            else
                            {
                                IsStable = false;
                                WeightInfo += "动态";
                            }

                            if ((stateFlag & (byte)0x02) == (byte)0x02)
                            {
                                IsZero = true;
                                WeightInfo += "零位";
                            }
                            else
                            {
                                IsZero = false;
                                WeightInfo += "非零位";
                            }

                            if ((stateFlag & (byte)0x04) == (byte)0x04)
                            {
                                IsSuttle = true;
                                WeightInfo += "有皮重";
                            }
                            else
                            {
                                IsSuttle = false;
                                WeightInfo += "无皮重";
                            }

                            // WeightInfo is only diagnostic text. It is not returned and is
                            // otherwise used only in the exception log.
                            WeightInfo += "\n Net_weight：" + Encoding.Default.GetString(str, 1, 7);
                            WeightInfo += "\n FixSeparator：" + Encoding.Default.GetString(str, 8, 1);
                            WeightInfo += "\n Tare_weight：" + Encoding.Default.GetString(str, 9, 7);

                            // Convert.ToDecimal uses the invariant culture. Text it cannot parse
                            // throws, and the catch then logs the raw record.
                            VWeight = Convert.ToDecimal(Encoding.Default.GetString(str, 1, 7), CultureInfo.InvariantCulture);
                            // Leading spaces in a field are accepted. Example: tare bytes "
                            // 0.200" parse to 0.200 and are later written out as "0.200".
                            VTareWeight = Convert.ToDecimal(Encoding.Default.GetString(str, 9, 7), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // The weights stay 0, so a failed read reports 0.000 with Returns
                            // FAILED.
                            returnValues = 0;
                            WeightInfo = "失败";
                            this.Messages = "WintecAnyPos取重返回失败！";
                            Returns = ScaleFunctionReturnValue.FAILED;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WeightInfo = "异常:" + e.Message.ToString();
                // The log adds the raw buffer bytes 0 to 30, decoded with the system default
                // encoding, after the exception message.
                string logInfo = "GetWeightFromScale 返回取重完整数据：" + WeightInfo + Encoding.Default.GetString(str, 0, str.Length - 1);
                Km_ScaleLog.WriteLog("WintecAnyPos", logInfo, null);
                this.Messages = "WintecAnyPos" + logInfo;
                Returns = ScaleFunctionReturnValue.FAILED;
            }
            // WeightOut takes the net field even on failure, where it is 0.
            this.WeightOut = VWeight;//返回计算好值

            dictParams.Add("IsStable", IsStable.ToString()); //稳定
            dictParams.Add("IsZero", IsZero.ToString());//零位
            dictParams.Add("IsSuttle", IsSuttle.ToString());//净重状态
            dictParams.Add("IsOverLoad", IsOverLoad.ToString());//超载
            dictParams.Add("IsBelowLoad", IsBelowLoad.ToString());//欠载
            // "f3" gives three decimals. Example: 1.25 becomes "1.250".
            dictParams.Add("Weight", VWeight.ToString("f3"));//毛重
            dictParams.Add("TareWeight", VTareWeight.ToString("f3"));//皮重
            dictParams.Add("ErrorMessage", this.MessageOut);
        }

        /// <summary>
        /// 置零--继承实现
        /// </summary>
        public override void SendZero()
        {
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // A code other than 240 is logged and sets FAILED. An exception from the native
                // call, such as a missing DLL, is handled the same way.
                if (send_zero() != 240)
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos", "SendZero 返回清零状态：失败", null);
                    this.Messages = "WintecAnyPosSendZero返回清零状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos", "SendZero ：" + e.ToString(), null);
                this.Messages = "WintecAnyPosSendZero:" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }

        }

        /// <summary>
        /// 去皮--继承实现
        /// </summary>
        public override void SendTare(string rbuf)
        {
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // rbuf is passed to the native call unchanged.
                if (send_tare(rbuf) != 240)
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos", "SendTare 返回去皮状态：失败", null);
                    this.Messages = "WintecAnyPosSendTare返回去皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos", "SendTare ：" + e.ToString(), null);
                this.Messages = "WintecAnyPosSendTare:" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 清皮--继承实现
        /// </summary>
        public override void CleanTare(string rbuf)
        {
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // This makes the same send_tare call as SendTare, with the caller's rbuf. Only the
                // log and message text differ.
                if (send_tare(rbuf) != 240)
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos", "CleanTare 返回清皮状态：失败", null);
                    this.Messages = "WintecAnyPosCleanTare 返回清皮状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos", "CleanTare ：" + e.ToString(), null);
                this.Messages = "WintecAnyPosCleanTare:" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 打印机打开
        /// </summary>
        public override void OpenPrinterInit()
        {
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;

            try
            {
                // Same pattern as the scale calls: 240 is success, and any other code or an
                // exception sets FAILED.
                if (OpenPrinter() != 240)
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos", "OpenPrinterInit 返回打印状态：失败", null);
                    this.Messages = "WintecAnyPosOpenPrinterInit 返回打印状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos", "OpenPrinterInit ：" + e.ToString(), null);
                this.Messages = "WintecAnyPosOpenPrinterInit:" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }

        /// <summary>
        /// 关闭打印
        /// </summary>
        public override void ClosePrinter()
        {
            this.Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
            try
            {
                // ClosePrinterEx reports status the same way as OpenPrinter, so a non-240 code
                // sets FAILED.
                if (ClosePrinterEx() != 240)
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos", "ClosePrinter 返回打印状态：失败", null);
                    this.Messages = "WintecAnyPosClosePrinter 返回打印状态：失败";
                    Returns = ScaleFunctionReturnValue.FAILED;
                }
            }
            catch (Exception e)
            {
                Km_ScaleLog.WriteLog("WintecAnyPos", "ClosePrinter ：" + e.ToString(), null);
                this.Messages = "WintecAnyPosClosePrinter:" + e.ToString();
                Returns = ScaleFunctionReturnValue.FAILED;
            }
        }


        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="printInfo">打印内容</param>
        public override void ScalePrintInfo(string[] comParams, string[] scaleParams, string printInfo, string[] printParams, out string messageOut)
        {
            // The full text is logged before any printing, so it appears in the log even when
            // printing fails.
            Km_ScaleLog.WriteLog("WintecAnyPos", printInfo, null);
            messageOut = string.Empty;
            int PrintTextRetuenNum = 0; //打印机配置返回值
            int BeginPrintRetuenNum = 0; //打印返回值
            string BIMPath = string.Empty;//打印条码地址

            #region 打印配置

            int pFontSize = 24;//标签字体大小

            // A non-empty printParams must hold at least three entries, and entries 0 and 1 must
            // parse as integers. Otherwise an exception leaves this method, because this part is
            // outside the try.
            if (printParams != null && printParams.Length != 0)
            {
                pFontSize = System.Convert.ToInt32(printParams[0]);
                System.Convert.ToInt32(printParams[1]);//打印速度
                if (!string.IsNullOrEmpty(printParams[2]))
                {
                    BIMPath = printParams[2];
                }
            }
            #endregion

            // Whatever printParams gave, the font size sent to PrintText is 9.
            pFontSize = 9;  //中科打印配置都为9


            // Without a path in printParams[2], six space-only lines are appended, adding blank
            // feed before the cut.
            if (string.IsNullOrEmpty(BIMPath))//纸跟打印机上的打印间隔不一致所以加空格行数。
            {
                printInfo = printInfo + "       \r\n       \r\n       \r\n       \r\n       \r\n       ";//76mm纸6行
            }

            Byte[] bytes = new Byte[40960];
            // The 40960-byte array is replaced at once. The buffer sent to the printer is the ANSI
            // encoding of printInfo with a terminating zero.
            bytes = System.Text.Encoding.Default.GetBytes(printInfo + "\0");

            try
            {
                // The order is text first, then BeginPrint(0), then CutPaper, whose result is not
                // checked. Failures are only logged: messageOut stays empty on every path, and
                // Messages and Returns are not touched.
                PrintTextRetuenNum = PrintText(bytes, pFontSize); //字符串文本转换为打印机图片操作
                BeginPrintRetuenNum = BeginPrint(0);          //执行打印操作
                CutPaper();
                if (PrintTextRetuenNum != 240 || BeginPrintRetuenNum != 240)
                {
                    Km_ScaleLog.WriteLog("WintecAnyPos", "PC电子秤打印失败", null);
                }
            }
            catch (Exception e)
            {
                // The logged codes show how far printing got. A 0 means that call had not returned
                // before the exception.
                string infoLog = string.Format("打印文本执行情况:打印文本设置执行:{0},打印文本打印执行:{1}", PrintTextRetuenNum, BeginPrintRetuenNum).ToString(); ;
                Km_ScaleLog.WriteLog("WintecAnyPos", "ScalePrintInfo " + infoLog + e.ToString(), null);
            }
        }

        /// <summary>
        /// 打开端口--继承实现
        /// </summary>
        public override void Open()
        {
            // No port is opened here. This only resets the status, so reads and prints rely on the
            // native library alone.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }

        /// <summary>
        /// 关闭端口--继承实现
        /// </summary>
        public override void Close()
        {
            // Like Open, this only resets the status and releases nothing.
            Messages = "";
            Returns = ScaleFunctionReturnValue.SUCCESS;
        }
    }
}
