/*
 * Code-behind for a window that settles an order's accounts through a TemporaryVM. Its three
 * constructors build the view model from an order model, from a given order plus goods accounts
 * and a parking record, or from an order model with goods accounts and breakfast vouchers. The
 * first confirm button saves only when the order balance Ye is exactly 0, while the second saves
 * unconditionally; both close the window and set operation on success. Other buttons refresh
 * Accountsorder from the view model and open minibar, collection, credit or free dialogs, with
 * credit and free gated by permissions. Row deletes go through the view model.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Common;
using Model.HotelModels;
using Model.HotelService;
using Model.UserModels;
using Reception.ViewModel;
using Common.Event;
using Telerik.Windows.Controls;
using Model.UserService;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// TemporaryWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TemporaryWindow
    {
        /// <summary>
        /// This field is public so the caller can read it, and each child-dialog handler refreshes
        /// it from the view model before use.
        /// </summary>
        public AccountsOrder Accountsorder;
        private TemporaryVM _vm;
        public THAccounts addHAccounts;
        public Accounts accounts;

        /// <summary>
        /// Only the third constructor sets this; otherwise it is null, and null is what SaveHandle
        /// receives.
        /// </summary>
        ObservableCollection<TUBreakfastVoucher> TU_BREAK_FAST;
        /// <summary>
        /// This is set to true only after a successful save, so a caller can tell a confirmed close
        /// from a cancel once ShowDialog returns.
        /// </summary>
        public bool operation=false;
        /// <summary>
        /// Only the second constructor sets this; otherwise SaveHandle receives null for the
        /// parking record.
        /// </summary>
        public TUParkingManagement PM;

        public TemporaryWindow(OrderRelaModel orderRelaModel)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new TemporaryVM(orderRelaModel);
            DataContext = _vm;
        }

        public TemporaryWindow(ref OrderRelaModel orderRelaModel, System.Collections.ObjectModel.ObservableCollection<Accounts> goodAccountsList, AccountsOrder uOrder, TUParkingManagement pm)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            _vm = new TemporaryVM(null);
            _vm.GoodAccountsList = goodAccountsList;
            BtnMinibars.IsEnabled = false;
            _vm.SelectOrders.UOrder = uOrder;

            // The ref argument is overwritten and never read, so the caller's variable ends up
            // holding the same SelectOrders object this window edits.
            orderRelaModel = _vm.SelectOrders;
            Accountsorder = _vm.SelectOrders.UOrder;
            PM = pm;
            _vm.isTCJ = true;
            DataContext = _vm;
        }


        public TemporaryWindow(OrderRelaModel orderRelaModel, System.Collections.ObjectModel.ObservableCollection<Accounts> goodAccountsList, System.Collections.ObjectModel.ObservableCollection<Model.HotelService.TUBreakfastVoucher> tuBreakFastList)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;


            _vm = new TemporaryVM(orderRelaModel, goodAccountsList,tuBreakFastList);
            DataContext = _vm;

            TU_BREAK_FAST = tuBreakFastList;
        }

        /// <summary>
        /// 确认（带出）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Ye must be non-null and exactly 0. For example, a remaining balance of 50 or -50
            // skips the save and shows the unbalanced-accounts message instead.
            if (_vm.SelectOrders.UOrder.Ye != null && _vm.SelectOrders.UOrder.Ye==0 )
            {
                if (_vm.SaveHandle("1", TU_BREAK_FAST,PM))
                {

                    Close();
                    operation = true;
                }
                // Returning here also suppresses the message when SaveHandle fails; the window
                // then stays open with no message from this method.
                return;
            }

            CustomShowMessage.ShowMessage(null,new EventHandlerArgs { Message = "账务未平" });
        }

        /// <summary>
        /// 确认（已带出）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnGo_Click(object sender, RoutedEventArgs e)
        {
            if (_vm.SaveHandle("0", TU_BREAK_FAST,PM))
            {
                Close();
                operation = true;
            }
        }

        /// <summary>
        /// 取消事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        //小商品窗口onclick
        private void BtnMinibars_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                Accountsorder = _vm.SelectOrders.UOrder;
            }
            // The string "2" is the mode value passed to the minibar window, and the goods list is
            // shared with the view model.
            MinibarsWindow minibarsWindow = new MinibarsWindow(Accountsorder, _vm.GoodAccountsList, "2");
            minibarsWindow.ShowDialog();

        }


        private void BtnCollection_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                Accountsorder = _vm.SelectOrders.UOrder;
                // The amount given to the collection dialog is the negated balance. For example,
                // Ye of -200 gives 200.
                Accountsorder.SelectedAccountsBlance = 0 - Accountsorder.Ye;
                addHAccounts = _vm.AddHAccounts;
                // The hotel code comes from the logged-in user, and the checkout order number is
                // the order's own number, before the dialog opens in mode "3".
                Accountsorder._hotelcode = Common.User.GetUser()._hotel_code;
                Accountsorder.FCheckOutOrderNo = Accountsorder._order_no;
            }
            CollectionWindow collectionWindow = new CollectionWindow(Accountsorder, addHAccounts, _vm.AddAccountsList, "3");
            collectionWindow.ShowDialog();
        }

        private void BtnGua_Click(object sender, RoutedEventArgs e)
        {
           // Without this permission the handler returns before touching the order or opening any
           // dialog.
           if (!Common.User.VerifyAuthority(Common.Constants.TSQX0028))
            {
                return;
            }
            if (_vm != null)
            {
                Accountsorder = _vm.SelectOrders.UOrder;
                Accountsorder.SelectedAccountsBlance = 0 - Accountsorder.Ye;
                addHAccounts = _vm.AddHAccounts;
            }
            GuaWindow guaWindow = new GuaWindow(Accountsorder, addHAccounts, _vm.AddAccountsList, "1", 1);
            guaWindow.ShowDialog();
            // The credit dialog's account number is copied to both the order and the view model's
            // new account entry, so both refer to the same credit account.
            if (guaWindow.closeflag == "1") //挂账如果确定就关了窗口，并传递关系
            {
                Accountsorder._unit_acc_no = guaWindow.accNo;
                _vm.AddHAccounts._custom_acc_no = Accountsorder._unit_acc_no;
            }
        }

        private void BtnFree_Click(object sender, RoutedEventArgs e)
        {
            // This is the same gate as the credit button but checks a different permission
            // constant; FreeWindow receives mode "1".
            if (!Common.User.VerifyAuthority(Common.Constants.TSQX0020))
            {
                return;
            }
            if (_vm != null)
            {
                Accountsorder = _vm.SelectOrders.UOrder;
                addHAccounts = _vm.AddHAccounts;
            }
            FreeWindow freeWindow = new FreeWindow(Accountsorder, addHAccounts, _vm.AddAccountsList, "1");
            freeWindow.ShowDialog();
        }



        /// <summary>
        /// The handler falls back to DataContext when _vm is null and does nothing if DataGrid2 has
        /// no selected Accounts row.
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {

            if (_vm == null)
            {
                _vm = this.DataContext as TemporaryVM;
            }
            Accounts selectedItem = this.DataGrid2.SelectedItem as Accounts;
            if (selectedItem == null)
            {
                return;
            }
            if (_vm != null)
            {
                _vm.DeleteCommand(selectedItem);
            }
        }
        /// <summary>
        /// Follows the same flow for DataGrid1, with the delete routed to DeleteCommand_mini
        /// instead.
        /// </summary>
        private void BtnDelete_Click_mini(object sender, RoutedEventArgs e)
        {

            if (_vm == null)
            {
                _vm = this.DataContext as TemporaryVM;
            }
            Accounts selectedItem = this.DataGrid1.SelectedItem as Accounts;
            if (selectedItem == null)
            {
                return;
            }
            if (_vm != null)
            {
                _vm.DeleteCommand_mini(selectedItem);
            }
        }

        /// <summary>
        /// When this handler fires, CancelHandle runs no matter which button closed the window,
        /// including the close that follows a successful save.
        /// </summary>
        private void RadWindow_Closed(object sender, WindowClosedEventArgs e)
        {
            _vm.CancelHandle();
            Close();
        }

    }
}
