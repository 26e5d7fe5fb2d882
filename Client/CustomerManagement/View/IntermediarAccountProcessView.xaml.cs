/*
 * Code-behind for the intermediary accounts screen. Selecting a row in the unit grid, or switching
 * tabs, calls LoadTab. LoadTab puts both entry pagers back on Constants.PageIndex and asks the
 * view model to reload the selected tab. The three pagers page the unit list and the open and
 * settled entries. The buttons open the clearing, OTA clearing, advance-payment and invoice
 * dialogs for the current item, and most of them reload the tab afterwards. Whenever the view
 * model raises "IsBusy2", four tab grids re-read their ItemsSource bindings.
 */
using System.Windows;
using System.Windows.Controls;
using CustomerManagement.ChildWindow;
using CustomerManagement.ViewModel;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;

namespace CustomerManagement.View
{
    /// <summary>中介账务: receivables of intermediaries by tab (open, settled, receipts, advance payments, commissions, account books) (IntermediarAccountProcessViewModel).</summary>
    public partial class IntermediarAccountProcessView : UserControl
    {
        private readonly IntermediarAccountProcessViewModel _vm;

        public IntermediarAccountProcessView(IUnityContainer unity, IRegionManager region)
        {
            InitializeComponent();
            _vm = new IntermediarAccountProcessViewModel(unity, region);
            DataContext = _vm;
            // The tab lists are replaced on the customer model when a tab is loaded; show them once the load ends.
            _vm.PropertyChanged += (s, e) =>
            {
                // Only the property name is checked, so every raise of IsBusy2 triggers the
                // re-read, whatever its new value.
                if (e.PropertyName == "IsBusy2")
                {
                    // BeginInvoke queues the re-read on the UI thread to run after this handler
                    // returns.
                    Dispatcher.BeginInvoke((System.Action)(() =>
                    {
                        foreach (var grid in new[] { GatheringGrid, AdvanceGrid, RakeBackGrid, BookGrid })
                        {
                            // The null-conditional skips a grid whose ItemsSource has no binding.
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
                // The chained assignment sets both pagers to Constants.PageIndex. The view model
                // gets the page index as an argument on each paging call rather than keeping it.
                UnSettledPager.PageIndex = SettledPager.PageIndex = Common.Constants.PageIndex;
                _vm.RefreshItem(_vm._UnitAccountItem, AccountTabs.SelectedIndex);
            }
        }

        private void DataPager_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            // Pages the unit list itself, always with Constants.Pagesize.
            _vm.Refresh(e.CurrentPageIndex, Common.Constants.Pagesize);
        }

        private void UnSettledPager_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            // Pages the entries of SelectedItemModel, whereas LoadTab works from _UnitAccountItem.
            _vm.RefreshUnSettled(_vm.SelectedItemModel, e.CurrentPageIndex, Common.Constants.Pagesize);
        }

        private void SettledPager_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            _vm.RefreshSettled(_vm.SelectedItemModel, e.CurrentPageIndex, Common.Constants.Pagesize);
        }

        private void UnitGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadTab();
        }

        private void AccountTabs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from grids and lists inside the tabs. Without this
            // check, selecting a row inside a tab would reload the whole tab.
            if (e.OriginalSource == AccountTabs)
            {
                LoadTab();
            }
        }

        private void Btn_Clearing_Click(object sender, RoutedEventArgs e)
        {
            if (_vm._UnitAccountItem != null)
            {
                // The tab is reloaded once the clearing dialog closes, whatever its result.
                new AccountClearing(_vm._UnitAccountItem, null).ShowDialog();
                LoadTab();
            }
        }

        private void Btn_OtaClearing_Click(object sender, RoutedEventArgs e)
        {
            if (_vm._UnitAccountItem != null)
            {
                // Same as Btn_Clearing_Click, except that true is passed as the third argument to
                // AccountClearing.
                new AccountClearing(_vm._UnitAccountItem, null, true).ShowDialog();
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
            // When both grids have a selection, the open-entries grid wins. Entries without a unit
            // account open nothing.
            var entry = UnSettledGrid.SelectedItem as Bussiness.AClearingModel ?? SettledGrid.SelectedItem as Bussiness.AClearingModel;
            if (entry != null && entry._UnitAccount != null)
            {
                new BeInvoiced(entry._UnitAccount).ShowDialog();
            }
        }
    }
}
