using System;
using System.IO;
using System.Windows.Forms;

namespace midevel
{
    internal static class Program
    {
        /// <summary>
        /// Settings from MideVel.ini [app_env] in the working folder, then the main window.
        /// FileDir is set first: the interfaces' static ini paths are built from it when the
        /// interface list is read.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            MideVelParm.FileDir = Environment.CurrentDirectory;
            MideVelParm.Load(Path.Combine(MideVelParm.FileDir, "MideVel.ini"));
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MideVelMainForm());
        }
    }
}
