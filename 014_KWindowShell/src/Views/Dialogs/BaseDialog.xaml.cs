/*
 * Hosts dialog content in a region: on load it attaches the resolved region manager to the content
 * element and runs the view model's LoadCommand, and on unload it calls UnLoadData.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using J.Core.Ioc;
using J.Wpf.Regions;
using K.Controls.Controls;
using K.Controls.Tools;
using K.WindowShell.ViewModels;
using K.WindowShell.ViewModels.Dialogs;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// BaseDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BaseDialog : UserControl
    {
        public BaseDialog()
        {
            InitializeComponent();
            this.Unloaded += (o, e) =>
            {
                if (this.DataContext is BaseDialogViewModel vm)
                    vm.UnLoadData();
            };
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(content);

            var vm = DataContext as BaseDialogViewModel;
            if (vm != null)
            {
                IRegionManager regionManager = vm.containerExtension.Resolve<IRegionManager>();
                // Any region already registered as ContentRegion is removed first, so
                // UpdateRegions registers the one declared inside this dialog's content under that
                // name.
                if (regionManager.Regions.ContainsRegionWithName("ContentRegion"))
                {
                    regionManager.Regions.Remove("ContentRegion");
                }
                RegionManager.SetRegionManager(content, regionManager);
                RegionManager.UpdateRegions();

                vm.LoadCommand.Execute();

                // The canvas border is shown only in practice mode; Hidden keeps its layout space.
                if (ResoucesHelper.IsPracticeModel())
                {
                    canvasBorder.Visibility = Visibility.Visible;
                }
                else
                {
                    canvasBorder.Visibility = Visibility.Hidden;
                }
            }
        }
    }
}
