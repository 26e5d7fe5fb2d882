/*
 * Hosts ProductMaintenanceViewModel and forwards tree selection and the import button to it. The
 * import dialog receives the same view model, and the list refreshes once that modal dialog
 * closes.
 */
using System.Windows;
using System.Windows.Controls;
using DepotManagement.ChildWindow;
using DepotManagement.ViewModels;
using Model.HotelService;

namespace DepotManagement.Views
{
    /// <summary>Goods and their category tree: edit the tree, add, edit, stop or delete goods, import from Excel.</summary>
    public partial class ProductMaintenanceView : UserControl
    {
        private readonly ProductMaintenanceViewModel _vm;

        public ProductMaintenanceView()
        {
            InitializeComponent();
            _vm = new ProductMaintenanceViewModel();
            DataContext = _vm;
        }

        private void CategoryTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _vm.ChangedSelectedTreeView();
            // A selected tree item that is not a WGoodsCategory reaches the query as null.
            _vm.QueryWGoodsBySelectCategory(e.NewValue as WGoodsCategory);
        }

        private void Import_Click(object sender, RoutedEventArgs e)
        {
            var window = new GoodsImport(_vm) { Owner = Application.Current.MainWindow };
            window.ShowDialog();
            // ShowDialog blocks until the import window closes, so the refresh sees whatever the
            // import saved.
            _vm.Refresh();
        }
    }
}
