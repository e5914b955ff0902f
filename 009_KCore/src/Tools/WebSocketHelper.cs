/*
 * Turns raw WebSocket text into application events. CallBack parses each message as SocketData
 * JSON and publishes its data on the event matching the cmd code, through an event aggregator
 * resolved from the container once in the constructor. An empty message is treated as the
 * connection closing.
 */
using J.Core.Events;
using J.Core.Ioc;
using K.Core.Common;
using K.Core.Events;
using Newtonsoft.Json;
using System.Net.Sockets;

namespace K.Core.Tools
{
    public class WebSocketHelper
    {
        /// <summary>
        /// 连接重连次数
        /// </summary>
        int reconnections = 0;

        #region 构造函数
        private IEventAggregator eventAggregator;

        public WebSocketHelper(IContainerExtension containerExtension)
        {
            this.eventAggregator = containerExtension.Resolve<IEventAggregator>();
        }

        #region Socket回调函数
        /// <summary>
        /// Socket回调函数
        /// </summary>
        /// <param name="msg"></param>
        public void CallBack(string msg)
        {
            // Null or empty text publishes WebSocketClosedEvent and stops, leaving the
            // reconnection count unchanged.
            if (string.IsNullOrEmpty(msg))
            {
                eventAggregator.GetEvent<WebSocketClosedEvent>().Publish(msg);
                return;
            }
            // Any non-empty message resets the reconnection count to zero before parsing.
            reconnections = 0;
            // Text that is not valid JSON throws out of CallBack, since nothing here catches it.
            SocketData recMessage = JsonConvert.DeserializeObject<SocketData>(msg);
            if (recMessage != null)
            {
                switch (recMessage.cmd)
                {
                    // Codes 0000 and 0001 both publish the heartbeat event. These codes and 0002
                    // pass the data object as is, while the later codes pass its ToString() text.
                    case "0000":
                        eventAggregator.GetEvent<HeartbeatEvent>().Publish(recMessage.data);
                        break;
                    case "0001":
                        eventAggregator.GetEvent<HeartbeatEvent>().Publish(recMessage.data);
                        break;
                    case "0002":
                        //发起拍照
                        eventAggregator.GetEvent<TakeInfoEvent>().Publish(recMessage.data);
                        break;
                    case "0003":
                        //订单查询会员支付
                        eventAggregator.GetEvent<RefreshOrderQueryStateEvent>().Publish(recMessage.data.ToString());
                        break;
                    case "0004":
                        //订单查询
                        eventAggregator.GetEvent<RefreshOrderQueryEvent>().Publish(recMessage.data.ToString());
                        break;
                    case "0005":
                        //支付请求
                        eventAggregator.GetEvent<PollPayEvent>().Publish(recMessage.data.ToString());
                        break;
                    case "0006":
                        //摄像头信息
                        eventAggregator.GetEvent<VideoInfoEvent>().Publish(recMessage.data.ToString());
                        break;
                    case "0008":
                        //右侧定制消息
                        eventAggregator.GetEvent<MessageInfoEvent>().Publish(recMessage.data.ToString());
                        break;
                    case "0010":
                        eventAggregator.GetEvent<PollVipPayEvent>().Publish(recMessage.data.ToString());
                        break;
                    // Any other cmd, such as 0007 or 0009, is ignored.
                    default:
                        break;
                }
            }
        }
        #endregion
        #endregion
    }
    /// <summary>
    /// Shape of each incoming message; only cmd and data are used by CallBack.
    /// </summary>
    public class SocketData
    {
        public string id { get; set; }
        public string type { get; set; }
        public string cmd { get; set; }
        public object data { get; set; }

    }
}
