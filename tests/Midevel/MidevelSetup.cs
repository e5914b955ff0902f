using System.IO;

namespace KPos.Tests.Midevel
{
    /// <summary>MideVel.ini and [sql_env] base file of an XLS-version shop on the cloud stand-in.</summary>
    public static class MidevelSetup
    {
        public const string Cust = "C001";

        public static string Ini(CloudConfigStandIn cloud, string dir, string extra = "")
        {
            string baseIni = Path.Combine(dir, "bsbase.ini");
            // Base_Count is 37, but only the numbered entries listed here carry a query.
            File.WriteAllText(baseIni, "[sql_env]\nBase_Count=37\n" +
                "Base_01=SELECT * FROM finance_t_sheetid\nBase_03=SELECT * FROM finance_t_sheet_baseconfig\n" +
                "Base_04=SELECT * FROM finance_t_sheet_subjectconfig\nBase_05=SELECT * FROM finance_t_subject\n" +
                "Base_10=SELECT * FROM finance_t_project\nBase_11=SELECT * FROM finance_t_project_type\n" +
                "Base_16=SELECT * FROM finance_t_project\nBase_37=SELECT * FROM finance_t_voucher_word\n");
            // The test's own keys come after the fixed [app_env] keys.
            return "[app_env]\nVsersionSet=XLS\nXLSUrl=" + cloud.Http.Url + "\nXLSCustNo=" + Cust + "\nBranchNo=\nBranchSysFlag=0\n" +
                "BSBaseIni=" + baseIni + "\n" + extra;
        }

        /// <summary>Project types, one mapped item, subjects, voucher words and one sheet type.</summary>
        public static CloudConfigStandIn Cloud()
        {
            var c = new CloudConfigStandIn();
            // protype_voucher is the code a voucher cell names, as the HRP test does with "KH".
            c.Add(Cust, "finance_t_project_type", new { protype_id = "01", protype_name = "客户", protype_voucher = "KH" });
            c.Add(Cust, "finance_t_project_type", new { protype_id = "03", protype_name = "职员", protype_voucher = "ZY" });
            // This is the single mapped item, whose project_id the settings test changes from
            // 1122.01.
            c.Add(Cust, "finance_t_project", new { jxc_id = "C01", jxc_name = "门店客户", project_type = "01", project_id = "1122.01", other1 = "", other2 = "" });
            c.Add(Cust, "finance_t_subject", new { subject_id = "1001", subject_name = "库存现金", subject_type = "1", subject_level = "1", subject_about = "" });
            c.Add(Cust, "finance_t_subject", new { subject_id = "6001", subject_name = "主营业务收入", subject_type = "6", subject_level = "1", subject_about = "" });
            c.Add(Cust, "finance_t_voucher_word", new { voucher_word = "记" });
            c.Add(Cust, "finance_t_voucher_word", new { voucher_word = "收" });
            c.Add(Cust, "finance_t_sheetid", new { sheet_id = "SO", is_active = "y", sequence = 1, description = "销售单" });
            c.Add(Cust, "finance_t_sheet_baseconfig", new { sheet_id = "SO", voucher_word = "记", summary = "销售", other1 = "" });
            // This is the one subject rule of sheet SO, debiting 1001, which Page3's grid shows.
            c.Add(Cust, "finance_t_sheet_subjectconfig", new { flow_id = (long?)null, sheet_id = "SO", sequence = 1, subject_id = "1001", direction = "借", moneytype = "D", taxtype = "0" });
            return c;
        }
    }
}
