// Stand-in for Lib_Common.MsgBox (outside library): a yes/no question in the library's own dialog.
using System.Windows.Forms;

namespace Lib_Common
{
    public static class MsgBox
    {
        public static DialogResult ShowYesNo(string msg)
        {
            return Lib_Common.Control.MessageBoxEx.ShowYesNo(msg, "提示");
        }
    }
}
