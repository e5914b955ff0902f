using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace veltaren
{
    /// <summary>
    /// 打印 DataGridView（标题、副标题、表头、各行，自动分页），先预览
    /// </summary>
    public class Km_PrintDGV
    {
        private DataGridView dgv;
        private string title, subTitle;
        /// <summary>
        /// Next row to print; it lives between PrintPage calls so each page resumes where the last
        /// one stopped.
        /// </summary>
        private int rowIndex;

        public void myPrint(DataGridView dgv, string title, string subTitle)
        {
            this.dgv = dgv;
            this.title = title;
            this.subTitle = subTitle;
            PrintDocument doc = new PrintDocument();
            doc.DocumentName = title;
            doc.DefaultPageSettings.Landscape = true;
            // Reset at the start of each print run so the preview and a later print from it both
            // begin at row 0.
            doc.BeginPrint += (s, e) => rowIndex = 0;
            doc.PrintPage += PrintPage;
            PrintPreviewDialog dlg = new PrintPreviewDialog();
            dlg.Document = doc;
            dlg.WindowState = FormWindowState.Maximized;
            dlg.ShowDialog();
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle m = e.MarginBounds;
            // Fonts are created and disposed on every page.
            using (Font ft = new Font(dgv.Font.FontFamily, 14, FontStyle.Bold))
            using (Font fs = new Font(dgv.Font.FontFamily, 9))
            {
                float y = m.Top;
                g.DrawString(title, ft, Brushes.Black, m.Left, y);
                y += ft.GetHeight(g) + 2;
                g.DrawString(subTitle + "  " + DateTime.Now.ToString("yyyy-MM-dd HH:mm"), fs, Brushes.Black, m.Left, y);
                y += fs.GetHeight(g) + 6;

                int total = 0;
                foreach (DataGridViewColumn c in dgv.Columns)
                    if (c.Visible) total += c.Width;
                // Columns wider than the margin are shrunk in proportion, never stretched: 1200 of
                // columns on a margin 1000 wide gives scale 0.833.
                float scale = total > m.Width ? (float)m.Width / total : 1f;
                float lineH = fs.GetHeight(g) + 4;

                float x = m.Left;
                foreach (DataGridViewColumn c in dgv.Columns)
                {
                    if (!c.Visible) continue;
                    RectangleF r = new RectangleF(x, y, c.Width * scale, lineH);
                    g.FillRectangle(Brushes.LightGray, r);
                    g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width, r.Height);
                    g.DrawString(c.HeaderText, fs, Brushes.Black, r);
                    x += r.Width;
                }
                y += lineH;

                // Title, subtitle and header are redrawn on every page; only the rows continue.
                for (; rowIndex < dgv.Rows.Count; rowIndex++)
                {
                    DataGridViewRow row = dgv.Rows[rowIndex];
                    // The grid's blank entry row is never printed.
                    if (row.IsNewRow) continue;
                    // A row that does not fit ends the page without advancing rowIndex, so the
                    // same row opens the next page.
                    if (y + lineH > m.Bottom)
                    {
                        e.HasMorePages = true;
                        return;
                    }
                    x = m.Left;
                    foreach (DataGridViewColumn c in dgv.Columns)
                    {
                        if (!c.Visible) continue;
                        RectangleF r = new RectangleF(x, y, c.Width * scale, lineH);
                        g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width, r.Height);
                        g.DrawString(Convert.ToString(row.Cells[c.Index].FormattedValue), fs, Brushes.Black, r);
                        x += r.Width;
                    }
                    y += lineH;
                }
                // Reached only after the last row, which ends the job.
                e.HasMorePages = false;
            }
        }
    }
}
