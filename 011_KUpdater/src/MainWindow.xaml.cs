/*
 * Runs an in-place upgrade of the installed program from this window. Window_Loaded applies a
 * theme, then starts a background task that drives an UpgradeTool through checking, unzipping,
 * comparing, backing up, replacing and clearing files. Before each stage the task sets the tool's
 * StartProgress and EndProgress, so UpgradeProgessChanged can map the tool's fractional progress
 * into that stage's slice of the progress bar. Every UI change made from the task goes through
 * Dispatcher.Invoke. A failure before file replacement logs, writes the error through IniHelper
 * and restarts the original program; a failure during replacement rolls back and waits for the
 * user to close. On success the original program is restarted as well.
 */
using ICSharpCode.SharpZipLib.Zip;
using K.Updater.Models;
using K.Updater.Views;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace K.Updater
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        //********************下载升级版压缩包，解压，覆盖原程序*************//
        UpgradeParam _upgradeParam;

        /// <summary>
        /// Shared ini file in the program's base directory. Window_Loaded reads its Theme and sets
        /// UpgradingFlag to 1 in the default section, but only when the file already exists.
        /// RestartMainExe writes UpgradingFlag back with a null value.
        /// </summary>
        public static string newExeConfigFilePath = AppDomain.CurrentDomain.BaseDirectory + "pos.ini";
        private string updateFilePath = "";//下载压缩包地址
        private string updateDirPath = "";//解压地址
        private string updateVersion = "";//升级包版本号
        /// <summary>
        /// Resolved on the worker task from MainFileName, where a bare name is placed under the
        /// base directory; RestartMainExe launches whatever path this holds.
        /// </summary>
        private string sourceName = "";//原系统程序名
        /// <summary>
        /// 实际下载的版本号
        /// </summary>
        string ActualVersion { get; set; }
        /// <summary>
        /// 备份文件夹
        /// </summary>
        private string backupFolderName = "backup";
        /// <summary>
        /// 备份文件地址
        /// </summary>
        private string backupFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "backup");
        //替换的备份文件
        private string backupBakFilePath = "";
        /// <summary>
        /// 不备份文件
        /// </summary>
        private List<string> NoBackUpFiles = null;
        FileCopyClass fileCopy;
        /// <summary>
        /// Created on the worker task in Window_Loaded; UpgradeFail and UpgradeProgessChanged read
        /// it, so they rely on it already being set when they run.
        /// </summary>
        UpgradeTool upTool;
        /// <summary>
        /// 更新是否异常
        /// </summary>
        private bool IsError = false;

        bool Completed = true;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="upgradeParam">升级参数</param>
        public MainWindow(UpgradeParam upgradeParam)
        {
            InitializeComponent();

            _upgradeParam = upgradeParam;

            fileCopy = new FileCopyClass();
            fileCopy.FileCopyProgressChanged += FileCopy_FileCopyProgressChanged;
            fileCopy.FileCopyCompleted += FileCopy_FileCopyCompleted;
            fileCopy.FileCopyError += FileCopy_FileCopyError;
        }

        /// <summary>
        /// Runs once the window loads: it sizes and focuses the window and picks a theme, then
        /// hands the whole upgrade to a background task so the UI thread stays free to repaint the
        /// progress bar.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Tool.AutoSize(grid);
            Focusable = true;
            Focus();
            //加载用户主题配置
            try
            {
                // The theme is read from the shell program's config file in the application base,
                // not from this program's own config.
                var configFile = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap
                {
                    ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "K.WindowShell.exe.config"
                }, ConfigurationUserLevel.None);

                // If the Theme setting is absent, reading Value throws and the catch below logs
                // it, leaving the current theme in place.
                string themeName = configFile.AppSettings.Settings["Theme"].Value;
                //获得新配置文件中的主题配置
                if (File.Exists(newExeConfigFilePath))
                {
                    string key = "default";

                    // A non-empty Theme in the ini file's default section overrides the config
                    // value; an empty result keeps the config value.
                    string iniThemeName = IniHelper.ReadValue(key, "Theme", "", newExeConfigFilePath);
                    if (!string.IsNullOrEmpty(iniThemeName))
                    {
                        themeName = iniThemeName;
                        Share.WriteInfoLog("Window_Loaded", "获取皮肤配置：" + themeName);
                    }
                    //添加配置文件标识
                    IniHelper.WriteValue(key, "UpgradingFlag", "1", newExeConfigFilePath);
                }
                ChangeTheme(themeName);
            }
            catch (Exception ex)
            {
                Share.WriteLog("加载配置文件，获取皮肤样式失败", "Window_Loaded", ex);
            }

            Share.WriteInfoLog("Window_Loaded", "开始升级");

            // Everything below runs off the UI thread. Each UI change is marshalled with
            // Dispatcher.Invoke, which blocks this task until the UI thread has applied it.
            Task.Factory.StartNew(() =>
            {
                sourceName = _upgradeParam.MainFileName.Trim();
                // Only a name with no backslash is treated as relative and joined to the base
                // directory, e.g. POS.exe; any value containing a backslash is used as given.
                if (!sourceName.Contains("\\"))
                {
                    sourceName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sourceName);
                }
                Share.WriteInfoLog("Window_Loaded", "原程序的路径：" + sourceName);

                try
                {
                    upTool = new UpgradeTool(_upgradeParam.UpgradeFileName.Trim());
                    // Subscribed before any stage runs, so that progress and failure messages
                    // raised by the tool reach UpgradeProgessChanged.
                    upTool.OnProgessChanged += UpgradeProgessChanged;
                    upTool.KillOtherExe();
                    // Extra advice shown in lb only for the unzip and backup failures, because
                    // those are the only stages that pass it to UpgradeFail.
                    string adviseMsg = "1、杀毒软件(比如360、火绒等)拦截，导致文件读取失败，可退出杀毒软件后再试；"
                            + "2、文件没有读写权限，请联系系统管理员获取相关权限再试；";
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        tb.Text = "正在检测升级包，请勿关机或结束程序！！！";
                        pb.Value = 0.01;
                        tbRunProgressVal.Text = (pb.Value * 100).ToString();
                    }));
                    //检测升级文件是否存在
                    if (!upTool.CheckUpgradeFile())
                    {
                        // Fails without rollback, so UpgradeFail clears, waits and restarts the
                        // original program; the return then stops this task.
                        UpgradeFail("检测到升级包不存在，升级失败，即将重新登录");
                        return;
                    }

                    // Blocks this worker thread for one second so the status text stays readable;
                    // the UI thread itself is not blocked.
                    TaskEx.Delay(1000).Wait();

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        tb.Text = "正在解压升级文件，请勿关机或结束程序！！！";
                        pb.Value = 0.05;
                        tbRunProgressVal.Text = (pb.Value * 100).ToString();
                    }));
                    //解压升级文件
                    if (!upTool.UnZipUpgrade())
                    {
                        UpgradeFail("解压文件失败，升级失败，即将重新登录", false, adviseMsg);
                        return;
                    }

                    // Each stage sets the slice of the bar it may fill before it runs: comparing
                    // fills 0.1 to 0.4, backing up 0.4 to 0.7, replacing 0.7 to 0.9 and clearing
                    // 0.9 to 1.
                    upTool.StartProgress = 0.1;
                    upTool.EndProgress = 0.4;

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        tb.Text = "正在对比差异文件，请勿关机或结束程序！！！";
                        pb.Value = upTool.StartProgress;
                        tbRunProgressVal.Text = (pb.Value * 100).ToString();
                    }));
                    //比对文件，获取要覆盖的文件，删除升级文件中不需要升级的文件
                    if (!upTool.LocalFileCompareUpgradeFile())
                    {
                        UpgradeFail("对比文件失败，升级失败，即将重新登录");
                        return;
                    }

                    // ShowDialog inside Invoke keeps this task waiting until the user closes the
                    // tip, so backup cannot start before then.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        var tipsWin = new TipsWindow("准备替换升级文件，请退出杀毒软件，以确保升级成功！", "", false, false);
                        tipsWin.Owner = this;
                        tipsWin.ShowDialog();
                    }));

                    upTool.StartProgress = 0.4;
                    upTool.EndProgress = 0.7;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        tb.Text = "正在备份，请勿关机或结束程序！！！";
                        pb.Value = upTool.StartProgress;
                        tbRunProgressVal.Text = (pb.Value * 100).ToString();
                    }));
                    //开始备份
                    if (!upTool.StartBackup())
                    {
                        UpgradeFail("备份文件失败，升级失败，即将重新登录", false, adviseMsg);
                        return;
                    }

                    upTool.StartProgress = 0.7;
                    upTool.EndProgress = 0.9;
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        tb.Text = "正在升级，请勿关机或结束程序！！！";
                        pb.Value = upTool.StartProgress;
                        tbRunProgressVal.Text = (pb.Value * 100).ToString();
                    }));
                    //开始覆盖更新文件
                    string errorMsg = "";
                    // The only failure that asks for rollback, since files may already have been
                    // overwritten at this point; errorMsg is filled by the call and shown as the
                    // failure text.
                    if (!upTool.StartUpgradeFile(ref errorMsg))
                    {
                        UpgradeFail(errorMsg, true);
                        return;
                    }

                    upTool.StartProgress = 0.9;
                    upTool.EndProgress = 1;

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        tb.Text = "正在清理文件，请勿关机或结束程序！！！";
                        pb.Value = upTool.StartProgress;
                        tbRunProgressVal.Text = (pb.Value * 100).ToString();
                    }));

                    //清理不需要的文件
                    upTool.Clear();
                    // Setting the bar to exactly 1 here also triggers ProgressBar_ValueChanged.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        tb.Text = "升级完成";
                        lb.Text = "更新完成，即将进入新系统，请耐心等待...";
                        pb.Value = 1;
                        tbRunProgressVal.Text = (pb.Value * 100).ToString();
                    }));
                    Share.WriteInfoLog("升级成功", "升级成功后，将ini文件标识设置为0");
                    // The state is written as 0 once, and if that threw, once more after the
                    // two-second pause; a second failure is only logged.
                    bool result = SetIniFileStateValue("0", "");
                    Completed = true;
                    TaskEx.Delay(2000).Wait();
                    if (!result)
                    {
                        SetIniFileStateValue("0", "");
                    }

                    // Reached only after every stage succeeded; RestartMainExe ends this process.
                    RestartMainExe();
                }
                catch (Exception ex)
                {
                    // Any exception from a stage, including one thrown inside UpgradeFail, lands
                    // here. The bar is set to 1, the message is shown and the original program is
                    // restarted, without rollback.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        pb.Value = 1;
                        tbRunProgressVal.Text = (pb.Value * 100).ToString();
                        tb.Text = "升级失败，正在进入旧系统，请耐心等待...";
                        lb.Text = "失败原因：" + ex.Message;
                    }));
                    TaskEx.Delay(2000).Wait();

                    Share.WriteLog("升级失败", "Window_Loaded", ex);
                    // Records 1 together with the exception message through IniHelper.Write, as
                    // the other failure paths do.
                    IniHelper.Write("1", ex.Message);

                    RestartMainExe();
                }
            });
        }

        /// <summary>
        /// 重启主程序
        /// </summary>
        private void RestartMainExe()
        {
            //写配置文件升级标识
            IniHelper.WriteValue("default", "UpgradingFlag", null, newExeConfigFilePath);
            // Launches the program path resolved in Window_Loaded; Environment.Exit then ends this
            // process at once, background task included.
            Process.Start(sourceName);
            Environment.Exit(0);
        }

        /// <summary>
        /// Reports a failed stage. With needRollBack it shows fixed, timed progress values around
        /// upTool.Rollback rather than measured progress, then leaves the window open with the
        /// close button visible. Otherwise it shows msg and the optional advice, calls FailClear
        /// and restarts the original program after two seconds.
        /// </summary>
        private void UpgradeFail(string msg, bool needRollBack = false, string adviseMsg = "")
        {
            if (needRollBack)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    pb.Value = 0.1;
                    tbRunProgressVal.Text = (pb.Value * 100).ToString();
                    tb.Text = "升级失败，正在还原系统，请耐心等待...";
                    lb.Text = msg;
                }));
                TaskEx.Delay(3000).Wait();
                this.Dispatcher.Invoke(new Action(() =>
                {
                    pb.Value = 0.5;
                    tbRunProgressVal.Text = (pb.Value * 100).ToString();
                }));
                //还原文件
                upTool.Rollback();

                this.Dispatcher.Invoke(new Action(() =>
                {
                    pb.Value = 0.8;
                    tbRunProgressVal.Text = (pb.Value * 100).ToString();
                }));

                TaskEx.Delay(2000).Wait();
                this.Dispatcher.Invoke(new Action(() =>
                {
                    pb.Value = 1;
                    tbRunProgressVal.Text = (pb.Value * 100).ToString();
                    tb.Text = "还原系统成功";
                    lb.Visibility = Visibility.Collapsed;
                    // After a rollback the close button, and Escape through OnPreviewKeyDown, are
                    // the only ways onward, since this branch never calls RestartMainExe.
                    bdCancel.Visibility = Visibility.Visible;
                }));

                Share.WriteInfoLog("UpgradeFail", "还原成功");

                IniHelper.Write("1", msg);
            }
            else
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    tb.Text = msg;
                    if (!string.IsNullOrEmpty(adviseMsg))
                    {
                        lb.Text = adviseMsg;
                    }
                }));
                IniHelper.Write("1", msg);

                upTool.FailClear();
                TaskEx.Delay(2000).Wait();
                RestartMainExe();
            }
        }


        /// <summary>
        /// Maps a progress message from the tool into the window. A null message is ignored. A
        /// successful one sets the bar to StartProgress + (EndProgress - StartProgress) * Per; a
        /// failed one shows either a modal tip or the message text for two seconds.
        /// </summary>
        private void UpgradeProgessChanged(ProgressMsg progress)
        {
            if (progress == null)
            {

            }
            else
            {
                if (progress.Success)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        tb.Text = progress.Msg;
                        // Example: during backup StartProgress is 0.4 and EndProgress 0.7, so a
                        // Per of 0.5 gives 0.4 + 0.3 * 0.5 = 0.55, and the label shows 55.
                        pb.Value = upTool.StartProgress + (upTool.EndProgress - upTool.StartProgress) * progress.Per;
                        // Above 0.99 the label shows 100; at or below it the percentage is
                        // truncated, e.g. 0.557 shows 55.
                        if (pb.Value > 0.99)
                        {
                            tbRunProgressVal.Text = "100";
                        }
                        else
                        {
                            tbRunProgressVal.Text = ((int)(pb.Value * 100)).ToString();
                        }

                    }));
                }
                else
                {
                    if (progress.NeedTips)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            // The modal tip is owned by the application's main window and blocks
                            // whichever thread raised the event until the user closes it.
                            TipsWindow winTips = new TipsWindow(progress.TipsMsg, "", true, true);
                            winTips.Owner = App.Current.MainWindow;
                            winTips.ShowDialog();
                        }));
                    }
                    else
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            tb.Text = progress.Msg;
                        }));
                        // Blocks the raising thread for two seconds after showing the failure
                        // text.
                        TaskEx.Delay(2000).Wait();
                    }
                }
            }
        }

        /// <summary>
        /// 改变界面主题
        /// </summary>
        /// <param name="name"></param>
        private void ChangeTheme(string name)
        {
            // Removes the first merged dictionary whose Source contains Theme, then adds a new
            // one. Only the exact name BlackTheme selects the black theme; any other value,
            // including null, selects the white one.
            var skinAssly = Application.Current.Resources.MergedDictionaries.Where(x => x.Source != null).FirstOrDefault(x => x.Source.ToString().Contains("Theme"));
            //移除主题样式
            Application.Current.Resources.MergedDictionaries.Remove(skinAssly);

            //添加指定主题
            ResourceDictionary skin = new ResourceDictionary();
            if (name == "BlackTheme")
            {
                skin.Source = Black_Theme;
            }
            else
            {
                skin.Source = White_Theme;
            }
            Application.Current.Resources.MergedDictionaries.Add(skin);
        }

        /// <summary>
        /// 正在升级时，不允许关闭弹框界面
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Escape only has an effect once bdCancel is visible, which happens after a rollback,
            // and it then runs the same restart as clicking the button. This runs on the UI
            // thread, so Invoke executes the action directly.
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (e.Key == Key.Escape)
                {
                    if (bdCancel.Visibility == Visibility.Visible)
                    {
                        bdCancel_MouseLeftButtonUp(null, null);
                    }
                }
            }));
        }

        #region 主题切换

        /// <summary>
        /// Pack URIs of the two theme dictionaries in the application resources, chosen by
        /// ChangeTheme.
        /// </summary>
        private Uri White_Theme = new Uri("pack://application:,,,/Themes/WhiteTheme.xaml");
        private Uri Black_Theme = new Uri("pack://application:,,,/Themes/BlackTheme.xaml");

        #endregion

        private void ProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Exact comparison with 1: the code sets the bar to 1 on success, on failure and after
            // rollback, and the foreground then keeps the fixed color for the rest of the run.
            if (e.NewValue == 1)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    pb.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#02D461"));
                }));
            }
        }

        private void FileCopy_FileCopyProgressChanged(object sender, FileCopyProgressChangedEventArgs e)
        {
        }

        private void FileCopy_FileCopyCompleted(object sender, FileCopyCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Writes the run state through IniHelper.Write and turns any exception into a logged
        /// false, so the success path can retry instead of falling into the failure catch.
        /// </summary>
        private bool SetIniFileStateValue(string state, string msg)
        {
            bool result = true;
            try
            {
                IniHelper.Write(state, msg);//设置执行状态
            }
            catch (Exception e)
            {
                Share.WriteLog("IniHelper.Write设置状态为" + state + "报错", "SetStateValue", e);
                result = false;
            }
            return result;
        }

        //关闭按钮
        private void bdCancel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Restarts the original program and exits; the button only becomes visible after a
            // rollback.
            RestartMainExe();
        }

        private void FileCopy_FileCopyError(object sender, FileCopyErrorEventArgs e)
        {
        }


        /// <summary>
        /// 还原备份文件
        /// </summary>
        public void Rollback()
        {
            // Copies the backup folder over the base directory and deletes the backup only when
            // CopyFolder reports that every file copied; a partial copy leaves the backup in
            // place. Any exception is logged.
            try
            {
                //还原文件
                string destFolder = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
                int result = CopyFolder(backupFilePath, destFolder);
                //完成还原文件后删除备份目录
                if (result == 1)
                {
                    Directory.Delete(backupFilePath, true);
                }
            }
            catch (Exception ex)
            {
                Share.WriteLog("Rollback失败", "Rollback", ex);
            }
        }

        /// <summary>
        /// 备份
        /// </summary>
        /// <returns></returns>
        private bool Backup()
        {
            // Copies the base directory into the backup folder and returns true only when
            // CopyFolder returned 1. The backup folder sits under the base directory and is
            // skipped by CopyFolder's path check, so it is not copied into itself.
            try
            {
                Share.WriteLog("开始备份", "Backup", null);
                this.Dispatcher.Invoke(new Action(() =>
                {
                    tb.Text = "正在备份文件，请勿关机或结束程序！！！";

                    pb.Value = 0.02;
                }));
                //获取要备份的路径
                string sourceFolder = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);

                int result = CopyFolder(sourceFolder, backupFilePath);
                Share.WriteLog(string.Format("完成备份，备份状态:{0}", result), "Backup", null);

                return result == 1;
            }
            catch (Exception ex2)
            {
                // On exception the message is also written through IniHelper.Write with 1, and
                // false is returned.
                Share.WriteLog("KmUpdater", "Backup", ex2); ;
                IniHelper.Write("1", ex2.Message);

                return false;
            }
        }


        /// <summary>
        /// 对文件夹的目录进行复制
        /// </summary>
        /// <param name="sourceFolder">需要进行复制的文件夹路径</param>
        /// <param name="destFolder">复制之后的存放路径</param>
        public int CopyFolder(string sourceFolder, string destFolder)
        {
            // Recursive copy that overwrites existing files and skips names in NoBackUpFiles. A
            // file that fails to copy is logged and makes the result 0, as does a failing
            // subfolder; creating or listing a folder that fails shows a message box first.
            int result = 1;
            try
            {
                //判断目标目录是否存在，如果不存在，就进行创建
                if (!Directory.Exists(destFolder))
                {
                    Directory.CreateDirectory(destFolder);
                }

                //得到源目录的文件列表，该文件是完整的文件路径。
                string[] files = Directory.GetFiles(sourceFolder);

                for (int i = 0; i < files.Length; i++)
                {
                    //得到源文件名
                    string srcFileName = files[i];

                    //得到包含扩展名的文件名
                    string fileName = Path.GetFileName(srcFileName);

                    //将源文件复制到目标文件地址中，并且设定为可以进行覆盖。
                    //也可以叫做刷新，因为如果目标文件地址中存在相同的文件名称，那么就会将该文件夹中的文件刷新
                    //如果设定为false的话，那么就是只能创建新的文件，不能进行刷新
                    string destfileName = Path.Combine(destFolder, fileName);
                    // Names in NoBackUpFiles are matched by file name alone, so an entry skips
                    // that name in every subfolder; a null list copies everything.
                    if (NoBackUpFiles == null || !NoBackUpFiles.Contains(fileName))
                    {
                        try
                        {
                            // Overwrites an existing destination file. A failure marks the result
                            // 0, but the remaining files are still tried.
                            File.Copy(srcFileName, destfileName, true);
                        }
                        catch (Exception e)
                        {
                            Share.WriteLog("文件复制失败,源文件路径sourceFolder：" + sourceFolder + ",目标文件路径destFolder：" + destFolder, "File.Copy", e);
                            result = 0;
                        }

                    }
                }

                //得到源目录中的所有子目录，是完整的目录地址
                string[] folders = Directory.GetDirectories(sourceFolder);
                for (int j = 0; j < folders.Length; j++)
                {
                    //得到源目录地址
                    string srcSubFolder = folders[j];
                    //得到目录名称
                    string folderName = Path.GetFileName(srcSubFolder);
                    //得到目标目录地址
                    string destSubFolder = Path.Combine(destFolder, folderName);
                    // Exact string comparison against the backup path keeps a copy of the base
                    // directory from recursing into its own backup folder.
                    if (srcSubFolder != backupFilePath)
                    {
                        // A failing subfolder sets the result to 0 without stopping the loop over
                        // the rest.
                        if (CopyFolder(srcSubFolder, destSubFolder) == 0)
                        {
                            result = 0;
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // After this failure, the files and subfolders of this folder that were not yet
                // reached are skipped.
                MessageBox.Show(ex.Message);

                return 0;
            }
        }

        /// <summary>
        /// 清理不需要的文件
        /// </summary>
        public void Clear()
        {
            // Moves the backup to backupBakFilePath, replacing an older copy there; if the move
            // fails, the backup is deleted instead. It then removes the unzip folder and its temp
            // subfolder. Every exception is swallowed, so Clear never throws.
            try
            {
                try
                {
                    if (Directory.Exists(backupBakFilePath))
                    {
                        // An existing target is deleted first because Directory.Move fails when
                        // the destination already exists.
                        Directory.Delete(backupBakFilePath, true);
                    }
                    //备份文件不删除，直接移动到文件Bak中
                    Directory.Move(backupFilePath, backupBakFilePath);
                    Share.WriteInfoLog("Clear", "移动备份文件成功，备份文件路径:" + backupBakFilePath);
                }
                catch (Exception ex)
                {
                    Share.WriteLog("移动备份文件失败", "Clear", ex);
                    //备份文件删除
                    if (Directory.Exists(backupFilePath))
                    {
                        Directory.Delete(backupFilePath, true);
                    }
                }

                //清理升级文件夹
                if (Directory.Exists(updateDirPath))
                {
                    Directory.Delete(updateDirPath, true);
                }
                if (Directory.Exists(updateDirPath + "\\temp"))
                {
                    Directory.Delete(updateDirPath + "\\temp", true);
                }
            }
            catch
            {
            }
        }
    }
}
