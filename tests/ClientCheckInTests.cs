using System;
using System.Linq;
using Model.HotelService;
using Model.ServiceConnect;
using Xunit;
using PageUtil = Model.UserService.PageUtil;
using TUParkingManagement = Model.UserService.TUParkingManagement;
using TUTogether = Model.UserService.TUTogether;
using TWParkingLots = Model.UserService.TWParkingLots;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The check-in part (002): each job's server calls as its view model makes them, against a running server.
    /// </summary>
    public class ClientCheckInTests
    {
        [Fact]
        [Trait("Category", "Server")]
        public void CheckInOffersTheHotelsWalkInStandards()
        {
            var user = SignIn();

            // CheckInNewVM.ResetCheckinStand: full-day stay, walk-in guest, at the server's time.
            var standards = HotelConnect.GetThStandard(user._hotel_code, "1", "", "", HotelConnect.GetDateTime());

            Assert.NotEmpty(standards);
            Assert.All(standards, s => Assert.False(string.IsNullOrEmpty(s._standard_code)));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void RoommatesOfAnOccupiedRoomAreSavedAndDeleted()
        {
            SignIn();
            var orderNo = Unique("T");

            // TogetherViewModel.Save (not at check-in): each roommate with the order and room.
            Assert.True(UserConnect.UpdateAndSaveUTogether(new[]
            {
                new TUTogether { _name = "张三", _idnumber = "110101199001011234", _cred_type_code = "0", _checkinno = orderNo, _roomCode = "R1" }
            }));
            var saved = UserConnect.SearchUTogether(new TUTogether { _checkinno = orderNo });
            var roommate = Assert.Single(saved);
            Assert.True(roommate._id.HasValue);

            // DeltTogether deletes a saved roommate (one with an id).
            Assert.True(UserConnect.DeleteUTogether(roommate));
            Assert.Empty(UserConnect.SearchUTogether(new TUTogether { _checkinno = orderNo }));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CashDepositIsBookedOnTheOrder()
        {
            var user = SignIn();
            var orderNo = Unique("YJ");

            // PayDepositCheckinVm.Save, cash: shift, serial, the account line, then the line is read back for the slip.
            var account = new THAccounts
            {
                _no = orderNo,
                _money = 100m,
                _class_no = HotelConnect.SearchHShiftNo(),
                _creater = user._user_id,
                _serial_no = Model.WareHouseConnect.GetSerialNo("YJ"),
                _num = 1,
                _hotel_code = user._hotel_code,
                _business_type = "YW-JS-YJ-XJ",
                _business_detail = "现金押金",
                _payment_method = "ZFFS-XJ"
            };
            Assert.NotNull(HotelConnect.SearchHSettlement(new THSettlement { _code = account._business_type }).FirstOrDefault());

            Assert.Equal("Success", HotelConnect.SaveYjAccounts(account));

            var line = HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }).First();
            Assert.Equal(100m, line._money);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void BreakfastVouchersArePagedByDate()
        {
            SignIn();

            // BreakfastManagementVM.Search: today's vouchers, first page of 20.
            var page = UserConnect.SearchBreakfastVoucherPage(
                new TUBreakfastVoucher { _valid_date1 = DateTime.Today, _valid_date = DateTime.Today.AddDays(1).AddSeconds(-1) },
                new PageUtil { _pageIndex = 1, _pagesize = 20 });

            Assert.NotNull(page);
            Assert.True(page.List.Count <= 20);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CarIsRegisteredRenewedAndListed()
        {
            var user = SignIn();
            var lot = new TWParkingLots { _space_title = Unique("P"), _hotel_code = user._hotel_code };

            // CarRegistrationVM.Save: a new lot is saved under a TCC number, the car under a TCQ number.
            Assert.Empty(UserConnect.SearchTWParkingLots(lot));
            lot._space_code = SerialNoConnect.GetSerialNo("TCC");
            Assert.True(UserConnect.SaveTWParkingLots(lot));

            var car = new TUParkingManagement
            {
                _registerTime = DateTime.Now,
                _parkingNo = SerialNoConnect.GetSerialNo("TCQ"),
                _guestType = 1,
                _parkingType = 0,
                _autoEntryAccount = 0,
                _carNo = Unique("A"),
                _parkingLot = lot._space_code,
                _hotelCode = user._hotel_code,
                _validdate1 = DateTime.Today,
                _validdate2 = DateTime.Today.AddDays(1)
            };
            Assert.True(UserConnect.SaveParkingManagement(car));
            var saved = UserConnect.SearchParkingManagement(new TUParkingManagement { _parkingNo = car._parkingNo }).FirstOrDefault();
            Assert.NotNull(saved);
            Assert.True(saved.id.HasValue);

            // CarRenewalVM: the renewal moves the end date of the same record.
            saved._validdate2 = DateTime.Today.AddDays(3);
            Assert.True(UserConnect.UpdateParkingManagement(saved));
            Assert.Equal(DateTime.Today.AddDays(3), UserConnect.SearchParkingManagement(new TUParkingManagement { _parkingNo = car._parkingNo }).Single()._validdate2);

            // ParkingManagementVM.Search by plate number.
            var page = UserConnect.SearchParkingManagementPage(new TUParkingManagement { _carNo = car._carNo }, new PageUtil { _pageIndex = 1, _pagesize = 20 });
            Assert.Contains(page.List, p => p._parkingNo == car._parkingNo);
        }
    }
}
