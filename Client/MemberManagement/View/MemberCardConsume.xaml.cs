/*
 * Lists member-card consumption records, bound to a MemberCardConsumeVm created in the
 * constructor. Each row button reads its record from the clicked element's DataContext. The record
 * then goes to the view model for a reprint or an undo, or opens a modal BeInvoiced window owned
 * by the main window. The paging buttons move the page index by one, within the bounds the view
 * model's PageUtil reports.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using MemberManagement.ChildWindow;
using MemberManagement.ViewModel;
using Model.HotelService;

namespace MemberManagement.View
{
    /// <summary>
    /// 会员卡消费查询
    /// </summary>
    public partial class MemberCardConsume : UserControl
    {
        public MemberCardConsume()
        {
            InitializeComponent();
            DataContext = new MemberCardConsumeVm();
        }

        private MemberCardConsumeVm Vm
        {
            // This is read from DataContext on every use, and it is null whenever the DataContext
            // is not a MemberCardConsumeVm.
            get { return DataContext as MemberCardConsumeVm; }
        }

        private static TMemberCardConsume Row(object sender)
        {
            // The record comes from the clicked element's DataContext, which is the grid row it
            // sits in; anything else yields null, and the handlers then do nothing.
            return ((FrameworkElement)sender).DataContext as TMemberCardConsume;
        }

        private void RePrint_Click(object sender, RoutedEventArgs e)
        {
            var row = Row(sender);
            if (row != null && Vm != null)
            {
                Vm.RePrintRechargeList(row);
            }
        }

        private void UndoCharge_Click(object sender, RoutedEventArgs e)
        {
            var row = Row(sender);
            if (row != null && Vm != null)
            {
                Vm.UndoCharge(row);
            }
        }

        private void BeInvoiced_Click(object sender, RoutedEventArgs e)
        {
            var row = Row(sender);
            if (row == null)
            {
                return;
            }
            var beInvoiced = new BeInvoiced(row);
            beInvoiced.Owner = Application.Current.MainWindow;
            beInvoiced.ShowDialog();
        }

        private void PrevPage_Click(object sender, RoutedEventArgs e)
        {
            // Page indexes start at 1, so Previous does nothing on the first page.
            if (Vm != null && Vm.Page != null && Vm.Page.PageUtil != null && Vm.Page.PageUtil._pageIndex > 1)
            {
                Vm.SearchPage(Vm.Page.PageUtil._pageIndex - 1, Constants.Pagesize);
            }
        }

        private void NextPage_Click(object sender, RoutedEventArgs e)
        {
            // Next is allowed while the rows shown so far fall short of the total. With page 2,
            // page size 20 and 45 rows, 40 < 45, so page 3 loads; with 40 rows it stops.
            if (Vm != null && Vm.Page != null && Vm.Page.PageUtil != null
                && Vm.Page.PageUtil._pageIndex * Vm.Page.PageUtil._pagesize < Vm.Page.PageUtil._totalCount)
            {
                Vm.SearchPage(Vm.Page.PageUtil._pageIndex + 1, Constants.Pagesize);
            }
        }
    }
}
