/*
 * Code-behind for a modal checkout window over one order's ledger, whose state lives in an
 * InvoicingVM built from the order relation passed in. Most posting buttons (deposit, minibar,
 * room charge, collection, refund, charge-to-account, reversal, free, other) first check a
 * permission code. Each then takes the view model's selected order and opens a modal child dialog
 * with that order and the view model's pending-entry list. After the dialog closes, the handler
 * recomputes the displayed balance from the order's Ye. Ye's sign picks the label (positive for
 * refund due, negative for amount to collect), and confirming saves only when Ye is exactly zero.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Reception.ViewModel;
using Common;
using Model.UserModels;
using Model.HotelModels;
using Model.HotelService;
using Model.UserService;

using Telerik.Windows.Controls.Navigation;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using PrintDocument.CashierManageService;
using Reception.Cashier.ViewPage;
using PrintDocument.PrintPassengerACService;
using Model;
using Reception.DataServices.Client;
using Common.Event;


namespace Reception.AccountsProcessView
{
    /// <summary>
    /// InvoicingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class InvoicingWindow : RadWindow
    {
        /// <summary>
        /// Order currently being acted on; most handlers reassign it from the view model's selected
        /// order at the start and read its Ye after the child dialog closes.
        /// </summary>
        public AccountsOrder Accountsorder;
        private InvoicingVM _vm;

        /// <summary>
        /// Header record handed to the child dialogs that take one; copied from _vm.AddHAccounts in
        /// those handlers.
        /// </summary>
        public THAccounts addHAccounts;
        /// <summary>
        /// Ledger entry chosen for reversal, taken from the view model's selected entry in
        /// BtnRich_Click.
        /// </summary>
        public Accounts accounts;
        /// <summary>
        /// Checkout type kept from the constructor and passed to SaveHandle when confirming.
        /// </summary>
        private string flag = "";
        public InvoicingWindow(OrderRelaModel orderRelaModel, string Flag)
        {
            this.InitializeComponent();
            // Insert code required on object creation below this point.
           
            this.Owner = Application.Current.MainWindow;
            //订单结账类型（yw-tf-zd账单转账）
            flag = Flag;
            // An order without a room number gets the room-charge button disabled.
            if (String.IsNullOrEmpty(orderRelaModel.UOrder._room_no))
            {
                BtnRoomCharge.IsEnabled = false;
            }
            // All handlers reach the order and the entry lists through this view model; the only
            // other place it is assigned is the DataContext fallback in BtnDelete_Click.
            this._vm = new InvoicingVM(orderRelaModel);
            this.DataContext = this._vm;
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Confirm saves only when the balance is exactly zero; a null or nonzero Ye shows the
            // unbalanced-accounts message and keeps the window open, and even a zero balance
            // closes the window only if SaveHandle reports success.
            if (_vm.SelectOrders.UOrder.Ye != null  && _vm.SelectOrders.UOrder.Ye == 0)
            {
                if (this._vm.SaveHandle(flag))
                {
                    this.Close();
                }
            }
            else
            {
                EventHandlerArgs args;
                CustomShowMessage.ShowMessage(null, args = new EventHandlerArgs { Message = "账务未平" });
            }
        }


        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        //付金
        private void BtnPayDeposit_Click(object sender, RoutedEventArgs e)
        {
            // The permission check runs first; on refusal the handler returns without touching the
            // order or the labels.
            if (!User.VerifyAuthority(Constants.TSQX0024))
            {
                return;
            }
            if (_vm != null)
            {
                this.Accountsorder = _vm.SelectOrders.UOrder;
            }

            // The dialog is modal, so the lines below run only after it closes and read the
            // balance as it left it on the order.
            PayDepositWindow frm = new PayDepositWindow(this.Accountsorder, _vm.AddAccountsList, "1", 0);
            frm.ShowDialog();
            // Convert.ToDecimal turns a null Ye into 0 and Math.Abs drops the sign, e.g. Ye -80.5
            // shows 80.5 together with the collect label.
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            // A Ye of zero or null matches neither branch, so the label keeps whatever it showed
            // before.
            if (Accountsorder.Ye > 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应收:";
            }
        }

        /// <summary>
        /// 酒水
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMinibars_Click(object sender, RoutedEventArgs e)
        {
            // Unlike most other posting buttons, no permission code is checked before the minibar
            // dialog opens.
            if (_vm != null)
            {
                this.Accountsorder = _vm.SelectOrders.UOrder;
            }
            MinibarsWindow frm = new MinibarsWindow(this.Accountsorder,_vm.AddAccountsList, "1");
            frm.ShowDialog();
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            if (Accountsorder.Ye > 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应收:";
            }
        }


        //房间消费
        private void BtnRoomCharge_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0025))
            {
                return;
            }
            if (_vm != null)
            {
                this.Accountsorder = _vm.SelectOrders.UOrder;
            }
            // PayDeposit is overwritten with the order's _price before the room-charge dialog
            // receives the order.
            this.Accountsorder.PayDeposit = this.Accountsorder._price;
            RoomChargeWindow frm = new RoomChargeWindow(this.Accountsorder,_vm.AddAccountsList, "1");
            frm.ShowDialog();
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            if (Accountsorder.Ye > 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应收:";
            }
        }

        /// <summary>
        /// 收款
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCollection_Click(object sender, RoutedEventArgs e)
        {
            // Snapshot of the pending entries taken before the collection dialog, compared by
            // count once it closes.
            ObservableCollection<Model.HotelModels.Accounts> oldAccountsList = new ObservableCollection<Model.HotelModels.Accounts>();
            if (!User.VerifyAuthority(Constants.TSQX0026))
            {
                return;
            }
            if (_vm != null)
            {
                this.Accountsorder = _vm.SelectOrders.UOrder;
                // The amount to collect is the negated balance, e.g. Ye -200 gives 200 and Ye 50
                // gives -50.
                this.Accountsorder.SelectedAccountsBlance = 0 - this.Accountsorder.Ye;
                // The hotel code comes from the logged-in user.
                this.Accountsorder._hotelcode = User.GetUser()._hotel_code;
                addHAccounts = _vm.AddHAccounts;
                this.Accountsorder.FCheckOutOrderNo = this.Accountsorder._order_no;        //主单订单号

                _vm.AddAccountsList.ToList().ForEach(x3 => { oldAccountsList.Add(x3); });
            }

            CollectionWindow frm = new CollectionWindow(this.Accountsorder, addHAccounts, _vm.AddAccountsList,"2");
            frm.ShowDialog();
            // IsVerifyPassword is read after the dialog closes, in whatever state the dialog left
            // it.
            bool isSpl = this.Accountsorder.IsVerifyPassword;
            //取消的记录数 与 新增的记录数相同 并且收款窗口 没有做新增或者修改等操作 此时 关闭窗口重新读取记录 新增记录会变为取消单号
            if (_vm.AddAccountsList.Count() == oldAccountsList.Count() && isSpl)
            {
                //重新查询
                _vm.RefreshAccList();
            }
            // The stored-value card total is copied from the order into the summary after
            // collection.
            _vm.Statistical.Zsk = Accountsorder.Zsk; //储存卡
            // Unlike the other handlers this rounds to two places first, with null Ye taken as 0,
            // e.g. -120.456 shows 120.46.
            _vm.Disye = Math.Abs(Math.Round(Accountsorder.Ye ?? 0M, 2));
            if (this.Accountsorder.Ye > 0 && this.Accountsorder.Ye != null)
            {
                _vm.LabelText = "应退：";
            }
            else if (this.Accountsorder.Ye < 0 && this.Accountsorder.Ye != null)
            {
                _vm.LabelText = "应收:";
            }
        }

        /// <summary>
        ///退款
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRefund_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0027))
            {
                return;
            }
            if (_vm != null)
            {
                this.Accountsorder = _vm.SelectOrders.UOrder;
                addHAccounts = _vm.AddHAccounts;
                this.Accountsorder.FCheckOutOrderNo = this.Accountsorder._order_no;        //主单订单号
            }
            RefundManageWindow frm = new RefundManageWindow(this.Accountsorder, _vm.AddAccountsList, "2");
            frm.ShowDialog();
            // Only a non-cash refund reloads the entry list; after a cash refund the current list
            // is kept.
            if (!frm.isCashRefund)
            {
                //重新查询
                _vm.RefreshAccList();
            }
            _vm.Statistical.Zsk = Accountsorder.Zsk; //储存卡
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            if (Accountsorder.Ye > 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应收:";
            }
        }

        ///挂账
        private void BtnGua_Click(object sender, RoutedEventArgs e)
        {

            if (!User.VerifyAuthority(Constants.TSQX0028))
            {
                return;
            }
            if (_vm != null)
            {
                this.Accountsorder = _vm.SelectOrders.UOrder;
                this.Accountsorder.SelectedAccountsBlance = 0 - this.Accountsorder.Ye;
                addHAccounts = _vm.AddHAccounts;
            }
            string name = this.Accountsorder._name;
            // A guest name equal to the non-resident marker opens the dialog in mode 1, any other
            // name in mode 0; both branches then handle the result the same way.
            if (name == "非在住客")//非在住
            {
                //非在住客
                GuaWindow noResideWindow = new GuaWindow(this.Accountsorder, this.addHAccounts, _vm.AddAccountsList, "1", 1);
                noResideWindow.ShowDialog();
                // closeflag "1" means the dialog produced an account number, which is copied to
                // the order and to the header's custom account number; any other flag leaves both
                // unchanged.
                if (noResideWindow.closeflag == "1")
                {
                    this.Accountsorder._unit_acc_no = noResideWindow.accNo;
                    _vm.AddHAccounts._custom_acc_no = this.Accountsorder._unit_acc_no;
                }
            }
            else
            {
                GuaWindow frm = new GuaWindow(this.Accountsorder, addHAccounts, _vm.AddAccountsList, "1",0);
                frm.ShowDialog();
                if (frm.closeflag == "1")
                {
                    this.Accountsorder._unit_acc_no = frm.accNo;
                    _vm.AddHAccounts._custom_acc_no = this.Accountsorder._unit_acc_no;
                }
            }
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            if (Accountsorder.Ye > 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应收:";
            }
        }

        /// <summary>
        /// 冲调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRich_Click(object sender, RoutedEventArgs e)
        {
            // Reversal needs this general permission first, then an extra one by the selected
            // entry's business type: TSQX0014 for one income type, TSQX0015 for the listed
            // room-fee types, TSQX0016 for the listed deposit types. A refusal at any step returns
            // before the balance refresh.
            if (!User.VerifyAuthority(Constants.TSQX0013))
            {
                return;
            }
            if (_vm != null)
            {
                this.Accountsorder = _vm.SelectOrders.UOrder;
                addHAccounts = _vm.AddHAccounts;
                this.accounts = _vm.SelectAccounts;

                if (this.accounts._business_type == Common.Constants.YYXM_SR_XF_KFB)
                {
                    if (!User.VerifyAuthority(Constants.TSQX0014))
                    { return; }
                }
                if (this.accounts._business_type == Common.Constants.YYXM_SR_FF_QRZ
                    || this.accounts._business_type == Common.Constants.YYXM_SR_FF_BRZ
                    || this.accounts._business_type == Common.Constants.YYXM_SR_FF_ZD
                    || this.accounts._business_type == Common.Constants.YYXM_SR_FF_FFZK
                    || this.accounts._business_type == Common.Constants.YYXM_SR_FF_JCF)
                {
                    if (!User.VerifyAuthority(Constants.TSQX0015))
                    { return; }
                }

                if (this.accounts._business_type == Common.Constants.YYXM_JS_YJ_XJ
                    || this.accounts._business_type == Common.Constants.YYXM_JS_YJ_YHK
                    || this.accounts._business_type == Common.Constants.YYXM_JS_YJ_HYDB
                    || this.accounts._business_type == Common.Constants.YYXM_JS_YJ_YSQ)
                {
                    if (!User.VerifyAuthority(Constants.TSQX0016))
                    { return; }
                }

                // Third-party charge-to-account entries end the handler silently, with no message
                // and no balance refresh.
                if (this.accounts._business_type == "YW-JS-GZ-THIRD")
                {
                    return;
                }
            }

            // The checks run in order and only the first match shows its message; a null business
            // type means no entry was selected.
            if (this.accounts._business_type == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请先选择被冲调账务" });
            }
            else if (this.accounts._acc_attr == null
                || this.accounts._acc_attr.Equals("4")
                || this.accounts._acc_attr.Equals("0")
                || !this.accounts._id.HasValue
                || this.accounts._id.Equals("")
                || this.accounts._business_type == "YW-JS-GZ-THIRD")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "该数据不能冲调" });
            }
            else if (!string.IsNullOrEmpty(this.accounts._business_type) &&this.accounts._business_type == "YW-JS-SK-AliPay" ||
                this.accounts._business_type == "YW-JS-YJ-AliPay" ||
                this.accounts._business_type == "YW-JS-DJ-AliPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "支付宝收款暂不允许冲调" });
            }
            else if (!string.IsNullOrEmpty(this.accounts._business_type) &&this.accounts._business_type == "YW-JS-SK-WXinPay" ||
                this.accounts._business_type == "YW-JS-YJ-WXinPay" ||
                this.accounts._business_type == "YW-JS-DJ-WXinPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "微信收款暂不允许冲调" });
            }
            else if (!string.IsNullOrEmpty(this.accounts._business_type) &&this.accounts._business_type == "YW-JS-TK-AliPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "支付宝退款暂不允许冲调" });
            }
            else if (!string.IsNullOrEmpty(this.accounts._business_type) &&this.accounts._business_type == "YW-JS-TK-WeChatPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "微信退款暂不允许冲调" });
            }
            else if (!string.IsNullOrEmpty(this.accounts._split_state) || !string.IsNullOrEmpty(this.accounts._merge_state) || !string.IsNullOrEmpty(this.accounts._transfer_state))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "该数据不能冲调" });
            }
            else
            {
                // Only when every check passes does the reversal dialog open, with the selected
                // entry as the one to reverse.
                RichWindow frm = new RichWindow(this.Accountsorder, addHAccounts, accounts, _vm.AddAccountsList, "1");
                frm.ShowDialog();
            }
            // This refresh runs whether a message or the dialog was shown, so the balance display
            // updates either way.
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            if (Accountsorder.Ye > 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应收:";
            }
        }

        /// <summary>
        /// 免费
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnFree_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0020))
            {
                return;
            }
            if (_vm != null && _vm != null)
            {
                this.Accountsorder = _vm.SelectOrders.UOrder;
                addHAccounts = _vm.AddHAccounts;
            }
            FreeWindow frm = new FreeWindow(this.Accountsorder, addHAccounts, _vm.AddAccountsList, "1");
            frm.ShowDialog();
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            if (Accountsorder.Ye > 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应收:";
            }
        }

        /// <summary>
        /// 其他
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOther_Click(object sender, RoutedEventArgs e)
        {
            // Like the minibar button, this opens its dialog without a permission check.
            if (_vm != null)
            {
                this.Accountsorder = _vm.SelectOrders.UOrder;
                addHAccounts = _vm.AddHAccounts;
            }
            OtherWindow frm = new OtherWindow(this.Accountsorder, addHAccounts, _vm.AddAccountsList, "1");
            frm.ShowDialog();
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            if (Accountsorder.Ye > 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应收:";
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Falls back to the DataContext when the field is unset, so deletion can still reach a
            // view model supplied through binding.
            if (_vm == null)
            {
                _vm = DataContext as InvoicingVM;
            }
            // Works on the row selected in DataGrid2; with nothing selected the handler returns
            // and the balance display stays as it was.
            Accounts item = DataGrid2.SelectedItem as Accounts;
            if (item == null)
            {
                return;
            }
            if (_vm != null)
            {
                _vm.DeleteCommand(item, _vm.SelectOrders.UOrder);
                this.Accountsorder = _vm.SelectOrders.UOrder;
            }
            // The balance is read from the order passed to DeleteCommand, which is stored in the
            // field above.
            _vm.Disye =  Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            if (Accountsorder.Ye > 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0 && Accountsorder.Ye != null)
            {
                _vm.LabelText = "应收:";
            }
        }



        /// <summary>
        /// 新增账目点击事件，用于新增
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The window closes only when SaveAddAccount reports success; otherwise it stays open.
            if (_vm.SaveAddAccount())
            {
                this.Close();
            }

        }

        /// <summary>
        /// 账务转账
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Transfer_Click(object sender, RoutedEventArgs e)
        {
            // The transfer dialog receives the full entry list, not the pending-addition list the
            // other dialogs get.
            AccountsTransfer tf = new AccountsTransfer(_vm.AccountsList, _vm.SelectOrders.UOrder);
            tf.ShowDialog();

            
            // The transfer changes entries on the server side, so the view model is rebuilt and
            // the order field is taken again from the new selection. Init sets the label from
            // the new sign.
            _vm.Init();
            this.Accountsorder = _vm.SelectOrders.UOrder;
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
        }


    }
}
