/*
 * Works out which rooms can be offered for a stay, and wraps the business layer for lock records,
 * global lock parameters and lookups of rooms by a list of codes. FilterRoom_third starts from the
 * hotel's published rooms with LockRoom 1 and keeps the VC/VD ones. It then adds back rooms whose
 * orders are due out by the start date, drops rooms under a repair plan with State 2, drops rooms
 * held by open reservations for each night, and sorts by RoomNo. The wrapper methods turn the
 * business call's bool into Constants.SUCCESS or Constants.ERROR0. Any exception is rethrown as a
 * new plain Exception that keeps only the message. Several lookups fill a blank hotel code from
 * the logged-in user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Business.Room.Impl;
using MELREVIO.Server.Service.Room;
using System.Collections;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Core.Logging;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Business.User.Impl;
using MELREVIO.Server.Models.Room;
using log4net;
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using System.ServiceModel.Web;
using System.Web;
using MELREVIO.Server.DataAccess;
using System.Data;
using System.Transactions;
using MELREVIO.Server.Core.Data;
using MELREVIO.Server.Models.Account;
using MELREVIO.Server.Models.Foundation;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.Business.Account.Impl;
using MELREVIO.Server.Core.Helper;
using MELREVIO.Server.Service.Foundation.Impl;
using MELREVIO.Server.Service.Foundation;
using MELREVIO.Server.Models;
using BusinessDataAccessFacade;
using Constants = MELREVIO.Server.Common.Constants;
namespace MELREVIO.Server.Service.Room.Impl
{
    /// <summary>
    /// 房间信息服务
    /// </summary>
    public partial class RoomService : BaseService, IRRoomService, IRBuildingService, IRRoomTypeService, IULeaseMangerService, IRRoomHourService, IRRoomHourPriceService, IRSpecialRoomService, IRSpecialRoomPriceService, IRRoomStateLogService, IRAnomalyService,IRRepairPlanService
    {
        /// <summary>
        /// Shared log4net logger for every part of this partial class; the Xiezhu notification code
        /// writes its failures here.
        /// </summary>
        private ILog log = LogManager.GetLogger(typeof(RoomService));

        #region 过滤房间列表产品第三版

        /// <summary>
        /// Returns the rooms that can be offered from StartDate to EndDate in the given hotel.
        /// RoomType may be null or have a blank code, and then all types are considered. hotelcode
        /// is always used as given and is never taken from the current user.
        /// </summary>
        public List<TRRoom> FilterRoom_third(DateTime StartDate, DateTime EndDate, TRRoomType RoomType, string hotelcode)
        {
            string hotelCode = hotelcode;
            List<TRRoom> list = new List<TRRoom>();
            TRRoom RRoom = new TRRoom();
            //房型 
            if (RoomType != null && !string.IsNullOrWhiteSpace(RoomType.RoomTypeCode))
            {
                RRoom.RoomTypeCode = RoomType.RoomTypeCode;
            }
            //启用的房间 
            RRoom.Publish = 1;
            //没有锁定的房间 
            RRoom.LockRoom = 1;
            RRoom.HotelCode = hotelCode;
            // mainRoomlist keeps every matching room whatever its state, and later steps look
            // rooms up in it, so it must stay unfiltered.
            List<TRRoom> mainRoomlist = SearchRRoom(RRoom);
            //只显示空净、空脏的，改房可用。
            List<TRRoom> sourceRoomList = mainRoomlist.Where(x => x.RoomStateCode == MELREVIO.Server.Core.Common.Constants.VC || x.RoomStateCode == MELREVIO.Server.Core.Common.Constants.VD).ToList();
            // list is a separate copy, so the removals below never change sourceRoomList or
            // mainRoomlist.
            list = sourceRoomList.ToList<TRRoom>();
            //当前预抵的数量
            IUOrderService _UOrderService = SpringContextHolder<IUOrderService>.GetObject("UserService");
            // When no room type was given, RRoom.RoomTypeCode is still null here, so orders of
            // every room type are fetched.
            List<TUOrder> orderlist = _UOrderService.SearchUOrder(new TUOrder() { RoomTypeCode = RRoom.RoomTypeCode, Hotelcode = hotelCode });
            if (orderlist.Count > 0)
            {
                // Keeps orders due to check out on or before the start day, ignoring the time of
                // day. Every order returned must have DueCheckOutTime set, or .Value throws
                // InvalidOperationException.
                List<TUOrder> newList = orderlist.Where(order => StartDate.Date >= order.DueCheckOutTime.Value.Date).ToList();
                if (newList.Count > 0)
                {
                    foreach (var item in newList)
                    {
                        // The room comes from mainRoomlist, so it is added back whatever its
                        // current state (an occupied room, for example), as long as it passed the
                        // type and publish filters.
                        TRRoom mainRoom = mainRoomlist.FirstOrDefault(x => x.RoomCode == item.RoomCode);

                        // The Any check keeps a room that is already VC/VD, or that is named by
                        // two orders, from being added twice.
                        if (mainRoom!=null && !list.Any(x => x.RoomCode == mainRoom.RoomCode))
                        {
                            mainRoom.RoomNo = mainRoom.RoomNo;
                            list.Add(mainRoom);
                        }
                    }
                }
            }
            //扣除检修的房间        
            {
                // interval.Days counts whole 24-hour spans of the raw times: a start at 14:00 and
                // an end two days later at 12:00 gives 1, not 2.
                TimeSpan interval = EndDate - StartDate;
                int totalDays = interval.Days;
                //获取当前时间段都有哪个房间维修检修中
                List<TRRepairPlan> repairPlans = BusinessFacade.RRepairPlanBusiness.SearchArrayHasRRepairPlan(new TRRepairPlan()
                {
                    StartTime = StartDate,
                    EndTime = StartDate.AddDays(totalDays),
                    State = 2,
                    HotelCode = hotelCode
                });

                // The plans are fetched once, for the window from StartDate to StartDate plus
                // totalDays. Nothing in the loop body depends on qw, so every one of the totalDays
                // + 1 passes removes the same rooms, and passes after the first remove nothing
                // more.
                for (int qw = 0; qw <= totalDays; qw++)
                {
                    //循环去掉维修房间
                    if (repairPlans.Count > 0)
                    {
                        foreach (TRRepairPlan repairItem in repairPlans)
                        {
                            // A repair plan only counts when its room is in mainRoomlist and, if a
                            // room type was given, belongs to that type.
                            TRRoom repairRoom = mainRoomlist.FirstOrDefault(x => x.RoomCode == repairItem.RoomCode && (RoomType == null || string.IsNullOrWhiteSpace(RoomType.RoomTypeCode) || x.RoomTypeCode == RoomType.RoomTypeCode));
                            if (repairRoom != null&&!string.IsNullOrWhiteSpace(repairRoom.RoomCode))
                            {
                                TRRoom repiarRoomList = list.FirstOrDefault(x => x.RoomCode == repairRoom.RoomCode);
                                if (repiarRoomList != null)
                                {
                                    list.Remove(repiarRoomList);
                                }                           
                            }                       
                        }
                    }
                }
              
            }
            //查看预定数量 TRRoom

            int cha = (EndDate.Date - StartDate.Date).Days;
            // cha counts calendar days between the two dates, unlike totalDays above. The loop
            // checks arrivals for each night from StartDate up to, but not including, EndDate's
            // date. Example: dates three calendar days apart give i = 0, 1 and 2, and a
            // late-evening start with an early end the next morning gives cha 1 while totalDays is
            // 0.
            for (int i= 0; i < cha; i++)
            {
                IUReserveService _UReserveService = SpringContextHolder<IUReserveService>.GetObject("UserService");
                // For day i, only reservations arriving exactly on that date with State "0" are
                // considered.
                List<TUReserve> reservelist = _UReserveService.SearchUReserve(new TUReserve() { InTime1 = StartDate.Date.AddDays(i), State = "0", Hotelcode = hotelCode });
                if (reservelist.Count > 0)
                {
                    foreach (var item in reservelist)
                    {
                        IUReserveRoomService _UReserveRoomService = SpringContextHolder<IUReserveRoomService>.GetObject("UserService");
                        // Room rows come back as Hashtables keyed by column name. RoomtypeCode is
                        // null when no type was given, so rows of every type match.
                        IList<Hashtable> reservelist2 = _UReserveRoomService.SearchUReserveRoom(new TUReserveRoom() { MainOrderNo = item.OrderNo, State = "0", RoomtypeCode = RRoom.RoomTypeCode, Hotelcode = hotelCode });
                        if (reservelist2.Count>0)
                        {
                            foreach (Hashtable ht in reservelist2)
                            {
                                // Rows without an assigned room_code name no specific room and are
                                // skipped.
                                if(ht["room_code"]!=null&&!string.IsNullOrWhiteSpace(ht["room_code"].ToString()))
                                {
                    
                                    // The room is looked up again by code with no type filter, and
                                    // only its RoomCode is used to find entries in list.
                                    List<TRRoom> reserveRoom = SearchRRoom(new TRRoom() { RoomCode = ht["room_code"].ToString(), HotelCode = hotelCode }).ToList();
                                    if (reserveRoom.Count > 0)
                                    {
                                        List<TRRoom> reserveRoomList = list.Where(x => x.RoomCode == reserveRoom[0].RoomCode).ToList();
                                        if (reserveRoomList.Count > 0)
                                        {
                                            // reserveRoomList is a ToList copy, so removing from
                                            // list inside this loop does not disturb the
                                            // enumerator.
                                            foreach (TRRoom rr in reserveRoomList)
                                            {
                                                list.Remove(rr);
                                            }                             
                                        }
                                    }                       
                                }

                            }
                        }                          
                    }
                }
            }
            // Sorts list in place, ascending by RoomNo, using RoomNo's own CompareTo.
            list.Sort(delegate(TRRoom rlist1, TRRoom rlist2)
            {
                return rlist1.RoomNo.CompareTo(rlist2.RoomNo);
            });


            return list;
        }
        #endregion
        #region 全部免费房规则：日志表
        /// <summary>
        /// Writes a lock record, then either updates (falg true) or inserts (falg false) the global
        /// lock parameters. Both writes always run and are independent of each other. If the record
        /// is saved but the lock write fails, ERROR0 is returned while the record stays saved.
        /// SUCCESS needs both calls to return true.
        /// </summary>
        public string SavaLockRecordAndGlobalLock(TRLockRecord lockRecord, TRGlobalLockPara globalLockPara,bool falg)
        {
            try
            {
                bool result = false;

                bool falg1 = BusinessFacade.RRoomBusiness.SavaTRLockRecord(lockRecord);
                if(falg)
                {
                    result = BusinessFacade.RRoomBusiness.UpdateTRGlobalLockPara(globalLockPara);
                }
                else
                {
                    result = BusinessFacade.RRoomBusiness.SaveTRGlobalLockPara(globalLockPara);
                }

                if (falg1)
                {
                    if (result)
                    {
                        return Constants.SUCCESS;
                    }
                    else
                    {
                        return Constants.ERROR0;
                    }
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (System.Exception e)
            {
                // Only the message is kept: the original exception type and stack trace are not
                // passed on. Every wrapper below follows the same pattern.
                throw new System.Exception(e.Message);
            }
        }
        /// <summary>
        /// 查询日志表信息
        /// </summary>
        /// <param name="lockRecord"></param>
        /// <returns></returns>
        public List<TRLockRecord> SearchTRLockRecord(TRLockRecord lockRecord)
        {
            try
            {
                // A blank HotelCode is filled from the logged-in user, which changes the caller's
                // object. With no user, the query runs with whatever HotelCode was passed.
                if (MELREVIO.Server.Service.Common.User.GetUser() != null && string.IsNullOrWhiteSpace(lockRecord.HotelCode))
                {
                    string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    lockRecord.HotelCode = hotelCode;
                }
               
                return BusinessFacade.RRoomBusiness.SearchTRLockRecord(lockRecord);
            }
            catch (System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// 删除日志表数据
        /// </summary>
        /// <param name="lockRecord"></param>
        /// <returns></returns>
        public string DeleteTRLockRecord(TRLockRecord lockRecord)
        {
            try
            {
                // The business call's bool maps to SUCCESS or ERROR0; the update and save wrappers
                // below use the same mapping.
                bool result = BusinessFacade.RRoomBusiness.DeleteTRLockRecord(lockRecord);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        /// <summary>
        /// 更改操作日志信息
        /// </summary>
        /// <param name="lockRecord"></param>
        /// <returns></returns>
        public string UpdateTRLockRecord(TRLockRecord lockRecord)
        {
            try
            {
                bool result = BusinessFacade.RRoomBusiness.UpdateTRLockRecord(lockRecord);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        /// <summary>
        /// 增加操作日志信息
        /// </summary>
        /// <param name="lockRecord"></param>
        /// <returns></returns>
        public string SavaTRLockRecord(TRLockRecord lockRecord)
        {
            try
            {
                bool result = BusinessFacade.RRoomBusiness.SavaTRLockRecord(lockRecord);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        #endregion
        #region 全日房规则：MG mg全局锁定
        /// <summary>
        /// mg锁定查询
        /// </summary>
        /// <param name="globalLockPara"></param>
        /// <returns></returns>
        public List<TRGlobalLockPara> SearchTRGlobalLockPara(TRGlobalLockPara globalLockPara)
        {
            try
            {
                // Unlike the lock-record search, this does not default the hotel code from the
                // current user.
                return BusinessFacade.RRoomBusiness.SearchTRGlobalLockPara(globalLockPara);
            }
            catch (System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        /// <summary>
        /// 删除mg锁定
        /// </summary>
        /// <param name="globalLockPara"></param>
        /// <returns></returns>
        public string DeleteTRGlobalLockPara(TRGlobalLockPara globalLockPara)
        {
            try
            {
                bool result = BusinessFacade.RRoomBusiness.DeleteTRGlobalLockPara(globalLockPara);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        /// <summary>
        /// 更新mg锁定
        /// </summary>
        /// <param name="globalLockPara"></param>
        /// <returns></returns>
        public string UpdateTRGlobalLockPara(TRGlobalLockPara globalLockPara)
        {
            try
            {
                bool result = BusinessFacade.RRoomBusiness.UpdateTRGlobalLockPara(globalLockPara);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        /// <summary>
        /// 保存mg锁定
        /// </summary>
        /// <param name="globalLockPara"></param>
        /// <returns></returns>
        public string SaveTRGlobalLockPara(TRGlobalLockPara globalLockPara)
        {
            try
            {
                bool result = BusinessFacade.RRoomBusiness.SaveTRGlobalLockPara(globalLockPara);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        #endregion
        #region 根据房间集合查询房间集合
        /// <summary>
        /// Looks up each room in a comma-separated list of room codes and returns the results in
        /// input order. A null or blank string gives an empty list.
        /// </summary>
        public List<TRRoom> SelectTRRoomList(string roomCodeListStr,string hotelCode)
        {
            try
            {
                List<TRRoom> roomList = new List<TRRoom>();
                // One TRRoom object is reused for every lookup; only RoomCode changes between
                // calls.
                TRRoom roomOne = new TRRoom();

                if(MELREVIO.Server.Service.Common.User.GetUser()!=null&&string.IsNullOrWhiteSpace(hotelCode))
                {
                    hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                }
              

                if (!string.IsNullOrWhiteSpace(roomCodeListStr))
                {
                    // Split keeps empty entries and does not trim, so "A,,B" makes three lookups,
                    // the middle one with an empty RoomCode.
                    string[] roomCodeList = roomCodeListStr.Split(new char[]{','});
                    foreach (string roomCode in roomCodeList)
                    {
                        roomOne.RoomCode = roomCode;
                        roomOne.HotelCode = hotelCode;
                        TRRoom room = BusinessFacade.RRoomBusiness.SelectTRRoomList(roomOne);
                        // Whatever the business call returns is added, one entry per code, with no
                        // null check.
                        roomList.Add(room);
                    }
                }
                return roomList;
            }
            catch (System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }
        #endregion
    }
}
