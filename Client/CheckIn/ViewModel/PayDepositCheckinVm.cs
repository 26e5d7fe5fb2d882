/*
 * Records a hotel check-in deposit. One payment method is chosen, and the deposit is then either
 * added to a local list, saved and printed, or collected by a scanned Alipay or WeChat code. The
 * constructor picks the starting method from ThirdMember.SetThirdMember and the card number.
 * Setting any of the six Is* method flags to true clears the other five. OkClick and the
 * background worker both branch on those flags and share AccountsOrders as their working record.
 * OkClick with flag "1" only inserts into AddAccountsList and updates running totals, while any
 * other flag saves through HotelConnect and prints a deposit slip. Scan payments run on a
 * BackgroundWorker, report through NoticeTxt and close the window by message on success.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using COMMON;
using CheckIn.ChildWindow;
using Common;
using Common.Event;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Model;
using Common.Control;
using Common.ViewModelBase;
using Model.HotelModels;
using Model.LocalData;
using Model.ServiceConnect;
using Model.HotelService;
using Model.UserModels;
using Model.UserService;
using Model.Utils;
using PrintDocument;
using PrintDocument.DocumentRenderer;

namespace CheckIn.ViewModel
{
    /// <summary>
    /// Every step reads and writes the one AccountsOrders object passed to the constructor. List
    /// entries go into the collection the caller passed in.
    /// </summary>
    public class PayDepositCheckinVm : BaseViewModel
    {
        ILog log = LogManager.GetLogger(typeof(PayDepositCheckinVm));

        private AccountsOrder _accountsOrders;

        /// <summary>
        /// Public and nullable. It is passed by ref to both scan-payment calls so they can write a
        /// value back; nothing else in this class reads it.
        /// </summary>
        public long? id;

        private ObservableCollection<MemberClient> _memberClientList;

        private string _IsVisibility;

        private CheckInCustomer _selectCustomer;

        /// <summary>
        /// Backing fields for the Is* properties. _isProyj marks a stay-extension deposit and is
        /// not part of the mutually exclusive payment-method group.
        /// </summary>
        private bool _isProyj;
        private bool _isCash;
        private bool _isBCard;
        private bool _isMcard;
        private bool _isPreAuthorization;
        private bool _isAli;
        private bool _isWXin;
        private string _noticeTxt;
        private string _aliAuthText;
        private string _wxinAuthText;
        /// <summary>
        /// Starts as Visibility.Visible, the enum's zero value. Only the two scan methods collapse
        /// it.
        /// </summary>
        private Visibility _ConfirmVisibility;
        private ObservableCollection<Accounts> _addAccounts = null;

        /// <summary>
        /// 继承基本构造
        /// </summary>
        /// <param name="accountsorder">账务</param>
        /// <param name="accountslist">账务集合</param>
        /// <param name="prolong">是否续住</param>
        public PayDepositCheckinVm(AccountsOrder accountsorder, ObservableCollection<Accounts> accountslist, int prolong = 0)
        {
            try
            {
                AccountsOrders = accountsorder;
                // The caller's collection reference is stored, not a copy, so entries inserted by
                // OkClick appear in that same collection object.
                AddAccountsList = accountslist;
                // The memo is cleared on every construction, so _remark on both the saved record
                // and list entries starts empty unless it is filled in later.
                AccountsOrders.Depositmemo = "";
                // When SetThirdMember returns false, the starting method depends on the card
                // number. A non-blank CardNo selects the member card and refreshes member data; a
                // blank one selects cash.
                if (!ThirdMember.SetThirdMember())
                {
                    if (!string.IsNullOrWhiteSpace(AccountsOrders.CardNo))
                    {
                        IsMcard = true;
                        GetVipData();
                    }
                    else
                    {
                        IsCash = true;
                    }
                }

                // SetThirdMember is evaluated again here. When it returns true, cash is selected
                // and IsVisibility becomes "Collapsed", the only assignment of it in this class.
                if (ThirdMember.SetThirdMember())
                {
                    IsCash = true;
                    IsVisibility = "Collapsed";
                }

                // Written to the field rather than the IsProyj property, so no change notification
                // is raised. Only the value 1 turns it on.
                if (prolong == 1)
                {
                    _isProyj = true;
                }

            }
            catch (Exception e)
            {
                // A failure above is logged and shown, and the object keeps whatever state was set
                // before the exception.
                log.Error(e.Message, e);
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = e.Message });
            }
        }

        /// <summary>
        /// 客户名改变
        /// </summary>
        public void ChangedCust()
        {
            // The handler is attached before the assignment below, so a change notification for
            // _member_acc_no raised by that assignment can reach it and call GetVipData.
            // SelectCustomer is never null because its getter creates an empty customer.
            AccountsOrders.PropertyChanged +=
                new PropertyChangedEventHandler(AccountsOrders_PropertyChanged);

            AccountsOrders._member_acc_no = SelectCustomer.CustomerCode;
        }
        private void AccountsOrders_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to the _member_acc_no property name and skips a blank account number, so
            // no member query runs for an empty customer code.
            if (e.PropertyName == "_member_acc_no")
            {
                if (!string.IsNullOrWhiteSpace(AccountsOrders._member_acc_no))
                {
                    GetVipData();
                }
            }
        }

        /// <summary>
        /// 获取vip信息
        /// </summary>
        private void GetVipData()
        {
            try
            {
                // The lookup key is the member account number, not CardNo. The first match then
                // overwrites CardNo and ConsumeMoney on the shared order.
                var useracc = new Model.UserService.TUMember { _acc_no = AccountsOrders._member_acc_no };
                MemberClientList = UserConnect.QueryUMember(useracc);
                // A null or empty result leaves CardNo and ConsumeMoney unchanged. If several
                // members match, only the first element's values are used.
                if (MemberClientList != null && MemberClientList.Count > 0)
                {
                    AccountsOrders.CardNo = MemberClientList[0]._card_no;
                    AccountsOrders.ConsumeMoney = MemberClientList[0]._consume_money;
                }
            }
            catch (Exception e)
            {
                log.Error(e.Message, e);
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = e.Message });
            }
        }

        /// <summary>
        /// 支付宝、微信条码支付按钮
        /// </summary>
        public void AliOrWxinButton_Click()
        {
            // A new worker is created for each click, so the scan-payment call in
            // OnBackgroundWorkerDoWork runs off the UI thread.
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += OnBackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted +=
                OnBackgroundWorkerRunWorkerCompleted;
            backgroundWorker.RunWorkerAsync();
        }
        void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var thisObject = sender as BackgroundWorker;

            thisObject.DoWork -= OnBackgroundWorkerDoWork;
            thisObject.RunWorkerCompleted -=
                OnBackgroundWorkerRunWorkerCompleted;

            if (e.Error != null)
            {
                // An error from DoWork is logged and shown in NoticeTxt. Handlers are detached
                // first so the worker holds no reference to this view model.
                log.Error(e.Error.Message, e.Error);
                NoticeTxt = e.Error.Message;
            }
        }

        /// <summary>
        /// Runs on the worker thread. Failures before a payment call (shift lookup, amount
        /// conversion, current user) reach RunWorkerCompleted as e.Error; failures inside a payment
        /// call are caught locally and shown only in NoticeTxt. If neither IsAli nor IsWXin is set,
        /// the record is built and nothing is sent.
        /// </summary>
        void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string retStr = "";
                var classno = HotelConnect.SearchHShiftNo();
                decimal? authAmount = 0;
                // Math.Round on a decimal uses banker's rounding by default: 100.125 becomes
                // 100.12 and 100.135 becomes 100.14. Only the authorized amount is rounded;
                // hAccount._money keeps the unrounded PayDeposit.
                authAmount = Math.Round(Convert.ToDecimal(AccountsOrders.PayDeposit), 2);
                // The order number is used when present, otherwise the relation code. OkClick and
                // the pre-print account lookup use the same fallback.
                THAccounts hAccount =
                 new THAccounts
                 {
                     _money = Convert.ToDecimal(AccountsOrders.PayDeposit),
                     _no = AccountsOrders._order_no??AccountsOrders.RelaCode,
                     _room_no = AccountsOrders._room_no,
                     _class_no = classno,
                     _room_code = AccountsOrders._room_code,
                     _custom_acc_no = AccountsOrders._member_acc_no,
                     _creater = User.GetUser()._user_id,
                     _archives_no = AccountsOrders._archives_no,
                     _num = 1,
                     _hotel_code = AccountsOrders._hotelcode
                 };
                // IsAli is tested first and its branch always returns, so at most one scan payment
                // is attempted per run.
                if (IsAli)
                {


                    hAccount._business_type = Constants.YYXM_JS_SK_AliPay;
                    hAccount._business_detail = "支付宝押金";
                    hAccount._payment_method = Constants.ZFFS_AliPay;
                    hAccount._remark = "支付宝押金收款";
                    try
                    {
                        // The scanned code text and the rounded amount are sent together with a
                        // member record built only from the account number. id is passed by ref.
                        retStr = HotelConnect.AliF2FCollection(hAccount, new Model.MemberService.TUMember { _acc_no = AccountsOrders._member_acc_no },
                            AliAuthText, authAmount, ref id);
                        // Success is judged only by the shape of the reply text: it must start
                        // with the success prefix and end with the currency character. Any other
                        // non-null reply is shown to the user unchanged.
                        if (retStr.StartsWith("收款成功") && retStr.EndsWith("元"))
                        {
                            NoticeTxt = Constants.SUCCESS;

                            // Dispatcher.Invoke is used because this code runs on the worker
                            // thread. It blocks the worker until the UI thread has sent the close
                            // message to PayDepositCheckinWindow recipients.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                Messenger.Default.Send<string, PayDepositCheckinWindow>("AliOrWXinClose");
                            }));
                        }
                        else
                        {
                            NoticeTxt = retStr;
                        }
                        return;

                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the payment call end here, so RunWorkerCompleted sees no
                        // error for them and only NoticeTxt shows the message.
                        NoticeTxt = ex.Message;
                        return;
                    }

                }
                // Same steps as the Alipay branch, with the WeChat business type, payment method
                // and WXinAuthText as the scanned code.
                if (IsWXin)
                {
                    hAccount._business_type = Constants.YYXM_JS_SK_WXinPay;
                    hAccount._business_detail = "微信押金";
                    hAccount._payment_method = Constants.ZFFS_WXinPay;
                    hAccount._remark = "微信押金收款";
                    try
                    {
                        retStr = HotelConnect.WeChatMicroPayCollection(hAccount,
                            new Model.MemberService.TUMember { _acc_no = AccountsOrders._member_acc_no },
                            WXinAuthText, authAmount, ref id);
                        if (retStr.StartsWith("收款成功") && retStr.EndsWith("元"))
                        {
                            NoticeTxt = Constants.SUCCESS;

                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                Messenger.Default.Send<string, PayDepositCheckinWindow>("AliOrWXinClose");
                            }));
                        }
                        else
                        {
                            NoticeTxt = retStr;
                        }
                        return;

                    }
                    catch (Exception ex)
                    {
                        NoticeTxt = ex.Message;
                        return;
                    }

                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 确认
        /// </summary>
        /// <param name="flag">1仅加入账务列表 0保存并打印</param>
        /// <returns></returns>
        public bool OkClick(string flag)
        {
            // Without this permission the method returns false before any lookup, record or
            // dialog.
            if (!User.VerifyAuthority(Constants.TSQX0024))
            {
                return false;
            }

            // The shift number is fetched once and shared by the saved record and the list entry.
            var classno = HotelConnect.SearchHShiftNo();

            // Built before the method is known; the branches below fill in the business type,
            // detail and payment method. When none of the four flags is set, those fields stay
            // unset and businessName and payName stay empty.
            THAccounts hAccount = new THAccounts
            {
                _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                _room_code = AccountsOrders._room_code,
                _room_no = AccountsOrders._room_no,
                _money = Convert.ToDecimal(AccountsOrders.PayDeposit),
                _voucher_no = AccountsOrders.ManualBillno,
                _class_no = classno,
                _archives_no = AccountsOrders._archives_no,
                _creater = User.GetUser()._user_id,
                _remark = AccountsOrders.Depositmemo,
                _serial_no = WareHouseConnect.GetSerialNo(Constants.YJ),
                _num = 1,
                _hotel_code = AccountsOrders._hotelcode
            };

            // Only the stay-extension case marks the record this way; the value is passed through
            // as it stands.
            if (IsProyj)
            {
                hAccount._acc_attr = "6";
            }

            var businessName = "";
            var payName = "";
            // Because each setter clears the others, at most one of these branches applies. Alipay
            // and WeChat have no branch here; the background worker collects those.
            if (IsCash)
            {
                const string str = "现金押金";
                hAccount._business_type = Constants.YYXM_JS_YJ_XJ;
                hAccount._business_detail = str;
                hAccount._payment_method = Constants.ZFFS_XJ;
                // Cash takes its display name from a settlement lookup keyed by the business type,
                // while the other branches use their literal detail text.
                var thSettlement = HotelConnect.SearchHSettlement(new THSettlement() { _code = hAccount._business_type }).FirstOrDefault();
                businessName = thSettlement._name;
                payName = Constants.ZFFS_XJ_Name;

            }
            else if (IsBCard)
            {
                const string str = "银行卡押金";
                hAccount._business_type = Constants.YYXM_JS_YJ_YHK;
                hAccount._business_detail = str;
                hAccount._payment_method = Constants.ZFFS_YHK;
                businessName = str;
                payName = Constants.ZFFS_YHK_Name;
            }
            else if (IsMcard)
            {
                // The detail text is the card number followed by the guarantee suffix. Only this
                // branch attaches the member account number to the record.
                var str = AccountsOrders.CardNo + "会员担保";
                hAccount._business_type = Constants.YYXM_JS_YJ_HYDB;
                hAccount._business_detail = str;
                hAccount._payment_method = Constants.ZFFS_HYK;
                hAccount._custom_acc_no = AccountsOrders._member_acc_no;
                businessName = str;
                payName = Constants.ZFFS_HYK_Name;
                // Member data is queried again here rather than read from MemberClientList, so the
                // limit check uses a freshly fetched consume balance.
                var useracc = new Model.UserService.TUMember { _acc_no = AccountsOrders._member_acc_no };
                MemberClientList = UserConnect.QueryUMember(useracc);
                if (MemberClientList != null && MemberClientList.Count > 0)
                {
                    // Rejects when the balance is below the deposit. With ConsumeMoney 300 and
                    // PayDeposit 500, the error is shown and false is returned; equal amounts
                    // pass.
                    if (MemberClientList[0]._consume_money < AccountsOrders.PayDeposit)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR7 });
                        return false;
                    }
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "此会员不存在！" });
                    return false;
                }

                try
                {
                    // The modal password dialog receives AccountsOrders, and the outcome is read
                    // from its IsVerifyPassword after the dialog closes; only false stops here. An
                    // exception while opening the dialog is logged and shown, and processing
                    // continues.
                    var vpcw = new VerifyPasswordCheckinWindow(AccountsOrders);
                    vpcw.ShowDialog();
                    if (AccountsOrders.IsVerifyPassword == false)
                    {
                        return false;
                    }
                }
                catch (Exception e)
                {
                    log.Error(e.Message, e);
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = e.Message });
                }

            }

            else if (IsPreAuthorization)
            {
                // Pre-authorization is recorded like the bank card branch, with no balance or
                // password check.
                const string str = "预授权";
                hAccount._business_type = Constants.YYXM_JS_YJ_YSQ;
                hAccount._business_detail = str;
                hAccount._payment_method = Constants.ZFFS_YSQ;
                businessName = str;
                payName = Constants.ZFFS_YSQ_Name;

            }



            try
            {
                // Flag "1" only adds the deposit to the unsaved list. Nothing is saved or printed,
                // and this early return skips the IsVerifyPassword reset at the end.
                if (flag.Equals("1"))
                {
                    // Only cash and bank card raise the collected total. Member guarantee and
                    // pre-authorization entries are listed without changing Zsk or Ye.
                    if (IsCash || IsBCard)
                    {
                        if (!AccountsOrders.Zsk.HasValue)
                        {
                            AccountsOrders.Zsk = 0;
                        }
                        if (!AccountsOrders.Zxf.HasValue)
                        {
                            AccountsOrders.Zxf = 0;
                        }

                        // Example: with Zsk null, Zxf 200, PayDeposit 500 and Totalys 100, Zsk
                        // becomes 0 + 500 = 500 and Ye becomes 500 - 200 - 100 = 200. A null
                        // Totalys counts as 0.
                        AccountsOrders.Zsk = AccountsOrders.Zsk + AccountsOrders.PayDeposit;
                        AccountsOrders.Ye = AccountsOrders.Zsk - AccountsOrders.Zxf - (AccountsOrders.Totalys ?? 0);
                    }

                    // Inserted at index 0, so the newest deposit heads the list. BusinessName and
                    // PayName come from the branch above, and GetSerialNo is called again for this
                    // entry.
                    AddAccountsList.Insert(0, new Accounts
                    {
                        _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                        _room_no = AccountsOrders._room_no,
                        _money = AccountsOrders.PayDeposit,
                        _voucher_no = AccountsOrders.ManualBillno,
                        _class_no = classno,
                        _archives_no = AccountsOrders._archives_no,
                        _creater = User.GetUser()._user_id,
                        _remark = AccountsOrders.Depositmemo,
                        _business_type = hAccount._business_type,
                        _business_detail = hAccount._business_detail,
                        _serial_no = WareHouseConnect.GetSerialNo(Constants.YJ),
                        BusinessName = businessName,
                        _room_code = AccountsOrders._room_code,
                        _payment_method = hAccount._payment_method,
                        PayName = payName,
                        _num = 1,
                        _hotel_code = AccountsOrders._hotelcode
                    });
                    return true;
                }

                // Any reply other than exactly Constants.SUCCESS counts as a failure and returns
                // false before the lookup and printing.
                var retstr = HotelConnect.SaveYjAccounts(hAccount);

                if (!retstr.Equals(Constants.SUCCESS))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "保存失败" });
                    return false;
                }
                var mem = new Model.UserService.TUMember();
                if (!string.IsNullOrWhiteSpace(AccountsOrders._member_acc_no))
                {
                    mem = UserConnect.SearchUMember(
                        new Model.UserService.TUMember { _acc_no = AccountsOrders._member_acc_no }).FirstOrDefault();
                }


                var dep = new DepositPrintModelS();
                // Takes the first account found by order number, or by relation code when there is
                // no order number; an empty result throws inside the try, so the error is shown and
                // the method still returns true after the save.
                var acc =
                    HotelConnect.SearchHAccounts(new THAccounts { _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode, _hotel_code = User.GetUser()._hotel_code })
                        .First();

                // The print data is fetched by the found account's id within the current user's
                // hotel.
                dep = HotelConnect.GetDepositPrintDataSource(
                    acc._id.ToString(), User.GetUser()._hotel_code, false);
                // A slip is printed only when the data source has Deposit1 text; the success
                // message is shown either way.
                if (!string.IsNullOrEmpty(dep.Deposit1))
                {
                    dep.Deposit = dep.Deposit1 + dep.Deposit1.GetCnString();
                    dep.IsPintDescribe = "押金单";
                    if (IsProyj)
                    {
                        // The slip title follows IsProyj, the same flag that set _acc_attr above.
                        dep.InvoiceName = "续住押金单"; 
                    }
                    else
                    {
                        dep.InvoiceName = "押金单"; 
                    }
                    dep.DataID = new string[] { dep.OrderNo };
                    dep.Print<DepositPrintModelS>(new DepositRenderer());
                }
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "保存成功" });
            }
            catch (Exception e)
            {
                // Errors in the list, save or print steps are logged and shown, yet the method
                // falls through and returns true.
                log.Error(e.Message, e);
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = e.Message });
            }
            // Reached on the save path whether or not the try block threw, so the flag reads true
            // before the next OkClick.
            AccountsOrders.IsVerifyPassword = true;
            return true;
        }
        /// <summary>
        /// Never returns null, because the getter creates an empty order on first read. Assigning
        /// raises a change notification for the whole object.
        /// </summary>
        public AccountsOrder AccountsOrders
        {
            get
            {
                return _accountsOrders ??
                       (_accountsOrders = new AccountsOrder());
            }
            set
            {
                _accountsOrders = value;
                RaisePropertyChanged("AccountsOrders");
            }
        }

        /// <summary>
        /// 会员列表
        /// </summary>
        public ObservableCollection<MemberClient> MemberClientList
        {
            // The setter stores whatever QueryUMember returns, which is why code that reads it
            // after a query checks for null before Count.
            get
            {
                return _memberClientList ??
                       (_memberClientList = new ObservableCollection<MemberClient>());
            }
            set
            {
                _memberClientList = value;
                RaisePropertyChanged("MemberClientList");
            }
        }

        /// <summary>
        /// 会员可见
        /// </summary>
        public string IsVisibility
        {
            // Stays null unless the constructor sets it to "Collapsed".
            get { return _IsVisibility; }
            set
            {
                _IsVisibility = value;
                RaisePropertyChanged("IsVisibility");
            }
        }

        /// <summary>
        /// 选中客户
        /// </summary>
        public CheckInCustomer SelectCustomer
        {
            get
            {
                return _selectCustomer ??
                    (_selectCustomer = new CheckInCustomer());
            }
            set
            {
                _selectCustomer = value;
                RaisePropertyChanged("SelectCustomer");
            }
        }

        /// <summary>
        /// 是否续住
        /// </summary>
        public bool IsProyj
        {
            // Setting it here raises a change notification but does not touch the payment-method
            // flags.
            get { return _isProyj; }
            set
            {
                _isProyj = value;
                RaisePropertyChanged("IsProyj");
            }
        }
        /// <summary>
        /// 现金
        /// </summary>
        public bool IsCash
        {
            get
            {
                return _isCash;
            }
            // Setting a method to true clears the other five through their own setters. Each of
            // those receives false and so clears nothing further. Setting false clears nothing, so
            // all six flags can be false at once.
            set
            {
                _isCash = value;
                RaisePropertyChanged("IsCash");
                if (IsCash)
                {
                    IsBCard = false;
                    IsMcard = false;
                    IsPreAuthorization = false;
                    IsAli = false;
                    IsWXin = false;
                    ConfirmVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 银行卡
        /// </summary>
        public bool IsBCard
        {
            get
            {
                return _isBCard;
            }
            set
            {
                _isBCard = value;
                RaisePropertyChanged("IsBCard");
                if (IsBCard)
                {
                    IsCash = false;
                    IsMcard = false;
                    IsPreAuthorization = false;
                    IsAli = false;
                    IsWXin = false;
                    ConfirmVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 会员卡
        /// </summary>
        public bool IsMcard
        {
            get
            {
                return _isMcard;
            }
            set
            {
                _isMcard = value;
                RaisePropertyChanged("IsMcard");
                if (IsMcard)
                {
                    IsCash = false;
                    IsBCard = false;
                    IsPreAuthorization = false;
                    IsAli = false;
                    IsWXin = false;
                    ConfirmVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 预授权
        /// </summary>
        public bool IsPreAuthorization
        {
            get
            {
                return _isPreAuthorization;
            }
            set
            {
                _isPreAuthorization = value;
                RaisePropertyChanged("IsPreAuthorization");
                if (IsPreAuthorization)
                {
                    IsCash = false;
                    IsBCard = false;
                    IsMcard = false;
                    IsAli = false;
                    IsWXin = false;
                    ConfirmVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 支付宝
        /// </summary>
        public bool IsAli
        {
            get
            {
                return _isAli;
            }
            set
            {
                _isAli = value;
                RaisePropertyChanged("IsAli");
                // The scan methods collapse the confirm button, leaving AliOrWxinButton_Click as
                // the way to pay, and put the scan prompt in NoticeTxt.
                if (IsAli)
                {
                    IsCash = false;
                    IsBCard = false;
                    IsMcard = false;
                    IsPreAuthorization = false;
                    IsWXin = false;
                    ConfirmVisibility = Visibility.Collapsed;
                    NoticeTxt = "请使用扫描枪扫码用户的条形码/二维码";
                }
            }
        }

        /// <summary>
        /// 微信
        /// </summary>
        public bool IsWXin
        {
            get
            {
                return _isWXin;
            }
            set
            {
                _isWXin = value;
                RaisePropertyChanged("IsWXin");
                if (IsWXin)
                {
                    IsCash = false;
                    IsBCard = false;
                    IsMcard = false;
                    IsPreAuthorization = false;
                    IsAli = false;
                    ConfirmVisibility = Visibility.Collapsed;
                    NoticeTxt = "请使用扫描枪扫码用户的条形码/二维码";
                }
            }
        }

        /// <summary>
        /// 通知
        /// </summary>
        public string NoticeTxt
        {
            // Written by the flag setters on the calling thread and by OnBackgroundWorkerDoWork on
            // the worker thread.
            get { return _noticeTxt; }
            set
            {
                _noticeTxt = value;
                RaisePropertyChanged("NoticeTxt");
            }
        }

        /// <summary>
        /// 支付宝授权码
        /// </summary>
        public string AliAuthText
        {
            // Read by the worker's Alipay branch as the scanned code; the WeChat branch reads
            // WXinAuthText instead.
            get { return _aliAuthText; }
            set
            {
                _aliAuthText = value;
                RaisePropertyChanged("AliAuthText");
            }
        }
        /// <summary>
        /// 微信授权码
        /// </summary>
        public string WXinAuthText
        {
            get { return _wxinAuthText; }
            set
            {
                _wxinAuthText = value;
                RaisePropertyChanged("WXinAuthText");
            }
        }

        /// <summary>
        /// 确认按钮
        /// </summary>
        public Visibility ConfirmVisibility
        {
            get { return _ConfirmVisibility; }
            set
            {
                _ConfirmVisibility = value;
                RaisePropertyChanged("ConfirmVisibility");
            }
        }

        /// <summary>
        /// The getter creates an empty collection only when none was assigned; the constructor
        /// assigns the caller's collection.
        /// </summary>
        public ObservableCollection<Accounts> AddAccountsList
        {
            get
            {
                if (_addAccounts == null)
                {
                    _addAccounts = new ObservableCollection<Accounts>();
                }
                return _addAccounts;
            }
            set
            {
                _addAccounts = value;
                RaisePropertyChanged("AddAccountsList");
            }
        }
    }
}
