/*
 * Shows a confirmation with icon, title, logo and a message split into front, special and after
 * parts, and closes with OK or Cancel from its two commands. OnDialogOpened parses the button spec
 * from the text parameter and ensures there are at least two buttons.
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
    public class ConfirmDialogViewModel : BaseViewModel, IDialogAware
    {
        public string Title
        {
            get
            {
                return "";
            }

        }
        public ConfirmDialogModel ConfirmDialogModel { get; set; }
        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// 确定
        /// </summary>
        public DelegateCommand OkCommand { get; set; }

        public Dictionary<EventBase, SubscriptionToken> eventDic = new Dictionary<EventBase, SubscriptionToken>();
        public ConfirmDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            ConfirmDialogModel = new ConfirmDialogModel();
            CloseCommand = new DelegateCommand(close);
            OkCommand = new DelegateCommand(ok);
            
        }
        /// <summary>
        /// The commands only report the choice; the caller decides what OK or Cancel means.
        /// </summary>
        void close()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
        void ok()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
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
            ConfirmDialogModel.IconType = EnumHelper.ToEnum<IconType>(icon);
            ConfirmDialogModel.Title = parameters.GetValue<string>("title");
            ConfirmDialogModel.FrontMsg = parameters.GetValue<string>("frontmsg");
            ConfirmDialogModel.SpcMsg = parameters.GetValue<string>("spcmsg");
            ConfirmDialogModel.AfterMsg = parameters.GetValue<string>("aftermsg");
            ConfirmDialogModel.Message = parameters.GetValue<string>("message");
            ConfirmDialogModel.IsShowLogo = parameters.GetValue<bool>("logo");
            // A trailing space is appended to Message, so a null message becomes a single space.
            ConfirmDialogModel.Message = ConfirmDialogModel.Message + " ";
            // The button spec is label@key entries joined by '#'. For example, "No@Esc#Yes@Enter"
            // gives two buttons with key hints Esc and Enter, and an entry without '@' gets a
            // label only.
            var btnItems = CommHelper.Split(parameters.GetValue<string>("text"), "#");
            ConfirmDialogModel.BtnInfos.Clear();
            foreach (var btn in btnItems)
            {
                var btnParts = CommHelper.Split(btn,"@");
                if (btnParts != null && btnParts.Length>1)
                {
                    ConfirmDialogModel.BtnInfos.Add(new BtnInfo { Text = btnParts[0], KeyTxt = btnParts[1] });
                }
                else
                {
                    ConfirmDialogModel.BtnInfos.Add(new BtnInfo { Text = btnParts[0] });
                }
            }

            // If fewer than two buttons are parsed, they are all discarded and replaced by the
            // fixed cancel/confirm pair bound to Esc and Enter, so a single custom button is never
            // shown.
            if (ConfirmDialogModel.BtnInfos.Count < 2)
            {
                ConfirmDialogModel.BtnInfos.Clear();
                ConfirmDialogModel.BtnInfos.Add(new BtnInfo { Text = "取消", KeyTxt = "Esc" });
                ConfirmDialogModel.BtnInfos.Add(new BtnInfo { Text = "确定", KeyTxt = "Enter" });
            }

        }
    }
}
