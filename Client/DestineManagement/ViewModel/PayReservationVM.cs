/*
 * Collects a deposit for a reservation and prints a receipt for it, using one of five payment
 * modes chosen through flags that clear each other. Cash, bank card and pre-authorization go
 * through OkClick, which builds an account record, saves it with SaveDjAccounts and then prints.
 * Alipay and WeChat go through AliOrWxinButton_Click, which runs the scan-code collection on a
 * BackgroundWorker. After a successful scan payment, the worker parses a transaction id from the
 * service reply, prints on the UI dispatcher if the matching print flag allows it, and sends a
 * message asking PayReservationWindow to close. Both paths share PrintReservation, which renders
 * the receipt and then writes a reservation log entry with the amount and payment way.
 */
using System;
using System.Linq;
using DestineManagement.ChildWindow;
using GalaSoft.MvvmLight.Messaging;
using Model.ServiceConnect;
using Model.UserModels;
using Common;
using System.Windows.Threading;
using Model.HotelService;
using Common.ViewModelBase;
using Common.Event;
using System.ComponentModel;
using Model.WareHouseService;
using Model.UserService;
using WareHouseConnect = Model.WareHouseConnect;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using System.Windows;
using THAccounts = Model.HotelService.THAccounts;
using TUMember = Model.MemberService.TUMember;

namespace DestineManagement.ViewModel
{
    /// <summary>
    /// View model behind the deposit payment dialog; it reads the order number, member number, name
    /// and hotel code from the reservation held in DestineModel.
    /// </summary>
    public class PayReservationVM : BaseViewModel
    {
        /// <summary>
        /// Passed by ref to both scan-pay collection calls, so whatever value the service leaves in
        /// it stays on the instance and is passed again on the next attempt.
        /// </summary>
        public Nullable<Int64> id;

        /// <summary>
        /// Its _Reserve must be set before construction completes, because the constructor reads
        /// the reserver's name from it and every payment and print path reads order data from it.
        /// </summary>
        private DestineManagementBusModel _DestineModel;

        //手工单号
        private String _ManualBillNo;
        //预定金额
        private Decimal _Reservation;
        //预授权有效期
        private DateTime? _PreAuthValidity;
        //授权号
        private String _PreAuthNo;
        //备注
        private string _Remark;
        //预订人
        private string _ReservePerson;
        //选择项
        private bool _isCash;
        /// <summary>
        /// Payment-mode flags; each setter clears some of the others when set true, and both the OK
        /// path and the scan-pay path branch on them in a fixed order.
        /// </summary>
        private bool _isBCard;
        private bool _isPreAuthorization;
        private bool _isAli;
        private bool _isWXin;

        //通知文章
        private string _noticeTxt;

        //支付宝二维码
        private string _aliAuthText;

        //微信授权二维码
        private string _wxinAuthText;

        //打印按钮是否可见
        private Visibility _ConfirmVisibility;

        //支付宝是否允许打印
        private bool _isAliPrint;
        //微信是否允许打印
        private bool _isWXinPrint;

        /// <summary>
        /// Preselects cash and fills in the reserver's name, then reads the P-SK system constant to
        /// decide whether successful scan payments print a receipt.
        /// </summary>
        public PayReservationVM(DestineManagementBusModel model)
        {
            this.DestineModel = model;
            this.ReservePerson = DestineModel._Reserve._name;
            // Setting cash true here also runs its cascade, so the dialog opens with the card and
            // pre-authorization flags cleared and the confirm button visible.
            this.IsCash = true;

            //判断是否需要自动打印
            THSysConstant sysConstant = ServiceConnect.HotelConnect.SearchHSysConstant(new THSysConstant() { _code = "P-SK" }).FirstOrDefault();
            // If P-SK is found with first value "1", printing is enabled for both Alipay and
            // WeChat; any other value disables both; if the constant is missing, both are enabled.
            if (sysConstant != null)
            {
                if (sysConstant._first_value == "1")
                {
                    this.IsAliPrint = true;
                    this.IsWXinPrint = true;
                }
                else
                {
                    this.IsAliPrint = false;
                    this.IsWXinPrint = false;
                }
            }
            else
            {
                this.IsAliPrint = true;
                this.IsWXinPrint = true;
            }
        }
        #region 属性
        /// <summary>
        /// 预订对象
        /// </summary>
        public DestineManagementBusModel DestineModel
        {
            get { return this._DestineModel; }
            set
            {
                this._DestineModel = value;
                RaisePropertyChanged("DestineModel");
            }
        }
        /// <summary>
        /// 手工单号
        /// </summary>
        public String ManualBillNo
        {
            get { return this._ManualBillNo; }
            set
            {
                this._ManualBillNo = value;
                this.RaisePropertyChanged("ManualBillNo");
            }
        }
        /// <summary>
        /// 预定金额
        /// </summary>
        public Decimal Reservation
        {
            get { return this._Reservation; }
            set
            {
                this._Reservation = value;
                this.RaisePropertyChanged("Reservation");
            }
        }
        /// <summary>
        /// 预授权有效期
        /// </summary>
        public DateTime? PreAuthValidity
        {
            get { return this._PreAuthValidity; }
            set
            {
                this._PreAuthValidity = value;
                this.RaisePropertyChanged("PreAuthValidity");
            }
        }
        /// <summary>
        /// 授权号
        /// </summary>
        public String PreAuthNo
        {
            get { return this._PreAuthNo; }
            set
            {
                this._PreAuthNo = value;
                this.RaisePropertyChanged("PreAuthNo");
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public String Remark
        {
            get { return this._Remark; }
            set
            {
                this._Remark = value;
                this.RaisePropertyChanged("Remark");
            }
        }
        /// <summary>
        /// 预订人名字
        /// </summary>
        public string ReservePerson
        {
            get { return this._ReservePerson; }
            set
            {
                this._ReservePerson = value;
                this.RaisePropertyChanged("ReservePerson");
            }
        }
        /// <summary>
        /// 是否选择
        /// </summary>
        public bool IsCash
        {
            get { return this._isCash; }
            set
            {
                this._isCash = value;
                this.RaisePropertyChanged("IsCash");
                // The cascade runs only when the new value is true, and setting the other flags to
                // false does not re-enter their own branches, so the setters do not loop. Cash
                // clears only card and pre-authorization, not IsAli or IsWXin.
                if (IsCash)
                {
                    this.IsBCard = false;
                    this.IsPreAuthorization = false;
                    this.ConfirmVisibility = Visibility.Visible;
                }
            }
        }
        public bool IsBCard
        {
            get { return this._isBCard; }
            set
            {
                this._isBCard = value;
                this.RaisePropertyChanged("IsBCard");
                // Same pattern as IsCash: only the cash and pre-authorization flags are cleared,
                // and the confirm button is shown again.
                if (IsBCard)
                {
                    this.IsCash = false;
                    this.IsPreAuthorization = false;
                    this.ConfirmVisibility = Visibility.Visible;
                }
            }
        }
        public bool IsPreAuthorization
        {
            get { return this._isPreAuthorization; }
            set
            {
                this._isPreAuthorization = value;
                this.RaisePropertyChanged("IsPreAuthorization");
                if (IsPreAuthorization)
                {
                    this.IsCash = false;
                    this.IsBCard = false;
                    this.ConfirmVisibility = Visibility.Visible;
                }
            }
        }
        public bool IsAli
        {
            get { return this._isAli; }
            set
            {
                this._isAli = value;
                this.RaisePropertyChanged("IsAli");
                // Selecting Alipay clears every other mode, hides the confirm button and prompts
                // the operator to scan the customer's code. AliAuthText then holds the scanned
                // code that is passed to the collection call.
                if (IsAli)
                {
                    this.IsCash = false;
                    this.IsBCard = false;
                    this.IsPreAuthorization = false;
                    this.IsWXin = false;
                    ConfirmVisibility = Visibility.Collapsed;
                    NoticeTxt = "请使用扫描枪扫码用户的条形码/二维码";
                }
            }
        }
        public bool IsWXin
        {
            get { return this._isWXin; }
            set
            {
                this._isWXin = value;
                this.RaisePropertyChanged("IsWXin");
                // Mirrors IsAli but clears IsAli instead, so the two scan modes exclude each
                // other.
                if (IsWXin)
                {
                    this.IsCash = false;
                    this.IsBCard = false;
                    this.IsPreAuthorization = false;
                    this.IsAli = false;
                    ConfirmVisibility = Visibility.Collapsed;
                    NoticeTxt = "请使用扫描枪扫码用户的条形码/二维码";
                }
            }
        }
        /// <summary>
        /// 通知消息
        /// </summary>
        public string NoticeTxt
        {
            get { return this._noticeTxt; }
            set
            {
                this._noticeTxt = value;
                this.RaisePropertyChanged("NoticeTxt");
            }
        }
        public string AliAuthText
        {
            get { return this._aliAuthText; }
            set
            {
                this._aliAuthText = value;
                this.RaisePropertyChanged("AliAuthText");
            }
        }
        public string WXinAuthText
        {
            get { return this._wxinAuthText; }
            set
            {
                this._wxinAuthText = value;
                this.RaisePropertyChanged("WXinAuthText");

            }
        }
        /// <summary>
        /// 打印按钮是否可见
        /// </summary>
        public Visibility ConfirmVisibility
        {
            get { return this._ConfirmVisibility; }
            set
            {
                this._ConfirmVisibility = value;
                RaisePropertyChanged("ConfirmVisibility");
            }
        }
        /// <summary>
        /// 支付宝是否允许打印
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
        /// 微信是否允许打印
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
        #endregion
        /// <summary>
        /// 确定按钮
        /// </summary>
        public void AliOrWxinButton_Click()
        {
            // A new worker is created for each click so the network collection runs off the UI
            // thread; its handlers are detached again when it completes.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += OnBackgroundWorkerDoWork;
            worker.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        private void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Detaching both handlers drops the worker's references to this view model. Any
            // exception that escaped DoWork arrives in e.Error and is rethrown here.
            var worker = sender as BackgroundWorker;
            worker.DoWork -= OnBackgroundWorkerDoWork;
            worker.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompleted;
            if (e.Error != null) throw e.Error;
        }

        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                String res = "";
                String payway = null;
                string shift_no = HotelConnect.SearchHShiftNo();
                // The amount is rounded to two decimals with the default midpoint-to-even rule
                // (for example, 12.345 becomes 12.34). This rounded amount is what goes to the
                // payment service, while _money keeps the unrounded Reservation.
                Decimal? d = new Decimal(0);

                d = Math.Round(this.Reservation, 2);
                // One record serves both scan modes; business type, detail, payment method and
                // remark are filled in by the branch below. Unlike OkClick, no voucher number is
                // set.
                THAccounts accounts = new THAccounts()
                {
                    _no = DestineModel._Reserve._order_no,
                    _room_code = null,
                    _room_no = null,
                    _money = this.Reservation,
                    _class_no = shift_no,
                    _archives_no = null,
                    _creater = User.GetUser()._user_id,
                    _remark = this.Remark,
                    _serial_no = WareHouseConnect.GetSerialNo(Constants.DJ),
                    _num = 1
                };
                if (this.IsAli)
                {
                    accounts._business_type = "YW-JS-DJ-AliPay";
                    accounts._business_detail = "支付宝订金";
                    accounts._payment_method = Constants.ZFFS_AliPay;

                    accounts._remark = "支付宝订金收款";
                    payway = accounts._business_detail;
                    try
                    {
                        // Sends the scanned code and the rounded amount to the Alipay face-to-face
                        // collection; id is passed by ref and may be updated by the service.
                        res = Model.ServiceConnect.HotelConnect.AliF2FCollection(accounts, new TUMember() { _acc_no = DestineModel._Reserve._menber_no },
                        AliAuthText, d, ref id);
                        // Success is recognised only when the reply text starts with "收款成功" and
                        // ends with "元"; any other reply is shown as-is in NoticeTxt.
                        if (res.StartsWith("收款成功") && res.EndsWith("元"))
                        {
                            NoticeTxt = Constants.SUCCESS;
                            Dispatcher d2 = System.Windows.Application.Current.Dispatcher;
                            // Printing and the close message go through the application dispatcher
                            // because this code runs on the worker thread; Invoke blocks the
                            // worker until they finish.
                            d2.Invoke(new Action(() =>
                            {
                                if (this.IsAliPrint)
                                {
                                    // The transaction id is the second piece of the reply split on
                                    // the full-width comma, minus its first five characters. For a
                                    // 12-character second piece, Substring(5, 7) keeps its last 7
                                    // characters.
                                    String[] tempTransaction = res.Split('，');
                                    int tranLength = tempTransaction[1].Length;
                                    String transactionId = tempTransaction[1].Substring(5, tranLength - 5);
                                    PrintReservation(payway, transactionId);
                                }
                                // PayReservationWindow is the recipient type for this token; the
                                // message is sent whether or not a receipt was printed.
                                Messenger.Default.Send<string, PayReservationWindow>("PayReservationClose");
                            }), null);
                        }
                        else
                        {
                            NoticeTxt = res;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing collection call is reported in NoticeTxt and the work ends
                        // normally, so this exception never reaches e.Error.
                        NoticeTxt = ex.Message;
                        return;
                    }
                }
                else if (this.IsWXin)
                {
                    accounts._business_type = "YW-JS-DJ-WXinPay";
                    accounts._business_detail = "微信订金";
                    accounts._payment_method = Constants.ZFFS_WXinPay;

                    accounts._remark = "微信订金收款";
                    payway = accounts._business_detail;
                    try
                    {
                        // WeChat micro-pay with the scanned WXinAuthText; the reply is handled the
                        // same way as in the Alipay branch, with IsWXinPrint controlling printing.
                        res = Model.ServiceConnect.HotelConnect.WeChatMicroPayCollection(accounts, new TUMember() { _acc_no = DestineModel._Reserve._menber_no },
                        WXinAuthText, d, ref id);
                        if (res.StartsWith("收款成功") && res.EndsWith("元"))
                        {
                            NoticeTxt = Constants.SUCCESS;
                            Dispatcher d2 = System.Windows.Application.Current.Dispatcher;
                            d2.Invoke(new Action(() =>
                            {
                                if (this.IsWXinPrint)
                                {
                                    String[] tempTransaction = res.Split('，');
                                    int tranLength = tempTransaction[1].Length;
                                    String transactionId = tempTransaction[1].Substring(5, tranLength - 5);
                                    PrintReservation(payway, transactionId);
                                }
                                Messenger.Default.Send<string, PayReservationWindow>("PayReservationClose");
                            }), null);
                        }
                        else
                        {
                            NoticeTxt = res;
                        }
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
                // Exceptions raised outside the inner try blocks, such as from the shift number or
                // serial number lookups, are rethrown and surface through e.Error in the completed
                // handler.
                throw;
            }
        }
        /// <summary>
        /// 确定按钮
        /// </summary>
        internal bool OkClick()
        {
            try
            {
                // Only an exact zero is rejected here. The message is raised through
                // CustomShowMessage, and false tells the caller the payment did not go through.
                if (this.Reservation == 0)
                {
                    CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                    var ss = new EventHandlerArgs() { Message = "预定金不能为0" };
                    handler.Invoke(null, ss);
                    return false;
                }
                string shift_no = HotelConnect.SearchHShiftNo();
                String payway = null;
                // Built before the mode is known; the branches below only add type, detail and
                // payment method, and payway becomes the label written to the log. If none of the
                // three flags is set, the record is saved without those fields and payway stays
                // null.
                THAccounts accounts = new THAccounts()
                {
                    _no = DestineModel._Reserve._order_no,
                    _room_code = null,
                    _room_no = null,
                    _money = this.Reservation,
                    _voucher_no = this.ManualBillNo,
                    _class_no = shift_no,
                    _archives_no = null,
                    _creater = User.GetUser()._user_id,
                    _remark = this.Remark,
                    _serial_no = WareHouseConnect.GetSerialNo(Constants.DJ),
                    _num = 1
                };
                if (this.IsCash)
                {
                    payway = "现金订金";
                    accounts._business_type = "YW-JS-DJ-XJ";
                    accounts._business_detail = payway;
                    accounts._payment_method = Constants.ZFFS_XJ;
                }
                else if (this.IsBCard)
                {
                    payway = "银行卡订金";
                    accounts._business_type = "YW-JS-DJ-YHK";
                    accounts._business_detail = payway;
                    accounts._payment_method = Constants.ZFFS_YHK;
                }
                else if (this.IsPreAuthorization)
                {
                    payway = "预授权订金";
                    accounts._business_type = "YW-JS-DJ-YSQ";
                    accounts._business_detail = payway;
                    accounts._payment_method = Constants.ZFFS_YSQ;
                }
                // Any result other than exactly Constants.SUCCESS counts as a failed save, and
                // nothing is printed.
                String str = HotelConnect.SaveDjAccounts(accounts);
                if (!str.Equals(Constants.SUCCESS))
                {
                    CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                    var ss = new EventHandlerArgs() { Message = "保存失败" };
                    handler.Invoke(null, ss);
                    return false;
                }
                #region 成功后，打印预定清单
                {
                    CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                    var ss = new EventHandlerArgs() { Message = "保存成功" };
                    handler.Invoke(null, ss);

                    // These modes have no transaction id; PrintReservation collapses the
                    // transaction field because neither scan flag is set.
                    PrintReservation(payway, null);
                }
                #endregion
                // True tells the caller the deposit was saved and the receipt sent to print.
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void PrintReservation(string payway, string id)
        {
            // The print data is reloaded from the service by order number and hotel code, not
            // built from this view model's fields.
            RightCircumstancesPrintModelS rcpm = ServiceConnect.HotelConnect.GetRightCircumstancesDataSource(DestineModel._Reserve._order_no, DestineModel._Reserve._hotelcode, null);
            // The branch follows the current flags rather than payway, so the flags must still
            // hold the mode used for the payment when this runs.
            if (IsWXin || IsAli)
            {
                rcpm.CanPrint = 1;
                rcpm.TransactionId = id;
                rcpm.TransactionVisibility = Visibility.Visible;
            }
            else
            {
                rcpm.TransactionVisibility = Visibility.Collapsed;
            }
            // Deposit becomes its original text, a space, and the result of
            // MoneyToString.GetCnString for the same value.
            rcpm.Deposit = rcpm.Deposit + " " + MoneyToString.GetCnString(rcpm.Deposit);
            CommonPrintNew.Print<RightCircumstancesPrintModelS>(rcpm, new RightCircumstancesRenderer());
            // The log is written only after printing, so if Print throws, no entry is saved. The
            // detail text records Reservation as entered, not the rounded amount sent to scan-pay
            // services.
            ServiceConnect.UserConnect.SaveUCheckInLog(new TUCheckInLog()
            {
                _hotel_code = User.GetUser()._hotel_code,
                _ip = User.GetUser()._ip,
                _creater = User.GetUser()._name,
                _name = DestineModel._Reserve._name,
                _order_no = DestineModel._Reserve._order_no,
                _business_type = "Y1-4",
                _business_detail = "预定日志(预订账务:/收取预定金:" + Reservation + "元/支付方式:" + payway + "/操作时间：" + System.DateTime.Now + ")",
                _bigbusiness_type = "Y1",
                _create_time = System.DateTime.Now
            });
        }
    }
}
