/*
 * Lets a user settle one customer's open account entries against payment lines. It works either on
 * loose entries picked by tick (InvoiceType 1) or on all entries of an account book (InvoiceType
 * 2). GetAccount loads the entries from HotelConnect and, for a book, also its earlier payment
 * lines; new lines arrive from child windows for receipts, refunds, reversals, WeChat and Alipay,
 * and through the message handled in action. Handlers on both lists rerun Count, which keeps 笔数,
 * 金额 and 差额 in step with every tick and every line. Save requires 差额 to be exactly 0, converts the
 * lines with SettlementList, posts them and prints a settlement slip, while SaveAddAccount posts
 * the lines without that check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using Common.Command;
using Common.Event;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using Reception.AccountsProcessView;
using Reception.ViewModel;
using Telerik.Windows.Controls;
using Model;
using Model.UserModels;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Common.ViewModelBase;
using CustomerManagement.Bussiness;
using CustomerManagement.ChildWindow;

namespace CustomerManagement.ViewModel
{
    /// <summary>
    /// Holds one clearing session: the customer record passed in, the listed entries, the payment
    /// lines, and the order and account objects that several commands fill piecemeal and hand to
    /// child windows.
    /// </summary>
    public class OTAAccountClearingVm : BaseViewModel, INotifyPropertyChanged
    {
        #region 字段与属性
        /// <summary>
        /// The customer record given to the constructor. Its _medi_code keys every query and every
        /// settlement row, and Init sets its _custom_type to 3 before any row copies it.
        /// </summary>
        private UnitAccountModel _UnitAccount;
        /// <summary>
        /// Code of the book whose entries are listed. GetAccount sets it when a book is loaded and
        /// the InvoiceType setter clears it for type 1, so settlement rows carry a null book code
        /// in loose mode.
        /// </summary>
        private string AccountBookCode;
        /// <summary>
        /// Set only when the constructor receives a book with a code. GetAccount then takes the
        /// totals from that book's stored amounts.
        /// </summary>
        private string AccountSourceCode;
        private string name;
        private int accountcount;
        private decimal accountsum;
        /// <summary>
        /// Backing field of 差额: payment lines less the amount to clear. Save refuses to settle
        /// unless it is exactly 0.
        /// </summary>
        private decimal mean;
        public string _Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged("_Name");
            }
        }
        public int _AccountCount
        {
            get { return accountcount; }
            set
            {
                accountcount = value;
                RaisePropertyChanged("_AccountCount");
            }
        }
        public decimal _AccountSum
        {
            get { return accountsum; }
            set
            {
                accountsum = value;
                RaisePropertyChanged("_AccountSum");
            }
        }
        public decimal _Mean
        {
            get { return mean; }
            set
            {
                mean = value;
                RaisePropertyChanged("_Mean");
            }
        }
        /// <summary>
        /// Starts true and becomes false only when the view model is opened on an existing book.
        /// </summary>
        private bool _AccountSetSource = true;

        public bool AccountSetSource
        {
            get { return _AccountSetSource; }
            set
            {
                _AccountSetSource = value;
                RaisePropertyChanged("AccountSetSource");
            }
        }
        /// <summary>
        /// 定义一个集合对象 账务集
        /// </summary>
        private THAccountBook _AccSet;
        public THAccountBook AccSet
        {
            get
            {
                // Reading the book while none is chosen in book mode empties both lists and zeroes
                // the totals. The setter clears nothing itself, so setting AccSet to null shows
                // its effect on the lists at the next read of this getter.
                if (_AccSet == null && InvoiceType == 2)
                {
                    // Clearing the lists reruns Count through the list handlers; the totals are
                    // then forced to 0 regardless.
                    _UnitAccountList.Clear();
                    _ReceivablesList.Clear();
                    _AccountCount = 0;
                    _AccountSum = 0;
                    _Mean = 0;
                }
                return _AccSet;
            }
            set
            {
                _AccSet = value;
                RaisePropertyChanged("AccSet");
            }
        }
        /// <summary>
        /// Entries that can be cleared. Each added row gets a PropertyChanged hook in the
        /// constructor, so ticking a row recomputes 笔数 and 金额.
        /// </summary>
        private ObservableCollection<AClearingModel> unitaccountlist = new ObservableCollection<AClearingModel>();
        /// <summary>
        /// 账务列表
        /// </summary>
        public ObservableCollection<AClearingModel> _UnitAccountList
        {
            get { return unitaccountlist; }
            set
            {
                unitaccountlist = value;
                RaisePropertyChanged("_UnitAccountList");
            }
        }
        private AClearingModel unitaccountitem;
        /// <summary>
        /// 账务选中的Item
        /// </summary>
        public AClearingModel _UnitAccountItem
        {
            get { return unitaccountitem; }
            set
            {
                unitaccountitem = value;
                RaisePropertyChanged("_UnitAccountItem");
            }
        }
        /// <summary>
        /// Payment lines. Count nets only those without _acc_attr; lines loaded from a book are
        /// listed for view and settlement but not netted again.
        /// </summary>
        private ObservableCollection<ReceivablesModel> receivableslist = new ObservableCollection<ReceivablesModel>();
        /// <summary>
        /// 收款集合
        /// </summary>
        public ObservableCollection<ReceivablesModel> _ReceivablesList
        {
            get { return receivableslist; }
            set
            {
                receivableslist = value;
                RaisePropertyChanged("_ReceivablesList");
            }
        }

        private ReceivablesModel receaivblesitem;
        /// <summary>
        /// 收款选中的Item
        /// </summary>
        public ReceivablesModel _ReceivablesItem
        {
            get
            {
                // Reading a non-null selection copies its id, attribute, rebate code, detail,
                // amount, settle time and title into UnitAccounts, and its id into
                // UnitAccountsorder. ExecRichCommand reads this getter before it tests
                // UnitAccounts, so those copies are current when checked.
                if (receaivblesitem != null)
                {
                    UnitAccounts._id = receaivblesitem.UnitAccount._id;
                    UnitAccounts._acc_attr = receaivblesitem.UnitAccount._acc_attr;
                    UnitAccounts._business_type = receaivblesitem._Rebate._RebateCode;
                    UnitAccounts._business_detail = receaivblesitem._Rebate._RebateDetial;
                    UnitAccounts._money = receaivblesitem._Money;
                    UnitAccounts._create_time = receaivblesitem.UnitAccount._settle_time;
                    UnitAccounts.BusinessName = receaivblesitem._Rebate._RebateTitle;
                    UnitAccountsorder._id = receaivblesitem.UnitAccount._id;
                }
                return receaivblesitem;
            }
            set
            {
                receaivblesitem = value;
                RaisePropertyChanged("_ReceivablesItem");
            }
        }

        /// <summary>
        /// Order shared with child windows. Init sets its DayNight to 1, GetAccount sets its
        /// _medi_code, the WeChat and Alipay commands set its customer and hotel codes, and the
        /// selection getter sets its _id.
        /// </summary>
        private AccountsOrder UnitAccountsorder = new AccountsOrder();
        /// <summary>
        /// Copy of the selected payment line, made by the _ReceivablesItem getter. The reversal
        /// checks and RichWindow work on this copy.
        /// </summary>
        private Accounts UnitAccounts = new Accounts();
        private THAccounts UnitAddHAccounts = new THAccounts();

        private int _InvoiceType;
        /// <summary>
        /// 账单类型
        /// </summary>
        public int InvoiceType
        {
            get
            {
                return _InvoiceType;
            }
            set
            {
                _InvoiceType = value;
                RaisePropertyChanged("InvoiceType");
                // Type 1 (loose entries) drops the book and its code and shows tick boxes. Type 2
                // (book) hides tick boxes and shows the book controls. Any other value changes
                // only the totals below.
                if (InvoiceType == 1)
                {
                    AccSet = null;
                    AccountBookCode = null;
                    IsCheckBoxVisibility = true;
                    IsAccountSet = Visibility.Hidden;
                    IsSetVisible = Visibility.Collapsed;
                }
                else if (InvoiceType == 2)
                {
                    IsCheckBoxVisibility = false;
                    IsAccountSet = Visibility.Visible;
                    IsSetVisible = Visibility.Visible;
                }
                // Totals are zeroed on every switch. They are filled again only by a later
                // GetAccount, such as the one InvoiceTypeCommand runs, or by ticks and new lines.
                _AccountCount = 0;
                _AccountSum = 0;
                _Mean = 0;
            }
        }

        private bool _IsCheckBoxVisibility;
        /// <summary>
        /// 非账务集时
        /// </summary>
        public bool IsCheckBoxVisibility
        {
            get
            {
                return _IsCheckBoxVisibility;
            }
            set
            {
                _IsCheckBoxVisibility = value;
                RaisePropertyChanged("IsCheckBoxVisibility");
            }
        }

        private Visibility _IsAccountSet;
        /// <summary>
        /// 账务集时
        /// </summary>
        public Visibility IsAccountSet
        {
            get
            {
                return _IsAccountSet;
            }
            set
            {
                _IsAccountSet = value;
                RaisePropertyChanged("IsAccountSet");
            }
        }

        private Visibility _IsSetVisible;
        /// <summary>
        /// 账务集时
        /// </summary>
        public Visibility IsSetVisible
        {
            get
            {
                return _IsSetVisible;
            }
            set
            {
                _IsSetVisible = value;
                RaisePropertyChanged("IsSetVisible");
            }
        }

        /// <summary>
        /// Cached command instances for SelectAccSetCommand and InvoiceTypeCommand, created on
        /// first read.
        /// </summary>
        private RelayCommand _selectAccSetCommand;
        private RelayCommand _InvoiceTypeCommand;
        /// <summary>
        /// A new command object is built on every read, unlike the cached RelayCommands below.
        /// </summary>
        public Telerik.Windows.Controls.DelegateCommand AccSetClearCommand
        {
            get
            {
                return new Telerik.Windows.Controls.DelegateCommand(ExecAccSetClearCommand, CanExecAccSetClearCommand);
            }
        }
        private bool CanExecAccSetClearCommand(object obj)
        {
            return true;
        }
        private void ExecAccSetClearCommand(object obj)
        {
            // Only the reference is dropped here; the lists and totals are emptied by the AccSet
            // getter on its next read in book mode.
            AccSet = null;
        }
        public ICommand SelectAccSetCommand
        {
            get
            {
                // Built once and stored in the field, so each read after the first returns the
                // same instance.
                return _selectAccSetCommand
                       ?? (_selectAccSetCommand = new RelayCommand(param =>
                           {
                               SelectAccSetCom();
                               return;
                           }));
            }
        }

        /// <summary>
        /// 搜索账务集
        /// </summary>
        private void SelectAccSetCom()
        {
            // The book chooser receives a three-item list: the customer code, its display name and
            // the label text "OTA名称".
            var childWindow = new AccountBook(new List<string>() { _UnitAccount._medi_code, _Name, "OTA名称" });
            childWindow.ShowDialog();
            if (childWindow != null)
            {
                var amodel = childWindow.DataContext as AccountBookVM;
                // Only a chosen book changes anything; closing the chooser without a choice keeps
                // the current book, lists and totals.
                if (amodel.SelectedAccountBook != null)
                {
                    AccSet = amodel.SelectedAccountBook;
                    // GetAccount reloads the book's entries and earlier payment lines first. The
                    // totals set right after it then replace whatever the list handlers computed
                    // during that load.
                    GetAccount();
                    _AccountCount = _UnitAccountList.Count;
                    _AccountSum = Convert.ToDecimal(AccSet.GuaMoeny);
                    // A book whose GuaMoeny is 800 gives 金额 800 and 差额 -800, so 800 of new
                    // receipts brings 差额 to 0. Payment lines listed from the book are not netted
                    // here.
                    _Mean = -_AccountSum;
                }
            }
        }
        public ICommand InvoiceTypeCommand
        {
            get
            {
                return _InvoiceTypeCommand
                       ?? (_InvoiceTypeCommand = new RelayCommand(param =>
                           {
                               InvoiceTypeCom();
                               return;
                           }));
            }
        }

        private void InvoiceTypeCom()
        {
            // Reloads the lists for the type just chosen; the setter has already zeroed the
            // totals.
            GetAccount();
        }
        #endregion
        /// <summary>
        /// Registers for receipt messages and hooks the list handlers before InvoiceType and Init
        /// run, so every row loaded afterwards already feeds Count. A book with a non-null code
        /// opens book mode tied to that book; otherwise loose mode opens.
        /// </summary>
        public OTAAccountClearingVm(UnitAccountModel unitaccount, THAccountBook accountbook)
        {
            Messenger.Default.Register<GalaSoft.MvvmLight.Messaging.NotificationMessage<ReceivablesModel>>(this, action);
            // The totals follow each tick of an entry and each payment line added.
            _UnitAccountList.CollectionChanged += (s, e) => { foreach (AClearingModel x in e.NewItems ?? new AClearingModel[0]) x.PropertyChanged += (o, a) => Count(true); Count(true); };
            // When payment lines change, only the difference is recomputed and 金额 stays as it was.
            // On Clear the new-items list is null, so the entry handler hooks nothing but still
            // runs Count(true), dropping 笔数 and 金额 to 0.
            _ReceivablesList.CollectionChanged += (s, e) => Count(false);
            _UnitAccount = unitaccount;
            // The book argument is dereferenced in both modes, so the caller must pass an object,
            // possibly one whose code is null.
            if (accountbook.AccountBookCode != null)
            {
                AccountSourceCode = accountbook.AccountBookCode;
                AccountSetSource = false;
                // The type is set before the book is stored. The type setter clears the book only
                // for type 1, so this book is kept.
                InvoiceType = 2;
                AccSet = accountbook;
            }
            else
            {
                InvoiceType = 1;
            }
            Init();
        }
        private void Init()
        {
            // Init zeroes the totals, marks the customer record as type 3, copies its name for
            // display and sets DayNight on the shared order before the first load.
            _Mean = 0;
            _AccountCount = 0;
            _AccountSum = 0;
            _UnitAccount._custom_type = (short)3;
            _Name = _UnitAccount._medi_name;
            UnitAccountsorder.DayNight = 1;
            GetAccount();
        }
        /// <summary>
        /// 加载账务明细
        /// </summary>
        private void GetAccount()
        {
            // Builds the query from the customer code and the signed-in user's hotel code. Both
            // lists are emptied, which reruns Count, and then refilled for the current type.
            THUnitAccount acc = new THUnitAccount();
            acc._custom_acc = _UnitAccount._medi_code;
            string business_type = Constants.YYXM_JS_GZ_ZJ;
            // With no hotel code on the user, the query carries no hotel filter.
            if (!string.IsNullOrEmpty(User.GetUser()._hotel_code))
            {
                acc._hotel_code = User.GetUser()._hotel_code;
            }
            _UnitAccountList.Clear();
            _ReceivablesList.Clear();
            //INvoicetype = 1散账
            if (InvoiceType == 1)
            {
                acc._is_settle = 0;
                acc._business_type = business_type;
                var acclist = new ObservableCollection<AClearingModel>();
                acclist = HotelConnect.SelectUnitAccount(acc);
                // Loose mode keeps only unsettled entries of this business type that belong to no
                // book.
                var templist = acclist.Where(X => string.IsNullOrWhiteSpace(X._UnitAccount._account_book_code));
                foreach (var account in templist)
                {
                    var UnitAccount = new AClearingModel()
                    {
                        _IsChecked = false,
                        _UnitAccount = account._UnitAccount,
                        _room_no = account._room_no,
                        _name = account._name,
                    };
                    _UnitAccountList.Add(UnitAccount);
                }
            }
            //账务集
            else if (InvoiceType == 2)
            {
                // Sends the string "IsCheck" to recipients of type AccountClearing before the book
                // is loaded.
                Messenger.Default.Send<string, AccountClearing>("IsCheck");
                // With no book chosen yet, book mode leaves both lists empty.
                if (AccSet != null)
                {
                    acc._account_book_code = AccSet.AccountBookCode;
                    AccountBookCode = acc._account_book_code;
                    UnitAccountsorder._medi_code = AccountBookCode;
                    var acclist = HotelConnect.SelectUnitAccount(acc);
                    // Only rows of the same business type as in loose mode are listed as entries.
                    // The full result set is scanned afterwards for earlier payment lines.
                    var tempacc = acclist.Where(x => x._UnitAccount._business_type == business_type).ToList();
                    foreach (var account in tempacc)
                    {
                        var UnitAccount = new AClearingModel()
                        {
                            _IsChecked = false,
                            _UnitAccount = account._UnitAccount,
                            _room_no = account._room_no,
                            _name = account._name,
                            _business_name = account._business_name,
                        };
                        if (!string.IsNullOrEmpty(account._UnitAccount._source))
                        {
                            // For entries that carry a _source, the room column shows the business
                            // detail followed by the order number instead.
                            UnitAccount._room_no = account._UnitAccount._business_detail + account._UnitAccount._order_no;
                        }
                        _UnitAccountList.Add(UnitAccount);
                    }
                    // Only a session opened on a given book takes its totals from the book.
                    // GuaMoeny 500 and CheckMoney 300 give 金额 500 and 差额 -200, and a null
                    // CheckMoney counts as 0 and is written back to the book.
                    if (!string.IsNullOrWhiteSpace(AccountSourceCode))
                    {
                        _AccountCount = _UnitAccountList.Count;
                        _AccountSum = Convert.ToDecimal(AccSet.GuaMoeny);
                        AccSet.CheckMoney = AccSet.CheckMoney == null ? 0 : AccSet.CheckMoney;
                        _Mean = (decimal)AccSet.CheckMoney - (decimal)AccSet.GuaMoeny;
                    }
                    // Runs last. Each line it adds reruns Count(false), which replaces 差额 with
                    // payment lines lacking _acc_attr, less 金额.
                    IsSettleAccount(acclist);
                }
            }
        }
        /// <summary>
        /// 账务是否有预结
        /// </summary>
        private void IsSettleAccount(ObservableCollection<AClearingModel> acclist)
        {
            // A book row whose business type contains YW-DWJS or YW-JS-ZDY is treated as an
            // earlier payment line. It is listed as locked (isCanEnable false) with its stored
            // amount, account number and card number.
            List<AClearingModel> YingShouAccount = acclist.Where(x => x._UnitAccount._business_type.Contains("YW-DWJS") || x._UnitAccount._business_type.Contains("YW-JS-ZDY")).ToList();
            foreach (var yingshou in YingShouAccount)
            {
                var Rebate = new RebateModel();
                Rebate._RebateCode = yingshou._UnitAccount._business_type;
                Rebate._RebateDetial = yingshou._UnitAccount._business_detail;
                Rebate._RebateTitle = yingshou._business_name;
                // The title is also stored in the row's _business_detail_like1 before the row is
                // attached to the new line.
                yingshou._UnitAccount._business_detail_like1 = Rebate._RebateTitle;
                var item = new ReceivablesModel()
                {
                    UnitAccount = yingshou._UnitAccount,
                    _Money = Convert.ToDecimal(yingshou._UnitAccount._money),
                    _AccNo = yingshou._UnitAccount._custom_acc,
                    _CardNo = yingshou._UnitAccount._card_no,
                    _Rebate = Rebate,
                    isCanEnable = false
                };
                // Each add fires the payment-list handler, so 差额 is recomputed once per line.
                _ReceivablesList.Add(item);
            }
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="rebate"></param>
        public void AddReceivable(RebateModel rebate)
        {
            // The YW-DWJS-MD code, which ExecJSCommand uses for 免单, needs authority TSQX0020;
            // without it no window opens.
            if (rebate._RebateCode.Equals("YW-DWJS-MD") && !User.VerifyAuthority(Constants.TSQX0020))
            {
                return;
            }
            // The receipt window receives the rebate, the current 差额 and the customer record.
            // Nothing is added to the list here; this view model adds receipt lines only in
            // action, on a "收款Model" message.
            var childWindow = new CustomerManagement.ChildWindow.ReceiptWindow(rebate, _Mean, _UnitAccount);
            childWindow.ShowDialog();
        }
        /// <summary>
        /// 接收收款项消息
        /// </summary>
        private void action(GalaSoft.MvvmLight.Messaging.NotificationMessage<ReceivablesModel> obj)
        {
            // Only messages with the notification "收款Model" are handled; any other notification is
            // ignored.
            if (obj.Notification.Equals("收款Model"))
            {
                // A received line merges into an existing line with the same rebate code and no
                // _acc_attr. Cash receipts of 100 and then 50 show as one line of 150. Lines
                // loaded from a book carry an attribute check and are not merge targets.
                var item = _ReceivablesList.FirstOrDefault(r => r._Rebate._RebateCode == obj.Content._Rebate._RebateCode && r.UnitAccount._acc_attr == null);
                if (item == null)
                {
                    _ReceivablesList.Add(obj.Content);
                    return;
                }
                item._Money += obj.Content._Money;
                // Changing _Money raises no collection change, so the difference is recomputed
                // here by hand. The add path above gets it from the list handler instead.
                Count(false);
            }
        }
        /// <summary>
        /// 笔数/金额 of the ticked entries (on a tick) and 差额: the payment lines added here (no _acc_attr), a
        /// refund against them, less 金额. Lines listed from a book were booked before and are not counted again
        /// (a picked book counts whole as open).
        /// </summary>
        private void Count(bool ticked)
        {
            // Count(false) keeps 金额 as it was set elsewhere, for instance from a book's GuaMoeny.
            if (ticked)
            {
                _AccountCount = _UnitAccountList.Count(x => x._IsChecked);
                _AccountSum = _UnitAccountList.Where(x => x._IsChecked).Sum(x => x._UnitAccount._money ?? 0);
            }
            // Ticked entries of 300 and 200 give 笔数 2 and 金额 500. A cash line of 400 and a -TK-
            // refund of 50 then give 差额 400 - 50 - 500 = -150. A null entry amount counts as 0.
            _Mean = _ReceivablesList.Where(r => r.UnitAccount._acc_attr == null).Sum(r => r._Rebate._RebateCode.Contains("-TK-") ? -r._Money : r._Money) - _AccountSum;
        }
        /// <summary>
        /// 此处进行 包价账务转单 在进行结算
        /// </summary>
        /// <returns></returns>
        public bool SaveAddAccount()
        {
            // Posts the payment lines with mode 0 of SaveUnitAccountSet without checking 差额. The
            // server reply is shown either way, and only an exact match with SUCCESS returns true.
            if (_ReceivablesList.Count <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "结算项不允许为空！",
                });
                return false;
            }
            List<THUnitAccount> unitaccount = new List<THUnitAccount>();
            unitaccount = SettlementList();
            var msg = HotelConnect.SaveUnitAccountSet(unitaccount.ToArray(), 0);
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = msg });
            if (msg.Equals(Constants.SUCCESS))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 散账，账务集结算列表
        /// </summary>
        private List<THUnitAccount> SettlementList()
        {
            ObservableCollection<THUnitAccount> unitaccountlist = new ObservableCollection<THUnitAccount>();
            // One shift number is fetched per call and stamped on every row.
            string header = HotelConnect.SearchHShiftNo();
            foreach (var item in _ReceivablesList)
            {
                THUnitAccount unitaccount = new THUnitAccount();
                // The row written is the line's own UnitAccount object; the instance created on
                // the line before is replaced and not used.
                unitaccount = item.UnitAccount;
                // Customer code, type and order number come from the customer record, codes and
                // money from the line. The book code is null in loose mode.
                unitaccount._custom_acc = _UnitAccount._medi_code;
                unitaccount._custom_type = _UnitAccount._custom_type;
                unitaccount._order_no = _UnitAccount._order_no;
                unitaccount._business_type = item._Rebate._RebateCode;
                // A receipt is cash code 0, a refund (-TK-) 1: SaveUnitAccountSet sums a book's 核对金额 from them.
                unitaccount._cash_code = item._Rebate._RebateCode.Contains("-TK-") ? 1 : 0;
                unitaccount._business_detail = item._Rebate._RebateDetial;
                unitaccount._money = item._Money;
                unitaccount._creater = User.GetUser()._user_id;
                unitaccount._card_no = item._Rebate.RebateThirdCardID;
                unitaccount._remark = item._Rebate.Remark;
                unitaccount._class_no = header;
                unitaccount._account_book_code = AccountBookCode;
                unitaccountlist.Add(unitaccount);
            }
            return unitaccountlist.ToList();
        }
        /// <summary>
        /// 结算
        /// </summary>
        public bool Save()
        {
            try
            {
                string resultctring = "";
                if (_ReceivablesList.Count <= 0)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                    {
                        Message = "结算项不允许为空！",
                    });
                    return false;
                }
                // Only a balanced session settles: 差额 must be exactly 0 once the ticked entries or
                // the book total are covered.
                if (_Mean != 0)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                    {
                        Message = "所选账务未平",
                    });
                    return false;
                }
                List<THUnitAccount> unitacclist = new List<THUnitAccount>();
                List<THUnitAccount> newunitacclist = new List<THUnitAccount>();
                newunitacclist = SettlementList();
                // Loose mode sends the ticked entries to clear together with the new rows. Any
                // other type posts the rows to the book with mode 1.
                if (InvoiceType == 1)
                {
                    foreach (var unitaccount in _UnitAccountList)
                    {
                        if (unitaccount._IsChecked == true)
                        {
                            unitacclist.Add(unitaccount._UnitAccount);
                        }
                    }
                    resultctring = HotelConnect.AccountsClear(unitacclist, newunitacclist);
                }
                else
                {
                    resultctring = HotelConnect.SaveUnitAccountSet(newunitacclist.ToArray(), 1);
                }

                List<String> strList = new List<String>();

                // Everything after the first comma-separated piece is kept as record ids. A reply
                // made of the success value followed by ",12,13" gives DataID {"12","13"}.
                String[] strs = resultctring.Split(',');
                for (int x = 1; x < strs.Length; x++)
                {
                    strList.Add(strs[x]);
                }
                // 结算数据插入成功
                if (resultctring.StartsWith(Constants.SUCCESS))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                    {
                        Message = "结算成功！",
                    });
                    // One print row per payment line, each with count "1" and today's date.
                    List<BillInfoS> billInfoList = new List<BillInfoS>();
                    _ReceivablesList.ToList().ForEach(a =>
                    {
                        BillInfoS billInfoS = new BillInfoS
                        {
                            BusinessItem = a._Rebate._RebateTitle,
                            Count = "1",
                            Payment = a._Money,
                            Time = DateTime.Now.Date.ToString()
                        };
                        billInfoList.Add(billInfoS);
                    });
                    SettlementPrintModelS model = HotelConnect.GetSettlementDataSource(_UnitAccount._medi_code,
                        User.GetUser()._hotel_code, 1, _AccountCount, _AccountSum, billInfoList);
                    // 差额 is 0 at this point, so the printed receivable equals 金额: clearing 500
                    // prints 500.
                    model.Receivable = (_Mean + _AccountSum).ToString();
                    model.DataID = strList.ToArray();
                    CommonPrintNew.Print<SettlementPrintModelS>(model, new SettlementRenderer());
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                    {
                        Message = resultctring,
                    });
                    return false;
                }
                // True is returned only when the server reports success.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception reaches the caller with no message shown.
                throw ex;
            }
        }
        public Microsoft.Practices.Prism.Commands.DelegateCommand RefundCommand
        {
            get { return new Microsoft.Practices.Prism.Commands.DelegateCommand(ExecRefundCommand); }
        }
        private void ExecRefundCommand()
        {
            // Needs authority TSQX0027 and at least one payment line. It then nets receipts
            // against refunds per tender for the refund window.
            if (!User.VerifyAuthority(Constants.TSQX0027))
            {
                return;
            }
            if (_ReceivablesList.Count <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "退款项不允许为空！",
                });
                return;
            }
            decimal cashMoney = 0;
            decimal yhkMoney = 0;
            decimal wxinMoney = 0;
            decimal aliMoney = 0;
            // Each tender's net is receipts minus refunds over all lines, book lines included. A
            // cash receipt of 300 and a cash refund of 50 give Xj 250.
            _ReceivablesList.Where(r => "YW-DWJS-SK-XJ".Equals(r._Rebate._RebateCode)).ToList().ForEach(x =>
            {
                cashMoney += x._Money;
            });
            _ReceivablesList.Where(r => "YW-DWJS-SK-YHK".Equals(r._Rebate._RebateCode)).ToList().ForEach(x =>
            {
                yhkMoney += x._Money;
            });
            _ReceivablesList.Where(r => "YW-DWJS-TK-XJ".Equals(r._Rebate._RebateCode)).ToList().ForEach(x =>
            {
                cashMoney -= x._Money;
            });
            _ReceivablesList.Where(r => "YW-DWJS-TK-YHK".Equals(r._Rebate._RebateCode)).ToList().ForEach(x =>
            {
                yhkMoney -= x._Money;
            });
            _ReceivablesList.Where(r => "YW-DWJS-SK-WeChatPay".Equals(r._Rebate._RebateCode)).ToList().ForEach(x =>
            {
                wxinMoney += x._Money;
            });
            _ReceivablesList.Where(r => "YW-DWJS-SK-AliPay".Equals(r._Rebate._RebateCode)).ToList().ForEach(x =>
            {
                aliMoney += x._Money;
            });
            _ReceivablesList.Where(r => "YW-DWJS-TK-WeChatPay".Equals(r._Rebate._RebateCode)).ToList().ForEach(x =>
            {
                wxinMoney -= x._Money;
            });
            _ReceivablesList.Where(r => "YW-DWJS-TK-AliPay".Equals(r._Rebate._RebateCode)).ToList().ForEach(x =>
            {
                aliMoney -= x._Money;
            });
            // Ye carries the current 差额; the order also carries the book code, the customer code
            // and the user's hotel code.
            var _Order = new Model.UserModels.AccountsOrder()
            {
                Ye = _Mean,
                Xj = cashMoney,
                Yhk = yhkMoney,
                WxPAY = wxinMoney,
                ZfbPay = aliMoney,
                _medi_code = AccountBookCode,
                CustomAccNo = _UnitAccount._medi_code,
                DayNight = 1,
                _hotelcode = User.GetUser()._hotel_code,
            };
            var refundwindow = new RefundManageWindow(_Order, new ObservableCollection<Accounts>(), "3");
            refundwindow.ShowDialog();
            if (refundwindow != null)
            {
                RefundManageVm childmodel = refundwindow.DataContext as RefundManageVm;
                // A line is added only when the window added at least one row and its password
                // check passed, and only the first added row becomes a line.
                if (childmodel != null && childmodel.UnitAddAccountsList.Any() && childmodel.AccountsOrders.IsVerifyPassword == true)
                {
                    var temItem = new ReceivablesModel();
                    var Rebate = new RebateModel();
                    temItem.UnitAccount = childmodel.UnitAddAccountsList.FirstOrDefault();
                    temItem._Rebate = Rebate;
                    // WeChat and Alipay refund lines get isCanEnable false; other refund lines
                    // keep the model's default.
                    if (temItem.UnitAccount._business_type == "YW-DWJS-TK-AliPay" || temItem.UnitAccount._business_type == "YW-DWJS-TK-WeChatPay")
                    {
                        temItem.isCanEnable = false;
                    }
                    temItem._Rebate._RebateCode = temItem.UnitAccount._business_type;
                    temItem._Rebate._RebateTitle = temItem.UnitAccount._business_detail;
                    temItem._Rebate._RebateDetial = temItem.UnitAccount._business_detail;
                    temItem._Money = (decimal)temItem.UnitAccount._money;
                    // Adding the line reruns Count(false) through the list handler, so 差额 is
                    // recomputed at once.
                    _ReceivablesList.Add(temItem);
                }
            }
        }
        public Microsoft.Practices.Prism.Commands.DelegateCommand RichCommand
        {
            get { return new Microsoft.Practices.Prism.Commands.DelegateCommand(ExecRichCommand); }
        }
        private void ExecRichCommand()
        {
            // Needs authority TSQX0013 and a selected payment line that has an id. Reading
            // _ReceivablesItem also refreshes UnitAccounts, which the checks below test.
            if (!User.VerifyAuthority(Constants.TSQX0013))
            {
                return;
            }
            if (_ReceivablesItem == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "请先选择被冲调账务",
                });
                return;
            }
            if (!_ReceivablesItem.UnitAccount._id.HasValue)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "该数据不能冲调",
                });
                return;
            }
            // Lines whose _acc_attr is "4" or "0" are refused, as are WeChat and Alipay receipts
            // and refunds below.
            if ("4".Equals(UnitAccounts._acc_attr) || "0".Equals(UnitAccounts._acc_attr))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "该数据不能冲调",
                });
                return;
            }
            if (UnitAccounts._business_type == "YW-DWJS-SK-AliPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "支付宝收款暂不允许冲调",
                });
                return;
            }
            if (UnitAccounts._business_type == "YW-DWJS-SK-WeChatPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "微信收款暂不允许冲调",
                });
                return;
            }
            if (UnitAccounts._business_type == "YW-DWJS-TK-AliPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "支付宝退款暂不允许冲调",
                });
                return;
            }
            if (UnitAccounts._business_type == "YW-DWJS-TK-WeChatPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "微信退款暂不允许冲调",
                });
                return;
            }
            // RichWindow receives the shared order, the added-account object and the UnitAccounts
            // copy of the selection.
            var richwindow = new RichWindow(UnitAccountsorder, UnitAddHAccounts, UnitAccounts, new ObservableCollection<Accounts>(), "2");
            richwindow.ShowDialog();
            if (richwindow != null)
            {
                RichVM childmodel = richwindow.DataContext as RichVM;
                if (childmodel != null && childmodel.UnitAddAccountsList.Any())
                {
                    var temItem = new ReceivablesModel();
                    var Rebate = new RebateModel();
                    temItem.UnitAccount = childmodel.UnitAddAccountsList.FirstOrDefault();
                    temItem._Rebate = Rebate;
                    temItem._Rebate._RebateCode = temItem.UnitAccount._business_type;
                    // The reversal line keeps the returned row's code and amount but takes its
                    // title from the selected line with "-冲调" appended.
                    temItem._Rebate._RebateTitle = _ReceivablesItem._Rebate._RebateTitle + "-冲调";
                    temItem._Rebate._RebateDetial = _ReceivablesItem._Rebate._RebateTitle + "-冲调";
                    temItem._Money = (decimal)temItem.UnitAccount._money;
                    _ReceivablesList.Add(temItem);
                }
            }
        }
        /// <summary>
        /// 收款
        /// </summary>
        public DelegateCommand<object> JSCommand
        {
            get { return new DelegateCommand<object>(ExecJSCommand); }
        }
        private void ExecJSCommand(object o)
        {
            // Maps the button text to a rebate code, detail and title. "其他" sets only the code
            // YW-JS-ZDY, leaving detail and title empty.
            var temostr = o.ToString();
            RebateModel Rebate = new RebateModel();
            switch (temostr)
            {
                case "收款":
                    Rebate._RebateCode = "YW-DWJS-SK-XJ";
                    Rebate._RebateDetial = "单位结算-现金";
                    Rebate._RebateTitle = "现金";
                    break;
                case "免单":
                    Rebate._RebateCode = "YW-DWJS-MD";
                    Rebate._RebateDetial = "单位结算-免单";
                    Rebate._RebateTitle = "免单";
                    break;
                case "佣金":
                    Rebate._RebateCode = "YW-DWJS-ZFYJ";
                    Rebate._RebateDetial = "单位结算-佣金";
                    Rebate._RebateTitle = "佣金";
                    break;
                case "支票":
                    Rebate._RebateCode = "YW-DWJS-ZP";
                    Rebate._RebateDetial = "单位结算-支票";
                    Rebate._RebateTitle = "支票";
                    break;
                case "其他":
                    Rebate._RebateCode = "YW-JS-ZDY";
                    break;
                default:
                    break;
            }
            // The resulting rebate goes through AddReceivable's authority check and receipt
            // window.
            AddReceivable(Rebate);
        }
        public Microsoft.Practices.Prism.Commands.DelegateCommand WXinCommand
        {
            get { return new Microsoft.Practices.Prism.Commands.DelegateCommand(ExecWXinCommand); }
        }
        private void ExecWXinCommand()
        {
            // Stamps the customer and hotel codes on the shared order before opening the WeChat
            // window; no authority is checked first.
            UnitAccountsorder.CustomAccNo = _UnitAccount._medi_code;
            UnitAccountsorder._hotelcode = User.GetUser()._hotel_code;
            var wxinWindow = new WXinWindow(UnitAccountsorder, UnitAddHAccounts, new ObservableCollection<Accounts>(), "1");
            wxinWindow.ShowDialog();
            // A row is added only when the window returns one and its password check passed. It is
            // added as a locked line titled with its business detail.
            if (wxinWindow != null && wxinWindow.UnitAddAccountsList != null && wxinWindow.AccountsOrders.IsVerifyPassword == true)
            {
                var item = new ReceivablesModel();
                var Rebate = new RebateModel();
                item.UnitAccount = wxinWindow.UnitAddAccountsList;
                item.isCanEnable = false;
                item._Rebate = Rebate;
                item._Rebate._RebateCode = item.UnitAccount._business_type;
                item._Rebate._RebateTitle = item.UnitAccount._business_detail;
                item._Rebate._RebateDetial = item.UnitAccount._business_detail;
                item._Money = (decimal)item.UnitAccount._money;
                _ReceivablesList.Add(item);
            }
        }
        public Microsoft.Practices.Prism.Commands.DelegateCommand AliCommand
        {
            get { return new Microsoft.Practices.Prism.Commands.DelegateCommand(ExecAliCommand); }
        }
        private void ExecAliCommand()
        {
            // Same flow as the WeChat command, using the Alipay window with the same shared order
            // and the same added-account object.
            UnitAccountsorder.CustomAccNo = _UnitAccount._medi_code;
            UnitAccountsorder._hotelcode = User.GetUser()._hotel_code;
            var aliPayWindow = new AliPayWindow(UnitAccountsorder, UnitAddHAccounts, new ObservableCollection<Accounts>(), "1");
            aliPayWindow.ShowDialog();
            // Only a returned row with a passed password check becomes a line, and it is locked
            // with isCanEnable false.
            if (aliPayWindow != null && aliPayWindow.UnitAddAccountsList != null && aliPayWindow.AccountsOrders.IsVerifyPassword == true)
            {
                var item = new ReceivablesModel();
                var Rebate = new RebateModel();
                item.UnitAccount = aliPayWindow.UnitAddAccountsList;
                item.isCanEnable = false;
                item._Rebate = Rebate;
                item._Rebate._RebateCode = item.UnitAccount._business_type;
                item._Rebate._RebateTitle = item.UnitAccount._business_detail;
                item._Rebate._RebateDetial = item.UnitAccount._business_detail;
                item._Money = (decimal)item.UnitAccount._money;
                _ReceivablesList.Add(item);
            }
        }
    }
}
