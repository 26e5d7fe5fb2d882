/*
 * Query-side operations for parking, breakfast vouchers, notebooks, clock records and reservation
 * checks, each built on AreaDb. The parking and voucher pages build a SqlText from the example
 * minus its date fields, add date conditions and put the newest id first. The guest lookup maps a
 * LivingGuest onto an order example and maps the orders it finds back. The breakfast report loads
 * all of a hotel's vouchers and filters the dates in memory with UOrderBusiness.InRange.
 * RoomOrderBusiness reports whether a hotel has reservations in state 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel.User;

namespace MELREVIO.Server.Business.User
{
    public partial interface IUParkingManagementBusiness
    {
        List<TUParkingManagement> SearchParkingManagementPage(TUParkingManagement obj, PageUtil pageUtil);
        List<TUParkingManagement> SearchParkingManagementRenewInfo(TUParkingManagement obj);
        bool UpdateParkingManagementByReNew(TUParkingManagement obj);
        List<LivingGuest> SearchLivingGuestListPage(LivingGuest obj, PageUtil pageUtil);
        List<TWParkingLots> SearchTWParkingLots(TWParkingLots obj);
        bool SaveTWParkingLots(TWParkingLots obj);
    }

    public partial interface IUBreakfastVoucherBusiness
    {
        List<TUBreakfastVoucher> SearchBreakfastVoucherPage(TUBreakfastVoucher obj, PageUtil pageUtil);
        List<BreakFastDayReport> SelectBreakFastDayReport(ReportInPutPar rip);
    }

    public partial interface IUNoteBookBusiness
    {
        List<TUNoteBook> SelectUNoteBook(TUNoteBook obj, PageUtil pageUtil);
    }

    public partial interface IUClockBusiness
    {
        List<TUClock> SelectClockRecord(TUClock obj, PageUtil pageUtil);
    }

    public interface IRoomOrderBusiness
    {
        string ProcessOrder(string hotelCode);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UParkingManagementBusiness
    {
        /// <summary>Parking records matching the example, registered from Validdate1 to Validdate2 (the screen's 登记时间), latest first.</summary>
        public List<TUParkingManagement> SearchParkingManagementPage(TUParkingManagement obj, PageUtil pageUtil)
        {
            // validdate1 and validdate2 are left out of the example and used as the bounds on
            // registertime, both ends included.
            var q = new SqlText("select * from t_u_parking_management where 1=1").Example(AreaDb.Without(obj, "validdate1", "validdate2"))
                .And("registertime >= {0}", obj.Validdate1).And("registertime <= {0}", obj.Validdate2);
            // The order id desc puts the newest registrations first across pages.
            return AreaDb.List<TUParkingManagement>(q.OrderBy("id desc"), pageUtil);
        }

        /// <summary>Parking records to renew, latest first.</summary>
        public List<TUParkingManagement> SearchParkingManagementRenewInfo(TUParkingManagement obj)
        {
            // No page is passed (null), only the order id desc.
            return AreaDb.Find(obj, null, "id desc");
        }

        /// <summary>Renews the parking record named by its id (or car number) with the new end and fee.</summary>
        public bool UpdateParkingManagementByReNew(TUParkingManagement obj)
        {
            // The column names carno and hotelcode are given to AreaDb.Update with the record.
            return AreaDb.Update(obj, "carno", "hotelcode");
        }

        /// <summary>Guests in house (order rows: room, name, times) that a car can be registered to, paged.</summary>
        public List<LivingGuest> SearchLivingGuestListPage(LivingGuest obj, PageUtil pageUtil)
        {
            // The guest's matching properties are mapped onto an order example. hotel_code is then
            // copied by hand into Hotelcode, because the two classes name it differently.
            var order = AreaDb.Map<TUOrder>(obj);
            order.Hotelcode = AreaDb.Get<string>(obj, "hotel_code");
            // Each order found on the page is mapped back to a LivingGuest, so callers never see
            // TUOrder.
            return AreaDb.Find(order, pageUtil).Select(AreaDb.Map<LivingGuest>).ToList();
        }

        public List<TWParkingLots> SearchTWParkingLots(TWParkingLots obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveTWParkingLots(TWParkingLots obj)
        {
            return AreaDb.Insert(obj);
        }
    }

    public partial class UBreakfastVoucherBusiness
    {
        /// <summary>Vouchers matching the example, valid from Valid_date1 to Valid_date (the screen's range, both ends included), newest first.</summary>
        public List<TUBreakfastVoucher> SearchBreakfastVoucherPage(TUBreakfastVoucher obj, PageUtil pageUtil)
        {
            // valid_date is left out of the example and becomes an upper bound, so vouchers valid
            // on or before obj.Valid_date match.
            var q = new SqlText("select * from t_u_breakfast_voucher where 1=1").Example(AreaDb.Without(obj, "valid_date"))
                .And("valid_date <= {0}", obj.Valid_date);
            // Newest ids come first across pages.
            return AreaDb.List<TUBreakfastVoucher>(q.OrderBy("id desc"), pageUtil);
        }

        /// <summary>Breakfast vouchers of the report's days, counted per day, state and room.</summary>
        public List<BreakFastDayReport> SelectBreakFastDayReport(ReportInPutPar rip)
        {
            // start_time and end_time are read as nullable dates from the report input.
            DateTime? from = AreaDb.Get<DateTime?>(rip, "start_time"), to = AreaDb.Get<DateTime?>(rip, "end_time");
            // Only the hotel code goes into the search; the dates are checked in memory, so every
            // voucher of the hotel is loaded and InRange tests each valid_date against from and
            // to.
            return AreaDb.Find(new TUBreakfastVoucher { HotelCode = AreaDb.Get<string>(rip, "hotel_code") })
                .Where(v => UOrderBusiness.InRange(AreaDb.Get<DateTime?>(v, "valid_date"), from, to))
                .Select(AreaDb.Map<BreakFastDayReport>).ToList();
        }
    }

    public partial class UNoteBookBusiness
    {
        public List<TUNoteBook> SelectUNoteBook(TUNoteBook obj, PageUtil pageUtil)
        {
            // Returns notebook entries for the example, paged, with the newest id first.
            return AreaDb.Find(obj, pageUtil, "id desc");
        }
    }

    public partial class UClockBusiness
    {
        public List<TUClock> SelectClockRecord(TUClock obj, PageUtil pageUtil)
        {
            // Returns clock records in the same way: paged, newest id first.
            return AreaDb.Find(obj, pageUtil, "id desc");
        }
    }

    public class RoomOrderBusiness : IRoomOrderBusiness
    {
        /// <summary>"1" when the hotel has open reservations to take in, else "0".</summary>
        public string ProcessOrder(string hotelCode)
        {
            // Counts reservations with this hotel code and State "0"; any positive count gives
            // "1".
            return AreaDb.Count(new TUReserve { Hotelcode = hotelCode, State = "0" }) > 0 ? "1" : "0";
        }
    }
}
