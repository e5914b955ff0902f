/*
 * Exports the grid as a fixed-layout voucher table with a descriptive header row, leaving the
 * writing to the inherited ExportFile. Export resets the inherited headflag and passes the table
 * built by the overridden GetDgvToTable to ExportFile. GetDgvToTable creates string columns from a
 * list of field codes and adds one row holding their descriptions. It then copies each grid line
 * into a new row, mapping the voucher group to a sort digit, numbering lines within each voucher
 * and filling constant flags and today's date. Columns it never sets stay DBNull.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;

namespace midevel.GalreBex
{
    public class YongYou_T3_Pj_New : GalbeDorlass 
    {
        public static string FinanceType = "用友T3(新版)*YongYou_T3_Pj_New";
        public static string branchno = "";

        public override bool Export(DataGridView dgv)
        {
            // headflag is an inherited field; it is set to "0" before ExportFile is called, so
            // that call sees the reset value.
            headflag = "0";
            ExportFile(GetDgvToTable(dgv));
            return true;
        }

        /// <summary>
        /// Lets the base build the grid, then returns false whatever the base returned.
        /// </summary>
        public override bool CreateGridView(ref DataGridView dgv)
        {
            base.CreateGridView(ref dgv);
            return false;
        }

        public override DataTable GetDgvToTable(DataGridView dgv)
        {
            DataTable dt = new DataTable();
            // arrHeader and arrHeadName are parallel: the loop below indexes the names by the
            // header's position, so both must keep the same length and order, and a code without a
            // matching name throws IndexOutOfRangeException.
            string[] arrHeader = new string[]{"fperiod","fgroup","fnum","pzno","rowno",
                "zddate","fattchment","fprepare","approver","jizhang",
                "jizhang_flag","chuna","pz_flag","pz_column1","pz_column2",
                "fexp","facctid","bizhong","fdebit","fcredit",
                "waibi_debit","waibi_credit","huilv","qty_debit","qty_credit",
                "settle_no","ticket_no","ticket_date","bm_no","zy_no",
                "cust_no","sup_no","project_no","probig_no","yw_no",
                "relative_no","lq_flag","wl_flag","hx_flag","wbpz_no",
                "wbpz_year","wbpz_sys","wbpz_ver","wbpz_date","wbpz_qj",
                "wbpz_type","wbpz_ywno","date","flag","wbpz_sheet",
                "pz_eidt","pz_delete","pz_jebz","flsz","flkm",
                "flskkm","flwl","flbm","flxm","flwlbs",
                "zdy1","zdy2","zdy3","zdy4","zdy5",
                "zdy6","zdy7","zdy8","zdy9","zdy10",
                "xjxm","xjjf","xjdf"};//列名,去空格
            string[] arrHeadName = new string[]{"会计期间","凭证类别字","凭证类别排序号","凭证编号","行号",
                "制单日期","附单据数","制单人","审核人","记账人",
                "记账标志","出纳人","凭证标志","凭证头自定义项1","凭证头自定义项2",
                "摘要","科目编码","币种","借方金额","贷方金额",
                "外币借方金额","外币贷方金额","汇率","数量借方","数量贷方",
                "结算方式编码","票号","票号发生日期","部门编码","职员编码",
                "客户编码","供应商编码","项目编码","项目大类编码","业务员",
                "对方科目编码","银行帐两清标志","往来帐两清标志","是否核销","外部凭证帐套号",
                "外部凭证会计年度","外部凭证系统名称","外部凭证系统版本号","外部凭证制单日期","外部凭证会计期间",
                "外部凭证业务类型","外部凭证业务号","日期","标志","外部凭证单据号",
                "凭证是否可修改","凭证分录是否可增删","凭证合计金额是否保值","分录数值是否可修改",
                "分录科目是否可修改","分录受控科目可用状态","分录往来项是否可修改","分录部门是否可修改","分录项目是否可修改",
                "分录往来项是否必输","自定义字段1","自定义字段2","自定义字段3","自定义字段4",
                "自定义字段5","自定义字段6","自定义字段7","自定义字段8","自定义字段9",
                "自定义字段10","现金项目编号","现金借方","现金贷方"};//列头描述
            DataRow dr = dt.NewRow();
            int i = 0;
            foreach (string item in arrHeader)
            {
                dt.Columns.Add(item, typeof(string));
                dr[item] = arrHeadName[i];
                i++;
            }
            // This first row carries the column descriptions, so it precedes every data row in the
            // table handed to ExportFile.
            dt.Rows.Add(dr);
            string fattchment = "";
            string fgroup = "";
            string fnum = "";
            string fnum1 = "";
            int rownum = 0;
            string thismonth = "";
            string strType = "";
            // GetProjectTypeList receives strType by reference; if no '02' row exists, strType
            // keeps whatever that call left in it and is still used in the supplier test below.
            DataTable dtType = MideVelDao.GetProjectTypeList(ref strType);
            DataRow[] oRows = dtType.Select("ProType_id = '02'");
            if (oRows.ToList<DataRow>().Count > 0)
            {
                strType = oRows[0]["protype_voucher"].ToString().Trim();
            }
            // Holds today's date in yyyy-MM-dd form, reused for the zddate, ticket_date and
            // wbpz_date columns.
            thismonth = DateTime.Today.ToString("yyyy-MM-dd");
            // The loop stops one short of Rows.Count, so the grid's final row is never copied; a
            // cell whose Value is null makes ToString throw.
            for (int i1 = 0; i1 < dgv.Rows.Count - 1; i1++)
            {
                DataRow dr1 = dt.NewRow();
                dr1["fperiod"] = dgv.Rows[i1].Cells["fperiod"].Value.ToString();//会计期间
                fgroup = dgv.Rows[i1].Cells["fgroup"].Value.ToString();
                dr1["fgroup"] = fgroup;//凭证类别字
                // Maps the group text to a digit stored in the fnum column: 记账 gives 1, 现付 or 银付
                // give 2, 现收 or 银收 give 3, and any other text, including an empty one, gives 4.
                if (fgroup == "记账")
                {
                    fgroup = "1";
                }
                else if (fgroup == "现付" || fgroup == "银付")
                {
                    fgroup = "2";
                }
                else if (fgroup == "现收" || fgroup == "银收")
                {
                    fgroup = "3";
                }
                else 
                {
                    fgroup = "4";
                }
                dr1["fnum"] = fgroup;//凭证类别排序号
                // Line numbers restart whenever the grid's fnum differs from the previous row's:
                // numbers 5,5,6 produce rowno 1,2,1, while 5,6,5 produce 1,1,1 because only
                // neighbouring rows are compared.
                fnum1 = dgv.Rows[i1].Cells["fnum"].Value.ToString();
                if (string.IsNullOrWhiteSpace(fnum))
                {
                    fnum = fnum1;
                }
                if (fnum != fnum1)
                {
                    rownum = 0;
                    fnum = fnum1;
                }
                rownum++;
                dr1["pzno"] = dgv.Rows[i1].Cells["fnum"].Value.ToString();
                dr1["rowno"] = rownum.ToString();
                dr1["zddate"] = thismonth;//制单日期
                fattchment = dgv.Rows[i1].Cells["fattchment"].Value.ToString();
                // A blank or whitespace attachment count is written as 0.
                if (string.IsNullOrWhiteSpace(fattchment))
                {
                    fattchment = "0";
                }
                dr1["fattchment"] = fattchment;//附单据数
                dr1["fprepare"] = dgv.Rows[i1].Cells["fprepare"].Value.ToString();//制单人
                dr1["jizhang_flag"] = "0";//记账标志
                dr1["fexp"] = dgv.Rows[i1].Cells["fexp"].Value.ToString();//摘要
                dr1["facctid"] = dgv.Rows[i1].Cells["facctid"].Value.ToString();//科目编码
                dr1["fdebit"] = dgv.Rows[i1].Cells["fdebit"].Value.ToString();//借方金额
                dr1["fcredit"] = dgv.Rows[i1].Cells["fcredit"].Value.ToString();//贷方金额
                dr1["waibi_debit"] = "0";//外币借方金额
                dr1["waibi_credit"] = "0";//外币贷方金额
                dr1["huilv"] = "0";//汇率
                dr1["qty_debit"] = "0";//数量借方
                dr1["qty_credit"] = "0";//数量贷方
                dr1["ticket_date"] = thismonth;//票号发生日期

                // Only the first class slot is checked; when its class name equals the '02' label,
                // the first object id becomes sup_no, otherwise sup_no is empty.
                if (dgv.Rows[i1].Cells["fclsname1"].Value.ToString() == strType)//应收和应付
                {
                    dr1["sup_no"] = dgv.Rows[i1].Cells["fobjid1"].Value.ToString();//供应商编码
                }
                else
                {
                    dr1["sup_no"] = "";
                }
                // relative_no repeats the line's own facctid.
                dr1["relative_no"] = dgv.Rows[i1].Cells["facctid"].Value.ToString();//对方科目编码
                dr1["hx_flag"] = "0";
                dr1["wbpz_date"] = thismonth;//外部凭证制单日期

                dr1["wbpz_sheet"] = "0";
                dr1["pz_eidt"] = "1";
                dr1["pz_delete"] = "0";
                dr1["pz_jebz"] = "0";
                dr1["flsz"] = "1";
                dr1["flkm"] = "1";
                dr1["flwl"] = "1";
                dr1["flbm"] = "1";
                dr1["flxm"] = "1";
                dr1["flwlbs"] = "0";
                dt.Rows.Add(dr1);
            }
            return dt;
        }
    }
}
