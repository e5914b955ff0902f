/*
 * Describes an exchange order's detail: a total amount string and a list of item lines, each with
 * a type, codes, a name, a price, a factor quantity, a quantity and an amount.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
   public class ExChangeOrderDetailDataModel
    {


        public string sum_amt { get; set; }
        /// <summary>
        /// This is a public field, not a property, so any code that reads only properties will not
        /// see it.
        /// </summary>
        public List<ExChangeOrderDetailInfoModel> detail;

    }

    public class ExChangeOrderDetailInfoModel
    {
        /// <summary>
        /// 商品类型，0普通商品，1赠品，2卡券，'3储值卡'，4套餐（此为父商品，若为子商品则为空）
        /// </summary>
        public string item_type { get; set; }

        /// <summary>
        /// 11.8.10	订单详情/商品列表本次销售明细变更-增加 item_code 字段
        /// </summary>
        public string item_code { get; set; }

        public string name { get; set; }

        public string item_no { get; set; }

        public string price { get; set; }

        /// <summary>
        /// 即售价，现价
        /// </summary>
        public string factor_qty { get; set; }

        public string qty { get; set; }

        /// <summary>
        /// The amount is supplied as text and is not computed here from price and qty.
        /// </summary>
        public string amt { get; set; }
    }
}
