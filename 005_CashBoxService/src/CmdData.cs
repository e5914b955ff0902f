using System;

namespace CashBoxService
{
    /// <summary>
    /// 指令对象
    /// </summary>
    public class CmdData
    {
        /// <summary>
        /// 键（指令类型）
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 数据
        /// </summary>
        public Object Data { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 报文时间
        /// </summary>
        public string Time { get; set; }
    }
}
