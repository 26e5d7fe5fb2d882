/*
 * Computes per-room-type availability and member prices for a range of days, and builds the
 * columns of a printable room-state sheet. ForwardRoomTypeDay.AddRoomTypeState works for one day
 * and one room type: it counts the rooms that are occupied, under repair or reserved on that day,
 * prices every member type across the whole range, and merges the result into the shared scope
 * list. RoomStatePrintSheet writes the heading rows for each room type, and RoomStatePrintDay
 * writes the matching count rows for each day. Both halves read the same preloaded orders, repair
 * plans and reservation rows, and match each one against the day.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Resources;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using System.Xml.Serialization;
using F2FPayDll;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Core;
using MELREVIO.Server.Common.Enums;
using MELREVIO.Server.Common.Util;
using MELREVIO.Server.Model.SearchSet.News;
using MELREVIO.Server.Model.Static;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.NewCommon.Attribute;
using MELREVIO.Server.NewCommon.Const;
using MELREVIO.Server.NewCommon.Enums;
using MELREVIO.Server.NewCommon.Util;
using MELREVIO.Server.NewModel.App_Api;
using MELREVIO.Server.NewModel.App_Api.Response;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.SMS;
using MELREVIO.Server.NewModel.WeChat;
using MELREVIO.Server.NewModel.WeiWang;
using MELREVIO.Server.NewModel.WeiWang.Request;
using MELREVIO.Server.NewModel.WeiWang.Response;
using MELREVIO.Server.Service.AsyncFunction;
using MELREVIO.Server.Service.Common.Impl;
using MELREVIO.Server.Service.User.Card;
using MELREVIO.Server.Service.User.New;
using MELREVIO.Server.Service.User.Request;
using MELREVIO.Server.Service.User.Response;
using MELREVIO.Server.Util;
using Quartz.Impl;
using Quartz;

#endregion

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService, IUReserveService,
                               IUReserveRoomService, IUOrderService, IUOrderRelaService, IUUserService,
                               IURoomPriceService, IUMemberTypeService, IUPayMethodService, IUCheckInLogService,
                               IUMemberService, IUGuestService, IUTeamService, IUMaleModelService, IUProjectRelaService,
                               IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService,
                               IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService,
                               IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService, IUNoteBookService
    {
        #region 远期房态

        private sealed partial class ForwardRoomTypeDay
        {
            /// <summary>
            /// Each call needs the shared scope's orders, repairs, reserves and member types loaded
            /// for the hotel, plus this instance's date. It appends to or replaces an entry in
            /// scope.forwardRoomstates, so repeated calls for different days fold into one entry
            /// per room type.
            /// </summary>
            public void AddRoomTypeState(TRRoomType roomType)
            {
                forwardRoomState roomState = new forwardRoomState();
                List<memberTypePrice> memberPrices = new List<memberTypePrice>();
                // These counters are for this day only; canOrderNum is derived from the others at
                // the end.
                int canOrderNum = 0;
                int reserveRoomNum = 0;
                int checkInNum = 0;
                int repairNum = 0;
                // The room type code goes into the query only when a room type filter is set;
                // otherwise an empty string is passed. The availability count starts from however
                // many rooms this search returns.
                List<TRRoom> rooms = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom
                {
                    Publish = 1,
                    RoomTypeCode = scope.roomTypeFilter != null ? roomType.RoomTypeCode : string.Empty,
                    HotelCode = scope.hotelCode,
                    LockRoom = 1
                });
                foreach (TRRoom room in rooms)
                {
                    // Copied to a local so that the lambda below captures this iteration's room.
                    TRRoom currentRoom = room;
                    // An order occupies its room from the check-in day up to, but not including,
                    // the due check-out day: a stay from day 1 to day 3 counts on days 1 and 2
                    // only. Repairs use an inclusive end day. Because of the else-if, a room that
                    // is both occupied and under repair counts once, as occupied. Both tests need
                    // CheckInTime, DueCheckOutTime, StartTime and EndTime to have values.
                    if (scope.orders.Where(order => currentRoom.RoomCode.Equals(order.RoomCode)
                                                  && order.CheckInTime.Value.Date <= date.Date
                                                  && date.Date < order.DueCheckOutTime.Value.Date).Count() > 0)
                    {
                        checkInNum++;
                    }
                    else if (scope.repairs.Where(rep => currentRoom.RoomCode.Equals(rep.RoomCode)
                                                      && rep.StartTime.Value.Date <= date.Date
                                                      && date.Date <= rep.EndTime.Value.Date).Count() > 0)
                    {
                        repairNum++;
                    }
                }

                // 散客价
                List<TURoomPrice> retailPrices = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.SearchURoomPrice(new TURoomPrice
                {
                    HotelCode = scope.hotelCode,
                    TypeCode = "UHYLX150114000001",
                    RoomtypeCode = roomType.RoomTypeCode
                }, null);
                // The retail price row is required: without it the whole computation stops with
                // this exception.
                if (retailPrices.Count <= 0)
                {
                    throw new Exception("请保存该酒店的散客");
                }
                // If several retail rows match, only the first is used. It serves as the displayed
                // retail price and as the base for ratio event prices in the empty type code
                // branch.
                TURoomPrice retailPrice = retailPrices.First();

                // Reservation rows are untyped hashtables. A row counts on this day under the same
                // half-open rule as orders. Its "amount" is added, so one reservation can hold
                // several rooms. The room type test applies only when a filter is set and the room
                // type has a code.
                scope.reserves.Where(res => Convert.ToDateTime(res["in_time"]).Date <= date.Date
                                          && date.Date < Convert.ToDateTime(res["out_time"]).Date
                                          && (scope.roomTypeFilter == null
                                              || string.IsNullOrWhiteSpace(roomType.RoomTypeCode)
                                              || res["roomtype_code"].ToString() == roomType.RoomTypeCode))
                            .ToList()
                            .ForEach(y => reserveRoomNum += Convert.ToInt32(y["amount"]));

                // Each member type adds one price entry per day of the range to memberPrices, so
                // the list ends up roughly member types × (days + 1) long.
                foreach (TUMemberType memberType in scope.membertypes)
                {
                    // First() throws InvalidOperationException when a member type has no price row
                    // for this room type, so every member type needs one.
                    TURoomPrice roomPrice = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.SearchURoomPrice(new TURoomPrice
                    {
                        HotelCode = scope.hotelCode,
                        TypeCode = memberType.TypeCode,
                        RoomtypeCode = roomType.RoomTypeCode
                    }, null).First();
                    // The member type's discount price is the fallback for any day without an
                    // applicable event.
                    string price = roomPrice.DiscountPrice.ToString();
                    // This list only decides whether the room type has event prices at all; its
                    // rows are not read further.
                    List<THEventRoomPrice> eventRoomPrices = BusinessDataAccessFacade.BusinessFacade.HEventRoomPriceBusiness.SearchTHEventRoomPrice(new THEventRoomPrice
                    {
                        HotelCode = scope.hotelCode,
                        RoomTypeCode = roomType.RoomTypeCode
                    });
                    // Member types with a code get per-day event pricing; a member type with an
                    // empty code takes the single-event path in the else branch.
                    if (!string.IsNullOrEmpty(memberType.TypeCode))
                    {
                        if (eventRoomPrices.Count() > 0)
                        {
                            // Days that got an event price are recorded here so that the later
                            // fill loop skips them.
                            List<DateTime> eventDates = new List<DateTime>();
                            List<THEventRoomPrice> allEventPrices = BusinessDataAccessFacade.BusinessFacade.HEventRoomPriceBusiness.SearchTHEventRoomPrice(new THEventRoomPrice
                            {
                                HotelCode = scope.hotelCode,
                                RoomTypeCode = roomType.RoomTypeCode
                            });
                            // The loop runs from beginDate to beginDate + days inclusive, so days
                            // = 6 covers seven days.
                            for (int i = 0; i <= scope.days; i++)
                            {
                                DateTime day = scope.beginDate.AddDays(i);
                                // Events in force on the day are taken oldest first, so the
                                // earliest created event wins for the price.
                                IOrderedEnumerable<THEventMain> events = BusinessDataAccessFacade.BusinessFacade.HEventMainBusiness.SelectTHEventMainByEventRoom(new THEventMain
                                {
                                    HotelCode = scope.hotelCode,
                                    StartDate = day,
                                    EndDate = day,
                                    Id = -4
                                }).OrderBy(m => m.CreateTime);
                                if (events.Count() > 0)
                                {
                                    THEventRoomPrice eventPrice = null;
                                    foreach (THEventMain eventMain in events)
                                    {
                                        THEventMain item = eventMain;
                                        // An event counts only if it has a price row for this
                                        // hotel. First() then picks that event's row for this room
                                        // type.
                                        if (allEventPrices.Where(p => p.EventCode == item.EventCode && p.HotelCode == scope.hotelCode).Count() > 0)
                                        {
                                            eventPrice = allEventPrices.Where(p => p.EventCode == item.EventCode
                                                                                   && p.HotelCode == scope.hotelCode
                                                                                   && p.RoomTypeCode == roomType.RoomTypeCode).First();
                                            // An event applies to this member type if a target row
                                            // names the member type code, or if the event has any
                                            // target of type 4 or type 7.
                                            List<THEventTarget> memberTargets = BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.SearchTHEventTarget(new THEventTarget
                                            {
                                                HotelCode = scope.hotelCode,
                                                TargetCode = memberType.TypeCode,
                                                EventCode = item.EventCode
                                            });
                                            List<THEventTarget> typeFourTargets = BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.SearchTHEventTarget(new THEventTarget
                                            {
                                                HotelCode = scope.hotelCode,
                                                TargetType = 4,
                                                EventCode = item.EventCode
                                            });
                                            List<THEventTarget> typeSevenTargets = BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.SearchTHEventTarget(new THEventTarget
                                            {
                                                HotelCode = scope.hotelCode,
                                                TargetType = 7,
                                                EventCode = item.EventCode
                                            });
                                            if (memberTargets.Count > 0 || typeFourTargets.Count > 0 || typeSevenTargets.Count > 0)
                                            {
                                                memberTypePrice member = new memberTypePrice();
                                                member.date = day.ToString("yyyy-MM-dd");
                                                member.memberTypeCode = roomPrice.TypeCode;
                                                // EventPattern picks the arithmetic on the member's
                                                // discount price. With a base of 200: pattern 2
                                                // multiplies (value 0.8 gives 160), 3 adds (value 30
                                                // gives 230), 4 subtracts (value 30 gives 170), and
                                                // any other pattern uses the value itself as the
                                                // price.
                                                switch (eventPrice.EventPattern)
                                                {
                                                    case 2:
                                                        member.memberPrice = (Convert.ToDecimal(roomPrice.DiscountPrice) * Convert.ToDecimal(eventPrice.Value)).ToString();
                                                        break;
                                                    case 3:
                                                        member.memberPrice = (Convert.ToDecimal(roomPrice.DiscountPrice) + Convert.ToDecimal(eventPrice.Value)).ToString();
                                                        break;
                                                    case 4:
                                                        member.memberPrice = (Convert.ToDecimal(roomPrice.DiscountPrice) - Convert.ToDecimal(eventPrice.Value)).ToString();
                                                        break;
                                                    default:
                                                        member.memberPrice = eventPrice.Value.ToString();
                                                        break;
                                                }
                                                // The day is marked as priced even when the
                                                // duplicate check below drops this entry, so the
                                                // fill loop will not add the base price for it
                                                // either.
                                                eventDates.Add(day);
                                                member.memberTypeName = memberType.TypeName;
                                                // For the member type whose code matches the retail
                                                // price lookup, the event result is discarded and
                                                // the retail discount price is used.
                                                if (member.memberTypeCode == "UHYLX150114000001")
                                                {
                                                    member.memberPrice = retailPrice.DiscountPrice.ToString();
                                                }
                                                // Only the first event entry per member type and
                                                // day is kept; later events of that day add nothing.
                                                if (memberPrices.Where(p => p.memberTypeCode == member.memberTypeCode && p.date == member.date).Count() == 0)
                                                {
                                                    // Rounds half away from zero to two decimals and
                                                    // always prints two places: 176 becomes "176.00".
                                                    member.memberPrice = Math.Round(Convert.ToSingle(member.memberPrice), 2, MidpointRounding.AwayFromZero).ToString("0.00");
                                                    memberPrices.Add(member);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Every day in the range that no event priced gets the member type's
                            // plain discount price.
                            for (int i = 0; i <= scope.days; i++)
                            {
                                DateTime day = scope.beginDate.AddDays(i);
                                if (!eventDates.Contains(day))
                                {
                                    memberTypePrice member = new memberTypePrice();
                                    member.date = day.ToString("yyyy-MM-dd");
                                    member.memberPrice = Math.Round(Convert.ToSingle(price), 2, MidpointRounding.AwayFromZero).ToString("0.00");
                                    member.memberTypeCode = roomPrice.TypeCode;
                                    member.memberTypeName = memberType.TypeName;
                                    memberPrices.Add(member);
                                }
                            }
                        }
                        else
                        {
                            // The room type has no event prices, so every day gets the rounded
                            // discount price.
                            for (int i = 0; i <= scope.days; i++)
                            {
                                DateTime day = scope.beginDate.AddDays(i);
                                memberTypePrice member = new memberTypePrice();
                                member.date = day.ToString("yyyy-MM-dd");
                                member.memberPrice = Math.Round(Convert.ToSingle(price), 2, MidpointRounding.AwayFromZero).ToString("0.00");
                                member.memberTypeCode = roomPrice.TypeCode;
                                member.memberTypeName = memberType.TypeName;
                                memberPrices.Add(member);
                            }
                        }
                    }
                    else
                    {
                        // For a member type with an empty code, one event price row (the first for
                        // the room type) is applied to the whole range. It applies only if its
                        // event has a match anywhere between beginDate and endDate.
                        if (eventRoomPrices.Count() > 0)
                        {
                            THEventRoomPrice eventPrice = BusinessDataAccessFacade.BusinessFacade.HEventRoomPriceBusiness.SearchTHEventRoomPrice(new THEventRoomPrice
                            {
                                HotelCode = scope.hotelCode,
                                RoomTypeCode = roomType.RoomTypeCode
                            }).First();
                            List<THEventMain> events = BusinessDataAccessFacade.BusinessFacade.HEventMainBusiness.SelectTHEventMainByEventRoom(new THEventMain
                            {
                                HotelCode = scope.hotelCode,
                                EventCode = eventPrice.EventCode,
                                StartDate = scope.beginDate,
                                EndDate = scope.endDate,
                                Id = -4
                            });
                            if (events.Count() > 0)
                            {
                                // Values below 1 are read as a ratio of the retail price, so 0.9
                                // with a retail price of 300 gives 270. Values of 1 or more are an
                                // absolute price, so 250 stays 250.
                                if (Convert.ToSingle(eventPrice.Value) < 1f)
                                {
                                    price = (Convert.ToSingle(retailPrice.DiscountPrice) * Convert.ToSingle(eventPrice.Value)).ToString();
                                }
                                else
                                {
                                    price = eventPrice.Value.ToString();
                                }
                            }
                        }
                        for (int i = 0; i <= scope.days; i++)
                        {
                            DateTime day = scope.beginDate.AddDays(i);
                            memberTypePrice member = new memberTypePrice();
                            member.date = day.ToString("yyyy-MM-dd");
                            member.memberPrice = Math.Round(Convert.ToSingle(price), 2, MidpointRounding.AwayFromZero).ToString("0.00");
                            member.memberTypeCode = roomPrice.TypeCode;
                            member.memberTypeName = memberType.TypeName;
                            // This override comes after rounding, so the retail entry carries
                            // DiscountPrice's own ToString formatting.
                            if (member.memberTypeCode == "UHYLX150114000001")
                            {
                                member.memberPrice = retailPrice.DiscountPrice.ToString();
                            }
                            memberPrices.Add(member);
                        }
                    }
                }

                // Each occupied, repaired or reserved room is subtracted: 10 rooms minus 2
                // occupied, 1 under repair and 3 reserved leaves 4. Nothing clamps the result, so
                // reservations beyond the free rooms make it negative.
                canOrderNum = rooms.Count - checkInNum - repairNum - reserveRoomNum;
                roomState.roomTypeCode = roomType.RoomTypeCode;
                roomState.roomTypeName = roomType.RoomTypeTitle;
                roomState.canOrderNum = canOrderNum.ToString();
                roomState.retailPrice = retailPrice.DiscountPrice.ToString();
                // Across repeated calls, an existing entry for the room type is replaced only when
                // this day has fewer free rooms. With a stored 5, a new 3 replaces it along with
                // this day's price list, while a new 5 or more leaves it unchanged. The result is
                // the lowest availability over the range.
                if (scope.forwardRoomstates.Where(p => p.roomTypeCode == roomType.RoomTypeCode).Count() > 0)
                {
                    forwardRoomState existing = scope.forwardRoomstates.Where(p => p.roomTypeCode == roomType.RoomTypeCode).First();
                    if (int.Parse(roomState.canOrderNum) < int.Parse(existing.canOrderNum))
                    {
                        scope.forwardRoomstates.Remove(existing);
                        roomState.memberTypePriceList = memberPrices;
                        scope.forwardRoomstates.Add(roomState);
                    }
                }
                else
                {
                    roomState.memberTypePriceList = memberPrices;
                    scope.forwardRoomstates.Add(roomState);
                }
            }
        }

        #endregion

        #region 房态打印

        /// <summary>
        /// Holds the state shared by all days of one printout: the preloaded orders, repairs and
        /// reserves, plus the three heading columns that each room type extends.
        /// </summary>
        private sealed class RoomStatePrintSheet
        {
            public string hotelCode;
            public List<MELREVIO.Server.Models.Hotel.THHotel> hotelList;
            public List<TUOrder> orders;
            public List<TRRepairPlan> repairs;
            public IList<Hashtable> reserves;
            /// <summary>
            /// Columns hold "@"-prefixed cell strings. Every room type adds two cells to each
            /// column, so the rows stay aligned with the two count cells each day adds in
            /// RoomStatePrintDay.
            /// </summary>
            public FWardRoomState col0;
            public FWardRoomState col1;
            public FWardRoomState col2;
            /// <summary>
            /// Holds the hotel of the room type handled last, so that the hotel name is printed
            /// only on that hotel's first room type.
            /// </summary>
            public string temphotelcode;
            public UserService service;
            public TRRoomType roomTypeFilter;

            /// <summary>
            /// Call once per room type, with room types grouped by hotel; otherwise a hotel's name
            /// is printed again each time its group restarts.
            /// </summary>
            public void AddRoomTypeHeadings(TRRoomType roomType)
            {
                // hotelList must contain the room type's hotel; otherwise FirstOrDefault returns
                // null and reading HotelCode throws NullReferenceException.
                if (temphotelcode == hotelList.FirstOrDefault(hotelcodex => hotelcodex.HotelCode == roomType.HotelCode).HotelCode)
                {
                    col0.Content.Add("@");
                    col0.Content.Add("@");
                }
                else
                {
                    string hotelName = hotelList.FirstOrDefault(hotelcodex => hotelcodex.HotelCode == roomType.HotelCode).Name;
                    col0.Content.Add("@" + hotelName);
                    col0.Content.Add("@");
                    temphotelcode = roomType.HotelCode;
                }
                // Column 1 carries the room type title and a blank second row. Column 2 labels the
                // two rows, the first for the available count and the second for the reserved
                // count, matching the order the day column writes them.
                col1.Content.Add("@" + roomType.RoomTypeTitle);
                col2.Content.Add("@@可售数");
                col1.Content.Add("@");
                col2.Content.Add("@@预定数");
            }
        }

        private sealed partial class RoomStatePrintDay
        {
            public RoomStatePrintSheet sheet;
            public DateTime date;
            public FWardRoomState model;

            /// <summary>
            /// Uses the same counting rules as AddRoomTypeState but keeps no prices. It writes
            /// exactly two cells into this day's column, available then reserved, to line up with
            /// the heading rows.
            /// </summary>
            public void AddRoomTypeCounts(TRRoomType roomType)
            {
                int canOrderNum = 0;
                int checkInNum = 0;
                int repairNum = 0;
                // The counter carries the reserved total across the ForEach below, which cannot
                // change a local variable through a method group.
                ReserveCounter counter = new ReserveCounter();
                counter.Owner = this;
                counter.Sheet = sheet;
                counter.RoomType = roomType;
                counter.ReserveRoomNum = 0;
                List<TRRoom> rooms = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom
                {
                    Publish = 1,
                    RoomTypeCode = sheet.roomTypeFilter != null ? roomType.RoomTypeCode : string.Empty,
                    HotelCode = sheet.hotelCode,
                    LockRoom = 1
                });
                foreach (TRRoom room in rooms)
                {
                    // A new checker per room binds the room and this day, so that its method can
                    // serve as the Where predicate over all orders.
                    RoomOnDateCheck roomCheck = new RoomOnDateCheck();
                    roomCheck.counter = counter;
                    roomCheck.printDay = this;
                    roomCheck.sheet = sheet;
                    roomCheck.room = room;
                    // As in AddRoomTypeState, an occupied room is not tested for repair, so each
                    // room is subtracted at most once.
                    if (sheet.orders.Where(roomCheck.IsOccupied).Count() > 0)
                    {
                        checkInNum++;
                    }
                    else if (sheet.repairs.Where(roomCheck.IsUnderRepair).Count() > 0)
                    {
                        repairNum++;
                    }
                }
                // Adds the amount of every reservation row that covers this day into
                // counter.ReserveRoomNum.
                sheet.reserves.Where(counter.IsReservedOnDate).ToList().ForEach(counter.AddAmount);
                // For example, 8 rooms with 1 occupied, 0 under repair and 2 reserved give 5. The
                // result can go negative when reservations exceed the free rooms.
                canOrderNum = rooms.Count - checkInNum - repairNum - counter.ReserveRoomNum;
                // The available count gets a "KSS" prefix and the reserved count is written bare,
                // in the row order set by the headings.
                model.Content.Add("KSS" + canOrderNum);
                model.Content.Add(counter.ReserveRoomNum.ToString());
            }

            /// <summary>
            /// Accumulates the reserved room total for one room type on one day. ReserveRoomNum
            /// must start at zero before the reserves are scanned.
            /// </summary>
            internal sealed class ReserveCounter
            {
                public RoomStatePrintDay Owner;
                public RoomStatePrintSheet Sheet;
                public int ReserveRoomNum;
                public TRRoomType RoomType;

                /// <summary>
                /// Same test as in AddRoomTypeState: the stay covers the day (in_time inclusive,
                /// out_time exclusive), and the room type must match only when a filter is set and
                /// the room type has a code.
                /// </summary>
                public bool IsReservedOnDate(Hashtable res)
                {
                    return Convert.ToDateTime(res["in_time"]).Date <= Owner.date.Date
                           && Owner.date.Date < Convert.ToDateTime(res["out_time"]).Date
                           && (Sheet.roomTypeFilter == null
                               || string.IsNullOrWhiteSpace(RoomType.RoomTypeCode)
                               || res["roomtype_code"].ToString() == RoomType.RoomTypeCode);
                }

                /// <summary>
                /// The row's "amount" must convert to an int, or Convert.ToInt32 throws.
                /// </summary>
                public void AddAmount(Hashtable reserve)
                {
                    ReserveRoomNum += Convert.ToInt32(reserve["amount"]);
                }
            }

            internal sealed partial class RoomOnDateCheck
            {
                public ReserveCounter counter;
                public RoomStatePrintDay printDay;
                public RoomStatePrintSheet sheet;
                public TRRoom room;

                /// <summary>
                /// Matches orders on room code, then applies the half-open stay rule. CheckInTime
                /// and DueCheckOutTime must have values for orders on this room.
                /// </summary>
                public bool IsOccupied(TUOrder order)
                {
                    if (room.RoomCode.Equals(order.RoomCode))
                    {
                        return order.CheckInTime.Value.Date <= printDay.date.Date
                               && printDay.date.Date < order.DueCheckOutTime.Value.Date;
                    }
                    return false;
                }
            }
        }

        #endregion
    }
}
