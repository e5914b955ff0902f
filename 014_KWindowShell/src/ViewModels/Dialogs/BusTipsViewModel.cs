/*
 * Drives a tips dialog whose OK button either closes it or first runs a business action.
 * OnDialogOpened fills TipsModel with icon, text, buttons and items from the dialog parameters.
 * When an eventtype was passed, ok shows a loading state and publishes a BusTipActionEvent
 * carrying a BusTipMsgManager on the UI thread, then reads the outcome back from that same object.
 * Success either closes with the serialized result or rewrites the dialog in place, and failure
 * shows the returned message. A CloseViewEvent whose message is exactly TipsDialog closes it with
 * no result.
 */
using J.Core.Commands;
using J.Core.Common;
using J.Core.Ioc;
using J.Core.Mvvm;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.WindowShell.Models.Dialogs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace K.WindowShell.ViewModels.Dialogs
{
    public class BusTipsViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// 更新界面事件
        /// </summary>
        public Action<string> UpdateEvent;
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
        /// 执行超时
        /// </summary>
        public DelegateCommand LoadingTimeoutCommand { get; set; }
        public BusTipsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {

            TipsModel = new TipsModel();
            CloseCommand = new DelegateCommand(close);
            OkCommand = new DelegateCommand(ok);
            TryCommand = new DelegateCommand(trys);
            LoadingTimeoutCommand = new DelegateCommand(LoadTimeout);
            eventAggregator.GetEvent<CloseViewEvent>().Subscribe((o) =>
            {
                CloseView(o);
            });
            LoadData();
        }

        private void LoadData()
        {

        }

        void CloseView(Object message)
        {
            if(message.ToString().Equals("TipsDialog"))
            {
                // Closing with null gives the caller no ButtonResult, unlike the Cancel and OK
                // paths.
                RequestClose?.Invoke(null);
            }
        }
        void close()
        {
            if(!CanOperate())
            {
                return;
            }
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
        void ok()
        {
            if (!CanOperate())
            {
                return;
            }
            // Without an action type, OK simply closes. After a successful action the type is
            // cleared, so a second OK on the updated dialog also just closes.
            if (string.IsNullOrEmpty(TipsModel.ActionEventType))
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
                return;
            }
            ExeOkAction();
        }

        /// <summary>
        /// close and ok are ignored while the loading overlay is visible, so the user cannot leave
        /// or re-trigger the action mid-run. LoadTimeout is the way out if the action never
        /// finishes.
        /// </summary>
        private bool CanOperate()
        {
           return TipsModel.ShowLoading != Visibility.Visible;
        }
        /// <summary>
        /// 操作超时
        /// </summary>
        private void LoadTimeout()
        {
            // Hiding the loading state re-enables close and ok. ActionEventType is left as is, so
            // the next OK runs the action again.
            if (TipsModel.ShowLoading == Visibility.Visible)
            {
                TipsModel.ShowLoading = Visibility.Hidden;
            }
        }
        private void ExeOkAction()
        {
            TipsModel.ShowLoading = Visibility.Visible;

            // Enum.Parse needs ActionEventType to be an EventsType member name, matched
            // case-sensitively. Otherwise it throws before the task starts, with loading already
            // shown.
            var mr = new BusTipMsgManager
            {
                Type = (EventsType)Enum.Parse(typeof(EventsType), TipsModel.ActionEventType)
            };
            Task.Factory.StartNew(() =>
            {
                TaskEx.Delay(200).Wait();//第一张图片显示部分较慢
                // Publishing and all model updates happen on the UI thread. The result fields of
                // mr are read right after Publish returns, so they are seen only if subscribers
                // fill mr during that call.
                Application.Current.Dispatcher.Invoke((Action)(delegate
                {
                    eventAggregator.GetEvent<BusTipActionEvent>().Publish(mr);

                    TipsModel.ShowLoading = Visibility.Hidden;
                    if (mr.Success)
                    {
                       TipsModel.ActionEventType = "";


                        if (mr.ShowSuccessTips)
                        {
                            UpdateTipsUI(mr);
                        }
                        else
                        {
                             // The JSON of mr.Data goes through ReplaceOrRestoreExceptionString
                             // with true before it is placed in the result=... parameter string.
                             // SetItemList applies the same helper with false to incoming JSON.
                             var jobj = JsonConvert.SerializeObject(mr.Data);
                            jobj = CommHelper.ReplaceOrRestoreExceptionString(jobj, true);
                            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters($"result={jobj}")));
                        }
                        
                        
                    }
                    else
                    {
                        // On failure the dialog stays open with the returned message and an
                        // unchanged ActionEventType, so pressing OK again repeats the action.
                        TipsModel.Message = mr.Message;
                    }

                }));
            });

        }
        private void UpdateTipsUI(BusTipMsgManager mr)
        {
            TipsModel.Title = mr.Title;
            TipsModel.Message = mr.Message;
            TipsModel.IconType = EnumHelper.ToEnum<IconType>(mr.IconType);
            // Rebuilds the buttons from mr.OperatorDesc, so the success screen can show a
            // different button set from the original.
            SetBtnInfo(mr.OperatorDesc);//重置按钮信息
            TipsModel.EnterKeyText = mr.EnterKeyText;
            if (UpdateEvent != null)
            {
                UpdateEvent("updateui");
            }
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
            TipsModel.ActionEventType = parameters.GetValue<string>("eventtype");
            // The load text, load seconds and Enter key text are overwritten only when a non-empty
            // value is passed; otherwise TipsModel keeps its own values.
            if (!string.IsNullOrEmpty(parameters.GetValue<string>("loadstr")))
            {
                TipsModel.LoadStr = parameters.GetValue<string>("loadstr");
            }
            if (!string.IsNullOrEmpty(parameters.GetValue<string>("loadseconds")))
            {
                TipsModel.LoadSeconds = parameters.GetValue<string>("loadseconds");
            }
            if (!string.IsNullOrEmpty(parameters.GetValue<string>("EnterKeyText")))
            {
                TipsModel.EnterKeyText = parameters.GetValue<string>("EnterKeyText");
            }
           
            

            SetBtnInfo(parameters.GetValue<string>("text"));
            SetItemList(parameters.GetValue<string>("itemlist"));


        }

        /// <summary>
        /// Each '#'-separated part of str becomes one button label, in order. A null or empty str
        /// leaves no buttons.
        /// </summary>
        private void SetBtnInfo(string str)
        {
            TipsModel.BtnInfos.Clear();
            if (!string.IsNullOrEmpty(str))
            {
                var btnItems = CommHelper.Split(str, "#");
                foreach (var btn in btnItems)
                {
                    TipsModel.BtnInfos.Add(btn);
                }
            }
        }
        private void SetItemList(string itemList)
        {
            List<string> list = new List<string>();
            
            if (!string.IsNullOrEmpty(itemList))
            {
                itemList = CommHelper.ReplaceOrRestoreExceptionString(itemList, false);
                list = JsonConvert.DeserializeObject<List<string>>(itemList);
                // Long lists are cut to three entries plus a "......" marker. For example, five
                // items become the first three plus "......", four entries in all.
                if (list.Count > 3)
                {
                    list = list.Take(3).ToList();
                    list.Add("......");
                }

            }
            // ItemList is always replaced, with an empty collection when itemlist is missing.
            TipsModel.ItemList = new ObservableCollection<string>(list);

        }
    }
}
