/*
 * Holds only untyped print content; readers must cast prints themselves.
 */
namespace K.Model.Responses
{
    public class reprintStoreOrderDataModel
    {
        /// <summary>
        /// 补录小票打印内容，其打印模式需要是1（服务端模式）
        /// </summary>
        public object prints { get; set; }
    }
}
