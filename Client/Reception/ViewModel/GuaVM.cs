/*
 * A view model that registers a charge-to-account entry on a guest's order, paid by a unit, an
 * intermediary or another guest. The constructor receives the order, a draft entry and the list of
 * pending entries. It picks the payer type from the order's unit or intermediary name, pre-fills a
 * valid payer and suggests an amount from the order balance. Changed copies the chosen customer
 * into the order and the display names. SaveHandle checks the amount against the bill and the
 * payer's limit, builds the records and updates the order totals, then either queues the entry in
 * the list or sends it to the server, restoring the totals if the server refuses.
 */
using Common;
using Common.Event;
using Common.ViewModelBase;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Reception.ViewModel
{
    /// <summary>
    /// 挂账登记viewmodel
    /// </summary>
    public class GuaVM : BaseViewModel
    {
        /// <summary>
        /// Backing field for AccountsOrders; the getter creates an empty order on first read.
        /// </summary>
        private AccountsOrder _accountsOrders;

        /// <summary>
        /// Backing field for the draft entry; the getter creates it on first read, so the
        /// constructor and SaveHandle can set its fields without a null check.
        /// </summary>
        private THAccounts _addHAccounts;

        /// <summary>
        /// 前台挂账分账
        /// </summary>
        public THAccounts AddHAccounts
        {
            get { return _addHAccounts ?? (_addHAccounts = new THAccounts()); }
            set { _addHAccounts = value; RaisePropertyChanged("AddHAccounts"); }
        }

        /// <summary>
        /// 是否是添加
        /// </summary>
        public bool IsAdd
        {
            get { return _isAdd; }
            set { _isAdd = value; RaisePropertyChanged("IsAdd"); }
        }

        /// <summary>
        /// 是否是单位 
        /// </summary>
        public bool IsUnit
        {
            // The setter does not clear IsMedi or IsPaid. Changed and SaveHandle test IsUnit
            // before the other two, so when several flags are true the unit branch is taken.
            get { return _isUnit; }
            set { _isUnit = value; RaisePropertyChanged("IsUnit"); }
        }

        /// <summary>
        /// 是否是中介
        /// </summary>
        public bool IsMedi
        {
            get { return _isMedi; }
            set { _isMedi = value; RaisePropertyChanged("IsMedi"); }
        }

        /// <summary>
        /// 是否是个人
        /// </summary>
        public bool IsPaid
        {
            get { return _isPaid; }
            set { _isPaid = value; RaisePropertyChanged("IsPaid"); }
        }
        /// <summary>
        /// Backing fields for the mode flags; the constructor sets exactly one of IsUnit or IsMedi
        /// to true, and IsPaid only changes through its setter.
        /// </summary>
        private bool _isAdd;

        private bool _isUnit;

        private bool _isMedi;

        private bool _isPaid;
        #region 绑定源主属性

        /// <summary>
        /// 新增的账目List
        /// </summary>
        public ObservableCollection<Accounts> AddAccountsList
        {
            // A null passed to the setter is replaced by a new empty collection on the next read,
            // so SaveHandle can always insert into it.
            get { return _addAccounts ?? (_addAccounts = new ObservableCollection<Accounts>()); }
            set { _addAccounts = value; RaisePropertyChanged("AddAccountsList"); }
        }
        private ObservableCollection<Accounts> _addAccounts;

        /// <summary>
        /// 挂账的Order
        /// </summary>
        public AccountsOrder AccountsOrders
        {
            get
            {
                if (_accountsOrders == null)
                {
                    _accountsOrders = new AccountsOrder();
                }
                return _accountsOrders;
            }
            set { _accountsOrders = value; RaisePropertyChanged("AccountsOrders"); }
        }

        /// <summary>
        /// 已选客户
        /// </summary>
        public CheckInCustomer SelectCustomer
        {
            // Created on first read so the constructor can set CustormerName on it directly.
            get { return _selectCustomer ?? (_selectCustomer = new CheckInCustomer()); }
            set { _selectCustomer = value; RaisePropertyChanged("SelectCustomer"); }
        }
        private CheckInCustomer _selectCustomer;

        /// <summary>
        /// 单位名
        /// </summary>
        public string Unitname
        {
            get { return _unitname; }
            set { _unitname = value; RaisePropertyChanged("Unitname"); }
        }
        private string _unitname;

        /// <summary>
        /// 中介名
        /// </summary>
        public string Mediname
        {
            get { return _mediname; }
            set { _mediname = value; RaisePropertyChanged("Mediname"); }
        }
        private string _mediname;

        /// <summary>
        /// 代付人
        /// </summary>
        public string Roomname
        {
            get { return _roomname; }
            set { _roomname = value; RaisePropertyChanged("Roomname"); }
        }
        private string _roomname;
        #endregion

        /// <summary>
        /// accountsorder must not be null, because its Uname is read directly after being stored.
        /// accountlist may be null, since the AddAccountsList getter then supplies an empty
        /// collection.
        /// </summary>
        public GuaVM(AccountsOrder accountsorder, THAccounts addHAccounts, ObservableCollection<Accounts> accountlist)
        {
            AccountsOrders = accountsorder;
            AddAccountsList = accountlist; 
            // A non-blank unit name takes precedence: an order carrying both a unit and an
            // intermediary name opens in unit mode.
            if (!String.IsNullOrWhiteSpace(accountsorder.Uname))
            {
                IsUnit = true;
                // Looks up the protocol unit by the order's unit account number and uses only the
                // first match.
                var unit =
                    UserConnect.SearchUProtocolUnit(new TUProtocolUnit() { _archives_no = accountsorder._unit_acc_no })
                               .FirstOrDefault();
                // Yields 0 when there is no unit or no end date, otherwise the sign of end date
                // minus now. A contract with no end date therefore counts as current; one that
                // ended yesterday gives a negative value.
                var UnitCom = unit == null || unit._contract_end == null
                                           ? 0
                                           : DateTime.Compare((DateTime)unit._contract_end, DateTime.Now);
                // Pre-fills the payer only for an existing unit with a nonzero attach amount and a
                // contract not yet ended. Otherwise unit mode stays on with no payer, and
                // SaveHandle later asks for one.
                if (unit != null && unit._attach_amount != 0 && UnitCom >= 0)
                    {
                        Unitname = accountsorder.Uname;
                        AddHAccounts._custom_acc_no = accountsorder._unit_acc_no;
                        SelectCustomer.CustormerName = Unitname;
                    }
                 }
            else if (!String.IsNullOrWhiteSpace(accountsorder.MediName))
            {
                // Same lookup and checks as the unit branch, keyed by the intermediary code.
                IsMedi = true;
                var medi =
                    UserConnect.SearchUMedi(new TUMedi() { _medi_code = accountsorder._medi_code })
                               .FirstOrDefault();
                var mediCom = medi == null || medi._contract_end == null
                                           ? 0
                                           : DateTime.Compare((DateTime)medi._contract_end, DateTime.Now);
                if (medi != null && medi._attach_amount != 0 && mediCom >= 0)
                    {
                        Mediname = accountsorder.MediName;
                        AddHAccounts._custom_acc_no = accountsorder._medi_code;
                        SelectCustomer.CustormerName = Mediname;
                }
            }
            else
            {
                // With neither name on the order, unit mode is chosen with no payer pre-filled.
                IsUnit = true;
            }
            
            // Ye is received minus spent (see SaveHandle), so a positive balance needs no charge
            // and the suggestion is 0. A balance of -350 suggests 350.
            if (AccountsOrders.Ye > 0)
            {
                AddHAccounts._money = 0;
                return;
            }
            AddHAccounts._money = -AccountsOrders.Ye;
        }

        /// <summary>
        /// 客户选择改变
        /// </summary>
        public void Changed()
        {
            // Attached before the assignment on the next line so that a change notification raised
            // by that assignment reaches the handler. Each call adds one more subscription.
            AccountsOrders.PropertyChanged += AccountsOrders_PropertyChanged;
            // The chosen customer's code is written to _unit_acc_no in every mode, including
            // intermediary and personal payers.
            AccountsOrders._unit_acc_no = SelectCustomer.CustomerCode;
            if (IsUnit)
            {
                Unitname = SelectCustomer.CustormerName;
            }
            else if (IsMedi)
            {
                Mediname = SelectCustomer.CustormerName;
            }
            else if (IsPaid)
            {
                // CustormerOther holds the payer's room number (SaveHandle stores it as the room),
                // so the text reads as room followed by the name in brackets.
                Roomname = SelectCustomer.CustormerOther + "(" + SelectCustomer.CustormerName + ")";
            }
        }

        /// <summary>
        /// Mirrors the order's unit account number into the draft entry, where SaveHandle reads it
        /// as the selected payer. A blank value is ignored, so clearing the customer keeps the
        /// previous payer.
        /// </summary>
        void AccountsOrders_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "_unit_acc_no" && !String.IsNullOrWhiteSpace(AccountsOrders._unit_acc_no))
            {
                try
                {
                    AddHAccounts._custom_acc_no = AccountsOrders._unit_acc_no;
                }
                catch (System.Exception)
                {

                    // Any exception from the assignment is reported with the shared generic
                    // message and is not rethrown.
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.EXCEPTION });
                }


            }
        }
        /// <summary>
        /// 挂账分账
        /// </summary>
        /// <param name="flag">1 添加 2 修改</param>
        public bool SaveHandle(string flag)
        {
            // Rejects a missing amount and any amount below 0.01, negative amounts included.
            if (AddHAccounts._money == null || AddHAccounts._money < (decimal)0.01)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "金额要大于0" });
                return false;
            }
            // Rounding comes after the check and uses decimal Math.Round's default half-to-even
            // rule: 12.345 becomes 12.34 and 0.015 becomes 0.02.
            AddHAccounts._money = System.Math.Round((decimal)AddHAccounts._money, 2);
            #region 变量
            var businessType = "";
            //挂账类型
            var paymentType = "";
            var businessDetail = "";
            var businessName = "";
            // The current user is stamped as creator on the unit record, the personal record and
            // the main entry.
            var userId = User.GetUser()._user_id;
            // Both records are always created and passed on, even though each branch fills only
            // one; a personal payment carries an empty unit record.
            THUnitAccount unit = new THUnitAccount();
            THAccounts per = new THAccounts();
            // The shift number is fetched once and stamped on every record built below.
            string ShiftNo = HotelConnect.SearchHShiftNo();
            #endregion
            if (IsUnit || IsMedi)
            {
                if (string.IsNullOrEmpty(AddHAccounts._custom_acc_no))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请先选择单位/中介" });
                    return false;
                }
                unit._custom_acc = AddHAccounts._custom_acc_no;
                // Falls back to RelaCode when the order has no order number.
                unit._order_no = AccountsOrders._order_no ?? AccountsOrders.RelaCode;
                unit._money = AddHAccounts._money;
                unit._creater = userId;
                unit._remark = AddHAccounts._remark;
                unit._class_no = ShiftNo;
                if (IsUnit)
                {
                    // Re-reads the unit by the selected account number, since the user may have
                    // picked another unit than the one pre-filled.
                    var UnitM =
                    UserConnect.SearchUProtocolUnit(new TUProtocolUnit() { _archives_no = AddHAccounts._custom_acc_no })
                               .FirstOrDefault();
                    // An attach amount of 0 marks a unit that may not take charges.
                    if (UnitM._attach_amount == 0)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "当前选中单位不允许挂账" });
                        return false;
                    }
                    paymentType = Constants.ZFFS_QT;
                    // The bill ceiling is spent plus receivable minus card and other payments,
                    // with each null taken as 0. With Zxf 500, Totalys 100, Hyk 0 and Qtsk 200 it
                    // is 400, so 450 is refused.
                    var UnitBl = System.Math.Round(((AccountsOrders.Zxf == null ? 0 : (decimal)AccountsOrders.Zxf) + (AccountsOrders.Totalys == null ? 0 : (decimal)AccountsOrders.Totalys) - (AccountsOrders.Hyk == null ? 0 : (decimal)AccountsOrders.Hyk) - (AccountsOrders.Qtsk == null ? 0 : (decimal)AccountsOrders.Qtsk)),2);
                    if (AddHAccounts._money > UnitBl)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "单位挂账不能大于当前结算额度" });
                        return false;
                    }
                    // An attach amount of -1 skips the remaining-limit check entirely.
                    if (UnitM._attach_amount != -1)
                    {
                        // When no usage record exists, the whole attach amount is the limit;
                        // otherwise the remaining amount reported for the unit is used.
                        var WLCom =
                        UserConnect.QueryUnitAttcoun(new TUMedi() { _medi_code = UnitM._archives_no })
                                   .FirstOrDefault();
                        if (WLCom == null)
                        {
                            if (AddHAccounts._money >UnitM._attach_amount )
                            {
                                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "单位挂账不能大于单位剩余挂账额度" });
                                return false;
                            }
                        }
                        else
                        {
                            if (AddHAccounts._money > Convert.ToDecimal(WLCom._dwgzsyed))
                            {
                                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "单位挂账不能大于单位剩余挂账额度" });
                                return false;
                            }
                        }                        
                    }
                    businessType = Constants.YYXM_JS_GZ_DW;
                    businessDetail = SelectCustomer.CustormerName + "挂账";
                    // Custom type 0 marks a unit record; the intermediary branch uses 1.
                    unit._custom_type = 0;
                    // The display name comes from the settlement entry whose code matches the
                    // business type.
                    var business = HotelConnect.SearchHSettlement(new THSettlement() { _code = businessType }).FirstOrDefault();
                    businessName = business._name;
                }
                else if (IsMedi)
                {
                    // Unlike the unit branch, the bill ceiling is checked here before the
                    // zero-limit test, and that test sits inside the -1 check.
                    var MediM =
                   UserConnect.SearchUMedi(new TUMedi() { _medi_code = AddHAccounts._custom_acc_no })
                              .FirstOrDefault();
                    paymentType = Constants.ZFFS_QT;
                    var MediBl = System.Math.Round(((AccountsOrders.Zxf == null ? 0 : (decimal)AccountsOrders.Zxf) + (AccountsOrders.Totalys == null ? 0 : (decimal)AccountsOrders.Totalys) - (AccountsOrders.Hyk == null ? 0 : (decimal)AccountsOrders.Hyk) - (AccountsOrders.Qtsk == null ? 0 : (decimal)AccountsOrders.Qtsk)), 2);
                    if (AddHAccounts._money > MediBl)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "中介挂账不能大于当前结算额度" });
                        return false;
                    }
                    if (MediM._attach_amount != -1)
                    {
                        // 0 means the intermediary may not take charges; -1 already skipped this
                        // block.
                        if (MediM._attach_amount == 0)
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "当前选中的中介不允许挂账" });
                            return false;
                        }
                        // As for units, a missing usage record makes the full attach amount the
                        // limit.
                        var WLCom =
                        UserConnect.QueryUMedi(new TUMedi() { _medi_code = MediM._medi_code })
                                   .FirstOrDefault();
                        if (WLCom == null)
                        {
                            if (AddHAccounts._money > MediM._attach_amount)
                            {
                                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "中介挂账不能大于中介剩余挂账额度" });
                                return false;
                            }
                        }
                        else
                        {
                            if (AddHAccounts._money > Convert.ToDecimal(WLCom._gzsyed))
                            {
                                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "中介挂账不能大于中介剩余挂账额度" });
                                return false;
                            }
                        }                       
                    }
                    businessType = Constants.YYXM_JS_GZ_ZJ;
                    businessDetail = SelectCustomer.CustormerName + "挂账";
                    // Custom type 1 marks an intermediary record.
                    unit._custom_type = 1;
                    var business =
                    HotelConnect.SearchHSettlement(new THSettlement() { _code = businessType }).FirstOrDefault();
                    businessName = business._name;
                }
                // Business type and detail reach the unit record only through these two branches.
                unit._business_type = businessType;
                unit._business_detail = businessDetail;
            }
            else if (IsPaid)
            {
                // Personal payment: another guest pays from their own account, recorded on the
                // personal record.
                paymentType = Constants.ZFFS_QT;
                if (string.IsNullOrEmpty(AddHAccounts._custom_acc_no))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请先选择代付人" });
                    return false;
                }
                // Compares the bill's room with the paying guest's room, so a guest in the same
                // room cannot be chosen as payer. An order without a room number skips this test.
                if (AccountsOrders._room_no != null && AccountsOrders._room_no.Equals(SelectCustomer.CustormerOther))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "不能自己给自己代付" });
                    return false;
                }
                // Same bill ceiling as the unit and intermediary branches.
                var PaidBl = System.Math.Round(((AccountsOrders.Zxf == null ? 0 : (decimal)AccountsOrders.Zxf) + (AccountsOrders.Totalys == null ? 0 : (decimal)AccountsOrders.Totalys) - (AccountsOrders.Hyk == null ? 0 : (decimal)AccountsOrders.Hyk) - (AccountsOrders.Qtsk == null ? 0 : (decimal)AccountsOrders.Qtsk)), 2);
                if (AddHAccounts._money > PaidBl)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "个人代付不能大于当前结算额度" });
                    return false;
                }
                // The main entry uses the receiving business type, while the payer's record gets
                // the paying type. Its _custom_acc_no points back to this order and its _no to the
                // payer's account.
                businessType = Constants.YYXM_JS_GZ_GRR;
                per._business_type = Constants.YYXM_JS_GZ_GRC;
                per._money = AddHAccounts._money;
                per._room_no = SelectCustomer.CustormerOther;
                per._no = AddHAccounts._custom_acc_no;
                per._remark = AddHAccounts._remark;
                per._payment_method = Constants.ZFFS_QT;
                per._creater = userId;
                per._class_no = ShiftNo;
                per._archives_no = SelectCustomer.ArchivesNo;
                per._custom_acc_no = AccountsOrders._order_no;
                per._num = 1;
                businessName = "他人支付";
                // The detail names the paying room, so it reads "被" followed by that room and
                // "代付".
                businessDetail = "被" + per._room_no + "代付";
            }
            // Zsk and Zxf are set to 0 when missing so the sum and the balance below do not yield
            // null; a missing Qtsk counts as 0 in the addition.
            if (AccountsOrders.Zsk == null)
            {
                AccountsOrders.Zsk = 0;
            }
            if (AccountsOrders.Zxf == null)
            {
                AccountsOrders.Zxf = 0;
            }
            // Kept so the totals can be restored if the server rejects the entry.
            var oldZsk = AccountsOrders.Zsk;
            var oldQtsk = AccountsOrders.Qtsk;
            var oldYe = AccountsOrders.Ye;
            // The charge counts as money received. With Zsk 200, Zxf 500, Totalys 100 and a charge
            // of 150, Zsk becomes 350 and Ye becomes 350 - 500 - 100 = -250.
            AccountsOrders.Zsk = AccountsOrders.Zsk + AddHAccounts._money;
            AccountsOrders.Qtsk = (AccountsOrders.Qtsk ?? 0) + AddHAccounts._money;
            // Totals are updated before the flag check; the save path restores them when the save
            // fails.
            AccountsOrders.Ye = System.Math.Round(((decimal)AccountsOrders.Zsk - (decimal)AccountsOrders.Zxf - (AccountsOrders.Totalys == null ? 0 : (decimal)AccountsOrders.Totalys)),2);
            //只添加账务 不插入数据库
            if (flag.Equals("1"))
            {
                // Only flag "1" takes this path: the entry goes to the front of the pending list
                // with no server call, and the updated totals are kept. Any other flag value is
                // saved to the server.
                AddAccountsList.Insert(0, new Accounts()
                {
                    _id = AddHAccounts._id,
                    _money = AddHAccounts._money,
                    _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                    _room_no = AccountsOrders._room_no,
                    _business_type = businessType,
                    _business_detail = businessDetail,
                    _remark = AddHAccounts._remark,
                    _payment_method = paymentType,
                    _custom_acc_no = AddHAccounts._custom_acc_no,
                    _creater = User.GetUser()._user_id,
                    _class_no = ShiftNo,
                    BusinessName = businessName,
                    _hAccounts_paid = per,
                    _hUnitAccount = unit,
                    _room_code = AccountsOrders._room_code,
                    _archives_no = AccountsOrders._archives_no,
                    _num = 1
                });
                // Set on both success paths, after queuing here or after a successful server save.
                AccountsOrders.IsVerifyPassword = true;
                return true;
            }
            // Built from the same values as the queued entry but without _id, since it is sent to
            // the server directly.
            THAccounts account = new THAccounts()
            {
                _money = AddHAccounts._money,
                _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                _room_code = AccountsOrders._room_code,
                _room_no = AccountsOrders._room_no,
                _business_type = businessType,
                _business_detail = businessDetail,
                _class_no = ShiftNo,
                _remark = AddHAccounts._remark,
                _payment_method = paymentType,
                _custom_acc_no = AddHAccounts._custom_acc_no,
                _hAccounts_paid = per,
                _hUnitAccount = unit,
                _archives_no = AccountsOrders._archives_no,
                _creater = User.GetUser()._user_id,
                _num = 1
            };
            // The server's reply is shown to the user whatever it says; only a reply equal to
            // Constants.SUCCESS counts as saved.
            var str = HotelConnect.GuaHAccounts(account, unit, per);
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = str });
            if (str.Equals(Constants.SUCCESS))
            {
                AccountsOrders.IsVerifyPassword = true;
                return true;
            }
            // Restores the totals captured earlier. The zero defaults written to Zsk and Zxf
            // before the capture are not undone, so those stay 0 rather than null.
            AccountsOrders.Zsk = oldZsk;
            AccountsOrders.Qtsk = oldQtsk;
            AccountsOrders.Ye = oldYe;
            return false;
        }
    }
}
