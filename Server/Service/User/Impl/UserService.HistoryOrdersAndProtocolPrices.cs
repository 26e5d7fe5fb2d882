/*
 * Serves history-order searches, CRUD for protocol room prices, and writes the operation log
 * entries that record reservations, check-ins and order changes. Most public methods overwrite the
 * hotel code on the incoming entity with the session user's hotel. They read it from GetUser()
 * without a null check, so they need a logged-in session, while the LS_/Ls_ variants pass the
 * caller's filter through untouched. The three private log helpers all build a TUCheckInLog, take
 * the creator and IP from the user or a fallback, and set Bigbusinesstype to the first two
 * characters of the business type code. They differ in failure handling: SaveCheckIn returns false
 * on any error, while the other two rethrow with a prefixed message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Transactions;
using MELREVIO.Server.Business.Message.Impl;
using MELREVIO.Server.Business.User.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Log;
using MELREVIO.Server.Models.Message;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Statement;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Common.KingDee;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService, IUReserveService, IUReserveRoomService, IUOrderService, IUOrderRelaService, IUUserService, IURoomPriceService, IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService, IUTeamService, IUMaleModelService, IUProjectRelaService, IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService, IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService, IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService, IUNoteBookService
    {
        #region IUHistoryOrderService 成员

        /// <summary>
        /// 搜索历史订单
        /// </summary>
        /// <param name="uHistoryOrder">订单实体</param>
        /// <returns></returns>
        public List<TUHistoryOrder> SearchUHistoryOrder(TUHistoryOrder uHistoryOrder)
        {
            // The caller's Hotelcode is always replaced, so a search can only ever see the session
            // hotel.
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            uHistoryOrder.Hotelcode = hotelCode;
            return BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(uHistoryOrder);
        }

        /// <summary>
        /// The returned page holds the same pageUtil instance the caller passed, next to the list
        /// from the paged search.
        /// </summary>
        public Page<TUHistoryOrder> SearchUHistoryOrderByPage(TUHistoryOrder uHistoryOrder, PageUtil pageUtil)
        {
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            var page = new Page<TUHistoryOrder>();
            uHistoryOrder.Hotelcode = hotelCode;
            var list = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrderByPage(uHistoryOrder, pageUtil);
            page.List = list;
            page.pageUtil = pageUtil;
            return page;
        }
       
        /// <summary>
        /// Builds a flat string dictionary describing one history order (room, room type, price,
        /// total consumption, dates and customer name) for display. If the search finds nothing it
        /// returns an empty dictionary.
        /// </summary>
        public Dictionary<string,string> SearchUHistoryOrderDic(TUHistoryOrder uHistoryOrder)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            uHistoryOrder.Hotelcode = hotelCode;
            // The last element of the search result is used, so which order is chosen depends on
            // the order the business layer returns rows in. An empty result gives null and skips
            // everything below.
            var list = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(uHistoryOrder).LastOrDefault();

            if (list!=null)
            {
                //获取房型
                var roomtype = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType
                {
                    HotelCode = list.Hotelcode,
                    RoomTypeCode = list.Roomtypecode
                }).FirstOrDefault();
                // 获取酒店账户
                var haccount =
                    BusinessDataAccessFacade.DataAccessFacade.HAccountsDao.SelectHAccountsYuee(
                        new THAccounts {No = list.CheckInno}).FirstOrDefault();
                // The room type title becomes an empty string when no matching room type exists or
                // when its title is null.
                string roomNo = list.Roomno, roomTypeTitle = roomtype == null ? "" : (roomtype.RoomTypeTitle ?? "");

                // A missing price is reported as "0".
                decimal price = list.Price ?? 0;
                DateTime? checkIn = list.CheckIntime, checkOut = list.OutTime;
                string protocolType = list.MarketType;
                // Consumption stays 0 when no account row exists for the check-in number, so the
                // dictionary then shows "0" rather than an empty string.
                float? zxf = 0;
                if (haccount != null)
                {
                    // Convert.ToSingle turns a null column value into 0, so a missing component
                    // adds nothing to the total.
                    float? cy = Convert.ToSingle(haccount["cy"]);
                    float? sp = Convert.ToSingle(haccount["sp"]);
                    float? ff = Convert.ToSingle(haccount["ff"]);
                    float? tempSP = cy + sp;
                    float? tempFF = tempSP + ff;
                    // The three components are summed and then rounded to two decimals. For
                    // example, cy 100.5 plus sp 20.25 plus ff 3.333 gives 124.083, which is stored
                    // as 124.08.
                    zxf = (float)Math.Round(tempFF ?? 0,2);
                }

                string unitName;
                               
                // MarketType decides where the customer name comes from: the protocol unit
                // archive, the intermediary table, or nowhere (an empty name).
                switch (protocolType)
                {
                        // 单位
                    case "单位":
                        {
                            // The entity starts as an empty object, so when UnitAccNo is blank no
                            // lookup runs and the empty entity's Name is used.
                            var unit = new TUProtocolUnit();
                            if (!String.IsNullOrWhiteSpace(list.UnitAccNo))
                            {
                                unit = BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(
                                    new TUProtocolUnit
                                    {
                                        HotelCode = hotelCode,
                                        ArchivesNo = list.UnitAccNo
                                    }).FirstOrDefault();
                            }
                      
                            // A lookup that finds nothing yields null, and that is mapped to an
                            // empty string here.
                            unitName = unit == null ? "" : unit.Name;
                            break;
                        }
                    // 中介
                    case "中介":
                        {
                            // As with units, a blank MediCode skips the lookup and leaves the
                            // empty entity's MediName in place.
                            var medi = new TUMedi();
                            if (!String.IsNullOrWhiteSpace(list.MediCode))
                            {
                                medi = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(
                                    new TUMedi { MediCode = list.MediCode, HotelCode = hotelCode }).FirstOrDefault();
                            }
                       
                            unitName = medi == null ? "" : medi.MediName;
                            break;
                        }
                    default:
                        unitName = "";
                        break;
                }

                // Callers read these entries by their exact key strings, so the keys must stay
                // spelled exactly as written.
                dic.Add("RommNo", roomNo);
                dic.Add("RoomTypeTitle", roomTypeTitle);
                dic.Add("Price", price.ToString());
                dic.Add("Zxf", zxf==null?"":zxf.ToString());
                // Dates are formatted with the server's current culture. A null date becomes an
                // empty string.
                dic.Add("CheckIn", checkIn==null?"":checkIn.ToString());
                dic.Add("CheckOut", checkOut == null ? "" : checkOut.ToString());
                dic.Add("Name", unitName);
                // MarketType is added as is, so the value can be null when the order has no market
                // type.
                dic.Add("MarketType", protocolType);
                
            }
            return dic;

        }


        /// <summary>
        /// 搜索历史订单
        /// </summary>
        /// <param name="uHistoryOrder">订单实体</param>
        /// <returns></returns>
        public List<TUHistoryOrderByPhone> SearchUHistoryOrderByPhone(TUHistoryOrderByPhone uHistoryOrder)
        {
            // Unlike the other searches, this one fills in the session hotel only when the caller
            // left Hotelcode blank, so an explicit hotel code is honoured.
            if (string.IsNullOrWhiteSpace(uHistoryOrder.Hotelcode))
            {
                var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                uHistoryOrder.Hotelcode = hotelCode;
            }
            return BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrderByPhone(uHistoryOrder);
        }

        /// <summary>
        /// 查询历史订单
        /// </summary>
        /// <param name="uHistoryOrder"></param>
        /// <returns></returns>
        public List<TUHistoryOrder> LS_SearchUHistoryOrder(TUHistoryOrder uHistoryOrder)
        {
            // The entity is passed through unchanged with no session hotel applied, so the caller
            // decides the hotel filter (or none).
            return BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(uHistoryOrder);
        }

        /// <summary>
        /// 搜索历史订单分页显示
        /// </summary>
        /// <param name="uHistoryOrder">历史订单实体</param>
        /// <param name="pageUtil">分页显示参数</param>
        /// <returns></returns>
        public Page<TUHistoryOrder> Ls_SearchUHistoryOrderByPage(TUHistoryOrder uHistoryOrder, PageUtil pageUtil)
        {
            // This is the paged counterpart of LS_SearchUHistoryOrder and likewise applies no
            // session hotel code.
            var page = new Page<TUHistoryOrder>();
            var list = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrderByPage(uHistoryOrder, pageUtil);
            page.List = list;
            page.pageUtil = pageUtil;
            return page;
        }

        #endregion

        #region IUProtocolPriceService 成员

        /// <summary>
        /// 搜索协议房价
        /// </summary>
        /// <param name="uProtocolPrice">协议房价实体</param>
        /// <returns></returns>
        public List<TUProtocolPrice> SearchUProtocolPrice(TUProtocolPrice uProtocolPrice)
        {
            try
            {
                var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                // The session hotel overrides whatever hotel the caller set, which confines the
                // lookup to the logged-in hotel.
                uProtocolPrice.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UProtocolPriceBusiness.SearchUProtocolPrice(uProtocolPrice);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 动态查询协议房价表信息
        /// </summary>
        /// <param name="uProtocolPrice">协议房价表实体</param>
        /// <returns></returns>
        public System.Collections.Generic.IList<System.Collections.Hashtable> QueryUProtocolPrice(TUProtocolPrice uProtocolPrice)
        {
            try
            {
                var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                // Same hotel override as the search above, but the rows come back as Hashtables
                // rather than typed entities.
                uProtocolPrice.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UProtocolPriceBusiness.QueryUProtocolPrice(uProtocolPrice);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 删除协议房价
        /// </summary>
        /// <param name="uProtocolPrice">协议房价实体</param>
        /// <returns>成功或者失败</returns>
        public string DeleteUProtocolPrice(TUProtocolPrice uProtocolPrice)
        {
            try
            {
                var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                // Setting the session hotel here confines the delete to the logged-in hotel's
                // rows, as far as the business layer filters on HotelCode.
                uProtocolPrice.HotelCode = hotelCode;

                var suc = BusinessDataAccessFacade.BusinessFacade.UProtocolPriceBusiness.DeleteUProtocolPrice(uProtocolPrice);
                // The boolean result is turned into the shared status strings, Constants.SUCCESS
                // or Constants.ERROR0, which callers compare against.
                if (suc)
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
        /// 更新协议房价
        /// </summary>
        /// <param name="uProtocolPrice">协议房价实体</param>
        /// <returns>成功或者失败</returns>
        public bool UpdateUProtocolPrice(TUProtocolPrice uProtocolPrice)
        {
            try
            {
                var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                // The session hotel is forced onto the entity before the update, so a price row
                // cannot be moved to another hotel through this call.
                uProtocolPrice.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UProtocolPriceBusiness.UpdateUProtocolPrice(uProtocolPrice);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 保存协议房价
        /// </summary>
        /// <param name="uProtocolPrice">协议房价实体</param>
        /// <returns>成功或者失败</returns>
        public bool SaveUProtocolPrice(TUProtocolPrice uProtocolPrice)
        {
            try
            {
                var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                // A new price row is always saved under the session hotel, whatever hotel the
                // caller set.
                uProtocolPrice.HotelCode = hotelCode;

                return BusinessDataAccessFacade.BusinessFacade.UProtocolPriceBusiness.SaveUProtocolPrice(uProtocolPrice);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 从设置单位弹出界面修改时候调用该方法(会和界面传过来的协议价格全部修改)
        /// </summary>
        /// <param name="obj">协议价格</param>
        /// <returns></returns>
        public string UpdateorAddUProtocolPrice(TUProtocolPrice obj)
        {
            try
            {
                // The hotel code and modification time are overwritten before either path runs, so
                // both inserts and updates carry them.
                var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                obj.LastModTime = DateTime.Now;             

                var tempSuc = false;
                // The probe entity holds only the Id and hotel, so the existence check ignores
                // every other field of obj.
                var tempPrice = new TUProtocolPrice { Id = obj.Id, HotelCode = hotelCode };

                // This is an upsert. Without an Id the row is always inserted. With an Id it is
                // updated only if that Id exists in this hotel, otherwise it is inserted. For
                // example, Id 5 belonging to another hotel finds no row here and is saved as new.
                if (obj.Id != null)
                {
                    var tempLpriceList = BusinessDataAccessFacade.BusinessFacade.UProtocolPriceBusiness.SearchUProtocolPrice(tempPrice);
                    if (tempLpriceList != null && tempLpriceList.Count > 0)
                    {
                        tempSuc = BusinessDataAccessFacade.BusinessFacade.UProtocolPriceBusiness.UpdateUProtocolPrice(obj);
                    }
                    else
                    {
                        tempSuc = BusinessDataAccessFacade.BusinessFacade.UProtocolPriceBusiness.SaveUProtocolPrice(obj);
                    }
                }
                else
                {
                    tempSuc = BusinessDataAccessFacade.BusinessFacade.UProtocolPriceBusiness.SaveUProtocolPrice(obj);
                }

                // The outcome is mapped to the same status strings that DeleteUProtocolPrice
                // returns.
                if (tempSuc)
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

        #endregion

        #region 辅助方法
        /// <summary>
        /// 预订保存日志
        /// </summary>
        /// <param name="uReserve"></param>
        /// <returns></returns>
        private bool SaveReserveLog(TUReserve uReserve, THUser thuser = null)
        {
            var suc = false;
            try
            {
                var uchecklog = new TUCheckInLog();
                uchecklog.OrderNo = uReserve.OrderNo;
                // This placeholder is always replaced. If there is no thuser and no session, user
                // ends up null and the fallback branch below runs.
                var user = new THUser();
                if (thuser != null)
                {
                    user = thuser;
                }
                else
                {
                    user = MELREVIO.Server.Service.Common.User.GetUser();
                }
                // The reservation's own hotel code wins. The user's hotel only fills it in when
                // blank, and with no user a blank code stays blank.
                var hotelcode = uReserve.Hotelcode;
                if (user != null)
                {
                    if (string.IsNullOrWhiteSpace(hotelcode))
                    {
                        hotelcode = user.HotelCode;
                    }
                    uchecklog.Creater = user.Name;
                    uchecklog.Ip = user.Ip;
                }
                else
                {
                    // Calls made without a user are recorded under a system creator name and the
                    // loopback IP.
                    uchecklog.Creater = "system";
                    uchecklog.Ip = "127.0.0.1";
                }


                uchecklog.CreateTime = DateTime.Now;
                uchecklog.Name = uReserve.Name;
                var businesstype = string.Empty;
                uchecklog.HotelCode = hotelcode;
                // Only states "0", "1" and "2" set a business type. Any other state leaves it
                // empty, and the Substring at the end then throws, which surfaces as the wrapped
                // exception below.
                switch (uReserve.State)
                {
                    case "0":
                        businesstype = Logtype.GetBusinesstype("预订日志", "预订");
                        break;
                    case "1":
                        businesstype = Logtype.GetBusinesstype("预订日志", "取消预订");
                        break;
                    case "2":
                        businesstype = Logtype.GetBusinesstype("预订日志", "修改预订");
                        break;
                }
                // "1" and "2" get their own labels. Every other value, including null, is labelled
                // as the special-room kind.
                var standardtypestring = uReserve.StandardType == "1" ? "全天房" :
                    uReserve.StandardType == "2" ? "钟点房" : "特殊房";
                uchecklog.BusinessType = businesstype;
                var standardinfo = string.Empty;
                // Each lookup uses First(), so a standard code missing from its table throws and
                // no log is saved. Types other than "1", "2" and "3" leave the standard name
                // empty.
                switch (uReserve.StandardType)
                {
                    case "1":
                        standardinfo = BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard
                        {
                            StandardCode = uReserve.Standard,
                            HotelCode = hotelcode
                        }).First().StandardName;
                        break;
                    case "2":
                        standardinfo = BusinessDataAccessFacade.BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom
                            {
                                HotelCode = hotelcode,
                                ZCode = uReserve.Standard
                            }).First().ZName;
                        break;
                    case "3":
                        standardinfo = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom
                            {
                                HotelCode = hotelcode,
                                PlanCode = uReserve.Standard
                            }).First().Planname;
                        break;
                }
                var groupname = string.Empty;
                // The group segment is appended only for team reservations that have a group name.
                if (!string.IsNullOrEmpty(uReserve.Groupname))
                {
                    groupname = "/团队名称:" + uReserve.Groupname;
                }
                uchecklog.BusinessDetail = "预订日志（" + Logtype.GetBusinesstypeByChinesse(businesstype) + ":" + uchecklog.OrderNo + "/"
                    + uReserve.InTime + "抵店/预定类型：" + uReserve.MarketType +
                    "/入住方式:" + standardtypestring +
                    "/预定渠道：" + uReserve.Channel +
                    "/入住标准:"
                + standardinfo + "/预订天数:" + uReserve.Daynum + groupname +
                    "保留时间:" + uReserve.KeepTime + ")";
                // The first two characters of the business type code form the broad category,
                // which requires a code at least two characters long.
                uchecklog.Bigbusinesstype = uchecklog.BusinessType.Substring(0, 2);
                suc = BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(uchecklog);
            }
            catch (Exception ex)
            {
                // Any failure, including lookup and Substring errors, is rethrown with a prefix
                // saying it happened while saving the reservation log.
                throw new Exception("预订时保存日志出错:" + ex.Message);
            }
            return suc;
        }
        /// <summary>
        /// 入住时保存入住日志
        /// </summary>
        /// <param name="tuorder"></param>
        /// <param name="tucheckin"></param>
        /// <param name="businesstype"></param>
        /// <param name="businessdatail"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        private bool SaveCheckIn(TUOrder tuorder, TUCheckIn tucheckin, string businesstype, string businessdatail,THUser user)
        {
            // Every failure in this method is swallowed and reported as false, so a logging
            // problem never aborts the caller's check-in.
            try
            {
                var uchecklog = new TUCheckInLog();
                uchecklog.OrderNo = tuorder.OrderNo;
                uchecklog.Price = tuorder.Price;
                uchecklog.CreateTime = DateTime.Now;
                // TuGest and TrRoom must be populated. If either is null, the resulting exception
                // is caught and the method returns false.
                uchecklog.Name = tucheckin.TuGest.Name;
                uchecklog.RoomNo = tucheckin.TrRoom.RoomNo;
                // Here the session hotel takes precedence over the order's hotel, the reverse of
                // SaveReserveLog's rule.
                if (MELREVIO.Server.Service.Common.User.GetUser() != null)
                {
                    uchecklog.HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                }
                else
                {
                    uchecklog.HotelCode = tuorder.Hotelcode;
                }
                
                if (user!=null)
                {
                    uchecklog.Ip = user.Ip;
                    uchecklog.Creater = user.Name;
                }
                else
                {
                    // Without a user the entry is attributed to the self-service kiosk label and
                    // no IP is recorded.
                    uchecklog.Creater = "自助机入住";
                }
                uchecklog.BusinessType = businesstype;
                // A business type shorter than two characters makes Substring throw, which ends in
                // a false return.
                uchecklog.Bigbusinesstype = businesstype.Substring(0, 2);
                // A detail text supplied by the caller is used verbatim. The detail is built from
                // the order only when none is given.
                if (string.IsNullOrEmpty(businessdatail))
                {
                    var standardinfo = string.Empty;
                    // StandardType is numeric on orders, unlike the string codes on reservations.
                    // Values other than 1, 2 and 3 leave the standard name empty.
                    switch (tuorder.StandardType)
                    {
                        case 1:
                            standardinfo = BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard
                            {
                                StandardCode = tuorder.Standard,
                                HotelCode = uchecklog.HotelCode
                            }).First().StandardName;       
                            break;
                        case 2:
                            standardinfo = BusinessDataAccessFacade.BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom
                            {
                                HotelCode = uchecklog.HotelCode,
                                ZCode = tuorder.Standard
                            }).First().ZName;
                            break;
                        case 3:
                            standardinfo = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom
                            {
                                HotelCode = uchecklog.HotelCode,
                                PlanCode = tuorder.Standard
                            }).First().Planname;
                            break;
                    }
                    var ishandprice = string.Empty;
                    var customername = string.Empty;

                    // The customer name is taken from the unit, then the member, then the
                    // intermediary, and each later match overwrites the earlier one. An order with
                    // both a unit and a member therefore logs the member's name.
                    if (!string.IsNullOrEmpty(tuorder.UnitAccNo))
                    {
                        //单位名称
                        customername = BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit
                        {
                            ArchivesNo = tuorder.UnitAccNo
                        }).First().Name;
                    }
                    //会员名称
                    if (!string.IsNullOrEmpty(tuorder.MemberAccNo))
                    {
                        // Single() throws unless exactly one member and exactly one guest match,
                        // and that throw turns into a false return.
                        var umember = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember
                        {
                            AccNo = tuorder.MemberAccNo
                        }).Single();
                        customername = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest
                        {
                            ArchivesNo = umember.ArchivesNo
                        }).Single().Name;
                    }
                    if (!string.IsNullOrEmpty(tuorder.MediCode))
                    {
                        customername = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi
                        {
                            MediCode = tuorder.MediCode, HotelCode = tuorder.Hotelcode
                        }).First().MediName;
                    }
                    // The manual-price marker is added only when IsHandPrice equals 1. A null
                    // value never matches.
                    if (1 == tuorder.IsHandPrice && tuorder.IsHandPrice != null)
                    {
                        ishandprice = "手工房价";
                    }
                    uchecklog.BusinessDetail = "入住日志（" + Logtype.GetBusinesstypeByChinesse(businesstype) +
                                               ":/房间号:" + tucheckin.TrRoom.RoomNo + "/房价：" +
                                               tuorder.Price.ToString() + ishandprice + "/入住时间:" +
                                               tuorder.CheckInTime + "/预离日期:" +
                                               tuorder.DueCheckOutTime + "/天数："
                                               + tuorder.Days + "/客户："
                                               + customername
                                               + "/入住渠道："
                                               + tuorder.Channel + "/入住标准:" + standardinfo +
                                               ")";
                }
                else
                {
                    uchecklog.BusinessDetail = businessdatail;
                }
              
                return BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(uchecklog);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 保存订单异动日志
        /// </summary>
        /// <param name="oldorder">存库中的订单</param>
        /// <param name="neworder">改变后的订单</param>
        /// <returns></returns>
        private bool SaveOrderYdLog(TUOrder oldorder, TUOrder neworder)
        {
            // Unlike SaveCheckIn, failures here are rethrown with a prefixed message, so a logging
            // error does abort the caller.
            try
            {
                var uchecklog = new TUCheckInLog();
                uchecklog.OrderNo = neworder.OrderNo;
                uchecklog.Price = neworder.Price;
                uchecklog.CreateTime = DateTime.Now;
                uchecklog.Name = neworder.Name;
                uchecklog.RoomNo = neworder.RoomNo;
                // With a session the log uses the session hotel and IP. Without one it uses the
                // old order's hotel and the kiosk creator label.
                var user = MELREVIO.Server.Service.Common.User.GetUser();
                string creator = string.Empty;
                if (user!=null)
                {
                    uchecklog.HotelCode = user.HotelCode;
                    uchecklog.Ip = user.Ip;
                    creator = user.Name;
                }
                else
                {
                    creator = "自助机入住";
                    uchecklog.HotelCode = oldorder.Hotelcode;
                }
              
                // Related orders are fetched for the old order, and their group_mark values decide
                // whether the change counts as linked rooms or a team.
                var allrelaorder =
                    BusinessDataAccessFacade.DataAccessFacade.UOrderDao.SearchAllOrderRela(oldorder);
                // This default (a change of order ownership) is overwritten by every later check
                // that matches. The last matching check in code order wins: link, team, room
                // change, standard, remark, price, stay extension, guest name. For example, if
                // both the price and the name changed, only the guest-info change is logged.
                var businesstype = "更改订单所属";
                uchecklog.BusinessDetail = "订单异动日志/" + businesstype + "/房间号:"
                    + oldorder.RoomNo + "/客户由" + oldorder.MarketType +
                    "更改为" +
                    neworder.MarketType;

                uchecklog.Creater = creator;
                // The link, team, room, standard and remark checks run only when related orders
                // were found. The price, extension and name checks below run regardless.
                if (allrelaorder != null && oldorder != null && neworder != null)
                {
                    // A group_mark of "1" on any related row marks linked rooms, and "2" marks a
                    // team. When both are present, the team label wins because it comes later.
                    if (allrelaorder.Where(p => p["group_mark"] != null && p["group_mark"].ToString() == "1").Count() > 0)
                    {
                         businesstype = "联房";
                        uchecklog.BusinessDetail = "订单异动日志/" + businesstype + "/房间号/" +
                            oldorder.RoomNo;
                    }
                    if (allrelaorder.Where(p => p["group_mark"] != null && p["group_mark"].ToString() == "2").Count() > 0)
                    {
                        businesstype = "团队";
                        uchecklog.BusinessDetail = "订单异动日志/" + businesstype + "/房间号/" +
                            oldorder.RoomNo;
                    }
                     // A null new room number is not treated as a room change.
                     if (oldorder.RoomNo!=neworder.RoomNo&&neworder.RoomNo!=null)
                     {
                         businesstype = "换房";
                         uchecklog.BusinessDetail = "订单异动日志/" + businesstype + "/房间号" + neworder.RoomNo + "//由" +
                             oldorder.RoomNo + "换" + neworder.RoomNo;
                     }
                     // A standard change is logged only when the new standard type is non-null.
                     if (oldorder.StandardType != neworder.StandardType)
                     {
                         var newordertype = neworder.StandardType;
                         if (newordertype != null)
                         {
                             businesstype = "更改入住标准";
                             uchecklog.BusinessDetail = "订单异动日志/" + businesstype + "/房间号" +
                    oldorder.RoomNo + "/由" +
                        oldorder.StandardType + "换" +
                        neworder.StandardType;
                         }
                     }
                     // 如果是更改了订单的备注信息
                    if (oldorder.Remark != neworder.Remark)
                    {
                        businesstype = "更改订单备注";
                        uchecklog.BusinessDetail = "订单异动日志/" + businesstype + "/房间号" +
                       oldorder.RoomNo + "/订单备注" +
                            oldorder.Remark + "更改成" + neworder.Remark;
                    }
                }
                // A price cleared to null is not logged as a price change.
                if (oldorder.Price != neworder.Price)
                {
                    if (neworder.Price != null)
                    {
                        businesstype = "更改房价";
                        uchecklog.BusinessDetail = "订单异动日志/" + businesstype + "/房间号" + oldorder.RoomNo + "/由" +
                            oldorder.Price + "元改为" + neworder.Price + "元";
                    }
                }

                #region 续住
                // 新的时间
                if (oldorder.DueCheckOutTime != neworder.DueCheckOutTime)
                {

                    if (neworder.DueCheckOutTime != null)
                    {
                        businesstype = "续住";
                        uchecklog.RoomNo = oldorder.RoomNo;

                        // The extension length is the difference in Days, with null counting as 0.
                        // For example, going from 2 days to 5 days logs 3.
                        var newtime = Convert.ToInt32(neworder.Days) - Convert.ToInt32(oldorder.Days);

                        uchecklog.BusinessDetail = "订单异动日志/" + businesstype +
                                              "/房间号" + oldorder.RoomNo +
                                              "/续住天数" + newtime +
                                              "/原预离时间" + oldorder.DueCheckOutTime +
                                              "/新预离时间" + neworder.DueCheckOutTime
                                              + "/新房价" + neworder.Price +
                                              "/原房价" + oldorder.Price;
                    }
                }
                #endregion
                // Only a name difference triggers this entry. Address or ID changes alone are not
                // logged here, although both old and new values appear when the name did change.
                if (oldorder.Name != neworder.Name)
                {
                    businesstype = "更改客人信息";
                    uchecklog.BusinessDetail = "订单异动日志/" + businesstype + "/房间号" + neworder.RoomNo
                        + "/原有信息：姓名:" + oldorder.Name +
                        "地址:" + oldorder.Address +
                        "证件类型:" + oldorder.CredTypeCode +
                        "证件号:" + oldorder.CredNo +
                        "/改变的信息:姓名:" + neworder.Name +
                        "/改变的地址:" + neworder.Address +
                        "/改变的证件号：" + neworder.CredNo +
                        "/改变的证件类型：" + neworder.CredTypeCode;
                }
                // The final label (the last matching change) is converted into its business type
                // code under the order-change log category.
                uchecklog.BusinessType = Logtype.GetBusinesstype("订单异动日志", businesstype);

                uchecklog.Bigbusinesstype = uchecklog.BusinessType.Substring(0, 2);
                // The entry is written through the DAO directly, not through the business layer
                // that the other two log helpers use.
                return BusinessDataAccessFacade.DataAccessFacade.UCheckInLogDao.SaveUCheckInLog(uchecklog);
            }
            catch (Exception ex)
            {
                throw new Exception("保存异动日志的时候出错" + ex.Message);
            }
        }
        #endregion
    }
}
