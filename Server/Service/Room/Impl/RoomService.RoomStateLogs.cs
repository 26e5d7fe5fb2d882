/*
 * Provides service operations for special-price room plans and their prices, room-order board
 * queries, room state logs and room anomalies. Most methods set the hotel code from the current
 * user before calling the business facade. Write methods return Constants status strings (SUCCESS,
 * ERROR0, ERROR2, ERROR3) for business outcomes instead of throwing. QueryRoomOrder and
 * QueryRoomOrderInfo take raw Hashtable rows and rewrite coded fields in place into display
 * values. They rate balances against a threshold read from a system constant before the row loop.
 * Many methods catch any exception and rethrow a new Exception that carries only the original
 * message.
 */
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.User;
using Quartz.Impl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel.Base;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.DataAccess.Impl;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Business;

namespace MELREVIO.Server.Service.Room.Impl
{
    public partial class RoomService : BaseService, IRRoomService, IRBuildingService, IRRoomTypeService, IULeaseMangerService, IRRoomHourService, IRRoomHourPriceService, IRSpecialRoomService, IRSpecialRoomPriceService, IRRoomStateLogService, IRAnomalyService, IRRepairPlanService
    {
        #region 特价房 
        /// <summary>
        /// Deletes a special-price plan only when a matching plan exists (else ERROR3) and its
        /// PlanCode is not referenced by any reservation, current order, history order or team
        /// (else ERROR2). ERROR0 means the delete call itself returned false. HotelCode is
        /// overwritten with the current user's, whatever the caller supplied.
        /// </summary>
        public string DeleteRSpecialRoom(TRSpecialRoom rSpecialRoom)
        {
            string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rSpecialRoom.HotelCode = hotelCode;

            List<TRSpecialRoom> specialRooms = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(rSpecialRoom);
            if (specialRooms.Count > 0)
            {
                // Reservations, history orders and teams are loaded for the whole hotel and
                // filtered by Standard in memory. Orders are filtered by Standard in the query
                // itself. All four checks compare Standard with the plan code.
                List<TUReserve> reserves = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { Hotelcode = hotelCode });
                var usedReserves = reserves.Where(x => x.Standard == rSpecialRoom.PlanCode);
                List<TUOrder> orders = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { Standard = rSpecialRoom.PlanCode, Hotelcode = hotelCode });
                List<TUHistoryOrder> historyOrders = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder() { Hotelcode = hotelCode });
                var usedHistoryOrders = historyOrders.Where(x => x.Standard == rSpecialRoom.PlanCode);
                List<TUTeam> teams = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam() { Hotelcode = hotelCode });
                var usedTeams = teams.Where(x => x.Standard == rSpecialRoom.PlanCode);
                // A single reference of any kind blocks deletion. For example, one history order
                // whose Standard equals the plan code returns ERROR2 even when no live order,
                // reservation or team uses it.
                if ((usedReserves.Count() != 0) || (orders.Count() != 0) || (usedHistoryOrders.Count() != 0) || (usedTeams.Count() != 0))
                {
                    return Constants.ERROR2;
                }
                bool result = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.DeleteRSpecialRoom(rSpecialRoom);
                if (result)
                {
                    return Constants.SUCCESS;
                }

                return Constants.ERROR0;
            }
            return Constants.ERROR3;
        }
        /// <summary>
        /// Updates only when QueryRSpecialRoom returns no rows for the submitted plan. Any returned
        /// row yields ERROR2 without updating, and a false result from the update yields ERROR0.
        /// SaveRSpecialRoom uses the same empty-result guard.
        /// </summary>
        public string UpdateRSpecialRoom(TRSpecialRoom rSpecialRoom)
        {
            string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rSpecialRoom.HotelCode = hotelCode;
            List<TRSpecialRoom> specialRooms = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.QueryRSpecialRoom(rSpecialRoom);
            if (specialRooms.Count <= 0)
            {
                bool result = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.UpdateRSpecialRoom(rSpecialRoom);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;

            }
            return Constants.ERROR2;
        }
        /// <summary>
        /// Inserts the plan under the same guard as UpdateRSpecialRoom. A non-empty
        /// QueryRSpecialRoom result returns ERROR2, and a failed insert returns ERROR0.
        /// </summary>
        public string SaveRSpecialRoom(TRSpecialRoom rSpecialRoom)
        {
            string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rSpecialRoom.HotelCode = hotelCode;
            List<TRSpecialRoom> specialRooms = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.QueryRSpecialRoom(rSpecialRoom);
            if (specialRooms.Count <= 0)
            {
                bool result = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.SaveRSpecialRoom(rSpecialRoom);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;

            }
            return Constants.ERROR2;
        }
        /// <summary>
        /// Returns the business layer's list as is, and a null from the business layer is passed
        /// through as null. Callers must handle a null result as well as an empty list.
        /// </summary>
        public List<TRSpecialRoomPrice> SearchRSpecialRoomPrice(TRSpecialRoomPrice rSpecialRoomPrice)
        {
            string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rSpecialRoomPrice.HotelCode = hotelCode;
            List<TRSpecialRoomPrice> ret = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(rSpecialRoomPrice);
            if (ret != null)
            {
                return ret;
            }
            return null;
        }

        /// <summary>
        /// Searches with the same criteria first, so a price that matches nothing returns ERROR3
        /// and delete is never called. When a match exists, the delete result is mapped to SUCCESS
        /// or ERROR0.
        /// </summary>
        public string DeleteRSpecialRoomPrice(TRSpecialRoomPrice rSpecialRoomPrice)
        {
            string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rSpecialRoomPrice.HotelCode = hotelCode;
            List<TRSpecialRoomPrice> ret = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(rSpecialRoomPrice);
            if (ret.Count > 0)
            {
                bool result = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomPriceBusiness.DeleteRSpecialRoomPrice(rSpecialRoomPrice);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }

            return Constants.ERROR3;
        }

        /// <summary>
        /// Saves or updates a batch of special-room prices in two passes over the same list. The
        /// first pass stamps HotelCode and LastModTime on each entry. It rejects the whole batch
        /// with ERROR2 if any new entry (no Id) already matches a stored price, before anything is
        /// written. The second pass inserts new entries after searching again. It updates an entry
        /// that has an Id only when exactly one stored row has that Id in this hotel.
        /// </summary>
        public string SaveRSpecialRoomPrice(List<TRSpecialRoomPrice> trHourRoomPrices)
        {
            string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            foreach (TRSpecialRoomPrice p in trHourRoomPrices)
            {
                p.HotelCode = hotelCode;
                p.LastModTime = DateTime.Now;
                // This pre-check lets a duplicate found in, say, the third of three new entries
                // stop the batch before the first two are inserted.
                if (!p.Id.HasValue && BusinessDataAccessFacade.BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(p).Count > 0)
                {
                    return Constants.ERROR2;
                }
            }
            // Each entry is written when the loop reaches it. An ERROR0 returned mid-loop
            // therefore comes after earlier entries in the list were already saved or updated.
            foreach (TRSpecialRoomPrice p in trHourRoomPrices)
            {
                p.HotelCode = hotelCode;
                p.LastModTime = DateTime.Now;
                if (!p.Id.HasValue)
                {
                    // Searches again before inserting; a match found here returns ERROR2 at that
                    // point in the loop.
                    List<TRSpecialRoomPrice> existing = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(p);
                    if (existing.Count <= 0)
                    {
                       if (!BusinessDataAccessFacade.BusinessFacade.RSpecialRoomPriceBusiness.SaveRSpecialRoomPrice(p))
                       {
                           return Constants.ERROR0;
                       }
                    }
                    else
                    {
                        return Constants.ERROR2;
                    }
                }
                else
                {
                    // Looks up by Id and the current hotel code only. An Id with zero or several
                    // matching rows is skipped without an update or an error, and the method can
                    // still end with SUCCESS.
                    List<TRSpecialRoomPrice> ret = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(new TRSpecialRoomPrice() { Id = p.Id, HotelCode = hotelCode });
                    if (ret.Count == 1)
                    {
                        if (!BusinessDataAccessFacade.BusinessFacade.RSpecialRoomPriceBusiness.UpdateRSpecialRoomPrice(p))
                        {
                            return Constants.ERROR0;
                        }
                    }
                }
            }
            return Constants.SUCCESS;
        }

        #endregion 特价房 
        /// <summary>
        /// Builds the room-status board rows from QueryRoomOrder results and marks rooms found
        /// among the SearchUReserveRoom_day rows. It then rewrites order_type, state, yu_e,
        /// standard_type and market_type in place from codes to display values. It keeps a
        /// caller-supplied HotelCode and falls back to the current user's only when that is null or
        /// empty.
        /// </summary>
        public IList<Hashtable> QueryRoomOrder(TRRoom rRoom)
        {
            string hotelCode = rRoom.HotelCode;
            if (String.IsNullOrEmpty(hotelCode))
            {
                hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            }
            rRoom.HotelCode = hotelCode;
            List<Hashtable> list = new List<Hashtable>();
            try
            {
                // The low-balance threshold comes from the first system constant with code
                // Constants.QJCY and type CONSTANT_TYPE_0 for this hotel. When no such constant
                // exists, value stays empty and the YEZT2 middle state is never chosen.
                THSysConstant tHSysConstant = new THSysConstant();
                tHSysConstant.Code = Constants.QJCY;
                tHSysConstant.HotelCode = hotelCode;
                tHSysConstant.Type = Constants.CONSTANT_TYPE_0;
                String value = "";
                List<THSysConstant> tHSysConstants = BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SearchHSysConstant(tHSysConstant);
                if (tHSysConstants != null && tHSysConstants.Count > 0)
                {
                    value = tHSysConstants[0].FirstValue;
                }

                IList<Hashtable> roomOrderList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.QueryRoomOrder(rRoom);
                IList<Hashtable> preDepository = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom_day(new TUReserveRoom() { Hotelcode = hotelCode });
                // Rows are keyed by room_code, and only the first row for a room is kept. That is
                // enough because the loop below only tests whether the key is present.
                Hashtable reserveRooms = new Hashtable();
               
                foreach(Hashtable k in preDepository){
                    if (!reserveRooms.ContainsKey(k["room_code"])) {
                        reserveRooms.Add(k["room_code"], k);
                    }
                }
                // Returns rows carrying rela_code and yue. Rows whose group_mark is "1" use these
                // in place of their own yu_e.
                IList<Hashtable> fanerbaos = GetLianFangBalance(hotelCode);

                if (roomOrderList != null && roomOrderList.Count > 0)
                {
                    foreach (Hashtable roomlist in roomOrderList)
                    {
                        // yyd is set to "1" only for rooms with a reservation row; other rows keep
                        // yyd as returned.
                        if (reserveRooms.ContainsKey(roomlist["room_code"]))
                        {
                            roomlist["yyd"] = "1";
                        }
                        // Rows with an order_no get labels from their order fields. Rows without
                        // one get a state derived from room_state_code.
                        if (roomlist["order_no"] != null)
                        {
                            // order_type "6" is relabelled by whether third_order_no equals
                            // order_no. Convert.ToString turns a null third_order_no into an empty
                            // string, which fails the equality and selects the second label.
                            if (roomlist["order_type"] != null && roomlist["order_type"].ToString() == "6")
                            {
                                if (Convert.ToString(roomlist["third_order_no"]) == roomlist["order_no"].ToString())
                                {
                                    roomlist["order_type"] = "线上信用住";
                                }
                                else
                                {
                                    roomlist["order_type"] = "线下信用住";
                                }

                            }
                            // The order_source checks run after the type-6 relabel and overwrite
                            // order_type, so for sources 4, 2 and 3 the source label wins. Source
                            // 2 chooses between two labels by whether order_type is "7". A type-6
                            // row from source 2 already has a text label by then, so it gets the
                            // plain source-2 label.
                            if (roomlist["order_source"] != null && roomlist["order_source"].ToString() == "4")
                            {
                                roomlist["order_type"] = "去哪儿";
                            }
                            if (roomlist["order_source"] != null && roomlist["order_source"].ToString() == "2")
                            {
                                if (roomlist["order_type"] != null && roomlist["order_type"].ToString() == "7")
                                {
                                    roomlist["order_type"] = "携程闪住";
                                }
                                else
                                {
                                    roomlist["order_type"] = "携程";
                                }

                            }
                            if (roomlist["order_source"] != null && roomlist["order_source"].ToString() == "3")
                            {
                                roomlist["order_type"] = "艺龙";
                            }
                            // A group_mark other than "0" sets state to FTBZ2 for "1" and to FTBZ1
                            // for any other value. Without a group mark, sex "1" gives FTBZ4, "2"
                            // gives FTBZ5, and any other sex leaves state as returned.
                            if (roomlist["group_mark"] != null && !roomlist["group_mark"].Equals("0"))
                            {
                                if (roomlist["group_mark"].ToString().Equals("1"))
                                {
                                    roomlist["state"] = Constants.FTBZ2;
                                }
                                else
                                {
                                    roomlist["state"] = Constants.FTBZ1;
                                }

                            }
                            else
                            {
                                if (roomlist["sex"] != null)
                                {
                                    if (roomlist["sex"].ToString().Equals("1"))
                                    {
                                        roomlist["state"] = Constants.FTBZ4;
                                    }
                                    else if (roomlist["sex"].ToString().Equals("2"))
                                    {
                                        roomlist["state"] = Constants.FTBZ5;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // room_state_code is compared with Equals, so the row value must match
                            // the constant exactly. OO gives FTBZ6 and VD gives FTBZ8. VC gives
                            // FTBZ7 when lock_room is "1" and FTBZ10 otherwise. Other codes keep
                            // state unchanged.
                            if (roomlist["room_state_code"] != null)
                            {
                                if (roomlist["room_state_code"].Equals(Constants.OO))
                                {
                                    roomlist["state"] = Constants.FTBZ6;
                                }
                                else if (roomlist["room_state_code"].Equals(Constants.VD))
                                {
                                    roomlist["state"] = Constants.FTBZ8;
                                }
                                else if (roomlist["room_state_code"].Equals(Constants.VC))
                                {
                                    if (Convert.ToString(roomlist["lock_room"]).Equals("1"))
                                    {
                                        roomlist["state"] = Constants.FTBZ7;
                                    }
                                    else { 
                                        roomlist["state"] = Constants.FTBZ10;
                                    }
                                }
                            }

                        }
                        // For group_mark "1" the balance comes from the balance row with the same
                        // rela_code, and the room's own yu_e is ignored. SingleOrDefault throws if
                        // two balance rows share that rela_code, and the catch below rethrows it.
                        // With no matching row, or a null yue, yu_e is left as returned.
                        if (roomlist["group_mark"] != null && "1".Equals(roomlist["group_mark"].ToString()))
                        {
                            Hashtable ff = fanerbaos.Where(cc => cc["rela_code"].ToString() == roomlist["rela_code"].ToString()).SingleOrDefault();
                            if (ff != null && ff["yue"] != null)
                            {
                                // Example with a threshold of 100: yue -5 gives YEZT3, 40 gives
                                // YEZT2, and 100 or more gives YEZT1. With no threshold
                                // configured, 40 gives YEZT1.
                                if (Convert.ToDecimal(ff["yue"]) < 0)
                                {
                                    roomlist["yu_e"] = Constants.YEZT3;
                                }
                                else if (!String.IsNullOrEmpty(value) && Convert.ToDecimal(ff["yue"]) < Convert.ToDecimal(value))
                                {
                                    roomlist["yu_e"] = Constants.YEZT2;
                                }
                                else
                                {
                                    roomlist["yu_e"] = Constants.YEZT1;
                                }
                            }
                        }
                        else if (roomlist["yu_e"] != null)
                        {
                            // Rows not marked as group "1" rate their own yu_e with the same
                            // three-way rule. The amount is replaced by a state constant, so yu_e
                            // no longer holds a number after this.
                            if (Convert.ToDecimal(roomlist["yu_e"]) < 0)
                            {
                                roomlist["yu_e"] = Constants.YEZT3;
                            }
                            else if (!String.IsNullOrEmpty(value) && Convert.ToDecimal(roomlist["yu_e"]) < Convert.ToDecimal(value))
                            {
                                roomlist["yu_e"] = Constants.YEZT2;
                            }
                            else
                            {
                                roomlist["yu_e"] = Constants.YEZT1;
                            }
                        }
                        // standard_type codes "1" to "3" become RZBZLX1 to RZBZLX3, and
                        // market_type codes "1" to "4" become RZSCFL1 to RZSCFL4. Unknown codes
                        // are kept as returned.
                        if (roomlist["standard_type"] != null)
                        {
                            if (roomlist["standard_type"].ToString().Equals("1"))
                            {
                                roomlist["standard_type"] = Constants.RZBZLX1;
                            }
                            else if (roomlist["standard_type"].ToString().Equals("2"))
                            {
                                roomlist["standard_type"] = Constants.RZBZLX2;
                            }
                            else if (roomlist["standard_type"].ToString().Equals("3"))
                            {
                                roomlist["standard_type"] = Constants.RZBZLX3;
                            }
                        }
                        if (roomlist["market_type"] != null)
                        {
                            if (roomlist["market_type"].ToString().Equals("1"))
                            {
                                roomlist["market_type"] = Constants.RZSCFL1;
                            }
                            else if (roomlist["market_type"].ToString().Equals("2"))
                            {
                                roomlist["market_type"] = Constants.RZSCFL2;
                            }
                            else if (roomlist["market_type"].ToString().Equals("3"))
                            {
                                roomlist["market_type"] = Constants.RZSCFL3;
                            }
                            else if (roomlist["market_type"].ToString().Equals("4"))
                            {
                                roomlist["market_type"] = Constants.RZSCFL4;
                            }
                        }
                        list.Add(roomlist);
                    }
                }
            }
            catch (Exception e)
            {
                // Logs with the original exception attached, then rethrows carrying only the
                // message. Callers therefore see a plain Exception without the original type or
                // stack trace.
                log.Error(e.Message, e);
                throw new Exception(e.Message);
            }
            return list;
        }

        /// <summary>
        /// Builds detail rows for a room's order. It fills together with a companion count and
        /// names, rates yu_e_state against the threshold, and labels sex, market_type and state. It
        /// then folds the auto-charging account amount into ff, yu_e and sr. The hotel code is
        /// overwritten with the current user's.
        /// </summary>
        public IList<Hashtable> QueryRoomOrderInfo(TRRoom rRoom)
        {
            try
            {
                IList<Hashtable> retList = new List<Hashtable>();
                String hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRoom.HotelCode = hotelCode;

                IList<Hashtable> roomOrderList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.QueryRoomOrderInfo(rRoom);
                THSysConstant tHSysConstant = new THSysConstant();
                // The constant lookup sets only Code, with no hotel code or type. The loop below
                // keeps the FirstValue of the last row returned, and value stays empty when there
                // are none.
                tHSysConstant.Code = "QJ-CY";
                String value = "";
                List<THSysConstant> tHSysConstants = BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SearchHSysConstant(tHSysConstant);
                foreach (THSysConstant t in tHSysConstants)
                {
                    value = t.FirstValue;
                }
                foreach (Hashtable roomlist in roomOrderList)
                {
                    if (roomlist["together"] == null || "".Equals(roomlist["together"]))
                    {
                        String content = "";
                        // Companions are looked up by rRoom.OrderNo, not by a field of the row.
                        // Every row whose together is null or empty therefore gets the same text.
                        List<TUTogether> uTogethers = BusinessDataAccessFacade.BusinessFacade.UTogetherBusiness.SearchUTogether(new TUTogether() { CheckInNo = rRoom.OrderNo });
                        // Example: companions A and B give "2人(A、B)", because the Substring
                        // removes the trailing separator. With no companions the text is just
                        // "0人".
                        content = content + uTogethers.Count + "人";
                        if (uTogethers.Count > 0)
                        {
                            content = content + "(";
                            foreach (TUTogether uTogether in uTogethers)
                            {
                                content = content + uTogether.Name;
                                content = content + "、";
                            }
                            content = content.Substring(0, content.Length - 1);
                            content = content + ")";
                        }
                        roomlist["together"] = content;
                    }
                    // Uses the same three-way balance rule as QueryRoomOrder, applied to
                    // yu_e_state: negative gives YEZT3, below a configured threshold gives YEZT2,
                    // otherwise YEZT1.
                    if (roomlist["yu_e_state"] != null)
                    {
                        if (Convert.ToDecimal(roomlist["yu_e_state"]) < 0)
                        {
                            roomlist["yu_e_state"] = Constants.YEZT3;
                        }
                        else if (!String.IsNullOrEmpty(value) && Convert.ToDecimal(roomlist["yu_e_state"]) < Convert.ToDecimal(value))
                        {
                            roomlist["yu_e_state"] = Constants.YEZT2;
                        }
                        else
                        {
                            roomlist["yu_e_state"] = Constants.YEZT1;
                        }
                    }
                    // sex "1" becomes FTBZ4, "2" becomes FTBZ5, and any other value becomes
                    // FTBZ14. Unlike QueryRoomOrder, the label is written into sex itself, not
                    // into state.
                    if (roomlist["sex"].ToString().Equals("1"))
                    {
                        roomlist["sex"] = Constants.FTBZ4;
                    }
                    else if (roomlist["sex"].ToString().Equals("2"))
                    {
                        roomlist["sex"] = Constants.FTBZ5;
                    }
                    else
                    {
                        roomlist["sex"] = Constants.FTBZ14;
                    }
                    if (roomlist["market_type"] != null)
                    {
                        if (roomlist["market_type"].ToString().Equals("1"))
                        {
                            roomlist["market_type"] = Constants.RZSCFL1;
                        }
                        else if (roomlist["market_type"].ToString().Equals("2"))
                        {
                            roomlist["market_type"] = Constants.RZSCFL2;
                        }
                        else if (roomlist["market_type"].ToString().Equals("3"))
                        {
                            roomlist["market_type"] = Constants.RZSCFL3;
                        }
                        else if (roomlist["market_type"].ToString().Equals("4"))
                        {
                            roomlist["market_type"] = Constants.RZSCFL4;
                        }
                    }
                    // Unlike QueryRoomOrder, VC here always maps to FTBZ10 with no lock_room
                    // check. Codes other than OO, VC and VD leave state unchanged.
                    if (roomlist["room_state_code"] != null)
                    {
                        if (roomlist["room_state_code"].Equals(Constants.OO))
                        {
                            roomlist["state"] = Constants.FTBZ6;
                        }
                        else if (roomlist["room_state_code"].Equals(Constants.VC))
                        {
                            roomlist["state"] = Constants.FTBZ10;
                        }
                        else if (roomlist["room_state_code"].Equals(Constants.VD))
                        {
                            roomlist["state"] = Constants.FTBZ8;
                        }
                    }

                    decimal totalji = new decimal(0);
                    // The auto-charging service is fetched from the Spring context by name for
                    // every row. Its account is looked up by rRoom.OrderNo, so every row gets the
                    // same amount added.
                    var autoChargingService = SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");
                    var accAutoCharging = autoChargingService.GetAutoChargingAccount(rRoom.OrderNo, hotelCode);
                    if (accAutoCharging != null)
                    {
                        totalji += accAutoCharging.Money.Value;
                    }
                    //计算余额
                    if (roomlist["xf"] == null)
                    {
                        // A missing xf counts as 0 in the sr sum below.
                        roomlist["xf"] = 0;
                    }
                    if (roomlist["ff"] == null)
                    {
                        roomlist["ff"] = totalji;
                    }
                    else
                    {
                        roomlist["ff"] = Convert.ToDecimal(roomlist["ff"]) + totalji;
                    }
                    // Worked example: ff 200, yu_e 150.456, xf 300 and an auto-charging amount of
                    // 20 give ff 220, yu_e 130.46 and sr 520. The amount is added to ff but
                    // subtracted from yu_e, and a null yu_e converts to 0, becoming -20.
                    roomlist["yu_e"] = Math.Round(Convert.ToDecimal(roomlist["yu_e"]) - totalji, 2);
                    roomlist["sr"] = Convert.ToDecimal(roomlist["xf"]) + Convert.ToDecimal(roomlist["ff"]);

                    retList.Add(roomlist);

                }
                return retList;
            }
            catch (Exception e)
            {
                // Rethrows with the message only, and unlike QueryRoomOrder this method does not
                // log first.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Calls the business layer directly after overwriting HotelCode with the current user's;
        /// failures come back as a plain Exception carrying the message.
        /// </summary>
        public IList<Hashtable> QueryRoomReserveInfo(TRRoom rRoom)
        {
            try
            {
                String hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRoom.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.QueryRoomReserveInfo(rRoom);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }


        /// <summary>
        /// Used by QueryRoomOrder; every call queries the business layer again, with no caching
        /// here.
        /// </summary>
        private IList<Hashtable> GetLianFangBalance(String hotelCode)
        {
            return BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.GetLianFangBalance(hotelCode);
        }

        #region 房态变化日志

        /// <summary>
        /// Runs the same search twice: once with pageUtil for the current page, and again with null
        /// to count all matching rows for setTotalCount. The count query runs only when pageUtil is
        /// given. A caller-supplied HotelCode is kept, and the current user's is used only when it
        /// is null or empty.
        /// </summary>
        public Page<TRRoomStateLog> SearchRRoomStateLogPage(TRRoomStateLog rRoomStateLog, PageUtil pageUtil)
        {
            try
            {
                if (string.IsNullOrEmpty(rRoomStateLog.HotelCode))
                {
                    rRoomStateLog.HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                }
                IList<TRRoomStateLog> rRoomStateLogs = BusinessDataAccessFacade.BusinessFacade.RRoomStateLogBusiness.SearchRRoomStateLogPage(rRoomStateLog, pageUtil);
                if (pageUtil != null) { pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.RRoomStateLogBusiness.SearchRRoomStateLogPage(rRoomStateLog, null).Count); }
                return new Page<TRRoomStateLog>() { List = rRoomStateLogs, pageUtil = pageUtil };
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Unlike the paged search, this always overwrites HotelCode with the current user's before
        /// searching.
        /// </summary>
        public List<TRRoomStateLog> SearchRRoomStateLog(TRRoomStateLog rRoomStateLog)
        {
            try
            {
                String hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRoomStateLog.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.RRoomStateLogBusiness.SearchRRoomStateLog(rRoomStateLog);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns Hashtable rows for the same criteria, always scoped to the current user's hotel.
        /// </summary>
        public IList<Hashtable> QueryRRoomStateLog(TRRoomStateLog rRoomStateLog)
        {
            try
            {
                String hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRoomStateLog.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.RRoomStateLogBusiness.QueryRRoomStateLog(rRoomStateLog);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Delete, update and save share one shape: stamp the current user's hotel code, call the
        /// business method, and map true to SUCCESS and false to ERROR0. Exceptions come back as a
        /// plain Exception carrying the original message.
        /// </summary>
        public string DeleteRRoomStateLog(TRRoomStateLog rRoomStateLog)
        {
            try
            {
                String hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRoomStateLog.HotelCode = hotelCode;
                bool result = BusinessDataAccessFacade.BusinessFacade.RRoomStateLogBusiness.DeleteRRoomStateLog(rRoomStateLog);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Same flow as DeleteRRoomStateLog, calling the business update instead.
        /// </summary>
        public string UpdateRRoomStateLog(TRRoomStateLog rRoomStateLog)
        {
            try
            {
                String hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRoomStateLog.HotelCode = hotelCode;
                bool result = BusinessDataAccessFacade.BusinessFacade.RRoomStateLogBusiness.UpdateRRoomStateLog(rRoomStateLog);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Same flow as DeleteRRoomStateLog, calling the business save instead.
        /// </summary>
        public string SaveRRoomStateLog(TRRoomStateLog rRoomStateLog)
        {
            try
            {
                String hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRoomStateLog.HotelCode = hotelCode;
                bool result = BusinessDataAccessFacade.BusinessFacade.RRoomStateLogBusiness.SaveRRoomStateLog(rRoomStateLog);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        #endregion

        #region 房间异常

        /// <summary>
        /// Keeps a caller-supplied HotelCode unless it is null, empty or whitespace, in which case
        /// the current user's is used. QueryRAnomaly instead always uses the current user's.
        /// </summary>
        public List<TRAnomaly> SearchRAnomaly(TRAnomaly rAnomaly)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(rAnomaly.HotelCode))
                {
                    String hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    rAnomaly.HotelCode = hotelCode;
                }
                return BusinessDataAccessFacade.BusinessFacade.RAnomalyBusiness.SearchRAnomaly(rAnomaly);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Hashtable variant of the anomaly search. HotelCode is always overwritten with the
        /// current user's, even when the caller supplied one.
        /// </summary>
        public IList<Hashtable> QueryRAnomaly(TRAnomaly rAnomaly)
        {
            try
            {
                String hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rAnomaly.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.RAnomalyBusiness.QueryRAnomaly(rAnomaly);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        #endregion
    }
}
