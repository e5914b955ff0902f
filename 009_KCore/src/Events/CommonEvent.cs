using J.Core.Events;
using K.Core.Definition;
using K.Core.Models;

namespace K.Core.Events
{
    /// <summary>
    /// 公共事件
    /// </summary>
    public class CommonEvent:PubSubEvent<string>
    {

    }
}
