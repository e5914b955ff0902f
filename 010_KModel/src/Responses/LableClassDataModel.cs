/*
 * Wraps the list of label classes, each a LableClassListModel, read from JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// 类别列表模块
    /// </summary>
    public class LableClassDataModel
    {
        public List<LableClassListModel> list { set; get; }
    }
}
