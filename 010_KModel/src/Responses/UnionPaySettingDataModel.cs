using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Card-terminal settings: is_new "1" selects the new terminal, and any other value the old
    /// one.
    /// </summary>
    public class UnionPaySettingDataModel
    {
        /// <summary>
        /// 当前银联配置信息
        /// </summary>
        public UnionPaySettingInfo setting { get; set; }
        /// <summary>
        /// 是否是新银联 1 新银联   其他为老银联
        /// </summary>
        public string is_new { get; set; }
        /// <summary>
        /// 当前配置模式 
        /// 1 pos标准
        ///  2 银商标准 
        /// </summary>
        public string mode { get; set; }
        /// <summary>
        /// 已开通的银行编码集合
        /// </summary>
        public List<string> open_nos { get; set; }
        /// <summary>
        /// 设置信息
        /// </summary>
        public string setting_message { get; set; }
        /// <summary>
        /// 银行参数配置字段
        /// </summary>
        public List<UnionPayArgsData> union_pay_args { get; set; }
    }
    /// <summary>
    /// 银联设置参数信息
    /// </summary>
    public class UnionPaySettingInfo
    {
        /// <summary>
        /// union_pay_data starts empty, so entries can be added straight after construction.
        /// </summary>
        public UnionPaySettingInfo()
        {
            union_pay_data = new List<UnionPayData>();
        }
        /// <summary>
        /// 编码
        /// </summary>
        public string no { get; set; }
        /// <summary>
        /// 端口
        /// </summary>
        public string port { get; set; }
        /// <summary>
        /// 是否打印小票
        /// </summary>
        public string is_print_bill { get; set; }
        /// <summary>
        /// 本地请求
        /// </summary>
        public string local_only { get; set; }
        /// <summary>
        /// 非快速返回
        /// </summary>
        public string not_quick_return { get; set; }
        /// <summary>
        /// 银联参数描述
        /// </summary>
        public List<UnionPayData> union_pay_data { get; set; }
    }
    /// <summary>
    /// Parameter schema for one bank, matched by no against open_nos.
    /// </summary>
    public class UnionPayArgsData
    {
        /// <summary>
        /// 编码
        /// </summary>
        public string no { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 参数信息
        /// </summary>
        public List<UnionPayData> data { get; set; }
    }
    /// <summary>
    /// A key/value parameter; is_file_path marks a value that is a path to a file.
    /// </summary>
    public class UnionPayData
    {
        /// <summary>
        /// 参数名称
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 参数值
        /// </summary>
        public string value { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 是否为文件信息
        /// </summary>
        public string is_file_path { get; set; }
    }
}
