/*
 * Backs a dialog that records invoices issued against one member-card top-up record. The
 * constructor copies the record's amount and member name, then loads the invoices already stored
 * for its order number and sums them into OfInvoicedAmount. SaveHInvoiceRecords checks the entered
 * fields and sends one new invoice record to the hotel service. Refresh reloads the list,
 * recomputes the total and clears the entry fields, so calling it after a save or delete keeps the
 * total in step with the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common.ViewModelBase;
using Model.MemberService;
using Common.Command;
using Common.ShowWindow;
using Model.HotelService;
using Common.Event;
using MemberManagement.ChildWindow;
using Model.ServiceConnect;

namespace MemberManagement.ViewModel
{
    class BeInvoicedVm : BaseViewModel
    {
        private decimal _ConsumAmount;

        /// <summary>
        /// Top-up amount of the selected record, or 0 when its money is null; the over-invoice
        /// check compares against it.
        /// </summary>
        public decimal ConsumAmount 
        {
            get { return _ConsumAmount; }
            set
            {
                _ConsumAmount = value;
                RaisePropertyChanged("ConsumAmount");
            }
        }

        private decimal _OfInvoicedAmount;

        /// <summary>
        /// Sum of invoice amounts already stored for the order; it is recomputed only in the
        /// constructor and in Refresh, so it does not include a newly saved invoice until Refresh
        /// runs.
        /// </summary>
        public decimal OfInvoicedAmount 
        {
            get { return _OfInvoicedAmount; }
            set
            {
                _OfInvoicedAmount = value;
                RaisePropertyChanged("OfInvoicedAmount");
            }
        }
        private ObservableCollection<THInvoiceRecords> _invoiceReordsList;
        /// <summary>
        /// The getter creates an empty collection on first use, so Clear() works before any list
        /// has been loaded; the setter swaps in the instance returned by the service and notifies
        /// the view.
        /// </summary>
        public ObservableCollection<THInvoiceRecords> InvoiceRecordsList
        {
            get
            {
                if (_invoiceReordsList == null)
                {
                    _invoiceReordsList = new ObservableCollection<THInvoiceRecords>();
                }
                return _invoiceReordsList;
            }
            set
            {

                _invoiceReordsList = value;
                this.RaisePropertyChanged("InvoiceRecordsList");
            }
        }

        private TMemberCardConsume _SelectedMemberCardConsume;

        public TMemberCardConsume SelectedMemberCardConsume 
        {
            get { return _SelectedMemberCardConsume; }
            set
            {
                _SelectedMemberCardConsume = value;
                RaisePropertyChanged("SelectedMemberCardConsume");
            }
        }

        private decimal _InvoiceAmount;

        public decimal InvoiceAmount 
        {
            get { return _InvoiceAmount; }
            set
            {
                _InvoiceAmount = value;
                RaisePropertyChanged("InvoiceAmount");
            }
        }

        private decimal _InvoiceTax;

        public decimal InvoiceTax 
        {
            get { return _InvoiceTax; }
            set
            {
                _InvoiceTax = value;
                RaisePropertyChanged("InvoiceTax");
            }
        }

        private string _InvoiceNo;

        public string InvoiceNo 
        {
            get { return _InvoiceNo; }
            set
            {
                _InvoiceNo = value;
                RaisePropertyChanged("InvoiceNo");
            }
        }

        private string _InvoiceRemark;

        public string InvoiceRemark 
        {
            get { return _InvoiceRemark; }
        set
        {
            _InvoiceRemark = value;
            RaisePropertyChanged("InvoiceRemark");
        }
        }

        private string _GuestName;

        public string GuestName 
        {
            get { return _GuestName; }
        set
        {
            _GuestName = value;
            RaisePropertyChanged("GuestName");
        }
        }
        public BeInvoicedVm(TMemberCardConsume memberCardConsume)
        {
            SelectedMemberCardConsume = memberCardConsume;
            // With a null amount ConsumAmount is 0, so any positive invoice then asks for the
            // over-amount confirmation.
            ConsumAmount = SelectedMemberCardConsume._money==null?0:(decimal)SelectedMemberCardConsume._money;
            InvoiceRecordsList.Clear();
            THInvoiceRecords search = new THInvoiceRecords();
            search._order_no = SelectedMemberCardConsume._order_no;
           // Records are looked up by order number alone, with the service's second argument
           // passed as null.
           InvoiceRecordsList =HotelConnect.SearchHInvoiceRecords(search, null).List;
           // Each record must carry an amount, because .Value is read on every _invoice_amount; an
           // empty list sums to 0.
           OfInvoicedAmount = InvoiceRecordsList.Sum(cc => cc._invoice_amount.Value);  
            GuestName = SelectedMemberCardConsume._member_name;
        }

        /// <summary>
        /// Runs the same query as the constructor, then resets the four entry fields so the next
        /// invoice starts blank.
        /// </summary>
        public void Refresh()
        {
            InvoiceRecordsList.Clear();
            THInvoiceRecords search = new THInvoiceRecords();
            search._order_no = SelectedMemberCardConsume._order_no;
            InvoiceRecordsList = HotelConnect.SearchHInvoiceRecords(search, null).List;
            OfInvoicedAmount = InvoiceRecordsList.Sum(cc => cc._invoice_amount.Value);
            InvoiceNo = null;//发票号
            InvoiceAmount = 0;//发票金额
            InvoiceRemark = null;//发票备注
            InvoiceTax = 0;
        }

        public bool SaveHInvoiceRecords()
        {
            // The checks run in order (positive amount, non-blank invoice number, then over-amount
            // confirmation), and any failure returns false before anything is sent.
            if (InvoiceAmount <= 0)
            {
                Common.Event.CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                temp(null, new EventHandlerArgs { Message = "开票金额不能小于等于零！" });
                return false;
            }
            if (string.IsNullOrWhiteSpace(InvoiceNo))
            {
                Common.Event.CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                temp(null, new EventHandlerArgs { Message = "发票编号不能为空！" });
                return false;
            }
            // For example, with a top-up of 1000, 800 already invoiced and 300 new, the total is
            // 100 over, so confirmation is asked, whatever the tax.
            if ((InvoiceAmount + OfInvoicedAmount - ConsumAmount) > 0)
            {
                var result = UMessageBox.Show(Common.Constants.TOOLTIPTITLE, "开票金额超过充值金额，确认要继续开票吗?");
                // Anything other than an explicit true from the box cancels the save.
                if (result != true)
                {
                    return false;
                }
            }
            THInvoiceRecords temp2 = new THInvoiceRecords();
            temp2._order_no = SelectedMemberCardConsume._order_no;
            // The record is tied to the order number, so no room number is stored.
            temp2._room_no = "";
            temp2._guest_name = GuestName;
            temp2._consume_amount = ConsumAmount;//消费金额
            temp2._invoice_no = InvoiceNo;//发票号
            temp2._invoice_type = "会员充值";//发票类型
            temp2._invoice_amount = InvoiceAmount;//发票金额
            temp2._invoice_tax = InvoiceTax;//发票税额
            // The operator and time come from the logged-in user and the local clock at the moment
            // of saving.
            temp2._invoice_operator = Common.User.GetUser()._name;//开票人
            temp2._invoice_datetime = DateTime.Now;//开票日期
            temp2._invoice_remark = InvoiceRemark;//发票备注
            return HotelConnect.SaveHInvoiceRecords(temp2);
        }

        /// <summary>
        /// Passes the record straight to the service and leaves the list and OfInvoicedAmount
        /// unchanged; call Refresh to update them.
        /// </summary>
        public bool DeleteHInvoiceRecords(THInvoiceRecords thInvoiceRecords)
        {
            return HotelConnect.DeleteHInvoiceRecords(thInvoiceRecords);
        }

    }
}
