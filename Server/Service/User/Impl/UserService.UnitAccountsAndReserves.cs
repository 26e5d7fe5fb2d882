/*
 * Service operations for TUMedi records and guest reservations (TUReserve). Each one hands the
 * work to a business object in BusinessDataAccessFacade.BusinessFacade. Most methods first write
 * the logged-in user's hotel code from User.GetUser() onto the filter or entity, so they need a
 * session user; a few keep a hotel code the caller supplied. Query results come back as Hashtable
 * rows, and some methods add keys such as hotel_name or resevation to those rows in place before
 * wrapping them in a Page with the caller's PageUtil. Write methods report their outcome as
 * Constants codes, and reservation writes also append a reserve log.
 */
using MELREVIO.Server.Business.Data.Hotel.Query;
using MELREVIO.Server.Core;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Helper;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Helper.Text;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service;
using MELREVIO.Server.Service.Sys.Impl;
using log4net;
using MsgPush.Contract;
using Quartz;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Common;
using System.Transactions;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewService;
using MELREVIO.Server.Service.Sys;
namespace MELREVIO.Server.Service.User.Impl
{
    /// <summary>
    /// 在此声明AP方法接口.
    /// </summary>
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService, IUReserveService, IUReserveRoomService, IUOrderService, IUOrderRelaService, IUUserService,
        IURoomPriceService, IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService, IUTeamService, IUMaleModelService, IUProjectRelaService, IUMalePayService,
        IUTogtherService, IUMedRakeBackService, IUHistoryOrderService, IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService, IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService, IUNoteBookService
    {
        #region 协议单位折扣和门市折扣维护

        /// <summary>
        /// 查询协议单位门市折扣维护
        /// </summary>
        /// <param name="uMedi">协议单位门市折扣</param>
        /// <returns>协议单位门市折扣集合</returns>
        public IList<Hashtable> QueryUnitAttcoun(TUMedi uMedi)
        {
            try
            {
                // Sets the IsDisable filter to 0, replacing any value the caller gave. No hotel
                // code is written onto the filter here, unlike QueryOTAAttcoun, so the rows are
                // those the business query returns for any hotel.
                uMedi.IsDisable = 0;
                IList<Hashtable> uMediList = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.QueryUnitAttcoun(uMedi);
                // An empty THHotel filter loads all hotels in one call, so each row's name below
                // comes from an in-memory lookup rather than a query per row.
                var hotelInfo = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel());
                foreach (var item in uMediList)
                {
                    // Matches on the row's hotel_code text. Every row must carry hotel_code, and a
                    // hotel with that code must be in the loaded list before .Name can be read.
                    string hotelName = hotelInfo.FirstOrDefault(X => X.HotelCode == item["hotel_code"].ToString()).Name;
                    // Hashtable.Add throws on a duplicate key, so the business query must not
                    // already return a hotel_name column.
                    item.Add("hotel_name", hotelName);
                }
                return uMediList;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that carries only the message, so
                // callers see neither the original exception type nor its stack trace. Every
                // method below that has a catch block behaves the same way.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 查询协议单位门市折扣维护分页
        /// </summary>
        /// <param name="uMedi">协议单位门市折扣</param>
        /// <param name="pageUtil">分页信息</param>
        /// <returns>协议单位门市折扣集合</returns>
        public Page<Hashtable> QueryUnitAttcounPage(TUMedi uMedi, PageUtil pageUtil)
        {
            try
            {
                // Same filter and hotel_name enrichment as QueryUnitAttcoun, but only the page
                // that pageUtil selects is fetched.
                uMedi.IsDisable = 0;
                Page<Hashtable> page = new Page<Hashtable>();
                IList<Hashtable> uMediList = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.QueryUnitAttcounPage(uMedi, pageUtil);
                var hotelInfo = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel());
                foreach (var item in uMediList)
                {
                    string hotelName = hotelInfo.FirstOrDefault(X => X.HotelCode == item["hotel_code"].ToString()).Name;
                    item.Add("hotel_name", hotelName);
                }
                page.List = uMediList;
                // Returns the caller's pageUtil as it is; this method sets no total count itself.
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 查询门市折扣维护
        /// </summary>
        /// <param name="uMedi">门市折扣</param>
        /// <returns>门市折扣集合</returns>
        public IList<Hashtable> QueryOTAAttcoun(TUMedi uMedi)
        {
            try
            {
                // The session user's hotel code replaces any HotelCode on the filter, so the
                // results cover only the logged-in hotel.
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                uMedi.HotelCode = hotelCode;
                uMedi.IsDisable = 0;
                return BusinessDataAccessFacade.BusinessFacade.UMediBusiness.QueryOTAAttcoun(uMedi);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 协议单位
        /// <summary>
        /// 查询协议单位
        /// </summary>
        /// <param name="uMedi">协议单位</param>
        /// <param name="pageUtil">分页信息</param>
        /// <returns>协议单位集合</returns>
        public Page<Hashtable> QueryUMediPage(TUMedi uMedi, PageUtil pageUtil)
        {
            try
            {
                Page<Hashtable> page = new Page<Hashtable>();
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                uMedi.HotelCode = hotelCode;
                // The query runs twice: once paged to get the rows, and once with a null PageUtil
                // to count every match. For example, 47 matches with a page size of 10 give 10
                // rows and a total of 47.
                IList<Hashtable> uMediList = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.QueryUMediPage(uMedi, pageUtil);
                if (pageUtil != null)
                {
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.UMediBusiness.QueryUMediPage(uMedi, null).Count);
                }
                page.List = uMediList;
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 保存协议单位
        /// </summary>
        /// <param name="uMedi">协议单位实体</param>
        /// <returns>保存是否成功</returns>
        public bool SaveUMedi(TUMedi uMedi)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                // The entity is always saved under the session hotel, whatever HotelCode the
                // caller set.
                uMedi.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SaveUMedi(uMedi);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 修改协议单位
        /// </summary>
        /// <param name="uMedi">协议单位实体</param>
        /// <returns>修改是否成功</returns>
        public bool UpdateUMedi(TUMedi uMedi)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                // The session hotel code is written onto the entity before the update, overwriting
                // any caller value.
                uMedi.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UMediBusiness.UpdateUMedi(uMedi);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 删除协议单位
        /// </summary>
        /// <param name="uMedi">协议单位实体</param>
        /// <returns>0删除失败,1删除成功</returns>
        public string DeleteUMedi(TUMedi uMedi)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                uMedi.HotelCode = hotelCode;
                // The business layer's bool is turned into the SUCCESS or ERROR0 code that callers
                // receive.
                bool b = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.DeleteUMedi(uMedi);
                if (b)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 更新协议单位信息
        /// </summary>
        /// <param name="medi">协议单位实体</param>
        /// <returns>0保存失败,1保存成功,2已存在</returns>
        public string UpdateorAddUMedi(TUMedi medi, List<TUMedRakeBack> mediPriceList)
        {
            try
            {
                // A HotelCode supplied by the caller is kept; the session user is read only when
                // it is null.
                string HotelCode = medi.HotelCode;
                if (medi.HotelCode == null)
                    HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;

                medi.HotelCode = HotelCode;
                bool b = false;

                // This is the lookup key for the existence check: Id, HotelCode and MediCode. When
                // Id is null, only HotelCode and MediCode carry values.
                TUMedi medi_ext = new TUMedi() { Id = medi.Id, HotelCode = HotelCode, MediCode = medi.MediCode };

                // With an Id, a matching row is updated and a missing row is inserted. Without an
                // Id, any match returns ERROR2 and no write happens; otherwise the row is
                // inserted.
                if (medi.Id.HasValue)
                {
                    TUMedi tuMedi = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(medi_ext).FirstOrDefault();
                    if (tuMedi != null)
                    {
                        b = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.UpdateUMedi(medi);
                        // Rake-back rows are processed only after the main write succeeded and the
                        // list is non-empty. The result of each UpdateorAddUMedRakeBack call is
                        // ignored, so a failed item does not change the returned code, although an
                        // exception from it still reaches the catch.
                        if (b == true && mediPriceList != null && mediPriceList.Count > 0)
                        {
                            foreach (var item in mediPriceList)
                            {
                                this.UpdateorAddUMedRakeBack(item);
                            }
                        }
                    }
                    else
                    {
                        b = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SaveUMedi(medi);
                        if (b == true && mediPriceList != null && mediPriceList.Count > 0)
                        {
                            foreach (var item in mediPriceList)
                            {
                                this.UpdateorAddUMedRakeBack(item);
                            }
                        }
                    }
                }
                else
                {
                    TUMedi tuMedi = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(medi_ext).FirstOrDefault();
                    if (tuMedi != null)
                    {
                        // Returned before any write, so a duplicate leaves both the TUMedi and its
                        // rake-back rows untouched.
                        return Constants.ERROR2;
                    }
                    else
                    {
                        b = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SaveUMedi(medi);
                        if (b == true && mediPriceList != null && mediPriceList.Count > 0)
                        {
                            foreach (var item in mediPriceList)
                            {
                                this.UpdateorAddUMedRakeBack(item);
                            }
                        }
                    }
                }
                // b is still false here only if the chosen save or update returned false.
                if (b)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 协议单位业绩统计
        /// <summary>
        /// 查询协议单位业绩(all)
        /// </summary>
        /// <param name="rip">协议单位实体</param>
        /// <returns>协议单位list</returns>
        public IList<UnitPerformanceTotal> SelectUnitPerformanceTotal(TUProtocolUnit rip)
        {
            // There is no try/catch and no hotel code is written onto the filter; rip goes to the
            // business query exactly as given.
            return BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SelectUnitPerformanceTotal(rip);
        }
        #endregion

        /// <summary>
        /// 查询客人预订列表
        /// </summary>
        /// <param name="uReserve">客人预订</param>
        /// <returns>客人预订列表</returns>
        public List<TUReserve> SearchUReserve(TUReserve uReserve)
        {
            try
            {
                // The session hotel is filled in only when Hotelcode is null, so callers can query
                // another hotel. SearchUReservePage always overwrites it instead.
                if (uReserve.Hotelcode == null)
                {
                    string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    uReserve.Hotelcode = hotelCode;
                }

                return BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(uReserve);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 查询客人预订分页
        /// </summary>
        /// <param name="uReserve">客人预订</param>
        /// <param name="pageUtil">分页信息</param>
        /// <returns>客人预订集合</returns>
        public Page<TUReserve> SearchUReservePage(TUReserve uReserve, PageUtil pageUtil)
        {
            try
            {
                Page<TUReserve> page = new Page<TUReserve>();
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                // The session hotel code always replaces the caller's value before both the paged
                // query and the count query.
                uReserve.Hotelcode = hotelCode;
                List<TUReserve> uReserveList = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReservePage(uReserve, pageUtil);
                if (pageUtil != null)
                {
                    // The total comes from rerunning the query without paging and counting the
                    // rows, the same way as in QueryUMediPage.
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReservePage(uReserve, null).Count);
                }
                page.List = uReserveList;
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public IList<Hashtable> QueryUReserve(TUReserve uReserve)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                // The caller's Hotelcode is always replaced by the session hotel code.
                uReserve.Hotelcode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.QueryUReserve(uReserve);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// ESSBUSSLIBX-110-物联网预订查询中的，含有“入住”状态订单的数量
        /// </summary>
        /// <param name="uReserve"></param>
        /// <returns></returns>
        public IList<Hashtable> SelectDestineRoomAmount(TUReserve uReserve)
        {
            try
            {
                // Only these six keys reach the business query; any other TUReserve fields the
                // caller set are ignored.
                Hashtable ht = new Hashtable();
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                ht.Add("HotelCode", hotelCode);
                ht.Add("State", uReserve.State);
                ht.Add("CreateTime1", uReserve.CreateTime1);
                ht.Add("CreateTime2", uReserve.CreateTime2);
                ht.Add("InTime1", uReserve.InTime1);
                ht.Add("InTime2", uReserve.InTime2);

                return BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SelectDestineRoomAmount(ht);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 查询客人预订分页
        /// </summary>
        /// <param name="uReserve">客人预订</param>
        /// <param name="pageUtil">分页信息</param>
        /// <returns>客人预订集合</returns>
        public Page<Hashtable> QueryUReservePage(TUReserve uReserve, PageUtil pageUtil, out List<Hashtable> u_roomlist)
        {
            u_roomlist = new List<Hashtable>();
            try
            {
                Page<Hashtable> page = new Page<Hashtable>();
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;

                // A non-blank Hotelcode from the caller wins, and the local hotelCode follows it
                // so the room lookup uses the same hotel. GetUser() is still read first, so a
                // session user is needed even then.
                if (string.IsNullOrWhiteSpace(uReserve.Hotelcode))
                {
                    uReserve.Hotelcode = hotelCode;
                }
                else
                {
                    hotelCode = uReserve.Hotelcode;
                }
                // Both services are resolved by name from the Spring container on every call.
                var accountservice = SpringContextHolder<IHAccounts>.GetObject("HotelService");
                var IReserveRoomService = SpringContextHolder<IUReserveRoomService>.GetObject("UserService");

                var list = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.QueryUReservePage(uReserve, pageUtil);
                // An empty page skips all enrichment. This also avoids the Substring below, which
                // would get a length of -1 on an empty string and throw.
                if(list.Count > 0)
                {
                    var orderNoStr = "";
                    // Builds a quoted, comma-separated order list: orders R1 and R2 give
                    // "'R1','R2',", and the next line cuts the trailing comma to leave
                    // "'R1','R2'". That one string fetches the accounts and the room rows for the
                    // whole page in two queries.
                    list.ToList().ForEach(item => orderNoStr += string.Format("'{0}',", item["order_no"]));
                    orderNoStr = orderNoStr.Substring(0, orderNoStr.Count() - 1);
                    var hAccounntList = accountservice.SearchHAccounts(new THAccounts { WhereInNo = orderNoStr });

                    var u_Reserve_roomList = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SelectDestineRoom(new TUReserve { Hotelcode = hotelCode }, orderNoStr);

                    for (var i = 0; i < list.Count; i++)
                    {
                        // Keeps the room rows whose main_order_no matches this order, dropping
                        // those whose RoomStat is "房已退".
                        var _u_Reserve_roomList = u_Reserve_roomList.ToList().Where(x => x["main_order_no"].ToString().Equals(list[i]["order_no"].ToString()))
                            .Where(m => !m["RoomStat"].ToString().Equals("房已退")).ToList();
                        decimal reservation = 0;
                        // If any remaining room row has state "2", "3" or "4", the order's deposit
                        // is reported as 0 instead of being summed from accounts.
                        var SASUAWAKE = _u_Reserve_roomList.Where(x => x["state"].ToString().Equals("2")).ToList();
                        var Destined = _u_Reserve_roomList.Where(x => x["state"].ToString().Equals("3")).ToList();
                        var CheckedIn = _u_Reserve_roomList.Where(x => x["state"].ToString().Equals("4")).ToList();
                        if (CheckedIn.Count() > 0 || SASUAWAKE.Count() > 0 || Destined.Count() > 0)
                        {
                            // The key is spelled resevation, and callers must read that exact key.
                            list[i].Add("resevation", 0);
                        }
                        else
                        {
                            string order_no = list[i]["order_no"].ToString();
                            var _hAccounntList = hAccounntList.ToList().Where(x => x.No.Equals(order_no));
                            // Adds the Amount of account rows whose BusinessType contains
                            // YW-JS-DJ, plus YW-JS-SK-HYK rows that carry one specific
                            // BusinessDetail text, then subtracts YW-JS-TK rows. Null amounts
                            // count as 0. For example, DJ rows of 300 and 200, one matching HYK
                            // row of 100 and a TK row of 150 give 450.
                            _hAccounntList.Where(x => x.BusinessType.Contains("YW-JS-DJ")).ToList().ForEach(x => reservation += x.Amount == null ? 0 : x.Amount.Value);
                            _hAccounntList.Where(x => x.BusinessType.Contains("YW-JS-SK-HYK") && x.BusinessDetail == "金天鹅微信直连预订金").ToList().ForEach(x => reservation += x.Amount == null ? 0 : x.Amount.Value);
                            _hAccounntList.Where(x => x.BusinessType.Contains("YW-JS-TK")).ToList().ForEach(x => reservation -= Convert.ToDecimal(x.Amount == null ? 0 : x.Amount));
                            // The sum is rounded to two decimals and stored as a float (Single),
                            // whereas the zero case above stores an int.
                            list[i].Add("resevation", Convert.ToSingle(Math.Round(Convert.ToSingle(reservation), 2)));
                        }
                        string order_no1 = list[i]["order_no"].ToString();
                        // u_roomlist collects the filtered room rows of every order on the page,
                        // in page order, for the caller to pair with the returned list.
                        foreach (var item in _u_Reserve_roomList)
                        {
                            u_roomlist.Add(item);
                        }
                    }
                }
                page.List = list;
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 查询客人预订分页
        /// </summary>
        /// <param name="uReserve">客人预订</param>
        /// <param name="pageUtil">分页信息</param>
        /// <returns>客人预订集合</returns>
        public Page<Hashtable> QueryUReservePage_ww(TUReserve uReserve, PageUtil pageUtil, out List<Hashtable> u_roomlist)
        {
            // The out list is assigned before the try, so every path that returns has set it.
            u_roomlist = new List<Hashtable>();
            try
            {
                Page<Hashtable> page = new Page<Hashtable>();
                string hotelCode = uReserve.Hotelcode;
                // Works without a session user: hotelCode then starts from the caller's value. The
                // caller's non-blank Hotelcode still wins below, and the session hotel is used
                // only when it is blank.
                if (MELREVIO.Server.Service.Common.User.GetUser() != null)
                {
                    hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                }
               

                if (string.IsNullOrWhiteSpace(uReserve.Hotelcode))
                {
                    uReserve.Hotelcode = hotelCode;
                }
                else
                {
                    hotelCode = uReserve.Hotelcode;
                }
                var accountservice = SpringContextHolder<IHAccounts>.GetObject("HotelService");
                var IReserveRoomService = SpringContextHolder<IUReserveRoomService>.GetObject("UserService");
               
                var list = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.QueryUReservePage_ww(uReserve, pageUtil);

                for (var i = 0; i < list.Count; i++)
                {
                    var orderNo = list[i]["order_no"].ToString();
                    // One account query per order, filtered only by a YW-JS-DJ BusinessTypeLike
                    // match. There is no refund subtraction, no zeroing by room state and no
                    // rounding, and the sum is stored as a decimal.
                    var _hAccounntList = accountservice.SearchHAccounts(new THAccounts { No = orderNo, BusinessTypeLike = "YW-JS-DJ" });

                    decimal reservation = 0;
                    _hAccounntList.ForEach(x => reservation += x.Amount == null ? 0 : x.Amount.Value);
                    list[i].Add("resevation", reservation);

                    // Room rows are fetched per order through the container-resolved
                    // IUReserveRoomService, and all of them are collected with no RoomStat filter.
                    var u_Reserve_roomList = IReserveRoomService.SelectDestineRoom(new TUReserve { OrderNo = list[i]["order_no"].ToString(), Hotelcode = hotelCode });
                    foreach (var item in u_Reserve_roomList)
                    {
                        u_roomlist.Add(item);
                    }
                }

                if (pageUtil != null)
                {
                    // The total is the row count of UReserveBusiness.QueryUReservePage run without
                    // paging on the same filter.
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.QueryUReservePage(uReserve, null).Count);
                }
                page.List = list;
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 预订查询功能分页
        /// </summary>
        /// <param name="uReserve"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public Page<Hashtable> QueryUReserveAndRoom(TUReserve uReserve, PageUtil pageUtil, string roomState)
        {
            try
            {
                Page<Hashtable> page = new Page<Hashtable>();
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                Hashtable ht = new Hashtable();
                // Copies every public property of uReserve, including null values, into the table
                // under its property name. Because Hashtable.Add rejects duplicate keys, TUReserve
                // must have no property named RoomState for the next Add to succeed.
                foreach (System.Reflection.PropertyInfo pro in uReserve.GetType().GetProperties())
                {
                    ht.Add(pro.Name, pro.GetValue(uReserve, null));
                }
                ht.Add("RoomState", roomState);
                // The indexer overwrites the Hotelcode entry already copied from the properties,
                // where Add would throw; the session hotel always wins.
                ht["Hotelcode"] = hotelCode;

                IList<Hashtable> uReserveList = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.QueryUReserveAndRoom(ht, pageUtil);

                // When InTime is set to a day other than today, rows with order_source "2", or "3"
                // with a non-null order_type, are removed after the query. Equals compares the
                // boxed cell with a string, so only string-typed values match. Removing rows after
                // paging can leave fewer rows than the page size.
                if (uReserve.InTime.HasValue && uReserve.InTime.Value.Date != DateTime.Now.Date)
                {
                    // The matches are copied to a separate list first, so removing them does not
                    // change a collection while it is being enumerated.
                    var tempList = uReserveList.Where(p => p["order_source"].Equals("2") || (p["order_source"].Equals("3") && p["order_type"] != null)).ToList();
                    foreach (var item in tempList)
                    {
                        uReserveList.Remove(item);
                    }
                }

                page.List = uReserveList;
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 保存客人预订
        /// </summary>
        /// <param name="uReserve">客人预订实体</param>
        /// <returns>0保存失败,1保存成功</returns>
        public string SaveUReserve(TUReserve uReserve)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                // Always saved under the session hotel; an OrderSource that is null or empty
                // defaults to "0".
                uReserve.Hotelcode = hotelCode;
                if (string.IsNullOrEmpty(uReserve.OrderSource))
                {
                    uReserve.OrderSource = "0";
                }
                bool b = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SaveUReserve(uReserve);
                if (b)
                {
                    // The reserve log is written only after a successful save, with null as the
                    // second argument.
                    SaveReserveLog(uReserve, null);
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 修改客人预订
        /// </summary>
        /// <param name="uReserve">客人预订实体</param>
        /// <returns>修改是否成功</returns>
        public string UpdateUReserve(TUReserve uReserve)
        {
            try
            {
                // A Hotelcode set by the caller is kept; the session hotel fills it only when it
                // is null.
                if(uReserve.Hotelcode == null)
                {
                    string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    uReserve.Hotelcode = hotelCode;
                }
                bool b = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(uReserve);

                if (b)
                {

                    // The log is written first, so a later failure in the message step still
                    // leaves a log entry, although the caller then gets an exception.
                    SaveReserveLog(uReserve, null);
                    //pms 一步上账走这里
                    string hotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = uReserve.Hotelcode }).First().QlyHotelCode;
                    if (!string.IsNullOrEmpty(hotelcode))
                    {
                        THXmlUpdown pms2 = new THXmlUpdown { Hotelcode = uReserve.Hotelcode, QlyHotelcode = hotelcode };

                        if (uReserve.OrderSource != null)
                        {
                            if (uReserve.OrderSource.Equals("6"))//去哪儿
                            {
                                // Only State "0" maps to "1"; every other state maps to "4". The
                                // result is sent together with ThirdOrderNo.
                                string state = uReserve.State.Equals("0") ? "1" : "4";//1确认 4取消

                                SaveHXmlUpdown(pms2, BusinessType.去哪儿订单状态订阅, "3", string.Empty,
                                    uReserve.ThirdOrderNo, state, string.Empty);
                            }
                            //美团 3 2 4不改为新订单
                            if (!"4".Equals(uReserve.OrderSource) && !"2".Equals(uReserve.OrderSource) && !"3".Equals(uReserve.OrderSource))
                            {
                                SaveHXmlUpdown(pms2, MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.预订一步上账, "3", uReserve.Id.ToString(), string.Empty, string.Empty,
                                    string.Empty);
                            }
                        }
                        else
                        {
                            // A reservation with no OrderSource always queues the 预订一步上账 message.
                            SaveHXmlUpdown(pms2, MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.预订一步上账, "3", uReserve.Id.ToString(), string.Empty, string.Empty, string.Empty);
                        }

                    }


                    // SUCCESS reflects the reservation update; the queued messages do not affect
                    // the returned code.
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
