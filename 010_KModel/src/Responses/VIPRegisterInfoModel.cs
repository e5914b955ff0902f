using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// The register form shows show_properties and requires must_properties.
    /// </summary>
    public class VIPRegisterInfoModel
    {
        /// <summary>
        /// 类型列表
        /// </summary>
       public List<CategoriesInfo> categories { get; set; }
        /// <summary>
        /// 必须字段
        /// </summary>
       public  List<string> must_properties { get; set; }
        /// <summary>
        /// 展示字段
        /// </summary>
       public  List<string> show_properties { get; set; }
    }
    public class CategoriesInfo
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 编号
        /// </summary>
        public string no { get; set; }
        /// <summary>
        /// 扩展
        /// </summary>
        public string name_ext { get; set; }
    }
}
