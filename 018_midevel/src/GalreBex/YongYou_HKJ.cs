/*
 * Writes the voucher grid to a flat 22-column import table: a first row of Chinese column
 * captions, then one row per grid row. Export converts the grid with GetDgvToTable and passes it
 * to Interface_File_hkj, which fills the customer, supplier and department cells by matching the
 * grid's class-name columns against names from the project type list. After ExportFile reports
 * success, the last row's voucher number is stored as NextVoucherNum in memory and in MideVel.ini.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Kingdee.BOS.WebApi.Client;
using NPOI.SS.UserModel;

namespace midevel.GalreBex
{
    /// <summary>
    /// 用友好会计标准版 
    /// </summary>
    public class YongYou_HKJ : GalbeDorlass
    {
        public static string FinanceType = "用友好会计标准版*YongYou_HKJ";
        /// <summary>
        /// Always returns true, even when the grid is empty and no file is written; headflag is set
        /// to 0 before the inherited export code runs.
        /// </summary>
        public override bool Export(DataGridView dgv)
        {
            headflag = "0";
            Interface_File_hkj(GetDgvToTable(dgv));
            return true;
        }

        public void Interface_File_hkj(DataTable dt)
        {
            int iRecord = 0;
            string sFCode = "", sFNum = "", sPreFNum = "", sObjname = "";
            int k2 = 1;
            int sIndex = 0;

            string sClient = "", sSup = "", sJobClass = "", sFlowType = ""; //用友派生字段项目管理
            // Each entry gives a column name, a type and a length; the Decimal and DateTime
            // columns have no length.
            clo = new string[,]{
                {"fgroupid","String","10"},
                {"fnumber","String","10"},
                {"fdate","DateTime",""},
                {"fattchment","String","10"},
                {"fexp","String","80"},
                {"facctid","String","40"},
                {"fdebit","Decimal",""},
                {"fcredit","Decimal",""},
                {"fcust","String","40"},
                {"fsup","String","40"},
                {"fbranch","String","40"},
                {"fstaff","String","40"},
                {"fstorage","String","40"},
                {"fproject","String","40"},
                {"fqty","Decimal",""},
                {"funit","String","20"},
                {"fprice","Decimal",""},
                {"famount","Decimal",""},
                {"fcoin","String","10"},
                {"fexchrate","String","80"},
                {"fmanager","String","20"},
                {"fapprover","String","20"}
            };

            DataTable tb = CreateDT(MideVelParm.FileName, clo);
            
            // An empty grid stops here with a message before the caption row is built, so
            // ExportFile is not called and NextVoucherNum stays unchanged.
            if (dt.Rows.Count <= 0)
            {
                System.Windows.Forms.MessageBox.Show("没有有效数据可以生成接口文件！", "提示信息");
                return;
            }
            
            string kbmk = "";           
            MideVelDao.GetSheetBaseConfig("%", "05", ref kbmk);

            DataTable dtPro = MideVelDao.GetProjectTypeList(ref kbmk);
            DataRow[] dtRow = dtPro.Select("ProType_id = '01'");
            if (dtRow.ToList().Count > 0)
            {
                sClient = dtRow[0]["protype_voucher"].ToString().Trim();
            }
            dtRow = dtPro.Select("ProType_id = '02'");
            if (dtRow.ToList().Count > 0)
            {
                sSup = dtRow[0]["protype_voucher"].ToString().Trim();
            }
            dtRow = dtPro.Select("ProType_id = '03'");
            if (dtRow.ToList().Count > 0)
            {
                sJobClass = dtRow[0]["protype_voucher"].ToString().Trim();
            }
            dtRow = dtPro.Select("ProType_id = '04'");
            if (dtRow.ToList().Count > 0)
            {
                sFlowType = dtRow[0]["protype_voucher"].ToString().Trim();
            }

            // The captions go in as an ordinary data row, so the table's first row holds the
            // Chinese headings and the voucher lines follow it.
            DataRow drtemp = tb.NewRow();
            drtemp["fgroupid"] = "凭证类别";
            drtemp["fnumber"] = "凭证号";
            drtemp["fdate"] = "凭证日期";
            drtemp["fattchment"] = "附单据数";
            drtemp["fexp"] = "摘要";
            drtemp["facctid"] = "科目编码";
            drtemp["fdebit"] = "借方金额";
            drtemp["fcredit"] = "贷方金额";
            drtemp["fcust"] = "客户";
            drtemp["fsup"] = "供应商";
            drtemp["fbranch"] = "部门";
            drtemp["fstaff"] = "员工";
            drtemp["fstorage"] = "存货";
            drtemp["fproject"] = "项目";
            drtemp["fqty"] = "数量";
            drtemp["funit"] = "计量单位";
            drtemp["fprice"] = "单价";
            drtemp["famount"] = "外币金额";
            drtemp["fcoin"] = "币别";
            drtemp["fexchrate"] = "汇率";
            drtemp["fmanager"] = "制单人";
            drtemp["fapprover"] = "审核人";
            tb.Rows.Add(drtemp);

            foreach (DataRow dr in dt.Rows)
            { 
                iRecord++;
                sObjname = "";
                DataRow newdr = tb.NewRow();
                // Every line carries the same date from MideVelParm.VoucherDate, and fnumber is
                // copied from each row rather than numbered here.
                newdr["fdate"] = MideVelParm.VoucherDate;
                newdr["fgroupid"] = dr["fgroup"];
                sFNum = dr["fnum"].ToString().Trim();
                newdr["fnumber"] = sFNum; 
                //24 附单据数
                newdr["fattchment"] = "";
                //30 流水号
           
                if (sPreFNum == "" || sPreFNum != sFNum)
                {
                    sIndex = 0;
                }
                else if(sPreFNum != "" && sPreFNum == sFNum)
                {
                    sIndex++;
                }
                sPreFNum = sFNum;
                //41 摘要
                newdr["fexp"] = dr["fexp"];
                //42 科目编码
                sFCode = dr["facctid"].ToString().Trim();
                newdr["facctid"] = sFCode;
                //45 借方金额
                newdr["fdebit"] = dr["fdebit"];
                //46 贷方金额
                newdr["fcredit"] = dr["fcredit"];
                //51 客户编码
                k2 = 1;
                // Looks at class columns 1 to 3, so every grid row needs fclsname1 to 3 and
                // fobjname1 to 3. The last matching column wins, and the value copied is the
                // object name. If sClient is empty, a blank fclsname column also matches and its
                // name is taken.
                for (;k2<=3;k2++ )
                {
                    if (dr["fclsname" + k2.ToString()].ToString().Trim() == sClient)
                    {
                        sObjname = dr["fobjname" + k2.ToString()].ToString().Trim();
                    }
                }
                if (sObjname == "")
                    sObjname = "";
                newdr["fcust"] = sObjname;
                //52 供应商编码
                sObjname = "";
                k2 = 1;
                for (; k2 <= 3; k2++)
                {
                    if (dr["fclsname" + k2.ToString()].ToString().Trim() == sSup)
                    {
                        sObjname = dr["fobjname" + k2.ToString()].ToString().Trim();
                    }
                }
                if (sObjname == "")
                    sObjname = "";
                newdr["fsup"] = sObjname;
                //53 职员
                newdr["fstaff"] = "";
                //54 部门
                sObjname = "";
                k2 = 1;
                // The job class and the flow type both feed the branch column. When both are
                // present the later column wins, and within one column a flow-type match is
                // checked after the job class.
                for (; k2 <= 3; k2++)
                {
                    if (dr["fclsname" + k2.ToString()].ToString().Trim() == sJobClass)
                    {
                        sObjname = dr["fobjname" + k2.ToString()].ToString().Trim();
                    }
                    if (dr["fclsname" + k2.ToString()].ToString().Trim() == sFlowType)
                    {
                        sObjname = dr["fobjname" + k2.ToString()].ToString().Trim();
                    }
                }
                if (sObjname == "")
                    sObjname = "";
                newdr["fbranch"] = sObjname;
                //55 存货
                newdr["fstorage"] = "";
                //56 项目
                newdr["fproject"] = "";
                //61 数量
                newdr["fqty"] = "0";
                //62 计量单位
                newdr["funit"] = "";
                //63 单价
                newdr["fprice"] = "0";
                //64 外币金额
                newdr["famount"] = (Convert.ToDecimal(dr["fcredit"]) + Convert.ToDecimal(dr["fdebit"])).ToString();
                //71 币别(默认RMB)
                newdr["fcoin"] = "人民币";
                //72 汇率    (默认为1)
                newdr["fexchrate"] = "1";
                //75 制单人
                newdr["fmanager"] = "";
                //76 审核人
                newdr["fapprover"] = "";
                // The row goes in with famount set to credit plus debit, e.g. debit 150 and credit
                // 0 give 150, and with quantity and price fixed at 0, currency 人民币 and rate 1.
                tb.Rows.Add(newdr);
            }

            // Only when ExportFile succeeds is NextVoucherNum set to the fnum of the last grid
            // row, parsed by StrToLong. It is then saved to MideVel.ini in the current working
            // directory, a path built differently from the FileDir path that the T+ export writes
            // to.
            if (ExportFile(tb))
            {
                MideVelParm.NextVoucherNum = Km_ConverHelper.StrToLong(sFNum);
                MideVelIniFile ini = new MideVelIniFile(System.Environment.CurrentDirectory + @"\MideVel.ini");
                ini.IniWriteValue("app_env", "NextVoucherNum", MideVelParm.NextVoucherNum.ToString());
            }            
        }
    }
}
