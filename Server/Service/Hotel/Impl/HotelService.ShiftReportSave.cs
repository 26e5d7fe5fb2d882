/*
 * Closes the current shift for a hotel and opens the next one in a single call. It reads the
 * stored shift's opening balances and pulls one aggregated row each from an account report and a
 * cash report. Each keyed total in those rows is copied into a new shift record, and subtotals,
 * hand-in amounts and carry-forward amounts are derived for two balance sets, Y and S. The closed
 * shift must be updated first; only then is a new open shift saved, seeded with the carry-forward
 * amounts. After that, missing business-report days are regenerated when the hotel's day-start
 * constant is "25:00", and one upload record is queued per matched shift row when the hotel has a
 * QlyHotelCode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel.Activation;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Gv;
using MELREVIO.Server.Models.Hotel.Gds;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Common;
using BusinessDataAccessFacade;
using MsgPush.Impl;
using MELREVIO.Server.Models.Card;
using MELREVIO.Server.Models.Hotel.Local;
using MELREVIO.Server.Models.Hotel.Power;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Core.Common;
using Quartz;
using MELREVIO.Server.Service.Scheduler.Impl;
using MELREVIO.Server.Core.Cache;
using MessageTemplate.IService;
using System.Linq;
using AI.ECS.AOP.API;
using AI.ECS.AOP.API.Constant;
using MELREVIO.Server.NewModel.Message;
using MELREVIO.Server.Service.BusinessReport;
using MELREVIO.Server.Service.BusinessReport.Impl;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.FlowControl;
using MELREVIO.Server.NewModel.FlowControl;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService,
        IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService,IHEventPointExchRoomLogService,
        IHotelService, IHBusinessService, IHBusinessRemarkService,
        INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService,
        IPrintDataService, IBankAccountService,
        IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService,
        IRoleService, IRolePermService, IUserRoleService, IHLinkService,
        IUpdateLogService,ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService,
        IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService ,IHPrintHistoryService,IHMessageService,
        IHInvoiceRecordsService,IHGuestcontrolService,IHAccountBookService,IHChangeOrderService,ISysConfigService, IHPhoneService
    {

        /// <summary>
        /// 保存交班报表
        /// </summary>
        /// <param name="hAccount"></param>
        /// <returns></returns>
        public string SaveHShiftReport(THAccounts hAccount)
        {
            try
            {
                // Built empty rather than loaded from storage. From the stored row, only its four
                // opening balances are read further down.
                THShift hShift = new THShift();
                //获取酒店code
                string hotelCode = hAccount.HotelCode;
                // An empty code in the request falls back to the logged-in user's hotel.
                if (string.IsNullOrEmpty(hAccount.HotelCode))
                {
                    hotelCode = User.GetUser().HotelCode;
                }
                // Written back into hAccount so that both report queries below filter on the same
                // hotel as the shift lookup.
                hAccount.HotelCode = hotelCode;
                hShift.Hotelcode = hotelCode;
                // ClassNo names the shift being closed; the same number is used to find its stored
                // row.
                hShift.No = hAccount.ClassNo;
                hShift.Endtime = DateTime.Now;
                // Marks this shift as handed over (1). The successor created after a successful
                // update gets 0.
                hShift.Whether = 1; //是否已经交班 0未交班 1已交班
                hShift.Creator = User.GetUser().Name; //操作人
                // Rows matching hotel and shift number. The same list is iterated again at the end
                // to queue one upload per row, so its Ids refer to the closed shift, not the new
                // one.
                List<THShift> shifts = BusinessFacade.HShiftBusiness.SearchHShift(new THShift() { Hotelcode = hotelCode, No = hAccount.ClassNo }, null);
                // Opening balances carried in from the previous handover. The Y pair and the S
                // pair are tracked separately through every step below.
                hShift.YOnshiftBank = shifts.FirstOrDefault().YOnshiftBank;
                hShift.YOnshiftCash = shifts.FirstOrDefault().YOnshiftCash;
                hShift.SOnshiftBank = shifts.FirstOrDefault().SOnshiftBank;
                hShift.SOnshiftCash = shifts.FirstOrDefault().SOnshiftCash;
                // Only the first row of each result is read. Each row is expected to hold one
                // column per total, keyed by the short codes tested below.
                IList<Hashtable> hts = BusinessFacade.HAccountsBusiness.Select_Acc_Report(hAccount);
                IList<Hashtable> hts2 = BusinessFacade.HAccountsBusiness.Select_Cash_Report(hAccount);
                // Keys that match no branch are ignored, and fields whose key is absent keep their
                // default. Every matched value must convert to decimal text, or the conversion
                // throws and the whole save fails through the catch.
                foreach (DictionaryEntry de in hts[0])
                {  //账户明细
                    if (de.Key.Equals("qrz"))
                    {
                        hShift.AccFull = Convert.ToDecimal(de.Value.ToString());//房费全日租
                    }
                    else if (de.Key.Equals("brz"))
                    {
                        hShift.AccHalf = Convert.ToDecimal(de.Value.ToString());//半日租
                    }
                    else if (de.Key.Equals("zd"))
                    {
                        hShift.AccHour = Convert.ToDecimal(de.Value.ToString());//钟点房
                    }
                    else if (de.Key.Equals("ffzk"))
                    {
                        hShift.AccDiscount = Convert.ToDecimal(de.Value.ToString());//房费折扣
                    }
                    else if (de.Key.Equals("jcf"))
                    {
                        hShift.AccBed = Convert.ToDecimal(de.Value.ToString());//加床费
                    }
                    else if (de.Key.Equals("kfb"))
                    {
                        hShift.AccShop = Convert.ToDecimal(de.Value.ToString());//小商品赔偿费
                    }
                    else if (de.Key.Equals("pc"))
                    {
                        hShift.AccCompensation = Convert.ToDecimal(de.Value.ToString());//补偿费
                    }
                    else if (de.Key.Equals("hy"))
                    {
                        hShift.AccMeet = Convert.ToDecimal(de.Value.ToString());//会议费
                    }
                    else if (de.Key.Equals("dh"))
                    {
                        hShift.AccPhone = Convert.ToDecimal(de.Value.ToString());//电话费
                    }
                    else if (de.Key.Equals("cy"))
                    {
                        hShift.AccCy = Convert.ToDecimal(de.Value.ToString());//餐饮费
                    }
                    else if (de.Key.Equals("kl"))
                    {
                        hShift.AccKl = Convert.ToDecimal(de.Value.ToString());//卡类
                    }
                    else if (de.Key.Equals("qt"))
                    {
                        hShift.AccConsumpOther = Convert.ToDecimal(de.Value.ToString());//其他消费
                    }
                    else if (de.Key.Equals("zdy"))
                    {
                        hShift.AccOther = Convert.ToDecimal(de.Value.ToString());//自定义
                    }
                    else if (de.Key.Equals("zp"))
                    {
                        hShift.AccCheck = Convert.ToDecimal(de.Value.ToString());//支票
                    }
                    else if (de.Key.Equals("djj"))
                    {
                        hShift.AccSecurities = Convert.ToDecimal(de.Value.ToString());//存抵押金
                    }
                    else if (de.Key.Equals("hyk"))
                    {
                        hShift.AccMember = Convert.ToDecimal(de.Value.ToString());//会员卡
                    }
                    else if (de.Key.Equals("md"))
                    {
                        hShift.AccFree = Convert.ToDecimal(de.Value.ToString());//免单
                    }
                    else if (de.Key.Equals("zj"))
                    {
                        hShift.AccMedi = Convert.ToDecimal(de.Value.ToString());//中间账
                    }
                    else if (de.Key.Equals("dw"))
                    {
                        hShift.AccUnit = Convert.ToDecimal(de.Value.ToString());//单位
                    }
                    else if (de.Key.Equals("grr"))
                    {
                        hShift.AccPaid = Convert.ToDecimal(de.Value.ToString());//个人账
                    }
                    else if (de.Key.Equals("groups"))
                    {
                        hShift.AccGroup = Convert.ToDecimal(de.Value.ToString());//团队账
                    }
                    else if (de.Key.Equals("thirdparty"))
                    {
                        hShift.AccThirdParty = Convert.ToDecimal(de.Value.ToString());//第三方账
                    }
                    else if (de.Key.Equals("hycz"))
                    {
                        hShift.AccMemberPay = Convert.ToDecimal(de.Value.ToString());//会员账
                    }
                    else if (de.Key.Equals("hyczxj"))
                    {
                        // The member top-up split by channel comes only from this account row. It
                        // is reused in the hand-in, Y and S calculations, even for the cash-side
                        // figures.
                        hShift.MemberpayCash = Convert.ToDecimal(de.Value.ToString());//会员账-现金
                    }
                    else if (de.Key.Equals("hyczyhk"))
                    {
                        hShift.MemberpayBank = Convert.ToDecimal(de.Value.ToString());//会员账-银行卡
                    }
                    else if (de.Key.Equals("hyczali"))
                    {
                        hShift.MemberpayAli = Convert.ToDecimal(de.Value.ToString());//会员账-支付宝
                    }
                    else if (de.Key.Equals("hyczwxin"))
                    {
                        hShift.MemberpayWXin = Convert.ToDecimal(de.Value.ToString());//会员账-微信
                    }
                    else if (de.Key.Equals("hyczqt"))
                    {
                        hShift.MemberpayOthers = Convert.ToDecimal(de.Value.ToString());//会员账-其他
                    }
                    else if (de.Key.Equals("hyczzs"))
                    {
                        hShift.MemberpayPresent = Convert.ToDecimal(de.Value.ToString());//会员账-赠送
                    }
                    else if (de.Key.Equals("ysq"))
                    {
                        // Stored on the shift but not used in any derived total below.
                        hShift.PreAuthorization = Convert.ToDecimal(de.Value.ToString());//预授权
                    }
                    else if (de.Key.Equals("xjs"))
                    {
                        // Collected and refunded cash are kept apart here and netted right after
                        // the loop.
                        hShift.AccCashColl = Convert.ToDecimal(de.Value.ToString());//现金收
                    }
                    else if (de.Key.Equals("xjt"))
                    {
                        hShift.AccCashOut = Convert.ToDecimal(de.Value.ToString());//现金退
                    }
                    else if (de.Key.Equals("yhks"))
                    {
                        hShift.AccBankColl = Convert.ToDecimal(de.Value.ToString());//银行卡收
                    }
                    else if (de.Key.Equals("yhkt"))
                    {
                        hShift.AccBankOut = Convert.ToDecimal(de.Value.ToString());//银行卡退
                    }
                    else if (de.Key.Equals("wxinpay"))
                    {
                        hShift.AccWxinPay = Convert.ToDecimal(de.Value.ToString());//微信支付
                    }
                    else if (de.Key.Equals("alipay"))
                    {
                        hShift.AccAliPay = Convert.ToDecimal(de.Value.ToString());//支付宝
                    }
                }
                // Net per channel is collected minus refunded; for example, 500 collected and 120
                // refunded gives AccCashSum 380.
                hShift.AccCashSum = hShift.AccCashColl - hShift.AccCashOut;
                hShift.AccBankSum = hShift.AccBankColl - hShift.AccBankOut;
                // Sum of the unit, intermediate, personal and group ledger totals. It feeds Dj
                // below as a settlement-side amount.
                hShift.AccGuaSum = hShift.AccUnit + hShift.AccMedi + hShift.AccPaid + hShift.AccGroup;
                // The discount is added, not subtracted, so whether it lowers the room subtotal
                // depends on the sign the report query returns.
                hShift.AccRoomSum = hShift.AccFull + hShift.AccHalf + hShift.AccHour + hShift.AccBed + hShift.AccDiscount;
                // Sum of seven consumption items. AccOther and AccCheck are left out here and
                // counted on the settlement side in Dj instead.
                hShift.AccShopSum = hShift.AccShop + hShift.AccCompensation + hShift.AccMeet + hShift.AccPhone + hShift.AccKl + hShift.AccConsumpOther + hShift.AccCy;
                // Same mapping for the cash-report row. It carries only two member keys (hycz and
                // hyczqt), so the per-channel member split always comes from the account row.
                foreach (DictionaryEntry de in hts2[0])
                { //现金报表
                    if (de.Key.Equals("qrz"))
                    {
                        hShift.CashFull = Convert.ToDecimal(de.Value.ToString());//房费全日租
                    }
                    else if (de.Key.Equals("brz"))
                    {
                        hShift.CashHalf = Convert.ToDecimal(de.Value.ToString());//半日租
                    }
                    else if (de.Key.Equals("zd"))
                    {
                        hShift.CashHour = Convert.ToDecimal(de.Value.ToString());//钟点房
                    }
                    else if (de.Key.Equals("ffzk"))
                    {
                        hShift.CashDiscount = Convert.ToDecimal(de.Value.ToString());//房费折扣
                    }
                    else if (de.Key.Equals("jcf"))
                    {
                        hShift.CashBed = Convert.ToDecimal(de.Value.ToString());//// 加床费
                    }
                    else if (de.Key.Equals("kfb"))
                    {
                        hShift.CashShop = Convert.ToDecimal(de.Value.ToString());//小商品赔偿费
                    }
                    else if (de.Key.Equals("pc"))
                    {
                        hShift.CashCompensation = Convert.ToDecimal(de.Value.ToString());//补偿费
                    }
                    else if (de.Key.Equals("hy"))
                    {
                        hShift.CashMeet = Convert.ToDecimal(de.Value.ToString());//会议费
                    }
                    else if (de.Key.Equals("dh"))
                    {
                        hShift.CashPhone = Convert.ToDecimal(de.Value.ToString());//电话费
                    }
                    else if (de.Key.Equals("cy"))
                    {
                        hShift.CashCy = Convert.ToDecimal(de.Value.ToString());//餐饮费
                    }
                    else if (de.Key.Equals("kl"))
                    {
                        hShift.CashKl = Convert.ToDecimal(de.Value.ToString());//卡类
                    }
                    else if (de.Key.Equals("qt"))
                    {
                        hShift.CashConsumpOther = Convert.ToDecimal(de.Value.ToString());//其他消费
                    }
                    else if (de.Key.Equals("zdy"))
                    {
                        hShift.CashOther = Convert.ToDecimal(de.Value.ToString());//自定义
                    }
                    else if (de.Key.Equals("zp"))
                    {
                        hShift.CashCheck = Convert.ToDecimal(de.Value.ToString());//支票
                    }
                    else if (de.Key.Equals("djj"))
                    {
                        hShift.CashSecurities = Convert.ToDecimal(de.Value.ToString());//存抵押金
                    }
                    else if (de.Key.Equals("hyk"))
                    {
                        hShift.CashMember = Convert.ToDecimal(de.Value.ToString());//会员卡
                    }
                    else if (de.Key.Equals("md"))
                    {
                        hShift.CashFree = Convert.ToDecimal(de.Value.ToString());//免单
                    }
                    else if (de.Key.Equals("zj"))
                    {
                        hShift.CashMedi = Convert.ToDecimal(de.Value.ToString());//中间账
                    }
                    else if (de.Key.Equals("dw"))
                    {
                        hShift.CashUnit = Convert.ToDecimal(de.Value.ToString());//单位
                    }
                    else if (de.Key.Equals("grr"))
                    {
                        hShift.CashPaid = Convert.ToDecimal(de.Value.ToString());//个人账
                    }
                    else if (de.Key.Equals("groups"))
                    {
                        hShift.CashGroup = Convert.ToDecimal(de.Value.ToString());//团队账
                    }
                    else if (de.Key.Equals("thirdparty"))
                    {
                        hShift.CashThirdParty = Convert.ToDecimal(de.Value.ToString());//第三方账
                    }
                    else if (de.Key.Equals("hycz"))
                    {
                        hShift.CashMemberPay = Convert.ToDecimal(de.Value.ToString());//会员账
                    }
                    else if (de.Key.Equals("hyczqt"))
                    {
                        hShift.CashMemberPayOthers = Convert.ToDecimal(de.Value.ToString());//会员账-其他
                    }
                    else if (de.Key.Equals("xjs"))
                    {
                        hShift.CashCashColl = Convert.ToDecimal(de.Value.ToString());//现金收
                    }
                    else if (de.Key.Equals("xjt"))
                    {
                        hShift.CashCashOut = Convert.ToDecimal(de.Value.ToString());//现金退
                    }
                    else if (de.Key.Equals("yhks"))
                    {
                        hShift.CashBankColl = Convert.ToDecimal(de.Value.ToString());//银行卡收
                    }
                    else if (de.Key.Equals("yhkt"))
                    {
                        hShift.CashBankOut = Convert.ToDecimal(de.Value.ToString());//银行卡退
                    }
                    else if (de.Key.Equals("alipay")) {
                        hShift.CashAliPay = Convert.ToDecimal(de.Value.ToString());//支付宝
                    }
                    else if (de.Key.Equals("wxinpay")) {
                        hShift.CashWxinPay = Convert.ToDecimal(de.Value.ToString());//微信
                    }
                }
                // Same derivations as the account side, applied to the cash-report fields. Of
                // these, only CashCashSum and CashBankSum feed the S handover below.
                hShift.CashCashSum = hShift.CashCashColl - hShift.CashCashOut;
                hShift.CashBankSum = hShift.CashBankColl - hShift.CashBankOut;
                hShift.CashGuaSum = hShift.CashUnit + hShift.CashMedi + hShift.CashPaid + hShift.CashGroup;
                hShift.CashRoomSum = hShift.CashFull + hShift.CashHalf + hShift.CashHour + hShift.CashBed + hShift.CashDiscount;
                hShift.CashShopSum = hShift.CashShop + hShift.CashCompensation + hShift.CashMeet + hShift.CashPhone + hShift.CashKl + hShift.CashConsumpOther + hShift.CashCy;

                // Hand-in per channel is the account-side net plus the member top-up in that
                // channel; for example, AccCashSum 380 plus MemberpayCash 20 gives HandinCash 400.
                hShift.HandinCash = hShift.AccCashSum + hShift.MemberpayCash;
                hShift.HandinBank = hShift.AccBankSum + hShift.MemberpayBank;
                hShift.HandinAli = hShift.AccAliPay + hShift.MemberpayAli;
                hShift.HandinWXin = hShift.AccWxinPay + hShift.MemberpayWXin;
                // Di totals the charges and Dj totals the settlements, and figure is their
                // difference. With lifted nullable arithmetic, a null operand makes the sum null;
                // comparisons with null are then false, so the final else branch is taken.
                decimal? Di = (hShift.AccRoomSum + hShift.AccShopSum + hShift.AccThirdParty);  //请款单位合计
                decimal? Dj = (hShift.AccMember + hShift.AccGuaSum + hShift.AccFree + hShift.AccSecurities + hShift.AccCheck + hShift.AccOther + hShift.AccAliPay + hShift.AccWxinPay + hShift.MemberpayOthers);//账户挂账合计
                decimal? figure = Di - Dj;//差额 
                if (Di >= Dj)
                {
                    // Bank and cash checks are the account-side net plus the shift's opening
                    // balance, with a missing opening balance counted as 0.
                    decimal? checkSummary = hShift.AccBankSum + (hShift.YOnshiftBank ?? 0);//差额核对 银行
                    decimal? checkSummary2 = hShift.AccCashSum + (hShift.YOnshiftCash ?? 0);//差额核对 现金
                    // For example, with figure 1000, checkSummary 300, checkSummary2 200,
                    // MemberpayBank 50 and MemberpayCash 20: YShiftBank is 350, YShiftCash is 720,
                    // YNextshiftCash is 200+20-720=-500, and YNextshiftBank is 0.
                    if (figure >= checkSummary)
                    { //如果请款单位 大于 账户挂账
                        hShift.YShiftBank = checkSummary + hShift.MemberpayBank;
                        hShift.YShiftCash = figure - checkSummary + hShift.MemberpayCash;
                        hShift.YNextshiftCash = checkSummary2 + hShift.MemberpayCash - hShift.YShiftCash;
                        hShift.YNextshiftBank = 0;
                    }
                    else
                    {
                        // Here the difference is smaller than the bank check. For example, with
                        // figure 100, checkSummary 300, checkSummary2 200, MemberpayBank 50 and
                        // MemberpayCash 20: YShiftCash is 20, YShiftBank is 150, YNextshiftCash is
                        // 200, and YNextshiftBank is 300+50-150=200.
                        hShift.YShiftCash = hShift.MemberpayCash;
                        hShift.YShiftBank = figure + hShift.MemberpayBank;
                        hShift.YNextshiftCash = checkSummary2;
                        hShift.YNextshiftBank = checkSummary + hShift.MemberpayBank - hShift.YShiftBank;
                    }
                }
                else
                {
                    // Settlements exceed charges, so figure is negative. Any negative part of
                    // MemberpayBank+figure is taken off the cash handover; for example, figure -80
                    // with MemberpayBank 50 gives -30, so YShiftCash is 20-30=-10 and YShiftBank
                    // is 0.
                    hShift.YShiftCash = hShift.MemberpayCash + (hShift.MemberpayBank + figure > 0 ? 0 : hShift.MemberpayBank + figure);
                    hShift.YShiftBank = hShift.MemberpayBank + figure <= 0 ? 0 : hShift.MemberpayBank + figure;
                    // Subtracting a negative figure raises the carried cash; with figure -80, the
                    // next shift gets the opening cash plus AccCashSum plus 80.
                    hShift.YNextshiftCash = (hShift.YOnshiftCash ?? 0) + hShift.AccCashSum - figure;
                    hShift.YNextshiftBank = (hShift.YOnshiftBank ?? 0) + hShift.AccBankSum;
                }
                // The S set ignores Di and Dj. For example, with SOnshiftCash 100, AccCashSum 380,
                // MemberpayCash 20 and CashCashSum 300: SShiftCash is 320, and SNextshiftCash is
                // 100+380+20-320=180.
                hShift.SShiftCash = hShift.CashCashSum + hShift.MemberpayCash;
                hShift.SShiftBank = hShift.CashBankSum + hShift.MemberpayBank;
                hShift.SNextshiftCash = (hShift.SOnshiftCash ?? 0) + hShift.AccCashSum + hShift.MemberpayCash - hShift.SShiftCash;
                hShift.SNextshiftBank = (hShift.SOnshiftBank ?? 0) + hShift.AccBankSum + hShift.MemberpayBank - hShift.SShiftBank;
                // The closed record must be stored before a successor is opened. A false result
                // stops everything and surfaces as ERRORSHIFT0.
                bool i = BusinessFacade.HShiftBusiness.UpdateHShift(hShift);
                if (i)
                {//更新交班表
                    THShift shift_New = new THShift();
                    // The new shift number comes from the serial generator under Constants.BC.
                    string strid = BusinessFacade.SerialNoBusiness.GetSerialNo(Constants.BC);
                    shift_New.No = strid;
                    shift_New.Whether = 0;
                    shift_New.Hotelcode = hotelCode;
                    // The next-shift amounts just computed become the successor's opening
                    // balances, so each handover chains its carry-forward into the next one.
                    shift_New.YOnshiftCash = hShift.YNextshiftCash;
                    shift_New.YOnshiftBank = hShift.YNextshiftBank;
                    shift_New.SOnshiftCash = hShift.SNextshiftCash;
                    shift_New.SOnshiftBank = hShift.SNextshiftBank;
                    shift_New.Starttime = DateTime.Now;
                    // Business-report regeneration and upload queuing run only after both the
                    // update and this save succeed.
                    bool saved = BusinessFacade.HShiftBusiness.SaveHShift(shift_New);
                    if (saved)
                    {
                        //自定义初始化时间
                        List<THSysConstant> lt1 = BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant() { HotelCode = hotelCode, Code = "T_HTIME" });
                        // A missing constant yields "0", so regeneration runs only when the stored
                        // value is exactly "25:00".
                        string dayTimeValue = lt1.Count > 0 ? lt1[0].FirstValue : "0"; //初始化时间
                        //如果是25小时制 生成昨天的数据
                        if (dayTimeValue == "25:00")
                        {
                            // second supplies the current time of day, which is grafted onto
                            // stored dates to set the window boundaries.
                            DateTime toDay = DateTime.Now.Date;
                            DateTime second = DateTime.Now;
                            DateTime yestoDay = toDay.AddDays(-1);
                            BusinessFacade.HBusinessBusiness.SearchHBusiness(new THBusiness() { HotelCode = hotelCode, BusinessDate = yestoDay });
                            // All business rows for the hotel, sorted newest first, so index 0
                            // holds the latest business date.
                            List<THBusiness> lt = BusinessFacade.HBusinessBusiness.SearchHBusiness(new THBusiness() { HotelCode = hotelCode });
                            List<THBusiness> h_BusinessList = lt.OrderByDescending(x => x.BusinessDate).ToList();
                            IGenerateBusinessReptSer generateBusinessReptSer = SpringContextHolder<IGenerateBusinessReptSer>.GetObject("GenerateBusinessReptSer");
                            //判断数据库里 面 是否存在营业数据
                            if (h_BusinessList.Count > 0)
                            {
                                // The latest row's BusinessEndDatetime must have a value; reading
                                // .Value on an empty nullable throws.
                                DateTime dt = h_BusinessList[0].BusinessEndDatetime.Value;
                                // Keeps the date of the last stored end and replaces its time with
                                // the current clock time. For example, a last end of day D at
                                // 22:10 read at 09:30 gives day D at 09:30.
                                DateTime endData = dt.Date.AddHours(second.Hour).AddMinutes(second.Minute).AddSeconds(second.Second);
                                //相差几天
                                int diffDays = (yestoDay - h_BusinessList[0].BusinessDate.Value).Days;
                                if (diffDays >= 1)
                                {
                                    CheckinAnalysisByRoomtypeHelper helper = new CheckinAnalysisByRoomtypeHelper();
                                    for (int i2 = 1; i2 <= diffDays; i2++)
                                    {
                                        // The first window starts at the stored end time and runs
                                        // to endData plus one day. Each later window spans one
                                        // whole day, from endData+(i2-1) to endData+i2, so the
                                        // windows line up end to start.
                                        if (i2 == 1)
                                        {
                                            //已有的营业日期,到  今天的0点到25点，
                                            generateBusinessReptSer.ProcessData(dt, endData.AddDays(1), hotelCode);

                                            generateBusinessReptSer.MakeAnalysisByGuestData(dt, endData.AddDays(1), hotelCode);

                                            generateBusinessReptSer.MakeAnalysisByStandandData(dt, endData.AddDays(1), hotelCode);
                                            helper.MakeAnalysisByRoomtypeData(dt, endData.AddDays(1), hotelCode);
                                        }
                                        else
                                        {
                                            DateTime start = endData.AddDays(i2 - 1);
                                            DateTime end = start.AddDays(1);
                                            generateBusinessReptSer.ProcessData(start, end, hotelCode);

                                            generateBusinessReptSer.MakeAnalysisByGuestData(start, end, hotelCode);

                                            generateBusinessReptSer.MakeAnalysisByStandandData(start, end, hotelCode);
                                            helper.MakeAnalysisByRoomtypeData(start, end, hotelCode);
                                        }
                                    }
                                }
                            }
                            else
                            {//否则生成昨天的营业数据
                                // No business rows exist at all, so the report is generated from
                                // the shift instead of from a date range.
                                generateBusinessReptSer.GenerateBusinessReptByShift(hotelCode);
                            }
                        }
                        //交班更新营业报表数据存储表
                        var qlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
                        if (!string.IsNullOrEmpty(qlyHotelCode))
                        {
                            foreach (THShift hs in shifts)
                            {
                                var hupdown = new THXmlUpdown() { Hotelcode = hotelCode, QlyHotelcode = qlyHotelCode };
                                // Each matched shift row is queued as a TImportReport entry with
                                // flag "1", its Id, and the caller's Model.
                                SaveHXmlUpdown(hupdown, BusinessType.TImportReport, "1", hs.Id.ToString(), hAccount.Model);
                            }
                        }
                        // Returned only after the update, the save, any regeneration and the
                        // queuing have all finished without throwing.
                        return Constants.SUCCESS;
                    }
                    else
                    {
                        throw new Exception(Constants.ERRORSHIFT0);//保存交班信息出错
                    }
                }
                else
                {
                    throw new Exception(Constants.ERRORSHIFT0);//保存交班信息出错
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the ERRORSHIFT0 throws above, reaches callers as a
                // plain Exception that carries only the message, without the original exception
                // type or stack.
                throw new Exception(ex.Message);
            }
        }
    }
}
