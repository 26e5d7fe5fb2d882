/*
 * Recomputes one shift's handover figures from two account reports, saves them, and carries the
 * resulting balances into the next shift's record as its opening amounts. The hotel code is
 * resolved first, then the stored shift supplies the amounts carried in. Each report is mapped by
 * GetzjType into a Hashtable keyed by short category codes, and each entry is parsed into a
 * decimal field. Subtotals give an amount to hand in, which is split between cash and bank for the
 * Y and S figure sets. The current shift and then the next shift are updated, and when the hotel
 * has a QlyHotelCode, upload records are queued through SaveHXmlUpdown.
 */
using System;
using System.Collections;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Common;


namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService,
        IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService,
        IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService,
        INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService,
        IBankAccountService, IDeptService, IEmplService,
        IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService,
        IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService,
        IHSettlementService, IHShiftService, IHModuleConstService,IHXmlUpdownService,
        IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService,
        IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        #region 交班报表

        /// <summary>
        /// 重新生成交班数据
        /// </summary>
        /// <param name="hAccount"></param>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="wherther"></param>
        /// <param name="nextno"></param>
        /// <returns></returns>
        public string SaveAgainShiftReports(THAccounts hAccount, DateTime starttime, DateTime endtime, short wherther, string nextno)
        {
            // Any exception is logged, then rethrown as a new Exception carrying only the message,
            // so the caller loses the original exception type and stack trace.
            try
            {
                var shift = new THShift();
                var hotelcode = hAccount.HotelCode;
                // When the account carries no hotel code, the current user's hotel is used;
                // writing it back into hAccount makes both report queries below filter by the
                // resolved hotel.
                if (string.IsNullOrEmpty(hAccount.HotelCode)) { hotelcode = User.GetUser().HotelCode; }
                hAccount.HotelCode = hotelcode;
                shift.Hotelcode = hotelcode;
                // ClassNo is the shift number: it selects the stored row UpdateHShift modifies and
                // the row whose carried-in amounts are read just below.
                shift.No = hAccount.ClassNo;
                shift.Starttime = starttime;
                shift.Endtime = endtime;
                // The wherther argument is stored as given, with no check on its value.
                shift.Whether = wherther;
                //上班人员收入银行，收入现金  
                var lstshift = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Hotelcode = hotelcode, No = hAccount.ClassNo }, null);
                // The carried-in amounts are whatever the previous shift's recomputation wrote as
                // this shift's opening balances, in its second UpdateHShift call at the end of
                // this method.
                shift.YOnshiftBank = lstshift.FirstOrDefault().YOnshiftBank;//上班人员收入银行
                shift.YOnshiftCash = lstshift.FirstOrDefault().YOnshiftCash;//上班人员收入现金
                shift.SOnshiftBank = lstshift.FirstOrDefault().SOnshiftBank;//交班人员收入银行
                shift.SOnshiftCash = lstshift.FirstOrDefault().SOnshiftCash;//交班人员收入现金

                //营业统计收款消费
                var AccBussiness = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.Select_Acc_Report(hAccount);//traccbuossiness存储的款项、消费
                var CashBussiness = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.Select_Cash_Report(hAccount);//现金统计
                // Each value below is read through ToString and decimal.Parse, so every key used
                // must be present and hold text that decimal.Parse accepts under the current
                // culture.
                Hashtable AccBussinessvalue = GetzjType(AccBussiness);
                shift.AccFull = decimal.Parse(AccBussinessvalue["qrz"].ToString());//全日房[房费]
                shift.AccHalf = decimal.Parse(AccBussinessvalue["brz"].ToString());//半日房[房费]
                shift.AccHour = decimal.Parse(AccBussinessvalue["zd"].ToString());//钟点房[房费]
                shift.AccDiscount = decimal.Parse(AccBussinessvalue["ffzk"].ToString());//房费折扣[房费]
                shift.AccBed = decimal.Parse(AccBussinessvalue["jcf"].ToString());//加床费[房费]
                shift.AccShop = decimal.Parse(AccBussinessvalue["kfb"].ToString());//客房吧[客房商品]
                shift.AccCompensation = decimal.Parse(AccBussinessvalue["pc"].ToString());//赔偿[客房商品]
                shift.AccMeet = decimal.Parse(AccBussinessvalue["hy"].ToString());//会议租金[客房商品]
                shift.AccPhone = decimal.Parse(AccBussinessvalue["dh"].ToString());//电话费[客房商品]
                shift.AccCy= decimal.Parse(AccBussinessvalue["cy"].ToString());//餐饮费[餐饮费]
                shift.AccKl = decimal.Parse(AccBussinessvalue["kl"].ToString());//客酒水故障部[客房商品]
                shift.AccConsumpOther = decimal.Parse(AccBussinessvalue["qt"].ToString());//其他[客房商品]
                shift.AccOther = decimal.Parse(AccBussinessvalue["zdy"].ToString());//[自定义一]
                shift.AccCheck = decimal.Parse(AccBussinessvalue["zp"].ToString());//[自定义二]
                shift.AccSecurities = decimal.Parse(AccBussinessvalue["djj"].ToString());//[自定义三]
                shift.AccMember = decimal.Parse(AccBussinessvalue["hyk"].ToString());//[自定义四]
                shift.AccFree = decimal.Parse(AccBussinessvalue["md"].ToString());//[自定义五]
                shift.AccUnit = decimal.Parse(AccBussinessvalue["dw"].ToString());//[自定义六]
                shift.AccMedi = decimal.Parse(AccBussinessvalue["zj"].ToString());//[自定义七]
                shift.AccPaid = decimal.Parse(AccBussinessvalue["grr"].ToString());//[款项统计1]
                shift.AccMemberPay = decimal.Parse(AccBussinessvalue["hycz"].ToString());//会员充值[款项合计]
                shift.AccCashColl = decimal.Parse(AccBussinessvalue["xjs"].ToString());//现金收
                shift.AccCashOut = decimal.Parse(AccBussinessvalue["xjt"].ToString());//现金退
                shift.AccBankColl = decimal.Parse(AccBussinessvalue["yhks"].ToString());//银行卡收
                shift.AccBankOut = decimal.Parse(AccBussinessvalue["yhkt"].ToString());//银行卡退
                //会员充值统计
                shift.MemberpayCash = decimal.Parse(AccBussinessvalue["hyczxj"].ToString());//收入现金
                shift.MemberpayBank = decimal.Parse(AccBussinessvalue["hyczyhk"].ToString());//收入银行
                shift.MemberpayPresent = decimal.Parse(AccBussinessvalue["hyczzs"].ToString());//收入赠送
                shift.MemberpayAli = decimal.Parse(AccBussinessvalue["hyczali"].ToString());//收入支付宝
                shift.MemberpayWXin = decimal.Parse(AccBussinessvalue["hyczwxin"].ToString()); //收入微信         
                shift.MemberpayOthers = decimal.Parse(AccBussinessvalue["hyczqt"].ToString());
                shift.PreAuthorization = decimal.Parse(AccBussinessvalue["ysq"].ToString());//预授权
                shift.AccGroup = decimal.Parse(AccBussinessvalue["groups"].ToString());
                shift.AccThirdParty = decimal.Parse(AccBussinessvalue["thirdparty"].ToString());
                shift.AccWxinPay = decimal.Parse(AccBussinessvalue["wxinpay"].ToString());
                shift.AccAliPay = decimal.Parse(AccBussinessvalue["alipay"].ToString());
                // Net amounts are collections minus refunds; for example xjs=500 and xjt=50 give
                // AccCashSum=450.
                shift.AccCashSum = shift.AccCashColl - shift.AccCashOut;
                shift.AccBankSum = shift.AccBankColl - shift.AccBankOut;
                // AccPaid is nullable here and counts as zero when missing.
                shift.AccGuaSum = shift.AccUnit + shift.AccMedi + (shift.AccPaid ?? 0) + shift.AccGroup;
                // The room-fee discount enters the room subtotal as a plain summand, with whatever
                // sign the report gives it.
                shift.AccRoomSum = shift.AccFull + shift.AccHalf + shift.AccHour + shift.AccBed + shift.AccDiscount;
                shift.AccShopSum = shift.AccShop + shift.AccCompensation + shift.AccMeet + shift.AccPhone + shift.AccKl+shift.AccConsumpOther+shift.AccCy;

                //现金统计
                Hashtable CashBussinessValue = GetzjType(CashBussiness);
                shift.CashFull = decimal.Parse(CashBussinessValue["qrz"].ToString());//全日房[房费];//全日房[房费]
                shift.CashHalf = decimal.Parse(CashBussinessValue["brz"].ToString());//半日房[房费]
                shift.CashHour = decimal.Parse(CashBussinessValue["zd"].ToString());//钟点房[房费]
                shift.CashDiscount = decimal.Parse(CashBussinessValue["ffzk"].ToString());//房费折扣[房费]
                shift.CashBed = decimal.Parse(CashBussinessValue["jcf"].ToString());//加床费[房费]
                shift.CashShop = decimal.Parse(CashBussinessValue["kfb"].ToString());//客房吧[客房商品]
                shift.CashCompensation = decimal.Parse(CashBussinessValue["pc"].ToString());//赔偿[客房商品]
                shift.CashMeet = decimal.Parse(CashBussinessValue["hy"].ToString());//会议租金[客房商品]
                shift.CashPhone = decimal.Parse(CashBussinessValue["dh"].ToString());//电话费[客房商品]
                shift.CashCy = decimal.Parse(CashBussinessValue["cy"].ToString());//餐饮费[餐饮费]
                shift.CashKl = decimal.Parse(CashBussinessValue["kl"].ToString());//客酒水故障部[客房商品]
                shift.CashConsumpOther = decimal.Parse(CashBussinessValue["qt"].ToString());//其他[客房商品]
                shift.CashOther = decimal.Parse(CashBussinessValue["zdy"].ToString());
                shift.CashCheck = decimal.Parse(CashBussinessValue["zp"].ToString());
                shift.CashSecurities = decimal.Parse(CashBussinessValue["djj"].ToString());
                shift.CashMember = decimal.Parse(CashBussinessValue["hyk"].ToString());
                shift.CashFree = decimal.Parse(CashBussinessValue["md"].ToString());
                shift.CashUnit = decimal.Parse(CashBussinessValue["dw"].ToString());
                shift.CashMedi = decimal.Parse(CashBussinessValue["zj"].ToString());
                shift.CashPaid = decimal.Parse(CashBussinessValue["grr"].ToString());
                shift.CashMemberPay = decimal.Parse(CashBussinessValue["hycz"].ToString());
                shift.CashMemberPayOthers = decimal.Parse(CashBussinessValue["hyczqt"].ToString());
                shift.CashCashColl = decimal.Parse(CashBussinessValue["xjs"].ToString());//现金收
                shift.CashCashOut = decimal.Parse(CashBussinessValue["xjt"].ToString());//现金退
                shift.CashBankColl = decimal.Parse(CashBussinessValue["yhks"].ToString());//银行卡收
                shift.CashBankOut = decimal.Parse(CashBussinessValue["yhkt"].ToString());//银行卡退
                shift.CashAliPay = decimal.Parse(CashBussinessValue["alipay"].ToString());
                shift.CashWxinPay = decimal.Parse(CashBussinessValue["wxinpay"].ToString());
                shift.CashGroup = decimal.Parse(CashBussinessValue["groups"].ToString());
                shift.CashThirdParty = decimal.Parse(CashBussinessValue["thirdparty"].ToString());
                shift.CashCashSum = shift.CashCashColl - shift.CashCashOut;
                // CashBankOut is nullable here and counts as zero when missing.
                shift.CashBankSum = shift.CashBankColl - (shift.CashBankOut ?? 0);
                shift.CashGuaSum = shift.CashUnit + shift.CashMedi + shift.CashPaid + shift.CashGroup;
                shift.CashRoomSum = shift.CashFull + shift.CashHalf + shift.CashHour + shift.CashBed + shift.CashDiscount;
                shift.CashShopSum = shift.CashShop + shift.CashCompensation + shift.CashMeet + shift.CashPhone + shift.CashKl+shift.CashConsumpOther + shift.CashCy;


                // Hand-in per channel is the net report amount plus the member top-ups received
                // through that channel; for example AccCashSum=450 and MemberpayCash=200 give
                // HandinCash=650.
                shift.HandinCash = shift.AccCashSum + shift.MemberpayCash; //会员存款
                shift.HandinBank = shift.AccBankSum + shift.MemberpayBank; //会员存款
                shift.HandinAli = shift.AccAliPay + shift.MemberpayAli;
                shift.HandinWXin = shift.AccWxinPay + shift.MemberpayWXin;
                // Example: room 800, goods 200 and third-party 0 give chargeableTotal=1000; with
                // nonCashSettled=300, toHandIn is 700.
                var roomAndGoods = shift.AccRoomSum + shift.AccShopSum;

                var chargeableTotal = roomAndGoods + shift.AccThirdParty;
                var nonCashSettled = shift.AccMember + shift.AccGuaSum + shift.AccFree + shift.AccSecurities + shift.AccCheck + shift.AccOther
                    + shift.AccAliPay + shift.AccWxinPay + shift.MemberpayOthers;
                var toHandIn = chargeableTotal - nonCashSettled;

                // What the outgoing shift owes is chargeableTotal (room, goods and
                // third-party) minus what was settled by non-cash means (nonCashSettled: member card,
                // guarantees, free, vouchers, cheques, custom types, wallets and other top-ups).
                // toHandIn is the amount that must be handed in from cash and bank together, and it may
                // be negative.
                if (chargeableTotal >= nonCashSettled)
                {

                    // The carried-in amounts are nullable and count as zero, so a shift with no
                    // stored opening balance starts from its own net amounts.
                    var bankTotal = shift.AccBankSum + (shift.YOnshiftBank ?? 0);
                    var cashTotal = shift.AccCashSum + (shift.YOnshiftCash ?? 0);

                    // When toHandIn covers all bank money (net bank plus the bank amount carried in),
                    // all bank money is handed in and the remainder comes from cash. Example:
                    // toHandIn=1000, AccBankSum=300, YOnshiftBank=100 gives bankTotal=400,
                    // YShiftBank=400+MemberpayBank, YShiftCash=600+MemberpayCash, and the next
                    // shift gets cashTotal-600 in cash and 0 in bank.
                    if (toHandIn >= bankTotal)
                    {
                        shift.YShiftBank = bankTotal + shift.MemberpayBank;
                        shift.YShiftCash = toHandIn + shift.MemberpayCash - bankTotal;
                        shift.YNextshiftCash = cashTotal + shift.MemberpayCash - shift.YShiftCash;
                        shift.YNextshiftBank = 0;//会员充值时，银行无需余额
                    }
                    else
                    {
                        // Here bank money alone covers toHandIn, so only member cash top-ups are
                        // handed in as cash and all cash stays for the next shift. Example:
                        // toHandIn=300, bankTotal=400, MemberpayBank=50 give YShiftBank=350 and
                        // YNextshiftBank=100.
                        shift.YShiftCash = shift.MemberpayCash;
                        shift.YShiftBank = toHandIn + shift.MemberpayBank;
                        shift.YNextshiftCash = cashTotal;
                        shift.YNextshiftBank = bankTotal + shift.MemberpayBank - shift.YShiftBank;
                    }
                }
                else
                {
                    // A negative toHandIn is first set against the member bank top-ups. If the sum
                    // is still negative, bank hand-in is 0 and the rest lowers the cash hand-in.
                    // Example: toHandIn=-100, MemberpayBank=30, MemberpayCash=50 give a sum of
                    // -70, so YShiftCash=-20 and YShiftBank=0.
                    shift.YShiftCash = shift.MemberpayCash + (toHandIn + shift.MemberpayBank > 0
                        ? 0
                        : toHandIn + shift.MemberpayBank);
                    shift.YShiftBank = shift.MemberpayBank + toHandIn <= 0
                        ? 0
                        : shift.MemberpayBank + toHandIn;
                    // Subtracting a negative toHandIn raises the cash left for the next shift by the
                    // shortfall.
                    shift.YNextshiftCash = (shift.YOnshiftCash ?? 0) + shift.AccCashSum - toHandIn;
                    // In this branch the next shift keeps all bank money carried in plus the net
                    // bank amount, and no bank hand-in is deducted from it.
                    shift.YNextshiftBank = (shift.YOnshiftBank ?? 0) + shift.AccBankSum;
                }
                
                // The S figures hand in the cash-report net plus member top-ups. The next shift
                // gets the opening amount, plus the account net and top-ups, minus what was handed
                // in. Example: SOnshiftCash=100, AccCashSum=450, MemberpayCash=200,
                // CashCashSum=400 give SShiftCash=600 and SNextshiftCash=150.
                shift.SShiftCash = shift.CashCashSum + shift.MemberpayCash;//交班员工存款
                shift.SShiftBank = shift.CashBankSum + shift.MemberpayBank;//交班员工存款
                shift.SNextshiftCash = (shift.SOnshiftCash ?? 0) + shift.AccCashSum + shift.MemberpayCash - shift.SShiftCash;
                shift.SNextshiftBank = (shift.SOnshiftBank ?? 0) + shift.AccBankSum + shift.MemberpayBank - shift.SShiftBank;

                // The result of this first update is not checked; only the update of the next
                // shift decides the return value.
                BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.UpdateHShift(shift);
                // Only the number, the hotel and the four opening amounts are set on this record,
                // so those are the next shift's values this method supplies; a later recomputation
                // of that shift reads them back as its carried-in amounts.
                var shift1 = new THShift();
                shift1.No = nextno;
                shift1.Hotelcode = hotelcode;
                shift1.YOnshiftCash = shift.YNextshiftCash;
                shift1.YOnshiftBank = shift.YNextshiftBank;
                shift1.SOnshiftCash = shift.SNextshiftCash;
                shift1.SOnshiftBank = shift.SNextshiftBank;
                var flag = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.UpdateHShift(shift1);
                // SUCCESS requires the next-shift update to succeed; otherwise ERROR0 is returned
                // even though the current shift has already been written.
                if (flag)
                {
                    // The hotel's QlyHotelCode comes from the first hotel row matching the
                    // resolved code; First throws when none matches, which ends in the catch
                    // below.
                    var ssss=BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode=hotelcode}).First().QlyHotelCode;
                    // Upload records are queued only for hotels with a non-empty QlyHotelCode.
                    if (!string.IsNullOrEmpty(ssss))
                    {
                        // The just-saved shift object serves as the search filter. One upload
                        // record is queued per matching row, identified by its Id, with type
                        // UPDATE_AGAIN_SHIFT, the argument "3" and the account's Model.
                        var newlist = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(shift, null);//查出最新的交班
                        foreach (var item in newlist)
                        {
                            var model = new THXmlUpdown()
                            {
                                Hotelcode = hotelcode,
                                QlyHotelcode = ssss
                            };
                            SaveHXmlUpdown(model, BusinessType.UPDATE_AGAIN_SHIFT, "3", item.Id.ToString(), hAccount.Model, string.Empty, string.Empty);
                        }
                    }
                    return MELREVIO.Server.Common.Constants.SUCCESS;
                }

                return MELREVIO.Server.Common.Constants.ERROR0;
            }
            catch (Exception ex)
            {
                // The full ex.ToString(), including the stack trace, is logged here because the
                // rethrown exception keeps only the message.
                log.Error("重新生成交班数据异常:" + ex.ToString());
                throw new Exception(ex.Message);
            }
        }

        #endregion
    }
}
