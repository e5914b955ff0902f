using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Gift groups. The list may be null.
    /// </summary>
    public class GiveGroupDataModel
    {
        public List<GiveGroupInfo> list { get; set; }
    }
    /// <summary>
    /// One gift group and its quantity.
    /// </summary>
    public class GiveGroupInfo
    {
        /// <summary>
        /// 本次行id
        /// </summary>
        public string line_id { get; set; }

        /// <summary>
        /// 商品分组code
        /// </summary>
        public string group_id { get; set; }

        /// <summary>
        /// 商品分组名称
        /// </summary>
        public string group_name { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public string count { get; set; }
    }
}
