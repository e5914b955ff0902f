/*
 * Builds an authorization request from the dialog's inputs and the signed-in user's token, sends
 * it through IDataService, and closes the dialog with OK on success. OnDialogOpened must run
 * first. It fills the auth type, value and name from the dialog parameters. It also picks card
 * mode or user/password mode from the pos_auth_card_switch config value. AuthCommand passes the
 * typed secret to auth. On failure the service message is shown and the OnFocused callback is
 * raised, and the dialog stays open for another try.
 */
using Newtonsoft.Json;
using J.Core.Commands;
using J.Core.Common;
using J.Core.Ioc;
using J.Core.Mvvm;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.WindowShell.Models.Dialogs;
using System;


namespace K.WindowShell.ViewModels.Dialogs
{
    public class AuthorizeDialogViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        public ICardDeviceService cardService;
        public AuthorizeDialogModel AuthorizeDialogModel { get; set; }
        public DelegateCommand<string> AuthCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public Action OnFocused;
        public AuthorizeDialogViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            AuthorizeDialogModel = new AuthorizeDialogModel();
            AuthCommand = new DelegateCommand<string>(auth);
            CloseCommand = new DelegateCommand(close);
            this.dataService = containerExtension.Resolve<IDataService>();
            this.cardService = containerExtension.Resolve<ICardDeviceService>();
        }
        /// <summary>
        /// pwd is the entered password in user mode and the card code in card mode. The same
        /// IsAuthorityCard flag picks both the fields filled and the service call, so the two
        /// branches below must stay in step.
        /// </summary>
        private void auth(string pwd)
        {
            Response<object> response = null;
            AuthModel authModel = new AuthModel();
            authModel.token = GlobalClass.User.Token;
            if (!AuthorizeDialogModel.IsAuthorityCard)
            {
                authModel.user_no = AuthorizeDialogModel.UserName;
                authModel.password = pwd;
            }
            else
            {
                authModel.code = pwd;
            }

            authModel.auth_type = AuthorizeDialogModel.AuthType;
            authModel.auth_value = AuthorizeDialogModel.AuthValue;

            if (!AuthorizeDialogModel.IsAuthorityCard)
            {
                response = dataService.Auth(authModel);
            }
            else
            {
                response = dataService.AuthCode(authModel);

            }

            // On success the result parameters form a query string, e.g. user=1001&pwd=a%26b for
            // password a&b. Escaping keeps an & or = inside the password from splitting the
            // string, and a null password becomes empty.
            if (response.Code == CodeType.Success)
            {
                // The result carries user_no and password, and in card mode those values are
                // unset.
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters($"user={authModel.user_no}&pwd={Uri.EscapeDataString(authModel.password ?? "")}")));
                return;
            }

            AuthorizeDialogModel.TipTxt = response.Message;
            AuthorizeDialogModel.ShowTip = true;
            OnFocused?.Invoke();

        }
        void close()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
        public string Title
        {
            get
            {
                return "授权";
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
            AuthorizeDialogModel.AuthType = parameters.GetValue<string>("type");
            AuthorizeDialogModel.AuthValue = parameters.GetValue<string>("value");
            AuthorizeDialogModel.Name = parameters.GetValue<string>("name");
            // Card mode is on only when the config value is exactly "1". A null Config, a missing
            // value or any other value gives user/password mode.
            var isCard = GlobalClass.Config?.pos_auth_card_switch;
            AuthorizeDialogModel.IsAuthorityCard = !string.IsNullOrEmpty(isCard) && isCard == "1";
        }
    }
}
