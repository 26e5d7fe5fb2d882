/*
 * Calls the room, user, hotel, member, market and SMS service classes directly, each test inside
 * the scope ServerCall.Admin returns, and reads results back through the same services or
 * DataMapper. ServerRoomTests ties its rows to codes held in fields (room type, room number,
 * building and lock hotel), and its Dispose deletes by those codes. It uses a LIKE prefix on the
 * type code so that suffixed types are removed too. ServerMarketTests does the same with one name
 * code and a random template code. Several tests save, read back, and then expect a duplicate, or
 * a delete of something still in use, to return Constants.ERROR2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Service.Market.Impl;
using MELREVIO.Server.Service.Member.Impl;
using MELREVIO.Server.Service.Room.Impl;
using MELREVIO.Server.Service.Sms.Impl;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Utils;
using Xunit;

namespace MELREVIO.Tests
{
    /// <summary>Rooms, marketing, member rules and SMS jobs, called on the service classes against MariaDB.</summary>
    public class ServerRoomTests : IDisposable
    {
        /// <summary>
        /// typeCode also serves as the order number of the test bookings, the test member type's
        /// code and the event's room type and target, so the deletes by this one code clear all of
        /// them.
        /// </summary>
        private readonly string typeCode = ServerCall.NewCode("RT");
        private readonly string roomNo = ServerCall.NewCode("R");
        private readonly string building = ServerCall.NewCode("B");
        /// <summary>
        /// A hotel code used only by the lock test, so the global lock row it writes belongs to
        /// this instance alone.
        /// </summary>
        private readonly string lockHotel = ServerCall.NewCode("LK");

        public void Dispose()
        {
            // room_type_code LIKE typeCode% also removes the rooms of suffixed types such as
            // typeCode + "U". Those rooms are numbered with their type code, so the room_no match
            // alone would miss them.
            ServerCall.Sql("delete from t_r_room where room_no = @p0 or room_type_code like @p1", roomNo, typeCode + "%");
            ServerCall.Sql("delete from t_r_room_type where room_type_code like @p0", typeCode + "%");
            ServerCall.Sql("delete from t_u_room_price where roomtype_code like @p0", typeCode + "%");
            ServerCall.Sql("delete from t_r_building where code = @p0 or parent_code = @p0", building);
            ServerCall.Sql("delete from t_r_repair_plan where room_no = @p0", roomNo);
            ServerCall.Sql("delete from t_r_room_state_log where room_num = @p0", roomNo);
            ServerCall.Sql("delete from t_r_hour_room_price where room_code = @p0", roomNo);
            ServerCall.Sql("delete from t_r_lock_record where room_no = @p0", roomNo);
            ServerCall.Sql("delete from t_r_global_lock_para where hotel_code = @p0", lockHotel);
            // Bookings are written with typeCode as their order number, so these two deletes
            // remove both the reserve and its room lines.
            ServerCall.Sql("delete from t_u_reserve_room where main_order_no = @p0", typeCode);
            ServerCall.Sql("delete from t_u_reserve where order_no = @p0", typeCode);
            ServerCall.Sql("delete from t_u_member_type where type_code = @p0", typeCode);
            ServerCall.Sql("delete from t_h_event_target where target_code = @p0", typeCode);
            ServerCall.Sql("delete from t_h_event_room_price where room_type_code = @p0", typeCode);
            // Event rows are found by the test's event name, and their target and price rows by
            // the type code.
            ServerCall.Sql("delete from t_h_event_main where event_name = @p0", "活动" + typeCode);
        }

        /// <summary>
        /// Creates the instance's room type (individual price 188) and one vacant room (state VC)
        /// of it, asserting that each save succeeds. It returns the stored room, so the caller gets
        /// its Id; Single() throws if the number matches no room or several.
        /// </summary>
        private TRRoom AddRoom(RoomService service)
        {
            Assert.Equal(Constants.SUCCESS, service.UpdateorAddRRoomType(new TRRoomType { RoomTypeCode = typeCode, RoomTypeTitle = "房型" + typeCode, IndividualPrice = 188 }));
            Assert.Equal(Constants.SUCCESS, service.UpdateorAddRRoom(new TRRoom { RoomNo = roomNo, RoomCode = roomNo, RoomTypeCode = typeCode, RoomStateCode = "VC" }));
            return service.SearchRRoom(new TRRoom { RoomNo = roomNo }).Single();
        }

        /// <summary>
        /// 远期房态 (UserService.GetForwardRoomStateData) with a booking of 3 rooms of a type, one of them checked in, arriving in two
        /// days at 14:00 and leaving two days later at 12:00: the grid of all types and the type's own grid count 2 reserved on its
        /// two nights and none before or on its departure day, and the type's own grid marks its room on those two nights only;
        /// the grid of another type counts none of it (its room for sale, 预订 0).
        /// </summary>
        [Fact]
        public void ForwardRoomStateCountsAndMarksTheBookedRoomsNotYetCheckedInOverTheirNights()
        {
            using (ServerCall.Admin())
            {
                var rooms = new RoomService();
                string other = typeCode + "U";
                // Each type gets one published room whose number and code equal the type code, so
                // every grid below holds exactly one room per type.
                foreach (string type in new[] { typeCode, other })
                {
                    Assert.Equal(Constants.SUCCESS, rooms.UpdateorAddRRoomType(new TRRoomType { RoomTypeCode = type, RoomTypeTitle = "房型" + type }));
                    Assert.Equal(Constants.SUCCESS, rooms.UpdateorAddRRoom(new TRRoom { RoomNo = type, RoomCode = type, RoomTypeCode = type, Publish = 1 }));
                }
                DateTime arrival = DateTime.Today.AddDays(2);
                // Arrival is two days ahead at 14:00 and departure four days ahead at 12:00, so
                // the nights counted are days 2 and 3 from today.
                DataMapper.Insert(new MELREVIO.Server.Models.User.TUReserve { OrderNo = typeCode, Hotelcode = ServerCall.Hotel, State = "0", InTime = arrival.AddHours(14), OutTime = arrival.AddDays(2).AddHours(12) });
                DataMapper.Insert(new MELREVIO.Server.Models.User.TUReserveRoom { MainOrderNo = typeCode, Hotelcode = ServerCall.Hotel, RoomtypeCode = typeCode, Amount = 2, State = "0" });
                // A second line of 1 room in state "2". The expected count of 2, not 3, shows that
                // this line is left out of the reserved figure.
                DataMapper.Insert(new MELREVIO.Server.Models.User.TUReserveRoom { MainOrderNo = typeCode, Hotelcode = ServerCall.Hotel, RoomtypeCode = typeCode, Amount = 1, State = "2" });
                var service = new MELREVIO.Server.Service.User.Impl.UserService();

                var all = service.GetForwardRoomStateData(DateTime.Today, new TRRoomType { RoomTypeTitle = "所有房型" });
                // Row 1 carries the type titles as column heads. In this type's column, each day
                // cell's second space-separated word is the reserved count.
                int column = all[1].Content.IndexOf("房型" + typeCode);
                // Skip(2) passes the two heading rows and Take(5) keeps today through four days
                // ahead. The counts are 0, 0, 2, 2, 0, and the departure day counts none.
                Assert.Equal(new[] { "预订0", "预订0", "预订2", "预订2", "预订0" }, all.Skip(2).Take(5).Select(day => day.Content[column].Split(' ')[1]));
                // A type's grid: date, week, for sale, reserved, then a cell per room.
                var own = service.GetForwardRoomStateData(DateTime.Today, new TRRoomType { RoomTypeCode = typeCode, RoomTypeTitle = "房型" + typeCode }).Skip(2).Take(5).ToList();
                Assert.Equal(new[] { "0", "0", "2", "2", "0" }, own.Select(day => day.Content[3]));
                // Content[4] is the type's single room. It is marked on the two booked nights even
                // though neither booking line names a room.
                Assert.Equal(new[] { "空", "空", "预订且排房", "预订且排房", "空" }, own.Select(day => day.Content[4]));
                var free = service.GetForwardRoomStateData(DateTime.Today, new TRRoomType { RoomTypeCode = other, RoomTypeTitle = "房型" + other }).Skip(2).Take(5);
                // The other type's one room stays 1 for sale and 0 reserved on every one of the
                // five days.
                Assert.All(free, day => Assert.Equal(new[] { "1", "0" }, day.Content.Skip(2).Take(2)));
            }
        }

        /// <summary>
        /// 远期房态 with prices (UserService.GetForwardRoomStateData_ww) over four days for a member type with a room-price event
        /// in force on the middle two: those two days take the event's price, the first and last the member type's own.
        /// </summary>
        [Fact]
        public void ForwardRoomPricesTakeTheEventPriceOnEachDayTheEventIsInForce()
        {
            using (ServerCall.Admin())
            {
                Assert.Equal(Constants.SUCCESS, new RoomService().UpdateorAddRRoomType(new TRRoomType { RoomTypeCode = typeCode, RoomTypeTitle = "房型" + typeCode }));
                var service = new MELREVIO.Server.Service.User.Impl.UserService();
                DataMapper.Insert(new MELREVIO.Server.Models.User.TUMemberType { HotelCode = ServerCall.Hotel, TypeCode = typeCode, TypeName = "会员" + typeCode });
                // Two prices for the type: 300 under another member code and 200 under the test's
                // member type. Only the 200 may appear outside the event.
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddURoomPrice(new List<MELREVIO.Server.Models.User.TURoomPrice>
                {
                    new MELREVIO.Server.Models.User.TURoomPrice { RoomtypeCode = typeCode, TypeCode = "UHYLX150114000001", DiscountPrice = 300m },
                    new MELREVIO.Server.Models.User.TURoomPrice { RoomtypeCode = typeCode, TypeCode = typeCode, DiscountPrice = 200m }
                }));
                // The event runs from tomorrow to the day after with value 99 for this type and
                // targets the test member type. The expected prices show that its end day is
                // included.
                Assert.True(new MELREVIO.Server.Service.Hotel.Impl.HotelService().SaveTHEventMainByRoomPrice(new MELREVIO.Server.NewModel.Hotel.THEventMain
                {
                    EventName = "活动" + typeCode, EventType = "2", IsEnable = 1, StartDate = DateTime.Today.AddDays(1), EndDate = DateTime.Today.AddDays(2),
                    THEventRoomPrice = new List<MELREVIO.Server.NewModel.Hotel.THEventRoomPrice> { new MELREVIO.Server.NewModel.Hotel.THEventRoomPrice { RoomTypeCode = typeCode, EventPattern = 1, Value = 99 } },
                    THEventTarget = new List<MELREVIO.Server.NewModel.Hotel.THEventTarget> { new MELREVIO.Server.NewModel.Hotel.THEventTarget { TargetType = 1, TargetCode = typeCode } }
                }));

                // Four days, today to today+3, for one type and one member type; Single() expects
                // exactly one state entry back.
                var state = service.GetForwardRoomStateData_ww(DateTime.Today, DateTime.Today.AddDays(3), new TRRoomType { HotelCode = ServerCall.Hotel, RoomTypeCode = typeCode },
                    new MELREVIO.Server.Models.User.TUMemberType { TypeCode = typeCode }).Single();
                // Dates are compared as yyyy-MM-dd strings, whose text order is date order, so
                // OrderBy on them sorts the days chronologically.
                Assert.Equal(Enumerable.Range(0, 4).Select(i => DateTime.Today.AddDays(i).ToString("yyyy-MM-dd")), state.memberTypePriceList.Select(p => p.date).OrderBy(d => d));
                // Expected per day: today 200, days +1 and +2 the event's 99, and day +3 back to
                // 200, each formatted with two decimals.
                Assert.Equal(new[] { "200.00", "99.00", "99.00", "200.00" }, state.memberTypePriceList.OrderBy(p => p.date).Select(p => p.memberPrice));
            }
        }

        /// <summary>远期房态 asked with no room type is the grid of all types.</summary>
        [Fact]
        public void ForwardRoomStateWithoutARoomTypeIsTheGridOfAllTypes()
        {
            using (ServerCall.Admin())
            {
                var service = new MELREVIO.Server.Service.User.Impl.UserService();
                var all = service.GetForwardRoomStateData(DateTime.Today, new TRRoomType { RoomTypeTitle = "所有房型" });
                // Only the heading row is compared: a null type and the all-types title must give
                // the same columns.
                Assert.Equal(all[1].Content, service.GetForwardRoomStateData(DateTime.Today, null)[1].Content);
            }
        }

        /// <summary>
        /// 预抵房态 by room and by type (UserService.SelectFwardRoomStates, SelectFwardRoomTypeStates) up to the day after tomorrow,
        /// with the room booked for tomorrow night only: the room is 排房 and its type has no room left on tomorrow's row alone.
        /// </summary>
        [Fact]
        public void ForwardRoomStatesShowABookingOnlyOnTheNightItCovers()
        {
            using (ServerCall.Admin())
            {
                var rooms = new RoomService();
                Assert.Equal(Constants.SUCCESS, rooms.UpdateorAddRRoomType(new TRRoomType { RoomTypeCode = typeCode, RoomTypeTitle = "房型" + typeCode }));
                Assert.Equal(Constants.SUCCESS, rooms.UpdateorAddRRoom(new TRRoom { RoomNo = roomNo, RoomCode = roomNo, RoomTypeCode = typeCode, Publish = 1, RoomStateCode = "VC" }));
                // Arrival is tomorrow at 14:00 and departure the day after at 12:00, so the
                // booking covers one night, tomorrow's.
                DateTime arrival = DateTime.Today.AddDays(1);
                DataMapper.Insert(new MELREVIO.Server.Models.User.TUReserve { OrderNo = typeCode, Hotelcode = ServerCall.Hotel, State = "0", InTime = arrival.AddHours(14), OutTime = arrival.AddDays(1).AddHours(12) });
                DataMapper.Insert(new MELREVIO.Server.Models.User.TUReserveRoom { MainOrderNo = typeCode, Hotelcode = ServerCall.Hotel, RoomtypeCode = typeCode, RoomCode = roomNo, Amount = 1, State = "0" });
                var service = new MELREVIO.Server.Service.User.Impl.UserService();

                // Row 0 is the heading; the three day rows are today, tomorrow and the day after,
                // and Content[1] is the type's only room.
                var byRoom = service.SelectFwardRoomStates(DateTime.Now.AddDays(2).AddMinutes(1), new TRRoomType { RoomTypeCode = typeCode });
                Assert.Equal(new[] { "空", "排房", "空" }, byRoom.Skip(1).Select(day => day.Content[1]));
                var byType = service.SelectFwardRoomTypeStates(DateTime.Now.AddDays(2).AddMinutes(1));
                int column = byType[0].Content.IndexOf("房型" + typeCode);
                // Each cell is two numbers joined by "|". The second drops from 1 to 0 on
                // tomorrow's row only, the one night the single room is booked.
                Assert.Equal(new[] { "1|1", "1|0", "1|1" }, byType.Skip(1).Select(day => day.Content[column]));
            }
        }

        /// <summary>预抵房态 by room (UserService.SelectFwardRoomStates): a room whose repair plan is finished shows 空, not 维修.</summary>
        [Fact]
        public void ForwardRoomStatesShowARoomWithAFinishedRepairPlanAsEmpty()
        {
            using (ServerCall.Admin())
            {
                var rooms = new RoomService();
                Assert.Equal(Constants.SUCCESS, rooms.UpdateorAddRRoomType(new TRRoomType { RoomTypeCode = typeCode, RoomTypeTitle = "房型" + typeCode }));
                Assert.Equal(Constants.SUCCESS, rooms.UpdateorAddRRoom(new TRRoom { RoomNo = roomNo, RoomCode = roomNo, RoomTypeCode = typeCode, Publish = 1, RoomStateCode = "VC" }));
                // The plan is already over, running from two days ago to yesterday, with state 1.
                DataMapper.Insert(new TRRepairPlan { RoomCode = roomNo, RoomNo = roomNo, HotelCode = ServerCall.Hotel, StartTime = DateTime.Now.AddDays(-2), EndTime = DateTime.Now.AddDays(-1), State = 1 });

                var grid = new MELREVIO.Server.Service.User.Impl.UserService().SelectFwardRoomStates(DateTime.Now.AddDays(1), new TRRoomType { RoomTypeCode = typeCode });
                // The heading lists only this type's room, so column 1 of the first day row is
                // that room's state.
                Assert.Equal(new[] { "房号", roomNo }, grid[0].Content);
                Assert.Equal("空", grid[1].Content[1]);
            }
        }

        [Fact]
        public void RoomTypeAndRoomAreAddedRenamedAndDeleted()
        {
            using (ServerCall.Admin())
            {
                RoomService service = new RoomService();
                TRRoom room = AddRoom(service);
                Assert.Equal(ServerCall.Hotel, room.HotelCode);
                Assert.Equal(typeCode, room.RoomTypeCode);
                // The stored type keeps the individual price 188 set in AddRoom.
                TRRoomType type = service.SearchRRoomType(new TRRoomType { RoomTypeCode = typeCode }).Single();
                Assert.Equal(188m, type.IndividualPrice);

                // Saving the object read back, which carries its stored id, updates the type
                // rather than adding another.
                type.RoomTypeTitle = "改名" + typeCode;
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddRRoomType(type));
                Assert.Equal("改名" + typeCode, service.SearchRRoomType(new TRRoomType { RoomTypeCode = typeCode }).Single().RoomTypeTitle);

                room.Remark = "north";
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddRRoom(room));
                Assert.Equal("north", service.SearchRRoom(new TRRoom { RoomNo = roomNo }).Single().Remark);

                // a type with rooms is kept
                Assert.Equal(Constants.ERROR2, service.DeleteRRoomType(new TRRoomType { RoomTypeCode = typeCode }));
                // Deleting the room first and then its type succeeds, while the reverse order was
                // refused just above.
                Assert.Equal(Constants.SUCCESS, service.DeleteRRoom(new TRRoom { Id = room.Id, RoomNo = roomNo, RoomTypeCode = typeCode }));
                Assert.Empty(service.SearchRRoom(new TRRoom { RoomNo = roomNo }));
                Assert.Equal(Constants.SUCCESS, service.DeleteRRoomType(new TRRoomType { RoomTypeCode = typeCode }));
                Assert.Empty(service.SearchRRoomType(new TRRoomType { RoomTypeCode = typeCode }));
            }
        }

        [Fact]
        public void DuplicateRoomNumberAndRoomTypeNameAreRefused()
        {
            using (ServerCall.Admin())
            {
                RoomService service = new RoomService();
                AddRoom(service);
                // The same room number under a new room code is refused, as is a new type code
                // reusing an existing title.
                Assert.Equal(Constants.ERROR2, service.UpdateorAddRRoom(new TRRoom { RoomNo = roomNo, RoomCode = roomNo + "X", RoomTypeCode = typeCode }));
                Assert.Equal(Constants.ERROR2, service.UpdateorAddRRoomType(new TRRoomType { RoomTypeCode = typeCode + "X", RoomTypeTitle = "房型" + typeCode }));
                // Single() confirms that the refused save added no second room.
                Assert.Single(service.SearchRRoom(new TRRoom { RoomNo = roomNo }));
            }
        }

        [Fact]
        public void RoomStateChangeIsLogged()
        {
            using (ServerCall.Admin())
            {
                RoomService service = new RoomService();
                TRRoom room = AddRoom(service);
                // UpdateRRoom by id moves the room from VC to VD and writes a state log row, which
                // Dispose later deletes by room_num.
                Assert.Equal(Constants.SUCCESS, service.UpdateRRoom(new TRRoom { Id = room.Id, RoomCode = roomNo, RoomNo = roomNo, RoomStateCode = "VD" }));
                Assert.Equal("VD", service.SearchRRoom(new TRRoom { RoomNo = roomNo }).Single().RoomStateCode);
                Assert.NotEmpty(service.SearchRRoomStateLog(new TRRoomStateLog { RoomNum = roomNo }));
            }
        }

        [Fact]
        public void BuildingWithRoomsIsKeptAndEmptyBuildingIsDeleted()
        {
            using (ServerCall.Admin())
            {
                RoomService service = new RoomService();
                // Buildings at the top level have ParentCode "0". A second code with the same
                // title is refused.
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddRBuilding(new TRBuilding { Code = building, Title = "楼" + building, ParentCode = "0" }));
                Assert.Equal(Constants.ERROR2, service.UpdateorAddRBuilding(new TRBuilding { Code = building + "2", Title = "楼" + building, ParentCode = "0" }));
                TRBuilding stored = service.SearchRBuilding(new TRBuilding { Code = building }).Single();

                TRRoom room = AddRoom(service);
                room.Building = building;
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddRRoom(room));
                // A building with a room assigned cannot be deleted; setting the room's building
                // back to "" lets the delete succeed.
                Assert.Equal(Constants.ERROR2, service.DeleteRBuilding(stored));

                room.Building = "";
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddRRoom(room));
                Assert.Equal(Constants.SUCCESS, service.DeleteRBuilding(stored));
                Assert.Empty(service.SearchRBuilding(new TRBuilding { Code = building }));
            }
        }

        [Fact]
        public void RepairPlanIsSavedForARoom()
        {
            using (ServerCall.Admin())
            {
                RoomService service = new RoomService();
                TRRoom room = AddRoom(service);
                // The plan runs from an hour ago to tomorrow with state 0, so it is current,
                // unlike the finished state-1 plan in the forward test.
                Assert.Equal(Constants.SUCCESS, service.SaveRRepairPlan(new TRRepairPlan
                {
                    RoomCode = room.RoomCode, RoomNo = roomNo, StartTime = DateTime.Now.AddHours(-1), EndTime = DateTime.Now.AddDays(1), Remark = "aircon", State = 0
                }));
                Assert.Equal("aircon", service.SearchRRepairPlan(new TRRepairPlan { RoomNo = roomNo }).Single().Remark);
            }
        }

        /// <summary>A member type's price of a room type saved again without its id (UserService.UpdateorAddURoomPrice) changes the stored row.</summary>
        [Fact]
        public void MemberRoomPriceSavedAgainWithoutIdUpdatesTheStoredRow()
        {
            using (ServerCall.Admin())
            {
                var service = new MELREVIO.Server.Service.User.Impl.UserService();
                string member = ServerCall.NewCode("MT");
                // The same member type and room type are saved twice without an id, first at 188
                // and then at 168.
                foreach (decimal price in new[] { 188m, 168m })
                {
                    Assert.Equal(Constants.SUCCESS, service.UpdateorAddURoomPrice(new List<MELREVIO.Server.Models.User.TURoomPrice>
                    {
                        new MELREVIO.Server.Models.User.TURoomPrice { RoomtypeCode = typeCode, TypeCode = member, DiscountPrice = price }
                    }));
                }
                // Assert.Single over every price of the type shows that the second save updated
                // the first row instead of adding one.
                var stored = Assert.Single(DataMapper.Search(new MELREVIO.Server.Models.User.TURoomPrice { RoomtypeCode = typeCode }));
                Assert.Equal(168m, stored.DiscountPrice);
            }
        }

        [Fact]
        public void HourRoomPriceIsSavedOncePerRoomAndStandard()
        {
            using (ServerCall.Admin())
            {
                RoomService service = new RoomService();
                TRRoom room = AddRoom(service);
                // An hourly price for plan S1: a starting price of 60 and 10 per added unit.
                TRHourRoomPrice price = new TRHourRoomPrice { RoomCode = room.RoomCode, ZCode = "S1", StartPrice = 60m, AddUnitTimePrice = 10m };
                Assert.Equal(Constants.SUCCESS, service.SaveRHourRoomPrice(new List<TRHourRoomPrice> { price }));
                // A new object for the same room and plan S1 is refused with ERROR2. The row read
                // back next keeps its id, so saving it with StartPrice 70 updates it instead.
                Assert.Equal(Constants.ERROR2, service.SaveRHourRoomPrice(new List<TRHourRoomPrice> { new TRHourRoomPrice { RoomCode = room.RoomCode, ZCode = "S1", StartPrice = 60m, AddUnitTimePrice = 10m } }));
                TRHourRoomPrice stored = service.SearchRHourRoomPrice(new TRHourRoomPrice { RoomCode = room.RoomCode }).Single();
                stored.StartPrice = 70m;
                Assert.Equal(Constants.SUCCESS, service.SaveRHourRoomPrice(new List<TRHourRoomPrice> { stored }));
                Assert.Equal(70m, service.SearchRHourRoomPrice(new TRHourRoomPrice { RoomCode = room.RoomCode }).Single().StartPrice);
            }
        }

        /// <summary>
        /// A list of hourly (钟点房) or special (特殊规) prices whose later new line repeats a stored price is refused whole: its
        /// earlier new line is not saved either.
        /// </summary>
        [Fact]
        public void PriceListRepeatingAStoredPriceIsRefusedWhole()
        {
            using (ServerCall.Admin())
            {
                RoomService service = new RoomService();
                TRRoom room = AddRoom(service);
                Assert.Equal(Constants.SUCCESS, service.SaveRHourRoomPrice(new List<TRHourRoomPrice> { new TRHourRoomPrice { RoomCode = room.RoomCode, ZCode = "S1", StartPrice = 60m, AddUnitTimePrice = 10m } }));
                // The list's first line, S2, is new, and its second repeats the stored S1. The
                // save returns ERROR2, and the search below shows S2 was not stored either.
                Assert.Equal(Constants.ERROR2, service.SaveRHourRoomPrice(new List<TRHourRoomPrice>
                {
                    new TRHourRoomPrice { RoomCode = room.RoomCode, ZCode = "S2", StartPrice = 80m, AddUnitTimePrice = 10m },
                    new TRHourRoomPrice { RoomCode = room.RoomCode, ZCode = "S1", StartPrice = 60m, AddUnitTimePrice = 10m }
                }));
                Assert.Empty(service.SearchRHourRoomPrice(new TRHourRoomPrice { RoomCode = room.RoomCode, ZCode = "S2" }));

                // Dispose has no delete for t_r_special_room_price, so the finally removes these
                // rows even when an assertion throws.
                try
                {
                    // Special prices follow the same pattern: P1 stored at 150, then a list of a
                    // new P2 and the repeated P1 refused, with P2 absent afterwards.
                    Assert.Equal(Constants.SUCCESS, service.SaveRSpecialRoomPrice(new List<TRSpecialRoomPrice> { new TRSpecialRoomPrice { RoomCode = room.RoomCode, PlanCode = "P1", FullPrice = 150m } }));
                    Assert.Equal(Constants.ERROR2, service.SaveRSpecialRoomPrice(new List<TRSpecialRoomPrice>
                    {
                        new TRSpecialRoomPrice { RoomCode = room.RoomCode, PlanCode = "P2", FullPrice = 170m },
                        new TRSpecialRoomPrice { RoomCode = room.RoomCode, PlanCode = "P1", FullPrice = 150m }
                    }));
                    Assert.Empty(service.SearchRSpecialRoomPrice(new TRSpecialRoomPrice { RoomCode = room.RoomCode, PlanCode = "P2" }));
                }
                finally
                {
                    ServerCall.Sql("delete from t_r_special_room_price where room_code = @p0", roomNo);
                }
            }
        }

        [Fact]
        public void IssuedCardIsRecordedAndTheLockCounterMovesOn()
        {
            using (ServerCall.Admin())
            {
                RoomService service = new RoomService();
                // Two card records for the same room, with lock serials "1" then "2" and the last
                // argument false then true.
                Assert.Equal(Constants.SUCCESS, service.SavaLockRecordAndGlobalLock(
                    new TRLockRecord { HotelCode = lockHotel, RoomNo = roomNo, CardInfo = "card 1", StartTime = DateTime.Now, EndTime = DateTime.Now.AddDays(1) },
                    new TRGlobalLockPara { HotelCode = lockHotel, LockSerialNo = "1" }, false));
                Assert.Equal(Constants.SUCCESS, service.SavaLockRecordAndGlobalLock(
                    new TRLockRecord { HotelCode = lockHotel, RoomNo = roomNo, CardInfo = "card 2", StartTime = DateTime.Now, EndTime = DateTime.Now.AddDays(1) },
                    new TRGlobalLockPara { HotelCode = lockHotel, LockSerialNo = "2" }, true));
                // Both records remain, while Single() shows that exactly one global lock row
                // exists, holding the later serial "2".
                Assert.Equal(2, service.SearchTRLockRecord(new TRLockRecord { HotelCode = lockHotel, RoomNo = roomNo }).Count);
                Assert.Equal("2", service.SearchTRGlobalLockPara(new TRGlobalLockPara { HotelCode = lockHotel }).Single().LockSerialNo);
            }
        }

        [Fact]
        public void DirtyRoomsAreCleanedTogether()
        {
            using (ServerCall.Admin())
            {
                RoomService service = new RoomService();
                TRRoom room = AddRoom(service);
                // The room is first made dirty (VD) so that the batch clean has a state to change.
                Assert.Equal(Constants.SUCCESS, service.UpdateRRoom(new TRRoom { Id = room.Id, RoomCode = roomNo, RoomNo = roomNo, RoomStateCode = "VD" }));
                // The batch gives rooms by Id alone plus the cleaner's name. The log entry found
                // afterwards carries that name and the new state VC.
                Assert.Equal(Constants.SUCCESS, service.MakeCleanRoomByBath(new List<TRRoom> { new TRRoom { Id = room.Id } }, "阿姨"));
                Assert.Equal("VC", service.SearchRRoom(new TRRoom { RoomNo = roomNo }).Single().RoomStateCode);
                Assert.Contains(service.SearchRRoomStateLog(new TRRoomStateLog { RoomNum = roomNo }), l => l.CleanPerson == "阿姨" && l.NewState == "VC");
            }
        }
    }

    /// <summary>Marketing, member rules and SMS templates.</summary>
    public class ServerMarketTests : IDisposable
    {
        /// <summary>
        /// name serves as the activity name, rule name, template text name, queued phone number and
        /// upgrade rule's old type code, so Dispose clears all of them by it.
        /// </summary>
        private readonly string name = ServerCall.NewCode("M");
        /// <summary>
        /// Random template code from 90000000 to 99999998, as Random.Next(9999999) returns 0 to
        /// 9999998.
        /// </summary>
        private readonly int templet = 90000000 + new Random().Next(9999999);

        public void Dispose()
        {
            ServerCall.Sql("delete from t_m_accrule where accrulename = @p0", name);
            // Present rules go first, then store value modes, then activities. The first two
            // deletes find their rows through the activities with this name, so deleting the
            // activities earlier would leave those rows unmatched.
            ServerCall.Sql("delete from t_m_amount_present_rule where store_value_mode_id in (select m.id from t_m_store_value_mode m join t_m_activities a on a.id = m.activitiesid where a.activities_name = @p0)", name);
            ServerCall.Sql("delete from t_m_store_value_mode where activitiesid in (select id from t_m_activities where activities_name = @p0)", name);
            ServerCall.Sql("delete from t_m_activities where activities_name = @p0", name);
            ServerCall.Sql("delete from t_s_templet where templet_code = @p0", templet);
            ServerCall.Sql("delete from t_s_templetcontent where templetname = @p0", name);
            ServerCall.Sql("delete from t_s_queue where tel = @p0", name);
            ServerCall.Sql("delete from t_m_promotionrule where oldtypecode = @p0", name);
        }

        [Fact]
        public void PointRuleActivityIsSavedAndASecondForTheSameCardTypeRefused()
        {
            using (ServerCall.Admin())
            {
                MemberService service = new MemberService();
                // Random card type from 900000 to 999998.
                long cardType = 900000 + new Random().Next(99999);
                TMActivities activity = new TMActivities { ActivitiesName = name, ActivityType = 1, CardTypeId = cardType, BeginTime = DateTime.Today, EndTime = DateTime.Today.AddDays(30) };
                Assert.Equal(Constants.SUCCESS, service.SavePointActivivies(new TMAccrule { Accrulename = name, Accruletype = "1", Point = 1, Daymoney = 10 }, activity));
                TMActivities stored = service.SearchTMActivities(new TMActivities { ActivitiesName = name }).Single();
                Assert.Equal(cardType, stored.CardTypeId);
                // The accrual rule saved with the activity is linked to it through ActivitiesId.
                Assert.Equal(stored.Id, new MarketService().SearchMAccrule(new TMAccrule { Accrulename = name }).Single().ActivitiesId);

                // A second point activity for the same card type is refused with ERROR2.
                Assert.Equal(Constants.ERROR2, service.SavePointActivivies(new TMAccrule { Accrulename = name, Accruletype = "1", Point = 2 },
                    new TMActivities { ActivitiesName = name, ActivityType = 1, CardTypeId = cardType }));
            }
        }

        [Fact]
        public void SmsTemplateTextIsWrittenAndATemplateUsesIt()
        {
            using (ServerCall.Admin())
            {
                SmsService service = new SmsService();
                // UpdateSTempletContent adds the text when given no id, and later updates it when
                // given the stored row with its id.
                Assert.True(service.UpdateSTempletContent(new TSTempletcontent { Templetname = name, Content = "欢迎入住{房号}" }));
                TSTempletcontent content = service.SearchSTempletContent(new TSTempletcontent { Templetname = name }).Single();
                content.Content = "欢迎光临{房号}";
                Assert.True(service.UpdateSTempletContent(content));
                Assert.Equal("欢迎光临{房号}", service.SearchSTempletContent(new TSTempletcontent { Templetname = name }).Single().Content);

                // The template points at the stored text through ContentId, cast from the text's
                // id to int?.
                Assert.True(service.SaveSTemplet(new TSTemplet { TempletCode = templet, ContentId = (int?)content.Id, IsSend = 1 }));
                TSTemplet stored = service.SearchSTemplet(new TSTemplet { TempletCode = templet }).Single();
                // HotelCode was not set by the test, so the service fills it from the current
                // hotel.
                Assert.Equal(ServerCall.Hotel, stored.HotelCode);
                stored.IsSend = 0;
                Assert.True(service.UpdateSTemplet(stored));
                Assert.Equal(0, service.SearchSTemplet(new TSTemplet { TempletCode = templet }).Single().IsSend);
            }
        }

        [Fact]
        public void CardUpgradeRuleIsSavedOncePerTypePair()
        {
            using (ServerCall.Admin())
            {
                MarketService service = new MarketService();
                // A second rule for the same old/new pair is refused. The stored row, which
                // carries its id, is then updated to 800.
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddMPromotionrule(new TMPromotionrule { Oldtypecode = name, Newtypecode = name + "N", Needpoint = 1000, Deductpoint = 1, Remark = name }));
                Assert.Equal(Constants.ERROR2, service.UpdateorAddMPromotionrule(new TMPromotionrule { Oldtypecode = name, Newtypecode = name + "N", Needpoint = 500, Remark = name }));
                TMPromotionrule stored = service.SearchMPromotionrule(new TMPromotionrule { Oldtypecode = name }).Single();
                stored.Needpoint = 800;
                Assert.Equal(Constants.SUCCESS, service.UpdateorAddMPromotionrule(stored));
                Assert.Equal(800, service.SearchMPromotionrule(new TMPromotionrule { Oldtypecode = name }).Single().Needpoint);
            }
        }

        [Fact]
        public void RechargeActivityGivesThePresentOfTheNearestStepBelow()
        {
            using (ServerCall.Admin())
            {
                MemberService service = new MemberService();
                int cardType = 900000 + new Random().Next(99999);
                // One mode with Ratio 10 and one without. The rules step at 100 (no amount) and at
                // 500 (amount 100).
                List<TMStoreValueMode> modes = new List<TMStoreValueMode> { new TMStoreValueMode { PresentMode = 0, Ratio = 10 }, new TMStoreValueMode { PresentMode = 1 } };
                List<TMAmountPresentRule> rules = new List<TMAmountPresentRule> { new TMAmountPresentRule { PresentBegin = 100 }, new TMAmountPresentRule { PresentBegin = 500, PresentAmount = 100 } };
                // Flag 0 with no begin or end time, the open-ended kind that the second save below
                // is refused for.
                TMActivities activity = new TMActivities { ActivitiesName = name, ActivityType = 1, CardTypeId = cardType, Flag = 0 };
                Assert.Equal(Constants.SUCCESS, service.SaveRechargeActivivies(activity, rules, modes, new List<TMAmountPresentRule>(), new List<TMStoreValueMode>()));

                // 200 gives 20, which is 10 percent of 200. 600 reaches the 500 step and gives its
                // 100. 50 is below the lowest step of 100 and gives 0.
                Assert.Equal(20m, service.ComputePresnetMoney(200m, cardType));
                Assert.Equal(100m, service.ComputePresnetMoney(600m, cardType));
                Assert.Equal(0m, service.ComputePresnetMoney(50m, cardType));

                // a second open-ended activity for the card type is refused
                Assert.Equal(Constants.EXISTSACTIVITY, service.SaveRechargeActivivies(new TMActivities { ActivitiesName = name, ActivityType = 1, CardTypeId = cardType, Flag = 0 },
                    new List<TMAmountPresentRule>(), new List<TMStoreValueMode>(), new List<TMAmountPresentRule>(), new List<TMStoreValueMode>()));

                // The delete takes the activity, its present rules (picked by the ids of the mode
                // objects given to the save), and its modes. Afterwards 600 gives 0, as the card
                // type has no activity left.
                TMActivities stored = service.SearchTMActivities(new TMActivities { ActivitiesName = name }).Single();
                Assert.Equal(Constants.SUCCESS, service.DeleteRechargeActivivies(stored,
                    service.SearchTMAmountPresentRule(new TMAmountPresentRule()).Where(r => modes.Any(m => m.Id == r.StoreValueModeId)).ToList(),
                    service.SearchTMStoreValueMode(new TMStoreValueMode { ActivitiesId = stored.Id })));
                Assert.Equal(0m, service.ComputePresnetMoney(600m, cardType));
            }
        }

        /// <summary>
        /// The SMS job (AccountImpl "sms-…" → CreateSmsQueue.SendSms) on the account GetSmsId opens: a message of a template sent at
        /// once (即时发送, 25) goes out at once, one of a template timed at 9 (定时发送) goes out at 9:00.
        /// </summary>
        [Fact]
        public void QueuedMessagesGoOutAtOnceOrAtTheirTemplatesHour()
        {
            using (ServerCall.Admin())
            {
                SmsService service = new SmsService();
                // SendTime 25 and 9 on two consecutive template codes; the queued messages refer
                // to them through TemplateId.
                Assert.True(service.SaveSTemplet(new TSTemplet { TempletCode = templet, IsSend = 1, SendTime = 25 }));
                Assert.True(service.SaveSTemplet(new TSTemplet { TempletCode = templet + 1, IsSend = 1, SendTime = 9 }));
                CreateSmsQueue job = new CreateSmsQueue();
                // GetSmsId must succeed for the test hotel's record before SendSms runs.
                Assert.NotNull(job.GetSmsId(new MELREVIO.Server.Service.Hotel.Impl.HotelService().SearchHHotel_qly(new THHotel { HotelCode = ServerCall.Hotel }).Single()));
                // One queued message per template, whose content is name plus the code, so each
                // log line can be matched by how it ends.
                foreach (int code in new[] { templet, templet + 1 })
                    DataMapper.Insert(new TSQueue { HotelCode = ServerCall.Hotel, Tel = name, Content = name + code, Status = (int)MsgStatus.Enter, CreateTime = DateTime.Now, TemplateId = code });
                // A single SendSms pass handles both queued messages.
                job.SendSms();

                // The cloud's message log (this process's stand-in, or the server's when its own job took them first, or both at once): type, time.
                string[] sent = new[] { AppDomain.CurrentDomain.BaseDirectory, MELREVIO.Server.Tests.ServerFrameworkTests.ServerFolder() }
                    .Select(f => System.IO.Path.Combine(f, "cloud", "sms", "sent.log")).Where(System.IO.File.Exists).SelectMany(System.IO.File.ReadAllLines).ToArray();
                // Each message is found by the content it ends with. Skipping its first three tab
                // fields and rejoining the rest with tabs leaves text that, for the immediate
                // message, starts with 1 and today's date.
                Assert.StartsWith("1\t" + DateTime.Now.ToString("yyyy-MM-dd"), string.Join("\t", sent.First(l => l.EndsWith(name + templet)).Split('\t').Skip(3)));
                // The timed message's text starts with 2 and today at 9:00:00.
                Assert.StartsWith("2\t" + DateTime.Now.ToString("yyyy-MM-dd") + " 9:00:00\t", string.Join("\t", sent.First(l => l.EndsWith(name + (templet + 1))).Split('\t').Skip(3)));
            }
        }

        [Fact]
        public void SentMessagesAreFoundByDayAndDeleted()
        {
            using (ServerCall.Admin())
            {
                SmsService service = new SmsService();
                DateTime yesterday = DateTime.Today.AddDays(-1);
                // One message four days ago at 9:00 and one yesterday at 18:00, both with status
                // 1.
                DataMapper.Insert(new TSQueue { HotelCode = ServerCall.Hotel, Tel = name, Content = "old", Status = 1, CreateTime = yesterday.AddDays(-3).AddHours(9) });
                DataMapper.Insert(new TSQueue { HotelCode = ServerCall.Hotel, Tel = name, Content = "yesterday", Status = 1, CreateTime = yesterday.AddHours(18) });

                // A begin and end of yesterday still find the 18:00 message, so the end day counts
                // whole; the older message falls outside.
                Page<TSQueue> page = service.SearchSQueue(new TSQueue { Tel = name, Status = 1, WhereBegintime = yesterday, WhereEndtime = yesterday }, new PageUtil { PageIndex = 1, Pagesize = 10 });
                TSQueue found = Assert.Single(page.List);
                Assert.Equal("yesterday", found.Content);
                // A null page returns every match, which is both messages.
                Assert.Equal(2, service.SearchSQueue(new TSQueue { Tel = name }, null).List.Count);

                Assert.True(service.DeleteSQueue(new TSQueue { Id = found.Id }));
                Assert.Single(service.SearchSQueue(new TSQueue { Tel = name }, null).List);
                // Deleting the same id a second time is expected to throw rather than return
                // false.
                Assert.ThrowsAny<Exception>(() => service.DeleteSQueue(new TSQueue { Id = found.Id }));
            }
        }
    }
}
