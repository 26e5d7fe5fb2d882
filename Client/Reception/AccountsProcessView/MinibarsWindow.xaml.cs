/*
 * Posts mini-bar goods to an order's accounts. The grid lists the stock goods and a double-click
 * on a row opens CustomGoodsWindow for quantity and price. Confirmed items go into PayCashVm, and
 * OkClick posts them.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.UserModels;
using Reception.ViewModel;
using Telerik.Windows.Controls;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// 迷你吧入账窗口
    /// </summary>
    public partial class MinibarsWindow : RadWindow
    {
        private PayCashVm _vm;
        /// <summary>
        /// Stored but never read in this class.
        /// </summary>
        private string flag;

        public MinibarsWindow(AccountsOrder accountsorder, ObservableCollection<Accounts> accountslist, string flag = "")
        {
            this.flag = flag;
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new PayCashVm(accountsorder, accountslist);
            DataContext = _vm;
            // Loaded once on open with the filter _mini_sale = 1 and the argument "1"; the list
            // does not refresh while the window is open.
            GoodsGrid.ItemsSource = WareHouseConnect.SelectTWGoodsStore(new Model.WWarehouseService.TWGoods { _mini_sale = 1 }, "1");
        }

        /// <summary>
        /// 选商品：数量、单价后加入账目
        /// </summary>
        private void GoodsGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var goods = GoodsGrid.SelectedItem as WGoods;
            if (goods == null)
            {
                return;
            }
            // A new object carries only code, warehouse and mini-bar price, so the dialog edits
            // this copy and not the grid row.
            var picked = new GoodsStoreClient { _goods_code = goods._goods_code, _warehouse_Code = goods._warehouse_Code, _mini_price = goods._mini_price };
            if (new CustomGoodsWindow(picked).ShowDialog() == true)
            {
                // The same edited object is handed to the view model, with the title taken from
                // the grid row, and only after the dialog returned true.
                _vm.AddGoods(picked, goods._goods_title);
            }
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            if (_vm.OkClick())
            {
                Close();
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
