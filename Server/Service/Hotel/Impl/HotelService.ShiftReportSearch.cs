/*
 * Builds one shift hand-over report for a hotel by filling a THShift and returning it. The hotel
 * code and class number select the shift record that supplies the carried-over balances. They also
 * select two report queries, an account report and a cash report. Each query's first row is a
 * Hashtable of short string keys mapped onto matching Acc* or Cash* properties. Those properties
 * are then combined into subtotals, the amount due for the shift, and the Y* and S* splits between
 * handing in and carrying to the next shift.
 */
#region Using
using System;
using System.Collections.Generic;
using MELREVIO.Server.Models.Enum;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.HotelBooking;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using log4net;
using MELREVIO.Server.Service.Remoting;
using System.Linq;
using System.Collections;
using System.Transactions;
using MELREVIO.Server.Service.Remoting.Server;
using MELREVIO.Server.NewModel.HUserHotel;
using IPage = MELREVIO.Server.Models.Hotel.IPage;
#endregion

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店服务类
    /// </summary>
    public partial class HotelService : BaseService, IHAccounts,
        IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService,
        IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService,
        IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime,
        ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService

    {
        /// <summary>
        /// Resolves the hotel, loads the prior carried-over amounts and both report rows, then
        /// derives every total from them. The derived steps run in a fixed order because the
        /// subtotals, the hand-in figures and the split all read properties that the two key loops
        /// set.
        /// </summary>
        public THShift SearchHShiftReport(THAccounts hAccount)
        {
            try
            {
                var tp = new THShift();
                string hotelcode = hAccount.HotelCode;
                // An empty or null hotel code falls back to the logged-in user's hotel. The
                // resolved code is written back into hAccount, so the caller's object is changed.
                // Both report queries below receive that same object and filter by the resolved
                // hotel.
                if (string.IsNullOrEmpty(hAccount.HotelCode))
                {
                    hotelcode = User.GetUser().HotelCode;
                }
                hAccount.HotelCode = hotelcode;
                tp.Hotelcode = hotelcode;
                tp.No = hAccount.ClassNo;
                // Creator is always the current user's name, whatever hAccount contains.
                tp.Creator = User.GetUser().Name;
                // Shifts are looked up by hotel code and class number only. A null PageUtil is
                // passed, so the call gets no paging object.
                var shift = new THShift { Hotelcode = hotelcode, No = hAccount.ClassNo };
                var shiftList = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(shift, (PageUtil)null);
                // Each of these four reads calls FirstOrDefault again and takes the first matching
                // shift. If no shift matches, FirstOrDefault returns null, the property access
                // throws, and the catch below rethrows it. The Y pair and S pair read here are the
                // opening balances used by the split at the end.
                tp.YOnshiftBank = shiftList.FirstOrDefault().YOnshiftBank;
                tp.YOnshiftCash = shiftList.FirstOrDefault().YOnshiftCash;
                tp.SOnshiftBank = shiftList.FirstOrDefault().SOnshiftBank;
                tp.SOnshiftCash = shiftList.FirstOrDefault().SOnshiftCash;
                // Only element [0] of each returned list is read, so each query must return at
                // least one row. The two results come from separate queries and are kept separate:
                // the account figures go to Acc* and Memberpay* properties, and the cash figures
                // go to Cash* properties.
                IList<Hashtable> accReports = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.Select_Acc_Report(hAccount);
                IList<Hashtable> cashReports = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.Select_Cash_Report(hAccount);
                // Every entry of the first account row is compared against a fixed set of key
                // strings. Keys outside the set are ignored. A property whose key is absent keeps
                // the value it had when tp was created. Each value is turned into a string and
                // parsed, so a null value, or one whose text is not a number, throws.
                foreach (DictionaryEntry obj in accReports[0])
                {
                    if (obj.Key.Equals("qrz"))
                    {
                        tp.AccFull = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("brz"))
                    {
                        tp.AccHalf = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("zd"))
                    {
                        tp.AccHour = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("ffzk"))
                    {
                        tp.AccDiscount = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("jcf"))
                    {
                        tp.AccBed = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("kfb"))
                    {
                        tp.AccShop = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("pc"))
                    {
                        tp.AccCompensation = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("hy"))
                    {
                        tp.AccMeet = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("dh"))
                    {
                        tp.AccPhone = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("cy"))
                    {
                        tp.AccCy = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("kl"))
                    {
                        tp.AccKl = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("qt"))
                    {
                        tp.AccConsumpOther = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("zdy"))
                    {
                        tp.AccOther = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("zp"))
                    {
                        tp.AccCheck = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("djj"))
                    {
                        tp.AccSecurities = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("hyk"))
                    {
                        tp.AccMember = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("md"))
                    {
                        tp.AccFree = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("zj"))
                    {
                        tp.AccMedi = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("dw"))
                    {
                        tp.AccUnit = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("grr"))
                    {
                        tp.AccPaid = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("groups"))
                    {
                        tp.AccGroup = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("thirdparty"))
                    {
                        tp.AccThirdParty = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("hycz"))
                    {
                        tp.AccMemberPay = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("hyczxj"))
                    {
                        // Only the account loop reads this block of keys for the member top-up
                        // breakdown by payment kind. The cash loop never sets the Memberpay*
                        // properties, so every later cash-side figure that adds them uses these
                        // account-report values.
                        tp.MemberpayCash = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("hyczyhk"))
                    {
                        tp.MemberpayBank = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("hyczzs"))
                    {
                        tp.MemberpayPresent = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("hyczali"))
                    {
                        tp.MemberpayAli = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("hyczwxin"))
                    {
                        tp.MemberpayWXin = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("hyczqt"))
                    {
                        tp.MemberpayOthers = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("ysq"))
                    {
                        // PreAuthorization is filled here but is not used by any calculation in
                        // this method.
                        tp.PreAuthorization = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("xjs"))
                    {
                        tp.AccCashColl = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("xjt"))
                    {
                        tp.AccCashOut = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("yhks"))
                    {
                        tp.AccBankColl = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("yhkt"))
                    {
                        tp.AccBankOut = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("alipay"))
                    {
                        tp.AccAliPay = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("wxinpay"))
                    {
                        tp.AccWxinPay = Convert.ToDecimal(obj.Value.ToString());
                    }
                }
                // Net movements are collections minus refunds. For example, AccCashColl 500 and
                // AccCashOut 120 give AccCashSum 380.
                tp.AccCashSum = tp.AccCashColl - tp.AccCashOut;
                tp.AccBankSum = tp.AccBankColl - tp.AccBankOut;
                // The guarantee subtotal adds the properties filled from keys dw, zj, grr and
                // groups. The room subtotal on the next line adds five room-charge properties. The
                // shop subtotal on the line after adds seven consumption properties.
                tp.AccGuaSum = tp.AccUnit + tp.AccMedi + tp.AccPaid + tp.AccGroup;
                tp.AccRoomSum = tp.AccFull + tp.AccHalf + tp.AccHour + tp.AccBed + tp.AccDiscount;
                tp.AccShopSum = tp.AccShop + tp.AccCompensation + tp.AccMeet + tp.AccPhone + tp.AccKl + tp.AccConsumpOther + tp.AccCy;
                // Same mapping as the account loop, but with a smaller key set. It has only hycz
                // and hyczqt from the member top-up group, and it has no ysq.
                foreach (DictionaryEntry obj in cashReports[0])
                {
                    if (obj.Key.Equals("qrz"))
                    {
                        tp.CashFull = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("brz"))
                    {
                        tp.CashHalf = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("zd"))
                    {
                        tp.CashHour = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("ffzk"))
                    {
                        tp.CashDiscount = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("jcf"))
                    {
                        tp.CashBed = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("kfb"))
                    {
                        tp.CashShop = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("pc"))
                    {
                        tp.CashCompensation = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("hy"))
                    {
                        tp.CashMeet = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("dh"))
                    {
                        tp.CashPhone = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("cy"))
                    {
                        tp.CashCy = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("kl"))
                    {
                        tp.CashKl = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("qt"))
                    {
                        tp.CashConsumpOther = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("zdy"))
                    {
                        tp.CashOther = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("zp"))
                    {
                        tp.CashCheck = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("djj"))
                    {
                        tp.CashSecurities = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("hyk"))
                    {
                        tp.CashMember = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("md"))
                    {
                        tp.CashFree = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("zj"))
                    {
                        tp.CashMedi = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("dw"))
                    {
                        tp.CashUnit = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("grr"))
                    {
                        tp.CashPaid = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("groups"))
                    {
                        tp.CashGroup = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("thirdparty"))
                    {
                        tp.CashThirdParty = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("hycz"))
                    {
                        tp.CashMemberPay = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("hyczqt"))
                    {
                        tp.CashMemberPayOthers = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("xjs"))
                    {
                        tp.CashCashColl = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("xjt"))
                    {
                        tp.CashCashOut = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("yhks"))
                    {
                        tp.CashBankColl = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("yhkt"))
                    {
                        tp.CashBankOut = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("alipay"))
                    {
                        tp.CashAliPay = Convert.ToDecimal(obj.Value.ToString());
                    }
                    else if (obj.Key.Equals("wxinpay"))
                    {
                        tp.CashWxinPay = Convert.ToDecimal(obj.Value.ToString());
                    }

                }
                // The cash-side subtotals repeat the account-side formulas exactly, using Cash*
                // properties.
                tp.CashCashSum = tp.CashCashColl - tp.CashCashOut;
                tp.CashBankSum = tp.CashBankColl - tp.CashBankOut;
                tp.CashGuaSum = tp.CashUnit + tp.CashMedi + tp.CashPaid + tp.CashGroup;
                tp.CashRoomSum = tp.CashFull + tp.CashHalf + tp.CashHour + tp.CashBed + tp.CashDiscount;
                tp.CashShopSum = tp.CashShop + tp.CashCompensation + tp.CashMeet + tp.CashPhone + tp.CashKl + tp.CashConsumpOther + tp.CashCy;
                //结账金额
                #region
                //本班结现金=现金收款-现金退款+会员充值现金
                tp.HandinCash = tp.AccCashSum + tp.MemberpayCash;
                //本班结银行卡=银行卡收款-银行卡退款+会员充值银行卡
                tp.HandinBank = tp.AccBankSum + tp.MemberpayBank;
                //本班结支付宝=支付宝收款+会员充值支付宝
                tp.HandinAli = tp.AccAliPay + tp.MemberpayAli;
                //本班结微信=微信收款+会员充值微信
                tp.HandinWXin = tp.AccWxinPay + tp.MemberpayWXin;

                // Local copies of the properties used in OtherSum. The local named AccOtherSum
                // holds tp.MemberpayOthers, not tp.AccOther.
                decimal? ThirdParty = tp.AccThirdParty;
                decimal? AccMember = tp.AccMember;
                decimal? AccGuaSum = tp.AccGuaSum;
                decimal? AccFree = tp.AccFree;
                decimal? AccSecurities = tp.AccSecurities;
                decimal? AccCheck = tp.AccCheck;
                decimal? AccOther = tp.AccOther;
                decimal? AccAliPay = tp.AccAliPay;
                decimal? AccWxinPay = tp.AccWxinPay;
                decimal? AccOtherSum = tp.MemberpayOthers;

                //收入小结=客房收入+商品收入+第三方
                decimal? IncomeSum = tp.AccRoomSum + tp.AccShopSum + ThirdParty;
                //其他小结=会员卡+挂账+免单+代金券+支票+杂项+支付宝+微信+会员其他充值
                decimal? OtherSum = (AccMember + AccGuaSum + AccFree + AccSecurities + AccCheck + AccOther + AccAliPay + AccWxinPay + AccOtherSum);
                #endregion
                // The amount due this shift is income minus non-cash settlements. For example,
                // IncomeSum 1000 and OtherSum 300 give yonout 700. Because the operands are
                // decimal?, a null in any term makes the sum null.
                decimal? yonout = IncomeSum - OtherSum;//本班应结金额


                #region 本班统计（完全统计）
                // Comparing decimal? values yields false when either side is null. A null
                // IncomeSum or OtherSum therefore takes the negative-amount branch below.
                if (IncomeSum >= OtherSum)//情况一：本班应结金额不为负
                {
                    // Bank and cash available this shift are the net movement plus the opening
                    // balance from the shift record, with a missing opening balance treated as 0.
                    decimal? shiftBankSum = tp.AccBankSum + (tp.YOnshiftBank ?? 0m);
                    decimal? shiftCashSum = tp.AccCashSum + (tp.YOnshiftCash ?? 0m);

                    // When the amount due covers all available bank money, the bank part is handed
                    // in in full and the rest is taken from cash. Example with MemberpayBank 30
                    // and MemberpayCash 20: yonout 700, shiftBankSum 250 (200 + 50) and
                    // shiftCashSum 480 (380 + 100) give YShiftBank 280 and YShiftCash 470 (700 −
                    // 250 + 20). YNextshiftCash is then 30 (480 + 20 − 470) and YNextshiftBank is
                    // 0.
                    if (yonout >= shiftBankSum)
                    {
                        tp.YShiftBank = shiftBankSum + tp.MemberpayBank;
                        tp.YShiftCash = yonout - shiftBankSum + tp.MemberpayCash;
                        tp.YNextshiftCash = shiftCashSum + tp.MemberpayCash - tp.YShiftCash;
                        tp.YNextshiftBank = 0;
                    }
                    else
                    {
                        // Otherwise the whole amount due is settled from bank and cash hands in
                        // only the member top-up. Example: yonout 200 with shiftBankSum 250 gives
                        // YShiftCash 20 and YShiftBank 230 (200 + 30). YNextshiftCash stays 480
                        // and YNextshiftBank becomes 50 (250 + 30 − 230).
                        tp.YShiftCash = tp.MemberpayCash;
                        tp.YShiftBank = yonout + tp.MemberpayBank;
                        tp.YNextshiftCash = shiftCashSum;
                        tp.YNextshiftBank = shiftBankSum + tp.MemberpayBank - tp.YShiftBank;
                    }
                }
                else//情况二：本班应结金额为负
                {
                    // With a negative amount due, this sum adds MemberpayBank, as written, and any
                    // negative result reduces the cash handed in. Example: yonout −100 and
                    // MemberpayBank 30 give −70. YShiftCash is then −50 (20 − 70).
                    decimal? shiftReceivableCash = yonout + tp.MemberpayBank;
                    tp.YShiftCash = tp.MemberpayCash + (shiftReceivableCash > 0 ? 0m : shiftReceivableCash);

                    // This value equals the one above; here it is floored at 0 for the bank
                    // hand-in. With −70 the result is YShiftBank 0.
                    decimal? shiftReceivableBank = tp.MemberpayBank + yonout;
                    tp.YShiftBank = shiftReceivableBank <= 0 ? 0m : shiftReceivableBank;

                    // Subtracting the negative amount due raises the cash carried forward.
                    // Example: 100 + 380 − (−100) gives 580. The bank carried forward on the next
                    // line is just the opening balance plus net bank movement, 50 + 200 = 250.
                    tp.YNextshiftCash = (tp.YOnshiftCash ?? 0m) + tp.AccCashSum - yonout;
                    tp.YNextshiftBank = (tp.YOnshiftBank ?? 0m) + tp.AccBankSum;
                }
                // The S figures use the cash-report net sums for the amount handed in. The
                // carried-forward figures mix in the account-report net sums. Example:
                // SOnshiftCash 100, AccCashSum 380, MemberpayCash 20 and CashCashSum 300 give
                // SShiftCash 320 and SNextshiftCash 180 (100 + 380 + 20 − 320).
                tp.SShiftCash = tp.CashCashSum + tp.MemberpayCash;
                tp.SShiftBank = tp.CashBankSum + tp.MemberpayBank;
                tp.SNextshiftCash = (tp.SOnshiftCash ?? 0m) + tp.AccCashSum + tp.MemberpayCash - tp.SShiftCash;
                tp.SNextshiftBank = (tp.SOnshiftBank ?? 0m) + tp.AccBankSum + tp.MemberpayBank - tp.SShiftBank;
                #endregion

                return tp;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that carries only the message. The
                // original exception type, stack trace and inner exception are not passed on, so
                // callers cannot tell a missing shift from a bad report value by type.
                throw new Exception(ex.Message);
            }
        }

    }
}
