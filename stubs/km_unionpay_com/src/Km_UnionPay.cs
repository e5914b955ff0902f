// Stand-in for the bank-card terminal library km_unionpay_com (members 009 UnionPayHelper calls).
// There is no bank terminal here: the list of terminal types holds only "0" (no card payment set
// up), and every transaction is refused with Rtn "-1" and a message; no payment is ever made.
using System.Collections.Generic;

namespace km_unionpay_com
{
    public class Km_UnionPayStrParm
    {
        public string AuthCode { get; set; } = "";
        public string ItemNo { get; set; } = "";
        public string ItemName { get; set; } = "";
        public string SaleQty { get; set; } = "";
        public string SalePrice { get; set; } = "";
        public string RunPath { get; set; } = "";
        public string KeyB { get; set; } = "";
        public string Rtn { get; set; } = "";
        public string PrintFilename { get; set; } = "";
        public string msg { get; set; } = "";
        public string CardNo { get; set; } = "";
        public string PayMemo { get; set; } = "";
        public string TradeAmount { get; set; } = "";
    }

    public class Km_UnionPayFun
    {
        public Km_UnionPayStrParm PayStrParm { get; set; } = new Km_UnionPayStrParm();

        /// <summary>Terminal types as "code:name"; here only "0", no terminal.</summary>
        public List<string> UinonList() => new List<string> { "0:" };

        public void GetPayStrParm_Bs(string unionType, string port, string storeCode, string userId, string p5, string p6, string p7, string isMobilePay)
        {
        }

        /// <summary>Refuses every transaction: there is no terminal.</summary>
        public void OpenIni(string bank, string func, string amt, string flowNo, Km_UnionPayStrParm parm)
        {
            parm.Rtn = "-1";
            parm.msg = "no bank terminal (stand-in): no payment made";
            parm.CardNo = "";
            parm.TradeAmount = "";
            PayStrParm = parm;
        }
    }

    public static class Km_UnionCommon
    {
        public static Km_UnionPayFun km_payfun;
    }
}
