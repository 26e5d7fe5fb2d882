/*
 * Shows member consumption, bound to a MemberConsumeViewModel. Selecting a row fetches its account
 * lines on demand, and the paging buttons move one page at a time within the PageUtil's total.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using MemberManagement.ViewModel;

namespace MemberManagement.View
{
    /// <summary>
    /// 会员消费查询
    /// </summary>
    public partial class MemberConsume : UserControl
    {
        public MemberConsume()
        {
            InitializeComponent();
            DataContext = new MemberConsumeViewModel();
        }

        private MemberConsumeViewModel Vm
        {
            get { return DataContext as MemberConsumeViewModel; }
        }

        private void ConsumeGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var row = consumeGrid.SelectedItem as MemberConsumer;
            // The fetch is skipped once the row's ThAccountsObc is non-null, so a row is fetched
            // again only while that value stays null.
            if (row != null && Vm != null && row.ThAccountsObc == null)
            {
                Vm.GetAccounts(row);
            }
        }

        private void PrevPage_Click(object sender, RoutedEventArgs e)
        {
            if (Vm != null && Vm.Page != null && Vm.Page.PageUtil != null && Vm.Page.PageUtil._pageIndex > 1)
            {
                Vm.SearchPage(Vm.Page.PageUtil._pageIndex - 1, Constants.Pagesize);
            }
        }

        private void NextPage_Click(object sender, RoutedEventArgs e)
        {
            // Same bound as the card view: pageIndex × pagesize below totalCount means more rows
            // remain.
            if (Vm != null && Vm.Page != null && Vm.Page.PageUtil != null
                && Vm.Page.PageUtil._pageIndex * Vm.Page.PageUtil._pagesize < Vm.Page.PageUtil._totalCount)
            {
                Vm.SearchPage(Vm.Page.PageUtil._pageIndex + 1, Constants.Pagesize);
            }
        }
    }
}
