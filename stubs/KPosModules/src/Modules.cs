// Plain stand-ins for the four WPF modules the shell loads on demand by class name
// (K.SystemInitModule, K.LoginModule, K.CashierModule, K.DoubleScreenModule). Their views, view
// models and server calls are not in the repo: each module here registers nothing and shows
// nothing, so loading one completes without a screen.
using J.Core.Ioc;
using J.Core.Modularity;

namespace K.SystemInitModule
{
    public class SystemInitModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry) { }
        public void OnInitialized(IContainerProvider containerProvider) { }
    }
}

namespace K.LoginModule
{
    public class LoginModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry) { }
        public void OnInitialized(IContainerProvider containerProvider) { }
    }
}

namespace K.CashierModule
{
    public class CashierModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry) { }
        public void OnInitialized(IContainerProvider containerProvider) { }
    }
}

namespace K.DoubleScreenModule
{
    public class DoubleScreenModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry) { }
        public void OnInitialized(IContainerProvider containerProvider) { }
    }
}
