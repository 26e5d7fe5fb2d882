/*
 * Hosts the deposit dialog. The window only sets its owner and hands the booking model to a new
 * DepositManagementVm, which does all the work through bindings; the close button is the only code
 * here.
 */
using System.Windows;
using DestineManagement.ViewModel;
using Model.UserModels;

namespace DestineManagement.ChildWindow
{
    /// <summary>A booking's deposits: take more, adjust one, reprint the receipt (DepositManagementVm).</summary>
    public partial class DepositManagement : Telerik.Windows.Controls.RadWindow
    {
        public DepositManagement(DestineManagementBusModel model)
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            this.DataContext = new DepositManagementVm(model);
        }

        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
