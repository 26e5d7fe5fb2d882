/*
 * Handles checkout on credit (走结) for an order, plus saving single account entries and reading
 * guarantee money. SaveGoInvoic does the main work. It checks linked-room rules and marks the
 * order relation as checked out. It then posts any pending auto charge, writes a history order
 * with room and other totals, and deletes the live order. Next it releases a reserved room and
 * runs commission and member point and rebate steps. Last, it sets the room state; only if that
 * succeeds does it write a checkout log, delete the order's scheduled job and send the
 * police-system update. An empty hotel code is filled from the session user. Every catch rethrows
 * a new Exception that carries only the message text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Loggers;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Order;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.Loggers;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Service.Sms;
using System.Web;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService,
        IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService,
        IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService,
        IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService,
        IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService,
        IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService,
        IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime,
        ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService,
        IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService,ISysConfigService,
        IHPhoneService
    {
        /// <summary>
        /// Fills an empty HotelCode from the session user and saves through
        /// HAccountsBusiness.SaveHAccounts. A true result returns Constants.SUCCESS. A false result
        /// throws ERROR0, which the catch rethrows with the same message, so callers see either
        /// SUCCESS or an exception.
        /// </summary>
        public string SaveFreeHAccounts(THAccounts hAccounts)
        {
            try
            {
                if (string.IsNullOrEmpty(hAccounts.HotelCode))
                {
                    string HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    hAccounts.HotelCode = HotelCode;
                }
                bool result = BusinessFacade.HAccountsBusiness.SaveHAccounts(hAccounts);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    throw new Exception(Constants.ERROR0);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Follows the same path as SaveFreeHAccounts: the hotel code is filled when empty, the
        /// entry is saved through SaveHAccounts, and a false result surfaces as an ERROR0
        /// exception.
        /// </summary>
        public string SaveOtherHAccounts(THAccounts hAccounts)
        {
            try
            {
                if (string.IsNullOrEmpty(hAccounts.HotelCode))
                {
                    string HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    hAccounts.HotelCode = HotelCode;
                }

                hAccounts.BusinessType.Equals(MELREVIO.Server.Common.Constants.YYXM2);
                bool result = BusinessFacade.HAccountsBusiness.SaveHAccounts(hAccounts);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    throw new Exception(Constants.ERROR0);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Unlike the save methods, this always overwrites HotelCode with the session user's code,
        /// so any hotel code the caller sets is ignored. It returns the amount from
        /// SelectGuaranteeMoney unchanged.
        /// </summary>
        public decimal SelectGuaranteeMoney(THAccounts hAccounts)
        {
            try
            {
                string HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                hAccounts.HotelCode = HotelCode;
                return BusinessFacade.HAccountsBusiness.SelectGuaranteeMoney(hAccounts);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        #region 方法

        /// <summary>
        /// Returns Constants.SUCCESS, ERROR0 or a message string that refuses the checkout. Writes
        /// made before a later failure are not undone here, because each business call commits on
        /// its own.
        /// </summary>
        public string SaveGoInvoic(TUOrderRela uOrderRela, TUOrder Order,
                                 TRRoom Room, TUHistoryOrder historyOrder)
        {
            try
            {
                string hotelCode = Order.Hotelcode;
                if (string.IsNullOrEmpty(hotelCode))
                {
                    hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                }
                // orderRelaItem serves first as a search filter and then as the update object,
                // both keyed by hotel code and RelaCode. InState "3" set for the search is
                // replaced by RZZT4 before the update.
                var orderRelaItem = new TUOrderRela();
                orderRelaItem.Hotelcode = hotelCode;
                orderRelaItem.RelaCode = uOrderRela.RelaCode;
                orderRelaItem.GoWhy = uOrderRela.GoWhy;
                // First() throws if no hotel row matches. qlyHotelCode is needed later for the
                // history save and the order delete.
                string qlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                

                /*联房多间走结*/
                if (uOrderRela.GroupMark!=null)
                {
                    /*团队走结*/
                    if (uOrderRela.GroupMark.Equals("2"))
                    {
                        // Returns before any write, so a team-marked relation leaves all data
                        // unchanged.
                        return "团队无走结操作";
                    }
                    /*联房走结*/
                    else if (uOrderRela.GroupMark.Equals("1"))
                    {
                        orderRelaItem.InState = "3";
                        // Counts rooms under the same RelaCode that are still in state "3".
                        // Example: three linked rooms with two still checked in gives a count of
                        // 2, so the checkout is refused; only the last room (count 1 or 0) may
                        // proceed.
                        var list = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(orderRelaItem);
                        if (list.Count > 1)
                        {
                            return "联房走结：不是最后一间不能走结";
                        }
                    }
                }
                // Updates every relation row matching hotel and RelaCode. This happens before the
                // history and delete steps, so a failure after this point leaves the relation
                // already marked.
                orderRelaItem.InvoicState = Constants.JZZT0;
                orderRelaItem.InState = Constants.RZZT4;
                var goFlag = BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_code(orderRelaItem);
                if (goFlag.Equals(false))
                {
                    return Constants.ERROR0;
                }

                THShift shift = new THShift();
                shift.Hotelcode = hotelCode;
                shift.Whether = 0;
                List<THShift> shiftList = BusinessFacade.HShiftBusiness.SearchHShift(shift, null);
                // shiftList[0] throws when no shift with Whether = 0 exists for the hotel, by
                // which time the relation update has already been written.
                string shiftNo = shiftList[0].No;

                // orderTdp is the stored order and supplies source, type, days and times. The
                // Order argument supplies the order number, room, name, price and the Cancel_Auto
                // flag.
                var orderTdp = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = Order.OrderNo, Hotelcode = hotelCode }).First();
                /*如果是手动走结，则进行挂账处理*/
                if (!"yes".Equals(Order.Cancel_Auto))
                {
                    /*自动挂账*/
                    IAutoChargingService autoChargingService =
                        SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");
                    // A null result means there is nothing to post. The save result is not
                    // checked.
                    THAccounts thc = autoChargingService.GetAutoChargingAccount(Order.OrderNo, hotelCode);

                    if (thc != null)
                    {
                        BusinessFacade.HAccountsBusiness.SaveHAccounts(thc);
                    }
                }
                TUHistoryOrder tho = new TUHistoryOrder();
                tho.CheckInno = Order.OrderNo;
                // Accounts are found by order number only. Entries with BusinessType "YW-FB" go to
                // Roomcharge and all others go to Other. Example: YW-FB 200, YW-FB 200 and one
                // other entry of 50 give Roomcharge 400 and Other 50.
                List<THAccounts> la = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts { No = orderTdp.OrderNo });
                tho.Roomcharge = la.Where(x => x.BusinessType.Equals("YW-FB")).Sum(x => x.Price) ?? 0;
                tho.Other = la.Where(x => !x.BusinessType.Equals("YW-FB")).Sum(x => x.Price) ?? 0;
                tho.Outorder = shiftNo;
                tho.Outoperator = MELREVIO.Server.Service.Common.User.GetUser().UserId;

                tho.OrderSource = orderTdp.OrderSource;
                tho.OrderType = orderTdp.OrderType;

                tho.ThirdOrderNo = orderTdp.ThirdOrderNo;
                tho.Days = orderTdp.Days;
                //住店天数问题 当天0 变1
                if (orderTdp.DueCheckOutTime.Value.Date > DateTime.Now.Date)
                {
                    // Runs only when the planned checkout date is after today. Days is then
                    // recomputed as whole days elapsed since check-in, with a floor of 1. Example:
                    // checked in 30 hours ago gives 1; checked in 5 hours ago gives 0, which
                    // becomes 1. Both times must have values, or .Value throws.
                    var allDays = DateTime.Now.Subtract(orderTdp.CheckInTime.Value).Days;
                    tho.Days = allDays == 0 ? 1 : allDays;
                }
                // A stored Days of 0 also becomes 1, while a null Days stays null.
                tho.Days = tho.Days == 0 && tho.Days!=null ? 1 : tho.Days;
                // The history row is written before the live order is deleted, so the order's data
                // is saved before it disappears.
                BusinessFacade.UHistoryOrderBusiness.SaveUHistoryOrder_into(tho, qlyHotelCode, hotelCode, 1);
                BusinessFacade.UOrderBusiness.DeleteUOrder(Order, qlyHotelCode, hotelCode);

                #region 预留房处理

                //预留房
                var reRoomlist =
                    BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomJob(new TUReserveRoom
                    {
                        OrderNo = Order.OrderNo
                    });
                // Only the first reserve record found for the order is set to State "3".
                if (reRoomlist.Count > 0)
                {
                    //修改预留信息的状态
                    BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(new TUReserveRoom { Id = reRoomlist.First().Id, State = "3" });
                }

                #endregion

                /*散客退房时改变房态*/
                TRRoom Room1 = new TRRoom();
                // Room1 holds only the room code, VD state and an empty service state. It is
                // applied further down, after the member steps, so an exception in point handling
                // leaves the room state unchanged.
                Room1.RoomCode = Order.RoomCode;
                Room1.RoomStateCode = Constants.VD;
                Room1.RoomServiceStateCode = "";

                // Commission runs for every order, member or not, before any point handling.
                Commission(orderTdp, null);

                int points = 0;
                string accNo = orderTdp.MemberAccNo;
                /*积分兑换规则*/
                TMAccrule memberPointRule = null;

                /*积分计算,积分兑换*/
                if (!string.IsNullOrWhiteSpace(accNo))
                {
                    memberPointRule = GetMemberPointRule(accNo);
                    if (!string.IsNullOrWhiteSpace(accNo) && memberPointRule.Id > 0)
                    {
                        THAccounts thAccounts = new THAccounts();
                        thAccounts.HotelCode = hotelCode;
                        thAccounts.No = Order.OrderNo;
                        // Points come back through the out parameter. A false result throws
                        // ERROR15 and ends the checkout.
                        bool res = ComputeMemberPoint(accNo, thAccounts, out points);

                        if (!res)
                        {
                            throw new Exception(Constants.ERROR15);
                        }

                        // The stored order's price is replaced with the caller's price before the
                        // point log is written, so the log uses Order.Price.
                        orderTdp.Price = Order.Price;
                        // No point log is written when the computed points are zero.
                        if (points != 0)
                        {
                            var tbtt = InsertMemberPointLog(accNo, orderTdp, thAccounts, points);

                            if (!tbtt)
                            {
                                throw new Exception(Constants.ERROR16);
                            }
                        }
                    }

                    //返佣推送
                    List<THAccounts> hAccountsList = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts
                    {
                        No = Order.OrderNo,
                        HotelCode = hotelCode,
                        BusinessTypeLike = "YW-SR"
                    });
                    // Sums the Price of every account matching the "YW-SR" filter and queues a
                    // member message with the points and that total. Example: entries of 300 and
                    // 120 give mon = 420. This runs whenever the order has a member account,
                    // whatever the rule lookup returned.
                    if (hAccountsList.Any())
                    {
                        decimal? mon = 0;
                        hAccountsList.ForEach(e => mon += e.Price);
                        TUMember uMember =
                            BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { AccNo = accNo })
                                .FirstOrDefault();
                        ICreateQueueServcie createQueueServcie =
                            SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
                        createQueueServcie.CreateMemberConQueue(uMember, points, mon.Value);
                    }

                }

                //更新房间状态
                IRRoomService roomService = SpringContextHolder<IRRoomService>.GetObject("RoomService");
                string ss = roomService.UpdateRRoom_code(Room1);
                // The log, job deletion and police update run only when the room update returns
                // SUCCESS. Otherwise ERROR0 is returned after the order has already been moved to
                // history.
                if (ss.Equals(Constants.SUCCESS))
                {
                    #region 退房日志写入

                    try
                    {
                        var logger = new TUCheckInLog();
                        logger.HotelCode = hotelCode;
                        var user = MELREVIO.Server.Service.Common.User.GetUser();
                        logger.Ip = user.Ip;
                        logger.Creater = user.Name;
                        logger.RoomNo = Order.RoomNo;
                        logger.OrderNo = Order.OrderNo;
                        logger.Name = Order.Name;
                        logger.Price = Order.Price;
                        logger.BusinessType = Logtype.GetBusinesstype("退房日志", "走结");
                        logger.BusinessDetail = "退房日志(走结/原因：" + uOrderRela.GoWhy + "/房间号:" + Order.RoomNo + ")";
                        // Bigbusinesstype keeps the first two characters of the log type, so
                        // Substring throws if that type is shorter than two characters.
                        logger.Bigbusinesstype = logger.BusinessType.Substring(0, 2);
                        logger.CreateTime = DateTime.Now;
                        BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(logger);
                    }
                    catch (Exception ex)
                    {
                        // A log failure aborts the method with a prefixed message, so the job
                        // deletion and police update that follow are skipped.
                        throw new Exception("保存退房日志的走结日志的时候出错：" + ex.Message);
                    }
                        
                    #endregion

                    //取消押金到账任务
                    QuartzBusiness.GetInstance().DelJob(Order.OrderNo,hotelCode);

                    ApiPoliceTypeComm apiPoliceTypeCommMang = SpringContextHolder<ApiPoliceTypeComm>.GetObject("ApiPoliceTypeComm");

                    // Sends the order to the police-system integration, stamped with the current
                    // server time.
                    apiPoliceTypeCommMang.ApiPoliceTypeUpdate(Order,DateTime.Now);

                    

                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

    


        #endregion
    }
}
