/*
 * These tests check that the midevel main window starts with its three tabs, fills the finance
 * interface list, and opens both settings pages without raising any message, and that the factory
 * reports a failed status for an unknown interface name.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace KPos.Tests.Midevel
{
    /// <summary>Job 1: midevel starts with its three tabs and the list of finance interfaces.</summary>
    public class StartTests
    {
        [Fact]
        public void Main_window_opens_with_mapping_rule_and_voucher_tabs_and_lists_the_interfaces()
        {
            using (var cloud = MidevelSetup.Cloud())
            using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir)))
            {
                Assert.Equal(new[] { "核算项目", "凭证规则", "凭证" }, ui.On(() => ui.Main.Tabs.TabPages.Cast<TabPage>().Select(t => t.Text).ToArray()));
                // Reads the interface names from the DataTable bound to the FinanceName control,
                // not from the items it displays.
                string[] names = ui.On(() => ((System.Data.DataTable)ui.Main.FinanceName.DataSource).Rows.Cast<System.Data.DataRow>().Select(r => (string)r["FinanceName"]).ToArray());
                Assert.Equal("无", names[0]);
                // Thirty entries, the first of which is the "无" placeholder.
                Assert.Equal(30, names.Length);
                Assert.Contains("金蝶EAS(WebService)接口", names);
                Assert.Contains("管家婆财贸系列", names);
                Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                ui.On(() => ui.Main.Tabs.SelectedIndex = 1);
                Assert.True(ui.WaitFor(() => ui.Main.Page3.IsOpened));
                Assert.Empty(ui.Messages);
            }
        }

        [Fact]
        public void An_unknown_interface_name_gives_no_object_and_a_failed_status()
        {
            // Clears the factory's static finance object so that the lookup below starts from
            // nothing.
            midevel.GalreBex.MideVel_Factory.finance = null;
            Assert.Null(midevel.GalreBex.MideVel_Factory.GetInstance("不存在的接口"));
            // Returns is a static status field; the test expects -1 when no interface matches.
            Assert.Equal(-1, midevel.GalreBex.MideVel_Factory.Returns);
        }
    }
}
