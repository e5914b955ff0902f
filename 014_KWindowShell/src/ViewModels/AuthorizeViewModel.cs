/*
 * Dialog view model that holds a title and message in an AuthorizeModel and ends the dialog with a
 * Yes or No result. The "title" and "message" parameters are copied into the model on two paths:
 * when the dialog opens and when it is navigated to. The two commands raise RequestClose directly.
 * AuthCommand sends Yes and CloseCommand sends No.
 */
using System;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Core.ViewModels;
using K.WindowShell.Models;

namespace K.WindowShell.ViewModels
{
    public class AuthorizeViewModel : BaseViewModel, IDialogAware
    {
        #region --属性--
        /// <summary>
        /// Created once in the constructor. Its Title and Msg are then overwritten from the
        /// parameters each time the dialog opens or is navigated to.
        /// </summary>
        public AuthorizeModel AuthorizeModel { get; set; }

        #endregion

        #region --命令--
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand AuthCommand { get; set; }

        /// <summary>
        /// A fixed caption that does not depend on the parameters passed in.
        /// </summary>
        public string Title
        {
            get
            {
                return "授权";
            }
        }

        #endregion

        #region --构造--
        public AuthorizeViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            AuthorizeModel = new AuthorizeModel();

            CloseCommand = new DelegateCommand(Close);
            AuthCommand = new DelegateCommand(Auth);

        }
        #endregion

        #region --实现IDialogAware--
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// 取消
        /// </summary>
        private void Close()
        {
            // Cancel path: closes with ButtonResult.No, so the caller can tell it apart from
            // Auth's Yes.
            RequestClose(new DialogResult(ButtonResult.No));
        }

        /// <summary>
        /// 授权
        /// </summary>
        private void Auth()
        {
            RequestClose(new DialogResult(ButtonResult.Yes));
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            AuthorizeModel.Title = navigationContext.Parameters.GetValue<string>("title");
            AuthorizeModel.Msg = navigationContext.Parameters.GetValue<string>("message");
        }

        /// <summary>
        /// Always returns true, so this view model never blocks the dialog from closing.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Reads the same keys as OnNavigatedTo, so both entry paths fill the model the same
            // way.
            AuthorizeModel.Title = parameters.GetValue<string>("title");
            AuthorizeModel.Msg = parameters.GetValue<string>("message");

        }
        #endregion

    }
}
