/*
 * Describes a print template with id, image URLs, print count, type, version, print number and
 * named layouts. TaskPrintLayoutContent lists the fields of one layout component.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class TakePrintTemplateDataModel
    {
        public string id { get; set; }
        public List<string> imgUrlList { get; set; }
        public string printNum { get; set; }
        public string type { get; set; }
        public string version { get; set; }
        public List<TaskPrintLayout> layouts { get; set; }
        public string printNo { get; set; }
    }
    public class TaskPrintLayout
    {
        /// <summary>
        /// Raw string; nothing here converts it into TaskPrintLayoutContent.
        /// </summary>
        public string content { get; set; }
        public string name { get; set; }
    }
    public class TaskPrintLayoutContent
    {
        public string componentType { get; set; }
        public string bottomSpace { get; set; }
        /// <summary>
        /// Sizes, widths and flags such as hideContent are strings, not numbers or booleans.
        /// </summary>
        public string driverFontSize { get; set; }
        public string fieldName { get; set; }
        public string textAlign { get; set; }
        public string width { get; set; }
        public string fontSize { get; set; }
        public string hideFieldName { get; set; }
        public string hideContent { get; set; }
        public string content { get; set; }
        public string url { get; set; }
        public string weight { get; set; }
    }
}
