using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace veltaren.Common
{
    public static class CommonHelper
    {
        /// <summary>
        /// 对象转json
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ConvertToJson(object obj)
        {
            JsonSerializerSettings setting = new JsonSerializerSettings();
            setting.NullValueHandling = NullValueHandling.Include;
            // Serialized without indentation, so the output is compact while whitespace inside
            // string values is kept, e.g. "a b" stays "a b".
            return Newtonsoft.Json.JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.None, setting);
        }

        /// <summary>
        /// To the double.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public static double ToDouble(Object obj)
        {
            if (obj == null)
                return 0.0;

            double result;
            // Text that does not parse gives 0, so 0 is returned for null, for bad input and for a
            // real zero alike.
            if (!Double.TryParse(obj.ToString(), out result))
                result = 0;
            return result;
        }
        /// <summary>
        /// To the string.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public static string ToStr(Object obj)
        {
            if (obj == null)
                return "";

            return obj.ToString();
        }
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <returns></returns>
        public static bool DeleteFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath) == true)
                {
                    // A read-only file is made normal first, since File.Delete fails on read-only
                    // files.
                    if (File.GetAttributes(filePath).ToString().IndexOf("ReadOnly") != -1)
                    {
                        File.SetAttributes(filePath, FileAttributes.Normal);
                    }
                    File.Delete(filePath);
                }
                // True also when the file did not exist; false only when an exception was caught
                // and logged.
                return true;
            }
            catch (Exception err)
            {
                Km_Log.WriteLog("删除文件" + filePath + "失败:" + err.Message);
                return false;
            }
        }

        public static string MainTitle = "通用传秤工具(C) V2024.11.25.1";
        public const string ToolVersion = "2024.11.25.1";
    }
}
