using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 前台扫描表单提交事件
    /// </summary>
    public class ScanCodeEvent : PubSubEvent<object>
    {
    }
}
