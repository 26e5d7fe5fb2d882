/*
 * Room maintenance operations for the room service, plus the change-room notification for Xiezhu.
 * The create, edit and state-change paths check room numbers, write through the business facade,
 * and then queue upload records with SaveHXmlUpdown for hotels that have a QlyHotelCode.
 * UpdateRRoom and UpdateRRoomByBath read the old room before writing, so that WriteRoomStateLog
 * can compare states. That method logs a change, pushes the new state on to the lock system and
 * refreshes the session's room list. XiezhuChangeRoom builds its notification on a background
 * thread and only logs failures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using MELREVIO.Server.Core.Cache;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Run;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Pager;
using System.ServiceModel.Activation;
using MELREVIO.Server.Business.Client;
using MELREVIO.Server.Service.Authority;
using MELREVIO.Server.Service.Room.Extend;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using log4net;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.XieZhu.Request;
using MELREVIO.Server.Common;
using System.Threading;

namespace MELREVIO.Server.Service.Room.Impl
{
    public partial class RoomService : BaseService, IRRoomService, IRBuildingService, MELREVIO.Server.Service.Room.IRRoomTypeService, MELREVIO.Server.Service.User.IULeaseMangerService, MELREVIO.Server.Service.Room.IRRoomHourService, MELREVIO.Server.Service.Room.IRRoomHourPriceService, MELREVIO.Server.Service.Room.IRSpecialRoomService, MELREVIO.Server.Service.Room.IRSpecialRoomPriceService, MELREVIO.Server.Service.Room.IRRoomStateLogService, IRAnomalyService, IRRepairPlanService
    {
        #region 发送取消、修改订单通知

        /// <summary>
        /// 换房调用携程变更订单通知接口
        /// </summary>
        public void XiezhuChangeRoom(TUGuest mainguest, TUOrder order, TUOrder oldorder, decimal? newPrice, string hotelCode)
        {
            //异步发送请求
            try
            {
                // If the open check itself throws, the outer catch logs it and the caller never
                // sees an error.
                XiezhuSystems system = new XiezhuSystems();
                // Nothing is sent unless GetOpen reports the link as enabled for this hotel.
                if (system.GetOpen(hotelCode))
                {
                    //开启线程发送请求
                    ThreadStart th = () =>
                    {
                        try
                        {
                            // This lambda runs after the method has returned and reads mainguest,
                            // order and oldorder at that time, so changes the caller makes to them
                            // afterwards are seen here. Companion guests are those registered
                            // under the order's number.
                            List<TUTogether> lsttogether = BusinessDataAccessFacade.BusinessFacade.UTogetherBusiness.SearchUTogether(new TUTogether() { CheckInNo = order.OrderNo, HotelCode = hotelCode });
                            List<OrdernotifyChangeReq> ordernotify = new List<OrdernotifyChangeReq>();

                            // Takes the first link with Islink = 1. If no link or hotel is found,
                            // dereferencing the null below throws, and the catch logs it.
                            THLink thlink = BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.SearchHLink(new THLink() { Islink = 1 }).FirstOrDefault();
                            THHotel thhotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).FirstOrDefault();

                            string hotelGroupId = thlink.LinkCode; //酒店集团编码
                            string hotelGroupName = thlink.LinkName;//酒店集团名称
                            string hotelName = thhotel.Name;//酒店名称
                            TRRoomType ss = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = order.RoomTypeCode, HotelCode = hotelCode }).FirstOrDefault();
                            TUOrderRela ur = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { OrderNo = order.OrderNo, Hotelcode = hotelCode }).FirstOrDefault();

                            // The first entry describes the main guest. Each companion gets an
                            // entry with the same hotel, room and order fields but its own
                            // identity data. CityCode is the first six characters of the ID
                            // number, or a fixed code when the number is shorter. Check-in and due
                            // check-out come from oldorder in round-trip "o" format, while room
                            // number and price come from the new order.
                            OrdernotifyChangeReq zhulist = new OrdernotifyChangeReq()
                            {
                                PMSCode = "MELREVIO",
                                IDType = 0,
                                IDNo = mainguest.CertNo,
                                Name = mainguest.Name,
                                Mobile = mainguest.Mobile ?? "",
                                Sex = SexIdToString(mainguest.Sex.ToString()),
                                Email = mainguest.Email ?? "",
                                CityCode = mainguest.CertNo.Length < 6 ? "320500" : mainguest.CertNo.Substring(0, 6),
                                CityName = "",
                                HotelGroupId = hotelGroupId,
                                HotelGroupName = hotelGroupName,
                                HotelId = hotelCode,
                                HotelName = hotelName,

                                RoomType = order.RoomTypeCode,
                                RoomTypeDesc = ss.RoomTypeTitle,
                                RoomNo = order.RoomNo,
                                OrderNo = order.OrderNo,
                                ResrvMan = mainguest.Name,
                                OrderStatus = ur.InState,
                                OrderStatusDesc = OrderStateToDesc(ur.InState),
                                CheckInDate = oldorder.CheckInTime.Value.ToString("o"),
                                CheckOutDate = oldorder.DueCheckOutTime.Value.ToString("o"),
                                OrderFrom = OrderSourceToDesc(oldorder.OrderSource),
                                Price = order.Price.Value.ToString(),
                                Remark = order.Remark ?? ""
                            };
                            ordernotify.Add(zhulist);
                            foreach (var item in lsttogether)
                            {
                                // A companion's IdNumber is used without a null check; a null
                                // value throws and ends the whole notification.
                                var togetherlist = new OrdernotifyChangeReq()
                                {
                                    PMSCode = "MELREVIO",
                                    IDType = 0,
                                    IDNo = item.IdNumber,
                                    Name = item.Name,
                                    Mobile = item.Mobile ?? "",
                                    Sex = SexIdToString(item.Sex.ToString()),
                                    Email = item.Email ?? "",
                                    CityCode = item.IdNumber.ToString().Length < 6 ? "320500" : item.IdNumber.ToString().Substring(0, 6),
                                    CityName = "",
                                    HotelGroupId = hotelGroupId,
                                    HotelGroupName = hotelGroupName,
                                    HotelId = hotelCode,
                                    HotelName = hotelName,
                                    RoomType = order.RoomTypeCode,
                                    RoomTypeDesc = ss.RoomTypeTitle,
                                    RoomNo = order.RoomNo,
                                    OrderNo = order.OrderNo,
                                    ResrvMan = mainguest.Name,
                                    OrderStatus = ur.InState,
                                    OrderStatusDesc = OrderStateToDesc(ur.InState),
                                    CheckInDate = oldorder.CheckInTime.Value.ToString("o"),
                                    CheckOutDate = oldorder.DueCheckOutTime.Value.ToString("o"),
                                    OrderFrom = OrderSourceToDesc(oldorder.OrderSource),
                                    Price = order.Price.Value.ToString(),
                                    Remark = order.Remark ?? ""
                                };
                                ordernotify.Add(togetherlist);
                            }
                            // All entries go in one call, and a false result is logged but not
                            // retried.
                            if (!system.OrdernotifyChange(ordernotify))
                            {
                                log.Error("换房调用携程变更订单通知接口失败");
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error("换房调用携程变更订单通知接口失败:" + ex.Message);
                        }
                    };
                    // A background thread does not keep the process alive, so a notification still
                    // running at shutdown is dropped.
                    Thread myThread = new Thread(th);
                    myThread.Name = "换房调用携程变更订单通知接口线程";
                    myThread.IsBackground = true;
                    myThread.Start();
                }
            }
            catch (Exception ex) //调用携程变更订单通知接口失败
            {
                log.Error("换房调用携程变更订单通知接口失败:" + ex.Message);
            }
        }
        #endregion


        /// <summary>
        /// Maps a sex id to the text sent outward: "1" and "2" give labels, while "0" and any other
        /// value give an empty string.
        /// </summary>
        public string SexIdToString(string sexid)
        {
            string sexstr = "";
            switch (sexid)
            {
                case "0":
                    sexstr = "";
                    break;
                case "1":
                    sexstr = "male";
                    break;
                case "2":
                    sexstr = "female";
                    break;
                default:
                    break;
            }
            return sexstr;
        }

        /// <summary>
        /// Maps order state codes "0" to "6" to display text; any other code, including null, gives
        /// an empty string.
        /// </summary>
        public string OrderStateToDesc(string orderstate)
        {
            string desc = "";
            switch (orderstate)
            {
                case "0":
                    desc = "预订";
                    break;
                case "1":
                    desc = "取消";
                    break;
                case "2":
                    desc = "noshow";
                    break;
                case "3":
                    desc = "在住";
                    break;
                case "4":
                    desc = "离店";
                    break;
                case "5":
                    desc = "临客";
                    break;
                case "6":
                    desc = "反结";
                    break;
            }
            return desc;
        }

        /// <summary>
        /// Maps order source codes "0" to "8" to source names, and unknown codes give an empty
        /// string. The parameter carries a source code despite its name.
        /// </summary>
        public string OrderSourceToDesc(string orderstate)
        {
            string desc = "";
            switch (orderstate)
            {
                case "0":
                    desc = "门店";
                    break;
                case "1":
                    desc = "微网";
                    break;
                case "2":
                    desc = "携程";
                    break;
                case "3":
                    desc = "艺龙";
                    break;
                case "4":
                    desc = "去哪儿";
                    break;
                case "5":
                    desc = "其他";
                    break;
                case "6":
                    desc = "去啊";
                    break;
                case "7":
                    desc = "官网";
                    break;
                case "8":
                    desc = "中央预订";
                    break;
                default:
                    desc = "";
                    break;
            }
            return desc;
        }

        #region 房间管理方法
        /// <summary>
        /// 查询房间
        /// </summary>
        public List<TRRoom> SearchRRoom(TRRoom rRoom)
        {
            try
            {
                // A blank HotelCode is filled from the logged-in user and written back into rRoom.
                // With no user, or with a code already set, the filter is used unchanged.
                if (MELREVIO.Server.Service.Common.User.GetUser() != null && string.IsNullOrWhiteSpace(rRoom.HotelCode))
                {
                    string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    rRoom.HotelCode = hotelCode;
                }

                return BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(rRoom);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// for 老板 调用约定，根据房间ID，类别编码，房间号，酒店编码查询
        /// </summary>
        public List<TRRoom> LS_SearchRRoom(TRRoom rRoom)
        {
            try
            {

                // Passes the filter straight through with no hotel defaulting, so a blank
                // HotelCode does not limit the search to the user's hotel.
                return BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(rRoom);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }



        /// <summary>
        /// 综合查询房间
        /// </summary>
        public List<TRRoom> QueryRRoom(TRRoom rRoom)
        {
            try
            {
                // HotelCode is always overwritten with the user's hotel. With no logged-in user
                // this throws, and the error is rethrown as a plain Exception.
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRoom.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.QueryRRoom(rRoom);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 保存房间
        /// </summary>
        public string SaveRRoom(TRRoom rRoom)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRoom.HotelCode = hotelCode;

                // The incoming room itself serves as the search filter, so any stored row matching
                // its filled fields blocks the save with ERROR2.
                List<TRRoom> roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(rRoom);
                if (roomList.Count > 0)
                {
                    return Constants.ERROR2;
                }
                bool saveResult = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SaveRRoom(rRoom);
                if (saveResult)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public string BatchSaveRRoom(List<TRRoom> rRooms)
        {
            return Constants.SUCCESS;
        }

        /// <summary>
        /// 添加修改房间
        /// </summary>
        public string UpdateorAddRRoom(TRRoom rRoom)
        {
            try
            {
                // With an Id the room is edited, otherwise it is created. Either way RoomNo must
                // be unique within the user's hotel, and Creater is set to the user's id.
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRoom.HotelCode = hotelCode;
                rRoom.Creater = MELREVIO.Server.Service.Common.User.GetUser().UserId;
                bool result = false;
                TRRoom whereRoom = new TRRoom();
                List<TRRoom> roomList = null;
                TRRoom oldRoom = null;
                if (rRoom.Id.HasValue)
                {
                    whereRoom.HotelCode = hotelCode;
                    // The stored room is read before any change; First throws if the Id is not
                    // found in this hotel.
                    oldRoom = SearchRRoom(new TRRoom() { Id = rRoom.Id, HotelCode = hotelCode }).First();
                    roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(whereRoom);
                    if (roomList.Count >= 1)
                    {
                        // Another room with the same number blocks the edit. Example: editing Id 5
                        // to RoomNo 101 while Id 7 already has 101 gives ERROR2, while keeping Id
                        // 5's own number passes.
                        roomList = roomList.Where(cc => cc.Id != rRoom.Id && cc.RoomNo == rRoom.RoomNo).ToList();
                        if (roomList.Count() > 0)
                            return Constants.ERROR2;
                        string resultStr = UpdateRRoom(rRoom);
                        // UpdateRRoom also writes the state log and may queue uploads of its own.
                        result = resultStr.Equals(MELREVIO.Server.Core.Common.Constants.SUCCESS) ? true : false;
                    }
                }
                else
                {
                    // 现在修改房间号 改为不验证酒店下的类别
                    whereRoom.HotelCode = hotelCode;
                    whereRoom.RoomNo = rRoom.RoomNo;
                    // On create, only hotel and room number are checked, not the room type.
                    roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(whereRoom);
                    if (roomList.Count > 0)
                    {
                        return Constants.ERROR2;
                    }
                    result = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SaveRRoom(rRoom);
                }
                #region 上传迁移系统


                if (result)
                {
                    string hoteCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    // First throws if the hotel row is missing. This happens after the room has
                    // already been written, so the caller gets an exception even though the write
                    // went through.
                    string qlyhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hoteCode }).First().QlyHotelCode;

                    if (!string.IsNullOrEmpty(qlyhotelcode))
                    {
                        THXmlUpdown hx = new THXmlUpdown();
                        hx.Hotelcode = hoteCode;
                        hx.QlyHotelcode = qlyhotelcode;

                        if (oldRoom != null)
                        {
                            // On edit, a RoomStateChange upload is queued only when the state is
                            // unchanged or not given. A changed state is pushed instead by
                            // WriteRoomStateLog inside UpdateRRoom.
                            if (rRoom.RoomStateCode == oldRoom.RoomStateCode || rRoom.RoomStateCode == null)
                            {
                                SaveHXmlUpdown(hx, Models.Hotel.Bussinesstype.BusinessType.RoomStateChange, "3", oldRoom.Id.ToString(), string.Empty, string.Empty, string.Empty);
                            }
                        }
                        else
                        {
                            // Action "1" is used for a created room and "3" for an edited one.
                            SaveHXmlUpdown(hx, Models.Hotel.Bussinesstype.BusinessType.RoomStateChange, "1", rRoom.Id.ToString(), string.Empty, string.Empty, string.Empty);
                        }
                    }

                    return Constants.SUCCESS;
                }

                #endregion

                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 添加修改房间
        /// </summary>
        public string UpdateorAddRRoom_Third(TRRoom rRoom, string guestinfo, string guestflag)
        {
            try
            {
                // Same flow as UpdateorAddRRoom, but for callers without a logged-in user. The
                // hotel comes from rRoom, Creater is fixed to "admin", and guestinfo and guestflag
                // are passed on to the upload records.
                string hotelCode = rRoom.HotelCode;
                rRoom.HotelCode = hotelCode;
                rRoom.Creater = "admin";
                bool result = false;
                TRRoom whereRoom = new TRRoom();
                List<TRRoom> roomList = null;
                TRRoom oldRoom = null;
                if (rRoom.Id.HasValue)
                {
                    whereRoom.HotelCode = hotelCode;
                    oldRoom = SearchRRoom(new TRRoom() { Id = rRoom.Id, HotelCode = hotelCode }).First();
                    roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(whereRoom);
                    if (roomList.Count >= 1)
                    {
                        roomList = roomList.Where(cc => cc.Id != rRoom.Id && cc.RoomNo == rRoom.RoomNo).ToList();
                        if (roomList.Count() > 0)
                            return Constants.ERROR2;
                        string resultStr = UpdateRRoom(rRoom);
                        result = resultStr.Equals(MELREVIO.Server.Core.Common.Constants.SUCCESS) ? true : false;
                    }
                }
                else
                {
                    // 现在修改房间号 改为不验证酒店下的类别
                    whereRoom.HotelCode = hotelCode;
                    whereRoom.RoomNo = rRoom.RoomNo;
                    roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(whereRoom);
                    if (roomList.Count > 0)
                    {
                        return Constants.ERROR2;
                    }
                    result = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SaveRRoom(rRoom);
                }
                #region 上传迁移系统

                if (result)
                {
                    string hoteCode = rRoom.HotelCode;
                    string qlyhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hoteCode }).First().QlyHotelCode;

                    if (!string.IsNullOrEmpty(qlyhotelcode))
                    {
                        THXmlUpdown hx = new THXmlUpdown();
                        hx.Hotelcode = hoteCode;
                        hx.QlyHotelcode = qlyhotelcode;

                        if (oldRoom != null)
                        {
                            if (rRoom.RoomStateCode == oldRoom.RoomStateCode || rRoom.RoomStateCode == null)
                            {
                                SaveHXmlUpdown(hx, Models.Hotel.Bussinesstype.BusinessType.RoomStateChange, "3", oldRoom.Id.ToString(), guestinfo, guestflag, string.Empty);
                            }
                        }
                        else
                        {
                            SaveHXmlUpdown(hx, Models.Hotel.Bussinesstype.BusinessType.RoomStateChange, "1", rRoom.Id.ToString(), guestinfo, guestflag, string.Empty);
                        }
                    }

                    return Constants.SUCCESS;
                }

                #endregion
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 更新房间
        /// </summary>
        public string UpdateRRoom(TRRoom rRoom)
        {
            try
            {
                // A blank HotelCode is taken from the logged-in user, so this path needs a user.
                string hoteCode = rRoom.HotelCode;
                if (string.IsNullOrEmpty(rRoom.HotelCode))
                {
                    hoteCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    rRoom.HotelCode = hoteCode;
                }
                // At least one of Id, RoomCode or RoomNo is required to find the stored room.
                if (!rRoom.Id.HasValue && string.IsNullOrWhiteSpace(rRoom.RoomCode) && string.IsNullOrWhiteSpace(rRoom.RoomNo))
                {
                    throw new Exception("更新房间信息失败");
                }

                // The old room is found by the strongest key given: Id alone if set, else
                // RoomCode, else RoomNo. Example: Id null, RoomCode R1 and RoomNo 101 searches on
                // RoomCode only. First throws when nothing matches, before anything is written.
                TRRoom oldroom = SearchRRoom(new TRRoom() { Id = rRoom.Id, RoomCode = rRoom.Id.HasValue ? null : rRoom.RoomCode, RoomNo = rRoom.Id.HasValue || !string.IsNullOrWhiteSpace(rRoom.RoomCode) ? null : rRoom.RoomNo, HotelCode = hoteCode }).First();
                bool result = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.UpdateRRoom(rRoom);
                if (result)
                {
                    #region 上传迁移系统
                    if (result)
                    {
                        string qlyhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hoteCode }).First().QlyHotelCode;
                        // This search sets no hotel code and goes straight to the business layer,
                        // so no user defaulting applies.
                        List<TRRoom> rooms = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom()
                        {
                            RoomCode = rRoom.RoomCode,
                            Id = rRoom.Id
                        });
                        Passengercontrol passeger = new Passengercontrol();
                        if (!string.IsNullOrEmpty(qlyhotelcode))
                        {
                            foreach (var item in rooms)
                            {
                                // The upload is queued only when the request set LockRoom or asks
                                // for state OO; && binds before ||.
                                if (rRoom.LockRoom != null || "OO".Equals(rRoom.RoomStateCode) && rRoom.RoomStateCode != null)
                                {
                                    THXmlUpdown hx = new THXmlUpdown();
                                    hx.Hotelcode = hoteCode;
                                    hx.QlyHotelcode = qlyhotelcode;

                                    SaveHXmlUpdown(hx, Models.Hotel.Bussinesstype.BusinessType.RoomStateChange, "3", item.Id.ToString(), string.Empty, string.Empty, string.Empty);
                                }
                            }
                        }
                    }
                    if (result)
                    {
                        string ucode2 = string.Empty;
                        // Callers without a logged-in user are logged as "admin".
                        if (MELREVIO.Server.Service.Common.User.GetUser() == null)
                        {
                            ucode2 = "admin";
                        }
                        else
                        {
                            ucode2 = MELREVIO.Server.Service.Common.User.GetUser().Name;
                        }
                        // oldroom was read before the write, so the log compares the previous
                        // state with the requested one.
                        WriteRoomStateLog(rRoom, oldroom, ucode2);
                    }

                    #endregion
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 批量更新房间状态
        /// </summary>
        public string UpdateRRoomByBath(List<TRRoom> rRoomList)
        {
            string result = string.Empty;
            try
            {
                foreach (var item in rRoomList)
                {
                    // Each room is loaded by Id, with the hotel defaulted from the user. First
                    // throws when an Id is not found, which stops the batch after earlier rooms
                    // were already updated.
                    TRRoom oldroom = SearchRRoom(new TRRoom() { Id = item.Id }).First();
                    TRRoom rRoom = new TRRoom();
                    string stateCode = oldroom.RoomStateCode;

                    // Marks rooms dirty: VC becomes VD and OC becomes OD. Any other state is
                    // written back unchanged, and WriteRoomStateLog then logs nothing for it. A
                    // null state throws here.
                    if (stateCode.Equals(MELREVIO.Server.Core.Common.Constants.VC))
                    {
                        stateCode = MELREVIO.Server.Core.Common.Constants.VD;
                    }
                    else if (stateCode.Equals(MELREVIO.Server.Core.Common.Constants.OC))
                    {
                        stateCode = MELREVIO.Server.Core.Common.Constants.OD;
                    }
                    rRoom.Id = item.Id;
                    rRoom.RoomStateCode = stateCode;
                    // The update object carries only Id and the new state.
                    bool flag = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.UpdateRRoom(rRoom);
                    // HotelCode is set after the write so the lock-system call inside
                    // WriteRoomStateLog carries the hotel.
                    rRoom.HotelCode = oldroom.HotelCode;
                    if (flag)
                    {
                        #region 上传迁移系统
                        if (flag)
                        {
                            string qlyhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = oldroom.HotelCode }).First().QlyHotelCode;
                            List<TRRoom> rooms = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom()
                            {
                                RoomCode = item.RoomCode,
                                Id = item.Id
                            });
                            Passengercontrol passeger = new Passengercontrol();
                            if (!string.IsNullOrEmpty(qlyhotelcode))
                            {
                                foreach (var item1 in rooms)
                                {
                                    // The upload test uses the caller's LockRoom and
                                    // RoomStateCode, not the state computed above.
                                    if (item.LockRoom != null || "OO".Equals(item.RoomStateCode) && item.RoomStateCode != null)
                                    {
                                        THXmlUpdown hx = new THXmlUpdown();
                                        hx.Hotelcode = oldroom.HotelCode;
                                        hx.QlyHotelcode = qlyhotelcode;

                                        SaveHXmlUpdown(hx, Models.Hotel.Bussinesstype.BusinessType.RoomStateChange, "3", item1.Id.ToString(), string.Empty, string.Empty, string.Empty);
                                    }
                                }
                            }
                        }
                        if (flag)
                        {
                            string ucode2 = string.Empty;
                            if (MELREVIO.Server.Service.Common.User.GetUser() == null)
                            {
                                ucode2 = "admin";
                            }
                            else
                            {
                                ucode2 = MELREVIO.Server.Service.Common.User.GetUser().Name;
                            }
                            WriteRoomStateLog(rRoom, oldroom, ucode2);
                        }

                        #endregion
                        // result is overwritten for each room, so the method returns the last
                        // room's outcome; an empty list returns string.Empty.
                        result = Constants.SUCCESS;
                    }
                    else
                    {
                        result = Constants.ERROR0;
                    }

                }
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #region 写房间状态历史日志
        /// <summary>
        /// 写房间状态历史日志
        /// </summary>
        /// <param name="rRoom">改变的状态</param>
        /// <param name="oldRoom">旧房态</param>
        /// <param name="creater">创建人</param>
        private void WriteRoomStateLog(TRRoom rRoom, TRRoom oldRoom, string creater, string cleanPerson = "")
        {
            // Nothing is logged or pushed when the state is unchanged or no new state is given.
            if (oldRoom.RoomStateCode != rRoom.RoomStateCode && rRoom.RoomStateCode != null)
            {
                 // IsContinueLive is "1" only when the room was OD before the change.
                 BusinessDataAccessFacade.BusinessFacade.RRoomStateLogBusiness.SaveRRoomStateLog(
                     new TRRoomStateLog()
                     {
                         RoomNum = oldRoom.RoomNo,
                         OldState = oldRoom.RoomStateCode,
                         NewState = rRoom.RoomStateCode,
                         ChangeTime = DateTime.Now,
                         Creater = creater,
                         HotelCode = oldRoom.HotelCode,
                         CleanPerson = cleanPerson,
                         IsContinueLive = oldRoom.RoomStateCode== MELREVIO.Server.Core.Common.Constants.OD ? "1": "0"
                     });
                // A change to OO is logged but not forwarded to the upload queue or to the lock
                // system.
                if (!rRoom.RoomStateCode.Equals("OO"))
                {

                    var HotelService = MELREVIO.Server.Core.Common.SpringContextHolder<IHotelService>.GetObject("HotelService");
                    // First throws if the hotel is not found.
                    THHotel ht = HotelService.SearchHHotel_qly(new THHotel() { HotelCode = oldRoom.HotelCode }).First();

                    string qlyhotelcode = ht.QlyHotelCode;
                    string hotelname = ht.Name;
                    if (!string.IsNullOrEmpty(qlyhotelcode))
                    {
                        SaveHXmlUpdown(new THXmlUpdown()
                        {
                            Hotelcode = oldRoom.HotelCode,
                            QlyHotelcode = qlyhotelcode
                        },
                        Models.Hotel.Bussinesstype.BusinessType.Housestatus, "3", oldRoom.RoomCode,
                        rRoom.RoomStateCode, string.Empty, string.Empty);
                    }
                    // Guest system settings are looked up by hotel for the lock-system call below.
                    GuestSystem guestSystem = MELREVIO.Server.Common.Utils.Utils.getApiGuestSystem(new GuestSystem() { HotelCode = oldRoom.HotelCode });
                    // The string round trip drops fractional seconds. end defaults to now and is
                    // replaced by rRoom.LastTime when that is given.
                    DateTime end = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    if (rRoom.LastTime != null)
                    {
                        end = DateTime.Parse(((DateTime)rRoom.LastTime).ToString("yyyy-MM-dd HH:mm:ss"));
                    }

                    //客户端实时传值
                    var para = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomCode = oldRoom.RoomCode, HotelCode = oldRoom.HotelCode }).First();
                    // The room is read again so LockParameterv comes from the stored row; First
                    // throws if the room no longer exists.
                    string lockNo = para.LockParameterv;
                    AddressBook guestParam = new AddressBook { roomid = rRoom.Id, roomno = lockNo, depdate = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), arrdate = end, state = rRoom.RoomStateCode, HotelCode = rRoom.HotelCode, HotelName = hotelname };
                    Passengercontrol passeger = new Passengercontrol();
                    // The lock system receives the new state, with depdate set to now and arrdate
                    // set to end.
                    passeger.ExePassegeControlNew(guestParam, guestSystem);
                }
                 
            }
            // Runs on every call, even when nothing changed, and adds the room code to the
            // session's room list.
            MELREVIO.Server.Service.Common.SessionEx.AddRoomListToSeeion(oldRoom.RoomCode);
        }
        #endregion
        #endregion
    }
}
