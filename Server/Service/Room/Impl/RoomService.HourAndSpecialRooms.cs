/*
 * Handles create, update, delete and search calls for room types, lease-manager records, hour
 * rooms, their prices and special rooms, and hands each one to a business object on
 * BusinessFacade. Most methods first overwrite or default the request's HotelCode with the hotel
 * of the user from User.GetUser, so the query or write carries that hotel; the two LS_ search
 * methods skip that step. Most writes first look for a conflicting or existing record, return
 * Constants.ERROR2 or ERROR3 when that check fails, and otherwise return SUCCESS or ERROR0 from
 * the business call's boolean. The hour-room and special-room searches share a time-of-day filter
 * that, when the request's LimitLogo is "1", drops limited rows whose start–end window does not
 * contain the current minute. Only the room-type and lease-manager methods wrap their work in
 * try/catch.
 */
using MELREVIO.Server.Business.Interface;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess.BusinessDataAccessFacade;
using MELREVIO.Server.Models.Activity;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Menu;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Structure;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service;
using MELREVIO.Server.Service.User;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Pay;
using System.Web.Script.Serialization;



namespace MELREVIO.Server.Service.Room.Impl
{
    using User = MELREVIO.Server.Service.Common.User;

    ///<summary>
    /// The RoomService service implementation.
    ///</summary>
    public partial class RoomService : BaseService, IRRoomService, IRBuildingService, IRRoomTypeService, IULeaseMangerService, IRRoomHourService, IRRoomHourPriceService, IRSpecialRoomService, IRSpecialRoomPriceService, IRRoomStateLogService, IRAnomalyService, IRRepairPlanService
    {
        /// <summary>
        /// 添加或修改房间类型
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string UpdateorAddRRoomType(TRRoomType obj)
        {
            try
            {
                //当前酒店
                string hotelCode = User.GetUser().HotelCode;
                // Any HotelCode sent by the caller is replaced with the current user's hotel
                // before the duplicate checks and the write.
                obj.HotelCode = hotelCode;
                bool flag = false;
                // Whether this is an update is fixed here from the incoming Id, and it later
                // chooses which change-log call is made.
                bool isUpdate = obj.Id != null;
                // All room types of the hotel are loaded once; the update branch checks title
                // clashes and the record's existence against this in-memory list.
                List<TRRoomType> list = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = hotelCode });
                //添加前判断类型名称是否存在
                if (obj.Id != null)//修改房间类型
                {
                    // A title clash blocks the update only when the first type with that title is
                    // a different record, so saving a type under its own current title passes.
                    // Example: with {Id 5, 'Suite'} stored, saving Id 5 as 'Suite' continues,
                    // saving Id 6 as 'Suite' returns ERROR2.
                    if (list.Where(p => p.RoomTypeTitle == obj.RoomTypeTitle && p.HotelCode == obj.HotelCode).Count() != 0)
                    {
                        if (list.Where(p => p.RoomTypeTitle == obj.RoomTypeTitle && p.HotelCode == obj.HotelCode).First().Id != obj.Id)
                        {
                            return Constants.ERROR2;
                        }
                    }
                    // First throws InvalidOperationException when no type of this hotel has
                    // obj.Id, which the catch below turns into a plain Exception; when a match
                    // exists the comparison is always true, so the update runs.
                    if (list.Where(p=>p.Id==obj.Id).First().Id==obj.Id)
                    {
                        flag = BusinessFacade.RRoomTypeBusiness.UpdateRRoomType(obj);
                    }                  
                }
                else
                {
                    //添加的时候
                    List<TRRoomType> roomTypeList = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeTitle = obj.RoomTypeTitle, HotelCode = obj.HotelCode });
                    // New types are checked against the store by title and hotel rather than
                    // against the preloaded list; any hit returns ERROR2 without saving.
                    if (roomTypeList.Count > 0)
                    {
                        return Constants.ERROR2;
                    }
                    flag = BusinessFacade.RRoomTypeBusiness.SaveRRoomType(obj);
                }
                // The change log is attempted only after a successful save or update; it needs the
                // hotel's QlyHotelCode, read with First, which throws if SearchHHotel returns no
                // row.
                if (flag)
                {
                    /**** 记下修改日志 *****/
                    string qlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
                    // An empty QlyHotelCode skips the log entry, and the method still returns
                    // SUCCESS.
                    if (!string.IsNullOrEmpty(qlyHotelCode))
                    {
                        THXmlUpdown xmlDownModel = new THXmlUpdown
                        {
                            Hotelcode = hotelCode,
                            QlyHotelcode = qlyHotelCode
                        };
                        // Updates pass "3" and the room type's Id to SaveHXmlUpdown, adds pass "1"
                        // and an empty id; the other three arguments are empty in both cases.
                        if (isUpdate)
                        {
                            SaveHXmlUpdown(xmlDownModel, BusinessType.RRoomType, "3", obj.Id.ToString(), String.Empty, String.Empty, String.Empty);

                        }
                        else
                        {
                            SaveHXmlUpdown(xmlDownModel, BusinessType.RRoomType, "1", String.Empty, String.Empty, String.Empty, String.Empty);
                        }
                    }
                    /***********写入修改日志完成 ****************/
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception e)
            {
                // Rethrowing a new Exception keeps only the message: the original exception type,
                // inner exception and stack trace do not reach the caller. Every catch block in
                // this file does the same.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="uLeaseManger"></param>
        /// <returns></returns>
        public List<TULeaseManger> SearchULeaseManger(TULeaseManger uLeaseManger)
        {
            try
            {
                //业务逻辑处理
                string hotelCode = User.GetUser().HotelCode;
                // The request handed to the business search always carries the current user's
                // hotel code, whatever the caller set.
                uLeaseManger.HotelCode = hotelCode;
                return BusinessFacade.ULeaseMangerBusiness.SearchULeaseManger(uLeaseManger);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="uLeaseManger"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryULeaseManger(TULeaseManger uLeaseManger)
        {
            try
            {
                //业务逻辑处理
                string hotelCode = User.GetUser().HotelCode;
                uLeaseManger.HotelCode = hotelCode;
                // Same hotel scoping as SearchULeaseManger, but the rows come back as Hashtables
                // from QueryULeaseManger.
                return BusinessFacade.ULeaseMangerBusiness.QueryULeaseManger(uLeaseManger);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="uLeaseManger"></param>
        /// <returns></returns>
        public string DeleteULeaseManger(TULeaseManger uLeaseManger)
        {
            try
            {
                //业务逻辑处理
                string hotelCode = User.GetUser().HotelCode;
                uLeaseManger.HotelCode = hotelCode;

                // No existence or reference check is made here; the business call's boolean alone
                // chooses SUCCESS or ERROR0.
                bool flag = BusinessFacade.ULeaseMangerBusiness.DeleteULeaseManger(uLeaseManger);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 更改
        /// </summary>
        /// <param name="uLeaseManger"></param>
        /// <returns></returns>
        public string UpdateULeaseManger(TULeaseManger uLeaseManger)
        {
            try
            {
                //业务逻辑处理
                string hotelCode = User.GetUser().HotelCode;
                uLeaseManger.HotelCode = hotelCode;
                // The same object that is about to be written is used as the search filter; any
                // match returns ERROR2 and nothing is updated.
                List<TULeaseManger> list = BusinessFacade.ULeaseMangerBusiness.SearchULeaseManger(uLeaseManger);
                if (list.Count > 0)
                {    //failed
                    return Constants.ERROR2;
                }
                bool success = BusinessFacade.ULeaseMangerBusiness.UpdateULeaseManger(uLeaseManger);
                if (success)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 添加记录
        /// </summary>
        /// <param name="uLeaseManger"></param>
        /// <returns></returns>
        public string SaveULeaseManger(TULeaseManger uLeaseManger)
        {
            try
            {
                //业务逻辑处理
                string hotelCode = User.GetUser().HotelCode;
                uLeaseManger.HotelCode = hotelCode;
                // Any record found with this object as filter returns ERROR2 before
                // SaveULeaseManger is called.
                List<TULeaseManger> list = BusinessFacade.ULeaseMangerBusiness.SearchULeaseManger(uLeaseManger);
                if (list.Count > 0)
                {//failed
                    return Constants.ERROR2;
                }
                bool success = BusinessFacade.ULeaseMangerBusiness.SaveULeaseManger(uLeaseManger);
                if (success)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 添加或修改
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string UpdateorAddULeaseManger(TULeaseManger obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                bool flag = false;
                // A non-null Id updates and a null Id adds; both branches first run
                // QueryULeaseManger with the object as filter and return ERROR2 on any row.
                if (obj.Id != null)
                {
                    //添加前判断类型名称是否存在  修改
                    IList<Hashtable> list = BusinessFacade.ULeaseMangerBusiness.QueryULeaseManger(obj);
                    // Only the update branch allows a null result from QueryULeaseManger; the add
                    // branch reads Count directly.
                    if (list != null && list.Count > 0)
                    {
                        return Constants.ERROR2;
                    }
                    flag = BusinessFacade.ULeaseMangerBusiness.UpdateULeaseManger(obj);
                }
                else
                {
                    //添加前判断类型名称是否存在 添加

                    IList<Hashtable> list = BusinessFacade.ULeaseMangerBusiness.QueryULeaseManger(obj);
                    if (list.Count > 0)
                    {
                        return Constants.ERROR2;
                    }
                    flag = BusinessFacade.ULeaseMangerBusiness.SaveULeaseManger(obj);
                }
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        #region 房型 RHourRoom
        /// <summary>
        /// 添加房型信息
        /// </summary>
        /// <param name="trHourRoom"></param>
        /// <returns></returns>
        public string SaveRHourRoom(TRHourRoom trHourRoom)
        {
            //业务逻辑处理
            //解决房型重复问题
            string hotelCode = User.GetUser().HotelCode;
            // There is no try/catch from here on, so business-layer exceptions reach the caller
            // unchanged. HotelCode is overwritten before QueryRHourRoom, so the duplicate check
            // and the save both use the current user's hotel.
            trHourRoom.HotelCode = hotelCode;
            List<TRHourRoom> list1     = BusinessFacade.RHourRoomBusiness.QueryRHourRoom(trHourRoom);
            // Zero matches leads to the save; one or more returns ERROR2 without writing.
            if (list1.Count <= 0)
            {
                bool flag = BusinessFacade.RHourRoomBusiness.SaveRHourRoom(trHourRoom);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
                return Constants.ERROR2;
        }

        /// <summary>
        /// 查询钟点房
        /// </summary>
        /// <param name="trHourRoom"></param>
        /// <returns></returns>
        public List<TRHourRoom> SearchRHourRoom(TRHourRoom trHourRoom)
        {
            // Unlike the write methods, a HotelCode set by the caller is kept and only a blank or
            // whitespace one is defaulted, so this search can read another hotel's hour rooms.
            string hotelCode = User.GetUser().HotelCode;
            //为空时设为本店酒店代码
            if (string.IsNullOrWhiteSpace(trHourRoom.HotelCode))
            {
                trHourRoom.HotelCode = hotelCode;
            }

            List<TRHourRoom> allList = BusinessFacade.RHourRoomBusiness.SearchRHourRoom(trHourRoom);

            List<TRHourRoom> returnList = new List<TRHourRoom>();
            // The window filter applies only when the request's LimitLogo is "1"; any other value,
            // null included, returns the business list unfiltered.
            if (trHourRoom.LimitLogo == "1")//如果筛选限时餐厅
            {
                foreach (var roomHour in allList)
                {
                    // Rows that are not limited, and limited rows missing a start or end time, are
                    // always kept; only limited rows with both times are tested against the clock.
                    if (roomHour.LimitLogo == "1")//如果餐厅是限时餐厅
                    {
                        if (roomHour.StartTime != null && roomHour.EndTime != null)//判断是否为空
                        {
                            // Start, end and now are reduced to hour and minute on one fixed base
                            // date so that only the time of day is compared; seconds are dropped,
                            // so 14:00:59 counts as 14:00.
                            DateTime startTime= Convert.ToDateTime("1900-01-01").AddHours(roomHour.StartTime.Value.Hour).AddMinutes(roomHour.StartTime.Value.Minute);


                            DateTime endTime = Convert.ToDateTime("1900-01-01").AddHours(roomHour.EndTime.Value.Hour).AddMinutes(roomHour.EndTime.Value.Minute);

                            DateTime nowTime = Convert.ToDateTime("1900-01-01").AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute);
                            // An end not before the start is a same-day range with both ends
                            // included. Example: 11:00–14:00 keeps the row from 11:00 through
                            // 14:00 and drops it at 14:01; a start equal to the end keeps it for
                            // that single minute.
                            if (endTime >= startTime)
                            {
                                if (nowTime >= startTime && nowTime <= endTime)
                                {
                                    returnList.Add(roomHour);
                                }
                            }
                            else
                            {
                                // An end before the start means the window runs past midnight;
                                // since end < start, the test reduces to now >= start or now <=
                                // end. Example: 22:00–02:00 keeps the row at 23:30 and at 01:00
                                // but not at 12:00.
                                if (nowTime >= startTime && nowTime > endTime || nowTime < startTime && nowTime <= endTime)
                                {
                                    returnList.Add(roomHour);
                                }
                            }



                        }
                        else
                        {
                            returnList.Add(roomHour);
                        }

                    }
                    else
                    {
                        returnList.Add(roomHour);
                    }
                }
            }
            else
            {
                // This branch returns the very list object the business layer produced, not a
                // copy.
                returnList = allList;
            }

            return returnList;

        }


        /// <summary>
        /// 查询钟点房
        /// </summary>
        /// <param name="trHourRoom"></param>
        /// <returns></returns>
        public List<TRHourRoom> LS_SearchRHourRoom(TRHourRoom trHourRoom)
        {
            // The request goes to the business search unchanged: User.GetUser is not called and no
            // HotelCode default is applied.
            List<TRHourRoom> allList = BusinessFacade.RHourRoomBusiness.SearchRHourRoom(trHourRoom);

            List<TRHourRoom> returnList = new List<TRHourRoom>();
            // Same limited-window filter as SearchRHourRoom, keyed on the request's LimitLogo.
            if (trHourRoom.LimitLogo == "1")//如果筛选限时餐厅
            {
                foreach (var roomHour in allList)
                {
                    if (roomHour.LimitLogo == "1")//如果餐厅是限时餐厅
                    {
                        if (roomHour.StartTime != null && roomHour.EndTime != null)//判断是否为空
                        {
                            DateTime startTime = Convert.ToDateTime("1900-01-01").AddHours(roomHour.StartTime.Value.Hour).AddMinutes(roomHour.StartTime.Value.Minute);


                            DateTime endTime = Convert.ToDateTime("1900-01-01").AddHours(roomHour.EndTime.Value.Hour).AddMinutes(roomHour.EndTime.Value.Minute);

                            DateTime nowTime = Convert.ToDateTime("1900-01-01").AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute);
                            if (endTime >= startTime)
                            {
                                if (nowTime >= startTime && nowTime <= endTime)
                                {
                                    returnList.Add(roomHour);
                                }
                            }
                            else
                            {
                                // Overnight window, as in SearchRHourRoom: kept when now >= start
                                // or now <= end.
                                if (nowTime >= startTime && nowTime > endTime || nowTime < startTime && nowTime <= endTime)
                                {
                                    returnList.Add(roomHour);
                                }
                            }
                        }
                        else
                        {
                            returnList.Add(roomHour);
                        }

                    }
                    else
                    {
                        returnList.Add(roomHour);
                    }
                }
            }
            else
            {
                returnList = allList;
            }

            return returnList;
        }


        /// <summary>
        /// 修改钟点房
        /// </summary>
        /// <param name="trHourRoom"></param>
        /// <returns></returns>
        public string UpdateRHourRoom(TRHourRoom trHourRoom)
        {
            string hotelCode = User.GetUser().HotelCode;
            // HotelCode is forced to the current user's hotel, then QueryRHourRoom runs with the
            // updated object as filter.
            trHourRoom.HotelCode = hotelCode;
            //解决房型重复问题
            List<TRHourRoom> list1 = BusinessFacade.RHourRoomBusiness.QueryRHourRoom(trHourRoom);
            // The update goes ahead only when that query finds nothing; any match returns ERROR2.
            if (list1.Count <= 0)
            {

                bool flag = BusinessFacade.RHourRoomBusiness.UpdateRHourRoom(trHourRoom);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            return Constants.ERROR2;
        }
        /// <summary>
        /// 删除钟点房，被预订、订单、历史订单或团队引用时不允许删除
        /// </summary>
        /// <param name="trHourRoom"></param>
        /// <returns></returns>
        public string DeleteRHourRoom(TRHourRoom trHourRoom)
        {
            string hotelCode = User.GetUser().HotelCode;
            trHourRoom.HotelCode = hotelCode;
            // The row must first be found with the hotel forced to the current user's; no match
            // returns ERROR3 before any reference check.
            List<TRHourRoom> list = BusinessFacade.RHourRoomBusiness.SearchRHourRoom(trHourRoom);

            if (list.Count <= 0)
            {
                return Constants.ERROR3;
            }

            #region 检查数据是否存在引用
            // Reservations, history orders and teams are loaded for the whole hotel and filtered
            // in memory by Standard, while orders are filtered by Standard in the query itself;
            // all four compare against the ZCode in the request, not on the row found above.
            IEnumerable<TUReserve> reserveList = BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve
            {
                Hotelcode = hotelCode
            }).Where(x => x.Standard == trHourRoom.ZCode);
            List<TUOrder> orderList = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder
            {
                Standard = trHourRoom.ZCode,
                Hotelcode = hotelCode
            });
            IEnumerable<TUHistoryOrder> historyOrderList = BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder
            {
                Hotelcode = hotelCode
            }).Where(x => x.Standard == trHourRoom.ZCode);
            IEnumerable<TUTeam> teamList = BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam
            {
                Hotelcode = hotelCode
            }).Where(x => x.Standard == trHourRoom.ZCode);

            //查询表中是否存在数据  存在则不允许删除该项
            if (reserveList.Count() != 0 || orderList.Count() != 0
                || historyOrderList.Count() != 0 || teamList.Count() != 0)
            {
                // A reference in any of the four sources returns ERROR2 and leaves the hour room
                // in place.
                return Constants.ERROR2;
            }
            #endregion
            // Reached only when the row exists and nothing references its code; the delete's
            // boolean picks SUCCESS or ERROR0.
            bool flag = BusinessFacade.RHourRoomBusiness.DeleteRHourRoom(trHourRoom);
            if (flag)
            {
                return Constants.SUCCESS;
            }
            else
            {
                return Constants.ERROR0;
            }
        }

        #endregion
        #region 房型价格 RHourRoomPrice

        /// <summary>
        /// 添加房型价格信息
        /// </summary>
        /// <param name="trHourRoomPrices"></param>
        /// <returns></returns>
        public string SaveRHourRoomPrice(List<TRHourRoomPrice> trHourRoomPrices)
        {
            string hotelCode = User.GetUser().HotelCode;
            // Prices are handled in two passes over the same list. This first pass stamps hotel
            // and LastModTime on every item and returns ERROR2 if any new item (null Id) already
            // matches a stored price, so such a batch writes nothing.
            foreach (TRHourRoomPrice tmodel in trHourRoomPrices)
            {
                tmodel.HotelCode = hotelCode;
                tmodel.LastModTime = DateTime.Now;
                if (tmodel.Id == null && BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(tmodel).Count > 0)
                {
                    return Constants.ERROR2;
                }
            }
            // The second pass writes item by item. A failed save or update returns ERROR0 at once,
            // after earlier items have already been written successfully; an empty list skips both
            // loops and returns SUCCESS.
            foreach (TRHourRoomPrice tmodel in trHourRoomPrices)
            {
                tmodel.HotelCode = hotelCode;
                // LastModTime is set again, so the value written is the time of this pass rather
                // than of the first.
                tmodel.LastModTime = DateTime.Now;
                if (tmodel.Id == null)
                {
                    //判断同样的数据是否存在
                    List<TRHourRoomPrice> list = BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(tmodel);
                    // The duplicate check is repeated just before each save, so a match that
                    // appears after the first pass still ends the batch with ERROR2, with earlier
                    // items already written.
                    if (list.Count <= 0)
                    {
                        if (!BusinessFacade.RHourRoomPriceBusiness.SaveRHourRoomPrice(tmodel))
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
                    // Items with an Id are updated only when exactly one price with that Id exists
                    // in the current hotel; zero or several matches skip the item without changing
                    // the result.
                    List<TRHourRoomPrice> plist = BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(new TRHourRoomPrice { Id = tmodel.Id, HotelCode = hotelCode });
                    if (plist.Count == 1)
                    {
                        if (!BusinessFacade.RHourRoomPriceBusiness.UpdateRHourRoomPrice(tmodel))
                        {
                            return Constants.ERROR0;
                        }
                    }
                }
            }


            return Constants.SUCCESS;
        }

        /// <summary>
        /// 查询钟点房价格
        /// </summary>
        /// <param name="rHourRoomPrice"></param>
        /// <returns></returns>
        public List<TRHourRoomPrice> SearchRHourRoomPrice(TRHourRoomPrice rHourRoomPrice)
        {
            string hotelCode = User.GetUser().HotelCode;

            // The hotel is always the current user's; the business list is returned as is, null
            // included.
            rHourRoomPrice.HotelCode = hotelCode;

            List<TRHourRoomPrice> list = BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(rHourRoomPrice);

            if (list != null)
            {
                return list;
            }

            return null;
        }


        /// <summary>
        /// 删除房间价格
        /// </summary>
        /// <returns></returns>
        public string DeleteRHourRoomPrice(TRHourRoomPrice rHourRoomPrice)
        {
            string hotelCode = User.GetUser().HotelCode;

            rHourRoomPrice.HotelCode = hotelCode;
            // The delete runs only when the filter finds at least one price in the current hotel;
            // none returns ERROR3.
            List<TRHourRoomPrice> list = BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(rHourRoomPrice);
            if (list.Count > 0)
            {
                bool flag = BusinessFacade.RHourRoomPriceBusiness.DeleteRHourRoomPrice(rHourRoomPrice);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            return Constants.ERROR3;
        }
        #endregion

        #region 包房 RSpecialRoom
        /// <summary>
        /// 查询包房
        /// </summary>
        /// <param name="rSpecialRoom"></param>
        /// <returns></returns>
        public List<TRSpecialRoom> SearchRSpecialRoom(TRSpecialRoom rSpecialRoom)
        {
            string hotelCode = User.GetUser().HotelCode;
            // A fresh filter carrying only PlanCode and the hotel code goes to the business
            // search, so other request fields, LimitLogo included, do not narrow the query;
            // LimitLogo only drives the in-memory filter below.
            TRSpecialRoom tmodel = new TRSpecialRoom { PlanCode = rSpecialRoom.PlanCode };
            //为空时设为本店酒店代码
            if (string.IsNullOrWhiteSpace(rSpecialRoom.HotelCode))
            {
                // A blank request HotelCode is replaced on both the request and the filter; a set
                // one is copied to the filter unchanged, so another hotel's special rooms can be
                // read.
                rSpecialRoom.HotelCode = hotelCode;
                tmodel.HotelCode = hotelCode;
            }
            else
            {
                tmodel.HotelCode = rSpecialRoom.HotelCode;
            }
            List<TRSpecialRoom> allList = BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(tmodel);

            List<TRSpecialRoom> returnList = new List<TRSpecialRoom>();
            // Same limited-window filter as SearchRHourRoom: non-limited rows and rows without
            // both times are kept, and limited rows only while the current minute lies in their
            // window, overnight windows included.
            if (rSpecialRoom.LimitLogo == "1")//如果筛选限时餐厅
            {
                foreach (var roomHour in allList)
                {
                    if (roomHour.LimitLogo == "1")//如果餐厅是限时餐厅
                    {
                        if (roomHour.StartTime != null && roomHour.EndTime != null)//判断是否为空
                        {
                            DateTime startTime = Convert.ToDateTime("1900-01-01").AddHours(roomHour.StartTime.Value.Hour).AddMinutes(roomHour.StartTime.Value.Minute);


                            DateTime endTime = Convert.ToDateTime("1900-01-01").AddHours(roomHour.EndTime.Value.Hour).AddMinutes(roomHour.EndTime.Value.Minute);

                            DateTime nowTime = Convert.ToDateTime("1900-01-01").AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute);
                            if (endTime >= startTime)
                            {
                                if (nowTime >= startTime && nowTime <= endTime)
                                {
                                    returnList.Add(roomHour);
                                }
                            }
                            else
                            {
                                if (nowTime >= startTime && nowTime > endTime || nowTime < startTime && nowTime <= endTime)
                                {
                                    returnList.Add(roomHour);
                                }
                            }



                        }
                        else
                        {
                            returnList.Add(roomHour);
                        }

                    }
                    else
                    {
                        returnList.Add(roomHour);
                    }
                }
            }
            else
            {
                returnList = allList;
            }

            return returnList;
        }

        /// <summary>
        /// 查询包房
        /// </summary>
        /// <param name="rSpecialRoom"></param>
        /// <returns></returns>
        public List<TRSpecialRoom> LS_SearchRSpecialRoom(TRSpecialRoom rSpecialRoom)
        {
            // An empty filter is passed, so neither the request's hotel code nor its PlanCode
            // reaches the business search; of the request, only LimitLogo is used, for the window
            // filter.
            TRSpecialRoom tmodel = new TRSpecialRoom();
            List<TRSpecialRoom> allList = BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(tmodel);

            List<TRSpecialRoom> returnList = new List<TRSpecialRoom>();
            if (rSpecialRoom.LimitLogo == "1")//如果筛选限时餐厅
            {
                foreach (var roomHour in allList)
                {
                    if (roomHour.LimitLogo == "1")//如果餐厅是限时餐厅
                    {
                        if (roomHour.StartTime != null && roomHour.EndTime != null)//判断是否为空
                        {
                            DateTime startTime = Convert.ToDateTime("1900-01-01").AddHours(roomHour.StartTime.Value.Hour).AddMinutes(roomHour.StartTime.Value.Minute);


                            DateTime endTime = Convert.ToDateTime("1900-01-01").AddHours(roomHour.EndTime.Value.Hour).AddMinutes(roomHour.EndTime.Value.Minute);

                            DateTime nowTime = Convert.ToDateTime("1900-01-01").AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute);
                            // Same-day and overnight window tests as in SearchRHourRoom.
                            if (endTime >= startTime)
                            {
                                if (nowTime >= startTime && nowTime <= endTime)
                                {
                                    returnList.Add(roomHour);
                                }
                            }
                            else
                            {
                                if (nowTime >= startTime && nowTime > endTime || nowTime < startTime && nowTime <= endTime)
                                {
                                    returnList.Add(roomHour);
                                }
                            }



                        }
                        else
                        {
                            returnList.Add(roomHour);
                        }

                    }
                    else
                    {
                        returnList.Add(roomHour);
                    }
                }
            }
            else
            {
                // Without LimitLogo "1" the business list is returned unfiltered.
                returnList = allList;
            }

            return returnList;
        }

        #endregion
    }
}
