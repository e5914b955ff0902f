/*
 * Turns the rows of a voucher grid into accounting vouchers and posts them over HTTP to one of two
 * ledger back ends. Both Export methods turn the grid into a table and walk it in row order. They
 * start a new voucher whenever the "fnum" value changes and build each entry with a sequence
 * number, amounts and up to three auxiliary items, matched against four codes read from the
 * project-type table. When the next row's fnum differs, or the last row is reached, the voucher is
 * serialized (JSON for the HRP class, hand-built XML for the NC class), logged, posted, and its
 * reply judged by an error form; the first failure ends the export with false. The remaining
 * classes are the plain data shapes that get serialized.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Kingdee.BOS.WebApi.Client;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using System.Net.Security;
using System.IO.MemoryMappedFiles;
using System.Data;
using midevel.GalreBex;

namespace midevel.GalreBex
{
    //友空间HR
    public class YongYouHRP : GalbeDorlass
    {
        /// <summary>
        /// Display label and class name joined by an asterisk.
        /// </summary>
        public static string FinanceType = "用友HRP*YongYouHRP";

        /// <summary>
        /// 保存到文件
        /// </summary>
        /// <param name="dgv"></param>
        public override Boolean Export(DataGridView dgv)
        {
            //获取凭证类型
            string PayRecivceName = "";
            // The four codes stay empty when the project-type table has no matching row; the
            // auxiliary loop only compares non-empty class names, so an empty code can never
            // match.
            string thirdTypeKsID = "";
            string thirdTypeYgID = "";
            string thirdTypeKkID = "";
            string thirdTypeBmID = "";
            //读取项目类型
            DataTable tab_ProjectType = MideVelDao.GetProjectTypeList(ref PayRecivceName);
            //客商
            //普通客户
            DataRow[] dr = tab_ProjectType.Select("ProType_id = '01'");
            // Select may return several rows; only the first row's protype_voucher value is used
            // and the rest are ignored.
            if (dr.ToList().Count > 0)
            {
                thirdTypeKsID = dr[0]["protype_voucher"].ToString().Trim();
            }
            //普通供应商
            dr = tab_ProjectType.Select("ProType_id = '02'");
            if (dr.ToList().Count > 0)
            {
                thirdTypeKkID = dr[0]["protype_voucher"].ToString().Trim();
            }
            //职员
            dr = tab_ProjectType.Select("ProType_id = '03'");
            if (dr.ToList().Count > 0)
            {
                thirdTypeYgID = dr[0]["protype_voucher"].ToString().Trim();
            }
            //部门
            dr = tab_ProjectType.Select("ProType_id = '04'");
            if (dr.ToList().Count > 0)
            {
                thirdTypeBmID = dr[0]["protype_voucher"].ToString().Trim();
            }
            //网状域名
            string BaseURL = MideVelParm.HRP_url + "/uapws/rest/voucher/insert";
            //写入表体
            //页签
            string fnum = "";
            //上一条页签
            string fnumOld = "";
            //下一页签
            string fnumNew = "";
            //明细行
            int iHang = 0;

            //明细发生额
            decimal decFSelfJFAmount = 0;

            // Holds the fnum of the previous row, so the entry counter can tell whether this row
            // continues the same voucher.
            string Num = "";

            // Holds the voucher being assembled; it is replaced by a fully initialised instance
            // whenever the row's fnum differs from the previous row's, which includes the first
            // row with a non-empty fnum.
            HRPVoucher SDArray = new HRPVoucher();

            // Rows are handled in table order, and a voucher is sent as soon as the next row's
            // fnum differs. Rows of one voucher must therefore be adjacent; rows with fnums 1,2,1
            // post voucher 1 twice as two separate requests.
            DataTable dt = GetDgvToTable(dgv);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                fnum = dt.Rows[i]["fnum"].ToString().Trim();
                // Header values (period, voucher type, number) come from the first row of each
                // group only; later rows of the same voucher only add detail entries.
                if (fnum != fnumOld)
                {
                    SDArray = new HRPVoucher();
                    SDArray.usercode = MideVelParm.HRP_usercode;
                    SDArray.password = MideVelParm.HRP_password;
                    SDArray.hrpsystem = MideVelParm.HRP_hrpsystem;
                    SDArray.accbookCode = MideVelParm.HRP_accbookcode;
                    SDArray.prepareddate = MideVelParm.VoucherDate;
                    // The year is the first four characters of VoucherDate, so that string must be
                    // at least four characters long or Substring throws.
                    SDArray.year = MideVelParm.VoucherDate.Substring(0,4);
                    // Left-pads the period to two digits by prefixing "00" and keeping the last
                    // two characters: "3" becomes "003" and then "03"; "12" becomes "0012" and
                    // then "12".
                    SDArray.period = ("00" + dt.Rows[i]["fperiod"].ToString()).Substring(("00" + dt.Rows[i]["fperiod"].ToString()).Length-2,2);
                    SDArray.vouchertype = dt.Rows[i]["fgroup"].ToString().Trim();
                    SDArray.prepared = MideVelParm.HRP_usercode;
                    SDArray.num = fnum.ToString();
                    SDArray.attachment = "";
                    SDArray.orgcode = MideVelParm.HRP_orgcode;
                    SDArray.detail = new List<HRPDetailVO>();
                }
                //上一条页签
                fnumOld = fnum;

                //判断第一次循环
                if (Num == "" || Num != fnum)
                {
                    // HRP entry numbering starts at 0 for each voucher: three rows of one voucher
                    // get detailindex 0, 1 and 2.
                    iHang = 0;
                }
                else if (Num != "" && Num == fnum)//不是第一次循环
                {
                    iHang = iHang + 1;
                }
                Num = fnum;

                HRPDetailVO RZRow = new HRPDetailVO();
                RZRow.detailindex = iHang.ToString();
                RZRow.explanation = dt.Rows[i]["fexp"].ToString().Trim();
                RZRow.accountCode = dt.Rows[i]["facctid"].ToString().Trim();
                RZRow.currtypeCode = "CNY";
                RZRow.quantity = "";
                // The amount is credit plus debit, which assumes one side is zero. A debit of 150
                // and a credit of 0 give 150. Both cells must convert to decimal;
                // Convert.ToDecimal throws on DBNull or non-numeric text.
                decFSelfJFAmount = Convert.ToDecimal(dt.Rows[i]["fcredit"]) + Convert.ToDecimal(dt.Rows[i]["fdebit"]);
                RZRow.amount = decFSelfJFAmount.ToString();
                RZRow.direction = dt.Rows[i]["fdc"].ToString().Trim();
                RZRow.localdebitamount = dt.Rows[i]["fdebit"].ToString();
                RZRow.localcreditamount = dt.Rows[i]["fcredit"].ToString();
                RZRow.groupdebitamount = dt.Rows[i]["fdebit"].ToString();
                RZRow.groupcreditamount = dt.Rows[i]["fcredit"].ToString();
                RZRow.globaldebitamount = dt.Rows[i]["fdebit"].ToString();
                RZRow.globalcreditamount = dt.Rows[i]["fcredit"].ToString();
                // For red-reversal sheets with DisplayAmt "YES", the amount and every debit and
                // credit column are sent negated while direction keeps the row's fdc value. A
                // debit of 150 becomes amount -150 and localdebitamount -150.
                if (MideVelParm.SheetType == "RO" && MideVelParm.DisplayAmt == "YES")// 红冲是否自动获取原值
                {
                    // Math.Abs followed by negation makes the amount negative whatever the sign of
                    // the sum.
                    decFSelfJFAmount = -Math.Abs(decFSelfJFAmount);
                    RZRow.amount = decFSelfJFAmount.ToString();
                    RZRow.direction = dt.Rows[i]["fdc"].ToString().Trim();
                    RZRow.localdebitamount = (-Convert.ToDecimal(dt.Rows[i]["fdebit"])).ToString();
                    RZRow.localcreditamount = (-Convert.ToDecimal(dt.Rows[i]["fcredit"])).ToString();
                    RZRow.groupdebitamount = (-Convert.ToDecimal(dt.Rows[i]["fdebit"])).ToString();
                    RZRow.groupcreditamount = (-Convert.ToDecimal(dt.Rows[i]["fcredit"])).ToString();
                    RZRow.globaldebitamount = (-Convert.ToDecimal(dt.Rows[i]["fdebit"])).ToString();
                    RZRow.globalcreditamount = (-Convert.ToDecimal(dt.Rows[i]["fcredit"])).ToString();
                }
                RZRow.busidate = MideVelParm.VoucherDate;

                string ItemClassName = "";
                string ItemNumber = "";
                List<HRPAssVO> hrpassList = new List<HRPAssVO>();
                // Checks three auxiliary slots, fclsname1..3 paired with fobjid1..3; a slot is
                // used only when both its class name and its value are non-empty.
                for (int iu = 1; iu <= 3; iu++)
                {
                    ItemClassName = dt.Rows[i]["fclsname" + iu.ToString()].ToString().Trim();
                    ItemNumber = dt.Rows[i]["fobjid" + iu.ToString()].ToString().Trim();
                    if (ItemClassName != "" && ItemNumber != "")
                    {
                        HRPAssVO hrpass = new HRPAssVO();
                        // Codes are tested in the order customer, supplier, department, employee,
                        // so the first match wins if two codes are equal. A class name matching
                        // none of them still adds an item whose three fields stay null.
                        if (ItemClassName == thirdTypeKsID)//客户
                        {
                            hrpass.checktypecode = ItemClassName;
                            hrpass.checkvaluecode = ItemNumber;
                            hrpass.checkvaluedoc = "客商档案";
                            //上面为客户的字段
                        }
                        else if (ItemClassName == thirdTypeKkID)//供应商
                        {
                            hrpass.checktypecode = ItemClassName;
                            hrpass.checkvaluecode = ItemNumber;
                            hrpass.checkvaluedoc = "客商档案";
                            //上面为供应商的字段
                        }
                        else if (ItemClassName == thirdTypeBmID)//部门
                        {
                            hrpass.checktypecode = ItemClassName;
                            hrpass.checkvaluecode = ItemNumber;
                            hrpass.checkvaluedoc = "部门";
                        }
                        else if (ItemClassName == thirdTypeYgID)//个人
                        {
                            hrpass.checktypecode = ItemClassName;
                            hrpass.checkvaluecode = ItemNumber;
                            hrpass.checkvaluedoc = "部门";
                        }
                        hrpassList.Add(hrpass);
                    }
                }
                // With no items, ass stays null, and Json.NET's default settings write it as
                // "ass":null.
                if (hrpassList.Count>0)
                {
                    RZRow.ass = hrpassList;
                }
                SDArray.detail.Add(RZRow);
                // Looks ahead one row to decide whether this is the voucher's last entry. Example:
                // for fnums 1,1,2, the voucher is sent at i=1 because the next fnum is "2", and
                // again at i=2 because that is the last row.
                fnumNew = "";
                if ((i + 1) < dt.Rows.Count) //此条是否为最后一条，不是则下一个页签
                {
                    fnumNew = dt.Rows[i + 1]["fnum"].ToString().Trim();
                }

                if ((fnum != fnumNew && SDArray != null) || (i + 1 == dt.Rows.Count))//判断是否整条
                {
                    // Default settings use the property names exactly as declared, so the
                    // lower-case HRPVoucher names become the JSON keys.
                    String json = JsonConvert.SerializeObject(SDArray);

                    // An empty serialization result aborts the whole export with false before
                    // anything is posted for this voucher.
                    if (string.IsNullOrWhiteSpace(json))
                    {
                        MideVelLog.WriteLog("转换json格式异常", "");
                        MessageBox.Show("转换json格式异常", "提示信息");
                        return false;
                    }
                    // The serialized password value is swapped for asterisks in the logged copy
                    // only. The request body in json still carries the real password. An empty or
                    // null password skips the replacement.
                    string logObj = string.IsNullOrEmpty(SDArray.password) ? json : json.Replace(JsonConvert.SerializeObject(SDArray.password), "\"******\"");
                    MideVelLog.WriteLog("凭证日期[" + MideVelParm.VoucherDate + "]凭证[" + fnum.ToString() + "]请求地址：" + BaseURL + "", "");
                    MideVelLog.WriteLog("凭证日期[" + MideVelParm.VoucherDate + "]凭证[" + fnum.ToString() + "]上传串：" + logObj + "", "");
                    //开始推送凭证
                    RequestHelper helper = new RequestHelper();
                    // The unmasked json is the request body; only the logged copy hides the
                    // password.
                    string result = helper.Post(BaseURL, json);
                    MideVelLog.WriteLog("凭证日期[" + MideVelParm.VoucherDate + "]凭证[" + fnum.ToString() + "]返回结果：" + result + "", "");

                    //转换返回结果
                    MideVelErrorForm fm = new MideVelErrorForm(result, json);
                    // The error form judges the server reply. On failure it is shown modally and
                    // the export stops; vouchers already posted earlier in the loop are neither
                    // resent nor withdrawn by this method.
                    if (!fm.Sucess)
                    {
                        fm.ShowDialog();
                        return false;
                    }
                    // The form is disposed here only on the success path.
                    fm.Dispose();
                }
            }
            // msgnoshow comes from the base class and suppresses the final success message.
            if (!msgnoshow)
                MessageBox.Show("上传[用友HRP]服务器成功！", "提示信息");
            return true;
        }

    }

    /// <summary>
    /// JSON body for one HRP voucher; every value is a string, and property names are sent verbatim
    /// as keys. Export fills every property here.
    /// </summary>
    public class HRPVoucher
    {
        /// <summary>
        /// 请求用户
        /// </summary>
        public string usercode { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string password { get; set; }

        /// <summary>
        /// 应用系统
        /// </summary>
        public string hrpsystem { get; set; }

        /// <summary>
        /// 账簿编码
        /// </summary>
        public string accbookCode { get; set; }

        /// <summary>
        /// 制单日期
        /// </summary>
        public string prepareddate { get; set; }

        /// <summary>
        /// 会计年
        /// </summary>
        public string year { get; set; }

        /// <summary>
        /// 会计月
        /// </summary>
        public string period { get; set; }

        /// <summary>
        /// 凭证类别编码
        /// </summary>
        public string vouchertype { get; set; }

        /// <summary>
        /// 制单人
        /// </summary>
        public string prepared { get; set; }

        /// <summary>
        /// 凭证编码
        /// </summary>
        public string num { get; set; }

        /// <summary>
        /// 附件数
        /// </summary>
        public string attachment { get; set; }

        /// <summary>
        /// 业务单元编码
        /// </summary>
        public string orgcode { get; set; }

        /// <summary>
        /// 凭证明细
        /// </summary>
        public List<HRPDetailVO> detail { get; set; }
    }

    /// <summary>
    /// One voucher entry. Export never sets locRate, groupRate, globalRate, price or cashflow, so
    /// they serialize as null.
    /// </summary>
    public class HRPDetailVO
    {
        /// <summary>
        /// 分录顺序号
        /// </summary>
        public string detailindex { get; set; }

        /// <summary>
        /// 摘要
        /// </summary>
        public string explanation { get; set; }

        /// <summary>
        /// 科目编码
        /// </summary>
        public string accountCode { get; set; }

        /// <summary>
        /// 币种编码
        /// </summary>
        public string currtypeCode { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public string quantity { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public string amount { get; set; }

        /// <summary>
        /// 方向
        /// </summary>
        public string direction { get; set; }

        /// <summary>
        /// 原币-借方
        /// </summary>
        public string localdebitamount { get; set; }

        /// <summary>
        /// 原币-贷方
        /// </summary>
        public string localcreditamount { get; set; }

        /// <summary>
        /// 组织本币-借方
        /// </summary>
        public string groupdebitamount { get; set; }

        /// <summary>
        /// 组织本币-贷方
        /// </summary>
        public string groupcreditamount { get; set; }

        /// <summary>
        /// 全局本币-借方
        /// </summary>
        public string globaldebitamount { get; set; }

        /// <summary>
        /// 全局本币-贷方
        /// </summary>
        public string globalcreditamount { get; set; }

        /// <summary>
        /// 折本汇率
        /// </summary>
        public string locRate { get; set; }

        /// <summary>
        /// 组织本币汇率
        /// </summary>
        public string groupRate { get; set; }

        /// <summary>
        /// 全局本币汇率
        /// </summary>
        public string globalRate { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public string price { get; set; }

        /// <summary>
        /// 业务日期
        /// </summary>
        public string busidate { get; set; }

        /// <summary>
        /// 核算项
        /// </summary>
        public List<HRPAssVO> ass { get; set; }

        /// <summary>
        /// 现金流量
        /// </summary>
        public List<HRPCashflowcaseVO> cashflow { get; set; }
    }

    /// <summary>
    /// One auxiliary accounting item: the class code from the grid, the object code, and an archive
    /// label chosen by which of the four project-type codes matched.
    /// </summary>
    public class HRPAssVO
    {
        /// <summary>
        /// 核算类型编码
        /// </summary>
        public string checktypecode { get; set; }

        /// <summary>
        /// 核算值编码
        /// </summary>
        public string checkvaluecode { get; set; }

        /// <summary>
        /// 核算档案类型
        /// </summary>
        public string checkvaluedoc { get; set; }
    }

    /// <summary>
    /// Cash-flow line shape referenced by HRPDetailVO.cashflow; Export does not fill it.
    /// </summary>
    public class HRPCashflowcaseVO
    {
        /// <summary>
        /// 内部单位
        /// </summary>
        public string innercorpCode { get; set; }

        /// <summary>
        /// 现金流量主表项目
        /// </summary>
        public string mainCode { get; set; }

        /// <summary>
        /// 现金流量附表项目
        /// </summary>
        public string subCode { get; set; }

        /// <summary>
        /// 原币金额
        /// </summary>
        public string amount { get; set; }

        /// <summary>
        /// 本币金额
        /// </summary>
        public string localamount { get; set; }

        /// <summary>
        /// 组织本币金额
        /// </summary>
        public string groupamount { get; set; }

        /// <summary>
        /// 全局本币金额
        /// </summary>
        public string globalamount { get; set; }
    }

    #region 用友NC_V5
    // 用友NC_V5
    public class YongYou_NC : GalbeDorlass
    {
        // ini实例化
        readonly MideVelIniFile Ini = new MideVelIniFile(iniFileStr);

        /// <summary>
        /// Display label and class name joined by an asterisk, in the same form as the HRP class.
        /// </summary>
        public static string FinanceType = "用友NC_V5*YongYou_NC";
        // 配置ini
        public static string iniFileStr = MideVelParm.FileDir + "\\MideVel.ini";
        public static string nc_url = "";
        public static string nc_company = "";
        public static string nc_enter = "";
        public static string nc_group = "";
        public static string nc_account = "";
        public static string nc_billtype = "";
        public static string nc_receive = "";

        // 设置参数
        public override void SetParam()
        {
            // 参数赋值
            str_name = new string[] { "请求地址", "公司编码", "登录用户", "账套编码","账簿编码" };
            // The three arrays align by index, so each label pairs with the ini key and hint at
            // the same position. These five keys are exactly the ones Export reads from the
            // app_env section.
            str_ini = new string[] { "nc_url", "nc_company", "nc_enter", "nc_account", "nc_receive" };
            str_Desc = new string[] { "请填写登录请求域名,如:http://203.0.113.10", "请填写公司编码,如：010715", "请填写登录用户名称", "请填写账套编码,如：001", "请填写账簿编码,如：010715-0002" };
            // 实例化参数设置界面
            MideVelSetParamFrom_New frm = new MideVelSetParamFrom_New(iniFileStr, str_name, str_ini, "", str_Desc);
            // The settings form writes to iniFileStr; ReTurn "1" means the values were saved, and
            // any other value shows nothing.
            frm.ShowDialog();
            if (frm.ReTurn == "1")
            {
                MessageBox.Show("参数保存成功！", "提示信息");
            }
        }

        // 上传服务器
        /// <summary>
        /// 保存到文件
        /// </summary>
        /// <param name="dgv"></param>
        public override Boolean Export(DataGridView dgv)
        {
            //获取凭证类型
            string PayRecivceName = "";
            // Same four codes as in the HRP export; they stay empty when the project-type table
            // lacks the row.
            string thirdTypeKsID = "";
            string thirdTypeYgID = "";
            string thirdTypeKkID = "";
            string thirdTypeBmID = "";
            //读取项目类型
            DataTable tab_ProjectType = MideVelDao.GetProjectTypeList(ref PayRecivceName);
            //客商
            //普通客户
            DataRow[] dr = tab_ProjectType.Select("ProType_id = '01'");
            if (dr.ToList().Count > 0)
            {
                thirdTypeKsID = dr[0]["protype_voucher"].ToString().Trim();
            }
            //普通供应商
            dr = tab_ProjectType.Select("ProType_id = '02'");
            if (dr.ToList().Count > 0)
            {
                thirdTypeKkID = dr[0]["protype_voucher"].ToString().Trim();
            }
            //职员
            dr = tab_ProjectType.Select("ProType_id = '03'");
            if (dr.ToList().Count > 0)
            {
                thirdTypeYgID = dr[0]["protype_voucher"].ToString().Trim();
            }
            //部门
            dr = tab_ProjectType.Select("ProType_id = '04'");
            if (dr.ToList().Count > 0)
            {
                thirdTypeBmID = dr[0]["protype_voucher"].ToString().Trim();
            }

            // 读取ini文件
            string _nc_url = Ini.ReadString("app_env", "nc_url", "");
            string _nc_company = Ini.ReadString("app_env", "nc_company", "");
            string _nc_enter = Ini.ReadString("app_env", "nc_enter", "");
            string _nc_account = Ini.ReadString("app_env", "nc_account", "");
            string _nc_receive = Ini.ReadString("app_env", "nc_receive", "");
            if (string.IsNullOrWhiteSpace(_nc_url) || string.IsNullOrWhiteSpace(_nc_company) || string.IsNullOrWhiteSpace(_nc_enter) || string.IsNullOrWhiteSpace(_nc_account) || string.IsNullOrWhiteSpace(_nc_receive))
            {
                MessageBox.Show("请先在设置模块配置接口[用友NC_V5]的参数！", "提示信息");
                return false;
            }
            //写入表体
            //页签
            string fnum = "";
            //上一条页签
            string fnumOld = "";
            //下一页签
            string fnumNew = "";
            //明细行
            int iHang = 1;

            // Previous row's fnum, used only to restart or advance the entry counter.
            string Num = "";

            // Both stay null until the first row creates them; each fnum change replaces them with
            // fresh objects.
            Voucher_head voucher_head = null;
            Voucher_body voucher_body = null;

            DataTable dt = GetDgvToTable(dgv);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                fnum = dt.Rows[i]["fnum"].ToString().Trim();
                if (fnum != fnumOld)
                {
                    // Header values come from the first row of each group. Voucher_id is never
                    // set, so ModeToXml writes it as an empty element.
                    voucher_head = new Voucher_head();
                    voucher_head.Company = _nc_company;
                    voucher_head.Voucher_type = dt.Rows[i]["fgroup"].ToString().Trim();
                    voucher_head.Fiscal_year = MideVelParm.VoucherDate.Substring(0,4);
                    voucher_head.Accounting_period = ("00" + dt.Rows[i]["fperiod"].ToString()).Substring(("00" + dt.Rows[i]["fperiod"].ToString()).Length - 2, 2);
                    voucher_head.Attachment_number = "0";
                    voucher_head.Prepareddate = MideVelParm.VoucherDate;
                    voucher_head.Enter = _nc_enter;
                    voucher_head.Signature = "N";
                    voucher_head.Voucher_making_system = "总账";

                    voucher_body = new Voucher_body();
                    voucher_body.Entry = new List<Entry>();
                    
                }
                //上一条页签
                fnumOld = fnum;

                //判断第一次循环
                if (Num == "" || Num != fnum)
                {
                    // NC entry ids start at 1 per voucher: three rows give entry_id 1, 2 and 3.
                    iHang = 1;
                }
                else if (Num != "" && Num == fnum)//不是第一次循环
                {
                    iHang = iHang + 1;
                }
                Num = fnum;

                Entry RZRow = new Entry();
                RZRow.Entry_id = iHang.ToString();
                RZRow.Account_code = dt.Rows[i]["facctid"].ToString().Trim();
                RZRow.Abstracts = dt.Rows[i]["fexp"].ToString().Trim();
                RZRow.Currency = "人民币";
                // Only fdc "D" is treated as debit; any other value, including empty, fills the
                // credit side. A row with fdc "C" and credit 80 gives debit "0" and credit "80".
                if (dt.Rows[i]["fdc"].ToString().Trim()=="D")//借方
                {
                    RZRow.Primary_debit_amount = dt.Rows[i]["fdebit"].ToString();
                    RZRow.Natural_debit_currency = dt.Rows[i]["fdebit"].ToString();
                    RZRow.Primary_credit_amount = "0";
                    RZRow.Natural_credit_currency = "0";
                }
                else
                {
                    RZRow.Primary_debit_amount = "0";
                    RZRow.Natural_debit_currency = "0";
                    RZRow.Primary_credit_amount = dt.Rows[i]["fcredit"].ToString();
                    RZRow.Natural_credit_currency = dt.Rows[i]["fcredit"].ToString();
                }

                string ItemClassName = "";
                string ItemNumber = "";
                // A new container is made per row but attached only when at least one item exists;
                // otherwise the property stays null and Toxml writes an empty auxiliary_accounting
                // element.
                Auxiliary_accounting accounting = new Auxiliary_accounting();
                List<Assitem> assitemList = new List<Assitem>();

                for (int iu = 1; iu <= 3; iu++)
                {
                    ItemClassName = dt.Rows[i]["fclsname" + iu.ToString()].ToString().Trim();
                    ItemNumber = dt.Rows[i]["fobjid" + iu.ToString()].ToString().Trim();
                    if (ItemClassName != "" && ItemNumber != "")
                    {
                        Assitem assitem = new Assitem();
                        // Same matching order as in the HRP export. A class name matching none of
                        // the four codes still adds an Assitem with null Name and Value.
                        if (ItemClassName == thirdTypeKsID)//客户
                        {
                            assitem.Value = ItemNumber;
                            assitem.Name = "客商辅助核算";
                        }
                        else if (ItemClassName == thirdTypeKkID)//供应商
                        {
                            assitem.Value = ItemNumber;
                            assitem.Name = "客商辅助核算";
                        }
                        else if (ItemClassName == thirdTypeBmID)//部门
                        {
                            assitem.Value = ItemNumber;
                            assitem.Name = "部门档案";
                        }
                        else if (ItemClassName == thirdTypeYgID)//个人
                        {
                            assitem.Value = ItemNumber;
                            assitem.Name = "部门档案";
                        }
                        assitemList.Add(assitem);
                    }
                }
                if (assitemList.Count>0)
                {
                    accounting.Assitem = assitemList;
                    RZRow.Auxiliary_accounting = accounting;
                }
                voucher_body.Entry.Add(RZRow);
                fnumNew = "";
                if ((i + 1) < dt.Rows.Count)
                {
                    //此条是否为最后一条，不是则下一个页签
                    fnumNew = dt.Rows[i + 1]["fnum"].ToString().Trim();
                }

                // Sends when the next row starts another voucher or this is the last row; for
                // fnums 1,1,2 that is at i=1 and at i=2.
                if ((fnum != fnumNew && voucher_body != null) || (i + 1 == dt.Rows.Count))
                {
                    //判断是否整条,写入最后一条的文件头，同时重新开始下一条。

                    //开始处理表头
                    String xml = Toxml(voucher_head,voucher_body);

                    if (string.IsNullOrWhiteSpace(xml))
                    {
                        MideVelLog.WriteLog("转换XML格式异常", "");
                        MessageBox.Show("转换XML格式异常", "提示信息");
                        return false;
                    }
                    // Trailing slashes are trimmed from the base URL, and the query values are
                    // concatenated without encoding. A company "C1" and book "B2" give
                    // receiver=C1@B2.
                    string BaseURL = _nc_url.TrimEnd('/')+ "/service/XChangeServlet?account="+ _nc_account+ "&receiver="+ _nc_company + "@"+ _nc_receive;
                    MideVelLog.WriteLog("凭证日期[" + MideVelParm.VoucherDate + "]凭证[" + fnum.ToString() + "]请求地址：" + BaseURL + "", "");
                    MideVelLog.WriteLog("凭证日期[" + MideVelParm.VoucherDate + "]凭证[" + fnum.ToString() + "]上传串：" + xml + "", "");
                    //开始推送凭证
                    RequestHelper helper = new RequestHelper();
                    string result = helper.Post(BaseURL, xml);
                    MideVelLog.WriteLog("凭证日期[" + MideVelParm.VoucherDate + "]凭证[" + fnum.ToString() + "]返回结果：" + result + "", "");

                    //转换返回结果
                    MideVelErrorForm fm = new MideVelErrorForm(result, xml);
                    // On failure the reply form is shown modally and the export returns false;
                    // earlier vouchers have already been posted.
                    if (!fm.Sucess)
                    {
                        fm.ShowDialog();
                        return false;
                    }
                    fm.Dispose();
                }
            }
            if (!msgnoshow)
                MessageBox.Show("上传[用友NC_V5]服务器成功！", "提示信息");
             return true;
        }

        /// <summary>
        /// 将实体类转换为xml格式
        /// </summary>
        /// <param name="head"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public string Toxml(Voucher_head head, Voucher_body body)
        {
            // Builds the XML by string concatenation. The head's properties go through ModeToXml,
            // and each entry is written by reflection over Entry's properties, using lower-case
            // property names as element names. Abstracts is written as "abstract", and the
            // auxiliary items are nested as name/value item elements.
            System.Text.StringBuilder keyValuePairXml = new System.Text.StringBuilder();
            keyValuePairXml.AppendLine("<?xml version=\"1.0\" encoding='UTF-8'?>");
            // The receiver attribute comes from the static nc_receive field, not from the
            // parameters passed in.
            keyValuePairXml.AppendLine("<ufinterface  billtype=\"gl\" codeexchanged=\"y\" proc=\"add\"  receiver=\"" + nc_receive + "\"  roottag=\"voucher\" sender=\"QUANEREL\">");//指定<UFXML>根元素的标签名
            //开始拼表头

            keyValuePairXml.AppendLine("<voucher id=\"\">");

            keyValuePairXml.AppendLine("<voucher_head>");
            if (head != null)
            {
                keyValuePairXml.AppendLine(ModeToXml(head));
            }
            keyValuePairXml.AppendLine("</voucher_head>");

            //开始拼表体
            keyValuePairXml.AppendLine("<voucher_body>");
            if (body != null)
            {
                // body.Entry must be non-null; Export always sets it when creating the body.
                foreach (var item in body.Entry)
                {
                    keyValuePairXml.AppendLine("<entry>");
                    // Element order follows the order GetProperties returns, which the runtime
                    // does not guarantee to be declaration order.
                    foreach (var property in item.GetType().GetProperties())
                    {
                        //多条集合
                        if (property.Name == "Auxiliary_accounting")
                        {
                            keyValuePairXml.AppendLine("<auxiliary_accounting>");
                            Auxiliary_accounting Auxiliary_accounting = (Auxiliary_accounting)property.GetValue(item, null);
                            // A null container still produces an empty open/close pair, so every
                            // entry carries the element.
                            if (Auxiliary_accounting!=null)
                            {
                                foreach (var Assitem in Auxiliary_accounting.Assitem)
                                {
                                    // SecurityElement.Escape turns <, >, &, quotes and apostrophes
                                    // into XML entities, so names and values cannot break the
                                    // markup.
                                    keyValuePairXml.AppendLine("<item name=\""+System.Security.SecurityElement.Escape(Assitem.Name)+"" + "\">" + System.Security.SecurityElement.Escape(Assitem.Value) + "</item>");
                                }
                            }
                            
                            keyValuePairXml.AppendLine("</auxiliary_accounting>");
                        }
                        else
                        if (property.Name== "Abstracts")
                        {
                            keyValuePairXml.AppendLine("<abstract>" + System.Security.SecurityElement.Escape(Convert.ToString(property.GetValue(item, null))) + "</abstract>");
                        }
                        else
                        {
                            // An unset property gives Convert.ToString(null), which is the empty
                            // string, so it becomes an empty element such as
                            // <settlement></settlement>.
                            keyValuePairXml.AppendLine("<" + property.Name.ToLower() + ">" + System.Security.SecurityElement.Escape(Convert.ToString(property.GetValue(item, null))) + "</" + property.Name.ToLower() + ">");
                        }
                    }
                    keyValuePairXml.AppendLine("</entry>");
                }
            }
            
            keyValuePairXml.AppendLine("</voucher_body>");

            keyValuePairXml.AppendLine("</voucher>");
            keyValuePairXml.AppendLine("</ufinterface>");//指定根元素的结束标签
            return keyValuePairXml.ToString();
        }

        /// <summary>
        /// 将实体类转换为xml格式
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <returns></returns>
        public string ModeToXml<T>(T t)
        {
            // A null model yields an empty string, which Toxml never passes because it checks head
            // first.
            if (t == null)
            {
                return "";
            }
            System.Text.StringBuilder keyValuePairXml = new System.Text.StringBuilder();
            foreach (var property in t.GetType().GetProperties())
            {
                // Values are written as their plain string text, without the escaping Toxml
                // applies to entry values. Null values concatenate as empty, giving elements like
                // <voucher_id></voucher_id>.
                keyValuePairXml.AppendLine("<" + property.Name.ToLower() + ">" + property.GetValue(t, null) + "</" + property.Name.ToLower() + ">");
            }
            // Drops the final line break so the caller's AppendLine adds no blank line:
            // "...</x>\r\n" first loses "\n" and then "\r".
            return keyValuePairXml.ToString().TrimEnd('\n').TrimEnd('\r');
        }

    }


    /// <summary>
    /// Each property becomes a child of voucher_head, with its lower-case name as the tag;
    /// properties Export leaves unset are still written, as empty elements.
    /// </summary>
    public class Voucher_head //表头
    {
        /// <summary>
        /// 法人公司
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// 凭证类型
        /// </summary>
        public string Voucher_type { get; set; }

        /// <summary>
        /// 年份
        /// </summary>
        public string Fiscal_year { get; set; }

        /// <summary>
        /// 会计月
        /// </summary>
        public string Accounting_period { get; set; }

        /// <summary>
        /// 凭证号
        /// </summary>
        public string Voucher_id { get; set; }

        /// <summary>
        /// 附件数
        /// </summary>
        public string Attachment_number { get; set; }

        /// <summary>
        /// 制单日期
        /// </summary>
        public string Prepareddate { get; set; }

        /// <summary>
        /// 录票人姓名
        /// </summary>
        public string Enter { get; set; }

        /// <summary>
        /// 出纳姓名
        /// </summary>
        public string Cashier { get; set; }

        /// <summary>
        /// 是否签字标志
        /// </summary>
        public string Signature { get; set; }

        /// <summary>
        /// 审核人姓名
        /// </summary>
        public string Checker { get; set; }

        /// <summary>
        /// 记账日期
        /// </summary>
        public string Posting_date { get; set; }

        /// <summary>
        /// 记账人姓名
        /// </summary>
        public string Posting_person { get; set; }

        /// <summary>
        /// 凭证制作系统
        /// </summary>
        public string Voucher_making_system { get; set; }

        /// <summary>
        /// 备注1
        /// </summary>
        public string Memo1 { get; set; }

        /// <summary>
        /// 备注2
        /// </summary>
        public string Memo2 { get; set; }

        /// <summary>
        /// 保留字段1
        /// </summary>
        public string Reserve1 { get; set; }

        /// <summary>
        /// 保留字段2
        /// </summary>
        public string Reserve2 { get; set; }
    }

    /// <summary>
    /// Holds the entries of one voucher; Toxml writes each entry in list order.
    /// </summary>
    public class Voucher_body //表体
    {
        public List<Entry> Entry { get; set; }
    }

    /// <summary>
    /// One voucher entry. Each property becomes a lower-case child element, except Abstracts,
    /// written as abstract, and Auxiliary_accounting, written as nested item elements.
    /// </summary>
    public class Entry //分录内容
    {
        public string Entry_id { get; set; }
        public string Account_code { get; set; }
        public string Abstracts { get; set; }
        public string Settlement { get; set; }
        public string Bankcode { get; set; }
        public string Notetype { get; set; }
        public string Document_id { get; set; }
        public string Document_date { get; set; }
        public string Currency { get; set; }
        public string Unit_price { get; set; }
        public string Exchange_rate1 { get; set; }
        public string Exchange_rate2 { get; set; }
        public string Debit_quantity { get; set; }
        public string Primary_debit_amount { get; set; }
        public string Secondary_debit_amount { get; set; }
        public string Natural_debit_currency { get; set; }
        public string Credit_quantity { get; set; }
        public string Primary_credit_amount { get; set; }
        public string Secondary_credit_amount { get; set; }
        public string Natural_credit_currency { get; set; }
        public string Bill_type { get; set; }
        public string Bill_id { get; set; }
        public string Bill_date { get; set; }
        public Auxiliary_accounting Auxiliary_accounting { get; set; }
    }

    /// <summary>
    /// Wraps the item list; Export attaches it only when the list is non-empty.
    /// </summary>
    public class Auxiliary_accounting //辅助核算
    {
        public List<Assitem> Assitem { get; set; }
    }

    /// <summary>
    /// Name is written as the item's name attribute and Value as its text.
    /// </summary>
    public class Assitem //辅助核算列表
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
    #endregion
}
