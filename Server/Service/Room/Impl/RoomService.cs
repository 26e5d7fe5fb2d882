/*
 * Implements room-state services: picking rooms that can be assigned for a stay, and moving a
 * checked-in guest from one room to another. FilterRoom starts from published, lockable rooms of a
 * hotel and type, keeps vacant ones, optionally adds rooms due to be vacated, then removes rooms
 * with repair plans or pending reservations in the date range. ChangeRoom loads the order and
 * guest, checks the target room is still vacant, notifies the registration and TV systems, updates
 * the order and both room states, then drives the door-lock integrations and a third-party hotel
 * system. The private helpers under it each wrap one external system.
 */
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Customer;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Privilege;
using MELREVIO.Server.Models.Reports;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.PingLianKeJi;
using MELREVIO.Server.NewModel.RegisterApi;
using MELREVIO.Server.NewModel.TvSystemApi;
using MELREVIO.Server.NewService.Room;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Customer;
using MELREVIO.Server.Service.Customer.Impl;
using MELREVIO.Server.Service.Customer.Util;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.Service.Reports.Impl;
using MELREVIO.Server.Service.Room.Impl;
using MELREVIO.Server.Service.Room.Util;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.WebService;
using log4net;
using Quartz;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;

namespace MELREVIO.Server.Service.Room.Impl
{
    /// <summary>
    /// 房态
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)] 
    public partial class RoomService : BaseService, IRRoomService, IRBuildingService, IRRoomTypeService, IULeaseMangerService,
        IRRoomHourService, IRRoomHourPriceService, IRSpecialRoomService, IRSpecialRoomPriceService, 
        IRRoomStateLogService,IRAnomalyService, IRRepairPlanService
    {
        /// <summary>
        /// 筛选
        /// </summary>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="RoomType"></param>
        /// <param name="selectRoomType"></param>
        /// <returns></returns>
        public List<TRRoom> FilterRoom(DateTime StartDate, DateTime EndDate, TRRoomType RoomType, string selectRoomType)
        {
            // The logged-in user's hotel is the default; a non-blank HotelCode on the passed room
            // type replaces it, so callers can query another hotel.
            var hotelCode = Service.Common.User.GetUser().HotelCode;
            if (!string.IsNullOrWhiteSpace(RoomType.HotelCode))
            {
                hotelCode = RoomType.HotelCode;
            }
            List<TRRoom> rList = new List<TRRoom>();
            TRRoom param = new TRRoom();

            if (RoomType != null && !string.IsNullOrWhiteSpace(RoomType.RoomTypeCode))
            {
                param.RoomTypeCode = RoomType.RoomTypeCode;
            }
            // Only rooms with Publish = 1 and LockRoom = 1 are candidates, and the room type
            // filter is applied only when a code is given.
            param.Publish = 1;
            param.LockRoom = 1;
            param.HotelCode = hotelCode;
            var rooms = SearchRRoom(param);
            // The candidate list starts with rooms in state VC or VD only; the full search result
            // stays in rooms so that occupied rooms can still be found and added back below.
            rList = rooms.Where(x => x.RoomStateCode == Constants.VC || x.RoomStateCode == Constants.VD).ToList();


            //b.	实际是、选择【脏房】、【离房】的状态下，因房间是用来离房的，需要判断此处的订单 【是否同房型】【是否同房号】
            if (selectRoomType == "1")
            {
                var uOrderService = SpringContextHolder<IUOrderService>.GetObject("UserService");

                var uOrders = uOrderService.SearchUOrder(new TUOrder { RoomTypeCode = RoomType.RoomTypeCode, Hotelcode = hotelCode });

                if (uOrders.Count > 0)
                {
                    // Compares dates only. For example, an arrival on the 10th accepts an order
                    // due out on the 10th at noon, but not one due out on the 11th.
                    var dueCheckOrders = uOrders.Where(order => StartDate.Date >= order.DueCheckOutTime.Value.Date).ToList();
                    if (dueCheckOrders.Count > 0)
                    {
                        foreach (var item in dueCheckOrders)
                        {
                            // Only rooms that were in the original search are added, so the
                            // publish, lock and type filters still apply to them.
                            var Rr = rooms.FirstOrDefault(x => x.RoomCode == item.RoomCode);
                            if (Rr != null)
                            {
                                Rr.RoomNo = Rr.RoomNo;
                                rList.Add(Rr);
                            }
                        }
                    }
                }
            }
            #region 筛选已维修房间
            //筛选入住日期是否有相关维修计划

            var numDay = (EndDate - StartDate).Days;//天数 
            // Repair plans with State 2 that fall between StartDate and StartDate plus numDay, for
            // the whole hotel; the room-type filter is applied per plan below.
            var repairPlanList = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.SearchArrayHasRRepairPlan(new TRRepairPlan() { StartTime = StartDate, EndTime = StartDate.AddDays(numDay), State = 2, HotelCode = hotelCode });
            // The removal does not depend on i, so the result is the same as one pass over
            // repairPlanList; a room is removed only when its type equals the requested type.
            for (int i = 0; i <= numDay; i++)
            {
                if (repairPlanList.Count > 0)
                {
                    foreach (var repairItem in repairPlanList)
                    {
                        //判断维修房间需要添加
                        var repairRoom = rooms.FirstOrDefault(x => x.RoomCode == repairItem.RoomCode && x.RoomTypeCode == RoomType.RoomTypeCode);
                        // A room under repair is taken out of the result whatever its current
                        // state.
                        if (repairRoom != null && !string.IsNullOrWhiteSpace(repairRoom.RoomCode))
                        {
                            var r = rList.FirstOrDefault(x => x.RoomCode == repairRoom.RoomCode);
                            if (r != null)
                            {
                                rList.Remove(r);
                            }
                        }
                    }
                }
            }
            #endregion

            #region 获取筛选已预订
            // Counts nights by date only. For a stay from the 1st to the 4th, num is 3, and the
            // loop checks reservations arriving on the 1st, 2nd and 3rd; arrivals on the departure
            // day do not block the room.
            var num = (EndDate.Date - StartDate.Date).Days;//天数 
            for (int i = 0; i < num; i++)
            {
                //入住
                IUReserveService userReserveService = SpringContextHolder<IUReserveService>.GetObject("UserService");
                // Reservations with State "0" whose InTime1 equals this night, across all room
                // types; the room type is filtered in the room-level search.
                var userReserves = userReserveService.SearchUReserve(new TUReserve { InTime1 = StartDate.Date.AddDays(i), State = "0", Hotelcode = hotelCode });
                if (userReserves.Count > 0)
                {
                    foreach (var item in userReserves)
                    {
                        IUReserveRoomService ureserveroomservice = SpringContextHolder<IUReserveRoomService>.GetObject("UserService");
                        // Room rows of one reservation come back as Hashtables keyed by column
                        // name, so room_code is read by string key.
                        var ureserveroomlist = ureserveroomservice.SearchUReserveRoom(new TUReserveRoom() { MainOrderNo = item.OrderNo, State = "0", RoomtypeCode = RoomType.RoomTypeCode, Hotelcode = hotelCode });
                        if (ureserveroomlist.Count > 0)
                        {
                            foreach (Hashtable ht in ureserveroomlist)
                            {
                                // Reservation rows with no assigned room are skipped; only rows
                                // with a concrete room_code can remove a room.
                                if (ht["room_code"] != null && !string.IsNullOrWhiteSpace(ht["room_code"].ToString()))
                                {
                                    // The room is looked up again by code to get the room's
                                    // RoomCode, and every entry in rList with that code is
                                    // removed, including duplicates added by the due-checkout
                                    // step.
                                    var reserveRoom = SearchRRoom(new TRRoom() { RoomCode = ht["room_code"].ToString(), HotelCode = hotelCode }).ToList();
                                    if (reserveRoom.Count > 0)
                                    {
                                        var m = rList.Where(x => x.RoomCode == reserveRoom[0].RoomCode).ToList();
                                        if (m.Count > 0)
                                        {
                                            foreach (var n in m)
                                            {
                                                rList.Remove(n);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                //剔除有预订的房间
            }
            #endregion

            // Sorted ascending by RoomNo using its CompareTo, so the caller receives rooms in
            // room-number order.
            rList.Sort(delegate(TRRoom rlist1, TRRoom rlist2) { return rlist1.RoomNo.CompareTo(rlist2.RoomNo); });
            return rList;
        }

        /// <summary>
        /// 换房
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="originRoom"></param>
        /// <param name="targetRoom"></param>
        /// <returns></returns>
        public string ChangeRoom(string orderNo, TRRoom originRoom, TRRoom targetRoom, decimal? newPrice, int isHandPrice, string activity_code)
        {
            // The result is not used; on success the method returns Constants.SUCCESS and on
            // failure it throws.
            string result = string.Empty;

            string hotelCode = Service.Common.User.GetUser().HotelCode;

            // First() throws if the hotel, order, guest, order relation or room type is not found,
            // so those lookups act as preconditions.
            var hotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).First();
            string u_qlycode = hotel.QlyHotelCode;
            string hotelName = hotel.Name;

            var orders = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { OrderNo = orderNo, Hotelcode = hotelCode }).ToList().First();
            var uguest = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = orders.ArchivesNo }).First();

            // With a hand-entered price (isHandPrice 1) the activity code is cleared; otherwise
            // the given activity code is kept. Both branches carry newPrice as the order's price.
            TUOrder order;
            if (isHandPrice == 1)
            {
                order = new TUOrder() { OrderNo = orderNo, Hotelcode = hotelCode, RoomNo = targetRoom.RoomNo, RoomCode = targetRoom.RoomCode, RoomTypeCode = targetRoom.RoomTypeCode, Price = newPrice, IsHandPrice = isHandPrice, ActivityCode = "" };
            }
            else
            {
                order = new TUOrder() { OrderNo = orderNo, Hotelcode = hotelCode, RoomNo = targetRoom.RoomNo, RoomCode = targetRoom.RoomCode, RoomTypeCode = targetRoom.RoomTypeCode, Price = newPrice, IsHandPrice = isHandPrice, ActivityCode = activity_code };
            }

           
            string oldroomtypename = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { HotelCode = hotelCode, RoomTypeCode = originRoom.RoomTypeCode }).First().RoomTypeTitle;
            string newroomtypename = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { HotelCode = hotelCode, RoomTypeCode = targetRoom.RoomTypeCode }).First().RoomTypeTitle;


            if (string.IsNullOrWhiteSpace(orderNo))
            {
                throw new Exception("换房失败");
            }
            //验证换入的房间没有发生房态的变化
            var rooms = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { RoomCode = targetRoom.RoomCode, HotelCode = hotelCode, RoomTypeCode = targetRoom.RoomTypeCode }).ToList();
            // When no matching room is found, the state check is skipped and the change continues.
            if (rooms.Count > 0)
            {
                string targetRoomState = string.Empty;
                TRRoom room = rooms.FirstOrDefault();
                targetRoomState = room.RoomStateCode;
                //验证房态
                if (targetRoomState != Constants.VC && targetRoomState != Constants.VD)
                {
                    throw new Exception("换入的房间状态发生变化,换房失败");
                }
            }

            #region 中盟备案
            // Two records are sent: checkType false for leaving the old room and true for entering
            // the new one, both stamped with the current local time.
            CheckInfo oldroom = new CheckInfo();
            oldroom.checkTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            oldroom.checkType = false;
            oldroom.type = oldroomtypename;
            oldroom.sn = originRoom.RoomNo;

            CheckInfo newrooms = new CheckInfo();
            newrooms.checkTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            newrooms.checkType = true;
            newrooms.customerName = uguest.Name;
            newrooms.type = newroomtypename;
            newrooms.floor = targetRoom.Floor;
            newrooms.hotelName = hotelName;
            newrooms.idCard = uguest.CarNo;
            // The nullable decimal price is converted to float and then to double; a null price
            // becomes 0.
            newrooms.price = (double)Convert.ToSingle(order.Price);
            newrooms.phone = uguest.Mobile;

            // Registration and the TV system are notified before the order is updated, and a later
            // exception does not undo these calls.
            RegistRoom(oldroom, newrooms, order.Hotelcode);
            #endregion

            #region 电视系统进行换房
            ItvSystem param = new ItvSystem();
            param.HotelCode = order.Hotelcode;
            var itv = Utils.getApiItvSystem(param);

            var a = new CommByChangeRoom();
            a.changeRoomTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            a.days = Convert.ToString(order.Days);
            a.userName = uguest.Name;
            // Guest sex code 1 is sent as "1"; every other value is sent as "0".
            a.userSex = uguest.Sex == 1 ? "1" : "0";
            a.usriId = targetRoom.RoomNo;
            // The order relation code links the order to a team, whose name is sent when one
            // exists.
            string relacode = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { Hotelcode = order.Hotelcode, OrderNo = order.OrderNo }).First().RelaCode;
            var team = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam() { RelaCode = relacode, Hotelcode = order.Hotelcode });
            if ((team.Count) > 0 && team != null)
            {
                a.teamName = team.First().TeamName;
            }
            // freeRoom is "0" when the price is null or zero and "1" otherwise. For example, a
            // price of 188 gives "1" and a price of 0 gives "0".
            a.freeRoom = "1";
            if (order.Price == null)
            {
                a.freeRoom = "0";
            }
            if (order.Price == 0 && order.Price != null)
            {
                a.freeRoom = "0";
            } 
            ChangeItvSystemRoom(originRoom, a, itv, order);
            #endregion

            
            //更新订单
            if (!BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrder(order, u_qlycode, hotelCode))
            {
                throw new Exception("换房失败");
            }
            //更新原房房态
            originRoom.RoomStateCode = Constants.VD;
            originRoom.RoomServiceStateCode = "";            
            var updateResult = UpdateRRoom(new TRRoom() { RoomStateCode =originRoom.RoomStateCode, RoomServiceStateCode = originRoom.RoomServiceStateCode, Id = originRoom.Id });
            if (!updateResult.Equals(Constants.SUCCESS))
            {
                throw new Exception("更新房态失败");
            }
            //更新新房房态
            if (targetRoom.RoomStateCode == Constants.VD)
            {
                targetRoom.RoomStateCode = Constants.OD;
            }
            else
            {
                targetRoom.RoomStateCode = Constants.OC;
            }
            var result1 = UpdateRRoom(targetRoom);
            if (!result1.Equals(Constants.SUCCESS))
            {
                throw new Exception("更新房态失败");
            }

            #region 物联换房   
            // The lock-exchange call needs the guest's mobile number; guests without one skip this
            // step.
            if (!string.IsNullOrWhiteSpace(uguest.Mobile))
            {
                bool isNew =true;
                isNew = "wulian".Equals(originRoom.LockParametert) || "wulian".Equals(targetRoom.LockParametert);
                //用线程进行换房
                if (isNew)
                {
                    // The exchange runs on a separate thread, so ChangeRoom returns without
                    // waiting for it, and its result and errors are only logged. The lambda
                    // captures the rooms, guest, order and hotel code.
                    ThreadStart ts = () =>
                    {
                        try
                        { 
                         bool isWulian=  "wulian".Equals(originRoom.LockParametert) || "wulian".Equals(targetRoom.LockParametert);
                         if (isWulian)
                         {
                             // The mode tells the remote service which side uses the "wulian" lock
                             // parameter: both sides, only the target, or only the origin.
                             string modeValue = GetModeValue("wulian".Equals(originRoom.LockParametert), "wulian".Equals(targetRoom.LockParametert));
                             MelrevioServiceClient client = new MelrevioServiceClient();
                             // CheckInTime and DueCheckOutTime are read with .Value here, so a
                             // null date throws inside the thread and ends in the catch below.
                             string resultCode = client.exchangeRoom(uguest.Mobile, originRoom.RoomNo, targetRoom.RoomNo, u_qlycode, modeValue, orders.CheckInTime.Value.ToString("yyyy-MM-dd HH:mm:ss"), orders.DueCheckOutTime.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                             // The service reports success as "0"; any other code is logged
                             // together with all posted values.
                             if (!"0".Equals(resultCode))
                             {
                                 log.Error(string.Format("物联换房失败：ResultCode:{0},PostData:{1},{2},{3},{4},{5},{6},{7}", resultCode, uguest.Mobile, originRoom.RoomNo, targetRoom.RoomNo, u_qlycode, modeValue, orders.CheckInTime.Value.ToString("yyyy-MM-dd HH:mm:ss"), orders.DueCheckOutTime.Value.ToString("yyyy-MM-dd HH:mm:ss")));
                             }
                         }
                        }
                        catch(Exception ex)
                        {
                            log.Error("物联换房接口调用失败：",ex);
                        }
                    };
                    Thread thread1 = new Thread(ts);
                    thread1.Name = "物联换房";
                    thread1.Start();
                }
            }
            #endregion

            #region 锁换房
            // The old card is cleared and a new one is issued for the target room's lock
            // parameter. Null stay dates are formatted as DateTime's default value.
            ChangeLockSystemRoom(originRoom, new RequestBySend()
            {
                mobile = uguest.Mobile,
                room = targetRoom.LockParameterv,
                checkintime = orders.CheckInTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm"),
                checkouttime = orders.DueCheckOutTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm"),
            });
            #endregion

            #region 协助进行第三方酒店系统换房
            // The third-party call receives both the updated order and the order as loaded, plus
            // the new price.
            XiezhuChangeRoom(uguest, order, orders, newPrice, hotelCode);
            #endregion
            return Constants.SUCCESS;
        }
        #region 酒店换房，或新老锁， 物联的判断

        /// <summary>
        /// Maps two flags to a mode code: both true gives "1", only targetRoom gives "2", only
        /// originRoom gives "3", and neither gives null. ChangeRoom calls it only when at least one
        /// flag is true.
        /// </summary>
        private string GetModeValue(bool originRoom, bool targetRoom)
        {
            if (originRoom)
            {
                if (targetRoom)
                {
                    return "1";
                }
            }
            if (!originRoom)
            {
                if (targetRoom)
                {
                    return "2";
                }
            }
            if (originRoom)
            {
                if (!targetRoom)
                {
                    return "3";
                }
            }
            return null;
        }
        #endregion

        #region 中盟备案 
        /// <summary>
        /// Sends the leaving record and then the entering record. Any exception from either call is
        /// discarded, so a failed registration never stops a room change.
        /// </summary>
        private static void RegistRoom(CheckInfo oldroom, CheckInfo newrooms, string hotelCode)
        {
            try
            {
                Registerbypad reg = new Registerbypad();

                reg.ExeRegister(oldroom, hotelCode);
                reg.ExeRegister(newrooms, hotelCode);
            }
            catch (Exception ex)
            {
            }
        }
        #endregion
        #region 电视系统换房
        /// <summary>
        /// Chooses a payload by the hotel's TV system type; other type names send nothing. All
        /// exceptions are logged and swallowed, so TV errors never abort the room change.
        /// </summary>
        private void ChangeItvSystemRoom(TRRoom oldroom, CommByChangeRoom newroom, ItvSystem itv, TUOrder order)
        {
            try
            { 
                 CommByChangeRoom a = newroom;
                 TvSystem client = new TvSystem();
                 //判断系统是否开启
                 if (client.GetOpen(order.Hotelcode))
                 {
                     //康时
                     if (itv.TypeName == ItvSystemTypeEnum.康时.ToString())
                     {
                         //使用ChangeRoom 直接不需要转换
                         ChangeRoom b = new ChangeRoom();
                         #region 构造ChangeRoom
                         // usriId carries the new room number and usroId the old one.
                         b.usriId = a.usriId;
                         b.usroId = oldroom.RoomNo;
                         b.userSex = a.userSex;
                         b.userName = a.userName;
                         b.teamName = a.teamName;
                         b.freeRoom = a.freeRoom;
                         b.changeRoomTime = a.changeRoomTime;
                         b.days = a.days;
                         #endregion
                         client.changeRoom(b, oldroom.HotelCode);
                     }
                     //品连
                     if (itv.TypeName == ItvSystemTypeEnum.品连.ToString())
                     {
                         #region 构造新类
                         // The order built by ChangeRoom has no ArchivesNo, so it is read from the
                         // stored order and set on the passed order object before the guest is
                         // looked up.
                         if (string.IsNullOrEmpty(order.ArchivesNo))
                         {
                             order.ArchivesNo = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = order.OrderNo, Hotelcode = order.Hotelcode }).First().ArchivesNo;
                         }
                         var uguest = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = order.ArchivesNo }).First();

                         RequestPingLian b = new RequestPingLian();
                         b.ChainID = itv.ChainID;
                         // RoomNo is set to the old room number. The request carries the chain and
                         // group IDs from the TV configuration and a timestamp with milliseconds.
                         b.PostDataType = "2";
                         b.PostTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                         b.OprtType = "";
                         b.RoomNo = oldroom.RoomNo;
                         b.GroupID = itv.GroupID;
                         b.GuestList = new List<GuestList>();
                         var guest = new GuestList();
                         guest.Birthday = uguest.Birthday.GetValueOrDefault().ToString("yyyy-MM-dd");
                         // Only six characters of the certificate number are sent, starting at
                         // index 11; Substring throws if the number has fewer than 17 characters.
                         guest.DoctNumber = uguest.CertNo.Substring(11, 6);
                         guest.Mobile = uguest.Mobile;
                         guest.Name = uguest.Name;
                         // Sex code 1 maps to the male label and any other value to the female
                         // label.
                         guest.Sex = uguest.Sex == 1 ? "男" : "女";
                         b.GuestList.Add(guest);
                         client.changeRoom(b, oldroom.HotelCode);
                         #endregion
                     }
                 }
             }
             catch (Exception ex)
             {
                 log.Error("电视系统进行换房失败：", ex);
             }
        }
        #endregion
        #region 锁换房
        /// <summary>
        /// Does nothing unless the lock integration is enabled for the old room's hotel. Exceptions
        /// are not caught, so a lock failure propagates out of ChangeRoom after the order and room
        /// states have already been saved.
        /// </summary>
        private void ChangeLockSystemRoom(TRRoom oldroom,RequestBySend newsends)
        { 
            LockMobileSystems client = new LockMobileSystems();
            if (client.GetOpen(oldroom.HotelCode))
            {
                #region 清房
                RequestByClear clearparam = new RequestByClear();
                clearparam.room = oldroom.LockParameterv;
                // The card is cleared for the old room's lock parameter before the new card is
                // made, so the guest's old key no longer opens the vacated room.
                client.ClearCard(clearparam);
                #endregion
                #region 开房
                client.MakeCard(newsends);
                #endregion 
            }
        }
        #endregion
    }
}
