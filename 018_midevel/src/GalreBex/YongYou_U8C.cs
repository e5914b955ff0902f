/*
 * Turns a grid of voucher entries into a spreadsheet-style import table for 用友U8C and passes it to
 * the inherited ExportFile. Export sets the inherited fields headflag and xlstablename, copies the
 * grid into a DataTable with GetDgvToTable, and calls Interface_File_uf. Interface_File_uf puts
 * the column layout in the inherited clo array and builds an empty result table from it with
 * CreateDT. It then adds a field-list-and-caption row, one row per input entry, a blank row and a
 * cash-flow caption row. Subject names come from the subject configuration lookup, and
 * auxiliary-accounting text comes from matching each entry's fclsname1..3 against the project-type
 * codes read from MideVelDao.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;

namespace midevel.GalreBex
{
    public class YongYou_U8C : GalbeDorlass
    {
        /// <summary>
        /// Display name and class name joined by an asterisk, in the same shape as the other export
        /// classes.
        /// </summary>
        public static string FinanceType = "用友U8C" + "*" + "YongYou_U8C";

        /// <summary>
        /// Sets the inherited headflag and xlstablename before converting the grid. Returns true in
        /// every case, including when Interface_File_uf shows the no-data message and writes
        /// nothing.
        /// </summary>
        public override Boolean Export(DataGridView dgv)
        {
            headflag = "0";
            xlstablename = "sheet1";
            Interface_File_uf(GetDgvToTable(dgv));
            return true;
        }

        /// <summary>
        /// Builds the whole output in memory and writes it with a single ExportFile call at the
        /// end. When the input table is empty, only a message is shown.
        /// </summary>
        public void Interface_File_uf(DataTable dt)
        {
            // Running entry number. It starts at 1 and goes up by one per input row, so the first
            // entry row gets 1, the second 2, and so on. It is written into both fhead and
            // main_m_pk_glorgbook.
            int head = 1;
            // Each entry is {column name, type, length}, and the entry order sets the column order
            // of the result table. The quoted list in the header row names the same columns in the
            // same order, with null_$head in place of fhead. Adding or reordering a column
            // therefore means editing both places.
            clo = new string[,]
            {
                {"fhead","String","800"},
                {"main_m_pk_glorgbook","String","80"},
				{"main_m_pk_vouchertype","String","10"},
                {"main_m_no","String","10"},
                {"main_pk_prepared","String","40"},
                {"main_m_prepareddate","String","40"},    
                {"m_explanation","String","80"},    
                {"m_accsubjcode","String","40"},    
                {"m_accsubjname","String","80"},    
                {"m_pk_currtype","String","40"},    
                {"m_debitamount","Decimal",""},    
                {"m_localdebitamount","String","40"},    
                {"m_price","String","40"},    
                {"m_debitquantity","String","40"},    
                {"m_creditquantity","String","40"},    
                {"m_creditamount","String","40"},    
                {"m_localcreditamount","String","40"},    
                {"m_fracdebitamount","String","40"},    
                {"m_fraccreditamount","String","40"},    
                {"m_checkno","String","40"},    
                {"m_checkdate","String","40"},    
                {"m_free1","String","40"},    
                {"m_free2","String","40"},    
                {"free6","String","40"},    
                {"m_bankaccount","String","40"},    
                {"m_free3","String","40"},    
                {"m_checkstyle","String","40"},    
                {"m_excrate2","String","40"},    
                {"m_excrate1","String","40"},    
                {"isdifflag","String","80"},    
                {"m_voucherkind","String","80"},    
                {"m_attachment","String","80"},    
                {"m_freevalue1","String","80"},    
                {"m_freevalue2","String","80"},    
                {"m_freevalue3","String","80"},    
                {"m_freevalue4","String","80"},    
                {"m_freevalue5","String","80"},    
                {"m_freevalue6","String","80"},    
                {"m_freevalue7","String","80"},    
                {"m_freevalue8","String","80"},    
                {"m_freevalue9","String","80"},    
                {"m_freevalue10","String","80"},    
                {"m_freevalue11","String","80"},    
                {"m_freevalue12","String","80"},    
                {"m_freevalue13","String","80"},    
                {"m_freevalue14","String","80"},    
                {"m_freevalue15","String","80"},    
                {"m_freevalue16","String","80"},    
                {"m_freevalue17","String","80"},    
                {"m_freevalue18","String","80"},    
                {"m_freevalue19","String","80"},    
                {"m_freevalue20","String","80"},    
                {"m_freevalue21","String","80"},    
                {"m_freevalue22","String","80"},    
                {"m_freevalue23","String","80"},    
                {"m_freevalue24","String","80"},    
                {"m_freevalue25","String","80"},    
                {"m_freevalue26","String","80"},    
                {"m_freevalue27","String","80"},    
                {"m_freevalue28","String","80"},    
                {"m_freevalue29","String","80"},    
                {"m_freevalue30","String","80"},
                {"ass_1","String","80"},    
                {"ass_2","String","80"},    
                {"ass_3","String","80"},    
                {"ass_4","String","80"},    
                {"ass_5","String","80"},
                {"ass_6","String","80"},    
                {"ass_7","String","80"},    
                {"ass_8","String","80"},    
                {"ass_9","String","80"}
            };
            
            string subjectCode, subjectName;
            int i;
            string ass_value;
            // The result table is created before the empty check. An empty input still returns
            // before anything is added or exported.
            DataTable dt_result = CreateDT(MideVelParm.FileName, clo);
            // With no input rows, the user sees a message and no file is produced.
            if (dt.Rows.Count <= 0)
            {
                MessageBox.Show("没有有效数据可以生成接口文件！", "提示信息");
                return;

            }
            DataRow nr;
            DataRow dr1;
            string sql = "";
            string customeproj = "";//客商辅助类型编码
            string provendorproj = "";//客户辅助类型编码
            string projproj = "";//项目辅助类型编码
            string fee = "";//是否固定导支出项目excel实际成本

             
            //查询基础科目表
            DataTable dt_subjectConfig_Text_Key = MideVelDao.GetSheetBaseConfig("%", "05", ref sql);
            //查询项目大类信息
            DataTable dt_projecttype = MideVelDao.GetProjectTypeList(ref sql);
            //客商辅助类型编码
            DataRow[] drr = dt_projecttype.Select("ProType_id = '01'");
            // Each auxiliary type code stays "" when its ProType_id row is absent. An empty code
            // matches no slot.
            if (drr.ToList().Count > 0)
            {
                // Only the first matching row is used, and its code is trimmed. It is compared
                // later against trimmed fclsname values.
                customeproj = drr[0]["protype_voucher"].ToString().Trim();
            
            }
            //客户辅助类型编码
            drr = dt_projecttype.Select("ProType_id = '02'");
            if (drr.ToList().Count > 0)
            {
                provendorproj = drr[0]["protype_voucher"].ToString().Trim();

            }
            drr = dt_projecttype.Select("ProType_id = '03'");
            if (drr.ToList().Count > 0)
            {
                projproj = drr[0]["protype_voucher"].ToString().Trim();

            }
            drr = dt_projecttype.Select("ProType_id = '04'");
            if (drr.ToList().Count > 0)
            {
                fee = drr[0]["protype_voucher"].ToString().Trim();

            }

            // First output row: fhead holds the full quoted field list as one cell, and every
            // other column holds its Chinese caption.
            nr = dt_result.NewRow();//凭证头
            nr["fhead"] = "\"null_$head,main_m_pk_glorgbook,main_m_pk_vouchertype,main_m_no,main_pk_prepared,main_m_prepareddate,m_explanation,m_accsubjcode,m_accsubjname,m_pk_currtype,m_debitamount,m_localdebitamount,m_price,m_debitquantity,m_creditquantity,m_creditamount,m_localcreditamount,m_fracdebitamount,m_fraccreditamount,m_checkno,m_checkdate,m_free1,m_free2,free6,m_bankaccount,m_free3,m_checkstyle,m_excrate2,m_excrate1,isdifflag,m_voucherkind,m_attachment,m_freevalue1,m_freevalue2,m_freevalue3,m_freevalue4,m_freevalue5,m_freevalue6,m_freevalue7,m_freevalue8,m_freevalue9,m_freevalue10,m_freevalue11,m_freevalue12,m_freevalue13,m_freevalue14,m_freevalue15,m_freevalue16,m_freevalue17,m_freevalue18,m_freevalue19,m_freevalue20,m_freevalue21,m_freevalue22,m_freevalue23,m_freevalue24,m_freevalue25,m_freevalue26,m_freevalue27,m_freevalue28,m_freevalue29,m_freevalue30,ass_1,ass_2,ass_3,ass_4,ass_5,ass_6,ass_7,ass_8,ass_9\"";
            nr["main_m_pk_glorgbook"] = "主体账簿";
            nr["main_m_pk_vouchertype"] = "凭证类别";
            nr["main_m_no"] = "凭证号";
            nr["main_pk_prepared"] = "制单人";
            nr["main_m_prepareddate"] = "制单日期";
            nr["m_explanation"] = "摘要";
            nr["m_accsubjcode"] = "科目编码";
            nr["m_accsubjname"] = "科目名称";
            nr["m_pk_currtype"] = "币种";
            nr["m_debitamount"] = "原币借方金额";
            nr["m_localdebitamount"] = "本币借方金额";
            nr["m_price"] = "单价";
            nr["m_debitquantity"] = "借方数量";
            nr["m_creditquantity"] = "贷方数量";
            nr["m_creditamount"] = "原币贷方金额";
            nr["m_localcreditamount"] = "本币贷方金额";
            nr["m_fracdebitamount"] = "辅币借方金额";
            nr["m_fraccreditamount"] = "辅币贷方金额";
            nr["m_checkno"] = "结算号";
            nr["m_checkdate"] = "结算日期";
            nr["m_free1"] = "核销号";
            nr["m_free2"] = "核销日期";
            nr["free6"] = "调整期间";
            nr["m_bankaccount"] = "银行账户";
            nr["m_free3"] = "票据类型";
            nr["m_checkstyle"] = "结算方式";
            nr["m_excrate2"] = "折本汇率";
            nr["m_excrate1"] = "折辅汇率";
            nr["isdifflag"] = "差异凭证";
            nr["m_voucherkind"] = "数量调整";
            nr["m_attachment"] = "附单据数";
            nr["m_freevalue1"] = "分录自定义项1";
            nr["m_freevalue2"] = "分录自定义项2";
            nr["m_freevalue3"] = "分录自定义项3";
            nr["m_freevalue4"] = "分录自定义项4";
            nr["m_freevalue5"] = "分录自定义项5";
            nr["m_freevalue6"] = "分录自定义项6";
            nr["m_freevalue7"] = "分录自定义项7";
            nr["m_freevalue8"] = "分录自定义项8";
            nr["m_freevalue9"] = "分录自定义项9";
            nr["m_freevalue10"] = "分录自定义项10";
            nr["m_freevalue11"] = "分录自定义项11";
            nr["m_freevalue12"] = "分录自定义项12";
            nr["m_freevalue13"] = "分录自定义项13";
            nr["m_freevalue14"] = "分录自定义项14";
            nr["m_freevalue15"] = "分录自定义项15";
            nr["m_freevalue16"] = "分录自定义项16";
            nr["m_freevalue17"] = "分录自定义项17";
            nr["m_freevalue18"] = "分录自定义项18";
            nr["m_freevalue19"] = "分录自定义项19";
            nr["m_freevalue20"] = "分录自定义项20";

            nr["m_freevalue21"] = "分录自定义项21";
            nr["m_freevalue22"] = "分录自定义项22";
            nr["m_freevalue23"] = "分录自定义项23";
            nr["m_freevalue24"] = "分录自定义项24";
            nr["m_freevalue25"] = "分录自定义项25";
            nr["m_freevalue26"] = "分录自定义项26";
            nr["m_freevalue27"] = "分录自定义项27";
            nr["m_freevalue28"] = "分录自定义项28";
            nr["m_freevalue29"] = "分录自定义项29";
            nr["m_freevalue30"] = "分录自定义项31";

            nr["ass_1"] = "辅助核算1";
            nr["ass_2"] = "辅助核算2";
            nr["ass_3"] = "辅助核算3";
            nr["ass_4"] = "辅助核算4";
            nr["ass_5"] = "辅助核算5";
            nr["ass_6"] = "辅助核算6";
            nr["ass_7"] = "辅助核算7";
            nr["ass_8"] = "辅助核算8";
            nr["ass_9"] = "辅助核算9";

            // The header row must be added before the loop so it stays the first row ahead of all
            // entries.
            dt_result.Rows.Add(nr);

            foreach (DataRow dr in dt.Rows)
            {
                // Reset per entry, so auxiliary text from one row never carries over to the next.
                ass_value = "";


                nr = dt_result.NewRow();
                nr["fhead"] = head.ToString();
                // Gets the running entry number rather than a value from the input row.
                nr["main_m_pk_glorgbook"] = head.ToString(); //账薄编号
                nr["main_m_pk_vouchertype"] = dr["fgroup"];
                nr["main_m_no"] = dr["fnum"].ToString().Trim();
                nr["main_pk_prepared"] = dr["fprepare"].ToString();
                // Every entry gets the same prepared date from MideVelParm.VoucherDate. The same
                // value also goes into m_freevalue1.
                nr["main_m_prepareddate"] = MideVelParm.VoucherDate;
                nr["m_explanation"] = dr["fexp"];
                subjectCode = dr["facctid"].ToString().Trim();
                // Single quotes are doubled so the code is valid inside a DataTable filter
                // literal. For example, 1001'A becomes Subject_ID='1001''A'.
                DataRow[] drr_subjectConfig = dt_subjectConfig_Text_Key.Select("Subject_ID='" + subjectCode.Replace("'", "''") + "'");

                // The first matching configuration row gives the name. An unknown subject code
                // leaves the name empty but still exports the entry.
                if (drr_subjectConfig != null && drr_subjectConfig.Length > 0)
                {
                    subjectName = drr_subjectConfig[0]["Subject_Name"].ToString().Trim();
                }
                else
                {
                    subjectName = "";
                }




                nr["m_accsubjcode"] = subjectCode;
                nr["m_accsubjname"] = subjectName;
                // Currency, exchange rate, difference flag, voucher kind and attachment count are
                // fixed values, not read from the entry.
                nr["m_pk_currtype"] = "人民币";
                //如果借或贷的金额等于0，则返回空
                nr["m_debitamount"] = Convert.ToDecimal(dr["fdebit"]) == 0 ? "" : dr["fdebit"];
                nr["m_localdebitamount"] = Convert.ToDecimal(dr["fdebit"]) == 0 ? "" : dr["fdebit"];
                nr["m_creditamount"] = Convert.ToDecimal(dr["fcredit"]) == 0 ? "" : dr["fcredit"];
                nr["m_localcreditamount"] = Convert.ToDecimal(dr["fcredit"]) == 0 ? "" : dr["fcredit"];


                // The entry's period goes into the adjustment-period column free6.
                nr["free6"] = dr["fperiod"];
                nr["m_excrate2"] = "1";
                nr["isdifflag"] = "N";
                nr["m_voucherkind"] = "0";
                nr["m_attachment"] = "0";
                nr["m_freevalue1"] = MideVelParm.VoucherDate;
                //判断辅助引用类型

                if (MideVelParm.SheetType == "SO" || MideVelParm.SheetType == "RI" || MideVelParm.SheetType == "PS")
                {
                    // For SO, RI and PS sheets, slots 1..3 are scanned for the customer type code.
                    // The loop does not stop at a match, so the last matching slot wins. If
                    // fclsname1 and fclsname3 both match, slot 3's id and name are used, separated
                    // by three spaces.
                    for (i = 1; i <= 3; i++)
                    {
                        if (customeproj != "" && dr["fclsname" + i.ToString()].ToString().Trim() == customeproj)
                        {
                            ass_value = "客商辅助核算：" + dr["fobjid" + i.ToString()].ToString().Trim() + "   " + dr["fobjname" + i.ToString()].ToString().Trim();

                        }
                    }
                    if (ass_value == "")
                    {                        ass_value = "";
                    }
                }

                // ass_1 gets the customer text, or "" for other sheet types. The variable is then
                // cleared for the supplier pass.
                nr["ass_1"] = ass_value;
                ass_value = "";
                // Runs only for sheet types outside SO, RI and PS. Together with the block above,
                // at most one of the two passes produces text for ass_1.
                if (MideVelParm.SheetType != "SO" && MideVelParm.SheetType != "RI" && MideVelParm.SheetType != "PS")
                {

                    for (i = 1; i <= 3; i++)
                    {
                        if (provendorproj != "" && dr["fclsname" + i.ToString()].ToString().Trim() == provendorproj)
                        {
                            ass_value = "客商辅助核算：" + dr["fobjid" + i.ToString()].ToString().Trim() + "   " + dr["fobjname" + i.ToString()].ToString().Trim();

                        }
                    }
                    if (ass_value == "")
                    {
                        ass_value = "";
                    }
                }
                // The second pass overwrites ass_1 only when it produced text, so the SO/RI/PS
                // customer text is kept.
                if (ass_value != "")
                {
                    nr["ass_1"] = ass_value;
                }

                ass_value = "";
                // Each slot is tested against both the project code and the fee code, and both
                // give the same prefix. A later matching slot replaces an earlier one.
                for (i = 1; i <= 3; i++)
                {
                    if (projproj != "" && dr["fclsname" + i.ToString()].ToString().Trim() == projproj)
                    {
                        ass_value = "项目辅助核算：" + dr["fobjid" + i.ToString()].ToString().Trim() + "   " + dr["fobjname" + i.ToString()].ToString().Trim();

                    }
                    if (fee != "" && dr["fclsname" + i.ToString()].ToString().Trim() == fee)
                    {
                        ass_value = "项目辅助核算：" + dr["fobjid" + i.ToString()].ToString().Trim() + "   " + dr["fobjname" + i.ToString()].ToString().Trim();

                    }
                }
                if (ass_value == "")
                {
                    ass_value = "";
                }
                // Only ass_1 and ass_2 are ever filled. ass_3 to ass_9 keep whatever CreateDT
                // gives a new row.
                nr["ass_2"] = ass_value;

                dt_result.Rows.Add(nr);
                head = head + 1;

            }

            //空白行
            dr1 = dt_result.NewRow();
            // An empty row separates the entry rows from the cash-flow block that follows.
            dt_result.Rows.Add(dr1);

            // Cash-flow header: the quoted field list goes in fhead and seven captions go in the
            // next seven columns. No cash-flow data rows are added after it.
            nr = dt_result.NewRow();
            nr["fhead"] = "\"cashflow,m_flag,cashflowcurr,m_money,m_moneymain,m_moneyass,cashflowName,cashflowCode\"";
            nr["main_m_pk_glorgbook"] = "正负标识";
            nr["main_m_pk_vouchertype"] = "分析币种";
            nr["main_m_no"] = "原币";
            nr["main_pk_prepared"] = "本币";
            nr["main_m_prepareddate"] = "辅币";
            nr["m_explanation"] = "现金流量名称";
            nr["m_accsubjcode"] = "现金流量编码";
            dt_result.Rows.Add(nr);

       

            // The finished table, with header, entries, blank row and cash-flow header, is handed
            // to the inherited writer.
            ExportFile(dt_result);
            return;



        }

    }
}
