/*
 * Defines the message payload carried by the common and business-tip events. BusTipMsgManager
 * extends MessageManager with dialog text and options, so a tip message still carries the shared
 * code, success flag and data fields.
 */
using J.Core.Events;
using K.Core.Definition;

namespace K.Core.Events
{
    /// <summary>
    /// 事件消息
    /// </summary>
    public class MessageManager
    {
        public string Message;
        public string Code;
        public bool Success;
        public EventsType Type;
        public bool IsReturn;
        public string Iscurscene;

        public object Data { get; set; }
    }

    /// <summary>
    /// 公共事件，热点事件
    /// </summary>
    public class CommonActionEvent : PubSubEvent<MessageManager>
    {
    }

    /// <summary>
    /// 业务提示消息
    /// </summary>
    public class BusTipMsgManager : MessageManager
    {
        public string OperatorDesc { get; set; }

        public string Title { get; set; }

        public string IconType { get; set; }

        public bool ShowSuccessTips { get; set; }

        /// <summary>
        /// Defaults to "Esc" when the publisher does not set it.
        /// </summary>
        public string EnterKeyText { get; set; } = "Esc";
    }

    /// <summary>
    /// 业务提示事件
    /// </summary>
    public class BusTipActionEvent : PubSubEvent<BusTipMsgManager>
    {
    }
}
