/*
 * Runs a payment-taking dialog for the order held in AccountsOrders, for cash, bank card, member
 * card and scanned Alipay or WeChat codes. The constructor picks a default tender and preset
 * amount, and GetVipData loads the member's spendable balance. SaveHandle records cash, bank-card
 * and member-card payments on the UI thread, and AliOrWxinButton_Click runs a barcode payment on a
 * BackgroundWorker. The flag string given to the constructor chooses the path: "1", "2" and "3" in
 * SaveHandle only insert a row into the caller's AddAccountsList, while the other flags post the
 * payment to the server through HotelConnect. Each successful payment adds its amount to Zsk and
 * Ye on AccountsOrders, and for some tenders to a per-tender total as well.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Common;
using Common.Event;
using Common.ViewModelBase;
using log4net;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserService;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using Reception.AccountsProcessView;

namespace Reception.ViewModel
{
    /// <summary>
    ///<b>文件名：</b>CollectionVM.cs<br />
    ///<b>描述：</b><br />
    ///    <p><b>收款管理</b></p><br />
    ///    <p>Theme:收款管理</p><br />
    ///    <p>主要功能:1.客账详情收款表头;2.团队账务处理收款表头;3.包账对象账务处理收款表头</p>
    /// </summary>
    public class CollectionVM : BaseViewModel
    {
        /// <summary>
        /// One logger per class type; GetVipData and the member password step in SaveHandle write
        /// exceptions here before showing the message.
        /// </summary>
        private ILog log = log4net.LogManager.GetLogger(typeof(CollectionVM));
        #region 字段 Filelds

        /// <summary>
        /// Receives the record id from the server: as an out argument from CollectionHAccounts and
        /// as a ref argument from the Alipay and WeChat collection calls. It is overwritten on each
        /// posted payment.
        /// </summary>
        public long? id;
        /// <summary>
        /// Sum of _money over the member's accounts with business type YW-JS-YJ-HYDB. GetVipData
        /// fills it and ModifyMemberAccountInfo reads it. It is reset only when GetVipData reaches
        /// the invoice-state branch, so otherwise it keeps its previous value.
        /// </summary>
        private decimal? hydbSumNew = 0M;// 全局变量转账(用于扣除会员转走的金额)
        /// <summary>
        /// Sum of _money over the member's YW-JS-SK-HYK accounts. It is filled and read alongside
        /// hydbSumNew, and the two are always used as the difference hydbSumNew - hyskSumNew.
        /// </summary>
        private decimal? hyskSumNew = 0M; // 全局变量收款(用于扣除会员转走的金额)

        /// <summary>
        /// Mode string passed to the constructor. The values tested here are "*", "1", "2", "3",
        /// "#" and "". It decides the save path, the record number used, the print count and which
        /// messages are sent.
        /// </summary>
        private string flag = "";
        private Model.UserModels.AccountsOrder _accountsOrders;
        private THAccounts _addHAccounts;
        private ObservableCollection<Model.UserModels.MemberClient> _memberClientList;
        private Model.MemberService.TUMember _addUMember;
        private bool _isAliPrint;
        private bool _isWXinPrint;
        private bool _isAdd;
        private bool _isCash = false;
        private bool _isBank = false;
        private bool _isMember = false;
        /// <summary>
        /// Set to Constants.SUCCESS after a barcode payment succeeds. Nothing here resets it, so it
        /// stays set for the life of the view model.
        /// </summary>
        public string resu = "";
        private Visibility _IsAccount;

        /// <summary>
        /// Starts true. The constructor clears it for order types "6" and "7".
        /// </summary>
        private bool _isInput = true;

        private bool _isAli = false;
        private bool _isWXin = false;
        private string _noticeTxt;
        private string _aliAuthText;
        private string _wxinAuthText;
        /// <summary>
        /// Starts as Visible, the enum's zero value. The tender setters make it Visible for cash,
        /// bank or member and Collapsed for Alipay or WeChat.
        /// </summary>
        private Visibility _ConfirmVisibility;

        private Model.UserModels.CheckInCustomer _selectCustomer;
        private ObservableCollection<Accounts> _addAccounts;
        #endregion

        #region 构造函数
        /// <summary>
        /// Prepares the dialog state from the order, in this order: tender choice, member balance,
        /// preset amount, visibility and input lock, then print flags. AccountsOrders must be
        /// assigned first, because every later step reads it.
        /// </summary>
        public CollectionVM(Model.UserModels.AccountsOrder accountsorder, THAccounts addHAccounts,
                        ObservableCollection<Accounts> accountlist, string Flag)
        {
            // Stored before anything else, because the steps that follow and all later saves
            // branch on flag.
            this.flag = Flag;
            this.AccountsOrders = accountsorder;
            // The caller's collection reference is kept, so rows inserted later appear in the
            // caller's list.
            this.AddAccountsList = accountlist;

            // A non-empty member account number makes member card the default tender and loads its
            // balance with a server query during construction. Otherwise cash is the default.
            if (AccountsOrders._member_acc_no != null && !AccountsOrders._member_acc_no.Equals(""))
            {
                IsMember = true;
                GetVipData();
            }
            else
            {
                IsCash = true;
            }

            // Presets the amount to the debt on the order. For example, Ye = -120.50 gives 120.50,
            // and Ye = 30 gives 0. When Ye is null, the first test is false, so the else branch
            // runs and the negated null leaves the amount null, which SaveHandle later refuses.
            if (AccountsOrders.Ye > 0 && AccountsOrders.Ye != null)
            {
                AddHAccounts._money = 0;
            }
            else
            {
                AddHAccounts._money = -AccountsOrders.Ye;
            }

            // For "*", the IsAccount element is shown. No other flag changes it here.
            if (flag == "*")
            {
                IsAccount = Visibility.Visible;
            }

            // Order types "6" and "7" clear IsInput. All other types keep the default of true.
            if (AccountsOrders._order_type == "6" || AccountsOrders._order_type == "7")
            {
                IsInput = false;
            }

            // Reads the first system constant with code "P-SK" to decide whether barcode payments
            // print a receipt.
            THSysConstant tsc = HotelConnect.SearchHSysConstant(new THSysConstant
                                                                   {
                                                                       _code = "P-SK"
                                                                   }).FirstOrDefault();
            // A first_value of "1" turns both print flags on, and any other value turns both off.
            // When the constant is missing, both stay on. The two flags are therefore always equal
            // after construction.
            if (tsc != null)
            {
                if (tsc._first_value == "1")
                {
                    IsAliPrint = true;
                    IsWXinPrint = true;
                }
                else
                {
                    IsAliPrint = false;
                    IsWXinPrint = false;
                }
            }
            else
            {
                IsAliPrint = true;
                IsWXinPrint = true;
            }
        }
        #endregion


        #region 构造函数(无弹出窗时的会员变动事件)
        /// <summary>
        /// Watches the order for member changes, then copies the selected customer's code into
        /// _member_acc_no. Subscribing before the assignment lets that same assignment reach the
        /// handler, provided AccountsOrder raises PropertyChanged with that name.
        /// </summary>
        public void ChangedCust()
        {
            this.AccountsOrders.PropertyChanged += this.AccountsOrders_PropertyChanged;
            this.AccountsOrders._member_acc_no = SelectCustomer.CustomerCode;
        }

        private void AccountsOrders_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to _member_acc_no with a non-blank value reload member data. Clearing
            // the member does not reset ConsumeMoney.
            if (e.PropertyName == "_member_acc_no" && !string.IsNullOrWhiteSpace(AccountsOrders._member_acc_no))
            {
                GetVipData();
            }
        }
        #endregion

        #region 方法 Methods
        /// <summary>
        /// 获取会员信息
        /// </summary>
        private void GetVipData()
        {
            // Loads the member list and writes CardNo and ConsumeMoney (and, on the third-party
            // path, RemainPoint) onto AccountsOrders. It has two exclusive paths: the third-party
            // member path returns early, and the local path adds any positive transfer balance to
            // the stored spendable money.
            try
            {
                
                // Query by account number only. The first entry of the result is treated as the
                // member throughout.
                var tUMember = new Model.UserService.TUMember
                                   {
                                       _acc_no = AccountsOrders._member_acc_no
                                   };
                // The setter may receive null here, but the getter turns null into an empty list,
                // so the Count test below sees 0 rather than null.
                MemberClientList = UserConnect.QueryUMember(tUMember);
                // Third-party member mode takes the balance from GetMemCard instead of the local
                // accounts.
                if (Common.Control.ThirdMember.SetThirdMember())
                {
                    Model.HotelService.Member member = Model.ServiceConnect.HotelConnect.GetMemCard(MemberClientList[0]._card_no);
                    this.AccountsOrders.CardNo = MemberClientList[0]._card_no;
                    // Money is parsed as a decimal. Point is scaled by 0.01 and rounded to two
                    // places; for example, a Point text of "12345" gives 123.45.
                    if (member != null)
                    {
                        //会员账户余额
                        AccountsOrders.ConsumeMoney = decimal.Parse(member.Money);
                        //会员积分
                        AccountsOrders.RemainPoint = Convert.ToSingle(Math.Round(Convert.ToSingle(member.Point) * 0.01, 2));
                    }
                    else
                    {
                        // An unknown card zeroes both balances and shows a message, so the member
                        // tender then fails the ConsumeMoney check in SaveHandle for any positive
                        // amount.
                        AccountsOrders.ConsumeMoney = 0;
                        AccountsOrders.RemainPoint = 0;
                        CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = "该会员没有与会员大数据系统同步，请将该会员同步" });
                    }
                    // Skips the local balance calculation below.
                    return;
                }
                if (MemberClientList != null && MemberClientList.Count > 0)
                {
                    this.AccountsOrders.CardNo = MemberClientList[0]._card_no;
                    // The order's relation record decides both whether transfers count and how the
                    // accounts are searched.
                    TUOrderRela _UOrderRela = UserConnect.SearchUOrderRela(new TUOrderRela
                    {
                        _order_no = AccountsOrders._order_no
                    }).FirstOrDefault();
                    if(_UOrderRela == null)
                    {
                        // When no relation exists, a new TUOrderRela takes its place so the field
                        // reads below do not hit null.
                        _UOrderRela = new TUOrderRela();
                    }
                    // Only invoice states "0" and "1" add the transfer balance. Any other state
                    // takes the stored _consume_money unchanged, at the else branch below.
                    if (_UOrderRela._invoic_state == "0" || _UOrderRela._invoic_state == "1")
                    {
                        this.hydbSumNew = 0;
                        this.hyskSumNew = 0;
                        List<THAccounts> AccountsList = new List<THAccounts>();
                        // Group mark "1" searches accounts by relation code, and fills RelaCode
                        // from the relation when it is null. Any other mark searches by order
                        // number. Both searches are limited to this hotel and this member account.
                        switch (_UOrderRela._group_mark)
                        {
                            case "1":
                                AccountsList.Clear();
                                if (AccountsOrders.RelaCode == null)
                                {
                                    AccountsOrders.RelaCode = _UOrderRela._rela_code; //从relaCode找消费
                                }

                                AccountsList =
                                    HotelConnect.SearchHAccounts(new THAccounts()
                                    {
                                        _hotel_code = User.GetHotel()._hotel_code,
                                        _rela_code = AccountsOrders.RelaCode,
                                        _custom_acc_no = AccountsOrders._member_acc_no
                                    }).ToList();
                                break;
                            default:
                                AccountsList.Clear();
                                AccountsList =
                                    HotelConnect.SearchHAccounts(new THAccounts()
                                    {
                                        _hotel_code = User.GetHotel()._hotel_code,
                                        _no = AccountsOrders._order_no,
                                        _custom_acc_no = AccountsOrders._member_acc_no
                                    }).ToList();
                                break;
                        }

                        if (AccountsList.Count > 0)
                        {
                            // Only the two business types count, and each account adds to one sum
                            // at most. Because the sums are decimal?, an account with a null
                            // _money turns its sum null.
                            AccountsList.ForEach(a =>
                            {
                                if (a._business_type == "YW-JS-YJ-HYDB")
                                {
                                    this.hydbSumNew = this.hydbSumNew + a._money;
                                }
                                if (a._business_type == "YW-JS-SK-HYK")
                                {
                                    this.hyskSumNew = this.hyskSumNew + a._money;
                                }
                            });
                        }
                        //原收款总额=全局变量转账-全局变量收款;
                        //如果原收款总额<0，收款总额为0
                        //否则原收款总额=全局变量转账-全局变量收款

                        decimal? balance = this.hydbSumNew - this.hyskSumNew;
                        // Only a positive difference counts. For example, transfers of 300 and
                        // member-card receipts of 120 give 180, while receipts above transfers, or
                        // a null sum, give 0.
                        decimal transferMoney;
                        if (balance > 0 && balance != null)
                        {
                            //匹配账号余额从小数点从是保留两位
                            transferMoney = Math.Round((decimal)(this.hydbSumNew - this.hyskSumNew), 2);
                        }
                        else
                        {
                            transferMoney = 0;
                        }
                        // Spendable money is the stored _consume_money plus the positive transfer
                        // balance, rounded to cents. With 500 stored and 180 transferred,
                        // ConsumeMoney becomes 680.
                        this.AccountsOrders.ConsumeMoney = Math.Round(Convert.ToDecimal((this.MemberClientList[0]._consume_money + transferMoney)), 2);

                    }
                    else
                    {
                        this.AccountsOrders.ConsumeMoney = MemberClientList[0]._consume_money;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown but not rethrown, so a failed lookup leaves the
                // constructor and the property handler running with whatever values were already
                // set.
                log.Error(ex.Message, ex);
                CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = ex.Message });
            }
        }

        
        /// <summary>
        /// 支付宝，微信支付按钮点击事件
        /// </summary>
        public void AliOrWxinButton_Click()
        {
            // A new worker is created on each click, so the network payment call runs off the UI
            // thread. Two quick clicks start two independent workers.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(OnBackgroundWorkerDoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);
            bw.RunWorkerAsync();//开始运行

        }
        
        /// <summary>
        /// Runs after the worker ends. It detaches both handlers from the worker that raised the
        /// event so that worker holds no reference to this view model.
        /// </summary>
        private void OnBackgroundWorkerRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker sendbw = sender as BackgroundWorker;
            sendbw.DoWork -= new DoWorkEventHandler(OnBackgroundWorkerDoWork);
            sendbw.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);
            if (e.Error != null)
            {
                // Rethrows any exception that escaped DoWork, so it surfaces on the thread that
                // raised this event instead of being lost.
                throw e.Error;
            }
        }

        /// <summary>
        /// 后台工作者
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Builds one THAccounts record and pays it through Alipay or WeChat, checking Alipay
            // first, so Alipay wins if both are set. On success it updates the totals, inserts a
            // row or sends messages by flag, prints if enabled and asks the window to close. On a
            // payment failure, only NoticeTxt changes.
            try
            {
                string res = "";
                #region 这些变量是临时变量
                // One shift number is fetched per attempt. It is used for the record and for any
                // row added to the list.
                string shift_no = HotelConnect.SearchHShiftNo();  //换班流水号
                string business_type = string.Empty;      //账务类型
                string payment_method = string.Empty;         //业务种类
        
                string business_detail = "";            //业务明细
                string business_name = "";
                string payment_name = "";
                #endregion

                // _amount keeps the amount as entered and is what the payment call charges and the
                // receipt prints. AddHAccounts._money is rounded to cents with ToEven for the
                // record and totals. For example, 10.125 becomes 10.12 and 10.135 becomes 10.14,
                // while _amount stays 10.125.
                decimal? _amount = AddHAccounts._money;
                AddHAccounts._money = Math.Round((decimal)AddHAccounts._money, 2, MidpointRounding.ToEven);  //明细保持4舍6入的形式
                // The record number defaults to FCheckOutOrderNo. It is replaced by _order_no
                // below only when flag is "*".
                THAccounts tHAccounts = new THAccounts 
                {
                    _no = AccountsOrders.FCheckOutOrderNo, 
                    _room_code = AccountsOrders._room_code, 
                    _room_no = AccountsOrders._room_no, //新加入房间号
                    _money = AddHAccounts._money, 
                    _custom_acc_no = AccountsOrders._member_acc_no, 
                    _num = 1, 
                    _class_no = shift_no, 
                    _archives_no = AccountsOrders._archives_no,
                    _creater = User.GetUser()._user_id ////经办人
                };
                // Selected by the IsAli radio state. The authorization code comes from
                // AliAuthText.
                if (IsAli == true)
                {
                    //条码支付
                    
                    payment_method = Constants.ZFFS_AliPay;  //支付宝
                    tHAccounts._payment_method = payment_method;
                    payment_name = Constants.ZFFS_Ali_Name;
                    if (flag == "*")
                    {
                        tHAccounts._no = AccountsOrders._order_no;//这是结账时独有的
                    }
                    //收款账务类型
                    if (flag == "1")
                    {
                        ////订金
                        business_type = "YW-JS-DJ-AliPay";  //支付宝订金
                        business_detail = "支付宝订金";
                        // business_name comes from the settlement whose code equals the business
                        // type. It is used only for the row added when flag is "3".
                        var tsc = HotelConnect.SearchHSettlement(new THSettlement
                        {
                            _code = business_type
                        }).FirstOrDefault();
                        business_name = tsc._name;
                        tHAccounts._business_type = business_type;
                        tHAccounts._business_detail = business_detail;
                        tHAccounts._remark = "支付宝订金收款";
                    }
                    else
                    {
                        //收款
                        business_type = Constants.YYXM_JS_SK_AliPay;
                        business_detail = "支付宝收款";
                        var tsc = HotelConnect.SearchHSettlement(new THSettlement
                        {
                            _code = business_type
                        }).FirstOrDefault();
                        business_name = tsc._name;
                        tHAccounts._business_type = business_type;
                        tHAccounts._business_detail = business_detail;
                        tHAccounts._remark = "支付宝收款";
                    }

                    // Any exception from the payment call or from the success handling below is
                    // caught here and shown in NoticeTxt.
                    try
                    {
                        //print自己来
                        res = HotelConnect.AliF2FCollection(tHAccounts, new Model.MemberService.TUMember { _acc_no = AccountsOrders._member_acc_no }, AliAuthText, _amount, ref id);
                        // The server result is a text message. Only a fixed success prefix
                        // together with a fixed currency suffix counts as paid, and any other text
                        // is shown to the user unchanged.
                        if (res.StartsWith("收款成功") && res.EndsWith("元"))
                        {
                            NoticeTxt = Constants.SUCCESS;
                            resu = Constants.SUCCESS;
                            //公用操作额度操作
                            //收款合计
                            AccountsOrders.Zsk = Math.Round((decimal)(AccountsOrders.Zsk == null ? 0 : AccountsOrders.Zsk) + (decimal)AddHAccounts._money, 2);

                            // business_type here is either the Alipay deposit type or the Alipay
                            // collection type, so only the ZfbPay branch can match, and only when
                            // flag is not "1". A deposit changes no per-tender total.
                            if (business_type == "YW-JS-SK-HYK")
                            {
                                AccountsOrders.Hyk = Math.Round((decimal)((AccountsOrders.Hyk == null ? 0 : AccountsOrders.Hyk) + AddHAccounts._money), 2);
                            }
                            else if (business_type == Constants.YYXM_JS_SK_XJ)
                            {
                                AccountsOrders.Xj = Math.Round((decimal)((AccountsOrders.Xj == null ? 0 : AccountsOrders.Xj) + AddHAccounts._money), 2);
                            }
                            else if (business_type == Constants.YYXM_JS_SK_AliPay)
                            {
                                AccountsOrders.ZfbPay = (AccountsOrders.ZfbPay == null ? 0 : AccountsOrders.ZfbPay) + Convert.ToDecimal(AddHAccounts._money);
                            }
                            else if (business_type == Constants.YYXM_JS_SK_WXinPay)
                            {
                                AccountsOrders.WxPAY = (AccountsOrders.WxPAY == null ? 0 : AccountsOrders.WxPAY) + Convert.ToDecimal(AddHAccounts._money);
                            }

                            //账务已平公用操作
                            AccountsOrders.Ye = Math.Round((decimal)((AccountsOrders.Ye == null ? 0 : AccountsOrders.Ye) + AddHAccounts._money), 2);
                            // For "3", a row is inserted at the top of the caller's list. This
                            // goes through the UI dispatcher because the collection belongs to the
                            // UI thread, and Invoke blocks this worker until the insert is done.
                            // The row's _id comes from AddHAccounts, not from the id returned by
                            // the payment call.
                            if (flag.Equals("3"))
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => AddAccountsList.Insert(0, new Accounts
                                {
                                    _id = AddHAccounts._id,
                                    _money = AddHAccounts._money,
                                    _no = AccountsOrders._order_no != null ? AccountsOrders._order_no : AccountsOrders.RelaCode,
                                    _room_no = AccountsOrders._room_no,
                                    _business_type = business_type,
                                    _business_detail = business_detail,
                                    _payment_method = payment_method,
                                    _remark = AddHAccounts._remark,
                                    _class_no = shift_no,
                                    _custom_acc_no = AccountsOrders._member_acc_no,
                                    _creater = User.GetUser()._user_id,
                                    BusinessName = business_name,
                                    _room_code = AccountsOrders._room_code,
                                    PayName = payment_name,
                                    _archives_no = AccountsOrders._archives_no,
                                    _num = 1
                                })));
                            }

                            // For "#", the result text goes to listeners registered with token
                            // AliOrWXinCollectionResult. A zero Ye sends the balanced text and any
                            // other value sends the unbalanced text, matching the res values
                            // SaveHandle returns for "#".
                            if (flag.Equals("#"))
                            {
                                if (AccountsOrders.Ye == 0)
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke(
                                        new Action(() =>
                                        {
                                            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>("账务已平", "AliOrWXinCollectionResult");
                                        }));
                                }
                                else
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke(
                                        new Action(() =>
                                        {
                                            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>("账务未平", "AliOrWXinCollectionResult");
                                        }));
                                }
                            }

                            // Set true after every successful payment, matching the successful
                            // SaveHandle paths.
                            AccountsOrders.IsVerifyPassword = true;

                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                // The transaction code is taken from the second part of the result
                                // split on the full-width comma, with its first five characters
                                // dropped. For example, a second part of "ABCDE123" gives "123".
                                // The result must therefore contain that comma and a second part
                                // of at least five characters.
                                if (IsAliPrint)
                                {
                                    //打印
                                    string[] resStr = res.Split('，');
                                    int length = resStr[1].Length;
                                    string Transcode = resStr[1].Substring(5, length - 5);//交易号
                                    PrintCollection(business_detail, Transcode, _amount.ToString());
                                }
                                // Sent only to recipients of type CollectionWindow. The close
                                // request goes out whether or not a receipt was printed.
                                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string, CollectionWindow>("CollectionAliClose");
                                
                                
                            }));
                        }
                        else
                        {
                            // Nothing else changes on failure: no totals, no list row and no
                            // messages. The dialog stays open with the server's text.
                            NoticeTxt = res;
                        }
                        // Ends the attempt so the WeChat branch below cannot also run.
                        return;
                    }
                    catch (Exception ex1)
                    {
                        // The message is shown, but totals already changed before the exception
                        // are not rolled back.
                        NoticeTxt = ex1.Message;
                    }
                }
                else if (IsWXin == true)
                {
                    //条码支付

                    payment_method = Constants.ZFFS_WXinPay;  //微信
                    // Follows the same steps as the Alipay branch, using the WeChat payment
                    // method, WXinAuthText and the WeChat type codes.
                    tHAccounts._payment_method = payment_method;
                    payment_name = Constants.ZFFS_WXin_Name;
                    if (flag == "*")
                    {
                        tHAccounts._no = AccountsOrders._order_no;//这是结账时独有的
                    }
                    //收款账务类型
                    if (flag == "1")
                    {
                        ////订金
                        business_type = "YW-JS-DJ-WXinPay";  //微信订金
                        business_detail = "微信订金";
                        // Settlement lookup for the deposit type. Its name appears only in a flag
                        // "3" row.
                        var tsc = HotelConnect.SearchHSettlement(new THSettlement
                        {
                            _code = business_type
                        }).FirstOrDefault();
                        business_name = tsc._name;
                        tHAccounts._business_type = business_type;
                        tHAccounts._business_detail = business_detail;
                        tHAccounts._remark = "微信订金收款";
                    }
                    else
                    {
                        //收款
                        business_type = Constants.YYXM_JS_SK_WXinPay;
                        business_detail = "微信收款";
                        // Settlement lookup for the WeChat collection type, used the same way as
                        // the deposit lookup.
                        var tsc = HotelConnect.SearchHSettlement(new THSettlement
                        {
                            _code = business_type
                        }).FirstOrDefault();
                        business_name = tsc._name;
                        tHAccounts._business_type = business_type;
                        tHAccounts._business_detail = business_detail;
                        tHAccounts._remark = "微信收款";
                    }
  
                    // Exceptions from the WeChat call or its success handling end here and are
                    // shown in NoticeTxt.
                    try
                    {
                        //print自己来
                        res = HotelConnect.WeChatMicroPayCollection(tHAccounts, new Model.MemberService.TUMember { _acc_no = AccountsOrders._member_acc_no }, WXinAuthText, _amount, ref id);
                        // Same success test as for Alipay: the fixed prefix plus the fixed
                        // currency suffix.
                        if (res.StartsWith("收款成功") && res.EndsWith("元"))
                        {
                            NoticeTxt = Constants.SUCCESS;
                            resu = Constants.SUCCESS;
                            //公用操作额度操作
                            //收款合计
                            AccountsOrders.Zsk = Math.Round((decimal)(AccountsOrders.Zsk == null ? 0 : AccountsOrders.Zsk) + (decimal)AddHAccounts._money, 2);

                            // Only the WxPAY branch can match here, and only when flag is not "1".
                            if (business_type == "YW-JS-SK-HYK")
                            {
                                AccountsOrders.Hyk = Math.Round((decimal)((AccountsOrders.Hyk == null ? 0 : AccountsOrders.Hyk) + AddHAccounts._money), 2);
                            }
                            else if (business_type == Constants.YYXM_JS_SK_XJ)
                            {
                                AccountsOrders.Xj = Math.Round((decimal)((AccountsOrders.Xj == null ? 0 : AccountsOrders.Xj) + AddHAccounts._money), 2);
                            }
                            else if (business_type == Constants.YYXM_JS_SK_AliPay)
                            {
                                AccountsOrders.ZfbPay = (AccountsOrders.ZfbPay == null ? 0 : AccountsOrders.ZfbPay) + Convert.ToDecimal(AddHAccounts._money); 
                            }
                            else if (business_type == Constants.YYXM_JS_SK_WXinPay)
                            {
                                AccountsOrders.WxPAY = (AccountsOrders.WxPAY == null ? 0 : AccountsOrders.WxPAY) + Convert.ToDecimal(AddHAccounts._money);
                            }
 
                            //账务已平公用操作
                            AccountsOrders.Ye = Math.Round((decimal)((AccountsOrders.Ye == null ? 0 : AccountsOrders.Ye) + AddHAccounts._money), 2);

                            // Same flag "3" row insertion on the UI thread as in the Alipay
                            // branch.
                            if (flag.Equals("3"))
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => AddAccountsList.Insert(0, new Accounts
                                {
                                    _id = AddHAccounts._id,
                                    _money = AddHAccounts._money,
                                    _no = AccountsOrders._order_no != null ? AccountsOrders._order_no : AccountsOrders.RelaCode,
                                    _room_no = AccountsOrders._room_no,
                                    _business_type = business_type,
                                    _business_detail = business_detail,
                                    _payment_method = payment_method,
                                    _remark = AddHAccounts._remark,
                                    _class_no = shift_no,
                                    _custom_acc_no = AccountsOrders._member_acc_no,
                                    _creater = User.GetUser()._user_id,
                                    BusinessName = business_name,
                                    _room_code = AccountsOrders._room_code,
                                    PayName = payment_name,
                                    _archives_no = AccountsOrders._archives_no,
                                    _num = 1
                                })));
                            }

                            // Same balanced or unbalanced result message for "#" as in the Alipay
                            // branch.
                            if (flag.Equals("#"))
                            {
                                if (AccountsOrders.Ye == 0)
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke(
                                        new Action(() =>
                                        {
                                            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>("账务已平", "AliOrWXinCollectionResult");
                                        }));
                                }
                                else
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke(
                                        new Action(() =>
                                        {
                                            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>("账务未平", "AliOrWXinCollectionResult");
                                        }));
                                }
                            }
                            
                            AccountsOrders.IsVerifyPassword = true;

                            // Prints only when IsWXinPrint is set, using the same transaction-code
                            // extraction as Alipay, then asks CollectionWindow to close.
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                if (IsWXinPrint)
                                {
                                    //打印
                                    string[] resStr = res.Split('，');
                                    int length = resStr[1].Length;
                                    string Transcode = resStr[1].Substring(5, length - 5);//交易号
                                    PrintCollection(business_detail, Transcode, _amount.ToString());
                                }                                
                                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string, CollectionWindow>("CollectionAliClose");
                            })); 
                        }
                        else
                        {
                            // The server's failure text is shown as is.
                            NoticeTxt = res;
                        }
                    }
                    catch (Exception ex1)
                    {
                        NoticeTxt = ex1.Message;
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows, so lookup failures outside the payment try blocks, such as the shift
                // number or settlement search, reach RunWorkerCompleted through e.Error.
                throw;
            }
        }
        #region 打印第三方的收款单(参照“AccountsProcessViewModel”里面的DoPrintFun方法)
        /// <summary>
        /// 打印收款单
        /// </summary>
        private void PrintCollection(string payway,string payno,string _amount)
        {
            // Fetches a receipt model for this order from the server, adds the transaction code,
            // amount and payment name, and prints it through CollectionRenderer.
            string orderNo = null;
            int printCount = 0;
            // Flag "1" prints against the order number. Every other flag prints against RelaCode.
            if (flag == "1")
            {
                orderNo = AccountsOrders._order_no;
            }
            else
            {
                orderNo = AccountsOrders.RelaCode;
            }
            // The print count is 2 for "#", "", "*" and "3". Other flags are parsed as numbers, so
            // "2" gives 2 and "1" gives 1. A flag that is not numeric makes Convert.ToInt32 throw
            // FormatException.
            if (flag == "#" || flag == "" || flag == "*")
            {
                printCount = 2;
            }
            else
            {
                printCount = flag == "3"? 2:Convert.ToInt32(flag);
            }
            var model = HotelConnect.GetCollectionDataSource(orderNo, AccountsOrders._hotelcode, null, printCount, false);
            model.TransactionId = payno;
            // The money text is the amount string followed directly by the text GetCnString
            // returns for it.
            model.Money = _amount + Common.MoneyToString.GetCnString(_amount);
            model.PayWay = payway;
            // Both shown calls happen only when the matching print flag is on, so CanPrint is set
            // to 1 on them.
            if (IsAliPrint || IsWXinPrint)
            {
                model.CanPrint = 1;
            }
            CommonPrintNew.Print(model, new CollectionRenderer());
        }
        #endregion

        #endregion

        #region 收款处理按钮 Methods
        /// <summary>
        /// 收款处理按钮
        /// </summary>
        public bool SaveHandle(ref string res)
        {
            // Amounts under 0.01 are refused. For example, 0.004 is refused, and so is any
            // negative amount.
            if (AddHAccounts._money == null || AddHAccounts._money < 0.01M)
            {
                CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = "金额要大于0" });
                return false;
            }

            // Rounded to cents with the default ToEven mode before the cap check and the record.
            // For example, 50.005 becomes 50.00.
            AddHAccounts._money = Math.Round(AddHAccounts._money.Value, 2);
            // The amount may not exceed FaceMoney. When FaceMoney is null, the comparison is false
            // and any amount passes.
            if (AddHAccounts._money > AccountsOrders.FaceMoney)
            {
                CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = "收款金额不能大于面付金额" });
                return false;
            }
            #region 数据准备
            // The tender is fixed by the first of IsCash, IsBank and IsMember that is true. If
            // none is set, all of these strings stay empty and the record is saved without a type.
            string businessType = string.Empty;//业务种类
            string paymentMethod = string.Empty;//业务账户
            string businessNote = string.Empty;//业务备注
            string business_name = string.Empty;//业务名称
            string payment_name = string.Empty;//付款名称
            if (IsCash)
            {
                businessType = Common.Constants.YYXM_JS_SK_XJ;
                paymentMethod = Common.Constants.ZFFS_XJ;
                businessNote = "现金收款";
                // The settlement name is looked up by the cash type code and shown only in the
                // local list row.
                var tsc = HotelConnect.SearchHSettlement(new THSettlement
                                                  {
                                                      _code = businessType
                                                  }).FirstOrDefault();
                business_name = tsc._name;
                payment_name = Common.Constants.ZFFS_XJ_Name;
            }
            else if (IsBank)
            {
                businessType = Common.Constants.YYXM_JS_SK_YHK;
                paymentMethod = Common.Constants.ZFFS_YHK;
                businessNote = "银行卡收款";
                // Same lookup for the bank-card type code.
                var tsc = HotelConnect.SearchHSettlement(new THSettlement
                                                  {
                                                      _code = businessType
                                                  }).FirstOrDefault();
                business_name = tsc._name;
                payment_name = Common.Constants.ZFFS_YHK_Name;
            }
            else if (IsMember)
            {
                // The member tender needs a member account number. Without one, nothing is
                // recorded.
                if (string.IsNullOrEmpty(AccountsOrders._member_acc_no))
                {
                    CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = "请先选择会员" });
                    return false;
                }
                // The settlement limit is Zxf + Totalys - Hyk - Qtsk, rounded to cents. Any null
                // operand makes the sum null, and Convert.ToDecimal turns that into 0. For
                // example, 800 + 0 - 300 - 100 gives 400, so 450 is refused.
                decimal useableBanance =
                        decimal.Round(Convert.ToDecimal(AccountsOrders.Zxf + AccountsOrders.Totalys - AccountsOrders.Hyk - AccountsOrders.Qtsk), 2);
                if (AddHAccounts._money > useableBanance)
                {
                    CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = "会员卡收款不能大于当前结算额度" });
                    return false;
                }

                // Outside third-party mode, the member is re-read and the transfer balance
                // recomputed here. In third-party mode, only ConsumeMoney from GetVipData is
                // checked.
                if (!Common.Control.ThirdMember.SetThirdMember())
                {
                    decimal? hydbSum = 0M; // 转账合计
                    decimal? hyskSum = 0M; // 收款合计
                    var tUMember = new Model.UserService.TUMember
                    {
                        _acc_no = AccountsOrders._member_acc_no
                    };
                    // As in GetVipData, a null result becomes an empty list through the getter, so
                    // it falls to the member-missing message.
                    MemberClientList = UserConnect.QueryUMember(tUMember);
                    if (MemberClientList != null && MemberClientList.Count > 0)
                    {
                        AccountsOrders.CardNo = MemberClientList[0]._card_no;

                        // Member states 2 and 3 each block the payment with their own message.
                        if (MemberClientList[0]._member_state == 2)
                        {
                            CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = "该会员已挂失不能收款与退房结算" });
                            return false;
                        }
   
                        if (MemberClientList[0]._member_state == 3)
                        {
                            CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = "该会员已注销不能收款与退房结算" });
                            return false;
                        }

                        #region 会员账户余额计算
                        //团队合账/合账 账户余额计算  快速结账用RelaCode
                        TUOrderRela _UOrderRela = UserConnect.SearchUOrderRela(new TUOrderRela
                                {
                                    _order_no = AccountsOrders._order_no
                                }).FirstOrDefault();
                        // A missing relation is replaced by a new TUOrderRela. Its group mark then
                        // selects the order-number search.
                        if(_UOrderRela== null)
                        {
                            _UOrderRela = new TUOrderRela();
                        }
                        List<THAccounts> AccountsList = new List<THAccounts>();
                        // Same search rule as GetVipData: mark "1" uses RelaCode, filling it from
                        // the relation when null, and any other mark uses the order number.
                        switch (_UOrderRela._group_mark)
                        {
                            //快速结账_RelaCode
                            case "1":
                                AccountsList.Clear();
                                if(AccountsOrders.RelaCode == null)
                                {
                                    AccountsOrders.RelaCode = _UOrderRela._rela_code;
                                }
                                AccountsList = HotelConnect.SearchHAccounts(new THAccounts() { _hotel_code = User.GetHotel()._hotel_code, _rela_code = AccountsOrders.RelaCode,_custom_acc_no=AccountsOrders._member_acc_no}).ToList();
                                break;
                            //单客账_ORDERNO
                            default:
                                AccountsList.Clear();
                                AccountsList = HotelConnect.SearchHAccounts(new THAccounts() { _hotel_code = User.GetHotel()._hotel_code, _no = AccountsOrders._order_no, _custom_acc_no=AccountsOrders._member_acc_no}).ToList();
                                break; 
                        }
                        if (AccountsList.Count > 0) //计算出hyskSum
                        {
                            // Unlike GetVipData, these sums are local and do not depend on the
                            // invoice state.
                            AccountsList.ForEach(a =>
                            {
                                if (a._business_type == "YW-JS-YJ-HYDB")
                                {
                                    hydbSum = hydbSum + a._money;
                                }
                                if (a._business_type == "YW-JS-SK-HYK")
                                {
                                    hyskSum = hyskSum + a._money;
                                }
                            });
                        }

                        // The settlement limit is replaced by the positive transfer balance. For
                        // example, transfers of 200 and member-card receipts of 50 give 150, and
                        // any non-positive or null difference gives 0.
                        if (hydbSum - hyskSum > 0 && hydbSum - hyskSum != null)
                        {
                            //收款余额（全局变量转账-全局变量收款）
                            useableBanance = Convert.ToDecimal(hydbSum - hyskSum);
                        }
                        else
                        {
                            //收款余额
                            useableBanance = 0;
                        }
                        #endregion
                    }
                    else
                    {
                        CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = "会员不存在" });
                        return false;
                    }
                    // Amounts within the transfer balance need no password. Larger amounts must
                    // fit within stored money plus transfer balance: with 150 transferred and 100
                    // stored, 300 is refused and 200 goes on to the password dialog.
                    if (AddHAccounts._money > useableBanance)
                    {
                        if ((MemberClientList[0]._consume_money + useableBanance) < AddHAccounts._money)
                        {
                            CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = Constants.ERROR7 });
                            return false;
                        }
                        if (MemberClientList != null && MemberClientList.Count > 0)
                        {
                            try
                            {
                                //显示密码窗口
                                var slideWindow = new VerifyPasswordWindow(AccountsOrders);
                                // A modal dialog that receives AccountsOrders. The outcome is read
                                // back from its IsVerifyPassword, and false stops the save.
                                slideWindow.ShowDialog();
                                if (!AccountsOrders.IsVerifyPassword)
                                {
                                    return false;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Errors from the dialog are logged and shown to the user.
                                log.Error(ex.Message, ex);
                                CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = ex.Message });
                            }
                        }
                        else
                        {
                            CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = "会员不存在" });
                            return false;
                        }
                    }
                }
                else
                {
                    // In third-party mode, the limit is the ConsumeMoney that GetVipData read from
                    // the card service.
                    if (AddHAccounts._money > AccountsOrders.ConsumeMoney)
                    {
                        CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = Constants.ERROR7 });
                        return false;
                    }
                }
                businessType = Common.Constants.YYXM_JS_SK_HYK;
                paymentMethod = Common.Constants.ZFFS_HYK;
                // The card number from the member lookup starts the business note.
                businessNote = AccountsOrders.CardNo + "会员卡收款";
                var tsc = HotelConnect.SearchHSettlement(new THSettlement
                                                  {
                                                      _code = businessType
                                                  }).FirstOrDefault();
                business_name = tsc._name;
                payment_name = Common.Constants.ZFFS_HYK_Name;
            }

            // Zsk and Zxf are set to 0 when null so later sums start from a number. Hyk, Xj and Ye
            // are not, and adding to a null one keeps it null.
            if (AccountsOrders.Zsk == null)
            {
                AccountsOrders.Zsk = 0;
            }
            if (AccountsOrders.Zxf == null)
            {
                AccountsOrders.Zxf = 0;
            }

            string shift_no = HotelConnect.SearchHShiftNo();//换班流水号
            #endregion
            // Flags "1", "2" and "3" only record locally. A row goes to the top of the caller's
            // list and the totals change, but nothing is sent to the server in this method. res is
            // not set on this path.
            if (flag.Equals("1")
                || flag.Equals("2")
                || flag.Equals("3"))
            {
                // The row's number is FCheckOutOrderNo, and it carries the display names fetched
                // above.
                AddAccountsList.Insert(0, new Accounts
                {
                    _id = AddHAccounts._id,
                    _money = AddHAccounts._money,
                    _no = AccountsOrders.FCheckOutOrderNo,
                    _room_no = AccountsOrders._room_no,
                    _business_type = businessType,
                    _business_detail = businessNote,
                    _payment_method = paymentMethod,
                    _remark = AddHAccounts._remark,
                    _class_no = shift_no,
                    _custom_acc_no = AccountsOrders._member_acc_no,
                    _creater = User.GetUser()._user_id,
                    BusinessName = business_name,
                    _room_code = AccountsOrders._room_code,
                    PayName = payment_name,
                    _archives_no = AccountsOrders._archives_no,
                    _num = 1
                });
                // Only member-card and cash payments raise a per-tender total. A bank-card payment
                // changes only Zsk and Ye.
                AccountsOrders.Zsk = AccountsOrders.Zsk + AddHAccounts._money;
                if (businessType == "YW-JS-SK-HYK")
                {
                    AccountsOrders.Hyk = AccountsOrders.Hyk + AddHAccounts._money;
                }
                else if (businessType == Common.Constants.YYXM_JS_SK_XJ)
                {
                    AccountsOrders.Xj = AccountsOrders.Xj + AddHAccounts._money;
                }
                AccountsOrders.Ye = AccountsOrders.Ye + AddHAccounts._money;
                return true;
            }
            else if (flag.Equals("#"))
            {
                // "#" posts the payment to the server. The record number is the order number, or
                // RelaCode when that is null.
                THAccounts addHAccountsNew = new Model.HotelService.THAccounts
                {
                    _id = AddHAccounts._id,
                    _money = AddHAccounts._money,
                    _no = (AccountsOrders._order_no ?? AccountsOrders.RelaCode),
                    _room_no = AccountsOrders._room_no,
                    _business_type = businessType,
                    _business_detail = businessNote,
                    _payment_method = paymentMethod,
                    _class_no = shift_no,
                    _remark = AddHAccounts._remark,
                    _room_code = AccountsOrders._room_code,
                    _custom_acc_no = AccountsOrders._member_acc_no,
                    _creater = User.GetUser()._user_id,
                    _archives_no = AccountsOrders._archives_no,
                    _num = 1
                };
                // The server's reply is shown whether it reports success or an error, and id
                // receives the new record id.
                string res1 = HotelConnect.CollectionHAccounts(addHAccountsNew, new Model.MemberService.TUMember { _acc_no = AccountsOrders._member_acc_no }, out id);

                CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = res1 });
                // Only an exact SUCCESS reply changes the totals. Any other reply returns false
                // with the totals untouched.
                if (res1.Equals(Common.Constants.SUCCESS))
                {
                    AccountsOrders.Zsk = AccountsOrders.Zsk + AddHAccounts._money;

                    if (businessType == "YW-JS-SK-HYK")
                    {
                        AccountsOrders.Hyk = AccountsOrders.Hyk + AddHAccounts._money;
                    }
                    AccountsOrders.Ye = AccountsOrders.Ye + AddHAccounts._money;
                    // res tells the caller whether the order is settled. For example, Ye = -200
                    // after a 200 payment is 0, which gives the balanced text.
                    if (AccountsOrders.Ye == 0)
                    {
                        res = "账务已平";
                    }
                    else
                    {
                        res = "账务未平";
                    }
                    AccountsOrders.IsVerifyPassword = true;
                    return true;
                }
                return false;
            }
            else
            {
                // Every other flag, including "*" and "", posts the same kind of record but leaves
                // res untouched.
                THAccounts addHAccounts = new Model.HotelService.THAccounts
                {
                    _no = (AccountsOrders._order_no ?? AccountsOrders.RelaCode),
                    _room_code = AccountsOrders._room_code,
                    _room_no = AccountsOrders._room_no,
                    _business_type = businessType,
                    _business_detail = businessNote,
                    _money = AddHAccounts._money,
                    _custom_acc_no = AccountsOrders._member_acc_no,
                    _num = 1,
                    _class_no = shift_no,
                    _archives_no = AccountsOrders._archives_no,
                    _creater = User.GetUser()._user_id,
                    _remark = AddHAccounts._remark,
                    _payment_method = paymentMethod
                };
                // The reply is shown to the user before it is checked for SUCCESS.
                string res1 = HotelConnect.CollectionHAccounts(addHAccounts, new Model.MemberService.TUMember { _acc_no = AccountsOrders._member_acc_no }, out id);
                CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = res1 });
                if (res1.Equals(Common.Constants.SUCCESS))
                {
                    // As in "#", cash adds only to Zsk and Ye. Xj is raised only on the local
                    // path.
                    AccountsOrders.Zsk = AccountsOrders.Zsk + AddHAccounts._money;
                    if (businessType == "YW-JS-SK-HYK")
                    {
                        AccountsOrders.Hyk = AccountsOrders.Hyk + AddHAccounts._money;
                    }
                    AccountsOrders.Ye = AccountsOrders.Ye + AddHAccounts._money;
                    AccountsOrders.IsVerifyPassword = true;
                    return true;
                }
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 第三方支付成功后，跳到这里来做无授权的账务处理(不传authcode及免密)
        /// </summary>
        private void ModifyMemberAccountInfo()
        {
            // Moves the member's frozen amount down by the payment, drawing on the transfer
            // balance that GetVipData computed. It then writes the new frozen and spendable
            // amounts back through UpdateUMember.
            if (!string.IsNullOrWhiteSpace(AccountsOrders._member_acc_no))
            {
                ObservableCollection<Model.UserService.TUMember> tumlist = UserConnect.SearchUMember(new Model.UserService.TUMember
                {
                    _acc_no = AccountsOrders._member_acc_no
                });
                // Uses the first member found. Nothing changes when the search returns none.
                if (tumlist.Count > 0)
                {
                    // UseMoney is the positive transfer balance and dbye is what is left of it
                    // after this payment. A non-positive or null balance sets UseMoney to 0 and
                    // leaves dbye at 0, which takes the first branch.
                    decimal? UseMoney = this.hydbSumNew - this.hyskSumNew;
                    decimal? dbye = 0;
                    if (UseMoney > 0 && UseMoney != null)
                    {
                        dbye = UseMoney - (AddHAccounts._money ?? 0);
                    }
                    else
                    {
                        UseMoney = 0;
                    }

                    // Here the payment fits within the transfer balance. Freeze becomes freeze -
                    // UseMoney + dbye, which is freeze minus the payment: with freeze 400,
                    // UseMoney 150 and payment 100, the result is 400 - 150 + 50 = 300.
                    if (dbye >= 0)
                    {
                        //冻结金额【账号冻结金额=原有冻结金额-转账金额+转账余额】
                        decimal freezeMoney = Math.Round(Convert.ToDecimal(tumlist[0]._freeze_money - UseMoney + dbye), 2);
                        //可用余额
                        decimal consume = Math.Round(Convert.ToDecimal((tumlist[0]._total_money - tumlist[0]._total_consume) - freezeMoney), 2);
                        //账户管理【可用金额=账号余额-冻结金额】
                        Model.UserService.TUMember _TUMember = new Model.UserService.TUMember
                        {
                            _id = tumlist[0]._id,
                            _freeze_money = freezeMoney,
                            _consume_money = consume
                        };
                        // The update object carries only the id, freeze and spendable amount.
                        UserConnect.UpdateUMember(_TUMember);
                    }
                    else
                    {
                        // Here the payment exceeds the transfer balance, so the whole transfer
                        // balance leaves the freeze. A result at or below zero is floored to 0;
                        // for example, freeze 100 minus 150 gives 0. A null result also becomes 0
                        // through Convert.ToDecimal.
                        decimal? remainFreeze = tumlist[0]._freeze_money - UseMoney;
                        decimal freezeMoney;
                        if (remainFreeze <= 0 && remainFreeze != null)
                        {
                            freezeMoney = 0;
                        }
                        else
                        {
                            freezeMoney = Math.Round(Convert.ToDecimal(remainFreeze), 2);
                        }
                        //可用余额
                        decimal consume = Math.Round(Convert.ToDecimal((tumlist[0]._total_money - tumlist[0]._total_consume) - freezeMoney), 2);
                        //账户管理【可用金额=账号余额-冻结金额】
                        Model.UserService.TUMember _TUMember = new Model.UserService.TUMember
                        {
                            _id = tumlist[0]._id,
                            _freeze_money = freezeMoney,
                            _consume_money = consume
                        };
                        UserConnect.UpdateUMember(_TUMember);
                    }
                }

            }
        }

        #region 属性 Properties
        /// <summary>
        /// The getter creates an empty order when the field is null, so callers never receive null.
        /// </summary>
        public Model.UserModels.AccountsOrder AccountsOrders
        {
            get
            {
                if (_accountsOrders == null)
                {
                    _accountsOrders = new Model.UserModels.AccountsOrder();
                }
                return _accountsOrders;
            }
            set
            {
                _accountsOrders = value;
                RaisePropertyChanged("AccountsOrders");
            }
        }

        /// <summary>
        /// Created on first read. The constructor writes the preset amount through this getter, so
        /// the instance exists from construction on.
        /// </summary>
        public THAccounts AddHAccounts
        {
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
                RaisePropertyChanged("AddHAccounts");
            }
        }

        /// <summary>
        /// A null assigned through the setter is replaced by an empty list on the next read. Code
        /// after QueryUMember therefore sees Count 0 instead of null.
        /// </summary>
        public ObservableCollection<Model.UserModels.MemberClient> MemberClientList
        {
            get
            {
                if (_memberClientList == null)
                {
                    _memberClientList = new ObservableCollection<Model.UserModels.MemberClient>();
                }
                return _memberClientList;
            }
            set
            {
                _memberClientList = value;
                RaisePropertyChanged("MemberClientList");
            }
        }

        /// <summary>
        /// Created on first read.
        /// </summary>
        public Model.MemberService.TUMember AddUMember
        {
            get
            {
                if (_addUMember == null)
                {
                    _addUMember = new Model.MemberService.TUMember();
                }
                return _addUMember;
            }
            set
            {
                _addUMember = value;
                RaisePropertyChanged("AddUMember");
            }
        }

        /// <summary>
        /// Set only by the constructor from the print constant. It gates the Alipay receipt and the
        /// CanPrint flag.
        /// </summary>
        public bool IsAliPrint
        {
            get { return _isAliPrint; }
            set
            {
                _isAliPrint = value;
                RaisePropertyChanged("IsAliPrint");
            }
        }

        /// <summary>
        /// Follows the same rule as IsAliPrint, but for WeChat receipts.
        /// </summary>
        public bool IsWXinPrint
        {
            get { return _isWXinPrint; }
            set
            {
                _isWXinPrint = value;
                RaisePropertyChanged("IsWXinPrint");
            }
        }

        public bool IsAdd
        {
            get { return _isAdd; }
            set
            {
                _isAdd = value;
                RaisePropertyChanged("IsAdd");
            }
        }

        /// <summary>
        /// Setting it true shows the confirm control, and false leaves that control as it was. It
        /// does not clear the other tender flags, so the order of checks in SaveHandle settles any
        /// overlap.
        /// </summary>
        public bool IsCash
        {
            get { return _isCash; }
            set
            {
                _isCash = value;
                RaisePropertyChanged("IsCash");
                if (IsCash)
                {
                    ConfirmVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Shows the confirm control when set true. The bank tender takes effect in SaveHandle only
        /// when IsCash is false.
        /// </summary>
        public bool IsBank
        {
            get { return _isBank; }
            set
            {
                _isBank = value;
                RaisePropertyChanged("IsBank");
                if (IsBank)
                {
                    ConfirmVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Shows the confirm control when set true, and is chosen in SaveHandle only when neither
        /// cash nor bank is set.
        /// </summary>
        public bool IsMember
        {
            get { return _isMember; }
            set
            {
                _isMember = value;
                RaisePropertyChanged("IsMember");
                if (IsMember)
                {
                    ConfirmVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Cleared by the constructor for order types "6" and "7".
        /// </summary>
        public bool IsInput
        {
            get { return _isInput; }
            set
            {
                _isInput = value;
                RaisePropertyChanged("IsInput");
            }
        }

        /// <summary>
        /// Set to Visible by the constructor only for flag "*".
        /// </summary>
        public Visibility IsAccount
        {
            get { return _IsAccount; }
            set
            {
                _IsAccount = value;
                RaisePropertyChanged("IsAccount");
            }
        }

        /// <summary>
        /// Choosing Alipay hides the confirm control and shows the scanner prompt in NoticeTxt. The
        /// payment itself starts from AliOrWxinButton_Click.
        /// </summary>
        public bool IsAli
        {
            get { return _isAli; }
            set
            {
                _isAli = value;
                RaisePropertyChanged("IsAli");
                if (IsAli)
                {
                    ConfirmVisibility = Visibility.Collapsed;
                    NoticeTxt = "请使用扫描枪扫码用户的条形码/二维码";
                }
            }
        }

        /// <summary>
        /// Same as IsAli for WeChat. DoWork reaches it only when IsAli is false.
        /// </summary>
        public bool IsWXin
        {
            get { return _isWXin; }
            set
            {
                _isWXin = value;
                RaisePropertyChanged("IsWXin");
                if (IsWXin)
                {
                    ConfirmVisibility = Visibility.Collapsed;
                    NoticeTxt = "请使用扫描枪扫码用户的条形码/二维码";
                }
            }
        }

        /// <summary>
        /// The status line for barcode payments. It shows the prompt, the success constant, or the
        /// server or exception text.
        /// </summary>
        public string NoticeTxt
        {
            get { return _noticeTxt; }
            set
            {
                _noticeTxt = value;
                RaisePropertyChanged("NoticeTxt");
            }
        }

        /// <summary>
        /// Scanned code passed as the authorization text to AliF2FCollection.
        /// </summary>
        public string AliAuthText
        {
            get { return _aliAuthText; }
            set
            {
                _aliAuthText = value;
                RaisePropertyChanged("AliAuthText");
            }
        }

        /// <summary>
        /// Scanned code passed as the authorization text to WeChatMicroPayCollection.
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
        /// ChangedCust copies CustomerCode from it into the order. It is created on first read.
        /// </summary>
        public Model.UserModels.CheckInCustomer SelectCustomer
        {
            get { return _selectCustomer ?? (_selectCustomer = new Model.UserModels.CheckInCustomer()); }
            set
            {
                _selectCustomer = value;
                RaisePropertyChanged("SelectCustomer");
            }
        }

        /// <summary>
        /// Holds the caller's collection after construction. Rows inserted here, for flags "1", "2"
        /// and "3" in SaveHandle and for flag "3" after a barcode payment, appear in that
        /// collection.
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
        #endregion
    }
}
