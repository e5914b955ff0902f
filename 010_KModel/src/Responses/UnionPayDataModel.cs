using Newtonsoft.Json;
namespace K.Model.Responses
{
    /// <summary>
    /// Card-terminal role (main or secondary) and whether the secondary unit is enabled.
    /// </summary>
    public  class UnionPayDataModel
    {
        /// <summary>
        /// 操作 主机 ， 从机
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 是否启动辅机
        /// </summary>
        public string assist { get; set; }
    }
}
