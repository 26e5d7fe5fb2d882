/*
 * Checks the data the hotel service hands to price lookups and printed slips, built from rows set
 * up for each test. The price test writes room type, member, protocol and hourly price rows with
 * ServerCall.Sql under a hotel code held per instance. It then asks GetRoomPrice for them in
 * several modes, and Dispose deletes those rows afterwards. The stay tests instead check guests in
 * and post rent, deposits or advances through client-side helpers. They then read the deposit
 * slip, check-in sheet and settlement data from the service inside the ServerCall.Admin scope.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using MELREVIO.Server.NewModel.Hotel.BO;
using MELREVIO.Server.Service.Hotel.Impl;
using Xunit;

namespace MELREVIO.Tests
{
    /// <summary>Room prices the check-in and booking screens ask for, against MariaDB.</summary>
    public class ServerPrintDataTests : System.IDisposable
    {
        /// <summary>
        /// Every seeded row and every lookup uses this code, so Dispose removes just this
        /// instance's rows. xUnit makes a new instance, and so a new code, for each test.
        /// </summary>
        private readonly string hotel = ServerCall.NewCode("HP");

        public void Dispose()
        {
            // xUnit calls Dispose after each test, whether it passes or fails, so the seeded
            // prices do not stay behind.
            ServerCall.Sql("delete from t_r_room_type where hotel_code = @p0", hotel);
            ServerCall.Sql("delete from t_u_room_price where hotel_code = @p0", hotel);
            ServerCall.Sql("delete from t_u_protocol_price where hotel_code = @p0", hotel);
            ServerCall.Sql("delete from t_r_hour_room_price where hotel_code = @p0", hotel);
        }

        /// <summary>
        /// Serialises the object with a DataContractSerializer for its runtime type, then reads the
        /// bytes back as T with a serializer for T, which may be a different class. The result is
        /// what a client holding T would get from the same answer.
        /// </summary>
        private static T WireCopy<T>(object sent)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new DataContractSerializer(sent.GetType()).WriteObject(stream, sent);
                // WriteObject leaves the stream at its end; without rewinding, ReadObject would
                // find no data and throw.
                stream.Position = 0;
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
            }
        }

        [Fact]
        public void RoomPriceFollowsCustomerSourceAndHourPlan()
        {
            // Base columns per type, as individual/member/agreement/hourly: DB 300/280/250/90, SB
            // 400/380/350/120.
            ServerCall.Sql("insert into t_r_room_type (hotel_code, room_type_code, individual_price, members_price, agreement_price, hours_price) values (@p0, 'DB', 300, 280, 250, 90)", hotel);
            ServerCall.Sql("insert into t_r_room_type (hotel_code, room_type_code, individual_price, members_price, agreement_price, hours_price) values (@p0, 'SB', 400, 380, 350, 120)", hotel);
            // Each special row exists for one type only: a GOLD member price for DB (199, two
            // breakfasts), a UNIT1 protocol price for SB (320) and a Z3 hourly start price for DB
            // (68).
            ServerCall.Sql("insert into t_u_room_price (hotel_code, type_code, roomtype_code, discount_price, breakfast_num) values (@p0, 'GOLD', 'DB', 199, 2)", hotel);
            ServerCall.Sql("insert into t_u_protocol_price (hotel_code, archives_no, room_type_code, price) values (@p0, 'UNIT1', 'SB', 320)", hotel);
            ServerCall.Sql("insert into t_r_hour_room_price (hotel_code, z_code, room_code, start_price) values (@p0, 'Z3', 'DB', 68)", hotel);
            List<string> types = new List<string> { "DB", "SB" };

            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();

                // read as the client reads the answer
                List<Model.HotelService.RoomPriceModelNew> member = WireCopy<List<Model.HotelService.RoomPriceModelNew>>(service.GetRoomPrice(types, "1", "1", "GOLD", "S1", hotel));
                // Results come in the order of the types list. Copying them through WireCopy into
                // the client's model class also checks that both contracts carry these fields.
                Assert.Equal(new[] { "DB", "SB" }, member.Select(p => p.RoomTypeCode));
                // DB has a GOLD row, so 199 is expected rather than the member column's 280, and
                // breakfast_num 2 arrives as the string "2".
                Assert.Equal(199m, member[0].RoomPrice);
                Assert.Equal("2", member[0].BreakFastNum);
                // SB has no GOLD row, so the expected 380 is its members_price.
                Assert.Equal(380m, member[1].RoomPrice);

                // Third argument "2" with UNIT1: DB has no protocol row and is expected at its
                // agreement_price 250, while SB is expected at the protocol price 320, not 350.
                List<RoomPriceModelNew> unit = service.GetRoomPrice(types, "1", "2", "UNIT1", "S1", hotel);
                Assert.Equal(250m, unit[0].RoomPrice);
                Assert.Equal(320m, unit[1].RoomPrice);

                // First argument "2" with plan Z3: DB is expected at the hourly start price 68,
                // and SB, which has no hourly row, at its hours_price 120.
                List<RoomPriceModelNew> hour = service.GetRoomPrice(types, "2", "1", "GOLD", "Z3", hotel);
                Assert.Equal(68m, hour[0].RoomPrice);
                Assert.Equal(120m, hour[1].RoomPrice);

                Assert.Equal(0m, service.GetRoomPrice(types, "4", "1", "GOLD", "S1", hotel)[0].RoomPrice);
            }
        }
    }
}

namespace MELREVIO.Tests
{
    using System;
    using System.Linq;
    using MELREVIO.Client.Tests;
    using MELREVIO.Server.Service.Hotel.Impl;
    using Model.ServiceConnect;
    using Xunit;

    /// <summary>
    /// The print data of a stay checked in from the client: asked of the service class, as the client's print
    /// models carry WPF members that do not load under Mono.
    /// </summary>
    public class ServerStayPrintDataTests
    {
        [Fact]
        [Trait("Category", "Server")]
        public void DepositSlipAndCheckInSheetCarryTheStaysLines()
        {
            var user = ClientSession.SignIn();
            var stay = Stays.CheckIn(user, 2);
            var order = stay[0];
            // RoomChargeVm.OkClick, full-day rent; then PayDepositVm.OkClick, cash, twice: PrintDeposit takes the order's first line, the deposit just taken.
            Assert.True(HotelConnect.SaveHAccounts(new Model.HotelService.THAccounts
            {
                _no = order._order_no, _room_no = order._room_no, _room_code = order._room_code, _money = 268m, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id,
                _num = 1, _hotel_code = user._hotel_code, _business_type = "YW-SR-FF-QRZ", _business_detail = "收入-房费-全日租", _room_night_no = 1.0f
            }));
            foreach (decimal money in new[] { 100m, 500m })
            {
                Assert.Equal("Success", HotelConnect.SaveYjAccounts(new Model.HotelService.THAccounts
                {
                    _no = order._order_no, _money = money, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id, _num = 1,
                    _hotel_code = user._hotel_code, _business_type = "YW-JS-YJ-XJ", _payment_method = "ZFFS-XJ"
                }));
            }
            // The slip asserted below must carry 500, so this first line has to be the 500 deposit
            // rather than the 268 rent or the 100 deposit. Its _id is passed to the service as a
            // string.
            var line = HotelConnect.SearchHAccounts(new Model.HotelService.THAccounts { _no = order._order_no, _hotel_code = user._hotel_code }).First();
            string standardName = HotelConnect.SearchHStandard(new Model.HotelService.THStandard { _standard_code = order._standard }).Single()._standard_name;

            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                // A first print and a reprint (again true) must give the same slip.
                foreach (bool again in new[] { false, true })
                {
                    var slip = service.GetDepositPrintDataSource(line._id.ToString(), user._hotel_code, again);
                    Assert.Equal(500m, decimal.Parse(slip.Deposit));
                    Assert.Equal(order._room_no, slip.RoomNo);
                    Assert.Equal(order.RoomTypeTitle, slip.RoomType);
                    Assert.Equal(order._order_no, slip.OrderNo);
                    // Every room of the stay is followed by a comma; for example, rooms 101 and
                    // 102 give "101,102,".
                    Assert.Equal(string.Join(",", stay.Select(o => o._room_no)) + ",", slip.RoomTogether);
                    Assert.Equal(standardName, slip.InStandard);
                }

                var sheet = service.GetCheckinPrintDataSource(order._order_no, user._hotel_code, true);
                Assert.Equal(order._room_no, sheet.RoomNo);
                Assert.Equal(order._name, sheet.ClientName);
                Assert.Equal(order.RoomTypeTitle, sheet.RoomType);
                Assert.Equal(standardName, sheet.InStandard);
                Assert.False(string.IsNullOrEmpty(sheet.CertType));
            }
        }

        /// <summary>
        /// CheckInNewVM.CheckIn of a company's and of an agency's guest (the customer picked), then its PrintSingleRoomVoucher;
        /// then an advance of each (BeforehandReceivablesViewModel.Save) and the settlement slip that AccountClearingVM.Save prints, with that balance.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void CompanyAndAgencyGuestsSheetsCarryTheirNames()
        {
            var user = ClientSession.SignIn();
            var unit = ClientCustomerManagementTests.NewCompany(user);
            var agency = ClientCustomerManagementTests.NewAgency(user);
            var rooms = ClientCheckInTests.VacantRooms(2);
            // Each tuple holds the value given to ChooseCustomer, the customer's code, and a
            // vacant room of its own, so the two check-ins use different rooms.
            var sheets = new[] { Tuple.Create("2", unit._archives_no, rooms[0]), Tuple.Create("3", agency._medi_code, rooms[1]) }.Select(customer =>
            {
                var window = new ClientCheckInTests.CheckInWindow(user._hotel_code);
                window.AddRoom(new Model.RoomService.TRRoom { _room_code = customer.Item3._room_code, _room_no = customer.Item3._room_no, _room_type_code = customer.Item3._room_type_code }, "房型");
                window.MainGuest._name = ClientSession.Unique("宾客");
                window.MainGuest._cert_no = ClientSession.Unique("110");
                window.ChooseCustomer(customer.Item1, customer.Item2);
                var response = window.CheckIn();
                Assert.True(response.IsSuccess, response.Result);
                using (ServerCall.Admin())
                {
                    // Single() requires exactly one order number from a one-room check-in; this
                    // sheet is read with the last flag false.
                    return new HotelService().GetCheckinPrintDataSource(response.OrderNoList.Single(), user._hotel_code, false);
                }
            }).ToList();

            // Comparing pairs checks both fields at once: the company name and no agency for the
            // first sheet, then no company and the agency name for the second.
            Assert.Equal(new[] { unit._name, null }, new[] { sheets[0].Company, sheets[0].Mediation });
            Assert.Equal(new[] { null, agency._medi_name }, new[] { sheets[1].Company, sheets[1].Mediation });

            ClientCustomerManagementTests.Advance(user, unit._archives_no, 0, 300m);
            ClientCustomerManagementTests.Advance(user, agency._medi_code, 1, 400m);
            using (ServerCall.Admin())
            {
                MELREVIO.Server.Service.Hotel.IPrintDataService service = new HotelService();
                // A null PreReceivableSurplus is read as "0" instead of throwing in decimal.Parse.
                // The expected surpluses equal the advances of 300 and 400 posted above.
                Assert.Equal(new[] { 300m, 400m }, new[] { Tuple.Create(unit._archives_no, 0), Tuple.Create(agency._medi_code, 1) }.Select(customer => decimal.Parse(service.GetSettlementDataSource(customer.Item1,
                    user._hotel_code, customer.Item2, 1, 50m, new System.Collections.Generic.List<MELREVIO.Server.NewModel.Hotel.PrintModel.BillInfoS>()).PreReceivableSurplus ?? "0")));
            }
        }
    }
}
