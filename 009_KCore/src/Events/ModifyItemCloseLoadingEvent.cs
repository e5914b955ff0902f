using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 关闭商品资料修改成功 关闭等待事件
    /// </summary>
    public class ModifyItemCloseLoadingEvent:PubSubEvent<object>
    {
    }
}
