using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Xunit;

namespace KPos.Tests.Veltaren
{
    /// <summary>Job 5: print the grid (Km_PrintDGV): its document renders the grid's rows onto pages, no printer needed.</summary>
    public class PrintTests
    {
        public static void Print(Ui ui)
        {
            ui.Click(ui.Form.page1, "btnScan");
            ui.OnDialog = f =>
            {
                if (!(f is PrintPreviewDialog dlg)) return false;
                // Mono's PrintDocument.Print needs an installed (CUPS) printer even for a preview
                // controller, so the document's own begin/page events are raised onto landscape A4 bitmaps.
                var doc = dlg.Document;
                var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                typeof(PrintDocument).GetMethod("OnBeginPrint", flags).Invoke(doc, new object[] { new PrintEventArgs() });
                int count = 0, dark = 0;
                PrintPageEventArgs e;
                do
                {
                    // 1169 x 827 px is landscape A4 at 100 dpi (11.69 x 8.27 in); the margin box
                    // keeps 100 px on each side: 969 = 1169 - 200, 627 = 827 - 200.
                    var img = new Bitmap(1169, 827);
                    using (var g = Graphics.FromImage(img))
                    {
                        g.Clear(Color.White);
                        e = new PrintPageEventArgs(g, new Rectangle(100, 100, 969, 627), new Rectangle(0, 0, 1169, 827), null);
                        typeof(PrintDocument).GetMethod("OnPrintPage", flags).Invoke(doc, new object[] { e });
                    }
                    count++;
                    // Samples every second pixel each way; a blank page counts zero, so dark > 200
                    // shows the grid was drawn.
                    for (int x = 0; x < img.Width; x += 2)
                        for (int y = 0; y < img.Height; y += 2)
                            if (img.GetPixel(x, y).GetBrightness() < 0.5f) dark++;
                } while (e.HasMorePages && count < 50);
                ui.Put("doc", doc.DocumentName);
                ui.Put("pages", count);
                ui.Put("dark", dark);
                dlg.Close();
                return true;
            };
            ui.Click(ui.Form.page1, "btnPrint");
        }

        [Fact]
        public void GridIsRenderedToPreviewPages()
        {
            using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\n"))
            {
                var r = run.Run(Print);
                Assert.True(r.ContainsKey("doc"), r["messages"]);
                Assert.Equal("生鲜传秤商品信息", r["doc"]);
                Assert.Equal("1", r["pages"]);
                Assert.True(int.Parse(r["dark"]) > 200, r["dark"]);
            }
        }
    }
}
