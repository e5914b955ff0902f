// Stand-in for the J framework's dialog contracts (J.Wpf.Services.Dialogs). The interfaces and
// value types live here in the non-WPF assembly; the dialog window and the IDialogService that
// shows it belong to the WPF half (stubs/J.Wpf).
using System;
using J.Core.Common;

namespace J.Wpf.Services.Dialogs
{
    public enum ButtonResult
    {
        Abort = 3,
        Cancel = 2,
        Ignore = 5,
        No = 7,
        None = 0,
        OK = 1,
        Retry = 4,
        Yes = 6
    }

    public interface IDialogParameters
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        int Count { get; }
        T GetValue<T>(string key);
    }

    public class DialogParameters : ParametersBase, IDialogParameters
    {
        public DialogParameters() { }
        public DialogParameters(string query) : base(query) { }
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }
        ButtonResult Result { get; }
    }

    public class DialogResult : IDialogResult
    {
        public IDialogParameters Parameters { get; private set; } = new DialogParameters();
        public ButtonResult Result { get; private set; } = ButtonResult.None;

        public DialogResult() { }

        public DialogResult(ButtonResult result)
        {
            Result = result;
        }

        public DialogResult(ButtonResult result, IDialogParameters parameters)
        {
            Result = result;
            Parameters = parameters;
        }
    }

    public interface IDialogAware
    {
        string Title { get; }
        event Action<IDialogResult> RequestClose;
        bool CanCloseDialog();
        void OnDialogClosed();
        void OnDialogOpened(IDialogParameters parameters);
    }

    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }
}
