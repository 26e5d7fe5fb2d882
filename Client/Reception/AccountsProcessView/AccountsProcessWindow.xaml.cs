/*
 * Runs the account-processing dialog for a room, a joined-room group or a team. The constructor
 * builds an AccountsProcessVm from the room state and binds it. It then disables buttons the
 * user's role lacks, or, when opened with entry type 0, every action and print button. Selecting a
 * grid row tells the view model which order is current and swaps the team and guest panels. Each
 * money action first calls SetAccountsorder to fill the shared Accountsorder from the view model
 * and opens a child dialog on it. Afterwards the dialog's IsVerifyPassword flag and the view
 * model's IsOut flag decide whether the list is refreshed or the window closes. The print handlers
 * build detail-bill, combined-summary, deposit and check-in models from the selected rows plus
 * server lookups, then pass them to CommonPrintNew.Print.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Common;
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

namespace Reception.AccountsProcessView
{
    public partial class AccountsProcessWindow : RadWindow
    {
        /// <summary>
        /// View model created in the constructor and set as DataContext. The grid selection handler
        /// falls back to reading it from DataContext if it is still null when a selection arrives.
        /// </summary>
        private AccountsProcessVm _vm;
        /// <summary>
        /// Order object handed to every child dialog and print routine. SetAccountsorder refills it
        /// before each use. For a non-joined order it assigns the view model's AccountsOrders to
        /// this field rather than passing it through DeepCopyHelper, so dialog changes then act on
        /// the view model's own order object.
        /// </summary>
        public AccountsOrder Accountsorder = new AccountsOrder();
        /// <summary>
        /// Account-entry template passed to the collection, refund, on-account, reversal, discount,
        /// sundry and mobile-pay dialogs. Those handlers take it from the view model's
        /// AddHAccounts. Checkout is the exception and starts from a new empty THAccounts.
        /// </summary>
        public THAccounts addHAccounts;
        /// <summary>
        /// Account row chosen for reversal in BtnRich_Click, checked against the business-type and
        /// state rules there and then handed to RichWindow.
        /// </summary>
        public Accounts accounts;
        /// <summary>
        /// Room state handed to GoInvoicWindow; it is filled from the view model's MaxStateModel
        /// only inside the checkout handler.
        /// </summary>
        public RoomMaxStateModel _maxmodel;
        /// <summary>
        /// Read by the constructor and by the grid selection handler, which re-enables BtnOut only
        /// when this is 1, so a window opened with 0 keeps checkout disabled whatever row is
        /// picked.
        /// </summary>
        public int EntryType;
        /// <summary>
        /// Set by SetAccountsorder for joined rooms: 1 when the all-orders row is current, 0 when a
        /// single room in the group is current. ButtonPrintRz_OnClick prints the joined-room
        /// check-in form only when it is 1.
        /// </summary>
        public int AlRoomType;
        /// <summary>
        /// 房间号集（联房）
        /// </summary>
        public string roomCodeListStr;

        /// <summary>
        /// entryType defaults to 1. The order of steps matters here. SetRoomCodeList reads the view
        /// model's group mark and order list, so the view model must exist before it runs. The
        /// entry-type block runs after the role checks, so with entry type 0 it switches the listed
        /// buttons off whatever the role allows.
        /// </summary>
        public AccountsProcessWindow(Model.RoomMaxStateModel _maxModel, int entryType = 1)
        {
            InitializeComponent();

            // 关闭账务处理
            Messenger.Default.Register<NotificationMessage>(this, nm =>
            {
                // The window reacts to any sender broadcasting exactly this notification text; it
                // closes first and then disposes the view model.
                if (nm.Notification.Equals("关闭AccountsProcessWindow窗口"))
                {
                    Close();
                    _vm.Dispose();
                }
            });

            EntryType = entryType;//入口类型（1：账务维护页面进入 ； 0：首页进入)

            // Parents the dialog to the application's main window; the cast holds because a WPF
            // Window is a ContentControl.
            Owner = (ContentControl)Application.Current.MainWindow;

            // Left clicks are hit-tested so that a click on the image named helpBtn opens the help
            // file.
            MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;

            // Pressing F1 while the window has focus opens the same help topic.
            KeyDown += Window_KeyDown;

            _vm = new AccountsProcessVm(_maxModel);
            // Must follow the view model's construction, because the room-code list is read from
            // the orders it has already loaded.
            SetRoomCodeList(_maxModel);
            DataContext = _vm;

            // Each role check only ever disables a button; a button the user is allowed to use
            // keeps the state its markup gave it.
            if (!User.VerifyRolePerm(Constants.TSQX0024))
                BtnPayDeposit.IsEnabled = false;

            if (!User.VerifyRolePerm(Constants.TSQX0018))
                BtnMinibars.IsEnabled = false;

            if (!User.VerifyRolePerm(Constants.TSQX0025))
                BtnRoomCharge.IsEnabled = false;

            if (!User.VerifyRolePerm(Constants.TSQX0026))
                BtnCollection.IsEnabled = false;

            if (!User.VerifyRolePerm(Constants.TSQX0027))
                BtnRefund.IsEnabled = false;

            if (!User.VerifyRolePerm(Constants.TSQX0028))
                BtnGua.IsEnabled = false;

            if (!User.VerifyRolePerm(Constants.TSQX0029))
                BtnGoInvoic.IsEnabled = false;

            // Checkout permission TSQX0010 is asked for a second time, through VerifyAuthority,
            // when BtnOut is actually clicked.
            if (!User.VerifyRolePerm(Constants.TSQX0010))
                BtnOut.IsEnabled = false; //退房

            //如果是来首页调账目，一切按钮暂时不能操作
            if (EntryType == 0)
            {
                // These assignments come after the role checks, so opening with entry type 0
                // overrides whatever those checks left enabled.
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

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard.IsKeyDown reads the live key state rather than e.Key, so help also opens if
            // F1 is being held while some other key raises this event.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                string path = System.AppDomain.CurrentDomain.BaseDirectory;
                HelpAction();
            }
        }

        /// <summary>
        /// 联房绑定房间号
        /// </summary>
        /// <param name="_model"></param>
        private void SetRoomCodeList(Model.RoomMaxStateModel _model)
        {
            // groupMark "1" marks a joined-room order. In that case every non-blank room code in
            // the order list is quoted and joined. For example, codes A01 and A02 give
            // 'A01','A02', and a list with no codes gives two quote characters. Any other group
            // mark stores the model's single room code without quotes.
            if (_vm.groupMark == "1")
            {
                List<string> roomCodeList = new List<string>();
                _vm.AccountsOrdersList.ToList().ForEach(x =>
                {
                    if (!string.IsNullOrWhiteSpace(x._room_code))
                    {
                        roomCodeList.Add(x._room_code);
                    }
                });
                roomCodeListStr = "'" + string.Join("','", roomCodeList.ToArray()) + "'";
            }
            else
            {
                roomCodeListStr = _model._room_code;
            }
        }
        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The position is taken relative to the clicked element. Since the handler is attached
            // to this window, that is the window itself, matching the root passed to HitTest.
            Point mousePos = e.GetPosition(sender as UIElement);
            VisualTreeHelper.HitTest(this, null, func =>
           {
               // Only the topmost visual under the pointer is examined. The callback always
               // returns Stop, so a help image covered by another visual never matches.
               if (func.VisualHit is System.Windows.Controls.Image)
               {
                   System.Windows.Controls.Image img = func.VisualHit as System.Windows.Controls.Image;
                   if (img.Name == "helpBtn")
                   {
                       HelpAction();
                   }
               }
               return HitTestResultBehavior.Stop;
           }, new PointHitTestParameters(mousePos));
        }

        private void HelpAction()
        {
            string path = System.AppDomain.CurrentDomain.BaseDirectory;
            // Opens the CHM help file found in the application base directory, going straight to a
            // fixed topic through the Windows Forms help API.
            System.Windows.Forms.Help.ShowHelp(null, path + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "入住.html#7.3.4.0");
        }

        /// <summary>
        /// 右边列表DataGrid的选中事件，选择列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // Selection can fire before the constructor has assigned _vm, so the view model is
            // recovered from DataContext in that case.
            if (_vm == null)
                _vm = DataContext as AccountsProcessVm;

            AccountsOrder newItem = null;
            // Only the first newly added row is used. A selection change that adds nothing, such
            // as clearing the selection, returns before any panel changes.
            if (e.AddedItems.Count > 0)
            {
                newItem = e.AddedItems.First() as AccountsOrder;
            }
            if (newItem == null)
                return;

            // Two synthetic rows are recognised by their display name: the team master account and
            // the all-orders row. Any other row is treated as a single guest order with a room
            // checkout button.
            if (newItem._name.Equals("团队总账务") || newItem._name.Equals("全部订单"))
            {
                if (newItem._name.Equals("团队总账务"))
                {
                    // Team master row: show the team panel, relabel the checkout button for team
                    // checkout and enable op. Its enabled state is restored only for entry type 1.
                    teamInfoView.Visibility = Visibility.Visible;
                    clientInfoView.Visibility = Visibility.Collapsed;
                    BtnOut.Content = "退团";
                    op.IsEnabled = true;
                    if (EntryType == 1)//账务维护进入才可以编辑，首页进入的话，全部不能编辑
                        BtnOut.IsEnabled = true;
                }
                else if (newItem._name.Equals("全部订单"))
                {
                    // For the all-orders row, GroupMark picks the view. "1" (joined rooms) shows
                    // guest details with room checkout. "2" (team) shows team details and disables
                    // op. Neither branch touches BtnOut.IsEnabled.
                    if (newItem.GroupMark == "1")
                    {
                        teamInfoView.Visibility = Visibility.Collapsed;
                        clientInfoView.Visibility = Visibility.Visible;
                        BtnOut.Content = "退房";
                        op.IsEnabled = true;
                    }
                    else if (newItem.GroupMark == "2")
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
                // Ordinary room rows always show guest details and room checkout, with checkout
                // re-enabled only for entry type 1.
                BtnOut.Content = "退房";
                op.IsEnabled = true;
                if (EntryType == 1)
                    BtnOut.IsEnabled = true;     //账务维护进入才可以编辑，首页进入的话，全部不能编辑

                teamInfoView.Visibility = Visibility.Collapsed;
                clientInfoView.Visibility = Visibility.Visible;
            }

            //选中事件调用
            if (_vm != null)
            {
                // The row is brought into view and its _cancel_auto is set to "no" before
                // QueryBySelectOrder loads the order's accounts. The pager is hidden after that
                // query.
                DataGrid1.ScrollIntoView(newItem);
                newItem._cancel_auto = "no";
                _vm.QueryBySelectOrder(newItem);
                DataPager1.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 判断是否联房，分别设置委托账务处理界面AccountsOrders类
        /// </summary>
        private void SetAccountsorder()
        {
            // Joined rooms are detected from the GroupMark of the first row in the order list, not
            // of the current order. In that case the current order is passed into Accountsorder
            // through DeepCopyHelper.CopyPropertiesValue. Any other group assigns the view model's
            // current order itself.
            if (_vm.AccountsOrdersList.FirstOrDefault().GroupMark == "1")
            {
                if (_vm.AccountsOrders._name == "全部订单")
                {
                    AlRoomType = 1;

                    // With the all-orders row current, row 0 supplies the aggregate values and row
                    // 1 then overwrites the order, room and guest identity fields. Dialogs
                    // therefore receive a real room and order number; this step needs at least two
                    // rows in the list.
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
                    // A single room inside the joined group is current, so its values are passed
                    // through the copy helper into the shared object and AlRoomType marks it as
                    // not the all-orders view.
                    AlRoomType = 0;
                    DeepCopyHelper.CopyPropertiesValue(_vm.AccountsOrders, Accountsorder);
                }
            }
            else
            {
                Accountsorder = _vm.AccountsOrders;
            }

            // Stores the balance (Ye) of the account rows currently ticked in the grid. PrintMXZD
            // later prints this value as the bill balance.
            Accountsorder.SelectedAccountsBlance = _vm.GetSelectedAccoutsBalance(_vm.SelectedAccountsItems.ToList()).Ye;
        }

        /// <summary>
        /// 收预付款
        /// </summary>
        private void BtnPayDeposit_Click(object sender, RoutedEventArgs e)
        {
            // When _vm is null, SetAccountsorder is skipped and the dialog receives whatever
            // Accountsorder held before.
            if (_vm != null)
            {
                SetAccountsorder();
            }

            var payDepositWindow = new PayDepositWindow(Accountsorder, new ObservableCollection<Accounts>(), "", 0);
            payDepositWindow.ShowDialog();
            // The child dialog sets IsVerifyPassword on the shared order; the account list is
            // reloaded only when it did.
            if (_vm != null && Accountsorder.IsVerifyPassword) 
            {
                _vm.Refresh();
            }
        }

        /// <summary>
        /// 收小酒吧费
        /// </summary>
        private void BtnMinibars_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                SetAccountsorder();
            }

            var minibarsWindow = new MinibarsWindow(Accountsorder,
                new ObservableCollection<Accounts>(), "");
            minibarsWindow.ShowDialog();
            if (_vm != null && Accountsorder.IsVerifyPassword) 
            {
                _vm.Refresh();
            }
        }

        /// <summary>
        /// 收房费
        /// </summary>
        private void BtnRoomCharge_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                SetAccountsorder();
            }

            // For a team, the team master row gets price 0, and so PayDeposit 0, leaving the
            // charge dialog with no preset amount; a team room row keeps the PayDeposit it already
            // had. Other orders preset PayDeposit to the room price, so a price of 298 gives 298.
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

            // Unlike the other money dialogs, this one is parented to the application's main
            // window rather than left with its default owner.
            var roomChargeWindow = new RoomChargeWindow(Accountsorder, new ObservableCollection<Accounts>(), "")
            {
                Owner = (ContentControl)Application.Current.MainWindow,
            };
            roomChargeWindow.ShowDialog();
            if (_vm != null && Accountsorder.IsVerifyPassword) 
            {
                _vm.Refresh();
            }
        }

        /// <summary>
        /// 收款事件
        /// </summary>
        private void BtnCollection_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                SetAccountsorder();
            }

            var paymentWindow = new CollectionWindow(
                Accountsorder,
                addHAccounts,
                new ObservableCollection<Accounts>(), "*");
            paymentWindow.ShowDialog();

            // IsOut is read from the view model's current order, not from Accountsorder. For
            // non-joined orders the two are the same object, so a checkout finished inside the
            // dialog closes this window.
            if (_vm.AccountsOrders.IsOut)//判断是否退房成功
            {
                Close();
            }
            else
            {
                if (_vm != null && Accountsorder.IsVerifyPassword) 
                {
                    _vm.Refresh();
                }
                else
                {
                    PopOutWnd();
                }
            }
        }

        /// <summary>
        /// 退款
        /// </summary>
        private void BtnRefund_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                SetAccountsorder();
            }

            var refundManageWindow = new RefundManageWindow(
                Accountsorder,
                new ObservableCollection<Accounts>(), "");
            refundManageWindow.ShowDialog();

            // Refunds follow the same close, refresh or fall-through pattern as collections, keyed
            // on the view model order's IsOut flag.
            if (_vm.AccountsOrders.IsOut)//判断是否退房成功
            {
                Close();
            }
            else
            {
                if (_vm != null && Accountsorder.IsVerifyPassword) 
                {
                    _vm.Refresh();
                }
                else
                {
                    PopOutWnd();
                }
            }
        }

        /// <summary>
        /// 挂账
        /// </summary>
        private void BtnGua_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                SetAccountsorder();//转为旧类处理账务
            }

            // GetOrderCanRichOrGua rechecks the order's current state. If it changed, placing on
            // account stops with a message, after Accountsorder has already been prepared.
            if (!_vm.GetOrderCanRichOrGua())
            {
                EventHandlerArgs arg = new EventHandlerArgs();
                arg.Message = "订单状态已改变,无法操作";
                CustomShowMessage.ShowMessage(null, arg);
                return;
            }

            var guaWindow = new GuaWindow(Accountsorder, addHAccounts, new ObservableCollection<Accounts>(), "", 0);
            guaWindow.ShowDialog();

            // closeflag "1" means the dialog chose an account. Its number becomes the order's unit
            // account and also the entry template's customer account, so later entries from this
            // window go to it.
            if (guaWindow.closeflag == "1")
            {
                _vm.AccountsOrders._unit_acc_no = guaWindow.accNo;
                _vm.AddHAccounts._custom_acc_no = _vm.AccountsOrders._unit_acc_no;
            }

            if (_vm.AccountsOrders.IsOut)//判断是否退房成功
            {
                Close();
            }
            else
            {
                if (_vm != null && Accountsorder.IsVerifyPassword) 
                {
                    _vm.Refresh();
                }
                else
                {
                    PopOutWnd();
                }
            }
        }

        /// <summary>
        /// 是否弹出窗体
        /// </summary>
        private void PopOutWnd()
        {
            if (Accountsorder.Ye == 0 && Accountsorder.Ye != null)
            {
            }
        } 

        /// <summary>
        /// 冲调
        /// </summary>
        private void BtnRich_Click(object sender, RoutedEventArgs e)
        {
            // Each authority check in this handler simply returns when it fails. This first one
            // guards reversal as a whole, before any state or selection is examined.
            if (!User.VerifyAuthority(Constants.TSQX0013))
            {
                return;
            }

            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;

                // Here the order-state check runs before SetAccountsorder, whereas BtnGua_Click
                // prepares the order first.
                if (!_vm.GetOrderCanRichOrGua())
                {
                    EventHandlerArgs arg = new EventHandlerArgs();
                    arg.Message = "订单状态已改变,无法操作";
                    CustomShowMessage.ShowMessage(null, arg);
                    return;
                }

                SetAccountsorder();//转为旧类处理账务

                if (_vm.SelectAccounts == null)
                {
                    EventHandlerArgs arg = new EventHandlerArgs();
                    arg.Message = "请先选择被冲调账务";
                    CustomShowMessage.ShowMessage(null, arg);
                    return;
                }

                // Some business types need extra authority: the KFB consumption type needs
                // TSQX0014, the five FF room-fee types need TSQX0015, and the four YJ deposit
                // types need TSQX0016.
                accounts = _vm.SelectAccounts;//取账务

                if (accounts._business_type == Constants.YYXM_SR_XF_KFB
                    && !User.VerifyAuthority(Constants.TSQX0014))
                {
                    return;
                }

                if (accounts._business_type == Constants.YYXM_SR_FF_QRZ
                    || accounts._business_type == Constants.YYXM_SR_FF_BRZ
                    || accounts._business_type == Constants.YYXM_SR_FF_ZD
                    || accounts._business_type == Constants.YYXM_SR_FF_FFZK
                    || accounts._business_type == Constants.YYXM_SR_FF_JCF)
                {
                    if (!User.VerifyAuthority(Constants.TSQX0015)) return;
                }

                if (accounts._business_type == Constants.YYXM_JS_YJ_XJ
                    || accounts._business_type == Constants.YYXM_JS_YJ_YHK
                    || accounts._business_type == Constants.YYXM_JS_YJ_HYDB
                    || accounts._business_type == Constants.YYXM_JS_YJ_YSQ)
                {
                    if (!User.VerifyAuthority(Constants.TSQX0016)) return;
                }
            }

            // A selected row without a business type is treated the same as having nothing
            // selected.
            if (accounts._business_type == null)
            {
                EventHandlerArgs arg = new EventHandlerArgs();
                arg.Message = "请先选择被冲调账务";
                CustomShowMessage.ShowMessage(null, arg);
                return;
            }

            //选择账务合法性
            if (accounts._acc_attr != null
                && !accounts._acc_attr.Equals("4") && !accounts._acc_attr.Equals("0")
                && accounts._id != null && !accounts._id.Equals("")
                && accounts._business_type != "YW-JS-GZ-THIRD")
            {
            }
            else
            {
                // A row can be reversed only when _acc_attr is set and is neither "4" nor "0", _id
                // is non-empty, and the type is not YW-JS-GZ-THIRD; anything else lands here.
                var arg = new EventHandlerArgs { Message = "该数据不能冲调" };
                CustomShowMessage.ShowMessage(null, arg);
                return;
            }

            // Alipay and WeChat Pay rows are refused, each with its own message. This covers their
            // SK, YJ and DJ collection types and their TK refund types.
            if (accounts._business_type == "YW-JS-SK-AliPay"
                || accounts._business_type == "YW-JS-YJ-AliPay"
                || accounts._business_type == "YW-JS-DJ-AliPay")
            {
                var arg2 = new EventHandlerArgs { Message = "支付宝收款暂不允许冲调" };
                CustomShowMessage.ShowMessage(null, arg2);
                return;
            }
            else if (accounts._business_type == "YW-JS-SK-WXinPay"
                || accounts._business_type == "YW-JS-YJ-WXinPay"
                || accounts._business_type == "YW-JS-DJ-WXinPay")
            {
                var arg2 = new EventHandlerArgs { Message = "微信收款暂不允许冲调" };
                CustomShowMessage.ShowMessage(null, arg2);
                return;
            }
            else if (accounts._business_type == "YW-JS-TK-AliPay")
            {
                var arg2 = new EventHandlerArgs { Message = "支付宝退款暂不允许冲调" };
                CustomShowMessage.ShowMessage(null, arg2);
                return;
            }
            else if (accounts._business_type == "YW-JS-TK-WeChatPay")
            {
                var arg2 = new EventHandlerArgs { Message = "微信退款暂不允许冲调" };
                CustomShowMessage.ShowMessage(null, arg2);
                return;
            }

            // A row with any non-empty split, merge or transfer state cannot be reversed.
            if (!string.IsNullOrEmpty(accounts._split_state) || !string.IsNullOrEmpty(accounts._merge_state) ||
                !string.IsNullOrEmpty(accounts._transfer_state))
            {
                var arg2 = new EventHandlerArgs { Message = "该数据不能冲调" };
                CustomShowMessage.ShowMessage(null, arg2);
                return;
            }

            // The reversal dialog gets the prepared order, the entry template and the single row
            // being reversed.
            var richWindow = new RichWindow(Accountsorder,
                addHAccounts,
                accounts,
                new ObservableCollection<Accounts>(), "");
            richWindow.ShowDialog();
            if (_vm != null && Accountsorder.IsVerifyPassword) 
            {
                _vm.Refresh();
            }
        }

        /// <summary>
        /// 免折
        /// </summary>
        private void BtnFree_Click(object sender, RoutedEventArgs e)
        {
            // Discount authority TSQX0020 is checked before anything is prepared, so a refusal
            // leaves the shared order unchanged.
            if (!User.VerifyAuthority(Constants.TSQX0020))
            {
                return;
            }
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                SetAccountsorder();
            }

            var freeWindow = new FreeWindow(Accountsorder,
                addHAccounts,
                new ObservableCollection<Accounts>(), "");
            freeWindow.ShowDialog();

            if (_vm.AccountsOrders.IsOut)//判断是否退房成功
            {
                Close();
            }
            else
            {
                if (_vm != null && Accountsorder.IsVerifyPassword) 
                {
                    _vm.Refresh();
                }
                else
                {
                    PopOutWnd();
                }
            }
        }

        /// <summary>
        /// 杂费
        /// </summary>
        private void BtnOther_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                SetAccountsorder();
            }

            var otherWindow = new OtherWindow(Accountsorder,
                addHAccounts,
                new ObservableCollection<Accounts>(), "");
            otherWindow.ShowDialog();

            if (_vm.AccountsOrders.IsOut)//判断是否退房成功
            {
                Close();
            }
            else
            {
                if (_vm != null && Accountsorder.IsVerifyPassword) 
                {
                    _vm.Refresh();
                }
                else
                {
                    PopOutWnd();
                }
            }
        }

        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's content must be a Grid; clicking it toggles the popups inside
            // that grid.
            var btn = sender as Button;
            var grid = btn.Content as Grid;
            SetNotEditable(grid.Children);


        }

        /// <summary>
        /// 切换弹出框的打开状态
        /// </summary>
        /// <param name="uiControls"></param>
        private void SetNotEditable(UIElementCollection uiControls)
        {
            // Only direct children of the grid are scanned, so nested popups are untouched. Each
            // popup found flips from open to closed or from closed to open.
            foreach (UIElement uiControl in uiControls)
            {
                if (uiControl is System.Windows.Controls.Primitives.Popup)
                {
                    System.Windows.Controls.Primitives.Popup popup = (System.Windows.Controls.Primitives.Popup)uiControl;
                    if (!popup.IsOpen)
                    {
                        popup.IsOpen = true;
                    }
                    else
                    {
                        popup.IsOpen = false;
                    }
                }
            }
        }

        /// <summary>
        /// 走结退房
        /// </summary>
        private void BtnGoInvoic_Click(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                // Checkout starts from a fresh THAccounts rather than the view model's template
                // and records the current room state for GoInvoicWindow.
                addHAccounts = new THAccounts();
                _maxmodel = _vm.MaxStateModel;
                SetAccountsorder();
            }
            // Looks up the live room record by the order's room code in the user's hotel, for the
            // status check that follows.
            var roomObj = RoomConnect.SearchRRoom(new TRRoom()
            {
                _room_code = Accountsorder._room_code,
                _hotel_code = User.GetHotel()._hotel_code
            }).FirstOrDefault();
            // When SearchHouseSet returns true, checkout is only allowed while the room's service
            // state is ROOM_CHK_OK.
            if (HousekeepSetControl.SearchHouseSet() && roomObj._room_service_state_code != "ROOM_CHK_OK")
            {
                var arg = new EventHandlerArgs { Message = "该房间是非OK状态,不允许走结退房!" };
                CustomShowMessage.ShowMessage(null, arg);
                return;
            }

            // Leaving with room status set and zero or null room fee needs TSQX0021.
            if (!string.IsNullOrEmpty(Accountsorder._room_manage_state) && (Accountsorder.Ff == 0 || Accountsorder.Ff == null))
            {
                if (!User.VerifyAuthority(Constants.TSQX0021))
                {
                    return;
                }
            }
            // A non-empty manage state of "1" blocks checkout for that room. An empty state, as on
            // the all-orders row, checks every order in the list instead. It also asks for
            // TSQX0021 when the summed room fees come to zero.
            if (!string.IsNullOrEmpty(Accountsorder._room_manage_state))
            {
                if (Accountsorder._room_manage_state == "1")
                {
                    EventHandlerArgs arg = new EventHandlerArgs();
                    arg.Message = "该房间房管,不允许走结退房!";
                    CustomShowMessage.ShowMessage(null, arg);
                    return;
                }
            }
            else
            {
                foreach (var t in _vm.AccountsOrdersList)
                {
                    if (t._room_manage_state == "1")
                    {
                        EventHandlerArgs arg = new EventHandlerArgs();
                        arg.Message = "该房间房管,不允许走结退房!";
                        CustomShowMessage.ShowMessage(null, arg);
                        return;
                    }
                }
                decimal u_totlalff = 0;
                // Null fees count as 0. For example, fees 0, null and 0 sum to 0 and require
                // TSQX0021, while 0 and 120 sum to 120 and skip that check.
                _vm.AccountsOrdersList.ToList().ForEach(x => { u_totlalff += x.Ff ?? 0; });
                if (u_totlalff == 0 && !User.VerifyAuthority(Constants.TSQX0021))
                {
                    return;
                }
            }
            // This window closes only after the checkout dialog marks the shared order as
            // verified.
            var goInvoicWindow = new GoInvoicWindow(Accountsorder, addHAccounts, _maxmodel);
            goInvoicWindow.ShowDialog();

            if (Accountsorder.IsVerifyPassword)
            {
                Close();
            }
        }

        /// <summary>
        /// 退房
        /// </summary>
        private void BtnOut_Click(object sender, RoutedEventArgs e)
        {
            if (!User.VerifyAuthority(Constants.TSQX0010))
            {
                return;
            }
            // The button text set by the selection handler tells room checkout from team checkout.
            // Only room checkout applies the zero-fee authority rule; team checkout goes straight
            // to SaveOut.
            if (BtnOut.Content.ToString() == "退房")
            {
                if (_vm.AccountsOrders.GroupMark == "1")
                {
                    //联房
                    decimal u_totlalff = 0;
                    // Joined rooms sum every order's room fee, nulls as 0, so one room with a fee
                    // is enough to skip the TSQX0021 check.
                    _vm.AccountsOrdersList.ToList().ForEach(x => { u_totlalff += x.Ff ?? 0; });
                    if (u_totlalff == 0 && !User.VerifyAuthority(Constants.TSQX0021))
                    {
                        return;
                    }
                }
                else
                {
                    // The condition is true when Ff is 0 or null, so a single room with no room
                    // fee needs TSQX0021.
                    if ((_vm.AccountsOrders.Ff == 0 && _vm.AccountsOrders.Ff != null) || _vm.AccountsOrders.Ff == null)
                    {
                        if (!User.VerifyAuthority(Constants.TSQX0021))
                        {
                            return;
                        }
                    }
                }
            }

            // The checkout itself is carried out by the view model.
            _vm.SaveOut();
        }

        /// <summary>
        /// 打印明细账单
        /// 为去掉冲账资料
        /// 没有改变选中数组,添加一个方法:选中和未选中的账务 筛选掉冲账资料
        /// </summary>
        private void BtnPrintAccountDetile_Click(object sender, RoutedEventArgs e)
        {
            PrintMXZD();
        }
        private void PrintMXZD()
        {
            // Builds a detailed bill. The ticked rows and related rows fetched from the server
            // become print lines; reversal pairs are then filtered from the totals, and the model
            // is rendered. At least one row must be ticked.
            if (_vm.SelectedAccountsItems.Count <= 0)
            {
                var arg = new EventHandlerArgs { Message = "请先选择账务再打印!" };
                CustomShowMessage.ShowMessage(null, arg);
                return;
            }
            SetAccountsorder();

            var order = this.Accountsorder;


            var hotel = User.GetHotel();
            var user = User.GetUser();
            TUMember data;
            // The member record is fetched only when the order carries a member account number;
            // otherwise an empty TUMember supplies defaults, and the null balance and points print
            // as "0".
            if (string.IsNullOrWhiteSpace(order._member_acc_no))
            {
                data = new TUMember();
            }
            else
            {
                data = UserConnect.SearchUMember(new TUMember { _acc_no = order._member_acc_no }).FirstOrDefault();
            }

            var billInfoLists = new List<BillInfoS>();
            var dateIDs = new List<string>();
            string orderProperty = null;
            //账单打印
            decimal othertotal = 0;
            // The server supplies the MXZD print template, which the code below fills in field by
            // field.
            var detailBillPrintModelS = HotelConnect.GetBillDetailsDataSourceByFJ(null, User.GetUser()._hotel_code,
                "MXZD", null, 0);

            var billInfolist = _vm.SelectedAccountsItems.ToList();
            detailBillPrintModelS.BillNo = order._order_no;
            // orderProperty is never assigned, so this prefix stays null.
            detailBillPrintModelS.OrderProperty = orderProperty;//(单/团/联)前缀
            detailBillPrintModelS.ClientName = order._name;
            #region 插入剩余打印内容
            detailBillPrintModelS.RoomNo = order._room_no;
            // A missing price prints as empty text. A positive room-fee row found later replaces
            // this value.
            detailBillPrintModelS.Price = !order._price.HasValue ? "" : order._price.Value.ToString();
            detailBillPrintModelS.Arrival = !order._check_in_time.HasValue ? null : order._check_in_time.Value.ToString("yyyy-MM-dd HH:mm");//入住时间
            detailBillPrintModelS.Departure = !order._due_check_out_time.HasValue ? null : order._due_check_out_time.Value.ToString("yyyy-MM-dd HH:mm");//离店时间
            // At most one of these source fields is filled, chosen by _market_type; the others
            // stay null.
            detailBillPrintModelS.Customer = (order._market_type == Constants.KYSK ? order._name : null);//客源客人
            detailBillPrintModelS.Mediation = (order._market_type == Constants.KYZJ ? order.MediName : null);//客源中介
            detailBillPrintModelS.Company = (order._market_type == Constants.KYDW ? order.Uname : null);//客源单位
            detailBillPrintModelS.CardID = (order._market_type == Constants.KYHY ? order.CardNo : null);//客源会员卡号
            // The member card type name is looked up only for member-market orders, using the
            // fetched member's type code.
            detailBillPrintModelS.CardType = (order._market_type == Constants.KYHY ? UserConnect.SearchUMemberType(new TUMemberType()
            {
                _type_code = data._member_type
            }).FirstOrDefault()._type_name : null); //客源卡类型
            detailBillPrintModelS.BillNo = order._order_no;//编号
            detailBillPrintModelS.VipCardBalance = (order._market_type == Constants.KYHY ? (!data._consume_money.HasValue ? "0" : data._consume_money.Value.ToString()) : null);//储值余额
            detailBillPrintModelS.AvailablePoints = (order._market_type == Constants.KYHY ? (!data._remain_point.HasValue ? "0" : data._remain_point.Value.ToString()) : null);//可用积分
            detailBillPrintModelS.Cashier = user._name;
            detailBillPrintModelS.BookTel = hotel._reserve_tel;
            detailBillPrintModelS.Address = hotel._address;
            #endregion
            // For the team master row of a team, the team name replaces the order name as client
            // and customer.
            if (order._name == "团队总账务" && order.GroupMark == "2")
            {
                detailBillPrintModelS.ClientName = order.GroupName;
                detailBillPrintModelS.Customer = order.GroupName;
            }
            // The custom account numbers of all ticked rows, GFC rows included, are sent to fetch
            // the linked rows.
            List<string> orderNoList = new List<string>();
            billInfolist.ForEach(a =>
            {
                orderNoList.Add(a._custom_acc_no);
            });
            // Each ticked row that is not GFC becomes a print line. SR types also set SRPayment
            // and JS types set JSPayment, and the row id is collected for DataID.
            billInfolist.Where(x => x._business_type != "YW-JS-GZ-GFC").ToList().ForEach(a =>
            {
                Model.HotelService.BillInfoS billInfo = new BillInfoS
                {
                    BusinessDetails = a._business_detail,
                    BusinessItem = a.BusinessName,
                    Count = a._num.ToString(),
                    Money = a._money.ToString(),
                    Operator = a._creater,
                    RoomNo = a._room_no,
                    Time = a._consume_time.Value.ToString()
                };

                if (a._business_type.Contains("YW-SR"))
                    billInfo.SRPayment = a._money;

                if (a._business_type.Contains("YW-JS"))
                    billInfo.JSPayment = a._money;

                billInfoLists.Add(billInfo);
                dateIDs.Add(a._id.ToString());
            });

            // Linked rows for the order's RelaCode are added as well. Their item name comes from
            // the settlement table when a code matches and falls back to BusinessName otherwise.
            var consumeList = HotelConnect.GetBillDetailsDataSourceBySelect(order.RelaCode, orderNoList);
            ObservableCollection<Accounts> billInfolist2 = consumeList.List;

            var settement = HotelConnect.SearchHSettlement(new THSettlement());

            billInfolist2.ToList().ForEach(a =>
            {
                var t = settement.FirstOrDefault(x => x._code == a._business_type);

                BillInfoS billInfo = new BillInfoS
                {
                    BusinessDetails = a._business_detail,
                    BusinessItem = t != null ? t._name : a.BusinessName,
                    Count = a._num.ToString(),
                    Money = a._money.ToString(),
                    Operator = a._creater,
                    RoomNo = a._room_no,
                    Time = a._consume_time.Value.ToString()
                };

                if (a._business_type.Contains("YW-SR"))
                    billInfo.SRPayment = a._money;

                if (a._business_type.Contains("YW-JS"))
                    billInfo.JSPayment = a._money;

                billInfoLists.Add(billInfo);
                dateIDs.Add(a._id.ToString());
            });
            List<Model.HotelModels.Accounts> billInfolist3 = new List<Model.HotelModels.Accounts>();//设置房价用
            billInfolist3 = billInfolist.Where(x => x._business_type != "YW-JS-GZ-GFC").ToList();//过滤账务:费用转移只看收入方
            billInfolist3.AddRange(billInfolist2);//统一设置房价合计加入

            //设置房价
            var roomBill = billInfolist3.FirstOrDefault(x =>
            {
                if (!string.IsNullOrEmpty(x._room_no))
                {
                    if (x._money > 0)
                    {
                        return x._business_type.Contains("YW-SR-FF-");
                    }
                }
                return false;
            });

            if (roomBill != null) //Roomprice
            {
                detailBillPrintModelS.Price = roomBill._money.ToString();
            }

            //过滤冲账明细
            billInfolist3 = Common.CommBusiness.CommIsPrintChongTiao.IsPrintChongTiao(billInfolist3);

            //加入明细中
            var balance = _vm.GetSelectedAccoutsBalance(billInfolist3);
            // Consumption and receipt totals come from the list after reversal filtering. The
            // balance printed below is still the one SetAccountsorder computed from the ticked
            // rows.
            order.Zxf = balance.Zxf;
            order.Zsk = balance.Zsk;

            // othertotal adds up the GFR, GRC and THIRD on-account rows from the filtered list.
            billInfolist3.Where(x => x._business_type == "YW-JS-GZ-GFR" || x._business_type == "YW-JS-GZ-GRC" || x._business_type == "YW-JS-GZ-THIRD").ToList().ForEach(x =>
            {
                othertotal += x._money.Value;
            });

            //合计 金额
            var countlist = billInfolist3.GroupBy(x => new { x._business_type, x._business_detail }).Select(h => new
            {
                businessDetail = h.Key._business_detail,
                business = h.Key._business_type,
                count = h.Count(),
                money = h.Sum(l => l._money)
            }).ToList();
            // Rows are grouped by type and detail, and each JS group adds one "detail:amount,"
            // part; for example, two cash deposits of 200 and 300 give one part showing 500. The
            // listed YJ and GZ types are left out of receipt details.
            countlist.ForEach(a =>
            {
                if (a.business.Contains("YW-JS"))
                {
                    if (!"YW-JS-YJ-HYDB".Equals(a.business)
                        && !"YW-JS-YJ-YSQ".Equals(a.business)
                        && !"YW-JS-GZ-THIRD".Equals(a.business)
                        && !"YW-JS-GZ-GFC".Equals(a.business)
                        && !"YW-JS-GZ-GFC".Equals(a.business)
                        && !"YW-JS-GZ-GRC".Equals(a.business)
                        && !a.business.Contains("YW-JS-TK"))
                        detailBillPrintModelS.TotalReceiptsDetails += a.businessDetail + ":" + a.money.Value + ",";

                    // Refund types are left out of the earlier check and added here, so their
                    // summary part appears once.
                    if (a.business.Contains("YW-JS-TK"))
                        detailBillPrintModelS.TotalReceiptsDetails += a.businessDetail + ":" + a.money.Value + ",";
                }
                else if (a.business == "YW-JS-GZ-GFR" || a.business == "YW-JS-GZ-GRC" || a.business == "YW-JS-GZ-THIRD")
                    detailBillPrintModelS.OtherTotalDetails += a.businessDetail + ":" + a.money.Value + ",";

            });


            //设置合计部分
            detailBillPrintModelS.OtherTotal = othertotal.ToString();
            // Zxf, Zsk and SelectedAccountsBlance are read through .Value, so each must be
            // non-null by this point.
            detailBillPrintModelS.TotalConsumption = order.Zxf.Value.ToString();
            detailBillPrintModelS.TotalReceipts = order.Zsk.Value.ToString();
            detailBillPrintModelS.Balance = order.SelectedAccountsBlance.Value.ToString();

            detailBillPrintModelS.DataID = dateIDs.ToArray();
            detailBillPrintModelS.BillInfoList = billInfoLists.ToArray();
            detailBillPrintModelS.CanPrint = 2;

            // Renders the filled detail model with the detail bill renderer.
            CommonPrintNew.Print(detailBillPrintModelS, new DetailBillRendererNew());
        }
        /// <summary>
        /// 打印合账汇总单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Print_HZ(object sender, RoutedEventArgs e)//打印合账汇总单
        {
            // Flag 1 selects the combined summary bill.
            PrintHZZD(1);//1代表合账汇总账单
        }

        /// <summary>
        /// 打印合账明细单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Print_ZH(object sender, RoutedEventArgs e)
        {
            // Flag 2 selects the combined detail bill.
            PrintHZZD(2);
        }

        /// <summary>
        /// Flag 1 prints lines grouped by day and item. Flag 2 groups by item, and by room and item
        /// when the local PrintBTD setting is on. The team master row without a room switches to
        /// the TEAM templates and renderer.
        /// </summary>
        private void PrintHZZD(int flag)
        {
            if (_vm.SelectedAccountsItems.Count <= 0)
            {
                var arg = new EventHandlerArgs { Message = "请先选择账务再打印!" };
                CustomShowMessage.ShowMessage(null, arg);
                return;
            }
            SetAccountsorder();

            var order = this.Accountsorder;
            var hotel = User.GetHotel();
            var user = User.GetUser();
            TUMember data;
            if (string.IsNullOrWhiteSpace(order._member_acc_no))
            {
                data = new TUMember();
            }
            else
            {
                data = UserConnect.SearchUMember(new TUMember { _acc_no = order._member_acc_no }).FirstOrDefault();
            }

            List<string> relatedNoList = new List<string>();//打印id
            string RoomNolist = null;//房号集
            string PriceList = null;//房价集
            decimal roommoney = 0;//统计房费合计
            decimal Xjtk = 0;//统计现金退款
            int Roomcount = 0;
            decimal othertatol = 0;//统计转账合计
            string businessname = null;
            decimal yj = 0;
            bool isTeamTotal = false;//团队总账

            #region 获取房间号
            string orderSocuce = null;
            var groupMs = UserConnect.SearchUTeam(new TUTeam
            {
                _rela_code = order.RelaCode
            }).FirstOrDefault();
            // The room and price lists and the source label depend on GroupMark: "1" for joined
            // rooms, "2" for a team, anything else a single room.
            switch (order.GroupMark)
            {
                case "1": //联房
                    decimal? unionZxf = 0;
                    decimal? unionZsk = 0;

                    THAccounts ha = new THAccounts();
                    ha._rela_code = order.RelaCode;
                    // For joined rooms, the consumption and receipt totals of every related
                    // account are summed; for example, Zxf of 300 and 200 give 500.
                    var arlist = HotelConnect.SelectHAccountsYuee(ha);
                    arlist.ToList().ForEach(x =>
                    {
                        unionZxf += x.Zxf;
                        unionZsk += x.Zsk;
                    });
                    order.Zxf = unionZxf;
                    order.Zsk = unionZsk;

                    orderSocuce = "联房:" + order.RelaCode;
                    var orderRelas = UserConnect.SearchAllOrderRela(new TUOrder { _order_no = order._order_no });
                    // The lists are filled only when more than one related order exists, each
                    // entry followed by a space, as in "801 802 ".
                    if (orderRelas.Count > 1)
                    {
                        orderRelas.ToList().ForEach(x =>
                        {
                            RoomNolist = RoomNolist + x.RoomNumber + " ";
                            PriceList = PriceList + x.UOrder._price + " ";
                        });
                    }
                    break;
                case "2": //团队
                    // On the team master row without a room, the dates come from the team record.
                    // Each non-main related order adds its room and price: from the live order
                    // when _in_state is "3", otherwise from history. Each such order also adds one
                    // to the room count.
                    if (order._name == "团队总账务" && string.IsNullOrWhiteSpace(order._room_no))
                    {
                        isTeamTotal = true;
                        order._check_in_time = groupMs._in_time;
                        order._due_check_out_time = groupMs._out_time;
                        List<TUOrderRela> uorderRelas = UserConnect.SearchUOrderRela(new TUOrderRela { _rela_code = order.RelaCode }).ToList();
                        foreach (var uorderRela in uorderRelas)
                        {
                            if (uorderRela._main_mark != "1")
                            {
                                if (uorderRela._in_state == "3")
                                {
                                    var uOrder = UserConnect.SearchUOrder(new TUOrder { _order_no = uorderRela._order_no }).First();
                                    // Team entries are prefixed with a space, as in " 801 802".
                                    RoomNolist = RoomNolist + " " + uOrder._room_no;
                                    PriceList = PriceList + " " + uOrder._price;
                                    Roomcount++;
                                }
                                else
                                {
                                    var history = UserConnect.SearchUHistoryOrder(new TUHistoryOrder { _checkinno = uorderRela._order_no }).First();
                                    RoomNolist = RoomNolist + " " + history._roomno;
                                    PriceList = PriceList + " " + history._price;
                                    Roomcount++;
                                }
                            }
                        }
                    }
                    else
                    {
                        RoomNolist = order._room_no;
                        PriceList = order._price.ToString();
                    }
                    orderSocuce = "团队:" + order.RelaCode;
                    break;
                default: //单房
                    RoomNolist = order._room_no;
                    PriceList = order._price.ToString();
                    break;
            }
            #endregion

            var billlist = _vm.SelectedAccountsItems.ToList();
            List<string> orderNoList = new List<string>();

            billlist.ForEach(a =>
            {
                orderNoList.Add(a._custom_acc_no);
            });

            // Uses the same linked-row fetch as the detail bill, keyed by RelaCode and the ticked
            // rows' custom account numbers.
            var consumeList = HotelConnect.GetBillDetailsDataSourceBySelect(order.RelaCode, orderNoList);
            ObservableCollection<Accounts> hissbilllist = consumeList.List;

            List<Accounts> billInfolist3 = new List<Accounts>();//设置房价用
            billInfolist3 = billlist.Where(x => x._business_type != "YW-JS-GZ-GFC").ToList();//过滤账务:费用转移只看收入方
            billInfolist3.AddRange(hissbilllist);//统一设置房价合计加入

            // Here the totals are taken before reversal filtering, while PrintMXZD filters first.
            var balance = _vm.GetSelectedAccoutsBalance(billInfolist3);
            order.Zxf = balance.Zxf;
            order.Zsk = balance.Zsk;

            billInfolist3.Where(x => x._business_type == "YW-JS-GZ-GFR" || x._business_type == "YW-JS-GZ-GRC" || x._business_type == "YW-JS-GZ-THIRD").ToList().ForEach(x =>
            {
                othertatol += x._money.Value;
            });
            billInfolist3 = Common.CommBusiness.CommIsPrintChongTiao.IsPrintChongTiao(billInfolist3);

            var summarizingPrintModelS = new TeamSummarizingPrintModelS();

            // The template code is chosen from flag and team-master status: HZZD, TEAMHZZD, ZHZD
            // or TEAMZHZD.
            if (flag == 1)//合账汇总单
            {
                if (isTeamTotal)//团队总账
                {
                    summarizingPrintModelS = HotelConnect.GetTeamSummarizingDataSource(null,
                        User.GetUser()._hotel_code, "TEAMHZZD");
                }
                else
                {
                    summarizingPrintModelS = HotelConnect.GetTeamSummarizingDataSource(null,
                        User.GetUser()._hotel_code, "HZZD");
                }
            }
            else if (flag == 2)//合账明细单
            {
                if (isTeamTotal)//团队总账
                {
                    summarizingPrintModelS = HotelConnect.GetTeamSummarizingDataSource(null,
                        User.GetUser()._hotel_code, "TEAMZHZD");
                }
                else
                {
                    summarizingPrintModelS = HotelConnect.GetTeamSummarizingDataSource(null,
                        User.GetUser()._hotel_code, "ZHZD");
                }
            }
            // A template with CanPrint 0 ends the routine without printing or showing any message.
            if (summarizingPrintModelS.CanPrint == 0)
            {
                return;
            }

            var midBillInfoListS = new List<BillInfoS>();

            // Every row matches exactly one naming branch: room fee, goods, compensation (XF-PC)
            // or its own business name. Room fees, cash refunds and YJ deposits are each summed
            // along the way.
            billInfolist3.ForEach(a =>
            {
                #region 统计房费
                if (a._business_type.Contains("YW-SR-FF"))
                {
                    businessname = "房费";
                    roommoney = roommoney + a._money.Value;
                }
                #endregion
                if (a._business_type.Contains("YW-SR-XF") &&
                    !a._business_type.Contains("YW-SR-XF-PC"))
                {
                    businessname = "商品";
                }
                if (a._business_type.Contains("YW-SR-XF-PC"))
                {
                    businessname = "赔偿";
                }
                #region 统计退现金
                if (a._business_type == "YW-JS-TK-XJ")
                {
                    Xjtk = Xjtk + a._money.Value;
                }
                #endregion
                if (!a._business_type.Contains("YW-SR-FF") &&
                   !a._business_type.Contains("YW-SR-XF"))
                {
                    businessname = a.BusinessName;
                }
                #region 插入账单
                var info
                    = new BillInfoS
                    {
                        RoomNo = a._room_no,
                        BusinessItem = businessname,
                        Count = a._num.ToString(),
                        Payment = a._money,
                        Time = a._consume_time.Value.ToString("yyyy-MM-dd"),
                        Days = a._room_night_no.HasValue ? (float)a._room_night_no : 0
                    };
                midBillInfoListS.Add(info);
                relatedNoList.Add(a._id.ToString());
                #endregion
                if (a._business_type.Contains("YW-JS-YJ"))
                {
                    yj = yj + a._money.Value;
                }
            });

            var billInfoListS = new List<BillInfoS>();
            // The local PrintBTD setting switches the flag 2 layout to per-room grouping.
            string customizedListType = Common.LocalConfigProperties.GetLocalSettingCustomizedListType();
            bool isCustomizedList = customizedListType.Equals("PrintBTD");

            if (flag == 1)
            {
                // Groups lines by day and item. For example, three room-fee rows of 200 on one day
                // give one line with count 3 and payment 600.
                var priceListBillInfo =
                    from x in midBillInfoListS
                    group x by new { x.Time, x.BusinessItem } into h
                    select new
                    {
                        time = h.Key.Time,
                        business = h.Key.BusinessItem,
                        count = h.Count(),
                        money = h.Sum(l => l.Payment)
                    };

                //账单明细条目
                priceListBillInfo.ToList().ForEach(a =>
                {
                    var info = new BillInfoS
                    {
                        BusinessItem = a.business,
                        Count = a.count.ToString(),
                        Payment = a.money,
                        Time = a.time,//消费时间 
                    };

                    billInfoListS.Add(info);
                });
            }
            else if (flag == 2)
            {
                // Item-level grouping is used unless the customized list is on for a
                // non-team-master order. The team master with the customized list gets both the
                // item lines and the room lines.
                if (!isCustomizedList || isTeamTotal)
                {
                    var addBillInfo =
                        from x in midBillInfoListS
                        group x by new { x.BusinessItem } into h
                        select new
                        {
                            business = h.Key.BusinessItem,
                            count = h.Count(),
                            money = h.Sum(l => l.Payment),
                            days = h.Sum(l => l.Days)
                        };

                    addBillInfo.ToList().ForEach(a =>
                    {
                        var info = new BillInfoS
                        {
                            BusinessItem = a.business,
                            Count = a.count.ToString(),
                            Payment = a.money,
                            Time = null,//消费时间 
                            Days = a.days
                        };

                        billInfoListS.Add(info);
                    });
                }

                if (isCustomizedList)
                {
                    var roomBillInfo =
                        from x in midBillInfoListS
                        group x by new { x.RoomNo, x.BusinessItem } into h
                        select new
                        {
                            roomno = h.Key.RoomNo,
                            business = h.Key.BusinessItem,
                            count = h.Count(),
                            money = h.Sum(l => l.Payment),
                            days = h.Sum(l => l.Days)
                        };

                    roomBillInfo.ToList().ForEach(a =>
                    {
                        var info = new BillInfoS
                        {
                            RoomNo = a.roomno,
                            BusinessItem = a.business,
                            Count = a.count.ToString(),
                            Payment = a.money,
                            Time = null,//消费时间 
                            Days = a.days
                        };

                        billInfoListS.Add(info);
                    });
                }
            }

            // Only team orders get a public-pay name, found through the team record's _male_code.
            summarizingPrintModelS.PublicPay = order.GroupMark == "2" ? UserConnect.SearchUMaleModel(new TUMaleModel
            {
                _code = UserConnect.SearchUTeam(new TUTeam
                {
                    _rela_code = order.RelaCode
                }).First()._male_code
            }).First()._name : null;

            summarizingPrintModelS.TeamName = order._name; //团队名称
            summarizingPrintModelS.Arrival = order._check_in_time.ToString();
            summarizingPrintModelS.Departure = order._due_check_out_time.ToString();
            summarizingPrintModelS.ConsumeList = billInfoListS.ToArray(); //消费清单
            summarizingPrintModelS.BillNo = order._order_no;
            summarizingPrintModelS.RoomMoney = roommoney.ToString();
            summarizingPrintModelS.Deposit = order.ExistDeposit.ToString();
            summarizingPrintModelS.Invoice = Xjtk.ToString();
            summarizingPrintModelS.GuaMoney = order.Medi.ToString();
            summarizingPrintModelS.BookTel = hotel._reserve_tel;
            summarizingPrintModelS.Address = hotel._address;
            summarizingPrintModelS.Cashier = user._name;

            summarizingPrintModelS.OrderSocuce = orderSocuce;//订单来源
            summarizingPrintModelS.RoomCount = Roomcount.ToString();
            // Total consumption is the room fees from the filtered rows plus the order's Sp.
            summarizingPrintModelS.TotalConsumption = (roommoney + order.Sp).ToString();
            summarizingPrintModelS.TotalReceipts = order.Zsk.Value.ToString();

            summarizingPrintModelS.VipCardBalance =
                (order._market_type == Constants.KYHY ? (!data._consume_money.HasValue ? "0" : data._consume_money.Value.ToString()) : null);

            summarizingPrintModelS.AvailablePoints =
                (order._market_type == Constants.KYHY ? (!data._remain_point.HasValue ? "0" : data._remain_point.Value.ToString()) : null);

            summarizingPrintModelS.Customer = (order._market_type == Constants.KYSK ? order._name : null);//客源客人
            summarizingPrintModelS.Mediation = (order._market_type == Constants.KYZJ ? order.MediName : null);//客源中介
            summarizingPrintModelS.Company = (order._market_type == Constants.KYDW ? order.Uname : null);//客源单位
            summarizingPrintModelS.CardID = (order._market_type == Constants.KYHY ? order.CardNo : null);//客源会员卡号
            summarizingPrintModelS.CardType = (order._market_type == Constants.KYHY ? UserConnect.SearchUMemberType(new TUMemberType()
            {
                _type_code = data._member_type
            }).FirstOrDefault()._type_name : null); //客源卡类型

            summarizingPrintModelS.RoomNoList = RoomNolist;
            summarizingPrintModelS.Roomprice = order._price == null ? "" : order._price + "";//房价
            summarizingPrintModelS.OtherMoney = (order.Sp + "");//其他消费
            summarizingPrintModelS.OutMoney = Xjtk.ToString();//退款
            summarizingPrintModelS.OtherTotal = othertatol.ToString();//其他合计
            summarizingPrintModelS.DataID = relatedNoList.ToArray();//根据冲帐界面选中来打印

            // Summary prints, and detail prints without the customized list, go to the standard
            // renderers. The team master uses the team renderer and prints the group name.
            if (!isCustomizedList || flag == 1)
            {
                if (isTeamTotal)//团队总账
                {
                    summarizingPrintModelS.TeamName = order.GroupName; //团队名称
                    summarizingPrintModelS.Customer = order.GroupName;//客源客人

                    CommonPrintNew.Print(summarizingPrintModelS, new TeamSummarizingRendererNew());
                    return;
                }
                CommonPrintNew.Print(summarizingPrintModelS, new SummarizingRendererNew());
                return;
            }

            // In the customized detail layout, receipts become the YJ deposit total, the price
            // becomes the room price list, and a fixed title and document name are used.
            summarizingPrintModelS.TotalReceipts = yj.ToString();
            // Customer keeps the market-type value unless that value is the team master text, in
            // which case the group name is used.
            summarizingPrintModelS.Customer
                = (summarizingPrintModelS.Customer == "团队总账务" ? order.GroupName : order._name);//客源客人
            summarizingPrintModelS.Roomprice = PriceList;

            summarizingPrintModelS.BillTime = DateTime.Now;
            summarizingPrintModelS.InvoiceName = "旅客退房结账单";
            summarizingPrintModelS.DocName = "SummaryByBusinessDoc";
            CommonPrintNew.Print(summarizingPrintModelS, new SummarizingRendererNew());
        }

        /// <summary>
        /// 打印押金单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonPrintYj_OnClick(object sender, RoutedEventArgs e)
        {
            // Uses the single row selected in the grid, not the ticked rows.
            var account = _vm.SelectAccounts;

            if (account == null)
            {
                var arge = new EventHandlerArgs { Message = "没有任何押金账务！" };
                CustomShowMessage.ShowMessage(null, arge);
                return;
            }

            // Only YJ deposit rows print, and only when the server data carries Deposit1. WeChat
            // and Alipay rows show the custom account number as the transaction id, and _acc_attr
            // "6" titles the slip as a stay-extension deposit.
            if (account._business_type.StartsWith(Constants.YYXM_JS_YJ))
            {
                DepositPrintModelS arr = new DepositPrintModelS();
                arr = HotelConnect.GetDepositPrintDataSource(account._id.ToString(),
                    User.GetUser()._hotel_code, true);
                if(account.PayName=="微信"||account.PayName=="支付宝")
                {
                    arr.TransactionId = account._custom_acc_no;
                    arr.TransactionVisibility = Visibility.Visible;
                }
                else
                {
                    arr.TransactionVisibility = Visibility.Collapsed;
                }
                if (!string.IsNullOrEmpty(arr.Deposit1))
                {
                    // The deposit text is the amount followed by MoneyToString.GetCnString's text
                    // for the same amount.
                    arr.Deposit = arr.Deposit1 + MoneyToString.GetCnString(arr.Deposit1);
                    arr.IsPintDescribe = "押金单";
                    if ("6".Equals(account._acc_attr))
                    {
                        arr.InvoiceName = "续住押金单";
                    }
                    else
                    {
                        arr.InvoiceName = "押金单";
                    }
                    arr.CanPrint = 2;
                    arr.DataID = new List<string>() { arr.OrderNo }.ToArray();
                    CommonPrintNew.Print(arr, new DepositRenderer());
                    return;
                }
            }
            else
            {
                var arg = new EventHandlerArgs { Message = "请选中押金账务" };
                CustomShowMessage.ShowMessage(null, arg);
            }
        }

        /// <summary>
        /// 支付宝收款
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAliPay_Click(object sender, RoutedEventArgs e)
        {
            // Alipay collection follows the same prepare, dialog, then close or refresh pattern as
            // the other money dialogs.
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                SetAccountsorder();
            }

            var alipayWin = new AliPayWindow(Accountsorder,
                addHAccounts,
                new ObservableCollection<Accounts>(), "");
            alipayWin.ShowDialog();

            if (_vm.AccountsOrders.IsOut)//判断是否退房成功
            {
                Close();
            }
            else
            {
                if (_vm != null && Accountsorder.IsVerifyPassword) 
                {
                    _vm.Refresh();
                }
                else
                {
                    PopOutWnd();
                }
            }
        }

        /// <summary>
        /// 微信收款
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnWXPay_Click(object sender, RoutedEventArgs e)
        {
            // WeChat collection follows the same prepare, dialog, then close or refresh pattern as
            // the other money dialogs.
            if (_vm != null)
            {
                addHAccounts = _vm.AddHAccounts;
                SetAccountsorder();
            }

            var wXinWin = new WXinWindow(Accountsorder,
                addHAccounts,
                new ObservableCollection<Accounts>(), "");
            wXinWin.ShowDialog();

            if (_vm.AccountsOrders.IsOut)//判断是否退房成功
            {
                Close();
            }
            else
            {
                if (_vm != null && Accountsorder.IsVerifyPassword) 
                {
                    _vm.Refresh();
                }
                else
                {
                    PopOutWnd();
                }
            }
        }

        /// <summary>
        /// 打印入住单
        /// 1.判断是团队或普通订单 获得数据集合 调用打印方法CheckInRenderer()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonPrintRz_OnClick(object sender, RoutedEventArgs e)
        {
            // Team orders print the team form when the team master or the team-named row is
            // current. Joined rooms print the joined form only when AlRoomType is 1. Any remaining
            // all-orders row falls through to the team form, and everything else prints a single
            // check-in form.
            SetAccountsorder();
            var order = this.Accountsorder;

            switch (order.GroupMark)
            {
                case "2": //团队
                     if ((order._name == "团队总账务")
                         || order._name == _vm.TeamInformation.TeamName)
                    {
                        CheckInPrintModelS arr = new CheckInPrintModelS();
                        arr = HotelConnect.GetCheckinTeamPrintDataSource(order.RelaCode,
                            User.GetUser()._hotel_code, true);
                        arr.IsPintDescribe = "团队入住单";
                        arr.CanPrint = 2;
                        arr.DataID = new List<string>() { arr.OrderNo }.ToArray();
                        CommonPrintNew.Print(arr, new TeamCheckInRenderer());
                        return;
                    }
                    
                    break;
                case "1": //联房
                    if (AlRoomType == 1)
                    {
                        CheckInPrintModelS arr = new CheckInPrintModelS();
                        arr = HotelConnect.GetCheckinTogetherRoomPrintDataSource(order.RelaCode,
                            User.GetUser()._hotel_code, true);
                        arr.IsPintDescribe = "联房入住单";
                        arr.CanPrint = 2;
                        arr.DataID = new List<string>() { arr.OrderNo }.ToArray();
                        CommonPrintNew.Print(arr, new AlCheckInRenderer());
                        return;
                    }
                    break;
            }
            if (order._name == "全部订单")
            {
                CheckInPrintModelS arr = new CheckInPrintModelS();
                arr = HotelConnect.GetCheckinTeamPrintDataSource(order.RelaCode,
                    User.GetUser()._hotel_code, true);
                arr.IsPintDescribe = "团队入住单";
                arr.CanPrint = 2;
                arr.DataID = new List<string>() { arr.OrderNo }.ToArray();
                CommonPrintNew.Print(arr, new TeamCheckInRenderer());
                return;
            }

            CheckInPrintModelS checkInArr = new CheckInPrintModelS();
            string orderNo = order._order_no;
            // When the order has no order number, the relation code is used for the data query.
            if(string.IsNullOrEmpty(order._order_no)){//团队入住打印
                orderNo = order.RelaCode;
            }
            checkInArr = HotelConnect.GetCheckinPrintDataSource(orderNo, User.GetUser()._hotel_code, true);
            // DataID keeps the order's own number even when the query used RelaCode.
            checkInArr.DataID = new List<string>() { order._order_no }.ToArray();
            checkInArr.CanPrint = 2;
            CommonPrintNew.Print(checkInArr, new CheckInRenderer());
        }
        /// <summary>
        /// 解除房管按钮
        /// </summary>
        private void un_lockRoom(object sender, RoutedEventArgs e)
        {
            if (_vm != null)
            {
                SetAccountsorder();
                // Savehandle's result only picks the success or failure message; the list is
                // refreshed in both cases.
                if (_vm.Savehandle(Accountsorder))
                {
                    var arge = new EventHandlerArgs { Message = "解除房管成功!" };
                    CustomShowMessage.ShowMessage(null, arge);
                }
                else
                {
                    var arge = new EventHandlerArgs { Message = "解除房管失败!" };
                    CustomShowMessage.ShowMessage(null, arge);
                }
                _vm.Refresh();
            }
        }
        private void Btn_MoveAutoCost(object sender, RoutedEventArgs e)
        {
            // Moving automatic charges is done entirely by the view model.
            _vm.ExecMoveCommand();
        }

        private void dataPager1_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            // A page change asks the view model to load that page of account rows.
            _vm.PageLoadingAcc();
        }
    }
}
