using System.Windows.Controls;
using DepotManagement.ViewModels;

namespace DepotManagement.Views
{
    /// <summary>The hotel's cash and bank accounts: add, edit, stop.</summary>
    public partial class AccountMaintenanceView : UserControl
    {
        public AccountMaintenanceView()
        {
            InitializeComponent();
            DataContext = new AccountMaintenanceViewModel();
        }
    }
}
