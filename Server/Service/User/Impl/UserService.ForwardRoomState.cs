/*
 * Works out one room type's saleable count and per-day member prices through
 * ForwardRoomTypeDay.AddRoomTypeState, which reads everything from a ForwardRoomScope and writes
 * into the scope's result list. MGetuonlineroomstatus wraps data the caller already loaded, so
 * repeated calls for several dates share one list and keep each type's tightest day.
 * FillForwardRoomState loads the orders, repairs and pending reservations of the type's own hotel
 * for a single date. It runs the same calculation and copies the one result into the caller's
 * object. The extension method exposes that fill on forwardRoomState.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService
    {
        /// <summary>What the forward room-state calculation of one request works on.</summary>
        private sealed class ForwardRoomScope
        {
            /// <summary>
            /// When null, rooms are searched with an empty type code and every reservation of the
            /// hotel counts, whatever the room type.
            /// </summary>
            public TRRoomType roomTypeFilter;
            public string hotelCode;
            public List<TUOrder> orders;
            public List<TRRepairPlan> repairs;
            public IList<Hashtable> reserves;
            public List<TUMemberType> membertypes;
            /// <summary>
            /// Price lists cover beginDate through beginDate plus days inclusive, so 0 yields one
            /// date per member type.
            /// </summary>
            public int days;
            public DateTime beginDate;
            public DateTime endDate;
            /// <summary>
            /// Shared output list; an entry already present for a room type is replaced only by a
            /// strictly smaller available count.
            /// </summary>
            public List<forwardRoomState> forwardRoomstates;
        }

        /// <summary>One room type's state on one date (see <c>AddRoomTypeState</c>).</summary>
        private sealed partial class ForwardRoomTypeDay
        {
            public ForwardRoomScope scope;
            public DateTime date;
        }

        private sealed partial class RoomStatePrintDay
        {
            internal sealed partial class RoomOnDateCheck
            {
                /// <summary>
                /// A repair plan blocks the room from its start day through its end day.
                /// </summary>
                public bool IsUnderRepair(TRRepairPlan rep)
                {
                    // StartTime and EndTime must both have values or .Value throws; unlike a stay,
                    // the end day itself still counts as blocked.
                    return room.RoomCode.Equals(rep.RoomCode)
                           && rep.StartTime.Value.Date <= printDay.date.Date
                           && printDay.date.Date <= rep.EndTime.Value.Date;
                }
            }
        }

        /// <summary>
        /// Works out the room type's state on <paramref name="date"/> into <paramref name="forwardRoomstates"/>,
        /// where a room type keeps the tightest day of the range.
        /// </summary>
        private void MGetuonlineroomstatus(DateTime date, TRRoomType roomType, TRRoomType filter, string hotelCode, List<TUOrder> orders, List<TRRepairPlan> repairs, IList<Hashtable> reserves, List<TUMemberType> membertypes, int days, DateTime beginDate, DateTime endDate, List<forwardRoomState> forwardRoomstates)
        {
            // A fresh wrapper per call holds no state of its own; results persist only in the
            // forwardRoomstates list passed in.
            new ForwardRoomTypeDay
            {
                date = date,
                scope = new ForwardRoomScope
                {
                    roomTypeFilter = filter,
                    hotelCode = hotelCode,
                    orders = orders,
                    repairs = repairs,
                    reserves = reserves,
                    membertypes = membertypes,
                    days = days,
                    beginDate = beginDate,
                    endDate = endDate,
                    forwardRoomstates = forwardRoomstates
                }
            }.AddRoomTypeState(roomType);
        }

        /// <summary>
        /// Fills <paramref name="state"/> with the room type's saleable rooms and prices on <paramref name="date"/>.
        /// </summary>
        internal static void FillForwardRoomState(forwardRoomState state, DateTime date, TRRoomType roomType, List<TUMemberType> membertypes)
        {
            // The hotel comes from the room type, so orders, repairs, reservations and prices are
            // all limited to that hotel.
            string hotelCode = roomType.HotelCode;
            List<forwardRoomState> result = new List<forwardRoomState>();
            new ForwardRoomTypeDay
            {
                date = date,
                scope = new ForwardRoomScope
                {
                    roomTypeFilter = roomType,
                    hotelCode = hotelCode,
                    orders = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { RoomTypeCode = roomType.RoomTypeCode, Hotelcode = hotelCode }),
                    repairs = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.SearchArrayHasRRepairPlan(new TRRepairPlan { Type = 1, State = 0, StartTime = date, EndTime = date, HotelCode = hotelCode }),
                    reserves = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SelectDestineRoom(new TUReserve { State = "0", Hotelcode = hotelCode }, ""),
                    membertypes = membertypes,
                    days = 0,
                    beginDate = date,
                    endDate = date,
                    forwardRoomstates = result
                }
            }.AddRoomTypeState(roomType);
            // The list starts empty, so a completed AddRoomTypeState always adds one entry and
            // First finds it.
            forwardRoomState filled = result.First();
            state.roomTypeCode = filled.roomTypeCode;
            state.roomTypeName = filled.roomTypeName;
            state.canOrderNum = filled.canOrderNum;
            state.retailPrice = filled.retailPrice;
            state.memberTypePriceList = filled.memberTypePriceList;
        }
    }

    /// <summary>The forward room state of one room type and date, as the partner room-status query builds it.</summary>
    public static class ForwardRoomStateExtensions
    {
        /// <summary>
        /// Fills the given state in place rather than returning a new one.
        /// </summary>
        public static void MGetuonlineroomstatus_new(this forwardRoomState state, DateTime date, TRRoomType roomType, List<TUMemberType> membertypes)
        {
            UserService.FillForwardRoomState(state, date, roomType, membertypes);
        }
    }
}
