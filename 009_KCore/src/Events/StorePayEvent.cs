using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 会员储值功能 加载充值界面之前隐藏零钞找补界面，改变接口类型
    /// </summary>
    public class StorePayEvent : PubSubEvent
    {

    }
}
