// Stand-in for System.Windows.Interactivity (Blend SDK): the attached Behaviors collection and
// the Behavior base classes, with only what the project's XAML and code use.
using System;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactions", "Microsoft.Expression.Interactivity.Layout")]

namespace System.Windows.Interactivity
{
    /// <summary>Holds the behaviours attached to an element.</summary>
    public static class Interaction
    {
        public static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        /// <summary>The element's behaviours; the collection is made on first use, as XAML needs.</summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var list = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (list == null)
            {
                list = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, list);
            }
            return list;
        }
    }

    /// <summary>Attaches each behaviour to the owner as it is added.</summary>
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        readonly DependencyObject owner;

        internal BehaviorCollection(DependencyObject owner)
        {
            this.owner = owner;
            ((System.Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null) foreach (Behavior b in e.NewItems) b.Attach(this.owner);
                if (e.OldItems != null) foreach (Behavior b in e.OldItems) b.Detach();
            };
        }

        protected override Freezable CreateInstanceCore() => new BehaviorCollection(owner);
    }

    /// <summary>A piece of interactive behaviour attached to one element.</summary>
    public abstract class Behavior : System.Windows.Media.Animation.Animatable
    {
        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject obj)
        {
            AssociatedObject = obj;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }
        protected virtual void OnDetaching() { }
        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    /// <summary>A behaviour for elements of type T.</summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        public new T AssociatedObject => (T)base.AssociatedObject;
    }
}
