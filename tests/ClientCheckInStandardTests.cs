using System;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using Model.HotelService;
using Model.RoomService;
using Model;
using Model.ServiceConnect;
using Xunit;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The check-in standards module (CheckInStandard): ordinary, hourly and special standards with their room-type prices,
    /// each job's server calls as its view model makes them, and the checks made before saving.
    /// </summary>
    public class ClientCheckInStandardTests
    {
        /// <summary>A new ordinary standard as AddOrdinaryVm fills it before SaveHStandard: fixed check-out time, lengths in minutes.</summary>
        private static THStandard NewOrdinary(string name)
        {
            return new THStandard
            {
                _standard_code = WareHouseConnect.GetSerialNo(Constants.HSTAND), _standard_name = name,
                _out_room_model = "1", _out_time = DateTime.Today.AddHours(14), _day_half_time = 15, _day_full_time = 30,
                _start_time = 15, _full_model = "2", _full_length = 60, _charge_way = "2", _is_top_flag = 0,
                _first_confirm_full_mode = "2", _first_confirm_full_length = 120, _second_confirm_full_mode = "2", _second_confirm_full_length = 360
            };
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OrdinaryStandardIsAddedEditedAndDeleted()
        {
            SignIn();
            var name = Unique("标准");

            // AddOrdinaryVm.Save: a serial code, then SaveHStandard; the same name again is refused (ERROR2).
            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveHStandard(NewOrdinary(name)));
            Assert.Equal(Constants.ERROR2, HotelConnect.SaveHStandard(NewOrdinary(name)));

            // CheckInStandardVm.Refresh lists it; the edit dialog sends it to UpdateHStandard.
            var saved = Assert.Single(HotelConnect.SearchHStandard(new THStandard()), s => s._standard_name == name);
            Assert.StartsWith(Constants.HSTAND, saved._standard_code);
            Assert.Equal("1", saved._out_room_model);
            saved._day_full_time = 45;
            var updated = HotelConnect.UpdateHStandard(saved);
            Assert.NotEqual(Constants.ERROR0, updated);
            Assert.Equal(45, HotelConnect.SearchHStandard(new THStandard()).Single(s => s._standard_name == name)._day_full_time);

            // CheckInStandardVm.ExcuteOrdinaryDelCommand.
            var deleted = HotelConnect.DeleteHStandard(saved);
            Assert.DoesNotContain(deleted, new[] { Constants.ERROR0, Constants.ERROR2, Constants.ERROR3, Constants.ERROR20 });
            Assert.DoesNotContain(HotelConnect.SearchHStandard(new THStandard()), s => s._standard_name == name);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void HourStandardIsSavedEditedAndPricedPerRoomType()
        {
            var admin = SignIn();
            var code = WareHouseConnect.GetSerialNo(Constants.HZDF);

            // AddHourVm.Save: the hourly standard, then its price per room type.
            Assert.NotEqual(Constants.ERROR0, RoomConnect.SaveRHourRoom(new TRHourRoom
            {
                _z_code = code, _z_name = Unique("钟点"), _time_length = 4, _half_price_time = 15, _full_price_time = 60, _is_top_flag = 0, _hotel_code = admin._hotel_code
            }));
            Assert.Contains(RoomConnect.SearchRHourRoom(new TRHourRoom()), r => r._z_code == code);

            // HourStandardVm's edit: AddHourVm.HourUpdate sends the listed record (it has no id) with the changes.
            var hour = Assert.Single(RoomConnect.SearchRHourRoom(new TRHourRoom()), r => r._z_code == code);
            hour._time_length = 6;
            Assert.Equal(Constants.SUCCESS, RoomConnect.UpdateRHourRoom(hour));
            Assert.Equal(6f, Assert.Single(RoomConnect.SearchRHourRoom(new TRHourRoom()), r => r._z_code == code)._time_length);

            // HourSettingVm.Save: the whole list; the screen matches saved rows by room type code.
            var prices = new ObservableCollection<RoomPriceModel>
            {
                new RoomPriceModel { Code = code, RoomTypeCode = "RT-A", FullPrice = 88, StartPrice = 44, AddUnitTimePrice = 20, AddTopMoney = 88, AdvanceRoomFee = 90 }
            };
            Assert.NotEqual(Constants.ERROR0, RoomConnect.SaveRHourRoomPrice(prices));
            var price = Assert.Single(RoomConnect.SearchRHourRoomPrice(new TRHourRoomPrice { _z_code = code }));
            Assert.Equal("RT-A", price._room_code);
            Assert.Equal(88m, price._price);
            Assert.Equal(90m, price._deposit);
            Assert.True(price._id.HasValue);

            // HourStandardVm.ExcuteDelCommand.
            Assert.NotEqual(Constants.ERROR0, RoomConnect.DeleteRHourRoom(new TRHourRoom { _z_code = code }));
            Assert.DoesNotContain(RoomConnect.SearchRHourRoom(new TRHourRoom()), r => r._z_code == code);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void SpecialStandardIsSavedEditedAndPricedPerRoomType()
        {
            var admin = SignIn();
            var code = WareHouseConnect.GetSerialNo(Constants.HTSF);

            // AddSpecialVm.Save: the special standard, then its price per room type (SpecialSettingVm.Save).
            Assert.NotEqual(Constants.ERROR0, RoomConnect.SaveRSpecialRoom(new TRSpecialRoom
            {
                _plan_code = code, _planname = Unique("特殊"), _charge_way = "2", _half_price_time = 15, _full_price_time = 60, _is_top_flag = 0, _hotel_code = admin._hotel_code
            }));
            Assert.Contains(RoomConnect.SearchRSpecialRoom(new TRSpecialRoom()), r => r._plan_code == code);

            // SpecialStandardVm's edit: AddSpecialVm sends the listed record (it has no id) with the changes.
            var special = Assert.Single(RoomConnect.SearchRSpecialRoom(new TRSpecialRoom()), r => r._plan_code == code);
            special._full_price_time = 90;
            Assert.Equal(Constants.SUCCESS, RoomConnect.UpdateRSpecialRoom(special));
            Assert.Equal(90, Assert.Single(RoomConnect.SearchRSpecialRoom(new TRSpecialRoom()), r => r._plan_code == code)._full_price_time);

            Assert.NotEqual(Constants.ERROR0, RoomConnect.SaveRSpecialRoomPrice(new ObservableCollection<RoomPriceModel>
            {
                new RoomPriceModel { Code = code, RoomTypeCode = "RT-B", FullPrice = 128, StartPrice = 64, AddUnitTimePrice = 30, AddTopMoney = 128, AdvanceRoomFee = 200 }
            }));
            var price = Assert.Single(RoomConnect.SearchRSpecialRoomPrice(new TRSpecialRoomPrice { _plan_code = code }));
            Assert.Equal("RT-B", price._room_code);
            Assert.Equal(128m, price._full_price);

            // SpecialStandardVm.ExcuteDelCommand.
            Assert.NotEqual(Constants.ERROR0, RoomConnect.DeleteRSpecialRoom(new TRSpecialRoom { _plan_code = code }));
            Assert.DoesNotContain(RoomConnect.SearchRSpecialRoom(new TRSpecialRoom()), r => r._plan_code == code);
        }
    }
}
