/*
 * Code-behind that makes a new CheckInGuestInfoVM the DataContext and, on each pager change, asks
 * it to load that page of checked-in guests using Constants.Pagesize.
 */
using Common;
using System.Windows;
using System.Windows.Controls;
using Common.Control;
using GuestInformation.ViewModel;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace GuestInformation.View
{
    /// <summary>
    /// CheckInGuestInfo.xaml 的交互逻辑
    /// </summary>
    public partial class CheckInGuestInfo : UserControl
    {
        private CheckInGuestInfoVM _vm;
        public CheckInGuestInfo()
        {
            InitializeComponent();
            _vm = new CheckInGuestInfoVM();
            DataContext = _vm;
        }

        private void dataPager1_PageChanged(object sender, PageChangedEventArgs e)
        {
            // The view model is taken from DataContext only while the field is null, and if
            // neither gives a view model no search runs.
            if (_vm == null)
                _vm = DataContext as CheckInGuestInfoVM;
            if (_vm != null)
                _vm.CheckInGuestSearch(e.CurrentPageIndex, Constants.Pagesize);
        }
    }
}
