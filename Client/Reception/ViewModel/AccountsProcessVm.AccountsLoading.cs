/*
 * Loads the account entries and the settlement totals for the selected order, then sets which
 * entry categories are selected. A background worker calls LoadingAccounts. It fetches entries
 * from the hotel service through one of three paths, chosen by groupMark: linked rooms, team
 * master bill, or a single order. Each path copies the server totals onto the AccountsOrder, and
 * each ends in SetThirdData, which adds extra figures for order types "6" and "7" before
 * GetAllOrders. Changes to ThAccountsList go through the WPF dispatcher because this code runs off
 * the UI thread.
 */
using System;
using System.Windows;
using Common.ViewModelBase;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using System.ComponentModel;
using Model.HotelModels;
using System.Linq;
using Model.UserService;
using Common;

namespace Reception.ViewModel
{
    public partial class AccountsProcessVm:BaseViewModel
    {
        #region 开启加载账务线程

        /// <summary>
        /// 启动加载账务信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBackgroundWorkerDoWorkPageLoadingAcc(object sender, DoWorkEventArgs e)
        {
            // Runs on the BackgroundWorker thread, so every UI-bound collection change below must
            // be marshalled through the dispatcher. It reloads whatever AccountsOrders and
            // PageUtil currently hold.
            BusyContent = Constants.TOOLTIPSLEEP;
            LoadingAccounts(AccountsOrders, PageUtil);
        }

        #endregion

        #region 加载账务信息

        /// <summary>
        /// 加载账务信息
        /// </summary>
        /// <param name="itemDg"></param>
        /// <param name="pageUtil"></param>
        public void LoadingAccounts(AccountsOrder itemDg, PageUtil pageUtil = null)
        {
            // The property is replaced before the membership check, so it holds itemDg even when
            // the method returns early because the order is not in AccountsOrdersList.
            AccountsOrders = itemDg;   //传进来的订单实体
            if (!AccountsOrdersList.Contains(AccountsOrders))
                return;
            #region 房价编号
            try
            {
                // When no event matches the activity code, RoomPriceTip and RoomPriceInfo keep
                // their previous values rather than being reset.
                if (AccountsOrders._is_handprice == 2)
                {
                    var eventMain = ServiceConnect.HotelConnect.SearchTHEventMain(new THEventMain { _event_code = AccountsOrders._activity_code }).FirstOrDefault();

                    if (eventMain != null)
                    {
                        RoomPriceTip = "房价活动【" + eventMain._event_name + "】";
                        RoomPriceInfo = "(" + eventMain._event_name + ")";
                    }
                }
                else
                {
                    RoomPriceTip = "房价活动【无】";
                    RoomPriceInfo = "";
                }

                #endregion

                #region 账务查询及数据组装

                // The filter sets order number and link code only when they are non-blank. The
                // service receives an empty field otherwise.
                var wc = new THAccounts();
                if (!string.IsNullOrWhiteSpace(AccountsOrders._order_no))
                    wc._no = AccountsOrders._order_no;//放订单编号
                if (!string.IsNullOrWhiteSpace(AccountsOrders.RelaCode))
                    wc._rela_code = AccountsOrders.RelaCode;//关联编号

                // Dispatcher.Invoke is synchronous, so the list is empty before the fetch starts,
                // and the UI never shows old rows mixed with new ones.
                Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    ThAccountsList.Clear();
                }));

                // Only "1" and "2" select the linked-room and team paths. Any other value,
                // including null, falls through to single-order accounting.
                if (groupMark == "1")
                {
                    //ForAll=“1”团体联房/一般
                    var accList = ComputeAllianceAccAndStat(wc, pageUtil);
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        ThAccountsList = accList.List;
                    }));
                }
                else if (groupMark == "2")
                {
                    //ForAll=“2”团队主单
                    var balance = ComputeTeamAccAndStat(wc);
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        ThAccountsList = balance.List;
                    }));
                }
                else
                {
                    //ForAll=“0”一般账务
                    var balance = ComputeSingleAccAndStat(wc);
                    Application.Current.Dispatcher.Invoke(new Action(delegate
                    {
                        ThAccountsList = balance.List;
                    }));
                }


                // This reads the list only after the synchronous Invoke has assigned it, so the
                // first entry becomes the default selection. An empty result leaves SelectAccounts
                // unchanged.
                if (ThAccountsList.Count > 0)
                {
                    SelectAccounts = ThAccountsList[0]; //选添加完成后的第一条账务
                }
                // The snapshot is taken before PushTheOriAcc, so OriThAccountsList keeps the
                // entries exactly as the service returned them.
                OriThAccountsList = ThAccountsList.Copy();//保存原始数据
                //统计时处理字段
                PushTheOriAcc();

                #endregion

                // Team bills preselect categories by order kind. "全部订单" gets both team and room
                // public-pay categories, a public-pay main order gets team and public-pay-out, and
                // any other team order gets room self-pay only.
                if (groupMark == "2")
                {
                    GetCount();
                    //全部订单
                    if (AccountsOrders._name == "全部订单")
                    {
                        SetSelect("团队账", true);
                        SetSelect("房间公付账", true);
                    }

                    //如果绑定账户是公付正常待离账户
                    else if (AccountsOrders.GroupMark == "2" && AccountsOrders.MainMark == "1")
                    {
                        SetSelect("团队账", true);
                        SetSelect("公付出账", true);
                    }
                    //如果绑定账户是自付正常待离账户
                    else if (AccountsOrders.GroupMark == "2" && AccountsOrders.MainMark != "1")
                    {
                        SetSelect("房间自付账", true);
                    }
                }
                else
                {
                    // Non-team orders start with every category selected.
                    SelectAll(true); //其他账户全选
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region 联房账务及统计结算

        /// <summary>
        /// 联房账务及统计结算
        /// </summary>
        /// <returns></returns>
        private Page<Accounts> ComputeAllianceAccAndStat(THAccounts wc, PageUtil pageUtil = null)
        {
            var result = new Page<Accounts>();
            if (pageUtil == null)
            {
                // With no paging supplied, one page of up to 10000 rows is requested, so the whole
                // linked-room history normally arrives at once.
                pageUtil = new PageUtil { _pageIndex = 1, _pagesize = 10000 };
            }
            result = ServiceConnect.HotelConnect.SearchHAccountsPageForCustomerAcc(wc, pageUtil);
            // The returned paging state overwrites PageUtil, so later reloads through the
            // background worker reuse it.
            PageUtil = result.PageUtilAcc;

            //联房账户统计结算
            GetAllianceAccStat(AccountsOrders);

            return result;
        }
        #endregion

        #region  团队账务及统计结算

        /// <summary>
        /// 团队账务及统计结算
        /// </summary>
        /// <param name="wc"></param>
        /// <returns></returns>
        private BalanceMode<Accounts> ComputeTeamAccAndStat(THAccounts wc)
        {
            // TeamInformation.MaleCode is passed as the second filter argument.
            var balance = ServiceConnect.HotelConnect.SearchHAccountsAndBalance(wc, TeamInformation.MaleCode);

            //团队账移除公付账户
            AccountsOrders.MaleCode = TeamInformation?.MaleCode;

            // Rows with these five business-type codes are collected into a list first, so
            // removing them does not disturb the sequence being enumerated. Removal changes only
            // the displayed rows; the totals copied next still come from balance.OrderAccount as
            // returned.
            var bappay = balance.List.Where(p => p._business_type == "YW-JS-DJ-YSQ"
                                                         || p._business_type == "YW-JS-DJ-YHK"
                                                         || p._business_type == "YW-JS-DJ-AliPay"
                                                         || p._business_type == "YW-JS-DJ-WXinPay"
                                                         || p._business_type == "YW-JS-DJ-XJ").ToList();
            foreach (var accounts in bappay)
            {
                balance.List.Remove(accounts);
            }
            //统计数据组装
            SetAccountOrderComputeData(balance, AccountsOrders);
            return balance;
        }

        #endregion

        #region  单体账务及统计结算

        /// <summary>
        /// 单体账务及统计结算
        /// </summary>
        /// <param name="wc"></param>
        /// <returns></returns>
        private BalanceMode<Accounts> ComputeSingleAccAndStat(THAccounts wc)
        {
            // This uses the same service call as the team path but passes "#" and keeps every
            // returned row.
            var balance = ServiceConnect.HotelConnect.SearchHAccountsAndBalance(wc,"#");
            //统计数据组装
            SetAccountOrderComputeData(balance, AccountsOrders);
            return balance;
        }

        #endregion

        #region 联房账户统计结算

        /// <summary>
        /// 联房账户统计结算
        /// </summary>
        /// <param name="ao"></param>
        /// <param name="removeMoney"></param>
        private void GetAllianceAccStat(AccountsOrder ao,decimal? removeMoney=0)
        {
            var data = ServiceConnect.HotelConnect.GetAllianceAccStat(ao.RelaCode);
            //判断如果是结算的不处理联房账户的统计结算，非结算处理
            if (removeMoney != 0)
            {
                // Any non-zero removeMoney, including null, enters this block. With null, each
                // subtraction yields null, Ye is null, the else branch sets DisYe to null, and
                // rounding later turns these into 0.
                data.Ff = (data.Ff - removeMoney);//实收欠费=欠费-结算的钱
                data.Zxf = (data.Zxf - removeMoney);//订单总消费
                data.Ye = (data.Zsk - data.Zxf - data.Thirdxf);//余额=总收款—订单消费-第三方支付
                // Example: Zsk 1000, Zxf 900 minus removeMoney 100 gives 800, Thirdxf 50, so Ye =
                // 150 > 0 gives "应退" and DisYe 150. Ye of exactly 0 is labelled "应收" with DisYe 0.
                if (data.Ye > 0)
                {
                    data.YsYt = "应退";
                    data.DisYe = data.Ye;
                }
                else
                {
                    data.YsYt = "应收";
                    data.DisYe =  -data.Ye;//相反数
                }
            }
            SetAllianceStatData(data,ao);
        }

        /// <summary>
        /// 联房账户统计结算
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ao"></param>
        private void SetAllianceStatData(AccStatData data,AccountsOrder ao)
        {
            ao.YsYt = data.YsYt;
            // Every nullable figure becomes 0 when missing and is rounded to two places with
            // Math.Round's default midpoint-to-even rule: 2.345 becomes 2.34 and 2.355 becomes
            // 2.36.
            ao.DisYe = Math.Round(data.DisYe ?? 0, 2);
            ao.Ye = Math.Round(data.Ye ?? 0, 2);
            ao.Ff = Math.Round(data.Ff ?? 0, 2);
            ao.Sp = Math.Round(data.Sp ?? 0, 2);
            ao.Zxf = Math.Round(data.Zxf ?? 0, 2);
            ao.Cy = Math.Round(data.Cy ?? 0, 2);
            ao.Settle = Math.Round(data.Settle ?? 0, 2);
            ao.Unsettle = Math.Round(data.Unsettle ?? 0, 2);
            ao.Ysq = Math.Round(data.Ysq ?? 0, 2);
            ao.GFE = Math.Round(data.GFE ?? 0, 2);
            ao.Hydb = Math.Round(data.Hydb ?? 0, 2);
            ao.Xj = Math.Round(data.Xj ?? 0, 2);
            ao.Yhk = Math.Round(data.Yhk ?? 0, 2);
            ao.Hyk = Math.Round(data.Hyk ?? 0, 2);
            ao.Qtsk = Math.Round(data.Qtsk ?? 0, 2);
            // These three payment fields are copied as they are, without rounding or null
            // defaulting.
            ao.WxPAY = data.WxPAY;
            ao.ZfbPay = data.ZfbPay;
            ao.WxZfbPay = data.WxZfbPay;
            ao.Zsk = Math.Round(data.Zsk ?? 0, 2);
            ao.ExistDeposit = Math.Round(data.ExistDeposit ?? 0, 2);
            ao.Unit = Math.Round(data.Unit ?? 0, 2);
            ao.Medi = Math.Round(data.Medi ?? 0, 2);
            ao.Grr = Math.Round(data.Grr ?? 0, 2);
            ao.Grc = Math.Round(data.Grc ?? 0, 2);
            ao.Md = Math.Round(data.Md ?? 0, 2);
            ao.Zp = Math.Round(data.Zp ?? 0, 2);
            ao.Djq = Math.Round(data.Djq ?? 0, 2);
            ao.Zdy = Math.Round(data.Zdy ?? 0, 2);
            ao.Groupc = Math.Round(data.Groupc ?? 0, 2);
            ao.Groupr = Math.Round(data.Groupr ?? 0, 2);
            ao.Thirdxf = Math.Round(data.Thirdxf ?? 0, 2);

            // Because the three fields were rounded to non-null values just above, the sum cannot
            // be null here. Example: Grc 100, Groupc 20, Thirdxf 5.5 gives Totalys 125.5.
            ao.Totalys = Math.Round(((ao.Grc + ao.Groupc) + ao.Thirdxf) ?? 0, 2);
           SetThirdData(ao);
        }

        #endregion

        #region 账务结算统计数据组装

        /// <summary>
        /// 账务结算统计数据组装
        /// </summary>
        /// <param name="balance"></param>
        /// <param name="ao"></param>
        private void SetAccountOrderComputeData(BalanceMode<Accounts> balance, AccountsOrder ao)
        {
            // Unlike the linked-room path, these values are copied without rounding, so nulls from
            // the server stay null on the order.
            ao.YsYt = balance.OrderAccount.YsYt;
            ao.DisYe = balance.OrderAccount.DisYe;
            ao.Ye = balance.OrderAccount.Ye;
            ao.Ff = balance.OrderAccount.Ff;
            ao.Sp = balance.OrderAccount.Sp;
            ao.Zxf = balance.OrderAccount.Zxf;
            ao.Cy = balance.OrderAccount.Cy;
            ao.Settle = balance.OrderAccount.Settle;
            // Unsettle is derived rather than copied. Example: Zxf 800 and Settle 300 give 500. If
            // either is null the result is null.
            ao.Unsettle = balance.OrderAccount.Zxf - ao.Settle;
            ao.Ysq = balance.OrderAccount.Ysq;
            ao.GFE = balance.OrderAccount.GFE;
            ao.Hydb = balance.OrderAccount.Hydb;
            ao.Xj = balance.OrderAccount.Xj;
            ao.Yhk = balance.OrderAccount.Yhk;
            ao.Hyk = balance.OrderAccount.Hyk;
            ao.Qtsk = balance.OrderAccount.Qtsk;
            ao.WxPAY = balance.OrderAccount.WxPay;
            ao.ZfbPay = balance.OrderAccount.ZfbPay;
            ao.WxZfbPay = balance.OrderAccount.WxZfbPay;
            ao.Zsk = balance.OrderAccount.Zsk;
            ao.ExistDeposit = balance.OrderAccount.ExistDeposit;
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
            // If any of Grc, Groupc or Thirdxf is null the sum is null, and Totalys becomes 0.
            ao.Totalys = Math.Round(((ao.Grc + ao.Groupc)+ao.Thirdxf)??0, 2);
            SetThirdData(ao);
        }

        /// <summary>
        /// 设置第三方账务显示的数据
        /// </summary>
        /// <param name="ao"></param>
        private void SetThirdData(AccountsOrder ao)
        {
            TUOrder odr = null;
            // Without an order number no lookup is made, odr stays null, and neither type branch
            // runs.
            if (!string.IsNullOrWhiteSpace(ao._order_no))
                odr = ServiceConnect.UserConnect.SearchUOrder(new TUOrder { _order_no = ao._order_no }).FirstOrDefault();

            //第三方会议订单不明细自己的含税分配，总的使用会议模块传递的数据
            if (odr != null && odr._order_type == "6")
            {
                //判断是否是第三方会议订单
                ao._order_type = odr._order_type;
                // For type "6", DayNight defaults to 1 when the order has no day count.
                // CreditLimit_Mine adds the room allowance and the guarantee.
                ao.RoomPrice = odr._price;
                ao.DayNight = odr._days ?? 1;
                ao.Guarantee = odr._credit_limit;
                ao.OrderAllRoomPrice = odr._room_credit_limit;
                ao.CreditLimit_Mine = Math.Round((ao.OrderAllRoomPrice + ao.Guarantee) ?? 0, 2);
                // Example: Ff 500 minus OrderAllRoomPrice 300 gives ExRoomPrice 200. Sp 50 minus
                // Guarantee 80 gives -30, clamped to 0, so FaceMoney is 200.
                ao.ExRoomPrice = Math.Round((ao.Ff - ao.OrderAllRoomPrice) ?? 0, 2);

                //避免小于零的情况
                if (ao.ExRoomPrice <= 0 && ao.ExRoomPrice != null)
                {
                    ao.ExRoomPrice = 0;
                }
                ao.ExOtherFee = Math.Round((ao.Sp - ao.Guarantee) ?? 0, 2);

                if (ao.ExOtherFee <= 0 && ao.ExOtherFee != null)
                {
                    ao.ExOtherFee = 0;
                }
                ao.FaceMoney = Math.Round((ao.ExRoomPrice + ao.ExOtherFee) ?? 0, 2);
            }
            // This is a separate if, not an else. A type "6" order never reaches it because the
            // type cannot also be "7".
            if (odr != null && odr._order_type == "7")
            {
                ao._order_type = odr._order_type;
                ao.RoomPrice = odr._price;
                ao.DayNight = odr._days ?? 1;
                ao.Guarantee = odr._credit_limit;
                ao.OrderAllRoomPrice = odr._room_credit_limit;
                ao.GiftPrice = odr._gift_flash_limit;
                ao.CreditLimit_Mine = Math.Round((ao.OrderAllRoomPrice + ao.Guarantee) ?? 0, 2);

                // ExRoomPrice is not recalculated for type "7". This clamps whatever value the
                // order already carries.
                if (ao.ExRoomPrice <= 0 && ao.ExRoomPrice != null)
                {
                    ao.ExRoomPrice = 0;
                }
                // Zsk is subtracted after rounding. Example: Zxf 1200, CreditLimit_Mine 1000, Zsk
                // 150 gives 200 − 150 = 50, and negative results become 0. A null Zsk leaves
                // FaceMoney null, which the clamp below skips.
                ao.FaceMoney = Math.Round((ao.Zxf - ao.CreditLimit_Mine) ?? 0, 2) - ao.Zsk;

                if (ao.FaceMoney <= 0 && ao.FaceMoney != null)
                {
                    ao.FaceMoney = 0;
                }
            }
            // GetAllOrders runs for every order, with odr passed as null when no lookup was made
            // or nothing matched.
            GetAllOrders(ao, odr);
        }
        #endregion
    }
}
