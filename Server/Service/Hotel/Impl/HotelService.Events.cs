/*
 * Handles hotel promotion events: searching, saving and deleting events, filtering room-price
 * events for a booking, and redeeming member points for a reservation. Most methods overwrite the
 * caller's hotel code with the logged-in user's; SearchTHEventMainList fills it only when blank.
 * The two event save methods first call THEventMainAndTargetSave, and its Flag output chooses
 * whether rule rows are updated or inserted. Point redemption runs inside one TransactionScope, so
 * an exception before Complete rolls back the enlisted writes: the log, the point deduction, the
 * pre-authorization and the reservation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Activation;
using System.ServiceModel;
using System.Data;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service;
using MELREVIO.Server.BusinessDataAccessFacade;
using System.Collections;
using MELREVIO.Server.Common;
using log4net;
using MELREVIO.Server.Core;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.Hotel;

using System.Transactions;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        #region IHCheckinAnalysis成员

        /// <summary>
        /// The business layer's boolean is mapped to Constants.SUCCESS or Constants.ERROR0. Only a
        /// thrown exception reaches the caller as an exception.
        /// </summary>
        public string SaveHCheckinAnalysisByStandand(THCheckinAnalysisByStandand analysis)
        {
            try
            {
                bool result = BusinessFacade.HCheckinAnalysisByStandandBusiness.SaveHCheckinAnalysisByStandand(analysis);
                if (result)
                    return Constants.SUCCESS;
                else
                    return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region 活动

        /// <summary>
        /// 检索活动列表
        /// </summary>
        public List<THEventMain> SearchTHEventMain(THEventMain thEventMain)
        {
            // The filter's HotelCode is replaced with the logged-in user's hotel whatever the
            // caller sent, so the search is limited to that hotel's events.
            THUser user = MELREVIO.Server.Service.Common.User.GetUser();
            thEventMain.HotelCode = user.HotelCode;
            return BusinessFacade.HEventMainBusiness.SearchTHEventMain(thEventMain);
        }

        /// <summary>
        /// 删除活动
        /// </summary>
        public bool DeleteTHEventMain(THEventMain thEventMain)
        {
            // The event handed to the business layer always carries the current user's hotel code
            // along with whatever key the caller set.
            THUser user = MELREVIO.Server.Service.Common.User.GetUser();
            thEventMain.HotelCode = user.HotelCode;
            return BusinessFacade.HEventMainBusiness.DeleteTHEventMain(thEventMain);
        }

        /// <summary>
        /// 修改活动
        /// </summary>
        public bool UpdateTHEventMain(THEventMain thEventMain)
        {
            // As with delete, the update goes down with the user's hotel code rather than any code
            // supplied by the caller.
            THUser user = MELREVIO.Server.Service.Common.User.GetUser();
            thEventMain.HotelCode = user.HotelCode;
            return BusinessFacade.HEventMainBusiness.UpdateTHEventMain(thEventMain);
        }

        /// <summary>
        /// 保存活动
        /// </summary>
        public bool SaveTHEventMain(THEventMain thEventMain)
        {
            // A new event is stamped with the current user's hotel before it is saved.
            THUser user = MELREVIO.Server.Service.Common.User.GetUser();
            thEventMain.HotelCode = user.HotelCode;
            return BusinessFacade.HEventMainBusiness.SaveTHEventMain(thEventMain);
        }
        
        /// <summary>
        /// 积分换房-查询活动
        /// </summary>
        public List<THEventMain> SearchTHEventMainByEventPoint(THEventMain thEventMain)
        {
            // The point-exchange search is also pinned to the current user's hotel.
            thEventMain.HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            return BusinessFacade.HEventMainBusiness.SearchTHEventMainByEventPoint(thEventMain);
        }
        
        /// <summary>
        /// 房型价格活动-查询活动
        /// </summary>
        public List<THEventMain> SelectTHEventMainByEventRoom(THEventMain thEventMain)
        {
            // Same hotel pinning for the room-price event search.
            thEventMain.HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            return BusinessFacade.HEventMainBusiness.SelectTHEventMainByEventRoom(thEventMain);
        }

        public IList<Hashtable> QueryTHEventExchInfo(Hashtable hashtable)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                // Hashtable.Add throws ArgumentException if the caller already put a "HotelCode"
                // key, so callers must leave that key out. The catch turns it into a plain
                // Exception carrying only the message.
                hashtable.Add("HotelCode", hotelCode);
                return BusinessFacade.HEventMainBusiness.QueryTHEventExchInfo(hashtable);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        public IList<Hashtable> QueryTHEventRoomInfo(Hashtable hashtable)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                // The same duplicate-key rule applies here: a "HotelCode" entry from the caller
                // makes Add throw.
                hashtable.Add("HotelCode", hotelCode);
                return BusinessFacade.HEventMainBusiness.QueryTHEventRoomInfo(hashtable);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #region 保存积分换房活动大类
        public bool SaveTHEventMainByEventPoint(THEventMain thEventMain)
        {
            bool returnValue = false;
            bool Flag = false;
            THUser user = MELREVIO.Server.Service.Common.User.GetUser();

            // First() throws if no hotel row matches the user's hotel code. An empty QlyHotelCode
            // is allowed and only skips the push below.
            string QlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = user.HotelCode }).First().QlyHotelCode;

            // Flag comes back through ref from THEventMainAndTargetSave. When true the existing
            // point rule is updated, otherwise a new one is inserted. Either way only element [0]
            // of THEventPointExchRoom is used, so the list must hold at least one rule.
            THEventMainAndTargetSave(thEventMain, user, QlyHotelCode, ref Flag);

            if (Flag)
            {
                // The return value reflects only this update, not the push that follows.
                returnValue = BusinessFacade.HEventPointExchRoomBusiness.UpdateTHEventPointExchRoom(thEventMain.THEventPointExchRoom[0]);

                /* 下推到清云 */
                try
                {
                    // The push runs only when the hotel has a QlyHotelCode. Any failure is logged
                    // and swallowed, so a failed push never changes the result of the local save.
                    // Action "3" is sent for an update here and "1" for an insert below, each with
                    // the rule Id.
                    if (string.IsNullOrEmpty(QlyHotelCode) == false)
                    {
                        THXmlUpdown xmlUpdown = new THXmlUpdown { Hotelcode = user.HotelCode, QlyHotelcode = QlyHotelCode };

                        SaveHXmlUpdown(xmlUpdown, BusinessType.积分换房设置, "3", thEventMain.THEventPointExchRoom[0].Id.ToString(), string.Empty, string.Empty, string.Empty);
                    }
                }
                catch (Exception ex)
                {
                    log.Error(ex.Message, ex);
                }
                /* 下推到清云 */
            }
            else
            {
                // A new rule gets its code from the "EVRULE" serial series and is tied to the
                // event code and the user's hotel before it is inserted.
                thEventMain.THEventPointExchRoom[0].EventRuleCode = BusinessFacade.SerialNoBusiness.GetSerialNo("EVRULE");
                thEventMain.THEventPointExchRoom[0].EventCode = thEventMain.EventCode;
                thEventMain.THEventPointExchRoom[0].HotelCode = user.HotelCode;
                returnValue = BusinessFacade.HEventPointExchRoomBusiness.SaveTHEventPointExchRoom(thEventMain.THEventPointExchRoom[0]);

                /* 下推到清云 */
                try
                {
                    if (string.IsNullOrEmpty(QlyHotelCode) == false)
                    {
                        THXmlUpdown xmlUpdown = new THXmlUpdown { Hotelcode = user.HotelCode, QlyHotelcode = QlyHotelCode };

                        // The rule Id is read after SaveTHEventPointExchRoom returns, so the push
                        // uses whatever Id the save left on the object.
                        SaveHXmlUpdown(xmlUpdown, BusinessType.积分换房设置, "1", thEventMain.THEventPointExchRoom[0].Id.ToString(), string.Empty, string.Empty, string.Empty);
                    }
                }
                catch (Exception ex)
                {
                    log.Error(ex.Message, ex);
                }
                /* 下推到清云 */
            }
            return returnValue;
        }
        #endregion

        #region 分页
        //积分换房-分页查询
        public IList<THEventMain> SearchTHEventMainpPage(THEventMain thEventMain, ref PageUtil pageUtil)
        {
            // Paging goes through the generic QueryObjectPage with the named mapped statement.
            // pageUtil is passed by ref so the call can hand back paging state.
            THUser user = MELREVIO.Server.Service.Common.User.GetUser();
            thEventMain.HotelCode = user.HotelCode;
            return BusinessFacade.CommonMBusiness.QueryObjectPage<THEventMain>(thEventMain, "THEventMainMap.SelectTHEventMainByEventPoint", ref pageUtil);
        }
        //房型价格活动分页
        public IList<THEventMain> SearchTHEventMainByRoomPricePage(THEventMain thEventMain, ref PageUtil pageUtil)
        {
            // Same paging helper as above, but with the room-price statement name.
            THUser user = MELREVIO.Server.Service.Common.User.GetUser();
            thEventMain.HotelCode = user.HotelCode;
            return BusinessFacade.CommonMBusiness.QueryObjectPage<THEventMain>(thEventMain, "THEventMainMap.SelectTHEventMainByEventRoom", ref pageUtil);
        }    
        #endregion

        public IList<THEventMain> SearchTHEventMainList(THEventMainByRoomType thEventByRoomType)
        {
            THUser user;
            // The hotel code is filled from the user only when the caller left it blank, so a
            // caller can query another hotel by setting it.
            if (string.IsNullOrWhiteSpace(thEventByRoomType.ThEventMain.HotelCode))
            {
                user = MELREVIO.Server.Service.Common.User.GetUser();
                thEventByRoomType.ThEventMain.HotelCode = user.HotelCode;
            }
            string TypeCode = null;
            List<THEventMain> booYunentMainList = new List<THEventMain>();
            #region 获取情况类型
            // For a member booking the member's type code replaces ArchivesNo. That value is
            // matched against TargetCode below, so events are chosen by member type, not by the
            // member's own number. The member lookup must find a row, because MemberType is read
            // from it directly.
            if (thEventByRoomType.MarketType == "会员" && string.IsNullOrWhiteSpace(thEventByRoomType.ArchivesNo) == false)
            {
                TUMember member = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { AccNo = thEventByRoomType.ArchivesNo }).FirstOrDefault();
                TypeCode = member.MemberType;
                thEventByRoomType.ArchivesNo = TypeCode;
            }
            else if (thEventByRoomType.MarketType == "散客")
            {
                // A walk-in booking sets ArchivesNo to the literal "targetcode", so only targets
                // whose TargetCode is that literal match by code.
                thEventByRoomType.ArchivesNo = "targetcode";
            }
            #endregion
            #region 查询条件
            List<THEventMain> list = BusinessFacade.HEventMainBusiness.SelectTHEventMainByEventRoom(thEventByRoomType.ThEventMain);
            if (list.Any())
            {
                // First pass: keep events that have at least one room-price row for the requested
                // room type whose CheckInType equals the requested StandardType.
                List<THEventMain> listA = list.Where(X => X.THEventRoomPrice.Any(Y => Y.RoomTypeCode == thEventByRoomType.RoomTypeCode && Y.CheckInType == thEventByRoomType.StandardType)).ToList();
                if (listA.Any())
                {
                    // Second pass: keep events with a target of type 7, of the requested
                    // TargetType, or with TargetCode equal to ArchivesNo. For example, a member of
                    // type "VIP1" matches an event targeting code "VIP1" even when its TargetType
                    // differs.
                    List<THEventMain> listB = listA.Where(x => x.THEventTarget.Any(y =>
                            //大类全
                            (y.TargetType == 7
                                //会员类型
                                || y.TargetType == thEventByRoomType.TargetType
                                //会员档次
                            || y.TargetCode == thEventByRoomType.ArchivesNo))).ToList();
                    // If either pass leaves nothing, the method returns the empty list created
                    // above, never null.
                    if (listB.Any())
                    {
                        booYunentMainList = listB;
                    }
                }
            }

            return booYunentMainList;
            #endregion
        }

        #region 保存房价活动
        /// <summary>
        /// 房价活动保存
        /// </summary>
        public bool SaveTHEventMainByRoomPrice(THEventMain thEventMain)
        {
            bool returnValue = false;
            bool Flag = false;
            THUser user = MELREVIO.Server.Service.Common.User.GetUser();
            string QlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = user.HotelCode }).First().QlyHotelCode;
            // The event code returned here is used to load the room-price rows already stored for
            // the event.
            string EventCode = THEventMainAndTargetSave(thEventMain, user, QlyHotelCode, ref Flag);
            if (Flag)
            {
                List<THEventRoomPrice> roomList = BusinessFacade.HEventRoomPriceBusiness.SearchTHEventRoomPrice(new THEventRoomPrice { EventCode = EventCode });
                List<THEventRoomPrice> liadList = new List<THEventRoomPrice>();
                // Stored rows whose Id is missing from the incoming list are collected, then
                // deleted before the incoming rows are saved. For example, stored Ids {1,2,3} and
                // incoming {1,3,new} delete row 2.
                foreach (var item in roomList)
                {
                    THEventRoomPrice theadd = thEventMain.THEventRoomPrice.FirstOrDefault(x => x.Id == item.Id);
                    if (theadd == null)
                    {
                        liadList.Add(item);
                    }
                }
                foreach (var item in liadList)
                {
                    BusinessFacade.HEventRoomPriceBusiness.DeleteTHEventRoomPrice(item);
                }
                // Rows without an Id are inserted with a fresh "EVRULE" rule code, and rows with
                // an Id are updated. returnValue is overwritten on each row, so only the last
                // row's result is returned.
                if (thEventMain.THEventRoomPrice != null)
                {
                    foreach (var item in thEventMain.THEventRoomPrice)
                    {
                        if (!item.Id.HasValue)
                        {
                            item.EventRuleCode = BusinessFacade.SerialNoBusiness.GetSerialNo("EVRULE");
                            item.HotelCode = user.HotelCode;
                            item.EventCode = thEventMain.EventCode;
                            returnValue = BusinessFacade.HEventRoomPriceBusiness.SaveTHEventRoomPrice(item);
                        }
                        else
                        {
                            returnValue = BusinessFacade.HEventRoomPriceBusiness.UpdateTHEventRoomPrice(item);
                        }
                    }
                }
            }
            else
            {
                // When Flag is false, only rows without an Id are inserted, and rows carrying an
                // Id are ignored. A null or empty list returns false.
                if (thEventMain.THEventRoomPrice != null)
                {
                    foreach (var item in thEventMain.THEventRoomPrice)
                    {
                        if (!item.Id.HasValue)
                        {
                            item.EventRuleCode = BusinessFacade.SerialNoBusiness.GetSerialNo("EVRULE");
                            item.EventCode = thEventMain.EventCode;
                            item.HotelCode = user.HotelCode;
                            returnValue = BusinessFacade.HEventRoomPriceBusiness.SaveTHEventRoomPrice(item);
                        }
                    }
                }
            }
            return returnValue;
        }
        #endregion

        #region 删除活动大类
        public bool DeleteTHEventMainByEventPoint(THEventMain thEventMain)
        {
            bool result = false;

            // The event is deleted first and its result is what the method returns. The target and
            // point-rule deletes run regardless and their results are not checked.
            result = BusinessFacade.HEventMainBusiness.DeleteTHEventMain(thEventMain);
            if (thEventMain.THEventTarget != null)
            {
                foreach (var item in thEventMain.THEventTarget)
                {
                    BusinessFacade.HEventTargetBusiness.DeleteTHEventTarget(item);
                }
            }
            if (thEventMain.THEventPointExchRoom != null && thEventMain.THEventPointExchRoom.Any())
            {
                // Only the first point-exchange rule is deleted, matching the save path, which
                // writes only element [0].
                BusinessFacade.HEventPointExchRoomBusiness.DeleteTHEventPointExchRoom(thEventMain.THEventPointExchRoom[0]);
            }
            return result;
        }
        #endregion
        #endregion  

        #region 积分换房
        public string SaveTHEventPointExchRoomLog(THEventPointExchRoomLog THEventPointExchRoomLog)
        {
            string result = string.Empty;
            try
            {
                // All writes below share this scope. Any exception before Complete leaves the
                // scope uncompleted, so enlisted work is rolled back when it is disposed.
                using (TransactionScope scope = new TransactionScope())
                {
                    THUser user = MELREVIO.Server.Service.Common.User.GetUser();
                    string hotelCode = user.HotelCode;
                    // The hotel name comes from the user's own hotel list. List.Find returns null
                    // when the hotel is absent, and reading Name then throws.
                    string hotelName = user.HHotels.Find(x => x.HotelCode == hotelCode).Name;
                    string QlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                    #region 积分换房赋值

                    THEventPointExchRoomLog.HotelCode = hotelCode;
                    THEventPointExchRoomLog.HotelName = hotelName;
                    THEventPointExchRoomLog.Operator = user.Name;
                    THEventPointExchRoomLog.ExchTime = DateTime.Now;
                    #endregion

                    // The guest record is found through the member's ArchivesNo, and its CertNo
                    // becomes the reservation's credential number.
                    TUMember member = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { AccNo = THEventPointExchRoomLog.AccNo }).FirstOrDefault();
                    TUGuest guest = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = member.ArchivesNo }).FirstOrDefault();

                    #region 预订
                    IUReserveService userReserveService = SpringContextHolder<IUReserveService>.GetObject("UserService");
                    TUReserve ures = new TUReserve();
                    List<TUReserveRoom> UserReserveRoomList = new List<TUReserveRoom>();
                    TUReserveRoom uReserveRoom = new TUReserveRoom();
                    // The reservation number comes from the Constants.YD serial series. It also
                    // becomes the account No of the pre-authorization line and MainOrderNo of the
                    // room row.
                    ures.OrderNo = BusinessFacade.SerialNoBusiness.GetSerialNo(Constants.YD);
                    ures.Name = THEventPointExchRoomLog.VipName;
                    ures.CredNo = guest.CertNo;
                    ures.Mobile = member.Tel;
                    ures.MenberNo = member.AccNo;
                    ures.InTime = THEventPointExchRoomLog.InTime;
                    ures.Daynum = THEventPointExchRoomLog.DayNum == null ? (int?)null : THEventPointExchRoomLog.DayNum;
                    ures.State = "0";
                    ures.CreateTime = DateTime.Now;
                    ures.Creater = user.Name;
                    ures.Hotelcode = hotelCode;
                    ures.Isgroup = 0;
                    ures.StandardType = THEventPointExchRoomLog.CheckInType.ToString();
                    //会员类型上的标准，退房时间为输入时间 + 几天
                    TUMemberType membertype = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { TypeCode = member.MemberType, HotelCode = hotelCode }, null).FirstOrDefault();
                    THStandard xlst = null;
                    if (string.IsNullOrEmpty(membertype.CheckinStandard) == false)
                        xlst = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard { StandardCode = membertype.CheckinStandard }).FirstOrDefault();
                    // The checkout date is InTime plus DayNum days, kept as a short date string. A
                    // null DayNum converts to 0 days. For example, InTime on the 3rd at 14:00 with
                    // DayNum 2 gives the date of the 5th.
                    string Checkouttime = THEventPointExchRoomLog.InTime.Value.AddDays(Convert.ToDouble(THEventPointExchRoomLog.DayNum)).ToShortDateString();
                    // The missing-standard check comes before any write, so nothing is logged or
                    // deducted for such a member type.
                    if (xlst == null)
                    {
                        result = "此会员卡类型未设置入住标准";
                        throw new Exception(result);
                    }
                    BusinessFacade.HEventPointExchRoomLogBusiness.SaveTHEventPointExchRoomLog(THEventPointExchRoomLog);
                    // Points move from remaining to total exchanged. For example, RemainPoint 500
                    // and UsePoints 200 give RemainPoint 300, and TotalExchange rises by 200.
                    member.RemainPoint -= THEventPointExchRoomLog.UsePoints;
                    member.TotalExchange += THEventPointExchRoomLog.UsePoints;
                    BusinessFacade.UMemberBusiness.UpdateUMember(member, QlyHotelCode, hotelCode);
                    ures.Standard = xlst.StandardCode;
                    DateTime? outTime = xlst.OutTime;
                    ures.MarketType = "会员";
                    // The departure time of day comes from the standard's OutTime, or 12:00 when
                    // it has none. It is joined to the checkout date and parsed in the same
                    // current culture that formatted that date.
                    if (outTime != null)
                    {
                        string Out = outTime.Value.ToShortTimeString();
                        ures.OutTime = DateTime.Parse(Checkouttime + " " + Out);
                    }
                    else
                    {
                        ures.OutTime = DateTime.Parse(Checkouttime + " " + "12:00");
                    }
                    ures.Remark = "积分换房活动【" + THEventPointExchRoomLog.EventName + "】";
                    ures.Channel = "积分换房";
                    // The reservation is held until 23:59 on the arrival date.
                    ures.KeepTime = THEventPointExchRoomLog.InTime.Value.Date.AddHours(23).AddMinutes(59);
                    ures.OrderSource = "0";
                    ures.OrderType = "8";

                    #region 预订房型房数
                    // A price on the log wins. Otherwise GetRoomPrice is asked with the room type
                    // and the member type code.
                    uReserveRoom.Price = THEventPointExchRoomLog.RoomPrice == null ? GetRoomPrice(THEventPointExchRoomLog.RoomTypeCode, membertype.TypeCode) : THEventPointExchRoomLog.RoomPrice;
                    uReserveRoom.RoomtypeCode = THEventPointExchRoomLog.RoomTypeCode;
                    uReserveRoom.Amount = 1;
                    uReserveRoom.UnitAccNo = ures.Standard;
                    uReserveRoom.Remark = ures.Remark;
                    uReserveRoom.CreateTime = DateTime.Now;
                    uReserveRoom.Hotelcode = hotelCode;
                    uReserveRoom.State = "0";
                    uReserveRoom.IsHandPrice = 1;
                    uReserveRoom.MainOrderNo = ures.OrderNo;
                    uReserveRoom.EventType = "1";
                    uReserveRoom.ActivityCode = THEventPointExchRoomLog.EventCode;
                    UserReserveRoomList.Add(uReserveRoom);
                    #endregion

                    #region 预授权
                    // The current shift is the first row with Whether = 0. Its No is read
                    // directly, so at least one such shift must exist.
                    THShift Shift = BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Hotelcode = hotelCode, Whether = 0 }, null).FirstOrDefault();//班次
                    // A pre-authorization deposit line for the room price is posted against the
                    // reservation number with no room assigned, before the reservation itself is
                    // saved.
                    THAccounts ached = new THAccounts
                    {
                        HotelCode = hotelCode,
                        No = ures.OrderNo,//预订单号
                        RoomNo = null,//房间号
                        BusinessType = "YW-JS-YJ-YSQ",
                        BusinessDetail = "积分换房预授权",
                        Money = uReserveRoom.Price,
                        SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                        Num = 1,
                        ClassNo = Shift.No,
                        Creater = user.UserId,
                        PaymentMethod = "ZFFS-YSQ",//方式
                        RoomCode = null
                    };
                    BusinessFacade.HAccountsBusiness.SaveHAccounts(ached);
                    #endregion

                    // The reservation and its single room row go through the reservation service.
                    // That service's string result becomes this method's result.
                    result = userReserveService.UpdateorAddUReserve_new(ures, UserReserveRoomList, new List<TUReserveRoom>());
                    #endregion
                    // Complete is reached only after every step above has succeeded.
                    scope.Complete();
                    return result;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public Page<THEventPointExchRoomLog> SearchTHEventPointExchRoomLog(THEventPointExchRoomLog thEventPointExchRoomLog, PageUtil pageUtil)
        {
            try
            {
                Page<THEventPointExchRoomLog> p = new Page<THEventPointExchRoomLog>();
                // The page of rows is fetched with pageUtil.
                p.List = BusinessFacade.HEventPointExchRoomLogBusiness.SearchTHEventPointExchRoomLog(thEventPointExchRoomLog, pageUtil);

                // The total count comes from running the same search again with a null pageUtil
                // and counting the rows. With a null pageUtil no count is set.
                if (pageUtil != null)
                {
                    pageUtil.setTotalCount(BusinessFacade.HEventPointExchRoomLogBusiness.SearchTHEventPointExchRoomLog(thEventPointExchRoomLog, null).Count);
                }
                p.pageUtil = pageUtil;

                return p;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        #endregion
    }
}
