/*
 * Records a write-off (免单) against a settlement order, either as a pending entry in the caller's
 * list or posted at once through the hotel service. The constructor keeps the order and list it is
 * given and pre-fills the amount from the unpaid balance. SaveHandle checks the amount against the
 * order's settlement total, adds it to the order's Zsk and Qtsk totals and recomputes Ye. It then
 * either queues the entry or posts it, rolling the totals back if the service refuses.
 */
using Common.Event;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using System;
using System.Collections.ObjectModel;

namespace Reception.ViewModel
{
    public class FreeVM : Common.ViewModelBase.BaseViewModel
    {
        private AccountsOrder _accountsOrders;
        /// <summary>
        /// 附加的科目
        /// </summary>
        private THAccounts _addHAccounts;

        private bool _isAdd;

        /// <summary>
        /// 记账实体
        /// </summary>
        private ObservableCollection<Accounts> _addAccounts;


        #region 构造函数,初始化
        /// <summary>
        /// 构造函数,初始化数据
        /// </summary>
        /// <param name="accountsorder"></param>
        public FreeVM(AccountsOrder accountsorder, THAccounts addHAccounts, ObservableCollection<Accounts> accountlist)
        {
            AddAccountsList = accountlist;
            AccountsOrders = accountsorder;
            // Pre-fills the amount owed: a balance Ye of -120.50 gives 120.50, while a balance of
            // 30 or 0 gives 0, which SaveHandle would then refuse.
            AddHAccounts._money = -AccountsOrders.Ye > 0 ? -AccountsOrders.Ye : 0;
        }

        #endregion

        /// <summary>
        /// With flag "1" the entry is only added to AddAccountsList, and true is returned with the
        /// order totals already changed. Any other flag posts it through FreeHAccounts, shows the
        /// service reply and returns whether that reply equals SUCCESS.
        /// </summary>
        public bool SaveHandle(string flag)
        {

            if (AddHAccounts._money == null || AddHAccounts._money < 0.01M)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "金额要大于0" });
                return false;
            }

            // Rounding comes after the 0.01 check and before the limit check, using the default
            // to-even rule, so 12.345 becomes 12.34 and 12.355 becomes 12.36.
            AddHAccounts._money = Math.Round((decimal)AddHAccounts._money, 2);
            // The limit is Zxf + Totalys - Hyk - Qtsk, with nulls read as 0. For example, 500 + 0
            // - 100 - 50 gives 350, so 350 passes and 350.01 is refused.
            decimal maxmd = (AccountsOrders.Zxf == null ? 0 : (decimal)AccountsOrders.Zxf) + (AccountsOrders.Totalys == null ? 0 : (decimal)AccountsOrders.Totalys) - (AccountsOrders.Hyk == null ? 0 : (decimal)AccountsOrders.Hyk)
                - (AccountsOrders.Qtsk == null ? 0 : (decimal)AccountsOrders.Qtsk);
            if (AddHAccounts._money > maxmd)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "免单不能大于当前结算额度" });
                return false;
            }

            string yymc = "";
            string zffs = "";
            string bis = "免单";

            yymc = Common.Constants.YYXM_JS_MD;
            zffs = Common.Constants.ZFFS_QT;
            // Nulls become 0 so the additions and decimal casts below never meet a null.
            if (AccountsOrders.Zsk == null)
                AccountsOrders.Zsk = 0;
            if (AccountsOrders.Zxf == null)
                AccountsOrders.Zxf = 0;
            if (AccountsOrders.Qtsk == null)
                AccountsOrders.Qtsk = 0;

            // The totals are changed before the service call and are restored if FreeHAccounts
            // fails. A null Qtsk is taken as zero here.
            var oldZsk = AccountsOrders.Zsk;
            var oldQtsk = AccountsOrders.Qtsk;
            var oldYe = AccountsOrders.Ye;
            AccountsOrders.Zsk += AddHAccounts._money;
            AccountsOrders.Qtsk += AddHAccounts._money;
            // Ye is recomputed from the new totals rather than adjusted. For example, Zsk 200 plus
            // a write-off of 120 gives 320, and with Zxf 320 and Totalys 0, Ye becomes 0.
            AccountsOrders.Ye = Math.Round(((decimal)AccountsOrders.Zsk - (decimal)AccountsOrders.Zxf - (decimal)(AccountsOrders.Totalys == null ? 0 : AccountsOrders.Totalys)), 2);
            string _shiftNo = HotelConnect.SearchHShiftNo();
            if (flag.Equals("1"))
            {

                // The entry goes to the top of the caller's list and is not posted here. The
                // totals changed above stay changed.
                AddAccountsList.Insert(0, new Accounts
                {
                    _id = AddHAccounts._id,
                    _money = AddHAccounts._money,
                    _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                    _room_no = AccountsOrders._room_no,
                    _business_type = yymc,
                    _business_detail = bis,
                    _remark = AddHAccounts._remark,
                    _payment_method = zffs,
                    _custom_acc_no = AddHAccounts._custom_acc_no,
                    _creater = Common.User.GetUser()._user_id,
                    _class_no = _shiftNo,
                    BusinessName = "免单",
                    _room_code = AccountsOrders._room_code,
                    _archives_no = AccountsOrders._archives_no,
                    _num = 1
                });
                AccountsOrders.IsVerifyPassword = true;
            }
            else
            {
                THAccounts _hAccounts = new THAccounts
                {
                    _id = AddHAccounts._id,
                    _money = AddHAccounts._money,
                    _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                    _room_no = AccountsOrders._room_no,
                    _business_type = yymc,
                    _business_detail = bis,
                    _remark = AddHAccounts._remark,
                    _payment_method = zffs,
                    _custom_acc_no = AddHAccounts._custom_acc_no,
                    _class_no = _shiftNo,
                    _room_code = AccountsOrders._room_code,
                    _archives_no = AccountsOrders._archives_no,
                    _creater = Common.User.GetUser()._user_id,
                    _num = 1
                };
                string result1 = HotelConnect.FreeHAccounts(_hAccounts);
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = result1 });
                if (result1.Equals(Common.Constants.SUCCESS))
                {
                    AccountsOrders.IsVerifyPassword = true;
                    return true;
                }
                else
                {
                    // The service refused, so the three values saved earlier are put back; Zxf
                    // keeps the 0 it may have been given above.
                    AccountsOrders.Zsk = oldZsk;
                    AccountsOrders.Qtsk = oldQtsk;
                    AccountsOrders.Ye = oldYe;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Order实体
        /// </summary>
        public AccountsOrder AccountsOrders
        {
            // Creates an empty order on first read, so SaveHandle and bindings never get null. The
            // setter raises change notification so bound views refresh.
            get { if (_accountsOrders == null) _accountsOrders = new AccountsOrder(); return _accountsOrders; }
            set { _accountsOrders = value; RaisePropertyChanged("AccountsOrders"); }
        }

        /// <summary>
        /// 附加科目实体
        /// </summary>
        public THAccounts AddHAccounts
        {
            get { if (_addHAccounts == null) _addHAccounts = new THAccounts(); return _addHAccounts; }
            set { _addHAccounts = value; RaisePropertyChanged("AddHAccounts"); }
        }

        /// <summary>
        /// 输入类型
        /// </summary>
        public bool IsAdd
        {
            get { return _isAdd; }
            set { _isAdd = value; RaisePropertyChanged("IsAdd"); }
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
