/*
 * Lists the warehouses in the grid and opens the add/edit window for a new row or the clicked one.
 * The grid reloads after each modal window closes.
 */
using System.Windows;
using System.Windows.Controls;
using DepotManagement.ChildWindow;
using Model;
using Model.WWarehouseService;

namespace DepotManagement.Views
{
    /// <summary>The warehouses: list, add, edit.</summary>
    public partial class WareHouseView : UserControl
    {
        public WareHouseView()
        {
            InitializeComponent();
            Load();
        }

        private void Load()
        {
            // The grid gets a fresh list from the server each time instead of updating rows in
            // place, because the edit window works on a copy.
            WareHouseGrid.ItemsSource = WareHouseConnect.SearchWWarehouse(new TWWarehouse(), "0");
        }

        private void Open(TWWarehouse wareHouse)
        {
            var window = new AddWareHouse(wareHouse) { Owner = Application.Current.MainWindow };
            window.ShowDialog();
            Load();
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            Open(null);
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            // A row whose DataContext is not a TWWarehouse passes null, and the window opens as an
            // add.
            Open(((FrameworkElement)sender).DataContext as TWWarehouse);
        }
    }
}
