/*
 * Prints a receipt through an installed Windows printer driver using System.Drawing. Connect
 * records the printer name, and Init builds a PrintDocument that picks the tallest paper size.
 * WriteRaw stores the bytes and calls ExecPrint, which raises PrintPage and runs
 * pd_PrintPage_Print. That handler decodes the bytes as a UTF-8 JSON list of PrintPosData and lays
 * out text runs, bitmaps and CODE_128 barcodes down the page with running x and y cursors. The
 * PrintDocument is disposed after each job, and a WriteRaw before any Connect fails because
 * PrintDoc is still null.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;

namespace PrintService.Print
{
    public class DrivePrinterImpl : IPrinterService
    {
        public string Ip
        {
            get; set;
        }
        public int Port
        {
            get; set;
        }

        private string printName = string.Empty;
        /// <summary>
        /// 纸张宽度
        /// </summary>
        public int panelWidth
        {
            get
            {
                // Fixed at 32, so the switch in PicWidth matches no case and returns 300.
                return 32;
            }
        }

        /// <summary>
        /// 小票打印图片缩放高度
        /// </summary>
        public float PicHeight
        {
            get
            {
                return 40f;
            }
        }

        /// <summary>
        /// 小票打印图片缩放宽度
        /// </summary>
        public float PicWidth
        {
            get
            {
                // Maps panelWidth to an image width, with 300 for any width that is not listed.
                var width = 300f;
                switch (panelWidth)
                {
                    case 56:
                        width = 200f;
                        break;
                    case 58:
                        width = 210f;
                        break;

                    case 76:
                        width = 280;
                        break;

                    case 80:
                        width = 300f;
                        break;
                }
                return width;
            }
        }


        public bool Conected
        {
            // Always false; this implementation keeps no open connection between jobs.
            get { return false; }
        }

        public void Connect(string printerName, string com, string baudRateStr)
        {
            printName = printerName;
            Init();
        }

        public void Disconnect()
        {

        }

        public bool Print(string str)
        {
            // Returns true without printing; output goes only through WriteRaw.
            return true;
        }

        PrintDocument PrintDoc = null;
        /// <summary>
        /// Holds the job bytes from WriteRaw until the PrintPage handler reads them during
        /// PrintDoc.Print.
        /// </summary>
        byte[] buffer = null;

        public void WriteRaw(byte[] data)
        {
            buffer = data;
            ExecPrint();
        }

        private void Init()
        {
            // Every Connect makes a new PrintDocument, which replaces the one ExecPrint disposed
            // after the previous job.
            PrintDoc = new PrintDocument();
            try
            {

                PrintDoc.DocumentName = PrintDoc.PrinterSettings.MaximumCopies.ToString();
                PrintDoc.PrintPage += pd_PrintPage_Print;
                // StandardPrintController prints without the status dialog that PrintDocument
                // shows by default.
                PrintDoc.PrintController = new StandardPrintController();
                PrintDoc.PrinterSettings.PrinterName = printName;
                // The loop picks the paper size with the greatest height, and on a tie the first
                // one wins. For heights 100, 300 and 300 the index is 1.
                var list = PrintDoc.PrinterSettings.PaperSizes;
                Console.WriteLine($"size总数:{list.Count}");
                int selectIndex = 0;
                int height = 0;
                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i].Height > height)
                        {
                            height = list[i].Height;
                            selectIndex = i;
                        }
                        Console.WriteLine($"size:{list[i].Width}---{list[i].Height}");
                    }

                    // If index 0 is the tallest, the printer's default paper size is left as it is
                    // rather than set explicitly.
                    if (selectIndex != 0)
                    {
                        PrintDoc.DefaultPageSettings.PaperSize = PrintDoc.PrinterSettings.PaperSizes[selectIndex];
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 开始打印
        /// </summary>
        private void ExecPrint()
        {
            try
            {
                // Print runs synchronously and raises PrintPage, so buffer is used up before the
                // Dispose in finally runs. Exceptions still reach the caller.
                PrintDoc.Print();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                PrintDoc.Dispose();
            }
        }

        /// <summary>
        /// 绘制需要打印的小票主体，在小票中不需要设置边距
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pd_PrintPage_Print(object sender, PrintPageEventArgs e)
        {
            // y1 is the running vertical cursor and x the horizontal cursor for text. Text is
            // drawn at normalFontSize (8pt) or largeFontSize (12pt).
            if (buffer == null || buffer.Length == 0) return;

            Brush fontBrush = SystemBrushes.ControlText;
            // Layout starts at y 2 and x -2, and x1 is the column that every line break returns
            // to.
            float y1 = 2f;
            float x1 = -2f;
            float x = x1;
            float normalFontSize = 8f;
            float fontSize = normalFontSize;
            float largeFontSize = 12f;
            // x2 gives the point (0, 0) where empty large-font entries are drawn.
            float x2 = 0;
            FontStyle font_Style = FontStyle.Regular;
            string fontFamily = "宋体";
            Font font = new Font(fontFamily, fontSize, font_Style);
            // The whole buffer must be one UTF-8 JSON array of PrintPosData. Invalid JSON throws
            // from DeserializeObject and escapes through ExecPrint.
            string json = Encoding.UTF8.GetString(buffer);
            if (!string.IsNullOrEmpty(json))
            {
                var list = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<PrintPosData>>(json);
                if (list != null)
                {
                    // Every entry is measured in the starting 8pt regular font, and the widest one
                    // is later used to centre narrow images. An empty array makes Max throw.
                    var measureList = list.Select(k => e.Graphics.MeasureString(k.content, font)).ToList();
                    var maxWidth = measureList.Max(r => r.Width);


                    foreach (var item in list)
                    {
                        if (item.isBmp)
                        {
                            Bitmap imageEx = null;
                            if (string.IsNullOrEmpty(item.content))
                            {
                                // With no content, bmpData is the image, and an entry that cannot
                                // be decoded is skipped. The image is scaled to 160 wide with its
                                // ratio kept: 320 by 80 gives a ratio of 4 and a 160 by 40 result.
                                imageEx = ByteArrayToBitmap(item.bmpData);
                                if (imageEx == null) continue;
                                var bitScale = ((decimal)imageEx.Width) / imageEx.Height;
                                imageEx = ScaleToSize(imageEx, 160, (int)(160 / bitScale));
                            }
                            else
                            {
                                // With content, the text is rendered as a 160 by 40 CODE_128
                                // barcode instead.
                                imageEx = GenerateImageByCode(item.content, 160, 40);
                            }
                            var width = imageEx.Width;
                            var height = imageEx.Height;
                            Share.WriteLog("pd_PrintPage_Print", $"maxwidth:{maxWidth}", null);
                            var ox = 0;
                            // An image is centred under the widest text only when that text is
                            // wider and the image is under 170 wide. For example, maxWidth 200 and
                            // width 160 give ox 20; in every other case the image sits at x 0.
                            if (maxWidth != 0)
                            {
                                if (maxWidth > width && width < 170)
                                {
                                    ox = (int)((maxWidth - width) / 2);
                                }
                            }
                            // The image is drawn 10 below the cursor, and the cursor then moves
                            // past it plus 20, which leaves 10 above and 10 below.
                            Rectangle rectangle = new Rectangle(ox, (int)(y1 + 10), width, height);
                            e.Graphics.DrawImage(imageEx, rectangle, 0, 0, width, height, GraphicsUnit.Pixel);
                            y1 += height + 20;
                            // Resetting the size and style makes the next text entry without a
                            // textfont value fall back to normal.
                            fontSize = normalFontSize;
                            font_Style = FontStyle.Regular;
                        }
                        else
                        {
                            SizeF size = e.Graphics.MeasureString(item.content, font);

                            // "1" selects 12pt bold and "0" selects 8pt regular. Any other value
                            // keeps the size and style of the previous text entry.
                            if (item.textfont == "1")
                            {
                                fontSize = largeFontSize;
                                font_Style = FontStyle.Bold;
                            }
                            else
                            if (item.textfont == "0")
                            {
                                fontSize = normalFontSize;
                                font_Style = FontStyle.Regular;
                            }

                            // A new Font is built for each text entry so that the measured size
                            // matches the style just chosen.
                            font = new Font(fontFamily, fontSize, font_Style);
                            size = e.Graphics.MeasureString(item.content, font);
                            if (fontSize == largeFontSize)
                            {
                                StringFormat stringFormat = new StringFormat();
                                stringFormat.Alignment = StringAlignment.Center;
                                if (!string.IsNullOrEmpty(item.content))
                                {
                                    // The layout rectangle is as wide as the measured text and one
                                    // line high, and it is placed at the cursor.
                                    RectangleF rectangle = new Rectangle((int)x, (int)y1, (int)size.Width, (int)font.GetHeight(e.Graphics));
                                    e.Graphics.DrawString(item.content, font, fontBrush, rectangle, stringFormat);
                                }
                                else
                                    e.Graphics.DrawString(item.content, font, fontBrush, x2, x2, stringFormat);
                                // An entry without a line break stays on the same line, and x
                                // moves by StrLen times 6, so "Total:" (length 6) moves it 36. An
                                // entry that contains \r\n instead moves y1 down one line height
                                // of the current font and returns x to x1.
                                if (!string.IsNullOrEmpty(item.content) && !item.content.Contains("\r\n"))
                                {

                                    x += StrLen(item.content) * 6;
                                }
                                if (!string.IsNullOrEmpty(item.content) && item.content.Contains("\r\n"))
                                {
                                    y1 += font.GetHeight(e.Graphics);
                                    x = x1;
                                }
                            }
                            else
                            {
                                // Normal-size text is drawn at the cursor with no layout
                                // rectangle, then moves the cursor by the same rules as the
                                // large-font branch.
                                e.Graphics.DrawString(item.content, font, fontBrush, x, y1);
                                if (!string.IsNullOrEmpty(item.content) && !item.content.Contains("\r\n"))
                                {
                                    x += StrLen(item.content) * 6;
                                }
                                if (!string.IsNullOrEmpty(item.content) && item.content.Contains("\r\n"))
                                {
                                    y1 += font.GetHeight(e.Graphics);
                                    x = x1;
                                }
                            }

                        }

                    }
                }

            }

            //打印小票图片
            PrintTicketPic(e, "Bottom", x, ref y1);

        }

        private Bitmap ByteArrayToBitmap(byte[] byteArray)
        {
            try
            {
                using (Stream stream = new MemoryStream(byteArray))
                {
                    using (Bitmap img = new Bitmap(stream))
                    {
                        // Copying into a new Bitmap separates the result from the stream, which
                        // GDI+ otherwise needs to keep open for the bitmap's lifetime.
                        return new Bitmap(img);
                    }
                }

            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
            }

            // Any decoding failure, including a null array, gives null, and the caller skips that
            // entry.
            return null;
        }

        public Bitmap ScaleToSize(Bitmap bitmap, int width, int height)
        {
            // Draws the source into a new bitmap of the requested size using bicubic
            // interpolation.
            var image1 = new Bitmap(width, height);

            using (Graphics g = Graphics.FromImage(image1))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(bitmap, 0, 0, width, height);
            }
            return image1;
        }

        //设置空行换行，空行向走打印行数
        private void PrintNullRow(PrintPageEventArgs e, float startY, int nullRowCount)
        {
            try
            {
                using (var bmp = new Bitmap(1, nullRowCount))
                {
                    bmp.SetPixel(0, nullRowCount - 1, Color.Red);
                    e.Graphics.DrawImage(bmp, 0f, startY);
                }
            }
            catch (Exception)
            {
            }
        }

        private Rectangle GetRealPageBounds(PrintPageEventArgs e, bool preview)
        {
            if (preview) return e.MarginBounds;
            float hardMarginX = e.PageSettings.HardMarginX;
            float hardMarginY = e.PageSettings.HardMarginY;
            float dpiX100 = e.Graphics.DpiX;
            float dpiY100 = e.Graphics.DpiY;
            Rectangle realPageBounds = e.MarginBounds;
            realPageBounds.Offset((int)(-hardMarginX * 100 / dpiX100), (int)(-hardMarginY * 100 / dpiY100));
            return realPageBounds;
        }

        /// <summary>
        /// 字符串长度获取
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public int StrLen(string str)
        {
            if (null == str)
            {
                return 0;
            }
            // A whitespace-only string counts one unit per character and is never encoded.
            if (String.IsNullOrWhiteSpace(str))
            {
                return str.Length;
            }

            // Counts display width in half-width units. ASCII encoding turns each non-ASCII
            // character into '?' (63), which counts 2, while a real ASCII character counts 1 and a
            // literal '?' stays at 1. For example, "AB中" gives bytes 65, 66 and 63 and a length of
            // 4.
            int strLen = 0;
            ASCIIEncoding strData = new ASCIIEncoding();
            //将字符串转换为ASCII码
            byte[] bstrData = strData.GetBytes(str);
            for (int i = 0; i <= bstrData.Length - 1; i++)
            {
                char sing = '\0';
                // The byte index is matched to the character index, which relies on one byte per
                // character.
                if (i < str.Length)
                {
                    sing = str[i];
                }
                if (bstrData[i] == 63)//在ascii码中，(char)63即?
                {
                    if (sing != '?')//如果原字符串没有?才增加
                    {
                        strLen++;
                    }
                }
                strLen++;
            }
            return strLen;
        }

        /// <summary>
        /// 生成CODE_128条形码图片
        /// </summary>
        /// <param name="content">条形码要显示的内容</param>
        /// <param name="width">条形码宽度</param>
        /// <param name="height">条形码高度</param>
        /// <returns></returns>
        protected Bitmap GenerateImageByCode(string content, int width = 200, int height = 50)
        {
            // PureBarcode draws the bars without the human-readable text, and Margin 0 removes the
            // quiet zone.
            BarcodeWriter writer = new BarcodeWriter { Format = BarcodeFormat.CODE_128 };
            EncodingOptions options = new EncodingOptions { Width = width, Height = height, Margin = 0, PureBarcode = true };
            writer.Options = options;
            Bitmap map = writer.Write(content);//直接是Bitmap对象，可进入方法中看源代码
            // Each barcode also overwrites tempcodebmp.png in the application directory before it
            // is returned.
            map.Save(AppDomain.CurrentDomain.BaseDirectory + "\\tempcodebmp.png");
            return map;
        }

        /// <summary>
        /// 打印小型图
        /// </summary>
        /// <param name="e"></param>
        /// <param name="position"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void PrintTicketPic(PrintPageEventArgs e, string position, float x, ref float y)
        {
            //得到小型图片数据
            DataTable dt = new DataTable();

            if (dt == null || dt.Rows.Count == 0) return;

            var dr = dt.Select().FirstOrDefault(a => a["Position"].ToString() == position);
            if (dr == null) return;
            if (!float.TryParse(dr["PicWidth"].ToString(), out var width))
            {
                width = PicWidth;
            }
            if (!float.TryParse(dr["PicHeight"].ToString(), out var height))
            {
                height = PicHeight;
            }
            using (MemoryStream ms = new MemoryStream())
            {
                var fileData = (byte[])dr["FileData"];
                ms.Write(fileData, 0, fileData.Length);
                using (Bitmap bmp = new Bitmap(ms))
                {
                    Bitmap bitmap = new Bitmap(bmp, (int)width, (int)height);
                    //小型图所在的x坐标位置
                    int sImgX = (int)(e.PageBounds.Width - width) / 2;
                    e.Graphics.DrawImage(bitmap, sImgX, y);
                    //下移图片高度
                    y = y + height;
                }
            }

        }

    }
}
