// Stand-in for the J framework's application base (J.Wpf.PrismApplication): builds the container,
// registers the framework services, lets the application register its own types, modules and
// region adapters, then creates and shows the shell.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using J.Core.Events;
using J.Core.Ioc;
using J.Core.Modularity;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;

namespace J.Wpf
{
    public abstract class PrismApplication : Application
    {
        IContainerExtension containerExtension;

        public IContainerProvider Container => containerExtension;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            containerExtension = CreateContainerExtension();
            var catalog = CreateModuleCatalog();
            var regionManager = new RegionManager();
            var mappings = new RegionAdapterMappings();
            containerExtension.RegisterInstance(typeof(IContainerExtension), containerExtension);
            containerExtension.RegisterInstance(typeof(IContainerProvider), containerExtension);
            containerExtension.RegisterInstance(typeof(IModuleCatalog), catalog);
            containerExtension.RegisterInstance(typeof(IRegionManager), regionManager);
            containerExtension.RegisterInstance(typeof(RegionAdapterMappings), mappings);
            containerExtension.RegisterSingleton(typeof(IEventAggregator), typeof(EventAggregator));
            containerExtension.RegisterSingleton(typeof(IModuleManager), typeof(ModuleManager));
            containerExtension.RegisterSingleton(typeof(IDialogService), typeof(DialogService));
            RegionManager.Container = containerExtension;
            RegionManager.Default = regionManager;
            RegionManager.Mappings = mappings;

            RegisterTypes(containerExtension);
            ConfigureModuleCatalog(catalog);
            ConfigureRegionAdapterMappings(mappings);
            ConfigureViewModelLocator();

            var shell = CreateShell();
            if (shell == null) return;
            RegionManager.SetRegionManager(shell, regionManager);
            RegionManager.UpdateRegions();
            InitializeShell(shell);
            shell.Show();
        }

        protected abstract Window CreateShell();

        protected virtual void InitializeShell(Window shell)
        {
            MainWindow = shell;
        }

        protected abstract IContainerExtension CreateContainerExtension();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected virtual IModuleCatalog CreateModuleCatalog() => new Modularity.ModuleCatalog();

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog) { }

        /// <summary>Maps the three kinds of region target to their adapters, resolved from the container.</summary>
        protected virtual void ConfigureRegionAdapterMappings(RegionAdapterMappings regionAdapterMappings)
        {
            regionAdapterMappings.RegisterMapping(typeof(Selector), (IRegionAdapter)containerExtension.Resolve(typeof(SelectorRegionAdapter)));
            regionAdapterMappings.RegisterMapping(typeof(ItemsControl), (IRegionAdapter)containerExtension.Resolve(typeof(ItemsControlRegionAdapter)));
            regionAdapterMappings.RegisterMapping(typeof(ContentControl), (IRegionAdapter)containerExtension.Resolve(typeof(ContentControlRegionAdapter)));
        }

        protected virtual void ConfigureViewModelLocator() { }
    }
}
