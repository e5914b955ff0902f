namespace K.Model.Responses
{
    /// <summary>
    /// Fields of a push message; counts and flags arrive as strings.
    /// </summary>
    public class WebSocketInfoModel
    {
        /// <summary>
        /// 服务器时间
        /// </summary>
        public  string now { get; set; }
        /// <summary>
        /// 打印
        /// </summary>
        public string prints { get; set; }
        /// <summary>
        /// 声音
        /// </summary>
        public string voices { get; set; }
        /// <summary>
        /// 刷新页面
        /// </summary>
        public string refresh { get; set; }
        /// <summary>
        /// 待接单数量
        /// </summary>
        public string untreated_count { get; set; }
        /// <summary>
        /// 等待到店自取
        /// </summary>
        public string wait_self_shipping_count { get; set; }
    }

   
}
