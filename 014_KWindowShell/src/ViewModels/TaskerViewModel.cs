/*
 * Serves as a dialog view model that shows processed and pickup counts and an auto-print switch,
 * and forwards button clicks as events. Each property raises change notification by name, and
 * IsPrinting also writes the global auto-print flag. ClickCommand publishes its string parameter
 * on TakeShowEvent, and the class itself never raises RequestClose.
 */
using J.Core.Commands;
using J.Core.Common;
using J.Core.Ioc;
using J.Core.Mvvm;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;

namespace K.WindowShell.ViewModels
{
    public class TaskerViewModel : BaseViewModel, IDialogAware
    {
        /// <summary>
        /// The counts are kept as strings and are set from outside this class.
        /// </summary>
        private string _processedNum;
        public string ProcessedNum
        {
            get { return _processedNum; }
            set
            {
                _processedNum = value;
                OnPropertyChanged("ProcessedNum");
            }
        }
        private string _pickupNum;
        public string PickupNum
        {
            get { return _pickupNum; }
            set
            {
                _pickupNum = value;
                OnPropertyChanged("PickupNum");
            }
        }
        private string _switchStr = "自动打印";
        public string SwitchStr
        {
            get { return _switchStr; }
            set
            {
                _switchStr = value;
                OnPropertyChanged("SwitchStr");
            }
        }
        private bool _isPrinting;
        public bool IsPrinting
        {
            get { return _isPrinting; }
            set
            {
                _isPrinting = value;
                OnPropertyChanged("IsPrinting");
                // The global flag follows the switch on every set, even when the value does not
                // change.
                GlobalClass.IsAutoPrint = _isPrinting;
                if (_isPrinting)
                {
                    SwitchStr = "自动打印";
                }
                else
                {
                    SwitchStr = "自动打印";
                }
            }
        }
        public string Title
        {
            get
            {
                return "";
            }
           
        }
        public event System.Action<IDialogResult> RequestClose;
        public DelegateCommand<string> ClickCommand { get; set; }
        public TaskerViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            ClickCommand = new DelegateCommand<string>(click);
        }
        private void click(string str)
        {
            // The parameter is passed through unchanged; its meaning is decided by the
            // TakeShowEvent subscribers.
            eventAggregator.GetEvent<TakeShowEvent>().Publish(str);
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
           
        }
    }
}
