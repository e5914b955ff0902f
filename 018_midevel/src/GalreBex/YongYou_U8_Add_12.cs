/*
 * Turns voucher lines shown in a grid into a 50-column voucher-import table and hands it to the
 * inherited ExportFile. Export converts the grid with GetDgvToTable and passes it to
 * Interface_File_u8_add_12. That method sets the inherited headflag, xlstablename and clo fields,
 * then builds the empty table with CreateDT from MideVelParm.FileName and clo. For any file type
 * other than .DBF it adds a caption row first. Each source row then becomes one output row, and
 * its fclsname/fobjid slots are routed into customer, supplier, department or project columns by
 * matching them to the project-type labels returned by MideVelDao.GetProjectTypeList.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;

namespace midevel.GalreBex
{
    public class YongYou_U8_Add_12 : GalbeDorlass
    {
        /// <summary>
        /// Joins a display label and the class name with "*" into one string.
        /// </summary>
        public static string FinanceType = "用友U8+V12.0" + "*" + "YongYou_U8_Add_12";
        /// <summary>
        /// Always returns true, because Interface_File_u8_add_12 reports an empty input only
        /// through a message box and does not signal failure to the caller.
        /// </summary>
        public override bool Export(DataGridView dgv)
        {
            Interface_File_u8_add_12(GetDgvToTable(dgv));
            return true;
        }

        public void Interface_File_u8_add_12(DataTable dt)
        {
            // These inherited fields are set before CreateDT, which takes clo as its argument; any
            // later use of headflag and xlstablename happens outside this file.
            headflag = "0";
            xlstablename = "Sheet1";
            //文件字段
            clo = new string[,]
                {
                    {"fid", "String", "20"},
                    {"fyear", "String", "20"},
                    {"fperiod", "String", "20"},
                    {"fdate", "String", "20"},
                    {"fgroup", "String", "20"},
                    {"fnum", "String", "20"},
                    {"fprepare", "String", "20"},
                    {"fattchment", "String", "20"},
                    {"fother1", "String", "20"},
                    {"fother2", "String", "20"},
                    {"facctid", "String", "40"},
                    {"fexp", "String", "60"},
                    {"fpool_flag", "String", "20"},
                    {"fnote", "String", "30"},
                    {"fnote_date", "String", "20"},
                    {"fcyid", "String", "20"},
                    {"frate", "String", "20"},
                    {"fprice", "String", "20"},
                    {"fdebit_qty", "String", "20"},
                    { "fcredit_qty", "String", "20"},
                    { "fdebit_currency", "String", "20"},
                    { "fcredit_currency", "String", "20"},
                    { "fdebit", "String", "20"},
                    { "fcredit", "String", "20"},
                    { "fbranch", "String", "20"},
                    { "fstaff", "String", "20"},
                    { "fcust", "String", "20"},
                    { "fsup", "String", "20"},
                    { "fproject_type", "String", "20"},
                    { "fproject", "String", "60"},
                    { "forder_man", "String", "20"},
                    { "fcolumn1", "String", "20"},
                    { "fcolumn2", "String", "20"},
                    { "fcolumn3", "String", "20"},
                    { "fcolumn4", "String", "20"},
                    { "fcolumn5", "String", "20"},
                    { "fcolumn6", "String", "20"},
                    { "fcolumn7", "String", "20"},
                    { "fcolumn8", "String", "20"},
                    { "fcolumn9", "String", "20"},
                    { "fcolumn10", "String", "20"},
                    { "fcolumn11", "String", "20"},
                    { "fcolumn12", "String", "20"},
                    { "fcolumn13", "String", "20"},
                    { "fcolumn14", "String", "20"},
                    { "fcolumn15", "String", "20"},
                    { "fcolumn16", "String", "20"},
                    { "fcash_project", "String", "60"},
                    { "fcash_debit", "String", "20"},
                    { "fcash_credit", "String", "20"},
                 
                };
            //创建表格模版
            DataTable assDt = CreateDT(MideVelParm.FileName, clo);
            // The emptiness check runs after CreateDT, so the template is built even when there is
            // nothing to write.
            if (dt.Rows.Count <= 0)
            {
                MessageBox.Show("没有有效数据可以生成接口文件！", "提示信息");
                return ;
            }
            assDt.Rows.Clear();
            // Only non-DBF output gets this caption row. It is added first, so it becomes row 0
            // and counts toward the row test before ExportFile.
            if (MideVelParm.FileType != ".DBF")
            { 
                DataRow TitleRow = assDt.NewRow();
                TitleRow["fid"] = ("凭证ID");
                TitleRow["fyear"] = ("会计年");
                TitleRow["fperiod"] = ("会计期间");
                TitleRow["fdate"] = ("制单日期");
                TitleRow["fgroup"] = ("凭证类别");
                TitleRow["fnum"] = ("凭证号");
                TitleRow["fprepare"] = ("制单人");
                TitleRow["fattchment"] = ("所附单据数");
                TitleRow["fother1"] = ("备注1");
                TitleRow["fother2"] = ("备注2");
                TitleRow["facctid"] = ("科目编码");
                TitleRow["fexp"] = ("摘要");
                TitleRow["fpool_flag"] = ("结算方式编码");
                TitleRow["fnote"] = ("票据号");
                TitleRow["fnote_date"] = ("票据日期");
                TitleRow["fcyid"] = ("币种名称");
                TitleRow["frate"] = ("汇率");
                TitleRow["fprice"] = ("单价");
                TitleRow["fdebit_qty"] = ("借方数量");
                TitleRow["fcredit_qty"] = ("贷方数量");
                TitleRow["fdebit_currency"] = ("原币借方");
                TitleRow["fcredit_currency"] = ("原币贷方");
                TitleRow["fdebit"] = ("借方金额");
                TitleRow["fcredit"] = ("贷方金额");
                TitleRow["fbranch"] = ("部门编码");
                TitleRow["fstaff"] = ("职员编码");
                TitleRow["fcust"] = ("客户编码");
                TitleRow["fsup"] = ("供应商编码");
                TitleRow["fproject_type"] = ("项目大类编码");
                TitleRow["fproject"] = ("项目编码");
                TitleRow["forder_man"] = ("业务员");
                TitleRow["fcolumn1"] = ("自定义项1");
                TitleRow["fcolumn2"] = ("自定义项2");
                TitleRow["fcolumn3"] = ("自定义项3");
                TitleRow["fcolumn4"] = ("自定义项4");
                TitleRow["fcolumn5"] = ("自定义项5");
                TitleRow["fcolumn6"] = ("自定义项6");
                TitleRow["fcolumn7"] = ("自定义项7");
                TitleRow["fcolumn8"] = ("自定义项8");
                TitleRow["fcolumn9"] = ("自定义项9");
                TitleRow["fcolumn10"] = ("自定义项10");
                TitleRow["fcolumn11"] = ("自定义项11");
                TitleRow["fcolumn12"] = ("自定义项12");
                TitleRow["fcolumn13"] = ("自定义项13");
                TitleRow["fcolumn14"] = ("自定义项14");
                TitleRow["fcolumn15"] = ("自定义项15");
                TitleRow["fcolumn16"] = ("自定义项16");
                TitleRow["fcash_project"] = ("现金流量项目");
                TitleRow["fcash_debit"] = ("现金流量借方金额");
                TitleRow["fcash_credit"] = ("现金流量贷方金额");
              
                assDt.Rows.Add(TitleRow);
            }
            //变量定义
            string proType01 = "", proType02 = "", proType03 = "", proType04 = "", accsuite = "", accprovin = "", accregnum = "";

            //项目类型
            var proTypeDt = MideVelDao.GetProjectTypeList(ref accregnum);
            // Each category's voucher label stays "" when its ProType_id row is missing. Slots
            // whose fclsname is blank are skipped.
            var proTypes = proTypeDt.Select("ProType_id = '01'");
            // Only the first matching row is used if several rows share the same ProType_id.
            if (proTypes.ToList().Count > 0)
            {
                proType01 = proTypes[0]["protype_voucher"].ToString().Trim();
            }
            proTypes = proTypeDt.Select("ProType_id = '02'");
            if (proTypes.ToList().Count > 0)
            {
                proType02 = proTypes[0]["protype_voucher"].ToString().Trim();
            }
            proTypes = proTypeDt.Select("ProType_id = '03'");
            if (proTypes.ToList().Count > 0)
            {
                proType03 = proTypes[0]["protype_voucher"].ToString().Trim();
            }
            proTypes = proTypeDt.Select("ProType_id = '04'");
            if (proTypes.ToList().Count > 0)
            {
                proType04 = proTypes[0]["protype_voucher"].ToString().Trim();
            }

            // Each input row yields exactly one output row, and columns that are never assigned
            // keep the template's defaults.
            foreach (DataRow dr in dt.Rows)
            {
                DataRow FileRow = assDt.NewRow();
                FileRow["fid"] = dr["fnum"].ToString();
                // Convert.ToDateTime throws when fdate is DBNull or an unparseable string, which
                // aborts the whole export.
                FileRow["fyear"] = Convert.ToDateTime(dr["fdate"]).ToString("yyyy");
                FileRow["fperiod"] = dr["fperiod"].ToString();
                // The date column comes from MideVelParm.VoucherDate for every row, while the year
                // comes from each row's own fdate.
                FileRow["fdate"] = MideVelParm.VoucherDate;
                FileRow["fgroup"] = dr["fgroup"].ToString();
                // The voucher number is left-padded with four zeros and its last four characters
                // are kept, so "12" becomes "0012", an empty value gives "0000", and "12345" is
                // cut to "2345". fid still holds the unpadded source number.
                accprovin = "0" + "0" + "0" + "0" + dr["fnum"].ToString();
                FileRow["fnum"] = accprovin.Substring(accprovin.Length - 4, 4);
                FileRow["fprepare"] = dr["fprepare"].ToString();
                FileRow["facctid"] = dr["facctid"].ToString();
                FileRow["fexp"] = dr["fexp"].ToString();
                // DataRow lookup by column name falls back to a case-insensitive match, so "Fcyid"
                // resolves to the fcyid column.
                FileRow["Fcyid"] = ("人民币");
                FileRow["fdebit"] = dr["fdebit"].ToString();
                FileRow["fcredit"] = dr["fcredit"].ToString();
                // The three analysis slots, fclsname1..3 with fobjid1..3, are checked in turn. A
                // later slot in the same category overwrites an earlier one, and a label that
                // matches none of the four categories is dropped.
                for (int i = 1; i <= 3; i++)
                {
                    accsuite = (dr["fclsname" + i]).ToString().Trim();
                    accregnum = dr["fobjid" + i].ToString().Trim();
                    if (accsuite == "")
                    {
                        continue;
                    }

                    // The comparisons run in the order 01, 02, 04, 03, so when two categories
                    // share one label the earlier branch wins. A category whose label stayed empty
                    // can never match, because blank slots were skipped above.
                    if (accsuite == proType01)
                    {
                        FileRow["fcust"] = accregnum;//客户
                        continue;
                    }
                    else if (accsuite == proType02)
                    {
                        FileRow["fsup"] = accregnum;//供应商
                        continue;
                    }
                    else if (accsuite == proType04)
                    {
                        FileRow["fbranch"] = accregnum;//部门
                        continue;
                    }
                    else if (accsuite == proType03)
                    {
                        // A project slot writes the fixed class code "97" together with the slot's
                        // object id.
                        FileRow["fproject_type"] = "97";//项目大类
                        FileRow["fproject"] = accregnum;// 项目编码
                        continue;
                    }
                }
                assDt.Rows.Add(FileRow);
            }
            //导出文件
            if (assDt.Rows.Count > 1)
            {
                ExportFile(assDt);
            }
        }
    }
}
