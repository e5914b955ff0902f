/*
 * Holds a password dialog's tip text, tip visibility and the key text that triggers Enter, each
 * setter notifying through the inherited OnPropertyChanged.
 */
using K.Core.Models;

namespace K.WindowShell.Models.Dialogs
{
    public class PassWordDialogModel : BaseModel
    {
        string tipTxt;
        /// <summary>
        /// 提示文本
        /// </summary>
        public string TipTxt
        {
            get { return tipTxt; }
            set
            {
                tipTxt = value;
                OnPropertyChanged(nameof(TipTxt));
            }
        }
        bool showTip;
        /// <summary>
        /// 显示提示
        /// </summary>
        public bool ShowTip
        {
            get { return showTip; }
            set
            {
                showTip = value;
                OnPropertyChanged(nameof(ShowTip));
            }
        }
        /// <summary>
        /// Defaults to "Enter" so EnterKeyText has a value before any caller assigns one, while
        /// tipTxt starts null and showTip false.
        /// </summary>
        private string enterKeyText="Enter";
        /// <summary>
        /// 回车键触发字符
        /// </summary>
        public string EnterKeyText
        {
            get { return enterKeyText; }
            set
            {
                enterKeyText = value;
                OnPropertyChanged(nameof(EnterKeyText));
            }
        }
    }
}
