/*
 * Drives the scale-settings page in one child process and reads it back in a second one, so the
 * read-side values can only come from what the first run stored. Choose checks two scale types and
 * saves each type's address settings while that type is selected. It then saves the whole page.
 * Read reselects each type and writes what the page now shows. The export-option and half-kilo
 * tests follow the same pattern: a static scenario passed to VeltRun.Run, with results written as
 * keys through Put.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using veltaren;
using Xunit;

namespace KPos.Tests.Veltaren
{
    /// <summary>Job 3: Page2 ("传秤设置") chooses scale types and their addresses; they survive a restart.</summary>
    public class ScaleSettingsTests
    {
        /// <summary>
        /// Each constant is the exact list-box item text, because Items.IndexOf looks items up by
        /// that text.
        /// </summary>
        const string T1880 = "1880:智能识别秤", T0104 = "0104:托利多bPlus";

        /// <summary>
        /// Sets the selection on the UI thread, so the list box's selection-change handlers run
        /// there, as they would for a user.
        /// </summary>
        static void Select(Ui ui, string type)
        {
            var clb = Ui.F<CheckedListBox>(ui.Form.page2, "clbType");
            ui.Do(() => clb.SelectedIndex = clb.Items.IndexOf(type));
        }

        public static void Choose(Ui ui)
        {
            var p2 = ui.Form.page2;
            var clb = Ui.F<CheckedListBox>(p2, "clbType");
            // Both types are checked in one UI action, 1880 first; Read later finds 0104 first, so
            // the stored order does not follow the order of checking.
            ui.Do(() => { clb.SetItemChecked(clb.Items.IndexOf(T1880), true); clb.SetItemChecked(clb.Items.IndexOf(T0104), true); });
            Select(ui, T1880);
            // The 1880 ini text is saved by btnSaveIp while 1880 is still selected, before the
            // test switches to 0104.
            ui.Do(() => Ui.F<TextBox>(p2, "txtIpIni").Text = "[CONFIG]\r\nurl=http://127.0.0.1:9");
            ui.Click(p2, "btnSaveIp");
            Select(ui, T0104);
            ui.Do(() =>
            {
                // The grid is bound to a DataTable, so rows are edited through the table; Clear
                // drops any rows already loaded.
                var dt = (DataTable)Ui.F<DataGridView>(p2, "dgv_ip").DataSource;
                dt.Rows.Clear();
                // The first value is the IP and the fourth is the flag that Read gets back as
                // CHOOSE; the third differs per row and the last four stay empty.
                dt.Rows.Add("127.0.0.2", "3001", "A", "1", "", "", "", "");
                dt.Rows.Add("127.0.0.3", "3001", "B", "0", "", "", "", "");
                Ui.F<TextBox>(p2, "txtOutFile").Text = "plu0104.txt";
            });
            ui.Click(p2, "btnSaveIp");
            // btnSave stores the page as a whole, after both per-type saves.
            ui.Click(p2, "btnSave");
        }

        /// <summary>
        /// Runs in a fresh process, so every value here comes from what Choose stored.
        /// </summary>
        public static void Read(Ui ui)
        {
            var p2 = ui.Form.page2;
            // Read directly rather than through ui.Get, since this is a static list and not a
            // control.
            ui.Put("types", string.Join(",", Km_BalanceParm.ListBalanceType.Select(t => t.strKey)));
            ui.Put("checked", ui.Get(() => string.Join(",", Ui.F<CheckedListBox>(p2, "clbType").CheckedItems.Cast<object>())));
            Select(ui, T0104);
            ui.Put("ips", ui.Get(() => string.Join(",", ((DataTable)Ui.F<DataGridView>(p2, "dgv_ip").DataSource).Rows.Cast<DataRow>().Select(r => r["IP"] + ":" + r["CHOOSE"]))));
            ui.Put("outfile", ui.Get(() => Ui.F<TextBox>(p2, "txtOutFile").Text));
            Select(ui, T1880);
            ui.Put("ini1880", ui.Get(() => Ui.F<TextBox>(p2, "txtIpIni").Text));
        }

        [Fact]
        public void ChosenTypesAndAddressesAreThereAfterARestart()
        {
            using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\n"))
            {
                var saved = run.Run(Choose);
                // Exit is "0" only when the scenario returned; Ui.Main exits with 3 on any
                // exception.
                Assert.Equal("0", saved["exit"]);
                // "messages" joins the texts of every message box, each answered Yes, with " | ";
                // the save confirmation must be among them.
                Assert.Contains("保存成功", saved["messages"]);
                var r = run.Run(Read);
                Assert.Equal("0", r["exit"]);
                // Both lists come out as 0104 then 1880, although 1880 was checked first.
                Assert.Equal(T0104 + "," + T1880, r["types"]);
                Assert.Equal(T0104 + "," + T1880, r["checked"]);
                Assert.Equal("127.0.0.2:1,127.0.0.3:0", r["ips"]);
                Assert.Equal("plu0104.txt", r["outfile"]);
                Assert.Contains("url=http://127.0.0.1:9", r["ini1880"]);
            }
        }

        // Job 9: the export options (Page3) saved with the default single-space split and fill
        // values load again after a restart.
        public static void SaveExportSet(Ui ui) => ui.Click(ui.Form.page3, "btnSave");

        public static void ReadExportSet(Ui ui)
        {
            var g = Ui.F<DataGridView>(ui.Form.page3, "dgv_set");
            // Builds one "[split fill]" string per row and removes duplicates. A one-space split
            // and a one-space fill give "[  ]", so a single such value means every row kept both
            // defaults.
            ui.Put("fill", ui.Get(() => string.Join(",", g.Rows.Cast<DataGridViewRow>().Select(r => "[" + r.Cells["split_char"].Value + r.Cells["fill_char"].Value + "]").Distinct())));
        }

        [Fact]
        public void ExportOptionsWithBlankSeparatorsLoadAfterARestart()
        {
            using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\n"))
            {
                Assert.Equal("0", run.Run(SaveExportSet)["exit"]);
                var r = run.Run(ReadExportSet);
                Assert.Equal("0", r["exit"]);
                Assert.Equal("[  ]", r["fill"]);
            }
        }

        // Saving the settings with the half-kilo option keeps each kilogram row's own numbers.
        public static void HalfKiloSave(Ui ui)
        {
            var p1 = ui.Form.page1;
            ui.Click(p1, "btnScan");
            // Marks every scanned row as kilogram, then calls the page-2 save handler directly
            // with the option value "1".
            ui.Do(() => { foreach (DataRow r in p1.dtItem.Rows) r["unit_no"] = "KG"; p1.btnSave_Click_page2(p1.dtItem, "1"); });
            // Writes rownumber/flow_id/id for each row, in table order.
            ui.Put("ids", ui.Get(() => string.Join(",", p1.dtItem.Rows.Cast<DataRow>().Select(r => r["rownumber"] + "/" + r["flow_id"] + "/" + r["id"]))));
        }

        [Fact]
        public void HalfKiloSaveKeepsEachKilogramRowsOwnNumbers()
        {
            // Three rows, where rownumber and flow_id each run 1 to 3. Each row keeps its own id,
            // 1001, 1002 and 2001, rather than sharing one.
            using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\n"))
                Assert.Equal("1/1/1001,2/2/1002,3/3/2001", run.Run(HalfKiloSave)["ids"]);
        }
    }
}
