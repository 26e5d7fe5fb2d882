/*
 * Backs a refund window for an order: the constructor stores the order summary, the caller's
 * pending account list and a mode flag, preloads cash-refund defaults and reads system constant
 * P-TK to set the receipt-printing default. Choosing Alipay or WeChat loads earlier payment rows
 * (guest rows, or unit account rows when the flag is "3"), subtracts what was already refunded and
 * fills AccountList, whose first row seeds RefundMoney and CanRefundMoney. SaveAccounts validates
 * the amount and then either records a cash refund or starts a BackgroundWorker that calls the
 * payment refund service. A cash refund is either added to AddAccountsList or UnitAddAccountsList,
 * or posted through HotelConnect.RefundHAccounts. After a successful third-party refund the worker
 * lowers the order's Zsk and Ye, may print a refund slip and sends a Close message to the window.
 */
using System.Windows;
using System.Windows.Input;
using Common;
using Common.Command;
using Common.ViewModelBase;
using CustomerManagement.Bussiness;
using GalaSoft.MvvmLight.Messaging;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using Common.Event;
using Model;

namespace Reception.ViewModel
{
    public class RefundManageVm : BaseViewModel
    {
        /// <summary>
        /// Rows fetched for the order by the latest Alipay or WeChat switch; both the payment
        /// filter and the already-refunded lookup read from it, and it is replaced on each switch.
        /// </summary>
        private ObservableCollection<RefundAccounts> AllAccounts;
        /// <summary>
        /// Set to the success text only by the background refund worker and not reset anywhere
        /// here, so it keeps that value for the rest of this instance's life.
        /// </summary>
        public string resu;
        /// <summary>
        /// Copy of the selected row, refreshed by every read of SelectAccountItems; the background
        /// worker reads this field, and the null check in SaveAccounts reads the property, which
        /// refreshes the field just before the worker starts.
        /// </summary>
        private RefundAccounts SelectRefundAccounts;
        /// <summary>
        /// Upper bound that SaveAccounts checks RefundMoney against; set by CashRefresh in cash
        /// mode and from the selected row in Alipay or WeChat mode.
        /// </summary>
        private decimal? CanRefundMoney;
        /// <summary>
        /// Amount sent to the payment service and printed on the slip; it is assigned only in
        /// SaveAccounts when IsAli or IsWXin is set.
        /// </summary>
        private decimal? ActualRefundMoney;
        /// <summary>
        /// Mode string compared against "1", "2", "3" and "#" to choose query sources, record
        /// targets and print headers.
        /// </summary>
        private string _flag;
        /// <summary>
        /// Passed by ref to the Alipay and WeChat refund calls, so whatever value the service
        /// writes back lands here.
        /// </summary>
        public long? id;
        /// <summary>
        /// The order summary and the account list are assigned before CashRefresh runs, because
        /// CashRefresh reads the order totals; IsCash is set to true so the window opens in cash
        /// mode.
        /// </summary>
        public RefundManageVm(AccountsOrder accountsorder, ObservableCollection<Accounts> accountlist, string flag)
        {
            this.AddAccountsList = accountlist;
            this.AccountsOrders = accountsorder;
            this._flag = flag;
            IsCash = true;
            CashRefresh();

            //查询是否默认打印发票
            var sysconstant = HotelConnect.SearchHSysConstant(new THSysConstant() {_code = "P-TK"}).FirstOrDefault();
          
            // If P-TK is missing, printing defaults to on. If the constant is present, only a
            // first value of "1" turns printing on and any other value turns it off.
            if (sysconstant != null)
            {
                if (sysconstant._first_value == "1")
                {
                    IsPrint = true;
                }
                else
                {
                    IsPrint = false;
                }
            }
            else
            {
                IsPrint = true;
            }
        }
        #region 现金退款

        /// <summary>
        /// Created on first read and reused afterwards; the same lazy pattern backs every command
        /// in this class.
        /// </summary>
        private RelayCommand _CashCommand;
        public ICommand CashCommand
        {
            get
            {
                return this._CashCommand ?? (this._CashCommand = new RelayCommand(param =>
                {
                    _CashCom();
                }));
            }
        }

        /// <summary>
        /// Returns to the compact cash layout: it hides the print option and both account lists,
        /// recomputes the cash defaults and clears any earlier status text. AccountList is left as
        /// it is.
        /// </summary>
        private void _CashCom()
        {
            IsPrintVisibility = Visibility.Collapsed;
            UnitVisibility = Visibility.Collapsed;
            AccountsVisibility = Visibility.Collapsed;
            CashRefresh();
            RefundResult = null;
        }

        #endregion

        #region 支付宝退款

        private RelayCommand _AliCommand;
        public ICommand AliCommand
        {
            get
            {
                return this._AliCommand ?? (this._AliCommand = new RelayCommand(param =>
                {
                    _AliCom();
                }));
            }
        }

        /// <summary>
        /// The window grows to 850 and AccountList is cleared first, so that pressing the button
        /// again does not duplicate rows. For non-"3" flags, payment rows are merged per customer
        /// account and earlier refunds are subtracted; only rows with a positive remainder are
        /// listed. The first listed row then sets the default amounts.
        /// </summary>
        private void _AliCom()
        {
            List<RefundAccounts> refaccountlist = new List<RefundAccounts>();
            IsPrintVisibility = Visibility.Visible;
            WinHeight = 850;
            AccountList.Clear();
            RefundResult = null;
            if (_flag == "3")
            {
                UnitVisibility = Visibility.Visible;
                _UnitAliCom();
            }
            else
            {
                AccountsVisibility = Visibility.Visible;
                // Rows are queried by relation code when GroupMark is "1" or a RelaCode exists;
                // otherwise they are queried by the order number alone.
                if (AccountsOrders.GroupMark == "1" || AccountsOrders.RelaCode != null)
                {
                    AllAccounts = HotelConnect.QueryConRoomTHAccounts(new THAccounts()
                    {
                        _rela_code = AccountsOrders.RelaCode,
                    });
                }
                else
                {
                    AllAccounts = HotelConnect.SearchRefundAccounts(new THAccounts()
                    {
                        _no = AccountsOrders._order_no,
                    });
                }
                // Flag "1" also accepts the "YW-JS-DJ-AliPay" type besides the two Alipay
                // constants; every other flag accepts only the two constants.
                if (_flag == "1")
                {
                    refaccountlist = AllAccounts.Where(p => p.ThAccount._business_type == Constants.YYXM_JS_SK_AliPay || p.ThAccount._business_type == Constants.YYXM_JS_YJ_AliPay || p.ThAccount._business_type == "YW-JS-DJ-AliPay").ToList();
                }
                else
                {
                    refaccountlist = AllAccounts.Where(p => p.ThAccount._business_type == Constants.YYXM_JS_SK_AliPay || p.ThAccount._business_type == Constants.YYXM_JS_YJ_AliPay).ToList();
                }
                //合并相同账号
                var combine = refaccountlist.GroupBy(x => x.ThAccount._custom_acc_no).Select(y => new CombinedPayments<THAccounts, decimal?>(y.FirstOrDefault().ThAccount, y.Sum(l => l.ThAccount._money))).Where(z => z.CanRefund > 0).ToList();
                // Before this loop, rows are grouped by _custom_acc_no. The first row of each
                // group stands for the group and carries the summed money, and groups whose sum is
                // not above zero are dropped. Example: rows of 100 and 50 on one account become a
                // single entry of 150.
                foreach (var item in combine)
                {
                    RefundAccounts aRefundAccounts = new RefundAccounts();
                    aRefundAccounts.ThAccount = item.ThAccount;
                    //查询记录
                    var accountcollection = AllAccounts.ToList().Where(x => x.ThAccount._rich_id == item.ThAccount._id).ToList();
                    //已退款金额
                    decimal? collectionMoney = 0;
                    // Earlier refunds are the rows whose _rich_id equals the representative row's
                    // _id, and their money is summed and subtracted. Example: a merged 150 with
                    // linked rows summing 40 leaves 110.00 refundable.
                    if (accountcollection.Any())
                    {
                        accountcollection.ForEach(x => collectionMoney += x.ThAccount._money);
                        aRefundAccounts.CanRefund = Convert.ToDecimal(Math.Round((decimal)(item.CanRefund - collectionMoney), 2));
                    }
                    else
                    {
                        // With no linked refund rows, the merged sum is kept as is, rounded to two
                        // decimals.
                        aRefundAccounts.CanRefund = item.CanRefund;
                        aRefundAccounts.CanRefund = Convert.ToDecimal(Math.Round((decimal)aRefundAccounts.CanRefund, 2));
                    }
                    // Rows with nothing left to refund are skipped, so a fully refunded account
                    // never shows in the list.
                    if (aRefundAccounts.CanRefund > 0)
                    {
                        //原订金金额
                        if (aRefundAccounts.ThAccount._business_detail.Contains("原订金:"))
                        {
                            // When the detail text holds the 原订金: marker, the second
                            // comma-separated field is parsed as a decimal after dropping its
                            // first four characters, which is the marker's length, and the result
                            // overwrites _money. Example: a field of 原订金:200 gives 200. CanRefund
                            // was already computed and keeps the merged value.
                            string[] eles = aRefundAccounts.ThAccount._business_detail.Split(new char[] { ',' });
                            int num = eles[1].Length;
                            string money = eles[1].Substring(4, num - 4);
                            aRefundAccounts.ThAccount._money = Convert.ToDecimal(money);
                        }
                        // For flags "1" and "2", the row's _no is replaced with the checkout order
                        // number, so the refund service receives that number.
                        if (_flag == "1" || _flag == "2")
                        {
                            aRefundAccounts.ThAccount._no = AccountsOrders.FCheckOutOrderNo;
                        }
                        AccountList.Add(aRefundAccounts);
                    }
                }
            }
            if (AccountList.Any())
            {
                // When both values exist, the default refund is the smaller of the row's CanRefund
                // and the order balance Ye. Example: CanRefund 300 with Ye 120 gives 120;
                // CanRefund 80 with Ye 120 gives 80. If Ye is null, CanRefund is used.
                SelectAccountItems = AccountList[0];
                RefundMoney = _SelectAccountItems.CanRefund >= AccountsOrders.Ye && _SelectAccountItems.CanRefund != null && AccountsOrders.Ye != null ? AccountsOrders.Ye : _SelectAccountItems.CanRefund;
                RefundMoney = Math.Round((decimal)RefundMoney, 2);
                CanRefundMoney = Math.Round((decimal)_SelectAccountItems.CanRefund, 2);
            }
            else
            {
                // With no refundable rows, the window shrinks back and both amounts become 0, so
                // SaveAccounts rejects a save with its "greater than 0" message.
                WinHeight = 277;
                UnitVisibility = Visibility.Collapsed;
                AccountsVisibility = Visibility.Collapsed;
                RefundMoney = 0;
                CanRefundMoney = RefundMoney;
            }
        }
        /// <summary>
        /// Unit account rows are queried by book code (_medi_code), customer account and the
        /// current user's hotel, and only the "YW-DWJS-SK-AliPay" type is kept. Unlike the guest
        /// path, these rows are not merged: each row's remainder is its own money minus the money
        /// of rows whose _rich_id matches its _id.
        /// </summary>
        private void _UnitAliCom()
        {
            List<RefundAccounts> refaccountlist = new List<RefundAccounts>();
            var acclist = HotelConnect.SelectUnitAccount(new THUnitAccount()
            {
                _account_book_code = AccountsOrders._medi_code,
                _custom_acc = AccountsOrders.CustomAccNo,
                _hotel_code = User.GetUser()._hotel_code,
            });
            var list = acclist.Where(x => x._UnitAccount._business_type == "YW-DWJS-SK-AliPay").ToList();
            foreach (var item in list)
            {
                RefundAccounts aRefundAccounts = new RefundAccounts();
                aRefundAccounts.ThUnitAccount = item._UnitAccount;
                refaccountlist.Add(aRefundAccounts);
            }
            foreach (var item in refaccountlist)
            {
                //查询记录
                var accountcollection = acclist.ToList().Where(x => x._UnitAccount._rich_id == item.ThUnitAccount._id).ToList();
                //已退款金额
                decimal? collectionMoney = 0;
                if (accountcollection.Any())
                {
                    accountcollection.ForEach(x => collectionMoney += x._UnitAccount._money);
                    // Example: a unit payment of 500 with linked rows summing 200 leaves 300.00.
                    item.CanRefund = item.ThUnitAccount._money - collectionMoney;
                    item.CanRefund = Math.Round((decimal) item.CanRefund, 2);
                }
                else
                {
                    // This first assignment is replaced at once by the rounded value on the next
                    // line.
                    item.CanRefund = item.ThUnitAccount._money;
                    item.CanRefund = Math.Round((decimal) item.ThUnitAccount._money, 2);
                }
                // Only rows with a positive remainder are added; the caller then checks
                // AccountList to set the defaults or collapse the window.
                if (item.CanRefund > 0)
                {
                    AccountList.Add(item);
                }
            }
        }

        #endregion

        #region 微信退款
        private RelayCommand _WXinCommand;
        public ICommand WXinCommand
        {
            get
            {
                return this._WXinCommand ?? (this._WXinCommand = new RelayCommand(param =>
                {
                    _WXinCom();
                }));
            }
        }

        /// <summary>
        /// Follows the same steps and layout changes as _AliCom, but keeps WeChat business types,
        /// so the two methods must be changed together to keep them in step.
        /// </summary>
        private void _WXinCom()
        {
            List<RefundAccounts> refaccountlist = new List<RefundAccounts>();
            IsPrintVisibility = Visibility.Visible;
            WinHeight = 850;
            AccountList.Clear();
            RefundResult = null;
            if (_flag == "3")
            {
                UnitVisibility = Visibility.Visible;
                _UnitWXinCom();
            }
            else
            {
                AccountsVisibility = Visibility.Visible;
                if (AccountsOrders.GroupMark == "1" || AccountsOrders.RelaCode != null)
                {
                    AllAccounts = HotelConnect.QueryConRoomTHAccounts(new THAccounts()
                    {
                        _rela_code = AccountsOrders.RelaCode,
                    });
                }
                else
                {
                    AllAccounts = HotelConnect.SearchRefundAccounts(new THAccounts()
                    {
                        _no = AccountsOrders._order_no,
                    });
                }
                if (_flag == "1")
                {
                    // Flag "1" also accepts "YW-JS-DJ-WXinPay" besides the two WeChat constants.
                    refaccountlist = AllAccounts.Where(p => p.ThAccount._business_type == Constants.YYXM_JS_SK_WXinPay || p.ThAccount._business_type == Constants.YYXM_JS_YJ_WXinPay || p.ThAccount._business_type == "YW-JS-DJ-WXinPay").ToList();
                }
                else
                {
                    refaccountlist = AllAccounts.Where(p => p.ThAccount._business_type == Constants.YYXM_JS_SK_WXinPay || p.ThAccount._business_type == Constants.YYXM_JS_YJ_WXinPay).ToList();
                }
                //合并相同账号
                var combine = refaccountlist.GroupBy(x => x.ThAccount._custom_acc_no).Select(y => new CombinedPayments<THAccounts, decimal?>(y.FirstOrDefault().ThAccount, y.Sum(l => l.ThAccount._money))).Where(z => z.CanRefund > 0).ToList();
                // Rows were merged per _custom_acc_no with summed money; earlier refunds are then
                // found by _rich_id on the representative row, as in the Alipay path.
                foreach (var item in combine)
                {
                    RefundAccounts aRefundAccounts = new RefundAccounts();
                    aRefundAccounts.ThAccount = item.ThAccount;
                    //查询记录
                    var accountcollection = AllAccounts.ToList().Where(x => x.ThAccount._rich_id == item.ThAccount._id).ToList();
                    //已退款金额
                    decimal? collectionMoney = 0;
                    if (accountcollection.Any())
                    {
                        accountcollection.ForEach(x => collectionMoney += x.ThAccount._money);
                        aRefundAccounts.CanRefund = Convert.ToDecimal(Math.Round((decimal)(item.CanRefund - collectionMoney), 2));
                    }
                    else
                    {
                        aRefundAccounts.CanRefund = item.CanRefund;
                        aRefundAccounts.CanRefund = Convert.ToDecimal(Math.Round((decimal)aRefundAccounts.CanRefund, 2));
                    }
                    if (aRefundAccounts.CanRefund > 0)
                    {
                        //原订金金额
                        if (aRefundAccounts.ThAccount._business_detail.Contains("原订金:"))
                        {
                            // Same marker parsing as the Alipay path: the second comma field,
                            // minus its first four characters, becomes the displayed _money.
                            string[] eles = aRefundAccounts.ThAccount._business_detail.Split(new char[] { ',' });
                            int num = eles[1].Length;
                            string money = eles[1].Substring(4, num - 4);
                            aRefundAccounts.ThAccount._money = Convert.ToDecimal(money);
                        }
                        if (_flag == "1" || _flag == "2")
                        {
                            aRefundAccounts.ThAccount._no = AccountsOrders.FCheckOutOrderNo;
                        }
                        AccountList.Add(aRefundAccounts);
                    }
                }
            }
            if (AccountList.Any())
            {
                // Seeds the default amount with the smaller of CanRefund and Ye, exactly as the
                // Alipay path does.
                SelectAccountItems = AccountList[0];
                RefundMoney = _SelectAccountItems.CanRefund >= AccountsOrders.Ye && _SelectAccountItems.CanRefund != null && AccountsOrders.Ye != null ? AccountsOrders.Ye : _SelectAccountItems.CanRefund;
                RefundMoney = Math.Round((decimal)RefundMoney, 2);
                CanRefundMoney = Math.Round((decimal)_SelectAccountItems.CanRefund, 2);
            }
            else
            {
                WinHeight = 277;
                UnitVisibility = Visibility.Collapsed;
                AccountsVisibility = Visibility.Collapsed;
                RefundMoney = 0;
                CanRefundMoney = RefundMoney;
            }
        }

        /// <summary>
        /// Unit-account WeChat lookup: it keeps rows of type "YW-DWJS-SK-WeChatPay" and nets out
        /// the rows linked to each one by _rich_id.
        /// </summary>
        private void _UnitWXinCom()
        {
            ObservableCollection<RefundAccounts> refaccountlist = new ObservableCollection<RefundAccounts>();
            var acclist = HotelConnect.SelectUnitAccount(new THUnitAccount()
            {
                _account_book_code = AccountsOrders._medi_code,
                _custom_acc = AccountsOrders.CustomAccNo,
                _hotel_code = User.GetUser()._hotel_code,
            });

            // Each matching row becomes its own candidate; no merging by account happens for unit
            // rows.
            var list = acclist.Where(x => x._UnitAccount._business_type == "YW-DWJS-SK-WeChatPay").ToList();
            foreach (var item in list)
            {
                RefundAccounts aRefundAccounts = new RefundAccounts();
                aRefundAccounts.ThUnitAccount = item._UnitAccount;
                refaccountlist.Add(aRefundAccounts);
            }
            foreach (var item in refaccountlist)
            {
                //查询记录
                var accountcollection = acclist.ToList().Where(x => x._UnitAccount._rich_id == item.ThUnitAccount._id).ToList();
                //已退款金额
                decimal? collectionMoney = 0;
                if (accountcollection.Any())
                {
                    accountcollection.ForEach(x => collectionMoney += x._UnitAccount._money);
                    item.CanRefund = item.ThUnitAccount._money - collectionMoney;
                    item.CanRefund = Math.Round((decimal)item.CanRefund, 2);
                }
                else
                {
                    item.CanRefund = item.ThUnitAccount._money;
                    item.CanRefund = Math.Round((decimal)item.ThUnitAccount._money, 2);
                }
                // Rows with a zero or negative remainder are left out of AccountList.
                if (item.CanRefund > 0)
                {
                    AccountList.Add(item);
                }
            }
        }
        #endregion

        #region 取消
        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                return this._CancelCommand ?? (this._CancelCommand = new RelayCommand(param =>
                {
                    _CancelCom();
                }));
            }
        }
        /// <summary>
        /// MVVM Light delivers this string only to recipients of type RefundManageWindow. The
        /// success paths below send the same message.
        /// </summary>
        private void _CancelCom()
        {
            Messenger.Default.Send<string, AccountsProcessView.RefundManageWindow>("Close");
        }
        #endregion

        /// <summary>
        /// Returns false on any failed validation or a failed posting. For cash with flags "1", "2"
        /// or "3", nothing is posted here: an entry is added to an in-memory list and the order
        /// totals drop. For other cash flags, the refund is posted and the window closes on
        /// success. For Alipay or WeChat, true only means the worker has started; the outcome
        /// appears later in RefundResult.
        /// </summary>
        public bool SaveAccounts()
        {
            #region 验证
            // A null, zero or negative amount is refused before any record is built.
            if (RefundMoney == null || RefundMoney <= 0)
            {
                CustomShowMessage.ShowMessage?.Invoke(null, new EventHandlerArgs { Message = "可退金额要大于0" });
                return false;
            }
            // Example: CanRefundMoney 100 with RefundMoney 120 is refused with the
            // insufficient-balance message.
            if (CanRefundMoney < RefundMoney)
            {
                CustomShowMessage.ShowMessage?.Invoke(null, new EventHandlerArgs { Message = "余额不足,不允许退款!" });
                return false;
            }
            // Math.Round on decimal rounds half to even by default, so 1.005 becomes 1.00.
            RefundMoney = Math.Round((decimal)RefundMoney, 2);
            // ActualRefundMoney is fixed here for the worker and the slip. Reading
            // SelectAccountItems in the null check also refreshes SelectRefundAccounts and
            // re-derives RefundMoney from the selected row, so the line after it writes back the
            // validated amount.
            if (IsAli || IsWXin)
            {
                ActualRefundMoney = RefundMoney;
                if (SelectAccountItems == null)
                {
                    CustomShowMessage.ShowMessage?.Invoke(null, new EventHandlerArgs { Message = "选中项不能为空!" });
                    return false;
                }
                RefundMoney = ActualRefundMoney;
            }
            #endregion

            #region 赋值
            string state = "";
            string code = "";
            string name = "";
            // The shift number is fetched once per save and stamped as _class_no on the cash
            // records built below.
            string classNo = HotelConnect.SearchHShiftNo();
            string aSave = "";
            if (IsCash)
            {
              
                #region 现金退款处理
                // For flags "1" and "2", the refund is inserted at index 0 of the caller's
                // collection, the same instance the constructor stored. Its business name comes
                // from the settlement whose code equals the refund type.
                if (_flag == "1" || _flag == "2")
                {
                    state = Constants.YYXM_JS_TK_XJ;
                    name = "现金退款";
                    code = Constants.ZFFS_XJ;
                    var ntype = HotelConnect.SearchHSettlement(new THSettlement() {_code = state}).FirstOrDefault();
                    string paytype = ntype._name;
                    string PayName = Constants.ZFFS_XJ_Name;
                    AddAccountsList.Insert(0, new Accounts
                    {
                        _money = RefundMoney,
                        _no = AccountsOrders.FCheckOutOrderNo,
                        _room_no = AccountsOrders._room_no,
                        _business_type = state,
                        _business_detail = name,
                        _payment_method = code,
                        _remark = Remark,
                        _creater = User.GetUser()._user_id,
                        BusinessName = paytype,
                        _class_no = classNo,
                        _room_code = AccountsOrders._room_code,
                        PayName = PayName,
                        _archives_no = AccountsOrders._archives_no,
                        _num = 1
                    });
                    // ?? 0 turns a null total into 0 before rounding. Example: Ye 200 with a
                    // refund of 50 becomes 150.00.
                    AccountsOrders.Zsk = Math.Round((AccountsOrders.Zsk - RefundMoney) ?? 0, 2);
                    AccountsOrders.Ye = Math.Round((AccountsOrders.Ye - RefundMoney) ?? 0, 2);
                    AccountsOrders.IsVerifyPassword = true;
                    return true;
                }
                // For flag "3", the cash refund goes to UnitAddAccountsList instead and is linked
                // to the order through _rich_id.
                if (_flag == "3")
                {
                    state = "YW-DWJS-TK-XJ";
                    name = "现金退款";
                    code = Constants.ZFFS_XJ;
                    var ntype = HotelConnect.SearchHSettlement(new THSettlement()
                    {
                        _code = state
                    }).FirstOrDefault();
                    string paytype = ntype._name;
                    string PayName = Constants.ZFFS_XJ_Name;
                    UnitAddAccountsList.Insert(0, new THUnitAccount
                    {
                        _business_type = state,
                        _business_detail = name,
                        _money = RefundMoney,
                        _class_no = classNo,
                        _remark = "现金退款",
                        _rich_id = AccountsOrders._id,
                    });
                    AccountsOrders.Zsk = Math.Round((AccountsOrders.Zsk - RefundMoney) ?? 0, 2);
                    AccountsOrders.Ye = Math.Round((AccountsOrders.Ye - RefundMoney) ?? 0, 2);
                    AccountsOrders.IsVerifyPassword = true;
                    return true;
                }
                // Any other flag posts the refund immediately; _no uses the order number and falls
                // back to RelaCode when the order number is null.
                state = Constants.YYXM_JS_TK_XJ;
                name = "现金退款";
                code = Constants.ZFFS_XJ;
                
                //可退款金额! 扣减押金
                var aTHAccounts = new THAccounts
                {
                    _money = RefundMoney,
                    _no = AccountsOrders._order_no ?? AccountsOrders.RelaCode,
                    _room_no = AccountsOrders._room_no,
                    _business_type = state,
                    _business_detail = name,
                    _class_no = classNo,
                    _payment_method = code,
                    _remark = Remark,
                    _archives_no = AccountsOrders._archives_no,
                    _creater = User.GetUser()._user_id,
                    _num = 1,
                };
                aSave = HotelConnect.RefundHAccounts(aTHAccounts);
                #endregion

                // The server reply is shown whether it succeeded or not; only an exact match with
                // Constants.SUCCESS updates the totals and closes the window.
                CustomShowMessage.ShowMessage?.Invoke(null, new EventHandlerArgs{Message = aSave});
                if (aSave.Equals(Constants.SUCCESS))
                {
                    AccountsOrders.Zsk = Math.Round((AccountsOrders.Zsk - RefundMoney) ?? 0, 2);
                    AccountsOrders.Ye = Math.Round((AccountsOrders.Ye - RefundMoney) ?? 0, 2);
                    AccountsOrders.IsVerifyPassword = true;
                    CancelCommand.Execute(null);
                    return true;
                }
                return false;
            }

            #endregion

            #region 三方退款

            else
            {
                // Both branches wire the same handlers; the worker itself checks IsAli and IsWXin
                // again to pick the service. The waiting text stays in RefundResult until the
                // worker replaces it.
                if (IsAli)
                {
                    RefundResult = "退款中，请稍等。。。";
                    var asyncBackgroundWorkerAli = new BackgroundWorker();

                    asyncBackgroundWorkerAli.DoWork += OnBackgroundWorkerDoWork;
                    asyncBackgroundWorkerAli.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompleted;
                    asyncBackgroundWorkerAli.RunWorkerAsync();
                }
                else if (IsWXin)
                {
                    RefundResult = "退款中，请稍等。。。";
                    var asyncBackgroundWorkerWXin = new BackgroundWorker();

                    asyncBackgroundWorkerWXin.DoWork += OnBackgroundWorkerDoWork;
                    asyncBackgroundWorkerWXin.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompleted;
                    asyncBackgroundWorkerWXin.RunWorkerAsync();
                }
                return true;
            }
            #endregion
        }

        /// <summary>
        /// 现金退款默认变量 
        /// </summary>
        private void CashRefresh()
        {
            // CanRefundMoney starts as Xj + Yhk + WxPAY + ZfbPay. Constant Y-YH with first value
            // "0" removes Yhk, and Y-WXZFB-TX with "0" removes WxPAY and ZfbPay. Example: Xj 100,
            // Yhk 50, WxPAY 30 and ZfbPay 20 give 200, or 150 when Y-YH is "0".
            WinHeight = 277;
            var aTHSysConstantYH = HotelConnect.SearchHSysConstant(new THSysConstant() { _code = "Y-YH" }).FirstOrDefault();
            var aTHSysConstantTX = HotelConnect.SearchHSysConstant(new THSysConstant() { _code = "Y-WXZFB-TX" }).FirstOrDefault();
            // The default refund is Ye only when Ye is positive; a null, zero or negative Ye gives
            // 0.
            decimal? defaultRefundMoney = AccountsOrders.Ye > 0 ? AccountsOrders.Ye : 0;
            CanRefundMoney = (AccountsOrders.Xj ?? 0) + ((AccountsOrders.Yhk ?? 0) + AccountsOrders.WxPAY + AccountsOrders.ZfbPay);
            RefundMoney = defaultRefundMoney;
            if (aTHSysConstantYH != null && aTHSysConstantYH._first_value == "0")
            {
                CanRefundMoney = (CanRefundMoney - (AccountsOrders.Yhk ?? 0)) ?? 0;
            }
            if (aTHSysConstantTX != null && aTHSysConstantTX._first_value == "0")
            {
                CanRefundMoney = CanRefundMoney - AccountsOrders.WxPAY - AccountsOrders.ZfbPay;
            }
            RefundMoney = RefundMoney >= defaultRefundMoney && RefundMoney != null && defaultRefundMoney != null ? RefundMoney : defaultRefundMoney;
            // Both amounts are rounded to two decimals, and these values are what the cash form
            // shows.
            RefundMoney = Math.Round((decimal)RefundMoney, 2);
            CanRefundMoney = Math.Round((decimal)CanRefundMoney, 2);
        }
        /// <summary>
        /// 三方退款异步返回事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BackgroundWorker raises this event on the context that started it. The handlers are
            // detached so the worker object holds no references to this view model. Exceptions
            // that escape DoWork are rethrown here, including ones rethrown from its
            // Dispatcher.Invoke calls.
            var backgroundWorker = sender as BackgroundWorker;
            backgroundWorker.DoWork -= OnBackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompleted;
            if (e.Error != null)
            {
                throw e.Error;
            }
        }
        /// <summary>
        /// 三方退款异步任务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread. Popups, Messenger sends, printing and the Close message are
            // marshalled through Dispatcher.Invoke, while RefundResult, resu and the order totals
            // are set directly from this thread.
            var msg = "";
            if (IsAli)
            {
                try
                {
                    // For flag "3", the unit row is wrapped in a new THAccounts through
                    // _hUnitAccount, so the same refund call can carry it. This replaces ThAccount
                    // on the selected row object.
                    if (_flag == "3")
                    {
                        SelectRefundAccounts.ThAccount = new THAccounts();
                        SelectRefundAccounts.ThAccount._hUnitAccount = SelectRefundAccounts.ThUnitAccount;
                    }
                    msg = HotelConnect.AliPayRefund(SelectRefundAccounts.ThAccount, (decimal)ActualRefundMoney, Remark, ref id);

                }
                catch (Exception ex)
                {
                    // A thrown service error is shown in a popup and then, failing the success
                    // test below, also becomes RefundResult.
                    msg = ex.Message;
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CustomShowMessage.ShowMessage?.Invoke(null, new EventHandlerArgs { Message = msg });
                    }));
                }

                // Success is recognised only by the reply's wording: it must start with 退款成功 and
                // end with 元. Any other reply is shown as is in RefundResult.
                if (msg.StartsWith("退款成功") && msg.EndsWith("元"))
                {
                    //插入统计业务表
                    if (_flag == "3")
                    {
                        // For flag "3", a unit refund record is queued with the refunded amount
                        // and linked by _rich_id to the original unit payment row.
                        UnitAddAccountsList.Insert(0, new THUnitAccount
                        {
                            _id = 0,
                            _business_type = "YW-DWJS-TK-AliPay",
                            _business_detail = "支付宝退款",
                            _money = RefundMoney,
                            _remark = Remark,
                            _rich_id = SelectRefundAccounts.ThUnitAccount._id,
                        });
                    }
                    RefundResult = "退款成功！";
                    resu = "退款成功！";
                    AccountsOrders.Zsk = Math.Round((AccountsOrders.Zsk - RefundMoney) ?? 0, 2);
                    AccountsOrders.Ye = Math.Round((AccountsOrders.Ye - RefundMoney) ?? 0, 2);
                    // For flag "#", a balance status goes out under the token "AliOrWXinResult":
                    // 账务已平 when Ye reaches exactly 0, otherwise 账务未平.
                    if (_flag.Equals("#"))
                    {
                        var result = AccountsOrders.Ye == 0 ? "账务已平" : "账务未平";
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            Messenger.Default.Send(result, (object)"AliOrWXinResult");
                        }));
                    }
                    AccountsOrders.IsVerifyPassword = true;
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (IsPrint)
                        {
                            // The reply is split on the full-width comma. Fields 1 and 2, each
                            // without their first five characters, become the numbers passed to
                            // PrintRefund. A reply with fewer than three fields throws here, on
                            // the dispatcher thread.
                            string[] eles = msg.Split(new char[] { '，' });
                            int num = eles[1].Length;
                            int num2 = eles[2].Length;
                            string payno = eles[1].Substring(5, num - 5);
                            string refundno = eles[2].Substring(5, num2 - 5);
                            PrintRefund(payno, refundno);
                        }
                        Messenger.Default.Send<string, AccountsProcessView.RefundManageWindow>("Close");
                    }));
                }
                else
                    RefundResult = msg;
            }
            else if (IsWXin)
            {
                try
                {
                    if (_flag == "3")
                    {
                        SelectRefundAccounts.ThAccount = new THAccounts();
                        SelectRefundAccounts.ThAccount._hUnitAccount = SelectRefundAccounts.ThUnitAccount;
                    }
                    msg = HotelConnect.WeChatPayRefund(SelectRefundAccounts.ThAccount, (decimal)ActualRefundMoney, Remark, ref id);

                }
                catch (Exception ex)
                {
                    msg = ex.Message;
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CustomShowMessage.ShowMessage?.Invoke(null, new EventHandlerArgs { Message = msg });
                    }));
                }
                // Same success test as the Alipay branch; the rest mirrors it with WeChat record
                // types, and the unit record is queued after the status text is set.
                if (msg.StartsWith("退款成功") && msg.EndsWith("元"))
                {
                    RefundResult = "退款成功！";
                    resu = "退款成功！";
                    if (_flag == "3")
                    {
                        // The unit WeChat refund record takes its money from RefundMoney, which
                        // SaveAccounts set to the validated amount.
                        UnitAddAccountsList.Insert(0, new THUnitAccount
                        {
                            _id = 0,
                            _business_type = "YW-DWJS-TK-WeChatPay",
                            _business_detail = "微信退款",
                            _money = RefundMoney,
                            _remark = Remark,
                            _rich_id = SelectRefundAccounts.ThUnitAccount._id,
                        });
                    }
                    
                    AccountsOrders.Zsk = Math.Round((AccountsOrders.Zsk - RefundMoney) ?? 0, 2);
                    AccountsOrders.Ye = Math.Round((AccountsOrders.Ye - RefundMoney) ?? 0, 2);

                    // Sends the same two status strings as the Alipay branch, chosen by whether Ye
                    // is now exactly 0.
                    if (_flag.Equals("#"))
                    {
                        if (AccountsOrders.Ye == 0)
                        {
                            //账务已平
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                Messenger.Default.Send("账务已平", (object)"AliOrWXinResult");
                            }));
                        }
                        else
                        {
                            //账务未平
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                Messenger.Default.Send("账务未平", (object)"AliOrWXinResult");
                            }));
                        }
                    }

                    AccountsOrders.IsVerifyPassword = true;
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (IsPrint)
                        {
                            // Parses the payment and refund numbers from the reply the same way as
                            // the Alipay branch before printing.
                            string[] eles = msg.Split(new char[] { '，' });
                            int num = eles[1].Length;
                            int num2 = eles[2].Length;
                            string payno = eles[1].Substring(5, num - 5);
                            string refundno = eles[2].Substring(5, num2 - 5);
                            PrintRefund(payno, refundno);
                        }
                        Messenger.Default.Send<string, AccountsProcessView.RefundManageWindow>("Close");
                    }));
                }
                else
                    RefundResult = msg;
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="payno">退款流水号</param>
        /// <param name="refundno">退款订单号</param>
        private void PrintRefund(string payno, string refundno)
        {
            // The header type and lookup key depend on the flag. The default is 2 with RelaCode;
            // flag "1" uses 1 with the order number. Flag "3" uses 4 with CustomAccNo, and
            // DayNight 0 or 1 picks code DWTKD or ZJTKD. Example: flag "3" with DayNight 2 keeps
            // header 2 and RelaCode.
            var headtype = 2;
            string bookcode = AccountsOrders.RelaCode;
            string code = null;
            if (_flag == "1")
            {
                headtype = 1;
                bookcode = AccountsOrders._order_no;
            }
            else if (_flag == "3")
            {
                if (AccountsOrders.DayNight == 0)
                {
                    headtype = 4;
                    bookcode = AccountsOrders.CustomAccNo;
                    code = "DWTKD";
                }
                else if (AccountsOrders.DayNight == 1)
                {
                    headtype = 4;
                    bookcode = AccountsOrders.CustomAccNo;
                    code = "ZJTKD";
                }
            }
            // The print model is built from the service data source and then overwritten with this
            // refund's remark, numbers, amount and method.
            var modelS = HotelConnect.GetRefundDataSource(bookcode, AccountsOrders._hotelcode, code, headtype, 0, false);
            modelS.Remark = Remark;
            modelS.CollectionId = payno;
            modelS.RefundId = refundno;
            // The amount reads as the number followed by its Chinese text form from MoneyToString;
            // .Value needs ActualRefundMoney, which SaveAccounts sets before the worker starts.
            modelS.Money = ActualRefundMoney.Value.ToString() + MoneyToString.GetCnString(ActualRefundMoney.Value.ToString());
            modelS.PayWay = IsAli ? "支付宝退款" : "微信退款";
            // Both callers invoke this method only inside an IsPrint check, so CanPrint is set to
            // 1 on those calls.
            if (IsPrint)
            {
                modelS.CanPrint = 1;
            }
            CommonPrintNew.Print(modelS, new RefundRenderer());
        }

        #region 属性绑定

        /// <summary>
        /// 退款方式 现金勾选
        /// </summary>
        private bool _isCash;

        /// <summary>
        /// Setting one payment method flag does not clear the others; SaveAccounts checks IsCash
        /// first, then IsAli, then IsWXin.
        /// </summary>
        public bool IsCash
        {
            get { return _isCash; }
            set
            {
                _isCash = value;
                RaisePropertyChanged("IsCash");
            }
        }

        /// <summary>
        /// 退款方式 支付宝勾选
        /// </summary>
        private bool _isAli;

        public bool IsAli
        {
            get { return _isAli; }
            set
            {
                _isAli = value;
                RaisePropertyChanged("IsAli");
            }
        }

        /// <summary>
        /// 退款方式 微信勾选
        /// </summary>
        private bool _isWXin;

        public bool IsWXin
        {
            get { return _isWXin; }
            set
            {
                _isWXin = value;
                RaisePropertyChanged("IsWXin");
            }
        }

        /// <summary>
        /// 退款结果
        /// </summary>
        private string _RefundResult;

        /// <summary>
        /// Shows the waiting text, the success text or the service reply; the mode commands reset
        /// it to null.
        /// </summary>
        public string RefundResult
        {
            get { return _RefundResult; }
            set
            {
                _RefundResult = value;
                RaisePropertyChanged("RefundResult");
            }
        }

        /// <summary>
        /// 实退金额
        /// </summary>
        private decimal? _refundMoney;

        /// <summary>
        /// Bound and editable, but every read of SelectAccountItems overwrites it with the smaller
        /// of the row's CanRefund and Ye.
        /// </summary>
        public decimal? RefundMoney
        {
            get { return _refundMoney; }
            set
            {
                _refundMoney = value;
                RaisePropertyChanged("RefundMoney");
            }
        }

        /// <summary>
        /// 主窗口高度控制
        /// </summary>
        private double? _WinHeight = 277;

        /// <summary>
        /// Starts at 277, the compact cash layout; the Alipay and WeChat switches raise it to 850
        /// when they show the account list.
        /// </summary>
        public double? WinHeight
        {
            get { return _WinHeight; }
            set
            {
                _WinHeight = value;
                RaisePropertyChanged("WinHeight");
            }
        }
        /// <summary>
        /// 缓存带入金额流水list
        /// </summary>
        private ObservableCollection<Accounts> _AddAccountsList = new ObservableCollection<Accounts>();

        /// <summary>
        /// Holds the collection passed to the constructor; cash refunds for flags "1" and "2" are
        /// inserted at its front.
        /// </summary>
        public ObservableCollection<Accounts> AddAccountsList
        {
            get { return _AddAccountsList; }
            set
            {
                _AddAccountsList = value;
                RaisePropertyChanged("AddAccountsList");
            }
        }

        /// <summary>
        /// 退款备注
        /// </summary>
        private string _remark;

        public string Remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
                RaisePropertyChanged("Remark");
            }
        }

        /// <summary>
        /// 订单状态的实体
        /// </summary>
        private AccountsOrder _accountsOrders;

        /// <summary>
        /// A missing order is replaced by an empty AccountsOrder on first read, so code reading the
        /// order totals never gets null from this property.
        /// </summary>
        public AccountsOrder AccountsOrders
        {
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
                RaisePropertyChanged("AccountsOrders");
            }
        }

        /// <summary>
        /// 已选订单信息界面的可见与不可见
        /// </summary>
        private Visibility _accountsVisibility = Visibility.Collapsed;

        /// <summary>
        /// Shown for the guest payment list; collapsed again in cash mode or when no rows qualify.
        /// </summary>
        public Visibility AccountsVisibility
        {
            get { return _accountsVisibility; }
            set
            {
                _accountsVisibility = value;
                RaisePropertyChanged("AccountsVisibility");
            }
        }
        /// <summary>
        /// 已选单位订单信息界面的可见与不可见
        /// </summary>
        private Visibility _unitVisibility = Visibility.Collapsed;

        /// <summary>
        /// Shown for the unit payment list when the flag is "3".
        /// </summary>
        public Visibility UnitVisibility
        {
            get { return _unitVisibility; }
            set
            {
                _unitVisibility = value;
                RaisePropertyChanged("UnitVisibility");
            }
        }

        /// <summary>
        /// 是否打印按钮显示
        /// </summary>
        private Visibility _isPrintVisibility = Visibility.Collapsed;

        /// <summary>
        /// Lets the print choice appear only in Alipay and WeChat modes, since only those paths
        /// print a slip.
        /// </summary>
        public Visibility IsPrintVisibility
        {
            get { return _isPrintVisibility; }
            set
            {
                _isPrintVisibility = value;
                RaisePropertyChanged("IsPrintVisibility");
            }
        }

        /// <summary>
        /// 是否打印小票
        /// </summary>
        private bool _isPrint;

        /// <summary>
        /// Defaults from constant P-TK in the constructor; the worker checks it before printing.
        /// </summary>
        public bool IsPrint
        {
            get { return _isPrint; }
            set
            {
                _isPrint = value;
                RaisePropertyChanged("IsPrint");
            }
        }

        /// <summary>
        /// 退款账号明细
        /// </summary>
        private ObservableCollection<RefundAccounts> _AccountList;

        /// <summary>
        /// Created on first read, so the switches can call Clear and Add without a null check.
        /// </summary>
        public ObservableCollection<RefundAccounts> AccountList
        {
            get { return _AccountList ?? (_AccountList = new ObservableCollection<RefundAccounts>()); }
            set
            {
                _AccountList = value;
                RaisePropertyChanged("AccountList");
            }
        }

        /// <summary>
        /// 用于选中明细的
        /// </summary>
        private RefundAccounts _SelectAccountItems;

        public RefundAccounts SelectAccountItems
        {
            get
            {
                // Each read has side effects: for a row with a CanRefund value, RefundMoney
                // becomes the smaller of CanRefund and Ye, and CanRefundMoney becomes the row's
                // CanRefund, both rounded. The read also copies the row into SelectRefundAccounts.
                if (_SelectAccountItems != null)
                {
                    if (_SelectAccountItems.CanRefund != null)
                    {
                        RefundMoney = _SelectAccountItems.CanRefund >= AccountsOrders.Ye && _SelectAccountItems.CanRefund != null && AccountsOrders.Ye != null ? AccountsOrders.Ye : _SelectAccountItems.CanRefund;
                        RefundMoney = Math.Round((decimal)RefundMoney, 2);
                        CanRefundMoney = Math.Round((decimal)_SelectAccountItems.CanRefund, 2);
                    }
                }
                SelectRefundAccounts = _SelectAccountItems;
                return _SelectAccountItems;
            }
            set
            {
                _SelectAccountItems = value;
                RaisePropertyChanged("SelectAccountItems");
            }
        }

        #endregion

        /// <summary>
        /// Backing store for UnitAddAccountsList. Because it is public, it can be replaced without
        /// raising a change notice.
        /// </summary>
        public ObservableCollection<THUnitAccount> _addUnitAccounts;
        /// <summary>
        /// Created on first read; cash and third-party refunds for flag "3" are inserted at its
        /// front.
        /// </summary>
        public ObservableCollection<THUnitAccount> UnitAddAccountsList
        {
            get { return _addUnitAccounts ?? (_addUnitAccounts = new ObservableCollection<THUnitAccount>()); }
            set
            {
                _addUnitAccounts = value;
                RaisePropertyChanged("UnitAddAccountsList");
            }
        }
    }
}
