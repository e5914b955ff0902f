// Stand-in for the J framework's event aggregator (J.Core.Events): one event object per type,
// subscribers called synchronously on the publisher's thread, tokens for unsubscribing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace J.Core.Events
{
    /// <summary>Handle returned by Subscribe; hands back to Unsubscribe.</summary>
    public sealed class SubscriptionToken : IEquatable<SubscriptionToken>
    {
        private readonly Guid id = Guid.NewGuid();
        public bool Equals(SubscriptionToken other) => other != null && other.id == id;
        public override bool Equals(object obj) => Equals(obj as SubscriptionToken);
        public override int GetHashCode() => id.GetHashCode();
    }

    public abstract class EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Delegate>> subscriptions = new List<KeyValuePair<SubscriptionToken, Delegate>>();

        protected SubscriptionToken InternalSubscribe(Delegate action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            var token = new SubscriptionToken();
            lock (subscriptions) subscriptions.Add(new KeyValuePair<SubscriptionToken, Delegate>(token, action));
            return token;
        }

        protected void InternalPublish(Action<Delegate> invoke)
        {
            Delegate[] actions;
            lock (subscriptions) actions = subscriptions.Select(s => s.Value).ToArray();
            foreach (var a in actions) invoke(a);
        }

        protected void InternalUnsubscribe(Delegate action)
        {
            lock (subscriptions) subscriptions.RemoveAll(s => Equals(s.Value, action));
        }

        protected bool InternalContains(Delegate action)
        {
            lock (subscriptions) return subscriptions.Any(s => Equals(s.Value, action));
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (subscriptions) subscriptions.RemoveAll(s => s.Key.Equals(token));
        }

        public virtual bool Contains(SubscriptionToken token)
        {
            lock (subscriptions) return subscriptions.Any(s => s.Key.Equals(token));
        }
    }

    /// <summary>An event without payload.</summary>
    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action) => InternalSubscribe(action);
        public void Publish() => InternalPublish(d => ((Action)d)());
        public void Unsubscribe(Action action) => InternalUnsubscribe(action);
        public bool Contains(Action action) => InternalContains(action);
    }

    /// <summary>An event carrying a payload of type T.</summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => InternalSubscribe(action);
        public void Publish(TPayload payload) => InternalPublish(d => ((Action<TPayload>)d)(payload));
        public void Unsubscribe(Action<TPayload> action) => InternalUnsubscribe(action);
        public bool Contains(Action<TPayload> action) => InternalContains(action);
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>Hands out one event instance per event type.</summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(TEventType), out var e))
                {
                    e = new TEventType();
                    events[typeof(TEventType)] = e;
                }
                return (TEventType)e;
            }
        }
    }
}
