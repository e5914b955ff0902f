/*
 * Exports the grid as a voucher table with a description row, relying on the inherited ExportFile
 * for output. GetDgvToTable builds string columns from a list of codes, adds their descriptions as
 * the first row, then copies each grid line. Along the way it numbers lines per voucher, defaults
 * blank attachment counts to 0 and stamps today's date into the preparation and flow dates.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace midevel.GalreBex
{
    public class YongYou_Tong_TType : GalbeDorlass 
    {
        public static string FinanceType = "用友通T系列*YongYou_Tong_TType";
        public static string branchno = "";

        public override bool Export(DataGridView dgv)
        {
            // headflag is inherited; it is set to "0" before ExportFile is called.
            headflag = "0";
            ExportFile(GetDgvToTable(dgv));
            return true;
        }

        /// <summary>
        /// Returns false whatever base.CreateGridView returned.
        /// </summary>
        public override bool CreateGridView(ref DataGridView dgv)
        {
            base.CreateGridView(ref dgv);
            return false;
        }

        public override DataTable GetDgvToTable(DataGridView dgv)
        {
            DataTable dt = new DataTable();
            // Codes and descriptions are matched by position in the loop below, so the two arrays
            // must keep the same length and order.
            string[] arrHeader = new string[]{"fperiod","fgroup","fnum","pzno","rowno",
                "zddate","fattchment","fprepare","approver","jizhang",
                "jizhang_flag","chuna","pz_flag","pz_column1","pz_column2",
                "fexp","facctid","bizhong","fdebit","fcredit",
                "waibi_debit","waibi_credit","huilv","qty_debit","qty_credit",
                "settlestyleno","flowno","flow_date","partno","operno","custno","supno"};//列名,去空格
            string[] arrHeadName = new string[]{"会计期间","凭证类别字","凭证类别排序号","凭证编号","行号",
                "制单日期","附单据数","制单人","审核人","记账人",
                "记账标志","出纳人","凭证标志","凭证头自定义项1","凭证头自定义项2",
                "摘要","科目编码","币种","借方金额","贷方金额",
                "外币借方金额","外币贷方金额","汇率","数量借方","数量贷方",
                "结算方式编码","票号","票号发生日期","部门编码","职员编码","客户编码","供应商编码"};//列头描述
            DataRow dr = dt.NewRow();
            int i = 0;
            foreach (string item in arrHeader)
            {
                dt.Columns.Add(item, typeof(string));
                dr[item] = arrHeadName[i];
                i++;
            }
            dt.Rows.Add(dr);
            // Line numbers restart at 1 for each voucher, for example 1,2 then 1 across two vouchers.
            int rowno = 1;
            string lastvoucher = null;
            string fnum = "";
            string thismonth = "";
            thismonth = DateTime.Today.ToString("yyyy-MM-dd");
            // Iterates to Rows.Count - 1, leaving the grid's last row out; a null cell Value makes
            // ToString throw.
            for (int i1 = 0; i1 < dgv.Rows.Count - 1; i1++)
            {
                DataRow dr1 = dt.NewRow();
                dr1["fperiod"] = dgv.Rows[i1].Cells["fperiod"].Value.ToString();//会计期间
                dr1["fgroup"] = dgv.Rows[i1].Cells["fgroup"].Value.ToString();//凭证类别字
                dr1["fnum"] = dgv.Rows[i1].Cells["fnum"].Value.ToString();//凭证类别排序号
                // The key joins period, group and number, so the same number in another group or
                // period starts a new voucher; only the previous row's key is compared.
                string voucher = dr1["fperiod"] + "|" + dr1["fgroup"] + "|" + dr1["fnum"];
                if (voucher != lastvoucher)
                {
                    rowno = 1;
                    lastvoucher = voucher;
                }
                // rowno is an int stored in a string column, so the DataTable keeps its text form.
                dr1["rowno"] = rowno;//行号
                rowno++;
                dr1["zddate"] = thismonth;//制单日期
                // fnum is reused here for the attachment count, which falls back to 0 when blank.
                fnum = dgv.Rows[i1].Cells["fattchment"].Value.ToString();
                if (string.IsNullOrWhiteSpace(fnum))
                {
                    fnum = "0";
                }
                dr1["fattchment"] = fnum;//附单据数
                dr1["fprepare"] = dgv.Rows[i1].Cells["fprepare"].Value.ToString();//制单人
                dr1["fexp"] = dgv.Rows[i1].Cells["fexp"].Value.ToString();//摘要
                dr1["facctid"] = dgv.Rows[i1].Cells["facctid"].Value.ToString();//科目编码
                dr1["fdebit"] = dgv.Rows[i1].Cells["fdebit"].Value.ToString();//借方金额
                dr1["fcredit"] = dgv.Rows[i1].Cells["fcredit"].Value.ToString();//贷方金额
                dr1["settlestyleno"] = "";
                dr1["flowno"] = "";
                dr1["flow_date"] = thismonth;
                dr1["partno"] = "";
                dr1["operno"] = "";
                dr1["custno"] = "";
                // supno always takes the first object id, whatever that slot's class name is.
                dr1["supno"] = dgv.Rows[i1].Cells["fobjid1"].Value.ToString();//供应商编码
                dt.Rows.Add(dr1);
            }
            return dt;
        }
    }
}
