/*
 * Starts the updater: logs the command-line arguments, builds an UpgradeParam from them and shows
 * MainWindow modally.
 */
using K.Updater.Models;
using System.Windows;

namespace K.Updater
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            Share.WriteLog("App", "启动升级参数: " + string.Join(",", e.Args), null);
            // Fewer than three arguments fall back to the parameterless UpgradeParam, and any
            // arguments past the third are ignored.
            var param = e.Args.Length >= 3 ? new UpgradeParam(e.Args[0], e.Args[1], e.Args[2]) : new UpgradeParam();
            Share.WriteLog("App", "组装后的升级参数: " + param.UpgradeFileName + ", " + param.UpgradeVersion + ", " + param.MainFileName, null);
            var main = new MainWindow(param);
            main.ShowDialog();
        }
    }
}
