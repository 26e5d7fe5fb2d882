/*
 * Computes room availability for the reservation screens and builds the grid rows for the
 * front-desk room-state views. Each method loads rooms, room types, in-house orders, repair plans
 * and reservations fresh through the business facade, then filters and counts them in memory by
 * date and room type or room code. A stay or reservation counts on a date when the date is on or
 * after its check-in day and before its check-out day. The methods share no state, so they can be
 * called in any order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.User;
using System.Resources;
using log4net;
using MELREVIO.Server.Service.User.Impl;
using MELREVIO.Server.Models.Room;
using Apache.NMS.ActiveMQ;
using Apache.NMS;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService : BaseService ,IBreakFastService,ICheckInService,IUnitMediService ,IUReserveService ,IUReserveRoomService,
        IUOrderService,IUOrderRelaService, IUUserService,IURoomPriceService,IUMemberTypeService,IUPayMethodService,IUCheckInLogService,IUMemberService,IUGuestService
        ,IUTeamService,IUMaleModelService,IUProjectRelaService,IUMalePayService,IUTogtherService,IUMedRakeBackService,IUHistoryOrderService,IUProtocolPriceService,ISetLinkService
        ,IUBreakfastVoucherService,IUGuestsGoodsManagementService,IUClockService,IUParkingManagementService,IUNoteBookService
    {



        /// <summary>
        /// Returns one entry per room type with the fewest rooms still free on any night in the
        /// range, preceded by a summary entry holding the totals. Every night is computed first
        /// into an inner list, and each type's minimum is then picked from it.
        /// </summary>
        public List<DestineRoomState> SelectDestineRoomState(DateTime starttime, DateTime endtime, string orderno, string hotelcode)
        {
           
            //预定了的房间数量
            IList<Hashtable> reserveroom = new List<Hashtable>();

            //修改排房，添加正在排房的环节
            if (!string.IsNullOrWhiteSpace(orderno))
            {
                // When an order number is given, that order's own reserved rooms are loaded so
                // they can be taken out of the reservation count further down. An order being
                // re-arranged then does not block the rooms it already holds.
                reserveroom = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SelectDestineRoom(new TUReserve()
                {
                    OrderNo = orderno
                }, "");
            }

            // Start is cut to midnight and end is pushed to the last millisecond of its day, so
            // both days are covered whatever times the caller passed.
            starttime = starttime.Date;
            endtime = endtime.Date.AddDays(1).AddMilliseconds(-1);
            
            // Defaults to the logged-in user's hotel, and an explicit hotelcode argument overrides
            // it.
            string hotelcode1 = Common.User.GetUser().HotelCode;
            if (!string.IsNullOrWhiteSpace(hotelcode))
            {
                hotelcode1 = hotelcode;
            }

            //房态
            List<DestineRoomState> destinestatelist = new List<DestineRoomState>();

            //预定房间房态
            List<DestineRoomState> destinestatelistinner = new List<DestineRoomState>();

            //房间
            List<TRRoom> rroomlist = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(
                new TRRoom() { Publish = 1, HotelCode = hotelcode1,LockRoom=1});

            //房间类型
            List<TRRoomType> rroomtypelist = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(
                new TRRoomType() { HotelCode = hotelcode1 });

            //再住房
            List<TUOrder> orderlist = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(
                              new TUOrder() { Hotelcode = hotelcode1 });

            //维修房
            IList<System.Collections.Hashtable> repairlist = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.QueryRRepairPlan(
                new TRRepairPlan() { Remark = "0,3",HotelCode=hotelcode1 });

            //预订房
            IList<Hashtable> destinelist = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SelectDestineRoom(
                new TUReserve() { Hotelcode = hotelcode1,State="0"}, "");

            // Each reserved room of the edited order removes at most one reservation row with the
            // same room_code and state, the first match found. Duplicates beyond the first stay in
            // the list.
            foreach (var item in reserveroom)
            {
                var match = destinelist.FirstOrDefault(p => p["room_code"].ToString() == item["room_code"].ToString() && p["state"].ToString() == item["state"].ToString());
                destinelist.Remove(match);
            }
            
                int roompassnums = 0;
                int roomnums = 0;

                // Example: start on the 1st and end on the 3rd become 1st 00:00 and 3rd
                // 23:59:59.999. The span is 2 days and some hours, so Days is 2 and the 1st and
                // 2nd are counted. Equal start and end dates give Days 0, which is raised to 1 so
                // that a single night is still checked.
                int days = (endtime-starttime).Days;
                days = days == 0 ? 1 : days;
                // Each pass counts one night of the range, so the later minimum per type is the
                // tightest night.
                for (int i = 0; i < days; i++)
                {
                    DateTime day = starttime.AddDays(i);
                    foreach (var typeitem in rroomtypelist)
                    {
                        //2 计算剩余库存数
                        int repairnum = 0;
                        int curdestinenum = 0;
                        int justday = 0;
                        DestineRoomState _destine = new DestineRoomState();
                        // Rooms of this type from the published, hotel-filtered room list. The
                        // total number of such rooms is the starting stock for the night.
                        var list = rroomlist.Where(roomtype => roomtype.RoomTypeCode.ToString() == typeitem.RoomTypeCode.ToString());
                        justday = list.Count();

                        // An order of the room type counts as occupied from its check-in day up to,
                        // but not including, its due check-out day.
                        var orderitemlist = orderlist.Where(roomtype => roomtype.RoomTypeCode.ToString() == typeitem.RoomTypeCode.ToString()
                            && roomtype.CheckInTime?.Date <= day && roomtype.DueCheckOutTime?.Date > day);
                        // Orders of this type that are in house on this night reduce the stock.
                        // Orders with no check-in or due check-out time fail the comparison and
                        // are not counted.
                        curdestinenum += orderitemlist.Count();

                        foreach (var room in list)
                        {
                            // Repair rows are matched by room code only, with no date check. So a
                            // room under repair reduces the stock on every night.
                            var rrepairplist = repairlist.Where(rrepair => rrepair["room_code"].ToString() == room.RoomCode);
                               
                            // Distinct room codes among rows already filtered to one room give 0
                            // or 1. repairnum therefore counts rooms with any repair row, not
                            // repair rows.
                            repairnum += rrepairplist.Select(cc => cc["room_code"]).Distinct().Count();
                        }

                        int count = 0;
                        // Reservations count the same way: in_time inclusive, out_time exclusive.
                        var _destines = destinelist.Where(destinr => destinr["room_type_code"].ToString() == typeitem.RoomTypeCode.ToString()
                            && Convert.ToDateTime(destinr["in_time"]).Date <= day && day < Convert.ToDateTime(destinr["out_time"]).Date);
                        // Reservation rows carry an amount, so one row can hold several rooms of
                        // the type. The sum of the amounts is what reduces the stock.
                        foreach (var _destine1 in _destines)
                        {
                            count +=Convert.ToInt32(_destine1["amount"]);
                        }

                        // Prices are copied onto the nested room-type object so callers can show
                        // rates next to availability.
                        _destine.Roomtype = typeitem.RoomTypeTitle;
                        _destine.Trroomtype.RoomTypeCode = typeitem.RoomTypeCode;
                        _destine.Trroomtype.IndividualPrice = typeitem.IndividualPrice;
                        _destine.Trroomtype.AgreementPrice = typeitem.AgreementPrice;
                        _destine.Trroomtype.MediationPrice = typeitem.MediationPrice;
                        _destine.Trroomtype.MembersPrice = typeitem.MembersPrice;
                        _destine.Trroomtype.MarketPrice = typeitem.MarketPrice;
                        int canpassroomnum = 0;
                        // A missing over-reserve number counts as zero. Otherwise it adds that
                        // many rooms the type may be overbooked by.
                        canpassroomnum = typeitem.OverReserveNum == null ? 0 : Convert.ToInt32(typeitem.OverReserveNum);
                        // Example: 10 rooms, 1 under repair, reservations totalling 3, 2 in house
                        // and an over-reserve of 2 give 10 - 1 - 3 - 2 + 2 = 6.
                        int _num = justday - repairnum - count-curdestinenum + canpassroomnum;

                        // A negative result is shown as 0 rather than as a shortfall.
                        _destine.Canroomnum =_num < 0 ? 0 : _num;

                        _destine.Canpassroomnum = canpassroomnum;
                        destinestatelistinner.Add(_destine);
                    }

                }



                // Entries are grouped by type title rather than code. The ascending sort puts the
                // night with the fewest free rooms first, and that entry stands for the type over
                // the whole range.
                foreach (var typeitem in rroomtypelist)
                {
                    //预定剩余排房数
                    var destinestate = destinestatelistinner.Where(destine => destine.Roomtype == typeitem.RoomTypeTitle)
                        .OrderBy(x => x.Canroomnum).ToList();

                    // A type gets an entry for every night, so this check only fails when the
                    // inner list has none for that title.
                    if (destinestate.Any())
                    {
                        destinestatelist.Add(destinestate[0]);
                       
                        // The totals add up each type's tightest night. They can be lower than any
                        // single night's real total when types peak on different nights.
                        roomnums +=destinestate[0].Canroomnum ;

                        roompassnums +=destinestate[0].Canpassroomnum ;
                    }
                }

                // The summary entry goes at index 0, so it comes before the per-type entries. With
                // no room types it is the only entry, with zeros.
                destinestatelist.Insert(0, new DestineRoomState() { Roomtype = "全部房型", Canroomnum = roomnums, Canpassroomnum = roompassnums });

                return destinestatelist;

                }

            /// <summary>
            /// 查询与接待房态类型
            /// </summary>
            public List<FWardRoomState> SelectFwardRoomTypeStates(DateTime _checkintime)
            {
                List<FWardRoomState> fwardstates = new List<FWardRoomState>();

                // Rows start from the current date and time, and only the date part is used for
                // matching. No hotel filter is applied in this method.
                DateTime checkdaytime = DateTime.Now;

                //房间
                List<TRRoom> rroomlist = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(
                new TRRoom() { Publish = 1 });

                //房间类型
                List<TRRoomType> rroomtypelist = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType());

                //再住房
                List<TUOrder> orderlist = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(
                                  new TUOrder());

                //维修房
                IList<System.Collections.Hashtable> repairlist = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.QueryRRepairPlan(
                    new TRRepairPlan() { Remark = "0,3" });

                //预定房
                IList<Hashtable> destinelist = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SelectDestineRoom(
                new TUReserve() { InTime = _checkintime }, "");

                // The header row has a blank cell, a label cell and then one cell per room type
                // title. The data rows add their cells in the same type order, so the columns line
                // up.
                FWardRoomState fward = new FWardRoomState();

                //房态表头
                fward.Content.Add(" ");
                fward.Content.Add("房型");

                rroomtypelist.ForEach(typeitem =>
                {
                    fward.Content.Add(typeitem.RoomTypeTitle);
                }
                );

                fwardstates.Add(fward);

                // Example: today at 10:00 with a check-in date 3 days later at 00:00 gives Days 2,
                // since the span is 2 days 14 hours. The inclusive loop then yields 3 date rows. A
                // check-in date more than a day in the past gives a negative count and no date
                // rows.
                int days = (_checkintime - checkdaytime).Days;

                for (int i = 0; i <= days; i++)
                {
                    FWardRoomState fwardint = new FWardRoomState();
                    DateTime day = checkdaytime.AddDays(i).Date;

                    // Date text uses the current culture's short date format.
                    fwardint.Content.Add(checkdaytime.AddDays(i).ToShortDateString());
                    fwardint.Content.Add("总房数|可用房");

                    //计算可用房
                    int repairnum = 0;
                    // These counters live outside the type loop and are reset after each cell.
                    // Without the reset, one type's counts would carry into the next column.
                    int yuding = 0;
                    int live = 0;
                    int justdaynum = 0;

                    foreach (var typeitem in rroomtypelist)
                    {
                        // Stays and reservations count on the date rows they cover: check-in or
                        // in_time inclusive, due check-out or out_time exclusive.
                        var justday = rroomlist.Where(p => p.RoomTypeCode == typeitem.RoomTypeCode);

                        justdaynum = justday.Count();

                        var orderitemlist = orderlist.Where(roomtype => roomtype.RoomTypeCode == typeitem.RoomTypeCode
                            && roomtype.CheckInTime?.Date <= day && roomtype.DueCheckOutTime?.Date > day);
                        live +=orderitemlist.Count();

                        foreach (var room in justday)
                        {
                            var rrepairplist = repairlist.Where(rrepair => rrepair["room_code"].ToString() == room.RoomCode);
                            // Unlike the reservation availability above, this counts every
                            // matching repair row. A room with two repair rows lowers the
                            // available number by two.
                            repairnum +=rrepairplist.Count();
                        }

                        //统计预定房型
                        var destines= destinelist.Where(roomtype => roomtype["room_type_code"].ToString() == typeitem.RoomTypeCode.ToString()
                            && Convert.ToDateTime(roomtype["in_time"]).Date <= day && day < Convert.ToDateTime(roomtype["out_time"]).Date);
                        foreach (var destine in destines)
                        {
                            yuding+=Convert.ToInt32(destine["amount"]);
                        }

                        // Each cell is "total|available", where available is total minus repair,
                        // reserved amount and in-house counts. It is not clamped, so it can be
                        // negative.
                        fwardint.Content.Add(string.Format("{0}|{1}", justdaynum, justdaynum - repairnum - yuding - live));
                        justdaynum = 0;
                        repairnum = 0;
                        yuding = 0;
                        live = 0;
                    }

                    fwardstates.Add(fwardint);
                }

                return fwardstates;
            }

            public List<FWardRoomState> SelectFwardRoomStates(DateTime _checkintime, TRRoomType _rtype)
            {
                List<FWardRoomState> fwardstates = new List<FWardRoomState>();

                // Rows run from today to the check-in date, as in the type grid above, but with
                // one column per room.
                DateTime checkdaytime = DateTime.Now;

                //房间
                List<TRRoom> rroomlist = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(
                new TRRoom() { Publish = 1,RoomTypeCode=_rtype==null?string.Empty:_rtype.RoomTypeCode });

                //再住房
                List<TUOrder> orderlist = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(
                                  new TUOrder() { RoomTypeCode =_rtype==null?string.Empty: _rtype.RoomTypeCode});

                //维修房
                IList<System.Collections.Hashtable> repairlist = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.QueryRRepairPlan(
                    new TRRepairPlan() { Remark = "0,3" });

                //预定房
                IList<System.Collections.Hashtable> destinelist = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SelectDestineRoom(
                new TUReserve() { InTime = _checkintime }, "");

                // The header row holds a label cell followed by every room code. Each date row
                // appends one status per room in the same list order, so the columns match.
                FWardRoomState fward = new FWardRoomState();

                //房态表头
                fward.Content.Add("房号");

                rroomlist.ForEach(room =>
                {
                    fward.Content.Add(room.RoomCode);
                }
                );

                fwardstates.Add(fward);

                int days = (_checkintime - checkdaytime).Days;

                for (int i = 0; i <= days; i++)
                {

                    FWardRoomState fwardint = new FWardRoomState();
                    DateTime day = checkdaytime.AddDays(i).Date;

                    fwardint.Content.Add(checkdaytime.AddDays(i).ToShortDateString());

                         // The status follows a fixed priority: in house, then repair, then
                         // reserved, then empty. A room that is both occupied and under repair
                         // shows as occupied.
                         foreach (var room in rroomlist)
                        {
                            // Orders and reservations are matched by room code on the date rows
                            // their stay covers; repairs by room code only, on every date row.
                            var orderrooms = orderlist.Where(order => order.RoomCode== room.RoomCode
                                && order.CheckInTime?.Date <= day && order.DueCheckOutTime?.Date > day);

                            var repairrooms = repairlist.Where(repair => repair["room_code"].ToString() == room.RoomCode);

                            var destinerooms = destinelist.Where(destine => destine["room_code"].ToString() == room.RoomCode.ToString()
                                && Convert.ToDateTime(destine["in_time"]).Date <= day && day < Convert.ToDateTime(destine["out_time"]).Date);

                            if (orderrooms.Count() > 0)
                            {    
                                  fwardint.Content.Add("在住");
                            }
                            else if (repairrooms.Count() > 0)
                            {
                                  fwardint.Content.Add("维修");
                            }
                            else  if (destinerooms.Count() > 0)
                            {
                                  fwardint.Content.Add("排房");
                            }
                            else 
                            {
                                  fwardint.Content.Add("空");
                            }
                        }

                              fwardstates.Add(fwardint);

                }

                return fwardstates;
            }


            /// <summary>
            /// 首页关于预订信息点击今日预抵房间数量显示预订明细
            /// </summary>
            public List<Hashtable> GetTodayReserveRoomNum(string hotelcode)
            {
                // Loads the hotel's reservations with state "0".
                IList<Hashtable> destinelist = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness
                    .SelectDestineRoom(new TUReserve() { State = "0",Hotelcode=hotelcode }, "");

                // Keeps rows whose stay covers today: in_time on or before today and out_time
                // after today. Guests arriving today are kept and those leaving today are dropped.
                // The matching rows are returned, not a count.
                return destinelist.Where(res => Convert.ToDateTime(res["in_time"]).Date <= DateTime.Now.Date 
                    && DateTime.Now.Date < Convert.ToDateTime(res["out_time"]).Date).ToList();
            }
        }
    }
