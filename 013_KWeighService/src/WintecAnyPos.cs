/*
 * Drives a PC scale through a native library. Every operation is a direct platform-invoke call, so
 * Open and Close keep nothing and do nothing. GetWeight calls read_standard into a 32-byte buffer
 * and decodes a status byte plus the net and tare weight text into IsStable, WeightOut and
 * TareWeight. The zero, tare and printer methods treat 0xF0 from the library as success and only
 * log other results. ScalePrintInfo sends text to the library's print functions, starts printing
 * and cuts the paper.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace K.WeighService
{
    public class WintecAnyPos : CalculateWeight
    {
        /// <summary>
        /// Starts at 0; a failed read is cleared so the next GetWeight call reads again.
        /// </summary>
        private int _returnValues;

        #region 函数声明

        /// <summary>
        /// Every entry point uses the stdcall convention with ANSI strings. read_standard fills the
        /// caller's array, which must be large enough for what the library writes; GetWeight passes
        /// 32 bytes. A missing library shows up as an exception at the first call, which each
        /// caller's catch logs.
        /// </summary>
        [DllImport("WintecAnyPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int read_standard(byte[] str);

        [DllImport("WintecAnyPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenPrinter();

        [DllImport("WintecAnyPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintText(byte[] str, int FontSize);

        [DllImport("WintecAnyPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int ClosePrinterEx();

        [DllImport("WintecAnyPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int BeginPrint(int PrintType);

        [DllImport("WintecAnyPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintBitmap(string bmpFilePath, int LabelAngle);

        /// <summary>
        /// 发送置零命令接口。
        /// </summary>
        /// <returns>成功返回0xF0 已经发送置零指令，否则返回0xFF。</returns>
        [DllImport("WintecAnyPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_zero();

        /// <summary>
        /// 发送去皮命令接口。
        /// </summary>
        /// <param name="rbuf">当该参数为空时，执行重量去皮命令；rbuf参数指向字符串缓冲区时，依次将1~6级皮重去皮。在清除当前去皮后，按级记忆该居皮重量。</param>
        /// <returns>成功返回0xF0 已经发送去皮指令，否则返回0xFF。</returns>
        [DllImport("WintecAnyPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int send_tare(string rbuf);

        [DllImport("WintecAnyPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int OpenCashDrawerEx();

        [DllImport("WintecAnyPos.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int CutPaper();

        #endregion 函数声明

        #region 基础方法

        /// <summary>
        /// 获取秤的型号
        /// </summary>
        /// <returns></returns>
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("WintecAnyPos", "中科英泰-PC秤", ScaleTypeEnum.Keyboard);
        }

        #endregion 基础方法

        #region 驱动过的方法

        /// <summary>
        /// There is nothing to open: the library is called once per operation, and no handle is
        /// kept here.
        /// </summary>
        public override void Open()
        {
        }

        public override void Close()
        {
        }

        protected override void GetWeight()
        {
            byte[] buffer = new byte[32];
            string result = string.Empty;
            try
            {
                // Only a 0xF0 result updates the readings. For example, a 0xFF result is replaced
                // by 0 in the else branch, so this guard does not block later reads.
                if (_returnValues != 0xFF)
                {
                    _returnValues = read_standard(buffer);
                    if (buffer.Length >= 18)
                    {
                        if (_returnValues == 0xF0)
                        {
                            result = "成功--";
                            result += "\n State：";
                            // Bit 0 means stable, bit 1 zero position and bit 2 tare present; e.g.
                            // 0x05 gives stable, not zero, with tare.
                            byte StateCode = buffer[0];
                            if ((StateCode & 0x01) == 0x01)//state第0个为静态时
                            {
                                IsStable = true;
                                result += "稳定";
                            }
                            else
                            {
                                IsStable = false;
                                result += "动态";
                            }
                            if ((StateCode & 0x02) == 0x02)// 第1个为0位，
                            {
                                result += "零位";
                            }
                            else
                            {
                                result += "非零位";
                            }
                            if ((StateCode & 0x04) == 0x04)// 第2个表示皮重
                            {
                                result += "有皮重";
                            }
                            else
                            {
                                result += "无皮重";
                            }

                            // Buffer layout: byte 0 is the status, bytes 1-7 the net weight text,
                            // byte 8 a separator and bytes 9-15 the tare text. The result text is
                            // written to the log only from the catch.
                            result += "\n Net_weight：" + Encoding.Default.GetString(buffer, 1, 7); //电子秤净重
                            result += "\n FixSeparator：" + Encoding.Default.GetString(buffer, 8, 1); //可变分隔符
                            result += "\n Tare_weight：" + Encoding.Default.GetString(buffer, 9, 7); //电子秤皮重

                            string netWeight = Encoding.Default.GetString(buffer, 1, 7);
                            // The seven net-weight characters are parsed with the invariant culture,
                            // and the catch logs the error if they are not numeric.
                            WeightOut = Convert.ToDecimal(netWeight, CultureInfo.InvariantCulture);

                            // WeightOut is assigned before the tare is parsed, so a bad tare field
                            // leaves the new net weight together with the old TareWeight.
                            string tareWeight = Encoding.Default.GetString(buffer, 9, 7);
                            TareWeight = Convert.ToDecimal(tareWeight, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            _returnValues = 0;
                            result = "失败";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = "异常:" + ex.Message;
                // Logs every buffer byte except the last, decoded with the default encoding.
                string logTxt = "GetWeightFromScale 返回取重完整数据：" + result + Encoding.Default.GetString(buffer, 0, buffer.Length - 1);
                Log.WriteLog("WintecAnyPos", logTxt);
            }
        }

        public override void SendZero()
        {
            try
            {
                // A failure is logged and not reported to the caller, as in the other command
                // methods.
                int Returnvalues = 0xFF;
                Returnvalues = send_zero();

                if (Returnvalues != 0xF0)
                {
                    Log.WriteLog("WintecAnyPos", "SendZero 返回清零状态：失败");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("WintecAnyPos", $"SendZero ：{e}");
            }
        }

        public override void SendTare(string rbuf)
        {
            try
            {
                int Returnvalues;
                Returnvalues = send_tare(rbuf);

                if (Returnvalues != 0xF0)
                {
                    Log.WriteLog("WintecAnyPos", "SendTare 返回去皮状态：失败");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("WintecAnyPos", $"SendTare ：{e}");
            }
        }

        public override void OpenPrinterInit()
        {
            try
            {
                int Returnvalues;
                // WeighServiceImpl.Print calls this method, then Print, then ClosePrinter.
                Returnvalues = OpenPrinter();

                if (Returnvalues != 0xF0)
                {
                    Log.WriteLog("WintecAnyPos", "OpenPrinterInit 返回打印状态：失败");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("WintecAnyPos", $"OpenPrinterInit ：{e}");
            }
        }

        public override void ClosePrinter()
        {
            try
            {
                int Returnvalues;
                Returnvalues = ClosePrinterEx();

                if (Returnvalues != 0xF0)
                {
                    Log.WriteLog("WintecAnyPos", "ClosePrinter 返回打印状态：失败");
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("WintecAnyPos", $"ClosePrinter ：{e}");
            }
        }

        public void ScalePrintInfo(string[] comParams, string[] scaleParams, string printInfo, string[] printParams, out string messageOut)
        {
            Log.WriteLog("WintecAnyPos", printInfo);
            // messageOut is only ever set to empty here; outcomes go to the log.
            messageOut = string.Empty;
            int intTextSetReturnvalues = 0;
            int intTextPrintReturnvalues = 0;
            string printerType = string.Empty;
            int PrintTextSize = 24;
            byte[] bcom = new byte[40960];

            // printParams needs at least three entries, and the first two must be numeric. These
            // reads are outside the try, so a bad value throws to the caller.
            if (printParams != null && printParams.Length > 0)
            {
                PrintTextSize = Convert.ToInt32(printParams[0]);
                //芯烨和中科都不是按照蓝牙连接的，先不考虑蓝牙情况
                Convert.ToInt32(printParams[1]);
                //打印机类型:热敏、蓝牙、针打等
                if (!string.IsNullOrEmpty(printParams[2])) printerType = printParams[2];
            }
            // Whatever printParams held, PrintText receives a text size of 9.
            PrintTextSize = 9;

            //中科英泰（9点以上的打印机用）
            //中科英泰针式打印机不用切纸命令，得换行
            if (string.IsNullOrEmpty(printerType))
            {
                printInfo += "       \r\n       \r\n       \r\n       \r\n       \r\n       ";
            }

            // The trailing "\0" ends the text on the native side, which receives only the array
            // and no length.
            bcom = Encoding.Default.GetBytes(printInfo + "\0");
            try
            {
                intTextSetReturnvalues = PrintText(bcom, PrintTextSize);
                intTextPrintReturnvalues = BeginPrint(0);
                //具有切纸操作：仅热敏打印机
                CutPaper();
                // CutPaper runs for every printer type and its result is not checked; only the
                // PrintText and BeginPrint results decide the failure log.
                if (intTextSetReturnvalues != 0xF0 || intTextPrintReturnvalues != 0xF0)
                {
                    Log.WriteLog("WintecAnyPos", "PC电子秤打印失败");
                }
            }
            catch (Exception ex)
            {
                // Both codes are still 0 if PrintText itself threw, which tells that case apart
                // from a failing BeginPrint.
                string str = $"打印文本执行情况:打印文本设置执行:{intTextSetReturnvalues},打印文本打印执行:{intTextPrintReturnvalues}";
                Log.WriteLog("WintecAnyPos", $"ScalePrintInfo {str}{ex}");
            }
        }

        #endregion 驱动过的方法
    }
}
