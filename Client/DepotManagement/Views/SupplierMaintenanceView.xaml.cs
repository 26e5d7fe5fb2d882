/*
 * Binds the suppliers page to a new SupplierMaintenanceViewModel, which does all the work.
 */
using System.Windows.Controls;
using DepotManagement.ViewModels;

namespace DepotManagement.Views
{
    /// <summary>The suppliers: add, edit, stop or restart.</summary>
    public partial class SupplierMaintenanceView : UserControl
    {
        public SupplierMaintenanceView()
        {
            InitializeComponent();
            DataContext = new SupplierMaintenanceViewModel();
        }
    }
}
