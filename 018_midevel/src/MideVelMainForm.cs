using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using midevel.GalreBex;

namespace midevel
{
    /// <summary>
    /// Main window: item mapping (Page1), voucher rules (Page3) and the voucher tab, where the
    /// vouchers in the grid are exported through the chosen finance interface.
    /// </summary>
    public class MideVelMainForm : Form
    {
        public readonly TabControl Tabs = new TabControl { Dock = DockStyle.Fill };
        public readonly MideVelSetForm_Page1 Page1 = new MideVelSetForm_Page1();
        public readonly MideVelSetForm_Page3 Page3 = new MideVelSetForm_Page3();
        public readonly ComboBox FinanceName = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
        public readonly DateTimePicker VoucherDate = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd", Width = 110 };
        public readonly ComboBox SheetType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };
        public readonly TextBox FilePath = new TextBox { Width = 200 };
        public readonly TextBox FileName = new TextBox { Width = 120 };
        public readonly ComboBox FileType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 70 };
        public DataGridView Vouchers = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true };
        public readonly Button SetParam = new Button { Text = "参数设置", AutoSize = true };
        public readonly Button Export = new Button { Text = "导出", AutoSize = true };
        private string chosen = "";

        public MideVelMainForm()
        {
            Text = "财务接口";
            ClientSize = new Size(1000, 640);
            StartPosition = FormStartPosition.CenterScreen;
            AddPage("核算项目", Page1);
            AddPage("凭证规则", Page3);
            Page1.CloseFather += Close;
            Page3.CloseFather += Close;

            TabPage voucher = new TabPage("凭证");
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            bar.Controls.AddRange(new Control[] { new Label { Text = "财务接口", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, FinanceName,
                new Label { Text = "凭证日期", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, VoucherDate,
                new Label { Text = "单据", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, SheetType,
                new Label { Text = "路径", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, FilePath,
                new Label { Text = "文件名", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, FileName, FileType, SetParam, Export });
            foreach (string c in new[] { "flow_no", "fperiod", "fgroup", "fnum", "fexp", "facctid", "fdebit", "fcredit", "project_type" })
            {
                Vouchers.Columns.Add(c, c);
            }
            voucher.Controls.Add(Vouchers);
            voucher.Controls.Add(bar);
            Tabs.TabPages.Add(voucher);
            Controls.Add(Tabs);

            SheetType.Items.AddRange(new object[] { "SO", "RI", "PS", "RO", "ItemSale", "LS", "DB", "CB" });
            SheetType.SelectedIndex = 0;
            FileType.Items.AddRange(new object[] { ".TXT", ".CSV", ".XLS", ".XLSX", ".DBF" });
            FileType.SelectedItem = FileType.Items.Contains(MideVelParm.FileType) ? MideVelParm.FileType : ".TXT";
            FilePath.Text = MideVelParm.FilePath != "" ? MideVelParm.FilePath : MideVelParm.FileDir + "\\";
            FileName.Text = MideVelParm.FileName != "" ? MideVelParm.FileName : "voucher";
            FinanceName.DisplayMember = "FinanceName";
            FinanceName.ValueMember = "FinanceType";
            FinanceName.DataSource = MideVel_Factory.GetFinanceTypeList();
            FinanceName.SelectedIndexChanged += (s, e) => Choose();
            SetParam.Click += (s, e) => { GalbeDorlass f = Choose(); if (f != null) { f.SetParam(); } };
            Export.Click += (s, e) => DoExport();
            // A page loads when its tab is first shown (a page loaded on a hidden tab is left
            // drawn at the screen's corner by Mono).
            Shown += (s, e) => Page1.OpenInit();
            Tabs.SelectedIndexChanged += (s, e) => { if (Tabs.SelectedIndex == 1 && !Page3.IsOpened) { Page3.OpenInit(); } };
        }

        private void AddPage(string title, Form page)
        {
            TabPage tab = new TabPage(title);
            Tabs.TabPages.Add(tab);
            page.TopLevel = false;
            page.FormBorderStyle = FormBorderStyle.None;
            page.Dock = DockStyle.Fill;
            tab.Controls.Add(page);
            page.Show();
        }

        /// <summary>
        /// The interface of the chosen name; a new choice drops the factory's kept instance and
        /// gives the grid that interface's columns (CreateGridView drops the columns it does not
        /// know, so it runs before the vouchers are entered, not at export).
        /// </summary>
        private GalbeDorlass Choose()
        {
            string name = FinanceName.Text;
            if (name == "" || name == "无") { return null; }
            bool changed = name != chosen;
            if (changed) { MideVel_Factory.finance = null; chosen = name; }
            GalbeDorlass finance = MideVel_Factory.GetInstance(name);
            if (finance == null)
            {
                MessageBox.Show(MideVel_Factory.Messages ?? "没有找到财务接口【" + name + "】", "提示信息");
                return null;
            }
            // With the current cell on the new row, Mono keeps that row through column changes with
            // its old cells and then fails painting it; with no current cell it gets a new one.
            if (changed) { Vouchers.CurrentCell = null; finance.CreateGridView(ref Vouchers); }
            return finance;
        }

        public bool DoExport()
        {
            MideVelParm.InterfaceType = FinanceName.Text;
            MideVelParm.VoucherDate = VoucherDate.Value.ToString("yyyy-MM-dd");
            MideVelParm.SheetType = SheetType.Text;
            MideVelParm.FilePath = FilePath.Text;
            MideVelParm.FileName = FileName.Text;
            MideVelParm.FileType = FileType.Text;
            GalbeDorlass finance = Choose();
            if (finance == null) { return false; }
            foreach (DataGridViewRow row in Vouchers.Rows)
            {
                if (row.IsNewRow) { continue; }
                foreach (DataGridViewCell cell in row.Cells) { if (cell.Value == null) { cell.Value = ""; } }
            }
            return finance.Export(Vouchers);
        }
    }
}
