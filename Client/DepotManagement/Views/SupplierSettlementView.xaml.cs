using System.Windows.Controls;
using DepotManagement.ViewModels;

namespace DepotManagement.Views
{
    /// <summary>Supplier payables: the sums per supplier, paying, refunds, and carrying a balance forward.</summary>
    public partial class SupplierSettlementView : UserControl
    {
        public SupplierSettlementView()
        {
            InitializeComponent();
            DataContext = new SupplierSettlementViewModel();
        }
    }
}
