/*
 * Invoice registration for an order through BeInvoicedVm. OK saves the records and closes with a
 * message. A row's delete button needs the TSQX0050 authority and refreshes the list after a
 * successful delete.
 */
using System.Windows;
using Common;
using Common.Event;
using Model.HotelService;
using Model.UserModels;
using Reception.ViewModel;
using Telerik.Windows.Controls;

namespace Reception.Bussiness
{
    /// <summary>
    /// 订单开票登记窗口
    /// </summary>
    public partial class BeInvoiced : RadWindow
    {
        private BeInvoicedVm _vm;

        public BeInvoiced(OrderRelaModel orderRelaModel)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new BeInvoicedVm(orderRelaModel);
            DataContext = _vm;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            if (_vm.SaveHInvoiceRecords())
            {
                // Shown only after a successful save, just before the window closes.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "开票成功" });
                Close();
            }
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The authority check comes first, so an unauthorised user never reaches the delete
            // call.
            if (!User.VerifyAuthority(Constants.TSQX0050))
                return;
            // The clicked button sits in a grid row, so its DataContext is that row's invoice
            // record.
            var record = ((FrameworkElement)sender).DataContext as THInvoiceRecords;
            // The list reloads only when the delete succeeds.
            if (record != null && _vm.DeleteHInvoiceRecords(record))
                _vm.Refresh();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
