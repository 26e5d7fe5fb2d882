/*
 * Code-behind for a car parking list view that uses a ParkingManagementVM as its DataContext. Each
 * row button reads the parking record from the clicked button's DataContext. It then opens an edit
 * or renewal dialog, or prints a ticket through the view model, and finishes by calling Refresh.
 * Refresh re-runs CarParkingSearch on the pager's current page. The query button shows or hides
 * the extra filters, and the tab handler loads details for the tab index it receives.
 */
using System.Windows;
using System.Windows.Controls;
using CheckIn.ChildWindow;
using CheckIn.ViewModel;
using Common;
using Common.Control;
using Model.UserModels;
using Model.UserService;
using Telerik.Windows.Controls;

namespace CheckIn.View
{
    public partial class ParkingManagement : UserControl
    {
        /// <summary>
        /// Set in the constructor. Each handler reads it back from DataContext if it is null.
        /// </summary>
        ParkingManagementVM _parkingVM;
        public ParkingManagement()
        {
            InitializeComponent();
            _parkingVM = new ParkingManagementVM();
            this.DataContext = _parkingVM;
        }

        private void Btn_CarQuery_Click(object sender, RoutedEventArgs e)
        {
            if (_parkingVM == null)
                _parkingVM = this.DataContext as ParkingManagementVM;
            else
            {
                _parkingVM.IsVisible = !_parkingVM.IsVisible;
                // The label text follows IsVisible, so it switches on every click.
                _parkingVM.IsRemark = _parkingVM.IsVisible ? "更多<<" : "更多>>";

                // Collapsing the filters sets the room and car number back to null.
                if (!_parkingVM.IsVisible)
                {
                    _parkingVM.Roomno = null;
                    _parkingVM.Carno = null;
                }
            }
        }

        private void CarDataPager_PageChanged(object sender, PageChangedEventArgs e)
        {
            if (_parkingVM == null)
                _parkingVM = this.DataContext as ParkingManagementVM;

            else
            {
                // Loads the page the pager moved to, using the search type held by the view model.
                _parkingVM.CarParkingSearch(e.CurrentPageIndex, Constants.Pagesize, _parkingVM._SearchType);
            }
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (_parkingVM == null)
                _parkingVM = this.DataContext as ParkingManagementVM;

            // The button sits in a row template, so its DataContext is that row's record. A sender
            // that is not a RadButton, or a record of another type, ends the handler without doing
            // anything.
            RadButton button = sender as RadButton;
            if (button == null)
                return;
            CarParkingManagement _Cpm = button.DataContext as CarParkingManagement;
            if (_Cpm == null)
                return;
            // The dialog is given the record itself. The Refresh call after it re-queries the page
            // so the grid shows the current data.
            CarRegistration _CarReg = new CarRegistration(_Cpm);
            _CarReg.ShowDialog();
            Refresh();
        }

        private void BtnRenew_Click(object sender, RoutedEventArgs e)
        {
            if (_parkingVM == null)
                _parkingVM = this.DataContext as ParkingManagementVM;

            RadButton button = sender as RadButton;
            if (button == null)
                return;
            CarParkingManagement _Cpm = button.DataContext as CarParkingManagement;
            if (_Cpm == null)
                return;
            CarRenewal _CarReg = new CarRenewal(_Cpm);
            _CarReg.ShowDialog();
            Refresh();
        }

        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            if (_parkingVM == null)
                _parkingVM = this.DataContext as ParkingManagementVM;

            RadButton button = sender as RadButton;
            if (button == null)
                return;
            CarParkingManagement _Cpm = button.DataContext as CarParkingManagement;
            if (_Cpm == null)
                return;
            // Printing goes through the view model instead of a dialog, and the list is refreshed
            // afterwards.
            _parkingVM.ParkingTicketPrint(_Cpm);
            Refresh();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        private void Refresh()
        {
            if (_parkingVM == null)
                _parkingVM = this.DataContext as ParkingManagementVM;
            // Using CarDataPager.PageIndex re-queries the page the user is on rather than the
            // first page.
            if (_parkingVM != null) _parkingVM.CarParkingSearch(CarDataPager.PageIndex, Constants.Pagesize, _parkingVM._SearchType);
        }

        private void RenewInfoControl_OnSelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            if (_parkingVM == null)
                _parkingVM = this.DataContext as ParkingManagementVM;

            RadTabControl tabControl = sender as RadTabControl;
            if (tabControl == null)
                return;
            int index = tabControl.SelectedIndex;
            // SelectedIndex is -1 when no tab is selected, so there is nothing to query.
            if (index == -1)
                return;
            // The record comes from the tab control's own DataContext and may be null. QueryInfo
            // receives it without a check, together with the tab index.
            CarParkingManagement cpm = tabControl.DataContext as CarParkingManagement;
            if (_parkingVM != null) _parkingVM.QueryInfo(index, cpm);
        }

        private void BtnRenewPrint_Click(object sender, RoutedEventArgs e)
        {
            if (_parkingVM == null)
                _parkingVM = this.DataContext as ParkingManagementVM;

            RadButton button = sender as RadButton;
            if (button == null)
                return;
            // This print path expects a TUParkingManagement record rather than the
            // CarParkingManagement record used by the other row buttons. It passes that record to
            // ParkingTicketPrint.
            TUParkingManagement _Cpm = button.DataContext as TUParkingManagement;
            if (_Cpm == null)
                return;
            _parkingVM.ParkingTicketPrint(_Cpm);
            Refresh();
        }
    }
}
