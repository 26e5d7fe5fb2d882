/*
 * Records an advance payment into a customer account, either by cash, bank card or cheque through
 * Save, or by an Alipay or WeChat scanned code through AliOrWxinButton_Click. Both paths first
 * check the amount with CheckAllInput and build a THUnitAccount keyed by the account's archives
 * number, or else its medi code. They then send it through HotelConnect, add the amount to the
 * matching TUProtocolUnit or TUMedi balance through UserConnect, and print a receipt with
 * PrintBeforeReceivable. The scan path makes its remote calls on a BackgroundWorker and hands
 * printing and the window-close message back to the UI dispatcher. The payment-method flags drive
 * ConfirmVisibility and NoticeTxt, which the view binds to.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Common.Event;
using System.Windows.Threading;
using CustomerManagement.ChildWindow;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using System.Collections.Generic;
using Model.UserService;
using Common;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Messaging;

namespace CustomerManagement.ViewModel
{
    /// <summary>
    /// Bindable state for the advance-payment window. The account passed to the constructor
    /// supplies the customer type and account keys that every save, balance update and print reads.
    /// </summary>
    public class BeforehandReceivablesViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// 客户类型用户账
        /// </summary>
        private UnitAccountModel unitaccount;

        /// <summary>
        /// 支票号
        /// </summary>
        private string voucherno;

        /// <summary>
        /// 金额
        /// </summary>
        private decimal? money;

        /// <summary>
        /// 备注
        /// </summary>
        private string remark;

        /// <summary>
        /// 现金Click事件
        /// </summary>
        private bool isxjcheck;

        /// <summary>
        /// 银行卡Click事件
        /// </summary>
        private bool isyhkcheck;

        /// <summary>
        /// 支票Click事件
        /// </summary>
        private bool iszpcheck;

        /// <summary>
        /// 是否使用支付宝打印小票
        /// </summary>
        private bool _isAliPrint;

        /// <summary>
        /// 是否使用微信打印小票
        /// </summary>
        private bool _isWXinPrint;
        
        /// <summary>
        /// 是否使用支付宝收款
        /// </summary>
        private bool _isAli;

        /// <summary>
        /// 是否使用微信收款
        /// </summary>
        private bool _isWXin;
        
        /// <summary>
        /// 提示信息
        /// </summary>
        private string _noticeTxt;

        /// <summary>
        /// 确定按钮是否隐藏
        /// </summary>
        private Visibility _ConfirmVisibility;

        /// <summary>
        /// 支付宝授权码
        /// </summary>
        private string _aliAuthText;

        /// <summary>
        /// 微信授权码
        /// </summary>
        private string _wxinAuthText;

        /// <summary>
        /// Cash is selected by default. Receipt printing for both scan methods turns on when the
        /// "P-SK" system constant's first value is "1", or when no such constant exists. Any other
        /// value turns it off. For example, a constant with first value "0" sets IsAliPrint and
        /// IsWXinPrint to false.
        /// </summary>
        public BeforehandReceivablesViewModel(UnitAccountModel unit)
        {
            _UnitAccount = unit;
            // Setting cash through the property, rather than the field, also makes the confirm
            // control visible from the start.
            _IsxjCheck = true;

            // Only the first matching constant is used.
            var list = HotelConnect.SearchHSysConstant(new THSysConstant() { _code = "P-SK" }).FirstOrDefault();
            if (list != null)
            {
                if (list._first_value == "1")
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

        /// <summary>
        /// 检验所有输入
        /// </summary>
        /// <returns></returns>
        public string CheckAllInput()
        {
            // Returns the first failing rule's message, or an empty string when all pass. The
            // rules are checked in order. For example, a null amount or 0 fails the first rule.
            // -50 passes only if the user holds permission TSQX0055. 100 with cheque selected and
            // a blank voucher number fails the last rule.
            if (!_Money.HasValue || _Money == 0)
            {
                return "金额不能等于0";
            }
            if (_Money < 0 && !User.VerifyRolePerm(Constants.TSQX0055))
            {
                return "没有输预收款为负的权限!";
            }
            if (_IszpCheck && string.IsNullOrWhiteSpace(_VoucherNo))
            {
                return "支票号不能为空";
            }
            return string.Empty;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // A validation failure shows the message and returns false before anything is sent.
            var inputError = CheckAllInput();
            if (!string.IsNullOrWhiteSpace(inputError))
            {
                CustomShowMessage.ShowMessage(null,new EventHandlerArgs{Message = inputError});
                return false;
            }
            // This path stores the current user's name as creator. The scan path stores the user
            // id instead.
            var saveunit = new THUnitAccount
            {
                _custom_type = _UnitAccount._custom_type,
                _time = DateTime.Now,
                _money = _Money,
                _creater = User.GetUser()._name,
                _remark = _Remark
            };
            // The archives number wins over the medi code. If both are blank, _custom_acc is left
            // unset.
            if (!string.IsNullOrWhiteSpace(_UnitAccount._archives_no))
            {
                saveunit._custom_acc = _UnitAccount._archives_no;
            }
            else if (!string.IsNullOrWhiteSpace(_UnitAccount._medi_code))
            {
                saveunit._custom_acc = _UnitAccount._medi_code;
            }

            // Cash is tested first, so if several flags are true the earliest wins. With none set,
            // no business type is assigned.
            if (_IsxjCheck)
            {
                saveunit._business_type = "YW-DWYSK-XJ";
                saveunit._business_detail = "预收款-现金";
            }
            else if (_IsyhkCheck)
            {
                saveunit._business_type = "YW-DWYSK-YHK";
                saveunit._business_detail = "预收款-银行卡";
            }
            else if (_IszpCheck)
            {
                saveunit._business_type = "YW-DWYSK-ZP";
                saveunit._business_detail = "预收款-支票";
                saveunit._voucher_no = _VoucherNo;
            }

            // Only a reply starting with Constants.SUCCESS counts as saved. On any other reply, no
            // balance is changed and nothing prints.
            var str = HotelConnect.UpdateorAddHUnitAccount(saveunit);
            //保存失败
            if (!str.StartsWith(Constants.SUCCESS))
            {
                CustomShowMessage.ShowMessage(null,new EventHandlerArgs{Message = "预收款保存失败"});
                return false;
            }

            // The balance changes only after the record is saved, and only the first matching
            // record is updated. Convert.ToDecimal turns a null balance into 0. For example, a
            // balance of 200 and an amount of 50 store 250, and a negative amount lowers it.
            if (!string.IsNullOrWhiteSpace(_UnitAccount._archives_no))
            {
                var unitlist =
                    UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _archives_no = _UnitAccount._archives_no });
                if (unitlist != null && unitlist.Count() > 0)
                {
                    var unit = unitlist.First();
                    unit._balance = _Money + Convert.ToDecimal(unit._balance);
                    UserConnect.UpdateorAddUProtocolUnit(unit, null);
                }
            }
            else if (!string.IsNullOrWhiteSpace(_UnitAccount._medi_code))
            {
                var med = UserConnect.SearchUMedi(new TUMedi { _medi_code = _UnitAccount._medi_code });
                if (med != null && med.Count() > 0)
                {
                    var tumedi = med.First();
                    tumedi._balance = _Money + Convert.ToDecimal(tumedi._balance);
                    UserConnect.UpdateorAddUMedi(tumedi, null);
                }
            }

            //该收款对应的交易ID集合
            var IdList = new List<string>();
            // The reply is comma-separated, and every part after the first is a transaction id.
            // For example, a reply shaped "<success>,A1,A2" yields IdList [A1, A2].
            var lists = str.Split(',');
            for (var i = 1; i < lists.Length; i++)
            {
                IdList.Add(lists[i]);
            }

            // Printing follows the balance update. Save returns true even when no matching balance
            // record was found.
            PrintBeforeReceivable(IdList);
            return true;
        }

        /// <summary>
        /// 打印预收款
        /// </summary>
        /// <param name="IdList"></param>
        private void PrintBeforeReceivable(List<string> IdList)
        {
            // Starts from an empty print model, so a customer type other than 0 or 1 prints with
            // no fetched data source. Type 0 looks up by archives number with "DWYSKD", and type 1
            // by medi code with "ZJYSKD". Both use the current user's hotel code.
            PrePaymentPrintModelS printPre = new PrePaymentPrintModelS();

            //协议单位台账打印预收款
            if (_UnitAccount._custom_type == 0)//协议单位
            {
                //获取数据
                printPre = HotelConnect.GetPrePaymentDataSource(_UnitAccount._archives_no, User.GetUser()._hotel_code, "DWYSKD");
            }
            else if (_UnitAccount._custom_type == 1)//中介
            {
                //获取数据
                printPre = HotelConnect.GetPrePaymentDataSource(_UnitAccount._medi_code, User.GetUser()._hotel_code, "ZJYSKD");
            }
            //打印小票
            if (_IsAli || _IsWXin)
            {
                // In the scan path, IdList holds the gateway transaction id first, so it is the
                // one shown on the receipt.
                printPre.CanPrint = 1;
                printPre.TransactionVisibility = Visibility.Visible;
                printPre.TransactionId = IdList.First();
            }
            else
            {
                printPre.TransactionVisibility = Visibility.Collapsed;
            }
            // The amount text is followed by a space and the form that MoneyToString.GetCnString
            // produces for the same text.
            printPre.Beforehand = _Money.ToString() + " " + MoneyToString.GetCnString(_Money.ToString());

            // Every id in the list is passed through, not only the one shown.
            printPre.DataID = IdList.ToArray();

            CommonPrintNew.Print(printPre, new PrePaymentRenderer());
        }

        /// <summary>
        /// 支付按钮事件
        /// </summary>
        public void AliOrWxinButton_Click()
        {
            // Each click creates a new worker, so two quick clicks can run two collections at
            // once. The completed handler detaches both handlers when its worker finishes.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += OnBackgroundWorkerDoWork;
            worker.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        private void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            worker.DoWork -= OnBackgroundWorkerDoWork;
            worker.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompleted;
            if (e.Error != null)
            {
                // Errors thrown in DoWork are shown in the notice text here on the UI thread. The
                // gateway branches catch their own exceptions, so only failures outside them reach
                // this point.
                NoticeTxt = e.Error.Message;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The outer catch rethrows, so any exception escaping the
        /// gateway branches reaches RunWorkerCompleted as e.Error.
        /// </summary>
        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string AuthCode = null;
                //验证输入
                var inputError = CheckAllInput();
                if (!string.IsNullOrWhiteSpace(inputError))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = inputError });
                    return;
                }
                // The account key follows the same precedence as Save: the archives number first,
                // then the medi code.
                var unitForPay = new THUnitAccount()
                {
                    _custom_type = _UnitAccount._custom_type,
                    _time = DateTime.Now,
                    _money = _Money,
                    _creater = User.GetUser()._user_id,
                    _remark = _Remark
                };
                //协议单位台账
                if (!string.IsNullOrWhiteSpace(_UnitAccount._archives_no))
                {
                    unitForPay._custom_acc = _UnitAccount._archives_no;
                }
                //中介台账
                else if (!string.IsNullOrWhiteSpace(_UnitAccount._medi_code))
                {
                    unitForPay._custom_acc = _UnitAccount._medi_code;
                }

                string res = "";

                decimal? total = 0;

                // CheckAllInput has already rejected a null amount, so the cast is safe here.
                // Math.Round uses banker's rounding to two places. For example, 12.345 becomes
                // 12.34 and 12.355 becomes 12.36.
                total = Convert.ToDecimal(Math.Round((decimal)_Money, 2));
                total = total;

                // Alipay is tested before WeChat. When neither flag is set, the method ends
                // without contacting any gateway.
                if (_IsAli)
                {
                    unitForPay._business_type = "YW-DWYSK-AliPay";
                    unitForPay._business_detail = "预收款-支付宝";
                    // Trim runs before the inner try. A null code therefore throws to the outer
                    // catch and shows up through RunWorkerCompleted rather than through the catch
                    // below.
                    AuthCode = AliAuthText.Trim();
                    try
                    {
                        res = HotelConnect.UnitAliF2FCollection(unitForPay, AuthCode, total);
                        //收款成功
                        if (res.StartsWith("收款成功") && res.EndsWith("元"))
                        {
                            // NoticeTxt is set before the balance update, and the balance update
                            // is the same first-match addition that Save performs.
                            NoticeTxt = Constants.SUCCESS;
                            if (!string.IsNullOrWhiteSpace(_UnitAccount._archives_no))
                            {
                                var unitlist =
                                    UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _archives_no = _UnitAccount._archives_no });
                                if (unitlist != null && unitlist.Count() > 0)
                                {
                                    var unit = unitlist.First();
                                    unit._balance = _Money + Convert.ToDecimal(unit._balance);
                                    UserConnect.UpdateorAddUProtocolUnit(unit, null);
                                }
                            }
                            else if (!string.IsNullOrWhiteSpace(_UnitAccount._medi_code))
                            {
                                var med = UserConnect.SearchUMedi(new TUMedi { _medi_code = _UnitAccount._medi_code });
                                if (med != null && med.Count() > 0)
                                {
                                    var tumedi = med.First();
                                    tumedi._balance = _Money + Convert.ToDecimal(tumedi._balance);
                                    UserConnect.UpdateorAddUMedi(tumedi, null);
                                }
                            }
                            // Dispatcher.Invoke is synchronous. The worker waits until printing
                            // and the close message have finished on the UI thread.
                            Application.Current.Dispatcher.Invoke((Action)(()=>{
                                //打印小票
                                if (IsAliPrint)
                                {
                                    //该收款对应的交易ID集合
                                    var IdList = new List<string>();
                                    // The reply is split on the full-width comma. Parts 1 and 2
                                    // each drop their first five characters, leaving the
                                    // transaction id and the flow number. For example, a part
                                    // "ABCDEtx99" gives "tx99". A reply with fewer than three
                                    // parts, or with shorter parts, throws here after the balance
                                    // has already been updated.
                                    var result = res.Split('，');

                                    var lenth1 = result[1].Length;
                                    var lenth2 = result[2].Length;
                                    var transactionId = result[1].Substring(5, lenth1 - 5);
                                    var mutualhotelFlowNo = result[2].Substring(5, lenth2 - 5);

                                    IdList.Add(transactionId);
                                    IdList.Add(mutualhotelFlowNo);

                                    // The list is [transactionId, flowNo]. Because _IsAli is true,
                                    // PrintBeforeReceivable shows the first as the transaction id.
                                    PrintBeforeReceivable(IdList);
                                }
                                // Sent whether or not a receipt was printed. Only recipients
                                // registered for BeforehandReceivablesWindow receive it.
                                Messenger.Default.Send<string, BeforehandReceivablesWindow>("BeforehandReceivablesClose");
                            }));
                            
                            
                        }
                        else
                        {
                            // The gateway's own text is shown, and the balance stays untouched.
                            NoticeTxt = res;
                        }
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Gateway and balance-update exceptions end here. The worker then
                        // completes without an error, so RunWorkerCompleted shows nothing more.
                        NoticeTxt = ex.Message;
                        return;
                    }
                }
                else if (_IsWXin)
                {
                    // Mirrors the Alipay branch, except that the auth code is trimmed inside the
                    // try and printing depends on IsWXinPrint.
                    unitForPay._business_type = "YW-DWYSK-WXinPay";
                    unitForPay._business_detail = "预收款-微信";
                    try
                    {
                        AuthCode = WXinAuthText.Trim();
                        // Takes the same rounded total and unitForPay as the Alipay call. Only the
                        // business type and detail differ.
                        res = HotelConnect.UnitWeChatMicroPayCollection(unitForPay, AuthCode,
                            total);
                        //收款成功
                        if (res.StartsWith("收款成功") && res.EndsWith("元"))
                        {
                            NoticeTxt = Constants.SUCCESS;
                            if (!string.IsNullOrWhiteSpace(_UnitAccount._archives_no))
                            {
                                var unitlist =
                                    UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _archives_no = _UnitAccount._archives_no });
                                if (unitlist != null && unitlist.Count() > 0)
                                {
                                    var unit = unitlist.First();
                                    unit._balance = _Money + Convert.ToDecimal(unit._balance);
                                    UserConnect.UpdateorAddUProtocolUnit(unit, null);
                                }
                            }
                            else if (!string.IsNullOrWhiteSpace(_UnitAccount._medi_code))
                            {
                                var med = UserConnect.SearchUMedi(new TUMedi { _medi_code = _UnitAccount._medi_code });
                                if (med != null && med.Count() > 0)
                                {
                                    var tumedi = med.First();
                                    tumedi._balance = _Money + Convert.ToDecimal(tumedi._balance);
                                    UserConnect.UpdateorAddUMedi(tumedi, null);
                                }
                            }
                            Application.Current.Dispatcher.Invoke((Action)(() =>
                            {
                                //打印小票
                                if (IsWXinPrint)
                                {
                                    //该收款对应的交易ID集合
                                    var IdList = new List<string>();
                                    // Parsed exactly like the Alipay reply: full-width comma, then
                                    // the first five characters of parts 1 and 2 are removed.
                                    var result = res.Split('，');

                                    var lenth1 = result[1].Length;
                                    var lenth2 = result[2].Length;
                                    var transactionId = result[1].Substring(5, lenth1 - 5);
                                    var mutualhotelFlowNo = result[2].Substring(5, lenth2 - 5);

                                    IdList.Add(transactionId);
                                    IdList.Add(mutualhotelFlowNo);

                                    PrintBeforeReceivable(IdList);
                                }
                                // Closes the window through the messenger even when IsWXinPrint is
                                // off.
                                Messenger.Default.Send<string, BeforehandReceivablesWindow>("BeforehandReceivablesClose");
                            }));
                            
                        }
                        else
                        {
                            NoticeTxt = res;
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
                // Rethrowing keeps the exception on the worker, so BackgroundWorker passes it to
                // RunWorkerCompleted.
                throw;
            }
            
        }
          
        #region 属性

        /// <summary>
        /// 客户类型用户账
        /// </summary>
        public UnitAccountModel _UnitAccount
        {
            get
            {
                // Created on first read, so callers never get null, even before an account is
                // assigned.
                if (unitaccount == null)
                {
                    unitaccount = new UnitAccountModel();
                }
                return unitaccount;
            }
            set
            {
                unitaccount = value; RaisePropertyChanged("_UnitAccount");
            }
        }

        /// <summary>
        /// 支票号
        /// </summary>
        public string _VoucherNo
        {
            get { return voucherno; }
            set { voucherno = value; RaisePropertyChanged("_VoucherNo"); }
        }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal? _Money
        {
            get { return money; }
            set { money = value; RaisePropertyChanged("_Money"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string _Remark
        {
            get { return remark; }
            set { remark = value; RaisePropertyChanged("_Remark"); }
        }

        /// <summary>
        /// 现金Click事件
        /// </summary>
        public bool _IsxjCheck
        {
            get { return isxjcheck; }
            set
            {
                isxjcheck = value;
                RaisePropertyChanged("_IsxjCheck");
                // Selecting an offline method only ever shows the confirm control. Clearing a flag
                // changes neither visibility nor the other flags, so exclusivity between the
                // methods depends on the view.
                if(_IsxjCheck)
                {
                    ConfirmVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 银行卡Click事件
        /// </summary>
        public bool _IsyhkCheck
        {
            get { return isyhkcheck; }
            set
            {
                isyhkcheck = value;
                RaisePropertyChanged("_IsyhkCheck");
                if (_IsyhkCheck)
                {
                    // Same rule as cash: true shows the confirm control, and false leaves it as it
                    // is.
                    ConfirmVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 支票Click事件
        /// </summary>
        public bool _IszpCheck
        {
            get { return iszpcheck; }
            set
            {
                iszpcheck = value;
                RaisePropertyChanged("_IszpCheck");
                if (_IszpCheck)
                {
                    // Selecting cheque also makes CheckAllInput require a voucher number.
                    ConfirmVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 是否使用支付宝打印小票
        /// </summary>
        public bool IsAliPrint { get { return _isAliPrint; } set { _isAliPrint = value; RaisePropertyChanged("IsAliPrint"); } }

        /// <summary>
        /// 是否使用微信打印小票
        /// </summary>
        public bool IsWXinPrint { get { return _isWXinPrint; } set { _isWXinPrint = value; RaisePropertyChanged("IsWXinPrint"); } }

        /// <summary>
        /// 是否使用支付宝收款
        /// </summary>
        public bool _IsAli
        {
            get { return _isAli; }
            set
            {
                _isAli = value; RaisePropertyChanged("_IsAli");
                // Selecting a scan method hides the confirm control and shows the scan prompt,
                // because the scan path goes through AliOrWxinButton_Click instead of Save.
                // Setting false leaves both as they are.
                if (_IsAli)
                {
                    ConfirmVisibility = Visibility.Hidden;
                    NoticeTxt = "请使用扫描枪扫码用户的条形码/二维码";
                }
            }
        }

        /// <summary>
        /// 是否使用微信收款
        /// </summary>
        public bool _IsWXin
        {
            get { return _isWXin; }
            set
            {
                _isWXin = value; RaisePropertyChanged("_IsWXin");
                // Same effect as the Alipay setter. A later selection of an offline method makes
                // the confirm control visible again, but the prompt text stays.
                if (_IsWXin)
                {
                    ConfirmVisibility = Visibility.Hidden;
                    NoticeTxt = "请使用扫描枪扫码用户的条形码/二维码";
                }
            }
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string NoticeTxt { get { return _noticeTxt; } set { _noticeTxt = value; RaisePropertyChanged("NoticeTxt"); } }

        /// <summary>
        /// 确定按钮是否隐藏
        /// </summary>
        public Visibility ConfirmVisibility { get { return _ConfirmVisibility; } set { _ConfirmVisibility = value; RaisePropertyChanged("ConfirmVisibility"); } }

        /// <summary>
        /// 支付宝授权码
        /// </summary>
        public string AliAuthText { get { return _aliAuthText; } set { _aliAuthText = value; RaisePropertyChanged("AliAuthText"); } }

        /// <summary>
        /// 微信授权码
        /// </summary>
        public string WXinAuthText { get { return _wxinAuthText; } set { _wxinAuthText = value; RaisePropertyChanged("WXinAuthText"); } }

        #endregion
    }
}
