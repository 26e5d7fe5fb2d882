/*
 * Shows the accounts of one guest order, a linked-room group or a team in a WPF window, and lets
 * the user post deposits, charges, collections, refunds, adjustments and other entries, check out,
 * and print bills and slips. The constructor builds an AccountsProcessVm from the
 * RoomMaxStateModel, binds it as DataContext and disables buttons by role permission and entry
 * type. Most posting handlers follow one sequence: SetAccountsorder fills the shared Accountsorder
 * field, a modal dialog receives it, and afterwards the window closes if the view model's order
 * became IsOut, or the view model refreshes if the dialog set IsVerifyPassword. The print handlers
 * merge the selected accounts with related accounts fetched through HotelConnect, total and group
 * them, and pass a print model to CommonPrintNew. A Messenger notification with a fixed text
 * closes the window and disposes the view model.
 */
using Common;
using Common.CommBusiness;
using Common.Control;
using Common.Event;
using Common.Utils;
using GalaSoft.MvvmLight.Messaging;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using Reception.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// AccountsProcessAdvancedWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AccountsProcessAdvancedWindow
    {
        /// <summary>
        /// Created in the constructor from the RoomMaxStateModel; the selection handler reads it
        /// back from DataContext if it is ever null.
        /// </summary>
        private AccountsProcessVm _vm;
        /// <summary>
        /// Order object passed to every child dialog and print routine. SetAccountsorder either
        /// copies values into this object or replaces it with the view model's current order. In
        /// the second case, changes made here by dialogs or by the room-charge handler land
        /// directly on _vm.AccountsOrders.
        /// </summary>
        public AccountsOrder Accountsorder = new AccountsOrder();
        /// <summary>
        /// Most posting handlers take this from _vm.AddHAccounts before opening a dialog. The
        /// checkout handler gives it a fresh THAccounts instead.
        /// </summary>
        public THAccounts addHAccounts;
        /// <summary>
        /// The account row picked for adjustment in BtnRich_Click. It is copied from
        /// _vm.SelectAccounts only when the view model exists.
        /// </summary>
        public Accounts accounts;
        /// <summary>
        /// Set only in BtnGoInvoic_Click from _vm.MaxStateModel and handed to GoInvoicWindow. The
        /// model passed to the constructor is not kept here.
        /// </summary>
        public RoomMaxStateModel _maxmodel;
        /// <summary>
        /// 1 is the default and allows normal work. 0 turns most operation buttons off in the
        /// constructor and stops the selection handler from re-enabling the check-out button.
        /// </summary>
        public int EntryType;
        /// <summary>
        /// Set by SetAccountsorder to 1 when a linked-room order is built from the "全部订单" row, and
        /// to 0 for any other linked-room row. The check-in print uses 1 to choose the linked-room
        /// slip.
        /// </summary>
        public int AlRoomType;
        /// <summary>
        /// Room-code text built by SetRoomCodeList, either a quoted, comma-joined list or a single
        /// plain room code.
        /// </summary>
        public string roomCodeListStr;

        /// <summary>
        /// entryType defaults to 1. Passing 0 opens the window with posting, checkout and print
        /// buttons disabled.
        /// </summary>
        public AccountsProcessAdvancedWindow(RoomMaxStateModel _maxModel, int entryType = 1)
        {
            InitializeComponent();
            // Registration is keyed by this exact notification text. When it arrives, the window
            // is closed first and then the view model is disposed.
            Messenger.Default.Register<NotificationMessage>(this, nm =>
            {
                if (nm.Notification.Equals("关闭AccountsProcessAdvancedWindow窗口"))
                {
                    Close();
                    _vm.Dispose();
                }
            });

            // EntryType must be assigned before the checks below that read it.
            EntryType = entryType;
            Owner = Application.Current.MainWindow;
            MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            KeyDown += Window_KeyDown;
            // The view model has to exist before SetRoomCodeList, because that method reads
            // _vm.groupMark and _vm.AccountsOrdersList.
            _vm = new AccountsProcessVm(_maxModel);
            SetRoomCodeList(_maxModel);
            DataContext = _vm;
            //若无权限
            if (!User.VerifyRolePerm(Constants.TSQX0024)) BtnPayDeposit.IsEnabled = false;
            // Each permission check only switches a button off and never on. A user without rights
            // sees the button greyed out rather than refused on click.
            if (!User.VerifyRolePerm(Constants.TSQX0018)) BtnMinibars.IsEnabled = false;
            if (!User.VerifyRolePerm(Constants.TSQX0025)) BtnRoomCharge.IsEnabled = false;
            if (!User.VerifyRolePerm(Constants.TSQX0026)) BtnCollection.IsEnabled = false;
            if (!User.VerifyRolePerm(Constants.TSQX0027)) BtnRefund.IsEnabled = false;
            if (!User.VerifyRolePerm(Constants.TSQX0028)) BtnGua.IsEnabled = false;
            if (!User.VerifyRolePerm(Constants.TSQX0029)) BtnGoInvoic.IsEnabled = false;
            if (!User.VerifyRolePerm(Constants.TSQX0010)) BtnOut.IsEnabled = false;

            // Runs after the permission checks, so entry type 0 disables these buttons whatever
            // the user's rights are. BtnMinibars is not in this list and stays governed by its
            // permission alone.
            if (EntryType == 0)
            {
                BtnPayDeposit.IsEnabled = false;
                BtnRoomCharge.IsEnabled = false;
                BtnCollection.IsEnabled = false;
                BtnRefund.IsEnabled = false;
                BtnGua.IsEnabled = false;
                BtnFree.IsEnabled = false;
                BtnOther.IsEnabled = false;
                BtnGoInvoic.IsEnabled = false;
                BtnOut.IsEnabled = false;
                BtnPrint.IsEnabled = false;
            }
        }

        /// <summary>
        /// Uses Keyboard.IsKeyDown rather than e.Key. F1 therefore opens help whenever it is held
        /// down at the time any key event reaches the window.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.F1))
            {
                HelpAction();
            }
        }

        /// <summary>
        /// For a linked-room group (groupMark "1") this wraps every non-blank room code in single
        /// quotes and joins them. For example, rooms R1 and R2 give 'R1','R2', and no usable codes
        /// gives ''. Any other order uses the model's single room code unquoted.
        /// </summary>
        private void SetRoomCodeList(RoomMaxStateModel _model)
        {
            if (this._vm.groupMark == "1")
            {
                List<string> roomCodeList = new List<string>();
                // Blank or whitespace room codes are skipped, so summary rows without a room do
                // not add empty entries to the list.
                this._vm.AccountsOrdersList.ToList().ForEach(x=>
                {
                    if (!string.IsNullOrWhiteSpace(x._room_code))
                    {
                        roomCodeList.Add(x._room_code);
                    }
                });
                this.roomCodeListStr = "'" + string.Join("','", roomCodeList.ToArray()) + "'";
            }
            else
            {
                this.roomCodeListStr = _model._room_code;
            }
        }

        /// <summary>
        ///     窗体左上点击单击左键事件
        /// </summary>
        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Hit-tests at the click point. The callback returns Stop after the first result, so
            // only the topmost visual is checked, and only an Image named helpBtn opens help.
            var p = e.GetPosition(sender as UIElement);
            VisualTreeHelper.HitTest(this, null, result =>
            {
                if (result.VisualHit is Image)
                {
                    var imageClicked = result.VisualHit as Image;
                    if (imageClicked.Name == "helpBtn")
                        HelpAction();
                }
                return HitTestResultBehavior.Stop;
            }, new PointHitTestParameters(p));
        }

        /// <summary>
        /// 帮助事件
        /// </summary>
        private void HelpAction()
        {
            // Opens the compiled help file in the application's base directory at a fixed topic,
            // through the Windows Forms help API with no parent control.
            var dirPath = AppDomain.CurrentDomain.BaseDirectory;
            System.Windows.Forms.Help.ShowHelp(null, dirPath+"金天鹅帮助手册.chm",
                System.Windows.Forms.HelpNavigator.Topic, "入住.html#7.3.4.0");
        }

        /// <summary>
        /// Switches the info panels, the text of the check-out button and the op control to match
        /// the kind of row chosen, then loads that row's accounts. Two special row names are
        /// handled: "团队总账务" is the team total and "全部订单" is all orders; any other row is a single
        /// guest order.
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            if (_vm == null)
                _vm = DataContext as AccountsProcessVm;

            AccountsOrder accountsOrder = null;
            // Only the first newly selected item is used. A change that only deselects has no
            // added items and returns with the panels unchanged.
            if (e.AddedItems.Count > 0)
                accountsOrder = e.AddedItems.First() as AccountsOrder;
            if (accountsOrder == null)
                return;
            if (accountsOrder._name.Equals("团队总账务")||accountsOrder._name.Equals("全部订单"))
            {
                if(accountsOrder._name.Equals("团队总账务"))
                {
                    // The team-total row always shows the team panel and the team-exit label "退团".
                    // The check-out button is re-enabled only when the window was opened with
                    // entry type 1.
                    teamInfoView.Visibility = Visibility.Visible;
                    clientInfoView.Visibility = Visibility.Collapsed;
                    BtnOut.Content = "退团";
                    op.IsEnabled = true;
                    if (EntryType == 1)
                    {
                        BtnOut.IsEnabled = true;
                    }
                }
                else if(accountsOrder._name.Equals("全部订单"))
                {
                    // For the all-orders row, GroupMark "1" (linked rooms) shows the guest panel
                    // with the room check-out label, and GroupMark "2" (team) shows the team panel
                    // with op disabled. This branch leaves BtnOut.IsEnabled as it was.
                    if(accountsOrder.GroupMark == "1")
                    {
                        teamInfoView.Visibility = Visibility.Collapsed;
                        clientInfoView.Visibility = Visibility.Visible;
                        BtnOut.Content = "退房";
                        op.IsEnabled = true;
                    }
                    else if(accountsOrder.GroupMark == "2")
                    {
                        teamInfoView.Visibility = Visibility.Visible;
                        clientInfoView.Visibility = Visibility.Collapsed;
                        BtnOut.Content = "退团";
                        op.IsEnabled = false;
                    }
                }
            }
            else
            {
                // Ordinary guest rows always show the room check-out label and the guest panel. As
                // with the team total, the button is re-enabled only for entry type 1.
                BtnOut.Content = "退房";
                op.IsEnabled = true;
                if (EntryType == 1)
                {
                    BtnOut.IsEnabled = true;
                }
                teamInfoView.Visibility = Visibility.Collapsed;
                clientInfoView.Visibility = Visibility.Visible;
            }
            if (_vm != null)
            {
                DataGrid1.ScrollIntoView(accountsOrder);
                // _cancel_auto is set to "no" on the row before the view model queries it, so the
                // query sees that flag on every selection. The pager is hidden after the query.
                accountsOrder._cancel_auto = "no";
                _vm.QueryBySelectOrder(accountsOrder);
                DataPager1.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Prepares Accountsorder for a dialog or print. The case is chosen from the GroupMark of
        /// the first entry in the order list. For linked rooms ("1") the values are copied, so
        /// Accountsorder is a separate object. For any other mark, Accountsorder becomes the view
        /// model's current order object itself. In every case the balance of the currently selected
        /// account rows is stored on it last.
        /// </summary>
        private void SetAccountsorder()
        {
            //复制未锁定的orderNo,RoomNo
            if (_vm.AccountsOrdersList.FirstOrDefault().GroupMark == "1")
            {
                //判断是否全部订单刷新
                if (_vm.AccountsOrders._name == "全部订单")
                {
                    // When the all-orders row is current, all properties are first copied from
                    // list entry 0 (that row). The order number, room and guest fields are then
                    // overwritten from entry 1, so dialogs and prints get the first real room's
                    // identity together with the summary's other values. This path expects the
                    // list to hold at least two entries.
                    AlRoomType = 1;
                    DeepCopyHelper.CopyPropertiesValue(_vm.AccountsOrdersList[0], Accountsorder);
                    Accountsorder._order_no = _vm.AccountsOrdersList[1]._order_no;
                    Accountsorder._room_no = _vm.AccountsOrdersList[1]._room_no;
                    Accountsorder._room_code = _vm.AccountsOrdersList[1]._room_code;
                    Accountsorder._archives_no = _vm.AccountsOrdersList[1]._archives_no;
                    Accountsorder._member_acc_no = _vm.AccountsOrdersList[1]._member_acc_no;
                    Accountsorder._name = _vm.AccountsOrdersList[1]._name;
                    Accountsorder._cred_no = _vm.AccountsOrdersList[1]._cred_no;
                    Accountsorder._standard_type = _vm.AccountsOrdersList[1]._standard_type;
                    Accountsorder._address = _vm.AccountsOrdersList[1]._address;
                    Accountsorder._price = _vm.AccountsOrdersList[1]._price;
                    Accountsorder._check_in_time = _vm.AccountsOrdersList[1]._check_in_time;
                    Accountsorder._due_check_out_time = _vm.AccountsOrdersList[1]._due_check_out_time;
                    Accountsorder._remark = _vm.AccountsOrdersList[1]._remark;
                    Accountsorder._market_type = _vm.AccountsOrdersList[1]._market_type;
                    Accountsorder.Uname = _vm.AccountsOrdersList[1].Uname;
                    Accountsorder.MediName = _vm.AccountsOrdersList[1].MediName;
                    Accountsorder.CardNo = _vm.AccountsOrdersList[1].CardNo;
                }
                else
                {
                    AlRoomType = 0;
                    // Any other linked-room row is copied whole, and AlRoomType 0 keeps the
                    // check-in print on the single-order path.
                    DeepCopyHelper.CopyPropertiesValue(_vm.AccountsOrders, Accountsorder);
                }
            }
            else
            {
                // A plain assignment, not a copy, so later writes to Accountsorder change
                // _vm.AccountsOrders directly.
                Accountsorder = _vm.AccountsOrders;
            }
            //获取选中账务集合余额
            Accountsorder.SelectedAccountsBlance =
               _vm.GetSelectedAccoutsBalance(_vm.SelectedAccountsItems.ToList()).Ye;
        }

        /// <summary>
        /// The deposit dialog receives the shared order and an empty account collection. The view
        /// model refreshes only if the dialog set IsVerifyPassword on that order.
        /// </summary>
        private void BtnPayDeposit_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
                SetAccountsorder();
            var payDeposit = new PayDepositWindow(Accountsorder, new ObservableCollection<Accounts>());
            payDeposit.ShowDialog();
            if (_vm != null)
            {
                if (Accountsorder.IsVerifyPassword)
                    _vm.Refresh();
            }
        }

        private void BtnMinibars_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
                SetAccountsorder();
            var minibars = new MinibarsWindow(Accountsorder, new ObservableCollection<Accounts>());
            minibars.ShowDialog();
            if (_vm != null)
            {
                if (Accountsorder.IsVerifyPassword)
                    _vm.Refresh();
            }
        }

        private void BtnRoomCharge_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
                SetAccountsorder();

            // For a team (GroupMark "2") the team-total row is charged at price 0 with PayDeposit
            // 0, and team member rows leave PayDeposit untouched. For every other group mark,
            // PayDeposit is set to the order's room price. Because Accountsorder is the view
            // model's object for non-linked orders, setting _price to 0 also changes the view
            // model's order.
            if (_vm.AccountsOrdersList.FirstOrDefault().GroupMark == "2")
            {
                if (_vm.AccountsOrders._name == "团队总账务")
                {
                    Accountsorder._price = 0;
                    Accountsorder.PayDeposit = Accountsorder._price;
                }
            }
            else
            {
                Accountsorder.PayDeposit = Accountsorder._price;
            }

            var roomCharge = new RoomChargeWindow(Accountsorder, new ObservableCollection<Accounts>())
            {
                Owner = Application.Current.MainWindow
            };
            roomCharge.ShowDialog();
            if (_vm != null)
            {
                if (Accountsorder.IsVerifyPassword)
                    _vm.Refresh();
            }
        }

        /// <summary>
        /// Same dialog sequence as the deposit handler, with the AddHAccounts template and a "*"
        /// argument passed to CollectionWindow.
        /// </summary>
        private void BtnCollection_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                SetAccountsorder();
            }
            var collection = new CollectionWindow(Accountsorder, addHAccounts, new ObservableCollection<Accounts>(), "*");
            collection.ShowDialog();
            // The dialog may have checked the order out. In that case the window closes at once
            // and skips the refresh.
            if (_vm.AccountsOrders.IsOut)
            {
                Close();
                return;
            }
            if (_vm != null)
            {
                if (Accountsorder.IsVerifyPassword)
                    _vm.Refresh();
            }
            else
            {
                PopOutWnd();
            }
        }

        /// <summary>
        /// 退押金
        /// </summary>
        private void BtnRefund_Click(object sender, RoutedEventArgs e)
        {
            // Opens the deposit-refund dialog with the shared order and an empty account
            // collection. The close-on-IsOut and refresh-on-IsVerifyPassword steps then follow, as
            // in the collection handler.
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                SetAccountsorder();
            }
            var refundManage = new RefundManageWindow(Accountsorder, new ObservableCollection<Accounts>(), "");
            refundManage.ShowDialog();
            if (_vm.AccountsOrders.IsOut)
            {
                Close();
                return;
            }
            if (_vm != null)
            {
                if (Accountsorder.IsVerifyPassword)
                {
                    _vm.Refresh();
                }
            }
            else
            {
                PopOutWnd();
            }
        }

        private void BtnGua_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                SetAccountsorder();
            }
            // The order state is re-checked through the view model before the dialog opens. A
            // status change shows a message and stops the handler.
            if (!_vm.GetOrderCanRichOrGua())
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "订单状态已改变,无法操作" });
                return;
            }
            var payDeposit = new GuaWindow(Accountsorder, addHAccounts, new ObservableCollection<Accounts>());
            payDeposit.ShowDialog();
            // A closeflag of "1" means the dialog chose an account. Its number is written to the
            // view model's order and to the AddHAccounts template, so later postings in this
            // window use it.
            if (payDeposit.closeflag == "1")
            {
                _vm.AccountsOrders._unit_acc_no = payDeposit.accNo;
                _vm.AddHAccounts._custom_acc_no = _vm.AccountsOrders._unit_acc_no;
            }
            if (_vm.AccountsOrders.IsOut)
            {
                Close();
                return;
            }
            if (_vm != null)
            {
                if (Accountsorder.IsVerifyPassword)
                    _vm.Refresh();
            }
            else
            {
                PopOutWnd();
            }
        }

        private void PopOutWnd()
        {
        }

        /// <summary>
        /// Reverses or adjusts one selected account row. The checks run in this order: base
        /// permission, order state, a selected row, extra permissions by business type group, then
        /// refusals for rows that may not be adjusted. Only after all of them pass does RichWindow
        /// open.
        /// </summary>
        private void BtnRich_Click(object sender, RoutedEventArgs e)
        {
            if(!User.VerifyAuthority(Constants.TSQX0013))
            {
                return;
            }
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                // The order-state check runs before SetAccountsorder, so a changed order stops the
                // handler before the shared order is prepared.
                if (!_vm.GetOrderCanRichOrGua())
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "订单状态已改变,无法操作" });
                    return;
                }
                SetAccountsorder();
                if (_vm.SelectAccounts == null)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请先选择被冲调账务" });
                    return;
                }
                accounts = _vm.SelectAccounts;
                if (accounts._business_type == Constants.YYXM_SR_XF_KFB)//客房吧特性
                {
                    if (!User.VerifyAuthority(Constants.TSQX0014))
                    {
                        return;
                    }
                }
                if (accounts._business_type == Constants.YYXM_SR_FF_QRZ || accounts._business_type == Constants.YYXM_SR_FF_BRZ ||
                    accounts._business_type == Constants.YYXM_SR_FF_ZD || accounts._business_type == Constants.YYXM_SR_FF_FFZK
                    || accounts._business_type == Constants.YYXM_SR_FF_JCF)//协议单位特性
                {
                    
                    if (!User.VerifyAuthority(Constants.TSQX0015))
                    {
                        return;
                    }
                }
                // Deposit business types (cash, bank card, member and the YSQ type) need their own
                // permission on top of the base one.
                if (accounts._business_type == Constants.YYXM_JS_YJ_XJ || accounts._business_type == Constants.YYXM_JS_YJ_YHK || accounts._business_type == Constants.YYXM_JS_YJ_HYDB || accounts._business_type == Constants.YYXM_JS_YJ_YSQ)
                {
                    if (!User.VerifyAuthority(Constants.TSQX0016))
                    {
                        return;
                    }
                }
            }
            if (accounts._business_type == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请先选择被冲调账务" });
                return;
            }

            // Rows with no attribute, attribute "4" or "0", no id, or the third-party GZ type are
            // refused. These checks are on string values, so an empty _id string also counts as
            // missing.
            if (accounts._acc_attr == null || accounts._acc_attr.Equals("4") || accounts._acc_attr.Equals("0") || accounts._id == null || accounts._id.Equals("") || accounts._business_type == "YW-JS-GZ-THIRD")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "该数据不能冲调" });
                return;
            }
            // Alipay and WeChat collections, deposits, prepayments and refunds are refused by
            // exact business-type codes in this block and the next three blocks.
            if (accounts._business_type == "YW-JS-SK-AliPay" || accounts._business_type == "YW-JS-YJ-AliPay" || accounts._business_type == "YW-JS-DJ-AliPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "支付宝收款暂不允许冲调" });
                return;
            }
            if (accounts._business_type == "YW-JS-SK-WXinPay" || accounts._business_type == "YW-JS-YJ-WXinPay" || accounts._business_type == "YW-JS-DJ-WXinPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "微信收款暂不允许冲调" });
                return;
                
            }
            if (accounts._business_type == "YW-JS-TK-AliPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "支付宝退款暂不允许冲调" });
                return;

            }
            if (accounts._business_type == "YW-JS-TK-WeChatPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "微信退款暂不允许冲调" });
                return;

            }

            // A row that already has any split, merge or transfer state set cannot be adjusted.
            if (!string.IsNullOrEmpty(accounts._split_state) ||
                !string.IsNullOrEmpty(accounts._merge_state) ||
                !string.IsNullOrEmpty(accounts._transfer_state))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "该数据不能冲调" });
                return;
            }

            
                // RichWindow receives the shared order, the AddHAccounts template, the chosen row
                // and an empty collection. The view model refreshes only if the dialog set
                // IsVerifyPassword.
                var richWindow = new RichWindow(Accountsorder, addHAccounts, accounts,
                    new ObservableCollection<Accounts>());
                richWindow.ShowDialog();
                if (_vm != null)
                {
                    if (Accountsorder.IsVerifyPassword)
                        _vm.Refresh();

                }

           
        }

        private void BtnFree_Click(object sender, RoutedEventArgs e)
        {
            // Needs permission TSQX0020 through VerifyAuthority before anything else runs. The
            // rest follows the same sequence as the collection handler.
            if (!User.VerifyAuthority(Constants.TSQX0020))
            {
                return;
            }
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                SetAccountsorder();
            }
            var freeWindow = new FreeWindow(Accountsorder, addHAccounts, new ObservableCollection<Accounts>());
            freeWindow.ShowDialog();
            if (_vm.AccountsOrders.IsOut)
            {
                Close();
                return;
            }
            if (_vm != null)
            {
                if (Accountsorder.IsVerifyPassword)
                {
                    _vm.Refresh();
                }
            }
            else
            {
                PopOutWnd();
            }
        }
        private void BtnOther_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                SetAccountsorder();
            }
            // OtherWindow receives an empty string as its last argument. The close-on-IsOut and
            // refresh-on-IsVerifyPassword steps then follow, as for the other posting dialogs.
            var other = new OtherWindow(Accountsorder, addHAccounts, new ObservableCollection<Accounts>(), "");
            other.ShowDialog();
            if (_vm.AccountsOrders.IsOut)
            {
                Close();
                return;
            }
            if (_vm != null)
            {
                if (Accountsorder.IsVerifyPassword)
                {
                    _vm.Refresh();
                }
            }
            else
            {
                PopOutWnd();
            }
        }

        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            // The print button is expected to hold a Grid as its content. Clicking it toggles the
            // Popup children of that Grid, which hold the print choices.
            var button = sender as Button;
            var grid = button.Content as Grid;
            SetNotEditable(grid.Children);
        }

        /// <summary>
        /// Toggles IsOpen on every Popup among the given children, so one click opens a closed
        /// popup and the next closes it. Non-popup children are ignored.
        /// </summary>
        private void SetNotEditable(UIElementCollection uiControls)
        {
            Popup tip;
            foreach (UIElement u in uiControls)
            {
                if (u is Popup)
                {
                    tip = (Popup)u;
                    if (tip.IsOpen == false)
                        tip.IsOpen = true;
                    else
                        tip.IsOpen = false;
                }
            }
        }

        //走结账按钮
        private void BtnGoInvoic_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                // Checkout posts through a new, empty THAccounts rather than the view model's
                // template, and takes MaxStateModel for the checkout dialog.
                addHAccounts = new THAccounts();
                _maxmodel = _vm.MaxStateModel;
                SetAccountsorder();
            }

            // Looks up the room by the order's room code and the current hotel. When the
            // housekeeping setting check returns true, the room's service state must be
            // "ROOM_CHK_OK", or checkout is refused.
            TRRoom troom = RoomConnect.SearchRRoom(new TRRoom { _room_code = Accountsorder._room_code, _hotel_code = User.GetHotel()._hotel_code }).FirstOrDefault();
            if (HousekeepSetControl.SearchHouseSet())
            {
                if (troom._room_service_state_code != "ROOM_CHK_OK")
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "该房间是非OK状态,不允许走结退房!" });
                    return;
                }
            }

            // A set _room_manage_state means a single order. A room fee (Ff) of 0 or null then
            // needs permission TSQX0021, and state "1" refuses checkout.
            if (!string.IsNullOrEmpty(Accountsorder._room_manage_state))
            {
                if (Accountsorder.Ff == 0 || Accountsorder.Ff == null)
                {
                    if (!User.VerifyAuthority(Constants.TSQX0021))
                    {
                        return;
                    }
                }
                if (Accountsorder._room_manage_state == "1")
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "该房间房管,不允许走结退房!" });
                    return;
                }
            }
            else
            {
                // With no state on the shared order, every order in the list is scanned, and any
                // one with state "1" refuses checkout.
                foreach (var accountOrders in _vm.AccountsOrdersList)
                {
                    if (accountOrders._room_manage_state == "1")
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "该房间房管,不允许走结退房!" });
                        return;
                    }
                }
                // Room fees are summed over all orders, with null counted as 0. For example, fees
                // 0, null and 0 total 0, so permission TSQX0021 is needed; fees 120 and null total
                // 120, so no extra check runs.
                decimal u_totlalff = 0;
                _vm.AccountsOrdersList.ToList().ForEach(x =>
                {
                    u_totlalff += x.Ff == null ? 0 : (decimal)x.Ff;
                });
                if (u_totlalff == 0 && !User.VerifyAuthority(Constants.TSQX0021))
                {
                    return;
                }
            }
            var goinvoic = new GoInvoicWindow(Accountsorder, addHAccounts,_maxmodel);
            goinvoic.ShowDialog();
            // The window closes only if the checkout dialog set IsVerifyPassword on the shared
            // order.
            if (Accountsorder.IsVerifyPassword)
                Close();
        }

        /// <summary>
        /// 退房
        /// </summary>
        private void BtnOut_Click(object sender, RoutedEventArgs e)
        {
            // Needs the same permission that gates the button in the constructor, checked again at
            // click time.
            if(!User.VerifyAuthority(Constants.TSQX0010))
            {
                return;
            }
            // The room-fee check applies only when the button shows the room check-out label. When
            // the selection handler has set the team-exit label, control goes straight to SaveOut.
            if (BtnOut.Content.ToString() == "退房")
            {
                if (_vm.AccountsOrders.GroupMark == "1")
                {
                    // For linked rooms, room fees are summed over every order with null as 0, and
                    // a total of 0 needs permission TSQX0021. Other orders check only the current
                    // order's fee.
                    decimal u_totlalff = 0;
                    _vm.AccountsOrdersList.ToList().ForEach(x=> 
                    {
                        u_totlalff += x.Ff == null ? 0 : (decimal)x.Ff;
                    });
                    if (u_totlalff == 0)
                    {
                        if (!User.VerifyAuthority(Constants.TSQX0021))
                        {
                            return;
                        }
                    }
                }
                else
                {
                    if (_vm.AccountsOrders.Ff == 0 || _vm.AccountsOrders.Ff == null)
                    {
                        if (!User.VerifyAuthority(Constants.TSQX0021))
                        {
                            return;
                        }
                    }
                }
                
            }
            _vm.SaveOut();
        }

        /// <summary>
        /// 打印明细账单
        /// </summary>
        private void BtnPrintAccountDetile_Click(object sender, RoutedEventArgs e)
        {
            PrintMXZD();
        }

        /// <summary>
        /// Builds and prints the detailed bill for the selected account rows plus the related rows
        /// fetched for them. The printed lines come from the rows before CommIsPrintChongTiao is
        /// applied, while the totals and grouped receipts come from its result.
        /// </summary>
        private void PrintMXZD()
        {
            if (_vm.SelectedAccountsItems.Count <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请先选择账务再打印!" });

                return;
            }

            //选中账务添加本订单账务
            SetAccountsorder();
            var order = Accountsorder;
            var booking = User.GetHotel();
            var hUser = User.GetUser();

            TUMember uMember;
            // A member record is fetched only when the order carries a member account number.
            // Otherwise an empty TUMember keeps the member-balance fields below from reading a
            // null.
            if (string.IsNullOrWhiteSpace(order._member_acc_no))
                uMember = new TUMember();
            else
                uMember = UserConnect.SearchUMember(new TUMember { _acc_no = order._member_acc_no }).FirstOrDefault();

            var businessname = (string)null;
            decimal othertotal = 0m;
            DetailBillPrintModelS detailBillPrintModelS;
            // The print model starts from the hotel's "MXZD" template, and the header fields are
            // then filled in from the order.
            detailBillPrintModelS = HotelConnect.GetBillDetailsDataSourceByFJ(null, Common.User.GetUser()._hotel_code, "MXZD");
            List<Accounts> list = _vm.SelectedAccountsItems.ToList();

            detailBillPrintModelS.BillNo = order._order_no;
            detailBillPrintModelS.OrderProperty = businessname;
            detailBillPrintModelS.ClientName = order._name;
            detailBillPrintModelS.RoomNo = order._room_no;
            detailBillPrintModelS.Price = order._price == null ? "" : order._price.Value + "";
            detailBillPrintModelS.Arrival = order._check_in_time == null ? null : order._check_in_time.Value.ToString("yyyy-MM-dd HH:mm");
            detailBillPrintModelS.Departure = order._due_check_out_time == null ? null : order._due_check_out_time.Value.ToString("yyyy-MM-dd HH:mm");
            // Only one of Customer, Mediation, Company and the card fields is filled, chosen by
            // the order's market type. The others stay null.
            detailBillPrintModelS.Customer = order._market_type == Constants.KYSK ? order._name : null;
            detailBillPrintModelS.Mediation = order._market_type == Constants.KYZJ ? order.MediName : null;
            detailBillPrintModelS.Company = order._market_type == Constants.KYDW ? order.Uname : null;
            detailBillPrintModelS.CardID = order._market_type == Constants.KYHY ? order.CardNo : null;
            // The card type name comes from the member type lookup and is used only for the member
            // market type.
            detailBillPrintModelS.CardType = order._market_type == Constants.KYHY ? UserConnect.SearchUMemberType(new TUMemberType { _type_code = uMember._member_type }).FirstOrDefault()._type_name : null;
            detailBillPrintModelS.BillNo = order._order_no;

            detailBillPrintModelS.VipCardBalance = order._market_type == Constants.KYHY ? uMember._consume_money == null ? "0" : uMember._consume_money.Value + "" : null;
            detailBillPrintModelS.AvailablePoints = order._market_type == Constants.KYHY ? uMember._remain_point == null ? "0" : uMember._remain_point.Value + "" : null;
            detailBillPrintModelS.Cashier = hUser._name;
            detailBillPrintModelS.BookTel = booking._reserve_tel;
            detailBillPrintModelS.Address = booking._address;

            var billInfoLists = new List<BillInfoS>();

            // For the team-total row of a team, the group name replaces the order name as client
            // and customer.
            if (order._name == "团队总账务" && order.GroupMark == "2")
            {
                detailBillPrintModelS.ClientName = order.GroupName;
                detailBillPrintModelS.Customer = order.GroupName;
            }
            var dateId = new List<string>();
            List<string> orderNoList = new List<string>();
            // The _custom_acc_no of each selected row is collected as a key for fetching related
            // rows together with the order's RelaCode.
            list.ForEach(a =>
            {
                orderNoList.Add(a._custom_acc_no);
            });
            // One print line is made per selected row, leaving out the YW-JS-GZ-GFC type. Income
            // types (YW-SR) fill SRPayment and settlement types (YW-JS) fill JSPayment. Each row
            // id is added to DataID.
            list.Where(x => x._business_type != "YW-JS-GZ-GFC")
                    .ToList().ForEach(a =>
                        {
                            var billInfo = new BillInfoS
                            {
                                BusinessDetails = a._business_detail,
                                BusinessItem = a.BusinessName,
                                Count = a._num.ToString(),
                                Money = a._money.ToString(),
                                Operator = a._creater,
                                RoomNo = a._room_no,
                                Time = a._consume_time.Value.ToString(),
                            };
                            if (a._business_type.Contains("YW-SR"))
                            {
                                billInfo.SRPayment = a._money;
                            }
                            if (a._business_type.Contains("YW-JS"))
                            {
                                billInfo.JSPayment = a._money;
                            }
                            billInfoLists.Add(billInfo);
                            dateId.Add(a._id.ToString());
                        });
            var relatedordersList = HotelConnect.GetBillDetailsDataSourceBySelect(order.RelaCode, orderNoList);
            var settement = HotelConnect.SearchHSettlement(new THSettlement());
            relatedordersList.List.ToList().ForEach(a =>
            {
                // For related rows, the item name is taken from the settlement whose _code matches
                // the business type. Without a match, the row's own BusinessName is used.
                var t = settement.FirstOrDefault(x => x._code == a._business_type);
                var billInfo = new BillInfoS
                {
                    BusinessDetails = a._business_detail,
                    BusinessItem = t != null ? t._name : a.BusinessName,
                    Count = a._num.ToString(),
                    Money = a._money.ToString(),
                    Operator = a._creater,
                    RoomNo = a._room_no,
                    Time = a._consume_time.Value.ToString(),
                };
                if (a._business_type.Contains("YW-SR"))
                {
                    billInfo.SRPayment = a._money;
                }
                if (a._business_type.Contains("YW-JS"))
                {
                    billInfo.JSPayment = a._money;
                }
                billInfoLists.Add(billInfo);
                dateId.Add(a._id.ToString());
            });

            List<Accounts> relatedOrders = new List<Accounts>();
            // The rows used for totals are the selected rows without GFC plus every related row. A
            // copy is made so that the filter below can return a new list.
            relatedOrders = list.Where(x => x._business_type != "YW-JS-GZ-GFC").ToList();
            relatedOrders.AddRange(relatedordersList.List);
            List<Accounts> relatedorders1 = new List<Accounts>(relatedOrders);

            // The printed price becomes the money of the first positive room-fee row (YW-SR-FF-)
            // that has a room number. When no such row exists, the order's price set above stays.
            var roomDebiter = relatedorders1.FirstOrDefault(x => !string.IsNullOrEmpty(x._room_no) && x._money > 0 && x._business_type.Contains("YW-SR-FF-"));
            if (roomDebiter != null)
                detailBillPrintModelS.Price = roomDebiter._money.ToString();

            // Totals are computed only after this filter, so consumption, receipts and other
            // totals use its result.
            relatedorders1 = CommIsPrintChongTiao.IsPrintChongTiao(relatedorders1);
            
            // Zxf and Zsk are written onto the shared order, which for non-linked orders is the
            // view model's own object.
            AccountStatistics _AccountStatistics = _vm.GetSelectedAccoutsBalance(relatedorders1);
            order.Zxf = _AccountStatistics.Zxf;
            order.Zsk = _AccountStatistics.Zsk;
            //计算其他消费
            relatedorders1.Where(x => x._business_type == "YW-JS-GZ-GFR" || x._business_type == "YW-JS-GZ-GRC" || x._business_type == "YW-JS-GZ-THIRD").
                ToList().ForEach(a =>
                {

                    othertotal += (decimal)a._money;

                });
            // Rows are grouped by business type and detail, with a count and a money sum. For
            // example, two rows of one deposit type and detail with 100 and 200 become one group
            // with money 300.
            var groupbybusuiness = relatedorders1.GroupBy(x => new { x._business_type, x._business_detail }).Select(h => new
            {
                businessDetail = h.Key._business_detail,
                business = h.Key._business_type,
                count = h.Count(),
                money = h.Sum(l => l._money)
            }).ToList();

            groupbybusuiness.ForEach(a =>
            {
                if (a.business.Contains("YW-JS"))
                {
                    // A settlement group is appended as "detail:money," unless it is one of the
                    // listed GZ or deposit types or a refund type.
                    if (!"YW-JS-YJ-HYDB".Equals(a.business) && !"YW-JS-YJ-YSQ".Equals(a.business) && !"YW-JS-GZ-THIRD".Equals(a.business)
                        && !"YW-JS-GZ-GFC".Equals(a.business) && !"YW-JS-GZ-GFC".Equals(a.business) && !"YW-JS-GZ-GRC".Equals(a.business)
                        && !a.business.Contains("YW-JS-TK"))
                    {
                        detailBillPrintModelS.TotalReceiptsDetails += a.businessDetail + ":" + a.money.Value + ",";
                    }
                    // Refund types are left out of the first test and added here, so each refund
                    // appears once in the receipts text.
                    if (a.business.Contains("YW-JS-TK"))
                    {
                        detailBillPrintModelS.TotalReceiptsDetails += a.businessDetail + ":" + a.money.Value + ",";
                    }
                }
                else if (a.business == "YW-JS-GZ-GFR" || a.business == "YW-JS-GZ-GRC" || a.business == "YW-JS-GZ-THIRD")
                {
                    detailBillPrintModelS.OtherTotalDetails += a.businessDetail + ":" + a.money.Value + ",";

                }
            });

            // The balance printed is the selected rows' balance stored by SetAccountsorder, while
            // consumption and receipts include the related rows.
            detailBillPrintModelS.OtherTotal = othertotal.ToString();
            detailBillPrintModelS.TotalConsumption = order.Zxf.Value.ToString();
            detailBillPrintModelS.TotalReceipts = order.Zsk.Value.ToString();
            detailBillPrintModelS.Balance = order.SelectedAccountsBlance.Value.ToString();
            detailBillPrintModelS.BillInfoList = billInfoLists.ToArray();
            detailBillPrintModelS.CanPrint = (int)CanPrint.Print;
            // DataID carries the ids of every printed line, from both the selected and the related
            // rows.
            detailBillPrintModelS.DataID = dateId.ToArray();

            CommonPrintNew.Print(detailBillPrintModelS,
                new DetailBillRendererNew());
        }

        /// <summary>
        /// 打印汇总账单
        /// </summary>
        private void Print_HZ(object sender, RoutedEventArgs e)
        {
            PrintHZZD(1);
        }

        /// <summary>
        /// 打印综合账单
        /// </summary>
        private void Print_ZH(object sender, RoutedEventArgs e)
        {
            PrintHZZD(2);
        }

        /// <summary>
        /// Builds and prints either the summary bill (flag 1) or the combined bill (flag 2) for the
        /// selected and related rows. Team-total orders and the per-room setting choose among the
        /// templates and renderers.
        /// </summary>
        private void PrintHZZD(int flag)
        {
            if (_vm.SelectedAccountsItems.Count <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请先选择账务再打印!" });

                return;
            }

            //选中账务添加本订单账务
            SetAccountsorder();
            var order = Accountsorder;
            var booking = User.GetHotel();
            var hUser = User.GetUser();

            TUMember uMember;
            // As in the detailed bill, a member is fetched only when a member account number is
            // present.
            if (string.IsNullOrWhiteSpace(order._member_acc_no))
                uMember = new TUMember();
            else
                uMember = UserConnect.SearchUMember(new TUMember { _acc_no = order._member_acc_no }).FirstOrDefault();

            List<BillInfoS> midbillInfoListS = new List<BillInfoS>();
            List<BillInfoS> billInfoListS = new List<BillInfoS>();

            var relatedNoList = new List<string>();

            THAccounts addHAccounts = new THAccounts();

            string OrderSocuce = null;

            #region 计算roomNoList
            string RoomNolist = null;
            string PriceList = null;
            decimal roommoney = 0;
            int roomCount = 0;
            decimal Xjtk = 0;
            decimal othertatol = 0m;

            // The team record for this RelaCode is read up front. The team-total branch uses its
            // in and out times as the arrival and departure.
            TUTeam team = UserConnect.SearchUTeam(new TUTeam { _rela_code = order.RelaCode }).FirstOrDefault();
            bool isTeamOrderGroup = false;
            // Linked rooms (GroupMark "1") label the source with the RelaCode. Room numbers and
            // prices are listed only when the order belongs to more than one relation, as
            // space-separated text such as "101 102 ".
            if (order.GroupMark == "1")
            {
                addHAccounts._rela_code = order.RelaCode;
                //统计联房账务中的消费和收款
                order.Zxf = 0;
                order.Zsk = 0;
                var self = new THAccounts();
                self._rela_code = order.RelaCode;
                HotelConnect.SelectHAccountsYuee(self).ToList().ForEach(
                    x =>
                    {
                        order.Zxf = order.Zxf + x.Zxf;
                        order.Zsk = order.Zsk + x.Zsk;
                    });
                OrderSocuce = "联房:" + order.RelaCode;
                ObservableCollection<OrderRelaModel> oRelaModels = UserConnect.SearchAllOrderRela(new TUOrder { _order_no = order._order_no });
                if (oRelaModels.Count > 1)
                {
                    oRelaModels.ToList().ForEach(x =>
                    {
                        RoomNolist = RoomNolist + x.RoomNumber + " ";
                        PriceList = PriceList + x.UOrder._price + " ";
                    });
                }
            }
            else if (order.GroupMark == "2")
            {   //团队账务
                // The team total with no room number is treated as the whole team. It sets
                // isTeamOrderGroup, which later picks the team templates and renderer.
                if (order._name == "团队总账务" && string.IsNullOrWhiteSpace(order._room_no))
                {
                    isTeamOrderGroup = true;
                    addHAccounts._rela_code = order.RelaCode;
                    order._check_in_time = team._in_time;
                    order._due_check_out_time = team._out_time;
                    //取房号
                    List<TUOrderRela> urList = UserConnect.SearchUOrderRela(new TUOrderRela { _rela_code = order.RelaCode }).ToList();
                    foreach (var item in urList)
                    {
                        // Relations with main mark "1" are skipped. Members in state "3" are read
                        // from current orders, and all others from history orders. Each adds "
                        // room" and " price" and increases roomCount, so two members give " 101
                        // 102" and a count of 2.
                        if (item._main_mark != "1")
                        {
                            if (item._in_state == "3")
                            {
                                var tUOrder = UserConnect.SearchUOrder(new TUOrder { _order_no = item._order_no }).First();
                                RoomNolist = RoomNolist + " " + tUOrder._room_no;
                                PriceList = PriceList + " " + tUOrder._price;
                                roomCount++;
                            }
                            else
                            {
                                var tUOrder = UserConnect.SearchUHistoryOrder(new TUHistoryOrder { _checkinno = item._order_no }).First();
                                RoomNolist = RoomNolist + " " + tUOrder._roomno;
                                PriceList = PriceList + " " + tUOrder._price;
                                roomCount++;
                            }

                        }
                    }
                }
                else
                {
                    // A team member row and any non-group order list only their own room number
                    // and price.
                    addHAccounts._no = order._order_no;
                    addHAccounts._rela_code = order.RelaCode;
                    RoomNolist = order._room_no;
                    PriceList = order._price.ToString();
                }
                OrderSocuce = "团队:" + order.RelaCode;
            }
            else
            {
                addHAccounts._no = order._order_no;
                addHAccounts._rela_code = order.RelaCode;
                RoomNolist = order._room_no;
                PriceList = order._price.ToString();
            }
            #endregion

            // The selected rows' _custom_acc_no values key the related-row query, the same as in
            // the detailed bill. The GFC type is again left out of the selected rows.
            var list = _vm.SelectedAccountsItems.ToList();
            var orderNoList = new List<string>();
            list.ForEach(a =>
            {
                orderNoList.Add(a._custom_acc_no);
            });
            var relatedordersList = HotelConnect.GetBillDetailsDataSourceBySelect(order.RelaCode, orderNoList);
            List<Accounts> relatedOrders = new List<Accounts>();
            relatedOrders = list.Where(x => x._business_type != "YW-JS-GZ-GFC").ToList();
            relatedOrders.AddRange(relatedordersList.List);

            AccountStatistics _AccountStatistics = _vm.GetSelectedAccoutsBalance(relatedOrders);
            order.Zxf = _AccountStatistics.Zxf;
            order.Zsk = _AccountStatistics.Zsk;
            string businessname = null;
            //计算其他消费
            relatedOrders.Where(x => x._business_type == "YW-JS-GZ-GFR" || x._business_type == "YW-JS-GZ-GRC" || x._business_type == "YW-JS-GZ-THIRD").
                ToList().ForEach(a =>
                {
                    othertatol += (decimal)a._money;
                });
            relatedOrders = CommIsPrintChongTiao.IsPrintChongTiao(relatedOrders);

            TeamSummarizingPrintModelS teamSummarizingPrintModelS = new TeamSummarizingPrintModelS();
            // The template code depends on the bill type and whether this is a whole-team print:
            // HZZD or TEAMHZZD for the summary bill, ZHZD or TEAMZHZD for the combined bill.
            if (flag == 1)
            {
                if (isTeamOrderGroup)
                {
                    teamSummarizingPrintModelS = HotelConnect.GetTeamSummarizingDataSource(null, Common.User.GetUser()._hotel_code, "TEAMHZZD");
                }
                else
                {
                    teamSummarizingPrintModelS = HotelConnect.GetTeamSummarizingDataSource(null, Common.User.GetUser()._hotel_code, "HZZD");
                }
            }
            else if (flag == 2)
            {
                if (isTeamOrderGroup)
                {
                    teamSummarizingPrintModelS = HotelConnect.GetTeamSummarizingDataSource(null, Common.User.GetUser()._hotel_code, "TEAMZHZD");
                }
                else
                {
                    teamSummarizingPrintModelS = HotelConnect.GetTeamSummarizingDataSource(null, Common.User.GetUser()._hotel_code, "ZHZD");
                }
            }

            // If the template comes back as not printable, the handler returns without any
            // message.
            if (teamSummarizingPrintModelS.CanPrint == (int)CanPrint.None)
            {
                return;
            }

            decimal mianfei = 0m;
            // Each row gets a printed item name: room fee (YW-SR-FF), goods (YW-SR-XF other than
            // PC), compensation (YW-SR-XF-PC), or its own BusinessName for anything else. At the
            // same time, room fees, cash refunds (YW-JS-TK-XJ) and deposit-type amounts (YW-JS-YJ)
            // are added up.
            relatedOrders.ForEach(a =>
            {
                if (a._business_type.Contains("YW-SR-FF"))
                {
                    businessname = "房费";
                    roommoney = roommoney + (decimal)a._money;
                }
                if (a._business_type.Contains("YW-SR-XF") && !a._business_type.Contains("YW-SR-XF-PC"))
                {
                    businessname = "商品";
                }
                if (a._business_type.Contains("YW-SR-XF-PC"))
                {
                    businessname = "赔偿";
                }
                if (a._business_type == "YW-JS-TK-XJ")
                {

                    Xjtk = Xjtk + (decimal)a._money;
                }
                if (!a._business_type.Contains("YW-SR-FF") && !a._business_type.Contains("YW-SR-XF"))
                {
                    businessname = a.BusinessName;
                }

                var billInfo = new BillInfoS
                {
                    RoomNo = a._room_no,
                    BusinessItem = businessname,
                    Count = a._num + "",
                    Payment = a._money,
                    Time = a._consume_time.Value.ToString("yyyy-MM-dd"),
                    Days = a._room_night_no == null ? 0 : (float)a._room_night_no
                };

                midbillInfoListS.Add(billInfo);

                relatedNoList.Add(a._id.ToString());

                if (a._business_type.Contains("YW-JS-YJ"))
                {
                    mianfei += (decimal)a._money;
                }
            });
            string customizedListType = LocalConfigProperties.GetLocalSettingCustomizedListType();
            bool isbutiandan = false;
            // The local setting "PrintBTD" turns on the per-room layout for the combined bill.
            if (customizedListType.Equals("PrintBTD"))
            {
                isbutiandan = true;
            }
            if (flag == 1)
            {
                // The summary bill has one line per day and item. For example, two room-fee rows
                // of 300 on the same day become one line with count 2 and payment 600.
                var groupbybusuiness = midbillInfoListS.GroupBy(x => new { x.Time, x.BusinessItem }).Select(h => new
                {
                    time = h.Key.Time,
                    business = h.Key.BusinessItem,
                    count = h.Count(),
                    money = h.Sum(l => l.Payment)
                }).ToList();
                groupbybusuiness.ForEach(a =>
                {
                    BillInfoS billInfo = new BillInfoS
                    {
                        BusinessItem = a.business,
                        Count = a.count + "",
                        Payment = a.money,
                        Time = a.time
                    };
                    billInfoListS.Add(billInfo);
                });
            }
            else if (flag == 2)
            {
                // The combined bill groups by item and sums the nights. Without the per-room
                // setting, or for a whole-team print, this is the list used.
                if (!isbutiandan || isTeamOrderGroup)
                {
                    var groupbybusuiness = midbillInfoListS.GroupBy(x => new { x.BusinessItem }).Select(h => new
                    {
                        business = h.Key.BusinessItem,
                        count = h.Count(),
                        money = h.Sum(l => l.Payment),
                        days = h.Sum(l => l.Days)
                    }).ToList();
                    groupbybusuiness.ForEach(a =>
                    {
                        BillInfoS billInfo = new BillInfoS
                        {
                            BusinessItem = a.business,
                            Count = a.count + "",
                            Payment = a.money,
                            Time = null,
                            Days = a.days
                        };
                        billInfoListS.Add(billInfo);
                    });
                }
                // With the per-room setting, lines are grouped by room and item. For a whole-team
                // print this list is added after the per-item list, so both appear.
                if (isbutiandan)
                {
                    var groupbybusuiness = midbillInfoListS.GroupBy(x => new { x.RoomNo, x.BusinessItem }).Select(h => new
                    {
                        roomno = h.Key.RoomNo,
                        business = h.Key.BusinessItem,
                        count = h.Count(),
                        money = h.Sum(l => l.Payment),
                        days = h.Sum(l => l.Days)
                    }).ToList();
                    groupbybusuiness.ForEach(a =>
                    {
                        BillInfoS billInfo = new BillInfoS
                        {
                            RoomNo = a.roomno,
                            BusinessItem = a.business,
                            Count = a.count + "",
                            Payment = a.money,
                            Time = null,
                            Days = a.days
                        };
                        billInfoListS.Add(billInfo);
                    });
                }
            }

            //团队公付
            teamSummarizingPrintModelS.PublicPay = order.GroupMark == "2" ? UserConnect.SearchUMaleModel(new TUMaleModel { _code = UserConnect.SearchUTeam(new TUTeam { _rela_code = order.RelaCode }).First()._male_code }).First()._name : null;
            teamSummarizingPrintModelS.TeamName = order._name;
            teamSummarizingPrintModelS.Arrival = order._check_in_time + "";
            teamSummarizingPrintModelS.Departure = order._due_check_out_time + "";
            teamSummarizingPrintModelS.ConsumeList = billInfoListS.ToArray();
            teamSummarizingPrintModelS.BillNo = order._order_no;
            teamSummarizingPrintModelS.RoomMoney = roommoney + "";

            teamSummarizingPrintModelS.Deposit = order.ExistDeposit + "";
            teamSummarizingPrintModelS.Invoice = Xjtk + "";
            teamSummarizingPrintModelS.GuaMoney = order.Medi + "";
            teamSummarizingPrintModelS.BookTel = booking._reserve_tel;
            teamSummarizingPrintModelS.Address = booking._address;
            teamSummarizingPrintModelS.Cashier = hUser._name;
            teamSummarizingPrintModelS.OrderSocuce = OrderSocuce;
            teamSummarizingPrintModelS.RoomCount = roomCount + "";
            // Total consumption is the summed room fees plus the order's Sp value, while total
            // receipts use the Zsk set from the filtered rows.
            teamSummarizingPrintModelS.TotalConsumption = (roommoney + order.Sp) + "";
            teamSummarizingPrintModelS.TotalReceipts = order.Zsk.Value + "";
            teamSummarizingPrintModelS.VipCardBalance = order._market_type == Constants.KYHY ? uMember._consume_money == null ? "0" : uMember._consume_money.Value + "" : null;
            teamSummarizingPrintModelS.AvailablePoints = order._market_type == Constants.KYHY ? uMember._remain_point == null ? "0" : uMember._remain_point.Value + "" : null;
            teamSummarizingPrintModelS.Customer = order._market_type == Constants.KYSK ? order._name : null;
            teamSummarizingPrintModelS.Mediation = order._market_type == Constants.KYZJ ? order.MediName : null;
            teamSummarizingPrintModelS.Company = order._market_type == Constants.KYDW ? order.Uname : null;
            teamSummarizingPrintModelS.CardID = order._market_type == Constants.KYHY ? order.CardNo : null;
            teamSummarizingPrintModelS.CardType = order._market_type == Constants.KYHY ? UserConnect.SearchUMemberType(new TUMemberType { _type_code = uMember._member_type }).FirstOrDefault()._type_name : null;

            teamSummarizingPrintModelS.RoomNoList = RoomNolist;
            teamSummarizingPrintModelS.Roomprice = order._price == null ? "" : ((decimal)order._price).ToString();
            teamSummarizingPrintModelS.OtherMoney = order.Sp.ToString();
            teamSummarizingPrintModelS.OutMoney = Xjtk + "";
            teamSummarizingPrintModelS.OtherTotal = othertatol + "";
            teamSummarizingPrintModelS.DataID = relatedNoList.ToArray();

            // The summary bill, and the combined bill without the per-room setting, print with the
            // team renderer for a whole-team order (after swapping in the group name) or with the
            // summarizing renderer otherwise.
            if (!isbutiandan || flag == 1)
            {
                if (isTeamOrderGroup)
                {
                    teamSummarizingPrintModelS.TeamName = order.GroupName;
                    teamSummarizingPrintModelS.Customer = order.GroupName;
                    CommonPrintNew.Print(teamSummarizingPrintModelS, new PrintDocument.DocumentRenderer.TeamSummarizingRendererNew());

                }
                else
                {
                    CommonPrintNew.Print(teamSummarizingPrintModelS, new PrintDocument.DocumentRenderer.SummarizingRendererNew());
                }
            }
            else
            {
                // For the per-room combined bill, receipts are replaced by the deposit-type total.
                // The price list and the current time are printed, and a fixed document name and
                // title are used.
                teamSummarizingPrintModelS.TotalReceipts = mianfei+"";
                // Customer is "团队总账务" only when the market type filled it with that order name. In
                // that case the group name is printed; otherwise the order name is printed.
                teamSummarizingPrintModelS.Customer = (teamSummarizingPrintModelS.Customer == "团队总账务" ) ? order.GroupName : order._name;
                teamSummarizingPrintModelS.Roomprice = PriceList;
                teamSummarizingPrintModelS.BillTime = DateTime.Now;
                teamSummarizingPrintModelS.InvoiceName = "旅客退房结账单";
                teamSummarizingPrintModelS.DocName = "SummaryByBusinessDoc";
                CommonPrintNew.Print(teamSummarizingPrintModelS, new PrintDocument.DocumentRenderer.SummarizingRendererNew());
            }

        }

        /// <summary>
        /// 打印押金
        /// </summary>
        private void ButtonPrintYj_OnClick(object sender, RoutedEventArgs e)
        {
            // Prints a deposit slip for the one account row selected in the view model. A row that
            // is not a deposit type gets a message instead.
            var accountseli = _vm.SelectAccounts;

            if (accountseli == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "没有任何押金账务！" });
                return;
            }
            if (accountseli._business_type.StartsWith(Constants.YYXM_JS_YJ))
            {
                var DepositPrintModelSOBJ = new DepositPrintModelS();

                // Print data is fetched by the row's id. For WeChat and Alipay payments, the row's
                // _custom_acc_no is shown as the transaction id; for other payments that field is
                // hidden.
                DepositPrintModelSOBJ = HotelConnect.GetDepositPrintDataSource(accountseli._id+"", Common.User.GetUser()._hotel_code, true);
                if (accountseli.PayName == "微信" || accountseli.PayName == "支付宝")
                {
                    DepositPrintModelSOBJ.TransactionId = accountseli._custom_acc_no;
                    DepositPrintModelSOBJ.TransactionVisibility = Visibility.Visible;
                }
                else
                {
                    DepositPrintModelSOBJ.TransactionVisibility = Visibility.Collapsed;
                }
                // An empty Deposit1 ends the handler without printing or a message. Otherwise the
                // amount is followed by its Chinese text form from MoneyToString.GetCnString.
                if (!string.IsNullOrEmpty(DepositPrintModelSOBJ.Deposit1))
                {
                    DepositPrintModelSOBJ.Deposit = DepositPrintModelSOBJ.Deposit1 +
                                                    MoneyToString.GetCnString(DepositPrintModelSOBJ.Deposit1);
                    DepositPrintModelSOBJ.IsPintDescribe = "押金单";

                    // Attribute "6" prints the extended-stay deposit title, and any other
                    // attribute prints the ordinary deposit title.
                    if ("6".Equals(accountseli._acc_attr))
                    {
                        DepositPrintModelSOBJ.InvoiceName = "续住押金单";
                    }
                    else
                    {
                        DepositPrintModelSOBJ.InvoiceName = "押金单";
                    }

                    DepositPrintModelSOBJ.CanPrint = (int)CanPrint.Print;
                    DepositPrintModelSOBJ.DataID = new List<string> { DepositPrintModelSOBJ.OrderNo }.ToArray();
                    CommonPrintNew.Print(DepositPrintModelSOBJ, new DepositRenderer());
                }
                else
                {
                    return;
                }
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请选中押金账务" });
            }
        }

        #region 支付宝支付
        private void BtnAliPay_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                SetAccountsorder();
            }
            // Same sequence as the collection handler, with an empty string as the dialog's last
            // argument.
            AliPayWindow aliPayWindow = new AliPayWindow(Accountsorder, addHAccounts, new ObservableCollection<Accounts>(), "");
            aliPayWindow.ShowDialog();
            if (_vm.AccountsOrders.IsOut)
            {
                Close();
                return;
            }
            if (_vm != null)
            {
                if (Accountsorder.IsVerifyPassword)
                    _vm.Refresh();
            }
            else
            {
                PopOutWnd();
            }
        }
        #endregion


        #region 微信支付

        private void BtnWXPay_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                SetAccountsorder();
            }
            // Same sequence as the Alipay handler, using the WeChat dialog.
            WXinWindow wXinWindow = new WXinWindow(Accountsorder,addHAccounts, new ObservableCollection<Accounts>(), "");
            wXinWindow.ShowDialog();
            if (_vm.AccountsOrders.IsOut)
            {
                Close();
                return;
            }
            if (_vm != null)
            {
                if (Accountsorder.IsVerifyPassword)
                    _vm.Refresh();
            }
            else
            {
                PopOutWnd();
            }
        }

        #endregion
        /// <summary>
        /// 打印入住单
        /// </summary>
        private void ButtonPrintRz_OnClick(object sender, RoutedEventArgs e)
        {
            // SetAccountsorder runs first because the checks below read AlRoomType, which it sets.
            // The first matching case prints and returns, in this order: team slip for a team's
            // total or team-name row, linked-room slip, team slip for the all-orders row, then the
            // single-guest slip.
            SetAccountsorder();
            var order = Accountsorder;
            var booking = User.GetHotel();
            var hUser = User.GetUser();

            TUMember uMember;
            if (string.IsNullOrWhiteSpace(order._member_acc_no))
                uMember = new TUMember();
            else
                uMember = UserConnect.SearchUMember(new TUMember { _acc_no = order._member_acc_no }).FirstOrDefault();

            if (order.GroupMark == "2")
            {
                // For a team, both the team-total row and a row named like the team print the team
                // check-in slip keyed by RelaCode.
                if (order._name == "团队总账务" || order._name == _vm.TeamInformation.TeamName)
                {
                    #region 团队入住单打印

                    CheckInPrintModelS teamCheckInPrintModel = new CheckInPrintModelS();
                    teamCheckInPrintModel = HotelConnect.GetCheckinTeamPrintDataSource(order.RelaCode, User.GetUser()._hotel_code, true);

                    teamCheckInPrintModel.IsPintDescribe = "团队入住单";

                    teamCheckInPrintModel.CanPrint = (int)CanPrint.Print;
                    teamCheckInPrintModel.DataID = new List<string> { teamCheckInPrintModel.OrderNo }.ToArray();
                    CommonPrintNew.Print(teamCheckInPrintModel, new TeamCheckInRenderer());
                    return;

                    #endregion
                }
            }
            // Linked rooms print the combined slip only when SetAccountsorder built the order from
            // the all-orders row. Other linked-room rows fall through to the single-guest slip.
            if (order.GroupMark == "1" && AlRoomType == 1)
            {
                #region 联房入住单打印

                CheckInPrintModelS teamCheckInPrintModel = new CheckInPrintModelS();

                teamCheckInPrintModel = HotelConnect.GetCheckinTogetherRoomPrintDataSource(order.RelaCode, User.GetUser()._hotel_code, true);

                teamCheckInPrintModel.IsPintDescribe = "联房入住单";
                teamCheckInPrintModel.CanPrint = (int)CanPrint.Print;
                teamCheckInPrintModel.DataID = new List<string> { teamCheckInPrintModel.OrderNo }.ToArray();
                CommonPrintNew.Print(teamCheckInPrintModel, new AlCheckInRenderer());
                
                return;

                #endregion
            }
            if (order._name == "全部订单") // 由全部订单刷新时，_name取不到“全部订单”
            {
                #region 团队入住单打印
                CheckInPrintModelS teamCheckInPrintModel = new CheckInPrintModelS();

                teamCheckInPrintModel = HotelConnect.GetCheckinTeamPrintDataSource(order.RelaCode, User.GetUser()._hotel_code, true);

                teamCheckInPrintModel.IsPintDescribe = "团队入住单";
                teamCheckInPrintModel.CanPrint = (int) CanPrint.Print;
                teamCheckInPrintModel.DataID = new List<string> { teamCheckInPrintModel.OrderNo }.ToArray();
                CommonPrintNew.Print(teamCheckInPrintModel, new TeamCheckInRenderer());
                return;
                #endregion
            }

            #region 个人入住单打印

            CheckInPrintModelS checkInPrintModelS = new CheckInPrintModelS();

            string checkInNo = order._order_no;
            // An order with no order number is printed by its RelaCode instead. DataID still
            // carries the order number as it stands.
            if (string.IsNullOrEmpty(order._order_no))
            {
                checkInNo = order.RelaCode;
            }
            checkInPrintModelS = HotelConnect.GetCheckinPrintDataSource(checkInNo,
                User.GetUser()._hotel_code, true);

            checkInPrintModelS.DataID = new List<string> {order._order_no}.ToArray();
            checkInPrintModelS.CanPrint = (int) CanPrint.Print;
            CommonPrintNew.Print(checkInPrintModelS, new CheckInRenderer());
            #endregion
        }

        #region 解除房管
        private void un_lockRoom(object sender, RoutedEventArgs e)
        {
            if(_vm!=null)
            {
                // Savehandle receives the prepared order, and its boolean result picks the success
                // or failure message. The view model refreshes in both cases.
                SetAccountsorder();
                if(_vm.Savehandle(Accountsorder))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "解除房管成功!" });
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "解除房管失败!" });
                }
                _vm.Refresh();
            }
        }
        #endregion

        #region 其他消费自动扣费开关
        private void Btn_MoveAutoCost(object sender, RoutedEventArgs e)
        {
            // The auto-charge switch is handled entirely by the view model's command.
            _vm.ExecMoveCommand();
        }
        #endregion
        private void dataPager1_PageChanged(object sender, PageChangedEventArgs e)
        {
            // Paging reloads the accounts through the view model.
            _vm.PageLoadingAcc();

        }

        #region 部分结账按钮事件
        private void BtnPart_Click(object sender, RoutedEventArgs e)
        {
            // Partial checkout opens only when the view model has account rows, and receives them
            // with the current order. The view model refreshes even when nothing was opened.
            if (_vm.ThAccountsList.Count > 0)
            {
                PartialCheckOut partialCheckOut
                    = new PartialCheckOut(_vm.ThAccountsList, _vm.AccountsOrders) { Owner = Application.Current.MainWindow };

                partialCheckOut.ShowDialog();
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "没有可以结账的账务!" });
            }
            _vm.Refresh();
        }
        #endregion
        #region 拆分账务
        private void SplitAcc_Click(object sender, RoutedEventArgs e)
        {
            // The split dialog works on the view model's account list. The view model refreshes
            // only when the dialog's view model reports isSure.
            SplitAccWindow split = new SplitAccWindow(_vm.ThAccountsList);
            split.Owner = Application.Current.MainWindow;
            split.ShowDialog();
            if (split._VM.isSure)
            {
                _vm.Refresh();
            }
        }
        #endregion
        #region 合并账务
        private void MergeAcc_Click(object sender, RoutedEventArgs e)
        {
            // Merging follows the same rule as splitting: refresh only when the dialog's view
            // model reports isSure.
            MergeAccWindow merge = new MergeAccWindow(_vm.ThAccountsList);
            merge.Owner = Application.Current.MainWindow;
            merge.ShowDialog();
            if (merge._VM.isSure)
            {
                _vm.Refresh();
            }
        }
        #endregion
        #region 转账账务
        private void TransferAcc_Click(object sender, RoutedEventArgs e)
        {
            // Transfer needs at least one account row, like partial checkout, and the view model
            // refreshes whether or not the dialog opened.
            if (_vm.ThAccountsList.Count > 0)
            {
                AccountsTransfer transfer
                    = new AccountsTransfer(_vm.ThAccountsList, _vm.AccountsOrders) { Owner = Application.Current.MainWindow };

                transfer.ShowDialog();
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "没有可以转账的账务!" });
            }
            _vm.Refresh();
        }
        #endregion
    }
}
