using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Reply listing top-up plans for the member. The flags is_disable and is_deduction_enable are
    /// strings holding "0" or "1", not booleans, so compare them as text; their meanings run in
    /// opposite directions to what the names suggest.
    /// </summary>
    public class RechargeResponsModel
    {
        /// <summary>
        /// 总数
        /// </summary>
        public string total_count { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public List<RechargeSchemeModel> items { get; set; }

        /// <summary>
        /// 金额标题
        /// </summary>
        public List<string> item_titles { get; set; }

        /// <summary>
        /// 是否显示的方案需要自己解析
        /// </summary>
        public bool is_show_details { get; set; }

        /// <summary>
        /// 充值金额
        /// </summary>
        public string sum_amt { get; set; }
        
        /// <summary>
        /// 充值金额描述[充值金额赠送积分：积分加倍，赠送优惠券：X张]
        /// </summary>
        public string sum_amt_desc { get; set; }

        /// <summary>
        /// 是否禁用充值到本金功能(1不允许 0允许)
        /// </summary>
        public string is_disable  { get; set; }

        /// <summary>
        /// 充值金额是否支持抵扣('0'允许 '1"不允许)
        /// </summary>
        public string is_deduction_enable { get; set; }


        /// <summary>
        /// 充值成功信息
        /// </summary>
        public RechargeVipInfoModel vip { get; set; }
    }
}
