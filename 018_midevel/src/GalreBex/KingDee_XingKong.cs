/*
 * Uploads accounting vouchers from the grid to a remote ledger through the Kingdee web API client.
 * Export first checks that six connection settings are filled in and logs in. It then reads the
 * grid through GetDgvToTable and groups adjacent rows that share "fnum" into one Model, with one
 * Fentity per row. The Rootobject holding these is serialized with Newtonsoft.Json and sent in one
 * BatchSave call, and MideVelErrorForm reads the response to decide success. The plain classes
 * after KingDee_XingKong only shape that JSON: property names become keys, so renaming one changes
 * the request body.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Kingdee.BOS.WebApi.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace midevel.GalreBex
{
    public class KingDee_XingKong : GalbeDorlass
    {
        /// <summary>
        /// Returns true only when MideVelErrorForm.Sucess reports a successful response. Blank
        /// settings, a failed login or empty JSON all give false. On every exit path except the
        /// blank-settings check, a message box or the error form is shown to the user.
        /// </summary>
        public override bool Export(DataGridView dgv)
        {
            bool result = false;
            
            // All six settings must be non-blank. Any blank one stops here, before a client is
            // created or any network call is made.
            if (string.IsNullOrWhiteSpace(MideVelParm.Keedate) || string.IsNullOrWhiteSpace(MideVelParm.KeePort) || string.IsNullOrWhiteSpace(MideVelParm.KeePwd) || string.IsNullOrWhiteSpace(MideVelParm.KeeUrl) || string.IsNullOrWhiteSpace(MideVelParm.KeeUser) || string.IsNullOrWhiteSpace(MideVelParm.KeeZp))
            {
                MessageBox.Show("[金蝶云星空]设置信息不够完整,请点击[金蝶云星空设置]查看！", "提示信息");
                return false;
            }

            MideVelIniFile ini = new MideVelIniFile(Environment.CurrentDirectory + "\\MideVel.ini");
            
            // Each triple in the inherited clo field is a column name, a type name and a length.
            // Its order matches the column list in CreateGridView.
            clo = new string[,]
            {
                {"fdate","DateTime",""},
                {"ftransdate","DateTime",""},
                {"fperiod","Decimal",""}, //期间
                {"fgroup","String","10"}, //凭证字
                {"fnum","Decimal",""},     //凭证号
                {"fentryid","Decimal",""}, //分录序号
                {"fexp","String","80"},    //摘要
                {"facctid","String","40"}, //科目代码
                {"fclsname1","String","80"}, //辅助分录1
                {"fobjid1","String","80"},
                {"fobjname1","String","80"},
                {"fclsname2","String","80"}, //辅助分录2 
                {"fobjid2","String","80"},
                {"fobjname2","String","80"},
                {"fclsname3","String","80"}, //辅助分录3 
                {"fobjid3","String","80"},
                {"fobjname3","String","80"},
                {"fclsname4","String","80"}, //辅助分录4 
                {"fobjid4","String","80"},
                {"fobjname4","String","80"},
                {"fclsname5","String","80"}, //辅助分录5
                {"fobjid5","String","80"},
                {"fobjname5","String","80"},
                {"fclsname6","String","80"}, //辅助分录6 
                {"fobjid6","String","80"},
                {"fobjname6","String","80"},
                {"fclsname7","String","80"}, //辅助分录7
                {"fobjid7","String","80"},
                {"fobjname7","String","80"},
                {"fclsname8","String","80"}, //辅助分录8 
                {"fobjid8","String","80"},
                {"fobjname8","String","80"},
                {"fclsname9","String","80"}, //辅助分录9
                {"fobjid9","String","80"},
                {"fobjname9","String","80"},
                {"fclsname10","String","80"}, //辅助分录10 
                {"fobjid10","String","80"},
                {"fobjname10","String","80"},
                {"fclsname11","String","80"}, //辅助分录11
                {"fobjid11","String","80"},
                {"fobjname11","String","80"},
                {"fclsname12","String","80"}, //辅助分录12 
                {"fobjid12","String","80"},
                {"fobjname12","String","80"},
                {"fclsname13","String","80"}, //辅助分录13
                {"fobjid13","String","80"},
                {"fobjname13","String","80"},
                {"fclsname14","String","80"}, //辅助分录14  
                {"fobjid14","String","80"},
                {"fobjname14","String","80"},
                {"fclsname15","String","80"}, //辅助分录15
                {"fobjid15","String","80"},
                {"fobjname15","String","80"},
                {"ftransid","String","80"}, //现金流量项目
                {"fcyid","String","80"},//币种
                {"fexchrate","Decimal",""}, //汇率
                {"fdc","String","1"},
                {"ffcyamt","Decimal",""},
                {"fqty","Decimal",""}, //数量
                {"fprice","Decimal",""},   //单价
                {"fdebit","Decimal",""}, //借方
                {"fcredit","Decimal",""}, //贷方
                {"fsettlcode","String","80"}, //结算方式
                {"fsettleno","String","40"}, //结算号
                {"fprepare","String","80"}, //制单
                {"fpay","String","80"}, //出纳
                {"fcash","String","80"}, //现金流量录入人
                {"fposter","String","80"}, //过账人
                {"fchecker","String","80"}, //审核人
                {"fattchment","Decimal",""}, //附件数
                {"fposted","Decimal",""}, //过账标志
                {"fmodule","String","10"},
                {"fdeleted","Decimal",""}, //删除标志
                {"fserialno","Int32",""}, //序号
                {"funitname","String","80"}, //计量单位
                {"freference","String","80"}, //参考信息
                {"fcashflow","Int32",""}, //手工调整现金流量
                {"fhandler","String","5"},
                {"fexrttype","String","10"} //汇率类型
                                           
            };

            string jsondata = "";
            // The client takes only the server URL. Credentials are passed per call in
            // ValidateLogin below.
            K3CloudApiClient client = new K3CloudApiClient(MideVelParm.KeeUrl);
            // Only a LoginResultType of 1 counts as a successful login; any other value goes to
            // the failure branch. The port setting goes through Convert.ToInt32, so a non-numeric
            // value throws FormatException here instead of reaching that branch.
            if (JObject.Parse(client.ValidateLogin(MideVelParm.Keedate, MideVelParm.KeeUser, MideVelParm.KeePwd, Convert.ToInt32(MideVelParm.KeePort))).Value<int>("LoginResultType") == 1)
            {
                string _wlflagck = "";
                string _wlflagpt = "";
                DataTable dt  = MideVelDao.GetProjectTypeList(ref _wlflagck);
                DataRow[] dr =  dt.Select("ProType_id = '01'");
                if (dr.ToList().Count > 0 )
                {
                   string _p = dr[0]["protype_voucher"].ToString().Trim();

                }
                dr = dt.Select("ProType_id = '02'");
                if (dr.ToList().Count > 0)
                {
                    string _p = dr[0]["protype_voucher"].ToString().Trim();
                }
                // _wlflagpt takes the protype_voucher of project type '03'. If that row is
                // missing, it stays empty, and then a blank fclsname column matches it in the scan
                // further down.
                dr = dt.Select("ProType_id = '03'");
                if (dr.ToList().Count > 0)
                {
                    _wlflagpt = dr[0]["protype_voucher"].ToString().Trim();
                }
                dr = dt.Select("ProType_id = '04'");
                if (dr.ToList().Count > 0)
                {
                    string _p = dr[0]["protype_voucher"].ToString().Trim();

                }
                // These request options are sent as the strings "true" and "false", not as JSON
                // booleans. The null arrays, and IsVerifyBaseDataField, which is never set,
                // serialize as JSON null under Newtonsoft's default settings.
                Rootobject model = new Rootobject();
                model.NumberSearch = "true";
                model.ValidateFlag = "true";
                model.IsDeleteEntry = "true";
                model.IsEntryBatchFill = "true";
                model.NeedUpDateFields = null;
                model.NeedReturnFields = null;
                model.SubSystemId = "";
                model.InterationFlags = "";
                model.IsAutoSubmitAndAudit = "false";
                model.Model = new List<Model>();
                // fnumold starts empty and data is only a placeholder. A first row with a
                // non-blank fnum replaces it with a fully initialised voucher before any entry is
                // added.
                String fnumold = "";
                String fnumnew = "";
                Model data = new Model();
                int FBatchCount = 0;
                DataTable table = GetDgvToTable(dgv);
                // Grouping relies on row order: a voucher closes whenever fnum differs from the
                // previous row. For fnum values 1,1,2,2,2,3, vouchers start at rows 0, 2 and 5.
                // Pushes happen at rows 2 and 5, plus the final push at the last row, which gives
                // three vouchers. Non-adjacent rows with the same fnum would become separate
                // vouchers.
                foreach (DataRow r in table.Rows)
                {
                    fnumnew = r["fnum"].ToString().Trim();
                    if (fnumnew != fnumold)
                    {
                        fnumold = fnumnew;
                        // Row 0 has no earlier voucher to close, so nothing is pushed for it.
                        if (table.Rows.IndexOf(r) != 0)
                        {
                            FBatchCount += 1;
                            model.Model.Add(data);
                        }
                        data = new Model();
                        data.FVOUCHERID = 0;
                        data.FAccountBookID = new Faccountbookid();
                        data.FAccountBookID.FNumber = MideVelParm.KeeZp;
                        // Every voucher gets the same date from VoucherDate, not the row's own
                        // fdate.
                        data.FDate = MideVelParm.VoucherDate;
                        data.FVOUCHERGROUPID = new FVOUCHERGROUPID();
                        data.FVOUCHERGROUPID.FNumber = r["fgroup"].ToString().Trim();
                        data.FVOUCHERGROUPNO = r["fnum"].ToString().Trim();
                        data.FISADJUSTVOUCHER = "false";
                        data.FDocumentStatus = "Z";
                        // The year is the first four characters of the trimmed VoucherDate. A
                        // shorter value throws ArgumentOutOfRangeException.
                        data.FYEAR = MideVelParm.VoucherDate.Trim().Substring(0, 4);
                        data.FSourceBillKey = new Fsourcebillkey();
                        // This fixed key is the same for every voucher.
                        data.FSourceBillKey.FNumber = "78050206-2fa6-40e3-b7c8-bd608146fa38";


                        data.FPERIOD = r["fperiod"].ToString().Trim();
                        data.FEntity = new List<Fentity>();
                    }
                    Fentity entity = new Fentity();
                    entity.FEXPLANATION = r["fexp"].ToString().Trim();
                    entity.FACCOUNTID = new FACCOUNTID();
                    entity.FACCOUNTID.FNumber = r["facctid"].ToString().Trim();
                    entity.FCURRENCYID = new FCURRENCYID();
                    // Every entry gets the same fixed currency number, rate type number and an
                    // exchange rate of 1.0, whatever is in the row's fcyid, fexrttype or fexchrate
                    // columns.
                    entity.FCURRENCYID.FNumber = "PRE001";
                    entity.FEXCHANGERATETYPE = new FEXCHANGERATETYPE();
                    entity.FEXCHANGERATETYPE.FNumber = "HLTX01_SYS";
                    entity.FEXCHANGERATE = Km_ConverHelper.StrToDecimal("1.0");
                    // The comparison is exact and untrimmed. Only "D" takes the debit path, so
                    // "d", "D " or a blank all become credit entries. The unused side of
                    // FDEBIT/FCREDIT stays 0. Only credit entries get a settle type; on debit
                    // entries FSettleTypeID stays null.
                    if (r["fdc"].ToString() == "D")
                    {
                        entity.FAMOUNTFOR = Km_ConverHelper.StrToDecimal(r["fdebit"].ToString());
                        entity.FDEBIT = Km_ConverHelper.StrToDecimal(r["fdebit"].ToString());
                    }
                    else
                    {
                        entity.FAMOUNTFOR = Km_ConverHelper.StrToDecimal(r["fcredit"].ToString());
                        entity.FCREDIT = Km_ConverHelper.StrToDecimal(r["fcredit"].ToString());
                        entity.FSettleTypeID = new Fsettletypeid();
                        entity.FSettleTypeID.FNumber = "JSFS01_SYS";
                    }
                    entity.FDetailID = new Fdetailid();
                    if (r["fobjid4"] == null)
                        r["fobjid4"] = "";
                    if (r["fobjid5"] == null)
                        r["fobjid5"] = "";
                    if (r["fobjid6"] == null)
                        r["fobjid6"] = "";
                    if (r["fobjid11"] == null)
                        r["fobjid11"] = "";
                    if (r["fobjid12"] == null)
                        r["fobjid12"] = "";
                    if (r["fobjid13"] == null)
                        r["fobjid13"] = "";

                    // All eleven detail objects are created for every entry, so each key is always
                    // present in the JSON. FLEX7 to FLEX10 are always sent blank.
                    entity.FDetailID.FDETAILID__FFLEX4 = new FDETAILID__FFLEX4();
                    entity.FDetailID.FDETAILID__FFLEX5 = new FDETAILID__FFLEX5();
                    entity.FDetailID.FDETAILID__FFLEX6 = new FDETAILID__FFLEX6();
                    entity.FDetailID.FDETAILID__FFLEX7 = new FDETAILID__FFLEX7();
                    entity.FDetailID.FDETAILID__FFLEX8 = new FDETAILID__FFLEX8();
                    entity.FDetailID.FDETAILID__FFLEX9 = new FDETAILID__FFLEX9();
                    entity.FDetailID.FDETAILID__FFLEX10 = new FDETAILID__FFLEX10();
                    entity.FDetailID.FDETAILID__FFLEX11 = new FDETAILID__FFLEX11();
                    entity.FDetailID.FDETAILID__FFLEX12 = new FDETAILID__FFLEX12();
                    entity.FDetailID.FDETAILID__FFLEX13 = new FDETAILID__FFLEX13();
                    entity.FDetailID.FDETAILID__FF100004 = new FDETAILID__FF100004();

                    entity.FDetailID.FDETAILID__FFLEX4.FNumber = r["fobjid4"].ToString().Trim();
                    entity.FDetailID.FDETAILID__FFLEX5.FNumber = r["fobjid5"].ToString().Trim();
                    entity.FDetailID.FDETAILID__FFLEX6.FNumber = r["fobjid6"].ToString().Trim();
                    entity.FDetailID.FDETAILID__FFLEX7.FNumber = "";
                    entity.FDetailID.FDETAILID__FFLEX8.FNumber = "";
                    entity.FDetailID.FDETAILID__FFLEX9.FNumber = "";
                    entity.FDetailID.FDETAILID__FFLEX10.FNumber = "";
                    entity.FDetailID.FDETAILID__FFLEX11.FNumber = r["fobjid11"].ToString().Trim();
                    entity.FDetailID.FDETAILID__FFLEX12.FNumber = r["fobjid12"].ToString().Trim();
                    entity.FDetailID.FDETAILID__FFLEX13.FNumber = r["fobjid13"].ToString().Trim();
                    entity.FDetailID.FDETAILID__FF100004.FNumber = "";

                    String _fclsname;
                    // Scans all fifteen class-name columns without stopping, so the last match
                    // wins. If fclsname2 and fclsname9 both equal _wlflagpt, FF100004 gets
                    // fobjid9. If nothing matches, it stays "".
                    for (int fi = 1; fi <= 15; fi++)
                    {
                        _fclsname = r["fclsname" + fi.ToString()].ToString().Trim();
                        if (_fclsname == _wlflagpt)
                        { entity.FDetailID.FDETAILID__FF100004.FNumber = r["fobjid" + fi.ToString()].ToString().Trim(); }

                    }
                    data.FEntity.Add(entity);

                    // Needed because vouchers are otherwise pushed only when fnum changes. Without
                    // this check, the last voucher would never be added.
                    if (table.Rows.IndexOf(r) == table.Rows.Count - 1)
                    {
                        model.Model.Add(data);
                    }

                }
                // FBatchCount counts only pushes made on an fnum change, so adding one gives the
                // number of vouchers for a non-empty table. For the 1,1,2,2,2,3 example that is 2
                // + 1 = 3. An empty table still reports 1 with an empty Model list.
                model.BatchCount = FBatchCount + 1;
                jsondata = JsonConvert.SerializeObject(model);
                if (string.IsNullOrWhiteSpace(jsondata))
                {
                    // When msgnoshow is set, only the log write is skipped. The message box below
                    // is shown either way.
                    if (!msgnoshow)
                        MideVelLog.WriteLog("转换json格式异常", "");
                    MessageBox.Show("转换json格式异常", "提示信息");
                    return false;
                }
                // The full JSON is logged before the call so it can be matched with the response
                // logged right after.
                MideVelLog.WriteLog("凭证日期[" + MideVelParm.VoucherDate + "]凭证字符串：" + jsondata, "");
                string s = client.BatchSave("GL_VOUCHER", jsondata);
                MideVelLog.WriteLog("上传凭证响应结果：" + s, "");
                // MideVelErrorForm is built from both the response and the sent JSON. It is shown
                // modally only on failure and is disposed in both cases.
                MideVelErrorForm frm = new MideVelErrorForm(s, jsondata);
                result = frm.Sucess;
                if (!result)
                {
                    frm.ShowDialog();
                }
                else
                {
                    if (!msgnoshow)
                        MessageBox.Show("上传[金蝶云]服务器成功！", "提示信息");
                }
                frm.Dispose();


            }
            else
            {
                // In this branch result keeps its initial false, which is what Export returns.
                if(!msgnoshow)
                    MideVelLog.WriteLog("登录失败", "");
                MessageBox.Show("登录失败", "提示信息");
            }
            return result;


        }

        /// <summary>
        /// Builds the grid with the same column names and order as clo in Export, so GetDgvToTable
        /// later yields the fields Export reads. It always returns false.
        /// </summary>
        public override bool CreateGridView(ref DataGridView dgv)
        {
            string[] s = new string[]
            { "fdate","ftransdate","fperiod","fgroup","fnum","fentryid","fexp","facctid","fclsname1",
                "fobjid1","fobjname1","fclsname2","fobjid2", "fobjname2","fclsname3","fobjid3","fobjname3","fclsname4","fobjid4","fobjname4","fclsname5",
                "fobjid5","fobjname5","fclsname6","fobjid6","fobjname6", "fclsname7","fobjid7","fobjname7","fclsname8","fobjid8","fobjname8","fclsname9","fobjid9","fobjname9","fclsname10",
                "fobjid10","fobjname10","fclsname11","fobjid11","fobjname11","fclsname12","fobjid12","fobjname12","fclsname13","fobjid13","fobjname13","fclsname14",
                "fobjid14","fobjname14","fclsname15","fobjid15","fobjname15","ftransid","fcyid","fexchrate","fdc","ffcyamt","fqty","fprice","fdebit","fcredit","fsettlcode","fsettleno",
                "fprepare","fpay","fcash","fposter","fchecker","fattchment","fposted","fmodule","fdeleted","fserialno","funitname","freference",
                "fcashflow","fhandler","fexrttype"
            };
            CreateDGVColumn(ref dgv, s);
            return false;
        }

        /// <summary>
        /// Pairs a display label with the class name, separated by '*'.
        /// </summary>
        public static string FinanceType = "金蝶云星空*KingDee_XingKong";
    }
    /// <summary>
    /// Top-level request body for BatchSave. Model holds one entry per voucher, and BatchCount is
    /// set from the grouping count in Export.
    /// </summary>
    public class Rootobject
    {
        public string NumberSearch { get; set; }
        public string ValidateFlag { get; set; }
        public string IsDeleteEntry { get; set; }
        public string IsEntryBatchFill { get; set; }
        public object[] NeedUpDateFields { get; set; }
        public object[] NeedReturnFields { get; set; }
        public string SubSystemId { get; set; }
        public string InterationFlags { get; set; }
        public string IsAutoSubmitAndAudit { get; set; }
        public string IsVerifyBaseDataField { get; set; }
        public List<Model> Model { get; set; }
        public int BatchCount { get; set; }
    }

    /// <summary>
    /// One voucher. FBASECURRENCYID, FACCBOOKORGID and FISCASHFLOW are never set in Export, so they
    /// serialize as null.
    /// </summary>
    public class Model
    {
        public int FVOUCHERID { get; set; }
        public Faccountbookid FAccountBookID { get; set; }
        public string FDate { get; set; }
        public FVOUCHERGROUPID FVOUCHERGROUPID { get; set; }
        public string FYEAR { get; set; }
        public string FPERIOD { get; set; }
        public string FDocumentStatus { get; set; }
        public string FISADJUSTVOUCHER { get; set; }
        public Fsourcebillkey FSourceBillKey { get; set; }
        public string FVOUCHERGROUPNO { get; set; }
        public List<Fentity> FEntity { get; set; }
        public object FBASECURRENCYID { get; set; }
        public FACCBOOKORGIDk FACCBOOKORGID { get; set; }
        public Object FISCASHFLOW { get; set; }
    }
    /// <summary>
    /// Like the other single-FNumber classes below, it serializes as an object holding only an
    /// FNumber key.
    /// </summary>
    public class Faccountbookid
    {
        public string FNumber { get; set; }
    }
    public class FVOUCHERGROUPID
    {
        public string FNumber { get; set; }
    }

    public class Fsourcebillkey
    {
        public string FNumber { get; set; }
    }

    /// <summary>
    /// One voucher line, built from one grid row. FAMOUNTFOR always equals whichever of FDEBIT or
    /// FCREDIT was filled.
    /// </summary>
    public class Fentity
    {
        public string FEXPLANATION { get; set; }
        public FACCOUNTID FACCOUNTID { get; set; }
        public Fdetailid FDetailID { get; set; }
        public FCURRENCYID FCURRENCYID { get; set; }
        public FEXCHANGERATETYPE FEXCHANGERATETYPE { get; set; }
        public decimal FEXCHANGERATE { get; set; }
        public decimal FAMOUNTFOR { get; set; }
        public decimal FDEBIT { get; set; }
        public decimal FCREDIT { get; set; }
        public Fsettletypeid FSettleTypeID { get; set; }
    }
    public class FACCOUNTID
    {
        public string FNumber { get; set; }
    }
    /// <summary>
    /// Holds the eleven auxiliary fields of an entry. Export fills FLEX4 to FLEX6 and FLEX11 to
    /// FLEX13 from the matching fobjid columns, and FF100004 from the class-name scan.
    /// </summary>
    public class Fdetailid
    {
        public FDETAILID__FFLEX4 FDETAILID__FFLEX4 { get; set; }
        public FDETAILID__FFLEX5 FDETAILID__FFLEX5 { get; set; }
        public FDETAILID__FFLEX6 FDETAILID__FFLEX6 { get; set; }
        public FDETAILID__FFLEX7 FDETAILID__FFLEX7 { get; set; }
        public FDETAILID__FFLEX8 FDETAILID__FFLEX8 { get; set; }
        public FDETAILID__FFLEX9 FDETAILID__FFLEX9 { get; set; }
        public FDETAILID__FFLEX10 FDETAILID__FFLEX10 { get; set; }
        public FDETAILID__FFLEX11 FDETAILID__FFLEX11 { get; set; }
        public FDETAILID__FFLEX12 FDETAILID__FFLEX12 { get; set; }
        public FDETAILID__FFLEX13 FDETAILID__FFLEX13 { get; set; }
        public FDETAILID__FF100004 FDETAILID__FF100004 { get; set; }
    }

    public class FDETAILID__FFLEX4
    {
        public string FNumber { get; set; }
    }

    public class FDETAILID__FFLEX5
    {
        public string FNumber { get; set; }
    }
    public class FDETAILID__FFLEX6
    {
        public string FNumber { get; set; }
    }

    public class FDETAILID__FFLEX7
    {
        public string FNumber { get; set; }
    }
    public class FDETAILID__FFLEX8
    {
        public string FNumber { get; set; }
    }
    public class FDETAILID__FFLEX9
    {
        public string FNumber { get; set; }
    }
    public class FDETAILID__FFLEX10
    {
        public string FNumber { get; set; }
    }
    public class FDETAILID__FFLEX11
    {
        public string FNumber { get; set; }
    }
    public class FDETAILID__FFLEX12
    {
        public string FNumber { get; set; }
    }
    public class FDETAILID__FFLEX13
    {
        public string FNumber { get; set; }
    }
    public class FDETAILID__FF100004
    {
        public string FNumber { get; set; }
    }

    public class FCURRENCYID
    {
        public string FNumber { get; set; }
    }

    public class FEXCHANGERATETYPE
    {
        public string FNumber { get; set; }
    }

    public class Fsettletypeid
    {
        public string FNumber { get; set; }
    }
}
