/*
 * Converts the grid's voucher rows into an import table and hands it to ExportFile.
 * Interface_File_jdy creates the output table from clo through CreateDT and adds a row of caption
 * text first. It then adds one output row per input row. Entry serial numbers restart at 1
 * whenever the voucher number changes, and account names are looked up from the sheet
 * configuration. Customer, supplier and department codes come from the first three class/object
 * column pairs, matched against the voucher names of project types '01' to '04'.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace midevel.GalreBex
{
    public class KingJdy : GalbeDorlass
    {
        
        /// <summary>
        /// Always returns true, even when there were no rows and no file was produced.
        /// </summary>
        public override bool Export(DataGridView dgv)
        {
            // Sets the inherited headflag to "0" before the table is built.
            headflag = "0";

            Interface_File_jdy(GetDgvToTable(dgv));
            return true;
        }

        public void Interface_File_jdy(DataTable dt)
        {
            int j = 0;
            String _fsubject_id = "";
            String _fsubject_name = "";
            int fSerialNo = 1;
            int _k = 0;
            String _fnum = "";
            // Defines the output columns that CreateDT turns into a table. Each triple is a name,
            // a type name and a length.
            clo = new string[,] {{"fdate","DateTime",""},
                                             {"fgroupid","String","10"},
                                             {"fnumber","String","10"},
                                             {"fattchment","String","10"},
                                             {"fserialno","Int32",""},
                                             {"fexp","String","80"},
                                             {"facctid","String","40"},
                                             {"facctname","String","80"},
                                             {"fdebit","Decimal",""},
                                             {"fcredit","Decimal",""},
                                             {"fcust","String","40"},
                                             {"fsup","String","40"},
                                             {"fstaff","String","40"},
                                             {"fproject","String","40"},
                                             {"fbranch","String","40"},
                                             {"fstorage","String","40"},
                                             {"fclsname","String","80"},
                                             {"fobjid","String","80"},
                                             {"fclsname1","String","80"},
                                             {"fobjid1","String","80"},
                                             {"fqty","Decimal",""},
                                             {"fprice","Decimal",""},
                                             {"famount","Decimal",""},
                                             {"fcoin","String","10"},
                                             {"fexchrate","String","80"}
                                            };

            // The output table is created before the empty-input check, so an empty grid still
            // calls CreateDT before returning.
            DataTable IMP_JDY_Voucher = CreateDT(MideVelParm.FileName, clo);

            // An empty input shows a message and returns without calling ExportFile.
            if (dt.Rows.Count <= 0)
            {
                MessageBox.Show("没有有效数据可以生成接口文件！", "提示信息");
                return;
            }
            String _zp = "";
            String _wlflagpt = "";
            String _wlflagck = "";
            String _wlflagrk = "";
            String _wlflagsb = "";
            // This table is used only to look up Subject_Name by Subject_ID for each row.
            DataTable dt_sheet = MideVelDao.GetSheetBaseConfig("%", "05", ref _zp);

            DataTable dtprojecttype = MideVelDao.GetProjectTypeList(ref _zp);
            // Each project type's protype_voucher becomes a match key: '01' for customer, '02' for
            // supplier, and '03' and '04' for department. A missing type leaves its key empty, so
            // blank class-name columns would then match it.
            DataRow[] dr = dtprojecttype.Select("ProType_id = '01'");
            if (dr.ToList().Count > 0)
            {
                _wlflagck = dr[0]["protype_voucher"].ToString().Trim();

            }
            dr = dtprojecttype.Select("ProType_id = '02'");
            if (dr.ToList().Count > 0)
            {
                _wlflagpt = dr[0]["protype_voucher"].ToString().Trim();
            }
            dr = dtprojecttype.Select("ProType_id = '03'");
            if (dr.ToList().Count > 0)
            {
                _wlflagsb = dr[0]["protype_voucher"].ToString().Trim();
            }
            dr = dtprojecttype.Select("ProType_id = '04'");
            if (dr.ToList().Count > 0)
            {
                _wlflagrk = dr[0]["protype_voucher"].ToString().Trim();

            }




            // The caption row is added first, so it becomes the first row of the exported table,
            // ahead of all data rows.
            DataRow r = IMP_JDY_Voucher.NewRow();
            r["fdate"] = "日期";
            r["fgroupid"] = "凭证字";


            r["fnumber"] = "凭证号";
            r["fattchment"] = "附件数";
            r["fserialno"] = "分录序号";
            r["fexp"] = "摘要";
            r["facctid"] = "科目代码";
            r["facctname"] = "科目名称";
            r["fdebit"] = "借方金额";
            r["fcredit"] = "贷方金额";
            r["fcust"] = "客户";
            r["fsup"] = "供应商";
            r["fstaff"] = "职员";
            r["fproject"] = "项目";
            r["fbranch"] = "部门";
            r["fstorage"] = "存货";
            r["fclsname"] = "自定义辅助核算类别";
            r["fobjid"] = "自定义辅助核算编码";
            r["fclsname1"] = "自定义辅助核算类别1";
            r["fobjid1"] = "自定义辅助核算编码1";
            r["fqty"] = "数量";
            r["fprice"] = "单价";
            r["famount"] = "原币金额";
            r["fcoin"] = "币别";
            r["fexchrate"] = "汇率";


            IMP_JDY_Voucher.Rows.Add(r);


            foreach (DataRow dr1 in dt.Rows)
            {
                j++;

                string _suid = "";



                r = IMP_JDY_Voucher.NewRow();
                r["fdate"] = MideVelParm.VoucherDate;  // 默认凭证日期
                r["fgroupid"] = dr1["fgroup"];
                String _fnum1 = dr1["fnum"].ToString().Trim();

                r["fnumber"] = _fnum1;

                r["fattchment"] = "";// 附件数

                // _k numbers entries within a voucher and restarts at 1 on each new fnum. For fnum
                // values 5,5,6 the serial numbers are 1,2,1. Like the grouping, this relies on
                // each voucher's rows being adjacent.
                if (_fnum=="" || _fnum != _fnum1)
                {
                    _k = 1;
                }
                else if (_fnum!="" && _fnum == _fnum1)
                {
                    _k = _k + 1;
                }

                _fnum = _fnum1;
                 r["fserialno"] = _k; // 分录序号
                 r["fexp"] = dr1["fexp"];
                _fsubject_id = dr1["facctid"].ToString().Trim();
                // If the account id is not found, the name is written as blank instead of keeping
                // the previous row's name.
                DataRow[] drs = dt_sheet.Select("Subject_ID='" + _fsubject_id + "'");
                if (drs != null && drs.Length > 0)
                {
                    _fsubject_name = drs[0]["Subject_Name"].ToString().Trim();
                }
                else
                {
                    _fsubject_name = "";
                }
                r["facctid"] = _fsubject_id; // "总账科目代码"



                r["facctname"] = _fsubject_name; // "总账科目名称"
                // Zero amounts are written as empty cells, so each line shows only its non-zero
                // side.
                r["fdebit"] = Convert.ToDecimal(dr1["fdebit"]) == 0 ? "" : dr1["fdebit"];
                r["fcredit"] = Convert.ToDecimal(dr1["fcredit"]) == 0 ? "" : dr1["fcredit"];

                // Sheet types SO, RI and PS fill the customer column and leave supplier blank;
                // every other type does the reverse. Within the three pairs, the last matching
                // column wins.
                if (MideVelParm.SheetType == "SO" || MideVelParm.SheetType == "RI" || MideVelParm.SheetType == "PS")
                {
                    fSerialNo = 1;
                    for (; fSerialNo <= 3; fSerialNo++)
                    {
                        if (dr1["fclsname" + fSerialNo].ToString().Trim() == _wlflagck)
                        {
                            _suid = dr1["fobjid" + fSerialNo].ToString().Trim();
                        }

                    }
                    if (_suid == "")
                    {
                        _suid = "";
                    }
                }
                r["fcust"] = _suid;




                // _suid is reset between columns so a code found for one column does not carry
                // over into the next.
                _suid = "";


                if (MideVelParm.SheetType != "SO" && MideVelParm.SheetType != "RI" && MideVelParm.SheetType != "PS")
                {
                    fSerialNo = 1;
                    for (; fSerialNo <= 3; fSerialNo = fSerialNo + 1)
                    {
                        if (dr1["fclsname" + fSerialNo].ToString().Trim() == _wlflagpt)
                        {
                            _suid = dr1["fobjid" + fSerialNo].ToString().Trim();
                        }
                    }
                    if (_suid == "")
                    {
                        _suid = "";
                    }
                }
                r["fsup"] = _suid; // "供应商代码"

                r["fstaff"] = ""; // "职员代码"
                r["fproject"] = ""; // "项目代码"
                _suid = "";

                
                // Department is filled for every sheet type. A match against either the '03' or
                // the '04' key sets it, and a later column overrides an earlier one.
                fSerialNo = 1;
                for (; fSerialNo <= 3; fSerialNo= fSerialNo+1)
                {
                    if (dr1["fclsname" + fSerialNo].ToString().Trim() == _wlflagsb)
                    {
                        _suid = dr1["fobjid" + fSerialNo].ToString().Trim();
                    }
                    if (dr1["fclsname" + fSerialNo].ToString().Trim() == _wlflagrk)
                    {
                        _suid = dr1["fobjid" + fSerialNo].ToString().Trim();
                    }

                }
                if (_suid == "")
                {
                    _suid = "";
                }




                r["fbranch"] = _suid; // "部门代码"
                r["fstorage"] = ""; // "仓库代码"
              
                
                r["fclsname"] = ""; // "自定义辅助核算类别"
                r["fobjid"] = ""; // "自定义辅助核算编码"
                // Class and code 1, quantity and price are fixed filler values, not values taken
                // from the input row.
                r["fclsname1"] = "0"; // "自定义辅助核算类别1"
                r["fobjid1"] = "0"; // "自定义辅助核算编码1"

                r["fqty"] = "0"; // "数量"
                r["fprice"] = "0"; // "单价"
                // The original amount is credit plus debit, which works because one side is
                // normally zero. For debit 250 and credit 0 it writes "250".
                r["famount"] = (Convert.ToDecimal(dr1["fcredit"]) + Convert.ToDecimal(dr1["fdebit"])).ToString(); // "原币金额"
                r["fcoin"] = "RMB"; // "币别"
                r["fexchrate"] = "1"; // "汇率"


                IMP_JDY_Voucher.Rows.Add(r);


            }

                // The exported table includes the caption row followed by every data row.
                ExportFile(IMP_JDY_Voucher);
            }

        /// <summary>
        /// Pairs a display label with the class name, separated by '*'.
        /// </summary>
        public static string FinanceType = "金蝶精斗云*KingJdy";
    }
}
