/*
 * Holds three lists, namely reasons, owner deliveries and platform deliveries, that all reuse
 * DeliversModel, so an entry in any list has the same id, name and deliveryType fields.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class TakeoutConfigModel
    {
        public List<DeliversModel> reasons { get; set; }
        public List<DeliversModel> owner_delivers { get; set; }
        public List<DeliversModel> platform_delivers { get; set; }
    }
    public class DeliversModel
    {
        /// <summary>
        /// id
        /// </summary>
        public string id { get; set; }
        /// <summary>
        ///名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 配送方式
        /// </summary>
        public string deliveryType { get; set; }
    }
}
