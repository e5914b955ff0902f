/*
 * Describes a confirmation dialog: an icon image path, a title, message pieces, a logo flag and a
 * list of buttons, each with a text and a trigger key. The icon can be set directly by path or
 * through IconType, whose setter looks up the enum member's EnumDescription path and assigns it to
 * Icon first. Every setter calls the inherited OnPropertyChanged with its own name.
 */
using System.Collections.ObjectModel;
using K.Core;
using K.Core.Models;
using K.Core.Tools;

namespace K.WindowShell.Models.Dialogs
{
    public class ConfirmDialogModel : BaseModel
    {
        /// <summary>
        /// Starts as the fail image path, matching IconType's default member fail, so Icon and
        /// IconType agree before either is set.
        /// </summary>
        string icon = "/K.WindowShell;component/Images/fail.png";
        IconType iconType;
        string title;
        string frontMsg = "";
        string spcMsg = "";
        string afterMsg = "";
        string message = "";
        bool isShowLogo;
        /// <summary>
        /// Starts as an empty collection, not null; adding or removing buttons raises the
        /// collection's own change events, while replacing it through BtnInfos raises the property
        /// notification instead.
        /// </summary>
        ObservableCollection<BtnInfo> btnInfos = new ObservableCollection<BtnInfo>();

        public string Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }
        public IconType IconType
        {
            get { return iconType; }
            set
            {

                // Icon is assigned before the field, so its notification fires first; for example,
                // setting warn makes Icon the warn.png path. Setting Icon directly later does not
                // change iconType, so the two can differ.
                Icon = EnumHelper.GetEnumDescription<IconType>(value);
                iconType = value;
                OnPropertyChanged(nameof(IconType));

            }
        }
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string FrontMsg
        {
            get { return frontMsg; }
            set
            {
                frontMsg = value;
                OnPropertyChanged(nameof(FrontMsg));
            }
        }

        public string SpcMsg
        {
            get { return spcMsg; }
            set
            {
                spcMsg = value;
                OnPropertyChanged(nameof(SpcMsg));
            }
        }
        public string AfterMsg
        {
            get { return afterMsg; }
            set
            {
                afterMsg = value;
                OnPropertyChanged(nameof(AfterMsg));
            }
        }

        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                OnPropertyChanged(nameof(Message));
            }
        }
        public bool IsShowLogo
        {
            get { return isShowLogo; }
            set
            {
                isShowLogo = value;
                OnPropertyChanged(nameof(IsShowLogo));
            }
        }
        public ObservableCollection<BtnInfo> BtnInfos
        {
            get { return btnInfos; }
            set
            {
                btnInfos = value;
                OnPropertyChanged(nameof(BtnInfos));
            }
        }

    }


    /// <summary>
    /// 按钮信息
    /// </summary>
    public class BtnInfo : BaseModel
    {
        string text;
        /// <summary>
        /// 按钮文本内容
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                OnPropertyChanged(nameof(Text));
            }
        }
        string keyTxt;
        /// <summary>
        /// 按钮触发字符
        /// </summary>
        public string KeyTxt
        {
            get { return keyTxt; }
            set
            {
                keyTxt = value;
                OnPropertyChanged(nameof(KeyTxt));
            }
        }
    }
}
