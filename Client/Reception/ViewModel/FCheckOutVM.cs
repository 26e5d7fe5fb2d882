/*
 * Reopens a settled order for a reverse checkout and saves the entries added during it against a
 * linked order record. The constructor finds or creates that linked record in fCheckOrderRela. It
 * reads the first history order to learn whether the order has type "6", which the code's own
 * comments mark as a credit-stay order, and fills Statistical and AccountsList through
 * RefreshAccount. The view adds entries to AddAccountsList, and DeleteCommand undoes an entry's
 * effect on the running totals. SaveHandle sends the entries and the linked record to
 * HotelConnect.SaveFCheckOut and prints the bill; for credit-stay orders it also cancels and
 * reverses the earlier credit settlement before saving and settles the credit again afterwards.
 */
using Common;
using Common.Event;
using Common.ViewModelBase;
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

namespace Reception.ViewModel
{
    public class FCheckOutVM : BaseViewModel
    {

        /// <summary>
        /// Order type from the first history order; "6" switches SaveHandle into its credit-stay
        /// steps. It stays null when the order has no history record.
        /// </summary>
        public string orderType;
        /// <summary>
        /// Third-party order number parsed from the history order, set only for type "6".
        /// SaveHandle runs its pre-save credit steps only when this is above zero. long.Parse
        /// throws on a non-numeric value, which the constructor rethrows.
        /// </summary>
        private long tid;
        /// <summary>
        /// Amount of the original credit settlement entry, captured in SaveHandle just before
        /// AddCreditSettleAccount reads it; it is 0 until then.
        /// </summary>
        private decimal settleMoney;
        /// <summary>
        /// Credit limit for miscellaneous charges on a credit-stay order, compared with
        /// Statistical.Sp both before and after saving.
        /// </summary>
        private decimal otherFeeLimited;
        /// <summary>
        /// First history order. It is set whenever history exists, so it is non-null whenever
        /// orderType is "6", which SaveHandle relies on after saving.
        /// </summary>
        private TUHistoryOrder historyOrder;
        /// <summary>
        /// Linked reverse-checkout order record; its order number becomes _no on every saved
        /// account, and CancelHandle cancels by it.
        /// </summary>
        public Model.UserService.TUOrderRela fCheckOrderRela;

        public FCheckOutVM(OrderRelaModel orderRelaModel)
        {
            // Each step below calls a remote service; any failure is rethrown as a plain Exception
            // carrying only the original message, so the constructor does not return.
            try
            {
                //默认操作
                this.SelectOrders = orderRelaModel;
                this.AccountsList.Clear();
                // Statistical becomes the same object as the order's UOrder, so RefreshAccount's
                // writes to Statistical and DeleteCommand's writes to SelectOrders.UOrder.Ye land
                // on one instance.
                this.Statistical = this.SelectOrders.UOrder;
                this.Statistical.RelaCode = this.SelectOrders._rela_code;
                // Disye keeps the balance as it arrived on the order model. It is taken before
                // RefreshAccount(0) overwrites Ye with the server figure and is not updated
                // afterwards.
                this._disye = this.Statistical.Ye;
                #region

                //反结账
                Model.UserService.TUOrderRela tuOrderRela = new Model.UserService.TUOrderRela()
                {
                    _order_no = orderRelaModel._order_no
                };
                // Single throws unless exactly one record has this order number, so a missing or
                // duplicated record aborts construction.
                Model.UserService.TUOrderRela tuOrderRelaOld = UserConnect.SearchUOrderRela(tuOrderRela).Single();
                //再次反结账检查
                fCheckOrderRela =
                    UserConnect.SearchUOrderRela(new Model.UserService.TUOrderRela()
                    {
                        _related_order_no = orderRelaModel._order_no,
                        _in_state = "6",
                        _invoic_state = "1"
                    }).SingleOrDefault();
                // A linked record with in-state "6" and invoice-state "1" is reused when the
                // search finds one, and SingleOrDefault throws if there are several. A new record
                // is saved from the original only when the search finds nothing.
                if (fCheckOrderRela == null)
                {
                    fCheckOrderRela = UserConnect.SaveFCheckOutUOrderRela(tuOrderRelaOld);
                }
                var orders = UserConnect.SearchUHistoryOrder(new TUHistoryOrder()
                {
                    _checkinno = this.SelectOrders._order_no
                });
                //是否是信用住订单
                if (orders.Count > 0)
                {
                    // Only the first history order is used when several match the check-in number.
                    historyOrder = orders.First();
                    orderType = orders.First()._order_type;
                    if (orderType == "6")
                    {
                        tid = long.Parse(orders.First()._third_order_no);
                        this.otherFeeLimited = Convert.ToDecimal(orders.First()._credit_limit);
                    }
                }
                // Passing 0 also recomputes Statistical from the server balance.
                this.RefreshAccount(0);
                #endregion
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        #region 刷新
        /// <summary>
        /// 刷新Account
        /// </summary>
        /// <param name="i"> 0 计算合计 1不计算</param>
        public void RefreshAccount(int i)
        {
            // The filter and the second argument depend on _group_mark. "1" and any other value
            // filter by relation code with "#". "2" looks up the team and filters by order number,
            // or by relation code when the order has no room number.
            THAccounts tAccounts = new THAccounts();
            BalanceMode<Accounts> balance = new BalanceMode<Accounts>();
            if (this.SelectOrders._group_mark == "1")//单房通住
            {
                tAccounts._rela_code = this.SelectOrders._rela_code;
                balance = HotelConnect.SearchHAccountsAndBalance(tAccounts, "#");
            }
            else if (this.SelectOrders._group_mark == "2")
            {
                // Only the first team with this relation code is used, and its _male_code is
                // passed in place of "#".
                TUTeam team = UserConnect.SearchUTeam(new TUTeam()
                {
                    _rela_code = this.SelectOrders._rela_code
                }).FirstOrDefault();
                // With no room number, both _no and _related_order_no are set to the relation
                // code; otherwise both use the order number.
                if (string.IsNullOrWhiteSpace(this.SelectOrders.RoomNumber))
                {
                    tAccounts._no = this.SelectOrders._rela_code;
                    tAccounts._related_order_no = this.SelectOrders._rela_code;
                }
                else
                {
                    tAccounts._no = this.SelectOrders._order_no;
                    tAccounts._related_order_no = this.SelectOrders._order_no;
                }
                balance = HotelConnect.SearchHAccountsAndBalance(tAccounts, team._male_code);
            }
            else
            {
                tAccounts._rela_code = this.SelectOrders._rela_code;
                balance = HotelConnect.SearchHAccountsAndBalance(tAccounts, "#");
            }
            // With any value other than 0, only the list is reloaded and the totals in Statistical
            // stay as they are.
            if (i == 0)
            {
                this.SetAccountOrderComputeData(balance, this.Statistical);
            }
            // The list is replaced rather than refilled, so bindings get a PropertyChanged for
            // AccountsList. The first entry is selected when the list is not empty; otherwise the
            // previous selection stays.
            this.AccountsList = balance.List;
            if (this.AccountsList.Count > 0)
            {
                this.SelectAccounts = this.AccountsList[0];
            }
        }

        /// <summary>
        /// 对计算数据赋值
        /// </summary>
        /// <param name="balance">Balance</param>
        /// <param name="ao">AccountsOrder</param>
        private void SetAccountOrderComputeData(BalanceMode<Accounts> balance, AccountsOrder ao)
        {
            // Copies each server-side total onto the bill summary, rounding Zxf and Zsk to two
            // decimals. Zxf.Value and Zsk.Value throw when the server sends null, and the catch
            // rethrows that as a plain Exception.
            try
            {
                ao.YsYt = balance.OrderAccount.YsYt;
                ao.DisYe = balance.OrderAccount.DisYe;
                ao.Ye = balance.OrderAccount.Ye;
                ao.Ff = balance.OrderAccount.Ff;
                ao.Sp = balance.OrderAccount.Sp;
                ao.Zxf = Math.Round(balance.OrderAccount.Zxf.Value, 2);
                ao.Cy = balance.OrderAccount.Cy;
                ao.Ysq = balance.OrderAccount.Ysq;
                ao.GFE = balance.OrderAccount.GFE;
                ao.Hydb = balance.OrderAccount.Hydb;
                ao.Xj = balance.OrderAccount.Xj;
                ao.Yhk = balance.OrderAccount.Yhk;
                ao.Hyk = balance.OrderAccount.Hyk;
                ao.Qtsk = balance.OrderAccount.Qtsk;
                ao.Zsk = Math.Round(balance.OrderAccount.Zsk.Value, 2);
                ao.ExistDeposit = balance.OrderAccount.ExistDeposit;
                ao.WxZfbPay = balance.OrderAccount.WxZfbPay;
                ao.WxPAY = balance.OrderAccount.WxPay;
                ao.ZfbPay = balance.OrderAccount.ZfbPay;
                ao.Unit = balance.OrderAccount.Unit;
                ao.Medi = balance.OrderAccount.Medi;
                ao.Grr = balance.OrderAccount.Grr;
                ao.Grc = balance.OrderAccount.Grc;
                ao.Md = balance.OrderAccount.Md;
                ao.Zp = balance.OrderAccount.Zp;
                ao.Djq = balance.OrderAccount.Djq;
                ao.Zdy = balance.OrderAccount.Zdy;
                ao.Groupc = balance.OrderAccount.Groupc;
                ao.Groupr = balance.OrderAccount.Groupr;
                ao.Thirdxf = balance.OrderAccount.Third;
                // Totalys is Grc plus Groupc plus Thirdxf, rounded to two decimals. Example:
                // 120.456 + 30 + 10 gives 160.456, which is stored as 160.46.
                ao.Totalys = Math.Round(Convert.ToDecimal((ao.Grc + ao.Groupc) + ao.Thirdxf), 2);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region SaveHandle:保存
        /// <summary>
        /// 保存处理
        /// </summary>
        public bool SaveHandle(string Flag)
        {
            // Pre-save steps for a credit-stay order with a third-party number: check the
            // miscellaneous limit, cancel the earlier credit settlement, then reverse its entry
            // and add a new one.
            if (orderType == "6" && tid > 0)
            {
                // Sums the added entries whose business type contains "YW-SR-XF". Example: Sp 80,
                // entries totalling 30 and a limit of 100 give 110, which exceeds the limit, so
                // the save stops before anything is sent.
                decimal? sum = 0;
                foreach (Accounts ac in this.AddAccountsList)
                {
                    if (ac._business_type.Contains("YW-SR-XF"))
                    {
                        sum = (sum + ac._money);
                    }
                }

                // A null Sp makes the sum null, and a lifted comparison with null is false, so the
                // check then lets the save go on.
                if ((Statistical.Sp + sum) > otherFeeLimited)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "杂费大于限制额,反结账失败" });
                    return false;
                }

                // The earlier credit settlement is cancelled remotely before the local save; a
                // non-success message stops SaveHandle here.
                var cancelMessage = HotelConnect.CreditCheckInSettleCancel(tid, "反结账冲调");

                if (cancelMessage != Constants.SUCCESS)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "取消信用住结账失败,原因:" + cancelMessage });
                    return false;
                }
                //获取信用住结账信息相关内容
                var staccs = HotelConnect.SearchHAccounts(new THAccounts()
                {
                    _business_type = "YW-JS-SK-AliCreditIn",
                    _no = this.SelectOrders._order_no
                }); ;
                //获取当前班
                var shiftNo = HotelConnect.SearchHShiftNo();
                if (staccs.Count > 0)
                {
                    // Copies the first matching entry, keeping its _id, with _red set to 1, the
                    // amount negated and rounded, and the current shift and user. Example: an
                    // entry of 500.00 yields a copy of -500.00, and 500.00 is kept in settleMoney.
                    var acc = new Accounts();
                    acc._id = staccs.First()._id;
                    acc._archives_no = staccs.First()._archives_no;
                    acc._business_detail = staccs.First()._business_detail;
                    acc._business_type = staccs.First()._business_type;
                    acc._class_no = shiftNo;
                    acc._creater = User.GetUser()._user_id;
                    acc._custom_acc_no = staccs.First()._custom_acc_no;
                    acc._no = staccs.First()._no;
                    acc._num = staccs.First()._num;
                    acc._page = staccs.First()._page;
                    acc._payment_method = staccs.First()._payment_method;
                    acc._red = 1;
                    acc._rela_code = staccs.First()._rela_code;
                    acc._money = Math.Round(-Convert.ToDecimal(staccs.First()._money), 2);
                    this.settleMoney = staccs.First()._money.Value;
                    acc._remark = staccs.First()._remark;
                    acc._room_night_no = staccs.First()._room_night_no;
                    acc._room_no = staccs.First()._room_no;
                    acc._serial_no = staccs.First()._serial_no;
                    acc._voucher_no = staccs.First()._voucher_no;
                    acc.BusinessName = "完全冲调-信用住结账";
                    acc._flag = "1";
                    acc._room_code = staccs.First()._room_code;
                    acc.PayName = "信用住结账";
                    acc._warehousecode = staccs.First()._warehousecode;
                    AddAccountsList.Add(acc);
                    // Runs only after settleMoney is set, because the new entry's amount is
                    // settleMoney minus Statistical.Ye.
                    this.AddCreditSettleAccount(this.SelectOrders._order_no, this.Statistical);
                }

            }
            // Each added entry is mapped to a THAccounts whose _no is the linked reverse-checkout
            // order, while the entry's own _no moves into _page.
            var systemAccounts = new THAccounts[AddAccountsList.Count];
            int i = 0;
            foreach (Accounts ac in this.AddAccountsList)
            {
                var a = new THAccounts();
                a._id = ac._id;
                a._archives_no = ac._archives_no;
                a._business_detail = ac._business_detail;
                a._business_type = ac._business_type;
                a._class_no = ac._class_no;
                a._consume_time = ac._consume_time;
                a._create_time = ac._create_time;
                a._creater = ac._creater;
                a._custom_acc_no = ac._custom_acc_no;
                a._no = this.fCheckOrderRela._order_no;
                a._page = ac._no;
                a._num = ac._num;
                a._payment_method = ac._payment_method;
                a._red = ac._red;
                a._rela_code = ac._rela_code;
                a._money = ac._money;
                a._remark = ac._remark;
                a._room_night_no = ac._room_night_no;
                a._room_no = ac._room_no;
                a._serial_no = ac._serial_no;
                a._voucher_no = ac._voucher_no;
                a._flag = ac._flag;
                a._info = ac._info;
                a._hUnitAccount = ac._hUnitAccount;
                a._hAccounts_paid = ac._hAccounts_paid;
                a._warehousecode = ac._warehousecode;
                a._room_code = ac._room_code;
                systemAccounts[i] = a;
                i++;
            }


            // Field-by-field copy of the linked record, passed with the accounts to the save call.
            var order = new Model.UserService.TUOrderRela()
            {
                _id = fCheckOrderRela._id,
                _rela_code = fCheckOrderRela._rela_code,
                _order_no = fCheckOrderRela._order_no,
                _invoic_state = fCheckOrderRela._invoic_state,
                _in_state = fCheckOrderRela._in_state,
                _source = fCheckOrderRela._source,
                _main_mark = fCheckOrderRela._main_mark,
                _group_mark = fCheckOrderRela._group_mark,
                _create_time = fCheckOrderRela._create_time,
                _hotelcode = fCheckOrderRela._hotelcode,
                _ledger = fCheckOrderRela._ledger,
                _go_why = fCheckOrderRela._go_why,
                _related_order_no = fCheckOrderRela._related_order_no,
            };

            // The service result is shown to the user whether or not it equals Constants.SUCCESS.
            string message = HotelConnect.SaveFCheckOut(systemAccounts, order);
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = message });
            if (message == Constants.SUCCESS)
            {
                //打印客人账单
                var dataModel_1 = HotelConnect.GetBillDetailsDataSourceByFJ(this.fCheckOrderRela._rela_code, User.GetUser()._hotel_code, "MXZD", this.SelectOrders._order_no, 0);
                CommonPrintNew.Print(dataModel_1, new DetailBillRendererNew());
            }
            if (message.Equals(Constants.SUCCESS))
            {
                //反结账完成后重新计算账单
                if (orderType == "6")
                {
                    // The credit-stay totals are fetched again by relation code and written into
                    // Statistical, because the credit settlement below is computed from them.
                    var balance = HotelConnect.SearchHAccountsAndBalance(new THAccounts() { _rela_code = this.SelectOrders._rela_code }, "#");
                    SetAccountOrderComputeData(balance, this.Statistical);
                    // The save has already happened, so returning false here only reports the
                    // excess to collect, Sp minus the limit. Example: Sp 130 with a limit of 100
                    // shows 30.
                    if ((Statistical.Sp) > otherFeeLimited)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "杂费大于限制额,请先收款" + ((Statistical.Sp ?? 0) - otherFeeLimited).ToString() + "元" });
                        return false;
                    }
                    if ((Statistical.Ff ?? 0) > 0)
                    {
                        // Both amounts are multiplied by 100, and the miscellaneous part is capped
                        // at the limit. Example: Ff 268, Sp 30 and a limit of 50 give 26800 and
                        // 3000; with Sp 80, misc would be 5000.
                        decimal? fee = Statistical.Ff * 100;
                        decimal? misc = (Statistical.Sp >= otherFeeLimited) ? (otherFeeLimited * 100) : Statistical.Sp * 100;
                        // With a blank check-in number, no settlement is attempted and the method
                        // falls through to return true.
                        if (!string.IsNullOrWhiteSpace(historyOrder._checkinno))
                        {
                            var order_1 = new Model.AutoChargingService.TUOrder()
                            {
                                _order_no = historyOrder._checkinno,
                                _room_no = historyOrder._roomno,
                                _order_source = historyOrder._order_source,
                                _order_type = historyOrder._order_type,
                                _third_order_no = historyOrder._third_order_no
                            };
                            var msg1 = HotelConnect.CreditCheckInSettle(order_1, (decimal)fee, (decimal)misc);
                            // A failed settlement is written to the check-in log with type "Y5-0"
                            // and the amount divided back by 100, for example (26800 + 3000) / 100
                            // = 298.00. SaveHandle still returns true.
                            if (msg1 != Constants.SUCCESS)
                            {
                                var logmodel = new TUCheckInLog();
                                logmodel._hotel_code = historyOrder._hotelcode;
                                logmodel._ip = User.GetUser()._ip;
                                logmodel._name = User.GetUser()._name;
                                logmodel._room_no = historyOrder._roomno;
                                logmodel._order_no = historyOrder._checkinno;
                                logmodel._price = Math.Round(((fee + misc) ?? 0) / 100, 2);
                                logmodel._business_type = "Y5-0";
                                logmodel._business_detail = "反结账日志(信用住订单结账失败/结账时间：" + DateTime.Now + "/房间号:" + logmodel._room_no + "/金额：" + logmodel._price + ")";
                                logmodel._bigbusiness_type = "Y5";
                                logmodel._create_time = DateTime.Now;
                                UserConnect.SaveUCheckInLog(logmodel);
                                return true;
                            }
                            return true;
                        }
                    }
                    else
                    {
                        // A recomputed Ff that is zero, negative or null blocks the second
                        // settlement, and the method returns false even though the save succeeded.
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "信用住订单不能零房费结账。" });
                        return false;
                    }
                }
                return true;
            }
            // Reached for any non-success message from SaveFCheckOut.
            return false;
        }
        #endregion

        #region 取消
        /// <summary>
        /// 取消处理
        /// </summary>
        public void CancelHandle()
        {
            // Cancels by the linked record's order number from the constructor, not by the
            // original order number.
            UserConnect.CancelCheckOut(this.fCheckOrderRela._order_no);
        }

        #endregion

        #region 结账操作支付

        /// <summary>
        /// 信用住结账
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="accountsOrder"></param>
        public void AddCreditSettleAccount(string orderNo, AccountsOrder accountsOrder)
        {
            // Re-reads the type from the first history order of orderNo. This local hides the
            // field of the same name, so the field is neither read nor changed here.
            string orderType = null;
            var orders = UserConnect.SearchUHistoryOrder(new TUHistoryOrder()
            {
                _checkinno = orderNo
            });
            if (orders.Count > 0)
            {
                orderType = orders.First()._order_type;
            }
            // Adds nothing unless that type is "6".
            if (orderType == "6")
            {
                string shiftNo = HotelConnect.SearchHShiftNo();
                // The amount is settleMoney minus the bill balance, rounded to two decimals.
                // Example: settleMoney 500 and Ye 120 give an entry of 380. settleMoney is 0
                // unless SaveHandle has just set it.
                this.AddAccountsList.Add(new Accounts()
                {
                    _archives_no = accountsOrder._archives_no,
                    _business_detail = "信用住结账",
                    _business_type = "YW-JS-SK-AliCreditIn",
                    _class_no = shiftNo,
                    _creater = User.GetUser()._user_id,
                    _custom_acc_no = accountsOrder._member_acc_no,
                    _no = orders.First()._checkinno,
                    _payment_method = "ZFFS-AliCreditIn",
                    _money = Math.Round(Convert.ToDecimal(settleMoney - accountsOrder.Ye), 2),
                    _room_no = orders.First()._roomno,
                    _room_code = orders.First()._room_code,
                    PayName = "信用住结账",
                    BusinessName = "信用住结账"
                });
            }
        }
        #endregion

        #region 删除项目

        /// <summary>
        /// 删除处理
        /// </summary>
        public void DeleteCommand(Accounts obj, AccountsOrder accountsorder)
        {
            // Assigning through the property runs its setter, which can also disable editing of
            // the item.
            this.SelectAddAccounts = obj;

            try
            {
                // Entries of types YYXM_JS_YJ_YSQ or YYXM_JS_YJ_HYDB are removed without changing
                // any total or the balance.
                if (SelectAddAccounts._business_type == Constants.YYXM_JS_YJ_YSQ || SelectAddAccounts._business_type == Constants.YYXM_JS_YJ_HYDB)
                {
                    this.AddAccountsList.Remove(this.SelectAddAccounts);
                    return;
                }
                // For _red == 1, charge types starting with YYXM_SR_FF or YYXM_SR_XF come off Zxf.
                // YYXM_JS_TK_XJ, YYXM_JS_TK_YHK and YYXM_JS_GZ_GRC are added back to Zsk, and
                // every other type comes off Zsk.
                if (this.SelectAddAccounts._red == 1)//蓝冲
                {
                    //针对优惠的特殊处理
                    if (this.SelectAddAccounts._business_type.StartsWith(Constants.YYXM_SR_FF) || this.SelectAddAccounts._business_type.StartsWith(Constants.YYXM_SR_XF))
                    {
                        accountsorder.Zxf = accountsorder.Zxf - this.SelectAddAccounts._money;
                    }
                    else if (this.SelectAddAccounts._business_type.Equals(Constants.YYXM_JS_TK_XJ) || this.SelectAddAccounts._business_type.Equals(Constants.YYXM_JS_TK_YHK) || this.SelectAddAccounts._business_type.Equals(Constants.YYXM_JS_GZ_GRC))
                    {
                        accountsorder.Zsk = accountsorder.Zsk + this.SelectAddAccounts._money;
                    }
                    else
                    {
                        accountsorder.Zsk = accountsorder.Zsk - this.SelectAddAccounts._money;
                    }

                    // These six kinds also come off Qtsk in addition to the Zsk change above; the
                    // ZDY kind matches any type containing "YW-JS-ZDY".
                    if (this.SelectAddAccounts._business_type == "YW-JS-GZ-DW" ||
                        this.SelectAddAccounts._business_type == "YW-JS-GZ-ZJ" ||
                        this.SelectAddAccounts._business_type == "YW-JS-ZP" ||
                        this.SelectAddAccounts._business_type == "YW-JS-DJJ" ||
                        this.SelectAddAccounts._business_type.Contains("YW-JS-ZDY") ||
                        this.SelectAddAccounts._business_type == "YW-JS-MD")
                    {
                        accountsorder.Qtsk = accountsorder.Qtsk - this.SelectAddAccounts._money;
                    }
                    // A YW-JS-SK-HYK entry also comes off Hyk.
                    if (this.SelectAddAccounts._business_type == "YW-JS-SK-HYK")
                    {
                        accountsorder.Hyk = accountsorder.Hyk - this.SelectAddAccounts._money;
                    }
                }
                else
                {
                    //针对优惠的特殊处理
                    if (this.SelectAddAccounts._business_type == Constants.YYXM_JS_TK_XJ || this.SelectAddAccounts._business_type == Constants.YYXM_JS_TK_YHK)
                    {
                        accountsorder.Zsk = accountsorder.Zsk + this.SelectAddAccounts._money;
                    }
                    else if (this.SelectAddAccounts._business_type.StartsWith(Constants.YYXM_SR_FF) || this.SelectAddAccounts._business_type.StartsWith(Constants.YYXM_SR_XF))
                    {
                        accountsorder.Zxf = accountsorder.Zxf - this.SelectAddAccounts._money;
                    }
                    else
                    {
                        accountsorder.Zsk = accountsorder.Zsk - this.SelectAddAccounts._money;
                    }

                    if (this.SelectAddAccounts._business_type == "YW-JS-GZ-DW" ||
                        this.SelectAddAccounts._business_type == "YW-JS-GZ-ZJ" ||
                        this.SelectAddAccounts._business_type == "YW-JS-ZP" ||
                        this.SelectAddAccounts._business_type == "YW-JS-DJJ" ||
                        this.SelectAddAccounts._business_type.Contains("YW-JS-ZDY") ||
                        this.SelectAddAccounts._business_type == "YW-JS-MD")
                    {
                        accountsorder.Qtsk = accountsorder.Qtsk - this.SelectAddAccounts._money;
                    }
                    if (this.SelectAddAccounts._business_type == "YW-JS-SK-HYK")
                    {
                        accountsorder.Hyk = accountsorder.Hyk - this.SelectAddAccounts._money;
                    }
                }
                //计算账单数据
                this.SelectOrders.UOrder.Ye = Math.Round(Convert.ToDecimal(((accountsorder.Zsk - accountsorder.Zxf) - accountsorder.Totalys)), 2);
                // Removal happens after the totals change, so an exception above leaves the entry
                // in the list with the totals partly adjusted.
                this.AddAccountsList.Remove(this.SelectAddAccounts);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region 属性
        private OrderRelaModel _selectOrders;
        /// <summary>
        /// Like the other lazily created properties here, the getter never returns null: a null
        /// backing field is replaced by a new empty object on read.
        /// </summary>
        public OrderRelaModel SelectOrders
        {
            get
            {
                if (_selectOrders == null)
                {
                    this._selectOrders = new OrderRelaModel();
                }
                return _selectOrders;
            }
            set
            {
                this._selectOrders = value;
                this.RaisePropertyChanged("SelectOrders");
            }
        }
        /// <summary>
        /// 付款参数
        /// </summary>
        private THAccounts _addHAccounts;
        public THAccounts AddHAccounts
        {
            get
            {
                if (this._addHAccounts == null)
                {
                    this._addHAccounts = new THAccounts();
                }
                return _addHAccounts;
            }
            set
            {
                this._addHAccounts = value;
                this.RaisePropertyChanged("AddHAccounts");
            }
        }
        /// <summary>
        /// 账务集合
        /// </summary>
        private ObservableCollection<Accounts> _accounts;
        /// <summary>
        /// Entries already on the order, replaced by each RefreshAccount call.
        /// </summary>
        public ObservableCollection<Accounts> AccountsList
        {
            get
            {
                if (_accounts == null)
                {
                    this._accounts = new ObservableCollection<Accounts>();
                }
                return _accounts;
            }
            set
            {
                _accounts = value;
                this.RaisePropertyChanged("AccountsList");
            }
        }
        /// <summary>
        /// 选中的消费项目
        /// </summary>
        private Accounts _selectAccounts;
        public Accounts SelectAccounts
        {
            get
            {
                if (this._selectAccounts == null)
                {
                    this._selectAccounts = new Accounts();
                }
                return _selectAccounts;
            }
            set
            {
                this._selectAccounts = value;
                this.RaisePropertyChanged("SelectAccounts");
            }
        }
        /// <summary>
        /// 添加消费项目的集合
        /// </summary>
        private ObservableCollection<Accounts> _addAccounts;
        /// <summary>
        /// Entries added during this reverse checkout. SaveHandle sends all of them, and
        /// DeleteCommand removes them one at a time.
        /// </summary>
        public ObservableCollection<Accounts> AddAccountsList
        {
            get
            {
                if (this._addAccounts == null)
                {
                    this._addAccounts = new ObservableCollection<Accounts>();
                }
                return _addAccounts;
            }
            set
            {
                this._addAccounts = value;
                this.RaisePropertyChanged("AddAccountsList");
            }
        }
        /// <summary>
        /// 当前选中的添加的项目
        /// </summary>
        private Accounts _selectAddAccounts;
        /// <summary>
        /// The setter accepts null, and the next read then returns a fresh empty Accounts.
        /// </summary>
        public Accounts SelectAddAccounts
        {
            get
            {
                if (this._selectAddAccounts == null)
                {
                    this._selectAddAccounts = new Accounts();
                }
                return _selectAddAccounts;
            }
            set
            {
                this._selectAddAccounts = value;
                if (this._selectAddAccounts != null)
                {
                    // Items whose PayName matches ZFFS_WXin_Name or ZFFS_Ali_Name are made
                    // non-editable on selection; nothing here sets the flag back to true.
                    if (this._selectAddAccounts.PayName == Constants.ZFFS_WXin_Name || this._selectAddAccounts.PayName == Constants.ZFFS_Ali_Name)
                    {
                        this._selectAddAccounts.isCanEnable = false;
                    }
                }
                this.RaisePropertyChanged("SelectAddAccounts");
            }
        }

        /// <summary>
        /// 账单统计
        /// </summary>
        private AccountsOrder _statistical;
        public AccountsOrder Statistical
        {
            get
            {
                if (this._statistical == null)
                {
                    this._statistical = new AccountsOrder();
                }
                return _statistical;
            }
            set
            {
                this._statistical = value;
                this.RaisePropertyChanged("Statistical");
            }
        }
        /// <summary>
        /// 平衡状态文本
        /// </summary>
        private string _labeltext = "平衡数:";
        public string LabelText
        {
            get
            {
                return _labeltext;
            }
            set
            {
                _labeltext = value;
                this.RaisePropertyChanged("LabelText");
            }
        }
        /// <summary>
        /// 优惠金额
        /// </summary>
        private decimal? _disye;
        /// <summary>
        /// The setter raises PropertyChanged, but the constructor writes the field directly, so no
        /// notification is sent for the opening value.
        /// </summary>
        public decimal? Disye
        {
            get { return _disye; }
            set
            {
                _disye = value;
                this.RaisePropertyChanged("Disye");
            }

        }
        #endregion
    }
}
