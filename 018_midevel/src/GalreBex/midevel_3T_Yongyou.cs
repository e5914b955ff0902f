/*
 * Reshapes exported voucher lines into the tables that several finance packages import, with each
 * class handling one package. Each Export override gets a DataTable from an overridden or
 * inherited GetDgvToTable and hands it to the inherited ExportFile. YongYou_T3_Pj instead routes
 * through interface_file_t3_pj, which assembles its own table and calls ExportFile itself. The T3
 * and EAS conversions match a line's fclsname slots against the protype_voucher names from
 * MideVelDao to decide which fobjid fills which code column. They also set the inherited headflag
 * to "0", and KingDee_EAS keeps the current branch code in its static branchno.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
namespace midevel.GalreBex
{
    /// <summary>
    /// 用友财务通普及版
    /// </summary>
    public class YongYou_T3_Pj : GalbeDorlass
    {
        /// <summary>
        /// As in the other format classes, display text and class name are joined by '*'.
        /// </summary>
        public static string FinanceType = "用友T3财务通普及版*YongYou_T3_Pj";
        public static string branchno = "";//科目序列记录当前分部门代码

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public override bool Export(DataGridView dgv)
        {
            // interface_file_t3_pj returns nothing, so Export reports true even when the source
            // table is empty and no file is produced.
            interface_file_t3_pj(GetDgvToTable(dgv));
            return true;
        }

        /// <summary>
        /// 新增打印表
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public override bool CreateGridView(ref DataGridView dgv)
        {
            // The base grid is still created, but false is returned whatever the base call yields;
            // the other classes here follow the same pattern.
            base.CreateGridView(ref dgv);
            return false;
        }

        /// <summary>
        /// 出接口文件
        /// </summary>
        /// <param name="dt"></param>
        public void interface_file_t3_pj(DataTable dt)
        {
            //定义导出公共
            headflag = "0";//是否有列标题 1 有 0 无
            // Each triple in clo holds a column name, a type name and a size string, and CreateDT
            // receives this array. The names are the keys the assignments below use, so a key
            // written below that is missing from clo would throw.
            clo = new string[,] { { "fperiod", "String", "10" }, { "fgroup", "String", "10" }, { "fnum", "String", "40" },
                                  { "pzno", "String", "20" }, { "rowno", "String", "20" }, { "zddate", "String", "20" },
                                  { "fattchment", "String", "20" }, { "fprepare", "String", "20" },{"approver", "String", "20" },
                                  {"jizhang", "String", "20" },{"jizhang_flag", "String", "20" },{ "chuna", "String", "20" },
                                  {"pz_flag", "String", "20" },{"pz_column1", "String", "40" },{"pz_column2", "String", "40" },
                                  { "fexp", "String", "80" },{ "facctid", "String", "15" },{"bizhong", "String", "20" },
                                  { "fdebit", "String", "20" },{ "fcredit", "String", "20" },{ "waibi_debit", "String", "20" },
                                  {"waibi_credit", "String", "20" },{"huilv", "String", "20" },{"qty_debit", "String", "20" },
                                  { "qty_credit", "String", "20" },{ "settlestyleno", "String", "20" },{ "flowno", "String", "20" },
                                  { "flow_date", "String", "20" },{ "partno", "String", "20" },{ "operno", "String", "20" },
                                  { "custno", "String", "20" },{"supno", "String", "20" } };

            //创建返回的数据表
            DataTable dataTable_send = CreateDT(MideVelParm.FileName, clo);

            // The emptiness check comes after the table is created but before anything is
            // exported, so an empty source produces only a message and no file.
            if (dt.Rows.Count <= 0)
            {
                MessageBox.Show("没有有效数据可以生成接口文件！", "提示信息");
                return;
            }


            //添加列标题行
            DataRow dataRow = dataTable_send.NewRow();
            // Column captions are stored as the first ordinary row of the table, so they reach the
            // file as a data row; this also makes the first voucher line's rowno 1 instead of 0.
            dataRow["fperiod"] = "会计期间";
            dataRow["fgroup"] = "凭证类别字";
            dataRow["fnum"] = "凭证类别排序号";
            dataRow["pzno"] = "凭证编号";
            dataRow["rowno"] = "行号";
            dataRow["zddate"] = "制单日期";
            dataRow["fattchment"] = "附单据数";
            dataRow["fprepare"] = "制单人";
            dataRow["approver"] = "审核人";
            dataRow["jizhang"] = "记账人";
            dataRow["jizhang_flag"] = "记账标志";
            dataRow["chuna"] = "出纳人";
            dataRow["pz_flag"] = "凭证标志";
            dataRow["pz_column1"] = "凭证头自定义项1";
            dataRow["pz_column2"] = "凭证头自定义项2";
            dataRow["fexp"] = "摘要";
            dataRow["facctid"] = "科目编码";
            dataRow["bizhong"] = "币种";
            dataRow["fdebit"] = "借方金额";
            dataRow["fcredit"] = "贷方金额";
            dataRow["waibi_debit"] = "外币借方金额";
            dataRow["waibi_credit"] = "外币贷方金额";
            dataRow["huilv"] = "汇率";
            dataRow["qty_debit"] = "数量借方";
            dataRow["qty_credit"] = "数量贷方";
            dataRow["settlestyleno"] = "结算方式编码";
            dataRow["flowno"] = "票号";
            dataRow["flow_date"] = "票号发生日期";
            dataRow["partno"] = "部门编码";
            dataRow["operno"] = "职员编码";
            dataRow["custno"] = "客户编码";
            dataRow["supno"] = "供应商编码";
            dataTable_send.Rows.Add(dataRow);

            string sz_headervalue = "";
            String s_cusname = "";  //客户的名称
            String s_suppname = "";  //供应商的名称
            String s_custname1 = "";  //自定义项的名称
            String s_projectname = "";  //项目名称
            // These lookups match those of the V8 export but trim the names, so they compare equal
            // to the trimmed fclsname values below.
            DataTable dt_type = MideVelDao.GetProjectTypeList(ref sz_headervalue);
            DataRow[] dr_type = dt_type.Select("ProType_id = '" + "01" + "'");
            if (dr_type.ToList<DataRow>().Count > 0)
            {
                s_cusname = dr_type[0]["protype_voucher"].ToString().Trim();
            }
            dr_type = dt_type.Select("ProType_id = '" + "02" + "'");
            if (dr_type.ToList<DataRow>().Count > 0)
            {
                s_suppname = dr_type[0]["protype_voucher"].ToString().Trim();
            }
            dr_type = dt_type.Select("ProType_id = '" + "03" + "'");
            if (dr_type.ToList<DataRow>().Count > 0)
            {
                s_custname1 = dr_type[0]["protype_voucher"].ToString().Trim();
            }
            dr_type = dt_type.Select("ProType_id = '" + "04" + "'");
            if (dr_type.ToList<DataRow>().Count > 0)
            {
                s_projectname = dr_type[0]["protype_voucher"].ToString().Trim();
            }

            string s_partno;  //往来科目　部门编码
            string s_zdrqdate;
            string s_headervalue;

            s_headervalue = "";
            // Today's date is taken once and written as flow_date on every line.
            s_headervalue = System.DateTime.Today.ToString("yyyy-MM-dd");
            

            foreach (DataRow row in dt.Rows)
            {
                //创建写字符
                DataRow dataRow_1 = dataTable_send.NewRow();

                // Columns such as pzno, approver, bizhong and the foreign-currency and quantity
                // fields are never assigned and stay DBNull.
                dataRow_1["fperiod"] = row["fperiod"].ToString();
                dataRow_1["fgroup"] = row["fgroup"].ToString();
                dataRow_1["fnum"] = row["fnum"].ToString();

                // Rows.Count is read before the new row is added and already includes the caption
                // row, so the first data line gets 1, the second 2, and so on across all vouchers.
                dataRow_1["rowno"] = dataTable_send.Rows.Count;
                // Every line gets the same document date from MideVelParm.VoucherDate rather than
                // a value from the source row.
                dataRow_1["zddate"] = MideVelParm.VoucherDate;
                // s_zdrqdate holds the attachment count here; blank or whitespace becomes "0".
                s_zdrqdate = row["fattchment"].ToString();
                if (string.IsNullOrWhiteSpace(s_zdrqdate))
                {
                    s_zdrqdate = "0";
                }

                dataRow_1["fattchment"] = s_zdrqdate;
                dataRow_1["fprepare"] = row["fprepare"].ToString();
                dataRow_1["fexp"] = row["fexp"].ToString();
                dataRow_1["facctid"] = row["facctid"].ToString();
                dataRow_1["fdebit"] = row["fdebit"].ToString();
                dataRow_1["fcredit"] = row["fcredit"].ToString();

                dataRow_1["settlestyleno"] = "";
                dataRow_1["flowno"] = "";
                dataRow_1["flow_date"] = s_headervalue;


                s_partno = "";
                // The department code comes from whichever of slots 1 to 3 matches the project or
                // custom-item class name. Later slots override earlier ones, so if slots 1 and 3
                // both match, slot 3's fobjid is used.
                for (int i = 1; i <= 3; i++)
                {
                    if (row["fclsname" + i.ToString()].ToString().Trim() == s_projectname)
                    {
                        s_partno = row["fobjid" + i.ToString()].ToString().Trim();
                    }
                    if (row["fclsname" + i.ToString()].ToString().Trim() == s_custname1)
                    {
                        s_partno = row["fobjid" + i.ToString()].ToString().Trim();
                    }
                }


                if (s_partno == "")
                {
                    s_partno = "";
                }
                dataRow_1["partno"] = s_partno;

                // s_partno is cleared and reused for the supplier code; operno and custno are
                // always blank.
                s_partno = "";
                dataRow_1["operno"] = "";
                dataRow_1["custno"] = "";
                // Supplier codes are looked up only when SheetType is not SO, RI or PS; for those
                // three, supno stays empty. Inside the loop the last matching slot wins, as above.
                if (MideVelParm.SheetType != "SO" && MideVelParm.SheetType != "RI" && MideVelParm.SheetType != "PS")
                {
                    for (int i = 1; i <= 3; i++)
                    {
                        if (row["fclsname" + i.ToString()].ToString().Trim() == s_suppname)
                        {
                            s_partno = row["fobjid" + i.ToString()].ToString().Trim();
                        }
                    }

                    if (s_partno == "")
                    {
                        s_partno = "";
                    }
                }

                dataRow_1["supno"] = s_partno;

                dataTable_send.Rows.Add(dataRow_1);

            }




            // The caption row and the data rows go to the inherited ExportFile together.
            ExportFile(dataTable_send);
        }
    }

    /// <summary>
    /// 新中大
    /// </summary>
    public class NewMiddleSliverCar_Se10 : GalbeDorlass
    {
        public static string FinanceType = "新中大银色快车SE10.0*NewMiddleSliverCar_Se10";
        public static string branchno = "";///科目序列记录当前分部门代码



        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public override bool Export(DataGridView dgv)
        {
            // This Export uses the overridden GetDgvToTable below, so the table it passes has that
            // method's 23 string columns and no caption row.
            ExportFile(GetDgvToTable(dgv));
            return true;
        }

        /// <summary>
        /// 新增打印表
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public override bool CreateGridView(ref DataGridView dgv)
        {
            base.CreateGridView(ref dgv);
            return false;
        }

        /// <summary>
        /// 重新定义GetDgvToTable
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public override DataTable GetDgvToTable(DataGridView dgv)
        {
            //重写取表的方法 其它参考金蝶EAS
            #region 以下可不用修改
            System.Data.DataTable dt = new DataTable();
            //创建列
            string[] s_col = { "bz", "pzrq", "pzlx", "pzh", "Zy", "kmdm", "J", "D", "bmdm", "Djh", "jsfs", "dqh", "dwdm", "jsr", "fphm", "fprq", "ywbh", "sl", "dj", "wb", "hl", "czy", "Id" };

            foreach (string s in s_col)
            {
                dt.Columns.Add(s, System.Type.GetType("System.String"));
            }

            string sr;
            string sc;

            sr = "";
            sc = "";
            // DateTime.Today carries midnight, so pzrq is today's date followed by 00:00:00 on
            // every row.
            sr = System.DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");

            // Every grid row, including the last, becomes one output row. Cells are read by column
            // name, so the grid must have fnum, fexp, facctid, fdebit, fcredit, fobjid1 and
            // ftransid columns.
            for (int r = 0; r < dgv.Rows.Count; r++)
            {
                DataRow dr = dt.NewRow();
                dr["bz"] = "0";
                dr["pzrq"] = sr;
                dr["pzlx"] = "1";

                // ToString runs before the check, so each cell must hold a non-null Value; the
                // check itself only turns whitespace-only text into an empty string.
                sc = dgv.Rows[r].Cells["fnum"].Value.ToString();
                if (string.IsNullOrWhiteSpace(sc))
                {
                    sc = "";
                }
                dr["pzh"] = sc;

                sc = dgv.Rows[r].Cells["fexp"].Value.ToString();
                if (string.IsNullOrWhiteSpace(sc))
                {
                    sc = "";
                }
                dr["Zy"] = sc;

                sc = dgv.Rows[r].Cells["facctid"].Value.ToString();
                if (string.IsNullOrWhiteSpace(sc))
                {
                    sc = "";
                }
                dr["kmdm"] = sc;

                dr["J"] = dgv.Rows[r].Cells["fdebit"].Value.ToString();
                dr["D"] = dgv.Rows[r].Cells["fcredit"].Value.ToString();

                // bmdm takes fobjid1 whatever class slot 1 holds.
                sc = dgv.Rows[r].Cells["fobjid1"].Value.ToString();
                if (string.IsNullOrWhiteSpace(sc))
                {
                    sc = "";
                }
                dr["bmdm"] = sc;

                sc = dgv.Rows[r].Cells["ftransid"].Value.ToString();
                if (string.IsNullOrWhiteSpace(sc))
                {
                    sc = "";
                }
                dr["Djh"] = sc;
                dr["jsfs"] = "";
                dr["dqh"] = "";
                dr["dwdm"] = "";
                dr["jsr"] = "";
                dr["fphm"] = "";
                dr["fprq"] = "";
                dr["ywbh"] = "";
                // Quantity, price, foreign amount and rate are fixed at 0.
                dr["sl"] = "0";
                dr["dj"] = "0";
                dr["wb"] = "0";
                dr["hl"] = "0";
                dr["czy"] = "";
                // The column was added as "Id"; DataRow lookup by name falls back to a
                // case-insensitive match, so "id" writes that column. Values run 1, 2, 3 by grid
                // position.
                dr["id"] = (r + 1).ToString();

                dt.Rows.Add(dr);
            }

            return dt;

            #endregion
        }
    }

    /// <summary>
    /// 金蝶EAS
    /// </summary>
    public class KingDee_EAS : GalbeDorlass
    {
        public static string FinanceType = "金蝶EAS*KingDee_EAS";
        /// <summary>
        /// Static, so the branch code set by the last EAS conversion stays visible to every
        /// instance.
        /// </summary>
        public static string branchno = "";///科目序列记录当前分部门代码

        //导出接口文件
        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public override bool Export(DataGridView dgv)
        {
            ExportFile(GetDgvToTable(dgv));
            return true;
        }

        /// <summary>
        /// 新增打印表
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public override bool CreateGridView(ref DataGridView dgv)
        {
            base.CreateGridView(ref dgv);
            return false;
        }


        /// <summary>
        /// 重写GetDgvToTable
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public override DataTable GetDgvToTable(DataGridView dgv)
        {
            // The inherited headflag is set to "0", and the captions are added below as the
            // table's first row.
            headflag = "0";

            System.Data.DataTable dt = new DataTable();


            // s_col and s_colnamed are parallel: the caption for s_col[i] is s_colnamed[i]. Both
            // arrays must keep the same length and order, or the loop below misplaces captions or
            // runs past the end of s_colnamed.
            string[] s_col ={"fcompany", "fdate", "foperdate", "fperiod", "fgroupid", "fnumber", "fserial", "fexplanation", "faccountnum", "fcoin", "fexchangerate", 
                              "fdirection", "foriginalcurrency", "fquantity", "fprice", "fdebit", "fcredit", "foper", "fgzr", "fshr", "ffjsl", "fgzbz", "fjzpz", "fscbz",
                              "fpzxh", "funit", "fckxx", "fsfxjll", "fxjll", "fywbh", "fjsfs", "fjsh", "ffzzzy",
                              "fhsxm1", "fhsbm1", "fhsmc1", "fhsxm2", "fhsbm2", "fhsmc2", "fhsxm3", "fhsbm3", "fhsmc3", "fhsxm4", "fhsbm4", "fhsmc4", "fhsxm5", "fhsbm5", "fhsmc5", 
                              "fhsxm6", "fhsbm6", "fhsmc6", "fhsxm7", "fhsbm7", "fhsmc7", "fhsxm8", "fhsbm8", "fhsmc8", 
                              "ffph", "fhpzh", "fkh", "ffylb", "fskr", "fwl", "fcwzz", "fgys", "fzzywrq", "fdqr"};

            string[] s_colnamed ={"公司","记账日期", "业务日期", "会计期间", "凭证类型", "凭证号", "分录号", "摘要", "科目", "币种", "汇率", 
                                 "方向", "原币金额", "数量", "单价", "借方金额", "贷方金额", "制单人", "过账人", "审核人", "附件数量", "过账标记","机制凭证模块","删除标记","凭证序号", "单位", 
                                 "参考信息", "是否有现金流量", "现金流量标记", "业务编号", "结算方式", "结算号", "辅助账摘要",
                                 "核算项目1", "编码1", "名称1", "核算项目2", "编码2", "名称2", "核算项目3", "编码3", "名称3", "核算项目4", "编码4", "名称4", "核算项目5", "编码5", "名称5", 
                                 "核算项目6", "编码6", "名称6", "核算项目7", "编码7", "名称7", "核算项目8", "编码8", "名称8", 
                                 "发票号", "换票证号", "客户", "费用类别", "收款人", "物料", "财务组织", "供应商", "辅助账业务日期", "到期日"};
            int i;
            string sz_headervalue;

            // The caption row is created before any column exists and is filled as each column is
            // added, then becomes the table's first row.
            DataRow headerdataRow = dt.NewRow();
            i = 0;

            //添加列
            foreach (string str in s_col)
            {
                dt.Columns.Add(str, System.Type.GetType("System.String"));

                headerdataRow[str] = s_colnamed[i];
                i = i + 1;
            }

            dt.Rows.Add(headerdataRow);

            sz_headervalue = "";

            // SubBranch "*" is stored as branch code "000"; any other value is used as is. The
            // static branchno keeps this value after the method returns.
            if (MideVelParm.SubBranch == "*")
            {
                branchno = "000";
            }
            else
            {
                branchno = MideVelParm.SubBranch;
            }

            string s_mark;
            //公司代码
            s_mark = branchno; //公司代码 单个帐套

            // The company code defaults to the branch code and is replaced by project_id of the
            // first type-03 project whose jxc_id equals it.
            DataRow[] dr_type = MideVelDao.GetProjectListByType(ref sz_headervalue).Select("project_type='03' and jxc_id ='" + branchno + "'");
            if (dr_type.ToList<DataRow>().Count > 0)
            {
                s_mark = dr_type[0]["project_id"].ToString().Trim();
            }


            //核算项目类型
            string s_cusname = "";  //客户的名称
            string s_suppname = "";  //供应商的名称
            string s_custname1 = "";  //自定义项的名称
            string s_projectname = "";  //项目名称
            // These are the same four class-name lookups as in the T3 conversion, trimmed for
            // comparison with the trimmed fclsname values.
            DataTable dt_type = MideVelDao.GetProjectTypeList(ref sz_headervalue);
            dr_type = dt_type.Select("ProType_id = '" + "01" + "'");
            if (dr_type.ToList<DataRow>().Count > 0)
            {
                s_cusname = dr_type[0]["protype_voucher"].ToString().Trim();
            }
            dr_type = dt_type.Select("ProType_id = '" + "02" + "'");
            if (dr_type.ToList<DataRow>().Count > 0)
            {
                s_suppname = dr_type[0]["protype_voucher"].ToString().Trim();
            }
            dr_type = dt_type.Select("ProType_id = '" + "03" + "'");
            if (dr_type.ToList<DataRow>().Count > 0)
            {
                s_custname1 = dr_type[0]["protype_voucher"].ToString().Trim();
            }
            dr_type = dt_type.Select("ProType_id = '" + "04" + "'");
            if (dr_type.ToList<DataRow>().Count > 0)
            {
                s_projectname = dr_type[0]["protype_voucher"].ToString().Trim();
            }

            string s_depno;		//部门编码
            string s_fnum;		//凭证号
            string s_prevfnum;	//上一行凭证号
            int i_serial;		//序号
            string s_datestr;		//日期
            string s_drc;


            s_depno = "";
            s_fnum = "";
            s_prevfnum = "";
            i_serial = 0;

            s_datestr = "";
            s_drc = "";


            //求记账日期
            s_datestr = System.DateTime.Today.ToString("yyyy-MM-dd");

            // The loop stops one row short of dgv.Rows.Count, so the grid's last row is never
            // exported.
            for (i = 0; i < dgv.Rows.Count - 1; i++)
            {
                DataRow drDatas = dt.NewRow();
                drDatas["fcompany"] = s_mark;
                drDatas["fdate"] = s_datestr;
                drDatas["foperdate"] = s_datestr;
                drDatas["fperiod"] = dgv.Rows[i].Cells["fperiod"].Value.ToString();

                drDatas["fgroupid"] = dgv.Rows[i].Cells["fgroup"].Value.ToString();

                //凭证号
                s_fnum = dgv.Rows[i].Cells["fnum"].Value.ToString();
                // The voucher number is padded to five digits by prefixing zeros and keeping the
                // last five characters: fnum 42 gives "0000042", then "00042".
                s_depno = "00000" + s_fnum;
                drDatas["fnumber"] = s_depno.Substring(s_depno.Length - 5);

                //序号
                if (string.IsNullOrWhiteSpace(s_prevfnum) || s_prevfnum != s_fnum)
                {
                    // fserial numbers lines within a voucher by comparing only with the previous
                    // row: fnum 3, 3, 4 gives 1, 2, 1, while 3, 4, 3 gives 1, 1, 1. Lines of one
                    // voucher must therefore be adjacent to share a sequence.
                    i_serial = 1;
                }
                else if (!string.IsNullOrWhiteSpace(s_prevfnum) && s_prevfnum == s_fnum)
                {

                    i_serial = i_serial + 1;
                }
                s_prevfnum = s_fnum;


                drDatas["fserial"] = i_serial;

                drDatas["fexplanation"] = dgv.Rows[i].Cells["fexp"].Value.ToString();
                drDatas["faccountnum"] = dgv.Rows[i].Cells["facctid"].Value.ToString();
                // Currency is fixed to CNY with rate 1.
                drDatas["fcoin"] = "CNY";
                drDatas["fexchangerate"] = "1";

                // fdc "D" gives direction 1 with the debit as original amount, and "C" gives 0
                // with the credit. Any other value is written to fdirection unchanged, and
                // foriginalcurrency stays DBNull.
                s_drc = dgv.Rows[i].Cells["fdc"].Value.ToString();

                if (s_drc == "D")
                {
                    s_drc = "1";
                    drDatas["foriginalcurrency"] = dgv.Rows[i].Cells["fdebit"].Value.ToString();
                }
                else if (s_drc == "C")
                {
                    s_drc = "0";
                    drDatas["foriginalcurrency"] = dgv.Rows[i].Cells["fcredit"].Value.ToString();
                }

                drDatas["fdirection"] = s_drc;
                drDatas["fquantity"] = "0";
                drDatas["fprice"] = "0";
                drDatas["fdebit"] = dgv.Rows[i].Cells["fdebit"].Value.ToString();
                drDatas["fcredit"] = dgv.Rows[i].Cells["fcredit"].Value.ToString();

                drDatas["foper"] = "";
                drDatas["fgzr"] = "";
                drDatas["fshr"] = "";
                drDatas["ffjsl"] = "0";
                drDatas["fgzbz"] = "FALSE";
                drDatas["fjzpz"] = "";
                drDatas["fscbz"] = "FALSE";
                drDatas["fpzxh"] = "";
                drDatas["funit"] = "";
                drDatas["fckxx"] = "";
                drDatas["fsfxjll"] = "";
                drDatas["fxjll"] = "";
                drDatas["fywbh"] = "";
                drDatas["fjsfs"] = "";
                drDatas["fjsh"] = "";



                drDatas["ffzzzy"] = "";
                //辅助项
                string fclsname = "";
                string fobjid = "";

                // All three auxiliary slots write only to the first output item's fields, so when
                // several slots match, the last matching slot's values remain. fhsmc1 receives the
                // class name and fhsbm1 the object id.
                for (int k = 1; k <= 3; k++)
                {
                    fclsname = dgv.Rows[i].Cells["fclsname" + k.ToString()].Value.ToString().Trim();

                    fobjid = dgv.Rows[i].Cells["fobjid" + k.ToString()].Value.ToString().Trim();
                    // Blank slots are skipped. Without this, a blank slot would match any class
                    // name whose lookup row is missing, because those names default to an empty
                    // string.
                    if (fclsname == "")
                    {
                        continue;
                    }

                    if (fclsname == s_cusname)
                    {
                        drDatas["fhsxm1"] = "客户";
                        drDatas["fhsbm1"] = fobjid;
                        drDatas["fhsmc1"] = fclsname;
                    }
                    else if (fclsname == s_suppname)
                    {
                        drDatas["fhsxm1"] = "供应商";
                        drDatas["fhsbm1"] = fobjid;
                        drDatas["fhsmc1"] = fclsname;
                    }
                    else if (fclsname == s_projectname)
                    {
                        drDatas["fhsxm1"] = "部门";
                        drDatas["fhsbm1"] = fobjid;
                        drDatas["fhsmc1"] = fclsname;
                    }
                    else if (fclsname == s_custname1)
                    {
                        drDatas["fhsxm1"] = "公司";
                        drDatas["fhsbm1"] = fobjid;
                        drDatas["fhsmc1"] = fclsname;
                    }
                }

                // Items 2 to 8 and the remaining reference fields are always written blank.
                drDatas["fhsxm2"] = "";
                drDatas["fhsbm2"] = "";
                drDatas["fhsmc2"] = "";
                drDatas["fhsxm3"] = "";
                drDatas["fhsbm3"] = "";
                drDatas["fhsmc3"] = "";
                drDatas["fhsxm4"] = "";
                drDatas["fhsbm4"] = "";
                drDatas["fhsmc4"] = "";

                drDatas["fhsxm5"] = "";
                drDatas["fhsbm5"] = "";
                drDatas["fhsmc5"] = "";
                drDatas["fhsxm6"] = "";
                drDatas["fhsbm6"] = "";
                drDatas["fhsmc6"] = "";
                drDatas["fhsxm7"] = "";
                drDatas["fhsbm7"] = "";
                drDatas["fhsmc7"] = "";
                drDatas["fhsxm8"] = "";
                drDatas["fhsbm8"] = "";
                drDatas["fhsmc8"] = "";
                drDatas["ffph"] = "";
                drDatas["fhpzh"] = "";
                drDatas["fkh"] = "";
                drDatas["ffylb"] = "";
                drDatas["fskr"] = "";
                drDatas["fwl"] = "";
                drDatas["fcwzz"] = "";
                drDatas["fgys"] = "";
                drDatas["fzzywrq"] = "";
                drDatas["fdqr"] = "";

                dt.Rows.Add(drDatas);

            }


            return dt;
        }

    }

    /// <summary>
    /// 金蝶V7.00标准版
    /// </summary>
    public class KingDee_V7 : GalbeDorlass
    {
        public static string FinanceType = "金蝶2000标准版V7.00*KingDee_V7";

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public override bool Export(DataGridView dgv)
        {
            // KingDee_V7 does not override GetDgvToTable, so the base conversion is used unchanged
            // before ExportFile.
            ExportFile(GetDgvToTable(dgv));
            return true;
        }

        /// <summary>
        /// 新增打印表
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public override bool CreateGridView(ref DataGridView dgv)
        {
            base.CreateGridView(ref dgv);
            return false;
        }
    }

}
