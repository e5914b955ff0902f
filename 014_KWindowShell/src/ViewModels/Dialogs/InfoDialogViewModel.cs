/*
 * Shows a short notice that closes itself. OnDialogOpened sets the icon and message and starts a
 * two-second timer, after which RequestClose is raised with a null result. Unlike the other dialog
 * view models here, it takes no container and derives only from BindableBase.
 */
using System;
using System.Threading.Tasks;
using J.Core.Commands;
using J.Core.Common;
using J.Core.Ioc;
using J.Core.Mvvm;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Tools;
using K.WindowShell.Models.Dialogs;

namespace K.WindowShell.ViewModels.Dialogs
{
    public class InfoDialogViewModel : BindableBase, IDialogAware
    {

        public InfoDialogViewModel()
        {
        }
        string icon = "/K.WindowShell;component/Images/warn.png";
        /// <summary>
        /// 图标
        /// </summary>
        public string Icon
        {
            get { return icon; }
            set
            {
                SetProperty(ref icon, value);
            }
        }
        /// <summary>
        /// 图标类型
        /// </summary>
        IconType iconType;
        public IconType IconType
        {
            get { return iconType; }
            set
            {
                // Icon is set from the enum's description. That description is used as the image
                // path, in the same way as the default pack URI in icon.
                Icon = EnumHelper.GetEnumDescription<IconType>(value);
                SetProperty(ref iconType, value);
            }
        }
        string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                SetProperty(ref _message, value);
            }
        }
        public event Action<IDialogResult> RequestClose;
        string _title = "Notification";
        public string Title
        {
            get { return _title; }
            set
            {
                SetProperty(ref _title, value);
            }

        }
        public virtual void RaiseRequestClose(IDialogResult dialogResult)
        {
            // The wait runs on a worker thread and the close is marshalled back to the UI
            // dispatcher, so the UI stays responsive for the two seconds. Because the method is
            // virtual, a subclass can override when or how the close happens.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                TaskEx.Delay(2000).Wait();
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(delegate
                {
                    RequestClose?.Invoke(dialogResult);
                }));
            });
        }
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
            // An empty icontype keeps the current icon, which is the warning image by default.
            if(!string.IsNullOrEmpty(icon))
            {
                IconType = EnumHelper.ToEnum<IconType>(icon);
            }
            
            Message = parameters.GetValue<string>("message");
           
            RaiseRequestClose(null);
        }
    }
}
