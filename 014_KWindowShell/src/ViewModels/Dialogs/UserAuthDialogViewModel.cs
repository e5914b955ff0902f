/*
 * Backs the user-auth dialog: the constructor creates a fresh UserAuthDialogModel, resolves the
 * data, dialog and region services from the container and wires ExitCommand to exit. When the
 * dialog opens, the "posid" parameter is copied into the model; exit closes it by raising
 * RequestClose with a Yes result.
 */
using System;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Core.ViewModels;
using K.Service;
using K.WindowShell.Models.Dialogs;

namespace K.WindowShell.ViewModels.Dialogs
{
    public class UserAuthDialogViewModel : BaseViewModel, IDialogAware
    {
        public IDataService dataService;
        public IDialogService dialogService;
        public IRegionManager regionManager;

        public UserAuthDialogModel UserAuthDialogModel { get; set; }
        public DelegateCommand ExitCommand { get; set; }

        public string Title => "授权";

        public UserAuthDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            UserAuthDialogModel = new UserAuthDialogModel();


            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            regionManager = containerExtension.Resolve<IRegionManager>();

            ExitCommand = new DelegateCommand(exit);
        }
        private void exit()
        {
            // The null-conditional call means nothing happens when no handler has subscribed to
            // RequestClose.
            RequestClose?.Invoke(new DialogResult(ButtonResult.Yes));
        }
        public bool CanCloseDialog()
        {
            // Always true, so a close request is never refused.
            return true;
        }

        public void OnDialogClosed()
        {
        }
        public void OnDialogOpened(IDialogParameters parameters)
        {
            UserAuthDialogModel.PosId = parameters.GetValue<string>("posid");
        }

        public event Action<IDialogResult> RequestClose;
    }
}
