using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 界面显示登录成功后的收银区结算按钮的操作事件 维护数据
    /// </summary>
    public class SettlementEvent : PubSubEvent<string>
    {
    }
}
