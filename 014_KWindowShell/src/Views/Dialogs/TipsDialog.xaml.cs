/*
 * Code-behind for a tips dialog with up to three buttons, an optional title, one of three message
 * blocks and an item list, all driven by TipsViewModel.TipsModel. At load it keeps the view model,
 * lays out the buttons by the BtnInfos count, and sets the title spacing. It then binds the item
 * list, moves focus, and sizes the content panel from measured heights. Key presses run the
 * buttons' commands. When the control unloads, the view model's UnLoadData is called.
 */
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.WindowShell.ViewModels.Dialogs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// 提示对话框
    /// </summary>
    public partial class TipsDialog : UserControl
    {
        /// <summary>
        /// Set in UserControl_Loaded when the DataContext is a TipsViewModel; the key handler, the
        /// unload hook and UpdateSize read it.
        /// </summary>
        private TipsViewModel vm = null;
        public TipsDialog()
        {
            InitializeComponent();
            // Cleanup runs only if a view model was kept at load; a dialog that never loaded skips
            // UnLoadData.
            Unloaded += (o, e) =>
              {
                  if (vm != null)
                  {
                      vm.UnLoadData();
                  }
              };
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    // Enter runs the OK button's command only when EnterKeyText equals "Enter",
                    // ignoring case; otherwise the key is left unhandled.
                    if (string.Compare(vm.TipsModel.EnterKeyText, "Enter", true) == 0)
                    {
                        okbtn.Command.Execute(null);
                        e.Handled = true;
                    }
                    break;
                case Key.Escape:
                    // With one button, Esc runs closebtn's command only when EnterKeyText is "Esc"
                    // (ignoring case). With two or three buttons, Esc always runs it. Either way
                    // the key is marked handled and logged.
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
                    e.Handled = true;
                    vm.logger.Info($"TipsDialog---Esc");
                    break;
                default:
                    // Every other key is marked handled so it goes no further, though the base
                    // handler still runs.
                    e.Handled = true;
                    break;
            }
            base.OnKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is TipsViewModel)
            {
                var vm = this.DataContext as TipsViewModel;
                this.vm = vm;
                // Button index 0 goes to closebtn, 1 to okbtn and 2 to trybtn. A single entry
                // becomes the OK button's caption instead. A count of 0 or more than 3 leaves the
                // buttons as the markup defines them.
                switch (vm.TipsModel.BtnInfos.Count)
                {
                    case 3:
                        closebtn.Text = vm.TipsModel.BtnInfos[0];
                        okbtn.Text = vm.TipsModel.BtnInfos[1];
                        trybtn.Text = vm.TipsModel.BtnInfos[2];
                        closebtn.Visibility = Visibility.Visible;
                        okbtn.Visibility = Visibility.Visible;
                        trybtn.Visibility = Visibility.Visible;
                        break;
                    case 2:
                        closebtn.Text = vm.TipsModel.BtnInfos[0];
                        okbtn.Text = vm.TipsModel.BtnInfos[1];
                        closebtn.Visibility = Visibility.Visible;
                        okbtn.Visibility = Visibility.Visible;
                        trybtn.Visibility = Visibility.Collapsed;
                        break;
                    case 1:
                        okbtn.Text = vm.TipsModel.BtnInfos[0];
                        closebtn.Visibility = Visibility.Collapsed;
                        okbtn.Visibility = Visibility.Visible;
                        trybtn.Visibility = Visibility.Collapsed;
                        break;
                    default:
                        break;
                }

                if (string.IsNullOrEmpty(vm.TipsModel.Title))
                {
                    tbTitle.Visibility = Visibility.Collapsed;
                    tbTitle.Margin = new Thickness(0);
                }
                else
                {
                    tbTitle.Visibility = Visibility.Visible;
                    tbTitle.Margin = new Thickness(0, 0, 0, 20);
                }
                // The title keeps its 20-unit bottom margin only when it is non-empty and either a
                // message exists or IsGiftPay is set. For example, title "T" with an empty message
                // and IsGiftPay true keeps the margin of 20.
                if (string.IsNullOrEmpty(vm.TipsModel.Title) || (string.IsNullOrEmpty(vm.TipsModel.Message) && !vm.TipsModel.IsGiftPay))
                {
                    tbTitle.Margin = new Thickness(0);
                }
                else
                {
                    tbTitle.Margin = new Thickness(0, 0, 0, 20);
                }

                itemList.ItemsSource = vm.TipsModel.ItemList;
                // The list is collapsed when ItemList is empty, so it takes no space.
                if (vm.TipsModel.ItemList.Count > 0)
                {
                    itemList.Visibility = Visibility.Visible;
                }
                else
                {
                    itemList.Visibility = Visibility.Collapsed;
                }
                this.Focusable = true;
                this.Focus();
                // Focus first goes to the control, then to txt at Background priority, which runs
                // after pending higher-priority dispatcher work.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                {      
                    this.txt.Focus();
                }));
                // Reads ActualHeight and ActualWidth values as they stand after the last layout
                // pass when this runs.
                UpdateSize();
            }

        }

        private void UpdateSize()
        {
            // The height uses the gift block, else the price block, else tbMsg, adding the title
            // height, the block height and both elements' top and bottom margins. For example,
            // title 30 with bottom margin 20 plus a message of 60 with no margins gives 110.
            if (vm?.TipsModel?.IsGiftPay ?? false)
            {
                spContent.Height = tbTitle.ActualHeight + tbMsgGift.ActualHeight + tbTitle.Margin.Top + tbTitle.Margin.Bottom + tbMsgGift.Margin.Top + tbMsgGift.Margin.Bottom;
            }
            else if (vm?.TipsModel?.IsChangePrice ?? false)
            {
                spContent.Height = tbTitle.ActualHeight + tbMsgPrice.ActualHeight + tbTitle.Margin.Top + tbTitle.Margin.Bottom + tbMsgPrice.Margin.Top + tbMsgPrice.Margin.Bottom;
            }
            else
            {
                spContent.Height = tbTitle.ActualHeight + tbMsg.ActualHeight + tbTitle.Margin.Top + tbTitle.Margin.Bottom + tbMsg.Margin.Top + tbMsg.Margin.Bottom;
            }
            // The usable width is the grid width minus spMain's left and right margins. It is
            // given to all three message blocks as both Width and MaxWidth.
            double defaultWidth = grid.ActualWidth - spMain.Margin.Left - spMain.Margin.Right;
            tbMsg.Width = defaultWidth;
            tbMsg.MaxWidth = defaultWidth;
            tbMsgGift.Width = defaultWidth;
            tbMsgGift.MaxWidth = defaultWidth;
            tbMsgPrice.Width = defaultWidth;
            tbMsgPrice.MaxWidth = defaultWidth;
        }

        private void gridcontent_LayoutUpdated(object sender, EventArgs e)
        {

        }
    }
}
