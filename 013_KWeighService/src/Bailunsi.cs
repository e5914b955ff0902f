/*
 * Drives a PC scale and its receipt printer through native SDK entry points. Open initializes the
 * scale terminal, then opens the printer and records in _isOpenPrint whether that worked; Print
 * and OpenCashDrawer check that flag and retry the open when it is false. GetWeight polls the
 * terminal for a JSON reading, scales the integer weights by the reported decimal places, and sets
 * IsStable, WeightOut and TareWeight. Print takes a UTF-8 JSON list of text lines and images, and
 * turns each image into a 1-bit BMP file that the native print call reads from disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;
using K.Service;
using K.Service.Dtos.Weight;
using K.Service.Enums;
using System.IO;
using Newtonsoft.Json;
using K.WeighService.Models;
using System.Drawing.Imaging;

namespace K.WeighService
{
    /// <summary>
    /// 佰伦斯秤
    /// </summary>
    public class Bailunsi : CalculateWeight
    {


        /// <summary>
        /// True only after Open got 0 from yk_open_device. Open clears it first, and the retries in
        /// Print and OpenCashDrawer never set it.
        /// </summary>
        private bool _isOpenPrint = false;
        /// <summary>
        /// Native SDK imports, marshalled as ANSI. Callers in this class pass StringBuilder buffers
        /// of 1024 characters for the response and error text, and treat a return value of 0 as
        /// success.
        /// </summary>
        [DllImport("sdm-ai-sdk.dll", CharSet = CharSet.Ansi, EntryPoint = "term_init", SetLastError = true)]
        private static extern int term_init(StringBuilder error);
        [DllImport("sdm-ai-sdk.dll", CharSet = CharSet.Ansi, EntryPoint = "read_total_parameter_command", SetLastError = true)]
        private static extern int read_total_parameter_command(StringBuilder responseData, StringBuilder error);

        [DllImport("sdm-ai-sdk.dll", CharSet = CharSet.Ansi, EntryPoint = "get_term_weight_ad_call_back_data", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int get_term_weight_ad_call_back_data(StringBuilder callBackDataInfo, StringBuilder error);

        [DllImport("sdm-ai-sdk.dll", CharSet = CharSet.Ansi, EntryPoint = "zero_set_command", SetLastError = true)]
        private static extern int zero_set_command(StringBuilder responseData, StringBuilder error);

        [DllImport("sdm-ai-sdk.dll", CharSet = CharSet.Ansi, EntryPoint = "shelling_command", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern int shelling_command(StringBuilder responseData, StringBuilder error);

        [DllImport("sdm-ai-sdk.dll", CharSet = CharSet.Ansi, EntryPoint = "close_term_init", SetLastError = true)]
        private static extern int close_term_init(StringBuilder error);
        [DllImport("sdm-ai-sdk.dll", CharSet = CharSet.Ansi, EntryPoint = "yk_open_device", SetLastError = true)]
        private static extern int yk_open_device(int iport, int baud);
        [DllImport("sdm-ai-sdk.dll", CharSet = CharSet.Ansi, EntryPoint = "yk_print_str", SetLastError = true)]
        private static extern int yk_print_str(StringBuilder printContent);
        [DllImport("sdm-ai-sdk.dll", CharSet = CharSet.Ansi, EntryPoint = "yk_set_align", SetLastError = true)]
        private static extern int yk_set_align(int n);
        [DllImport("sdm-ai-sdk.dll", CharSet = CharSet.Ansi, EntryPoint = "yk_set_char_size", SetLastError = true)]
        private static extern int yk_set_char_size(int hsize, int vsize);
        [DllImport("sdm-ai-sdk.dll", CharSet = CharSet.Ansi, EntryPoint = "yk_enable_under_line", SetLastError = true)]
        private static extern int yk_enable_under_line(int n);
        [DllImport("sdm-ai-sdk.dll", CharSet = CharSet.Ansi, EntryPoint = "yk_enable_chinese_under_line", SetLastError = true)]
        private static extern int yk_enable_chinese_under_line(int n);
        [DllImport("sdm-ai-sdk.dll", CharSet = CharSet.Ansi, EntryPoint = "yk_print_raster_bmp", SetLastError = true)]
        private static extern int yk_print_raster_bmp(StringBuilder szBmpFile, int nType);
        [DllImport("sdm-ai-sdk.dll", CharSet = CharSet.Ansi, EntryPoint = "yk_set_cash_box_drive_mode", SetLastError = true)]
        private static extern int yk_set_cash_box_drive_mode(int m, int t1, int t2);
        public override ScaleTypeModel GetScaleType()
        {
            return new ScaleTypeModel("Bailunsi", "佰伦斯PC秤", default(ScaleTypeEnum), true);
        }
        public override void Open()
        {
            // Cleared before any call, so a repeated Open starts from a closed printer state.
            _isOpenPrint = false;
            int result;
            StringBuilder sbResponseData = new StringBuilder(1024);
            StringBuilder sbError = new StringBuilder(1024);
            result = term_init(sbError);
            Log.WriteLog("Bailunsi", result == 0 ? "连接成功" : "连接失败", null);
            // Parameters are read even when term_init failed. This call's return value is not
            // checked; its response and error text only reach the log on the next line.
            read_total_parameter_command(sbResponseData, sbError);
            Log.WriteLog($"Open:{result}---sbResponseData:{sbResponseData}---sbError:{sbError}");
            // Only a failed scale init throws, and it carries the SDK's error text. The printer
            // below is opened only after the scale init succeeded.
            if (result != 0)
            {
                throw new Exception(sbError.ToString());
            }
            // A failed printer open is logged but not thrown, so weighing still works without a
            // printer.
            result = yk_open_device(11, 0);
            if (result != 0)
            {
                _isOpenPrint = false;
                Log.WriteLog("Print初始化：失败");
            }
            else
            {
                _isOpenPrint = true;
                Log.WriteLog("Print初始化：成功");
            }
        }

        public override void Close()
        {
            int result;
            StringBuilder sbError = new StringBuilder(1024);
            // A nonzero result is only logged; Close never throws for it.
            result = close_term_init(sbError);
            Log.WriteLog($"Close:{result}---sbError:{sbError}");
            if (result != 0)
            {
                Log.WriteLog("Bailunsi", $"Close 返回状态:{result}");
            }
        }
        /// <summary>
        /// Set true once a stable reading below 0.01 is seen, and false again when the weight rises
        /// above 0.01. It therefore marks that the scale has been empty and stable since the last
        /// load.
        /// </summary>
        bool _isReset = true;
        protected override void GetWeight()
        {
            try
            {
                StringBuilder sbResponseData = new StringBuilder(1024);
                StringBuilder sbError = new StringBuilder(1024);
                // The terminal fills sbResponseData with a JSON document, which is deserialized
                // into BaiLunSiWeightField.
                int result = get_term_weight_ad_call_back_data(sbResponseData, sbError);
                if (result == 0)
                {
                    BaiLunSiWeightField weightField = JsonConvert.DeserializeObject<BaiLunSiWeightField>(sbResponseData?.ToString());
                    if (weightField != null)
                    {
                        IsStable = (int)(weightField?.MeterageResult?.StableState) == 1;
                        int xiaoshudian = (int)weightField.DecimalPlace;
                        WeightOut = (decimal)weightField.SymbolsSuttleWeight;
                        TareWeight = (decimal)weightField.SymbolsTare;
                        // The device reports integer counts plus a count of decimal places, and
                        // the divisor is 1 followed by that many zeros. Example:
                        // SymbolsSuttleWeight 1250 with DecimalPlace 3 builds "1000", so WeightOut
                        // becomes 1.25.
                        if (xiaoshudian != 0)
                        {
                            decimal.TryParse($"1".PadRight(xiaoshudian + 1, '0'), out decimal tongfen);
                            if (tongfen != decimal.Zero)
                            {
                                WeightOut = WeightOut / tongfen;
                                TareWeight = TareWeight / tongfen;
                            }
                        }
                    }
                }
                else
                {
                    // A nonzero SDK result resets all three values instead of keeping the last
                    // reading.
                    IsStable = false;
                    WeightOut = decimal.Zero;
                    TareWeight = decimal.Zero;
                }
            }
            catch (Exception ex)
            {
                // Any exception during deserialization or conversion also resets the reading to
                // zero and unstable. Only the exception message is logged.
                IsStable = false;
                WeightOut = decimal.Zero;
                TareWeight = decimal.Zero;
                Log.WriteLog("Bailunsi", "取重解析异常：" + ex.Message);
            }
            // Runs on every poll, including after a failed read. A failed read counts as weight 0
            // and not stable, so it leaves _isReset unchanged.
            if (WeightOut < 0.01m && IsStable)
            {
                _isReset = true;
            }
            if (_isReset && WeightOut > 0.01m)
            {
                _isReset = false;
            }
        }
        public override void OpenPrinterInit()
        {

        }

        public override void ClosePrinter()
        {
        }
        public override void SendTare(string rbuf)
        {
            try
            {
                int result;
                StringBuilder sbResponseData = new StringBuilder(1024);
                StringBuilder sbError = new StringBuilder(1024);
                // The device does the taring. The new tare reaches TareWeight from SymbolsTare on
                // the next GetWeight poll.
                result = shelling_command(sbResponseData, sbError);
                Log.WriteLog($"SendTare:{result}---sbResponseData:{sbResponseData}---sbError:{sbError}");
                // Failures and exceptions are logged and never rethrown to the caller.
                if (result != 0)
                {
                    Log.WriteLog("Bailunsi", $"SendTare 返回去皮状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Bailunsi", $"SendTare ：{ex.ToString()}");
            }
        }

        public override void SendZero()
        {
            try
            {
                int result;
                StringBuilder sbResponseData = new StringBuilder(1024);
                StringBuilder sbError = new StringBuilder(1024);
                // As with SendTare, the device zeroes itself and the new weight appears on the
                // next poll. Failures are only logged.
                result = zero_set_command(sbResponseData, sbError);
                Log.WriteLog("Bailunsi", result == 0 ? "设置置零成功" : "设置置零失败");
                Log.WriteLog($"SendZero:{result}---sbResponseData:{sbResponseData}---sbError:{sbError}");
                if (result != 0)
                {
                    Log.WriteLog("Bailunsi", $"SendZero 返回清零状态：失败");
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Bailunsi", $"SendZero ：{ex.ToString()}");
            }
        }
        public override void OpenCashDrawer()
        {
            if (!_isOpenPrint)
            {
                Log.WriteLog("打印机打开失败，尝试再次打开打印机");
                // A successful retry is not stored in _isOpenPrint, so every later call repeats
                // the open while the flag stays false.
                int result = yk_open_device(11, 0);
                if (result != 0)
                {
                    Log.WriteLog("打印机打开失败，开钱箱失败");
                    return;
                }
            }
            yk_set_cash_box_drive_mode(1, 1, 1);
        }
        public override void Print(byte[] buffer)
        {
            // Empty input prints nothing and does not touch the printer.
            if (buffer == null || buffer.Length == 0)
            {
                return;
            }
            if (!_isOpenPrint)
            {
                Log.WriteLog("打印机打开失败，尝试再次打开打印机");
                int result = yk_open_device(11, 0);
                if (result != 0)
                {
                    Log.WriteLog("打印机打开失败，打印失败");
                    return;
                }
            }
            // Underlining is switched off for both Latin and Chinese text at the start of every
            // job.
            yk_enable_under_line(0);
            yk_enable_chinese_under_line(0);
            // The buffer holds UTF-8 JSON for a list of PrintPosData. Each entry is either an
            // image (isBmp with bmpData) or a text line (content with textfont).
            string sModul = System.Text.UTF8Encoding.UTF8.GetString(buffer);
            if (!String.IsNullOrEmpty(sModul))
            {
                List<PrintPosData> data = JsonConvert.DeserializeObject<List<PrintPosData>>(sModul);
                if (data != null)
                {
                    foreach (PrintPosData item in data)
                    {
                        // Character size is reset for every entry, so the larger size chosen for
                        // textfont "1" applies only to that one line.
                        yk_set_char_size(0, 0);
                        if (item.isBmp)
                        {
                            //图片
                            yk_set_align(1);
                            StringBuilder st = new StringBuilder(1024);
                            // The image bytes are written to disk as a 1-bit BMP, and the native
                            // call receives the file path rather than the pixels.
                            st.Append(ByteToBitmap(item.bmpData));
                            var result = yk_print_raster_bmp(st, 0);
                            Log.WriteLog($"Print图片:{result}---文件路径:{st}");
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(item.content))
                            {
                                if (item.textfont == "1")
                                {
                                    yk_set_char_size(1, 1);
                                }
                                yk_set_align(0);
                                StringBuilder t = new StringBuilder(64);
                                t.Append(item.content);
                                yk_print_str(t);
                            }
                        }
                    }
                }
            }
        }

        String ByteToBitmap(byte[] buffer)
        {
            return SaveBmp(buffer);
        }

        /// <summary>
        /// Thresholds an image to black and white, saves it as a 1-bit BMP at a fixed path under
        /// the application base directory, and returns that path. Every call overwrites the same
        /// tempprint.bmp, so each image must be printed before the next one is saved, which Print
        /// does inside its loop.
        /// </summary>
        private string SaveBmp(byte[] buffer)
        {
            String filename = AppDomain.CurrentDomain.BaseDirectory + "tempprint.bmp";
            using (MemoryStream s = new MemoryStream(buffer))
            {
                var bitmap = new Bitmap(System.Drawing.Image.FromStream(s));
                for (int x = 0; x < bitmap.Width; x++)
                {
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        Color pixelColor = bitmap.GetPixel(x, y);
                        // Only the red channel decides the result: above 128 becomes white, and
                        // 128 or below becomes black. Example: a pixel with R 129 becomes
                        // 255,255,255, and one with R 128 becomes 0,0,0.
                        int rgb = pixelColor.R;
                        if (rgb > 128)
                        {
                            rgb = 255;
                        }
                        else
                        {
                            rgb = 0;
                        }
                        bitmap.SetPixel(x, y, Color.FromArgb(rgb, rgb, rgb));
                    }
                }
                // Clone converts the thresholded image to a 1-bit-per-pixel indexed format, and
                // that copy is what gets written as the BMP.
                var cloneBitmap = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), PixelFormat.Format1bppIndexed);
                cloneBitmap.Save(filename, ImageFormat.Bmp);
            }
            return filename;
        }
    }
}
