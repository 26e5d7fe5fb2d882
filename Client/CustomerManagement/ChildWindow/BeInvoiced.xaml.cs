/*
 * Invoice-record dialog for one settlement entry. The view model holds the records, and after each
 * successful save or delete the list is reloaded through Refresh. Closing the window returns no
 * result, so callers do not reload anything.
 */
using System.Windows;
using CustomerManagement.ViewModel;
using Model.HotelService;

namespace CustomerManagement.ChildWindow
{
    /// <summary>开票记录: invoices recorded against one company settlement entry (BeInvoicedVm).</summary>
    public partial class BeInvoiced : Window
    {
        private readonly BeInvoicedVm _vm;

        public BeInvoiced(THUnitAccount unitAccount)
        {
            InitializeComponent();
            _vm = new BeInvoicedVm(unitAccount);
            DataContext = _vm;
        }

        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            if (_vm.SaveHInvoiceRecords())
            {
                _vm.Refresh();
            }
        }

        private void Btn_Delete_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no row is selected or the selected row is not an invoice
            // record.
            var record = RecordGrid.SelectedItem as THInvoiceRecords;
            if (record != null && _vm.DeleteHInvoiceRecords(record))
            {
                _vm.Refresh();
            }
        }
    }
}
