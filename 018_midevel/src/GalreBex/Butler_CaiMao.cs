/*
 * Uploads accounting vouchers from the rows of a DataGridView to a remote accounting service as
 * JSON over HTTP, and lets the user edit the connection settings in a dialog. Export first loads
 * the app key from the ini file. It then calls GetSignKey and GetApiServerAddress against a fixed
 * gateway. Each of those two calls signs its request with an MD5 signature built from the secret
 * key and stores its reply in the public fields. Export then groups adjacent grid rows that share
 * a voucher number into one request each, using the address and parameters fetched earlier. It
 * stops at the first failed post.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using midevel;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using midevel.Common;

namespace midevel.GalreBex
{
    /// <summary>
    /// 管家婆财贸
    /// </summary>
    public class Butler_CaiMao : GalbeDorlass
    {
        public static string FinanceType = "管家婆财贸系列*Butler_CaiMao";
        /// <summary>
        /// Every setting this class reads or writes lives in this one ini file, under the section
        /// "app_env".
        /// </summary>
        public static string iniFileStr = MideVelParm.FileDir + "\\MideVel.ini";

        private readonly MideVelIniFile Ini = new MideVelIniFile(iniFileStr);

        /// <summary>
        /// These fields are filled by GetSignKey and GetApiServerAddress. AppKey must be set before
        /// either call, because both include it in the signed request.
        /// </summary>
        public String AppKey = "";
        public String SignKey = "";
        public String ApiServerAddress = "";
        public String ApiParam = "";
        public String GraspCloudMobile = "";
        public String GraspCloudServerid = "";

        public Butler_CaiMao()
        {
        }

        public override void SetParam()
        {
            // The three arrays run in parallel: entry i of str_name is the label, entry i of
            // str_ini is the ini key and entry i of str_Desc is the help text, so they must keep
            // the same length and order.
            str_name = new string[] { "Appkey", "SercretKey", "公司账号或手机号", "数据库名称" };
            str_ini = new string[] { "AppKey", "SercretKey", "UserID", "DBName" };//ini文件中的参数名称
            str_Desc = new string[] { "填写向厂家申请和购买Appkey", "填写向厂家申请和购买SercretKey", "填写【服务器默认设置】中的公司账号，如果是财贸云服务器则填写注册云服务器时的手机号", "填写客户对应账套的数据库名称" };//说明文本框里的内容
            MideVelSetParamFrom_New oForm = new MideVelSetParamFrom_New(iniFileStr,str_name, str_ini, "", str_Desc);
            oForm.ShowDialog();
            // A return value of "1" means the dialog saved the settings; any other value closes
            // without a message.
            if (oForm.ReTurn == "1")
            {
                MessageBox.Show("参数保存成功！", "提示信息");
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <returns></returns>
        public override bool Export(DataGridView dgv)
        {
            // This read must come before the two gateway calls, since both put AppKey into their
            // signed data.
            AppKey = Ini.ReadString("app_env", "AppKey", "");
            // Both calls have already shown their own message on failure, so the export just ends
            // without posting anything.
            if (GetSignKey() < 0)
            {
                return false;
            }
            if (GetApiServerAddress() < 0)
            {
                return false;
            }
            string errmsg = "";
            string sPid_VoucherCustomer = "";
            string sPid_VoucherSupplier = "";
            string sPid_VoucherDepartment = "";
            string sPid_VoucherProject = "";
            // Type ids '01' to '04' give the auxiliary class names for customer, supplier,
            // department and project. If an id has no row, its name stays empty and never matches,
            // because blank class names are skipped in the row loop.
            DataTable dtPro = MideVelDao.GetProjectTypeList(ref errmsg);
            DataRow[] dr = dtPro.Select("ProType_id = '01'");
            if (dr.ToList().Count > 0)
            {
                sPid_VoucherCustomer = dr[0]["protype_voucher"].ToString().Trim();
            }
            dr = dtPro.Select("ProType_id = '02'");
            if (dr.ToList().Count > 0)
            {
                sPid_VoucherSupplier = dr[0]["protype_voucher"].ToString().Trim();
            }
            dr = dtPro.Select("ProType_id = '03'");
            if (dr.ToList().Count > 0)
            {
                sPid_VoucherDepartment = dr[0]["protype_voucher"].ToString().Trim();
            }
            dr = dtPro.Select("ProType_id = '04'");
            if (dr.ToList().Count > 0)
            {
                sPid_VoucherProject = dr[0]["protype_voucher"].ToString().Trim();
            }

            string dbName = Ini.ReadString("app_env", "DbName", "");
            string cPreparer = Ini.ReadString("app_env", "CPreparer", "");//制单人

            // temp_voucherno holds the voucher being built. Rows must be sorted so that all lines
            // of one voucher sit together; the same number in two separate runs is sent as two
            // requests.
            string voucherno, temp_voucherno = "";

            string hterm, dusercode, dfullname;
            DataTable dt = GetDgvToTable(dgv);
            Dictionary<string, object> dicBaseHead = new Dictionary<string, object>();
            Dictionary<string, object> dicVoucher = null;
            List<Dictionary<string, object>> listDetail = null;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                voucherno = dt.Rows[i]["fnum"].ToString().Trim();
                // A change of fnum starts a fresh header, voucher and detail list.
                if (voucherno != temp_voucherno)
                {
                    dicBaseHead = new Dictionary<string, object>();
                    temp_voucherno = voucherno;
                    dicBaseHead.Add("managename", "GraspCMServerApi.dll");
                    dicBaseHead.Add("dbname", dbName);
                    dicBaseHead.Add("processtype", "0");
                    dicBaseHead.Add("vchtype", "125");
                    dicBaseHead.Add("vchcode", "GraspCMServerApi.dll");
                    // ApiParam, GraspCloudMobile and GraspCloudServerid were filled by the
                    // GetApiServerAddress call earlier in this export.
                    dicBaseHead.Add("apiparam", ApiParam);
                    dicBaseHead.Add("apitype", "process");
                    dicBaseHead.Add("mobile", GraspCloudMobile);
                    dicBaseHead.Add("serviceid", GraspCloudServerid);
                    dicBaseHead.Add("interiorapi", "1");

                    dicVoucher = new Dictionary<string, object>()
                    {
                        { "date",MideVelParm.VoucherDate},//凭证日期
                        { "summary",""},//摘要
                        { "vouchertypeshortname",dt.Rows[i]["fgroup"].ToString().Trim()},//凭证字
                        { "voucherno",voucherno},//凭证号
                        { "inputno",cPreparer},//制单人
                    };
                    listDetail = new List<Dictionary<string, object>>();
                    // The list is stored by reference, so the lines added later to listDetail
                    // appear under this voucher's "detail".
                    dicVoucher.Add("detail", listDetail);
                }
                // Both the account code and the account name are taken from facctid.
                Dictionary<string, object> dicDetail = new Dictionary<string, object>()
                {
                    { "ausercode",dt.Rows[i]["facctid"].ToString().Trim()},//科目编号
                    { "afullname",dt.Rows[i]["facctid"].ToString().Trim()},//科目名称
                    { "comment",dt.Rows[i]["fexp"].ToString().Trim()},//摘要
                };
                //借方金额
                if (dt.Rows[i]["fdc"].ToString().Trim() == "D")
                {
                    // Only "D" in fdc counts as a debit; any other value, including blank, is sent
                    // as a credit. The grid amount goes as a string, while the other side gets the
                    // integer 0.
                    dicDetail.Add("debittotal", dt.Rows[i]["fdebit"].ToString());//借金额
                    dicDetail.Add("lendtotal", 0);//贷金额
                }
                else
                {
                    dicDetail.Add("debittotal", 0);//借金额
                    dicDetail.Add("lendtotal", dt.Rows[i]["fcredit"].ToString());//贷金额
                }
                // Each row must have the columns fclsname1..3, fobjid1..3 and fobjname1..3.
                // Customer and supplier both fill the b fields, and project and department both
                // fill the d fields. A later slot of the same group overwrites an earlier one. For
                // example, a customer in slot 1 and a department in slot 2 set both busercode and
                // dusercode.
                for (int j = 1; j <= 3; j++)
                {
                    hterm = dt.Rows[i]["fclsname" + j.ToString()].ToString().Trim();
                    dusercode = dt.Rows[i]["fobjid" + j.ToString()].ToString().Trim();
                    dfullname = dt.Rows[i]["fobjname" + j.ToString()].ToString().Trim();
                    if (hterm != "" && dusercode != "")
                    {
                        if (hterm == sPid_VoucherCustomer)
                        {
                            dicDetail["busercode"] = dusercode;
                            dicDetail["bfullname"] = dfullname;
                        }
                        else if (hterm == sPid_VoucherSupplier)
                        {
                            dicDetail["busercode"] = dusercode;
                            dicDetail["bfullname"] = dfullname;
                        }
                        else if (hterm == sPid_VoucherProject)
                        {
                            dicDetail["dusercode"] = dusercode;
                            dicDetail["dfullname"] = dfullname;
                        }
                        else if (hterm == sPid_VoucherDepartment)
                        {
                            dicDetail["dusercode"] = dusercode;
                            dicDetail["dfullname"] = dfullname;
                        }
                    }
                }
                listDetail.Add(dicDetail);
                // Looking at the next row's fnum tells whether this row is the last line of its
                // voucher. The last row always ends its voucher.
                string temp_voucherno2 = "";
                if (i + 1 < dt.Rows.Count)
                {
                    temp_voucherno2 = dt.Rows[i + 1]["fnum"].ToString().Trim();
                }
                // Example: fnum values 1, 1, 2 post after row index 1 (the next row is 2) and
                // again after row index 2 (it is the last row).
                if ((voucherno != temp_voucherno2 && dicBaseHead != null) || i + 1 == dt.Rows.Count)
                {
                    // Each voucher gets its own header, so "billdata" is added only once per
                    // dictionary.
                    dicBaseHead.Add("billdata", dicVoucher);
                    string json = JsonHelper.ToJson(dicBaseHead);
                    // Failing here aborts the whole export, but vouchers already posted stay
                    // posted.
                    if (string.IsNullOrWhiteSpace(json))
                    {
                        MideVelLog.WriteLog("转换XML格式异常");
                        MessageBox.Show("转换XML格式异常", "提示信息");
                        return false;
                    }
                    string url = ApiServerAddress;
                    MideVelLog.WriteLog("凭证日期[" + MideVelParm.VoucherDate + "]凭证[" + voucherno.ToString() + "]请求地址：" + url);
                    MideVelLog.WriteLog("凭证日期[" + MideVelParm.VoucherDate + "]凭证[" + voucherno.ToString() + "]上传串：" + json);
                    RequestHelper rh = new RequestHelper();
                    string back = rh.Post(url, json);
                    MideVelLog.WriteLog("凭证日期[" + MideVelParm.VoucherDate + "]凭证[" + voucherno.ToString() + "]返回结果：" + back);
                    // The error form decides success from the reply. On failure it is shown and
                    // the export stops with no rollback of earlier vouchers; on success it is
                    // disposed without being shown.
                    MideVelErrorForm oErrFrom = new MideVelErrorForm(back, json);
                    if (!oErrFrom.Sucess)
                    {
                        oErrFrom.ShowDialog();
                        return false;
                    }
                    oErrFrom.Dispose();
                }
            }
            // msgnoshow comes from the base class and suppresses the final success box.
            if (!msgnoshow)
            {
                MessageBox.Show("上传[管家婆财贸系列]服务器成功！", "提示信息");
            }
            return true;
        }

        /// <summary>
        /// 获取接口SignKey
        /// </summary>
        /// <returns></returns>
        public int GetSignKey()
        {
            // Returns 1 and stores SignKey on success. Returns -1 after a message box on a
            // non-zero RetCode or on any exception.
            string url = "http://api.cmgrasp.com/CMGraspApi/GateWay";

            string SercretKey = Ini.ReadString("app_env", "SercretKey", "");
            // The GUID "N" format is already 32 hex digits without hyphens, so Replace and
            // Substring leave it unchanged. InvalidTime is the current local time.
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "MethodName","graspcm.cmapi.getsignstr"},
                { "AppKey",this.AppKey},
                { "InvalidTime",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                { "RandamStr",System.Guid.NewGuid().ToString("N").Replace("-","").Substring(0,32)}
            };
            // The signature is computed before SignStr is added, so SignStr does not sign itself;
            // swapping these two steps would change the signature.
            string SignStr = Md5Helper.CreateSignMd5Ext(data, SercretKey);
            MideVelLog.WriteLog("签名：" + SignStr);
            data.Add("SignStr", SignStr);
            try
            {
                string postdata = JsonHelper.ToJson(data);
                MideVelLog.WriteLog("请求入参：" + postdata);
                RequestHelper rh = new RequestHelper();
                string back = rh.Post(url, postdata);
                MideVelLog.WriteLog("请求返回：" + back);
                // Network errors, unparsable replies or missing keys all land in the catch below
                // and return -1.
                JObject jo = JsonConvert.DeserializeObject<JObject>(back);
                string RetCode = jo["RetCode"].ToString();
                string RetMsg = jo["RetMsg"].ToString();
                if (RetCode != "0")
                {
                    MessageBox.Show("获取接口SignKey失败：" + RetMsg);
                    return -1;
                }
                // On success RetMsg is read as an object holding SignKey, while on failure it was
                // used only as text.
                SignKey = jo["RetMsg"]["SignKey"].ToString();
                return 1;
            }
            catch (Exception exp)
            {
                MessageBox.Show("获取接口SignKey异常：" + exp.Message);
                MideVelLog.WriteLog("获取接口SignKey异常：" + exp.Message);
                return -1;
            }
        }


        /// <summary>
        /// 获取Api地址
        /// </summary>
        /// <returns></returns>
        public int GetApiServerAddress()
        {
            // Works like GetSignKey but also sends UserId and DbName. It stores the address,
            // ApiParam, mobile and server id that Export puts into every voucher header.
            string url = "http://api.cmgrasp.com/CMGraspApi/GateWay";

            string SercretKey = Ini.ReadString("app_env", "SercretKey", "");
            string UserId = Ini.ReadString("app_env", "UserId", "");
            string DbName = Ini.ReadString("app_env", "DbName", "");
            Dictionary<string, object> data = new Dictionary<string, object>()
            {
                { "MethodName","graspcm.cmapi.getcustomerapiurl"},
                { "AppKey",this.AppKey},
                { "UserId",UserId},
                { "InvalidTime",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                { "RandamStr",System.Guid.NewGuid().ToString("N").Replace("-","").Substring(0,32)},
                { "DbName",DbName}
            };
            string SignStr = Md5Helper.CreateSignMd5Ext(data, SercretKey);
            MideVelLog.WriteLog("签名：" + SignStr);
            data.Add("SignStr", SignStr);
            try
            {
                string postdata = JsonHelper.ToJson(data);
                MideVelLog.WriteLog("请求入参：" + postdata);
                RequestHelper rh = new RequestHelper();
                string back = rh.Post(url, postdata);
                MideVelLog.WriteLog("请求返回：" + back);
                JObject jo = JsonConvert.DeserializeObject<JObject>(back);
                string RetCode = jo["RetCode"].ToString();
                string RetMsg = jo["RetMsg"].ToString();
                if (RetCode != "0")
                {
                    MessageBox.Show("获取Api地址失败：" + RetMsg);
                    return -1;
                }
                ApiServerAddress = jo["RetMsg"]["ApiServerAddress"].ToString();
                ApiParam = jo["RetMsg"]["ApiParam"].ToString();
                GraspCloudMobile = jo["RetMsg"]["GraspCloudMobile"].ToString();
                GraspCloudServerid = jo["RetMsg"]["GraspCloudServerid"].ToString();
                // A blank mobile or server id is replaced with "0", so the header fields sent by
                // Export are never blank.
                if (string.IsNullOrWhiteSpace(GraspCloudMobile)) { GraspCloudMobile = "0"; }
                if (string.IsNullOrWhiteSpace(GraspCloudServerid)) { GraspCloudServerid = "0"; }
                return 1;
            }
            catch (Exception exp)
            {
                MessageBox.Show("获取Api地址异常：" + exp.Message);
                MideVelLog.WriteLog("获取Api地址异常：" + exp.Message);
                return -1;
            }
        }
    }
}
