/*
 * Backs a WPF dialog that moves a guest order's account entries onto another order. Either
 * constructor fills ThAccountsList only with entries whose InvoicState is not "1", whose _red is
 * not 1 and whose IsAuto is not "yes". The checkbox commands then build SelectedAccountsItems and
 * keep the three-state IsAllChecked in step with it. ChangeOrderType (1, 2 or 3) picks which
 * target panel is visible, shapes the query the order picker receives in _SelectOrderCom, and
 * decides which text shows the picked order. SaveTransfer needs both a ticked entry and a picked
 * order in Orders, then sends converted entries and the target to the hotel service and asks the
 * view to close.
 */
namespace Reception.ViewModel
{
    using System;
    using System.Linq;
    using Reception.AccountsProcessView;
    using Common.Event;
    using System.Windows;
    using Model.UserModels;
    using Model.HotelModels;
    using Common.Command;
    using System.Windows.Input;
    using Reception.ChangeOrderView;
    using log4net;
    using Model;
    using Model.HotelService;
    using Model.UserService;
    using GalaSoft.MvvmLight.Messaging;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using Microsoft.Practices.Prism.Commands;

    /// <summary>
    /// 账务转账VM
    /// </summary>
    public class AccountsTransferVM : Common.ViewModelBase.BaseViewModel
    {
        /// <summary>
        /// Logger for this view model; SaveTransfer writes any exception it catches here before
        /// telling the user to check the log file.
        /// </summary>
        private log4net.ILog log = log4net.LogManager.GetLogger(typeof(AccountsTransferVM));
        /// <summary>
        /// 订单账务集合
        /// </summary>
        private ObservableCollection<Accounts> _ThAccountsList = new ObservableCollection<Accounts>();
        /// <summary>
        /// 账务转账视图集合
        /// </summary>
        public ObservableCollection<Accounts> ThAccountsList
        {
            get { return _ThAccountsList; }
            set
            {
                // Replacing the whole collection raises ThAccountsList so bound lists rebind; the
                // constructors instead add into the existing instance.
                _ThAccountsList = value;
                RaisePropertyChanged("ThAccountsList");
            }
        }
        /// <summary>
        /// 需要订单转账的订单实体
        /// </summary>
        private AccountsOrder AccountSorder;
        /// <summary>
        /// 构造的时候传入订单基本信息
        /// </summary>
        /// <param name="relacode"></param>
        public AccountsTransferVM(string relacode)
        {
            // Only the relation code is set on the query object, so the service is asked for the
            // entries tied to that code.
            THAccounts THAccounts = new THAccounts();
            THAccounts._rela_code = relacode;
            // Same three-part filter as the other constructor, applied after Copy() on the service
            // result.
            List<Accounts> _Accounts = ServiceConnect.HotelConnect.QueryHAccounts(THAccounts).Copy().Where(x =>
            {
                if (x.InvoicState != "1" && x._red != 1 && x.IsAuto != "yes")
                    return true;
                else
                    return false;
            }).ToList();
            // Unlike the other constructor, the entries' IsCheck flags are left as the service
            // returned them.
            _Accounts.ForEach(p => ThAccountsList.Add(p));
        }

        /// <summary>
        /// 构造的时候传入一个集合
        /// </summary>
        /// <param name="accountsList"></param>
        public AccountsTransferVM(ObservableCollection<Accounts> accountsList, AccountsOrder Accountsorder)
        {
            // AccountSorder is the source order; _SelectOrderCom reads its _order_no or RelaCode
            // to build the picker query.
            AccountSorder = Accountsorder;
            // Example: a list of 5 entries where one has _red 1 and another IsAuto "yes" leaves 3
            // entries here.
            var list = accountsList.Where(x =>
            {
                if (x.InvoicState != "1" && x._red != 1 && x.IsAuto != "yes")
                    return true;
                else
                    return false;
            }).ToList();
            list.ForEach(p => ThAccountsList.Add(p.Copy()));
            // Every entry starts unticked so the rows agree with the empty SelectedAccountsItems
            // and IsAllChecked false.
            foreach (Accounts p in this.ThAccountsList)
            {
                p.IsCheck = false;
            }
        }
        /// <summary>
        /// All three target panels start hidden; the ChangeOrderType setter shows exactly one of
        /// them once it is set to 1, 2 or 3.
        /// </summary>
        private System.Windows.Visibility _ZZOrder = System.Windows.Visibility.Hidden;
        private System.Windows.Visibility _WJTDOrder = System.Windows.Visibility.Hidden;
        private System.Windows.Visibility _ZJOrder = System.Windows.Visibility.Hidden;

        /// <summary>
        /// 增加快捷转账
        /// </summary>
        public void SaveTransfer()
        {
            // Any exception while converting entries or calling the service is logged, reported,
            // and the dialog is still asked to close.
            try
            {
                // Two guards come first: at least one ticked entry, then a target order picked
                // through SelectOrderCommand; failing either only shows a message and leaves the
                // dialog open.
                if (this.SelectedAccountsItems.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(Orders.tUOrder._order_no))
                    {
                        // The array is sized to the selection and filled through i in the
                        // selection's order, so index k holds the k-th ticked entry.
                        THAccounts[] tHAccountlist = new THAccounts[SelectedAccountsItems.Count];
                        Model.AutoChargingService.TUOrder thisorder = new Model.AutoChargingService.TUOrder();
                        Model.UserService.TUOrder tselectOrder = Orders.tUOrder;
                        string yMQText = tselectOrder._order_no;
                        // yMQText already equals the picked order number, so every type sends that
                        // number; type 2 sends only it, while other types also pass the picked
                        // order's archive number, room code and room number.
                        if (ChangeOrderType == 2)
                        {
                            thisorder._order_no = yMQText;
                        }
                        else
                        {
                            thisorder._order_no = tselectOrder._order_no;
                            thisorder._archives_no = tselectOrder._archives_no;
                            thisorder._room_code = tselectOrder._room_code;
                            thisorder._room_no = tselectOrder._room_no;
                        }
                        int i = 0;
                        foreach (Accounts _item in this.SelectedAccountsItems)
                        {
                            // Each ticked Accounts is copied field by field into the service's
                            // THAccounts type, including its id and transfer fields; IsCheck is
                            // not carried over.
                            THAccounts company = new THAccounts();
                            company._id = _item._id;
                            company._archives_no = _item._archives_no;
                            company._business_detail = _item._business_detail;
                            company._business_type = _item._business_type;
                            company._class_no = _item._class_no;
                            company._consume_time = _item._consume_time;
                            company._create_time = _item._create_time;
                            company._creater = _item._creater;
                            company._custom_acc_no = _item._custom_acc_no;
                            company._no = _item._no;
                            company._num = _item._num;
                            company._page = _item._page;
                            company._payment_method = _item._payment_method;
                            company._red = _item._red;
                            company._rela_code = _item._rela_code;
                            company._money = _item._money;
                            company._remark = _item._remark;
                            company._room_night_no = _item._room_night_no;
                            company._room_no = _item._room_no;
                            company._serial_no = _item._serial_no;
                            company._voucher_no = _item._voucher_no;
                            company._flag = _item._flag;
                            company._info = _item._info;
                            company._hUnitAccount = _item._hUnitAccount;
                            company._hAccounts_paid = _item._hAccounts_paid;
                            company._warehousecode = _item._warehousecode;
                            company._room_code = _item._room_code;
                            company._hotel_code = _item._hotel_code;
                            company._transfer_state = _item._transfer_state;
                            company._transfer_id = _item._transfer_id;

                            tHAccountlist[i] = company;
                            i++;
                        }
                        // The service reports success as a bool; both outcomes show a message and
                        // then close the dialog.
                        if (ServiceConnect.HotelConnect.SaveTransferAccounts(tHAccountlist, thisorder))
                        {
                            Common.Event.CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "转账成功!" });
                            // MVVM Light delivers this string to recipients registered as
                            // AccountsTransfer, which is how the view is told to close.
                            Messenger.Default.Send<string, AccountsTransfer>("CloseAccountsTransfer");
                        }
                        else
                        {
                            Common.Event.CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "转账失败!" });
                            Messenger.Default.Send<string, AccountsTransfer>("CloseAccountsTransfer");
                        }
                    }
                    else
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请选择需要转入的订单!" });
                    }
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请选择账务!" });
                }

            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "转账失败，请检查日志文件!" });
                Messenger.Default.Send<string, AccountsTransfer>("CloseAccountsTransfer");
            }
        }

        private ICommand _SelectOrderCommand;
        public ICommand SelectOrderCommand
        {
            get
            {
                // Built once and cached on first read; the command parameter is ignored.
                if (_SelectOrderCommand == null)
                    _SelectOrderCommand = new RelayCommand(param => _SelectOrderCom());
                return _SelectOrderCommand;

            }
        }
        private void _SelectOrderCom()
        {
            // Without at least one ticked entry the command only shows a message.
            if (this.SelectedAccountsItems.Count > 0)
            {
                Model.UserService.TUOrderRela tUOrderRela = new Model.UserService.TUOrderRela();
                // The _no of every ticked entry is passed to the picker together with the query.
                List<string> changeOrderno = new List<string>();
                foreach (Accounts _item in this.SelectedAccountsItems)
                {
                    changeOrderno.Add(_item._no);
                }
                // Types 1 to 3 all read AccountSorder below; any other value, such as the default
                // 0, skips this guard and opens the picker with an unfilled query object.
                if (AccountSorder == null && (ChangeOrderType == 1 || ChangeOrderType == 2 || ChangeOrderType == 3))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "未找到当前订单信息!" });
                    return;
                }
                // Types 1 and 3 query by AccountSorder._order_no, type 2 by its RelaCode; only
                // types 2 and 3 also set _group_mark.
                if (ChangeOrderType == 1)
                {
                    tUOrderRela._invoic_state = "1";
                    tUOrderRela._in_state = "3";
                    // AccountSorder is set only by the constructor that takes a collection. After
                    // the relacode constructor it is null, and the command then stops above with a
                    // message.
                    tUOrderRela._order_no = AccountSorder._order_no;
                    tUOrderRela._main_mark = "0";
                }
                if (ChangeOrderType == 2)
                {
                    tUOrderRela._invoic_state = "1";
                    tUOrderRela._in_state = "3";
                    tUOrderRela._order_no = AccountSorder.RelaCode;
                    tUOrderRela._main_mark = "1";
                    tUOrderRela._group_mark = "2";
                }
                else if (ChangeOrderType == 3)
                {
                    tUOrderRela._invoic_state = "0";
                    tUOrderRela._in_state = "4";
                    tUOrderRela._order_no = AccountSorder._order_no;
                    tUOrderRela._main_mark = "0";
                    tUOrderRela._group_mark = "0";
                }
                // ShowDialog blocks until the picker closes, so the lines after it read the
                // picker's final selection.
                var win = new AllOrderInfo(tUOrderRela, changeOrderno);
                win.ShowDialog();

                // 将主单保存的选定订单完整信息引入本地VM
                if (win != null)
                {
                    // The picked order is taken from the picker's view model; if its DataContext
                    // is not an AllOrderInfoVm, Orders and the texts keep their previous values.
                    AllOrderInfoVm vm = win.DataContext as AllOrderInfoVm;
                    if (vm != null)
                    {
                        // Orders now feeds SaveTransfer's guard and the self-order checks in both
                        // selection commands.
                        Orders = vm.SelectedOrderItem;
                        if (!string.IsNullOrWhiteSpace(Orders.tUOrder._order_no))
                        {
                            // Types 1 and 3 show the picked order's room number, type 2 its _name;
                            // a blank order number clears the text for the current type instead.
                            if (ChangeOrderType == 1)
                            {
                                ZZText = Orders.tUOrder._room_no;
                            }
                            if (ChangeOrderType == 2)
                            {
                                WJText = Orders.tUOrder._name;
                            }
                            else if (ChangeOrderType == 3)
                            {
                                ZJText = Orders.tUOrder._room_no;
                            }
                        }
                        else
                        {
                            if (ChangeOrderType == 1)
                            {
                                ZZText = "";
                            }
                            if (ChangeOrderType == 2)
                            {
                                WJText = "";
                            }
                            else if (ChangeOrderType == 3)
                            {
                                ZJText = "";
                            }
                        }
                    }
                }
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请先选择账务!" });
            }
        }
        /// <summary>
        /// 选定的入住人
        /// </summary>
        private CheckInCustomer _selectCheckInCustomer;
        /// <summary>
        /// The getter replaces a null backing field with a new CheckInCustomer, so reading it never
        /// yields null even after _ChangeOrderTypeCom assigns null.
        /// </summary>
        public CheckInCustomer SelectCheckInCustomer
        {
            get
            {
                if (_selectCheckInCustomer == null)
                {
                    _selectCheckInCustomer = new CheckInCustomer();
                }
                return _selectCheckInCustomer;
            }
            set
            {
                _selectCheckInCustomer = value;
                RaisePropertyChanged("SelectCheckInCustomer");
            }
        }
        /// <summary>
        /// 订单完整信息
        /// </summary>
        private OrderInfo _Orders;
        /// <summary>
        /// Same lazy pattern: after Orders is set to null, the next read creates an empty
        /// OrderInfo, so expressions such as Orders.tUOrder never start from a null Orders.
        /// </summary>
        public OrderInfo Orders
        {
            get
            {
                if (_Orders == null)
                {
                    _Orders = new OrderInfo();
                }
                return _Orders;
            }
            set
            {
                _Orders = value;
                RaisePropertyChanged("Orders");
            }
        }
        private ICommand _ChangeOrderTypeCommand;
        public ICommand ChangeOrderTypeCommand
        {
            get
            {
                if (_ChangeOrderTypeCommand == null)
                    _ChangeOrderTypeCommand = new RelayCommand(param => _ChangeOrderTypeCom());
                return _ChangeOrderTypeCommand;

            }
        }
        /// <summary>
        /// Switching type drops the picked order, the chosen guest and all three texts, so the
        /// target has to be picked again under the new type.
        /// </summary>
        private void _ChangeOrderTypeCom()
        {
            Orders = null;
            SelectCheckInCustomer = null;
            ZZText = "";
            WJText = "";
            ZJText = "";
        }
        /// <summary>
        /// 转账的类型，1.转主单，2.转附加单。3.转子单
        /// </summary>
        private int _ChangeOrderType;
        public int ChangeOrderType
        {
            get
            {
                return _ChangeOrderType;
            }
            set
            {
                // Values other than 1, 2 or 3 still raise the change but leave the three
                // visibilities as they were.
                _ChangeOrderType = value;
                RaisePropertyChanged("ChangeOrderType");
                if (ChangeOrderType == 1)
                {
                    ZZOrder = System.Windows.Visibility.Visible;
                    WJTDOrder = System.Windows.Visibility.Hidden;
                    ZJOrder = System.Windows.Visibility.Hidden;
                }
                else if (ChangeOrderType == 2)
                {
                    ZZOrder = System.Windows.Visibility.Hidden;
                    WJTDOrder = System.Windows.Visibility.Visible;
                    ZJOrder = System.Windows.Visibility.Hidden;
                }
                else if (ChangeOrderType == 3)
                {
                    ZZOrder = System.Windows.Visibility.Hidden;
                    WJTDOrder = System.Windows.Visibility.Hidden;
                    ZJOrder = System.Windows.Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// ZZOrder, WJTDOrder and ZJOrder are the visibilities of the type 1, 2 and 3 target panels
        /// respectively.
        /// </summary>
        public System.Windows.Visibility ZZOrder
        {
            get
            {
                return _ZZOrder;
            }
            set
            {
                _ZZOrder = value;
                RaisePropertyChanged("ZZOrder");
            }
        }
        public System.Windows.Visibility WJTDOrder
        {
            get
            {
                return _WJTDOrder;
            }
            set
            {
                _WJTDOrder = value;
                RaisePropertyChanged("WJTDOrder");
            }
        }
        public System.Windows.Visibility ZJOrder
        {
            get
            {
                return _ZJOrder;
            }
            set
            {
                _ZJOrder = value;
                RaisePropertyChanged("ZJOrder");
            }
        }
        /// <summary>
        /// 选中的账务集合
        /// </summary>
        private ObservableCollection<Accounts> _SelectedAccountsItems = new ObservableCollection<Accounts>();
        /// <summary>
        /// Shared by both checkbox commands and read by SaveTransfer and _SelectOrderCom; it holds
        /// the same objects as ThAccountsList, not separate ones.
        /// </summary>
        public ObservableCollection<Accounts> SelectedAccountsItems
        {
            get { return _SelectedAccountsItems; }
            set { _SelectedAccountsItems = value; RaisePropertyChanged("SelectedAccountsItems"); }
        }
        /// <summary>
        /// 全选命令
        /// </summary>
        public DelegateCommand<object> SelectAllCommand
        {
            // A new DelegateCommand is built on each read; CanExecSelectAll allows it in every
            // state.
            get { return new DelegateCommand<object>(this.ExecSelectAll, this.CanExecSelectAll); }
        }
        private void ExecSelectAll(object o)
        {
            // 将传过来的object类型参数转换成bool
            bool isSelected = o == null ? false : (bool)o;
            // A null parameter counts as unticked, clearing the whole selection.
            this.SelectAll(isSelected);
        }
        private void SelectAll(bool isSelected)
        {
            // The selection is rebuilt from scratch, so toggling select-all repeatedly never adds
            // an entry twice.
            this.SelectedAccountsItems.Clear();

            foreach (var item in this.ThAccountsList)
            {
                item.IsCheck = isSelected;
            }

            if (isSelected)
            {
                this.IsAllChecked = true;
                foreach (var item in this.ThAccountsList)
                {
                    this.SelectedAccountsItems.Add(item);
                }
            }
            else
            {
                this.IsAllChecked = false;
                this.SelectedAccountsItems.Clear();
            }
            // With a target already picked, the first ticked entry whose _no equals its order
            // number is taken out and unticked, IsAllChecked drops to false, and the method stops
            // after that single message.
            if (Orders.tUOrder._order_no != null)
            {
                foreach (var item in this.SelectedAccountsItems)
                {
                    if (Orders.tUOrder._order_no == item._no)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "不能将该账务转给属于自己的订单!" });
                        this.SelectedAccountsItems.Remove(item);
                        this.IsAllChecked = false;
                        item.IsCheck = false;
                        return;
                    }
                }
            }
        }
        private bool CanExecSelectAll(object o)
        {
            return true;
        }
        /// <summary>
        /// 选中单个checkbox
        /// </summary>
        public DelegateCommand<object> SelectItemCommand
        {
            get { return new DelegateCommand<object>(this.ExecSelectItem, this.CanExecSelectItem); }
        }
        private void ExecSelectItem(object o)
        {
            // The branch follows the row's current IsCheck: ticked rows are added to the
            // selection, unticked rows removed.
            Accounts item = o as Accounts;
            // 当前已选中，将该符号点加入选中集合中.
            if (item.IsCheck)
            {
                // With a target picked, an entry whose _no equals that order number is refused and
                // unticked again, so it cannot be moved onto its own order.
                if (Orders.tUOrder._order_no != null)
                {
                    if (Orders.tUOrder._order_no == item._no)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "不能将该账务转给属于自己的订单!" });
                        item.IsCheck = false;
                    }
                    else
                    {
                        this.SelectedAccountsItems.Add(item);
                    }
                }
                else
                {
                    this.SelectedAccountsItems.Add(item);
                }
            }
            else
            {
                this.SelectedAccountsItems.Remove(item);
            }

            // IsAllChecked becomes false when nothing is ticked, true when the counts match
            // ThAccountsList, otherwise null; for example 3 of 5 ticked gives null, the partly
            // selected state.
            if (this.SelectedAccountsItems.Count == 0)
            {
                this.IsAllChecked = false;
            }
            else if (this.SelectedAccountsItems.Count == this.ThAccountsList.Count)
            {
                this.IsAllChecked = true;
            }
            else
            {
                this.IsAllChecked = null;
            }
        }
        private bool CanExecSelectItem(object o)
        {
            return true;
        }

        /// <summary>
        /// Nullable so the header checkbox can show a third, partly selected state besides all and
        /// none.
        /// </summary>
        private bool? _IsAllChecked = false;
        public bool? IsAllChecked
        {
            get { return _IsAllChecked; }
            set { _IsAllChecked = value; RaisePropertyChanged("IsAllChecked"); }
        }

        /// <summary>
        /// 需要转账的订单集合
        /// </summary>
        private ObservableCollection<OrderQueryModel> _ordersList;
        public ObservableCollection<OrderQueryModel> OrdersList
        {
            get
            {
                // Created on first read so bindings never receive null.
                return _ordersList ?? (_ordersList = new ObservableCollection<OrderQueryModel>());
            }
            set
            {
                _ordersList = value;
                RaisePropertyChanged("OrdersList");
            }
        }
        /// <summary>
        /// 选定的订单
        /// </summary>
        private OrderQueryModel _selectOrders;
        public OrderQueryModel SelectOrders
        {
            get
            {
                // Same lazy creation: reading SelectOrders never returns null.
                return _selectOrders ?? (_selectOrders = new OrderQueryModel());
            }
            set
            {
                _selectOrders = value;
                RaisePropertyChanged("SelectOrders");
            }
        }
        private string _ZZText;
        private string _WJText;
        private string _ZJText;
        /// <summary>
        /// ZZText, WJText and ZJText show the picked order for types 1, 2 and 3; _SelectOrderCom
        /// fills them and _ChangeOrderTypeCom clears them.
        /// </summary>
        public string ZZText
        {
            get
            {
                return _ZZText;
            }
            set
            {
                _ZZText = value;
                RaisePropertyChanged("ZZText");
            }
        }
        public string WJText
        {
            get
            {
                return _WJText;
            }
            set
            {
                _WJText = value;
                RaisePropertyChanged("WJText");
            }
        }
        public string ZJText
        {
            get
            {
                return _ZJText;
            }
            set
            {
                _ZJText = value;
                RaisePropertyChanged("ZJText");
            }
        }
    }
}
