/*
 * Collects an Alipay face-to-face payment for an accounts order from a scanned auth code, and can
 * print a receipt. The constructor fills the amount from the order's selected balance and sets the
 * print checkbox from a system constant. The 确定 button validates the inputs and starts a
 * BackgroundWorker. Its work method reads the inputs through the dispatcher, builds either a
 * unit-account record (flag "1") or a guest-account record, and calls the matching service method.
 * A reply starting with 收款成功 updates the notice and may print; if it also ends with 元, the order's
 * totals and Result change.
 */
using Common;
using Common.CommonView;
using Model.ServiceConnect;
using PrintDocument.DocumentRenderer;
using Reception.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using Telerik.Windows.Controls;
using Model.HotelModels;
using Model.HotelService;
using Model.UserModels;
using Common.Event;
using PrintDocument;
using TUMember = Model.MemberService.TUMember;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// AliPayWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AliPayWindow : RadWindow
    {
        private string trade_no;
        private CollectionVM _vm;
        /// <summary>
        /// Passed by ref to AliF2FCollection on the guest-account path, so after that call it holds
        /// whatever the service writes back; the unit-account path leaves it untouched.
        /// </summary>
        public long? id;
        public Model.UserModels.AccountsOrder AccountsOrders { get; set; }
        public ObservableCollection<Accounts> AddAccountsList { get; set; }
        /// <summary>
        /// Chooses the record type, service call, notice text and print type; only the exact value
        /// "1" selects the unit-account path, and any other value, empty included, selects the
        /// guest-account path.
        /// </summary>
        private string flag = "";
        /// <summary>
        /// Set when a request starts and cleared only by the completion handler, so Button_Click
        /// returns at once while a worker is still running.
        /// </summary>
        private bool isPaying = false;
        /// <summary>
        /// Stays empty until a reply both starts with 收款成功 and ends with 元; it is then 账务已平 when
        /// the order's Ye reaches zero, otherwise 账务未平.
        /// </summary>
        public string Result = string.Empty;
        /// <summary>
        /// Replaced by a new record for each unit-account payment and passed to
        /// UnitAliF2FCollection; the guest-account path does not change it.
        /// </summary>
        public THUnitAccount UnitAddAccountsList = new THUnitAccount();
       
        public AliPayWindow(Model.UserModels.AccountsOrder accountsorder, THAccounts addHAccounts, ObservableCollection<Accounts> accountlist,string Flag)
        {
            this.InitializeComponent();
            this.authCode.Focus();
            flag = Flag;
            this.MouseLeftButtonDown += new MouseButtonEventHandler(this.RadWindow_MouseLeftButtonDown);
            this.KeyDown += new KeyEventHandler(this.Window_KeyDown);
            this.Owner = Application.Current.MainWindow;
            // Built with an empty flag; in this window it is read only for the order's selected
            // balance below.
            _vm = new CollectionVM(accountsorder,addHAccounts, accountlist, "");
            this.AccountsOrders = accountsorder;
            this.AddAccountsList = accountlist;
            // Starts the amount at the selected balance and clamps null or negative values to
            // zero: a balance of -50 shows 0, a balance of 120.5 shows 120.5.
            this.amount.Value = (double)((this._vm.AccountsOrders.SelectedAccountsBlance ?? 0M) > 0 ? this._vm.AccountsOrders.SelectedAccountsBlance : 0);
            // The print checkbox follows the P-SK constant: a first value of "1" checks it, any
            // other value clears it, and if no constant is found it defaults to checked.
            THSysConstant headerChild = HotelConnect.SearchHSysConstant(new THSysConstant() { _code = "P-SK" }).FirstOrDefault();
            if (headerChild!=null)
            {
                if (headerChild._first_value=="1")
                {
                    RPrint.IsChecked = true;
                }
                else
                {
                    RPrint.IsChecked =false;
                }

            }
            else
            {
                RPrint.IsChecked = true;
            }
        }

       

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Reads the live keyboard state instead of e.Key, so help opens for any key event that
            // arrives while F1 is held down.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                HelpAction();
            }
        }

        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(sender as UIElement);
            // The callback returns Stop on the first result, so only the topmost visual under the
            // click is examined; help opens only when that visual is an Image named helpBtn.
            VisualTreeHelper.HitTest(this, null, (func) =>
            {
                if (func.VisualHit is System.Windows.Controls.Image)
                {
                    System.Windows.Controls.Image img = func.VisualHit as System.Windows.Controls.Image;
                    if (img.Name == "helpBtn")
                    {
                        HelpAction();
                    }
                }
                return HitTestResultBehavior.Stop;
            }, new PointHitTestParameters(p));
        }

        private void HelpAction()
        {
            string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            System.Windows.Forms.Help.ShowHelp(null, BaseDirectory + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "入住.html#7.3.4.4");

        }

        /// <summary>
        /// The auth code box is disabled for the whole request and only re-enabled by the 确定
        /// button, and a second click is ignored, so no second charge starts while one is running.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A blank auth code or a request already in progress returns silently; a null amount
            // is reported in the notice text, and no worker starts in either case.
            if (isPaying || string.IsNullOrWhiteSpace(this.authCode.Text.Trim())) { return; }
            if (this.amount.Value == null) { noticeTxt.Text = "收款金额不允许为空!"; return; }
            // isPaying is set on the UI thread before the worker starts, so a second click cannot
            // get in before the work begins.
            isPaying = true;
            noticeTxt.Text = "支付中，请稍等。。。";
            this.authCode.IsEnabled = false;
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(OnBackgroundWorkerDoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);
            bw.RunWorkerAsync();
        }

        void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            // Detaches both handlers from the finished worker, then clears isPaying so the next
            // click can start a new request.
            bw.DoWork -= OnBackgroundWorkerDoWork;
            bw.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompleted;
            isPaying = false;
            // A worker exception is rethrown here on the UI thread. Exceptions from the service
            // call itself are caught in the work method and shown as notice text, so they do not
            // reach this line.
            if (e.Error != null) throw e.Error;
        }

        void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string res = "";
                string payway = "";
                // Shift number for the guest-account record; the unit-account record asks the
                // service for it again when it is built.
                string index = HotelConnect.SearchHShiftNo();
                decimal? _amount = 0;
                string _authCode = null;
                THAccounts AddHAccounts = new THAccounts();
                // Invoke blocks the worker until the UI thread has read both controls, so _amount
                // and _authCode are set before any record is built.
                this.Dispatcher.Invoke(new Action(() =>
                    {
                        // The cast throws when the amount is null; the 确定 button and the 收款
                        // button both reject a null amount before this point.
                        _amount = (decimal)this.amount.Value; ;
                        _authCode = this.authCode.Text.Trim();
                    }));
                if(flag=="1")
                {
                    // The customer type comes from DayNight, and the record is also attached to
                    // AddHAccounts; the service call below sends UnitAddAccountsList directly.
                    UnitAddAccountsList = new THUnitAccount
                    {
                        _id = 0,
                        _custom_type = (short)AccountsOrders.DayNight,
                        _custom_acc = AccountsOrders.CustomAccNo,
                        _order_no = AccountsOrders._order_no,
                        _business_type = "YW-DWJS-SK-AliPay",
                        _business_detail = "支付宝收款",
                        _money = _amount,
                        _creater = User.GetUser()._user_id,
                        _card_no = AccountsOrders.CardNo,
                        _remark = "支付宝收款",
                        _class_no = Model.ServiceConnect.HotelConnect.SearchHShiftNo(),
                        _account_book_code = AccountsOrders._medi_code
                    };
                    AddHAccounts._hUnitAccount = UnitAddAccountsList;
                    payway = UnitAddAccountsList._business_detail;
                }
                else
                {
                   // The number falls back to RelaCode when the order number is null; _num is
                   // fixed at 1.
                   AddHAccounts = new THAccounts
                    {
                        _money = _amount,
                        _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                        _room_no = AccountsOrders._room_no,
                        _business_type = Constants.YYXM_JS_SK_AliPay,
                        _business_detail = "支付宝收款",
                        _payment_method =Constants.ZFFS_AliPay,
                        _class_no =index,
                        _remark = "支付宝收款",
                        _room_code =AccountsOrders._room_code,
                        _custom_acc_no = AccountsOrders._member_acc_no,
                        _creater = User.GetUser()._user_id,
                        _archives_no=AccountsOrders._archives_no,
                         _num=1
                    };
                    // payway carries the business detail text to the receipt's PayWay field.
                    payway = AddHAccounts._business_detail;
                }
               
                // An exception from either service call is shown in the notice text and the method
                // returns, so AccountsOrders, Result and the receipt are left unchanged.
                try
                {
                    if (flag == "1")
                    {
                        res = HotelConnect.UnitAliF2FCollection(UnitAddAccountsList, _authCode, _amount);
                    }
                    else
                    {
                        res = HotelConnect.AliF2FCollection(AddHAccounts, new TUMember { _acc_no = AccountsOrders._member_acc_no }, _authCode, _amount, ref id);
                    }
                   
                }
                catch (Exception ex)
                {
                    noticeTxt.Dispatcher.Invoke(new Action(() => noticeTxt.Text = ex.Message));
                    return;
                }
                noticeTxt.Dispatcher.Invoke(new Action(() =>
                {
                    // Success is recognised only by the 收款成功 prefix of the reply; any other reply
                    // text is shown unchanged.
                    if (res.StartsWith("收款成功"))
                    {
                        string[] AA;
                        if (flag=="1")
                        {
                            // For unit payments the reply is split on the full-width comma, and
                            // the notice shows the first and fourth segments, so the reply must
                            // have at least four segments.
                            AA = res.Split('，');
                            noticeTxt.Text = AA[0] + "，" + AA[3];
                        }
                        else
                        {
                            noticeTxt.Text = Constants.SUCCESS;
                        }
                        
                        if (this.RPrint.IsChecked ?? false)
                        {
                            string[] a;
                            int trlength;
                            string ss;
                            // The receipt's transaction number is the second full-width-comma
                            // segment minus its first five characters: a 12-character segment
                            // gives characters 5 to 11, seven in all. This runs inside the same
                            // dispatcher call, on the UI thread.
                            a = res.Split('，');
                            trlength = a[1].Length;
                            ss = a[1].Substring(5, trlength - 5);
                            this.PrintCollection(payway, ss, _amount.ToString());
                        }
                    }
                    else
                    {
                        noticeTxt.Text = res;
                    }
                }));
                // The totals change only when the reply also ends with 元, and this update runs on
                // the worker thread after the dispatcher call has returned. Zsk and Ye both grow
                // by the amount: with Ye at -200 and 200 collected, Ye becomes 0 and Result is
                // 账务已平.
                if (res.StartsWith("收款成功") && res.EndsWith("元"))
                {
                    this.AccountsOrders.Zsk = this.AccountsOrders.Zsk + _amount;//总收款
                    this.AccountsOrders.Ye = this.AccountsOrders.Ye + _amount;
                    if (this.AccountsOrders.Ye == 0) this.Result = "账务已平";
                    else this.Result = "账务未平";
                    this.AccountsOrders.IsVerifyPassword = true;
                }
            }
            catch (Exception)
            {
                throw;
            }
           
        }

        /// <summary>
        /// Guest-account payments use print type 2 with no transaction type. Unit payments use
        /// print type 4 with DWSKD when DayNight is 0 and ZJSKD when it is 1; any other DayNight
        /// value keeps the guest defaults.
        /// </summary>
        private void PrintCollection(string payway, string payno, string _amount)
        {
            string TranasctionType = null;
            string _relaCode = AccountsOrders.RelaCode;
            int printtype =  2;
            if (flag=="1")
            {
                if (AccountsOrders.DayNight == 0)
                {
                    printtype = 4;
                    string _relaNo = AccountsOrders.CustomAccNo;
                    TranasctionType = "DWSKD";

                }
                else if (AccountsOrders.DayNight == 1)
                {
                    printtype = 4;
                    string _relaNo = AccountsOrders.CustomAccNo;
                    TranasctionType = "ZJSKD";
                }
            }
            
            CollectionPrintModelS model = HotelConnect.GetCollectionDataSource(AccountsOrders.RelaCode, AccountsOrders._hotelcode,TranasctionType,printtype, false);
            model.TransactionId = payno;
            // Money is the amount text followed directly by its GetCnString rendering, with no
            // separator.
            model.Money = _amount + MoneyToString.GetCnString(_amount);
            model.PayWay = payway;
            if (this.RPrint.IsChecked??false)
            {
                model.CanPrint = 1;
            }
            CommonPrintNew.Print<CollectionPrintModelS>(model, new CollectionRenderer());
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
                 // A null amount fails the <= 0 test because lifted comparisons with null are
                 // false, so the second branch reports null.
                 if (this.amount.Value <= 0 && this.amount.Value != null)
                {
                    CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                    handler(null, new EventHandlerArgs() { Message = "收款金额必须大于0!" });
                    return;
                }
                else if (this.amount.Value == null)
                {
                    CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                    handler(null, new EventHandlerArgs() { Message = "收款金额不允许为空!" });
                    return;
                }
                // Once the amount is valid, the auth code box is unlocked, cleared and focused for
                // the next scan.
                this.authCode.IsEnabled = true;
                this.authCode.Text = "";
                this.authCode.Focus();
        }

    }
}
