/*
 * Each test writes the voucher grid to a file under the temp folder named by the FilePath and
 * FileName ini settings, then reads the file back. A test fills the grid for one finance
 * interface, picks a FileType (and sometimes a SheetType or a file name), runs DoExport on the UI
 * thread, and checks the rows and fields of the result. The export path depends on both the
 * interface filled and the chosen extension.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using NPOI.HSSF.UserModel;
using Xunit;

namespace KPos.Tests.Midevel
{
    /// <summary>Job 3: the vouchers of the grid go out as import files of two interfaces.</summary>
    public class ImportFileTests
    {
        [Fact]
        public void Two_vouchers_are_written_as_a_csv_and_an_xls_import_file()
        {
            using (var cloud = MidevelSetup.Cloud())
            using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir) + "FilePath=" + dir + "/\nFileName=pz\n"))
            {
                Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                ui.On(() => ui.Main.Tabs.SelectedIndex = 2);
                ui.On(() => { VoucherGrid.Fill(ui.Main, "用友通T系列"); ui.Main.FileType.SelectedItem = ".CSV"; return 0; });
                Assert.True(ui.On(() => ui.Main.DoExport()));
                string csv = Path.Combine(ui.Dir, "pz.csv");
                Assert.Contains(ui.Messages, m => m.Contains("接口文件生成成功"));
                string[] lines = File.ReadAllLines(csv, Encoding.GetEncoding("GB2312"));
                // Two vouchers of two lines each give four data lines after the two header rows.
                Assert.Equal(6, lines.Length); // column names, captions, four lines
                Assert.StartsWith("fperiod,fgroup,fnum", lines[0]);
                // Field 2 is fnum; values carry a leading tab, which Trim strips, giving voucher
                // numbers 1,1,2,2.
                Assert.Equal(new[] { "1", "1", "2", "2" }, lines.Skip(2).Select(l => l.Split(',')[2].Trim('\t')));
                // lines[4] is the first line of voucher 2, and field 18 holds its amount.
                Assert.Equal("\t35.50", lines[4].Split(',')[18]);
                Assert.Equal("\tS07", lines[5].Split(',')[31]);

                // Refilling with another interface and typing t3 in the FileName box replaces the
                // ini name pz for this export.
                ui.On(() => { VoucherGrid.Fill(ui.Main, "用友T3(新版)"); ui.Main.FileType.SelectedItem = ".XLS"; ui.Main.FileName.Text = "t3"; return 0; });
                Assert.True(ui.On(() => ui.Main.DoExport()));
                using (var f = File.OpenRead(Path.Combine(ui.Dir, "t3.xls")))
                {
                    // HSSFWorkbook reads the binary .xls format; row 0 holds captions and rows 1
                    // to 4 hold the lines.
                    var sheet = new HSSFWorkbook(f).GetSheetAt(0);
                    Assert.Equal("会计期间", sheet.GetRow(0).GetCell(0).StringCellValue);
                    Assert.Equal(new[] { "销售收款", "销售收款", "采购付款", "采购付款" }, Enumerable.Range(1, 4).Select(r => sheet.GetRow(r).GetCell(15).StringCellValue));
                    Assert.Equal("100.00", sheet.GetRow(1).GetCell(18).StringCellValue);
                    // Columns 3 and 4 hold the voucher number and the line number within it.
                    Assert.Equal(new[] { "1/1", "1/2", "2/1", "2/2" }, Enumerable.Range(1, 4).Select(r => sheet.GetRow(r).GetCell(3).StringCellValue + "/" + sheet.GetRow(r).GetCell(4).StringCellValue));
                }
                Assert.Equal(2, ui.On(() => { ui.Main.Refresh(); return ui.Main.Tabs.SelectedIndex; })); // still running, 凭证 still shown and drawn
            }
        }

        [Fact]
        public void An_xlsx_export_repeated_to_the_same_file_is_written_again()
        {
            using (var cloud = MidevelSetup.Cloud())
            using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir) + "FilePath=" + dir + "/\nFileName=pz\n"))
            {
                Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                ui.On(() => ui.Main.Tabs.SelectedIndex = 2);
                ui.On(() => { VoucherGrid.Fill(ui.Main, "用友通T系列"); ui.Main.FileType.SelectedItem = ".XLSX"; return 0; });
                Assert.True(ui.On(() => ui.Main.DoExport()));
                // The second export writes over the existing pz.xlsx and must succeed as well.
                Assert.True(ui.On(() => ui.Main.DoExport()));
                Assert.Equal(2, ui.Messages.Count(m => m.Contains("接口文件生成成功")));
                Assert.True(new FileInfo(Path.Combine(ui.Dir, "pz.xlsx")).Length > 0);
            }
        }

        [Fact]
        public void Each_voucher_of_a_csv_import_file_numbers_its_lines_from_one()
        {
            using (var cloud = MidevelSetup.Cloud())
            using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir) + "FilePath=" + dir + "/\nFileName=pz\n"))
            {
                Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                ui.On(() => ui.Main.Tabs.SelectedIndex = 2);
                ui.On(() => { VoucherGrid.Fill(ui.Main, "用友通T系列"); ui.Main.FileType.SelectedItem = ".CSV"; return 0; });
                Assert.True(ui.On(() => ui.Main.DoExport()));
                string[] lines = File.ReadAllLines(Path.Combine(ui.Dir, "pz.csv"), Encoding.GetEncoding("GB2312"));
                Assert.Equal("rowno", lines[0].Split(',')[4]);
                // Line numbers restart at 1 for each voucher: 1,2 for voucher 1, then 1,2 for
                // voucher 2.
                Assert.Equal(new[] { "1", "2", "1", "2" }, lines.Skip(2).Select(l => l.Split(',')[4].Trim('\t')));
            }
        }

        [Fact]
        public void A_u8_v11_text_file_starts_with_a_header_of_quoted_fields()
        {
            using (var cloud = MidevelSetup.Cloud())
            using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir) + "FilePath=" + dir + "/\nFileName=u8\nSubBranch=0101\n"))
            {
                Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                ui.On(() => ui.Main.Tabs.SelectedIndex = 2);
                ui.On(() => { VoucherGrid.Fill(ui.Main, "用友U8+V11.0"); ui.Main.FileType.SelectedItem = ".TXT"; return 0; });
                Assert.True(ui.On(() => ui.Main.DoExport()));
                // The file name takes the upper-case extension of the FileType item, giving
                // u8.TXT.
                string[] lines = File.ReadAllLines(Path.Combine(ui.Dir, "u8.TXT"), Encoding.Default);
                Assert.Equal(5, lines.Length); // header, four lines
                // The header's first four fields are each quoted; the third is the SubBranch value
                // 0101 from the ini.
                Assert.Equal(new[] { "\"凭证输出\"", "\"V800\"", "\"0101\"", "\"示例软件有限公司\"" }, lines[0].Split(',').Take(4));
            }
        }

        [Fact]
        public void A_dbf_export_is_named_after_the_sheet_type_and_holds_typed_voucher_lines()
        {
            using (var cloud = MidevelSetup.Cloud())
            using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir) + "FilePath=" + dir + "/\nFileName=pz\n"))
            {
                Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                ui.On(() => ui.Main.Tabs.SelectedIndex = 2);
                ui.On(() => { VoucherGrid.Fill(ui.Main, "金蝶2000标准版V7.00"); ui.Main.FileType.SelectedItem = ".DBF"; ui.Main.SheetType.SelectedItem = "ItemSale"; return 0; });
                Assert.True(ui.On(() => ui.Main.DoExport()));
                // Choosing ItemSale sets the shared SheetType to LS, which then prefixes the file
                // name.
                Assert.Equal("LS", midevel.MideVelParm.SheetType);
                string file = Directory.GetFiles(ui.Dir, "LS*.dbf").Single();
                byte[] dbf = File.ReadAllBytes(file);
                // In a dBASE header, bytes 4 to 7 hold the record count: four voucher lines.
                Assert.Equal(4, BitConverter.ToInt32(dbf, 4));
                int header = BitConverter.ToInt16(dbf, 8), record = BitConverter.ToInt16(dbf, 10);
                // Bytes 8 and 10 hold the header and record lengths; a 32-byte header, 32 bytes
                // per field and one terminator byte give (1313 - 33) / 32 = 40 fields for a
                // 1313-byte header.
                Assert.Equal(40, (header - 33) / 32);
                // The first field descriptor starts at byte 32 with its name.
                Assert.Equal("FDATE", Encoding.ASCII.GetString(dbf, 32, 5));
                // Record 3 starts after the header and two records; its first byte is the deletion
                // flag, a space for a live record, before the date.
                string third = Encoding.UTF8.GetString(dbf, header + 2 * record, record);
                Assert.StartsWith(" 20261213", third);
                Assert.Contains("采购付款", third);
                Assert.Contains("2202", third);
                Assert.Contains("35.50", third);
                Assert.Equal(2, ui.On(() => { ui.Main.Refresh(); return ui.Main.Tabs.SelectedIndex; })); // still running, 凭证 still shown and drawn
            }
        }

        [Fact]
        public void A_line_whose_summary_begins_with_the_approval_marker_is_left_out_of_t3_and_2005_files()
        {
            using (var cloud = MidevelSetup.Cloud())
            using (var ui = new MidevelUi(dir => MidevelSetup.Ini(cloud, dir) + "FilePath=" + dir + "/\nFileName=pz\n"))
            {
                Assert.True(ui.WaitFor(() => ui.Main.Page1.IsOpened));
                ui.On(() => ui.Main.Tabs.SelectedIndex = 2);
                // Both interfaces write the same pz.TXT, so each pass reads only its own output.
                foreach (var finance in new[] { "用友T3", "用友2005" })
                {
                    // Row 2 is the first line of voucher 2; its summary starts with 批准后.
                    ui.On(() => { VoucherGrid.Fill(ui.Main, finance); ui.Main.Vouchers.Rows[2].Cells["fexp"].Value = "批准后付款"; ui.Main.FileType.SelectedItem = ".TXT"; return 0; });
                    Assert.True(ui.On(() => ui.Main.DoExport()));
                    string[] lines = File.ReadAllLines(Path.Combine(ui.Dir, "pz.TXT"), Encoding.Default);
                    // Three lines remain because the marked line is dropped.
                    Assert.Equal(4, lines.Length); // header, three lines
                    Assert.DoesNotContain(lines, l => l.Contains("批准后"));
                }
            }
        }
    }
}
