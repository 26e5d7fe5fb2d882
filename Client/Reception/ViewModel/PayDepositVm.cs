/*
 * Takes a deposit for a reception order in one of six mutually exclusive ways: cash, bank card,
 * member-card guarantee, pre-authorisation, Alipay or WeChat. The constructor picks a default
 * method from the order's member account number and reads a system constant that decides whether
 * scanned payments print a slip. Button-driven methods go through OkClick, which either inserts a
 * row into the caller's pending list (flag "1") or saves through HotelConnect.SaveYjAccounts and
 * prints. Scanned methods go through AliOrWxinButton_Click, which runs the collection call on a
 * BackgroundWorker and marshals success handling back to the UI dispatcher. GetVipData loads the
 * member's card number, spendable balance and guarantee totals, both at construction and whenever
 * ChangedCust changes the member. AccountsOrders.IsVerifyPassword is shared between the password
 * dialog, OkClick and the scan worker.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Common;
using Common.Control;
using Common.Event;
using Common.ViewModelBase;
using Common.WcfFactory;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Reception.AccountsProcessView;
using Telerik.Windows.Controls.GridView;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using System.Collections.Generic;


namespace Reception.ViewModel {
    public class PayDepositVm : BaseViewModel {
        /// <summary>
        /// Passed by ref to AliF2FCollection and WeChatMicroPayCollection, so those service calls
        /// can write a value back into it; nothing else shown here reads it.
        /// </summary>
        public Int64? id;

        /// <summary>
        /// Every catch block here logs the exception message and the exception through this logger
        /// before showing the message to the user.
        /// </summary>
        private readonly ILog log = LogManager.GetLogger(typeof(PayDepositVm));

        /// <summary>
        /// accountslist is stored by reference, so the rows OkClick inserts appear in the caller's
        /// collection. A prolong value of 1 marks an extension deposit; any other value leaves
        /// IsProyj false.
        /// </summary>
        public PayDepositVm(AccountsOrder accountsorder, ObservableCollection<Accounts> accountslist, int prolong = 0) {
            try {
                AccountsOrders = accountsorder;
                AddAccountsList = accountslist;
                // A null deposit is turned into 0 so that the later (decimal) casts and the
                // balance arithmetic in OkClick and the worker do not meet a null.
                if (!AccountsOrders.PayDeposit.HasValue) {
                    AccountsOrders.PayDeposit = 0;
                }

                // The memo is cleared on every construction, so a remark typed in an earlier
                // dialog is not carried into the new account row.
                AccountsOrders.Depositmemo = "";
                // When a third-party member source is active, the payment-method choice is hidden
                // and cash is forced; otherwise a member account number selects the member-card
                // guarantee.
                if (!ThirdMember.SetThirdMember()) {
                    // Setting IsMcard true runs its setter, which clears the other flags;
                    // GetVipData then fills CardNo and ConsumeMoney before the user sees the
                    // dialog.
                    if (!string.IsNullOrWhiteSpace(AccountsOrders._member_acc_no)) {
                        IsMcard = true;
                        GetVipData();
                    } else {
                        IsCash = true;
                    }
                }

                // When this is true, setting IsCash clears every other flag through the setter,
                // which overrides a member-card default chosen above. The selector visibility is
                // stored as a plain string here.
                if (ThirdMember.SetThirdMember()) {
                    IsVisibility = "Collapsed";
                    IsCash = true;
                }

                // Only this value sets the flag; the backing field is written directly, so no
                // change notification is raised during construction.
                if (prolong == 1) {
                    _isProyj = true;
                }

                //记录是否打印支付宝收款单、微信收款单
                var consys =
                    HotelConnect.SearchHSysConstant(new THSysConstant() {
                        _code = "P-SK"
                    }).First();
                // If the search returns an empty sequence, First throws and the catch below
                // reports it, and both print flags keep their default of false. The null branch
                // only covers a null first element, and in that case printing is enabled.
                if (consys != null) {
                    //支付宝收款后打印，微信收款后打印
                    if (consys._first_value == "1") {
                        IsAliPrint = true;
                        IsWXinPrint = true;
                    } else {
                        IsAliPrint = false;
                        IsWXinPrint = false;
                    }
                } else {
                    IsAliPrint = true;
                    IsWXinPrint = true;
                }
            } catch (Exception ex) {
                // A failure during setup is logged and shown, but the view model is still created
                // with whatever state was set before the exception.
                log.Error(ex.Message, ex);
                CustomShowMessage.ShowMessage(null,
                    new EventHandlerArgs() {
                        Message = ex.Message
                    });
            }
        }

        #region Properties
        /// <summary>
        /// Holds the selector visibility as text rather than a Visibility value. Only the
        /// constructor sets it, and only to "Collapsed".
        /// </summary>
        private string _IsVisibility;
        public string IsVisibility {
            get { return _IsVisibility; }
            set {
                _IsVisibility = value;
                RaisePropertyChanged("IsVisibility");
            }
        }

        private AccountsOrder _accountsOrders;
        public AccountsOrder AccountsOrders {
            // Lazily creates an empty order, so bindings and the methods below never read a null
            // order even before one is assigned.
            get { return _accountsOrders ?? (_accountsOrders = new AccountsOrder()); }
            set {
                _accountsOrders = value;
                RaisePropertyChanged("AccountsOrders");
            }
        }

        /// <summary>
        /// Replaced on every member query. Only the element at index 0 is ever used for the card
        /// number, the balance and the balance check.
        /// </summary>
        private ObservableCollection<MemberClient> _memberClientList;
        public ObservableCollection<MemberClient> MemberClientList {
            get { return _memberClientList ?? (_memberClientList = new ObservableCollection<MemberClient>()); }
            set {
                _memberClientList = value;
                RaisePropertyChanged("MemberClientList");
            }
        }

        private CheckInCustomer _selectCustomer;
        /// <summary>
        /// 当前选择的客户
        /// </summary>
        public CheckInCustomer SelectCustomer {
            // Lazily creates an empty customer, so ChangedCust reads a null CustomerCode rather
            // than throwing when nothing has been selected.
            get { return _selectCustomer ?? (_selectCustomer = new CheckInCustomer()); }
            set {
                _selectCustomer = value;
                RaisePropertyChanged("SelectCustomer");
            }
        }

        private bool _isCash;
        public bool IsCash {
            get { return _isCash; }
            set {
                _isCash = value;
                RaisePropertyChanged("IsCash");
                // The payment flags are mutually exclusive: setting one true clears the others.
                // Clearing them re-enters their setters only with false, so there is no recursion.
                if (IsCash) {
                    IsBCard = false;
                    IsMcard = false;
                    IsPreAuthorization = false;
                    IsAli = false;
                    IsWXin = false;
                    // Setting a flag false never touches ConfirmVisibility or NoticeTxt; they
                    // change only when a flag turns true. So after switching from Alipay back to
                    // cash the button reappears, but NoticeTxt keeps the scan prompt.
                    ConfirmVisibility = Visibility.Visible;
                }
            }
        }

        private bool _isBCard;
        public bool IsBCard {
            get { return _isBCard; }
            set {
                _isBCard = value;
                RaisePropertyChanged("IsBCard");
                // Same exclusivity pattern as IsCash: turning this on clears the other five flags
                // and shows the confirm button.
                if (IsBCard) {
                    IsCash = false;
                    IsMcard = false;
                    IsPreAuthorization = false;
                    IsAli = false;
                    IsWXin = false;
                    ConfirmVisibility = Visibility.Visible;
                }
            }
        }

        private bool _isMcard;
        public bool IsMcard {
            get { return _isMcard; }
            set {
                _isMcard = value;
                RaisePropertyChanged("IsMcard");
                // Turning this on does not itself load member data; the constructor and the
                // property-changed handler call GetVipData separately.
                if (IsMcard) {
                    IsCash = false;
                    IsBCard = false;
                    IsPreAuthorization = false;
                    IsAli = false;
                    IsWXin = false;
                    ConfirmVisibility = Visibility.Visible;
                }
            }
        }

        private bool _isPreAuthorization;
        public bool IsPreAuthorization {
            get { return _isPreAuthorization; }
            set {
                _isPreAuthorization = value;
                RaisePropertyChanged("IsPreAuthorization");
                // Turning this on clears the other flags; OkClick then records the deposit as a
                // pre-authorisation with no member or balance checks.
                if (IsPreAuthorization) {
                    IsCash = false;
                    IsBCard = false;
                    IsMcard = false;
                    IsAli = false;
                    IsWXin = false;
                    ConfirmVisibility = Visibility.Visible;
                }
            }
        }

        private bool _isAli;
        public bool IsAli {
            get { return _isAli; }
            set {
                _isAli = value;
                RaisePropertyChanged("IsAli");
                if (IsAli) {
                    IsCash = false;
                    IsBCard = false;
                    IsMcard = false;
                    IsPreAuthorization = false;
                    IsWXin = false;
                    // Scanned payments hide the confirm button; collection is started from the
                    // scan instead.
                    ConfirmVisibility = Visibility.Collapsed;
                    // The prompt tells the operator to scan the customer's code; the worker later
                    // replaces it with the success text, the raw reply or an exception message.
                    NoticeTxt = "请使用扫描枪扫码用户的条形码/二维码";
                }
            }
        }

        private bool _isProyj;
        /// <summary>
        /// Set only from the constructor's prolong argument. OkClick reads it to add the account
        /// attribute, and PrintDeposit reads it to choose the slip title.
        /// </summary>
        public bool IsProyj {
            get { return _isProyj; }
            set {
                _isProyj = value;
                RaisePropertyChanged("IsProyj");
            }
        }

        private bool _isAliPrint;
        /// <summary>
        /// 支付宝收款后自动打印
        /// </summary>
        public bool IsAliPrint {
            get { return _isAliPrint; }
            set {
                // Read only inside the dispatcher callback after a successful Alipay collection;
                // when false, the window still closes but no slip is printed.
                _isAliPrint = value;
                RaisePropertyChanged("IsAliPrint");
            }
        }

        private bool _isWXinPrint;
        /// <summary>
        /// 微信收款后自动打印
        /// </summary>
        public bool IsWXinPrint {
            get { return _isWXinPrint; }
            set {
                // Read only inside the dispatcher callback after a successful WeChat collection,
                // mirroring the Alipay print flag.
                _isWXinPrint = value;
                RaisePropertyChanged("IsWXinPrint");
            }
        }

        private bool _isWXin;
        public bool IsWXin {
            get { return _isWXin; }
            set {
                _isWXin = value;
                RaisePropertyChanged("IsWXin");
                // Mirrors IsAli: it clears the other flags, hides the confirm button and shows the
                // same scan prompt.
                if (IsWXin) {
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

        private string _noticeTxt;
        /// <summary>
        /// Written both from the UI thread and from the BackgroundWorker thread in
        /// OnBackgroundWorkerDoWork; it ends up holding the prompt, the success constant, the raw
        /// service reply or an exception message.
        /// </summary>
        public string NoticeTxt {
            get { return _noticeTxt; }
            set {
                _noticeTxt = value;
                RaisePropertyChanged("NoticeTxt");
            }
        }

        private string _aliAuthText;
        /// <summary>
        /// Passed unchanged as the code argument of AliF2FCollection, together with the rounded
        /// amount.
        /// </summary>
        public string AliAuthText {
            get { return _aliAuthText; }
            set {
                _aliAuthText = value;
                RaisePropertyChanged("AliAuthText");
            }
        }

        private string _wxinAuthText;
        /// <summary>
        /// Passed unchanged as the code argument of WeChatMicroPayCollection.
        /// </summary>
        public string WXinAuthText {
            get { return _wxinAuthText; }
            set {
                _wxinAuthText = value;
                RaisePropertyChanged("WXinAuthText");
            }
        }

        private Visibility _ConfirmVisibility;
        /// <summary>
        /// The default Visibility value is Visible, so the confirm button is shown until Alipay or
        /// WeChat is selected.
        /// </summary>
        public Visibility ConfirmVisibility {
            get { return _ConfirmVisibility; }
            set {
                _ConfirmVisibility = value;
                RaisePropertyChanged("ConfirmVisibility");
            }
        }

        private ObservableCollection<Accounts> _addAccounts;
        /// <summary>
        /// Lazily created when no list was passed in. OkClick inserts at index 0, so the newest
        /// pending deposit is listed first.
        /// </summary>
        public ObservableCollection<Accounts> AddAccountsList {
            get {
                if (_addAccounts == null)
                {
                    _addAccounts = new ObservableCollection<Accounts>();
                }
                return _addAccounts;
            }
            set {
                _addAccounts = value;
                RaisePropertyChanged("AddAccountsList");
            }
        }

        #endregion

        #region Fields


        /// <summary>
        /// Running total of member-guarantee deposit rows for this member and order, summed by
        /// GetVipData and read by ModifyMemberAccountInfo.
        /// </summary>
        decimal? memberHydb = 0;
        /// <summary>
        /// Running total of member-card payment rows, summed alongside memberHydb and subtracted
        /// from it in ModifyMemberAccountInfo.
        /// </summary>
        decimal? memberHyk = 0;
        #endregion

        #region Methods

        /// <summary>
        /// 修改客户信息
        /// </summary>
        public void ChangedCust()
        {
            // The handler is attached before the account number is set so that the change triggers
            // a reload of member data. Each call adds another subscription.
            AccountsOrders.PropertyChanged += AccountsOrders_PropertyChanged;
            // If CustomerCode is empty or whitespace, the handler skips the reload, so the
            // previous card number, balance and totals stay on the order.
            AccountsOrders._member_acc_no = SelectCustomer.CustomerCode;
        }


        /// <summary>
        /// Only a change to exactly "_member_acc_no" triggers a reload; every other property change
        /// of the order is ignored.
        /// </summary>
        private void AccountsOrders_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "_member_acc_no") {
                if (!string.IsNullOrWhiteSpace(AccountsOrders._member_acc_no)) {
                    GetVipData();
                }
            }
        }

        /// <summary>
        /// When no member is found, CardNo and ConsumeMoney keep their earlier values, but the two
        /// totals are still reset and summed again from the accounts search.
        /// </summary>
        private void GetVipData() {
            try {
                var TMParam = new Model.UserService.TUMember() {
                    _acc_no = AccountsOrders._member_acc_no
                };
                MemberClientList = UserConnect.QueryUMember(TMParam);
                // Only the first matching member is used for the card number and spendable
                // balance.
                if (MemberClientList != null && MemberClientList.Count > 0) {
                    // The card number fills the member-card guarantee detail text in OkClick, and
                    // the spendable balance is shown on the order.
                    AccountsOrders.CardNo = MemberClientList[0]._card_no;
                    AccountsOrders.ConsumeMoney = MemberClientList[0]._consume_money;
                }
                // Totals are reset before summing so repeated loads do not accumulate.
                memberHydb = 0;
                // Both totals restart from 0 on every load; without this, calling ChangedCust
                // twice would double them.
                memberHyk = 0;
                var parArrList = new List<THAccounts>();
                // Group orders ("1") search accounts by relation code, others by order number,
                // each limited to this member.
                switch (AccountsOrders.GroupMark)
                {
                        // Group orders are matched by relation code; every other GroupMark value,
                        // including null, falls to the order-number search below.
                        case "1":
                        parArrList.Clear();
                        parArrList = HotelConnect.SearchHAccounts(new THAccounts()
                        {
                            _hotel_code = User.GetHotel()._hotel_code,
                            _rela_code = AccountsOrders.RelaCode,
                            _custom_acc_no = AccountsOrders._member_acc_no
                        }).ToList();
                        break;
                    default:
                        parArrList.Clear();
                        parArrList = HotelConnect.SearchHAccounts(new THAccounts()
                           {
                               _hotel_code = User.GetHotel()._hotel_code,
                               _no = AccountsOrders._order_no,
                               _custom_acc_no = AccountsOrders._member_acc_no
                           }).ToList();
                        break;
                }
                // Only rows whose business type matches one of the two literal codes count.
                // Example: rows of 300 guarantee, 100 card payment and 50 of another type give
                // memberHydb 300 and memberHyk 100.
                if (parArrList.Count > 0)
                {
                    parArrList.ForEach(a =>
                    {
                        if (a._business_type == "YW-JS-YJ-HYDB")
                        {
                            memberHydb = memberHydb + a._money;
                        }
                        if (a._business_type == "YW-JS-SK-HYK")
                        {
                            memberHyk = memberHyk + a._money;
                        }
                    });
                }

            } catch (Exception ex) {
                // A failed member or accounts lookup is logged and shown; the totals may then be 0
                // or partly summed.
                log.Error(ex.Message, ex);
                CustomShowMessage.ShowMessage(null,
                    new EventHandlerArgs() {
                        Message = ex.Message
                    });
            }
        }

        /// <summary>
        /// 支付宝收款事件
        /// </summary>
        public void AliOrWxinButton_Click() {
            // A new worker is created per click and the method returns at once. DoWork runs on a
            // pool thread, and RunWorkerCompleted is raised back on the thread that called
            // RunWorkerAsync when it has a synchronisation context.
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += OnBackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompleted;
            backgroundWorker.RunWorkerAsync();
        }

        private void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            var backgroundWorkerTask = sender as BackgroundWorker;
            // Handlers are detached so the worker created per click holds no reference back to
            // this view model.
            backgroundWorkerTask.DoWork -= OnBackgroundWorkerDoWork;
            // The handlers are removed before the error check, so a rethrow below still leaves
            // this worker detached.
            backgroundWorkerTask.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompleted;
            if (e.Error != null) {
                // Rethrowing here surfaces a DoWork failure on the UI thread; without it the
                // exception would be silently kept in e.Error.
                throw e.Error;
            }
        }

        /// <summary>
        /// Chooses Alipay first, then WeChat, from the current flags. If neither is set, no
        /// collection is made, but the method still ends by marking the password as verified.
        /// </summary>
        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e) {
            try {
                var res = "";
                // The shift number is fetched first; if this call throws, the outer catch rethrows
                // and the error reaches RunWorkerCompleted.
                var classno = HotelConnect.SearchHShiftNo();
                decimal? money = 0;
                // Cast of a nullable; the constructor sets PayDeposit to 0 when it has no value,
                // so this only throws if it was cleared afterwards. Rounded to two places for the
                // collection amount, while the ledger row below keeps the unrounded value.
                money = Math.Round((decimal)AccountsOrders.PayDeposit, 2);
                // The ledger amount keeps the unrounded deposit while money is rounded with the
                // default to-even rounding. Example: 100.005 is sent as 100.00 and 100.015 as
                // 100.02. The number falls back to the relation code when the order number is
                // null.
                var parAccounts = new THAccounts() {
                    _money = AccountsOrders.PayDeposit ?? 0,
                    _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                    _room_no = AccountsOrders._room_no,
                    _class_no = classno,
                    _room_code = AccountsOrders._room_code,
                    _custom_acc_no = AccountsOrders._member_acc_no,
                    _creater = User.GetUser()._user_id,
                    _archives_no = AccountsOrders._archives_no,
                    _num = 1,
                    _hotel_code = AccountsOrders._hotelcode
                };
                if (IsAli) {
                    // Alipay rows get their own business type, payment method and an
                    // unsynchronised order state before being passed to the service.
                    parAccounts._business_type = Constants.YYXM_JS_YJ_AliPay;
                    parAccounts._business_detail = "支付宝押金";
                    parAccounts._payment_method = Constants.ZFFS_AliPay;
                    parAccounts._orderSyncState = Constants.YOSnoSyn;
                    parAccounts._remark = "支付宝押金收款";
                    try {
                        // The service receives the ledger row, a member object holding only the
                        // account number, the scanned code and the rounded amount, and it returns
                        // a text reply.
                        res = HotelConnect.AliF2FCollection(parAccounts,
                            new Model.MemberService.TUMember() {
                                _acc_no = AccountsOrders._member_acc_no
                            },
                            AliAuthText,
                            money,
                            ref id);

                        // Success is recognised only by the reply's wording: it must start with
                        // the success phrase and end with the currency character. Any other reply
                        // is shown as-is in NoticeTxt and the window stays open.
                        if (res.StartsWith("收款成功") && res.EndsWith("元")) {
                            // The success constant replaces the raw reply before the dispatcher
                            // callback, so the message box shows that constant rather than the
                            // service wording.
                            NoticeTxt = Constants.SUCCESS;
                            // This runs on a BackgroundWorker thread, so the message box, printing
                            // and close message are marshalled to the UI dispatcher; Invoke blocks
                            // the worker until they finish.
                            Application.Current.Dispatcher.Invoke(new Action(() => {
                                // Because Dispatcher.Invoke is synchronous, this message box
                                // blocks the worker until the operator dismisses it.
                                CustomShowMessage.ShowMessage(null,
                                    new EventHandlerArgs {
                                        Message = NoticeTxt
                                    });
                                // Printing is skipped when the P-SK constant disabled it; the
                                // close message is sent either way.
                                if (IsAliPrint) {
                                    // The slip needs the transaction id, taken from the second
                                    // full-width-comma segment of the success text after its first
                                    // five characters; a reply with no such segment or a shorter
                                    // one throws here on the UI thread.
                                    string[] tsarr = res.Split('，');
                                    string dcount = tsarr[1];
                                    int packageLen = dcount.Length;
                                    // Keeps everything after the first five characters of the
                                    // segment. Example: a 12-character segment yields its last 7
                                    // characters as the transaction id passed to PrintDeposit.
                                    string transactionId = dcount.Substring(5, packageLen - 5);
                                    //收款成功后打印收款单
                                    PrintDeposit(transactionId);
                                }
                                //提示信息并关闭窗口抛出当前节点
                                Messenger.Default.Send<string, PayDepositWindow>("AliOrWXinClose");
                            }));
                        } else {
                            // A reply that fails the wording test is shown verbatim. The window
                            // stays open and the scan can be retried.
                            NoticeTxt = res;
                        }
                    }
                    catch (Exception ex) {
                        // The exception message is shown directly from the worker thread, not
                        // through the dispatcher used on the success path.
                        NoticeTxt = ex.Message;
                        CustomShowMessage.ShowMessage(null,
                            new EventHandlerArgs {
                                Message = ex.Message
                            });
                        // On a failed scan payment the method returns before IsVerifyPassword is
                        // set, so that flag is set only after a call that did not throw.
                        return;
                    }
                } else if (IsWXin) {
                    // Mirrors the Alipay branch with WeChat business type, payment method and
                    // remark; here the sync state is set inside the try.
                    parAccounts._business_type = Constants.YYXM_JS_YJ_WXinPay;
                    parAccounts._business_detail = "微信押金";
                    parAccounts._payment_method = Constants.ZFFS_WXinPay;
                    parAccounts._remark = "微信押金收款";
                    try {
                        parAccounts._orderSyncState = Constants.YOSnoSyn;
                        // Same contract as the Alipay call: ledger row, member account number,
                        // scanned code and rounded amount in, a text reply out, with id passed by
                        // ref.
                        res = HotelConnect.WeChatMicroPayCollection(parAccounts,
                            new Model.MemberService.TUMember() {
                                _acc_no = AccountsOrders._member_acc_no
                            },
                            WXinAuthText,
                            money,
                            ref id);
                        // The same wording test as Alipay decides success; any other reply is
                        // shown as-is at the end of the branch.
                        if (res.StartsWith("收款成功") && res.EndsWith("元")) {
                            NoticeTxt = Constants.SUCCESS;
                            Application.Current.Dispatcher.Invoke(new Action(() => {
                                CustomShowMessage.ShowMessage(null,
                                    new EventHandlerArgs {
                                        Message = NoticeTxt
                                    });
                                // Controlled by the WeChat print flag; the transaction id is cut
                                // from the reply exactly as in the Alipay branch.
                                if (IsWXinPrint) {
                                    string[] tsarr = res.Split('，');
                                    string dcount = tsarr[1];
                                    int packageLen = dcount.Length;
                                    // Same extraction as the Alipay branch: the second
                                    // full-width-comma segment, minus its first five characters.
                                    string transactionId = dcount.Substring(5, packageLen - 5);
                                    //收款成功后打印收款单
                                    PrintDeposit(transactionId);
                                }
                                //提示信息并关闭窗口抛出当前节点
                                Messenger.Default.Send<string, PayDepositWindow>("AliOrWXinClose");
                            }));
                        } else {
                            // The unsuccessful reply stays in NoticeTxt, and the confirm button
                            // stays hidden because IsWXin is still set.
                            NoticeTxt = res;
                        }
                    }
                    catch (Exception ex) {
                        NoticeTxt = ex.Message;
                        CustomShowMessage.ShowMessage(null,
                            new EventHandlerArgs {
                                Message = ex.Message
                            });
                        return;
                    }
                }

            } catch (Exception) {
                // Rethrowing sends the failure to e.Error, which
                // OnBackgroundWorkerRunWorkerCompleted throws again on the UI side.
                throw;
            }

            // Reached also when the reply was not a success; only an exception skips it.
            AccountsOrders.IsVerifyPassword = true;
        }

        /// <summary>
        /// Returns false when permission is missing, the member is absent, the balance is too low,
        /// the password fails or the save fails. Otherwise it returns true, also when an exception
        /// was caught after the save began.
        /// </summary>
        public bool OkClick(string flag) {
            // Without this permission nothing is built, saved or listed, and the caller gets false
            // with no message from this method.
            if (!User.VerifyAuthority(Constants.TSQX0024))
            {
                return false;
            }
            // Both the saved row and any pending row use this shift number.
            var classno = HotelConnect.SearchHShiftNo();
            // The serial number is requested here; the pending row built for flag "1" requests its
            // own serial number instead of reusing this one.
            THAccounts TAccounts = new THAccounts() {
                _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                _room_code = AccountsOrders._room_code,
                _room_no = AccountsOrders._room_no,
                _money = AccountsOrders.PayDeposit ?? 0,
                _voucher_no = AccountsOrders.ManualBillno,
                _class_no = classno,
                _archives_no = AccountsOrders._archives_no,
                _creater = User.GetUser()._user_id,
                _remark = AccountsOrders.Depositmemo,
                _serial_no = WareHouseConnect.GetSerialNo(Constants.YJ),
                _num = 1,
                _hotel_code = AccountsOrders._hotelcode
            };

            // Extension deposits carry account attribute "6", and the slip is titled as an
            // extension deposit when this flag is set.
            if (IsProyj) {
                // Extension deposits carry this attribute both on the saved row and in the slip
                // title chosen in PrintDeposit.
                TAccounts._acc_attr = "6";
            }

            // These display names fill only the pending-list row; the saved row carries just the
            // codes.
            String businessname = "";
            String payname = "";
            if (IsCash) {

                String _business_detail = "现金押金";
                TAccounts._business_type = Constants.YYXM_JS_YJ_XJ;
                TAccounts._business_detail = _business_detail;
                TAccounts._payment_method = Constants.ZFFS_XJ;
                var thse = HotelConnect.SearchHSettlement(new THSettlement() {
                    _code = TAccounts._business_type
                }).FirstOrDefault();
                // Only cash looks up the settlement name; if no settlement row matches the code,
                // this dereference throws before anything is saved.
                businessname = thse._name;
                // Cash takes its display name from the settlement table, while the other methods
                // reuse their detail text as the business name.
                payname = Constants.ZFFS_XJ_Name;
            } else if (IsBCard) {
                String _business_detail = "银行卡押金";
                TAccounts._business_type = Constants.YYXM_JS_YJ_YHK;
                TAccounts._business_detail = _business_detail;
                TAccounts._payment_method = Constants.ZFFS_YHK;
                // Bank-card deposits need no lookup or verification and go straight to the save or
                // pending step.
                businessname = _business_detail;
                payname = Constants.ZFFS_YHK_Name;
            } else if (IsMcard) {
                // The detail joins the card number loaded by GetVipData with the guarantee text;
                // if no card was loaded, it begins with nothing.
                String _business_detail = AccountsOrders.CardNo + "会员担保";
                TAccounts._business_type = Constants.YYXM_JS_YJ_HYDB;
                TAccounts._business_detail = _business_detail;
                TAccounts._payment_method = Constants.ZFFS_HYK;
                // Only the member-card method links the saved row to the member's account number.
                TAccounts._custom_acc_no = AccountsOrders._member_acc_no;
                businessname = _business_detail;
                payname = Constants.ZFFS_HYK_Name;

                var TMParam = new Model.UserService.TUMember() {
                    _acc_no = AccountsOrders._member_acc_no
                };
                // The member is queried again at confirm time, so the balance check uses the value
                // returned now rather than the one loaded when the dialog opened.
                MemberClientList = UserConnect.QueryUMember(TMParam);
                if (MemberClientList != null && MemberClientList.Count > 0) {
                    // The guarantee is refused when the member's spendable balance is below the
                    // deposit; if either value is null the comparison is false and the check
                    // passes.
                    if (MemberClientList[0]._consume_money < AccountsOrders.PayDeposit && MemberClientList[0]._consume_money != null && AccountsOrders.PayDeposit != null) {
                        // Example: a spendable balance of 300 against a 500 deposit is refused,
                        // while 500 against 500 passes because the comparison is strictly less
                        // than.
                        CustomShowMessage.ShowMessage(null,
                            new EventHandlerArgs() {
                                Message = Constants.ERROR7
                            });
                        return false;
                    }

                    try {
                        // The password dialog reports its result through
                        // AccountsOrders.IsVerifyPassword; a dialog exception is only logged, and
                        // the flow then continues with whatever value the flag held.
                        VerifyPasswordWindow verifyPasswordWindow = new VerifyPasswordWindow(AccountsOrders);
                        // The dialog is modal; the result is read from the shared order flag only
                        // after it closes.
                        verifyPasswordWindow.ShowDialog();
                        if (AccountsOrders.IsVerifyPassword == false) {
                            return false;
                        }
                    } catch (Exception ex) {
                        log.Error(ex.Message, ex);
                        CustomShowMessage.ShowMessage(null,
                            new EventHandlerArgs() {
                                Message = ex.Message
                            });
                    }
                } else {
                    // No member matches the account number, so the guarantee is refused and
                    // nothing is listed or saved.
                    CustomShowMessage.ShowMessage(null,
                        new EventHandlerArgs() {
                            Message = "此会员不存在！"
                        });
                    return false;
                }
            } else if (IsPreAuthorization) {
                String _business_detail = "预授权";
                // Pre-authorisation records the deposit with its own business type and payment
                // method and no extra checks.
                TAccounts._business_type = Constants.YYXM_JS_YJ_YSQ;
                TAccounts._business_detail = _business_detail;
                TAccounts._payment_method = Constants.ZFFS_YSQ;
                businessname = _business_detail;
                payname = Constants.ZFFS_YSQ_Name;
            }

            try {
                // Flag "1" means the deposit is only added to the pending list and not saved; the
                // running totals are updated only for cash and bank card, the other methods leave
                // them untouched.
                if (flag.Equals("1")) {
                    if (IsCash || IsBCard) {
                        // Null totals are first set to 0, so the addition below adds to zero
                        // instead of yielding null.
                        AccountsOrders.Zsk = AccountsOrders.Zsk == null ? 0 : AccountsOrders.Zsk;
                        AccountsOrders.Zxf = AccountsOrders.Zxf == null ? 0 : AccountsOrders.Zxf;
                        // Example: a received total of 500 plus a 200 deposit becomes 700; the
                        // balance is then recomputed from it.
                        AccountsOrders.Zsk = AccountsOrders.Zsk + AccountsOrders.PayDeposit;
                        // Balance equals deposits received minus consumption minus amount
                        // receivable, with null treated as 0. Example: received 500, consumed 120,
                        // receivable 200 gives 180.00.
                        AccountsOrders.Ye = Math.Round((decimal)AccountsOrders.Zsk - (decimal)AccountsOrders.Zxf - (AccountsOrders.Totalys ?? 0), 2);
                    }
                    // Inserted at index 0 of the caller's collection, so the new pending row
                    // appears at the top without a save.
                    AddAccountsList.Insert(0, new Accounts() {
                        _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                        _room_no = AccountsOrders._room_no,
                        _money = AccountsOrders.PayDeposit,
                        _voucher_no = AccountsOrders.ManualBillno,
                        _class_no = classno,
                        _archives_no = AccountsOrders._archives_no,
                        _creater = User.GetUser()._user_id,
                        _remark = AccountsOrders.Depositmemo,
                        _business_type = TAccounts._business_type,
                        _business_detail = TAccounts._business_detail,
                        _serial_no = WareHouseConnect.GetSerialNo(Constants.YJ),
                        BusinessName = businessname,
                        _room_code = AccountsOrders._room_code,
                        _payment_method = TAccounts._payment_method,
                        PayName = payname,
                        _num = 1,
                        _hotel_code = AccountsOrders._hotelcode
                    });
                    return true;
                }

                var result = HotelConnect.SaveYjAccounts(TAccounts);
                // Any reply other than the success constant shows a save failure and returns
                // before printing or the verification flag.
                if (!result.Equals(Constants.SUCCESS)) {
                    CustomShowMessage.ShowMessage(null,
                        new EventHandlerArgs() {
                            Message = "保存失败"
                        });
                    return false;
                }

                var member = new Model.UserService.TUMember();
                if (!string.IsNullOrWhiteSpace(AccountsOrders._member_acc_no)) {
                   var memberlst= UserConnect.SearchUMember(new Model.UserService.TUMember() { _acc_no = AccountsOrders._member_acc_no }).FirstOrDefault();
                }

                // Printing happens after a successful save and inside the try, so a print failure
                // shows its message but the deposit stays saved.
                PrintDeposit(null);

                // Reached only when the save succeeded and PrintDeposit did not throw.
                CustomShowMessage.ShowMessage(null,
                    new EventHandlerArgs() {
                        Message = "保存成功"
                    });

            } catch (Exception ex) {
                // A failure in printing or in the member lookup is shown here, but the method then
                // falls through and still returns true.
                log.Error(ex.Message, ex);
                CustomShowMessage.ShowMessage(null,
                    new EventHandlerArgs() {
                        Message = ex.Message
                    });
            }

            // Reached after a save, or after an exception caught above; the pending path and the
            // refusals returned earlier and leave the flag as it was.
            AccountsOrders.IsVerifyPassword = true;
            return true;
        }

        /// <summary>
        /// 打印预付单
        /// </summary>
        /// <param name="id">支付宝操作流水号</param>
        private void PrintDeposit(string id) {
            // The first value of this constant is split into lines, one printer per line; a
            // missing constant throws here.
            string isprint = HotelConnect.SearchHSysConstant(new THSysConstant() { _code = Constants.PRINTKNOW }).FirstOrDefault()._first_value;
            // The string is split on carriage-return and line-feed characters separately with
            // empty entries removed. Example: "A\r\nB" gives two entries, A and B, with no empty
            // one between them.
            List<string> loadPrinter = isprint.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
            var printmodel = new DepositPrintModelS();

            // Takes the first account row for the order or relation code; the print data is
            // fetched by that row's id.
            var accObj = HotelConnect.SearchHAccounts(new THAccounts() { _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode, _hotel_code = User.GetUser()._hotel_code }).First();
            // The print data comes from the service by that row's id; the instance created just
            // above is replaced here.
            printmodel = HotelConnect.GetDepositPrintDataSource(accObj._id.ToString(), User.GetUser()._hotel_code, false);
            // Scanned payments mark the slip printable and show the transaction id; for
            // button-driven methods the id argument is null and its area is collapsed.
            if (IsWXin || IsAli) {
                printmodel.CanPrint = 1;
                printmodel.TransactionId = id;
                printmodel.TransactionVisibility = Visibility.Visible;
            } else {
                printmodel.TransactionVisibility = Visibility.Collapsed;
            }
            // Nothing is printed when the print data has no deposit amount text.
            if (!string.IsNullOrEmpty(printmodel.Deposit1)) {
                // The amount is followed by its Chinese uppercase form.
                printmodel.Deposit = printmodel.Deposit1 + MoneyToString.GetCnString(printmodel.Deposit1);
                // The description is fixed, while the title below depends on whether this is an
                // extension deposit.
                printmodel.IsPintDescribe = "押金单";
                if (IsProyj) {
                    printmodel.InvoiceName = "续住押金单";
                } else {
                    printmodel.InvoiceName = "押金单";
                }

                // The order number becomes the only entry of the data-id array handed to the
                // printer along with the deposit renderer.
                printmodel.DataID = new List<string>() { printmodel.OrderNo }.ToArray();
                CommonPrintNew.Print(printmodel, new DepositRenderer());
            }
        }

        /// <summary>
        /// 会员扣除相应金额
        /// </summary>
        private void ModifyMemberAccountInfo() {
            // Nothing happens without a member account number, or when no member record matches
            // it.
            if (!string.IsNullOrWhiteSpace(AccountsOrders._member_acc_no)) {
                var member = UserConnect.SearchUMember(new Model.UserService.TUMember() { _acc_no = AccountsOrders._member_acc_no });
                if (member.Count > 0) {

                    //计算成员充值扣减金额
                    var price = memberHydb - memberHyk;
                    // Example: guarantee 300 and card payments 500 give price -200, so a 500
                    // deposit leaves 300 still guaranteed; with price 400 the whole 500 remains.
                    decimal? shengyu = 0;
                    if (price < 0 && price != null) {
                        shengyu = AccountsOrders.PayDeposit + price;
                    } else {
                        shengyu = AccountsOrders.PayDeposit;
                    }
                    if (shengyu > 0 && shengyu != null) {
                        // Releases this deposit from the frozen amount and adds back the part
                        // still guaranteed; spendable equals total topped up minus total consumed
                        // minus frozen, with nulls treated as 0.
                        var a = member[0]._freeze_money - AccountsOrders.PayDeposit;
                        // Example: frozen 800 minus deposit 500 plus remaining 300 gives 600; with
                        // a total of 2000 and consumption of 500, spendable becomes 2000 - 500 -
                        // 600 = 900.
                        var b = Math.Round(a == null ? 0 : (decimal)a + (decimal)shengyu, 2);
                        var c = Math.Round((member[0]._total_money == null ? 0 : (decimal)member[0]._total_money) - (member[0]._total_consume == null ? 0 : (decimal)member[0]._total_consume) - b, 2);
                        UserConnect.UpdateUMember(new Model.UserService.TUMember() {
                            _id = member[0]._id,
                            _freeze_money = b,
                            _consume_money = c
                        });
                    } else {
                        // When nothing remains guaranteed the whole deposit is released from the
                        // frozen amount.
                        var a = member[0]._freeze_money - AccountsOrders.PayDeposit;
                        // Example: deposit 100 with price -200 leaves -100, so this branch runs;
                        // frozen 800 becomes 700 and spendable is recomputed from it.
                        var b = Math.Round(a == null ? 0 : (decimal)a, 2);
                        var c = Math.Round((member[0]._total_money == null ? 0 : (decimal)member[0]._total_money) - (member[0]._total_consume == null ? 0 : (decimal)member[0]._total_consume) - b, 2);
                        UserConnect.UpdateUMember(new Model.UserService.TUMember() {
                            _id = member[0]._id,
                            _freeze_money = b,
                            _consume_money = c
                        });
                    }
                }
            }
        }
        #endregion
    }
}
