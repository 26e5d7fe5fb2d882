/*
 * Code-behind for the contract-company list. Query and paging set the view model's pageindex and
 * then call Refresh. Add, edit and Excel import refresh the list only when they report success.
 * Selecting a row loads the unit's details, and Disable passes the selected unit to DisableHandle.
 */
using System.Windows;
using System.Windows.Controls;
using CustomerManagement.ChildWindow;
using CustomerManagement.ViewModel;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model.UserService;

namespace CustomerManagement.View
{
    /// <summary>协议单位: contract companies, their agreed prices, add/edit, disable, Excel import and export (UnitMainViewModel).</summary>
    public partial class UnitMainView : UserControl
    {
        private readonly UnitMainViewModel _vm;

        public UnitMainView(IUnityContainer unity, IRegionManager region)
        {
            InitializeComponent();
            _vm = new UnitMainViewModel(unity, region);
            // Called before DataContext is set, so the view binds to the view model in the state
            // LoadUIbyLink left it.
            _vm.LoadUIbyLink();
            DataContext = _vm;
        }

        private void Btn_Query_Click(object sender, RoutedEventArgs e)
        {
            // The chained assignment puts the pager and the view model back on Constants.PageIndex
            // before a new query.
            _vm.pageindex = DataPager1.PageIndex = Common.Constants.PageIndex;
            _vm.Refresh();
        }

        private void DataPager_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            _vm.pageindex = e.CurrentPageIndex;
            _vm.Refresh();
        }

        private void Btn_Add_Click(object sender, RoutedEventArgs e)
        {
            // A new unit starts from an empty TUProtocolUnit, and the list refreshes only when the
            // dialog saved.
            if (new AddUnitWindow(new TUProtocolUnit()).ShowDialog() == true)
            {
                _vm.Refresh();
            }
        }

        private void Btn_Edit_Click(object sender, RoutedEventArgs e)
        {
            // The dialog edits the selected row's own TUProtocolUnit object, not a copy made here.
            if (_vm._ProtocolUnitItem != null && new AddUnitWindow(_vm._ProtocolUnitItem._uProtocolUnit).ShowDialog() == true)
            {
                _vm.Refresh();
            }
        }

        private void UnitGrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Double-click reuses Edit, so it does nothing when no unit is selected.
            Btn_Edit_Click(sender, e);
        }

        private void Btn_Disable_Click(object sender, RoutedEventArgs e)
        {
            if (_vm._ProtocolUnitItem != null)
            {
                _vm.DisableHandle(_vm._ProtocolUnitItem);
            }
        }

        private void Btn_Import_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Excel|*.xls;*.xlsx" };
            // The list refreshes only when a file was picked and ImportExcelToUnit returned true.
            if (dialog.ShowDialog() == true && _vm.ImportExcelToUnit(dialog.FileName))
            {
                _vm.Refresh();
            }
        }

        private void UnitGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Details are loaded on every selection change that leaves a unit selected.
            if (_vm._ProtocolUnitItem != null)
            {
                _vm.GetDetailInfo(_vm._ProtocolUnitItem);
            }
        }
    }
}
