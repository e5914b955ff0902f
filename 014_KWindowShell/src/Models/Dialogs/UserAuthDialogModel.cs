/*
 * Holds the user-auth dialog's user name, password, tip text and tip visibility flag, plus the POS
 * id that the dialog's view model fills when the dialog opens; each setter notifies through the
 * inherited OnPropertyChanged with its own name.
 */
using K.Core;

using K.Core.Models;

namespace K.WindowShell.Models.Dialogs
{
    public class UserAuthDialogModel : BaseModel
	{
        string userName;
        string password;
        string posid  ;//pos机号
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
        public string UserName
		{
			get { return userName; }
			set
			{
				userName = value;
				OnPropertyChanged(nameof(UserName));
			}
		}
		public string Password
		{
			get { return password; }
			set
			{
				password = value;
				OnPropertyChanged(nameof(Password));
			}
		}

        /// <summary>
        /// PosId is backed by the posid field, and every field starts null or false until assigned.
        /// </summary>
        public string PosId
		{
			get { return posid; }
			set
			{
				posid = value;
				OnPropertyChanged(nameof(PosId));
			}
		}
	}
}
