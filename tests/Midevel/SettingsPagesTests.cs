/*
 * These tests drive the midevel settings window against a fake cloud-config service and check that
 * edits saved from the UI reach the cloud's tables. MidevelSetup.Cloud seeds the service, and
 * MidevelUi starts the window with an ini written by MidevelSetup.Ini for that service. Each step
 * reads or changes controls through ui.On and waits for pages to open with ui.WaitFor. The third
 * test bypasses the window: it sets the static MideVelParm fields and calls the service DAO
 * directly against a LocalHttp endpoint that rejects every save.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace KPos.Tests.Midevel
{
    /// <summary>Job 2 (XLS version): Page1 and Page3 load from the cloud-config API and save back to it.</summary>
    public class SettingsPagesTests
    {
        /// <summary>
        /// Searches the page's whole control tree, children included, and Single throws unless
        /// exactly one control has the name, so a renamed or duplicated control fails the test at
        /// once.
        /// </summary>
        static T Find<T>(Control page, string name) where T : Control => (T)page.Controls.Find(name, true).Single();

        [Fact]
        public void Item_mapping_and_voucher_rule_load_from_the_cloud_and_edits_are_saved_back()
        {
            using (var cloud = MidevelSetup.Cloud())
            using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir)))
            {
                // Page1 loads its grid from the cloud after the window opens, so the test waits
                // for IsOpened before reading any cells.
                Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                var grid = ui.On(() => Find<DataGridView>(ui.Main.Page1, "dgv_project"));
                // Joins the first row's jxc_id, jxc_name and project_id cells with slashes, so the
                // seeded record reads as C01, 门店客户 and 1122.01.
                Assert.Equal("C01/门店客户/1122.01", ui.On(() => string.Join("/", new[] { "jxc_id", "jxc_name", "project_id" }.Select(c => grid.Rows[0].Cells[c].Value))));
                // The block ends with return 0 so that, like the other ui.On calls, the lambda
                // yields a value; the save runs right after the cell edit.
                ui.On(() => { grid.Rows[0].Cells["project_id"].Value = "1122.99"; Find<Button>(ui.Main.Page1, "btnSave").PerformClick(); return 0; });
                Assert.Contains(ui.Messages, m => m.Contains("保存成功"));
                // The cloud table must still hold a single row, now carrying the edited code, so
                // the save updated the record and did not insert a new one.
                Assert.Equal("1122.99", (string)cloud.Rows(MidevelSetup.Cust, "finance_t_project").Single()["project_id"]);

                // Clears the messages so that the check at the second save can only be met by
                // Page3's message, not by the one left from Page1.
                ui.Messages.Clear();
                ui.On(() => ui.Main.Tabs.SelectedIndex = 1);
                Assert.True(ui.WaitFor(() => ui.Main.Page3.IsOpened));
                var word = ui.On(() => Find<ComboBox>(ui.Main.Page3, "cBox_voucher_word"));
                Assert.Equal("记", ui.On(() => word.Text));
                Assert.Equal("1001", ui.On(() => Find<DataGridView>(ui.Main.Page3, "dgv_sheet").Rows[0].Cells[3].Value));
                // FindStringExact gives the item's index in the combo list, so the rule is changed
                // by selecting a listed word and not by typing free text.
                ui.On(() => { word.SelectedIndex = word.FindStringExact("收"); Find<Button>(ui.Main.Page3, "btnSave").PerformClick(); return 0; });
                Assert.Contains(ui.Messages, m => m.Contains("保存成功"));
                var rule = cloud.Rows(MidevelSetup.Cust, "finance_t_sheet_baseconfig").Single();
                Assert.Equal("SO/收/销售", rule["sheet_id"] + "/" + rule["voucher_word"] + "/" + rule["summary"]);
            }
        }

        [Fact]
        public void An_item_mapping_edited_in_a_sorted_grid_is_saved()
        {
            using (var cloud = MidevelSetup.Cloud())
            {
                // A02 sorts before the seeded C01, so after the ascending sort the grid's first
                // visible row is the second record added to the table.
                cloud.Add(MidevelSetup.Cust, "finance_t_project", new { jxc_id = "A02", jxc_name = "另一客户", project_type = "01", project_id = "1122.02", other1 = "", other2 = "" });
                using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir)))
                {
                    Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                    var grid = ui.On(() => Find<DataGridView>(ui.Main.Page1, "dgv_project"));
                    ui.On(() => { grid.Sort(grid.Columns["jxc_id"], System.ComponentModel.ListSortDirection.Ascending); grid.Rows[0].Cells["project_id"].Value = "1122.77"; Find<Button>(ui.Main.Page1, "btnSave").PerformClick(); return 0; });
                    // Looks up the record by jxc_id, so the test passes only if the edit made in
                    // the sorted view reached A02 and not whichever record is first in the table.
                    Assert.Equal("1122.77", (string)cloud.Rows(MidevelSetup.Cust, "finance_t_project").Single(r => (string)r["jxc_id"] == "A02")["project_id"]);
                }
            }
        }

        [Fact]
        public void A_post_the_cloud_answers_with_an_error_body_is_reported_as_failed()
        {
            // Answers an empty JSON array to any path ending in /query and a code-500 error body
            // to every other path, so reads succeed but every save is refused.
            using (var cloud = new LocalHttp((path, body) => path.EndsWith("/query") ? "[]" : "{\"code\":500,\"msg\":\"保存失败\"}"))
            {
                string baseIni = Path.Combine(Path.GetTempPath(), "bsadd-" + System.Guid.NewGuid().ToString("N") + ".ini");
                // A one-statement base ini: Add_Count=1 with a matching Add_01 insert and Check_01
                // query, which gives BaseInsertData exactly one row to post.
                File.WriteAllText(baseIni, "[sql_env]\nAdd_Count=1\nAdd_01=insert into finance_t_voucher_word(voucher_word) values('记');\nCheck_01=SELECT * FROM finance_t_voucher_word\n");
                // These MideVelParm fields are static, so the XLS route, the local URL and the ini
                // path set here stay in force for any later code in the same process.
                midevel.MideVelParm.VsersionSet = "XLS"; midevel.MideVelParm.XLSUrl = cloud.Url; midevel.MideVelParm.XLSCustNo = MidevelSetup.Cust;
                midevel.MideVelParm.BranchNo = ""; midevel.MideVelParm.BranchSysFlag = "0"; midevel.MideVelParm.BSBaseIni = baseIni;
                // The DAO hands back the cloud's msg text instead of throwing, so the failure
                // shows in the returned string.
                Assert.Contains("保存失败", midevel.MideVelService.MideVelServiceDao.BaseInsertData());
                Assert.Contains(cloud.Requests, r => r.Path.EndsWith("/save"));
                // An update with an empty param_list is enough to make BaseUpdateData post a save,
                // which the endpoint then refuses.
                var update = new midevel.MideVelModel.RequestDataModel<object> { cust_id = MidevelSetup.Cust, table_name = "finance_t_project", oper_type = "update", param_list = new System.Collections.Generic.List<object>() };
                Assert.Contains("保存失败", midevel.MideVelService.MideVelServiceDao.BaseUpdateData(new System.Collections.Generic.List<midevel.MideVelModel.RequestDataModel<object>> { update }));
                File.Delete(baseIni);
            }
        }
    }
}
