// Stand-in for the J framework's dialog service and window (J.Wpf.Services.Dialogs) and the
// RegisterDialog registration (J.Wpf.Ioc): a dialog is a view registered by name with its view
// model, shown modally in a DialogWindow owned by the main window.
using System;
using System.Collections.Generic;
using System.Windows;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;

namespace J.Wpf.Services.Dialogs
{
    /// <summary>The window a dialog view is shown in.</summary>
    public class DialogWindow : Window
    {
        public IDialogResult Result { get; set; }
    }

    public class DialogService : IDialogService
    {
        internal static readonly Dictionary<string, Type> ViewModels = new Dictionary<string, Type>();
        readonly IContainerExtension container;

        public DialogService(IContainerExtension container)
        {
            this.container = container;
        }

        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            var view = (FrameworkElement)container.Resolve(typeof(object), name);
            if (ViewModels.TryGetValue(name, out var vmType)) view.DataContext = container.Resolve(vmType);
            var aware = view.DataContext as IDialogAware;
            var window = new DialogWindow
            {
                Content = view,
                Title = aware?.Title,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                WindowStyle = WindowStyle.None,
            };
            if (Application.Current?.MainWindow != null && Application.Current.MainWindow.IsVisible)
                window.Owner = Application.Current.MainWindow;
            Action<IDialogResult> requestClose = r =>
            {
                window.Result = r;
                window.Close();
            };
            if (aware != null)
            {
                aware.RequestClose += requestClose;
                window.Closing += (s, e) => e.Cancel = !aware.CanCloseDialog();
                window.Closed += (s, e) =>
                {
                    aware.RequestClose -= requestClose;
                    aware.OnDialogClosed();
                };
                aware.OnDialogOpened(parameters ?? new DialogParameters());
            }
            window.ShowDialog();
            callback?.Invoke(window.Result ?? new DialogResult());
        }
    }
}

namespace J.Wpf.Ioc
{
    public static class IContainerRegistryExtensions
    {
        /// <summary>Registers a dialog view under the name (its class name when none) with its view model.</summary>
        public static void RegisterDialog<TView, TViewModel>(IContainerRegistry containerRegistry, string name = null)
        {
            name = name ?? typeof(TView).Name;
            containerRegistry.Register(typeof(object), typeof(TView), name);
            DialogService.ViewModels[name] = typeof(TViewModel);
        }

        /// <summary>
        /// The same, with a flag whose meaning the calling code does not show; it is accepted and
        /// has no effect here.
        /// </summary>
        public static void RegisterDialog<TView, TViewModel>(IContainerRegistry containerRegistry, string name, bool flag)
        {
            RegisterDialog<TView, TViewModel>(containerRegistry, name);
        }
    }
}
