/*
 * Builds front-desk room-state grids for UserService, the WCF class that implements the many
 * service contracts. Each grid method queries rooms, in-house orders, repair plans and open
 * reservation rows once, then loops day by day. It classes each room as in house, under repair,
 * reserved or empty, and counts for-sale rooms as all rooms minus those in house, under repair, or
 * reserved but not yet checked in. Results are lists of FWardRoomState rows whose Content cells
 * form a table: header rows first, then one row per day. The _ww variants hand each day and room
 * type to other routines, and Convert2WeekCN supplies the weekday cell.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Web;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.User.Contract;
using System.ServiceModel;
using MELREVIO.Server.Models.Customer;
using MELREVIO.Server.Service.Utility;
using System.Transactions;
using MELREVIO.Server.Models.PassBook;
using MELREVIO.Server.WexinPay.model;
using MELREVIO.Server.Service.Exceptions;
using MELREVIO.Server.BusinessDataAccessFacade;
using System.Linq;
using System.Web;
using MELREVIO.Server.Service.PrintLan;
using System.Web.Script.Serialization;
using MELREVIO.Server.UploadHelper;
using MELREVIO.Server.Models.GoodsManagement;
using MELREVIO.Server.JTPush;
using MELREVIO.Server.Models.Parking;
using log4net;
using MELREVIO.Server.Models.LinkHotel;
using MELREVIO.Server.IM;
using System.Data;
using MELREVIO.Server.NewModel.WeiWang.Request;
using MELREVIO.Server.NewModel.WeiWang.Response;
using MELREVIO.Server.Models.WeiWang.Request;
using MELREVIO.Server.Models.WeiWang.Response;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Core.BaseClass;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService, IUReserveService,
        IUReserveRoomService, IUOrderService, IUOrderRelaService, IUUserService, IURoomPriceService, IUMemberTypeService,
        IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService, IUTeamService, IUMaleModelService,
        IUProjectRelaService, IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService,
        IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService, IUGuestsGoodsManagementService,
        IUClockService, IUParkingManagementService, IUNoteBookService
    {
        #region IUserService 成员

        /// <summary>
        /// 取得前厅房态
        /// </summary>
        /// <param name="beginDate">开始日期</param>
        /// <param name="roomType">房型</param>
        public List<FWardRoomState> GetForwardRoomStateData(DateTime beginDate, TRRoomType roomType)
        {
            //获得开始日期和结束日期
            string hotelCode = Common.User.GetUser().HotelCode;
            // The grid covers one calendar month, and the loops below run to days inclusive, so
            // the last row is the same day of the next month, e.g. 1 Mar gives 1 Mar to 1 Apr, 32
            // rows.
            DateTime endDate = beginDate.AddMonths(1);

            //返回容器
            List<FWardRoomState> rooms = new List<FWardRoomState>();
            // Only the all-types branch reads this list, turning each returned type into one
            // column; the single-type branch ignores it.
            var roomTypeList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode });

            // Only rooms with Publish 1 and LockRoom 1 are listed; an empty RoomTypeCode is passed
            // when no room type is given.
            List<TRRoom> roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { Publish = 1, RoomTypeCode = roomType != null ? roomType.RoomTypeCode : string.Empty, HotelCode = hotelCode, LockRoom = 1 });
            // Orders are not limited by date here; the loops test each stay against each day in
            // memory. An order with a null CheckInTime or DueCheckOutTime never matches, because a
            // lifted comparison against null is false.
            List<TUOrder> orders = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { RoomTypeCode = roomType != null ? roomType.RoomTypeCode : string.Empty, Hotelcode = hotelCode });
            // Repairs are later tested with StartTime <= date and EndTime >= date, both ends
            // inclusive and without .Date, so a repair that starts at 14:00 does not cover a day
            // whose date is midnight.
            List<TRRepairPlan> repairs = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.SearchArrayHasRRepairPlan(new TRRepairPlan
                                                                                                                                   {
                                                                                                                                       Type = 1,
                                                                                                                                       State = 0,
                                                                                                                                       StartTime =
                                                                                                                                           beginDate,
                                                                                                                                       EndTime = endDate,
                                                                                                                                       HotelCode = hotelCode
                                                                                                                                   });
            // Reservations come back as rows indexed by column name, so each field is converted
            // per use and a missing or non-date value throws inside the loops.
            var reserves = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SelectDestineRoom(new TUReserve {State = "0", Hotelcode = hotelCode}, "");

            // endDate is beginDate plus one month, so the difference is a whole number of days, 28
            // to 31. Each loop date keeps beginDate's time of day, and the order and repair tests
            // compare against that time.
            int days = (endDate - beginDate).Days; //得到开始和结束一共有多少天  

            //如果不是所有房型
            if (roomType != null && !roomType.RoomTypeTitle.Equals("所有房型"))
            {
                //类头
                FWardRoomState col1 = new FWardRoomState();
                // First header row: labels for date, weekday, for-sale and reserved, then one
                // "@"-prefixed cell per room code in roomList order.
                col1.Content.Add("日期");
                col1.Content.Add("@星期");
                col1.Content.Add("@可售间数");
                col1.Content.Add("@预订间数");
                roomList.ForEach(room => col1.Content.Add("@" + room.RoomCode));
                rooms.Add(col1);

                //头
                FWardRoomState col2 = new FWardRoomState();
                // Four placeholder cells line up the room codes under the date, week, for-sale and
                // reserved columns of the first header row.
                for (int i = 0; i < 4; i++)
                    col2.Content.Add("@@");
                // Second header row repeats the room codes without the prefix, in the same order
                // as the first row.
                roomList.ForEach(room => col2.Content.Add(room.RoomCode));
                rooms.Add(col2);

                //内容
                for (int i = 0; i <= days; i++)
                {
                    // Each day row holds the date, weekday, for-sale count and reserved count,
                    // then one status cell per room, matching the header column order.
                    DateTime date = beginDate.AddDays(i);
                    var week = date.DayOfWeek;
                    int saleNum = 0;//可售间数
                    int reserveRoomNum = 0;//预订间数
                    int order = 0;//在住房数
                    int repair = 0;//维修房数
                    FWardRoomState state = new FWardRoomState();
                    // The date shows month and day only, two digits each, so the year does not
                    // appear in the grid.
                    state.Content.Add(date.ToString("MM-dd"));//日期
                    state.Content.Add(Convert2WeekCN(week));//星期
                    var list = new List<string>();

                    // The checks run in priority order, so a room that is both in house and under
                    // repair shows only "在住". Only in-house and repair cells raise the counters;
                    // reserved cells are labels, and the reserved count comes from the reservation
                    // rows below. The reservation test matches by room type, so one reservation
                    // covering this day labels every free room of that type, e.g. a one-room
                    // booking in a type with five free rooms gives five reserved cells.
                    roomList.ForEach(room =>
                    {
                       // A room already occupied on this date shows as "在住" and is not checked for
                       // repair or reservation; a stay covers arrival day up to but not including
                       // the leave day.
                       if (orders.Where(x => x.RoomCode == room.RoomCode && x.CheckInTime?.Date <= date && x.DueCheckOutTime?.Date > date).Count() > 0)
                       {
                           list.Add("在住");
                           order++;
                       }
                       else if (repairs.Where(x => x.RoomCode == room.RoomCode && x.StartTime <= date && x.EndTime >= date).Count() > 0)
                       {
                           list.Add("维修");
                           repair++;
                       }
                       else if (reserves.Where(x => Convert.ToString(x["RoomTypeCode"]) == room.RoomTypeCode && Convert.ToDateTime(x["InTime"]) <= date && Convert.ToDateTime(x["ExitTime"]) > date).Count() > 0)
                       {
                           // Distinguishes a reserved room whose type still has a guest in house
                           // on this date from one that is only reserved.
                           if (orders.Where(x => x.RoomTypeCode == room.RoomTypeCode && x.CheckInTime?.Date <= date && x.DueCheckOutTime?.Date > date).Count() > 0)
                           {
                               // Any in-house order of the same room type on this day selects this
                               // label, even when that order is for a different room.
                               list.Add("预订预离房");
                           }
                           else
                           {
                               list.Add("预订且排房");
                           }
                       }
                       else
                           list.Add("空");
                    }
                    );
                    // roomType is non-null in this branch, so its code is read directly. A
                    // reservation counts on days from InTime up to but not including ExitTime.
                    var ReserveOrder = reserves.Where(x => Convert.ToString(x["RoomTypeCode"]) == roomType.RoomTypeCode && Convert.ToDateTime(x["InTime"]) <= date && Convert.ToDateTime(x["ExitTime"]) > date).ToList();
                    // Only rooms not yet checked in count as reserved, e.g. ItemRoomNumber 3 with
                    // Checkin 1 adds 2.
                    ReserveOrder.ForEach(reserve => { reserveRoomNum += (Convert.ToInt32(reserve["ItemRoomNumber"]) - Convert.ToInt32(reserve["Checkin"])); });
                    //可售=总数-预订间数
                    saleNum = roomList.Count - order - repair - reserveRoomNum;

                    // The for-sale figure is not clamped, e.g. 10 rooms with 6 in house, 1 under
                    // repair and 4 reserved gives -1, which is written as is.
                    state.Content.Add(saleNum.ToString());
                    state.Content.Add(reserveRoomNum.ToString());

                    // Status cells follow the two counts, so each row has four cells before the
                    // rooms, matching the four placeholders of the second header row.
                    list.ForEach(x => state.Content.Add(x));

                    rooms.Add(state);
                }
            }
            //所有房型
            else
            {
                //类头
                FWardRoomState col1 = new FWardRoomState();
                // Summary header: col1 holds the date and weekday labels, and col2 holds two
                // placeholders then one title per room type; col1 is added first.
                FWardRoomState col2 = new FWardRoomState();
                col1.Content.Add("@日期");
                col1.Content.Add("@星期");
                // Two placeholders align room-type titles after the date and week columns.
                for (int i = 0; i < 2; i++)
                    col2.Content.Add("@@");
                // Titles follow roomTypeList order, which is the same order the day loop uses for
                // its cells.
                roomTypeList.ForEach(list => col2.Content.Add(list.RoomTypeTitle));
                rooms.Add(col1);
                rooms.Add(col2);

                //内容
                for (int i = 0; i <= days; i++)
                {
                    // Each day row gets one cell per room type, in roomTypeList order to match the
                    // titles.
                    DateTime date = beginDate.AddDays(i);//循环日期类的值
                    var week = date.DayOfWeek;
                    FWardRoomState model = new FWardRoomState();
                    model.Content.Add(date.ToString("MM-dd"));
                    model.Content.Add(Convert2WeekCN(week));
                    // The counters reset for each type, so each cell stands alone; rooms join a
                    // type by RoomTypeCode only.
                    roomTypeList.ForEach(list =>
                    {
                        int saleNum = 0;//可售间数
                        int reserveRoomNum = 0;//预订
                        int order = 0;//在住
                        int repair = 0;//维修房数
                        // Rooms are grouped by type for each cell; a type with no published rooms
                        // gives 0 minus any reserved rooms.
                        var Rooms = roomList.Where(x => x.RoomTypeCode == list.RoomTypeCode).ToList();

                        // Rooms are not labelled in this branch. Only the in-house and repair
                        // counts are kept, and in house wins when both apply.
                        Rooms.ForEach(room =>
                        {
                            if (orders.Where(x => x.RoomCode == room.RoomCode && x.CheckInTime?.Date <= date && x.DueCheckOutTime?.Date > date).Count() > 0)
                            {
                                order++;
                            }
                            else if (repairs.Where(x => x.RoomCode == room.RoomCode && x.StartTime <= date && x.EndTime >= date).Count() > 0)
                            {
                                repair++;
                            }
                        }
                        );
                        // Here reservations are filtered by room type, so each cell counts only
                        // its own type.
                        var ReserveOrder = reserves.Where(x => Convert.ToString(x["RoomTypeCode"]) == list.RoomTypeCode && Convert.ToDateTime(x["InTime"]) <= date && Convert.ToDateTime(x["ExitTime"]) > date).ToList();
                        ReserveOrder.ForEach(reserve => { reserveRoomNum += (Convert.ToInt32(reserve["ItemRoomNumber"]) - Convert.ToInt32(reserve["Checkin"])); });
                        //可售=总数-预订间数
                        saleNum = Rooms.Count - order - repair - reserveRoomNum;
                        // The cell holds both numbers, e.g. "可售3 预订2" for 3 rooms for sale and 2
                        // reserved.
                        model.Content.Add("可售" + saleNum + " 预订" + reserveRoomNum);
                    });
                    rooms.Add(model);
                }
            }
            // Both branches put two header rows before the day rows, so the first day is at index
            // 2.
            return rooms;
        }

        /// <summary>
        /// Unlike the monthly grid, the caller supplies both ends of the range and a member type.
        /// </summary>
        public List<forwardRoomState> GetForwardRoomStateData_ww(DateTime beginDate,DateTime endDate, TRRoomType roomType,TUMemberType membertype)
        {
            // The hotel comes from roomType, so roomType must not be null despite the later null
            // checks.
            string hotelCode = roomType.HotelCode;

            //返回容器
            List<forwardRoomState> forwardRoomstates = new List<forwardRoomState>();
            // Holds the room types that match the hotel and the given code, so each day calls the
            // status routine once per matching type.
            List<TRRoomType> forwardRoomlist = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = roomType.RoomTypeCode });
            List<TRRoom> roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { Publish = 1, RoomTypeCode = roomType != null ? roomType.RoomTypeCode : string.Empty, HotelCode = hotelCode, LockRoom = 1 });
            List<TUOrder> orders = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { RoomTypeCode = roomType != null ? roomType.RoomTypeCode : string.Empty, Hotelcode = hotelCode });
            List<TRRepairPlan> repairs = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.SearchArrayHasRRepairPlan(new TRRepairPlan
            {
                Type = 1,
                State = 0,
                StartTime =
                    beginDate,
                EndTime = endDate,
                HotelCode = hotelCode
            });
            var reserves = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SelectDestineRoom(new TUReserve { State = "0", Hotelcode = hotelCode }, "");
            // First throws if no member type matches the hotel and type code.
            TUMemberType membertypes = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { HotelCode=hotelCode,TypeCode = membertype.TypeCode },null).First();
            // Negative when endDate comes before beginDate; the loop then runs no times and the
            // result is empty.
            int days = (endDate - beginDate).Days; //得到开始和结束一共有多少天  
            // A range over 15 days is cut to 14, so at most 15 rows are produced; a range of
            // exactly 15 keeps 16.
            if (days > 15) {
                days = 14;
            }         
                //内容
                for (int i = 0; i <= days; i++)
                {
                    // Days form the outer loop, so the routine runs for every type of one day
                    // before moving to the next day.
                    DateTime date = beginDate.AddDays(i);//循环日期类的值
                    var week = date.DayOfWeek;
                    forwardRoomlist.ForEach(list =>
                    {

                        // Receives the shared query results, a one-item member type list, the
                        // capped days count (but the original endDate) and the result list itself.
                        // Nothing else adds to forwardRoomstates, so every returned entry comes
                        // from this call.
                        MGetuonlineroomstatus(date, list, roomType, hotelCode, orders, repairs, reserves, new List<TUMemberType> { membertypes }, days, beginDate, endDate, forwardRoomstates);

                    }
                    );
                }
                return forwardRoomstates;

            
        }

        /// <summary>
        /// Uses the same range, cap and queries as GetForwardRoomStateData_ww, but each day and
        /// room type builds its own forwardRoomState and fills it through
        /// MGetuonlineroomstatus_new.
        /// </summary>
        public List<forwardRoomState> GetForwardRoomStateData_wwnew(DateTime beginDate, DateTime endDate, TRRoomType roomType,TUMemberType membertype)
        {
            string hotelCode = roomType.HotelCode;

            //返回容器
            List<forwardRoomState> forwardRoomstates = new List<forwardRoomState>();
            List<TRRoomType> forwardRoomlist = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode, RoomTypeCode = roomType.RoomTypeCode });
            List<TRRoom> roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { Publish = 1, RoomTypeCode = roomType != null ? roomType.RoomTypeCode : string.Empty, HotelCode = hotelCode, LockRoom = 1 });
            List<TUOrder> orders = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { RoomTypeCode = roomType != null ? roomType.RoomTypeCode : string.Empty, Hotelcode = hotelCode });
            List<TRRepairPlan> repairs = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.SearchArrayHasRRepairPlan(new TRRepairPlan
            {
                Type = 1,
                State = 0,
                StartTime =
                    beginDate,
                EndTime = endDate,
                HotelCode = hotelCode
            });
            var reserves = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SelectDestineRoom(new TUReserve { State = "0", Hotelcode = hotelCode }, "");
            // Keeps the full list, so a member type code with no match passes an empty list
            // instead of throwing, as First does in the _ww version.
            var membertypes = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { HotelCode=hotelCode,TypeCode = membertype.TypeCode },null);
            int days = (endDate - beginDate).Days; //得到开始和结束一共有多少天  
            // Same cap as in _ww: a 20-day range becomes 14, giving 15 day rows per room type.
            if (days > 15)
            {
                days = 14;
            }
            //内容
            for (int i = 0; i <= days; i++)
            {
                
                    DateTime date = beginDate.AddDays(i);//循环日期类的值
                    var sfsa = date.DayOfWeek;
                    forwardRoomlist.ForEach(list =>
                    {

                        // Each entry is filled from only the date, its room type and the member
                        // types.
                        forwardRoomState userForwardRoom = new forwardRoomState();
                            
                            // Each room type and date gets its own entry, so the result holds
                            // (days + 1) × type count items.
                            userForwardRoom.MGetuonlineroomstatus_new(date, list, membertypes);
                        forwardRoomstates.Add(userForwardRoom);

                    }
                    );
            }
            return forwardRoomstates;
        }

        /// <summary>
        /// Builds a multi-hotel summary grid over one month from beginDate: one column per room
        /// type returned for hotelCode, grouped under hotel-name headers.
        /// </summary>
        public List<FWardRoomState> GetLinkForwardRoomStateData(DateTime beginDate, TRRoomType roomType,string hotelcode)
        {
            string hotelCode = hotelcode;
            // Only the local hotelcode parameter is reset to null; hotelCode, used by the queries
            // below, keeps the original blank value.
            if (string.IsNullOrWhiteSpace(hotelcode))
            {
                hotelcode = null;
            }
            //获得开始日期和结束日期
            DateTime endDate = beginDate.AddMonths(1);

            //返回容器
            List<FWardRoomState> rooms = new List<FWardRoomState>();
            THHotel tempHotel = new THHotel();
            var hotelList = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(tempHotel);
            List<TRRoomType> newTRRoomType = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode });
            // Sorting by hotel keeps each hotel's room types together, which the header loop below
            // relies on.
            List<TRRoomType> roomTypeList = newTRRoomType.OrderBy(x => x.HotelCode).ToList();

            List<TRRoom> roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { Publish = 1, RoomTypeCode = roomType != null ? roomType.RoomTypeCode : string.Empty, HotelCode = hotelCode, LockRoom = 1});
            List<TUOrder> orders = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { RoomTypeCode = roomType != null ? roomType.RoomTypeCode : string.Empty, Hotelcode = hotelCode });
            List<TRRepairPlan> repairs = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.SearchArrayHasRRepairPlan(new TRRepairPlan { Type = 1, State = 0, StartTime = beginDate, EndTime = endDate, HotelCode = hotelCode });
            var reserves = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SelectDestineRoom(new TUReserve { State = "0", Hotelcode = hotelCode }, "");

            // The grid has 29 to 32 day rows, the last being the same day of the next month.
            int days = (endDate - beginDate).Days; //得到开始和结束一共有多少天  
            //类头
            FWardRoomState col0 = new FWardRoomState();
            FWardRoomState col1 = new FWardRoomState();
            FWardRoomState col2 = new FWardRoomState();
            col0.Content.Add("@酒店名称");
            col0.Content.Add("@");
            col1.Content.Add("@日期");
            col1.Content.Add("@星期");
            for (int i = 0; i < 2; i++)
                col2.Content.Add("@@");

            // Holds the hotel code of the previous room type and is updated inside the lambda,
            // e.g. types of hotels A, A, B give "@" plus A's name, then "1", then "@" plus B's
            // name. HotelCode must be non-null, or Equals throws.
            string temphotelcode = "";
            roomTypeList.ForEach(list =>
            {
                    // The hotel name is written once at the first room type of each hotel; later
                    // types of the same hotel get the "1" marker, so the header spans by hotel.
                    if (!list.HotelCode.Equals(temphotelcode))
                    {
                        col0.Content.Add("@"+list.HotelName);
                        temphotelcode = list.HotelCode;
                    }
                    else
                    {
                        col0.Content.Add("1");
                    }
               
                col2.Content.Add(list.RoomTypeTitle);
            });
            // col0 has two leading cells plus one per type, the same width as col2, so each hotel
            // cell lines up over its types.
            rooms.Add(col0);
            rooms.Add(col1);
            rooms.Add(col2);

            //内容
            for (int i = 0; i <= days; i++)
            {
                // Uses the same per-type counting as the summary branch of
                // GetForwardRoomStateData, with reservations matched by RoomTypeCode only.
                DateTime date = beginDate.AddDays(i);//循环日期类的值
                var week = date.DayOfWeek;
                FWardRoomState model = new FWardRoomState();
                model.Content.Add(date.ToString("MM-dd"));
                model.Content.Add(Convert2WeekCN(week));
                roomTypeList.ForEach(list =>
                {
                    int saleNum = 0;//可售间数
                    int reserveRoomNum = 0;//预订
                    int order = 0;//在住
                    int repair = 0;//维修房数
                    var Rooms = roomList.Where(x => x.RoomTypeCode == list.RoomTypeCode).ToList();

                    Rooms.ForEach(room =>
                    {
                        if (orders.Where(x => x.RoomCode == room.RoomCode && x.CheckInTime?.Date <= date && x.DueCheckOutTime?.Date > date).Count() > 0)
                        {
                            order++;
                        }
                        else if (repairs.Where(x => x.RoomCode == room.RoomCode && x.StartTime <= date && x.EndTime >= date).Count() > 0)
                        {
                            repair++;
                        }
                    }
                    );
                    var ReserveOrder = reserves.Where(x => Convert.ToString(x["RoomTypeCode"]) == list.RoomTypeCode && Convert.ToDateTime(x["InTime"]) <= date && Convert.ToDateTime(x["ExitTime"]) > date).ToList();
                    ReserveOrder.ForEach(reserve => { reserveRoomNum += (Convert.ToInt32(reserve["ItemRoomNumber"]) - Convert.ToInt32(reserve["Checkin"])); });
                    //可售=总数-预订间数
                    saleNum = Rooms.Count - order - repair - reserveRoomNum;
                    // The two figures are separated by a comma, e.g. "可售3,预订2", where the
                    // single-hotel summary uses a space.
                    model.Content.Add("可售" + saleNum + ",预订" + reserveRoomNum);
                });
                rooms.Add(model);
            }
            // Three header rows come before the day rows here, so the first day is at index 3.
            return rooms;
        }


        /// <summary>
        /// Takes the first type whose code equals p, so when codes repeat across hotels the list
        /// order decides which title is returned.
        /// </summary>
        private string Convert2RoomTypeTitle(string p, List<TRRoomType> roomTypeList)
        {
            // Returns an empty string when the code is not in the list.
            TRRoomType type = roomTypeList.FirstOrDefault(x => x.RoomTypeCode == p);
            if (type != null)
            {
                return type.RoomTypeTitle;
            }
            return string.Empty;
        }

        /// <summary>
        /// 转化周成中文
        /// </summary>
        private string Convert2WeekCN(DayOfWeek week)
        {
            // Every DayOfWeek value is handled, so null is returned only for an undefined enum
            // value.
            string retStr = null;
            // Supplies the weekday cell of every day row in the grids above.
            switch (week)
            {
                case DayOfWeek.Monday:
                    retStr = "一";
                    break;
                case DayOfWeek.Tuesday:
                    retStr = "二";
                    break;
                case DayOfWeek.Wednesday:
                    retStr = "三";
                    break;
                case DayOfWeek.Thursday:
                    retStr = "四";
                    break;
                case DayOfWeek.Friday:
                    retStr = "五";
                    break;
                case DayOfWeek.Saturday:
                    retStr = "六";
                    break;
                case DayOfWeek.Sunday:
                    retStr = "日";
                    break;
            }
            return retStr;
        }

        #region 根据房号获取其前厅房态

        /// <summary>
        /// 根据房号查看前厅房态
        /// </summary>
        public List<FWardRoomState> SelectFwardRoomStateByRoomCode(DateTime _checkintime, TRRoom _room)
        {
            //反回容器
            List<FWardRoomState> rooms = new List<FWardRoomState>();
            //date为查询起始值，默认值是当天
            DateTime datetime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");
            //查询此房号的房间
            var roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(
                                                                          new TRRoom
                                                                              {
                                                                                  Publish = 1,
                                                                                  RoomCode =
                                                                                      _room != null ? _room.RoomCode : string.Empty
                                                                              });
            //本次订单查询
            var ordersList = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { RoomCode =
                _room != null ? _room.RoomCode : string.Empty
            });
            //本次维修房查询
            var repairPlanList = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.SearchRRepairPlan(new TRRepairPlan { RoomCode =
                _room != null ? _room.RoomCode : string.Empty
            });
            //本次预约查询
            var reserveRoomList = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SelectDestineRoom(new TUReserve()
                                                                                                              {
                                                                                                                  InTime =
                                                                                                                      _checkintime
                                                                                                              }, "");

            //数据绑定
            FWardRoomState fward = new FWardRoomState();
            //房间列表
            fward.Content.Add("房号");
            // The header row is the "房号" label followed by one cell per room found for the room
            // code, with no hotel filter; each day row below keeps this order.
            roomList.ForEach(x => fward.Content.Add(x.RoomCode));//获取房间列表
            rooms.Add(fward);
            // Rows run from today through _checkintime inclusive; a check-in date before today
            // gives a negative count and only the header row.
            int days = Convert.ToInt32((_checkintime - datetime).Days);
            //循环时间，进行查询
            for (int i = 0; i <= days; i++)
            {
                // Rows start at today's midnight, not at _checkintime, e.g. a check-in two days
                // from today gives three rows, today through the check-in day. The lambdas below
                // capture i, but ForEach runs them at once, so each one sees the current day.
                FWardRoomState model = new FWardRoomState();//房态
                //循环时间
                model.Content.Add(datetime.AddDays(i).ToString("MM/dd"));
                //比对每天
                roomList.ForEach(roomitem => //遍历不同房间
                {
                    // A room in house shows "在住" and skips the later checks; return only leaves
                    // the lambda for this room.
                    if (ordersList.Where(x => x.RoomCode == roomitem.RoomCode && x.CheckInTime?.Date <= datetime.AddDays(i) && x.DueCheckOutTime?.Date > datetime.AddDays(i)).Count() > 0)
                    {
                        // Writing the label and then returning leaves exactly one cell per room in
                        // each row, keeping rows aligned with the header.
                        model.Content.Add("在住");
                        return;
                    }
                    // A repair covers both its StartTime and EndTime days but is compared against
                    // midnight of each day, so a plan that starts after midnight misses its first
                    // day.
                    if (repairPlanList.Where(x => x.RoomCode == roomitem.RoomCode && x.StartTime <= datetime.AddDays(i) && x.EndTime >= datetime.AddDays(i)).Count() > 0)
                    {
                        model.Content.Add("维修");
                        return;
                    }
                    // Reservations are matched by room type, so any reservation of this room's
                    // type in the window marks the room as "排房".
                    if (reserveRoomList.Where(x => Convert.ToString(x["RoomTypeCode"]) == roomitem.RoomTypeCode && Convert.ToDateTime(x["InTime"]) <= datetime.AddDays(i) && Convert.ToDateTime(x["ExitTime"]) > datetime.AddDays(i)).Count() > 0)
                    {
                        // Reservation rows come from the query given InTime _checkintime; here
                        // each row is tested as InTime <= day < ExitTime.
                        model.Content.Add("排房");
                        return;
                    }
                    // Reached only when no order, repair or reservation matched, because each
                    // earlier check returns from the lambda.
                    model.Content.Add("空");
                });
                //加反回容器
                rooms.Add(model);
            }
            // Returns the header row plus one row per day; with no rooms, each row holds only its
            // date cell.
            return rooms;

        }

        #endregion

        #endregion
    }
}
