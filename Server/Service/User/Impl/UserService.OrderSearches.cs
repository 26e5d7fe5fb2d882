/*
 * Reads and writes orders and order-relation records for one hotel. The hotel code is either
 * forced from the current session user or filled in only when the caller left it blank.
 * UpdateorAddUOrder treats an incoming order with an Id as an update and one without as an insert.
 * After the write it fans out side effects: a background lock-system extension when the due
 * checkout time changes, a police-type update, a change log, push records when the hotel has a
 * QlyHotelCode, and a session room entry. The search methods delegate to the business facade and
 * then enrich the returned Hashtable rows with together guests, team main-room fields or account
 * balances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Business.Facade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Business;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Deposit;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Deposit;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.Member;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Service.SmsPush;
using log4net;
using MELREVIO.Server.Models.Queue;
using System.Threading;
using System.Linq;
using MELREVIO.Server.Core.Utils;
using MELREVIO.Server.Common.ExceptionUtils;
using MELREVIO.Server.Service.ActiveMQ;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.Websocket;
using MELREVIO.Server.Common.Services;
using Constants = MELREVIO.Server.Common.Constants;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService, IUReserveService, IUReserveRoomService, IUOrderService, IUOrderRelaService, IUUserService, IURoomPriceService, IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService, IUTeamService, IUMaleModelService, IUProjectRelaService, IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService, IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService, IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService, IUNoteBookService
    {

        #region UOrderService
        ///// 修改与保存UOrderService

        /// <summary>
        ///     修改实体
        /// </summary>
        /// <param name="obj">实体</param>
        /// <returns>保存结果</returns>
        public string UpdateorAddUOrder(TUOrder obj)
        {
            try
            {
                // The session user may be absent here. hotelCode then stays empty, and the room
                // lookup for the lock extension below uses this session value even when obj
                // carries its own hotel code.
                var hotelCode = string.Empty;
                if (Common.User.GetUser() != null)
                {
                    hotelCode = Common.User.GetUser().HotelCode;
                }

                // A hotel code already on the order wins; the session code only fills a blank one.
                if (string.IsNullOrEmpty(obj.Hotelcode))
                {
                    obj.Hotelcode = hotelCode;
                }
                var isSaved = false;
                // oldorder is a lookup filter holding only Id, OrderNo and Hotelcode, so every
                // existence check below matches on these three fields and ignores the rest of obj.
                var oldorder = new TUOrder();
                oldorder.Id = obj.Id;
                oldorder.OrderNo = obj.OrderNo;
                oldorder.Hotelcode = obj.Hotelcode;
                // This local ends up holding the last row found by the first search, or a blank
                // order when nothing matched. Its RoomManageState is compared with the new one
                // after saving.
                var TUOrder = new TUOrder();
                IList<TUOrder> lists = null;
                if (obj.Id != null)
                {
                    // Update path: when rows match Id, OrderNo and Hotelcode, the last one is kept
                    // as the previous state and obj is written over it.
                    lists = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(oldorder);
                    if (lists != null && lists.Count > 0)
                    {
                        foreach (TUOrder item in lists)
                        {
                            TUOrder = item;
                        }
                        isSaved = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrder(obj);
                    }
                    else
                    {
                        // When nothing matched, the same filter is searched again. A hit now
                        // returns ERROR2; otherwise UpdateUOrder is still called with obj.
                        lists = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(oldorder);
                        if (lists.Count > 0)
                        {
                            return Constants.ERROR2;
                        }
                        isSaved = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrder(obj);
                    }
                    // Only an update over a previously found row reaches the lock step. On the
                    // other branch lists is empty whenever execution gets this far.
                    if (lists != null && lists.Count > 0)
                    {
                        // Compares the first previous row's due checkout time with the new one. A
                        // null new value or an unchanged value skips the extension; a stored time
                        // of 12:00 moved to 12:00 the next day triggers it.
                        if (obj.DueCheckOutTime.HasValue && lists[0].DueCheckOutTime != obj.DueCheckOutTime)
                        {
                            var isWulian = true;
                            // The room is found by RoomCode and the session hotel code. If no room
                            // matches, nothing is sent.
                            var room = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomCode = obj.RoomCode, HotelCode = hotelCode }).FirstOrDefault();
                            if (room != null)
                            {
                                // Only rooms whose LockParametert is exactly "wulian" get the
                                // extension call.
                                isWulian = "wulian".Equals(room.LockParametert);
                                if (isWulian)
                                {
                                    // The guest lookup and the external call run on a separately
                                    // started thread, so the save returns without waiting. The
                                    // lambda reads obj when it runs, not when it is created.
                                    ThreadStart ts = () =>
                                    {
                                        // The guest is found by the order's ArchivesNo, and a
                                        // missing guest means no call. The call passes the guest's
                                        // Mobile, the order's RoomNo and the new due time
                                        // formatted as yyyy-MM-dd HH:mm:ss.
                                        var menber = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = obj.ArchivesNo }).FirstOrDefault();
                                        if (menber != null)
                                        {
                                            try
                                            {
                                                WulianService.ExtendCheckInTime(menber.Mobile, obj.RoomNo, "", obj.DueCheckOutTime.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                                            }
                                            catch (Exception ex)
                                            {
                                                // Failures of the external call are logged and
                                                // swallowed, so they never change the outcome of the
                                                // saved order.
                                                log.Error("物联续住接口调用失败：", ex);
                                            }
                                        }
                                    };
                                    Thread t = new Thread(ts) { Name = "物联续住" };
                                    t.Start();
                                }
                            }
                        }
                    }

                    // Runs for every non-null Id, before isSaved is checked and whether or not the
                    // write succeeded. It receives obj and its new due checkout time.
                    var service = SpringContextHolder<ApiPoliceTypeComm>.GetObject("ApiPoliceTypeComm");
                    service.ApiPoliceTypeUpdate(obj, obj.DueCheckOutTime);
                }
                else
                {
                    // Insert path: any row already matching Id, OrderNo and Hotelcode returns
                    // ERROR2, and nothing is saved.
                    lists = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(oldorder);
                    if (lists.Count > 0)
                    {
                        return Constants.ERROR2;
                    }
                    isSaved = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SaveUOrder(obj);
                }

                if (isSaved)
                {
                    // A null previous state is turned into an empty string, so a blank previous
                    // order compares equal to an incoming empty state.
                    if (TUOrder.RoomManageState == null)
                    {
                        TUOrder.RoomManageState = string.Empty;
                    }
                    // The log is written only when the state did not change, and then only when it
                    // is empty or a value other than "0" or "1". For example, "" to "" logs; "0"
                    // to "0" and "1" to "1" do not; "2" to "2" logs; "0" to "1" does not. A null
                    // incoming state never equals the normalized empty string, so it never logs.
                    if (TUOrder.RoomManageState == obj.RoomManageState)
                    {
                        if (string.IsNullOrEmpty(TUOrder.RoomManageState))
                        {
                            SaveOrderYdLog(TUOrder, obj);
                        }
                        else if (TUOrder.RoomManageState == "0" && obj.RoomManageState == "0")
                        {

                        }
                        else if (TUOrder.RoomManageState == "1" && obj.RoomManageState == "1")
                        {

                        }
                        else
                        {
                            SaveOrderYdLog(TUOrder, obj);
                        }
                    }
                    // First() throws when the hotel row is missing. That surfaces as the wrapped
                    // exception even though the order has already been written.
                    var hh = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = obj.Hotelcode }).First();
                    var QlyHotelCode = hh.QlyHotelCode;
                    THXmlUpdown hXmlUpdown = new THXmlUpdown
                    {
                        Hotelcode = obj.Hotelcode,
                        QlyHotelcode = QlyHotelCode
                    };
                    // Push records are written only for hotels that have a QlyHotelCode.
                    if (!String.IsNullOrEmpty(QlyHotelCode))
                    {
                        if (obj.Id != null)
                        {
                            // Orders with no OrderSource, or with both OrderSource and OrderType
                            // equal to "6", are pushed with an empty ThirdOrderNo; all others pass
                            // their own ThirdOrderNo.
                            if (obj.OrderSource != null)
                            {
                                if ("6".Equals(obj.OrderSource) && "6".Equals(obj.OrderType))
                                {
                                    SaveHXmlUpdown(hXmlUpdown, BusinessType.Breakfast, "3", obj.Id.ToString(), string.Empty, string.Empty, string.Empty);
                                }
                                else
                                {
                                    SaveHXmlUpdown(hXmlUpdown, BusinessType.Breakfast, "3", obj.Id.ToString(), obj.ThirdOrderNo, string.Empty, string.Empty);
                                }
                            }
                            else
                            {
                                SaveHXmlUpdown(hXmlUpdown, BusinessType.Breakfast, "3", obj.Id.ToString(), string.Empty, string.Empty, string.Empty);
                            }
                        }
                        else
                        {
                            // Orders without an Id are re-read using obj.Id as the only filter
                            // field. Each row found gets its own push under the same source and
                            // type rule.
                            var Lists = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { Id = obj.Id });
                            foreach (var item in Lists)
                            {
                                if (item.OrderSource != null)
                                {
                                    if ("6".Equals(item.OrderSource) && "6".Equals(item.OrderType))
                                    {
                                        SaveHXmlUpdown(hXmlUpdown, BusinessType.Breakfast, "3", item.Id.ToString(), string.Empty, string.Empty, string.Empty);
                                    }
                                    else
                                    {
                                        SaveHXmlUpdown(hXmlUpdown, BusinessType.Breakfast, "3", item.Id.ToString(), item.ThirdOrderNo, string.Empty, string.Empty);
                                    }
                                }
                                else
                                {
                                    SaveHXmlUpdown(hXmlUpdown, BusinessType.Breakfast, "3", item.Id.ToString(), string.Empty, string.Empty, string.Empty);
                                }
                            }
                        }
                    }
                    // lists is non-empty only when the first search found an existing row, because
                    // both other paths return ERROR2 on a hit. So only updates of an existing
                    // order add its previous RoomCode to the session room list.
                    if (lists.Count != 0)
                    {
                        SessionEx.AddRoomListToSeeion(lists.First().RoomCode);
                    }
                    return Constants.SUCCESS;
                }
                // ERROR0 means the facade write returned false; the duplicate case has already
                // returned ERROR2.
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                // Rethrows with the message only; the original exception type and stack trace are
                // not carried over.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 根据订单关联表查询
        /// </summary>
        /// <param name="uOrder"></param>
        /// <returns></returns>
        public IList<Hashtable> SearchOrderByOrderRela(TUOrder uOrder)
        {
            try
            {
                // GetUser() is not null-checked, so a call without a session fails inside the try
                // and is rethrown. Any Hotelcode the caller supplied is overwritten.
                string hotelCode = Common.User.GetUser().HotelCode;
                uOrder.Hotelcode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchOrderByOrderRela(uOrder);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 查询订单表
        /// </summary>
        /// <param name="uOrder"></param>
        /// <returns></returns>
        public IList<Hashtable> SearchOrderInfo(TUOrder uOrder)
        {
            try
            {
                // As above, the session hotel code replaces whatever the caller set.
                string hotelCode = Common.User.GetUser().HotelCode;
                uOrder.Hotelcode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchOrderInfo(uOrder);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        ///     实体集查询（分页）
        /// </summary>
        /// <param name="uOrder">实体</param>
        /// <param name="pageUtil">翻页</param>
        /// <returns>符合条件的查询结果</returns>
        public Page<Hashtable> SearchAllOrderPage(TUOrder uOrder, PageUtil pageUtil)
        {
            try
            {
                Page<Hashtable> page = new Page<Hashtable>();
                // Unlike most searches here, a caller-supplied Hotelcode is kept, and the session
                // is read only when it is null or empty.
                if (string.IsNullOrEmpty(uOrder.Hotelcode))
                {
                    var hotelCode = Common.User.GetUser().HotelCode;
                    uOrder.Hotelcode = hotelCode;
                }
                // pageUtil is handed to the business layer, and the same instance is placed on the
                // returned page.
                IList<Hashtable> Lists = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchAllOrder(uOrder, pageUtil);
                page.List = Lists;
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion


        #region UOrderRelaService
        /// <summary>
        /// 将信用卡变成未结
        /// </summary>
        /// <param name="uOrder"></param>
        /// <returns></returns>
        public string SetOrderByAl(TUOrder uOrder)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                // First() throws if the session hotel has no hotel row, which ends in the wrapped
                // exception.
                var hh = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First();
                var QlyHotelCode = hh.QlyHotelCode;
                
                // Nothing about the order is written locally. The method only records a
                // PutInDetail push carrying ThirdOrderNo and InState1 when the hotel has a
                // QlyHotelCode, and returns SUCCESS either way.
                if (!String.IsNullOrEmpty(QlyHotelCode))
                {
                    // 至为未结 增量推送
                    SaveHXmlUpdown(new THXmlUpdown { Hotelcode = hotelCode, QlyHotelcode = QlyHotelCode }, BusinessType.PutInDetail, "3", string.Empty, uOrder.ThirdOrderNo, uOrder.InState1, string.Empty);
                }
                return MELREVIO.Server.Core.Common.Constants.SUCCESS;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 改变房价方法
        /// </summary>
        /// <param name="uOrder">订单信息</param>
        /// <returns></returns>
        public bool ChangeInStandard(TUOrder uOrder)
        {
            // There is no try block. UpdateUOrder already forces the hotel code and rethrows its
            // own failures, and exceptions from the auto-charging calls propagate unchanged.
            var hotelCode = Common.User.GetUser().HotelCode;
            uOrder.Hotelcode = hotelCode;
            var msg = UpdateUOrder(uOrder);
            // Scheduling is touched only after a successful update. The job keyed by OrderNo is
            // deleted first, then AlterJob receives the updated uOrder. Any other result returns
            // false with no job change.
            if (msg == MELREVIO.Server.Core.Common.Constants.SUCCESS)
            {
                var service = SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");
                service.DelJob(uOrder.OrderNo);
                service.AlterJob(uOrder);

                return true;
            }
            return false;
        }

        /// <summary>
        ///	查询客人入住订单列表
        /// </summary>
        /// <param name="uOrderRela"></param>
        /// <returns></returns>
        public IList<Hashtable> SearchOrderByRelaCode(TUOrderRela uOrderRela)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                uOrderRela.Hotelcode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchOrderByRelaCode(uOrderRela);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        ///	查询客人入住订单列表
        /// </summary>
        /// <param name="uOrderRela"></param>
        /// <returns></returns>
        public IList<Hashtable> SearchUAccountOtherDeatil(TUOrderRela uOrderRela)
        {
            try
            {
                // Keeps a caller-supplied Hotelcode, filling it from the session only when it is
                // null or empty.
                if (string.IsNullOrEmpty(uOrderRela.Hotelcode))
                {
                    uOrderRela.Hotelcode = Common.User.GetUser().HotelCode;
                }
                return BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUAccountOtherDeatil(uOrderRela);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public IList<Hashtable> SearchUHistoryRelaCode(TUOrderRela uOrderRela)
        {
            try
            {
                // The session hotel code always replaces the caller's value.
                string hotelCode = Common.User.GetUser().HotelCode;
                uOrderRela.Hotelcode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUHistoryRelaCode(uOrderRela);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        ///	查询订单关系表
        /// </summary>
        /// <param name="uOrderRela"></param>
        /// <returns></returns>
        public List<TUOrderRela> SearchUOrderRela(TUOrderRela uOrderRela)
        {
            try
            {
                // Only a null Hotelcode falls back to the session; an empty string is passed
                // through as the filter.
                string hotelCode = uOrderRela.Hotelcode == null ? Common.User.GetUser().HotelCode : uOrderRela.Hotelcode;
                uOrderRela.Hotelcode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(uOrderRela);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 查询入住依赖功能数量
        /// </summary>
        /// <param name="uOrderRela"></param>
        /// <returns></returns>
        public Page<Hashtable> QueryCheckinFeat(TUOrderRela uOrderRela, PageUtil pageUtil)
        {
            try
            {
                Page<Hashtable> page = new Page<Hashtable>();
                string hotelCode = uOrderRela.Hotelcode == null ? Common.User.GetUser().HotelCode : uOrderRela.Hotelcode;
                uOrderRela.Hotelcode = hotelCode;
                IList<Hashtable> Lists = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryCheckinFeat(uOrderRela, pageUtil);

                // Selects team main rows: main_mark equal to "1" (a null main_mark counts as
                // empty) and in_state not "6". A null in_state throws. ToList copies the
                // selection, so Lists can be modified inside the loop.
                var ss = Lists.Where(cc => Convert.ToString(cc["main_mark"] ?? "") == "1" && cc["in_state"].ToString() != "6").ToList();
                //团队主房间信息
                foreach (var s in ss)
                {
                    var rela_code = s["rela_code"].ToString();
                    // All relation rows with this rela_code are fetched without paging. The first
                    // one with a non-empty in_creater supplies the check-in operator.
                    var rooms = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryUOrderRela(new TUOrderRela { RelaCode = rela_code }, null);
                    var innames = rooms.Where(cc => !string.IsNullOrEmpty(Convert.ToString(cc["in_creater"] ?? ""))).ToList();
                    // Each team row is removed and added back after its fields are rewritten. Team
                    // main rows therefore end up after all other rows, in their original relative
                    // order.
                    Lists.Remove(s);
                    if (innames.Count > 0)
                    {
                        s["in_creater"] = innames.First()["in_creater"];
                        // Single() requires exactly one user with that id; none or several throws
                        // and fails the whole query.
                        s["name"] = BusinessDataAccessFacade.BusinessFacade.HUserBusiness.SearchHUser(new THUser { UserId = innames.First()["in_creater"].ToString() }).Single().Name;
                    }
                    else
                    {
                        s["in_creater"] = "";
                        s["name"] = "";
                    }
                    // Team values overwrite the per-room ones so the row shows the whole team:
                    // guest name, check-in time, and both out-time keys set from team_out_time.
                    s["guestName"] = s["team_name"];
                    s["check_in_time"] = s["team_in_time"];
                    s["duecheckouttime"] = s["out_time"] = s["team_out_time"];
                    Lists.Add(s);
                }

                if (pageUtil != null)
                {
                    // The total is the row count of a second run of the same query with a null
                    // page argument.
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryCheckinFeat(uOrderRela, null).Count);
                }
                page.List = Lists;
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 查询订单关系表
        /// </summary>
        /// <param name="uOrderRela"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public Page<Hashtable> QueryUOrderRela(TUOrderRela uOrderRela, PageUtil pageUtil)
        {
            try
            {
                Page<Hashtable> page = new Page<Hashtable>();
                string hotelCode = Common.User.GetUser().HotelCode;
                uOrderRela.Hotelcode = hotelCode;
                IList<Hashtable> Lists = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryUOrderRela(uOrderRela, pageUtil);
                foreach (Hashtable item in Lists)
                {
                    var tlist = "";
                    string tele = "";
                    // The together-guest and mobile lookups cost two extra queries per row, so
                    // they run only when pageUtil is null. Paged rows still receive both keys as
                    // empty strings. Hashtable.Add throws if a row already has either key.
                    if (pageUtil == null)
                    {
                        //查询入住人列表
                        var ts = BusinessDataAccessFacade.BusinessFacade.UTogetherBusiness.SearchUTogether(new TUTogether { CheckInNo = item["order_no"].ToString() });
                        if (ts != null && ts.Count > 0)
                        {
                            // Concatenates each together guest as "(Name:IdNumber)". Two guests
                            // A/1 and B/2 give "(A:1)(B:2)".
                            tlist = ts.Aggregate(tlist, (current, toitem) => current + ("(" + toitem.Name + ":" + toitem.IdNumber + ")"));
                        }
                        if (item["archives_no"] != null)
                        {
                            var ss = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = item["archives_no"].ToString() });
                            if (ss != null && ss.Count > 0)
                            {
                                // Only the first guest matching archives_no supplies the phone
                                // number.
                                tele = ss[0].Mobile;
                            }
                        }
                    }
                    item.Add("togethers", tlist);
                    item.Add("tele", tele);
                }
                if (pageUtil != null)
                {
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryUOrderRela(uOrderRela, null).Count);
                }
                page.List = Lists;
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 带有余额的订单关联表
        /// </summary>
        /// <param name="uOrderRela"></param>
        /// <param name="pageUtil"></param>
        /// <param name="accountTime">账务查询时间</param>
        /// <returns></returns>
        public Page<Hashtable> QueryUOrderRelaAcc(TUOrderRela uOrderRela, PageUtil pageUtil, DateTime? accountTime)
        {
            try
            {
                Page<Hashtable> page = new Page<Hashtable>();
                string hotelCode = Common.User.GetUser().HotelCode;
                uOrderRela.Hotelcode = hotelCode;
                IList<Hashtable> Lists = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryUOrderRela(uOrderRela, pageUtil);

                // Balances come from the account service resolved by the name HotelService.
                var service = SpringContextHolder<IHAccounts>.GetObject("HotelService");

                foreach (Hashtable item in Lists)
                {
                    if (item["rela_code"] != null)
                    {
                        // Counts rows on this page that share the same rela_code. A rela_code seen
                        // once is queried as a whole relation, and a repeated one is queried per
                        // order_no. For rows R1, R1, R2, the two R1 rows query by their own order
                        // numbers and R2 by relation code. Rows without rela_code get no balance
                        // keys.
                        int count = Lists.Count(itemno => item["rela_code"].Equals(itemno["rela_code"]));
                        THAccounts accounts = new THAccounts();
                        if (count.Equals(1))
                        {
                            accounts.RelaCode = item["rela_code"].ToString();
                        }
                        else
                        {
                            accounts.No = item["order_no"].ToString();
                        }
                        // accountTime, when given, becomes ConsumeTime on the filter; null leaves
                        // it unset.
                        if (accountTime != null)
                        {
                            accounts.ConsumeTime = accountTime;
                        }
                        IList<Hashtable> _list = service.SelectHAccountsYuee(accounts);
                        if (_list != null)
                        {
                            // If the account query returns several rows, each one overwrites the
                            // same keys, so the last row's values remain.
                            foreach (Hashtable items in _list)
                            {
                                item["ff"] = items["ff"];              //房费
                                item["sp"] = items["sp"];              //商品
                                item["cy"] = items["cy"];              //餐饮
                                item["ysq"] = items["ysq"];            //已授权
                                item["hydb"] = items["hydb"];          //会员担保
                                item["xj"] = items["xj"];              //现金
                                item["yhk"] = items["yhk"];            //银行卡
                                item["hyk"] = items["hyk"];            //回益卡
                                item["qtsk"] = items["qtsk"];          //其他收款
                                // The deposit column is copied as is. QueryUOrderAcc instead
                                // subtracts hydb and ysq from it.
                                item["existDeposit"] = items["deposit"];
                                item["grc"] = items["grc"];
                                item["groupc"] = items["groupc"];
                                item["third"] = items["third"];
                            }
                        }
                    }
                }

                page.List = Lists;
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion


    }
}
