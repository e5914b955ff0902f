/*
 * Drives a PC scale with a printer and cash drawer through RM5800PC.dll, where every call is
 * treated as successful only when it returns 240. GetWeight reads a 32-byte status block: byte 0
 * holds status bits, bytes 1 to 7 the net weight text, byte 8 a separator and bytes 9 to 15 the
 * tare text. Open and Close do nothing, so each call goes straight to the DLL. Zero, tare, cash
 * drawer and printer open and close log a message when the result is not 240. ScalePrintInfo pads
 * the text and calls PrintText, then BeginPrint.
 */
using K.Service.Dtos.Weight;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace K.WeighService
{
    public class DiGiRM5800 : CalculateWeight
    {
        /// <summary>
        /// 获取称台数据状态与重量
        /// </summary>
        /// <param name="str">传入的字符串</param>
        /// <returns>成功返回值是240:16进制=0xF0.和好几个重量状态相关</returns>
        [DllImport("RM5800PC.dll", EntryPoint = "read_standard", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int read_standard(byte[] str);
        [DllImport("RM5800PC.dll", EntryPoint = "OpenPrinter", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int OpenPrinter();
        [DllImport("RM5800PC.dll", EntryPoint = "PrintText", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int PrintText(byte[] str, int FontSize);
        [DllImport("RM5800PC.dll", EntryPoint = "ClosePrinterEx", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int ClosePrinterEx();
        [DllImport("RM5800PC.dll", EntryPoint = "BeginPrint", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int BeginPrint(int PrintType);
        [DllImport("RM5800PC.dll", EntryPoint = "PrintBitmap", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int PrintBitmap(string bmpFilePath, int LabelAngle);
        [DllImport("RM5800PC.dll", EntryPoint = "send_zero", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int send_zero();//清除电子秤去皮 
        [DllImport("RM5800PC.dll", EntryPoint = "send_tare", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int send_tare(string rbuf);//对电子秤去皮
        [DllImport("RM5800PC.dll", EntryPoint = "OpenCashDrawerEx", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int OpenCashDrawerEx();//打开钱箱
        [DllImport("RM5800PC.dll", EntryPoint = "CutPaper", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int CutPaper();//切纸

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel(nameof(DiGiRM5800), "寺岗RM-5800-PC秤", Service.Enums.ScaleTypeEnum.PcWeight);
        }


        /// <summary>
        /// IsOpened stays false. No method in this class checks it.
        /// </summary>
        public override void Open()
        {

        }

        public override void Close()
        {

        }
        protected override void GetWeight()
        {
            int iRet = 0;
            byte[] sStr = new byte[32];
            string sRespMsg = string.Empty;
            try
            {
                                
                iRet = read_standard(sStr);

                // sStr is always 32 bytes, so this check always passes.
                if (sStr.Length >= 18)
                {
                    if (iRet == 240)
                    {
                        sRespMsg = "成功--";
                        sRespMsg += "\n State：";
                        // Only bit 0 sets IsStable. Bits 1 (zero position) and 2 (tare present)
                        // feed the log text only, so a status byte of 0x05 reads as stable, not at
                        // zero, with tare.
                        if ((sStr[0] & 0x01) == 0x01)
                        {
                            this.IsStable = true;
                            sRespMsg += "稳定";
                        }
                        else
                        {
                            this.IsStable = false;
                            sRespMsg += "动态";
                        }
                        if ((sStr[0] & 0x02) == 0x02)
                            sRespMsg += "零位";
                        else
                            sRespMsg += "非零位";
                        if ((sStr[0] & 0x04) == 0x04)
                            sRespMsg += "有皮重";
                        else
                            sRespMsg += "无皮重";
                        // sRespMsg is written to the log only in the catch block.
                        sRespMsg += "\n Net_weight：" + Encoding.Default.GetString(sStr, 1, 7);
                        sRespMsg += "\n FixSeparator：" + Encoding.Default.GetString(sStr, 8, 1);
                        sRespMsg += "\n Tare_weight：" + Encoding.Default.GetString(sStr, 9, 7);
                        var textResult = Encoding.Default.GetString(sStr, 1, 7);
                        // Non-numeric weight text throws; the catch keeps the previous
                        // WeightOut and reports the reading unstable.
                        this.WeightOut = System.Convert.ToDecimal(textResult, System.Globalization.CultureInfo.InvariantCulture);
                        var textTareWeight = Encoding.Default.GetString(sStr, 9, 7);
                        // If the tare text throws, WeightOut has already been updated and the
                        // catch marks the reading unstable.
                        TareWeight = System.Convert.ToDecimal(textTareWeight, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // On a result other than 240, WeightOut and IsStable keep the earlier
                        // read's values.
                        sRespMsg = "失败";
                    }
                }
            }
            catch (System.Exception ext)
            {
                this.IsStable = false;
                sRespMsg = "异常:" + ext.Message;
                
                // Logs bytes 0 to 30 of the buffer after the message.
                var errorInfo = "GetWeightFromScale 返回取重完整数据：" + sRespMsg + Encoding.Default.GetString(sStr, 0, (sStr.Length - 1));
                Log.WriteLog("DiGiRM5800", errorInfo);
            }
        }

        public override void SendZero()
        {
            try
            {
                var result = send_zero();
                // Any result but 240 is logged as a zero failure.
                if (result != 240) Log.WriteLog("DiGiRM5800", "SendZero 返回清零状态：失败");
            }
            catch (System.Exception ext)
            {
                Log.WriteLog("DiGiRM5800", "SendZero ：" + ext);
            }
        }

        public override void SendTare(string rbuf)
        {
            try
            {
                // rbuf is passed unchanged as an ANSI string.
                var result = send_tare(rbuf);
                if (result != 240) Log.WriteLog("DiGiRM5800", "SendTare 返回去皮状态：失败");
            }
            catch (System.Exception ext)
            {
                Log.WriteLog("DiGiRM5800", "SendTare ：" + ext);
            }
        }

        public override void OpenPrinterInit()
        {
            try
            {
                if (OpenPrinter() != 240) Log.WriteLog("DiGiRM5800", "OpenPrinterInit 返回打印状态：失败");
            }
            catch (System.Exception ext)
            {
                Log.WriteLog("DiGiRM5800", "OpenPrinterInit ：" + ext);
            }
        }

        public override void ClosePrinter()
        {
            try
            {
                if (ClosePrinterEx() != 240) Log.WriteLog("DiGiRM5800", "ClosePrinter 返回打印状态：失败");
            }
            catch (System.Exception ext)
            {
                Log.WriteLog("DiGiRM5800", "ClosePrinter ：" + ext);
            }
        }

        /// <summary>
        /// 寺岗电子秤PC秤（vb.net）
        /// </summary>
        /// <param name="comParams"></param>
        /// <param name="scaleParams"></param>
        /// <param name="printInfo"></param>
        /// <param name="printParams"></param>
        /// <param name="messageOut"></param>
        public void ScalePrintInfo(string[] comParams, string[] scaleParams, string printInfo, string[] printParams, out string messageOut)
        {
            messageOut = string.Empty;
            int result = 0;
            int beginPrintResult = 0;
            string blackMark = string.Empty;
            int fontsize = 24;
            byte[] buffer = new byte[40960];
            if (printParams != null && printParams.Length > 0)
            {
                fontsize = System.Convert.ToInt32(printParams[0]);
                int disable = System.Convert.ToInt32(printParams[1]);
                blackMark = printParams[2];
            }
            fontsize = 9;
            if (string.IsNullOrEmpty(blackMark))
            {
                // With no black mark, six lines of spaces are appended after the text.
                printInfo += "       \r\n" +
                            "       \r\n" +
                            "       \r\n" +
                            "       \r\n" +
                            "       \r\n" +
                            "       ";
            }
            // The text is encoded with Encoding.Default and a zero byte is added as the
            // terminator.
            buffer = System.Text.Encoding.Default.GetBytes(printInfo + "\0");
            try
            {
                result = DiGiRM5800.PrintText(buffer, fontsize);
                // BeginPrint(0) runs even when PrintText failed. Either result other than 240
                // gives one shared failure log.
                beginPrintResult = DiGiRM5800.BeginPrint(0);
                if (result != 240 || beginPrintResult != 240)
                {
                    Log.WriteLog("DiGiRM5800", "寺岗PC电子秤打印失败");
                }
            }
            catch (System.Exception ext)
            {
                // A code of 0 in this log means that call was never reached.
                var printInfoStr = string.Format("打印文本执行情况:打印文本设置执行:{0},打印文本打印执行:{1}", result, beginPrintResult);
                Log.WriteLog("DiGiRM5800", "ScalePrintInfo " + printInfoStr + ext);
            }
        }

        public override void OpenCashDrawer()
        {
            try
            {
                var result = OpenCashDrawerEx();
                // Any result but 240 is logged as a cash drawer failure.
                if (result != 240) Log.WriteLog("DiGiRM5800", "OpenCashDrawer 返回钱箱状态：失败");
            }
            catch (System.Exception ext)
            {
                Log.WriteLog("DiGiRM5800", "OpenCashDrawer ：" + ext);
            }
        }
    }
}
