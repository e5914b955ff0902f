using System;
using System.Windows.Forms;

namespace KmScaleHost
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its dialogs and the clipboard.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new FrmHost());
        }
    }
}
