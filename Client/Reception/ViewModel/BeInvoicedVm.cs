/*
 * Builds the invoicing screen state for one order. The constructor loads the order's account
 * entries and sums the consumption total. It then loads the existing invoice records and totals
 * what has already been invoiced. SaveHInvoiceRecords checks the entered invoice, asks for
 * confirmation when it would exceed consumption, and then writes one record through HotelConnect.
 * Refresh reloads the records and clears the entry fields. Every property setter raises a change
 * notification so bound views update.
 */
using Common;
using Common.Event;
using Common.ShowWindow;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Reception.ViewModel
{
    /// <summary>
    /// 发票信息
    /// </summary>
    class BeInvoicedVm : Common.ViewModelBase.BaseViewModel
    {
        /// <summary>
        /// Backing fields for the bound properties below. The constructor and methods assign
        /// through the properties, so each change raises a notification.
        /// </summary>
        private decimal _ConsumAmount;
        private decimal _OfInvoicedAmount;
        private ObservableCollection<Model.HotelService.THInvoiceRecords> _invoiceReordsList;
        private OrderRelaModel _SelectedOrder;
        private decimal _InvoiceAmount;
        private decimal _InvoiceTax;
        private string _InvoiceNo;
        private string _InvoiceRemark;
        private string _GuestName;

        /// <summary>
        /// 发票信息
        /// </summary>
        public BeInvoicedVm(OrderRelaModel orderRelaModel)
        {
            // Assigned first because GetAccounts and the invoice record search below both read
            // this order's fields.
            SelectedOrder = orderRelaModel;
            // The account list is stored on the passed-in order itself, replacing whatever it held
            // before.
            SelectedOrder.ThAccountsList = GetAccounts(SelectedOrder);
            // Searched with an empty model. The result is used only to find settlement codes whose
            // _parent_code is "YW-SR-FF" or "YW-SR-XF".
            var uSettlement = HotelConnect.SearchHSettlement(new Model.HotelService.THSettlement());
            // Sums entries whose _business_type is "YW-SR-FF" or any settlement code under that
            // parent. Each _money goes through ToString and then Convert.ToDecimal. The inner
            // settlement filter is re-evaluated for every account entry.
            var uu = SelectedOrder.ThAccountsList.Where(cc => cc._business_type == "YW-SR-FF" || uSettlement.Where(us => us._parent_code == "YW-SR-FF").Select(us => us._code).Contains(cc._business_type)).Sum(cc => Convert.ToDecimal(cc._money.ToString()));
            //消费总金额
            var x = SelectedOrder.ThAccountsList.ToList().Where(cc => cc._business_type == "YW-SR-XF" || uSettlement.Where(us => us._parent_code == "YW-SR-XF").Select(us => us._code).Contains(cc._business_type)).Sum(cc => Convert.ToDecimal(cc._money.ToString()));
            // Math.Round with two places uses banker's rounding by default. For example, 320.456 +
            // 180.1 = 500.556 becomes 500.56, while a sum of 0.125 would become 0.12.
            ConsumAmount = Math.Round(uu + x, 2);

            // Clearing touches the lazily created list. The assignment below then replaces the
            // collection anyway.
            InvoiceRecordsList.Clear();
            THInvoiceRecords searchModel = new THInvoiceRecords();
            // Uses the same filter rules as GetAccounts. Group mark "1", or a main order
            // (_main_mark "1") in group "2", searches by relation code only, so records of the
            // whole relation count. Any other case also narrows by UOrder._order_no, so UOrder
            // must be set.
            switch (SelectedOrder._group_mark)
            {
                case "1":
                    searchModel._rela_code = SelectedOrder._rela_code;
                    break;
                case "2":
                    if (SelectedOrder._main_mark == "1")
                    {
                        searchModel._rela_code = SelectedOrder._rela_code;
                        break;
                    }
                    else
                    {
                        searchModel._order_no = SelectedOrder.UOrder._order_no;
                        searchModel._rela_code = SelectedOrder._rela_code;
                        break;
                    }
                default:
                    searchModel._order_no = SelectedOrder.UOrder._order_no;
                    searchModel._rela_code = SelectedOrder._rela_code;
                    break;
            }
            // Assigning a new collection raises the InvoiceRecordsList notification, so bindings
            // switch to the loaded list.
            InvoiceRecordsList = HotelConnect.SearchHInvoiceRecords(searchModel, null).List;
            // Each _invoice_amount is cast to decimal. An empty list gives 0.
            OfInvoicedAmount = InvoiceRecordsList.Sum(cc => (decimal)cc._invoice_amount);

            //相关名称
            if (SelectedOrder._in_state == Constants.RZZT5)
            {
                GuestName = "临客";
                return;
            }
            GuestName = SelectedOrder.UOrder._name;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            //发票信息
            InvoiceRecordsList.Clear();
            // Filters on SelectedOrder._order_no alone, not on the group-mark rules the
            // constructor uses. ConsumAmount is not recomputed here.
            InvoiceRecordsList = HotelConnect.SearchHInvoiceRecords(new THInvoiceRecords { _order_no = SelectedOrder._order_no }, null).List;
            OfInvoicedAmount = InvoiceRecordsList.Sum(cc => (decimal)cc._invoice_amount);
            // Resets the entry fields so the next save starts blank. With the amount at zero, a
            // save fails the first check until a new amount is entered.
            InvoiceNo = null;
            InvoiceAmount = 0;
            InvoiceRemark = null;
            InvoiceTax = 0;
        }

        /// <summary>
        /// 保存发票信息
        /// </summary>
        public bool SaveHInvoiceRecords()
        {
            // Checks run in order: amount, then number, then overrun. The first failing check
            // shows a message and returns false without saving anything.
            if (InvoiceAmount <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "开票金额不能小于等于零！" });
                return false;
            }
            if (string.IsNullOrWhiteSpace(InvoiceNo))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "发票编号不能为空！" });
                return false;
            }
            // The overrun prompt appears only when the new amount plus what is already invoiced
            // exceeds consumption, whatever the tax. Example: consumed 500, invoiced 300, new 250
            // gives 50 over, so the prompt shows.
            if (InvoiceAmount + OfInvoicedAmount - ConsumAmount > 0)
            {
                // The dialog returns a nullable bool. Closing it without a choice (null) counts as
                // cancelling.
                var result = UMessageBox.Show(Constants.TOOLTIPTITLE, "开票金额超过消费金额，确认要继续开票吗?");
                if (result == null || !result.Value)
                {
                    return false;
                }
            }

            // The record takes a snapshot of ConsumAmount as it was computed when this view model
            // was constructed.
            THInvoiceRecords thInvoiceRecords = new THInvoiceRecords();
            thInvoiceRecords._order_no = SelectedOrder._order_no;
            thInvoiceRecords._room_no = SelectedOrder.RoomNumber;
            thInvoiceRecords._guest_name = GuestName;
            thInvoiceRecords._consume_amount = ConsumAmount;
            thInvoiceRecords._invoice_no = InvoiceNo;
            if (SelectedOrder._in_state == Constants.RZZT5)
            {
                thInvoiceRecords._invoice_type = "临客账务";
            }
            else
            {
                thInvoiceRecords._invoice_type = "客人账务";
            }
            thInvoiceRecords._invoice_amount = InvoiceAmount;
            thInvoiceRecords._invoice_tax = InvoiceTax;
            // The operator name comes from the currently logged-in user.
            thInvoiceRecords._invoice_operator = User.GetUser()._name;
            thInvoiceRecords._invoice_datetime = DateTime.Now;
            thInvoiceRecords._invoice_remark = InvoiceRemark;
            // The service result is returned as is. This method does not reload InvoiceRecordsList
            // or OfInvoicedAmount.
            return HotelConnect.SaveHInvoiceRecords(thInvoiceRecords);
        }

        /// <summary>
        /// 删除开票信息
        /// </summary>
        /// <param name="thInvoiceRecords">THInvoiceRecords</param>
        /// <returns>bool</returns>
        public bool DeleteHInvoiceRecords(THInvoiceRecords thInvoiceRecords)
        {
            // Passes the record straight to the service. Neither the local list nor the invoiced
            // total is updated here.
            return HotelConnect.DeleteHInvoiceRecords(thInvoiceRecords);
        }

        #region 获取账务

        /// <summary>
        /// 获取账务
        /// </summary>
        /// <param name="SelectOrders"></param>
        /// <returns></returns>
        private ObservableCollection<Accounts> GetAccounts(OrderRelaModel SelectOrders)
        {
            // Every switch branch below replaces this empty collection.
            ObservableCollection<Accounts> thAccountsList = new ObservableCollection<Accounts>();
            // Each branch passes "#" as the second argument. Only the search model differs,
            // following the same group and main-mark rules as the invoice search in the
            // constructor.
            switch (SelectOrders._group_mark)
            {
                case "1":
                    thAccountsList = HotelConnect.SearchHAccountsAndBalance(new THAccounts { _rela_code = SelectOrders._rela_code }, "#").List;
                    break;
                case "2":
                    if (SelectOrders._main_mark == "1")
                    {
                        thAccountsList = HotelConnect.SearchHAccountsAndBalance(new THAccounts { _rela_code = SelectOrders._rela_code }, "#").List;
                    }
                    else
                    {
                        thAccountsList = HotelConnect.SearchHAccountsAndBalance(new THAccounts { _no = SelectOrders.UOrder._order_no, _rela_code = SelectOrders._rela_code }, "#").List;
                    }
                    break;
                default:
                    thAccountsList = HotelConnect.SearchHAccountsAndBalance(new THAccounts { _no = SelectOrders.UOrder._order_no, _rela_code = SelectOrders._rela_code }, "#").List;
                    break;
            }
            return thAccountsList;
        }
        #endregion

        #region 属性

        /// <summary>
        /// 消费总金额
        /// </summary>
        public decimal ConsumAmount
        {
            get { return _ConsumAmount; }
            set { _ConsumAmount = value; RaisePropertyChanged("ConsumAmount"); }
        }

        /// <summary>
        /// 已开票总金额
        /// </summary>
        public decimal OfInvoicedAmount
        {
            get { return _OfInvoicedAmount; }
            set { _OfInvoicedAmount = value; RaisePropertyChanged("OfInvoicedAmount"); }
        }

        /// <summary>
        /// 发票信息
        /// </summary>
        public ObservableCollection<THInvoiceRecords> InvoiceRecordsList
        {
            get 
            {
                // The list is created lazily, so Clear and Sum never meet null before the first
                // load. Lazy creation raises no notification.
                if (_invoiceReordsList == null)
                {
                    _invoiceReordsList = new ObservableCollection<THInvoiceRecords>();
                }
                return _invoiceReordsList;
            }
            set
            {
                _invoiceReordsList = value;
                RaisePropertyChanged("InvoiceRecordsList");
            }
        }

        /// <summary>
        /// 选中的订单
        /// </summary>
        public OrderRelaModel SelectedOrder
        {
            get { return _SelectedOrder; }
            set { _SelectedOrder = value; RaisePropertyChanged("SelectedOrder"); }
        }

        /// <summary>
        /// 发票金额
        /// </summary>
        public decimal InvoiceAmount
        {
            get { return _InvoiceAmount; }
            set { _InvoiceAmount = value; RaisePropertyChanged("InvoiceAmount"); }
        }

        /// <summary>
        /// 发票税率
        /// </summary>
        public decimal InvoiceTax
        {
            get { return _InvoiceTax; }
            set { _InvoiceTax = value; RaisePropertyChanged("InvoiceTax"); }
        }

        /// <summary>
        /// 发票编号
        /// </summary>
        public string InvoiceNo
        {
            get { return _InvoiceNo; }
            set { _InvoiceNo = value; RaisePropertyChanged("InvoiceNo"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string InvoiceRemark
        {
            get { return _InvoiceRemark; }
            set { _InvoiceRemark = value; RaisePropertyChanged("InvoiceRemark"); }
        }

        /// <summary>
        /// 客人名称
        /// </summary>
        public string GuestName
        {
            get { return _GuestName; }
            set { _GuestName = value; RaisePropertyChanged("GuestName"); }
        }
        #endregion
    }
}
