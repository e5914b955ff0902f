/*
 * Turns the rows of a voucher grid into a batch of vouchers and posts them as JSON to the remote
 * "/tplus/api/v2/doc/CreateBatch" endpoint. Export first checks the stored connection settings and
 * reads four project-type names. It then walks the grid in order: each run of adjacent rows with
 * the same fexp text becomes one Dto, and each row becomes an Entry with a debit or credit amount
 * and optional auxiliary codes. The id generated for each voucher is recorded against its grid
 * fnum in the shared MideVelParm.YonyDTerr table. Credentials are refreshed before the batch is
 * posted, and the nested classes only shape the serialized request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace midevel.GalreBex
{
    public class YongYouTAdd130Line : GalbeDorlass
    {
        public static string FinanceType = "用友畅捷通T+13云*YongYouTAdd130line";
        /// <summary>
        /// Returns true only when the post reports success. It returns false when settings are
        /// missing, the JSON is blank, the token refresh fails or the reply is an error, and it
        /// shows its own message in each of those cases.
        /// </summary>
        public override bool Export(DataGridView dgv)
        {
            bool re = false;
            // All five connection settings must be non-blank. If any is blank, the user is told
            // and nothing is read, built or sent.
            if (string.IsNullOrWhiteSpace(MideVelParm.YongyUrl) || string.IsNullOrWhiteSpace(MideVelParm.YongyAppkey)
                || string.IsNullOrWhiteSpace(MideVelParm.YongyAppsecret) || string.IsNullOrWhiteSpace(MideVelParm.YongyOpenToken)
                || string.IsNullOrWhiteSpace(MideVelParm.YongyOrigid))
            {
                MessageBox.Show("[用友畅捷通T+13云]设置信息不够完整,请点击[用友畅捷通T+13云设置]查看！", "提示信息");
                return re;
            }
            // Replaces the inherited clo field with name/type/size triples, each typed "String"
            // with size 200.
            clo = new string[,] {{"madedate", "String", "200"}, {"doctype", "String", "200"}, {"doccode", "String", "200"},
                {"docsourcetype", "String", "200"}, {"isdefrence", "String", "200"}, {"attachedvouchernum", "String", "200"},
                {"summary", "String", "200"}, {"accountcode", "String", "200"}, {"accountname", "String", "200"},
                {"currency", "String", "200"}, {"quantity", "String", "200"}, {"price", "String", "200"},{"direction", "String", "200"}, {"origamount", "String", "200"},
                {"amount", "String", "200"},{"billno", "String", "200"},{"billdate", "String", "200"},{"bizno", "String", "200"},
                {"bizdate", "String", "200"},{"duedate", "String", "200"},{"clerkcode", "String", "200"},{"clerkname", "String", "200"},
                {"bankaccountname", "String", "200"},{"settlestylename", "String", "200"},{"auxacccustomercode", "String", "200"},{"auxacccustomername", "String", "200"},
                {"auxaccdepartmentcode", "String", "200"},{"auxaccdepartmentname", "String", "200"},{"auxaccinventorycode", "String", "200"},{"auxaccinventoryname", "String", "200"},
                {"auxaccpersoncode", "String", "200"},{"auxaccpersonname", "String", "200"},{"auxaccprojectcode", "String", "200"},{"auxaccprojectname", "String", "200"},
                {"exauxacc1code", "String", "200"},{"exauxacc1name", "String", "200"},{"exauxacc2code", "String", "200"},{"exauxacc2name", "String", "200"},
                {"exauxacc3code", "String", "200"},{"exauxacc3name", "String", "200"},{"exauxacc4code", "String", "200"},{"exauxacc4name", "String", "200"},
                {"exauxacc5code", "String", "200"},{"exauxacc5name", "String", "200"},{"exauxacc6code", "String", "200"},{"exauxacc6name", "String", "200"},
                {"exauxacc7code", "String", "200"},{"exauxacc7name", "String", "200"},{"exauxacc8code", "String", "200"},{"exauxacc8name", "String", "200"},
                {"exauxacc9code", "String", "200"},{"exauxacc9name", "String", "200"},{"exauxacc10code", "String", "200"},{"exauxacc10name", "String", "200"}};

            string sClient = "",errmsg="",sSup="",sAuxJobClass="";
            string sFlowType ="",fobjname = "", fclsname = "";
            bool bIsAux = false;
            var dtPro = MideVelDao.GetProjectTypeList(ref errmsg);

            // Each of the four lookups gives the class name that a row's fclsnameN must equal to
            // fill an auxiliary slot. If an id has no row, its variable stays "". An empty
            // fclsname is skipped below, so such a type never matches.
            var dtRow = dtPro.Select("ProType_id = '01'");
            if (dtRow.ToList().Count > 0)
            {
                sClient = dtRow[0]["protype_voucher"].ToString().Trim();
            }
            dtRow = dtPro.Select("ProType_id = '02'");
            if (dtRow.ToList().Count > 0)
            {
                sSup= dtRow[0]["protype_voucher"].ToString().Trim();
            }
            dtRow = dtPro.Select("ProType_id = '03'");
            if (dtRow.ToList().Count > 0)
            {
                sAuxJobClass = dtRow[0]["protype_voucher"].ToString().Trim();
            }
            dtRow = dtPro.Select("ProType_id = '04'"); //部门
            if (dtRow.ToList().Count > 0)
            {
                sFlowType = dtRow[0]["protype_voucher"].ToString().Trim();
            }
            // param is never assigned, and Rootobject has no null-ignore attribute, so the body
            // carries "param":null next to dtos.
            Rootobject root = new Rootobject();
            root.dtos = new List<Dto>();
            string sFEXP = "", sPreFEXP="";
            // Rebuilt on every Export, so it holds only the latest run's pairs of grid fnum and
            // the ExternalCode sent for that voucher.
            MideVelParm.YonyDTerr = new System.Data.DataTable();
            MideVelParm.YonyDTerr.Columns.Add("FlowId", Type.GetType("System.String"));
            MideVelParm.YonyDTerr.Columns.Add("Id", Type.GetType("System.String"));
            int iCount = 0;

            DataTable dt = GetDgvToTable(dgv);

            // Placeholder that is replaced as soon as a row's fexp differs from the empty starting
            // value of sPreFEXP.
            Dto dtos = new Dto();

            foreach (DataRow dr in dt.Rows)
            {
                sFEXP = dr["fexp"].ToString();
                // Grouping follows changes between adjacent rows, not distinct values. Rows with
                // fexp A, A, B, A give three vouchers, [A,A], [B] and [A], so grid order decides
                // the split.
                if (sFEXP != sPreFEXP)
                {
                    sPreFEXP = sFEXP;
                    // A new group after the first row means the previous Dto is complete, so it is
                    // added before being replaced. The final Dto is added at the last row instead.
                    if (dt.Rows.IndexOf(dr) != 0)
                    {
                        iCount = iCount + 1;
                        root.dtos.Add(dtos);
                    }

                    dtos = new Dto();
                    dtos.Entrys = new List<Entry>();
                    Guid guid = Guid.NewGuid();
                    // GUID text followed by an eight-digit time of hours, minutes, seconds and
                    // hundredths. At 14:05:09.37 the suffix is "14050937".
                    string sId = guid.ToString()+ DateTime.Now.ToString("HHmmssff");
                    var row = MideVelParm.YonyDTerr.NewRow();
                    // Only the group's first row supplies FlowId, and later rows of the same
                    // voucher are not recorded.
                    row["FlowId"] = dr["fnum"].ToString();
                    row["Id"] = sId;
                    MideVelParm.YonyDTerr.Rows.Add(row);

                    dtos.ExternalCode = sId;
                    dtos.ClearMoreAuxInfo = "true";
                    dtos.DocType = new Doctype();
                    // The voucher's document type also comes from the first row of the group.
                    dtos.DocType.Code = dr["fgroup"].ToString().Trim();
                    // All vouchers in one batch share the single date set in MideVelParm.
                    dtos.VoucherDate = MideVelParm.VoucherDate;
                    // No attached document count is read from the grid, so every voucher is sent
                    // with 0.
                    dtos.AttachedVoucherNum = "0";
                    dtos.Memo = "";
                }


                Entry entry = new Entry();
                // Every entry of a voucher gets the same summary, because the group is defined by
                // that text.
                entry.Summary = sFEXP;

                entry.Account = new Account();
                entry.Account.Code = dr["facctid"].ToString().Trim();
                entry.Currency = new Currency();
                // Currency is fixed, and no original-currency amount or rate is sent.
                entry.Currency.Code = "RMB";

                // Only an exact "D" (no trim, case-sensitive) counts as debit, and any other fdc
                // value is treated as credit. Just one of AmountDr and AmountCr is set. The other
                // stays null and is serialized as null. 1234.5 becomes "1234.50". A blank or
                // non-numeric amount makes Convert.ToDecimal throw FormatException, and this
                // method does not catch it.
                if (dr["fdc"].ToString() == "D")
                {
                    entry.AmountDr = Convert.ToDecimal(dr["fdebit"].ToString()).ToString("0.00");
                }
                else
                {
                    entry.AmountCr = Convert.ToDecimal(dr["fcredit"].ToString()).ToString("0.00");
                }

                // One Auxinfo collects every matched pair of the row and is attached only if
                // something matched.
                Auxinfo aux = new Auxinfo();
                bIsAux = false;
                // Reads pairs fobjid1/fclsname1 up to fobjid5/fclsname5 and stops at the first
                // missing fobjidN column. A grid with only fobjid1 and fobjid2 runs i=1,2 and
                // breaks at 3. A present fobjidN expects fclsnameN to exist too.
                for (int i = 1; i <= 5; i++)
                {
                    if(dt.Columns.Contains("fobjid"+ i) == false)
                    {
                        break;
                    }
                    fclsname = dr["fclsname" + i].ToString().Trim();
                    fobjname = dr["fobjid" + i].ToString().Trim();
                    if (string.IsNullOrEmpty(fclsname))
                    {
                        continue;
                    }
                    // Customer and supplier share one slot, so the later pair overwrites the code.
                    // With a customer in pair 1 and a supplier in pair 3, the supplier code is
                    // sent. If two type names are equal, the first matching branch wins.
                    if (fclsname == sClient || fclsname == sSup) //客户 供应商
                    {
                        if (aux.AuxAccCustomer == null)
                        {
                            aux.AuxAccCustomer = new Auxacccustomer();
                        }
                        aux.AuxAccCustomer.Code = fobjname;
                        bIsAux = true;
                    }
                    else if(fclsname == sFlowType) //部门
                    {
                        if (aux.AuxAccDepartment == null)
                        {
                            aux.AuxAccDepartment = new Auxaccdepartment();
                        }
                        aux.AuxAccDepartment.Code = fobjname;
                        bIsAux = true;
                    }
                    else if(fclsname == sAuxJobClass)
                    {
                        if (aux.ExAuxAcc1 == null)
                        {
                            aux.ExAuxAcc1 = new Exauxacc1();
                        }
                        aux.ExAuxAcc1.Code = fobjname;
                        bIsAux = true;
                    }
                }
                
                // Without a match, AuxInfos stays null. The list never holds more than one
                // Auxinfo.
                if(bIsAux)
                {
                    if(entry.AuxInfos == null)
                    {
                        entry.AuxInfos = new List<Auxinfo>();
                    }
                    entry.AuxInfos.Add(aux);
                }

                dtos.Entrys.Add(entry);

                // The last row closes the final voucher. With no rows, the loop never runs and the
                // batch is posted with an empty dtos list.
                if (dt.Rows.IndexOf(dr) == dt.Rows.Count - 1)
                {
                    root.dtos.Add(dtos);
                }
            }

            // Default settings write null properties as null. Only the attributed Auxinfo slots
            // are left out.
            string sJson = JsonConvert.SerializeObject(root);

            if (string.IsNullOrWhiteSpace(sJson))
            {
                MessageBox.Show("转换json格式异常", "提示信息");
                return re;
            }

            string key = "", secret = "", token = "", url = "";
            // Credentials are refreshed before each upload. They are stored both in memory and in
            // the ini file, so later runs start from the newest token. If the refresh fails,
            // nothing is sent, and errmsg holds the message that is shown.
            if (MideVelDao.GetYongyToken("Check", "Tplus", MideVelParm.YongyOrigid, ref key, ref secret, ref token, ref url, ref errmsg))
            {
                MideVelParm.YongyAppkey = key;
                MideVelParm.YongyUrl = url;
                MideVelParm.YongyOpenToken = token;
                MideVelParm.YongyAppsecret = secret;
                // Values go to section app_env of MideVel.ini in MideVelParm.FileDir.
                MideVelIniFile km_iniFile = new MideVelIniFile(MideVelParm.FileDir + "\\MideVel.ini");
                km_iniFile.WriteString("app_env", "YongyAppkey", MideVelParm.YongyAppkey);
                km_iniFile.WriteString("app_env", "YongyAppsecret", MideVelParm.YongyAppsecret);
                km_iniFile.WriteString("app_env", "YongyOpenToken", MideVelParm.YongyOpenToken);
                km_iniFile.WriteString("app_env", "YongyUrl", MideVelParm.YongyUrl);
            }
            else
            {
                MessageBox.Show(errmsg, "提示信息");
                return re;
            }

            // Built after the refresh, so it uses the URL the refresh returned.
            string strUrl = MideVelParm.YongyUrl + "/tplus/api/v2/doc/CreateBatch";

            RequestHelper helper = new RequestHelper();
            MideVelLog.WriteLog("UpdateData 请求:" + strUrl, "");
            // Success is signalled through errmsg rather than a return value. Only the text
            // "null", in any letter case, counts as success.
            helper.PostYongy(strUrl, sJson, "application/json", ref errmsg);
            if (errmsg.ToUpper() == "NULL")
            {
                re = true;
            }
            else
            {
                // Any other reply is logged and shown in a modal form together with the JSON that
                // was sent. Export returns false once the form closes.
                MideVelLog.WriteLog("UpdateData 返回:" + errmsg, "");
                MideVelErrorForm erf = new MideVelErrorForm(errmsg, sJson);
                erf.ShowDialog();
            }
            return re;
        }

        /// <summary>
        /// Root of the request body. dtos holds one Dto per voucher.
        /// </summary>
        public class Rootobject
        {
            public List<Dto> dtos { get; set; }
            public Param param { get; set; }
        }

        /// <summary>
        /// Has no members, so an assigned instance would serialize as {}.
        /// </summary>
        public class Param
        {
        }

        /// <summary>
        /// Flags and counts are strings, so they serialize as quoted JSON strings.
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
        /// Entry holds one grid row, and Account and Currency wrap their codes as nested objects.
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
        /// Every slot ignores null, so only filled slots appear. A customer-only entry serializes
        /// as {"AuxAccCustomer":{"Code":"..."}}. Export fills only AuxAccCustomer, AuxAccDepartment
        /// and ExAuxAcc1.
        /// </summary>
        public class Auxinfo
        {
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Clerk Clerk { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Settlestyle SettleStyle { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Bankaccount BankAccount { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Auxaccdepartment AuxAccDepartment { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Auxaccinventory AuxAccInventory { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Auxaccproject AuxAccProject { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Auxaccperson AuxAccPerson { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Auxacccustomer AuxAccCustomer { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Exauxacc1 ExAuxAcc1 { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Exauxacc2 ExAuxAcc2 { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Exauxacc3 ExAuxAcc3 { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Exauxacc4 ExAuxAcc4 { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Exauxacc5 ExAuxAcc5 { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Exauxacc6 ExAuxAcc6 { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Exauxacc7 ExAuxAcc7 { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Exauxacc8 ExAuxAcc8 { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Exauxacc9 ExAuxAcc9 { get; set; }
            [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
            public Exauxacc10 ExAuxAcc10 { get; set; }
        }

        /// <summary>
        /// Clerk and the wrapper classes below it each hold a single Code, so every auxiliary value
        /// goes out as an object with a Code property.
        /// </summary>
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

        /// <summary>
        /// Filled from rows whose class name matches the type read with id '04'.
        /// </summary>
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

        /// <summary>
        /// Also receives supplier codes, since both types map here.
        /// </summary>
        public class Auxacccustomer
        {
            public string Code { get; set; }
        }

        /// <summary>
        /// Filled from rows whose class name matches the type read with id '03'.
        /// </summary>
        public class Exauxacc1
        {
            public string Code { get; set; }
        }

        /// <summary>
        /// Exauxacc2 through Exauxacc10, like Clerk, SettleStyle, BankAccount, AuxAccInventory,
        /// AuxAccProject and AuxAccPerson, are never set by Export, so they never appear in the
        /// JSON.
        /// </summary>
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

        /// <summary>
        /// Last of the extended slots, with the same single Code shape as the others.
        /// </summary>
        public class Exauxacc10
        {
            public string Code { get; set; }
        }

    }
}
