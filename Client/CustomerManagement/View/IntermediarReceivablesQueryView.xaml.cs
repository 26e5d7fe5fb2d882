/*
 * Forwards this view's filter and paging events to commands of
 * IntermediarReceivablesQueryViewModel. Each combo box change runs its matching command with no
 * parameter, and a pager change passes the new page index.
 */
using System.Windows.Controls;
using Common.Control;
using CustomerManagement.ViewModel;

namespace CustomerManagement.View
{
    /// <summary>中介收款查询: receipts from intermediaries (IntermediarReceivablesQueryViewModel).</summary>
    public partial class IntermediarReceivablesQueryView : UserControl
    {
        private readonly IntermediarReceivablesQueryViewModel _vm;

        public IntermediarReceivablesQueryView()
        {
            InitializeComponent();
            _vm = new IntermediarReceivablesQueryViewModel();
            DataContext = _vm;
        }

        private void Cb_CostDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm.SelectedCostDateCommand.Execute(null);
        }

        private void Cb_ReceivablesType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm.SelectedReceivablesTypeCommand.Execute(null);
        }

        private void Cb_PaymentType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm.SelectedPaymentTypeCommand.Execute(null);
        }

        private void DataPager_PageChanged(object sender, PageChangedEventArgs e)
        {
            // The command parameter is the page index chosen in the pager.
            _vm.PageChangedCommand.Execute(e.CurrentPageIndex);
        }
    }
}
