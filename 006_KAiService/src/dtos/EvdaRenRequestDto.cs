/*
 * The EvdaRen reply envelope and its check. The generic class carries either a nested status
 * object or a top-level code and msg, together with a typed data payload. Valid turns any
 * non-success reply into an exception. The study-data and delete shapes are the payloads exchanged
 * through it.
 */
using K.Service.Exceptions;
using Newtonsoft.Json;

namespace K.AiService.dtos
{
    public class EvdaRenRequestDto<T>
    {
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "msg")]
        public string Msg { get; set; }

        [JsonProperty(PropertyName = "status")]
        public EvdaRenRequestStatusDto Status { get; set; }

        [JsonProperty(PropertyName = "data")]
        public T Data { get; set; }

        /// <summary>
        /// Returns normally only on success and throws otherwise, so callers read Data after
        /// calling Valid.
        /// </summary>
        public void Valid()
        {
            // A present status object takes precedence: the top-level Code and Msg are then
            // ignored, even when they would signal an error.
            if (this.Status != null)
            {
                if (this.Status.Code != "1")
                {
                    // The message joins the code in brackets with the text, for example code "0"
                    // and msg "bad" give "[0]bad".
                    throw new System.Exception("[" + this.Status.Code + "]" + this.Status.Msg);
                }
                return;
            }
            switch (this.Code)
            {
                case "1":
                    return;
                // This one code is turned into DeviceNotActiveException so callers can catch an
                // inactive device apart from other failures. Any other code, null included, falls
                // to the generic exception, for example "[500]x".
                case "2002":
                    throw new DeviceNotActiveException("设备未激活！");
                default:
                    throw new System.Exception("[" + this.Code + "]" + this.Msg);
            }
        }
    }

    public class EvdaRenRequestStatusDto
    {
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "msg")]
        public string Msg { get; set; }
    }

    /// <summary>
    /// Learning data travels as a single string with its MD5 hash and a timestamp, all three kept
    /// as strings.
    /// </summary>
    public class EvdaRenStudyDataDto
    {
        /// <summary>
        /// 学习数据
        /// </summary>
        [JsonProperty(PropertyName = "studyData")]
        public string StudyData { get; set; }

        /// <summary>
        /// 学习数据的md5
        /// </summary>
        [JsonProperty(PropertyName = "studyDataMd5")]
        public string StudyDataMd5 { get; set; }

        /// <summary>
        /// 数据的生成时间
        /// </summary>
        [JsonProperty(PropertyName = "timestamp")]
        public string Timestamp { get; set; }
    }

    public class EvdaRenDeleteDataDto
    {
        [JsonProperty(PropertyName = "pluList")]
        public System.Collections.Generic.List<EvdaRenDeleteData> PluList { get; set; }

        /// <summary>
        /// Starts empty so entries can be added at once and a fresh instance serializes as an empty
        /// pluList.
        /// </summary>
        public EvdaRenDeleteDataDto()
        {
            this.PluList = new System.Collections.Generic.List<EvdaRenDeleteData>();
        }
    }

    public class EvdaRenDeleteData
    {
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
