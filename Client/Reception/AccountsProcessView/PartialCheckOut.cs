/*
 * Drives a partial check-out dialog: it builds a PartialCheckOutVM from either an order relation
 * model or an existing accounts list plus order, binds it as DataContext, and lets the operator
 * post deposits, minibar and room charges, collections, refunds, credit transfers, reversals, free
 * items, rounding and deletions before saving. Most button handlers follow one pattern: check a
 * permission constant, point Accountsorder at _vm.SelectOrders, open a modal child window that
 * receives that order and _vm.AddAccountsList, then read the order's Ye back to refresh the view
 * model's displayed balance, signed balance and label. The collection and refund handlers also add
 * Alipay or WeChat entries to the view model when the child window reports success. Saving is only
 * allowed once Ye is exactly zero.
 */
using Common;
using Common.Event;
using Model.HotelModels;
using Model.HotelService;
using Model.UserModels;
using Model.UserService;
using Reception.ViewModel;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using System.Collections.ObjectModel;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// PartialCheckOut.xaml 的交互逻辑
    /// </summary>
    public partial class PartialCheckOut : Telerik.Windows.Controls.RadWindow
    {
        /// <summary>
        /// Re-pointed at _vm.SelectOrders before each child dialog opens; the handlers then read
        /// Ye, Zxf and Zsk back from this same reference once the dialog closes, so the child
        /// windows report their effect through it.
        /// </summary>
        public AccountsOrder Accountsorder;
        private PartialCheckOutVM _vm;
        /// <summary>
        /// Taken from _vm.AddHAccounts before the collection, refund, credit, reversal, free and
        /// rounding dialogs, and passed to those that accept it.
        /// </summary>
        public THAccounts addHAccounts;
        public Accounts accounts;
        /// <summary>
        /// Set only by the first constructor and passed to SaveHandle on confirm; the second
        /// constructor leaves it as the empty string.
        /// </summary>
        private string flag = "";

        /// <summary>
        /// 正常流程结账
        /// </summary>
        /// <param name="orderRelaModel"></param>
        public PartialCheckOut(OrderRelaModel orderRelaModel,string Flag)
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            flag = Flag;
            // Without a room number there is nothing to charge room fees against, so the room
            // charge button is disabled; the second constructor never disables it.
            if (string.IsNullOrEmpty(orderRelaModel.UOrder._room_no))
            {
                BtnRoomCharge.IsEnabled = false;
            }

            this._vm = new PartialCheckOutVM(orderRelaModel);
            this.DataContext = _vm;
        }

        public PartialCheckOut(ObservableCollection<Accounts> accountsList, AccountsOrder Accountsorder)
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            // Builds a fresh order from selected fields of the caller's order, so the dialog's
            // changes land on this copy rather than the passed-in instance; both payment amounts
            // start at zero.
            AccountsOrder accountsorder = new AccountsOrder
            {
                _room_no = Accountsorder._room_no,
                _name = Accountsorder._name,
                RoomTypeTitle = Accountsorder.RoomTypeTitle,
                RelaCode = Accountsorder.RelaCode,
                _order_no = Accountsorder._order_no,
                _price = Accountsorder._price,
                _member_acc_no = Accountsorder._member_acc_no,
                _check_in_time = Accountsorder._check_in_time,
                _due_check_out_time = Accountsorder._due_check_out_time,
                _market_type = Accountsorder._market_type,
                GroupMark = Accountsorder.GroupMark,
                GroupName = Accountsorder.GroupName,
                WxPAY = 0,
                ZfbPay = 0
            };
            this._vm = new PartialCheckOutVM(accountsList, accountsorder);
            this.DataContext = _vm;
        }

        #region 确定跳转事件
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Ye is the outstanding balance; only an exact zero counts as balanced. A nullable Ye
            // that is null compares unequal to 0 and falls to the "not balanced" message.
            if (_vm.SelectOrders.Ye == 0)
            {
                // The window stays open when SaveHandle returns false, so the operator can correct
                // the accounts and retry.
                if (_vm.SaveHandle(flag))
                {
                    // 结账成功
                    Close();
                }
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "账务未平" });
            }
        }
        #endregion

        #region 取消跳转事件
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 预付金确认
        private void BtnPayDeposit_Click(object sender, RoutedEventArgs e)
        {
            // Every permission check returns silently on failure, leaving the view model
            // untouched.
            if (!User.VerifyAuthority(Constants.TSQX0024))
                return;
            if (_vm != null)
            {
                Accountsorder = _vm.SelectOrders;
            }
            // The trailing "1" and 0 are passed through to PayDepositWindow unchanged; their
            // meaning lives in that window.
            PayDepositWindow payDepositWindow = new PayDepositWindow(Accountsorder, _vm.AddAccountsList, "1",0);
            payDepositWindow.ShowDialog();
            // Disye is the unsigned balance shown to the operator and SelectedAccountsBlance its
            // negation, e.g. Ye = 50 gives Disye 50, balance -50 and the "to refund" label; Ye =
            // -30 gives Disye 30, balance 30 and "to collect". A null Ye converts to 0 here.
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            _vm.SelectOrders.SelectedAccountsBlance = 0 - Accountsorder.Ye;

            // When Ye is zero or null neither branch runs, so LabelText keeps whatever it showed
            // before; this same refresh block ends every handler below.
            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }
        #endregion

        #region 迷你吧确认
        /// <summary>
        /// Unlike most handlers here, no permission is checked before opening the minibar window.
        /// </summary>
        private void BtnMinibars_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                Accountsorder = _vm.SelectOrders;
            }
            MinibarsWindow minibars = new MinibarsWindow(Accountsorder, _vm.AddAccountsList, "1");
            minibars.ShowDialog();
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            _vm.SelectOrders.SelectedAccountsBlance = 0 - Accountsorder.Ye;
            // Minibar items change total consumption, so Zxf is copied back to the statistics
            // panel; the deposit handler above does not refresh it.
            _vm.Statistical.Zxf = Accountsorder.Zxf;

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }

        }
        #endregion

        #region 房费确认
        private void BtnRoomCharge_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0025))
                return;
            if (_vm != null)
            {
                Accountsorder = _vm.SelectOrders;
            }
            // The room price is preloaded into PayDeposit so RoomChargeWindow starts from the
            // nightly rate.
            Accountsorder.PayDeposit = Accountsorder._price;
            RoomChargeWindow roomCharge = new RoomChargeWindow(Accountsorder, _vm.AddAccountsList, "1");
            roomCharge.ShowDialog();
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            _vm.SelectOrders.SelectedAccountsBlance = 0 - Accountsorder.Ye;
            _vm.Statistical.Zxf = Accountsorder.Zxf;

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }
        #endregion

        #region 收款管理
        private void BtnCollection_Click(object sender, RoutedEventArgs e)
        {
            // Snapshot of the account lines taken before the collection dialog opens; it is filled
            // only when _vm is set.
            ObservableCollection<Accounts> oldAccountsList = new ObservableCollection<Accounts>();
            if (!User.VerifyAuthority(Constants.TSQX0026))
                return;
            if (_vm != null)
            {
                Accountsorder = _vm.SelectOrders;
                _vm.SelectOrders.SelectedAccountsBlance = 0 - Accountsorder.Ye;

                // The hotel code and FCheckOutOrderNo are stamped on the order so the collection
                // window can post against this order and hotel.
                Accountsorder._hotelcode = User.GetUser()._hotel_code;
                addHAccounts = _vm.AddHAccounts;
                Accountsorder.FCheckOutOrderNo = Accountsorder._order_no;
                _vm.AddAccountsList.ToList().ForEach(x => { oldAccountsList.Add(x); });
            }
            CollectionWindow collectionWindow = new CollectionWindow(Accountsorder, addHAccounts, _vm.AddAccountsList,"2");
            collectionWindow.ShowDialog();
            // Online payment lines are added only when the window reports Constants.SUCCESS; the
            // Alipay flag is checked first, so if both flags were set only the Alipay branch would
            // run.
            if (collectionWindow.resu == Constants.SUCCESS)
            {
                if (collectionWindow.isali) // 支付宝
                {
                    // The boolean selects the channel: false for Alipay, true for WeChat, together
                    // with the amount and id reported by the window.
                    _vm.AddShoukuanAccList(false, collectionWindow.money,collectionWindow.id);
                }
                else if (collectionWindow.iswx) // 微信
                {
                    _vm.AddShoukuanAccList(true, collectionWindow.money, collectionWindow.id);
                }
            }
            _vm.Statistical.Zsk = Accountsorder.Zsk;
            // Here the balance is rounded to two places before taking its absolute value, e.g. Ye
            // = -12.346 becomes 12.35; a null Ye is treated as 0.
            _vm.Disye = Math.Abs(Math.Round(Accountsorder.Ye ?? 0, 2));
            _vm.SelectOrders.SelectedAccountsBlance = 0 - Accountsorder.Ye;

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }
        #endregion

        #region 退款管理
        private void BtnRefund_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0027))
                return;
            if (_vm != null)
            {
                Accountsorder = _vm.SelectOrders;
                addHAccounts = _vm.AddHAccounts;
                Accountsorder.FCheckOutOrderNo = Accountsorder._order_no;
            }
            RefundManageWindow refundManageWindow = new RefundManageWindow(Accountsorder, _vm.AddAccountsList, "2");
            refundManageWindow.ShowDialog();

            // Success is detected by matching the window's result text exactly, so any change to
            // that message string in RefundManageWindow would stop the online refund lines from
            // being added.
            if(refundManageWindow.resu == "退款成功！")
            {
                if (refundManageWindow.IsAli)
                {
                    // Same channel convention as the collection path: false for Alipay, true for
                    // WeChat.
                    _vm.AddTuikuanAccList(false, refundManageWindow.money, refundManageWindow.id);
                }
                else if (refundManageWindow.IsWx)
                {
                    _vm.AddTuikuanAccList(true, refundManageWindow.money, refundManageWindow.id);
                }
            }
            // Collections and refunds both move the received total, so Zsk is refreshed from the
            // order.
            _vm.Statistical.Zsk = Accountsorder.Zsk;

            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            _vm.SelectOrders.SelectedAccountsBlance = 0 - Accountsorder.Ye;

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }
        #endregion

        #region 挂账管理
        private void BtnGua_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0028))
                return;
            if (_vm != null)
            {
                Accountsorder = _vm.SelectOrders;
                _vm.SelectOrders.SelectedAccountsBlance = 0 - Accountsorder.Ye;
                addHAccounts = _vm.AddHAccounts;
            }

            string StrName = Accountsorder._name;
            // Both branches open the same window and differ only in the last argument, 1 for the
            // non-resident guest name and 0 otherwise.
            if (StrName == "非在住客")
            {
                GuaWindow guaWindow = new GuaWindow(Accountsorder, addHAccounts, _vm.AddAccountsList, "1",1);
                guaWindow.ShowDialog();
                // Only when the window reports "1" is the chosen account number copied to both the
                // order's unit account and the view model's custom account.
                if (guaWindow.closeflag == "1")
                {
                    Accountsorder._unit_acc_no = guaWindow.accNo;
                    _vm.AddHAccounts._custom_acc_no = Accountsorder._unit_acc_no;
                }
            }
            else
            {
                GuaWindow guaWindow = new GuaWindow(Accountsorder, addHAccounts, _vm.AddAccountsList, "1", 0);
                guaWindow.ShowDialog();
                if (guaWindow.closeflag == "1")
                {
                    Accountsorder._unit_acc_no = guaWindow.accNo;
                    _vm.AddHAccounts._custom_acc_no = Accountsorder._unit_acc_no;
                }
            }
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            _vm.SelectOrders.SelectedAccountsBlance = 0 - Accountsorder.Ye;

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }
        #endregion

        #region 入账调整
        private void BtnRich_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0013))
                return;
            if (_vm != null)
            {
                Accountsorder = _vm.SelectOrders;
                addHAccounts = _vm.AddHAccounts;
                accounts = _vm.SelectAccounts;
                // Reversals need TSQX0013 plus a second permission chosen by the line's business
                // type: one for this type, one for the room-fee group and one for the deposit
                // group.
                if (accounts._business_type == Constants.YYXM_SR_XF_KFB)
                {
                    if (!User.VerifyAuthority(Constants.TSQX0014))
                        return;
                }
                if (accounts._business_type == Constants.YYXM_SR_FF_QRZ || accounts._business_type == Constants.YYXM_SR_FF_BRZ || accounts._business_type == Constants.YYXM_SR_FF_ZD || accounts._business_type == Constants.YYXM_SR_FF_FFZK || accounts._business_type == Constants.YYXM_SR_FF_JCF)
                {
                    if (!User.VerifyAuthority(Constants.TSQX0015))
                        return;
                }
                if (accounts._business_type == Constants.YYXM_JS_YJ_XJ || accounts._business_type == Constants.YYXM_JS_YJ_YHK || accounts._business_type == Constants.YYXM_JS_YJ_HYDB || accounts._business_type == Constants.YYXM_JS_YJ_YSQ)
                {
                    if (!User.VerifyAuthority(Constants.TSQX0016))
                        return;
                }

                // Third-party credit lines end the handler here, skipping the balance refresh at
                // the end.
                if (accounts._business_type == "YW-JS-GZ-THIRD")
                    return;
            }

            // A selected line without a business type is treated as no selection; lines whose
            // attribute is "4", "0" or null, or whose id is missing or empty, are refused as not
            // reversible.
            if (accounts._business_type == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请先选择被冲调账务" });
            }
            else if (accounts._acc_attr == null || accounts._acc_attr.Equals("4") ||  accounts._acc_attr.Equals("0") || accounts._id == null || accounts._id.Equals("") || accounts._business_type == "YW-JS-GZ-THIRD")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "该数据不能冲调" });
            }
            else
            {
                // Alipay and WeChat receipts, deposits and refunds cannot be reversed from here;
                // each gets its own message and no dialog opens.
                if (accounts._business_type == "YW-JS-SK-AliPay" || accounts._business_type == "YW-JS-YJ-AliPay" || accounts._business_type == "YW-JS-DJ-AliPay")
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "支付宝收款暂不允许冲调" });
                }
                else if (accounts._business_type == "YW-JS-SK-WXinPay" || accounts._business_type == "YW-JS-YJ-WXinPay" || accounts._business_type == "YW-JS-DJ-WXinPay")
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "微信收款暂不允许冲调" });
                }
                else if (accounts._business_type == "YW-JS-TK-AliPay")
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "支付宝退款暂不允许冲调" });
                }
                else if (accounts._business_type == "YW-JS-TK-WeChatPay")
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "微信退款暂不允许冲调" });
                }
                else
                {
                    // Only a line that passed every check above reaches the reversal window, which
                    // receives the chosen line along with the order and account list.
                    RichWindow richWindow = new RichWindow(Accountsorder, addHAccounts, accounts, _vm.AddAccountsList, "1");
                    richWindow.ShowDialog();
                }
            }
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            _vm.SelectOrders.SelectedAccountsBlance = 0 - Accountsorder.Ye;

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }
        #endregion

        #region 免费确认
        private void BtnFree_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0020))
                return;
            if (_vm != null)
            {
                if (_vm != null)
                {
                    Accountsorder = _vm.SelectOrders;
                    addHAccounts = _vm.AddHAccounts;
                }

            }
            FreeWindow freeWindow = new FreeWindow(Accountsorder, addHAccounts, _vm.AddAccountsList,"1");
            freeWindow.ShowDialog();
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            _vm.SelectOrders.SelectedAccountsBlance = 0 - Accountsorder.Ye;

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }
        #endregion

        #region 抹零管理
        /// <summary>
        /// The rounding window opens without a permission check.
        /// </summary>
        private void BtnOther_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                Accountsorder = _vm.SelectOrders;
                addHAccounts = _vm.AddHAccounts;
            }

            OtherWindow otherWindow = new OtherWindow(Accountsorder, addHAccounts, _vm.AddAccountsList,"1");
            otherWindow.ShowDialog();

            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            _vm.SelectOrders.SelectedAccountsBlance = 0 - Accountsorder.Ye;

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }
        #endregion

        #region 删除账务
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Falls back to the DataContext when _vm is unset, then deletes the row currently
            // selected in DataGrid2; with no selection the handler returns before touching the
            // view model.
            if (_vm == null)
            {
                _vm = DataContext as PartialCheckOutVM;
            }
            Accounts _accounts = DataGrid2.SelectedItem as Accounts;
            if (_accounts == null)
            {
                return;
            }
            if (_vm != null)
            {
                // Deletion runs through the view model against the current order, after which the
                // order reference is taken again so the refresh reads the updated balance.
                _vm.DeleteCommand(_accounts, _vm.SelectOrders);
                Accountsorder = _vm.SelectOrders;
            }
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));
            _vm.SelectOrders.SelectedAccountsBlance = 0 - Accountsorder.Ye;
            // A deleted line may be either a charge or a payment, so both totals are refreshed,
            // read straight from _vm.SelectOrders.
            _vm.Statistical.Zsk = _vm.SelectOrders.Zsk;
            _vm.Statistical.Zxf = _vm.SelectOrders.Zxf;

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }
        #endregion


    }
}
