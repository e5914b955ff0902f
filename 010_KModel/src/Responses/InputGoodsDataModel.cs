/*
 * Holds an input prompt for a goods line. It has the inherited CommonMsgModel members plus string
 * fields and one OrderCartListModel item.
 */
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 输入提示信息
    /// </summary>
    
    public class InputGoodsDataModel : CommonMsgModel
    {
        /// <summary>
        /// Unlike InputDataModel.Assist, this has no initial value, so it is null when the key is
        /// absent.
        /// </summary>
        public string assist { get; set; }
        public OrderCartListModel item { get; set; }
        public string operate { get; set; }
        public string auth_name { get; set; }
        public string auth_type { get; set; }
        public string key { get; set; }
        public string message { get; set; }
        public string ok { get; set; }
        public string title { get; set; }  


    }
}
