/*
 * Collects a WeChat micro-payment for an order. The amount box starts at the order's positive
 * selected balance, and the print checkbox starts from system constant P-SK. When the entered
 * amount is valid, code entry is enabled. Button_Click then guards against a repeat click or an
 * empty code and runs the payment on a BackgroundWorker. The worker reads the amount and code on
 * the UI thread. It builds a unit-account record when flag is "1" and a per-order account record
 * otherwise, then calls the matching hotel service method. Back on the UI thread it shows the
 * reply and may print a receipt. On success it adds the amount to the order totals and sets
 * Result.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Model.UserModels;
using Reception.ViewModel;
using Reception.CheckInProcessView;
using Model.HotelService;
using System.Windows.Input;
using Common;
using Model;
using Model.ServiceConnect;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using Common.Event;
using System.Collections.ObjectModel;
using Model.HotelModels;
using Common.Lib;
using TUMember = Model.MemberService.TUMember;

namespace Reception.AccountsProcessView
{
    public partial class WXinWindow : RadWindow
    {
        CollectionVM _vm;
        public Model.UserModels.AccountsOrder AccountsOrders { set; get; }
        public ObservableCollection<Model.HotelModels.Accounts> AddAccountsList { get; set; }
        /// <summary>
        /// The value "1" selects the unit-account path both in the worker and in PrintCollection.
        /// Any other value uses the per-order account path.
        /// </summary>
        private string flag = "";
        /// <summary>
        /// Set in Button_Click and cleared when the worker completes, so clicks made while a
        /// payment is running are ignored.
        /// </summary>
        private bool isPaying = false;
        /// <summary>
        /// Passed by ref to WeChatMicroPayCollection on the per-order path, so that call can assign
        /// it. The unit path never changes it.
        /// </summary>
        public long? id = null;
        /// <summary>
        /// Assigned only when the service reply has the success prefix and ends with the currency
        /// character. It stays empty if the call fails or is declined.
        /// </summary>
        public string Result = string.Empty;
        public THUnitAccount UnitAddAccountsList = new THUnitAccount();
        public WXinWindow(Model.UserModels.AccountsOrder accountsorder, Model.HotelService.THAccounts addHAccounts, ObservableCollection<Model.HotelModels.Accounts> accountlist, string Flag)
        {
            InitializeComponent();
            this.authCode.Focus();
            flag = Flag;
            this.Owner = Application.Current.MainWindow as ContentControl;
            this.MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;//鼠标左键点击
            // The view model is always built with an empty flag, whatever Flag was passed in.
            _vm = new CollectionVM(accountsorder, addHAccounts, accountlist, "");
            AccountsOrders = accountsorder;
            AddAccountsList = accountlist;
            this.KeyDown += Window_KeyDown;
            // A null, zero or negative balance shows 0. For example, a balance of 150.50 shows
            // 150.5, and a balance of -20 shows 0.
            amount.Value = (double)((_vm.AccountsOrders.SelectedAccountsBlance > 0) ? _vm.AccountsOrders.SelectedAccountsBlance : 0).Value;//如果账务已平，收款栏就是0，
            // A first value of "1" checks printing and any other value unchecks it. If the
            // constant is missing, printing defaults to checked.
            THSysConstant PrintChecked = Model.ServiceConnect.HotelConnect.SearchHSysConstant(new THSysConstant { _code = "P-SK" }).FirstOrDefault();//打印弹出菜单点击不点击的默认值
            if (PrintChecked != null)
            {
                if (PrintChecked._first_value == "1")
                {
                    RPrint.IsChecked = true;
                }
                else
                    RPrint.IsChecked = false;
            }
            else
                RPrint.IsChecked = true;
        }
        /// <summary>
        /// KeyDown事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.F1))
            {
                string helpPath = System.AppDomain.CurrentDomain.BaseDirectory;
                HelpAction();
            }
        }
        /// <summary>
        /// MouseLeftButtonDown事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point point = e.GetPosition(sender as UIElement);
            VisualTreeHelper.HitTest(this, null, HTResult =>
            {
                if (HTResult.VisualHit is Image)
                {
                    Image showPic = HTResult.VisualHit as Image;
                    if (showPic.Name == "helpBtn")
                    {
                        HelpAction();
                    }
                }
                return HitTestResultBehavior.Stop;
            }, new PointHitTestParameters(point));
        }

        private void HelpAction()
        {
            string helpPath = System.AppDomain.CurrentDomain.BaseDirectory;
            System.Windows.Forms.Help.ShowHelp(null, helpPath + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "入住.html#7.3.4.5");
        }
        /// <summary>
        /// 确定按扭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Returns silently while a payment is running or when the code is blank or only
            // whitespace.
            if (isPaying || string.IsNullOrWhiteSpace(authCode.Text.Trim()))
            {
                return;
            }
            else
            {
                isPaying = true;
                noticeTxt.Text = "支付中，请稍等。。。"; 
                // The code box is re-enabled only by RadButton_Click after the amount passes
                // validation. Finishing the payment does not re-enable it.
                authCode.IsEnabled = false;
            }
            // A new worker is created for every payment. Its handlers are detached in the
            // completed handler.
            System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
            worker.DoWork += OnBackgroundWorkerDoWork;
            worker.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        private void OnBackgroundWorkerRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // ReSharper disable once PossibleNullReferenceException
            (sender as System.ComponentModel.BackgroundWorker).DoWork -= OnBackgroundWorkerDoWork;
            // ReSharper disable once PossibleNullReferenceException
            (sender as System.ComponentModel.BackgroundWorker).RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompleted;
            // Cleared before the error check, so a failed run still allows another attempt. Any
            // exception from DoWork is rethrown in the completed handler, which runs on the thread
            // that started the worker.
            isPaying = false;
            if (e.Error != null)
            {
                throw e.Error;
            }

        }
        private void OnBackgroundWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {

            try
            {

                #region
                string res = "", payway = "";

                string SearchHShiftNo = Model.ServiceConnect.HotelConnect.SearchHShiftNo();//班次号
                decimal? _amount = 0;
                string _authCode = null;
                THAccounts AddHAccounts = new THAccounts();
                // The controls belong to the UI thread, so they are read through a synchronous
                // Invoke. A null amount becomes 0.
                this.Dispatcher.Invoke(new Action(delegate
                {
                    _amount = !(amount.Value == null) ? (decimal?)amount.Value : 0;
                    _authCode = authCode.Text.Trim();
                }));
                // The unit record takes its customer type from DayNight and queries the shift
                // number again. The per-order record falls back to RelaCode when _order_no is
                // null.
                if (flag == "1")//先统一结账
                {
                    UnitAddAccountsList = new THUnitAccount
                    {
                        _id = 0,
                        _custom_type = (short)AccountsOrders.DayNight,//类型
                        _custom_acc = AccountsOrders.CustomAccNo,
                        _order_no = AccountsOrders._order_no,//编号
                        _business_type = "YW-DWJS-SK-WeChatPay",//业务项目
                        _business_detail = "微信收款",//业务明细
                        _money = _amount,//收款金额
                        _creater = Common.User.GetUser()._user_id,//操作人（ID）
                        _card_no = AccountsOrders.CardNo,
                        _remark = "微信收款",//备注
                        _class_no = Model.ServiceConnect.HotelConnect.SearchHShiftNo(),//班次
                        _account_book_code = AccountsOrders._medi_code   //结账单号
                    };
                    // The business detail text is later printed as the pay-way label on the
                    // receipt.
                    payway = UnitAddAccountsList._business_detail;
                }
                else
                {
                    AddHAccounts = new THAccounts
                    {
                        _money = _amount,
                        _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,//关联编号
                        _room_no = AccountsOrders._room_no,
                        _business_type = Constants.YYXM_JS_SK_WXinPay,//业务项目
                        _business_detail = "微信收款",//业务明细
                        _payment_method = Constants.ZFFS_WXinPay, //支付方式
                        _class_no = SearchHShiftNo,
                        _remark = "微信收款",
                        _room_code = AccountsOrders._room_code,
                        _custom_acc_no = AccountsOrders._member_acc_no,
                        _creater = Common.User.GetUser()._user_id,//操作人（ID）
                        _archives_no = AccountsOrders._archives_no,
                        _num = 1
                    };
                    payway = AddHAccounts._business_detail;
                }
                // If the service call throws, the message is shown and the method returns. The
                // order totals and Result are then left unchanged.
                try
                {
                    if (flag == "1")
                        res = Model.ServiceConnect.HotelConnect.UnitWeChatMicroPayCollection(UnitAddAccountsList, _authCode, _amount);
                    else
                        res = Model.ServiceConnect.HotelConnect.WeChatMicroPayCollection(AddHAccounts, new TUMember { _acc_no = AccountsOrders._member_acc_no }, _authCode, _amount, ref id);
                }
                catch (Exception ex)
                {
                    noticeTxt.Dispatcher.Invoke(new Action(delegate
                    {
                        noticeTxt.Text = ex.Message;
                    }));
                    return;
                }
                noticeTxt.Dispatcher.Invoke(new Action(delegate
                {
                    if (res.StartsWith("收款成功"))
                    {
                        // The reply is split on the full-width comma. The unit path shows segment
                        // 0 and segment 3 joined by that comma, so it needs at least four
                        // segments. For example, a reply with segments A, B, C, D shows "A，D".
                        string[] rescode = res.Split('，');
                        if (flag == "1")
                        {
                            noticeTxt.Text = rescode[0] + "，" + rescode[3];
                        }
                        else
                            noticeTxt.Text = Constants.SUCCESS;

                        if (RPrint.IsChecked == true)
                        {
                            string[] sArray1 = res.Split('，');
                            int lenA = sArray1[1].Length;
                            // The transaction number printed on the receipt is the second segment
                            // without its first five characters. For example, a 12-character
                            // segment keeps its last 7 characters.
                            string platformTxt = sArray1[1].Substring(5, lenA - 5);
                            PrintCollection(payway, platformTxt, _amount.ToString());
                        }
                    }
                    else
                    {
                        noticeTxt.Text = res;
                    }
                }));
                // A stricter check than the display check above: the reply must also end with the
                // currency character. This block runs on the worker thread. Example: Ye of -100
                // plus a collected 100 gives 0, so Result reports the account as balanced.
                if (res.StartsWith("收款成功") && res.EndsWith("元"))
                {
                    AccountsOrders.Zsk += _amount;  //通用：项目实收累加
                    AccountsOrders.Ye += _amount;   //通用：项目账户总余额累加
                    if (AccountsOrders.Ye == 0)//通用：账务是否已平
                    {
                        Result = "账务已平";
                    }
                    else
                    {
                        Result = "账务未平";
                    }
                    AccountsOrders.IsVerifyPassword = true;
                }

                #endregion
            }
            catch (Exception)
            {
                throw;
            }
        }
        private void PrintCollection(string payway, string payno, string _amount)
        {
            string sTypeCode = null;
            string orderCode = null;
            // The defaults are print type 2 keyed by RelaCode. On the unit path, DayNight 0 or 1
            // switches to type 4, keyed by CustomAccNo with type code DWSKD or ZJSKD. Other
            // DayNight values keep the defaults.
            int intPrintType = 2;
            orderCode = AccountsOrders.RelaCode;
            if (flag == "1")
            {
                if (AccountsOrders.DayNight == 0)
                {
                    intPrintType = 4;
                    orderCode = AccountsOrders.CustomAccNo;
                    sTypeCode = "DWSKD";
                }
                else if (AccountsOrders.DayNight == 1)
                {
                    intPrintType = 4;
                    orderCode = AccountsOrders.CustomAccNo;
                    sTypeCode = "ZJSKD";
                }
            }
            CollectionPrintModelS printmodel = Model.ServiceConnect.HotelConnect.GetCollectionDataSource(orderCode, AccountsOrders._hotelcode,sTypeCode, intPrintType, false);
            printmodel.TransactionId = payno;
            // The money text is the numeric amount followed by the text that GetCnString returns
            // for it.
            printmodel.Money = _amount + Common.MoneyToString.GetCnString(_amount);
            printmodel.PayWay = payway;
            if (RPrint.IsChecked == true)
            {
                // PrintCollection is only called when the box is checked, so from the worker this
                // always sets 1.
                printmodel.CanPrint = 1;//判断是否默认打印
            }
            CommonPrintNew.Print(printmodel, new CollectionRenderer());
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            // A zero or negative amount and a missing amount each show their own message. Only a
            // positive amount clears the code box, enables it and focuses it for scanning.
            if ((amount.Value <= 0) && amount.Value != null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs
                {
                    Message = "收款金额必须大于0!"
                });
            }
            else if (amount.Value == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs
                {
                    Message = "收款金额不允许为空!"
                });
            }
            else
            {
                authCode.IsEnabled = true;
                authCode.Text = "";
                authCode.Focus();
            }
        }
    }
}
