/*
 * Wraps the km_unionpay_com payment library. GetUnionPayTypeList and UnionPayInit place the static
 * km_payfun instance into Km_UnionCommon.km_payfun, then list the configured payment types or
 * initialise one. UnionPayFunc then sends a request through that shared instance and copies the
 * reply into a UnionPayResult. UnionPayFunc reads Km_UnionCommon.km_payfun without assigning it,
 * so it depends on that field having been set beforehand.
 */
using System;
using System.Collections.Generic;
using K.Core.Common;
using K.Model.Requests;

namespace K.Core.Tools
{
    public class UnionPayHelper
    {
        public UnionPayHelper()
        {
 
        }

        #region 方法

        /// <summary>
        /// 获取银联类型列表
        /// </summary>
        public static List<KeyValuePair<string, string>> GetUnionPayTypeList()
        {
            List<KeyValuePair<string, string>> unionPayKeyValueList = new List<KeyValuePair<string, string>>();
            km_unionpay_com.Km_UnionCommon.km_payfun = km_payfun;
            km_unionpay_com.Km_UnionCommon.km_payfun.UinonList().ForEach(x =>
            {
                // Each entry is "key:name"; key "0" gets the fixed label 无银联设置, so "0:x" becomes
                // ("0", "无银联设置").
                var tmp = x.Split(new char[] { ':' });
                //无银联的情况下
                if (tmp[0] == "0")
                {
                    tmp[1] = "无银联设置";
                }

                unionPayKeyValueList.Add(new KeyValuePair<string, string>(tmp[0], tmp[1]));
            });
            return unionPayKeyValueList;
        }

        /// <summary>
        /// 银联初始化
        /// </summary>
        public static void UnionPayInit(string pay_UnionPay_Type, string pay_UnionPay_Port, string ismobilePay)
        {
            var unionPayKeyValueList = new List<KeyValuePair<string, string>>();
            string unionType = "";
            km_unionpay_com.Km_UnionCommon.km_payfun = km_payfun;
            // Keeps the whole "key:name" entry whose key equals pay_UnionPay_Type. With no match,
            // unionType stays "" and is passed on as is; with several matches, the last one wins.
            km_unionpay_com.Km_UnionCommon.km_payfun.UinonList().ForEach(x =>
            {
                var tmp = x.Split(new char[] { ':' });
                if (tmp[0] == pay_UnionPay_Type)
                {
                    unionType = x;
                }
            });
            //初始化
            string Samedity_Store_Code = System.Configuration.ConfigurationManager.AppSettings["PosId"];
            // The store code comes from the PosId app setting and the operator from the logged-in
            // user.
            km_unionpay_com.Km_UnionCommon.km_payfun.GetPayStrParm_Bs(unionType, pay_UnionPay_Port, Samedity_Store_Code, K.Core.Common.GlobalClass.User.user_id, "", "1", "", ismobilePay);
        }

        /// <summary>
        /// 方法调用
        /// </summary>
        /// <param name="func">查询B消费R预授权C取消消费D预授权撤销E预授权完成请求</param>
        /// <param name="amt">金额</param>
        public static UnionPayResult UnionPayFunc(string func, string amt = "", string unionFlowId = "",string scanCode="", UnionRequestModel _goodsData=default(UnionRequestModel))
        {
            UnionPayResult result = new UnionPayResult();
            try
            {
                km_unionpay_com.Km_UnionPayStrParm PayStrParm = new km_unionpay_com.Km_UnionPayStrParm();
                // A scanned code becomes the auth code, but a B request with IsNotQuickRefund set
                // clears it again.
                if (!string.IsNullOrEmpty(scanCode))
                {
                    PayStrParm.AuthCode = scanCode;
                }
                //B交易且是不是快速退款
                if (func == "B" && GlobalClass.IsNotQuickRefund == true)
                {
                    PayStrParm.AuthCode = "";
                }
                //银行营销
                if ((_goodsData != null))
                {
                    // Item details are sent only when goods data is supplied and bank item
                    // marketing is set to "1" in the config.
                    if (GlobalClass.Config?.is_bank_item_marketing == "1")
                    {
                        PayStrParm.ItemNo = _goodsData.ItemNo;
                        PayStrParm.ItemName = _goodsData.ItemName;
                        PayStrParm.SaleQty = _goodsData.SaleQty;
                        PayStrParm.SalePrice = _goodsData.SalePrice;
                    }
                }
                PayStrParm.RunPath = AppDomain.CurrentDomain.BaseDirectory;
                var jonDic = new Newtonsoft.Json.Linq.JObject();
                jonDic["branch_no"] = GlobalClass.User.Branch_Code;
                // KeyB carries a JSON object holding only the branch code, for example
                // {"branch_no":"001"}.
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(jonDic);
                PayStrParm.KeyB = json;

                string flowNo = CommHelper.GetFlowNo();
                km_unionpay_com.Km_UnionCommon.km_payfun.OpenIni("BS", func, amt, flowNo, PayStrParm);
                // The results are read from the library's own PayStrParm, not from the local
                // object passed in; a non-numeric Rtn makes Convert.ToInt16 throw into the catch
                // below.
                result.Status = Convert.ToInt16(km_unionpay_com.Km_UnionCommon.km_payfun.PayStrParm.Rtn);
                result.PrintName = km_unionpay_com.Km_UnionCommon.km_payfun.PayStrParm.PrintFilename;
                result.Msg = km_unionpay_com.Km_UnionCommon.km_payfun.PayStrParm.msg;
                result.FlowNo = km_unionpay_com.Km_UnionCommon.km_payfun.PayStrParm.CardNo;
                result.PayNo = PayNoConverter(km_unionpay_com.Km_UnionCommon.km_payfun.PayStrParm.PayMemo);

                // CardNo from the library is used as the flow number. When it is empty, the flow
                // number passed to OpenIni is used.
                if (string.IsNullOrEmpty(result.FlowNo))
                {
                    result.FlowNo = flowNo;
                }
                result.Amt = km_unionpay_com.Km_UnionCommon.km_payfun.PayStrParm.TradeAmount;

            }
            catch (Exception)
            {
                // On any exception, Status stays 0 and only this message is set.
                result.Msg = "银联支付异常，请联系系统管理员";
            }

            return result;
        }

        /// <summary>
        /// 银联名称转对应code
        /// </summary>
        /// <param name="payno"></param>
        /// <returns></returns>
        private static string PayNoConverter(string payno)
        {
            // Maps the payment name reported by the library: 微信 gives "56", 支付宝 gives "51", and
            // every other name, listed or not, gives an empty string.
            string returnStr = string.Empty;
            switch (payno)
            {
                case "微信":
                    returnStr = "56";
                    break;
                case "支付宝":
                    returnStr = "51";
                    break;
                case "银联卡":
                    break;
                case "云闪付":
                    break;
                case "三峡付":
                    break;
                case "银联二维码":
                    break;
                case "花呗分期":
                    break;
                case "京东支付":
                    break;
            }

            return returnStr;
        }
        #endregion

        /// <summary>
        /// Single library instance shared by all three methods through Km_UnionCommon.km_payfun.
        /// </summary>
        private static km_unionpay_com.Km_UnionPayFun km_payfun = new km_unionpay_com.Km_UnionPayFun();
        public static bool flag = false;
        
        // 是否打开银联程序
        public static string UnionPayIsOpen = "";

        public static bool BranchIsAuth = false;
    }

    public class UnionPayResult
    {
        /// <summary>
        /// Numeric return code taken from the library's Rtn.
        /// </summary>
        public int Status { get; set; }

        public string Msg { get; set; }

        public string Code { get; set; }

        public string FlowNo { get; set; }

        public string PrintName { get; set; }

        public string Amt { get; set; }

        /// <summary>
        /// Payment code from PayNoConverter, empty for names it does not map.
        /// </summary>
        public string PayNo { get; set; }

    }
}
