using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Km_CalculateWeightScale.AIScale20;
using KPos.Tests.Helpers;
using Xunit;

namespace KPos.Tests.KmCalc
{
    /// <summary>Job 5: tile pictures come from the SF engine into ScaleAIFile\wmdigitImages.</summary>
    public class ImageTests
    {
        [Fact]
        public void BatchDownloadPutsEachItemPictureUnderWmdigitImages()
        {
            // The link and the engine files go into the host's own folder, which this callback
            // receives.
            using (var pty = new Pty())
            using (var host = new KmHost(Engines.Ini("SF"), dir => { pty.LinkAs(dir, "COM5"); Engines.Prepare(dir); }))
            using (new WeighTests.Streaming(pty, WeighTests.Frame(true, "+0000000")))
            {
                Assert.Equal(0, host.Host.AiInit.Result);
                // BeginInvoke, because the click opens a modal form and Invoke would block until
                // it closed.
                host.Host.BeginInvoke(new Action(() => host.Click("AI设置")));
                var set = KmHost.WaitForm<FrmAISetting>();
                set.BeginInvoke(new Action(() => ((Button)set.Controls.Find("btnDown", true)[0]).PerformClick()));
                var down = KmHost.WaitForm<FrmDownImageExt>();
                down.BeginInvoke(new Action(() => ((Button)down.Controls.Find("btnBatchDown", true)[0]).PerformClick()));
                string images = Path.Combine(host.Dir, "ScaleAIFile", "wmdigitImages");
                // Pictures arrive asynchronously, so the test waits up to 20 s for every ImaPath
                // and shows the paths on failure.
                Assert.True(ServiceRun.WaitFor(() => Km_WmAceSetting.ERPItems.All(i => i.ImaPath == "wmdigitImages\\" + i.ItemName + ".jpg"), 20000),
                    string.Join(",", Km_WmAceSetting.ERPItems.Select(i => i.ImaPath)));
                foreach (var item in Km_WmAceSetting.ERPItems)
                    using (var img = Image.FromFile(Path.Combine(images, item.ItemName + ".jpg")))
                        Assert.Equal(200, img.Width);
                // Paths are relative to ScaleAIFile and use a backslash on every platform.
                Assert.Contains("wmdigitImages\\Pear.jpg", File.ReadAllText(Path.Combine(host.Dir, "ScaleAIFile", "ItemImaPath.xml")));
                down.BeginInvoke(new Action(() => down.Close()));
                set.BeginInvoke(new Action(() => set.Close()));
            }
        }
    }
}
