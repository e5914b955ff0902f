/*
 * Carries the state of an authorization dialog: entered credentials, a name, an auth type and
 * value, a tip text with its visibility flag, and card-related flags. Every property stores its
 * value and then calls the inherited OnPropertyChanged with its own name, with no check for an
 * unchanged value and no validation, so any listener sees each assignment. Strings start as null
 * and the booleans as false, except ShowReadCard.
 */
using K.Core.Models;
namespace K.WindowShell.Models.Dialogs
{
    public class AuthorizeDialogModel : BaseModel
    {
        string userName;
        string password;
        string name;
        string authType;
        string authValue;
        string tipTxt;
        bool showTip;
        /// <summary>
        /// IsAuthorityCard and IsSwipeCard are independent fields; nothing here keeps them
        /// exclusive, so setting one true leaves the other as it was.
        /// </summary>
        private bool _isAuthorityCard;
        private bool _isSwipeCard;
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
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public string AuthType
        {
            get { return authType; }
            set
            {
                authType = value;
                OnPropertyChanged(nameof(AuthType));
            }
        }
        public string AuthValue
        {
            get { return authValue; }
            set
            {
                authValue = value;
                OnPropertyChanged(nameof(AuthValue));
            }
        }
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
     
        public bool IsAuthorityCard
        {
            get { return _isAuthorityCard; }
            set
            {
                _isAuthorityCard = value;
                OnPropertyChanged(nameof(IsAuthorityCard));
            }
        }

        public bool IsSwipeCard
        {
            get { return _isSwipeCard; }
            set
            {
                _isSwipeCard = value;
                OnPropertyChanged(nameof(IsSwipeCard));
            }
        }

        /// <summary>
        /// Unlike the other flags this one starts true, so ShowReadCard reads true before any
        /// caller assigns it.
        /// </summary>
        private bool showReadCard = true;
        public bool ShowReadCard
        {
            get { return showReadCard; }
            set
            {
                showReadCard = value;
                OnPropertyChanged(nameof(ShowReadCard));
            }
        }
    }
}
