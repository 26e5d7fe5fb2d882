/*
 * Settles the open charges of one company or intermediary account against receipt, refund and
 * offset lines, either as loose unsettled charges or as a whole account book. The constructor
 * picks the mode from the book it is given, Init fills the labels and the account code, and
 * GetAccount loads the charges into _UnitAccountList. For a book, GetAccount also loads the book's
 * earlier settlement lines into _ReceivablesList. Receipt lines come back from ReceiptWindow
 * through the Messenger to action, while the refund, offset, WeChat and Alipay dialogs are read
 * after they close; every change to either list reruns Count, which keeps 笔数, 金额 and 差额 current.
 * Save accepts only a zero 差额, posts the lines built by SettlementList and prints a settlement
 * slip; SaveAddAccount posts the same lines without that check.
 */
using Common;
using Common.Class;
using Common.Command;
using Common.Event;
using CustomerManagement.Bussiness;
using CustomerManagement.ChildWindow;
using GalaSoft.MvvmLight.Messaging;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using Reception.AccountsProcessView;
using Reception.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CustomerManagement.ViewModel
{
    /// <summary>
    /// 结算VM
    /// </summary>
    public class AccountClearingVM : Common.ViewModelBase.BaseViewModel
    {
        #region 全局

        /// <summary>
        /// XUAML实体对象
        /// </summary> 
        private UnitAccountModel _UnitAccount;
        /// <summary> 
        /// 编号
        /// </summary>
        private string code = "";
        /// <summary>
        /// 账簿编码
        /// </summary>
        string AccountBookCode;
        /// <summary>
        /// 账簿来源
        /// </summary>
        string AccountSourceCode;
        /// <summary>
        /// 名称
        /// </summary>
        private string name;
        /// <summary>
        /// 数量
        /// </summary>
        private int accountcount;
        /// <summary>
        /// 合计金额
        /// </summary>
        private decimal accountsum;
        /// <summary>
        /// 差额
        /// </summary>
        private decimal mean;
        /// <summary>
        /// 账务订单
        /// </summary>
        AccountsOrder UnitAccountsorder = new AccountsOrder();
        /// <summary>
        /// 账务实体类(新增的账务时使用)
        /// </summary>
        Accounts UnitAccounts = new Accounts();
        /// <summary>
        /// 单位账务实体类(新增的单位账务时使用)
        /// </summary>
        THAccounts UnitAddHAccounts = new THAccounts();
        /// <summary>
        /// 账簿实体
        /// </summary>
        THAccountBook _AccSet;
        #endregion

        #region 账务相关

        /// <summary>
        /// 账务列表
        /// </summary>
        private ObservableCollection<AClearingModel> unitaccountlist = new ObservableCollection<AClearingModel>();
        /// <summary>
        /// 账务列表属性
        /// </summary>
        public ObservableCollection<AClearingModel> _UnitAccountList
        {
            get { return unitaccountlist; }
            set
            {
                // Assigning a new collection leaves the CollectionChanged handlers the constructor
                // attached on the old one, so the totals would no longer follow the list;
                // GetAccount clears and refills the existing collection instead.
                unitaccountlist = value;
                RaisePropertyChanged("_UnitAccountList");
            }
        }
        /// <summary>
        /// 账务列表当前实体对象
        /// </summary>
        private AClearingModel unitaccountitem;
        /// <summary>
        /// 账务列表当前实体对象属性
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
        /// 应收款列表
        /// </summary>
        private ObservableCollection<ReceivablesModel> receivableslist = new ObservableCollection<ReceivablesModel>();
        /// <summary>
        /// 应收款列表属性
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
        /// <summary>
        /// 应收款当前实体对象
        /// </summary>
        private ReceivablesModel receaivblesitem;
        /// <summary>
        /// 应收款当前实体对象属性
        /// </summary>
        public ReceivablesModel _ReceivablesItem
        {
            // Reading this property, not only setting it, copies the selected line into
            // UnitAccounts and sets UnitAccountsorder._id. ExecRichCommand relies on this: its
            // checks on UnitAccounts come after it reads _ReceivablesItem.
            get
            {
                if (receaivblesitem != null)
                {
                    UnitAccounts._id = receaivblesitem.UnitAccount._id;
                    UnitAccounts._acc_attr = receaivblesitem.UnitAccount._acc_attr;
                    // The rebate code becomes the business type that ExecRichCommand tests against
                    // the WeChat and Alipay codes.
                    UnitAccounts._business_type = receaivblesitem._Rebate._RebateCode;
                    UnitAccounts._business_detail = receaivblesitem._Rebate._RebateDetial;
                    UnitAccounts._money = receaivblesitem._Money;
                    UnitAccounts._create_time = receaivblesitem.UnitAccount._settle_time;
                    UnitAccounts.BusinessName = receaivblesitem._Rebate._RebateTitle;
                    UnitAccounts._archives_no = receaivblesitem._CardNo;
                    UnitAccountsorder._id = receaivblesitem.UnitAccount._id; //账务订单实体属性的编号，默认等于账务编号
                }
                return receaivblesitem;
            }
            set
            {
                // Setting only stores the line; the copy into UnitAccounts happens on the next
                // read.
                receaivblesitem = value;
                RaisePropertyChanged("_ReceivablesItem");
            }
        }
        #endregion

        #region 放入回调的action里

        /// <summary>
        /// 将回调内容放入应付款以便处理
        /// </summary>
        /// <param name="obj"></param>
        private void action(GalaSoft.MvvmLight.Messaging.NotificationMessage<ReceivablesModel> obj)
        {
            // Only notifications tagged 收款Model are handled; any other
            // NotificationMessage<ReceivablesModel> reaching this recipient is ignored.
            if (obj.Notification.Equals("收款Model"))
            {
                // A line merges with an existing one only if rebate code and card number match and
                // the existing line's account has no _acc_attr, so lines that carry an attribute
                // are never added to. Example: a second cash receipt of 100 on an existing cash
                // line of 200 with the same card number gives one line of 300.
                ReceivablesModel item = _ReceivablesList.FirstOrDefault(r => r._Rebate._RebateCode == obj.Content._Rebate._RebateCode && r._CardNo == obj.Content._CardNo && r.UnitAccount._acc_attr == null);
                if (item == null)
                {
                    // Adding raises CollectionChanged, whose handler runs Count(false), so no
                    // explicit recount is needed here.
                    _ReceivablesList.Add(obj.Content);
                }
                else
                {
                    // Changing _Money on an existing line does not change the collection and fires
                    // no handler, so Count is called here to refresh 差额.
                    item._Money += obj.Content._Money;
                    Count(false);
                }
            }
        }

        /// <summary>
        /// 笔数/金额 of the ticked entries (on a tick) and 差额: the receipt lines added here (no _acc_attr), a
        /// refund against them, less 金额. Lines listed from a book were booked before and are not counted again
        /// (a picked book counts whole as open).
        /// </summary>
        private void Count(bool ticked)
        {
            if (ticked)
            {
                // Count(false) leaves _AccountCount and _AccountSum alone, so the book totals set
                // by GetAccount and SelectAccSetCom survive receipt changes. Count(true), run on
                // each tick and each entry added, recounts from the ticked entries only.
                _AccountCount = _UnitAccountList.Count(x => x._IsChecked);
                // Entries whose money is null count as 0.
                _AccountSum = _UnitAccountList.Where(x => x._IsChecked).Sum(x => x._UnitAccount._money ?? 0);
            }
            // Codes containing -TK- subtract. Example: a cash receipt of 300 and a cash refund of
            // 50 against ticked entries worth 250 give 300 - 50 - 250 = 0, which is what Save
            // requires.
            _Mean = _ReceivablesList.Where(r => r.UnitAccount._acc_attr == null).Sum(r => r._Rebate._RebateCode.Contains("-TK-") ? -r._Money : r._Money) - _AccountSum;
        }
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="unitaccount"></param>
        public AccountClearingVM(UnitAccountModel unitaccount,THAccountBook accountbook)
        {
            // Registration is tied to this instance; action then runs for every
            // NotificationMessage<ReceivablesModel> sent through the default Messenger.
            Messenger.Default.Register<GalaSoft.MvvmLight.Messaging.NotificationMessage<ReceivablesModel>>(this, action);
            // The totals follow each tick of an entry and each receipt line added.
            _UnitAccountList.CollectionChanged += (s, e) => { foreach (AClearingModel x in e.NewItems ?? new AClearingModel[0]) x.PropertyChanged += (o, a) => Count(true); Count(true); };
            // Clear raises a Reset whose NewItems is null, which the empty-array fallback in the
            // handler above covers; changes to the receipt list only recompute 差额 through
            // Count(false).
            _ReceivablesList.CollectionChanged += (s, e) => Count(false);
            // Init, GetAccount, SettlementList, GetYskYue and Save all read this account's type
            // and codes.
            _UnitAccount = unitaccount;
            // accountbook itself must not be null. A book with a code switches to book mode, and
            // AccountSourceCode, set only here, later tells GetAccount to take the totals from the
            // book record.
            if (accountbook.AccountBookCode != null)
            {
                AccountSourceCode = accountbook.AccountBookCode;
                AccountSetSource = false;  //挂账账簿账务来源是否需要隐藏  含义是不需要
                InvoiceType = ( int)InvoiceMode.AccountSet;  //账簿账务
                AccSet = accountbook;
            }
            else
            {
                // The Invoice branch of the InvoiceType setter also nulls AccSet and
                // AccountBookCode, so no book is carried into loose-charge mode.
                InvoiceType = (int)InvoiceMode.Invoice;  //结算账务
            }
            // Init must run after InvoiceType and AccSet are set, because GetAccount branches on
            // both.
            Init();
        }
        #endregion

        #region 方法

        #region 加载
        /// <summary>
        /// 加载
        /// </summary>
        private void Init()
        {
            #region 绑定属性
            // _custom_type decides all that follows: a company uses _archives_no and _unit_name,
            // any other type uses _medi_code and _medi_name. code is the key that GetAccount
            // queries by and that the dialogs receive.
            if (_UnitAccount._custom_type ==(short)CustomsOfType.Company)
            {
                UnitOrInter = "单位名称：";
                // YJVisibility is collapsed for companies and visible for every other type.
                YJVisibility = System.Windows.Visibility.Collapsed;
                code = _UnitAccount._archives_no;
                _Name = _UnitAccount._unit_name;
                // DayNight travels with UnitAccountsorder into the offset, WeChat and Alipay
                // windows, and into the refund order.
                UnitAccountsorder.DayNight = (short)BusinessType.Day;//昼夜类型
            }
            else
            {
                YJVisibility = System.Windows.Visibility.Visible;
                UnitOrInter = "中介名称：";
                code = _UnitAccount._medi_code;
                _Name = _UnitAccount._medi_name;
                UnitAccountsorder.DayNight = (short)BusinessType.Night;//昼夜类型
            }
            // Totals start at zero; in book mode GetAccount may overwrite them at once.
            _AccountCount = 0;
            _AccountSum = 0;
            _Mean = 0;
            #endregion
            //加载账务
            GetAccount();
        }

        /// <summary>
        /// 查询对应发生方账务
        /// </summary>
        private void GetAccount()
        {
            // Clearing both lists fires their handlers, so Count resets 笔数 and 金额 to 0 (nothing is
            // ticked) before the reload.
            _UnitAccountList.Clear();
            _ReceivablesList.Clear();
            THUnitAccount modal = new THUnitAccount();
            modal._custom_acc = code;
            // The posted-charge type differs for a company and an intermediary; Invoice mode
            // filters on it in the query, book mode after it.
            bool acctype = _UnitAccount._custom_type == (short)CustomsOfType.Company;
            string business_type = acctype ? "YW-JS-GZ-DW" : "YW-JS-GZ-ZJ";
            // The hotel code is added to the query only when the current user has one.
            if (!string.IsNullOrEmpty(Common.User.GetUser()._hotel_code))
            {
                modal._hotel_code = Common.User.GetUser()._hotel_code;
            }
            // Invoice mode asks for this account's unsettled (_is_settle 0) charges of the
            // posted-charge type.
            if (InvoiceType == (int)InvoiceMode.Invoice)
            {
                modal._is_settle = 0;
                modal._business_type = business_type;

                ObservableCollection<AClearingModel> alllist = new ObservableCollection<AClearingModel>();
                alllist = HotelConnect.SelectUnitAccount(modal);
                // Charges already attached to an account book are left out, so only loose charges
                // are offered for ticking.
                var list = alllist.Where(X => string.IsNullOrWhiteSpace(X._UnitAccount._account_book_code));
                //转换实体
                foreach (var item in list)
                {
                    AClearingModel itemacc = new AClearingModel
                    {
                        _IsChecked = false,
                        _UnitAccount = item._UnitAccount,
                        _room_no = item._room_no,
                        _name = item._name,
                        _business_name = item._business_name,
                    };
                    // For lines that have a _source, the room column shows the business detail
                    // followed by the order number instead of the room number.
                    if (!string.IsNullOrEmpty(item._UnitAccount._source))
                    {
                        itemacc._room_no = item._UnitAccount._business_detail + item._UnitAccount._order_no;
                    }
                    _UnitAccountList.Add(itemacc);

                }
            }
            else if (InvoiceType == (int)InvoiceMode.AccountSet)
            {
                // Send with a target type delivers the IsCheck string only to recipients
                // registered as AccountClearing.
                Messenger.Default.Send<string, AccountClearing>("IsCheck");

                // Reading AccSet runs its getter, which empties both lists and zeroes the totals
                // when no book is set; book mode then stays empty until a book is picked.
                if (AccSet != null)
                {
                    modal._account_book_code = AccSet.AccountBookCode;
                    AccountBookCode = modal._account_book_code; //账簿编号
                    // The book code rides on the order's _medi_code field, just as
                    // ExecRefundCommand passes AccountBookCode in _medi_code.
                    UnitAccountsorder._medi_code = AccountBookCode;  //账簿编号赋值给订单完成挂账登记

                    //获取账务列表
                    ObservableCollection<AClearingModel> alllist = new ObservableCollection<AClearingModel>();
                    // One query returns the whole book: the posted charges are kept here by their
                    // type, and IsSettleAccount picks the settlement lines from the same result.
                    alllist = HotelConnect.SelectUnitAccount(modal);
                    List<AClearingModel> list = alllist.Where(x => x._UnitAccount._business_type== business_type).ToList() ;
                    foreach (var item in list)
                    {
                        AClearingModel itemacc = new AClearingModel
                        {
                            _IsChecked = false,
                            _UnitAccount = item._UnitAccount,
                            _room_no = item._room_no,
                            _name = item._name,
                            _business_name = item._business_name,
                        };
                        if (!string.IsNullOrEmpty(item._UnitAccount._source))
                        {
                            itemacc._room_no = item._UnitAccount._business_detail + item._UnitAccount._order_no;
                        }
                        _UnitAccountList.Add(itemacc);
                      
                    }

                    //计算账务列表项的账务总数和合计金额
                    if (!string.IsNullOrWhiteSpace(AccountSourceCode))
                    {
                        // AccountSourceCode is only set by the constructor, so a book opened from
                        // outside takes its totals from the book record: every listed entry
                        // counts, 金额 is GuaMoeny and 差额 is CheckMoney less GuaMoeny, e.g. 800
                        // checked against 1000 owed gives -200.
                        _AccountCount = _UnitAccountList.Count;
                        _AccountSum = Convert.ToDecimal(AccSet.GuaMoeny);
                        // A missing CheckMoney is taken as 0, so the .Value read below does not
                        // fail on it.
                        AccSet.CheckMoney = AccSet.CheckMoney == null ? 0 : AccSet.CheckMoney;

                        _Mean = AccSet.CheckMoney.Value - AccSet.GuaMoeny.Value;
                    }
                    // Each line IsSettleAccount adds fires Count(false), which recomputes 差额 from
                    // the receipt list, so the value set above stays only when no settlement line
                    // is found.
                    IsSettleAccount(alllist);
                }
            }
          
        }
        /// <summary>
        /// 列表勾选（结算账簿）
        /// </summary>
        /// <param name="acclist">从后台搜索到的账务列表ObservableCollection<AClearingModel></param>
        private void IsSettleAccount(ObservableCollection<AClearingModel> acclist)
        {
            //查询账务列表里所有单位、中介结算的项目
            List<AClearingModel> list = acclist.Where(x => x._UnitAccount._business_type.Contains("YW-DWJS") || x._UnitAccount._business_type.Contains("YW-JS-ZDY")).ToList();
            //新创建一个回掉应收款结算项实体类
            foreach (var item in list)
            {
                // Lines whose type contains YW-DWJS or YW-JS-ZDY are turned back into receivable
                // rows; the rebate is rebuilt from the stored business type, detail and name.
                RebateModel rebate = new RebateModel();
                rebate._RebateCode = item._UnitAccount._business_type;
                rebate._RebateDetial = item._UnitAccount._business_detail;
                rebate._RebateTitle = item._business_name;
                // The title is also written into the account's _business_detail_like1.
                item._UnitAccount._business_detail_like1 = rebate._RebateTitle;
                // These loaded rows are created with isCanEnable false, as are the WeChat and
                // Alipay rows added later.
                ReceivablesModel recModel = new ReceivablesModel
                {
                    UnitAccount = item._UnitAccount,
                    _Money = Convert.ToDecimal(item._UnitAccount._money),
                    _AccNo = item._UnitAccount._custom_acc,
                    _CardNo = item._UnitAccount._card_no,
                    _Rebate = rebate,
                    isCanEnable = false
                };
                
                _ReceivablesList.Add(recModel);
            }

        }

        /// <summary>
        /// 账务类型转换
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private static string ConvertAttr(string item)
        {
            string acc_attr = "";
            // Codes 0, 1, 2, 4 and 5 map to their labels; 3, null and any other value fall to
            // default and read as 正常. ExecRichCommand refuses offsets on 4 and 0, the codes shown
            // here as DEL and 取消.
            switch (item)
            {
                case "0":
                    acc_attr = "取消";
                    break;
                case "1":
                    acc_attr = "正常";
                    break;
                case "2":
                    acc_attr = "挂账";
                    break;
                case "4":
                    acc_attr = "DEL";
                    break;
                case "5":
                    acc_attr = "调整";
                    break;
                default:
                    acc_attr = "正常";
                    break;
            }

            return acc_attr;
        }
        #endregion

        #region 收款项增加
        /// <summary>
        /// 收款项增加
        /// </summary>
        /// <param name="rebate"></param>
        public void AddReceivable(RebateModel rebate)
        {
            // Free-of-charge (YW-DWJS-MD) needs authority TSQX0020; without it the method returns
            // before opening the window.
            if (rebate._RebateCode.Equals("YW-DWJS-MD") && !Common.User.VerifyAuthority(Constants.TSQX0020))
            {
                return;
            }
            // The window gets the current 差额 and the account. This method adds nothing to
            // _ReceivablesList itself; new lines arrive through action.
            ReceiptWindow receiptwindow = new ReceiptWindow(rebate, _Mean, _UnitAccount);
            receiptwindow.ShowDialog();
        }
        #endregion

        #region 保存新增账务
        /// <summary>
        /// 保存新增账务
        /// </summary>
        /// <returns></returns>
        public bool SaveAddAccount()
        {
            // Unlike Save, this posts without checking 差额 or the prepayment balance.
            if (_ReceivablesList.Count <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "结算项不允许为空" });
                return false;
            }

            //要保存的实体对象
            List<THUnitAccount> addlist = new List<THUnitAccount>();
            addlist = SettlementList();
            //保存到数据库
            string res = HotelConnect.SaveUnitAccountSet(addlist.ToArray(), 0);
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = res });
            // Success needs an exact match here, whereas Save accepts a reply that starts with
            // SUCCESS and carries ids after it.
            if (res.Equals(Constants.SUCCESS))
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }
        /// <summary>
        /// Builds one THUnitAccount per receivable line, plus an extra membership-card receipt
        /// record ahead of each HYK line that has no card number; Save and SaveAddAccount both post
        /// this list.
        /// </summary>
        private List<THUnitAccount> SettlementList()
        {
            ObservableCollection<THUnitAccount> list = new ObservableCollection<THUnitAccount>();
            // The shift number is fetched once for the ordinary lines; the membership-card record
            // fetches it again itself.
            string class_no = HotelConnect.SearchHShiftNo();
            foreach (var item in _ReceivablesList)
            {
                // A membership-card line (YW-DWJS-HYK) whose account has no card number gets a
                // separate record booked on the card account (_AccNo, custom type 2).
                if (string.IsNullOrWhiteSpace(item.UnitAccount._card_no) && item._Rebate._RebateCode =="YW-DWJS-HYK")
                {
                    // The detail text follows _custom_type: 1 gives the intermediary wording, 0
                    // the company wording, and anything else the general wording.
                    THUnitAccount vipaccuunt = new THUnitAccount
                    {
                        _custom_type = 2,
                        _custom_acc = item._AccNo,
                        _order_no = _UnitAccount._order_no,
                        _business_type = Constants.YYXM_JS_SK_HYK,
                        _business_detail = _UnitAccount._custom_type == 1 ? "中介账务结算-会员卡收款" : (_UnitAccount._custom_type == 0 ? "单位账务结算-会员卡收款" : "账务结算-会员卡收款"),
                        _money = item._Money,
                        _creater = Common.User.GetUser()._user_id,
                        _card_no = item._CardNo,
                        _remark = item._Rebate.Remark,
                        _class_no = HotelConnect.SearchHShiftNo(),
                        _account_book_code = AccountBookCode
                    };
                    list.Add(vipaccuunt);
                }             
                THUnitAccount modal = new THUnitAccount();
                // modal takes the line's UnitAccount, and its fields are then overwritten for
                // posting.
                modal = item.UnitAccount;
                // _custom_type 1 posts under _medi_code; any other type posts under _archives_no.
                modal._custom_acc = _UnitAccount._custom_type == 1 ? _UnitAccount._medi_code : _UnitAccount._archives_no;                 
                modal._custom_type = _UnitAccount._custom_type;
                modal._order_no = _UnitAccount._order_no;
                if (string.IsNullOrWhiteSpace(item.UnitAccount._card_no) && item._Rebate._RebateCode == "YW-DWJS-HYK")
                {
                    // For such a card line the card number is the card account, matching the extra
                    // record above.
                    modal._card_no = item._AccNo;
                }
                else
                {
                    // Otherwise the line's card number is used, or the third-party card id when it
                    // is null.
                    modal._card_no = item._CardNo == null ? item._Rebate.RebateThirdCardID : item._CardNo;
                }
               
                // A stored business type wins; new lines have none and take the rebate code.
                modal._business_type = item.UnitAccount._business_type == null ? item._Rebate._RebateCode : item.UnitAccount._business_type;
                // A receipt is cash code 0, a refund (-TK-) 1: SaveUnitAccountSet sums a book's 核对金额 from them.
                modal._cash_code = item._Rebate._RebateCode.Contains("-TK-") ? 1 : 0;
                modal._money = item._Money;
                // Every line goes out as settled (_is_settle 1).
                modal._is_settle = 1;
                modal._creater = Common.User.GetUser()._user_id;
                modal._remark = item.UnitAccount._remark == null ? item._Rebate.Remark : item.UnitAccount._remark;
                modal._class_no = class_no;
                // AccountBookCode is null in Invoice mode, because the InvoiceType setter clears
                // it, so loose settlements carry no book code.
                modal._account_book_code = AccountBookCode;
                list.Add(modal);
            }

            return list.ToList();
        }

        #endregion

        #region 保存结算信息

        /// <summary>
        /// Returns the prepayment balance (_yskye) of this account from the user service; a company
        /// is looked up by _archives_no, an intermediary (Medium) by _medi_code.
        /// </summary>
        private decimal GetYskYue()
        {
            decimal ysk = 0;
            UnitAccountModel modal = new UnitAccountModel();
            //如果是单位查询hotel数据库，如果是中介查询user数据库
            if (_UnitAccount._custom_type ==(short)CustomsOfType.Company)
            {
                modal = UserConnect.QueryUnitAttcoun(new TUMedi { _medi_code = _UnitAccount._archives_no, _custom_type = (short)CustomsOfType.Company }).FirstOrDefault();
            }
            else
            {
                // Any other custom type skips both queries and returns the _yskye of the blank
                // model created above.
                if (_UnitAccount._custom_type == (short)CustomsOfType.Medium)
                {
                    modal = UserConnect.QueryUMedi(new TUMedi { _medi_code = _UnitAccount._medi_code, _custom_type = (short)CustomsOfType.Medium }).FirstOrDefault();
                }
            }
            // No match leaves the balance at 0.
            if (modal != null)
            {
                ysk = modal._yskye;
            }
            return ysk;
        }
        /// <summary>
        /// 保存结算信息
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            try
            {
                string res = "";
                decimal ysk = 0;
                if (_ReceivablesList.Count <= 0)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "结算项不允许为空！" });
                    return false;
                }
                // Posting is allowed only when the receipts exactly balance the charges, that is,
                // when 差额 is 0.
                if (_Mean != 0)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "所选账务未平" });
                    return false;
                }

                // All prepayment (YW-DWJS-YSK) lines are summed and must not exceed the balance:
                // lines of 300 and 250 against a balance of 500 are refused.
                _ReceivablesList.Where(x => "YW-DWJS-YSK".Equals(x._Rebate._RebateCode)).ToList().ForEach(y => { ysk += y._Money; });
                decimal yskye = GetYskYue();
                if (ysk > yskye)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "预收款余额不足，余额为：" + yskye });
                    return false;
                }
                List<THUnitAccount> clearlist = new List<THUnitAccount>();
                List<THUnitAccount> addlist = new List<THUnitAccount>();
                addlist = SettlementList();
                // Invoice mode clears the ticked charges together with the new lines in one call;
                // book mode posts only the lines, with flag 1.
                if (InvoiceType == (int)InvoiceMode.Invoice)
                {
                    foreach (var item in _UnitAccountList)
                    {
                        if (item._IsChecked == true)
                        {
                            clearlist.Add(item._UnitAccount);
                        }
                    }
                    res = HotelConnect.AccountsClear(clearlist, addlist);
                }
                else
                {
                   
                        res = HotelConnect.SaveUnitAccountSet(addlist.ToArray(), 1);
                 
                }
                List<string> trans_IDs = new List<string>();
                // The reply is a status followed by comma-separated transaction ids. Index 0 is
                // skipped, so a success reply followed by ,12,13 yields ids 12 and 13 for the
                // slip.
                string[] ids = res.Split(new char[] { ',' });
                for (int i = 1; i < ids.Length; i++)
                {
                    trans_IDs.Add(ids[i]);
                }
                // StartsWith is used rather than Equals, because the ids follow the status.
                if (res.StartsWith(Constants.SUCCESS))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "结算成功！" });
                    List<BillInfoS> billInfoList = new List<BillInfoS>();
                    _ReceivablesList.ToList().ForEach(a =>
                    {
                        // Each receivable becomes one slip row with count 1, its money and today's
                        // date.
                        BillInfoS billinfo = new BillInfoS { BusinessItem = a._Rebate._RebateTitle, Count = "1", Payment = a._Money, Time = DateTime.Now.Date.ToString() };
                        billInfoList.Add(billinfo);
                    });
                    short custype = Convert.ToInt16(_UnitAccount._custom_type);
                    // The slip is built from code, the user's hotel, the account type, 笔数, 金额 and
                    // the rows above.
                    SettlementPrintModelS model = HotelConnect.GetSettlementDataSource(code, Common.User.GetUser()._hotel_code, custype, _AccountCount, _AccountSum, billInfoList);

                    // 差额 is 0 on this path, so 应收 prints as 金额.
                    model.Receivable = (_Mean + _AccountSum).ToString();
                    model.DataID = trans_IDs.ToArray();
                    CommonPrintNew.Print<SettlementPrintModelS>(model, new SettlementRenderer());
                  

                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = res });
                    return false;
                }

                // True is returned only when the server reply was success.
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions from the service calls or from printing pass on to the caller.
                throw ex;
            }
        }
        #endregion

        #endregion

        #region Property

        /// <summary>
        /// 名称
        /// </summary>
        public string _Name
        {
            get { return name; }
            set { name = value; this.RaisePropertyChanged("_Name"); }
        }

        /// <summary>
        /// 数量
        /// </summary>
        public int _AccountCount
        {
            get { return accountcount; }
            set { accountcount = value; this.RaisePropertyChanged("_AccountCount"); }
        }

        /// <summary>
        /// 合计金额
        /// </summary>
        public decimal _AccountSum
        {
            get { return accountsum; }
            set { accountsum = value; this.RaisePropertyChanged("_AccountSum"); }
        }

        /// <summary>
        /// 差额
        /// </summary>
        public decimal _Mean
        {
            get { return mean; }
            set { mean = value; this.RaisePropertyChanged("_Mean"); }
        }
        /// <summary>
        /// 账簿
        /// </summary>
        public THAccountBook AccSet
        {
            // The getter has a side effect: in book mode with no book, each read empties both
            // lists and zeroes the totals. GetAccount and ExecAccSetClearCommand depend on this to
            // blank the view.
            get {
                if (_AccSet == null && InvoiceType == ( int)InvoiceMode.AccountSet)
                {
                    _UnitAccountList.Clear();
                    _ReceivablesList.Clear();
                    _AccountCount = 0;
                    _AccountSum = 0;
                    _Mean = 0;
                }
                return _AccSet;
            }
            // Setting the book does not reload anything; callers run GetAccount after it.
            set { _AccSet = value; this.RaisePropertyChanged("AccSet"); }
        }
        #endregion

        #region new Property

        string _UnitOrInter;
        /// <summary>
        /// 单位/中介
        /// </summary>
        public string UnitOrInter
        {
            get { return _UnitOrInter; }
            set { _UnitOrInter = value; this.RaisePropertyChanged("UnitOrInter"); }
        }
        /// <summary>
        /// Holds an InvoiceMode value; its setter also drives the visibility flags and resets the
        /// state.
        /// </summary>
        Int32 _InvoiceType;
        /// <summary>
        /// 账务类型
        /// </summary>
        public Int32 InvoiceType
        {
            get { return _InvoiceType; }
            // The change is raised before the branch below runs.
            set { _InvoiceType = value; this.RaisePropertyChanged("InvoiceType");

                // Switching to Invoice drops the book: AccSet and AccountBookCode are nulled, the
                // checkboxes are shown and the book controls hidden.
                if (InvoiceType == (int)InvoiceMode.Invoice)
                {
                    //账簿置空
                    AccSet = null;
                    AccountBookCode = null;
                    IsCheckBoxVisibility = true;
                    IsAccountSet = System.Windows.Visibility.Hidden;
                    IsSetVisible = System.Windows.Visibility.Collapsed;
                }
                else if(InvoiceType == (int)InvoiceMode.AccountSet)
                {
                    // Book mode hides the checkboxes and shows the book controls; the book totals
                    // come from the book, not from ticks.
                    IsCheckBoxVisibility = false;
                    IsAccountSet = System.Windows.Visibility.Visible;
                    IsSetVisible = System.Windows.Visibility.Visible;
                }
                // Every switch zeroes the totals but does not reload; InvoiceTypeCommand runs
                // GetAccount for that.
                _AccountCount = 0;
                _AccountSum = 0;
                _Mean = 0;
            }
        }
        bool _IsCheckBoxVisibility;
        /// <summary>
        /// 账务列表
        /// </summary>
        public bool IsCheckBoxVisibility
        {
            get { return _IsCheckBoxVisibility; }
            set { _IsCheckBoxVisibility = value; this.RaisePropertyChanged("IsCheckBoxVisibility"); }
        }

        /// <summary>
        /// Shown for intermediaries and collapsed for companies, as set in Init.
        /// </summary>
        System.Windows.Visibility _YJVisibility;
        public System.Windows.Visibility YJVisibility
        {
            get { return _YJVisibility; }
            set { _YJVisibility = value; this.RaisePropertyChanged("YJVisibility"); }
        }
        System.Windows.Visibility _IsAccountSet;
        /// <summary>
        /// 设置账簿是否定义
        /// </summary>
        public System.Windows.Visibility IsAccountSet
        {
            get { return _IsAccountSet; }
            set { _IsAccountSet = value; this.RaisePropertyChanged("IsAccountSet"); }
        }
        System.Windows.Visibility _IsSetVisible;
        /// <summary>
        /// 账簿显示
        /// </summary>
        public System.Windows.Visibility IsSetVisible
        {
            get { return _IsSetVisible; }
            set { _IsSetVisible = value; this.RaisePropertyChanged("IsSetVisible"); }
        }

        /// <summary>
        /// Starts true; the constructor sets it false when it is given a book.
        /// </summary>
        bool _AccountSetSource = true; //账簿账务显示来源
        /// <summary>
        /// 账簿账务显示来源
        /// </summary>
        public bool AccountSetSource
        {
            get { return this._AccountSetSource; }
            set
            {
                this._AccountSetSource = value;
                this.RaisePropertyChanged("AccountSetSource");
            }
        }
        #endregion

        #region 清除账簿
        /// <summary>
        /// A new command is built on every read, and it can always run.
        /// </summary>
        public Telerik.Windows.Controls.DelegateCommand AccSetClearCommand
        {
            get
            {
                return new Telerik.Windows.Controls.DelegateCommand(new Action<object>(ExecAccSetClearCommand),
                    new Predicate<object>(CanExecAccSetClearCommand));
            }
        }
        private bool CanExecAccSetClearCommand(object obj)
        {
            return true;
        }
        private void ExecAccSetClearCommand(object obj)
        {
            // Nulling the book lets the AccSet getter clear the lists and totals on its next read
            // in book mode.
            AccSet = null;
        }
        #endregion

        #region 选择账簿

        /// <summary>
        /// Created on first read and reused after that.
        /// </summary>
        RelayCommand _selectAccSetCommand;
        public System.Windows.Input.ICommand SelectAccSetCommand
        {
            get
            {
                if (_selectAccSetCommand == null)
                {
                    _selectAccSetCommand = new RelayCommand(param => this.SelectAccSetCom());
                }
                return _selectAccSetCommand;
            }
        }

        /// <summary>
        /// The dialog gets code, name and the unit/intermediary label, so it can search the books
        /// for this account.
        /// </summary>
        void SelectAccSetCom()
        {
            List<string> codes = new List<string>
                {
               code, _Name, UnitOrInter
                };
            AccountBook accountbook = new AccountBook(codes);
            accountbook.ShowDialog();

            if (accountbook != null)
            {
                // The chosen book is read from the dialog's AccountBookVM after it closes; if
                // nothing was chosen, everything stays as it was.
                var model = accountbook.DataContext as AccountBookVM;

                if (model.SelectedAccountBook != null)
                {
                  AccSet = model.SelectedAccountBook;
                  // GetAccount loads the book's entries and settlement lines; the totals set next
                  // override the ones it computed.
                  GetAccount();
                  // A picked book counts whole: all listed entries, 金额 = GuaMoeny and 差额 = -金额.
                  // For example, GuaMoeny 1200 starts at -1200 and reaches 0 once receipts of 1200
                  // are added.
                  _AccountCount = _UnitAccountList.Count;
                  _AccountSum = Convert.ToDecimal(AccSet.GuaMoeny);
                  _Mean = -_AccountSum;
                }
            }
        }
        #endregion

        #region 账务类型切换

        Common.Command.RelayCommand _InvoiceTypeCommand;
        public System.Windows.Input.ICommand InvoiceTypeCommand
        {
            get
            {
                if (_InvoiceTypeCommand == null)
                {
                    _InvoiceTypeCommand = new RelayCommand(param => this.InvoiceTypeCom());
                }
                return _InvoiceTypeCommand;
            }
        }
        
        /// <summary>
        /// Reloads for the current InvoiceType; the setter itself only resets the totals.
        /// </summary>
        void InvoiceTypeCom()
        {
            GetAccount();
        }
        #endregion

        #region 退款
        /// <summary>
        /// 退款
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand RefundCommand
        {
            get
            {
                return new Microsoft.Practices.Prism.Commands.DelegateCommand(ExecRefundCommand);
            }
        }

        private void ExecRefundCommand()
        {
            // Refunds need authority TSQX0027.
            if (!Common.User.VerifyAuthority(Common.Constants.TSQX0027))
            {
                return;
            }
            // At least one receivable line must exist to refund against.
            if (_ReceivablesList.Count <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "退款项不允许为空！" });
                return;
            }

            //根据账务项目计算各账簿退款流水账   分开支付宝，微信
            decimal cashMoney = 0;
            // Each channel's refundable amount is its receipts less earlier refunds: cash receipts
            // of 500 and a cash refund of 200 give Xj 300. WeChat and Alipay are kept apart from
            // cash and bank card.
            decimal yhkMoney = 0;
            decimal wxinMoney = 0;
            decimal aliMoney = 0;

            _ReceivablesList.Where(r => "YW-DWJS-SK-XJ".Equals(r._Rebate._RebateCode)).ToList().ForEach(x => { cashMoney += x._Money; });
            _ReceivablesList.Where(r => "YW-DWJS-SK-YHK".Equals(r._Rebate._RebateCode)).ToList().ForEach(x => { yhkMoney += x._Money; });
            _ReceivablesList.Where(r => "YW-DWJS-TK-XJ".Equals(r._Rebate._RebateCode)).ToList().ForEach(x => { cashMoney -= x._Money; });
            _ReceivablesList.Where(r => "YW-DWJS-TK-YHK".Equals(r._Rebate._RebateCode)).ToList().ForEach(x => { yhkMoney -= x._Money; });

            _ReceivablesList.Where(r => "YW-DWJS-SK-WeChatPay".Equals(r._Rebate._RebateCode)).ToList().ForEach(x => { wxinMoney += x._Money; });
            _ReceivablesList.Where(r => "YW-DWJS-SK-AliPay".Equals(r._Rebate._RebateCode)).ToList().ForEach(x => { aliMoney += x._Money; });
            _ReceivablesList.Where(r => "YW-DWJS-TK-WeChatPay".Equals(r._Rebate._RebateCode)).ToList().ForEach(x => { wxinMoney -= x._Money; });
            _ReceivablesList.Where(r => "YW-DWJS-TK-AliPay".Equals(r._Rebate._RebateCode)).ToList().ForEach(x => { aliMoney -= x._Money; });
            // The order carries 差额 as Ye, the book code in _medi_code, and this account's code and
            // day/night type.
            AccountsOrder order = new AccountsOrder
            {
                Ye = _Mean,
                Xj = cashMoney,
                Yhk = yhkMoney,
                WxPAY = wxinMoney,
                ZfbPay = aliMoney,
                _medi_code = AccountBookCode,
                CustomAccNo = code,
                DayNight = UnitAccountsorder.DayNight,
                _hotelcode = Common.User.GetUser()._hotel_code
            };

            // The third argument is 3 here; the offset window gets 2 and the WeChat and Alipay
            // windows get 1.
            RefundManageWindow refund = new RefundManageWindow(order, new ObservableCollection<Model.HotelModels.Accounts>(), "3");
            refund.ShowDialog();
            if (refund != null)
            {
                var model = refund.DataContext as RefundManageVm;
                if (model != null)
                {
                    // A row is added only if the dialog produced accounts and its password check
                    // passed; only the first account is used.
                    if (model.UnitAddAccountsList.Any() && model.AccountsOrders.IsVerifyPassword)  //添加成功
                    {
                        ReceivablesModel _UnitAccountsModels = new ReceivablesModel();
                        RebateModel _RebateModel = new RebateModel();
                        _UnitAccountsModels.UnitAccount = model.UnitAddAccountsList.FirstOrDefault();
                        // WeChat and Alipay refund rows get isCanEnable false, as the WeChat and
                        // Alipay receipt rows do.
                        if (_UnitAccountsModels.UnitAccount._business_type == "YW-DWJS-TK-AliPay" || _UnitAccountsModels.UnitAccount._business_type == "YW-DWJS-TK-WeChatPay")
                        {
                            _UnitAccountsModels.isCanEnable = false;
                        }
                        _UnitAccountsModels._Rebate = _RebateModel ;
                        _UnitAccountsModels._Rebate._RebateCode = _UnitAccountsModels.UnitAccount._business_type;
                        _UnitAccountsModels._Rebate._RebateTitle = _UnitAccountsModels.UnitAccount._business_detail;
                        // The row keeps the server's amount as is; if its business type contains
                        // -TK-, Count subtracts it.
                        _UnitAccountsModels._Money = _UnitAccountsModels.UnitAccount._money.Value;
                        _ReceivablesList.Add(_UnitAccountsModels);

                    }
                }
            }
        }
        #endregion

        #region 冲调
        /// <summary>
        /// 冲调
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand RichCommand
        {
            get
            {
                return new Microsoft.Practices.Prism.Commands.DelegateCommand(ExecRichCommand);
            }
        }

        private void ExecRichCommand()
        {
            //判断当前操作人是否拥有冲单账务的权限
            if (!Common.User.VerifyAuthority(Constants.TSQX0013))
            {
                return;
            }
            // This read fills UnitAccounts through the getter, so the checks below test the
            // selected line.
            if (this._ReceivablesItem == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请先选择被冲调账务" });
                return;
            }
            // Lines without a server id were never posted and cannot be offset.
            if (this._ReceivablesItem.UnitAccount._id == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "该数据不能冲调" });
                return;
            }
            // Attributes 4 and 0 (DEL and 取消 in ConvertAttr) are refused, as are the WeChat and
            // Alipay receipts and refunds below.
            if("4".Equals(UnitAccounts._acc_attr)|| "0".Equals(UnitAccounts._acc_attr))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "该数据不能冲调" });
                return;
            }
            if(UnitAccounts._business_type== "YW-DWJS-SK-AliPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "支付宝收款暂不允许冲调" });
                return;
            }
            if (UnitAccounts._business_type == "YW-DWJS-SK-WeChatPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "微信收款暂不允许冲调" });
                return;
            }
            if (UnitAccounts._business_type == "YW-DWJS-TK-AliPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "支付宝退款暂不允许冲调" });
                return;
            }
            if (UnitAccounts._business_type == "YW-DWJS-TK-WeChatPay")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "微信退款暂不允许冲调" });
                return;
            }
            // The shared order, the new-account holder and the copied account go to the window
            // with mode 2.
            RichWindow richwindow = new RichWindow(UnitAccountsorder, UnitAddHAccounts,UnitAccounts, new ObservableCollection<Model.HotelModels.Accounts>(), "2");
            richwindow.ShowDialog();
            if (richwindow != null)
            {
                var model = richwindow.DataContext as RichVM;

                if (model != null)
                {
                    if (model.UnitAddAccountsList.Any() )  //添加成功
                    {
                        ReceivablesModel _UnitAccountsModels = new ReceivablesModel();
                        RebateModel _RebateModel = new RebateModel();
                        _UnitAccountsModels.UnitAccount = model.UnitAddAccountsList.FirstOrDefault();

                        _UnitAccountsModels._CardNo = _UnitAccountsModels.UnitAccount._card_no;
                        _UnitAccountsModels._Rebate = _RebateModel;
                        _UnitAccountsModels._Rebate._RebateCode = _UnitAccountsModels.UnitAccount._business_type;
                        // The offset row is titled after the selected line plus -冲调 and keeps the
                        // new account's card number.
                        _UnitAccountsModels._Rebate._RebateTitle = _ReceivablesItem._Rebate._RebateTitle + "-冲调";
                        _UnitAccountsModels._Money = _UnitAccountsModels.UnitAccount._money.Value;
                        _ReceivablesList.Add(_UnitAccountsModels);

                    }
                }
            }
        }
        #endregion

        #region 选择不同结算方式
        /// <summary>
        /// 选择结算方式
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand<object> JSCommand
        {
            get
            {
                return new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(ExecJSCommand);
            }
        }

        private void ExecJSCommand(object o)
        {
            // The parameter text picks the settlement method; each known text maps to a rebate
            // code, detail and title.
            string codeType = o.ToString();
            RebateModel _RebateModel = new RebateModel();
            switch (codeType)
            {
                case "收款":
                    _RebateModel._RebateCode = "YW-DWJS-SK-XJ";
                    _RebateModel._RebateDetial = "单位结算-现金";
                    _RebateModel._RebateTitle = "现金";
                    break;
                case "免单":
                    _RebateModel._RebateCode = "YW-DWJS-MD";
                    _RebateModel._RebateDetial = "单位结算-免单";
                    _RebateModel._RebateTitle = "免单";
                    break;
                case "预收款":
                    _RebateModel._RebateCode = "YW-DWJS-YSK";
                    _RebateModel._RebateDetial = "单位结算-预收款";
                    _RebateModel._RebateTitle = "预收款";
                    break;
                case "佣金":
                    _RebateModel._RebateCode = "YW-DWJS-ZFYJ";
                    _RebateModel._RebateDetial = "单位结算-佣金";
                    _RebateModel._RebateTitle = "佣金";
                    break;
                case "支票":
                    _RebateModel._RebateCode = "YW-DWJS-ZP";
                    _RebateModel._RebateDetial = "单位结算-支票";
                    _RebateModel._RebateTitle = "支票";
                    break;
                // 其他 sets only the code, leaving the detail and title unset.
                case "其他":
                    _RebateModel._RebateCode = "YW-JS-ZDY";
                    break;
                // Any other text passes a RebateModel with nothing set to AddReceivable.
                default:
                    break;
            }
            AddReceivable(_RebateModel);
        }

        #endregion

        #region 微信结算
        /// <summary>
        /// 微信结算
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand WXinCommand
        {
            get
            {
                return new Microsoft.Practices.Prism.Commands.DelegateCommand(ExecWXinCommand);
            }
        }

        private void ExecWXinCommand()
        {
            // The shared order gets this account's code and the user's hotel before the WeChat
            // window opens with mode 1.
            UnitAccountsorder.CustomAccNo = code;
            UnitAccountsorder._hotelcode = Common.User.GetUser()._hotel_code;
            WXinWindow wxinwindow = new WXinWindow(UnitAccountsorder, UnitAddHAccounts,new ObservableCollection<Model.HotelModels.Accounts>(), "1");
            wxinwindow.ShowDialog();
            // On this window UnitAddAccountsList holds a single account, which is assigned
            // directly as the row's UnitAccount.
            if (wxinwindow != null && wxinwindow.UnitAddAccountsList != null)
            {
                // The row is added only after the window's password check passed.
                if (wxinwindow.AccountsOrders.IsVerifyPassword)  //添加成功
                {
                    ReceivablesModel _UnitAccountsModels = new ReceivablesModel();
                    RebateModel _RebateModel = new RebateModel();
                    _UnitAccountsModels.UnitAccount = wxinwindow.UnitAddAccountsList;
                    // WeChat rows get isCanEnable false, and ExecRichCommand refuses to offset
                    // them.
                    _UnitAccountsModels.isCanEnable = false;

                    _UnitAccountsModels._Rebate = _RebateModel;
                    _UnitAccountsModels._Rebate._RebateCode = _UnitAccountsModels.UnitAccount._business_type;
                    _UnitAccountsModels._Rebate._RebateTitle = _UnitAccountsModels.UnitAccount._business_detail;
                    _UnitAccountsModels._Money = _UnitAccountsModels.UnitAccount._money.Value;
                    _ReceivablesList.Add(_UnitAccountsModels);
                }
            }
        }

        #endregion

        #region 支付宝结算
        /// <summary>
        /// 支付宝结算
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand AliCommand
        {
            get
            {
                return new Microsoft.Practices.Prism.Commands.DelegateCommand(ExecAliCommand);
            }
        }

        private void ExecAliCommand()
        {
            // Same flow as ExecWXinCommand, run through the Alipay window.
            UnitAccountsorder.CustomAccNo = code;
            UnitAccountsorder._hotelcode = Common.User.GetUser()._hotel_code;
            AliPayWindow wxinwindow = new AliPayWindow(UnitAccountsorder, UnitAddHAccounts, new ObservableCollection<Model.HotelModels.Accounts>(), "1");
            wxinwindow.ShowDialog();
            if (wxinwindow != null && wxinwindow.UnitAddAccountsList != null)
            {
                if (wxinwindow.AccountsOrders.IsVerifyPassword)  //添加成功
                {
                    ReceivablesModel _UnitAccountsModels = new ReceivablesModel();
                    RebateModel _RebateModel = new RebateModel();
                    _UnitAccountsModels.UnitAccount = wxinwindow.UnitAddAccountsList;
                    // Alipay rows are likewise created with isCanEnable false, and ExecRichCommand
                    // refuses to offset them.
                    _UnitAccountsModels.isCanEnable = false;

                    _UnitAccountsModels._Rebate = _RebateModel;
                    _UnitAccountsModels._Rebate._RebateCode = _UnitAccountsModels.UnitAccount._business_type;
                    _UnitAccountsModels._Rebate._RebateTitle = _UnitAccountsModels.UnitAccount._business_detail;
                    _UnitAccountsModels._Money = _UnitAccountsModels.UnitAccount._money.Value;
                    _ReceivablesList.Add(_UnitAccountsModels);
                }
            }
        }
        #endregion
    }
}
