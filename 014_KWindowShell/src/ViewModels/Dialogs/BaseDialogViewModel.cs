/*
 * Hosts another view inside a generic dialog. OnDialogOpened records the target view name, a value
 * and the string form of the opening parameters. LoadCommand then navigates the ContentRegion to
 * that view with those values. The dialog is closed from outside by a CloseViewEvent whose message
 * names TipsDialog, and an optional '#true' suffix chooses OK over Cancel. The constructor
 * subscribes to that event and keeps the token in eventDic, and UnLoadData is the method that
 * releases it.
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
using K.Core.ViewModels;
using K.WindowShell.Models.Dialogs;
using Newtonsoft.Json;
using System.Windows;
using K.Core.Events;
using K.Core.Tools;
using K.Core.Definition;

namespace K.WindowShell.ViewModels.Dialogs
{
    public class BaseDialogViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// 对话框模型
        /// </summary>
        public BaseDialogModel BaseDialogModel { get; set; }
        /// <summary>
        /// 加载
        /// </summary>
        public DelegateCommand LoadCommand { get; set; }

        /// <summary>
        /// Maps each subscribed event to its subscription token so UnLoadData can unsubscribe them
        /// all in one loop.
        /// </summary>
        public Dictionary<EventBase, SubscriptionToken> eventDic = new Dictionary<EventBase, SubscriptionToken>();
        public BaseDialogViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            BaseDialogModel = new BaseDialogModel();
            LoadCommand = new DelegateCommand(Load);
            var token = eventAggregator.GetEvent<CloseViewEvent>().Subscribe((o) =>
            {
                closeView(o);
            });
            eventDic.Add(eventAggregator.GetEvent<CloseViewEvent>(), token);
        }

        void closeView(Object message)
        {
            // Matching uses Contains, so any message holding TipsDialog closes this dialog.
            // "TipsDialog#true" or "TipsDialog#TRUE" close with OK, while "TipsDialog" or
            // "TipsDialog#false" close with Cancel.
            if (!string.IsNullOrEmpty(message.ToString()) && message.ToString().Contains("TipsDialog"))
            {
                var ss = message.ToString().Split('#');
                var d = new DialogResult(ButtonResult.Cancel);
                if (ss.Length > 1 && ss[1].ToLower().Equals("true"))
                {
                    d = new DialogResult(ButtonResult.OK);
                }
                RequestClose?.Invoke(d);
            }
        }

        void Load()
        {
            // The navigation query is value=<Value> followed by the string form of the opening
            // parameters, so the hosted view receives value plus whatever that string holds.
            var pr = new NavigationParameters($"value={BaseDialogModel.Value}&{BaseDialogModel.Txt}");
            containerExtension.Resolve<IRegionManager>().Regions["ContentRegion"].RequestNavigate(BaseDialogModel.ViewName, pr);
        }

        public void UnLoadData()
        {
            if (eventDic != null)
            {
                foreach (var k in eventDic.Keys)
                {
                    k.Unsubscribe(eventDic[k]);
                }
            }
        }

        public string Title
        {
            get
            {
                return "";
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
            BaseDialogModel.ViewName = parameters.GetValue<string>("viewname");
            BaseDialogModel.Value = parameters.GetValue<string>("value");
            BaseDialogModel.Txt = parameters.ToString();
        }
    }
}
