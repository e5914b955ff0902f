/*
 * Starts and configures a WPF point-of-sale shell on a Unity container through the
 * PrismApplication base class, which calls the overrides below. Program.Main refuses to start a
 * second copy, shows a preloading window and runs App. When the container is built, the config
 * files are repaired, exe.config gets its assembly-binding entries, and app settings are seeded
 * before any service is registered. CreateShell then checks for a running upgrade, adjusts OS and
 * process settings, installs the global exception handlers and resolves the singleton ShellView.
 * The modules are catalogued on demand, and dialogs and device services are registered as named
 * dialogs or singletons.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using K.CardDeviceService;
using K.CashierModule;
using K.CommonService;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Definition;
using K.DataService;
using K.DoubleScreenModule;
using K.LoginModule;
using PrintService.Print;
using K.Service;
using K.SystemInitModule;
using K.VideoSuperposerService;
using K.WeighService;
using K.WindowShell.ViewModels.Dialogs;
using K.WindowShell.Views;
using K.WindowShell.Views.Dialogs;
using J.Core.Ioc;
using J.Core.Modularity;
using J.Unity;
using J.Wpf;
using J.Wpf.Ioc;
using J.Wpf.Modularity;
using J.Wpf.Regions;
using NLog;
using Unity;
using Unity.Lifetime;

namespace K.WindowShell
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Win32 import with all four arguments as uint; SetLastError lets a false return be
        /// followed by Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo", SetLastError = true)]
        public static extern bool SystemParametersInfoSet(uint action, uint uiParam, uint vparam, uint init);

        /// <summary>
        /// Makes one SystemParametersInfo call with action 0x1c and zero for every other argument;
        /// the bool result is ignored, so a failure goes unnoticed.
        /// </summary>
        private void SetMenuAlign()
        {
            SystemParametersInfoSet(0x1c, 0, 0, 0);
        }
        protected override Window CreateShell()
        {
            // Only the exact value "1" counts as an upgrade in progress; any other value, or a
            // missing one, lets startup continue.
            string upgradingFlag = ConfigHelper.ReadValue("UpgradingFlag");
            if (!string.IsNullOrEmpty(upgradingFlag) && upgradingFlag == "1")
            {
                LoggerHelper.WriteLog("检测到正在升级的标识");
                // Matches any running process whose name starts with K.Updater; if the flag is set
                // but no such process is found, the program starts normally.
                var updater = Process.GetProcesses().FirstOrDefault(o => o.ProcessName.StartsWith("K.Updater"));
                if (updater != null)
                {
                    LoggerHelper.WriteLog("升级程序存在，不允许在此期间打开程序");
                    // Returning null after Shutdown means no shell window is created while the
                    // updater runs.
                    Current.Shutdown();
                    return null;
                }
            }
            // The registry and render tweaks run before the shell window exists, so the software
            // render mode is in force for the first window.
            CloseDirect3D();
            SetMenuAlign();

            // Caps concurrent connections per endpoint at 8 for clients built on
            // ServicePointManager, such as HttpWebRequest and WebClient.
            ServicePointManager.DefaultConnectionLimit = 8;
            DisableTabletSupport();
            SetTreadPoolMinThreads();
            // Marks every unobserved task exception as observed, so a faulted task that nobody
            // awaited does not surface it when the task is finalized.
            TaskScheduler.UnobservedTaskException += (o, e) => { e.SetObserved(); };

            // RegisterTypes registers QuickKeyManager as a singleton, so this static instance is
            // the same object that constructor injection hands out elsewhere.
            QuickKeyManager.Instance = Container.Resolve<QuickKeyManager>(); //初始化快捷组件管理
            // UI-thread exceptions go to HandleException, which decides whether they are
            // swallowed, reported or left to default handling.
            Current.DispatcherUnhandledException += HandleException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // Requests send their body at once instead of waiting for a 100-Continue reply from
            // the server.
            ServicePointManager.Expect100Continue = false;
            // A server certificate is accepted only when SslPolicyErrors is None, i.e. any chain,
            // name or availability error rejects the connection.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
            ServicePointManager.Expect100Continue = false;

            // ShellView is registered as a singleton, so this instance is the only shell window.
            return Container.Resolve<ShellView>();
        }

        /// <summary>
        /// 关闭Direct3D加速
        /// </summary>
        private void CloseDirect3D()
        {
            try
            {
                //加速后 关闭程序，win10 可能会弹出程序关闭没有的提示
                var localKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop\\", true);
                if (localKey != null)
                {
                    // Whatever WaitToKillAppTimeout holds is replaced with 0, unless its string
                    // form is already "0".
                    var tos = localKey.GetValue("WaitToKillAppTimeout");
                    if (tos != null)
                    {
                        if (tos.ToString() != "0")
                        {
                            localKey.SetValue("WaitToKillAppTimeout", 0);
                        }
                    }
                    else
                    {
                        // When the value is absent, a subkey of that name is created and, if
                        // creation succeeds, the value is written on the Desktop key itself.
                        var temp = localKey.CreateSubKey("WaitToKillAppTimeout");
                        if (temp != null)
                        {
                            localKey.SetValue("WaitToKillAppTimeout", 0);
                        }
                    }
                }

                // The render-mode and hardware-acceleration changes apply only when WindowsHelper
                // reports Windows XP.
                if (WindowsHelper.IsWindowsXP())
                {
                    if (RenderOptions.ProcessRenderMode == RenderMode.Default)
                    {
                        //WinXP优化：使WPF强制使用克制渲染模式
                        RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
                    }
                    // If DisableHWAcceleration is absent, GetValue returns null and ToString
                    // throws; the catch below then logs the error and the rest of the method is
                    // skipped.
                    Microsoft.Win32.RegistryKey regis = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Avalon.Graphics\", true);
                    //模式开启的情况下，WinXP启动缓慢 
                    //0启用Direct3D加速 ,1关闭Direct3D加速
                    if (regis != null && regis.GetValue("DisableHWAcceleration").ToString() == "0")
                    {
                        //windows Xp需要设置,加快启动速度
                        regis.SetValue("DisableHWAcceleration", 1);
                    }
                }
            }
            catch (Exception ex)
            {
                // Depends on ILogger having been registered in RegisterTypes; the error is logged
                // and startup continues.
                Container.Resolve<ILogger>().Error(string.Format("禁用Direct3D加速失败异常：{0}", ex));
            }
        }

        /// <summary>
        /// 禁用触摸 
        /// </summary>
        private void DisableTabletSupport()
        {
            try
            {
                // A failure here is only logged, so the shell still starts with WPF touch support
                // left enabled.
                DisableWPFTouchAndStylus.DisableWPFTabletSupport();
            }
            catch (Exception ex)
            {
                Container.Resolve<ILogger>().Error(string.Format("禁用WPF触摸支持失败：{0}", ex));
            }
        }

        /// <summary>
        /// 设置线程池最小线程
        /// </summary>
        private void SetTreadPoolMinThreads()
        {
            try
            {
                // Same pattern: a failure is logged and the default thread-pool minimums stay in
                // place.
                TreadPoolConfig.SetThreadPoolMinTreads();
            }
            catch (Exception ex)
            {
                Container.Resolve<ILogger>().Error(string.Format("设置最小线程数失败：{0}", ex));
            }
        }

        protected override void InitializeShell(Window shell)
        {
            base.InitializeShell(shell);
        }

        protected override IModuleCatalog CreateModuleCatalog()
        {
            // Returns an empty catalog; ConfigureModuleCatalog adds the four modules to it.
            return new ModuleCatalog();
        }

        protected override void ConfigureRegionAdapterMappings(RegionAdapterMappings regionAdapterMappings)
        {
            // The adapters are registered as singletons on the underlying Unity container before
            // the base method builds the mappings, so it resolves these single instances.
            PrismIocExtensions.GetContainer(Container).RegisterSingleton<SelectorRegionAdapter>();
            PrismIocExtensions.GetContainer(Container).RegisterSingleton<ItemsControlRegionAdapter>();
            PrismIocExtensions.GetContainer(Container).RegisterSingleton<ContentControlRegionAdapter>(); //注入Region Adapter Mapping

            base.ConfigureRegionAdapterMappings(regionAdapterMappings);
        }

        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            //加载基础模块
            var type = typeof(SystemInitModule.SystemInitModule);
            // Each module is added under its short type name, e.g. "SystemInitModule", with its
            // assembly-qualified type. OnDemand means none loads until it is requested by that
            // name.
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = type.Name,
                ModuleType = type.AssemblyQualifiedName,
                InitializationMode = InitializationMode.OnDemand
            });
            var type1 = typeof(LoginModule.LoginModule);
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = type1.Name,
                ModuleType = type1.AssemblyQualifiedName,
                InitializationMode = InitializationMode.OnDemand
            });

            var type2 = typeof(CashierModule.CashierModule);
            moduleCatalog.AddModule(
                new ModuleInfo
                {
                    ModuleName = type2.Name,
                    ModuleType = type2.AssemblyQualifiedName,

                    InitializationMode = InitializationMode.OnDemand
                });

            var type3 = typeof(DoubleScreenModule.DoubleScreenModule);
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = type3.Name,
                ModuleType = type3.AssemblyQualifiedName,
                InitializationMode = InitializationMode.OnDemand
            });
        }

        protected override void ConfigureViewModelLocator()
        {
            base.ConfigureViewModelLocator();
        }

        /// <summary>
        /// 使用Unity依赖注入框架
        /// </summary>
        /// <returns></returns>
        protected override IContainerExtension CreateContainerExtension()
        {
            // A missing or zero-length app.config is rebuilt by copying the file at
            // initConfigFilePath over it.
            var appConfigFile = new FileInfo(ConfigHelper.appConfigFilePath);
            if (!appConfigFile.Exists || appConfigFile.Length <= 0)
            {
                LoggerHelper.WriteLog("app.config文件不存在或为空，重置该文件");
                ConfigHelper.CopyConfigFile(ConfigHelper.initConfigFilePath, ConfigHelper.appConfigFilePath); //app.config为空
            }

            var exeConfigFile = new FileInfo(ConfigHelper.exeConfigFilePath);
            // Reset also runs when ExeConfig_IsValid returns false, not only for a missing or
            // zero-length file.
            if (!exeConfigFile.Exists || exeConfigFile.Length <= 0 || !ConfigHelper.ExeConfig_IsValid())
            {
                // ResetConfigFile rebuilds exe.config before CheckPOS reads it, so CheckPOS works
                // on a file that ExeConfig_IsValid accepted or that was just reset.
                LoggerHelper.WriteLog("exe.config文件异常，开始重置配置文件");
                ConfigHelper.ResetConfigFile(); //exe.confif为空或异常
            }

            // Patches the assembly-binding section of exe.config before any container type is
            // resolved; its 0/1 result is ignored here.
            CheckPOS(ConfigHelper.exeConfigFilePath);
            // Runs after the exe.config repair, so settings are read from the repaired file.
            LoadPosData();
            
            // A plain UnityContainer is populated here and wrapped for the framework; the
            // registrations in RegisterTypes are added to this same container afterwards.
            var container = new UnityContainer();
            // ContainerControlledLifetimeManager keeps one DataServiceImpl per container, so every
            // resolve of IDataService returns the same object.
            container.RegisterType<IDataService, DataServiceImpl>(new ContainerControlledLifetimeManager());//数据服务组件，只保留一个该对象在集合中
            // RegisterTypes registers IWeighService and IAiService again as singletons; with
            // Unity, the later default registration replaces these transient ones.
            container.RegisterType<IWeighService, WeighServiceImpl>();//称重服务组件，每次注入都重新初始化
            // The printer implementations exist only as named registrations, so IPrinterService
            // must be resolved with one of "Usb", "Com", "Drv", "Lpt" or "HUI".
            container.RegisterType<IPrinterService, UsbPrinterImpl>("Usb");//重头注Usb打印注册不同的key，返回时才能解析出哪个打印机实现
            container.RegisterType<IPrinterService, ComPrinterImpl>("Com");//Com串口打印
            container.RegisterType<IPrinterService, DrivePrinterImpl>("Drv");//驱动打印
            container.RegisterType<IPrinterService, LPTPrinterImpl>("Lpt");//LPT
            container.RegisterType<IPrinterService, HuihongPrinterImpl>("HUI");//Huihong
            container.RegisterType<IAiService, AiService.Client>();//AI服务

            return new UnityContainerExtension(container);
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The NLog logger is registered as an instance, so every ILogger resolve returns this
            // same logger.
            var logger = LogManager.GetCurrentClassLogger(); //处理使用InstanceProvider调用方式
            containerRegistry.RegisterInstance<ILogger>(logger); //处理通过类型实例化调用方式

            containerRegistry.RegisterSingleton<ShellView>();//shell框架唯一
            containerRegistry.RegisterSingleton<IWeighService, WeighServiceImpl>();
            containerRegistry.RegisterSingleton<IAiService, AiService.Client>();
            containerRegistry.RegisterSingleton<ICardDeviceService, CardDeviceServiceImpl>();//读卡服务
            containerRegistry.RegisterSingleton<IVideoSuperposerService, VideoSuperposerServiceImpl>();//视频叠加服务
            containerRegistry.RegisterSingleton<IVoiceService, VoiceService>();//语音服务
            
            J.Wpf.Ioc.IContainerRegistryExtensions.RegisterDialog<BaseDialog, BaseDialogViewModel>(containerRegistry, "BaseDialog");
            J.Wpf.Ioc.IContainerRegistryExtensions.RegisterDialog<ConfirmDialog, ConfirmDialogViewModel>(containerRegistry, "ConfirmDialog");
            J.Wpf.Ioc.IContainerRegistryExtensions.RegisterDialog<InfoDialog, InfoDialogViewModel>(containerRegistry, "InfoDialog");
            J.Wpf.Ioc.IContainerRegistryExtensions.RegisterDialog<TipsDialog, TipsViewModel>(containerRegistry, "TipsDialog", true);
            J.Wpf.Ioc.IContainerRegistryExtensions.RegisterDialog<BusTipsDialog, BusTipsViewModel>(containerRegistry);
            J.Wpf.Ioc.IContainerRegistryExtensions.RegisterDialog<UserAuthDialog, UserAuthDialogViewModel>(containerRegistry, "UserAuthDialog");
            J.Wpf.Ioc.IContainerRegistryExtensions.RegisterDialog<AuthorizeDialog, AuthorizeDialogViewModel>(containerRegistry, "AuthorizeDialog");
            J.Wpf.Ioc.IContainerRegistryExtensions.RegisterDialog<PassWordDialog, PassWordDialogViewModel>(containerRegistry, "PassWordDialog");//密码弹框 
            // Resolving here works because the ILogger instance was registered above in the same
            // container.
            Container.Resolve<ILogger>().Info("解析出来的日志对象，测试数据");
            // Registered last, but before CreateShell resolves it for QuickKeyManager.Instance.
            containerRegistry.RegisterSingleton<QuickKeyManager>();
        }



        //判断exe.config文件是否异常
        private int CheckPOS(string posconfig)
        {
            // With XmlResolver set to null, no external DTD or entity is fetched while the file is
            // loaded.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // Load is outside the try, so a missing or malformed exe.config throws out of CheckPOS
            // and out of CreateContainerExtension.
            doc.Load(posconfig);
            // Becomes 1 as soon as any node or attribute is added or changed; only then is the
            // file saved.
            int isneedsave = 0;
            try
            {
                // If there is no configuration root, pos is null and the next call throws into the
                // catch, which returns 0 without saving.
                XmlNode pos = doc.SelectSingleNode("configuration");
                XmlNode ruleNode = pos.SelectSingleNode("runtime");
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                // The "my" prefix binds XPath lookups to the asm.v1 namespace that assemblyBinding
                // and its children use; without it the lookups would find nothing.
                nsmgr.AddNamespace("my", "urn:schemas-microsoft-com:asm.v1");
                if (ruleNode == null)
                {
                    ruleNode = doc.CreateElement("runtime");
                    pos.AppendChild(ruleNode);
                    isneedsave = 1;
                }
                XmlNode assembABind = ruleNode.SelectSingleNode("my:assemblyBinding", nsmgr);

                if (assembABind == null)
                {
                    // assemblyBinding is created in the asm.v1 namespace so that later "my:"
                    // lookups find it.
                    assembABind = doc.CreateNode(XmlNodeType.Element, "assemblyBinding", nsmgr.LookupNamespace("my"));
                    ruleNode.AppendChild(assembABind);
                    isneedsave = 1;
                }
                XmlNode XmlProbing = assembABind.SelectSingleNode("my:probing", nsmgr);
                if (XmlProbing == null)
                {
                    // A new probing element with privatePath "UnionDLL" makes the runtime also
                    // search that subfolder for assemblies.
                    XmlElement probingElem = doc.CreateElement("probing", nsmgr.LookupNamespace("my"));
                    XmlAttribute privatePath = doc.CreateAttribute("privatePath");
                    privatePath.InnerText = "UnionDLL";
                    probingElem.SetAttributeNode(privatePath);
                    assembABind.AppendChild(probingElem);
                    isneedsave = 1;
                }
                else
                {
                    XmlElement proElem = (XmlElement)XmlProbing;
                    if (!proElem.HasAttribute("privatePath"))
                    {
                        XmlAttribute privatePath = doc.CreateAttribute("privatePath");
                        privatePath.InnerText = "UnionDLL";
                        proElem.SetAttributeNode(privatePath);
                        isneedsave = 1;
                    }
                    else
                    {
                        // Appends UnionDLL when the path lacks it: "lib" becomes "lib;UnionDLL",
                        // and "" becomes ";UnionDLL", which TrimStart turns into "UnionDLL".
                        // Contains is a substring test, so any path containing the text UnionDLL
                        // is left as it is.
                        string privatePath = proElem.GetAttribute("privatePath");
                        if (!privatePath.Contains("UnionDLL"))
                        {
                            privatePath += ";UnionDLL";
                            privatePath = privatePath.TrimStart(';');
                            proElem.SetAttribute("privatePath", privatePath);
                            isneedsave = 1;
                        }
                    }
                }

                XmlNodeList dependNodeList = assembABind.SelectNodes("my:dependentAssembly", nsmgr);
                List<string> _dll = new List<string>();
                if (dependNodeList != null)
                {
                    foreach (XmlNode depenNode in dependNodeList)
                    {
                        var assemblyIdentityNode = depenNode.SelectSingleNode("my:assemblyIdentity", nsmgr);
                        if (assemblyIdentityNode != null)
                        {
                            XmlElement assemblyIdenity = (XmlElement)assemblyIdentityNode;
                            if (assemblyIdenity.HasAttribute("name"))
                            {
                                string publicKeyToken = "";
                                if (assemblyIdenity.HasAttribute("publicKeyToken"))
                                {
                                    publicKeyToken = assemblyIdenity.GetAttribute("publicKeyToken");
                                }
                                var codeBaseList = depenNode.SelectNodes("my:codeBase", nsmgr);
                                if (codeBaseList != null && codeBaseList.Count > 0)
                                {
                                    foreach (XmlNode codebase in codeBaseList)
                                    {
                                        if (codebase != null)
                                        {
                                            XmlElement codeElem = (XmlElement)codebase;
                                            if (codeElem.HasAttribute("version"))
                                            {
                                                _dll.Add($"{assemblyIdenity.GetAttribute("name")}|{codeElem.GetAttribute("version")}|{publicKeyToken}");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                //判断是否需要修改exe.config文件
                //判断相关dll是否存在指定版本
                int isExistVersion = ExistDllVersion(_dll, "Newtonsoft.Json", "4.0.0.0");
                if (isExistVersion == 0)
                {
                    //不存在名为Newtonsoft.Json的节点  插入新的节点
                    var newDependElem = Insert_depAss(doc, nsmgr, "Newtonsoft.Json", "4.0.0.0");
                    assembABind.AppendChild(newDependElem);
                    dependNodeList = assembABind.SelectNodes("my:dependentAssembly", nsmgr);
                    _dll.Add($"{"Newtonsoft.Json"}|{"4.0.0.0"}|");
                    isneedsave = 1;
                }
                else if (isExistVersion == 1)
                {
                    //已存在名为Newtonsoft.Json的节点  只需增加节点
                    Insert_version(doc, nsmgr, dependNodeList, "Newtonsoft.Json", "4.0.0.0");
                    isneedsave = 1;
                }

                isExistVersion = ExistDllVersion(_dll, "Newtonsoft.Json", "9.0.0.0");
                if (isExistVersion == 0)
                {
                    //不存在名为Newtonsoft.Json的节点  插入新的节点
                    var newDependElem = Insert_depAss(doc, nsmgr, "Newtonsoft.Json", "9.0.0.0", null, true);
                    assembABind.AppendChild(newDependElem);
                    isneedsave = 1;
                }
                else if (isExistVersion == 1)
                {
                    //已存在名为Newtonsoft.Json的节点  只需增加节点
                    Insert_version(doc, nsmgr, dependNodeList, "Newtonsoft.Json", "9.0.0.0", true);
                    isneedsave = 1;
                }

                if (isneedsave == 1)
                {
                    // Saving only when something changed leaves an already-correct file untouched.
                    doc.Save(posconfig);

                }
            }
            catch (Exception ex)
            {
                // Any exception inside the try returns 0; changes made in memory before it are
                // discarded unless Save had already run.
                isneedsave = 0;
            }
            return isneedsave;
        }

        /// <summary>
        /// 加载Pos数据
        /// </summary>
        private void LoadPosData()
        {
            try
            {
                // The absence of the file at newExeConfigFilePath is treated as the first start,
                // and only then are all settings copied.
                if (!File.Exists(ConfigHelper.newExeConfigFilePath)) //首次启动执行此处
                {
                    //清空unity.config后，初始化exe.config中的节点  只需要在首次启动加载此处
                    for (int i = 0; i < System.Configuration.ConfigurationManager.AppSettings.Keys.Count; i++)
                    {
                        // Keys[i] and AppSettings[i] are read by the same index, so each value is
                        // written under its own key; empty keys are skipped.
                        string key = System.Configuration.ConfigurationManager.AppSettings.Keys[i];
                        if (!string.IsNullOrEmpty(key))
                        {
                            ConfigHelper.WriteValue(key, System.Configuration.ConfigurationManager.AppSettings[i]);
                        }
                    }
                }

                // Ensures a PosId key is written, as an empty string, when the setting is missing
                // or empty.
                if (string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings["PosId"]?.ToString()))
                {
                    ConfigHelper.WriteValue("PosId", "");
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so startup continues even if settings could not be
                // copied.
                LoggerHelper.WriteLog("LoadPosData，" + ex.Message + "--" + ex.StackTrace);
            }
        }

        //判断exe.config中是否存在指定的几个dll，如果存在 判断版本号是否正确
        private int ExistDllVersion(List<string> _dll, string name, string version, string publictoken = "")
        {
            int isexist = 0;
            foreach (var dll in _dll)
            {
                //如果存在，且版本号一致 则跳出处理下一个assemblyidentity，返回isexist=2
                //如果存在 则判断判断下一个，返回isexist=1
                //不存在 则直接返回0
                if (dll.Contains(name + "|") && dll.EndsWith("|" + publictoken))
                {
                    isexist = 1;
                    if (dll.Contains("|" + version + "|"))
                    {
                        isexist = 2;
                        return isexist;
                    }
                }
            }
            return isexist;
        }

        //插入一个新的dependentAssembly节点
        private XmlElement Insert_depAss(XmlDocument doc, XmlNamespaceManager nsp, string dllname, string dllversion, string publictoken = null, bool uselocal = false)
        {
            //插入新的节点
            XmlElement dependAssElem = doc.CreateElement("dependentAssembly", nsp.LookupNamespace("my"));
            // Every element is created in the asm.v1 namespace, matching the nodes that the "my:"
            // lookups read back.
            XmlElement assemblyIdenElem = doc.CreateElement("assemblyIdentity", nsp.LookupNamespace("my"));
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.InnerText = dllname;
            assemblyIdenElem.SetAttributeNode(nameAttr);
            // Both calls in CheckPOS pass no token, so there the identity gets only a name, with
            // no publicKeyToken or culture.
            if (publictoken != null)
            {
                XmlAttribute publicToken = doc.CreateAttribute("publicKeyToken");
                publicToken.InnerText = publictoken;
                assemblyIdenElem.SetAttributeNode(publicToken);
                XmlAttribute cultureAttr = doc.CreateAttribute("culture");
                cultureAttr.InnerText = "neutral";
                assemblyIdenElem.SetAttributeNode(cultureAttr);
            }

            XmlElement codeBase = doc.CreateElement("codeBase", nsp.LookupNamespace("my"));
            XmlAttribute versionAttr = doc.CreateAttribute("version");
            versionAttr.InnerText = dllversion;
            codeBase.SetAttributeNode(versionAttr);
            XmlAttribute hrefAttr = doc.CreateAttribute("href");
            // uselocal picks a path in the application folder; otherwise the DLL is expected under
            // UnionDLL.
            if (uselocal)
            {
                hrefAttr.InnerText = $"{dllname}.dll";
            }
            else
            {
                
                hrefAttr.InnerText = $"UnionDLL\\{dllname}.dll";
            }
            codeBase.SetAttributeNode(hrefAttr);

            dependAssElem.AppendChild(assemblyIdenElem);
            dependAssElem.AppendChild(codeBase);

            return dependAssElem;
        }

        //插入版本 已存在assemblyIdentity  只插入codebase
        private void Insert_version(XmlDocument doc, XmlNamespaceManager nsp, XmlNodeList depAss, string dllname, string dllversion, bool uselocal = false)
        {
            //插入版本
            foreach (XmlNode depen in depAss)
            {
                // Only the first dependentAssembly whose identity name matches receives the
                // codeBase, because of the break. If none matches, nothing is added, although
                // CheckPOS still marks the file for saving.
                var assemblyIdentityNode = depen.SelectSingleNode("my:assemblyIdentity", nsp);
                if (assemblyIdentityNode != null)
                {
                    XmlElement assemblyIdenity = (XmlElement)assemblyIdentityNode;
                    if (assemblyIdenity.HasAttribute("name") && assemblyIdenity.GetAttribute("name") == dllname)
                    {
                        XmlElement codeBase = doc.CreateElement("codeBase", nsp.LookupNamespace("my"));
                        XmlAttribute version = doc.CreateAttribute("version");
                        version.InnerText = dllversion;
                        codeBase.SetAttributeNode(version);
                        XmlAttribute href = doc.CreateAttribute("href");
                        if (uselocal)
                        {
                            href.InnerText = $"{dllname}.dll";
                        }
                        else
                        {
                            href.InnerText = $"UnionDLL\\{dllname}.dll";
                        }

                        codeBase.SetAttributeNode(href);
                        depen.AppendChild(codeBase);
                        break;
                    }
                }
            }
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }

        private void HandleException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // An exception whose message is exactly "handledEx" is swallowed without logging or
            // reporting.
            if (e.Exception.Message == "handledEx")
            {
                e.Handled = true;
                return;
            }
            // Every other UI-thread exception is logged with its stack trace before it is triaged.
            Container.Resolve<ILogger>().Error("异常信息:" + e.Exception.Message + ",堆栈信息:" + e.Exception.StackTrace);

            // Measure-related errors return with Handled still false, so they are neither reported
            // nor marked handled and WPF's default handling proceeds.
            if (e.Exception.Message.Contains("UIElement.Measure"))
            {
                return;
            }

            // Reports through the singleton IDataService; the token is null when no user is logged
            // in.
            Container.Resolve<IDataService>().Alram(GlobalClass.User?.Token, "异常信息:" + e.Exception.Message + ",堆栈信息:" + e.Exception.StackTrace);

            // Marking the exception handled keeps the application running after the report.
            e.Handled = true;
        }
    }

    public static class Program
    {
        /// <summary>
        /// The preloading window is created when the Program class is initialized, before Main
        /// runs.
        /// </summary>
        public static K.WindowShell.Views.PreLoading preLoading = new K.WindowShell.Views.PreLoading();
        [STAThread]
        static void Main(string[] args)
        {
            // The current process is in this list too, so a count above 1 means another copy named
            // K.WindowShell is already running.
            var processByNames = Process.GetProcessesByName("K.WindowShell");
            if (processByNames.Length > 1)
            {
                MessageBox.Show("当前pos已运行");
                // No App has been created yet, so Application.Current is null here and the ?.
                // makes this a no-op; the return ends the process.
                Application.Current?.Shutdown();
                return;
            }

            // The preloading window is shown before App is constructed and stays up while startup
            // runs.
            preLoading.Show();
            var app = new App();
            app.InitializeComponent();
            // Run blocks until the application shuts down.
            app.Run();// 通过代码启动应用程序
        }

        /// <summary>
        /// With isKill, every process found under the name is killed; the result reports whether
        /// more than one was found, counted before any kill.
        /// </summary>
        public static bool IsProcessExists(string name, bool isKill = false)
        {
            var processByNames = Process.GetProcessesByName(name);
            if (isKill)
            {
                for (int i = 0; i < processByNames.Length; i++)
                {
                    Process process = processByNames[i];
                    if (process.ProcessName.Contains(name))
                        process.Kill();
                }
            }
            return processByNames.Length > 1;
        }
    }

    public class TreadPoolConfig
    {
        public static void SetThreadPoolMinTreads()
        {
            // Raises the minimum worker-thread count to the pool's maximum and keeps the I/O
            // minimum. Example: with a maximum of 1000 and a minimum of 8, the minimum becomes
            // 1000, so the pool creates workers on demand up to that count without its usual
            // gradual ramp-up.
            ThreadPool.GetMinThreads(out int _, out int ioMin);
            ThreadPool.GetMaxThreads(out int workMax, out int _);
            ThreadPool.SetMinThreads(workMax, ioMin);
        }
    }
}
