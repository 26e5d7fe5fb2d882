/*
 * Records a refund against a settlement order, paid either in cash or to a bank card. The
 * constructor keeps the order and the list of entries, sums certain receipt types from that list
 * into two public totals, and selects cash as the default. SaveHandle checks the amount against a
 * refundable limit for the chosen method and picks the business code, payment code and display
 * name. It then either adds the refund to the caller's list or posts it through RefundHAccounts,
 * and lowers the order's Zsk and Ye once the refund is accepted. The sums are computed once, so
 * entries inserted into the list later do not change them.
 */
using Common.Event;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Reception.ViewModel
{
    public class RefundVM : Common.ViewModelBase.BaseViewModel
    {
        private AccountsOrder _accountsOrders;
        /// <summary>
        /// 附加的科目
        /// </summary>
        private THAccounts _addHAccounts;

        private bool _isAdd;

        private bool _isCash;

        private bool _isBank;

        /// <summary>
        /// 记账实体
        /// </summary>
        private ObservableCollection<Accounts> _addAccounts;


        #region 构造函数,初始化
        /// <summary>
        /// 构造函数,初始化数据
        /// </summary>
        /// <param name="accountsorder"></param>
        public RefundVM(AccountsOrder accountsorder, THAccounts addHAccounts, ObservableCollection<Accounts> accountlist)
        {
            AddAccountsList = accountlist;
            AccountsOrders = accountsorder;
            // This setting is read once here. If Y-YH is not "1", bank-card receipts stay out of
            // addAccountYHKZfRedSum for the life of this model.
            THSysConstant sc = HotelConnect.SearchHSysConstant(new THSysConstant { _code = "Y-YH" }).FirstOrDefault();

            if (accountlist.Count > 0)
            {
                // YW-JS-SK-XJ and YW-JS-YJ-XJ add to the cash sum and YW-JS-TK-XJ subtracts from
                // it, so entries of 300, 100 and 150 of these types leave 250. Every matched entry
                // must carry a money value, since .Value is read.
                foreach (var item in accountlist)
                    switch (item._business_type)
                    {
                        case "YW-JS-SK-XJ":
                        case "YW-JS-YJ-XJ":
                            addAccountXJZfRedSum += item._money.Value;
                            break;
                        case "YW-JS-TK-XJ":
                            addAccountXJZfRedSum -= item._money.Value;
                            break;
                        case "YW-JS-SK-YHK":
                        case "YW-JS-YJ-YHK":
                            if (sc != null && sc._first_value == "1")
                                addAccountYHKZfRedSum += item._money.Value;
                            break;
                        default:
                            break;
                    }
            }

            // Cash is selected by default. SaveHandle tests IsCash before IsBank, so cash wins if
            // both are set.
            IsCash = true;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so both sums start at 0 when the
        /// loop above adds to them.
        /// </summary>
        public decimal addAccountXJZfRedSum = 0;

        public decimal addAccountYHKZfRedSum = 0;
        #endregion

        /// <summary>
        /// Flag "1" only queues the entry. "#" posts it without an id and fills res with a settled
        /// or unsettled message, and any other flag posts it with AddHAccounts._id. A failed check
        /// or a refused post returns false and leaves the totals unchanged.
        /// </summary>
        public bool SaveHandle(string flag, ref string res)
        {

            // Rejects a missing amount and anything under one cent, so a refund of 0.004 counts as
            // zero and a negative refund is refused.
            if (AddHAccounts._money == null || AddHAccounts._money < 0.01M)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "金额要大于0" });
                return false;
            }

            string yymc = "";
            string zffs = "";
            string bis = "";
            string BusinessName = "";
            string zffsName = "";
            if (IsCash)//现金
            {
                // The cash limit starts as Xj plus the cash sum. When Y-YH is "1" it becomes Xj +
                // Yhk + both sums, and when Y-WXZFB-TX is "1" WxZfbPay is added. For example, Xj
                // 200, Yhk 300, sums of 50 and 100, and WxZfbPay 80 give 730, so 730 passes and
                // 730.01 fails.
                decimal total = (AccountsOrders.Xj == null ? 0 : (decimal)AccountsOrders.Xj) + addAccountXJZfRedSum;
                // Settings are read again on each save, unlike the bank sum, which was gated once
                // in the constructor.
                THSysConstant sc = HotelConnect.SearchHSysConstant(new THSysConstant { _code = "Y-YH" }).FirstOrDefault();

                THSysConstant scqt = HotelConnect.SearchHSysConstant(new THSysConstant { _code = "Y-WXZFB-TX" }).FirstOrDefault();
                if (sc != null && sc._first_value == "1")
                    total = Convert.ToDecimal(AccountsOrders.Xj == null ? 0 : AccountsOrders.Xj) + Convert.ToDecimal(AccountsOrders.Yhk == null ? 0 : AccountsOrders.Yhk) +
                           addAccountXJZfRedSum + addAccountYHKZfRedSum;
                if (scqt != null && scqt._first_value == "1")
                    total = total + Convert.ToDecimal(AccountsOrders.WxZfbPay == null ? 0 : AccountsOrders.WxZfbPay);



                if (AddHAccounts._money > total)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "退款现金金额不能大于现金可退额" });
                    return false;
                }

                yymc = Common.Constants.YYXM_JS_TK_XJ;
                zffs = Common.Constants.ZFFS_XJ;
                bis = "现金退款";

                // The display name comes from the first settlement item whose code equals the
                // refund business code.
                THSettlement stls = HotelConnect.SearchHSettlement(new THSettlement { _code = yymc }).FirstOrDefault();
                BusinessName = stls._name;
                zffsName = Common.Constants.ZFFS_XJ_Name;
            }
            else if (IsBank)//银行卡
            {
                // Bank-card refunds are limited by Yhk alone, without the sums built in the
                // constructor.
                if (AddHAccounts._money > AccountsOrders.Yhk)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "退款银行卡金额不能大于银行卡可退额" });
                    return false;
                }
                yymc = Common.Constants.YYXM_JS_TK_YHK;
                zffs = Common.Constants.ZFFS_YHK;
                bis = "银行卡退款";
                THSettlement ths = HotelConnect.SearchHSettlement(new THSettlement { _code = yymc }).FirstOrDefault();
                BusinessName = ths._name;
                zffsName = Common.Constants.ZFFS_YHK_Name;
            }
            // Defaults let the subtractions below start from a value. Here the totals change only
            // after the entry is queued or accepted, so nothing needs restoring on failure.
            if (AccountsOrders.Zsk == null)
                AccountsOrders.Zsk = 0;
            if (AccountsOrders.Zxf == null)
                AccountsOrders.Zxf = 0;

            string _shiftNo = HotelConnect.SearchHShiftNo();
            if (flag.Equals("1"))
            {

                // Only this pending entry carries BusinessName and PayName for display.
                AddAccountsList.Insert(0, new Accounts
                {
                    _id = AddHAccounts._id,
                    _money = AddHAccounts._money,
                    _no = AccountsOrders._order_no,
                    _room_no = AccountsOrders._room_no,
                    _business_type = yymc,
                    _business_detail = bis,
                    _payment_method = zffs,
                    _remark = AddHAccounts._remark,
                    _custom_acc_no = AddHAccounts._custom_acc_no,
                    _creater = Common.User.GetUser()._user_id,
                    BusinessName = BusinessName,
                    _class_no = _shiftNo,
                    _room_code = AccountsOrders._room_code,
                    PayName = zffsName,
                    _archives_no = AccountsOrders._archives_no,
                    _num = 1
                });


                // A queued refund lowers Zsk and Ye at once: Zsk 500, Ye 80 and a refund of 80
                // give Zsk 420 and Ye 0.
                AccountsOrders.Zsk = AccountsOrders.Zsk - AddHAccounts._money;
                AccountsOrders.Ye = AccountsOrders.Ye - AddHAccounts._money;
                AccountsOrders.IsVerifyPassword = true;
                return true;
            }
            else
            {
                if (flag.Equals("#"))
                {
                    // This record leaves _id unset and takes _no from RelaCode when the order
                    // number is null.
                    THAccounts b = new THAccounts
                    {
                        _money = AddHAccounts._money,
                        _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                        _room_no = AccountsOrders._room_no,
                        _room_code = AccountsOrders._room_code,
                        _business_type = yymc,
                        _business_detail = bis,
                        _class_no = _shiftNo,
                        _payment_method = zffs,
                        _remark = AddHAccounts._remark,
                        _archives_no = AccountsOrders._archives_no,
                        _creater = Common.User.GetUser()._user_id,
                        _num = 1

                    };
                    string result = HotelConnect.RefundHAccounts(b);
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = result });
                    if (result.Equals(Common.Constants.SUCCESS))
                    {
                        AccountsOrders.Zsk = AccountsOrders.Zsk - AddHAccounts._money;
                        AccountsOrders.Ye = AccountsOrders.Ye - AddHAccounts._money;

                        // res is written only on this path. For example, Ye 50 less a refund of 50
                        // is 0, giving 账务已平, while 50 less 30 gives 账务未平. A refused post leaves
                        // res and the totals as they were.
                        if (AccountsOrders.Ye == 0)
                            res = "账务已平";
                        else
                            res = "账务未平";
                        AccountsOrders.IsVerifyPassword = true;
                        return true;
                    }
                    else
                        return false;
                }
                // Posted with the id from AddHAccounts, with the same RelaCode fallback for _no.
                THAccounts _hAccounts = new THAccounts
                {
                    _id = AddHAccounts._id,
                    _money = AddHAccounts._money,
                    _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                    _room_no = AccountsOrders._room_no,
                    _business_type = yymc,
                    _business_detail = bis,
                    _class_no = _shiftNo,
                    _payment_method = zffs,
                    _remark = AddHAccounts._remark,
                    _archives_no = AccountsOrders._archives_no,
                    _creater = Common.User.GetUser()._user_id,
                    _num = 1
                };
                // The reply is shown whatever it says; only an exact match with SUCCESS updates
                // the totals.
                string result1 = HotelConnect.RefundHAccounts(_hAccounts);
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = result1 });
                if (result1.Equals(Common.Constants.SUCCESS))
                {
                    AccountsOrders.Zsk = AccountsOrders.Zsk - AddHAccounts._money;
                    AccountsOrders.Ye = AccountsOrders.Ye - AddHAccounts._money;
                    AccountsOrders.IsVerifyPassword = true;
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Order实体
        /// </summary>
        public AccountsOrder AccountsOrders
        {
            // Creates an empty order on first read so callers never get null, and raises change
            // notification on set.
            get { if (_accountsOrders == null) _accountsOrders = new AccountsOrder(); return _accountsOrders; }
            set { _accountsOrders = value; RaisePropertyChanged("AccountsOrders"); }
        }

        public THAccounts AddHAccounts
        {
            get { if (_addHAccounts == null) _addHAccounts = new THAccounts(); return _addHAccounts; }
            set { _addHAccounts = value; RaisePropertyChanged("AddHAccounts"); }
        }

        public bool IsAdd
        {
            get { return _isAdd; }
            set { _isAdd = value; RaisePropertyChanged("IsAdd"); }
        }

        public bool IsCash
        {
            get { return _isCash; }
            set { _isCash = value; RaisePropertyChanged("IsCash"); }
        }

        public bool IsBank
        {
            get { return _isBank; }
            set { _isBank = value; RaisePropertyChanged("IsBank"); }
        }

        /// <summary>
        /// 记账实体
        /// </summary>
        public ObservableCollection<Accounts> AddAccountsList
        {
            get
            {
                if (_addAccounts == null)
                    _addAccounts = new ObservableCollection<Accounts>();
                return _addAccounts;
            }
            set { _addAccounts = value; RaisePropertyChanged("AddAccountsList"); }
        }
    }
}
