/*
 * Calls the reception module's server operations on HotelService, UserService and RoomService
 * against the database, plus a few wire round trips of client types into server types. Each
 * instance takes fresh codes for an order, an order relation and a customer or room type, and
 * seeds its own rows under them. Dispose deletes those rows. Post is the common way to put an
 * accounts line on the test order: it links the order to the relation code first, then saves the
 * line and reads it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.Service.Room.Impl;
using MELREVIO.Server.Service.User.Impl;
using Xunit;
using Constants = MELREVIO.Server.Common.Constants;

namespace MELREVIO.Tests
{
    /// <summary>The server operations the reception module rests on, called on the service classes against MariaDB.</summary>
    public class ServerReceptionTests : IDisposable
    {
        /// <summary>
        /// code serves as the key for the agency, unit, unit accounts and room type alike, so one
        /// delete per table in Dispose clears it.
        /// </summary>
        private readonly string order = ServerCall.NewCode("RCP");
        private readonly string rela = ServerCall.NewCode("RRL");
        private readonly string code = ServerCall.NewCode("RCU");

        public void Dispose()
        {
            ServerCall.Sql("delete from t_h_accounts where no = @p0 or rela_code = @p1", order, rela);
            ServerCall.Sql("delete from t_h_unit_account where custom_acc = @p0", code);
            ServerCall.Sql("delete from t_u_medi where medi_code = @p0", code);
            ServerCall.Sql("delete from t_u_protocol_unit where archives_no = @p0", code);
            ServerCall.Sql("delete from t_r_room_type where room_type_code = @p0", code);
            ServerCall.Sql("delete from t_u_order_rela where rela_code = @p0", rela);
        }

        private THAccounts Post(HotelService service, string type, decimal money)
        {
            // The order_rela link is written only before the order's first line, so a second Post
            // does not add a duplicate link.
            if (service.SearchHAccounts(new THAccounts { No = order }).Count == 0)
            {
                ServerCall.Sql("insert into t_u_order_rela (order_no, rela_code, hotelcode) values (@p0, @p1, @p2)", order, rela, ServerCall.Hotel);
            }
            Assert.True(service.SaveHAccounts(new THAccounts { No = order, RelaCode = rela, ClassNo = "BC0", BusinessType = type, Money = money, ConsumeTime = DateTime.Now, Creater = "admin" }));
            // Reads the line back so that callers get its database Id.
            return service.SearchHAccounts(new THAccounts { No = order, BusinessType = type }).Last();
        }

        private static T WireCopy<T>(object sent)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new DataContractSerializer(sent.GetType()).WriteObject(stream, sent);
                stream.Position = 0;
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
            }
        }

        [Fact]
        public void SingleBalanceRowsSortEachEntryIntoItsFigures()
        {
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                Post(service, "YW-JS-YJ-XJ", 300m);
                Post(service, "YW-SR-XF-CY", 80m);

                List<Hashtable> rows = service.SelectTHAccountsSingleYuee(new THAccounts { RelaCode = rela });

                // Each accounts line becomes its own row, with figures filled by business type.
                // The 300 deposit fills xj, exist_deposit and ye with 300, while the 80 charge
                // fills cy and zxf with 80 and enters ye as -80.
                Hashtable deposit = rows.Single(r => (string)r["business_type"] == "YW-JS-YJ-XJ");
                Assert.Equal(300m, deposit["xj"]);
                Assert.Equal(300m, deposit["exist_deposit"]);
                Assert.Equal(300m, deposit["ye"]);
                Hashtable meal = rows.Single(r => (string)r["business_type"] == "YW-SR-XF-CY");
                Assert.Equal(80m, meal["cy"]);
                Assert.Equal(80m, meal["zxf"]);
                Assert.Equal(-80m, meal["ye"]);
            }
        }

        [Fact]
        public void RefundWindowGetsTheOrdersPaymentsAndTheirRefunds()
        {
            using (ServerCall.Admin())
            {
                HotelService service = new HotelService();
                THAccounts paid = Post(service, "YW-JS-SK-WXinPay", 120m);
                // A refund is linked to the payment through RichId. A payment on a number that
                // starts with this order's number is then inserted directly.
                Assert.True(service.SaveHAccounts(new THAccounts { No = order, BusinessType = "YW-JS-TK-WeChatPay", Money = 20m, RichId = paid.Id, ClassNo = "BC0", Creater = "admin" }));
                ServerCall.Sql("insert into t_h_accounts (hotel_code, no, business_type, money) values (@p0, @p1, 'YW-JS-SK-WXinPay', 5)", ServerCall.Hotel, order + "X");

                List<Hashtable> rows = service.SearchRefundAccounts(new THAccounts { No = order });
                // The extra row is removed at once, since Dispose only deletes lines whose number
                // equals order.
                ServerCall.Sql("delete from t_h_accounts where no = @p0", order + "X");

                // Two rows, the payment and its refund: the search matches the order number
                // exactly and leaves out order + "X".
                Assert.Equal(2, rows.Count);
                Assert.Equal(paid.Id, Convert.ToInt64(rows.Single(r => (string)r["business_type"] == "YW-JS-TK-WeChatPay")["rich_id"]));
            }
        }

        [Fact]
        public void FlashCheckoutTheChannelRefusesIsAnsweredNotThrown()
        {
            using (ServerCall.Admin())
            {
                // The third-party number is built from the test order's code. The test passes only
                // if the result comes back as a non-success string and no exception escapes.
                string result = new HotelService().AlneRiaOrderFlashCheckOut(new List<TUOrder> { new TUOrder { OrderNo = order, RoomNo = "8101", ThirdOrderNo = "T" + order } }, 268m);

                Assert.False(string.IsNullOrEmpty(result));
                Assert.NotEqual(Constants.SUCCESS, result);
            }
        }

        [Fact]
        public void AgencyAndUnitRowsCarryTheCreditLeft()
        {
            using (ServerCall.Admin())
            {
                ServerCall.Sql("insert into t_u_medi (medi_code, medi_name, hotel_code, attach_amount, is_disable) values (@p0, 'agency', @p1, 1000, 0)", code, ServerCall.Hotel);
                ServerCall.Sql("insert into t_u_protocol_unit (archives_no, name, hotel_code, attach_amount, is_disable) values (@p0, 'unit', @p1, 2000, 0)", code, ServerCall.Hotel);
                ServerCall.Sql("insert into t_h_unit_account (hotel_code, custom_acc, custom_type, business_type, money, is_settle) values"
                    + " (@p1, @p0, 1, 'YW-JS-GZ-ZJ', 300, 0), (@p1, @p0, 1, 'YW-JS-GZ-ZJ', 100, 1), (@p1, @p0, 0, 'YW-JS-GZ-DW', 500, 0)", code, ServerCall.Hotel);
                UserService service = new UserService();

                Hashtable agency = Assert.Single(service.QueryUMedi(new TUMedi { MediCode = code }));
                // The 1000 credit less the unsettled custom-type-1 line of 300 leaves 700; the
                // settled 100 is not counted.
                Assert.Equal(700m, agency["gzsyed"]);
                Hashtable unit = Assert.Single(service.QueryUnitAttcoun(new TUMedi { MediCode = code }));
                // The 2000 credit less the unit's unsettled custom-type-0 line of 500 gives 1500.
                Assert.Equal(1500m, unit["dwgzsyed"]);
                Assert.Equal("unit", unit["unit_name"]);
            }
        }

        [Fact]
        public void ShiftAndRoomTypeWithUnsetAmountsArriveFromTheClient()
        {
            // A client object with amounts left unset reads back on the server with those nullable
            // amounts null, while the amount that was set is kept.
            THShift shift = WireCopy<THShift>(new Model.HotelService.THShift { _whether = 1, _y_shift_deduction = 12.5m });
            Assert.Null(shift.AccAliPay);
            Assert.Equal(12.5m, shift.YShiftDeduction);

            TRRoomType type = WireCopy<TRRoomType>(new Model.RoomService.TRRoomType { _room_type_code = code, _first_deposit = 99.5m });
            Assert.Null(type.HoursPrice);
            Assert.Equal(99.5m, type.FirstDeposit);
        }

        [Fact]
        public void RoomTypesWithoutHourPriceAreListed()
        {
            using (ServerCall.Admin())
            {
                // hours_price is left out of the insert, so it is null in the row.
                ServerCall.Sql("insert into t_r_room_type (hotel_code, room_type_code, room_type_title, first_deposit) values (@p0, @p1, 'no hours', 150.5)", ServerCall.Hotel, code);

                // An empty filter is passed, and the seeded type is picked out by its code.
                TRRoomType type = new RoomService().SearchRRoomType(new TRRoomType()).Single(t => t.RoomTypeCode == code);

                Assert.Null(type.HoursPrice);
                Assert.Equal(150.5m, type.FirstDeposit);
            }
        }

        [Fact]
        public void NavigationRequestsOfEveryClientKindBind()
        {
            // Enum.IsDefined with a string checks for a member of that name, so every client
            // member name must exist on the server enum. DataContractSerializer carries enum
            // values by member name.
            foreach (string kind in Enum.GetNames(typeof(Model.HotelService.NaviGationSystemTypeEnum)))
            {
                Assert.True(Enum.IsDefined(typeof(NaviGationSystemTypeEnum), kind), kind);
            }
        }
    }
}
