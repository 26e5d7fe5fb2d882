/*
 * Shows the shared booking model as it stands. The window binds straight to
 * DestineManagementBusModel, sets the main window as owner, and changes nothing.
 */
using System.Windows;
using Model.UserModels;

namespace DestineManagement.ChildWindow
{
    /// <summary>Read-only view of a booking and its booked rooms.</summary>
    public partial class ReservDetail : Telerik.Windows.Controls.RadWindow
    {
        public ReservDetail(DestineManagementBusModel model)
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            this.DataContext = model;
        }

        private void Btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
