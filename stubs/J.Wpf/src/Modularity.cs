// Stand-in for the J framework's modules (J.Core.Modularity, J.Wpf.Modularity): a catalog of
// modules by name and a manager that creates and initialises a module on demand.
using System;
using System.Collections.Generic;
using System.Linq;
using J.Core.Ioc;

namespace J.Core.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
        void OnInitialized(IContainerProvider containerProvider);
    }

    public enum InitializationMode
    {
        WhenAvailable,
        OnDemand
    }

    public enum ModuleState
    {
        NotStarted,
        Initialized
    }

    public interface IModuleInfo
    {
        string ModuleName { get; set; }
        string ModuleType { get; set; }
        InitializationMode InitializationMode { get; set; }
        ModuleState State { get; set; }
    }

    public class ModuleInfo : IModuleInfo
    {
        public string ModuleName { get; set; }
        public string ModuleType { get; set; }
        public InitializationMode InitializationMode { get; set; }
        public ModuleState State { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<IModuleInfo> Modules { get; }
        IModuleCatalog AddModule(IModuleInfo moduleInfo);
    }

    public interface IModuleManager
    {
        IEnumerable<IModuleInfo> Modules { get; }
        void LoadModule(string moduleName);
    }

    public static class IModuleManagerExtensions
    {
        public static ModuleState GetModuleState(this IModuleManager manager, string moduleName) =>
            manager.Modules.FirstOrDefault(m => m.ModuleName == moduleName)?.State ?? ModuleState.NotStarted;
    }

    /// <summary>Loads a catalogued module: creates it from its type name, registers and initialises it once.</summary>
    public class ModuleManager : IModuleManager
    {
        readonly IModuleCatalog catalog;
        readonly IContainerExtension container;

        public ModuleManager(IModuleCatalog catalog, IContainerExtension container)
        {
            this.catalog = catalog;
            this.container = container;
        }

        public IEnumerable<IModuleInfo> Modules => catalog.Modules;

        public void LoadModule(string moduleName)
        {
            var info = catalog.Modules.FirstOrDefault(m => m.ModuleName == moduleName);
            if (info == null) throw new InvalidOperationException("Module not found: " + moduleName);
            if (info.State == ModuleState.Initialized) return;
            var module = (IModule)container.Resolve(Type.GetType(info.ModuleType, true));
            module.RegisterTypes(container);
            module.OnInitialized(container);
            info.State = ModuleState.Initialized;
        }
    }
}

namespace J.Wpf.Modularity
{
    using J.Core.Modularity;

    public class ModuleCatalog : IModuleCatalog
    {
        readonly List<IModuleInfo> modules = new List<IModuleInfo>();

        public IEnumerable<IModuleInfo> Modules => modules;

        public IModuleCatalog AddModule(IModuleInfo moduleInfo)
        {
            modules.Add(moduleInfo);
            return this;
        }
    }
}
