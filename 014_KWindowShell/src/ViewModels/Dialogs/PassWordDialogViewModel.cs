/*
 * Checks a password against the service using the signed-in user's token, and closes with OK when
 * it is accepted. Otherwise it shows the service message or a fixed fallback and stays open. The
 * dialog title is fixed, while the "title" parameter goes to AuthorizeModel.
 */
using System;
using J.Core.Commands;
using J.Core.Common;
using J.Core.Ioc;
using J.Core.Mvvm;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Responses;
using K.Service;
using K.WindowShell.Models.Dialogs;

namespace K.WindowShell.ViewModels.Dialogs
{
    public class PassWordDialogViewModel :BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        public Models.AuthorizeModel AuthorizeModel { get; set; }
        public PassWordDialogModel PassWordDialogModel { get; set; }
        /// <summary>
        /// 验证命令
        /// </summary>
        public DelegateCommand<string> PassWordValidCommand { get; set; }

        public PassWordDialogViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            AuthorizeModel = new Models.AuthorizeModel();
            PassWordDialogModel = new PassWordDialogModel();
            // The Enter hint is chosen once, here, from IsOpenShortKey, so a later change to that
            // flag does not update the button text.
            PassWordDialogModel.EnterKeyText = (IsOpenShortKey) ? "确定\r\nEnter" : "确定";
            this.dataService = containerExtension.Resolve<IDataService>();
            PassWordValidCommand = new DelegateCommand<string>(VilidPassWord);
        }

        public bool CanCloseDialog()
        {
            return true;
        }
        private void VilidPassWord(string pwd)
        {
            // GlobalClass.User must be set before this runs, since its Token is read directly.
            Response<object> result = dataService.ValidPassword(GlobalClass.User.Token, pwd);
            // A null result skips success and is reported below as a failed check.
            if (result != null && result.Code == Model.Responses.CodeType.Success)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
                return;
            }

            // ShowTip is set on every failure, and nothing in this class hides it again, so the
            // tip stays visible showing the latest message.
            PassWordDialogModel.TipTxt = result?.Message ?? "密码验证失败";
            PassWordDialogModel.ShowTip = true;
        }
        public void OnDialogClosed()
        {

        }
        public string Title
        {
            get
            {
                return "开钱箱";
            }

        }
        public event Action<IDialogResult> RequestClose;
        public void OnDialogOpened(IDialogParameters parameters)
        {
            AuthorizeModel.Title = parameters.GetValue<string>("title");
        }
    }
}
