/*
 * Entry point of the WinForms application: installs two global exception handlers before any
 * window exists, stores an optional first command-line argument in Km_BalanceParm.MainParm, and
 * runs Km_BalanceForm as the main window. Both handlers log the exception's source, failing
 * method, stack trace and message through Km_Log before showing a message box.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;

namespace veltaren
{
    static class Program
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lparam);

        [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr FindWindow(string strClass, string strWindow);

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Registered first so that exceptions thrown while the main form is being built are
            // also logged.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            //catch the uiThread exception抓住运用程序,UI线程异常
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Only the first argument is used, trimmed; any further arguments are ignored.
            if (args.Length > 0)
            {
                Km_BalanceParm.MainParm = args[0].Trim();
            }
            Application.Run(new Km_BalanceForm());
        }

        #region-全局异常处理
        /// <summary>
        /// Handles exceptions raised on the UI thread; after the message box the application keeps
        /// running.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Exception ex = e.Exception;
            string source = ex.Source;
            string method = ex.TargetSite.Name;
            string stackTrace = ex.StackTrace;
            string des = ex.Message;
            Km_Log.WriteLog(string.Format("程序发生异常=>线程异常=>source->{0} method->{1}\nstackTrace->{2}\ndes->{3}", source, method, stackTrace, des));
            MessageBox.Show("系统内部错误，请联系管理员处理。", "提示");
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            string source = ex.Source;
            string method = ex.TargetSite.Name;
            string stackTrace = ex.StackTrace;
            string des = ex.Message;
            Km_Log.WriteLog(string.Format("程序发生异常=>应用程序域异常=>source->{0} method->{1}\nstackTrace->{2}\ndes->{3}", source, method, stackTrace, des));
            // Only the first process found with this process's name decides the outcome: when it
            // has no main window title the user is told the program will close and the process
            // exits with code 0, otherwise a general error message is shown.
            Process[] tArray = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
            foreach (Process t in tArray)
            {
                if (string.IsNullOrEmpty(t.MainWindowTitle))
                {
                    MessageBox.Show("程序异常，将自动关闭，请联系管理员处理。", "提示");
                    Environment.Exit(0);
                    return;
                }
                MessageBox.Show("系统内部错误，请联系管理员处理。", "提示");
                return;
            }
        }
        #endregion
    }
}
