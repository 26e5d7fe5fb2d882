/*
 * Records invoices issued against one unit account entry and tracks how much of its settled amount
 * is already invoiced. The constructor loads the entry's invoice records, keyed by the entry id as
 * text, and sums their amounts. SaveHInvoiceRecords checks the entry fields, asks for confirmation
 * when the total would exceed the settled amount, and stores one new record. Neither save nor
 * delete updates the list or the invoiced total; Refresh reloads both and clears the entry fields.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using System;
using Common.ViewModelBase;
using Common.Event;
using Model.WareHouseServers;

namespace CustomerManagement.ViewModel
{
    internal class BeInvoicedVm : BaseViewModel
    {
        private decimal _ConsumAmount;
        /// <summary>
        /// 消费金额
        /// </summary>
        public decimal ConsumAmount
        {
            get { return _ConsumAmount; }
            set { _ConsumAmount = value; RaisePropertyChanged("ConsumAmount"); }
        }
        private decimal _OfInvoicedAmount;
        /// <summary>
        /// 已开票金额
        /// </summary>
        public decimal OfInvoicedAmount
        {
            get { return _OfInvoicedAmount; }
            set { _OfInvoicedAmount = value; RaisePropertyChanged("OfInvoicedAmount"); }
        }
        private ObservableCollection<THInvoiceRecords> _invoiceReordsList;
        /// <summary>
        /// 发票记录
        /// </summary>
        public ObservableCollection<THInvoiceRecords> InvoiceRecordsList
        {
            // Created on first read, so the Clear calls in the constructor and Refresh never act
            // on null.
            get { if (_invoiceReordsList == null) { _invoiceReordsList = new ObservableCollection<THInvoiceRecords>(); } return _invoiceReordsList; }
            set { _invoiceReordsList = value; RaisePropertyChanged("InvoiceRecordsList"); }
        }

        /// <summary>
        /// Its id, as text, is the order number that links invoice records to this entry.
        /// </summary>
        private THUnitAccount _SelectedHUnitAccount;
        /// <summary>
        /// 选择集团英文登记入住记录
        /// </summary>
        public THUnitAccount SelectedHUnitAccount
        {
            get { return _SelectedHUnitAccount; }
            set { _SelectedHUnitAccount = value; RaisePropertyChanged("SelectedHUnitAccount"); }
        }

        private decimal _InvoiceAmount;
        /// <summary>
        /// 开票金额
        /// </summary>
        public decimal InvoiceAmount
        {
            get { return _InvoiceAmount; }
            set { _InvoiceAmount = value; RaisePropertyChanged("InvoiceAmount"); }
        }
        private decimal _InvoiceTax;
        /// <summary>
        /// 税制
        /// </summary>
        public decimal InvoiceTax
        {
            get { return _InvoiceTax; }
            set { _InvoiceTax = value; RaisePropertyChanged("InvoiceTax"); }
        }
        private string _InvoiceNo;
        /// <summary>
        /// 发票编号
        /// </summary>
        public string InvoiceNo
        {
            get { return _InvoiceNo; }
            set { _InvoiceNo = value; RaisePropertyChanged("InvoiceNo"); }
        }
        private string _InvoiceRemark;
        /// <summary>
        /// 备注
        /// </summary>
        public string InvoiceRemark
        {
            get { return _InvoiceRemark; }
            set { _InvoiceRemark = value; RaisePropertyChanged("InvoiceRemark"); }
        }
        private string _GuestName;
        /// <summary>
        /// 客户姓名
        /// </summary>
        public string GuestName
        {
            get { return _GuestName; }
            set { _GuestName = value; RaisePropertyChanged("GuestName"); }
        }

        public BeInvoicedVm(THUnitAccount hunitAccount)
        {
            SelectedHUnitAccount = hunitAccount;
            // A null settled amount counts as 0, so any positive invoice then exceeds it and needs
            // confirmation.
            ConsumAmount = SelectedHUnitAccount._money ?? 0;
            // The collection is cleared and then replaced by the search result, so bound views get
            // a property change for the new instance.
            InvoiceRecordsList.Clear();
            THInvoiceRecords condition = new THInvoiceRecords();
            // Records are linked by the entry id as text, e.g. id 57 gives "57".
            condition._order_no = SelectedHUnitAccount._id.ToString();
            InvoiceRecordsList = HotelConnect.SearchHInvoiceRecords(condition).List;
            //已开票=开票累加之和
            OfInvoicedAmount = InvoiceRecordsList.Sum(cc => cc._invoice_amount.Value);
            // The invoiced total is the sum of the loaded records, e.g. records of 300 and 200
            // give 500; an empty list gives 0.
            GuestName = SelectedHUnitAccount._custom_name;
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            InvoiceRecordsList.Clear();
            InvoiceRecordsList = HotelConnect.SearchHInvoiceRecords(new THInvoiceRecords { _order_no = SelectedHUnitAccount._id.ToString() }).List;
            //已开票=开票累加之和
            OfInvoicedAmount = InvoiceRecordsList.Sum(cc => cc._invoice_amount.Value);
            // Clears the four entry fields so the next invoice starts blank after a save.
            InvoiceNo = null;
            InvoiceAmount = 0;
            InvoiceRemark = null;
            InvoiceTax = 0;
        }

        /// <summary>
        /// 保存发票记录
        /// </summary>
        public bool SaveHInvoiceRecords()
        {
            // Amount, then invoice number, then the overrun check; the first failure shows its
            // message and returns false.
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
            // Warns when the running total would exceed the settled amount. Example: with 1000
            // settled, 800 already invoiced and 300 new, the excess is 100 and confirmation is
            // required. The tax value does not affect this warning.
            if (InvoiceAmount + OfInvoicedAmount - ConsumAmount > 0)
            {
                // Only an explicit true continues; false or a dialog closed without answer cancels
                // the save.
                if (Common.ShowWindow.UMessageBox.Show(Common.Constants.TOOLTIPTITLE, "开票金额超过结算金额，确认要继续开票吗?") != true)
                {
                    return false;
                }
            }
            // Room number is empty, the type is the fixed unit-settlement label, the operator is
            // the current user's name and the timestamp is the current time.
            THInvoiceRecords thInvoiceRecords = new THInvoiceRecords
            {
                _order_no = SelectedHUnitAccount._id.ToString(),
                _room_no = "",
                _guest_name = GuestName,
                _consume_amount = ConsumAmount,
                _invoice_no = InvoiceNo,
                _invoice_type = "单位结算",
                _invoice_amount = InvoiceAmount,
                _invoice_tax = InvoiceTax,
                _invoice_operator = Common.User.GetUser()._name,//当前操作人员
                _invoice_datetime = DateTime.Now,
                _invoice_remark = InvoiceRemark
            };
            // Returns the service result; OfInvoicedAmount stays unchanged until Refresh is
            // called.
            return HotelConnect.SaveHInvoiceRecords(thInvoiceRecords);
        }

        /// <summary>
        /// 删除发票记录
        /// </summary>
        public bool DeleteHInvoiceRecords(THInvoiceRecords thInvoiceRecords)
        {
            // Passes the record to the service without confirmation; totals are updated only by a
            // later Refresh.
            return HotelConnect.DeleteHInvoiceRecords(thInvoiceRecords);
        }
    }
}
