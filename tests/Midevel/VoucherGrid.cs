namespace KPos.Tests.Midevel
{
    /// <summary>Two vouchers (one receipt, one payment) typed into the voucher tab's grid.</summary>
    public static class VoucherGrid
    {
        // fnum, fexp, facctid, fdebit, fcredit, fobjid1
        public static readonly string[][] Lines =
        {
            new[] { "1", "销售收款", "1001", "100.00", "0", "C01" },
            new[] { "1", "销售收款", "6001", "0", "100.00", "C01" },
            new[] { "2", "采购付款", "2202", "35.50", "0", "S07" },
            new[] { "2", "采购付款", "1001", "0", "35.50", "S07" },
        };

        /// <summary>Chooses the interface (the grid gets its columns) and fills the lines.</summary>
        public static void Fill(midevel.MideVelMainForm main, string finance)
        {
            main.FinanceName.Text = finance;
            var dgv = main.Vouchers;
            dgv.Rows.Clear();
            foreach (var l in Lines)
            {
                int r = dgv.Rows.Add();
                var cells = dgv.Rows[r].Cells;
                cells["flow_no"].Value = "F" + l[0]; cells["fdate"].Value = "2026-12-13"; cells["fperiod"].Value = "12";
                cells["fgroup"].Value = "记"; cells["fnum"].Value = l[0]; cells["fexp"].Value = l[1]; cells["facctid"].Value = l[2];
                cells["fdebit"].Value = l[3]; cells["fcredit"].Value = l[4]; cells["fobjid1"].Value = l[5]; cells["fprepare"].Value = "admin";
                cells["project_type"].Value = "01";
            }
        }
    }
}
