/*
 * Guest goods page. Every search goes through Search, whether it comes from the button, the pager
 * or a stored item. Search reads kind, date and the advanced-filter flag from
 * GuestGoodsManagementVM.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using Common.Control;
using GuestInformation.ChildWindow;
using GuestInformation.ViewModel;

namespace GuestInformation.View
{
    /// <summary>Stored and lost-and-found items: search by kind and storage date, more filters on demand.</summary>
    public partial class GuestGoodsManagement : UserControl
    {
        private readonly GuestGoodsManagementVM _vm = new GuestGoodsManagementVM();

        public GuestGoodsManagement()
        {
            InitializeComponent();
            DataContext = _vm;
        }

        private void Search(int pageIndex)
        {
            // IsInquiry tells the query whether the extra filters in the expanded panel count.
            _vm.QueryGoodsBySelect(_vm.SelectType, _vm.SelectDate, pageIndex, Constants.Pagesize, _vm.IsInquiry);
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            Search(Constants.PageIndex);
        }

        private void More_Click(object sender, RoutedEventArgs e)
        {
            // The flag, the button text and the panel's visibility are switched together, so they
            // stay in step.
            _vm.IsInquiry = !_vm.IsInquiry;
            _vm.IsRemark = _vm.IsInquiry ? "收起<<" : "更多>>";
            SeniorPanel.Visibility = _vm.IsInquiry ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Store_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the store dialog closes; the list is then reloaded from the
            // first page.
            new StoreGuestGoods { Owner = Window.GetWindow(this) }.ShowDialog();
            Search(Constants.PageIndex);
        }

        private void DataPager_PageChanged(object sender, PageChangedEventArgs e)
        {
            // The pager's new index is used with the same filters as the last search.
            Search(e.CurrentPageIndex);
        }
    }
}
