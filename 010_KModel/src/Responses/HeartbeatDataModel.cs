/*
 * Carries status values: notice and order flags and counts, a new version and an upgrade file
 * path, online states, a login rate and message, and the current time. Every value is a string
 * except Login_Rate.
 */
namespace K.Model.Responses
{
    public class HeartbeatDataModel
    {
        /// <summary>
        /// 是否有新的消息1-有，2-没有
        /// </summary>
        public string Notify_new { get; set; }

        /// <summary>
        /// 消息数量
        /// </summary>
        public string Notify_count { get; set; }

        /// <summary>
        /// 1是有新的追加订单，2是没有新的订单
        /// </summary>
        public string Order_new { get; set; }

        public string Order_count { get; set; }

        /// <summary>
        /// Version_new and Upgrade_file_path are independent strings, and nothing here requires a
        /// path when a version is present.
        /// </summary>
        public string Version_new { get; set; }

        public string Upgrade_file_path { get; set; }

        /// <summary>
        /// 在线状态1在线2离线
        /// </summary>
        public string Online_status { get; set; }

        /// <summary>
        /// 会员在线状态（开关）1开启，2关闭
        /// </summary>
        public string Vip_Online_Status { get; set; }
        /// <summary>
        /// This is an int, so a value that is never set reads as 0.
        /// </summary>
        public int Login_Rate { get; set; }
        public string Login_Msg { get; set; }

        /// <summary>
        /// 2020-10-29 14:04:13
        /// </summary>
        public string Now { get; set; }
    }
}
