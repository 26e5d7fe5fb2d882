/*
 * Dialog for the quantity and unit price of one picked mini-bar item, edited through CustomGoodsVm
 * on the passed GoodsStoreClient.
 */
using System.Windows;
using Model.HotelService;
using Reception.ViewModel;
using Telerik.Windows.Controls;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// 迷你吧商品：数量、单价
    /// </summary>
    public partial class CustomGoodsWindow : RadWindow
    {
        private CustomGoodsVm _vm;

        public CustomGoodsWindow(GoodsStoreClient selectgoods)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new CustomGoodsVm(selectgoods);
            DataContext = _vm;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // When OkClick returns false nothing closes, so the entry can be corrected; the caller
            // adds the item only after a true result.
            if (_vm.OkClick())
            {
                DialogResult = true;
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
