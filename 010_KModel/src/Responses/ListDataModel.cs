using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 展示列表数据模型
    /// </summary>

    public class ListDataModel
    {
        //列表
        public List<OrderListModel> List { set; get; }
    }
}
