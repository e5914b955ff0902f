/*
 * Prints through the Windows print system. Connect stores the printer name, and Init builds a
 * PrintDocument with a standard controller (no progress dialog) and hooks up the page handler.
 * WriteRaw only stores the bytes in buffer and returns true. When buffer is empty the page handler
 * returns without drawing. Otherwise it draws through the blank-row helper and the picture helper.
 * The picture helper takes a row from a DataTable, scales the image to that row's size or to
 * PicWidth and PicHeight, and centres it on the page. ExecPrint prints and then disposes the
 * document.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;

namespace CashBoxService.Print
{
    /// <summary>
    /// 驱动打印类
    /// </summary>
    public class DrivePrinterImpl : IPrinterService
    {
        #region --属性与字段--
        /// <summary>
        /// 打印机名称
        /// </summary>
        private string printName = string.Empty;

        /// <summary>
        /// 打印机IP
        /// </summary>
        public string Ip { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 根据打印机的类型返回打印面板的长度
        /// Lpt打印机的纸张尺寸，高度20（和Usb一样，因为找不到对应的驱动）、宽度32
        /// </summary>
        public int panelWidth
        {
            get
            {
                // Fixed at 32, which is the value the PicWidth switch below tests.
                return 32;
            }
        }

        /// <summary>
        /// 打印到图片的高度
        /// Lpt打印机的纸张尺寸，高度40、宽度300
        /// </summary>
        public float PicHeight
        {
            get
            {
                return 40;
            }
        }

        /// <summary>
        /// 打印图片宽度
        /// Lpt打印机的纸张尺寸，高度40、宽度300
        /// </summary>
        public float PicWidth
        {
            get
            {
                float picWidth = 300;
                // With panelWidth at 32 no case matches, so PicWidth stays at 300. A width of 58,
                // for example, would give 210.
                switch (panelWidth)//打印纸张宽度
                {
                    case 56:
                        picWidth = 200;
                        break;
                    case 58:
                        picWidth = 210;
                        break;
                    case 76:
                        picWidth = 280;
                        break;
                    case 80:
                        picWidth = 300;
                        break;
                }
                return picWidth;
            }
        }

        /// <summary>
        /// 打印表格
        /// </summary>
        private PrintDocument PrintDoc = null;

        /// <summary>
        /// 打印内容
        /// </summary>
        private byte[] buffer = null;

        public bool Conected
        {
            get
            {
                // Always false, whatever Connect did.
                return false;
            }
        }

        #endregion



        #region --连接关闭以及打印方法--
        /// <summary>
        /// 连接打印机
        /// </summary>
        public void Connect(string printerName, string com,string baudRateStr)
        {
            printName = printerName;
            // Each Connect builds a new PrintDocument through Init, replacing the one before.
            Init();
        }

        /// <summary>
        /// 执行打印
        /// </summary>
        private void ExecPrint()
        {
            try
            {
                // Errors from printing are swallowed.
                PrintDoc.Print();
            }
            catch (Exception)
            {
            }
            finally
            {
                // The document is disposed whether or not printing succeeded.
                PrintDoc.Dispose();
            }
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        public void Disconnect()
        {
        }

        /// <summary>
        /// 打印字符串
        /// </summary>
        public bool Print(string str)
        {
            return true;
        }

        public bool WriteRaw(byte[] data)
        {
            buffer = data;
            return true;
        }
        #endregion



        #region --打印过程中的调用的相关函数(初始化，打印)--

        /// <summary>
        /// 初始化打印机
        /// </summary>
        private void Init()
        {
            PrintDoc = new PrintDocument();
            try
            {
                // The document name is the printer's maximum copy count, written as a string.
                PrintDoc.DocumentName = PrintDoc.PrinterSettings.MaximumCopies.ToString();

                //打印设定
                PrintDoc.PrintPage += new PrintPageEventHandler(pd_PrintPage_Print);
                //调用打印控件
                PrintDoc.PrintController = new StandardPrintController();
                //调用的打印机名
                PrintDoc.PrinterSettings.PrinterName = printName;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 打印图片(目前的小票喷墨式打印机都是连接在USB类型的并口上)
        /// </summary>
        void pd_PrintPage_Print(object sender, PrintPageEventArgs e)
        {

            // Returns without drawing when WriteRaw has stored no bytes.
            if (buffer == null || buffer.Length == 0) return;
            Brush brush = SystemBrushes.ControlText;
            float startY = 2;
            float x = -2;
            string fontName = "";
            int defaultFontSize = 8;
            int fontSize = defaultFontSize;
            float lineHeight = 0;
            float tableMarginTop = -1;

            Font font = null;
            FontStyle fs = FontStyle.Regular;
            //打印空白
            if (lineHeight > 0)
            {
                // Runs only when lineHeight is positive. With lineHeight at 0 this step is
                // skipped, and only the bottom picture step runs.
                PrintNullRow(e, startY, (int)lineHeight);
            }

            //底部图片
            PrintTicketPic(e, "Bottom", x, ref startY);
        }

        /// <summary>
        /// 打印空白行
        /// </summary>
        /// <param name="startY">打印的Y坐标</param>
        /// <param name="nullRowCount">空白行数量</param>
        private void PrintNullRow(PrintPageEventArgs e, float startY, int nullRowCount)
        {
            try
            {
                // Draws a bitmap one pixel wide and nullRowCount pixels tall at startY. Only its
                // bottom pixel is set. A count of 0 or less makes the Bitmap constructor throw,
                // and the catch below absorbs it.
                using (Bitmap bitmap = new Bitmap(1, nullRowCount))
                {
                    bitmap.SetPixel(0, nullRowCount - 1, Color.Red);
                    e.Graphics.DrawImage(bitmap, 0, startY);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 打印图片
        /// </summary>
        /// <param name="position">上下方</param>
        /// <param name="x">x坐标</param>
        /// <param name="y">y坐标</param>
        private void PrintTicketPic(PrintPageEventArgs e, string position, float x, ref float y)
        {
            DataTable dt = new DataTable();
            if (dt == null || dt.Rows.Count == 0) return;
            // Expects the columns Position, PicWidth, PicHeight and FileData. The first row whose
            // Position column equals the position argument is used.
            DataRow dr = dt.Select().FirstOrDefault(a => a["Position"].ToString() == position);
            if (dr == null) return;

            float picWidth,picHeight;
            // Falls back to PicWidth (300) and PicHeight (40) when a cell is empty or does not
            // parse as a number.
            if (!float.TryParse(dr["PicWidth"].ToString(), out picWidth))
            {
                picWidth = PicWidth;
            }
            if (!float.TryParse(dr["PicHeight"].ToString(), out picHeight))
            {
                picHeight = PicHeight;
            }

            using (MemoryStream ms = new MemoryStream())
            {
                // The FileData cell must hold a byte[]; any other type makes this cast throw.
                byte[] fileBytes = (byte[])dr["FileData"];
                ms.Write(fileBytes, 0, fileBytes.Length);
                using (Bitmap picture = new Bitmap(ms))
                {
                    Bitmap newpicture = new Bitmap(picture, (int)(picWidth), (int)(picHeight));
                    // Centres the picture horizontally. For example, a page width of 320 and a
                    // picture width of 300 give a left margin of 10.
                    int marginLeft = (int)((e.PageBounds.Width - picWidth) / 2);
                    e.Graphics.DrawImage(newpicture, marginLeft, y);
                    // Moves y down by the picture height so that anything drawn next on the
                    // caller's y lands below the picture.
                    y += picHeight;
                }
            }
        }

        #endregion
    }
}
