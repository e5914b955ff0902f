using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace veltaren
{
    /// <summary>
    /// 后台返回数据的反序列化
    /// </summary>
    public static class Km_SerializerHelper
    {
        /// <summary>
        /// XML 转对象，失败返回 null
        /// </summary>
        public static T Deserializer<T>(string xml) where T : class
        {
            // Any failure is logged and turned into null, so callers must check for null instead
            // of catching.
            try
            {
                using (StringReader sr = new StringReader(xml))
                {
                    XmlSerializer xmldes = new XmlSerializer(typeof(T));
                    return xmldes.Deserialize(sr) as T;
                }
            }
            catch (Exception ex)
            {
                Km_Log.WriteLog("Deserializer ERROR:" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// JSON 数组转 List
        /// </summary>
        public static List<T> SerializerToList<T>(string json)
        {
            // Unlike Deserializer there is no catch: malformed JSON throws to the caller, and the
            // text "null" gives null.
            return JsonConvert.DeserializeObject<List<T>>(json);
        }
    }
}
