/*
 * Runs once a day as a Quartz job and performs four maintenance passes in a fixed order: repair
 * plans, today's room reservations, overdue reservations marked no-show, and repricing of orders
 * against today's room-price events. Each pass gets its collaborators by name from
 * SpringContextHolder when it runs, and the only state kept between passes is the static logger.
 * Each pass catches and logs its own exceptions, so a failure in one pass does not stop the later
 * ones. The repricing pass feeds the GetSkRoomPrice overloads and the member, unit and agent price
 * helpers, which each fall back from a specific price record to a price column on the room type.
 * The report-generation methods at the end form a separate path: per hotel, a system constant
 * decides whether to check two days back or to regenerate from the business start time.
 */
using Quartz;
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.User;
using log4net;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.NewModel.ZhongHui;
using MELREVIO.Server.Business.Room.Impl;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Business.Room;
using MELREVIO.Server.Service.BusinessReport;
using MELREVIO.Server.Business.BusinessReport;
using MELREVIO.Server.Service.Room;

namespace MELREVIO.Server.Service.Jobs.Impl
{
    /// <summary>
    /// 每日执行一次的job
    /// </summary>
    public class EveryDayJobImpl : IJob
    {

        /// <summary>
        /// Shared by all the static passes; every failure is written here and not rethrown, so
        /// Quartz never sees a failed run.
        /// </summary>
        private static readonly ILog log = log4net.LogManager.GetLogger(typeof(EveryDayJobImpl));

        /// <summary>
        /// The four passes run one after another on the scheduler thread, and a completed task is
        /// returned because all of the work is synchronous. The pass order is fixed here, so repair
        /// plans are settled before reservations and no-shows are processed, and prices are
        /// recomputed last.
        /// </summary>
        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            try
            {
                // The job key name is logged at the start and end so that one run can be bracketed
                // in the log.
                log.Info("进入EveryDayJobImpl:" + context.JobDetail.Key.Name);
                //维修计划上门
                RepairPlanAction();

                //预订上门
                ReserveAction();

                //预约未来店
                ReserveActionByNoshow();

                //房价活动
                RoomEventAction();

                log.Info("结束EveryDayJobImpl:" + context.JobDetail.Key.Name);
            }
            catch (Exception ex)
            {
                // Each pass has its own catch, so this handler only sees failures in the logging
                // lines or outside the passes.
                log.Error(ex.Message, ex);
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// 房价活动
        /// </summary>
        private static void RoomEventAction()
        {
            // Reprices orders that still carry a system price. Each order is matched against
            // today's enabled room-price events for its market type, archive number, room type and
            // standard type. A matched event rewrites the order price and activity code. When no
            // event matches and the order still carries an activity code, it returns to its base
            // price and the activity code is cleared. Each successful update is logged.
            try
            {
                // The same container name "UserService" supplies both the order service and the
                // check-in service.
                IUOrderService orderService = SpringContextHolder<IUOrderService>.GetObject("UserService");
                ICheckInService checkInService = SpringContextHolder<ICheckInService>.GetObject("UserService");
                IUOrderBusiness orderBusiness = SpringContextHolder<IUOrderBusiness>.GetObject("UOrderBusiness");
                IHStandardBusiness hStandardBusiness = SpringContextHolder<IHStandardBusiness>.GetObject("HStandardBusiness");
                IHEventMainService eventMainService = SpringContextHolder<IHEventMainService>.GetObject("HotelService");
                IHEventMainBusiness eventMainBusiness = SpringContextHolder<IHEventMainBusiness>.GetObject("HEventMainBusiness");
                IRRoomTypeBusiness roomTypeBusiness = SpringContextHolder<IRRoomTypeBusiness>.GetObject("RRoomTypeBusiness");
                TUOrder model = new TUOrder();
                // An empty TUOrder is passed as the search model, and every order returned is
                // examined in the loop below.
                List<TUOrder> list = orderBusiness.SearchUOrder(model);

                //更新子单活动价并记录活动日志
                string result = null;
                // memberCode is declared outside the loop. The default branch resets it to null,
                // so a walk-in order carries no archive number into the search.
                string memberCode = null;
                foreach (var item in list)
                {
                    // Because IsHandPrice is nullable, != 1 already lets null through, so only
                    // orders with IsHandPrice exactly 1 are skipped; values 0 and 2, which this
                    // method writes, are processed again on the next run.
                    if (item.IsHandPrice != 1 || item.IsHandPrice == null)//表示原来的是系统价格
                    {
                        // Orders with StandardType exactly 4 are skipped; null and any other value
                        // go on to the event search.
                        if (item.StandardType != 4 || item.StandardType == null)
                        {
                            // Without this reset, a SUCCESS left over from the previous order
                            // would trigger logging for an order that was never updated.
                            result = null;
                            int actPttern = 0;
                            decimal? actValue = 0;
                            decimal? price = 0;
                            short targetType = 0;
                            string hotelName = string.Empty;
                            // The log type is taken from the same two strings for every order, and
                            // every log call in this pass uses it.
                            string LogType = Logtype.GetBusinesstype("订单异动日志", "更改房价活动");
                            // Only the room number and guest name are filled in; this object
                            // exists just to feed SaveEventRoomLog2.
                            TUCheckIn checkIn = new TUCheckIn() { TrRoom = new TRRoom(), TuGest = new TUGuest() };
                            checkIn.TrRoom.RoomNo = item.RoomNo;//房间号
                            checkIn.TuGest.Name = item.Name;//宾客姓名
                            //查询出当前酒店商家进行中并且已审核的房价活动列表--按会员、单位、中介来查询                  
                            THEventMain eventMain = new THEventMain() { Id = -4, StartDate = DateTime.Now.Date, EndDate = DateTime.Now.AddDays(1).Date.AddSeconds(-1), EventType = "2", IsEnable = 1, HotelCode = item.Hotelcode };//EventType:2--活动类型为房价活动--1：促销活动
                            // The market type selects both the archive number used in the search
                            // and the target type: member gives MemberAccNo and 4, unit gives
                            // UnitAccNo and 5, agent gives MediCode and 6, and anything else gives
                            // null and 8.
                            switch (item.MarketType)
                            {
                                case "会员":
                                    memberCode = item.MemberAccNo;
                                    targetType = 4;
                                    break;
                                case "单位":
                                    memberCode = item.UnitAccNo;
                                    targetType = 5;
                                    break;
                                case "中介":
                                    memberCode = item.MediCode;
                                    targetType = 6;
                                    break;
                                default:
                                    memberCode = null;
                                    targetType = 8;
                                    break;
                            }
                            // The search filter nests eventMain, whose window runs from today
                            // 00:00:00 to 23:59:59; a run at 00:05 on the 10th covers only the
                            // 10th.
                            THEventMainByRoomType theEventMain = new THEventMainByRoomType() { MarketType = item.MarketType, ArchivesNo = memberCode, RoomTypeCode = item.RoomTypeCode, StandardType = item.StandardType, TargetType = targetType, ThEventMain = eventMain };
                            // An empty result means no enabled room-price event applies to this
                            // order today, and control goes to the else branch that clears an old
                            // activity.
                            var eventMainList = eventMainService.SearchTHEventMainList(theEventMain).ToList();
                            if (eventMainList.Any())
                            {
                                var eventRoomPriceList = new List<THEventRoomPrice>();

                                //存在指定优惠活动预订
                                if (!string.IsNullOrWhiteSpace(item.ActivityCode))
                                {
                                    //判断优惠活动是否启用
                                    var actInTheEventsMain = eventMainList.Where(x => x.EventCode == item.ActivityCode).ToList();
                                    // When the order's activity code is still among today's
                                    // events, nothing is updated, result stays null, and the
                                    // logging block is skipped. Only when that activity is gone is
                                    // the order moved to the first event returned.
                                    if (actInTheEventsMain.Count <= 0)
                                    {
                                        //获取匹配商家类型的优惠活动最低价查询对应的优惠策略价格表
                                        eventRoomPriceList = eventMainList.FirstOrDefault().THEventRoomPrice.Where(x => x.RoomTypeCode == item.RoomTypeCode).ToList();
                                        // If the first event has no price row for this room type,
                                        // FirstOrDefault yields null and the dereference throws;
                                        // the outer catch then ends the pass for all remaining
                                        // orders.
                                        actPttern = eventRoomPriceList.FirstOrDefault().EventPattern.Value;
                                        actValue = eventRoomPriceList.FirstOrDefault().Value;
                                        var theeventm = new THEventMainByRoomType() { MarketType = "散客" };
                                        // A walk-in model is passed, so the base price is always
                                        // the walk-in price, whatever the order's market type.
                                        // With a base of 300, pattern 2 and value 0.8, the new
                                        // price is 240.
                                        price = GetSkRoomPrice(item.RoomTypeCode, actPttern, theeventm, actValue);

                                        //更新子单价格，客户订单标记为指定优惠活动，并记录优惠券编码
                                        result = orderService.UpdateUOrderJob(new TUOrder() { Id = item.Id, IsHandPrice = 2, ActivityCode = eventRoomPriceList.FirstOrDefault().EventCode, Price = price }, item.Hotelcode);
                                    }
                                }
                                else
                                {
                                    //获取匹配商家类型的优惠活动最低价查询对应的优惠策略价格表
                                    eventRoomPriceList = eventMainList.FirstOrDefault().THEventRoomPrice.Where(x => x.RoomTypeCode == item.RoomTypeCode).ToList();
                                    // This path handles orders with no activity code; they always
                                    // take the first event returned by the search.
                                    actPttern = eventRoomPriceList.FirstOrDefault().EventPattern.Value;
                                    actValue = eventRoomPriceList.FirstOrDefault().Value;
                                    var theeventm = new THEventMainByRoomType() { MarketType = "散客" };
                                    price = GetSkRoomPrice(item.RoomTypeCode, actPttern, theeventm, actValue);

                                    //更新子单价格，客户订单标记为指定优惠活动，并记录优惠券编码
                                    result = orderService.UpdateUOrderJob(new TUOrder() { Id = item.Id, IsHandPrice = 2, ActivityCode = eventRoomPriceList.FirstOrDefault().EventCode, Price = price }, item.Hotelcode);
                                }
                                // Only an update that returned SUCCESS is logged; result stays
                                // null when no update was attempted.
                                if (result == MELREVIO.Server.Common.Constants.SUCCESS)
                                {
                                    TUOrder updateModel = new TUOrder();
                                    // updateModel now refers to the loaded order itself, so the
                                    // next lines overwrite Price and ActivityCode on item, and the
                                    // new instance is discarded.
                                    updateModel = item;
                                    updateModel.Price = price;
                                    updateModel.ActivityCode = eventRoomPriceList.FirstOrDefault().EventCode;
                                    // An empty content string is passed here; only the clearing
                                    // branch below builds its own text.
                                    bool flag = checkInService.SaveEventRoomLog2(updateModel, checkIn, LogType, "");
                                    if (!flag)
                                    {
                                        log.Info("插入房价活动日志失败");
                                    }
                                }
                            }
                            else
                            {
                                //表示原来有活动，后来优惠活动失效了
                                if (!string.IsNullOrWhiteSpace(item.ActivityCode))
                                {
                                    // actPttern and actValue are still 0, so GetSkRoomPrice takes
                                    // its default branch and returns the plain base price for the
                                    // order's own market type and archive number. A member order,
                                    // for example, gets GetVipRoomPrice(memberCode, roomTypeCode).
                                    // A market type outside the four handled cases gives 0.
                                    price = GetSkRoomPrice(item.RoomTypeCode, actPttern, theEventMain, actValue);
                                    // IsHandPrice 0 and an empty ActivityCode remove the activity
                                    // mark, so the next run treats the order as having no event
                                    // unless one appears.
                                    result = orderService.UpdateUOrderJob(new TUOrder() { Id = item.Id, IsHandPrice = 0, ActivityCode = string.Empty, Price = price }, item.Hotelcode);

                                    if (result == MELREVIO.Server.Common.Constants.SUCCESS)
                                    {
                                        // hotelName receives the room type title, and it stays
                                        // empty when no room type is found.
                                        TRRoomType model1 = roomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = item.RoomTypeCode }).FirstOrDefault();
                                        if (model1 != null)
                                        {
                                            hotelName = model1.RoomTypeTitle;
                                        }
                                        // The text is built before item.Price is overwritten
                                        // below, so it records the price the order had before this
                                        // update.
                                        string content = "房价活动日志（房间号:" + item.RoomNo + "/房价：" + item.Price.ToString() + "/房型:" + hotelName + "/活动名称:无/活动方式：无)";
                                        TUOrder updateModel = new TUOrder();
                                        updateModel = item;
                                        updateModel.Price = price;
                                        updateModel.ActivityCode = string.Empty;
                                        bool flag = checkInService.SaveEventRoomLog2(updateModel, checkIn, LogType, content);
                                        if (!flag)
                                        {
                                            log.Info("插入房价活动日志失败");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A single failing order aborts the pass for every order after it in the list.
                log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 获取散客房价
        /// </summary>
        /// <param name="roomTypeCode"></param>
        /// <param name="patternId"></param>
        /// <param name="orderItem"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static decimal? GetSkRoomPrice(string roomTypeCode, int patternId, THEventMainByRoomType orderItem, decimal? value)
        {

            // First takes a base price by market type, then applies the event pattern to it. The
            // order parameter only supplies MarketType and ArchivesNo.
            decimal? skRoomPrice = 0;
            decimal? price = 0;
        
                // A market type that matches none of these cases leaves the base price at 0.
                switch (orderItem.MarketType)
                {
                    case "散客":
                        price = GetSkRoomPrice(roomTypeCode);
                        break;
                    case "会员":
                        price = GetVipRoomPrice(orderItem.ArchivesNo, roomTypeCode);
                        break;
                    case "单位":
                        price = GetUnitRoomPrice(orderItem.ArchivesNo, roomTypeCode);
                        break;
                    case "中介":
                        price = GetMediRoomPrice(orderItem.ArchivesNo, roomTypeCode);
                        break;
                }
            

            // Pattern 1 replaces the price with value, 2 multiplies, 3 adds and 4 subtracts. With
            // a base of 300 and value 20, patterns give 20, 6000, 320 and 280. A null value makes
            // the result null. Any other pattern, including 0, keeps the base price.
            switch (patternId)
            {
                case 1:
                    skRoomPrice = value;
                    break;
                case 2:
                    skRoomPrice = price * value;
                    break;
                case 3:
                    skRoomPrice = price + value;
                    break;
                case 4:
                    skRoomPrice = price - value;
                    break;
                default:
                    skRoomPrice = price;
                    break;
            }
            return skRoomPrice;
        }


        /// <summary>
        /// 获取会员房价
        /// </summary>
        /// <param name="memberCode"></param>
        /// <param name="roomTypeCode"></param>
        /// <returns></returns>
        private static decimal? GetVipRoomPrice(string memberCode, string roomTypeCode)
        {
            // Looks for a price row keyed by the member code and room type first, and falls back
            // to the room type's MembersPrice; with neither, 0 is returned.
            decimal? roomPrice = 0;
            IRRoomTypeBusiness rRoomTypeBusiness = SpringContextHolder<IRRoomTypeBusiness>.GetObject("RRoomTypeBusiness");
            IURoomPriceBusiness uRoomPriceBusiness = SpringContextHolder<IURoomPriceBusiness>.GetObject("URoomPriceBusiness");
            IUMemberBusiness uMemberBusiness = SpringContextHolder<IUMemberBusiness>.GetObject("UMemberBusiness");
            System.Collections.Hashtable uroomprice = uRoomPriceBusiness.QueryURoomPrice(new TURoomPrice() { TypeCode = memberCode, RoomtypeCode = roomTypeCode }).FirstOrDefault();
            if (uroomprice != null)
            {
                // The row is a Hashtable, so the price is read by column name; Convert.ToDecimal
                // turns a null entry into 0.
                roomPrice = Convert.ToDecimal(uroomprice["discount_price"]);
            }
            else
            {
                TRRoomType roomType = rRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = roomTypeCode }).FirstOrDefault();
                if (roomType != null)
                {
                    roomPrice = roomType.MembersPrice;
                }
            }

            return roomPrice;

        }

        /// <summary>
        /// 获取单位协议价
        /// </summary>
        /// <param name="archivesNo"></param>
        /// <param name="roomTypeCode"></param>
        /// <returns></returns>
        private static decimal? GetUnitRoomPrice(string archivesNo, string roomTypeCode)
        {
            // A protocol price for the archive number and room type wins; otherwise the room
            // type's AgreementPrice is used, and 0 when the room type is also missing.
            IURoomPriceBusiness uRoomPriceBusiness = SpringContextHolder<IURoomPriceBusiness>.GetObject("URoomPriceBusiness");
            IRRoomTypeBusiness rRoomTypeBusiness = SpringContextHolder<IRRoomTypeBusiness>.GetObject("RRoomTypeBusiness");
            IUProtocolPriceBusiness uProtocolPriceBusiness = SpringContextHolder<IUProtocolPriceBusiness>.GetObject("UProtocolPriceBusiness");
            decimal? roomPrice = 0;
            TUProtocolPrice UProtocolPrice = uProtocolPriceBusiness.SearchUProtocolPrice(new TUProtocolPrice() { ArchivesNo = archivesNo, RoomTypeCode = roomTypeCode }).FirstOrDefault();
            if (UProtocolPrice != null)
            {
                roomPrice = UProtocolPrice.Price;
            }
            else
            {

                TRRoomType roomType = rRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = roomTypeCode }).FirstOrDefault();
                if (roomType != null)
                {
                    roomPrice = roomType.AgreementPrice;
                }


            }
            return roomPrice;
        }
        /// <summary>
        /// 获取中介协议价
        /// </summary>
        /// <param name="mediCode"></param>
        /// <param name="roomTypeCode"></param>
        /// <returns></returns>
        private static decimal? GetMediRoomPrice(string mediCode, string roomTypeCode)
        {
            IRRoomTypeBusiness rRoomTypeBusiness = SpringContextHolder<IRRoomTypeBusiness>.GetObject("RRoomTypeBusiness");
            IUProtocolPriceBusiness uProtocolPriceBusiness = SpringContextHolder<IUProtocolPriceBusiness>.GetObject("UProtocolPriceBusiness");
            IUMedRakeBackBusiness uMedRakeBackBusiness = SpringContextHolder<IUMedRakeBackBusiness>.GetObject("UMedRakeBackBusiness");
            decimal? roomPrice = 0;

            // A rake-back record for the agent code and room type supplies RoomPrice; otherwise
            // the room type's MediationPrice is used, or 0.
            TUMedRakeBack uMedRekeBack = uMedRakeBackBusiness.SearchUMedRakeBack(new TUMedRakeBack() { MediCode = mediCode, RoomTypeCode = roomTypeCode }).FirstOrDefault();
            if (uMedRekeBack != null)
            {
                roomPrice = uMedRekeBack.RoomPrice;
            }
            else
            {
                TRRoomType roomType = rRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = roomTypeCode }).FirstOrDefault();
                if (roomType != null)
                {
                    roomPrice = roomType.MediationPrice;
                }
            }
            return roomPrice;
        }

        /// <summary>
        /// 计算散客房价
        /// </summary>
        /// <param name="roomTypeCode"></param>
        /// <returns></returns>
        private static decimal? GetSkRoomPrice(string roomTypeCode)
        {
            // The walk-in price is looked up under the member type whose SystemDefault is "0".
            // When no such member type exists, 0 is returned without consulting the room type's
            // IndividualPrice.
            IUMemberTypeBusiness uMemberTypeBusiness = SpringContextHolder<IUMemberTypeBusiness>.GetObject("UMemberTypeBusiness");
            IURoomPriceBusiness uRoomPriceBusiness = SpringContextHolder<IURoomPriceBusiness>.GetObject("URoomPriceBusiness");
            IRRoomTypeBusiness rRoomTypeBusiness = SpringContextHolder<IRRoomTypeBusiness>.GetObject("RRoomTypeBusiness");
            decimal? skRoomPrice = 0;
            TUMemberType memberType = uMemberTypeBusiness.SearchUMemberType(new TUMemberType() { SystemDefault = "0" }).FirstOrDefault();
            if (memberType != null)
            {
                System.Collections.Hashtable uroomPrice = uRoomPriceBusiness.QueryURoomPrice(new TURoomPrice() { TypeCode = memberType.TypeCode, RoomtypeCode = roomTypeCode }).FirstOrDefault();
                if (uroomPrice != null)
                {
                    skRoomPrice = Convert.ToDecimal(uroomPrice["discount_price"]);
                }
                else
                {
                    // The room type's IndividualPrice is used only when the default member type
                    // has no price row for this room type.
                    TRRoomType roomType = rRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = roomTypeCode }).FirstOrDefault();
                    if (roomType != null)
                    {
                        skRoomPrice = roomType.IndividualPrice;
                    }
                }
            }
            return skRoomPrice;
        }


        /// <summary>
        /// 预订上门：入住时间为今天的待入住预订，通知客户端更新房间
        /// </summary>
        private static void ReserveAction()
        {
            // Finds pending reservation rooms (state "0") that already have a room assigned, and
            // pushes each room whose main reservation arrives today to the session room list.
            try
            {
                //待入住入住预订列表
                IUReserveRoomBusiness uReserveRoomBusiness = SpringContextHolder<IUReserveRoomBusiness>.GetObject("UReserveRoomBusiness");

                //获取待入住状态的预订
                List<TUReserveRoom> lstReserveRoom = uReserveRoomBusiness.QueryUReserveRoomJob(new TUReserveRoom() { State = "0" });

                //如果预订是上门
                IEnumerable<TUReserveRoom> lstWhereReserveRoom = lstReserveRoom.Where(x => !string.IsNullOrWhiteSpace(x.RoomCode));
                // Rooms with a blank RoomCode cannot be pushed to clients, so they are filtered
                // out before any lookup.
                foreach (TUReserveRoom rm in lstWhereReserveRoom)
                {
                    IUReserveBusiness uReserveBusiness = SpringContextHolder<IUReserveBusiness>.GetObject("UReserveBusiness");
                    // The main reservation is looked up per room by its order number, and only the
                    // first match is used; a missing reservation is skipped.
                    TUReserve reserve = uReserveBusiness.SearchUReserve(new TUReserve() { OrderNo = rm.MainOrderNo }).FirstOrDefault();
                    if (reserve != null)
                    {
                        // A reservation without InTime cannot be dated and is skipped.
                        if (reserve.InTime.HasValue)
                        {
                            // The full date is compared, so only an arrival today matches.
                            if (reserve.InTime.Value.Date == DateTime.Now.Date)
                            {

                                //通知所有Client更新房间入住状态
                                SessionEx.AddRoomListToSeeion(rm.RoomCode, rm.Hotelcode);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // An exception here ends this pass only; the no-show and repricing passes still
                // run.
                log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 凌晨0点执行，预约未来店-自动noShow
        /// 根据退房时间判断，退房时间在今天之前的待入住预订
        /// </summary>
        private static void ReserveActionByNoshow()
        {
            // Marks pending reservations whose checkout date has already passed as no-shows, but
            // only for the order sources handled below.
            try
            {
                //待入住OTA入住预订列表
                IUReserveBusiness uReserveBusiness = SpringContextHolder<IUReserveBusiness>.GetObject("UReserveBusiness");
                //获取待入住状态的预订
                List<TUReserve> lstReserveN = uReserveBusiness.SearchUReserve(new TUReserve() { State = "0" }).ToList();
                #region -获取预约未来店预定-
                // Only order sources "2" and "3" are processed; pending reservations from other
                // sources are left alone.
                IEnumerable<TUReserve> lstWhereReserve = lstReserveN.Where(p => p.OrderSource == "2" || p.OrderSource == "3");
                #endregion

                #region  夜审更新noshow(根据退房时间判断)

                // Run on the 10th, a checkout on the 9th matches and one on the 10th does not. A
                // reservation with a null OutTime throws on .Value, and the catch ends the pass
                // for the rest.
                foreach (TUReserve rm in lstWhereReserve)
                {
                    //根据退房时间在今天之前的
                    if (rm.OutTime.Value.Date < DateTime.Now.Date)
                    {
                        //根据预订主单号获取详单信息
                        IUReserveRoomBusiness uReserveRoomBusiness = SpringContextHolder<IUReserveRoomBusiness>.GetObject("UReserveRoomBusiness");
                        // Only detail rooms still in state "0" under this main order are handed
                        // on.
                        List<TUReserveRoom> lstReserveRoom = uReserveRoomBusiness.QueryUReserveRoomJob(new TUReserveRoom() { State = "0", MainOrderNo = rm.OrderNo });
                        ICheckInService checkInService = SpringContextHolder<ICheckInService>.GetObject("UserService");
                        //子订单
                        List<TUOrder> ordert = new List<TUOrder>();
                        // An empty order list is passed in. Order type "7" goes through the flash
                        // check-in call with "4", and every other type is audited with "14" and
                        // the noshow status.
                        if (rm.OrderType == "7")
                        {
                            checkInService.ZhongHuiOrderFlashCheckin(ordert, rm, lstReserveRoom, "4");
                        }
                        else
                        {
                            checkInService.ZhongHuiOrderAuditing(ordert, rm, lstReserveRoom, "14", Orderstatus.noshow);
                           
                        }
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                // Failures in this pass carry their own prefix so they can be told apart from
                // those of the other passes.
                log.Error("自动noshow错误:" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 维修计划上门
        /// </summary>
        private static void RepairPlanAction()
        {
            // Moves type-1 repair plans in state 0 or 3 through their daily transitions by
            // comparing their start and end dates with today.
            try
            {
                IRRepairPlanService rRepairPlanService = SpringContextHolder<IRRepairPlanService>.GetObject("RoomService");
                IRRoomService rRoomService = SpringContextHolder<IRRoomService>.GetObject("RoomService");
                RRoomBusiness roomBiz = SpringContextHolder<RRoomBusiness>.GetObject("RRoomBusiness");
                RRepairPlanBusiness rrepairPlanBiz = SpringContextHolder<RRepairPlanBusiness>.GetObject("RRepairPlanBusiness");

                //维修计划签入
                IList<TRRepairPlan> trpList = rRepairPlanService.QueryRepairRecordPage_Job(new TRRepairPlan() { Type = 1, HotelCode = null, State = 0 }, null).List;
                // Union appends the state-3 plans and drops entries that compare equal under the
                // plan type's equality.
                trpList = trpList.Union(rRepairPlanService.QueryRepairRecordPage_Job(new TRRepairPlan() { Type = 1, HotelCode = null, State = 3 }, null).List).ToList();

                // Branches are checked in order: with today on the 10th, an end before the 9th
                // closes the plan, a start on the 10th activates it, and an end on the 9th closes
                // it. A plan that matches none of them is left unchanged.
                foreach (TRRepairPlan r in trpList)
                {
                    // The casts throw on a null EndTime or StartTime, and the catch then skips
                    // every remaining plan.
                    if (((DateTime)r.EndTime).Date.CompareTo(DateTime.Now.Date.AddDays(-1)) < 0)
                    {
                        #region 维护结束时间<前一天，修改维修记录为正常
                        // State 2 is written with EndTime set to now, and the plan's IsSetDirty
                        // and RoomCode are passed through to the update.
                        rRepairPlanService.UpdateRRepairPlan_Job(new TRRepairPlan()
                        {
                            Id = r.Id,
                            State = 2,
                            IsSetDirty = r.IsSetDirty,
                            RoomCode = r.RoomCode,
                            EndTime = DateTime.Now
                        });
                        #endregion
                    }
                    else if (((DateTime)r.StartTime).Date.CompareTo(DateTime.Now.Date) == 0)
                    {
                        #region 开始时间=今天，修改维修记录为计划中状态

                        TRRoom room;
                        // First throws when the room code matches no room, which ends the pass for
                        // the remaining plans.
                        room = roomBiz.SearchRRoom(new TRRoom() { RoomCode = r.RoomCode }).First();
                        // When the room's state code equals OC or OD, the plan is closed as state
                        // 2 with a remark through the business object instead of being activated,
                        // and IsSetDirty and RoomCode are not passed.
                        if (MELREVIO.Server.Core.Common.Constants.OC.Equals(room.RoomStateCode) || MELREVIO.Server.Core.Common.Constants.OD.Equals(room.RoomStateCode))
                        {
                            rrepairPlanBiz.UpdateRRepairPlan(new TRRepairPlan()
                            {
                                Id = r.Id,
                                EndTime = DateTime.Now,
                                State = 2,
                                Remark = "房间已住人"
                            });
                        }
                        else
                        {
                            // In any other room state the plan moves to state 3 and is picked up
                            // again on later runs by the second query above.
                            rRepairPlanService.UpdateRRepairPlan_Job(new TRRepairPlan()
                            {
                                Id = r.Id,
                                State = 3,
                                IsSetDirty = r.IsSetDirty,
                                RoomCode = r.RoomCode
                            });
                        }
                        #endregion
                    }
                    else if (((DateTime)r.EndTime).Date.CompareTo(DateTime.Now.Date.AddDays(-1)) == 0)
                    {
                        #region 维护时间=前一天，修改维修记录为正常

                        // Plans whose end date is exactly yesterday are closed the same way as
                        // older ones.
                        rRepairPlanService.UpdateRRepairPlan_Job(new TRRepairPlan()
                        {
                            Id = r.Id,
                            State = 2,
                            IsSetDirty = r.IsSetDirty,
                            RoomCode = r.RoomCode,
                            EndTime = DateTime.Now
                        });
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the remaining passes still run.
                log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// For each hotel, the first system constant found for that hotel decides the mode: "1"
        /// checks the day two back through GenerateRept. Any other value regenerates from the
        /// business start time, but only when IsExistsBusinessReportJob returns false. Hotels with
        /// no constants are skipped.
        /// </summary>
        private void EveryDayGenerateBusinessRpt()
        {
            IHotelService hotelService = SpringContextHolder<IHotelService>.GetObject("HotelService");
            IHSysConstantBusiness hSysConstantBusiness =
                   SpringContextHolder<IHSysConstantBusiness>.GetObject("HSysConstantBusiness");
            IGenerateBusinessReptSer generateReptSer =
                SpringContextHolder<IGenerateBusinessReptSer>.GetObject("GenerateBusinessReptSer");
            var hotelList = hotelService.SearchHHotel_qly(new THHotel());
            var constantList = hSysConstantBusiness.SearchHSysConstant(new THSysConstant());
            //获取酒店列表里的宾馆代码，根据宾馆代码取系统参数判断今天是否已经执行了
            if (hotelList.Count > 0)
            {
                foreach (var item in hotelList)
                {
                    // Constants are filtered only by hotel code, so the decision rests on
                    // whichever constant for the hotel comes first in the list.
                    var tempCurrconstantList = constantList.Where(x => x.HotelCode == item.HotelCode).ToList();
                    //上次执行是否成功
                    bool isSecceed = QuartzBusiness.GetInstance().IsExistsBusinessReportJob(item.HotelCode);
                    // A hotel without any constant row gets no report work at all.
                    if (tempCurrconstantList.Count > 0)
                    {
                        if (tempCurrconstantList[0].FirstValue == "1")
                        {
                            GenerateRept(item.HotelCode);
                        }
                        else
                        {
                            //失败
                            if (!isSecceed)
                            {
                                //获取营业开始时间
                                DateTime currentBtime = generateReptSer.GetBusinessBeginDateTime(item.HotelCode);
                                //重新生成
                                generateReptSer.GenerateBusinessRptByHotelCode(item.HotelCode, currentBtime);
                            }
                        }
                    }
                }
            }
        }

        //每日审计
        private void GenerateRept(string hotelCode)
        {
            // The check looks two days back: run on the 10th, it looks for a business record dated
            // the 8th.
            DateTime currData = DateTime.Now.Date;
            DateTime beigDate = currData.AddDays(-2);
            IGenerateBusinessReptSer generateReptSer =
                SpringContextHolder<IGenerateBusinessReptSer>.GetObject("GenerateBusinessReptSer");
            IHBusinessBusiness hBusinessBusiness = SpringContextHolder<IHBusinessBusiness>.GetObject("HBusinessBusiness");
            var businessList = hBusinessBusiness.SearchHBusiness(new THBusiness() { HotelCode = hotelCode, BusinessDate = beigDate });
            // A report is generated only when no business record exists for that date; if one
            // exists, nothing is done.
            if (businessList.Count == 0)
            {
                generateReptSer.GenerateBusinessRptByHotelCode(hotelCode, beigDate);
            }
        }
    }
}
