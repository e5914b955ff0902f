// Stand-in for the J framework's regions (J.Wpf.Regions): named places in the UI (a ContentControl,
// ItemsControl or Selector marked with RegionName) into which views are navigated by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using J.Core.Common;
using J.Core.Ioc;

namespace J.Wpf.Regions
{
    public class NavigationParameters : ParametersBase
    {
        public NavigationParameters() { }
        public NavigationParameters(string query) : base(query) { }
    }

    public class NavigationContext
    {
        public NavigationContext(IRegion region, string viewName, NavigationParameters parameters)
        {
            Region = region;
            ViewName = viewName;
            Parameters = parameters ?? new NavigationParameters();
        }

        public IRegion Region { get; }
        public string ViewName { get; }
        public NavigationParameters Parameters { get; }
    }

    public interface IRegion
    {
        string Name { get; }
        void RequestNavigate(string viewName);
        void RequestNavigate(string viewName, NavigationParameters parameters);
    }

    public interface IRegionCollection
    {
        IRegion this[string regionName] { get; }
        bool ContainsRegionWithName(string regionName);
        bool Remove(string regionName);
        void Add(IRegion region);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
    }

    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    /// <summary>A region on one element; navigation resolves the view registered under the name.</summary>
    public class Region : IRegion
    {
        readonly Action<object> show;

        public Region(string name, Action<object> show)
        {
            Name = name;
            this.show = show;
        }

        public string Name { get; }

        public void RequestNavigate(string viewName) => RequestNavigate(viewName, null);

        public void RequestNavigate(string viewName, NavigationParameters parameters)
        {
            var view = RegionManager.Container.Resolve(typeof(object), viewName);
            show(view);
            var context = new NavigationContext(this, viewName, parameters);
            foreach (var target in new[] { view, (view as FrameworkElement)?.DataContext }.Where(t => t != null).Distinct())
                target.GetType().GetMethod("OnNavigatedTo", new[] { typeof(NavigationContext) })?.Invoke(target, new object[] { context });
        }
    }

    public class ContentControlRegionAdapter : IRegionAdapter
    {
        public IRegion Initialize(object regionTarget, string regionName) =>
            new Region(regionName, v => ((ContentControl)regionTarget).Content = v);
    }

    public class ItemsControlRegionAdapter : IRegionAdapter
    {
        public IRegion Initialize(object regionTarget, string regionName) =>
            new Region(regionName, v => { var items = ((ItemsControl)regionTarget).Items; if (!items.Contains(v)) items.Add(v); });
    }

    public class SelectorRegionAdapter : IRegionAdapter
    {
        public IRegion Initialize(object regionTarget, string regionName) =>
            new Region(regionName, v => { var s = (Selector)regionTarget; if (!s.Items.Contains(v)) s.Items.Add(v); s.SelectedItem = v; });
    }

    public class RegionAdapterMappings
    {
        readonly Dictionary<Type, IRegionAdapter> mappings = new Dictionary<Type, IRegionAdapter>();

        public void RegisterMapping(Type controlType, IRegionAdapter adapter) => mappings[controlType] = adapter;

        /// <summary>The adapter of the type or its nearest base type.</summary>
        public IRegionAdapter GetMapping(Type controlType)
        {
            for (var t = controlType; t != null; t = t.BaseType)
                if (mappings.TryGetValue(t, out var adapter)) return adapter;
            throw new KeyNotFoundException("No region adapter for " + controlType.FullName);
        }
    }

    public class RegionCollection : IRegionCollection
    {
        readonly Dictionary<string, IRegion> regions = new Dictionary<string, IRegion>();

        public IRegion this[string regionName] => regions.TryGetValue(regionName, out var r) ? r : throw new KeyNotFoundException("Region not found: " + regionName);
        public bool ContainsRegionWithName(string regionName) => regions.ContainsKey(regionName);
        public bool Remove(string regionName) => regions.Remove(regionName);
        public void Add(IRegion region) => regions[region.Name] = region;
    }

    /// <summary>The region manager; its static part marks elements as regions and creates them.</summary>
    public class RegionManager : IRegionManager
    {
        internal static IContainerProvider Container;
        internal static IRegionManager Default;
        internal static RegionAdapterMappings Mappings;
        static readonly List<DependencyObject> marked = new List<DependencyObject>();

        public IRegionCollection Regions { get; } = new RegionCollection();

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, (d, e) => { marked.Add(d); if (d is FrameworkElement fe) fe.Loaded += (s, a) => UpdateRegions(); }));

        public static void SetRegionName(DependencyObject obj, string value) => obj.SetValue(RegionNameProperty, value);
        public static string GetRegionName(DependencyObject obj) => (string)obj.GetValue(RegionNameProperty);

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        public static void SetRegionManager(DependencyObject obj, IRegionManager value) => obj.SetValue(RegionManagerProperty, value);
        public static IRegionManager GetRegionManager(DependencyObject obj) => (IRegionManager)obj.GetValue(RegionManagerProperty);

        /// <summary>
        /// Creates each marked element's region in its region manager (set on it or an ancestor,
        /// else the application's) where that manager has no region of the name yet; the newest
        /// element marked with a name wins.
        /// </summary>
        public static void UpdateRegions()
        {
            foreach (var element in Enumerable.Reverse(marked.ToList()))
            {
                var manager = FindManager(element) ?? Default;
                if (manager == null || Mappings == null) continue;
                var name = GetRegionName(element);
                if (!manager.Regions.ContainsRegionWithName(name))
                    manager.Regions.Add(Mappings.GetMapping(element.GetType()).Initialize(element, name));
            }
        }

        static IRegionManager FindManager(DependencyObject element)
        {
            for (var d = element; d != null; d = (d is Visual ? VisualTreeHelper.GetParent(d) : null) ?? LogicalTreeHelper.GetParent(d))
            {
                var manager = GetRegionManager(d);
                if (manager != null) return manager;
            }
            return null;
        }
    }
}
