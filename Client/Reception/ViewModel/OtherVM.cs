/*
 * Records an extra payment against a bill by cheque, voucher, custom payment type or member
 * points. The constructor takes the shared bill and account list, loads the custom payment types,
 * selects cheque and pre-fills the amount from the bill balance. SaveHandle checks the amount
 * against the bill's open balance and raises the bill totals. With flag "1" it only puts the new
 * entry at the top of the shared list; otherwise it posts the entry to the server and restores
 * totals and points if the post fails. All bill figures live on the AccountsOrder passed in, so
 * every change shows up for the caller too.
 */
using Common.Event;
using Common.ViewModelBase;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using System;
using System.Linq;
using Model;
using System.Collections.ObjectModel;
using Common;

namespace Reception.ViewModel
{
    /// <summary>
    /// View model for the extra-payment dialog; every property raises a change notification with
    /// its own name so the bindings refresh.
    /// </summary>
    public class OtherVM : BaseViewModel
    {
        #region 字段  属性

        /// <summary>
        /// The bill being paid. It is shared with the caller, and SaveHandle writes its totals in
        /// place.
        /// </summary>
        private AccountsOrder _accountsOrders;

        /// <summary>
        /// 金额
        /// </summary>
        private THAccounts _addHAccounts;

        #region  回掉大小

        /// <summary>
        /// 新增结算修改的窗口大小
        /// </summary>
        private bool _isAdd;

        #endregion

        #region  选择付款方式对象

        /// <summary>
        /// 选择支票付款方式
        /// </summary>
        private bool _isCheck;

        /// <summary>
        /// 选择代金券付款方式
        /// </summary>
        private bool _isSecurities;

        /// <summary>
        /// 自定义收款
        /// </summary>
        private bool _isCustom;

        /// <summary>
        /// 积分兑现付款方式
        /// </summary>
        private bool _isIntegrafailure;

        /// <summary>
        /// 自定义收款类型集合
        /// </summary>
        private ObservableCollection<THSettlement> _settlementList;

        /// <summary>
        /// 自定义收款类型选中选项
        /// </summary>
        private THSettlement _selectSettlementItem;

        #endregion

        /// <summary>
        /// 账目集合
        /// </summary>
        private ObservableCollection<Accounts> _addAccounts;

        #endregion

        public OtherVM(AccountsOrder accountsorder, THAccounts addHAccounts, ObservableCollection<Accounts> accountlist)
        {
            // The bill and list are kept as given, not copied, so later edits reach the caller's
            // objects.
            this.AccountsOrders = accountsorder;
            this.AddAccountsList = accountlist;
            //加载自定义类型结算方式集合
            this.InitializeSettlementList();
            //默认选中支票
            this.IsCheck = true;
            // Pre-fills the amount with the negated balance when the balance is below zero,
            // otherwise 0. Example: Ye = -150.5 gives 150.5, and Ye = 20 gives 0.
            AddHAccounts._money = -AccountsOrders.Ye > 0 ? -AccountsOrders.Ye : 0;
            // The bill's SelectedAccountsBlance gets the same pre-filled figure.
            this.AccountsOrders.SelectedAccountsBlance = -AccountsOrders.Ye > 0 ? -AccountsOrders.Ye : 0;
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="flag">0代表新增  1代表修改</param>
        /// <returns></returns>
        public bool SaveHandle(string flag)
        {
            // A missing amount also fails this test, so both null and values of 0 or less are
            // rejected before anything is changed.
            if (!(AddHAccounts._money > 0))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "金额要大于0" });
                return false;
            }
            //科目编号
            string code = "";
            //支付方式
            string method = "";
            //明细
            string detail = "";

            // The branches below compute the open amount in the same way: Zxf + Totalys - Hyk -
            // Qtsk, with null read as 0. Example: 300 + 200 - 100 - 50 = 350, so an amount of 400
            // is refused.
            decimal balance;
            decimal blance_hyk;
            //结算科目名称
            string jskmmc = "";
           
            THAccounts tastr;
            string deleMsg;
            THSettlement set;
            float jifen_exchg_money = 0;
            THSettlement set1;
            THSettlement set2;
            decimal odrys;

            // Rounds to two decimals before any check, so the limits and the posted entry use the
            // same figure.
            AddHAccounts._money = Math.Round((decimal)AddHAccounts._money,2);
           
            // The payment flags are tested in this order and the first true one wins. If none is
            // true, code, method, detail and the settlement name stay empty and saving still goes
            // on.
            if (IsCheck)
            {
                // A cheque needs a voucher number; for the other types it is optional and is only
                // copied into the entry.
                if (string.IsNullOrWhiteSpace(AddHAccounts._voucher_no))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "不能为空号" });
                    return false;
                }

                method = Constants.ZFFS_QT;
                blance_hyk = (AccountsOrders.Zxf ?? 0) + (AccountsOrders.Totalys ?? 0) - (AccountsOrders.Hyk ?? 0);
                //余额
                balance = blance_hyk - (AccountsOrders.Qtsk ?? 0);
                //如果结算方式是支票的话 先计算结算金额不能大于余额 
                if (AddHAccounts._money > balance)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "支票不能大于当前结算额度" });
                    return false;
                }
                //新增结算账目
                code = Constants.YYXM_JS_ZP;
                detail = "支票号：" + AddHAccounts._voucher_no;
                // The display name for the entry comes from the server's settlement record that
                // has this fixed code.
                set = HotelConnect.SearchHSettlement(new THSettlement { _code = code }).FirstOrDefault();
                jskmmc = set._name;

            }
            else if (IsSecurities)
            {
                method = Constants.Paymethod17;
                blance_hyk = (AccountsOrders.Zxf ?? 0) + (AccountsOrders.Totalys ?? 0) - (AccountsOrders.Hyk ?? 0);
                //余额
                balance = blance_hyk - (AccountsOrders.Qtsk ?? 0);
                //如果结算方式是代金券的话 先计算结算金额不能大于余额 
                if (AddHAccounts._money > balance)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "代金券不能大于当前结算额度" });
                    return false;
                }
                //新增结算账目
                code = Constants.YYXM_JS_DJJ;
                detail = "代金劵：" + AddHAccounts._voucher_no;
                set1 = HotelConnect.SearchHSettlement(new THSettlement { _code = code }).FirstOrDefault();
                jskmmc = set1._name;
            }
            else if (IsCustom)
            {
                method = Constants.ZFFS_QT;
                blance_hyk = (AccountsOrders.Zxf ?? 0) + (AccountsOrders.Totalys ?? 0) - (AccountsOrders.Hyk ?? 0);
                //余额
                balance = blance_hyk - (AccountsOrders.Qtsk ?? 0);
                //如果结算方式是自定义收款的话 先计算结算金额不能大于余额 
                if (AddHAccounts._money > balance)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "自定义收款不能大于当前结算额度" });
                    return false;
                }
                // Code and name come from the selected custom type. If nothing was ever selected,
                // the getter returns an empty THSettlement, so both are whatever that new object
                // holds.
                code = this.SelectSettlementItem._code;
                detail = this.SelectSettlementItem._name + "收款";
                jskmmc = this.SelectSettlementItem._name;
            }
            else if (IsIntegrafailure)
            {
                method = Constants.ZFFS_HYK;
                blance_hyk = (AccountsOrders.Zxf ?? 0) + (AccountsOrders.Totalys ?? 0) - (AccountsOrders.Hyk ?? 0);
                //余额
                odrys = blance_hyk - (AccountsOrders.Qtsk ?? 0);
                // Each unit of money costs 100 points. Example: 12.34 needs at least 1234
                // remaining points, and this check runs before the balance check.
                if ((decimal)AccountsOrders.RemainPoint < AddHAccounts._money * 100)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "积分支付余额不足" });
                    return false;
                }
                //如果结算方式是积分支付的话 先计算结算金额不能大于余额 
                if (AddHAccounts._money > odrys)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "积分支付收款不能大于当前结算额度" });
                    return false;
                }
                //修改会员积分
                jifen_exchg_money = Convert.ToSingle(AddHAccounts._money * 100); //会员按找比率折算后的金额
                // This server call happens before the entry is queued or posted, so the points
                // change is already sent when the later steps run; a failed post gives them back.
                HotelConnect.ChangeMemberPoint(AccountsOrders._order_no, AccountsOrders.CardNo, -jifen_exchg_money, BigMemberTypeByIntegalType.HouseFee_Payment);//某人支付账单
                //新增结算账目
                code = Constants.YYXM_JS_JFZF;
                detail = "积分支付会员卡号" + AccountsOrders.CardNo;
                set2 = HotelConnect.SearchHSettlement(new THSettlement { _code = code }).FirstOrDefault();
                jskmmc = set2._name;
            }

           
            // Null totals are set to 0 here, so the sums and the saved values below never work on
            // null.
            if (AccountsOrders.Zsk == null)
            {
                AccountsOrders.Zsk = 0;
            }
            if (AccountsOrders.Zxf == null)
            {
                AccountsOrders.Zxf = 0;
            }
            if (AccountsOrders.Qtsk == null)
            {
                AccountsOrders.Qtsk = 0;
            }

            // Snapshot taken after the null reset, so a failed post restores the zeroed values,
            // not the original nulls.
            var oldZsk = AccountsOrders.Zsk;
            var oldQtsk = AccountsOrders.Qtsk;
            var oldYe = AccountsOrders.Ye;
            // The payment is added to both the total received and the other-payments total.
            AccountsOrders.Zsk = AccountsOrders.Zsk + AddHAccounts._money;

            AccountsOrders.Qtsk = AccountsOrders.Qtsk + AddHAccounts._money;
            // The new balance is received minus consumed minus Totalys, rounded to two places.
            // Example: Zsk 500, Zxf 300, Totalys 200 gives Ye = 0.
            AccountsOrders.Ye = Math.Round((decimal)AccountsOrders.Zsk - (decimal)AccountsOrders.Zxf - (AccountsOrders.Totalys == null ? 0 : (decimal)AccountsOrders.Totalys), 2);
            // The current shift number is looked up once and stamped on the new entry in either
            // branch.
            var classno = HotelConnect.SearchHShiftNo();
            // Flag "1" only updates the in-memory list and bill. No server call is made here, and
            // the point deduction made above stays in place.
            if (flag.Equals("1"))
            {
                // Inserted at index 0 so the newest entry shows first. The bill number falls back
                // to RelaCode when the order number is null.
                AddAccountsList.Insert(0, new Accounts()
                {
                    _id = AddHAccounts._id,
                    _money = AddHAccounts._money,
                    _no = AccountsOrders._order_no == null ? AccountsOrders.RelaCode : AccountsOrders._order_no,
                    _room_no = AccountsOrders._room_no,
                    _business_type = code,//当前结算账号
                    _business_detail = detail,//明细
                    _payment_method = method,//方式
                    _remark = AddHAccounts._remark,
                    _custom_acc_no = AddHAccounts._voucher_no,
                    _creater = Common.User.GetUser()._user_id,
                    _class_no = classno,
                    BusinessName = jskmmc,
                    _room_code = AccountsOrders._room_code,
                    _archives_no = AccountsOrders._archives_no,
                    _num = 1
                });

                // Both success paths set IsVerifyPassword on the shared bill; failure paths leave
                // it unchanged.
                AccountsOrders.IsVerifyPassword = true;
                return true;
            }
            else
            {
                tastr = new THAccounts()
                {
                    _id = AddHAccounts._id,
                    _money = AddHAccounts._money,
                    _no = AccountsOrders._order_no == null ? AccountsOrders.RelaCode : AccountsOrders._order_no,
                    _room_no = AccountsOrders._room_no,
                    _business_type = code,
                    _business_detail = detail,
                    _payment_method = method,
                    _class_no = classno,
                    _remark = AddHAccounts._remark,
                    _custom_acc_no = AddHAccounts._voucher_no,
                    _creater = Common.User.GetUser()._user_id,
                    //房态返回卡号不需要
                    _room_code = AccountsOrders._room_code,
                    _archives_no = AccountsOrders._archives_no,
                    _num = 1
                };

                // Bill totals and points were already changed above, before this post, and are
                // restored on failure; only the exact SUCCESS reply counts as success.
                deleMsg = HotelConnect.OtherHAccounts(tastr);
                // The server reply is shown whether the post worked or not.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = deleMsg });
                // Compared with Equals, so the reply must match Constants.SUCCESS exactly,
                // including case.
                if (deleMsg.Equals(Constants.SUCCESS))
                {
                    AccountsOrders.IsVerifyPassword = true;
                    return true;
                }
                AccountsOrders.Zsk = oldZsk;
                AccountsOrders.Qtsk = oldQtsk;
                AccountsOrders.Ye = oldYe;
                if (IsIntegrafailure)
                {
                    // Adds back the same number of points that were taken off before the post.
                    HotelConnect.ChangeMemberPoint(AccountsOrders._order_no, AccountsOrders.CardNo, jifen_exchg_money, BigMemberTypeByIntegalType.HouseFee_Payment);
                }
                return false;

            }
        }

        #region  属性

        /// <summary>
        /// 账单
        /// </summary>
        public AccountsOrder AccountsOrders
        {
            // Created on first read, so this getter never returns null, even after null is
            // assigned.
            get
            {
                if (_accountsOrders == null)
                {
                    _accountsOrders = new AccountsOrder();
                }

                return _accountsOrders;
            }
            set
            {
                _accountsOrders = value;
                this.RaisePropertyChanged("AccountsOrders");
            }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public THAccounts AddHAccounts
        {
            // Lazily created like AccountsOrders; SaveHandle reads and writes its _money and
            // voucher fields in place.
            get
            {
                if (_addHAccounts == null)
                {
                    _addHAccounts = new THAccounts();
                }
                return _addHAccounts;
            }
            set
            {
                _addHAccounts = value;
                this.RaisePropertyChanged("AddHAccounts");
            }
        }

        #endregion

        #region 当前页面属性

        /// <summary>
        /// 新增结算修改的窗口大小
        /// </summary>
        public bool IsAdd
        {
            get { return _isAdd; }
            set
            {
                _isAdd = value;
                this.RaisePropertyChanged("IsAdd");
            }
        }

        #endregion

        #region 选择付款方式对象

        /// <summary>
        /// 选择支票付款方式
        /// </summary>
        public bool IsCheck
        {
            // Default payment type, set to true by the constructor. Setting it does not clear the
            // other flags, so the view must keep them exclusive.
            get { return _isCheck; }
            set
            {
                _isCheck = value;
                this.RaisePropertyChanged("IsCheck");
            }
        }
        /// <summary>
        /// 选择代金券付款方式
        /// </summary>
        public bool IsSecurities
        {
            get { return _isSecurities; }
            set
            {
                _isSecurities = value;
                this.RaisePropertyChanged("IsSecurities");
            }
        }


        /// <summary>
        /// 自定义收款
        /// </summary>
        public bool IsCustom
        {
            get { return _isCustom; }
            set
            {
                _isCustom = value;
                this.RaisePropertyChanged("IsCustom");
            }
        }


        /// <summary>
        /// 积分兑现付款方式
        /// </summary>
        public bool IsIntegrafailure
        {
            // The points payment type; SaveHandle also reads it again after a failed post to
            // decide whether to return the points.
            get { return _isIntegrafailure; }
            set
            {
                _isIntegrafailure = value;
                this.RaisePropertyChanged("IsIntegrafailure");
            }
        }


        /// <summary>
        /// 自定义收款类型集合
        /// </summary>
        public ObservableCollection<THSettlement> SettlementList
        {
            get
            {
                // Lazily created so InitializeSettlementList can call Clear on it safely.
                if (_settlementList == null)
                {
                    _settlementList = new ObservableCollection<THSettlement>();
                }
                return _settlementList;
            }
            set
            {
                _settlementList = value;
                this.RaisePropertyChanged("SettlementList");
            }
        }

        /// <summary>
        /// 自定义收款类型选中选项
        /// </summary>
        public THSettlement SelectSettlementItem
        {
            get
            {
                // Returns an empty THSettlement when nothing is selected, so callers never get
                // null.
                if (_selectSettlementItem == null)
                {
                    _selectSettlementItem = new THSettlement();
                }
                return _selectSettlementItem;
            }
            set
            {
                _selectSettlementItem = value;
                this.RaisePropertyChanged("SelectSettlementItem");
            }
        }

        /// <summary>
        /// 加载自定义类型集合
        /// </summary>
        public void InitializeSettlementList()
        {
            
            //加载自定义类型集合
            SettlementList.Clear();
            // Asks for the custom payment types by parent code, with the code wrapped in single
            // quotes before it is passed.
            var list = HotelConnect.SearchHSettlement(new THSettlement { _parent_code = "'" + Constants.YYXM_JS_ZDY + "'" });
            // A null or empty result leaves the list empty and the selection unchanged.
            if (list != null && list.Count() > 0)
            {
               
                foreach (var item in list)
                {
                    
                    SettlementList.Add(item);
                }
            }
            // Selects the first loaded type so the custom option has a value before the user picks
            // one.
            if (SettlementList.Count > 0)
            {
                //给自定义类型赋值
                SelectSettlementItem = SettlementList[0];
            }
        }

        #endregion

        /// <summary>
        /// 账目集合
        /// </summary>
        public ObservableCollection<Accounts> AddAccountsList
        {
            get
            {
                // Lazily created. The constructor normally replaces it with the caller's list,
                // which SaveHandle then adds to when flag is "1".
                if (_addAccounts == null)
                {
                    _addAccounts = new ObservableCollection<Accounts>();
                }
                return _addAccounts;
            }
            set
            {
                _addAccounts = value;
                this.RaisePropertyChanged("AddAccountsList");
            }
        }



    }
}
