/*
 * Turns the rows of a voucher grid into one JSON batch of vouchers and posts it to the T+ document
 * API. Export checks that the connection settings are filled and reads the customer, supplier,
 * job-class and flow-type class names. It then walks the grid rows in order, starting a new Dto
 * whenever the summary text changes and adding one Entry per row. The nested classes define the
 * JSON shape that Newtonsoft produces from Rootobject. Before posting, the key, secret, token and
 * URL are fetched again and written to the ini file, and the post counts as a success only when
 * the reported message is NULL.
 */
using System;
using System.Collections.Generic;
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
    /// 导出显示行
    /// 用友TPLUS
    /// 记账 保存
    /// </summary>
    public class YongYouTAdd150Line : GalbeDorlass
    {
        public static string FinanceType = "用友T+15云*YongYouTAdd150line";
        /// <summary>
        /// Top-level request body, serialized as an object with a dtos array and a param member;
        /// Export never sets param, so with Newtonsoft's default settings it is written as null.
        /// </summary>
        public class Rootobject
        {
            public List<Dto> dtos { get; set; }
            public Param param { get; set; }
        }
        public class Param
        {
        }

        /// <summary>
        /// One voucher. Export fills it from the first grid row of each run of rows that share the
        /// same summary text, and Entrys collects one Entry per row of that run.
        /// </summary>
        public class Dto
        {
            public string ExternalCode { get; set; }
            public string ClearMoreAuxInfo { get; set; }
            public Doctype DocType { get; set; }
            public string AttachedVoucherNum { get; set; }
            public string Memo { get; set; }
            public string VoucherDate { get; set; }
            public List<Entry> Entrys { get; set; }
        }

        public class Doctype
        {
            public string Code { get; set; }
        }
        /// <summary>
        /// One voucher line. Export sets exactly one of AmountDr or AmountCr, as text with two
        /// decimals; the other stays null and, having no ignore attribute, is written as null in
        /// the JSON.
        /// </summary>
        public class Entry
        {
            public string Summary { get; set; }
            public Account Account { get; set; }
            public Currency Currency { get; set; }
            public string AmountCr { get; set; }
            public string AmountDr { get; set; }
            public List<Auxinfo> AuxInfos { get; set; }
        }

        public class Account
        {
            public string Code { get; set; }
        }

        public class Currency
        {
            public string Code { get; set; }
        }

        /// <summary>
        /// Auxiliary accounting objects of one entry. Every property is left out of the JSON when
        /// null, so only the kinds that Export assigns appear; Export builds at most one Auxinfo
        /// per entry and fills only AuxAccCustomer, AuxAccDepartment and ExAuxAcc1.
        /// </summary>
        public class Auxinfo
        {
            //人员 （对象类型为职员）任选其一录入! AuxPerson
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Clerk Clerk { get; set; }
            //结算方式（用友结算方式）任选其一录入! AuxBankStyle
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Settlestyle SettleStyle { get; set; }
            //银行账户（用友银行账户）任选其一录入! AuxBankAccount
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Bankaccount BankAccount { get; set; }
            //部门（对象类型为部门）任选其一录入! AuxDept
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Auxaccdepartment AuxAccDepartment { get; set; }
            //存货（对象类型为存货）任选其一录入! AuxInv
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Auxaccinventory AuxAccInventory { get; set; }
            //项目（对象类型为项目大类）任选其一录入! AuxProject
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Auxaccproject AuxAccProject { get; set; }
            //人员 （对象类型为会计人员）任选其一录入! AuxPerson
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Auxaccperson AuxAccPerson { get; set; }
            //客户（对象类型为客户）任选其一录入! AuxCustomer
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Auxacccustomer AuxAccCustomer { get; set; }
            /// <summary>
            /// ExAuxAcc2 to ExAuxAcc10 are not assigned anywhere in Export, so they are always
            /// omitted from the serialized entry.
            /// </summary>
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Exauxacc1 ExAuxAcc1 { get; set; }
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Exauxacc2 ExAuxAcc2 { get; set; }
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Exauxacc3 ExAuxAcc3 { get; set; }
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Exauxacc4 ExAuxAcc4 { get; set; }
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Exauxacc5 ExAuxAcc5 { get; set; }
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Exauxacc6 ExAuxAcc6 { get; set; }
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Exauxacc7 ExAuxAcc7 { get; set; }
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Exauxacc8 ExAuxAcc8 { get; set; }
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Exauxacc9 ExAuxAcc9 { get; set; }
            [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Exauxacc10 ExAuxAcc10 { get; set; }
        }

        public class Clerk
        {
            public string Code { get; set; }
        }

        public class Settlestyle
        {
            public string Code { get; set; }
        }

        public class Bankaccount
        {
            public string Code { get; set; }
        }

        public class Auxaccdepartment
        {
            public string Code { get; set; }
        }

        public class Auxaccinventory
        {
            public string Code { get; set; }
        }

        public class Auxaccproject
        {
            public string Code { get; set; }
        }

        public class Auxaccperson
        {
            public string Code { get; set; }
        }

        public class Auxacccustomer
        {
            public string Code { get; set; }
        }

        public class Exauxacc1
        {
            public string Code { get; set; }
        }
        public class Exauxacc2
        {
            public string Code { get; set; }
        }
        public class Exauxacc3
        {
            public string Code { get; set; }
        }
        public class Exauxacc4
        {
            public string Code { get; set; }
        }
        public class Exauxacc5
        {
            public string Code { get; set; }
        }
        public class Exauxacc6
        {
            public string Code { get; set; }
        }
        public class Exauxacc7
        {
            public string Code { get; set; }
        }
        public class Exauxacc8
        {
            public string Code { get; set; }
        }
        public class Exauxacc9
        {
            public string Code { get; set; }
        }
        public class Exauxacc10
        {
            public string Code { get; set; }
        }

        /// <summary>
        /// Returns true only when the post reports NULL; a missing setting, blank JSON, failed
        /// token lookup or API error returns false after showing a message or the error form. The
        /// grid rows must supply fexp, fnum, fgroup, facctid, fdc, fdebit and fcredit.
        /// </summary>
        public override bool Export(DataGridView dgv)
        {
            bool ra = false;
            #region   初始化数据格式


            // All five settings must be non-blank even though four of them are replaced later by
            // the token lookup; only the org id is passed into that lookup.
            if (string.IsNullOrWhiteSpace(MideVelParm.YongyUrl) ||
                string.IsNullOrWhiteSpace(MideVelParm.YongyAppkey) ||
                string.IsNullOrWhiteSpace(MideVelParm.YongyAppsecret) ||
                string.IsNullOrWhiteSpace(MideVelParm.YongyOpenToken) ||
                string.IsNullOrWhiteSpace(MideVelParm.YongyOrigid))
            {
                MessageBox.Show("[用友畅捷通T+15云]设置信息不够完整,请点击[用友畅捷通T+15云设置]查看！", "提示信息");
                return ra;
            }

            // Column spec stored in the inherited clo field, with every column a 200-character
            // string; this method reads the grid through GetDgvToTable and does not index clo
            // itself.
            clo = new string[,]{
                {"madedate","String","200"},
                {"doctype","String","200"},
                {"doccode","String","200"},
                {"docsourcetype","String","200"},
                {"isdefrence","String","200"},
                {"attachedvouchernum","String","200"},
                {"summary","String","200"},
                {"accountcode","String","200"},
                {"accountname","String","200"},
                {"currency","String","200"},
                {"quantity","String","200"},
                {"price","String","200"},
                {"direction","String","200"},
                {"origamount","String","200"},
                {"amount","String","200"},
                {"billno","String","200"},
                {"billdate","String","200"},
                {"bizno","String","200"},
                {"bizdate","String","200"},
                {"duedate","String","200"},
                {"clerkcode","String","200"},
                {"clerkname","String","200"},
                {"bankaccountname","String","200"},
                {"settlestylename","String","200"},
                {"auxacccustomercode","String","200"},
                {"auxacccustomername","String","200"},
                {"auxaccdepartmentcode","String","200"},
                {"auxaccdepartmentname","String","200"},
                {"auxaccinventorycode","String","200"},
                {"auxaccinventoryname","String","200"},
                {"auxaccpersoncode","String","200"},
                {"auxaccpersonname","String","200"},
                {"auxaccprojectcode","String","200"},
                {"auxaccprojectname","String","200"},
                {"exauxacc1code","String","200"},
                {"exauxacc1name","String","200"},
                {"exauxacc2code","String","200"},
                {"exauxacc2name","String","200"},
                {"exauxacc3code","String","200"},
                {"exauxacc3name","String","200"},
                {"exauxacc4code","String","200"},
                {"exauxacc4name","String","200"},
                {"exauxacc5code","String","200"},
                {"exauxacc5name","String","200"},
                {"exauxacc6code","String","200"},
                {"exauxacc6name","String","200"},
                {"exauxacc7code","String","200"},
                {"exauxacc7name","String","200"},
                {"exauxacc8code","String","200"},
                {"exauxacc8name","String","200"},
                {"exauxacc9code","String","200"},
                {"exauxacc9name","String","200"},
                {"exauxacc10code","String","200"},
                {"exauxacc10name","String","200"}
            };

            string sClient = ""; //客户
            string errmsg = "";
            string sSup = "";//供应商
            string sFlowType = ""; //项目管理
            string sAuxJobClass = "";

            bool bIsAux = false;
            
            // Each ProType_id row maps a fixed category (01 customer, 02 supplier, 03 job class,
            // 04 flow type) to the class name that appears in the grid's fclsname columns. A
            // missing row leaves its name empty; grid columns whose class name is blank are
            // skipped.
            DataTable dtPro = MideVelDao.GetProjectTypeList(ref errmsg);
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
                sAuxJobClass = dtRow[0]["protype_voucher"].ToString().Trim();
            }
            dtRow = dtPro.Select("ProType_id = '04'");
            if (dtRow.ToList().Count > 0)
            {
                sFlowType = dtRow[0]["protype_voucher"].ToString().Trim();
            }

            Rootobject root = new Rootobject();
            root.dtos = new List<Dto>();

            string sFEXP = "",sPreFEXP = "";
            // Recreated on each call, with one row per voucher pairing the fnum of the voucher's
            // first grid row with the ExternalCode sent for it.
            MideVelParm.YonyDTerr = new DataTable();
            MideVelParm.YonyDTerr.Columns.Add("FlowId", Type.GetType("System.String"));
            MideVelParm.YonyDTerr.Columns.Add("Id", Type.GetType("System.String"));
            int iCount = 0;
            var dt = GetDgvToTable(dgv); ;
            // The initial Dto is replaced as soon as a row's summary differs from the empty
            // starting value.
            Dto dtos = new Dto();
            #endregion

            #region 组装数据

            foreach (System.Data.DataRow dr in dt.Rows)
            {              
                sFEXP = dr["fexp"].ToString();
                // Rows are grouped by runs of equal summary, not by voucher number: for summaries
                // A, A, B, A the batch gets three Dtos with 2, 1 and 1 entries. The finished Dto
                // is added here when a later run begins; the first row has nothing to close.
                if (sFEXP != sPreFEXP)
                {
                    sPreFEXP = sFEXP;
                    if (dt.Rows.IndexOf(dr) != 0)
                    {
                        iCount += 1;
                        root.dtos.Add(dtos);
                    }
                    
                    dtos = new Dto();
                    dtos.Entrys = new List<Entry>();

                    Guid gdid = Guid.NewGuid();
                    // ExternalCode is the 36-character GUID text followed by hours, minutes,
                    // seconds and hundredths, e.g. 14302517 at 14:30:25.17, giving 44 characters
                    // in all.
                    string sId = gdid.ToString() + DateTime.Now.ToString("HHmmssff");

                    DataRow newR = MideVelParm.YonyDTerr.NewRow();
                    newR["FlowId"] = dr["fnum"].ToString();
                    newR["Id"] = sId;
                    MideVelParm.YonyDTerr.Rows.Add(newR);
                    dtos.ExternalCode = sId;
                    dtos.ClearMoreAuxInfo = "true";
                    dtos.DocType = new Doctype();
                    // The voucher type and the FlowId above come from the first row of the run;
                    // later rows in the same run don't change them.
                    dtos.DocType.Code = dr["fgroup"].ToString().Trim();

                    // Every voucher in the batch carries the same date, taken from
                    // MideVelParm.VoucherDate.
                    dtos.VoucherDate = MideVelParm.VoucherDate;
                    // No attached document count is read from the grid, so every voucher is sent
                    // with 0.
                    dtos.AttachedVoucherNum = "0"; 
                    dtos.Memo = "";
                }

                Entry entry = new Entry();
                entry.Summary = sFEXP;
                entry.Account = new Account();
                entry.Account.Code = dr["facctid"].ToString().Trim();
                entry.Currency = new Currency();
                // The currency code is fixed; no currency is read from the grid.
                entry.Currency.Code = "RMB";
                
                // Only an exact D in fdc makes a debit line; any other value, blank included,
                // takes the credit column. The chosen column must hold text that Convert.ToDecimal
                // accepts, e.g. 1234.5 becomes 1234.50.
                if (dr["fdc"].ToString() == "D")
                {
                    entry.AmountDr = Convert.ToDecimal(dr["fdebit"].ToString()).ToString("0.00");
                }
                else
                {
                    entry.AmountCr = Convert.ToDecimal(dr["fcredit"].ToString()).ToString("0.00"); ;
                }
        
                Auxinfo aux = new Auxinfo();
                bIsAux = false;
                // Checks up to five class/object column pairs and stops at the first missing
                // fobjid column, so a grid with columns up to fobjid3 has only three pairs read.
                // When two columns match the same kind, the later code overwrites the earlier one
                // in the single Auxinfo.
                for (int i = 1; i <= 5; i++)
                {
                    if (!dt.Columns.Contains("fobjid" + i.ToString()))
                    {
                        break;
                    }
                    string fclsname = dr["fclsname" + i.ToString()].ToString().Trim();
                    string fobjname = dr["fobjid" + i.ToString()].ToString().Trim();
                    if (fclsname == "")
                    {
                        continue;
                    }
                    // Customers and suppliers both go into AuxAccCustomer, and the code sent is
                    // the fobjid value, not a name.
                    if (fclsname == sClient || fclsname == sSup)
                    {
                        if (aux.AuxAccCustomer == null)
                        {
                            aux.AuxAccCustomer = new Auxacccustomer();
                        }
                        aux.AuxAccCustomer.Code = fobjname;
                        bIsAux = true;
                    }
                    else if (fclsname == sFlowType)
                    {
                        // A flow-type class is sent as the department auxiliary item.
                        if (aux.AuxAccDepartment == null)
                        {
                            aux.AuxAccDepartment = new Auxaccdepartment();
                        }
                        aux.AuxAccDepartment.Code = fobjname;
                        bIsAux = true;
                    }
                    else if (fclsname == sAuxJobClass)
                    {
                        // A job-class is sent as the first extended auxiliary item.
                        if (aux.ExAuxAcc1 == null)
                        {
                            aux.ExAuxAcc1 = new Exauxacc1();
                        }
                        aux.ExAuxAcc1.Code = fobjname;
                        bIsAux = true;
                    }
                }
                // An entry with no matching class keeps AuxInfos null, and it is written as null
                // because Entry has no ignore attribute.
                if (bIsAux)
                {
                    if (entry.AuxInfos == null)
                    {
                        entry.AuxInfos = new List<Auxinfo>();
                    }
                    entry.AuxInfos.Add(aux);
                }

                dtos.Entrys.Add(entry);

                // The last run is closed here because no later summary change will add it; with an
                // empty grid the loop never runs and the batch has no Dtos.
                if (dt.Rows.IndexOf(dr) == dt.Rows.Count - 1)
                {
                    root.dtos.Add(dtos);
                }
            }
            #endregion

   
            #region 请求api接口传递json数据
           
            string strUrl = "";
            string sJson = Newtonsoft.Json.JsonConvert.SerializeObject(root);

            if (string.IsNullOrWhiteSpace(sJson))
            {
                MessageBox.Show("转换json格式异常", "提示信息");
                return ra;
            }

            string key = "";
            string secret = "";
            string token = "";
            string url = "";
            // Fetches the key, secret, token and URL again for the stored org id. On success they
            // replace the in-memory settings and are saved under app_env in MideVel.ini in
            // FileDir, so the next run starts with them.
            if (MideVelDao.GetYongyToken("Check", "Tplus",MideVelParm.YongyOrigid, ref key, ref secret,
                ref token, ref url, ref errmsg))
            {
                MideVelParm.YongyAppkey = key;
                MideVelParm.YongyUrl = url;
                MideVelParm.YongyOpenToken = token;
                MideVelParm.YongyAppsecret = secret;

                MideVelIniFile km_iniFile = new MideVelIniFile( MideVelParm.FileDir + "\\MideVel.ini");
                km_iniFile.WriteString("app_env", "YongyAppkey", MideVelParm.YongyAppkey);
                km_iniFile.WriteString("app_env", "YongyAppsecret", MideVelParm.YongyAppsecret);
                km_iniFile.WriteString("app_env", "YongyOpenToken", MideVelParm.YongyOpenToken);
                km_iniFile.WriteString("app_env", "YongyUrl", MideVelParm.YongyUrl);
            }
            else
            {
                MessageBox.Show(errmsg, "提示信息");
                return ra;
            }

            // The base URL here is the one just returned by the lookup.
            strUrl = MideVelParm.YongyUrl + "/tplus/api/v2/doc/CreateBatch";
            RequestHelper helper = new RequestHelper();
            helper.PostYongy(strUrl, sJson, "application/json",ref errmsg);
            // PostYongy reports through errmsg, and only the text NULL in any letter case counts
            // as success. Any other text, an empty string included, is logged and shown together
            // with the JSON that was sent.
            if (errmsg.ToUpper() == "NULL")
            {
                ra = true;
            }
            else
            {
                MideVelLog.WriteLog("UpdateData 返回:" + errmsg, "", null);
                MideVelErrorForm kfef = new MideVelErrorForm(errmsg,sJson);
                kfef.ShowDialog();
            }

            #endregion

            return ra;
        }
    }
}
