/*
 * Hosts the main POS window: it resolves its services from the container, loads the system-init or
 * login module, and starts the local service on a background thread, which InitUserInfo registers
 * with a device identity built from hardware serials and network data. Reset, exit and
 * practice-mode events arrive through the event aggregator and either re-run that startup path in
 * place or restart the executable. Process-wide state lives in GlobalClass (port, MAC, device id,
 * ServiceRun flag) and in config values (PosId, User, Pwd, CPU, Bios). The TaskerView held in show
 * stands in while the shell is minimized.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Core.Modularity;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Controls;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Extensions;
using K.Core.Tools;
using K.Model;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using NLog;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.WindowShell.Views
{
    public partial class ShellView : Window
    {
        /// <summary>
        /// Small TaskerView that is shown whenever this window is minimized and hidden again on any
        /// other state.
        /// </summary>
        Window show;
        IContainerExtension containerExtension;
        IEventAggregator eventAggregator;
        IModuleManager moduleManager;
        IDataService dataService;
        ICardDeviceService cardService;
        ILogger logger;
        IDialogService dialogService;
        IVoiceService voiceService;

        public ShellView(IContainerExtension containerExtension)
        {
            InitializeComponent();
            this.containerExtension = containerExtension;
            eventAggregator = containerExtension.Resolve<IEventAggregator>();
            moduleManager = containerExtension.Resolve<IModuleManager>();
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            cardService = containerExtension.Resolve<ICardDeviceService>();
            logger = containerExtension.Resolve<ILogger>();
            voiceService = containerExtension.Resolve<IVoiceService>();
            // The callback passed to TaskerView maximizes the main window, which drives
            // OnStateChanged back to hiding this view.
            show = new TaskerView(() => { Application.Current.MainWindow.WindowState = WindowState.Maximized; }, containerExtension);
            show.DataContext = containerExtension.Resolve<ViewModels.TaskerViewModel>();
            // A reset first refreshes the practice border and then rewrites the stored credentials
            // and restarts the service and login flow through Reset.
            eventAggregator.GetEvent<ResetEvent>().Subscribe(x => {
                SetPracticeBorderVisible();
                Reset(x);
            });
            eventAggregator.GetEvent<ChangePracticeEvent>().Subscribe(() => {
                SetPracticeBorderVisible();
            });
            // The payload is "title#message". A string without '#' splits into one part and shows
            // nothing. The work is posted to the dispatcher because the event may be raised off
            // the UI thread.
            eventAggregator.GetEvent<ExitEvent>().Subscribe(s =>
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var ss = s.Split('#');
                    if(ss.Length > 1)
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={ss[0]}&EnterKeyText=Esc&message={ss[1]}&text=退出收银"), (dr) =>
                        {
                            // Runs when the dialog closes: it flags a restart, stops the card
                            // reader, data service and related processes, and waits 200 ms before
                            // killing the server.
                            GlobalClass.IsReStart = true;
                            CommHelper.KillProcess("km_readcard");
                            dataService.UserStop();
                            TaskEx.Delay(200).Wait();
                            CommHelper.KillServer();
                            CommHelper.KillProcess("CloudPOSP");
                            CommHelper.KillProcess("CloudPOSC");
                            CommHelper.KillProcess("CloudPOSD");
                            // Closing the dialogs is enough to rebuild in place through Init. If
                            // it throws, a fresh copy of the executable is started and this
                            // process exits.
                            if (CloseOwnedWindows())
                            {
                                Init();
                            }
                            else
                            {
                                Process p=new Process();
                                p.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "K.WindowShell.exe";
                                p.StartInfo.UseShellExecute = false;
                                p.Start();
                                Environment.Exit(0);
                            }
                        });
                    }
                }));
            });
            // Global Mapster setting, so every Adapt call in the process matches property names
            // without regard to case, for example Host_Mac to host_mac.
            Mapster.TypeAdapterConfig.GlobalSettings.Default.NameMatchingStrategy(NameMatchingStrategy.IgnoreCase);
        }

        /// <summary>
        /// 判断是否练习模式边框
        /// </summary>
        private void SetPracticeBorderVisible()
        {
            // The border drawn on canvasBorder marks practice mode; Collapsed also removes it from
            // layout.
            if (ResoucesHelper.IsPracticeModel())
            {
                canvasBorder.Visibility = Visibility.Visible;
            }
            else
            {
                canvasBorder.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Closes every DialogWindow owned by the main window and leaves other owned windows open.
        /// Returns false only when an exception is thrown, which the exit handler treats as a
        /// reason to restart the process.
        /// </summary>
        private bool CloseOwnedWindows()
        {
            try
            {
                var o = Application.Current?.MainWindow.OwnedWindows;
                if(o!=null&&o.Count > 0)
                {
                    foreach (var item in o)
                    {
                        if(item is DialogWindow dialogWindow)
                        {
                            dialogWindow.Close();
                        }
                    }
                }

                return true;
            }
            catch (Exception e)
            {

                logger?.Info($"关闭窗体失败:{e.Message}");
                return false;
            }
            

        }
        /// <summary>
        /// Startup order: apply the control, swap in the configured theme, start the service and
        /// first module through Init, then subscribe to init and sync success, which drive the move
        /// to login and cashier.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
          

          

            control.Apply();


            var themeName = ConfigHelper.ReadValue("Theme");
            ChangeTheme(themeName);
            logger.Info("test1");
            Init();
            logger.Info("testend");
            eventAggregator.GetEvent<SystemInitSuccessEvent>().Subscribe(SystemInitSuccess);
            eventAggregator.GetEvent<DataSyncSuccessEvent>().Subscribe(DataSyncSuccess);
            
            CrackerHelper.Cracker(30);

            // After 200 ms on a worker thread, the preloading window is closed and the main window
            // activated through the dispatcher, since both are UI objects.
            Task.Factory.StartNew(() =>
            {
                TaskEx.Delay(200).Wait();
                this.Dispatcher.Invoke(() =>
                {
                    Program.preLoading.Close();
                    Application.Current.MainWindow.Activate();
                });
            });
            // Only "1" turns voice on; any other non-blank value turns it off, and a blank or
            // missing value leaves voice untouched.
            var isLaunchStr = ConfigHelper.ReadValue("IsLaunchVoice");
            if (!string.IsNullOrWhiteSpace(isLaunchStr))
            {
                var isLaunch = isLaunchStr.Equals("1") ? true : false;

                voiceService.Launch(isLaunch);
            }

        }
        protected override void OnActivated(EventArgs e)
        {
            // Sets the process-wide active flag on every activation; nothing in this class clears
            // it.
            GlobalClass.IsActive = true;
            base.OnActivated(e);
        }
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Forces the whole process to end, including worker tasks still running InitUserInfo
            // or timers.
            Environment.Exit(0);
        }
        /// <summary>
        /// Minimizing swaps the shell for the small TaskerView. Any other state hides that view
        /// and, after 100 ms, reactivates the main window through the dispatcher.
        /// </summary>
        protected override void OnStateChanged(EventArgs e)
        {
            if (this.WindowState == WindowState.Minimized)
            {
                if (show != null)
                {
                    show.Show();
                }
            }
            else
            {
                show.Hide();

                Task.Factory.StartNew(() =>
                {
                    TaskEx.Delay(100).Wait();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Application.Current.MainWindow.Activate();
                    });
                });
            }
        }
        /// <summary>
        /// Null or empty input clears both stored User and Pwd. With at least three parts after
        /// splitting on "#`", part 0 becomes User and part 2 becomes Pwd, so "u#`x#`p" stores u and
        /// p. Otherwise the whole string is stored as User and Pwd is kept.
        /// </summary>
        private void Reset(string str)
        {


            if (string.IsNullOrEmpty(str))
            {
                ConfigHelper.WriteValue("User", "");
                ConfigHelper.WriteValue("Pwd", "");
            }
            else
            {

                var ss = CommHelper.Split(str, "#`");
                if (ss.Length > 2)
                {
                    ConfigHelper.WriteValue("User", ss[0]);
                    ConfigHelper.WriteValue("Pwd", ss[2]);
                }
                else
                {
                    ConfigHelper.WriteValue("User", str);
                }

            }
            ResetInfo();
        }
        /// <summary>
        /// Registers this terminal with the local service and starts it. On success,
        /// dataService.Init runs and ServiceRun becomes true. On a failed or null response, a
        /// dialog is shown on the UI thread and closing it kills the process. Any exception is only
        /// logged, which leaves ServiceRun unchanged.
        /// </summary>
        void InitUserInfo()
        {
            Response<object> result;
            try
            {
                string dbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigHelper.ReadValue("DbPath"));
                string serverPath = ConfigHelper.ReadValue("ServerPath");
                logger.Info(string.Format("服务URI:{0}", serverPath));
                var model = new RunModel();
                model.Product_Id = "Retail-Windows";
                model.Product_Name = "零售Windows版";
                model.Product_Version = VersionManager.Version;
                model.Host_Name = CommHelper.GetMachineName();
                logger.Info("获取设备名称结束");

                // Both calls must run before Device_Id is built, because they fill GlobalClass.CPU
                // and GlobalClass.BIOS.
                GetCpuSerialNumber();
                GetBiosSerialNumber();
                
                // A configured nonzero port is used as is. A missing, zero or unparsable value
                // leads to a search for a free port from 20000, and 9090 is used when the search
                // returns -1.
                if(!string.IsNullOrEmpty(ConfigHelper.ReadValue("AvaliableProtEx")))
                {
                    int avaliableProt = 0;
                    int.TryParse(ConfigHelper.ReadValue("AvaliableProtEx"), out avaliableProt);
                    if (avaliableProt != 0)
                        GlobalClass.AvaliableProtEx = avaliableProt;
                    else
                    {
                        avaliableProt = CommHelper.GetFirstAvailablePort(20000);
                        if (avaliableProt == -1)
                        {
                            avaliableProt = 9090;
                        }
                        GlobalClass.AvaliableProtEx = avaliableProt;
                    }
                }
                else
                {
                    int avaliableProt = CommHelper.GetFirstAvailablePort(20000);
                    if (avaliableProt == -1)
                    {
                        avaliableProt = 9090;
                    }
                    GlobalClass.AvaliableProtEx = avaliableProt;

                }

                logger.Info(string.Format("teAvaliableProt:{0}",GlobalClass.AvaliableProtEx));

                string ip = "";
                // Network data is read only while GlobalClass.MAC is empty, so later calls reuse
                // the first result. The address list, when non-empty, overrides the first element
                // of the active pair, and GetMacAddress is the last fallback.
                if (string.IsNullOrEmpty(GlobalClass.MAC))
                {
                   var ss= CommHelper.GetActiveMacAddress();
                    GlobalClass.MAC = ss[0];
                    ip = ss[1];
                    var mbAll=CommHelper.GetActiveMacAddressAll();
                    GlobalClass.MACALL = string.Join(",", mbAll);
                    if (mbAll.Count>0)
                        GlobalClass.MAC = mbAll.FirstOrDefault(); 
                    if (string.IsNullOrEmpty(GlobalClass.MAC))
                        GlobalClass.MAC = CommHelper.GetMacAddress();
                }

                logger.Info("获取网卡地址结束"+$", 网卡信息{GlobalClass.MAC},所有网卡信息{GlobalClass.MACALL}");

                // A MAC stored in the registry takes precedence over the detected one when
                // building the device identity.
                string mac = this.GetDeviceMac();
                if (!string.IsNullOrEmpty(mac))
                {
                    model.Device_Id = GlobalClass.CPU + GlobalClass.BIOS + mac;
                }
                else
                {
                    model.Device_Id = GlobalClass.CPU + GlobalClass.BIOS + GlobalClass.MAC;
                }
                
                logger.Info($"注册表mac地址信息：{mac}");
                
                MD5 md5 = MD5.Create();//实例化一个md5对像
                                       // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
                byte[] md5s = md5.ComputeHash(Encoding.Default.GetBytes(model.Device_Id));
                string md5Str = null;

                // Each of the 16 hash bytes becomes two lowercase hex digits, giving 32
                // characters; a byte of 10 becomes "0a".
                foreach (var item in md5s)
                {
                    md5Str += item.ToString("x2");
                }
                logger.Info("test7");
                model.Device_Id = md5Str;
                GlobalClass.DeviceId = md5Str;
                model.Host_Mac = GlobalClass.MAC;
                model.host_all_mac = GlobalClass.MACALL;
                // Prefers the IP returned with the active MAC, which is only set on the call that
                // first fills GlobalClass.MAC.
                model.Host_Ip = !string.IsNullOrEmpty(ip) ? ip : CommHelper.GetIPAddress();
                model.Screen_Width = System.Windows.SystemParameters.PrimaryScreenWidth.ToString();
                model.Screen_Height = System.Windows.SystemParameters.PrimaryScreenHeight.ToString();
                model.Device_Type = "Windows POS";
                model.Device_Model = "Windows";
                model.Data_Path = dbPath;
                // The local service is told to listen on the port chosen above.
                model.Port = GlobalClass.AvaliableProtEx.ToString();
                model.PayEnv = "prod";
                logger.Info("test4");
                model.Runmode = ConfigHelper.ReadValue("Runmode");
                logger.Info("test5");
                model.Test = ConfigHelper.ReadValue("Test");
                result = dataService.UserRun(serverPath, model);
                if (result != null && result.Code == CodeType.Success)
                {
                    logger.Info("开启服务");
                    dataService.Init();
                    GlobalClass.ServiceRun = true;
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title=服务错误&message={result?.Message}&text=我知道了&EnterKeyText=Esc"), (dr) =>
                        {
                            Process.GetCurrentProcess().Kill();
                        });
                    });
                }
            }
            catch (Exception e)
            {

                logger.Info(e.Message);
            }
        }

        /// <summary>
        /// Returns an empty string when the registry read throws; the error is logged.
        /// </summary>
        string GetDeviceMac()
        {
            string str = string.Empty;
            try
            {
                RegistryHelper registy = new RegistryHelper();
                str = registy.GetValue(RegistryHelper.KeyType.LocalMachine, GlobalClass.RegistryDeviceIdKey, GlobalClass.RegistryDeviceName);
                logger.Info($"————————————ShellView注册表读取为：{str}————————————");
            }
            catch (Exception e)
            {

                logger.Error(e, "读取注册表错误");
            }
            return str;
        }

        /// <summary>
        /// 获取主板序列号
        /// </summary>
        private void GetBiosSerialNumber()
        {
            // Falls back to the cached config value when the hardware read throws or returns
            // empty. The cache is rewritten only when the fresh value differs, so a newly read
            // "B2" replaces a stored "B1", while an empty read keeps "B1".
            string biosSerialNumber ="";
            try
            {
                biosSerialNumber = CommHelper.GetBiosUUID();
            }
            catch (Exception ex)
            {
                logger.Info("获取主板序列号时发生异常:" + ex.Message);
            }

            var resultBios = ConfigHelper.ReadValue("Bios");

            if (biosSerialNumber.IsNullOrEmpty())
                biosSerialNumber = resultBios;

            if (biosSerialNumber != resultBios)
                ConfigHelper.WriteValue("Bios", biosSerialNumber);

            GlobalClass.BIOS = biosSerialNumber;

            logger.Info("主板序列号" + GlobalClass.BIOS);
        }

        /// <summary>
        /// 获取CPU序列号
        /// </summary>
        private void GetCpuSerialNumber()
        {
            // Same fallback and cache rule as the BIOS read, using the CPU config key.
            string cpuSerialNumber ="";
            try
            {
                cpuSerialNumber = CommHelper.GetCPUSerialNumber();

            }
            catch (Exception ex)
            {
                logger.Info("获取CPU序列号时发生异常:" + ex.Message);
            }

            var resultCpu = ConfigHelper.ReadValue("CPU");

            if (cpuSerialNumber.IsNullOrEmpty())
                cpuSerialNumber = resultCpu;

            if (cpuSerialNumber != resultCpu)
                ConfigHelper.WriteValue("CPU", cpuSerialNumber);

            GlobalClass.CPU = cpuSerialNumber;

            logger.Info("CPU序列号" + GlobalClass.CPU);
        }

        /// <summary>
        /// Kills only the first process with this name; any failure is logged and not rethrown.
        /// </summary>
        void KillServer()
        {
            try
            {
                Process[] pro = Process.GetProcessesByName("possrv.win32"); //处理名称
                if (pro != null && pro.Length>0)
                {
                    pro[0].Kill();
                }
            }
            catch (Exception e)
            {

                logger.Info("杀掉服务进程失败:"+e.Message);
            }
            
        }

        /// <summary>
        /// The service restart runs on a worker thread: stop, wait 200 ms, kill the server, then
        /// register again. The module load runs at once on the UI thread, without waiting for the
        /// service. No PosId means the terminal still needs system init; otherwise login is shown.
        /// </summary>
        void Init()
        {
            Task.Factory.StartNew(() =>
            {
                logger.Info("Init----test2");
                dataService.UserStop();
                TaskEx.Delay(200).Wait();
                KillServer();
                InitUserInfo();

            });
            if (string.IsNullOrEmpty(ConfigHelper.ReadValue("PosId")))
                moduleManager.LoadModule("SystemInitModule");
            else
            {
                // LoginModule is marked NotStarted again when it is Initialized, so the following
                // LoadModule sees it as not yet started.
                this.SetModuleNoStart("LoginModule");
                moduleManager.LoadModule("LoginModule");
            }

        }
        void ResetInfo()
        {
            // Differs from Init only in clearing ServiceRun before the restart, so code reading it
            // sees the service as down until InitUserInfo succeeds.
            GlobalClass.ServiceRun = false;
            Task.Factory.StartNew(() =>
            {
                dataService.UserStop();
                TaskEx.Delay(200).Wait();
                KillServer();
                InitUserInfo();

            });
            if (string.IsNullOrEmpty(ConfigHelper.ReadValue("PosId")))
                moduleManager.LoadModule("SystemInitModule");
            else
            {
                this.SetModuleNoStart("LoginModule");
                moduleManager.LoadModule("LoginModule");
            }
        }
        void SystemInitSuccess()
        {
            moduleManager.LoadModule("LoginModule");
        }

        /// <summary>
        /// The first sync loads CashierModule. Later syncs find it Initialized and only navigate
        /// MainViewRegion back to CashierView.
        /// </summary>
        void DataSyncSuccess()
        {
            if (moduleManager.GetModuleState("CashierModule") == ModuleState.Initialized)
            {
                containerExtension.Resolve<IRegionManager>().Regions["MainViewRegion"].RequestNavigate("CashierView");
            }
            else
                moduleManager.LoadModule("CashierModule");
        }

        /// <summary>
        /// Only a module in the Initialized state is changed; a module in any other state, or a
        /// name not found, leaves everything as is.
        /// </summary>
        void SetModuleNoStart(string moduleName)
        {
            if (moduleManager.GetModuleState(moduleName) == ModuleState.Initialized)
            {
                var mod = moduleManager.Modules.FirstOrDefault(o => o.ModuleName == moduleName);
                if (mod != null)
                {
                    mod.State = ModuleState.NotStarted;
                }
            }
        }

        /// <summary>
        /// The current theme is the first merged dictionary whose Source contains "Theme". An
        /// unknown name falls back to the first registered theme, and the old dictionary is removed
        /// before the new one is added.
        /// </summary>
        void ChangeTheme(string name)
        {
            var list = ThemeManager.AppThemes;
            var cur = Application.Current.Resources.MergedDictionaries.Where(x => x.Source != null).FirstOrDefault(x => x.Source.ToString().Contains("Theme"));
            var item = list.Where(x => x.Name == name).FirstOrDefault();
            if (item == null) item = list.FirstOrDefault();
            Application.Current.Resources.MergedDictionaries.Remove(cur);
            Application.Current.Resources.MergedDictionaries.Add(item.Resources);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            var element = control.Content as FrameworkElement;
        }

        /// <summary>
        /// Deletes everything under the Device folder on a worker thread. A missing folder is
        /// created and left empty, and errors are only logged.
        /// </summary>
        void ClearDeviceInfo()
        {
            Task.Factory.StartNew(() => {
                try
                {
                    // The trailing separator makes FileInfo.Directory resolve to the Device folder
                    // itself instead of its parent.
                    var file = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "\\Device\\");
                    if (!file.Directory.Exists)
                    {
                        file.Directory.Create();
                        return;
                    }
                    var ss = file.Directory.GetFileSystemInfos();
                    foreach (var item in ss)
                    {
                        if (item is DirectoryInfo)
                        {
                            DirectoryInfo subdir = new DirectoryInfo(item.FullName);

                            subdir.Delete(true);          //删除子目录和文件
                        }
                        else
                        {
                            File.Delete(item.FullName);   //删除指定文件
                        }
                    }

                    logger?.Info("清除设备管理文件数量:" + ss.Length);



                }
                catch (Exception e)
                {

                    logger?.Info("ClearDeviceInfo方式执行错误:" + e.Message);
                }
            });

        }
    }
}
