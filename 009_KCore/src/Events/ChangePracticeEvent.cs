using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 收银界面查发改变
    /// </summary>
    public class ChangePracticeEvent:PubSubEvent
    {
    }
}
