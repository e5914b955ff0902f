/*
 * Tip dialog whose buttons are set from the view model's BtnInfos list on load and again whenever
 * the view model raises UpdateEvent. Return and Escape run the OK and close buttons' commands,
 * depending on EnterKeyText and the number of buttons.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.Controls.Controls;
using K.WindowShell.ViewModels;
using K.WindowShell.ViewModels.Dialogs;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// BusTipsDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BusTipsDialog : UserControl
    {
        BusTipsViewModel vm;
        public BusTipsDialog()
        {
            InitializeComponent();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Return triggers OK only when EnterKeyText equals "Enter", ignoring case.
                case Key.Return:
                    //确定
                    if (string.Compare(vm.TipsModel.EnterKeyText, "Enter", true) == 0)
                    {
                        okbtn.Command.Execute(null);
                        e.Handled = true;
                    }
                    break;
                // With two or three labels Escape always closes. With one label it closes only if
                // EnterKeyText is "Esc", so one button with "Enter" ignores Escape.
                case Key.Escape:
                    //取消
                    if (vm.TipsModel.BtnInfos.Count == 1)
                    {
                        if (string.Compare(vm.TipsModel.EnterKeyText, "Esc", true) == 0)
                        {
                            closebtn.Command.Execute(null);
                        }
                    }
                    else
                    {
                        closebtn.Command.Execute(null);
                    }
                    break;
            }
            base.OnKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);

            var vm = DataContext as BusTipsViewModel;
            if (vm != null)
            {
                this.vm = vm;
                InitUI();
                this.Focusable = true;
                this.Focus();
                vm.UpdateEvent = s =>
                {
                    InitUI();
                };
            }
        }

        private void InitUI()
        {
            InitBtn();
            // Once collapsed, the title stays hidden; InitUI never makes it visible again.
            if (string.IsNullOrEmpty(vm.TipsModel.Title))
                tbTitle.Visibility = Visibility.Collapsed;
        }

        private void InitBtn()
        {
            if (vm != null)
            {
                // With two or three labels, BtnInfos[0] goes to the close button, [1] to OK and
                // [2] to the retry button. With one label it goes to a widened OK button and the
                // others are collapsed. Any other count leaves the buttons as declared.
                switch(vm.TipsModel.BtnInfos.Count)
                {
                    case 3:
                        closebtn.Text = vm.TipsModel.BtnInfos[0];
                        okbtn.Text = vm.TipsModel.BtnInfos[1];
                        trybtn.Text = vm.TipsModel.BtnInfos[2];
                        break;
                    case 2:
                        closebtn.Text = vm.TipsModel.BtnInfos[0];
                        okbtn.Text = vm.TipsModel.BtnInfos[1];
                        trybtn.Visibility = Visibility.Collapsed;
                        break;
                    case 1:
                        okbtn.Text = vm.TipsModel.BtnInfos[0];
                        okbtn.Width = 484;
                        closebtn.Visibility = Visibility.Collapsed;
                        trybtn.Visibility = Visibility.Collapsed;
                        break;
                }
            }
        }
    }
}
