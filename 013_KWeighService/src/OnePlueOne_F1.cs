/*
 * Drives a label-printing scale model that reuses the shared native SDK weighing protocol and adds
 * a printer loaded from a second native library. Print takes a UTF-8 JSON array of print items. It
 * draws each image and text line from top to bottom onto a fixed 490 by 300 white canvas, then
 * sends that canvas as BMP bytes to the native bitmap print call. The printer open and close
 * methods wrap the native calls and only log failures. Print does not check whether the printer
 * was opened.
 */
using K.Service.Dtos.Weight;
using K.Service.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace K.WeighService
{

    public class OnePlueOne_F1 : OnePlusOneProtocol
    {
        private const string PrintDllName = "opoprintersdk.dll";

        [DllImport(PrintDllName, EntryPoint = "opoLabelPrinterOpen")]
        private static extern int opoLabelPrinterOpen();

        [DllImport(PrintDllName, EntryPoint = "opoLabelPrinterClose")]
        private static extern int opoLabelPrinterClose();

        [DllImport(PrintDllName, EntryPoint = "opoLabelPrinterBitmapStream")]
        private static extern int opoLabelPrinterBitmapStream(byte[] sBmp, int sBmpSize);



        public override ScaleTypeModel GetScaleType()
        {
            // This is the only scale type in this group built with SupportPrint set true.
            return new ScaleTypeModel("YiJiaYiC_F1", "壹佳一C-F1", SupportPrint: true);
        }

        public override void OpenPrinterInit()
        {
            try
            {
                // A return of 0 is treated as failure and only logged. Nothing is thrown or
                // retried, so callers cannot tell the printer did not open.
                var print = opoLabelPrinterOpen();

                if (print == 0)
                {
                    Log.WriteLog("ToledoISmartEvo", $"OpenPrinterInit 返回打印状态：失败");
                }

            }
            catch (Exception ex)
            {
                Log.WriteLog("ToledoISmartEvo", $"OpenPrinterInit ：{ex}");
            }
        }

        public override void ClosePrinter()
        {
            try
            {
                // As with opening, a 0 result is only logged, and exceptions from the native call
                // are caught and logged.
                int print = opoLabelPrinterClose();

                if (print == 0)
                {
                    Log.WriteLog("ToledoISmartEvo", $"ClosePrinter 返回打印状态：失败");
                }


            }
            catch (Exception ex)
            {
                Log.WriteLog("ToledoISmartEvo", $"ClosePrinter ：{ex}");
            }

        }

        public override void Print(byte[] buffer)
        {
            // The canvas size is fixed, so anything drawn past 490 pixels across or 300 down falls
            // outside it and is not printed.
            var bitmap = new Bitmap(490, 300);

            var graphics = Graphics.FromImage(bitmap);

            // 设置光滑度
            graphics.InterpolationMode = InterpolationMode.High;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.Clear(Color.White);

            Brush brush = SystemBrushes.ControlText;
            // top is the vertical cursor: each image or text line moves it down
            // the label.
            float top = 2;
            // Regular text starts slightly left of the canvas edge. Bold lines shift one more
            // pixel left.
            float imgLeft = -2;
            var bmpLeft = imgLeft;

            var topHeight = 8.5f;
            var fontSize = topHeight;
            var fontStyle = FontStyle.Regular; //默认普通字体
            var fontFamily = "宋体";
            var font = new Font(fontFamily, fontSize, fontStyle);
            // An empty buffer skips all drawing, but the blank white canvas is still sent to the
            // printer below.
            var content = UTF8Encoding.UTF8.GetString(buffer);

            if (!String.IsNullOrEmpty(content))
            {
                // Malformed JSON throws out of Print from here, because this method has no try
                // block.
                var contentList = JsonConvert.DeserializeObject<List<PrintPosData>>(content);
                if (contentList != null)
                {

                    foreach (var item in contentList)
                    {

                        if (item.isBmp)
                        {
                            // An image that fails to decode comes back null and is skipped without
                            // a message. The item's text is still drawn.
                            var bitmap1 = ByteArrayToBitmap(item.bmpData);
                            if (bitmap1 != null)
                            {
                                // Images are scaled to 160 pixels wide and keep their aspect
                                // ratio. For example, a 400 by 200 bitmap has ratio 2 and becomes
                                // 160 by 80. It is drawn at x 20 and y top plus 10, and top then
                                // moves down 100.
                                var ration = ((decimal)bitmap1.Width) / (decimal)bitmap1.Height;
                                bitmap1 = ScaleToSize(bitmap1, 160, (int)(160 / ration));
                                int imgWidth = bitmap1.Width;
                                int imgHeight = bitmap1.Height;
                                Rectangle r = new Rectangle(20, (int)(top + 10), imgWidth, imgHeight);
                                graphics.DrawImage(bitmap1, r, 0, 0, imgWidth, imgHeight, GraphicsUnit.Pixel);
                                top += imgHeight + 20;
                            }
                        }
                        // Font settings carry over between items. An item whose textfont is
                        // neither "1" nor "0" reuses the size, style and left offset set by an
                        // earlier item.
                        if (item.textfont == "1")
                        {
                            fontSize = 9 - 0.22f;
                            fontStyle = FontStyle.Bold;
                            bmpLeft = imgLeft - 1f;
                        }
                        else if (item.textfont == "0")
                        {
                            fontSize = topHeight;
                            fontStyle = FontStyle.Regular;
                            bmpLeft = imgLeft;
                        }
                        font = new Font(fontFamily, fontSize, fontStyle);
                        // Text is drawn for every item, image items included, at the current
                        // cursor below any image just placed.
                        graphics.DrawString(item.content, font, brush, bmpLeft, top);

                        // Empty content and a lone CRLF leave top unchanged, so they add no blank
                        // line. Other content moves the cursor down by the font's line height on
                        // this canvas.
                        if (!String.IsNullOrEmpty(item.content) && item.content != "\r\n")
                        {
                            top += font.GetHeight(graphics);
                        }

                    }
                }
            }




            using (var ms = new MemoryStream())
            {
                // The canvas is encoded as a complete BMP file in memory, and the whole byte
                // array, headers included, goes to the native call with its length.
                bitmap.Save(ms, ImageFormat.Bmp);
                ms.Position = 0;
                var buffertmp = ms.ToArray();
                var setPrint = opoLabelPrinterBitmapStream(buffertmp, buffertmp.Length);
                ms.Close();
                // A zero result is logged as a print failure and nothing else happens.
                if (setPrint == 0)
                {
                    Log.WriteLog("壹佳一C-F1", $"打印失败");
                }
            }
        }

        /// <summary>
        /// Copying into a new Bitmap lets the image outlive the stream and source bitmap that the
        /// using blocks dispose. Any decode failure, including a null array, returns null.
        /// </summary>
        private Bitmap ByteArrayToBitmap(byte[] byteArray)
        {
            try
            {
                using (System.IO.Stream stream = new MemoryStream(byteArray))
                using (var source = new Bitmap(stream))
                {
                    return new Bitmap(source);
                }
            }
            catch (Exception)
            {

            }
            return null;

        }

        /// <summary>
        /// Returns the same instance when the size already matches, so the caller may get its input
        /// back rather than a copy. Otherwise it draws the image into a new bitmap of exactly the
        /// requested size with bicubic interpolation, stretching it if the ratio differs.
        /// </summary>
        private Bitmap ScaleToSize(Bitmap bitmap, int width, int height)
        {
            if (bitmap.Width == width && bitmap.Height == height)
            {
                return bitmap;
            }
            var bit = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(bit))
            {

                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(bitmap, 0, 0, width, height);
            }

            return bit;
        }


    }
}
