/*
 * One list entry for a shared setting: an id, an upload time and the full ShareSettingDataModel.
 */
namespace K.Model.Responses
{
    public class ShareSettingListModel
    {
        /// <summary>
        /// 共享设置ID
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 最近上传时间
        /// </summary>
        public string upload_time { get; set; }

        public ShareSettingDataModel setting { get; set; }
    }
}
