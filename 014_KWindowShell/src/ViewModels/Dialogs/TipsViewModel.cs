/*
 * Fills a general tips dialog from its parameters: icon, title, message, logo, up to five
 * payment-failure lines, gift-pay and price-change flags, Enter key text, buttons and an item
 * list. OK and Cancel close with that result, and a CloseViewEvent whose message is exactly
 * TipsDialog closes it with no result. The shortcut-key flag is read from global settings on
 * opening and forced on for two specific titles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using J.Core.Commands;
using J.Core.Common;
using J.Core.Events;
using J.Core.Ioc;
using J.Core.Mvvm;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.WindowShell.Models.Dialogs;
using Newtonsoft.Json;

namespace K.WindowShell.ViewModels.Dialogs
{
    public class TipsViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// TipsModel
        /// </summary>
        public TipsModel TipsModel { get; set; }
        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// 确定
        /// </summary>
        public DelegateCommand OkCommand { get; set; }
        /// <summary>
        /// 重试
        /// </summary>
        public DelegateCommand TryCommand { get; set; }

        /// <summary>
        /// Holds the CloseViewEvent token taken in the constructor, keyed by the event.
        /// </summary>
        public Dictionary<EventBase, SubscriptionToken> eventDic = new Dictionary<EventBase, SubscriptionToken>();
        public TipsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {

            TipsModel = new TipsModel();
            CloseCommand = new DelegateCommand(close);
            OkCommand = new DelegateCommand(ok);
            TryCommand = new DelegateCommand(trys);
            var token = eventAggregator.GetEvent<CloseViewEvent>().Subscribe((o) =>
            {
                CloseView(o);
            });

            eventDic.Add(eventAggregator.GetEvent<CloseViewEvent>(), token);
        }

        private void LoadData()
        {
            // Copies the global shortcut-key setting into the base class flag each time the dialog
            // opens.
            IsOpenShortKey = GlobalClass.IsOpenShortKey;
        }
        public void UnLoadData()
        {

        }

        void CloseView(Object message)
        {
            if(message.ToString().Equals("TipsDialog"))
            {
                RequestClose?.Invoke(null);
            }
        }
        void close()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
        void ok()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
        }
        void trys()
        {

        }
        void Close()
        {
            RequestClose?.Invoke(null);
        }
        public string Title
        {
            get
            {
                return "提示";
            }

        }
        public event Action<IDialogResult> RequestClose;
        public bool CanCloseDialog()
        {
            return true;
        }
        public void OnDialogClosed()
        {

        }
        public void OnDialogOpened(IDialogParameters parameters)
        {
            string icon = parameters.GetValue<string>("icontype");
            TipsModel.IconType = EnumHelper.ToEnum<IconType>(icon);
            TipsModel.Title = parameters.GetValue<string>("title");
            TipsModel.Message = parameters.GetValue<string>("message");
            TipsModel.IsShowLogo = parameters.GetValue<bool>("logo");
            // Both flags are true for any non-blank value, so "0" or "false" also turn them on.
            // Only a missing, empty or whitespace value leaves them off.
            TipsModel.IsGiftPay = !string.IsNullOrWhiteSpace(parameters.GetValue<string>("isgift")) ? true : false;
            TipsModel.PayFailMsg = parameters.GetValue<string>("msg");
            TipsModel.PayFailMsg2 = parameters.GetValue<string>("msg2");
            TipsModel.PayFailMsg3 = parameters.GetValue<string>("msg3");
            TipsModel.PayFailMsg4 = parameters.GetValue<string>("msg4");
            TipsModel.PayFailMsg5 = parameters.GetValue<string>("msg5");
            TipsModel.IsChangePrice = !string.IsNullOrWhiteSpace(parameters.GetValue<string>("ischangprice")) ? true : false;
            TipsModel.ChangePriceStr=parameters.GetValue<string>("changpricevalue");
            // Unlike in BusTipsViewModel, the Enter key text falls back to "Enter" when none is
            // passed.
            if (!string.IsNullOrEmpty(parameters.GetValue<string>("EnterKeyText")))
            {
                TipsModel.EnterKeyText = parameters.GetValue<string>("EnterKeyText");
            }
            else
            {
                TipsModel.EnterKeyText = "Enter";
            }
            // Each '#'-separated part of text becomes one button label.
            var btnItems = CommHelper.Split(parameters.GetValue<string>("text"), "#");
            TipsModel.BtnInfos.Clear();
            foreach (var btn in btnItems)
            {
                TipsModel.BtnInfos.Add(btn);
            }

			var itemListStr = parameters.GetValue<string>("itemlist");
            // The list is cleared first, so a missing itemlist leaves no stale items. A present
            // list is restored with ReplaceOrRestoreExceptionString(false) and parsed as a JSON
            // string array. It is then cut to three items plus "......" when it is longer.
            TipsModel.ItemList.Clear();
            if (!string.IsNullOrEmpty(itemListStr))
            {
                itemListStr = CommHelper.ReplaceOrRestoreExceptionString(itemListStr, false);
                var list = JsonConvert.DeserializeObject<List<string>>(itemListStr);
                if (list.Count > 3)
                {
                    list = list.Take(3).ToList();
                    list.Add("......");
                }
                TipsModel.ItemList = new System.Collections.ObjectModel.ObservableCollection<string>(list);
            }

            // LoadData must run before the title check, or it would overwrite the forced shortcut
            // flag with the global setting.
            LoadData();
            if (!string.IsNullOrEmpty(TipsModel.Title))
            {
                // These two titles always enable shortcut keys, whatever the global setting.
                if (TipsModel.Title == "登录警告" || TipsModel.Title=="服务错误")
                {
                    IsOpenShortKey = true;
                }
            }
        }
    }
}
