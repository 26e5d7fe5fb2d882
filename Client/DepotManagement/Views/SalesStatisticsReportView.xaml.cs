using System.Windows.Controls;
using DepotManagement.ViewModels;

namespace DepotManagement.Views
{
    /// <summary>Goods sales by warehouse and period, with export to Excel.</summary>
    public partial class SalesStatisticsReportView : UserControl
    {
        public SalesStatisticsReportView()
        {
            InitializeComponent();
            DataContext = new SalesStatisticsReportVm();
        }
    }
}
