/*
 * Runs the checkout dialog for one order relation. The constructor builds an FCheckOutVM from the
 * OrderRelaModel, binds it as the DataContext and disables buttons that do not apply to the order.
 * Most function buttons check a permission, copy _vm.Statistical into Accountsorder and open a
 * modal child window with that object and _vm.AddAccountsList. Afterwards each one recomputes the
 * displayed balance Disye and its label from Accountsorder.Ye. OK saves through _vm.SaveHandle and
 * closes only on success, while the Closed handler calls _vm.CancelHandle; F1 or a click on the
 * help image opens the help topic.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Model.UserModels;
using Telerik.Windows.Controls;
using Model.HotelService;
using Model.HotelModels;
using Model.UserService;
using Common;
using System.Windows.Forms;
using Common.Event;
using Reception.ViewModel;
using System.Collections.ObjectModel;
using Model.Extend;
using Reception.AccountsProcessView.SmallView;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// 结账
    /// </summary>
    public partial class FCheckOutWindow : RadWindow
    {
        /// <summary>
        /// Summary object shared with every child window; each handler reassigns it from
        /// _vm.Statistical before opening a dialog and reads Ye from it afterwards, so changes a
        /// dialog makes to this object show up in the balance.
        /// </summary>
        public AccountsOrder Accountsorder;
        /// <summary>
        /// View model that owns the order, the account list and the save/cancel logic; it is
        /// created once in the constructor and is also the DataContext.
        /// </summary>
        private FCheckOutVM _vm;
        /// <summary>
        /// Extra account record taken from _vm.AddHAccounts and handed to the collection,
        /// charge-to-account, red-flush, free and other windows.
        /// </summary>
        public THAccounts addHAccounts;
        /// <summary>
        /// Account entry selected in the grid, read by the red-flush handler to decide whether and
        /// how it may be reversed.
        /// </summary>
        public Accounts accounts;

        /// <summary>
        /// Relation code copied from the constructor's model; only the refund handler uses it,
        /// passing it on through Accountsorder.RelaCode.
        /// </summary>
        private String RelaCode = "";

        /// <summary>
        /// Caller-supplied mode string, passed unchanged to _vm.SaveHandle when OK is pressed.
        /// </summary>
        String flag = "";

        /// <summary>
        ///FCheckOutWindow 初始化
        /// </summary>
        /// <param name="orderRelaModel"></param>
        public FCheckOutWindow(OrderRelaModel orderRelaModel, string Flag)
        {
            InitializeComponent();
            // Owning the dialog by the main window keeps it in front of that window and ties its
            // lifetime to it.
            this.Owner = System.Windows.Application.Current.MainWindow;
            // Mouse clicks anywhere in the window are routed to the hit test that detects the help
            // image.
            this.MouseLeftButtonDown += new MouseButtonEventHandler(RadWindow_MouseLeftButtonDown);
            this.KeyDown += new System.Windows.Input.KeyEventHandler(Window_KeyDown);
            // Stored for BtnOk_Click; the constructor does not use it in any other way.
            flag = Flag;
            this.RelaCode = orderRelaModel._rela_code;
            // Room charge is disabled when the order has no room number, unless _main_mark is "1".
            // For example, an empty _room_no with _main_mark "0" disables it, while the same order
            // with "1" keeps it enabled.
            if (string.IsNullOrEmpty(orderRelaModel.UOrder._room_no) && orderRelaModel._main_mark != "1")
            {
                this.BtnRoomCharge.IsEnabled = false;
            }
            // The view model must exist before the orderType test below, since orderType is read
            // from it.
            this._vm = new FCheckOutVM(orderRelaModel);
            this.DataContext = this._vm;

            // For orderType "6" these six buttons are disabled, which leaves the minibar,
            // collection, red-flush, delete, OK and close actions available.
            if (_vm.orderType == "6")
            {
                this.BtnPayDeposit.IsEnabled = false;
                this.BtnRoomCharge.IsEnabled = false;
                this.BtnRefund.IsEnabled = false;
                this.BtnGua.IsEnabled = false;
                this.BtnFree.IsEnabled = false;
                this.BtnOther.IsEnabled = false;
            }
        }

        #region Window KeyDown
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // This checks the live keyboard state rather than e.Key, so any key press while F1 is
            // held also opens help.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                HelpAction();
            }
        }
        #endregion

        #region 窗体关闭右上角帮助编辑
        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Takes the click position relative to the sender so the hit test below starts from
            // the point actually clicked.
            Point point = e.GetPosition(sender as UIElement);
            VisualTreeHelper.HitTest(this, null, result =>
            {
                if (result.VisualHit is Image)
                {
                    Image img = result.VisualHit as Image;
                    if (img.Name == "helpBtn")
                    {
                        HelpAction();
                    }
                }
                // Returning Stop after the first result means only the topmost visual under the
                // cursor is examined; an Image named helpBtn hidden beneath another element does
                // not trigger help.
                return HitTestResultBehavior.Stop;
            }, new PointHitTestParameters(point));
        }

        /// <summary>
        /// 帮助弹出框显示的方法
        /// </summary>
        private void HelpAction()
        {
            var path = AppDomain.CurrentDomain.BaseDirectory;
            // Opens a fixed topic of the .chm help file in the application base directory through
            // the Windows Forms help API, with no parent control.
            Help.ShowHelp(null, path + "金天鹅帮助手册.chm", HelpNavigator.Topic, "订单.html#7.4.1.3"); 
        }//窗体关闭右上角帮助编辑
        #endregion

        #region 结账功能按钮区

        /// <summary>
        /// 确定按钮
        /// </summary>
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Orders of type "6" are saved without checking the balance, and the window closes
            // only when SaveHandle returns true.
            if (_vm.orderType == "6")
            {
                if (_vm.SaveHandle(flag))
                {
                    this.Close();
                }
            }
            else
            {
                // Other orders need Ye to have a value equal to exactly 0; a null or nonzero Ye
                // shows the unbalanced-account message and keeps the window open.
                if (_vm.SelectOrders.UOrder.Ye.HasValue && _vm.SelectOrders.UOrder.Ye == 0 && _vm.SelectOrders.UOrder.Ye.HasValue)
                {
                    if (_vm.SaveHandle(flag))
                    {
                        this.Close();
                    }
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                    {
                        Message = "账务未平"
                    });
                }
            }
        }

        /// <summary>
        ///关闭按钮
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        ///付订金按钮事件
        /// </summary>
        private void BtnPayDeposit_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0024))
            {
                return;
            }
            if (_vm != null)
            {
                // If _vm were null, Accountsorder would keep whatever value an earlier handler
                // left in it.
                Accountsorder = _vm.Statistical;
            }

            // The "1" and 0 arguments select the mode of the deposit window; the same
            // Accountsorder instance is passed so its Ye can be read back after the dialog closes.
            PayDepositWindow paydeposit = new PayDepositWindow(Accountsorder, _vm.AddAccountsList, "1",0);

            paydeposit.ShowDialog();

            // Disye is the absolute balance shown to the user; the sign only picks the label. For
            // example, Ye = -80 gives Disye 80 and the amount-due label, Ye = 30 gives 30 and the
            // refund label, and Ye = 0 leaves the label as it was.
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }

        /// <summary>
        ///小酒水按钮事件
        /// </summary>
        private void BtnMinibars_Click(object sender, RoutedEventArgs e)
        {
            // The minibar action has no permission check, unlike most other function buttons.
            if (_vm != null)
            {
                Accountsorder = _vm.Statistical;
            }

            MinibarsWindow minibars = new MinibarsWindow(Accountsorder, _vm.AddAccountsList, "1");
            minibars.ShowDialog();

            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }

        /// <summary>
        ///房费按钮事件
        /// </summary>
        private void BtnRoomCharge_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0025))
            {
                return;
            }
            if (_vm != null)
            {
                Accountsorder = _vm.Statistical;
            }
            // The room-charge window receives the order's _price through PayDeposit, overwriting
            // any earlier value in that field.
            Accountsorder.PayDeposit = Accountsorder._price;

            RoomChargeWindow roomcharge = new RoomChargeWindow(Accountsorder, _vm.AddAccountsList, "1");
            roomcharge.ShowDialog();

            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }

        /// <summary>
        ///收款按钮事件
        /// </summary>
        private void BtnCollection_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0026))
            {
                return;
            }

            // A snapshot of the account list taken before the dialog opens, so its length can be
            // compared afterwards.
            ObservableCollection<Accounts> oldAccountsList = new ObservableCollection<Accounts>();

            if (_vm != null)
            {
                Accountsorder = _vm.Statistical;
                // The amount offered for collection is the negated balance. For example, Ye = -150
                // gives SelectedAccountsBlance 150, and Ye = 40 gives -40.
                Accountsorder.SelectedAccountsBlance = new decimal(0) - Accountsorder.Ye;
                Accountsorder.FCheckOutOrderNo = _vm.fCheckOrderRela._order_no;
                Accountsorder._hotelcode = User.GetUser()._hotel_code;
                this.addHAccounts = _vm.AddHAccounts;
                
                // ToList copies the items first, so the snapshot holds the entries present before
                // the dialog and does not grow with later additions.
                _vm.AddAccountsList.ToList().ForEach(x =>
                {
                    oldAccountsList.Add(x);
                });
            }

            CollectionWindow CollectionWindow = new CollectionWindow(Accountsorder, this.addHAccounts, _vm.AddAccountsList, "2");

            CollectionWindow.ShowDialog();

            // The accounts are reloaded from the view model only when the dialog added no entries
            // to the list and Accountsorder.IsVerifyPassword is set; when entries were added, the
            // list the dialog changed is kept as it is.
            if (_vm.AddAccountsList.Count() == oldAccountsList.Count() &&
                Accountsorder.IsVerifyPassword)  //根据是否验证了权限，判断是否刷新账条
            {
                _vm.RefreshAccount(1);
            }

            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }

        /// <summary>
        ///退款按钮事件
        /// </summary>
        private void BtnRefund_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0027))
            {
                return;
            }

            ObservableCollection<Accounts> oldAccountsList = new ObservableCollection<Accounts>();

            if (_vm != null)
            {
                Accountsorder = _vm.Statistical;
                this.addHAccounts = _vm.AddHAccounts;
                Accountsorder.FCheckOutOrderNo = _vm.fCheckOrderRela._order_no;
                // The refund window gets the relation code and order number through Accountsorder
                // rather than through constructor arguments.
                Accountsorder.RelaCode = RelaCode;
                _vm.AddAccountsList.ToList().ForEach(x =>
                {
                    oldAccountsList.Add(x);
                });
            }

            RefundManageWindow refund = new RefundManageWindow(Accountsorder, _vm.AddAccountsList, "2");

            refund.ShowDialog();

            // The same refresh rule as in collection applies: an unchanged count together with
            // IsVerifyPassword reloads the accounts through RefreshAccount(1).
            if (_vm.AddAccountsList.Count() == oldAccountsList.Count() &&
                Accountsorder.IsVerifyPassword)  //根据是否验证了权限，判断是否刷新账条
            {
                _vm.RefreshAccount(1);
            }

            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }

        }

        /// <summary>
        ///挂账按钮事件
        /// </summary>
        private void BtnGua_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0028))
            {
                return;
            }

            if (_vm != null)
            {
                Accountsorder = _vm.Statistical;
                // Same negation as in collection: the amount to charge to an account is 0 minus
                // Ye.
                Accountsorder.SelectedAccountsBlance = new decimal(0) - Accountsorder.Ye;
                this.addHAccounts = _vm.AddHAccounts;
            }

            String cr = Accountsorder._name;
            // The final constructor argument is 1 when _name equals this fixed string and 0
            // otherwise; the two branches are identical apart from that argument.
            if (cr == "非在住客")
            {
                GuaWindow guaWindow = new GuaWindow(Accountsorder, this.addHAccounts, _vm.AddAccountsList, "1", 1);
                guaWindow.ShowDialog();
                // Only a closeflag of "1" copies the chosen accNo into both
                // Accountsorder._unit_acc_no and the view model's AddHAccounts._custom_acc_no; any
                // other value leaves both unchanged.
                if (guaWindow.closeflag == "1")
                {
                    Accountsorder._unit_acc_no = guaWindow.accNo;
                    _vm.AddHAccounts._custom_acc_no = Accountsorder._unit_acc_no;
                }
            }
            else
            {
                GuaWindow guaWindow = new GuaWindow(Accountsorder, this.addHAccounts, _vm.AddAccountsList, "1", 0);
                guaWindow.ShowDialog();
                if (guaWindow.closeflag == "1")
                {
                    Accountsorder._unit_acc_no = guaWindow.accNo;
                    _vm.AddHAccounts._custom_acc_no = Accountsorder._unit_acc_no;
                }
            }

            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }

        /// <summary>
        ///红冲按钮事件
        /// </summary>
        private void BtnRich_Click(object sender, RoutedEventArgs e)
        {

            if (!User.VerifyAuthority(Constants.TSQX0013))
            {
                return;
            }
            if (_vm != null)
            {
                Accountsorder = _vm.Statistical;
                this.addHAccounts = _vm.AddHAccounts;
                // The entry to reverse is whatever row the view model currently reports as
                // selected.
                accounts = this._vm.SelectAccounts;
                //支付宝交款无法冲调
                if (accounts._business_type == Constants.YYXM_JS_SK_AliCreditIn)
                {
                    // Each early return in this block also skips the balance refresh at the end of
                    // the handler.
                    return;
                }
                //减免金额红冲
                if (accounts._business_type == Constants.YYXM_SR_XF_KFB)
                {
                    // Some business types need an extra permission on top of TSQX0013; lacking it
                    // ends the handler without a message.
                    if (!User.VerifyAuthority(Constants.TSQX0014))
                        return;
                }
                //支付金额红冲
                if (accounts._business_type == Constants.YYXM_SR_FF_QRZ || accounts._business_type == Constants.YYXM_SR_FF_BRZ ||
                    accounts._business_type == Constants.YYXM_SR_FF_ZD || accounts._business_type == Constants.YYXM_SR_FF_FFZK || accounts._business_type == Constants.YYXM_SR_FF_JCF)
                {
                    if (!User.VerifyAuthority(Constants.TSQX0015))
                        return;
                }
                //转账金额红冲
                if (accounts._business_type == Constants.YYXM_JS_YJ_XJ || accounts._business_type == Constants.YYXM_JS_YJ_YHK ||
                   accounts._business_type == Constants.YYXM_JS_YJ_HYDB || accounts._business_type == Constants.YYXM_JS_YJ_YSQ)
                {
                    if (!User.VerifyAuthority(Constants.TSQX0016))
                        return;
                }
                if (accounts._business_type == "YW-JS-GZ-THIRD")
                {

                    return;

                }

            }
            // A null business type means no usable entry is selected, so the user is asked to pick
            // one.
            if (accounts._business_type == null)
            {
                Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs()
                {
                    Message = "请先选择被冲调账务"
                });
                return;
            }
            else if (accounts._acc_attr != null && !accounts._acc_attr.Equals("4")
                      && !accounts._acc_attr.Equals("0") && (accounts._id.HasValue && !accounts._id.Equals("") &&
                      accounts._business_type != "YW-JS-GZ-THIRD"))
            {
                //支付宝收款和后续的excel导入款支付宝款项，不允许冲调。
                if (accounts._business_type == "YW-JS-SK-AliPay" || accounts._business_type == "YW-JS-YJ-AliPay" ||
                    accounts._business_type == "YW-JS-DJ-AliPay")
                {
                    Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs()
                    {
                        Message = "支付宝收款暂不允许冲调"
                    });
                }
                else if (accounts._business_type == "YW-JS-SK-WXinPay" || accounts._business_type == "YW-JS-YJ-WXinPay" ||
                    accounts._business_type == "YW-JS-DJ-WXinPay")
                {
                    Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs()
                    {
                        Message = "微信收款暂不允许冲调"
                    });
                }
                else if (accounts._business_type == "YW-JS-TK-AliPay")
                {
                    Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs()
                    {
                        Message = "支付宝退款暂不允许冲调"
                    });
                }
                else if (accounts._business_type == "YW-JS-TK-WeChatPay")
                {
                    Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs()
                    {
                        Message = "微信退款暂不允许冲调"
                    });
                }
                //拆分、转移、拼账账务不允许冲调
                else if (!String.IsNullOrEmpty(accounts._split_state) ||
                     !String.IsNullOrEmpty(accounts._merge_state) || !String.IsNullOrEmpty(accounts._transfer_state))
                {
                    Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs()
                    {
                        Message = "该数据不能冲调"
                    });
                }
                else
                {
                    // The reversal dialog receives the selected entry as well as the shared
                    // summary and account list.
                    RichWindow richwindow = new RichWindow(Accountsorder, this.addHAccounts, accounts, _vm.AddAccountsList, "1");
                    richwindow.ShowDialog();
                }
            }
            else
            {
                Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs()
                {
                    Message = "该数据不能冲调"
                });
            }


            // Reached after every message branch too, so the balance is refreshed even when no
            // reversal took place.
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }

        /// <summary>
        ///免单按钮事件
        /// </summary>
        private void BtnFree_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0020))
            {
                return;
            }
            if (_vm != null)
            {
                Accountsorder = _vm.Statistical;
                this.addHAccounts = _vm.AddHAccounts;
            }

            // Opens the waiver window with the shared summary, the extra account record and the
            // account list, then refreshes the balance after it closes.
            FreeWindow free = new FreeWindow(Accountsorder, this.addHAccounts, _vm.AddAccountsList, "1");
            free.ShowDialog();

            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));

            if (Accountsorder.Ye > 0)
            {
                _vm.LabelText = "应退：";
            }
            else if (Accountsorder.Ye < 0)
            {
                _vm.LabelText = "应收:";
            }
        }

        /// <summary>
        ///其它按钮事件
        /// </summary>
        private void BtnOther_Click(object sender, RoutedEventArgs e)
        {
            // Like the minibar button, this action runs without a permission check.
            if (_vm != null)
            {
                Accountsorder = _vm.Statistical;
                this.addHAccounts = _vm.AddHAccounts;
            }

            OtherWindow other = new OtherWindow(Accountsorder, this.addHAccounts, _vm.AddAccountsList, "1");
            other.ShowDialog();

            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));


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

        #region GridView事件

        /// <summary>
        ///DataGrid删除按钮事件
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Falls back to the DataContext when the field is null, so the handler can still use a
            // view model bound from elsewhere.
            if (_vm == null)
            {
                _vm = this.DataContext as FCheckOutVM;
            }
            // Deletion works on the row selected in DataGrid2; with no selection nothing happens.
            Accounts am=DataGrid2.SelectedItem as Accounts;
            if (am == null)
            {
                return;
            }
            if (_vm != null)
            {
                // The selected entry and the order are passed to the view model's delete command,
                // and the summary is read again afterwards so the balance below reflects the
                // deletion.
                _vm.DeleteCommand(am, _vm.SelectOrders.UOrder);
                Accountsorder = _vm.Statistical;
            }

            // This uses Accountsorder, which is re-read from the view model after the delete.
            _vm.Disye = Math.Abs(Convert.ToDecimal(Accountsorder.Ye));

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


        private void RadWindow_Closed(object sender, WindowClosedEventArgs e)
        {
            // The view model's cancel logic runs first, then the base class Close is called.
            _vm.CancelHandle();
            base.Close();
        }
    }
}
