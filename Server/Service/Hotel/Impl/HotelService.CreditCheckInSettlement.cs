/*
 * Reverses a member's top-up order and settles or cancels credit-stay orders through the AliAPI
 * wrapper, as part of the partial HotelService class. SaveUndoCharge reads the ledger entries of
 * one order, subtracts their recharge and gift totals from the member record, saves a negated
 * entry for each one and sets Red = 1 on the order's entries, all inside one TransactionScope.
 * CreditCheckInSettle and CreditCheckInSettleCancel map the current user's hotel to its
 * QlyHotelCode, build a Top.Api request, and turn the response into Constants.SUCCESS or a message
 * text. Those two return an empty string when no call is made or the call returns null.
 */
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Transactions;
using System.ServiceModel;
using System.ServiceModel.Web;
using Top.Api.Request;
using Top.Api.Response;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive,
        IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService,
        IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService,
        IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService,
        IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService,
        IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        /// <summary>
        /// Returns Constants.SUCCESS also when no ledger entry matches orderNo or no member matches
        /// the entries' CustomAcc; in those cases nothing is changed and the scope still completes.
        /// Returns Constants.ERROR0 only when the member update reports failure.
        /// </summary>
        public string SaveUndoCharge(string orderNo)
        {
            try
            {
                // Leaving this using block without Complete, through the ERROR0 return or an
                // exception, disposes the scope uncommitted, so all work done inside it is rolled
                // back.
                using (TransactionScope scope = new TransactionScope())
                {
                    List<THUnitAccount> acc = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(new THUnitAccount() { OrderNo = orderNo });
                    if (acc.Count > 0)
                    {
                        decimal? presentMoney = 0,rechargeMoney=0;
                        // The gift entries (BusinessType containing "ZS") make the present total;
                        // every other entry of the top-up makes the recharge total.
                        acc.Where(n=>n.BusinessType.Contains("ZS")).ToList().ForEach(c => presentMoney += c.Money);
                        acc.Where(n => !n.BusinessType.Contains("ZS")).ToList().ForEach(c => rechargeMoney += c.Money);

                        // Only the first entry's CustomAcc is used to find the member, and the
                        // totals of all entries of the order are applied to that one member.
                        string customAcc = acc.First().CustomAcc;
                        List<TUMember> member = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = customAcc });
                        if (member.Count > 0)
                        {
                            string hotelCode = member[0].HotelCode;
                            // The member's own hotel code goes out as web_HotelCode and its
                            // QlyHotelCode as hotel_Code; First throws if the hotel search finds
                            // nothing, which ends the method before Complete.
                            string hotelCode_Qly = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;

                            // Example: with TotalRecharge 500, Present 50 and entries of 300
                            // (recharge) and 30 (ZS gift), rechargeMoney is 300 and presentMoney
                            // 30, so TotalRecharge becomes 200, Present 20, and TotalMoney,
                            // Overage and ConsumeMoney each drop by 330.
                            bool isUpdateSucceed = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(new TUMember()
                            {
                                Id = member[0].Id,
                                TotalRecharge = (member[0].TotalRecharge - rechargeMoney),
                                Present = (member[0].Present - presentMoney),
                                TotalMoney = (member[0].TotalMoney - rechargeMoney-presentMoney),
                                Overage = (member[0].Overage - rechargeMoney - presentMoney),
                                ConsumeMoney = (member[0].ConsumeMoney - rechargeMoney - presentMoney)
                            }, hotel_Code: hotelCode_Qly, web_HotelCode:hotelCode);
                            // The member update and the ledger saves below run in one transaction, so a
                            // failure partway leaves neither the member adjusted nor any entry offset.
                            if (isUpdateSucceed)
                            {
                                // Each original entry becomes its offset: same OrderNo and other
                                // fields, negated Money, the current open shift, the current user
                                // and the current time.
                                foreach (var item in acc)
                                {   
                                    // The user and the shift are looked up again on every pass;
                                    // the shift is searched by the first entry's hotel code with
                                    // Whether = 0, and its No is taken.
                                    string userId = Service.Common.User.GetUser().UserId;
                                    string classNo = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift() { Hotelcode = acc[0].HotelCode, Whether = 0 }).FirstOrDefault().No;
                                    THUnitAccount newUnitaccount = new THUnitAccount(); 
                                    // newUnitaccount now refers to item itself, not a copy, so
                                    // every assignment below also changes the object held in acc;
                                    // the instance created on the line above is discarded.
                                    newUnitaccount = item;
                                    // Clearing Id means the entry handed to SaveHUnitAccount
                                    // carries no existing Id.
                                    newUnitaccount.Id = null;
                                    newUnitaccount.ClassNo = classNo;
                                    newUnitaccount.Creater = userId;
                                    newUnitaccount.Time = DateTime.Now;
                                    // Example: an entry of 300 is saved with Money -300, so the
                                    // original and its offset sum to zero for the order.
                                    newUnitaccount.Money = 0 - newUnitaccount.Money;
                                    newUnitaccount.Remark = "会员撤销充值";
                                    // The Ali and WXin top-up types are rewritten to the cash type
                                    // and detail; because item and newUnitaccount are the same
                                    // object, the saved offset carries the cash type.
                                    if (item.BusinessType == "YW-CZ-SR-Ali" || item.BusinessType == "YW-CZ-SR-WXin")
                                    {
                                        item.BusinessType = "YW-CZ-SR-XJ";
                                        item.BusinessDetail = "现金充值";
                                    }
                                
                                    BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(newUnitaccount);
                                }

                                // The order is searched again after the offsets are saved, and
                                // each returned entry is updated through an object built with only
                                // Id and Red = 1.
                                List<THUnitAccount> acc_new = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(new THUnitAccount() { OrderNo = orderNo });
                                if (acc_new.Count > 0)
                                {
                                    foreach (var i in acc_new)
    	                            {
                                        BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.UpdateHUnitAccount(new THUnitAccount() 
                                        {
                                            Id = i.Id,
                                            Red = 1
                                        });
    	                            }
                                }
                            }
                            else
                                return Constants.ERROR0;
                        }
                    }
                    // Reached on the success path and also when acc or member is empty, so those
                    // cases commit and report success.
                    scope.Complete();
                    return Constants.SUCCESS;
                }
            }
            catch (Exception)
            {                
                // The bare throw rethrows with the original stack trace; the scope has already
                // been disposed without Complete by this point.
                throw;
            }
        }

        /// <summary>
        /// 增加信用住押金支付方式,平台结账部分,  可复用
        /// </summary>
        /// <param name="tuOrder"></param>
        /// <param name="totalRoomFee">总房费；即实收房费（不含杂费） </param>
        /// <param name="otherFee">杂费；即实收杂费</param>
        /// <returns></returns>
        public string CreditCheckInSettle(TUOrder tuOrder, decimal totalRoomFee, decimal otherFee)
        {
            // The logged-in user's hotel code is used for the failure records below, while its
            // QlyHotelCode picks the account AliAPI talks to; First throws if that hotel is not
            // found.
            string hotelCodeAccount = Service.Common.User.GetUser().HotelCode;
            string hotelCode = SearchHHotel_qly(new THHotel() { HotelCode = hotelCodeAccount }).First().QlyHotelCode;
            AliAPI tbOrder = new AliAPI(hotelCode);

            // errcode stays empty unless a response arrives, so the caller gets an empty string,
            // not SUCCESS, when no branch below calls the platform or the call returns null.
            string errcode = string.Empty;
            // Three cases reach the platform: OrderSource and OrderType both "6" settle only;
            // OrderSource "6" with another type settles and then sends an update; OrderType "6"
            // from another source settles only. Every other combination returns the empty string.
            if (tuOrder.OrderSource == "6")
            {
                if (tuOrder.OrderType == "6")
                {
                    // Fees are cast to long, which drops the fraction: otherFee 12.80 is sent as
                    // 12, while OtherFeeDetail is built from the decimal's own text, 12.80.
                    XhotelOrderAlipayfaceSettleRequest request = new XhotelOrderAlipayfaceSettleRequest()
                    {
                        Memo = "信用住订单退房结账",
                        RoomNo = tuOrder.RoomNo,
                        OtherFee = (long)otherFee,
                        TotalRoomFee = (long)totalRoomFee,
                        CheckOut = DateTime.Now,
                        Tid = long.Parse(tuOrder.ThirdOrderNo),
                        OtherFeeDetail = "{\"杂费\":" + otherFee.ToString() + "}"
                    };
                    var result = tbOrder.SettleOnlineOrder(request);
                    if (result != null)
                    {
                        if (result.IsError)
                        {
                            errcode = "信用住结账失败" + result.SubErrCode + "," + result.SubErrMsg;
                            log.Error("信用住结账失败:" + result.SubErrCode + "," + result.SubErrMsg);
                            // A failure record is saved only when the platform answers with an
                            // error, never on a null result, and it keeps the decimal fees rather
                            // than the truncated values sent.
                            BusinessDataAccessFacade.BusinessFacade.HCreditSettleRecordBusiness.SaveHCreditSettleRecord(new THCreditSettleRecord()
                            {
                                OrderNo = tuOrder.OrderNo,
                                RoomNo = tuOrder.RoomNo,
                                OtherFee = otherFee,
                                TotalRoomFee = totalRoomFee,
                                CheckOut = DateTime.Now,
                                Tid = long.Parse(tuOrder.ThirdOrderNo),
                                OtherFeeDetail = "{\"杂费\":" + otherFee.ToString() + "}",
                                Flag = 2,                       //结账失败
                                HotelCode = hotelCodeAccount
                            });

                        }
                        else
                        {
                            errcode = Constants.SUCCESS;
                        }
                    }
                }
                else
                {
                    XhotelOrderAlipayfaceSettleRequest request = new XhotelOrderAlipayfaceSettleRequest()
                    {
                        Memo = "信用住订单退房结账",
                        RoomNo = tuOrder.RoomNo,
                        OtherFee = (long)otherFee,
                        TotalRoomFee = (long)totalRoomFee,
                        CheckOut = DateTime.Now,
                        Tid = long.Parse(tuOrder.ThirdOrderNo),
                        OtherFeeDetail = "{\"杂费\":" + otherFee.ToString() + "}"
                    };
                    var result = tbOrder.SettleOnlineOrder(request);
                    // The call, with ErrCode and ErrMsg, is logged at error level whatever the
                    // outcome; a null result logs a fixed text instead.
                    log.Error("信用住接口调用:订单号" + tuOrder.ThirdOrderNo + ";总房费:" + totalRoomFee + ";杂费:" + otherFee + ".调用结果:" + (result == null ? "未调用." : result.ErrCode + "-" + result.ErrMsg));
                   
                    if (result != null)
                    {
                        if (result.IsError)
                        {
                            errcode = "信用住结账失败" + result.SubErrCode + "," + result.SubErrMsg;
                            log.Error("信用住结账失败:" + result.SubErrCode + "," + result.SubErrMsg);
                            BusinessDataAccessFacade.BusinessFacade.HCreditSettleRecordBusiness.SaveHCreditSettleRecord(new THCreditSettleRecord()
                            {
                                OrderNo = tuOrder.OrderNo,
                                RoomNo = tuOrder.RoomNo,
                                OtherFee = otherFee,
                                TotalRoomFee = totalRoomFee,
                                CheckOut = DateTime.Now,
                                Tid = long.Parse(tuOrder.ThirdOrderNo),
                                OtherFeeDetail = "{\"杂费\":" + otherFee.ToString() + "}",
                                Flag = 2,                   //结账失败
                                HotelCode = hotelCodeAccount
                            });
                        }
                        else
                        {
                            // Sent only after a successful settle, with OptType 4 and the order's
                            // check-in and due check-out times in their default ToString text. A
                            // failed update makes errcode the update message even though the
                            // settle succeeded, and a null update result leaves errcode empty.
                            XhotelOrderAlipayfaceUpdateRequest up = new XhotelOrderAlipayfaceUpdateRequest()
                            {
                                Tid = long.Parse(tuOrder.ThirdOrderNo),
                                OptType = 4,
                                CheckinDate = tuOrder.CheckInTime.ToString(),
                                CheckoutDate = tuOrder.DueCheckOutTime.ToString(),

                            };
                            var resultup = tbOrder.UpdateOnlineOrder(up);
                            if (resultup != null)
                            {
                                if (resultup.IsError)
                                {
                                    errcode = "更新信用住订单离店状态失败：" + resultup.SubErrCode + "," + resultup.SubErrMsg;
                                    log.Error("更新信用住订单离店状态失败:" + resultup.SubErrCode + "," + resultup.SubErrMsg);
                                }
                                else
                                {
                                    errcode = Constants.SUCCESS;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Orders from other sources are settled only when OrderType is "6", and no update
                // request follows the settle in this branch.
                if (tuOrder.OrderType == "6")
                {
                    XhotelOrderAlipayfaceSettleRequest request = new XhotelOrderAlipayfaceSettleRequest()
                    {
                        Memo = "信用住订单退房结账",
                        RoomNo = tuOrder.RoomNo,
                        OtherFee = (long)otherFee,
                        TotalRoomFee = (long)totalRoomFee,
                        CheckOut = DateTime.Now,
                        Tid = long.Parse(tuOrder.ThirdOrderNo),
                        OtherFeeDetail = "{\"杂费\":" + otherFee.ToString() + "}"
                    };
                    var result = tbOrder.SettleOnlineOrder(request);
                    // Same logging as the online branch, under a separate prefix so the two paths
                    // can be told apart in the log.
                    log.Error("线下信用住接口调用:订单号" + tuOrder.ThirdOrderNo + ";总房费:" + totalRoomFee + ";杂费:" + otherFee + ".调用结果:" + (result == null ? "未调用." : result.ErrCode + "-" + result.ErrMsg));
                
                    if (result != null)
                    {
                        if (result.IsError)
                        {
                            errcode = "信用住结账失败" + result.SubErrCode + "," + result.SubErrMsg;
                            log.Error("信用住结账失败:" + result.SubErrCode + "," + result.SubErrMsg);
                            BusinessDataAccessFacade.BusinessFacade.HCreditSettleRecordBusiness.SaveHCreditSettleRecord(new THCreditSettleRecord()
                            {
                                OrderNo = tuOrder.OrderNo,
                                RoomNo = tuOrder.RoomNo,
                                OtherFee = otherFee,
                                TotalRoomFee = totalRoomFee,
                                CheckOut = DateTime.Now,
                                Tid = long.Parse(tuOrder.ThirdOrderNo),
                                OtherFeeDetail = "{\"杂费\":" + otherFee.ToString() + "}",
                                Flag = 2,                       //结账失败
                                HotelCode = hotelCodeAccount
                            });

                        }
                        else
                        {
                            errcode = Constants.SUCCESS;
                        }
                    }
                }
            }
            
            // Either Constants.SUCCESS, a failure message with the platform's SubErrCode and
            // SubErrMsg, or the empty string.
            return errcode;
        }

        /// <summary>
        /// 信用住解冻
        /// </summary>
        /// <param name="tid">外部订单号</param>
        /// <param name="richReason"></param>
        /// <returns></returns>
        public string CreditCheckInSettleCancel(long tid, string richReason)
        {

            // Resolves the hotel the same way as CreditCheckInSettle; tid is passed straight to
            // the platform, with no local order lookup and no local record kept on failure.
            string hotelCodeAccount = Service.Common.User.GetUser().HotelCode;
            string hotelCode = SearchHHotel_qly(new THHotel() { HotelCode = hotelCodeAccount }).First().QlyHotelCode;
            AliAPI tbOrder = new AliAPI(hotelCode);

            string errcode = string.Empty;
            XhotelOrderAlipayfaceCancelsettleRequest request = new XhotelOrderAlipayfaceCancelsettleRequest()
            {
                Tid = tid,
                Reason = richReason
            };
            var result = tbOrder.CancelOnlineOrder(request);
                // A null result leaves errcode empty; an error result yields a message with
                // SubErrCode and SubErrMsg and is also logged.
                if (result != null)
                {
                    if (result.IsError)
                    {
                        errcode = "信用住撤销结账失败" + result.SubErrCode + "," + result.SubErrMsg;
                        log.Error("信用住撤销结账失败:" + result.SubErrCode + "," + result.SubErrMsg);
                    }
                    else
                    {
                        errcode = Constants.SUCCESS;
                    }
                }

            return errcode;
        }
    }
}
