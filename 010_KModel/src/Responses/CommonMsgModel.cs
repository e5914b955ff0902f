/*
 * Describes a dialog with a title, a message, button texts and a default choice. ExchangeMsgModel
 * extends it with a list of item strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class CommonMsgModel
    {

        public string Message { get; set; }

        public string Ok { get; set; }

        public string Title { get; set; }
        /// <summary>
        /// 取消按钮文本
        /// </summary>
        public string Cancel_Text {get;set;}
        /// <summary>
        /// 弹框默认选中1-ok,2-cancel
        /// </summary>
        public string Default {get;set;}
    }

    public class ExchangeMsgModel : CommonMsgModel {
        /// <summary>
        /// No list is created by default, so Items is null until it is assigned.
        /// </summary>
        public List<string> Items { get; set; }
    }
}
