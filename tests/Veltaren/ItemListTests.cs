/*
 * These tests run the veltaren balance tool through VeltRun, passing a static method that drives
 * the form's page1 and records strings with ui.Put for the test to assert on. Edit scans the
 * items, deletes one, adds one back by code, saves, clears the list and then filters by class and
 * by supplier through the picker dialog. Restore is called in a second run of the same VeltRun, so
 * it shows what the first run saved. The other tests cover XLS paging, saving a row with an empty
 * price, the default unit, and the two filter methods called directly.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using veltaren;
using Xunit;

namespace KPos.Tests.Veltaren
{
    /// <summary>Job 2: scan fresh items, edit the list (delete, add by code, clear, class and supplier filter), save and restore.</summary>
    public class ItemListTests
    {
        // Rows without a code are the grid's pending new row (Mono's grid adds it to the table when the insert button moves the current cell there).
        static string Codes(Ui ui) => ui.Get(() => string.Join(",", ui.Form.page1.dtItem.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && r["item_subno"].ToString() != "").Select(r => r["item_subno"] + ":" + r["item_name"])));

        /// <summary>Picks code in the class/supplier picker (Km_BalanceSelectForm) and presses OK.</summary>
        static void Pick(Ui ui, string button, string code)
        {
            // Answers the next dialog shown. It returns false when the form is not the picker or
            // the code is not listed, and true after it has chosen the row and pressed OK.
            ui.OnDialog = f =>
            {
                if (!(f is Km_BalanceSelectForm)) return false;
                var dgv = Ui.F<DataGridView>(f, "dgv_data");
                // Column 1 of the picker grid holds the code that is matched; the ?. operator lets
                // empty cells count as no match instead of throwing.
                var row = dgv.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells[1].Value?.ToString() == code);
                if (row == null) return false;
                dgv.CurrentCell = row.Cells[1];
                // Calls the protected OnClick through reflection on btnOK, which raises its Click
                // event as a real press would.
                typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Ui.F<Button>(f, "btnOK"), new object[] { System.EventArgs.Empty });
                return true;
            };
            ui.Click(ui.Form.page1, button);
        }

        public static void Edit(Ui ui)
        {
            var p1 = ui.Form.page1;
            var dgv = Ui.F<DataGridView>(p1, "dgv_item");
            ui.Click(p1, "btnScan");
            ui.Put("scanned", Codes(ui));
            // Row 1 holds 1002 after the scan, so deleting at that row removes 1002 and leaves
            // 1001 and 2001.
            ui.Do(() => dgv.CurrentCell = dgv.Rows[1].Cells["item_subno"]);
            ui.Click(p1, "btnDelete");
            ui.Put("deleted", Codes(ui));
            ui.Click(p1, "btnInsert");
            ui.Do(() =>
            {
                // The insert button leaves a new, empty row at the end of dtItem; setting its code
                // and then calling the private dgv_item_CellEndEdit handler fills in the name,
                // giving 1002:香蕉 after 2001.
                int row = p1.dtItem.Rows.Count - 1;
                p1.dtItem.Rows[row]["item_subno"] = "1002";
                p1.GetType().GetMethod("dgv_item_CellEndEdit", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(p1, new object[] { dgv, new DataGridViewCellEventArgs(dgv.Columns["item_subno"].Index, row) });
            });
            ui.Put("added", Codes(ui));
            // The save runs before the clear, so the list that Restore reads in the next run is
            // the three-item list from after the add.
            ui.Click(p1, "btnSave");
            ui.Click(p1, "btnClear");
            ui.Put("cleared", Codes(ui));
            Pick(ui, "btnClass", "02");
            ui.Click(p1, "btnScan");
            ui.Put("bycls", Codes(ui));
            // Empties the class box so that the supplier scan is not also narrowed to class 02.
            ui.Do(() => { Ui.F<TextBox>(p1, "tBoxClassNo").Text = ""; });
            Pick(ui, "btnSup", "S02");
            ui.Click(p1, "btnScan");
            ui.Put("bysup", Codes(ui));
        }

        public static void Restore(Ui ui) => ui.Put("restored", Codes(ui));

        [Fact]
        public void ScanEditSaveAndRestore()
        {
            // Each VeltRun gets the ini text with a {url} placeholder; key=BLD is the edition
            // every test here uses except the XLS one.
            using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\n"))
            {
                var r = run.Run(Edit);
                Assert.Equal("0", r["exit"]);
                Assert.Equal("1001:苹果,1002:香蕉,2001:面包", r["scanned"]);
                Assert.Equal("1001:苹果,2001:面包", r["deleted"]);
                Assert.Equal("1001:苹果,2001:面包,1002:香蕉", r["added"]);
                Assert.Equal("", r["cleared"]);
                Assert.Equal("2001:面包", r["bycls"]);
                Assert.Equal("1002:香蕉", r["bysup"]);
                // A second Run on the same VeltRun starts the form again, and the restored list
                // has the same order as after the add.
                Assert.Equal("1001:苹果,2001:面包,1002:香蕉", run.Run(Restore)["restored"]);
            }
        }

        public static void Scan(Ui ui)
        {
            ui.Click(ui.Form.page1, "btnScan");
            ui.Put("rows", ui.Get(() => ui.Form.page1.dtItem.Rows.Count));
        }

        [Fact]
        public void XlsEditionFetchesEveryPage()
        {
            // 501 items: the XLS dialect asks page by page (500 rows) until a page comes back empty.
            var items = Enumerable.Range(1, 501).Select(i => new { item_no = "9" + i.ToString("0000"), item_subno = "9" + i.ToString("0000"), item_name = "商品" + i, sale_price = "1", item_clsno = "01", sup_no = "S01", flag2 = "Z" }).ToArray();
            string data = Newtonsoft.Json.JsonConvert.SerializeObject(new { merchant = "m1", branches = new Dictionary<string, object> { ["01"] = items } });
            using (var run = new VeltRun("[app_env]\nkey=BALANCETOOLDIR:XLS\nmerchanId=m1\nuserId=u1\nwcf_addr={url}\nbs_branchno=01\n", data))
            {
                Assert.Equal("501", run.Run(Scan)["rows"]);
                string log = run.Get("/_test/log");
                Assert.Contains("page=2", log);
                Assert.Contains("page=3", log);
            }
        }

        // A row whose price was cleared is saved with an empty price; it and the rows after it load again.
        public static void SaveWithoutPrice(Ui ui)
        {
            ui.Click(ui.Form.page1, "btnScan");
            // Sets the price of row 1 to DBNull, the value a cleared cell holds.
            ui.Do(() => ui.Form.page1.dtItem.Rows[1]["sale_price"] = System.DBNull.Value);
            ui.Click(ui.Form.page1, "btnSave");
        }

        [Fact]
        public void RowWithoutAPriceAndTheRowsAfterItAreRestored()
        {
            using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\n"))
            {
                run.Run(SaveWithoutPrice);
                // All three items, including 2001 after the priceless 1002, must load again.
                Assert.Equal("1001:苹果,1002:香蕉,2001:面包", run.Run(Restore)["restored"]);
            }
        }

        // An item without a unit gets the piece unit code, not a weight unit code.
        public static void UnitOfAnItemWithoutUnit(Ui ui)
        {
            var p1 = ui.Form.page1;
            ui.Click(p1, "btnScan");
            // Weighting is called on row 0 with a scale type given as code:name, and the unit is
            // read back from the same row.
            ui.Put("unit", ui.Get(() => { p1.Weighting(0, "0104:托利多bPlus"); return p1.dtItem.Rows[0]["unit"]; }));
        }

        [Fact]
        public void ItemWithoutAUnitGetsThePieceUnitCode()
        {
            using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\n"))
                Assert.Equal("9", run.Run(UnitOfAnItemWithoutUnit)["unit"]);
        }

        public static void FilterByClass(Ui ui)
        {
            ui.Click(ui.Form.page1, "btnScan");
            // Filter_clsno is called directly after a scan; class 01 keeps 1001 and 1002 and drops
            // 2001.
            ui.Do(() => ui.Form.page1.Filter_clsno("01"));
            ui.Put("left", Codes(ui));
        }

        [Fact]
        public void ClassFilterKeepsTheItemsOfThatClass()
        {
            using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\n"))
                Assert.Equal("1001:苹果,1002:香蕉", run.Run(FilterByClass)["left"]);
        }

        public static void FilterBySupplier(Ui ui)
        {
            ui.Click(ui.Form.page1, "btnScan");
            // The supplier filter for S01 keeps 1001 and 2001 and drops 1002.
            ui.Do(() => ui.Form.page1.Filter_supno("S01"));
            ui.Put("left", Codes(ui));
        }

        [Fact]
        public void SupplierFilterKeepsTheItemsOfThatSupplier()
        {
            using (var run = new VeltRun("[app_env]\nkey=BLD\nwcf_addr={url}\nbs_branchno=01\n"))
                Assert.Equal("1001:苹果,2001:面包", run.Run(FilterBySupplier)["left"]);
        }
    }
}
