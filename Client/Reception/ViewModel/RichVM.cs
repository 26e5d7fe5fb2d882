/*
 * A view model that reverses one bill line. A reversal is either complete or partial, and partial
 * reversals of consumption goods go by item count. The constructor gathers context from the order
 * history and from related member-card lines. SaveHandle checks the request and adjusts the
 * order's running totals. Depending on the tag, it either stages a negative line in
 * AddAccountsList or UnitAddAccountsList, or sends the reversal to the server. On server success
 * it updates member balances or points. If the external or server step fails, the totals are
 * restored from a snapshot.
 */
using Common;
using Common.Event;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace Reception.ViewModel
{

    /// <summary>
    /// 描述：冲调消费账户ViewModel
    /// </summary>
    public class RichVM : Common.ViewModelBase.BaseViewModel
    {
        /// <summary>
        /// Running sums filled by the constructor for a member-card payment line: hyzdb adds
        /// related "YW-JS-YJ-HYDB" amounts and hyzsk adds related "YW-JS-SK-HYK" amounts. Both
        /// start at 0 and are later compared in ModifyMemberAccountInfo.
        /// </summary>
        private decimal? hyzdb = null == null ? 0 : 0;
        private decimal? hyzsk = null == null ? 0 : 0;

        /// <summary>
        /// Amount reversed from a member-card payment, set in SaveHandle when the line's type is
        /// "YW-JS-SK-HYK". ModifyMemberAccountInfo and ThirdMemberData read it after the server
        /// accepts.
        /// </summary>
        private decimal? redMoney = null == null ? 0 : 0;

        /// <summary>
        /// Third-party order number and order type, taken from the first history record when its
        /// type is "6". Together they trigger the external settlement cancel in the tag "1" path.
        /// </summary>
        private long tid;

        private string orderType;

        private AccountsOrder _accountsOrders;
        private string _selectremark;
        private Accounts _accounts;
        private ObservableCollection<THBusinessRemark> _businessremarklist;
        private THAccounts _addHAccounts;
        private bool _isAdd;
        private bool _isPart;
        private bool _isCompletely;
        private string _isContent;
        private ObservableCollection<Accounts> _addAccounts;
        private ObservableCollection<THUnitAccount> _addUnitAccounts;

        /// <summary>
        /// 构造函数 带参
        /// </summary>
        /// <param name="accountsorder"></param>
        /// <param name="addHAccounts"></param>
        /// <param name="accounts"></param>
        /// <param name="accountlist"></param>
        public RichVM(AccountsOrder accountsorder, THAccounts addHAccounts, Accounts accounts, ObservableCollection<Accounts> accountlist)
        {
            // Keeps the order, the line to reverse and the list that receives staged lines. It
            // then loads business remarks of type YWBZXX2, clears the chosen remark and presets a
            // complete reversal.
            AccountsOrders = accountsorder;
            Accounts = accounts;
            AddAccountsList = accountlist;
            _BusinessRemarkList = HotelConnect.SearchHBusinessRemark(new THBusinessRemark { _busi_type = Constants.YWBZXX2 });
            _SelectRemark = string.Empty;
            IsCompletely = true;

            // The history lookup runs only when the order has a number. Only the first match is
            // examined, and long.Parse is applied only when its type is "6".
            if (!string.IsNullOrWhiteSpace(accountsorder._order_no))
            {
                var uhistroyorders = UserConnect.SearchUHistoryOrder(new TUHistoryOrder { _checkinno = accountsorder._order_no });
                if (uhistroyorders.Count > 0)
                {
                    if (uhistroyorders.First()._order_type == "6")
                    {
                        tid = long.Parse(uhistroyorders.First()._third_order_no);
                        orderType = uhistroyorders.First()._order_type;
                    }
                }
            }



            // For a member-card payment line with a custom account number, related lines are
            // gathered so that member top-ups and card payments can be totalled.
            if (!string.IsNullOrWhiteSpace(Accounts._custom_acc_no) && Accounts._business_type == "YW-JS-SK-HYK")
            {
                var orderrelas = UserConnect.SearchUOrderRela(new TUOrderRela { _order_no = Accounts._no, _hotelcode = Accounts._hotel_code });
                if (orderrelas.Count > 0)
                {
                    var relacode = orderrelas.FirstOrDefault()._rela_code;
                    var groupmark = orderrelas.FirstOrDefault()._group_mark;
                    var accountdata = new List<THAccounts>();
                    // Group mark "1" searches the hotel's lines by the relation code, which spans
                    // the group. Any other mark searches by this line's own number. Both searches
                    // filter by the same custom account.
                    switch (groupmark)
                    {
                        case "1":
                            accountdata.Clear();
                            accountdata = HotelConnect.SearchHAccounts(new THAccounts { _hotel_code = User.GetHotel()._hotel_code, _rela_code = relacode, _custom_acc_no = Accounts._custom_acc_no }).ToList();
                            break;
                        default:
                            accountdata.Clear();
                            accountdata = HotelConnect.SearchHAccounts(new THAccounts { _hotel_code = User.GetHotel()._hotel_code, _no = Accounts._no, _custom_acc_no = Accounts._custom_acc_no }).ToList();
                            break;
                    }
                    if (accountdata.Count > 0)
                    {
                        // Other business types are ignored. For example, related lines of HYDB
                        // 100, HYK 60 and HYK 30 give hyzdb = 100 and hyzsk = 90.
                        accountdata.ForEach(a =>
                        {
                            if (a._business_type == "YW-JS-YJ-HYDB")
                            {
                                hyzdb += a._money;
                            }
                            if (a._business_type == "YW-JS-SK-HYK")
                            {
                                hyzsk += a._money;
                            }
                        });
                    }
                }

            }


        }


        /// <summary>
        /// 保存事件
        /// </summary>
        public bool SaveHandle(string tag)
        {

            #region 数据合法性校验

            //校验是否为账务账户
            if (Accounts._acc_attr.Equals("0") || Accounts._id == null || Accounts._id.Equals("") || Accounts._acc_attr.Equals("4") || Accounts._business_type.Equals(Constants.YYXM_JS_YJ_HYDB) || Accounts._business_type.Equals(Constants.YYXM_JS_GZ_GRR) || Accounts._business_type.Equals(Constants.YYXM_JS_GZ_GFR) || Accounts._business_type.Equals(Constants.YYXM_JS_GZ_GFC) || Accounts._business_type.Equals("YW-JS-GZ-THIRD") || Accounts._business_type.Equals("YW-JS-SK-JFZF") || ((Accounts._business_type.StartsWith(Constants.YYXM_SR_FF)) && Accounts._business_detail.Length >= "15/07/20 14:21-15/07/21 14:01房费".Length && Accounts._business_detail.Contains('-')))
            {
                // Refused lines include those with attribute "0" or "4", those without an id, and
                // deposit, several credit and third-party or points settlement types. Also refused
                // are room-charge lines whose detail contains a hyphen and is at least as long as
                // a date-range sample text.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "该数据不能冲调" });
                return false;
            }

            string detail = "";
            string flag = "";
            decimal? addHAccountsMoney = 0;

            // The original amount is rounded to 2 decimals in place, so full-reversal amounts and
            // per-unit prices are computed from the rounded value.
            Accounts._money = System.Math.Round((decimal)Accounts._money, 2);//转换数据类型金额为2位小数
            //全部冲调
            if (IsCompletely)
            {
                // IsCompletely is checked first, so it wins if both modes are set. If neither is
                // set, detail and flag stay empty and the amount stays 0. Flag "1" marks a
                // complete reversal and "2" a partial one.
                detail = "完全冲调-" + Accounts._business_detail;
                addHAccountsMoney = Accounts._money;
                flag = "1";
            }
            //部分冲调
            else if (IsPart)
            {
                // In partial mode AddHAccounts._money is the user's input: an item count for
                // "YW-SR-XF" lines, otherwise an amount. Either way it must be positive.
                if (AddHAccounts._money == null || AddHAccounts._money <= 0)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "金额/数量要大于0" });
                    return false;
                }
                // A partial reversal needs a positive quantity on the original line. If the
                // quantity is 0 or null, the request is refused before any totals change.
                if (Accounts._num > 0 && Accounts._num != null)
                {
                    //不定量产品部分冲调
                    if (Accounts._business_type.StartsWith("YW-SR-XF"))
                    {
                        int j;
                        // The input's text must parse as an int, so a value such as 1.5 is refused
                        // as a fractional count.
                        bool isNumber = int.TryParse(AddHAccounts._money.ToString(), out j);
                        if (!isNumber)
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "冲调数量不能为小数" });
                            return false;
                        }
                        // The count may not exceed the original quantity. For example, reversing 4
                        // items from a line of 3 is refused.
                        if (AddHAccounts._money > Accounts._num)
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "冲调数不能大于当前" });
                            return false;
                        }
                        detail = "部分冲调-" + Accounts._business_detail;


                        //单价
                        int num = System.Convert.ToInt32(AddHAccounts._money);//整数
                        // The reversal amount is the unit price times the count. For example, a
                        // line of 90.00 for 3 items gives a unit price of 30, and reversing 2
                        // gives 60.
                        decimal? perPrice = Accounts._money / Accounts._num;
                        addHAccountsMoney = ((decimal)num) * perPrice;//冲调金额
                        flag = "2";
                    }
                    else
                    {
                        // For non-count lines, the partial amount is capped by the line's current
                        // rounded amount.
                        if (AddHAccounts._money > Accounts._money)
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "冲调金额不能大于当前" });
                            return false;
                        }
                        detail = "部分冲调-" + Accounts._business_detail;
                        addHAccountsMoney = AddHAccounts._money;
                        flag = "2";
                    }
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "被冲调金额/数量要大于0" });
                    return false;
                }
            }

            #endregion

            #region 账单栏信息修改

            // These are snapshots of the order totals, restored if the external cancel or the
            // server call fails. The tag "1" and "2" success paths keep the adjusted totals.
            var oldZsk = AccountsOrders.Zsk;
            var oldZxf = AccountsOrders.Zxf;
            var oldQtsk = AccountsOrders.Qtsk;
            var oldHyk = AccountsOrders.Hyk;
            var oldYe = AccountsOrders.Ye;
            // Only Zsk and Zxf are defaulted to 0. Qtsk and Hyk are left as they are, so a null
            // one stays null after the subtraction below.
            if (AccountsOrders.Zsk == null)
            {
                AccountsOrders.Zsk = 0;
            }
            if (AccountsOrders.Zxf == null)
            {
                AccountsOrders.Zxf = 0;
            }
            if (Accounts._business_type.StartsWith(Constants.YYXM_SR_FF) || Accounts._business_type.StartsWith(Constants.YYXM_SR_XF))
            {
                // Reversing a room charge or consumption lowers total consumption Zxf.
                // Deposit-type YJ_YSQ lines touch neither Zxf nor Zsk.
                AccountsOrders.Zxf -= addHAccountsMoney;
            }
            else if (!Accounts._business_type.Equals(Constants.YYXM_JS_YJ_YSQ))
            {
                //应收解结赊账可以冲调到总收款
                if (Accounts._business_type.Equals(Constants.YYXM_JS_TK_XJ) || Accounts._business_type.Equals(Constants.YYXM_JS_TK_YHK) || Accounts._business_type.Equals(Constants.YYXM_JS_GZ_GRC))
                {
                    // Reversing a cash or bank-card refund, or a GZ_GRC line, returns money to
                    // total receipts. Every other settlement reversal lowers Zsk. For example,
                    // with Zsk 500, reversing a 100 refund gives 600.
                    AccountsOrders.Zsk += addHAccountsMoney;
                }
                else
                {
                    AccountsOrders.Zsk -= addHAccountsMoney;
                }

            }
            if (Accounts._business_type == "YW-JS-GZ-DW" || Accounts._business_type == "YW-JS-GZ-ZJ" || Accounts._business_type == "YW-JS-SK-JFZF" || Accounts._business_type == "YW-JS-ZP" || Accounts._business_type == "YW-JS-DJJ" || Accounts._business_type.Contains("YW-JS-ZDY") || Accounts._business_type == "YW-JS-MD")
            {
                // Credit, cheque, voucher, custom (any type containing "YW-JS-ZDY") and waiver
                // settlements are also taken off the other-receipts column Qtsk, in addition to
                // Zsk.
                AccountsOrders.Qtsk -= addHAccountsMoney;
            }
            if (Accounts._business_type == "YW-JS-SK-HYK")
            {
                // After this, Ye is recomputed as Zsk minus Zxf minus Totalys, rounded to 2
                // decimals. For example, Zsk 500, Zxf 300 and Totalys 0 become Ye 300 after a 100
                // consumption reversal.
                redMoney = addHAccountsMoney;
                AccountsOrders.Hyk -= addHAccountsMoney;
            }
            //余额
            AccountsOrders.Ye = System.Math.Round(((AccountsOrders.Zsk ?? 0) - (AccountsOrders.Zxf ?? 0)) - (AccountsOrders.Totalys ?? 0), 2);
            #endregion

            #region 新账户构造

            #region 冲调消费属性账户构造
            //当前班次
            var shiftNo = HotelConnect.SearchHShiftNo();
            // Tag "1" stages a negative consumption-attribute line locally. Tag "2" stages a
            // settlement reversal for a unit account. Any other tag builds a THAccounts and sends
            // it straight to the server.
            if (tag.Equals("1"))
            {
                if (orderType == "6" && tid > 0)
                {
                    // For credit check-in orders the external settlement is cancelled first. On
                    // failure nothing is staged and the bill totals above are restored.
                    var result = HotelConnect.CreditCheckInSettleCancel(tid, _SelectRemark);
                    if (result != Constants.SUCCESS)
                    {
                        AccountsOrders.Zsk = oldZsk;
                        AccountsOrders.Zxf = oldZxf;
                        AccountsOrders.Qtsk = oldQtsk;
                        AccountsOrders.Hyk = oldHyk;
                        AccountsOrders.Ye = oldYe;
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "该数据不能冲调,原因:" + result });
                        return false;
                    }
                }


                //消费属性表示负

                var accounts = new Model.HotelModels.Accounts();
                // The new line copies the original's identifying and room fields and takes the
                // current shift number and the logged-in user as creator. The chosen remark is
                // stored in _info.
                accounts._id = Accounts._id;
                accounts._archives_no = Accounts._archives_no;
                accounts._business_detail = detail;
                accounts._business_type = Accounts._business_type;
                accounts._class_no = shiftNo;
                accounts._creater = User.GetUser()._user_id;
                accounts._custom_acc_no = Accounts._custom_acc_no;
                accounts._no = Accounts._no;
                accounts._num = Accounts._num;
                accounts._page = Accounts._page;
                accounts._payment_method = Accounts._payment_method;
                accounts._red = 1;
                accounts._rela_code = Accounts._rela_code;
                // The staged line carries the negated amount and _red = 1, so adding it to the
                // list offsets the original.
                accounts._money = 0 - addHAccountsMoney;
                accounts._remark = Accounts._remark;
                accounts._room_night_no = Accounts._room_night_no;
                accounts._room_no = Accounts._room_no;
                accounts._serial_no = Accounts._serial_no;
                accounts._voucher_no = Accounts._voucher_no;
                accounts.BusinessName = Accounts.BusinessName;
                accounts._flag = flag;
                accounts._info = _SelectRemark;
                accounts._room_code = Accounts._room_code;
                accounts.PayName = Accounts.PayName;//付款方式
                accounts._warehousecode = Accounts._warehousecode;//用于后面插入营业点
                // For a partial count reversal of a "YW-SR-XF" line, this replaces the copied
                // quantity with the reversed count and sets the matching negative amount.
                GoodsPartialRich(accounts);
                // The line is inserted at the front of the shared list passed to the constructor.
                // Nothing is sent to the server on this path, and the adjusted totals are kept.
                AddAccountsList.Insert(0, accounts);
                AccountsOrders.IsVerifyPassword = true;//保存时候重新json
                return true;
            }
            #endregion

            #region 结算属性的账户构造
            else if (tag.Equals("2"))
            {
                // This check repeats the attribute "4" refusal from validation, but it runs after
                // the totals have been adjusted and does not restore them.
                if (Accounts._acc_attr == "4")
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "该数据不能冲调!" });
                    return false;
                }
                // The unit-account entry keeps a link to the original line through _rich_id. It is
                // marked as a settlement with _is_settle = 1 and carries the negated amount, like
                // the tag "1" line.
                UnitAddAccountsList.Insert(0, new THUnitAccount()
                {
                    _card_no = Accounts._archives_no,
                    _acc_attr = Accounts._acc_attr,
                    _business_type = Accounts._business_type,
                    _business_detail = detail,
                    _money = 0 - addHAccountsMoney,
                    _remark = "结算方式冲调",
                    _flag = flag,
                    _info = _SelectRemark,
                    _red = 1,
                    _is_settle = 1,
                    _rich_id = Accounts._id
                });
                AccountsOrders.IsVerifyPassword = true;//保存时候重新json
                return true;
            }
            #endregion

            #region 冲调属性的发生账户的构造
            // Unlike the staged lines, this record carries the positive reversal amount together
            // with _red = 1 and the flag, and it keeps the original id.
            THAccounts taccounts = new THAccounts();
            taccounts._id = Accounts._id;
            taccounts._archives_no = Accounts._archives_no;
            taccounts._business_detail = detail;
            taccounts._business_type = Accounts._business_type;
            taccounts._class_no = shiftNo;
            taccounts._creater = User.GetUser()._user_id;
            taccounts._custom_acc_no = Accounts._custom_acc_no;
            taccounts._no = Accounts._no;
            taccounts._num = Accounts._num;
            taccounts._page = Accounts._page;
            taccounts._payment_method = Accounts._payment_method;
            taccounts._red = 1;
            taccounts._rela_code = Accounts._rela_code;
            taccounts._money = addHAccountsMoney;
            taccounts._remark = Accounts._remark;
            taccounts._room_night_no = Accounts._room_night_no;
            taccounts._room_no = Accounts._room_no;
            taccounts._serial_no = Accounts._serial_no;
            taccounts._voucher_no = Accounts._voucher_no;
            taccounts._flag = flag;
            taccounts._info = _SelectRemark;
            taccounts._warehousecode = Accounts._warehousecode;//用于后面插入营业点

            //不定量产品部分冲调
            if (taccounts._business_type.StartsWith("YW-SR-XF") && IsPart == true)
            {
                // For partial count reversals, quantity and amount are recomputed from the count.
                // For example, 90.00 over 3 items with 2 reversed gives _num 2 and _money 60.
                taccounts._num = System.Convert.ToInt32(AddHAccounts._money);
                taccounts._money = Accounts._money / Accounts._num * taccounts._num;
            }
            #endregion

            #region 远程数据库对json影响
            string retcode;
            try
            {
                // The server's return text decides the outcome. An exception's message is treated
                // the same way as a non-success code.
                retcode = HotelConnect.RichHAccounts(taccounts, flag, _SelectRemark);
            }
            catch (Exception ex)
            {
                // The server refuses by throwing (e.g. a line reversed in part asked for a full reversal): its message is shown below, the window stays open.
                retcode = ex.Message;
            }
            // The return text is shown whether or not it equals Constants.SUCCESS.
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = retcode });
            if (retcode.Equals(Constants.SUCCESS))
            {
                if (Accounts._business_type == "YW-JS-SK-HYK")
                {
                    // After a successful member-card reversal, the amount goes back either to the
                    // third-party member card or to the local member record, depending on
                    // SetThirdMember.
                    if (Common.Control.ThirdMember.SetThirdMember())
                    {
                        ThirdMemberData();
                    }
                    else
                    {
                        ModifyMemberAccountInfo();
                    }

                }
                AccountsOrders.IsVerifyPassword = true;//保存时候重新json
                return true;
            }
            // Any non-success result puts all five order totals back to their snapshot values
            // before returning false.
            AccountsOrders.Zsk = oldZsk;
            AccountsOrders.Zxf = oldZxf;
            AccountsOrders.Qtsk = oldQtsk;
            AccountsOrders.Hyk = oldHyk;
            AccountsOrders.Ye = oldYe;
            return false;
            #endregion

            #endregion
        }

        /// <summary>
        /// 修改不定量部分冲调后面的值
        /// </summary>
        private void GoodsPartialRich(Accounts acc)
        {
            //不定量产品部分冲调
            if (acc._business_type.StartsWith("YW-SR-XF") && IsPart == true)
            {
                // Same count rule as the direct path, but the amount is negated. For example,
                // 90.00 over 3 items with 2 reversed gives _num 2 and _money -60.
                acc._num = System.Convert.ToInt32(AddHAccounts._money);
                acc._money = -Accounts._money / Accounts._num * acc._num;
            }
        }

        /// <summary>
        /// 修改被冲抵账户的信息
        /// </summary>
        private void ModifyMemberAccountInfo()
        {
            // Looks up the member by the line's custom account number. When no member is found,
            // nothing is updated.
            var tmember = new TUMember { _acc_no = Accounts._custom_acc_no };
            var tmembers = UserConnect.SearchUMember(tmember);
            if (tmembers.Count > 0)
            {
                var pricemoney = hyzdb;//实收会员充值
                decimal price = hyzsk ?? 0;

                // pp is member top-ups minus card payments. When it is not negative, the whole
                // reversed amount is added to the frozen money.
                var pp = pricemoney - price;
                decimal? membermoneyprice = 0;
                if (pp < 0 && pp != null)
                {
                    // When pp is negative, only the part of the reversal that exceeds the
                    // shortfall is frozen. For example, hyzdb 100, hyzsk 150 and redMoney 80 give
                    // pp -50 and 30 to freeze. With redMoney 40 the result is -10, so nothing is
                    // updated.
                    membermoneyprice = pp + redMoney;
                }
                else
                {
                    // The member's available money is written back as total money minus total
                    // consumption minus the new frozen amount, rounded to 2 decimals. For example,
                    // 1000 - 400 - 80 = 520.
                    var tf = tmembers[0]._freeze_money + redMoney;
                    var freeze_money = Math.Round(tf ?? 0, 2);
                    var ttota = tmembers[0]._total_money - tmembers[0]._total_consume - freeze_money;
                    var ttot2 = Math.Round((ttota ?? 0), 2);
                    UserConnect.UpdateUMember(new TUMember { _id = tmembers[0]._id, _freeze_money = freeze_money, _consume_money = ttot2 });
                }
                // This runs only after the negative-pp branch. It applies the same
                // freeze-and-recompute step with the leftover amount instead of redMoney.
                if (membermoneyprice > 0 && membermoneyprice != null)
                {
                    var tf = tmembers[0]._freeze_money + membermoneyprice;
                    var freeze_money = Math.Round(tf ?? 0, 2);
                    var ttota = tmembers[0]._total_money - tmembers[0]._total_consume - freeze_money;
                    var ttot2 = Math.Round((ttota ?? 0), 2);
                    UserConnect.UpdateUMember(new TUMember { _id = tmembers[0]._id, _freeze_money = freeze_money, _consume_money = ttot2 });
                }
            }
            }

        /// <summary>
        /// Returns the reversed amount to a third-party member card and cancels the matching
        /// points. The reference text is built from the order number.
        /// </summary>
        private void ThirdMemberData()
        {
           var member = new TUMember { _acc_no = Accounts._custom_acc_no };
            var members = UserConnect.SearchUMember(member);
            var hs = new Model.HotelService.Member();
            hs = HotelConnect.GetMemCard(members[0]._card_no);
           // The amount goes through float before double, so it is sent with single-precision
           // rounding.
           HotelConnect.ChangeMemberMoney("bljd"+AccountsOrders._order_no+"wz" ,members[0]._card_no, (double)Convert.ToSingle(redMoney));
           // The card's points divided by 100 are compared with the reversed amount. For example,
           // 5000 points give 50, which covers a reversal of 20, so 2000 points are deducted.
           var getLevelPercent = (Convert.ToDecimal(hs.Point)) / 100;
           if (getLevelPercent >= redMoney)
           {
               HotelConnect.ChangeMemberPoint("bljd" + AccountsOrders._order_no + "wz", members[0]._card_no, (double)Convert.ToSingle(-(decimal)redMoney * (decimal)100), BigMemberTypeByIntegalType.HotelConsumeCancel);
           }
           else
           {
               // When the points don't cover the amount, for example 1000 points against a
               // reversal of 20, a zero-point change is still recorded with the consume-cancel
               // type.
               HotelConnect.ChangeMemberPoint("bljd" + AccountsOrders._order_no + "wz", members[0]._card_no, 0, BigMemberTypeByIntegalType.HotelConsumeCancel);
            }
            }

        /// <summary>
        /// Created on first read, so SaveHandle can write totals even when no order was passed in.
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
        /// The remark chosen from _BusinessRemarkList. SaveHandle sends it to the credit cancel and
        /// the server reversal, and stores it in _info on staged lines.
        /// </summary>
        public string _SelectRemark
        {
            get { return _selectremark; }
            set
            {
                _selectremark = value;
                RaisePropertyChanged("_SelectRemark");
            }
        }

        public Accounts Accounts
        {
            get
            {
                if (_accounts == null)
                {
                    _accounts = new Accounts();
                }
                return _accounts;
            }
            set
            {
                _accounts = value;
                RaisePropertyChanged("Accounts");
            }
        }

        public ObservableCollection<THBusinessRemark> _BusinessRemarkList
        {
            get
            {
                if (_businessremarklist == null)
                {
                    _businessremarklist = new ObservableCollection<THBusinessRemark>();
                }
                return _businessremarklist;
            }
            set
            {
                _businessremarklist = value;
                RaisePropertyChanged("_BusinessRemarkList");
            }
        }

        /// <summary>
        /// Holds only the partial-reversal input, read from its _money as an item count or an
        /// amount. A blank instance is created on first read.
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

        public bool IsAdd
        {
            get { return _isAdd; }
            set
            {
                _isAdd = value;
                RaisePropertyChanged("IsAdd");
            }
        }

        public bool IsPart
        {
            get { return _isPart; }
            set
            {
                _isPart = value;
                RaisePropertyChanged("IsPart");
            }
        }

        /// <summary>
        /// IsCompletely and IsPart select the reversal mode. The constructor presets IsCompletely
        /// to true.
        /// </summary>
        public bool IsCompletely
        {
            get { return _isCompletely; }
            set
            {
                _isCompletely = value;
                RaisePropertyChanged("IsCompletely");
            }
        }

        public string IsContent
        {
            get { return _isContent; }
            set
            {
                _isContent = value;
                RaisePropertyChanged("IsContent");
            }
        }

        /// <summary>
        /// Receives tag "1" lines at index 0. It is the same collection the constructor was given,
        /// so the caller sees the inserted lines.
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

        /// <summary>
        /// Receives tag "2" settlement reversals at index 0. It is created empty on first read,
        /// since the constructor does not set it.
        /// </summary>
        public ObservableCollection<THUnitAccount> UnitAddAccountsList
        {
            get
            {
                if (_addUnitAccounts == null)
                {
                    _addUnitAccounts = new ObservableCollection<THUnitAccount>();
                }
                return _addUnitAccounts;
            }
            set
            {
                _addUnitAccounts = value;
                RaisePropertyChanged("UnitAddAccountsList");
            }
        }
        }
}
