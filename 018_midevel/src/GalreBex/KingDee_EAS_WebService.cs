/*
 * Sends grid rows to a remote voucher web service instead of writing a file. CreateGridView
 * defines the grid columns that the rows are later read from. Export checks the connection
 * settings in MideVelParm and logs in through Data1 to get a session id. It then turns each row
 * into a WSWSVoucher and submits the whole list in one DoVoucherImport call. The status code is
 * read from the '|'-separated response, and the outcome is reported by message box and in the log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using System.Xml; using System.Net;
using System.ServiceModel;
using System.Web.Services;
using midevel.EasImport;
using Kingdee.BOS.WebApi.Client;
namespace midevel.GalreBex
{
    //金蝶EAS WebService接口
    public class KingDee_EAS_WebService : GalbeDorlass
    {
        public static string FinanceType = "金蝶EAS(WebService)接口" + "*" + "KingDee_EAS_WebService";
        public KingDee_EAS_WebService()
        {

        }
        public override bool CreateGridView(ref DataGridView dgv)
        {
            #region 创建网格列名
            // These names must match the ones Export reads. Auxiliary slots 4 to 6 are created,
            // but Export reads only slots 1 to 3.
            string[] columns = { "fdate", "fperiod", "fgroup", "fnum",
                               "fentryid", "fexp", "facctid","fclsname1", "fobjid1", "fobjname1",
                               "fclsname2", "fobjid2","fobjname2", "fclsname3", "fobjid3", "fobjname3",
                               "fclsname4", "fobjid4","fobjname4", "fclsname5", "fobjid5", "fobjname5",
                               "fclsname6", "fobjid6","fobjname6", "ftransid", "fcyid", "fexchrate",
                                "fdc", "ffcyamt","fqty", "fprice", "fdebit", "fcredit","fsettlcode",
                                "fsettleno", "fprepare", "fpay", "fcash","fposter", "fchecker", "fattchment",
                                "fposted", "fmodule", "fdeleted", "fserialno"
                               };
            this.CreateDGVColumn(ref dgv, columns);
            #endregion 

            return false;
        }

        public override bool Export(DataGridView dgv)
        {
            // These six settings must be non-blank. EAS_Way, EAS_DbType and EAS_Company are passed
            // on without this check.
            if (string.IsNullOrWhiteSpace(MideVelParm.EAS_Url) || string.IsNullOrWhiteSpace(MideVelParm.EAS_Port) || string.IsNullOrWhiteSpace(MideVelParm.EAS_User) ||
                string.IsNullOrWhiteSpace(MideVelParm.EAS_Pwd) || string.IsNullOrWhiteSpace(MideVelParm.EAS_Data) ||
                string.IsNullOrWhiteSpace(MideVelParm.EAS_Language))
            {
                MessageBox.Show("[金蝶EAS]设置信息不够完整,请点击[金蝶EAS设置]查看！", "提示信息");
                return false;
            }
            string fperiod_n = "";
            string fperiod_n_b = "";
            int i_entry = 0;

            Data1 data1 = new Data1();
            // An empty or whitespace session id is treated as a failed login.
            string sessionId = data1.Login(MideVelParm.EAS_Url, MideVelParm.EAS_Port, MideVelParm.EAS_User, MideVelParm.EAS_Pwd, MideVelParm.EAS_Way, MideVelParm.EAS_Data, MideVelParm.EAS_Language, MideVelParm.EAS_DbType, "BaseDB");
            // The log records a placeholder instead of the session id.
            MideVelLog.WriteLog("登录验证返回：" + (string.IsNullOrWhiteSpace(sessionId) ? "" : "******"), "", null);

            if (string.IsNullOrWhiteSpace(sessionId))
            {
                MessageBox.Show("验证登录失败，请核对参数！", "提示信息");
                return false;
            }
            List<WSWSVoucher> voucherList = new List<WSWSVoucher>();
            // Each grid row becomes one voucher line, and rows sharing fnum form one voucher.
            // originalAmount is credit plus debit, so a row with debit 250 and credit 0 sends 250.
            // entryDC is 1 only when fdc is exactly "D", without trimming. Column lookup by name
            // ignores case, so "Fdate" reads the fdate column.
            foreach (DataRow row in this.GetDgvToTable(dgv).Rows)
            {
                WSWSVoucher voucher = new WSWSVoucher();
                //公司编码
                voucher.companyNumber = MideVelParm.EAS_Company;
                //制单日期
                voucher.bookedDate = MideVelParm.VoucherDate;
                //业务日期
                voucher.bizDate = row["Fdate"].ToString().Trim();
                //会计期间
                voucher.periodNumber = Km_ConverHelper.StrToInt(row["fperiod"].ToString());
                //会计年度
                voucher.periodYear = Km_ConverHelper.StrToInt(MideVelParm.VoucherDate.Substring(0, 4));
                //凭证字
                voucher.voucherType = row["fgroup"].ToString().Trim();
                //凭证号
                fperiod_n = row["fnum"].ToString().Trim();
                voucher.voucherNumber = fperiod_n;
                // entrySeq is one-based within a voucher and resets when fnum changes. Example:
                // fnum 7, 7, 8 gives 1, 2, 1. Rows of one voucher must be adjacent.
                if (fperiod_n_b == "" || fperiod_n_b != fperiod_n)
                {
                    i_entry = 1;
                }
                else if (fperiod_n_b != "" && fperiod_n_b == fperiod_n)
                {
                    i_entry++;
                }
                fperiod_n_b = fperiod_n;
                //插入行号
                voucher.entrySeq = i_entry;
                //摘要
                voucher.voucherAbstract = row["fexp"].ToString().Trim();
                //科目编码
                voucher.accountNumber = row["facctid"].ToString().Trim();
                //币别编码
                voucher.currencyNumber = "BB01";
                //方向
                voucher.entryDC = row["fdc"].ToString() == "D" ? 1 : 0;
                //原币金额
                voucher.originalAmount = Km_ConverHelper.StrToDouble(Km_ConverHelper.StrToDouble(row["fcredit"]) + Km_ConverHelper.StrToDouble(row["fdebit"]));
                //借方金额
                voucher.debitAmount = Km_ConverHelper.StrToDouble(row["fdebit"]);
                //贷方金额
                voucher.creditAmount = Km_ConverHelper.StrToDouble(row["fcredit"]);
                //制单人
                voucher.creator = "user";
                //现金流量标志（0：不属于现金流量分录 1：属于现金流量分录）
                voucher.cussent = 0;
                //核算项目1类型编码
                if (row["fclsname1"].ToString().Trim().Length > 0)
                {
                    // Auxiliary fields are set only when the slot's class name is non-blank, and
                    // slots 4 to 6 are never sent.
                    voucher.asstActType1 = row["fclsname1"].ToString().Trim();
                    voucher.asstActNumber1 = row["fobjid1"].ToString().Trim();
                    voucher.asstActName1 = row["fobjname1"].ToString().Trim();
                }
                //核算项目2类型编码
                if (row["fclsname2"].ToString().Trim().Length > 0)
                {
                    voucher.asstActType2 = row["fclsname2"].ToString().Trim();
                    voucher.asstActNumber2 = row["fobjid2"].ToString().Trim();
                    voucher.asstActName2 = row["fobjname2"].ToString().Trim();
                }
                //核算项目3类型编码
                if (row["fclsname3"].ToString().Trim().Length > 0)
                {
                    voucher.asstActType3 = row["fclsname3"].ToString().Trim();
                    voucher.asstActNumber3 = row["fobjid3"].ToString().Trim();
                    voucher.asstActName3 = row["fobjname3"].ToString().Trim();
                }
                voucherList.Add(voucher);
            }
            // The whole list is serialized into the log before upload.
            MideVelLog.WriteLog("凭证日期[" + MideVelParm.VoucherDate + "]凭证字符串：" + JsonHelper.ToJson(voucherList).ToString(), "", null);
            //录凭证
            string result = data1.DoVoucherImport(voucherList, MideVelParm.EAS_Url, MideVelParm.EAS_Port, sessionId)[0];

            MideVelLog.WriteLog("上传凭证响应结果:" + result, "", null);
            // The response is split on '|'. The fields SQL_Xsubs returns for positions 1 and 9 are
            // taken as the status code and the message, and any status other than "0000" counts as
            // a failure.
            string resTemp = Km_SqlHelper.SQL_Xsubs(result, '|', 1);
            string resMsg = Km_SqlHelper.SQL_Xsubs(result, '|', 9);
            if (resTemp != "0000")
            {
                MessageBox.Show("上传凭证失败:\r\n" + resMsg, "提示信息");
                return false;
            }
            MessageBox.Show("上传[金蝶EAS]服务器成功！", "提示信息");

            return true;
        }
    }
}
