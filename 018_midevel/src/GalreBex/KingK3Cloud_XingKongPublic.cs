/*
 * Turns the grid's voucher rows into one JSON save request and writes it to a UTF-8 text file
 * under FilePath. It then asks a local upload service, reached at KingDeerUrl, to send that file.
 * Adjacent rows with the same fnum become one Model, each row becomes one Fentity in it, and
 * BatchCount is the number of models. If the service process is not running, Export starts it and
 * probes it with TestConect up to three times. It then sends an Upload request that points to the
 * file. On a failed Result, Export reads the reply file named in SysDirFileRet and shows it
 * together with the request JSON. WriteTxt and ReadTxt are the file helpers for this exchange, and
 * Inputvalue is the shape of both requests and replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Kingdee.BOS.WebApi.Client;
using System.Data;
using System.IO;
using Microsoft.Win32;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace midevel.GalreBex
{
    /// <summary>
    /// Derives from GalbeDorlass, which supplies GetDgvToTable, CreateDGVColumn, CheckProcess,
    /// RunExeByProcess and the clo and msgnoshow members used here.
    /// </summary>
    public class KingDee_XingKongPublic : GalbeDorlass
    {
        /// <summary>
        /// Follows the same pattern as the other exporter: a display text, then '*', then this
        /// class's name.
        /// </summary>
        public static string FinanceType = "金蝶云星空[云]*KingDee_XingKongPublic";
        /// <summary>
        /// Returns true only when the service replies with Result 1. Every earlier failure shows a
        /// message box and returns false before anything else is sent.
        /// </summary>
        public override bool Export(DataGridView dgv)
        {
            bool upSuccess = false;

            // Nothing is built or sent unless each listed connection setting is non-blank.
            if (string.IsNullOrWhiteSpace(MideVelParm.KingDeerAcctID) || string.IsNullOrWhiteSpace(MideVelParm.KingDeerUserLCID) || string.IsNullOrWhiteSpace(MideVelParm.KingDeerUserName) || string.IsNullOrWhiteSpace(MideVelParm.KingDeerAppID) || string.IsNullOrWhiteSpace(MideVelParm.KingDeerAppSec) || string.IsNullOrWhiteSpace(MideVelParm.KingDeerUserLCID) || string.IsNullOrWhiteSpace(MideVelParm.KingDeerZP))
            {
                MessageBox.Show("[金蝶云星空[云]]设置信息不够完整,请点击[金蝶云星空设置]查看！", "提示信息");
                return false;
            }

            string poststr = "";
            // Each row of clo holds a column name, a type name and a maximum length. The length is
            // blank for non-string columns.
            clo = new string[,] {
                    {"fdate","DateTime","" },
                    {"ftransdate","DateTime","" },
                    {"fperiod","Decimal","" },
                    {"fgroup","String","10" },
                    {"fnum","Decimal","" },
                    {"fentryid","Decimal","" },
                    {"fexp","String","80" },
                    {"facctid","String","40" },
                    {"fclsname1","String","80" },
                    {"fobjid1","String","80" },
                    {"fobjname1","String","80" },
                    {"fclsname2","String","80" },
                    {"fobjid2","String","80" },
                    {"fobjname2","String","80" },
                    {"fclsname3","String","80" },
                    {"fobjid3","String","80" },
                    {"fobjname3","String","80" },
                    {"fclsname4","String","80" },
                    {"fobjid4","String","80" },
                    {"fobjname4","String","80" },
                    {"fclsname5","String","80" },
                    {"fobjid5","String","80" },
                    {"fobjname5","String","80" },
                    {"fclsname6","String","80" },
                    {"fobjid6","String","80" },
                    {"fobjname6","String","80" },
                    {"fclsname7","String","80" },
                    {"fobjid7","String","80" },
                    {"fobjname7","String","80" },
                    {"fclsname8","String","80" },
                    {"fobjid8","String","80" },
                    {"fobjname8","String","80" },
                    {"fclsname9","String","80" },
                    {"fobjid9","String","80" },
                    {"fobjname9","String","80" },
                    {"fclsname10","String","80" },
                    {"fobjid10","String","80" },
                    {"fobjname10","String","80" },
                    {"fclsname11","String","80" },
                    {"fobjid11","String","80" },
                    {"fobjname11","String","80" },
                    {"fclsname12","String","80" },
                    {"fobjid12","String","80" },
                    {"fobjname12","String","80" },
                    {"fclsname13","String","80" },
                    {"fobjid13","String","80" },
                    {"fobjname13","String","80" },
                    {"fclsname14","String","80" },
                    {"fobjid14","String","80" },
                    {"fobjname14","String","80" },
                    {"fclsname15","String","80" },
                    {"fobjid15","String","80" },
                    {"fobjname15","String","80" },
                    {"ftransid","String","80" },
                    {"fcyid","String","80" },
                    {"fexchrate","Decimal","" },
                    {"fdc","String","1" },
                    {"ffcyamt","Decimal","" },
                    {"fqty","Decimal","" },
                    {"fprice","Decimal","" },
                    {"fdebit","Decimal","" },
                    {"fcredit","Decimal","" },
                    {"fsettlcode","String","80" },
                    {"fsettleno","String","40" },
                    {"fprepare","String","80" },
                    {"fpay","String","80" },
                    {"fcash","String","80" },
                    {"fposter","String","80" },
                    {"fchecker","String","80" },
                    {"fattchment","Decimal","" },
                    {"fposted","Decimal","" },
                    {"fmodule","String","10" },
                    {"fdeleted","Decimal","" },
                    {"fserialno","Int32","" },
                    {"funitname","String","80" },
                    {"freference","String","80" },
                    {"fcashflow","Int32","" },
                    {"fhandler","String","5" },
                    {"fexrttype","String","10" },
            };

            decimal de_debit, de_credit;

            string strMsg = "";
            string strVouDeptType = "";
            string strVouEmpType = "";
            string strVouCustomerType = "";
            string strVouSuppplierType = "";
            // Of the four type names read here, only the supplier one (code 03) is compared below.
            // If code 03 is missing, it stays "" and then matches any blank fclsnameN.
            DataTable dtProjectType = MideVelDao.GetProjectTypeList(ref strMsg);
            var rows = dtProjectType.Select("ProType_id = '01'");
            if (rows.ToList().Count > 0)
            {
                strVouDeptType = rows[0]["protype_voucher"].ToString().Trim();
            }

            rows = dtProjectType.Select("ProType_id = '02'");
            if (rows.ToList().Count > 0)
            {
                strVouEmpType = rows[0]["protype_voucher"].ToString().Trim();
            }
           rows = dtProjectType.Select("ProType_id = '03'");
            if (rows.ToList().Count > 0)
            {
                strVouSuppplierType = rows[0]["protype_voucher"].ToString().Trim();
            }

            rows = dtProjectType.Select("ProType_id = '04'");
            if (rows.ToList().Count > 0)
            {
                strVouCustomerType = rows[0]["protype_voucher"].ToString().Trim();
            }
            // The boolean options are set as the strings "true" and "false". Null members are
            // serialized as JSON nulls.
            Rootobject rot = new Rootobject();

            rot.NumberSearch = "true";// bool类型     必录         是否对编码进行搜索。只有编码为数字类型的时候，系统才会根据条码搜索
            rot.ValidateFlag = "true";// bool类型     必录         验证标志
            rot.IsDeleteEntry = "true";// bool类型     必录         单据体是否采用更新的方式，即先删除，再新增
            rot.IsEntryBatchFill = "true";// bool类型     可以录         是否启用批填充
            rot.NeedUpDateFields = null;// String类型     可以录         是表体需要更新关键字段，数组类型（单据体中采用更新方式时可以使用，如果想保存表体中某个字段不被修改，可以把字段名传入，格式如下：["FMATERIALID","FAUXQTY"]）
            rot.NeedReturnFields = null;// String类型     可以录         适用场景：允许提交（Submit或者TriggerWorldFlow）操作返回消息体结果中包含Model属性时有效。数组类型传入多个字段（格式：["FID","FName"]）
            rot.SubSystemId = "";// String类型     可以录         子系统ID
            rot.InterationFlags = "";// String类型     可以录         交互标记
            rot.IsAutoSubmitAndAudit = "false";// String类型     必录         是否自动提交并审核
            rot.IsVerifyBaseDataField = "true";// bool类型     必录         是否验证控制字段
            rot.Model = new List<Model>();

            // The names are swapped in meaning: old_num holds the current row's fnum and new_num
            // the previous one.
            string old_num = "";
            string new_num = "";

            // This placeholder is replaced on the first row. With an empty table, no model is
            // added, and BatchCount still comes out as 1.
            Model modelneh = new Model();
            int ent_num = 0;

            DataTable dt = GetDgvToTable(dgv);

            foreach (DataRow dr in dt.Rows)
            {
                //------------------------------
                old_num = dr["fnum"].ToString().Trim();
                if (old_num != new_num)//判定是否是同一个凭证号下的分录
                {
                    new_num = old_num;//下一笔凭证

                    // A change of voucher number closes the previous model. For example, fnum
                    // values 3, 3, 8 create model A on row 0 and append to it on row 1. Row 2 adds
                    // A, increments ent_num to 1 and starts model B, which the last-row check
                    // adds.
                    if (dt.Rows.IndexOf(dr) != 0) //判定是否是第一笔凭证
                    {
                        ent_num++;
                        rot.Model.Add(modelneh);  //当不是第一笔凭证是将上一笔凭证保存
                    }
                    //创建第一行分录
                    modelneh = new Model();
                    modelneh.FVOUCHERID = 0;  //id标识
                    modelneh.FAccountBookID = new Faccountbookid();    //账套
                    modelneh.FAccountBookID.FNumber = MideVelParm.KingDeerZP;
                    // Every voucher takes its date from VoucherDate, not from the row's fdate.
                    // FYEAR below needs at least four characters there, or Substring throws.
                    modelneh.FDate = MideVelParm.VoucherDate;  //凭证日期 只能是当前月及往后的日期
                    modelneh.FVOUCHERGROUPID = new FVOUCHERGROUPID();  //凭证类型（字）
                    modelneh.FVOUCHERGROUPID.FNumber = dr["fgroup"].ToString().Trim();
                    modelneh.FVOUCHERGROUPNO = dr["fnum"].ToString().Trim();
                    modelneh.FISADJUSTVOUCHER = "false";   //调整期
                    modelneh.FDocumentStatus = "Z";     //单据状态
                    modelneh.FACCBOOKORGID = new FACCBOOKORGIDk();       // 核算组织
                    // KeeHszj only decides which setting is sent. When it is blank, the
                    // organisation is KingDeerZP, and otherwise it is KingDeerUserOrgNum.
                    if (string.IsNullOrWhiteSpace(MideVelParm.KeeHszj))
                    {

                        modelneh.FACCBOOKORGID.FNumber = MideVelParm.KingDeerZP;
                    }
                    else
                    {

                        modelneh.FACCBOOKORGID.FNumber = MideVelParm.KingDeerUserOrgNum;
                    }
                    modelneh.FYEAR = MideVelParm.VoucherDate.Trim().Substring(0, 4);    //年份
                    modelneh.FSourceBillKey = new Fsourcebillkey();  //来源单据类型
                    modelneh.FSourceBillKey.FNumber = "78050206-2fa6-40e3-b7c8-bd608146fa38";
                    modelneh.FPERIOD = dr["fperiod"].ToString().Trim();   //会计期间
                    modelneh.FEntity = new List<Fentity>();                // 凭证的分录信息；
                }
                Fentity fee = new Fentity();
                fee.FEXPLANATION = dr["fexp"].ToString().Trim();   // 摘要
                fee.FACCOUNTID = new FACCOUNTID();  // 科目代码
                fee.FACCOUNTID.FNumber = dr["facctid"].ToString().Trim();
                fee.FCURRENCYID = new FCURRENCYID();           // 默认人民币；
                fee.FCURRENCYID.FNumber = "PRE001";
                fee.FEXCHANGERATETYPE = new FEXCHANGERATETYPE(); // 汇率类型
                fee.FEXCHANGERATETYPE.FNumber = "HLTX01_SYS";
                fee.FEXCHANGERATE = Km_ConverHelper.StrToDecimal("1.0");  // 汇率

                de_debit = Km_ConverHelper.StrToDecimal(dr["fdebit"].ToString());
                de_credit = Km_ConverHelper.StrToDecimal(dr["fcredit"].ToString());
                // Red vouchers are sent as negatives. For example, a debit of 100 becomes -100
                // when SheetType is "RO" and DisplayAmt is "YES".
                if (MideVelParm.SheetType == "RO" && MideVelParm.DisplayAmt == "YES")
                {
                    // 红字为负数，
                    de_debit = -de_debit;
                    de_credit = -de_credit;
                }

                // The comparison is exact and untrimmed. Any value other than "D", including "d"
                // or "D ", takes the credit branch and also gets a settlement type.
                if (dr["fdc"].ToString() == "D")
                {
                    //外币金额,借方金额(原币金额和本位币金额是同一个);
                    fee.FAMOUNTFOR = de_debit;       // 原币额
                    fee.FDEBIT = de_debit;           //  本位币额
                }
                else
                {
                    fee.FAMOUNTFOR = de_credit;      // 原币额
                    fee.FCREDIT = de_credit;         //  本位币额
                    fee.FSettleTypeID = new Fsettletypeid();  //结算方式
                    fee.FSettleTypeID.FNumber = "JSFS01_SYS";
                }

                fee.FDetailID = new Fdetailid();  //  科目核算项目  ----------
                if (dr["fobjid4"] == null)
                {
                    dr["fobjid4"] = "";
                }
                if (dr["fobjid5"] == null)
                {
                    dr["fobjid5"] = "";
                }
                if (dr["fobjid6"] == null)
                {
                    dr["fobjid6"] = "";
                }
                if (dr["fobjid11"] == null)
                {
                    dr["fobjid11"] = "";
                }
                if (dr["fobjid12"] == null)
                {
                    dr["fobjid12"] = "";
                }
                if (dr["fobjid13"] == null)
                {
                    dr["fobjid13"] = "";
                }
                // Flex items 4 to 6 and 11 to 13 come from the same-numbered fobjid columns. Items
                // 7 to 10 are always sent blank, and FF100004 starts blank until the supplier loop
                // below fills it.
                fee.FDetailID.FDETAILID__FFLEX4 = new FDETAILID__FFLEX4();
                fee.FDetailID.FDETAILID__FFLEX5 = new FDETAILID__FFLEX5();
                fee.FDetailID.FDETAILID__FFLEX6 = new FDETAILID__FFLEX6();
                fee.FDetailID.FDETAILID__FFLEX7 = new FDETAILID__FFLEX7();
                fee.FDetailID.FDETAILID__FFLEX8 = new FDETAILID__FFLEX8();
                fee.FDetailID.FDETAILID__FFLEX9 = new FDETAILID__FFLEX9();
                fee.FDetailID.FDETAILID__FFLEX10 = new FDETAILID__FFLEX10();
                fee.FDetailID.FDETAILID__FFLEX11 = new FDETAILID__FFLEX11();
                fee.FDetailID.FDETAILID__FFLEX12 = new FDETAILID__FFLEX12();
                fee.FDetailID.FDETAILID__FFLEX13 = new FDETAILID__FFLEX13();
                fee.FDetailID.FDETAILID__FF100004 = new FDETAILID__FF100004();

                // A DBNull cell turns into "" through ToString, so missing objects are sent as
                // empty numbers.
                fee.FDetailID.FDETAILID__FFLEX4.FNumber = dr["fobjid4"].ToString().Trim();
                fee.FDetailID.FDETAILID__FFLEX5.FNumber = dr["fobjid5"].ToString().Trim();
                fee.FDetailID.FDETAILID__FFLEX6.FNumber = dr["fobjid6"].ToString().Trim();
                fee.FDetailID.FDETAILID__FFLEX7.FNumber = "";
                fee.FDetailID.FDETAILID__FFLEX8.FNumber = "";
                fee.FDetailID.FDETAILID__FFLEX9.FNumber = "";
                fee.FDetailID.FDETAILID__FFLEX10.FNumber = "";
                fee.FDetailID.FDETAILID__FFLEX11.FNumber = dr["fobjid11"].ToString().Trim();
                fee.FDetailID.FDETAILID__FFLEX12.FNumber = dr["fobjid12"].ToString().Trim();
                fee.FDetailID.FDETAILID__FFLEX13.FNumber = dr["fobjid13"].ToString().Trim();
                fee.FDetailID.FDETAILID__FF100004.FNumber = "";

                // All 15 levels are scanned and the last supplier match wins. If levels 2 and 9
                // both hold the supplier type, fobjid9 is sent.
                for (int i = 1; i <= 15; i++)
                {
                    if (dr["fclsname" + i.ToString()].ToString().Trim() == strVouSuppplierType)
                    {
                        fee.FDetailID.FDETAILID__FF100004.FNumber = dr["fobjid" + i.ToString()].ToString().Trim();
                    }
                }

                modelneh.FEntity.Add(fee);

                // The last row has no following number change, so its model is added here.
                if (dt.Rows.IndexOf(dr) == (dt.Rows.Count - 1))
                {
                    rot.Model.Add(modelneh);
                }
            }

            // BatchCount equals the number of models: one per number change plus the final one.
            rot.BatchCount = ent_num + 1;
            poststr = JsonConvert.SerializeObject(rot);

            if (string.IsNullOrWhiteSpace(poststr))
            {
                // msgnoshow suppresses only the log entry. The message box is shown either way.
                if (!msgnoshow)
                {
                    MideVelLog.WriteLog("转换json格式异常", "", null);
                }
                MessageBox.Show("转换json格式异常", "提示信息");
                return false;
            }
            MideVelLog.WriteLog("凭证日期[" + MideVelParm.VoucherDate + "]凭证字符串：" + poststr, "", null);

            // The file is overwritten on each export. Its path is sent to the service in the
            // Upload request below.
            if (! WriteTxt(MideVelParm.FilePath + "KingDee.txt", poststr))
            {
                MessageBox.Show("上传失败，凭证写入KingDee.txt异常", "提示信息");
                return false;
            }

            RequestHelper requestHelper = new RequestHelper();
            Inputvalue inputvalue = new Inputvalue();
            inputvalue.OperType = "TestConect";
            string inputjson = JsonConvert.SerializeObject(inputvalue);
            string kingdeerserver = MideVelParm.FileDir + "\\KingDee\\kingdeerservice.exe";

            if (! File.Exists(kingdeerserver))
            {
                MessageBox.Show("上传失败，没有找到对应金蝶上传服务" + kingdeerserver, "提示信息");
                return false;
            }
            // The service is started and probed only when CheckProcess reports it is not running.
            // A process that is already running is trusted without a probe.
            if (! GalbeDorlass.CheckProcess("kingdeerservice" , false))     // 检查服务是否开启
            {
                // 如果没有启动则启动，然后测试这个服务是否真的启动
                RunExeByProcess(kingdeerserver, "", "", false, false);
                bool testSuccess = false ;
                // Up to three attempts run back to back with no delay. A reply that fails to
                // parse, or that has a Result other than 1, counts as a miss.
                for (int i = 0; i <= 2; i++)
                {
                    string returnstr = requestHelper.SendPostKingDee(MideVelParm.KingDeerUrl, inputjson, "Post", "application/json;charset=utf-8", "application/json", "");
                    
                    try
                    {
                        Inputvalue inpvalue = JsonConvert.DeserializeObject<Inputvalue>(returnstr);
                        if (inpvalue.Result == 1)
                        {
                            testSuccess = true;
                            break;
                        }
                    }catch
                    {
                        testSuccess = false;
                    }
                }
                if (!testSuccess)
                {
                    MessageBox.Show("本地金蝶上传服务请求不通！", "提示信息");
                    return false;
                }
            }
            MideVelLog.WriteLog("请求本地金蝶服务接口", "", null);
            // The same Inputvalue is reused. The service gets the path of the request file, not
            // the voucher JSON itself.
            inputvalue.OperType = "Upload";
            inputvalue.SysDirFile = MideVelParm.FilePath + "KingDee.txt";
            inputjson = JsonConvert.SerializeObject(inputvalue);
            string jsonRetString = requestHelper.SendPostKingDee(MideVelParm.KingDeerUrl, inputjson, "Post", "application/json;charset=utf-8", "application/json", "");

            // 本地kingdeer服务返回的值
            Inputvalue rerurnjson = new Inputvalue();
            // A null or empty reply deserialises to null without throwing, and is then reported
            // the same way as a reply that cannot be read.
            try
            {
                rerurnjson = JsonConvert.DeserializeObject<Inputvalue>(jsonRetString);
            }
            catch
            {
                rerurnjson.Result = -1;
                MessageBox.Show("获取返回的结果异常！", "提示信息");
                return false;
            }
            if (rerurnjson == null)
            {
                MessageBox.Show("获取返回的结果异常！", "提示信息");
                return false;
            }
            // Only Result 1 counts as success. msgnoshow hides the success box but does not change
            // the return value.
            if (rerurnjson.Result == 1)
            {
                upSuccess = true;
                if (!msgnoshow)
                {
                    MessageBox.Show("上传[金蝶云]服务器成功！" , "提示信息");
                }
            }
            else
            {
                // 读取返回的信息;
                jsonRetString = "";
                // If SysDirFileRet is null or unreadable, ReadTxt logs the error and jsonRetString
                // stays "". The error form then shows an empty response next to the request.
                ReadTxt(rerurnjson.SysDirFileRet, ref jsonRetString);
                MideVelLog.WriteLog("上传凭证响应结果：" + jsonRetString, "", null);
                MideVelErrorForm kffrom = new MideVelErrorForm(jsonRetString, poststr);
                kffrom.ShowDialog();
                kffrom.Dispose();
            }
            return upSuccess;
        }

        public override bool CreateGridView(ref DataGridView dgv)
        {
            // These names match the first column of clo. They are also the DataRow keys that
            // Export reads, so they must change together. The method returns false in every case.
            string[] cols = {
                   "fdate",
                    "ftransdate",
                    "fperiod",
                    "fgroup",
                    "fnum",
                    "fentryid",
                    "fexp",
                    "facctid",
                    "fclsname1",
                    "fobjid1",
                    "fobjname1",
                    "fclsname2",
                    "fobjid2",
                    "fobjname2",
                    "fclsname3",
                    "fobjid3",
                    "fobjname3",
                    "fclsname4",
                    "fobjid4",
                    "fobjname4",
                    "fclsname5",
                    "fobjid5",
                    "fobjname5",
                    "fclsname6",
                    "fobjid6",
                    "fobjname6",
                    "fclsname7",
                    "fobjid7",
                    "fobjname7",
                    "fclsname8",
                    "fobjid8",
                    "fobjname8",
                    "fclsname9",
                    "fobjid9",
                    "fobjname9",
                    "fclsname10",
                    "fobjid10",
                    "fobjname10",
                    "fclsname11",
                    "fobjid11",
                    "fobjname11",
                    "fclsname12",
                    "fobjid12",
                    "fobjname12",
                    "fclsname13",
                    "fobjid13",
                    "fobjname13",
                    "fclsname14",
                    "fobjid14",
                    "fobjname14",
                    "fclsname15",
                    "fobjid15",
                    "fobjname15",
                    "ftransid",
                    "fcyid",
                    "fexchrate",
                    "fdc",
                    "ffcyamt",
                    "fqty",
                    "fprice",
                    "fdebit",
                    "fcredit",
                    "fsettlcode",
                    "fsettleno",
                    "fprepare",
                    "fpay",
                    "fcash",
                    "fposter",
                    "fchecker",
                    "fattchment",
                    "fposted",
                    "fmodule",
                    "fdeleted",
                    "fserialno",
                    "funitname",
                    "freference",
                    "fcashflow",
                    "fhandler",
                    "fexrttype"};

            CreateDGVColumn(ref dgv, cols);

            return false;
        }


        /// <summary>
        /// Overwrites the file with UTF-8 text. Returns false and logs the path and message on any
        /// exception.
        /// </summary>
        public static bool WriteTxt(string path, string data)
        {
            bool success = false;
            try
            {
                StreamWriter streamWriter = new StreamWriter(path, false, Encoding.GetEncoding("utf-8"));
                streamWriter.Write(data);
                streamWriter.Flush();
                streamWriter.Close();//关闭StreamWriter对象
                success = true;

            }
            catch (Exception ex)
            {
                MideVelLog.WriteLog("写文本错误:" + path + ex.Message, "", null);
            }
            return success;
        }
        /// <summary> 
        /// 读取文本内容 
        /// </summary> 
        public static void ReadTxt(string file, ref string readdata)
        {
            // Lines are appended with no separators, so line breaks are dropped: "{\"a\":"
            // followed by "1}" on the next line gives {"a":1}. On an exception, readdata keeps its
            // incoming value and only a log entry is written.
            try
            {
                using (StreamReader sReader = new StreamReader(file, Encoding.GetEncoding("utf-8")))
                {
                    string line;
                    StringBuilder stringBuilder = new StringBuilder();
                    while ((line = sReader.ReadLine()) != null)
                    {
                        stringBuilder.Append(line);
                    }
                    readdata = stringBuilder.ToString();
                    sReader.Close();
                }
            }
            catch (Exception ex)
            {
                MideVelLog.WriteLog("读取文本错误:" + file + ex.Message, "", null);
            }
        }
    }

    /// <summary>
    /// One type serves both directions: requests fill OperType and SysDirFile, and replies fill
    /// Result, SysDirFileRet and Message. Json.NET maps the properties by name.
    /// </summary>
    public class Inputvalue
    {
        /// <summary>
        /// 操作类型 上传："Upload" 返回上传结果:"ReturnUploadResult" 测试本地上传服务接口是否启动:"TestConect"
        /// </summary>
        public string OperType { get; set; }
        /// <summary>
        /// 系统文件路径   operType 为上传时传 需要上传的文件路径
        /// </summary>
        public string SysDirFile { get; set; }
        /// <summary>
        /// 系统文件路径   operType 为返回上传结果时传 需要返回上传的文件路径
        /// </summary>
        public string SysDirFileRet { get; set; }
        /// <summary>
        /// 返回操作结果  1 成功 -1 失败
        /// </summary>
        public int Result { get; set; }
        /// <summary>
        /// 返回操作结果
        /// </summary>
        public string Message { get; set; }
    }
}
