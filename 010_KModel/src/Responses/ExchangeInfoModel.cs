/*
 * ExchangeInfoModel adds exchange integral, limit, stock, end date and required amount to the
 * dialog fields and the items list it inherits. ExchangeModel is a separate item name, integral
 * and count triple.
 */
namespace K.Model.Responses
{
   public class ExchangeInfoModel:ExchangeMsgModel
    {
        public string can_exchange_integral { get; set; }

        public string exchange_need_integral { get; set; }

        public string exchange_limit { get; set; }

        public string exchange_stock { get; set; }

        public string exchange_enddate { get; set; }

        public string exchange_need_amt { get; set; }

    }

    public class ExchangeModel {
        public string item_name { get; set; }
        public string item_integral { get; set; }
        public string item_count { get; set; }
    }
}
