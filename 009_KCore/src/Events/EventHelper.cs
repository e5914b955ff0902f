/*
 * Keeps one process-wide registry of subscription tokens and the events they belong to, so
 * subscriptions can be dropped all together or by event. The single instance is created on first
 * access to Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 事件订阅/解除帮助类
    /// </summary>
    public class EventHelper
    {
        private static EventHelper instance = null;
        public Dictionary<SubscriptionToken, EventBase> EventCollect;

        private EventHelper()
        {
            EventCollect = new Dictionary<SubscriptionToken, EventBase>();
        }

        public static EventHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EventHelper();
                }
                return instance;
            }
        }

        /// <summary>
        /// 解除所有订阅过的事件
        /// </summary>
        public void Unsubscribe()
        {
            foreach (var key in EventCollect.Keys)
            {
                EventCollect[key].Unsubscribe(key);
            }
            // The clear comes after the loop because removing entries inside the foreach over Keys
            // would break the enumeration.
            EventCollect.Clear();
        }

        /// <summary>
        /// A token that is already present is ignored, and its first event is kept.
        /// </summary>
        public void AddEvents(EventBase e, SubscriptionToken token)
        {
            if (!EventCollect.ContainsKey(token))
            {
                EventCollect.Add(token, e);
            }
        }

        public void UnsubscribeByEvent(EventBase e)
        {
            var findKeys = EventCollect.Keys.Where(o => EventCollect[o].Equals(e)).ToList();
            if (findKeys != null && findKeys.Count > 0)
            {
                foreach (var key in findKeys)
                {
                    // Matching tokens stay in EventCollect, so a later Unsubscribe() passes them
                    // to their event again.
                    EventCollect[key].Unsubscribe(key);
                }
            }
        }
    }
}
