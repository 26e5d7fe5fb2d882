/*
 * Code-behind for the stock-in page. It holds one PutInStockViewModel as DataContext and opens the
 * take-out, transfer, loss/overage and stock-count windows. Each handler opens its window modally
 * over the main window and refreshes the slip list after the window closes, whether or not
 * anything was saved.
 */
using System.Windows;
using System.Windows.Controls;
using DepotManagement.ChildWindow;
using DepotManagement.ViewModels;

namespace DepotManagement.Views
{
    /// <summary>Stock-in slips: search, put goods in, take goods out, transfer, book losses/overages, count stock, reprint a slip.</summary>
    public partial class PutInStockView : UserControl
    {
        private readonly PutInStockViewModel _vm;

        public PutInStockView()
        {
            InitializeComponent();
            _vm = new PutInStockViewModel();
            DataContext = _vm;
        }

        private void CheckOut_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks here, so Refresh runs only after the window closes. The handlers
            // below follow the same pattern.
            var window = new CheckOutStock { Owner = Application.Current.MainWindow };
            window.ShowDialog();
            _vm.Refresh();
        }

        private void Allot_Click(object sender, RoutedEventArgs e)
        {
            var window = new AllotDetail { Owner = Application.Current.MainWindow };
            window.ShowDialog();
            _vm.Refresh();
        }

        private void LossOver_Click(object sender, RoutedEventArgs e)
        {
            var window = new LossOverDetail { Owner = Application.Current.MainWindow };
            window.ShowDialog();
            _vm.Refresh();
        }

        private void Over_Click(object sender, RoutedEventArgs e)
        {
            var window = new OverDetail { Owner = Application.Current.MainWindow };
            window.ShowDialog();
            _vm.Refresh();
        }
    }
}
