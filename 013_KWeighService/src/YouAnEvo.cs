/*
 * Drives a scale-and-printer unit through a native library called by platform invoke, and fills
 * the weight state of the CalculateWeight base from the library's fixed-layout reply buffer.
 * Weighing, zeroing, taring, the printer and the cash drawer each map to native calls, and the
 * code treats a return of 240 as success and logs any other value. Printing takes a UTF-8 JSON
 * list of text and bitmap entries and sends them to the library in order. An isPrintStr flag
 * closes off pending text before a bitmap is drawn. Each bitmap is first saved as a grayscale copy
 * to one fixed file.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Threading;
using K.Service.Dtos.Weight;
using K.Service.Enums;
using Newtonsoft.Json;

namespace K.WeighService
{
    /// <summary>
    /// Open and Close do nothing, so every operation below calls the native library directly, with
    /// no connect step of its own.
    /// </summary>
    public class YouAnEvo: CalculateWeight
    {
        /// <summary>
        /// All native entry points below come from one library, use stdcall and marshal strings as
        /// ANSI. Byte arrays are passed as pointers to their first element.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int read_baseinfo(byte[] buf);

        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int read_standard_stdcall(byte[] str);

        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int OpenPrinter();

        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int ClosePrinterEx();

        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int SetScaleType(int scaleType);

        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int BeginPrint(int PrintType);


        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int SetInvoiceParameter(int HeaderReserveRows, int DataRows);

        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int PrintText(string str, int FontSize);

        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int PrintTextByPaperWidth(string str, int FontSize, int PaperWidth);

        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int SetPrintContrast(int Contrast);

        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int PrintBitmapFile(string bmpFilePath, int LabelAngle);


        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int send_zero();


        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int send_pre_tare(byte[] str);


        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int set_tare_bykey(byte[] str);

        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int clear_tare(byte[] str);

        [System.Runtime.InteropServices.DllImport("pos_ad_dll_uan.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public extern static int OpenCashDrawerEx();

        /// <summary>
        /// Win32 Beep takes the tone frequency in hertz first and the duration in milliseconds
        /// second. It gives an audible signal when a weight read fails.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public extern static int Beep(int dw, int du);

        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("YouAnEvo", "有安UA系列-PC秤", ScaleTypeEnum.Pc);
        }

        public override void Open()
        {
        }

        public override void Close()
        {
        }

        /// <summary>
        /// Reads one frame into a 32-byte buffer. Only a return of 240 updates IsStable, WeightOut
        /// and TareWeight. A return of -1 or -2 only beeps, and any other code leaves the previous
        /// values unchanged.
        /// </summary>
        protected override void GetWeight()
        {
            var result = 0;
            byte[] buffer = new byte[32];
            var str_getweight = string.Empty;

            try {
                result = read_standard_stdcall(buffer);
                if (buffer.Length >= 18)
                {
                    switch (result)
                    {
                        case -2:
                            Beep(1000, 100); //取重失败 状态信息异常
                            break;
                        case -1:
                            Beep(1000, 100);//取重失败
                            break;
                        case 240: //正确返回状态信息
                            str_getweight = "成功--";
                            str_getweight += "\n State：";
                            // Status byte bit 0 marks stable, bit 1 the zero position and bit 2 a
                            // held tare. Only the stable bit changes state; the other two go only
                            // into the text summary.
                            byte state = buffer[0];
                            if ((state & 0x01) == 0x01)
                            {
                                IsStable = true;
                                str_getweight += "稳定";
                            }
                            else
                            {
                                IsStable = false;
                                str_getweight += "动态";
                            }
                            if ((state & 0x02) == 0x02)
                                str_getweight += "零位";
                            else
                                str_getweight += "非零位";

                            if ((state & 0x04) == 0x04)
                                str_getweight += "有皮重";
                            else
                                str_getweight += "无皮重";

                            // Bytes 1-7 hold the net weight as text, byte 8 a separator, and bytes
                            // 9-15 the tare as text.
                            str_getweight = str_getweight + "\n Net_weight：" + Encoding.Default.GetString(buffer, 1, 7);
                            str_getweight = str_getweight + "\n FixSeparator：" + Encoding.Default.GetString(buffer, 8, 1);
                            str_getweight = str_getweight + "\n Tare_weight：" + Encoding.Default.GetString(buffer, 9, 7);
                            var weight = Encoding.Default.GetString(buffer, 1, 7);
                            // Parsed with the invariant culture, so a period is always the decimal
                            // mark and padding spaces are allowed. For example, the seven
                            // characters "  1.250" give 1.250. If the net text is not numeric,
                            // nothing is updated. If only the tare text fails, WeightOut is
                            // already set while TareWeight is not.
                            WeightOut = Convert.ToDecimal(weight, CultureInfo.InvariantCulture);
                            var tareWeight = Encoding.Default.GetString(buffer, 9, 7);
                            TareWeight = Convert.ToDecimal(tareWeight, CultureInfo.InvariantCulture);
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                // The log entry carries the exception message and the raw buffer as text, all but
                // its last byte.
                str_getweight = "异常:" + ex.Message;
                var message = "GetWeightFromScale 返回取重完整数据：" + str_getweight + Encoding.Default.GetString(buffer, 0, buffer.Length - 1);
                Log.WriteLog("YouAnEvo", message, null);
            }
        }

        //打印驱动
        public override void OpenPrinterInit()
        {
            try
            {
                // Any value other than 240 only produces a failure log entry, and the method still
                // returns normally.
                var result = OpenPrinter();
                if (result != 240)
                {
                    Log.WriteLog("YouAnEvo", "OpenPrinterInit 返回打印状态：失败", null);
                }
                else
                {
                    Log.WriteLog("YouAnEvo", "OpenPrinterInit 返回打印状态：成功", null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", $"OpenPrinterInit ：{ex}", null);
            }
        }

        public override void ClosePrinter()
        {
            try
            {
                // Same pattern as OpenPrinterInit: a return of 240 is logged as success, anything
                // else as failure, and exceptions are logged rather than thrown.
                var result = ClosePrinterEx();
                if (result != 240)
                {
                    Log.WriteLog("YouAnEvo", "ClosePrinter 返回打印状态：失败", null);
                }
                else
                {
                    Log.WriteLog("YouAnEvo", "ClosePrinter 返回打印状态：成功", null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", $"ClosePrinter ：{ex}", null);
            }
        }

        public override void SendTare(string rbuf)
        {
            try
            {
                var buf = new byte[32];
                // The tare text is passed as its ASCII bytes, and characters outside ASCII become
                // '?'. A null rbuf throws here and is caught and logged.
                var result = set_tare_bykey(Encoding.ASCII.GetBytes(rbuf));
                if (result != 240)
                {
                    Log.WriteLog("YouAnEvo", "SendTare 返回去皮状态：失败", null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", $"SendTare ：{ex}", null);
            }
        }

        public override void SendZero()
        {
            try
            {
                // A return other than 240 is only logged; callers are not told of the failure.
                var result = send_zero();
                if (result != 240)
                {
                    Log.WriteLog("YouAnEvo", "SendZero 返回清零状态：失败", null);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("YouAnEvo", $"SendZero ：{ex}", null);
            }
        }

        public override void OpenCashDrawer()
        {
            // The drawer call runs on a new thread, so the caller returns at once. Exceptions are
            // caught inside the thread, because an unhandled one there would end the process.
            var thread = new Thread(() =>
            {
                try
                {
                    var result = OpenCashDrawerEx();
                    if (result != 240)
                    {
                        Log.WriteLog("YouAnEvo", "OpenCashDrawer 返回钱箱状态：失败", null);
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog("YouAnEvo", $"OpenCashDrawer ：{ex}", null);
                }
            });
            thread.Start();
        }

        /// <summary>
        /// Expects UTF-8 JSON holding a list of PrintPosData, and null or empty input prints
        /// nothing. Malformed JSON throws from the deserializer, since nothing in this method
        /// catches it.
        /// </summary>
        public override void Print(byte[] buffer)
        {
            Log.WriteLog("进入Print方法", "", null);
            if (buffer == null || buffer.Length == 0)
            {
                return;
            }
            Log.WriteLog("YouAnEvo", $"Print ：{Encoding.UTF8.GetString(buffer)}", null);
            var jsonStr = Encoding.UTF8.GetString(buffer);
            if (!string.IsNullOrEmpty(jsonStr))
            {
                // A JSON literal null gives a null list; the loop is then skipped, but the two
                // closing BeginPrint calls still run.
                var list = JsonConvert.DeserializeObject<List<PrintPosData>>(jsonStr);
                var isPrintStr = false;
                if (list != null)
                {
                    foreach (var printPosData in list)
                    {
                        if (printPosData.isBmp)
                        {
                            PrintBitmap(printPosData.bmpData, ref isPrintStr);
                        }
                        else
                        {
                            // Null or empty text entries are skipped. A bare line break is sent as
                            // a space followed by the break, so it still carries one character.
                            if (!string.IsNullOrEmpty(printPosData.content))
                            {
                                if (printPosData.content == "\r\n")
                                {
                                    PrintText(" \r\n", ref isPrintStr);
                                }
                                else
                                {
                                    PrintText(printPosData.content, ref isPrintStr);
                                }
                            }
                        }
                    }
                }
                // Runs once per call after all entries are queued: BeginPrint with 0, then with 8,
                // in that order.
                BeginPrint(0);
                BeginPrint(8);
            }
        }


        /// <summary>
        /// Overloads the native PrintText through its ref parameter. Every text goes to
        /// PrintTextByPaperWidth with a fixed font size and paper width, and setting isPrintStr
        /// marks text as pending for the next bitmap.
        /// </summary>
        private static void PrintText(string str, ref bool isPrintStr)
        {
            Log.WriteLog("PrintText:" + str, "", null);
            PrintTextByPaperWidth(str, 23, 52);
            isPrintStr = true;
        }

        /// <summary>
        /// If text is pending, a trailing line and BeginPrint(0) are issued before the image, the
        /// same call Print makes at the end. The image is then printed from the saved file,
        /// followed by BeginPrint(7), and the flag is cleared.
        /// </summary>
        private void PrintBitmap(byte[] buffer, ref bool isPrintStr)
        {
            if (isPrintStr)
            {
                PrintText(" \r\n", ref isPrintStr);
                BeginPrint(0);
            }
            var path = SaveBmp(buffer);
            Log.WriteLog("PrintBitmap:" + path, "", null);
            PrintBitmapFile(path, 0);
            BeginPrint(7);
            isPrintStr = false;
        }

        /// <summary>
        /// unicode转gb2312
        /// </summary>
        /// <param name="unicodeString"></param>
        /// <returns></returns>
        private byte[] ConvertToGb2312(string unicodeString)
        {
            // Converts UTF-16 text to GB2312 bytes. Characters with no GB2312 mapping become the
            // encoding's replacement character.
            Encoding unicode = Encoding.Unicode;
            Encoding gb = Encoding.GetEncoding("gb2312");
            byte[] unicodeBytes = unicode.GetBytes(unicodeString);
            return Encoding.Convert(unicode, gb, unicodeBytes);
        }

        private string SaveBmp(byte[] buffer)
        {
            // Every bitmap is written to this same file in the application base directory,
            // overwriting the last one. PrintBitmapFile then reads it from this path.
            var path = AppDomain.CurrentDomain.BaseDirectory + $"tempprint.bmp";
            using (MemoryStream ms = new MemoryStream(buffer))
            {
                // The decoded image is copied into a new Bitmap so its pixels can be read and
                // rewritten.
                Bitmap bitmap = new Bitmap(Image.FromStream(ms));
                for (int i = 0; i < bitmap.Width; i++)
                {
                    for (int j = 0; j < bitmap.Height; j++)
                    {
                        var pixel = bitmap.GetPixel(i, j);
                        // The gray level is the integer mean of red, green and blue; for example,
                        // (200, 100, 50) gives 350 / 3 = 116. The three-argument FromArgb makes
                        // every pixel fully opaque.
                        var colorNumber = (pixel.R + pixel.G + pixel.B) / 3;
                        bitmap.SetPixel(i, j, Color.FromArgb(colorNumber, colorNumber, colorNumber));
                    }
                }
                bitmap.Save(path, ImageFormat.Bmp);
            }
            return path;
        }
    }
}
