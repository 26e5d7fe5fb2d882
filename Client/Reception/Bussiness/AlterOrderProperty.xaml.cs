/*
 * Edits an order's properties through AlterOrderPropertyVm, loaded from the room-state model. The
 * customer button opens SelectCustomer and passes the chosen customer to the view model. Confirm
 * sets IsOk, and the window closes only when it is true.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common.CommonView;
using Model;
using Model.UserModels;
using Reception.ViewModel;
using Telerik.Windows.Controls;

namespace Reception.Bussiness
{
    /// <summary>
    /// 修改订单属性窗口
    /// </summary>
    public partial class AlterOrderProperty : RadWindow
    {
        private AlterOrderPropertyVm _vm;

        public AlterOrderProperty(RoomMaxStateModel maxModel)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new AlterOrderPropertyVm();
            // Init runs before DataContext is set, so the first binding pass already sees the
            // loaded order.
            _vm.Init(maxModel);
            DataContext = _vm;
        }

        private void BtnSelectCustomer_Click(object sender, RoutedEventArgs e)
        {
            var view = new SelectCustomer(new GuestState
            {
                State = 4,
                SelectionMode = SelectionMode.Single,
                StateList = { 4, 2, 3 }
            });
            view.Owner = Application.Current.MainWindow;
            view.ShowDialog();
            // Cancelling or picking nobody leaves the current customer; only the first selection
            // is used.
            if (view._Customer != null && view._Customer.Any())
            {
                _vm.SelectCustomer = view._Customer.First();
                _vm.ChangedCust();
            }
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Confirm returns nothing; success is read from IsOk afterwards.
            _vm.Confirm();
            if (_vm.IsOk)
                Close();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
