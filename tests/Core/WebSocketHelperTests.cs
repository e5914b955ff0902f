using System.Collections.Generic;
using J.Core.Events;
using J.Core.Ioc;
using J.Unity;
using K.Core.Events;
using K.Core.Tools;
using Xunit;

namespace KPos.Tests.Core
{
    /// <summary>Job: pushed socket messages reach subscribers through the J event aggregator.</summary>
    public class WebSocketHelperTests
    {
        /// <summary>
        /// The helper receives only the container, so the aggregator must be a singleton. That way
        /// the helper and the subscribers below share one instance.
        /// </summary>
        [Fact]
        public void Messages_are_published_by_cmd_and_an_empty_message_publishes_WebSocketClosed()
        {
            var container = new UnityContainerExtension();
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            var events = container.Resolve<IEventAggregator>();
            var seen = new List<string>();
            events.GetEvent<HeartbeatEvent>().Subscribe(o => seen.Add("beat:" + o));
            events.GetEvent<MessageInfoEvent>().Subscribe(o => seen.Add("msg:" + o));
            events.GetEvent<WebSocketClosedEvent>().Subscribe(s => seen.Add("closed:" + s));

            var helper = new WebSocketHelper(container);
            helper.CallBack("{\"id\":\"1\",\"type\":\"t\",\"cmd\":\"0001\",\"data\":\"ping\"}");
            helper.CallBack("{\"id\":\"2\",\"type\":\"t\",\"cmd\":\"0008\",\"data\":\"欢迎光临\"}");
            // Cmd 0009 publishes none of the three events, so it adds nothing to seen.
            helper.CallBack("{\"id\":\"3\",\"type\":\"t\",\"cmd\":\"0009\",\"data\":\"dropped\"}");
            // An empty message publishes WebSocketClosedEvent with an empty string, which gives
            // "closed:".
            helper.CallBack("");

            Assert.Equal(new[] { "beat:ping", "msg:欢迎光临", "closed:" }, seen);
        }

        [Fact]
        public void Events_unsubscribed_through_EventHelper_are_no_longer_delivered()
        {
            var events = new EventAggregator();
            var heartbeat = events.GetEvent<HeartbeatEvent>();
            int beats = 0;
            EventHelper.Instance.AddEvents(heartbeat, heartbeat.Subscribe(o => beats++));
            heartbeat.Publish("a");
            // EventHelper.Instance is shared across tests, so Unsubscribe must also empty
            // EventCollect.
            EventHelper.Instance.Unsubscribe();
            heartbeat.Publish("b");
            Assert.Equal(1, beats);
            Assert.Empty(EventHelper.Instance.EventCollect);
        }
    }
}
