/*
 * Drives a scale with a built-in printer and cash drawer through exports of a native library at a
 * fixed path. Each export's return of 240 is treated as success. GetWeight decodes a fixed-layout
 * buffer into stability, weight and tare. Print takes a UTF-8 JSON list of text and bitmap items
 * and sends them in order, using isPrintStr to remember text still pending when a bitmap comes.
 * Each bitmap is grayscaled into one shared file whose path the library prints.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using Newtonsoft.Json;

namespace K.WeighService
{
    public class ToledoIFreshWayEvo : CalculateWeight
    {
        #region Private Variable

        /// <summary>
        /// Every import below binds to this absolute path, so a call into any of them fails if the
        /// library is not there.
        /// </summary>
        private const string DllPath = @"c:\ismartsystem\pos_ad_dll.dll";

        #endregion

        public override Service.Dtos.Weight.ScaleTypeModel GetScaleType()
        {
            return new Service.Dtos.Weight.ScaleTypeModel("ToledoIFreshWayEvo", "托利多-FreshWay-PC秤", Service.Enums.ScaleTypeEnum.Weigh, true);
        }

        #region DLLImport
        [DllImport(DllPath, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)] //[确定在方法调用过程中如何编组参数并从方法返回值，同时指定内部方法的调用约定。]
        private static extern int read_standard_stdcall([MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32), Out] byte[] str);
        [DllImport(DllPath, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern int OpenPrinter();
        [DllImport(DllPath, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern int ClosePrinterEx();
        [DllImport(DllPath, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern int BeginPrint(int PrintType);
        [DllImport(DllPath, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern int PrintTextByPaperWidth([MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1), In]byte[] str, int FontSize, int PaperWidth);
        [DllImport(DllPath, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern int PrintBitmapFile(byte[] bmpFilePath, int labelAngle);
        [DllImport(DllPath, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern int send_zero();
        [DllImport(DllPath, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern int set_tare_bykey([MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, SizeConst = 32), In]byte[] str);
        [DllImport(DllPath, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        private static extern int OpenCashDrawerEx();

        /// <summary>
        /// Kernel32's Beep, taking frequency in hertz and duration in milliseconds.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern int Beep(int dw, int du);
        #endregion DLLImport

        /// <summary>
        /// 打开称
        /// </summary>
        public override void Open()
        {

        }

        /// <summary>
        /// 关闭称
        /// </summary>
        public override void Close()
        {

        }

        /// <summary>
        /// 获取称的值
        /// </summary>
        protected override void GetWeight()
        {
            // The library fills this 32-byte buffer; its return value says whether the contents
            // hold a reading.
            byte[] buffer = new byte[32];
            int result = read_standard_stdcall(buffer);
            if (buffer.Length < 18)
            {
                return;
            }
            // On 240, bit 0 of byte 0 is stability, bytes 1 to 7 the weight text and bytes 9 to 15
            // the tare text, so "  1.250" gives 1.250; -1 and -2 beep at 1000 Hz for 100 ms, and
            // other results change nothing.
            switch (result)
            {
                case -2:
                    Beep(1000, 100);
                    break;
                case -1:
                    Beep(1000, 100);
                    break;
                case 240:
                    {
                        byte status = buffer[0];
                        IsStable = (status & 0x01) == 1;
                        string weight = Encoding.Default.GetString(buffer, 1, 7);
                        // Parsing is invariant-culture and not caught here, so non-numeric text
                        // throws out of GetWeight.
                        WeightOut = Convert.ToDecimal(weight, CultureInfo.InvariantCulture);
                        string tareWeight = Encoding.Default.GetString(buffer, 9, 7);
                        TareWeight = Convert.ToDecimal(tareWeight, CultureInfo.InvariantCulture);
                        break;
                    }
            }
        }



        public override void OpenPrinterInit()
        {
            try
            {
                // A result other than 240, or an exception such as a missing library, is only
                // logged.
                if (OpenPrinter() != 240)
                {
                    Log.WriteLog("ToledoISmartEvo", "OpenPrinterInit 返回打印状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("ToledoISmartEvo", "OpenPrinterInit ：" + ex);
            }
        }


        public override void ClosePrinter()
        {
            try
            {
                if (ClosePrinterEx() != 240)
                {
                    Log.WriteLog("ToledoISmartEvo", "ClosePrinter 返回打印状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("ToledoISmartEvo", "ClosePrinter ：" + ex);
            }
        }


        public override void SendTare(string rBuf)
        {
            try
            {
                // The tare text goes as ASCII bytes, so non-ASCII characters become '?'; a null
                // value throws and is logged.
                if (set_tare_bykey(Encoding.ASCII.GetBytes(rBuf)) != 240)
                {
                    Log.WriteLog("ToledoISmartEvo", "SendTare 返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("ToledoISmartEvo", "SendTare ：" + ex);
            }
        }


        public override void SendZero()
        {
            try
            {
                if (send_zero() != 240)
                {
                    Log.WriteLog("ToledoISmartEvo", "SendZero 返回清零状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("ToledoISmartEvo", "SendZero ：" + ex);
            }
        }

        public override void OpenCashDrawer()
        {
            // The library call runs on a new thread so the caller returns at once; its outcome is
            // only logged there.
            new System.Threading.Thread(() =>
            {
                try
                {
                    Log.WriteLog("ToledoISmartEvo","OpenCashDrawer");
                    if (OpenCashDrawerEx() != 240)
                    {
                        Log.WriteLog("ToledoISmartEvo", "OpenCashDrawer 返回钱箱状态：失败");
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog("ToledoISmartEvo", "OpenCashDrawer ：" + ex);
                }
            }).Start();
        }

        /// <summary>
        /// Expects a UTF-8 JSON array of PrintPosData; malformed JSON throws out of Print, and even
        /// a null list still ends with BeginPrint(0) then BeginPrint(8).
        /// </summary>
        public override void Print(byte[] buffer)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return;
            }
            Log.WriteLog("ToledoISmartEvo", "Print ：" + Encoding.UTF8.GetString(buffer));
            string str = Encoding.UTF8.GetString(buffer);
            if (!string.IsNullOrEmpty(str))
            {
                List<PrintPosData> lstPrintPosData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PrintPosData>>(str);
                bool isPrintStr = false;
                if (lstPrintPosData != null)
                {
                    foreach (PrintPosData data in lstPrintPosData)
                    {
                        // Bitmap items go through PrintBitmap; text items with empty content print
                        // nothing and leave isPrintStr unchanged.
                        if (data.isBmp)
                        {
                            this.PrintBitmap(data.bmpData, ref isPrintStr);
                        }
                        else if (!string.IsNullOrEmpty(data.content))
                        {
                            if (data.content == "\r\n")
                            {
                                PrintText(" \r\n", ref isPrintStr);//由于一行字太短，不设置这个，会直接报错
                            }
                            else 
                            {
                                PrintText(data.content, ref isPrintStr);
                            }
                            
                        }
                    }
                }
                BeginPrint(0);
                BeginPrint(8);
            }
        }

        private static void PrintText(string str, ref bool isPrintStr)
        {
            Log.WriteLog("PrintText:" + str, "");
            // Text goes to the library as GB2312 bytes ending in a NUL, with font size 23 and
            // paper width 52; setting isPrintStr tells the next bitmap that text is pending.
            PrintTextByPaperWidth(ConvertToGb2312(str + "\0"), 23, 52);
            isPrintStr = true;
        }

        private void PrintBitmap(byte[] buffer, ref bool isPrintStr)
        {
            // When text was sent since the last image, a padding line and BeginPrint(0) come
            // first; after the image, BeginPrint(7) follows and the flag is cleared.
            if (isPrintStr)
            {
                PrintText(" \r\n", ref isPrintStr);//由于一行字太短，不设置这个，会直接报错
                BeginPrint(0);
            }
            string path = SaveBmp(buffer);
            Log.WriteLog(string.Format("PrintBitmap:{0}---转化:{1}", path, ConvertToGb2312(path)), "");
            // The path is passed as NUL-terminated GB2312, so a base directory with Chinese
            // characters still reaches the library intact.
            PrintBitmapFile(ConvertToGb2312(path + "\0"), 0);
            BeginPrint(7);
            isPrintStr = false;

        }

        ///<summary>
        ///将Unicode编码转换为GB2312编码
        ///</summary>
        ///<param name="unicodeString">源Unicode编码</param>
        ///<returns>转换后的GB2312编码</returns>
        private static byte[] ConvertToGb2312(string unicodeString)
        {
            // Characters GB2312 cannot represent come out as '?' under the default replacement
            // fallback.
            Encoding srcEncoding = Encoding.Unicode; //指定源编码格式为Unicode                   
            Encoding dstEncoding = Encoding.GetEncoding("gb2312"); //指定转换的目标编码格式为GB2312
            return Encoding.Convert(srcEncoding, dstEncoding, srcEncoding.GetBytes(unicodeString));
        }

        String SaveBmp(byte[] buffer)
        {
            // Always the same file in the application directory, overwritten by each bitmap.
            String path = AppDomain.CurrentDomain.BaseDirectory + "tempprint.bmp";

            using (System.IO.MemoryStream byteStream = new System.IO.MemoryStream(buffer))
            {
                // Copying into a new Bitmap gives a 32-bit pixel format, so SetPixel also works
                // when the source image is palette-based.
                Bitmap bitmap = new Bitmap(Image.FromStream(byteStream));
                //生成一个Bitmap对象转换成灰白色图片
                for (int x = 0; x < bitmap.Width; x++)
                {
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        Color sourceColor = bitmap.GetPixel(x, y);

                        // Gray is the plain RGB average, so (200, 100, 30) becomes 110; alpha is
                        // dropped and every pixel ends up opaque.
                        int c = (sourceColor.R + sourceColor.G + sourceColor.B) / 3;

                        bitmap.SetPixel(x, y, Color.FromArgb(c, c, c));
                    }
                }
                //存储处理后的图片
                bitmap.Save(path, ImageFormat.Bmp);
            }

            return path;
        }

    }
}
