/*
 * Carries only a token string, null until the caller assigns it.
 */
using Newtonsoft.Json;

namespace K.Model.Requests
{
    /// <summary>
    /// 获取自定义商品
    /// </summary>
    public class getStoreItemsModel
    {
        public string token { get; set; }
    }
}
