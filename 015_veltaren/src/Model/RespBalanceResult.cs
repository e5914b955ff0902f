namespace veltaren.Model
{
    /// <summary>
    /// 单台秤的传秤结果（接口返回、apibalance_result.txt）
    /// </summary>
    public class RespBalanceResult
    {
        public string Type { get; set; }
        public string Ip { get; set; }
        public string Port { get; set; }
        /// <summary>
        /// Item count is a string like Ip and Port; parse it before any arithmetic.
        /// </summary>
        public string ItemCount { get; set; }
        /// <summary>1 成功 -1 失败</summary>
        public int Status { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// 当前传输的同步编号
    /// </summary>
    public class RespItemSyncId
    {
        public string SyncId { get; set; }
    }
}
