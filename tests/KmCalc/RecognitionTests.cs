using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Km_CalculateWeightScale;
using Km_CalculateWeightScale.AIScale20;
using Km_CalculateWeightScale.AIScale20.AIFactory;
using KPos.Tests.Helpers;
using Xunit;

namespace KPos.Tests.KmCalc
{
    /// <summary>Job 3: on a stable weight the till opens FrmAIMatch; the engine's candidates show as
    /// tiles of the till's items and the tile clicked is the item code the till gets back.</summary>
    public class RecognitionTests
    {
        [Fact]
        public void StableWeightOpensMatchAndClickedTileReturnsItemCode()
        {
            foreach (var engine in new[] { "SF", "OS" })
            {
                using (var pty = new Pty())
                using (var host = new KmHost(Engines.Ini(engine), dir => { pty.LinkAs(dir, "COM5"); Engines.Prepare(dir); }))
                {
                    pty.ReadAll(5000, 300);
                    // The engine is started by the code, initialised and taught the till's items
                    // (the settings' pre-match sync), before anything is put on the scale. The
                    // stored picture map still holds an item the till no longer sells.
                    Assert.Equal(0, host.Host.AiInit.Result);
                    var stored = Km_WmAceSetting.ERPItemsPath.Concat(new[] { new ItemImaPath { Itemno = "1009", ItemName = "Plum", ImaPath = "" } }).ToList();
                    Assert.Equal(0, AIScaleFactory.GetAiJob().SysnItem(stored));
                    using (new WeighTests.Streaming(pty, WeighTests.Frame(true, "+0000850")))
                    {
                        var match = KmHost.WaitForm<FrmAIMatch>();
                        Control[] tiles = null;
                        ServiceRun.WaitFor(() => (tiles = (Control[])match.Invoke(new Func<Control[]>(() => Tiles(match)))).Length == 3, 20000);
                        // The engine keeps what it learned before, so the order may differ; the set may not.
                        var names = (string[])match.Invoke(new Func<string[]>(() => tiles.Select(t => t.Controls.Find("txtName", true)[0].Text).ToArray()));
                        Assert.Equal(new[] { "Apple", "Lemon", "Pear" }, names.OrderBy(n => n));
                        var name = tiles[Array.IndexOf(names, "Pear")].Controls.Find("txtName", true)[0];
                        match.Invoke(new Action(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(name, new object[] { EventArgs.Empty })));
                        Assert.True(ServiceRun.WaitFor(() => host.Ui(() => host.Host.SaleCodes.Count) == 1, 10000));
                        Assert.Equal("1002", host.Ui(() => host.Host.SaleCodes[0]));
                    }
                }
            }
        }

        [Fact]
        public void NoResultMessageStillClosesWhenTrayIsEmptied()
        {
            using (var pty = new Pty())
            using (var host = new KmHost(Engines.Ini("OS"), dir => { pty.LinkAs(dir, "COM5"); Engines.Prepare(dir); }))
            {
                pty.ReadAll(5000, 300);
                Assert.Equal(0, host.Host.AiInit.Result);
                // The engine has learned nothing, so recognition answers with no candidates.
                Assert.Equal(0, AIScaleFactory.GetAiJob().Clear());
                using (new WeighTests.Streaming(pty, WeighTests.Frame(true, "+0000850")))
                {
                    var match = KmHost.WaitForm<FrmAIMatch>();
                    try
                    {
                        Assert.True(ServiceRun.WaitFor(() => (string)match.Invoke(new Func<string>(() => match.Controls.Find("txtMsg", true)[0].Text)) == "本次识别无结果，请选择[人工识别]后在销售界面选择商品", 20000));
                        // The tray is emptied: the till's scale state reads a stable zero.
                        host.Ui(() => Km_ScaleCommon.km_scalefun.ScaleParm.Weight = "0.000");
                        Assert.True(ServiceRun.WaitFor(() => host.Ui(() => !Application.OpenForms.OfType<FrmAIMatch>().Any()), 10000));
                    }
                    finally { host.Ui(() => { if (!match.IsDisposed) match.Close(); }); }
                }
            }
        }

        static Control[] Tiles(Form match) => match.Controls.Find("pItems", true)[0].Controls.OfType<Uc_Item20>().OrderBy(t => ((TableLayoutPanel)t.Parent).GetColumn(t)).ToArray<Control>();
    }
}
