/*
 * Code-behind for the contract-company accounts screen. Selecting a unit, or switching tabs, calls
 * LoadTab, which resets paging and asks the view model to reload the selected tab. The open and
 * settled pagers share the view model's pageIndex. The clearing, advance-payment and invoice
 * buttons act on the current item. Whenever the view model raises "IsBusyThis", three tab grids
 * re-read their ItemsSource bindings on the UI thread.
 */
using System.Windows;
using System.Windows.Controls;
using CustomerManagement.ChildWindow;
using CustomerManagement.ViewModel;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;

namespace CustomerManagement.View
{
    /// <summary>单位账务: receivables of contract companies by tab (open, settled, receipts, advance payments, account books) (UnitAccountPrcessViewModel).</summary>
    public partial class UnitAccountPrcessView : UserControl
    {
        private readonly UnitAccountPrcessViewModel _vm;

        public UnitAccountPrcessView(IUnityContainer unity, IRegionManager region)
        {
            InitializeComponent();
            _vm = new UnitAccountPrcessViewModel(unity, region);
            DataContext = _vm;
            // The tab lists are replaced on the customer model when a tab is loaded; show them once the load ends.
            _vm.PropertyChanged += (s, e) =>
            {
                // Any raise of IsBusyThis triggers the re-read, whatever its value. The
                // null-conditional below skips unbound grids.
                if (e.PropertyName == "IsBusyThis")
                {
                    Dispatcher.BeginInvoke((System.Action)(() =>
                    {
                        foreach (var grid in new[] { GatheringGrid, AdvanceGrid, BookGrid })
                        {
                            grid.GetBindingExpression(ItemsControl.ItemsSourceProperty)?.UpdateTarget();
                        }
                    }));
                }
            };
        }

        private void LoadTab()
        {
            if (_vm._UnitAccountItem != null && AccountTabs.SelectedIndex >= 0)
            {
                // The view model's pageIndex is reset together with both pagers because
                // RefreshUnSettled and RefreshSettled read the page from it.
                _vm.pageIndex = UnSettledPager.PageIndex = SettledPager.PageIndex = Common.Constants.PageIndex;
                _vm.RefreshItem(_vm._UnitAccountItem, AccountTabs.SelectedIndex);
            }
        }

        private void DataPager_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            // Pages the unit list itself with Constants.Pagesize.
            _vm.Refresh(e.CurrentPageIndex, Common.Constants.Pagesize);
        }

        private void UnSettledPager_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            // pageIndex must be set before the refresh, which takes only the selected item. Both
            // pagers share this field, so paging one list changes the page the other list uses on
            // its next refresh.
            _vm.pageIndex = e.CurrentPageIndex;
            _vm.RefreshUnSettled(_vm.SelectedItemModel);
        }

        private void SettledPager_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            _vm.pageIndex = e.CurrentPageIndex;
            _vm.RefreshSettled(_vm.SelectedItemModel);
        }

        private void UnitGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadTab();
        }

        private void AccountTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores SelectionChanged events that bubble up from controls inside the tabs.
            if (e.OriginalSource == AccountTabs)
            {
                LoadTab();
            }
        }

        private void Btn_Clearing_Click(object sender, RoutedEventArgs e)
        {
            if (_vm._UnitAccountItem != null)
            {
                // The tab is reloaded after the clearing dialog closes, whatever its result.
                new AccountClearing(_vm._UnitAccountItem, null).ShowDialog();
                LoadTab();
            }
        }

        private void Btn_Beforehand_Click(object sender, RoutedEventArgs e)
        {
            // The tab is reloaded only when the advance-payment dialog returns true.
            if (_vm._UnitAccountItem != null && new BeforehandReceivablesWindow(_vm._UnitAccountItem).ShowDialog() == true)
            {
                LoadTab();
            }
        }

        private void Btn_Invoice_Click(object sender, RoutedEventArgs e)
        {
            // When both grids have a selection, the open-entries grid wins.
            var entry = UnSettledGrid.SelectedItem as Bussiness.AClearingModel ?? SettledGrid.SelectedItem as Bussiness.AClearingModel;
            if (entry != null && entry._UnitAccount != null)
            {
                new BeInvoiced(entry._UnitAccount).ShowDialog();
            }
        }
    }
}
