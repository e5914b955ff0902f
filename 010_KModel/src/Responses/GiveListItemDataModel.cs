/*
 * Describes a paged list of give items: the lines on the current page plus totals, a title, page
 * counters, a total count and the current line id. Each GiveListItemInfo line carries its line id,
 * key, item id, page index, code, unit, name, original and current price, rebate, maximum and
 * current quantity, fresh type and discount amount. All of them are strings, so any arithmetic or
 * comparison needs parsing first.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
   public class GiveListItemDataModel
    {
        public List<GiveListItemInfo> item_list { get; set; }

        public string total_qty { get; set; }

        public string total_amt { get; set; }

        public string title { get; set; }

        /// <summary>
        /// The page counters are strings, so parse them before comparing current_page with
        /// total_page.
        /// </summary>
        public string current_page { get; set; }

        public string total_page { get; set; }

        public string total_count { get; set; }

        public string current_line_id { get; set; }
    }

    public class GiveListItemInfo
    {
        public string line_id { get; set; }

        /// <summary>
        /// 商品领取码
        /// </summary>
        public string key { get; set; }

        /// <summary>
        /// 商品id
        /// </summary>
        public string item_id { get; set; }

        /// <summary>
        /// 当前项所在页的数字，1是第二页
        /// </summary>
        public string page { get; set; }

        /// <summary>
        /// «样品»兑换礼品2175商品编码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// org_price is kept alongside price so the two can differ. Neither price nor discount_amt
        /// is derived from the other here.
        /// </summary>
        public string org_price { get; set; }

        /// <summary>
        /// 商品当前价格
        /// </summary>
        public string price { get; set; }

        /// <summary>
        /// 折扣
        /// </summary>
        public string rebate { get; set; }

        /// <summary>
        /// Nothing in this class stops qty from exceeding max_qty, so any limit check must happen
        /// where the values are used.
        /// </summary>
        public string max_qty { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public string qty { get; set; }

        /// <summary>
        /// 商品生鲜类型标识,0为普通商品,1为称重商品,2为计件商品
        /// </summary>
        public string fresh_type { get; set; }

        public string discount_amt { get; set; }
    }
}
