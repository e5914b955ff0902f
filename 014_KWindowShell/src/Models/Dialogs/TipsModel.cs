/*
 * Gathers what a tips dialog shows: icon, title, message, text, button labels, a logo flag, up to
 * five custom failure messages, a price-change notice, a goods list and a timed loading hint. As
 * in the confirm dialog model, IconType's setter resolves the enum's EnumDescription path into
 * Icon; every other notifying setter just stores its value and calls the inherited
 * OnPropertyChanged with its own name. ActionEventType is the only property of TipsModel without
 * notification, and ButtonInfo, declared alongside, is a plain class with none at all.
 */
using System.Collections.ObjectModel;
using System.Windows;
using K.Core;
using K.Core.Models;
using K.Core.Tools;

namespace K.WindowShell.Models.Dialogs
{
    public class TipsModel : BaseModel
    {
        /// <summary>
        /// Button labels are plain strings here, not BtnInfo objects; the collection starts empty,
        /// and in-place changes raise the collection's own events rather than a BtnInfos
        /// notification.
        /// </summary>
        ObservableCollection<string> btnInfos = new ObservableCollection<string>();
        /// <summary>
        /// A plain auto-property: assigning it calls no OnPropertyChanged.
        /// </summary>
        public string ActionEventType { get; set; }
        /// <summary>
        /// Starts null, unlike the confirm model's icon, so Icon stays null until IconType or Icon
        /// is set, even though iconType already reads fail.
        /// </summary>
        string icon;
        IconType iconType;
        string title;
        string message;


        string text;
        bool isShowLogo;
        private string enterKeyText = "Enter";
        private bool _isGiftPay; //礼品卡支付失败，自动退出礼品卡支付，不需要加载支付页面
        private string _payFailMsg;
        /// <summary>
        /// PayFailMsg2 through PayFailMsg5 are independent strings starting null; nothing here
        /// orders them or fills one from another.
        /// </summary>
        private string _payFailMsg2;
        private string _payFailMsg3;
        private string _payFailMsg4;
        private string _payFailMsg5;
        private bool _isChangePrice;
        /// <summary>
        /// ChangePriceStr is independent of IsChangePrice; setting the flag neither clears nor
        /// fills the string.
        /// </summary>
        private string _changePriceStr;
        private bool showItemList;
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

                // Icon is set before the field so the image path notification fires first; for
                // example, IconType = success makes Icon the success.png path, and the enum value
                // is stored afterwards.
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


        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                OnPropertyChanged(nameof(Message));
            }
        }
        public ObservableCollection<string> BtnInfos
        {
            get { return btnInfos; }
            set
            {
                btnInfos = value;
                OnPropertyChanged(nameof(BtnInfos));
            }
        }
        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                OnPropertyChanged(nameof(Text));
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

        /// <summary>
        /// 制作护礼卡失败自动退出制作页面
        /// </summary>
        public bool IsGiftPay
        {
            get { return _isGiftPay; }
            set
            {
                _isGiftPay = value;
                OnPropertyChanged(nameof(IsGiftPay));
            }
        }

        /// <summary>
        /// 自定义错误消息
        /// </summary>
        public string PayFailMsg
        {
            get { return _payFailMsg; }
            set
            {
                _payFailMsg = value;
                OnPropertyChanged(nameof(PayFailMsg));
            }
        }

        public string PayFailMsg2
        {
            get { return _payFailMsg2; }
            set
            {
                _payFailMsg2 = value;
                OnPropertyChanged(nameof(PayFailMsg2));
            }
        }

        public string PayFailMsg3
        {
            get { return _payFailMsg3; }
            set
            {
                _payFailMsg3 = value;
                OnPropertyChanged(nameof(PayFailMsg3));
            }
        }

        public string PayFailMsg4
        {
            get { return _payFailMsg4; }
            set
            {
                _payFailMsg4 = value;
                OnPropertyChanged(nameof(PayFailMsg4));
            }
        }

        public string PayFailMsg5
        {
            get { return _payFailMsg5; }
            set
            {
                _payFailMsg5 = value;
                OnPropertyChanged(nameof(PayFailMsg5));
            }
        }

        /// <summary>
        /// 改价提示
        /// </summary>
        public bool IsChangePrice
        {
            get { return _isChangePrice; }
            set
            {
                _isChangePrice = value;
                OnPropertyChanged(nameof(IsChangePrice));
            }
        }

        public string ChangePriceStr
        {
            get { return _changePriceStr; }
            set
            {
                _changePriceStr = value;
                OnPropertyChanged(nameof(ChangePriceStr));
            }
        }

        /// <summary>
        /// 商品列表 （发送商品到副屏）
        /// </summary>
        ObservableCollection<string> itemList = new ObservableCollection<string>();
        /// <summary>
        /// The backing list starts empty; ShowItemList is a separate flag and is not derived from
        /// whether the list has items.
        /// </summary>
        public ObservableCollection<string> ItemList
        {
            get { return itemList; }
            set
            {
                itemList = value;
                OnPropertyChanged(nameof(ItemList));
            }
        }

        /// <summary>
        /// Hidden is the WPF Visibility value that hides an element while still reserving its
        /// layout space, unlike Collapsed.
        /// </summary>
        Visibility showLoading = Visibility.Hidden;
        /// <summary>
        ///  外卡支付查询结果用的加载提示
        /// </summary>
        public Visibility ShowLoading
        {
            get { return showLoading; }
            set
            {
                showLoading = value;
                OnPropertyChanged(nameof(ShowLoading));
            }

        }

        /// <summary>
        /// 外卡支付查询结果用的加载提示
        /// </summary>
        string loadStr = "正在核对中...";
        public string LoadStr
        {
            get { return loadStr; }
            set
            {
                loadStr = value;
                OnPropertyChanged(nameof(LoadStr));
            }
        }

        /// <summary>
        /// 外卡支付查询结果用的加载秒数提示
        /// </summary>
        string loadSeconds = "15";
        /// <summary>
        /// Kept as a string, not a number, so it holds display text such as "15"; nothing here
        /// counts it down.
        /// </summary>
        public string LoadSeconds
        {
            get { return loadSeconds; }
            set
            {
                loadSeconds = value;
                OnPropertyChanged(nameof(LoadSeconds));
            }
        }

        /// <summary>
        /// 是否显示商品列表
        /// </summary>
        public bool ShowItemList
        {
            get { return showItemList; }
            set
            {
                showItemList = value;
                OnPropertyChanged(nameof(ShowItemList));
            }
        }
    }
    /// <summary>
    /// Simple holder for a button's text; it does not derive from BaseModel, so changing Txt raises
    /// no notification.
    /// </summary>
    public class ButtonInfo
    {
        /// <summary>
        /// 按钮文本
        /// </summary>
        public string Txt { get; set; }
    }
}
