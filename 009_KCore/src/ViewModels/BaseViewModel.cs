/*
 * Gives view models a shared base. The constructor resolves the event aggregator, logger and
 * dialog service from the container, and properties raise PropertyChanged through
 * OnPropertyChanged. QuickDic mirrors key names from QuickKeyManager, and ShowMessage turns a
 * ShowMessageParam into parameters for the ShowMessageView dialog. Subclasses must pass a
 * container that can resolve all three services, since they are fetched eagerly during base
 * construction.
 */
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Models;
using J.Wpf.Services.Dialogs;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace K.Core.ViewModels {
    public abstract class BaseViewModel : INotifyPropertyChanged, IDisposable {
        public event PropertyChangedEventHandler PropertyChanged;

        protected BaseViewModel(IContainerExtension containerExtension) {
            this.containerExtension = containerExtension;
            eventAggregator = containerExtension.Resolve<IEventAggregator>();
            logger = containerExtension.Resolve<ILogger>();
            DialogService = containerExtension.Resolve<IDialogService>();
        }

        /// <summary>
        /// Does nothing when no one is subscribed. The name passed must match the property name
        /// exactly for bindings to refresh.
        /// </summary>
        protected void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public IEventAggregator eventAggregator;

        public IContainerExtension containerExtension;

        private bool isOcr;

        /// <summary>
        /// This setter and the others like it raise PropertyChanged on every assignment, even when
        /// the value is unchanged.
        /// </summary>
        public bool IsOcr {
            get { return isOcr; }
            set {
                isOcr = value;
                OnPropertyChanged("IsOcr");
            }
        }

        private bool isOpenShortKey;

        public bool IsOpenShortKey {
            get { return isOpenShortKey; }

            set {
                isOpenShortKey = value;
                OnPropertyChanged("IsOpenShortKey");
            }
        }

        private bool isShowProxy;

        public bool IsShowProxy {
            get { return isShowProxy; }

            set {
                isShowProxy = value;
                OnPropertyChanged("IsShowProxy");
            }
        }

        public string VersionMsg { get; set; }

        private Dictionary<string, string> quickDic;

        public Dictionary<string, string> QuickDic {
            get { return quickDic; }
            set {
                quickDic = value;
                OnPropertyChanged("QuickDic");
            }
        }

        public ILogger logger;

        public IDialogService DialogService;

        public void Dispose()
        { }

        public DelegateCommand<object> KeyCommand { get; set; }

        void LoadQuickKey() {
            QuickDic = new Dictionary<string, string>();
            foreach (var item in QuickKeyManager.Instance.KeyDic) {
                QuickDic.Add(item.Key, item.Value.KeyName);
            }
        }

        /// <summary>
        /// Builds the whole name map first and assigns it once, so listeners get a single
        /// notification carrying a complete new dictionary instead of one filled in place.
        /// </summary>
        protected void UpdateQuickKey()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (var item in QuickKeyManager.Instance.KeyDic)
            {
                dic.Add(item.Key, item.Value.KeyName);
            }
            QuickDic = dic;
        }

        void Key(object keyValue)
        {
            QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(keyValue), null);
        }

        /// <summary>
        /// Save-type messages get one save button wired to SaveFunc and SaveKey. Other messages get
        /// OK and cancel buttons with their callbacks and keys, plus the reversal flag.
        /// </summary>
        public IDialogResult ShowMessage(ShowMessageParam param) {
            IDialogParameters _param = new DialogParameters() {
                { "title", param.Title},
                { "msg", param.Message },
                { "alignment", "center" },
                { "closeIcon", param.IsShowClose ? "1" : "0" }
            };
            if (param.IsSaveType) {
                _param.Add("saveerror", "1");
                _param.Add("oktext", param.SaveText);
                _param.Add("keytext", param.SaveText);
                _param.Add("saveFunc", param.SaveFunc);
                _param.Add("saveKey", param.SaveKey);
            }
            else {
                _param.Add("savetext", param.OkText);
                _param.Add("canceltext", param.CancelText);
                _param.Add("reversal", 1);
                _param.Add("saveFunc", param.OkFunc);
                _param.Add("closeFunc", param.CancelFunc);
                _param.Add("okKey", param.OkKey);
                _param.Add("cancelKey", param.CancelKey);
            }
            // result is replaced by whatever the dialog's callback passes. If the callback has not
            // run by the time ShowDialog returns, the caller gets this empty DialogResult.
            IDialogResult result = new DialogResult();
            DialogService.ShowDialog("ShowMessageView", _param, (r) => {
                result = r;
            });

            return result;
        }
    }
}
