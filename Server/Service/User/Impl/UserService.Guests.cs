/*
 * Implements the guest, member-password, member-history and member-rebate parts of the partial
 * UserService, mostly by stamping the logged-in user's hotel code onto a query object and handing
 * it to the business facade. Paged searches wrap the facade's rows in a Page with the caller's
 * PageUtil, and several run the same query a second time without paging to fill in the total
 * count. Guest saves match an existing archive by name and certificate number, then create or
 * update it, copy the guest fields onto the order, and store a photo blob only if the guest has
 * none. When the hotel has the XiezhuSystems integration open, they then send an order-change
 * notification on a background thread. Most methods catch every failure and rethrow a plain
 * Exception that carries only the original message.
 */
#region using
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Collections;
using System.Linq;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Core.Service.Impl;
using System.ServiceModel.Activation;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.LockCard;
using MELREVIO.Server.Service.Workspace.Message;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Common.Filter;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Models.Room;
using Constants = MELREVIO.Server.Common.Constants;
#endregion

namespace MELREVIO.Server.Service.User.Impl
{
    ///<summary>
    /// 人员管理服务
    ///</summary>
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService, IUReserveService,
        IUReserveRoomService, IUOrderService, IUOrderRelaService, IUUserService, IURoomPriceService,
        IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService,
        IUTeamService, IUMaleModelService, IUProjectRelaService, IUMalePayService, IUTogtherService,
        IUMedRakeBackService, IUHistoryOrderService, IUProtocolPriceService, ISetLinkService,
        IUBreakfastVoucherService, IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService,IUNoteBookService
    {
        #region 人员管理
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="member">会员</param>
        /// <param name="oldPwd">原密码</param>
        /// <param name="newPwd">新密码</param>
        /// <param name="okNewPwd">确认的新密码</param>
        /// <param name="isRemOldPwd">原密码匹配标识</param>
        /// <returns>Success或exception</returns>
        public string UpdatePwd(TUMember member, string oldPwd, string newPwd, string okNewPwd, bool isRemOldPwd)
        {
            // Every failure below, including the constant-message exceptions thrown on purpose,
            // reaches the outer catch and is rethrown with the same message, so callers read the
            // Constants text as the error message.
            try
            {
                // The hotel code comes from the logged-in user. First() throws if no hotel record
                // matches it, and that failure surfaces through the outer catch before any
                // password check runs.
                string HotelCode = Common.User.GetUser().HotelCode;
                string QlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new Models.Hotel.THHotel() { HotelCode = HotelCode }).First().QlyHotelCode;
                // The confirmation check runs before the old-password check, so a mismatched
                // confirmation throws Constants.OLDPWD even when the old password is also wrong.
                if (!newPwd.Equals(okNewPwd))
                {
                    throw new Exception(Constants.OLDPWD);
                }
                else
                {
                    // The old password is compared with member.Password as the caller supplied it,
                    // not with a stored value. Passing isRemOldPwd as true skips this comparison
                    // entirely.
                    if (!oldPwd.Equals(member.Password) && !isRemOldPwd)
                    {
                        throw new Exception(Constants.OLDPWDERROR);
                    }
                    else
                    {
                        List<TUMember> list;
                        try
                        {
                            // Looking up by Id only confirms that the member exists; the stored
                            // record is never used to build the update.
                            list = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new Models.User.TUMember() { Id = member.Id });
                        }
                        catch (Exception e)
                        {
                            // Any lookup failure is replaced by GETMEMBERERROR, so the underlying
                            // cause is not passed on.
                            throw new Exception(Constants.GETMEMBERERROR);
                        }

                        // Exactly one stored row is required. Zero rows or duplicate rows for the
                        // Id both end in GETGUESTERROR.
                        if (list.Any() && list.Count == 1)
                        {
                            bool flag = false;
                            try
                            {
                                // The new password is written onto the caller's own member object
                                // before the update runs, so that object holds the new password
                                // even if the update then fails.
                                member.Password = newPwd;
                                flag = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(member,QlyHotelCode,HotelCode);
                            }
                            catch (Exception e)
                            {
                                throw new Exception(Constants.UPDATEGUESTERROR);
                            }
                            // A false result from the update is treated the same as an exception
                            // thrown by the update.
                            if (!flag)
                            {
                                throw new Exception(Constants.UPDATEGUESTERROR);
                            }
                        }
                        else
                        {
                            throw new Exception(Constants.GETGUESTERROR);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            // Reached only when no exception was thrown, so Constants.SUCCESS means the update
            // returned true.
            return Constants.SUCCESS;
        }

        /// <summary>
        /// 查询消费记录
        /// </summary>
        /// <param name="uMember"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryTuMemberHis(Models.User.TUMember uMember)
        {
            try
            {
                // HotelCode on the passed object is overwritten with the current user's hotel,
                // which limits the history query to that hotel and changes the caller's object.
                string hotelCode = Common.User.GetUser().HotelCode;
                uMember.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.QueryTuMemberHis(uMember);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 查询充值记录
        /// </summary>
        /// <param name="uMember"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryTuMembeRecharge(Models.User.TUMember uMember)
        {
            try
            {
                // Same hotel stamping as the consumption history query, here applied to recharge
                // records.
                string hotelCode = Common.User.GetUser().HotelCode;
                uMember.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.QueryTuMembeRecharge(uMember);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        //根据条件查询会员信息
        /// <summary>
        /// 查询会员列表
        /// </summary>
        /// <param name="uMember"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public Page<Hashtable> QueryUMemberList(Models.User.TUMember uMember, PageUtil pageUtil)
        {
            try 
	        {	        
		       // Unlike the neighbouring member queries, this one adds no hotel code and does not
		       // set a total count itself; pageUtil is passed through and returned unchanged by
		       // this method.
		       Page<Hashtable> lp;
		       lp = new Page<Hashtable>();
		       IList<Hashtable> list = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.QueryUMemberList(uMember, pageUtil);
		       lp.List = list;
		       lp.pageUtil = pageUtil;
		       return lp;
	        }
	        catch (Exception ex)
	        {
		       throw new Exception(ex.Message);
	        }
        }
        #endregion

        #region 宾客管理
        /// <summary>
        /// 按条件单表查询宾客
        /// </summary>
        /// <param name="uGuest">宾客</param>
        /// <returns>宾客单表集合</returns>
        public List<TUGuest> SearchUGuest(TUGuest uGuest)
        {
            // Delegates directly with no try/catch, so facade exceptions reach the caller with
            // their original type.
            return BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(uGuest);
        }
        /// <summary>
        /// 只根据手机号码单表查询宾客(20150626 解决订房订单的手机号与宾客不一致的情况)
        /// </summary>
        /// <param name="uGuest">宾客</param>
        /// <returns>宾客单表集合</returns>
        public List<TUGuestByPhone> SearchUGuestByPhone(TUGuest uGuest)
        {
            // Matches on phone number only and, like SearchUGuest, lets facade exceptions pass
            // unchanged.
            return BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuestByPhone(uGuest);
        }
        /// <summary>
        /// 分页查询在住宾客
        /// </summary>
        /// <param name="uGuest"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public Page<TUGuest> SearchCheckInUGuest(TUGuest uGuest, PageUtil pageUtil)
        {
            // The paged query fills the list, and the same criteria with a null PageUtil return
            // every match, whose Count becomes the total. Example: 45 in-house guests with a page
            // size of 20 gives a list of 20 and a total count of 45. With a null pageUtil only the
            // first query runs and page.pageUtil is null.
            Page<TUGuest> page = new Page<TUGuest>();
            IList<TUGuest> list = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchCheckInUGuest(uGuest, pageUtil);
            if (pageUtil != null)
            {
                pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchCheckInUGuest(uGuest, null).Count);
            }
            page.List = list;
            page.pageUtil = pageUtil;
            return page;
        }
        /// <summary>
        /// 分页查询在住宾客信息
        /// </summary>
        /// <param name="tUGuest"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public Page<Hashtable> SearchCheckInUGuestInfo(Hashtable tUGuest, PageUtil pageUtil)
        {
            try{
                Page<Hashtable> page = new Page<Hashtable>();
                string hotelCode = Common.User.GetUser().HotelCode;
                // Hashtable.Add throws if the caller's table already holds a "HotelCode" key, so
                // callers must leave that key out. The added entry also stays in the caller's
                // table after the call.
                tUGuest.Add("HotelCode", hotelCode);
                IList<Hashtable> list = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchCheckInUGuestInfo(tUGuest, pageUtil);
                // Same two-query pattern as SearchCheckInUGuest: a paged fetch for the rows, then
                // an unpaged fetch whose Count sets the total.
                if (pageUtil != null)
                {
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchCheckInUGuestInfo(tUGuest, null).Count);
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
        /// 关联查询宾客
        /// </summary>
        /// <param name="uGuest">宾客（包含宾客信息和订单信息，订单信息继承自订房订单）</param>
        /// <returns>宾客集合</returns>
        public IList<Hashtable> QueryUGuest(TUGuest uGuest)
        {
            return null;
        }
        /// <summary>
        /// 按编号删除宾客
        /// </summary>
        /// <param name="uGuest">宾客</param>
        /// <returns>true或exception</returns>
        public bool DeleteUGuest(TUGuest uGuest)
        {
            return false;
        }
        /// <summary>
        /// 根据姓名和证件号查询宾客档案，如存在同步信息，不存在或一致就新增
        /// 根据宾客姓名和证件号
        /// 若有旧档案号则调用更新订单的相关信息{姓名,证件号，手机，性别，邮箱，地址，档案号}，否则只要保存宾客
        /// 若为预订则更新订单信息{姓名,证件号，手机，性别，邮箱，地址，档案号}，否则只要保存宾客
        /// </summary>
        /// <param name="uGuest">宾客</param>
        /// <param name="orderNo">订单号</param>
        /// <returns>true或exception</returns>
        public bool UpdateUGuest(TUGuest uGuest, string orderNo, bool isEdit)
        {
            // The photo bytes are taken before uGuest may be replaced by the stored record, so the
            // photo saved later is always the caller's.
            byte[] imgbytes = uGuest.Photo;
            string HotelCode = Common.User.GetUser().HotelCode;
            string QlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new Models.Hotel.THHotel() { HotelCode = HotelCode }).First().QlyHotelCode;
            // The archive match uses only name and certificate number, with no hotel code in the
            // criteria.
            List<TUGuest> list = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new Models.User.TUGuest() { Name = uGuest.Name, CertNo = uGuest.CertNo });
            bool flag = false;
            // No existing archive: BlackTime is stamped with the current time, the Id is cleared
            // so no caller-supplied Id goes into the insert, and a new archive number is drawn
            // from the serial generator under the UGUEST key.
            if (!list.Any())
            {
                uGuest.BlackTime = DateTime.Now;
                uGuest.Id = null;
                uGuest.ArchivesNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.UGUEST);

                long li = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SaveUGuest(uGuest);
                // flag takes the longtobool conversion of the value returned by the save.
                flag = li.longtobool();
            }
            else
            {
                // An archive exists: if the caller's archive number differs from the stored one,
                // the stored guest replaces the caller's object and nothing is written for the
                // guest. Only when the numbers match is the caller's data saved over the archive.
                if (!string.Equals(uGuest.ArchivesNo, list[0].ArchivesNo))
                {
                    uGuest = list[0];
                }
                else
                {
                    flag = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.UpdateUGuest(uGuest);//修改宾客
                }
            }
            // When isEdit is false the order's guest fields are overwritten from whichever guest
            // object is current, and flag becomes the order update's result. For example, a new
            // guest saved with isEdit false returns the order update's result, not the save's.
            if (!isEdit)
            {
                flag = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrderGuest(new TUOrder() 
                { 
                    OrderNo = orderNo, 
                    Name = uGuest.Name, 
                    Spell=uGuest.Spell,
                    CredTypeCode = uGuest.CertType,
                    CredNo = uGuest.CertNo,
                    Email = uGuest.Email,
                    ArchivesNo = uGuest.ArchivesNo
                }, QlyHotelCode, HotelCode);
            }
            // The guest Id is round-tripped through its string form, so an Id with no numeric
            // value makes long.Parse throw here.
            long id = long.Parse(uGuest.Id.ToString());
            // The photo is stored only when no blob exists for this guest in t_u_guest, so an
            // existing photo is never replaced by this method.
            int i = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SearchHObjBlob(new THObjBlob() { ObjectId = id, TableName = "t_u_guest" }).Count();
            if (i <= 0)
            {
                // HotelService is resolved by name from the Spring context holder each time a
                // photo has to be saved.
                MELREVIO.Server.Service.Hotel.IHotelService hotel = SpringContextHolder<MELREVIO.Server.Service.Hotel.IHotelService>.GetObject("HotelService");
                hotel.SaveBlobFile("t_u_guest", id, "宾客相片", imgbytes);
                id.longtobool();
            }
            // The notification comes after all database writes. It only starts a thread and
            // returns, so its outcome never affects flag.
            SendXiezhuGuestInfo(uGuest, orderNo, HotelCode);
            return flag;
        }

        /// <summary>
        /// 修改客人信息调用携程变更订单通知接口
        /// </summary>
        public void SendXiezhuGuestInfo(TUGuest uGuest, string orderNo, string hotelCode)
        {
            // The outer try covers only the GetOpen check and starting the thread. Failures inside
            // the thread are logged by the inner catch, and nothing is reported back to the
            // caller.
            try
            {
                XiezhuSystems Xiezhu = new XiezhuSystems();
                // GetOpen decides per hotel whether any notification is sent; when it returns
                // false the method does nothing.
                if (Xiezhu.GetOpen(hotelCode))
                {
                    // The delegate captures uGuest, orderNo and hotelCode and reads them later on
                    // the new thread, so changes the caller makes to uGuest after this call can
                    // show up in the request.
                    System.Threading.Thread th = new System.Threading.Thread(delegate()
                    {
                        try
                        {
                        List<NewModel.XieZhu.Request.OrdernotifyChangeReq> req = new List<NewModel.XieZhu.Request.OrdernotifyChangeReq>();
                        // The first link with Islink equal to 1 supplies the group id and name. If
                        // no link, hotel, order, room type or order relation is found, the null
                        // dereference below throws and is logged by the inner catch, and nothing
                        // is sent.
                        THLink link = BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.SearchHLink(new THLink() { Islink = 1 }).FirstOrDefault();
                        THHotel model = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new Models.Hotel.THHotel() { HotelCode = hotelCode }).FirstOrDefault();
                        TUOrder order = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new Models.User.TUOrder() { Hotelcode = hotelCode, OrderNo = orderNo }).FirstOrDefault();
                        string HotelGroupId = link.LinkCode;
                        string HotelGroupName = link.LinkName;
                        string HotelName = model.Name;
                        TRRoomType roomType = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = order.RoomTypeCode, HotelCode = hotelCode }).FirstOrDefault();
                        TUOrderRela orderRela = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { OrderNo = order.OrderNo, Hotelcode = hotelCode }).FirstOrDefault();
                        // CityCode is the first six characters of the certificate number, or the
                        // fixed "320500" when the number is shorter than six. Dates use the
                        // round-trip "o" format, and CheckInTime, DueCheckOutTime and Price must
                        // have values or .Value throws. Sex, order state and order source go
                        // through SexIdToString, OrderStateToDesc and OrderSourceToDesc.
                        NewModel.XieZhu.Request.OrdernotifyChangeReq r = new NewModel.XieZhu.Request.OrdernotifyChangeReq()
                        {
                            PMSCode = "MELREVIO",
                            IDType = 0,
                            IDNo = uGuest.CertNo,
                            Name = uGuest.Name,
                            Mobile = uGuest.Mobile == null ? "" : uGuest.Mobile,
                            Sex = SexIdToString(uGuest.Sex.ToString()),
                            Email = uGuest.Email == null ? "" : uGuest.Email,
                            CityCode = uGuest.CertNo.Length < 6 ? "320500" : uGuest.CertNo.Substring(0, 6),
                            CityName = "",
                            HotelGroupId = HotelGroupId,
                            HotelGroupName = HotelGroupName,
                            HotelId = hotelCode,
                            HotelName = HotelName,
                            RoomType = order.RoomTypeCode,
                            RoomTypeDesc = roomType.RoomTypeTitle,
                            RoomNo = order.RoomNo,
                            OrderNo = order.OrderNo,
                            ResrvMan = order.Name,
                            OrderStatus = orderRela.InState,
                            OrderStatusDesc = OrderStateToDesc(orderRela.InState),
                            CheckInDate = order.CheckInTime.Value.ToString("o"),
                            CheckOutDate = order.DueCheckOutTime.Value.ToString("o"),
                            OrderFrom = OrderSourceToDesc(order.OrderSource),
                            Price = order.Price.Value.ToString(),
                            Remark = order.Remark == null ? "" : order.Remark
                        };
                        req.Add(r);
                        // The single request is sent as a one-element list. A false result is only
                        // logged.
                        bool s = Xiezhu.OrdernotifyChange(req);
                        if (!s)
                        {
                            log.Error("变更订单通知失败");
                        }
                        }
                        catch (Exception ex)
                        {
                            log.Error("修改客人信息调用携程变更订单通知接口失败:" + ex.Message);
                        }
                    })
                    {
                        // A background thread does not keep the process alive, so a notification
                        // still running at shutdown can be cut off.
                        Name = "修改客人信息调用携程变更订单通知接口线程",
                        IsBackground = true
                    };
                    th.Start();
                }
            }
            catch (Exception ex)
            {
                // Reached only if GetOpen or the thread setup throws; the exception is logged and
                // not rethrown.
                log.Error("修改客人信息调用携程变更订单通知接口失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 修改客人信息调用携程变更订单通知接口-批量
        /// </summary>
        public void SendXiezhuInfoByBatch(List<TuGuestByRoom> guestroom, string hotelCode)
        {
            // Batch form of SendXiezhuGuestInfo: one request is built per guest-room entry and all
            // of them go out in a single call.
            try
            {
                XiezhuSystems Xiezhu = new XiezhuSystems();
                if (Xiezhu.GetOpen(hotelCode))
                {
                    // The guestroom list is captured and enumerated later on the background
                    // thread, so it should not be changed by the caller after this returns.
                    System.Threading.Thread th = new System.Threading.Thread(delegate()
                    {
                        try
                        {
                        List<NewModel.XieZhu.Request.OrdernotifyChangeReq> req = new List<NewModel.XieZhu.Request.OrdernotifyChangeReq>();
                        // Link and hotel are read once for the whole batch, then reused for every
                        // entry.
                        THLink link = BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.SearchHLink(new THLink() { Islink = 1 }).FirstOrDefault();
                        THHotel model = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new Models.Hotel.THHotel() { HotelCode = hotelCode }).FirstOrDefault();
                        // The loop sits inside one try, so a single entry with a missing order,
                        // room type or relation aborts the whole batch and no notification is sent
                        // for any entry.
                        foreach (var item in guestroom)
                        {
                            TUOrder order = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new Models.User.TUOrder() { Hotelcode = hotelCode, OrderNo = item.OrderNo }).FirstOrDefault();
                            string HotelGroupId = link.LinkCode;
                            string HotelGroupName = link.LinkName;
                            string HotelName = model.Name;
                            TRRoomType roomType = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = order.RoomTypeCode, HotelCode = hotelCode }).FirstOrDefault();
                            TUOrderRela orderRela = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { OrderNo = order.OrderNo, Hotelcode = hotelCode }).FirstOrDefault();
                            // The fields are filled exactly as in the single-guest request, taken
                            // from item.TuGuest and that entry's order.
                            NewModel.XieZhu.Request.OrdernotifyChangeReq r = new NewModel.XieZhu.Request.OrdernotifyChangeReq()
                            {
                                PMSCode = "MELREVIO",
                                IDType = 0,
                                IDNo = item.TuGuest.CertNo,
                                Name = item.TuGuest.Name,
                                Mobile = item.TuGuest.Mobile == null ? "" : item.TuGuest.Mobile,
                                Sex = SexIdToString(item.TuGuest.Sex.ToString()),
                                Email = item.TuGuest.Email == null ? "" : item.TuGuest.Email,
                                CityCode = item.TuGuest.CertNo.Length < 6 ? "320500" : item.TuGuest.CertNo.Substring(0, 6),
                                CityName = "",
                                HotelGroupId = HotelGroupId,
                                HotelGroupName = HotelGroupName,
                                HotelId = hotelCode,
                                HotelName = HotelName,
                                RoomType = order.RoomTypeCode,
                                RoomTypeDesc = roomType.RoomTypeTitle,
                                RoomNo = order.RoomNo,
                                OrderNo = order.OrderNo,
                                ResrvMan = order.Name,
                                OrderStatus = orderRela.InState,
                                OrderStatusDesc = OrderStateToDesc(orderRela.InState),
                                CheckInDate = order.CheckInTime.Value.ToString("o"),
                                CheckOutDate = order.DueCheckOutTime.Value.ToString("o"),
                                OrderFrom = OrderSourceToDesc(order.OrderSource),
                                Price = order.Price.Value.ToString(),
                                Remark = order.Remark == null ? "" : order.Remark
                            };
                            req.Add(r);
                        }

                        // All collected requests go out in one call, and a false result is only
                        // logged.
                        bool s = Xiezhu.OrdernotifyChange(req);
                        if (!s)
                        {
                            log.Error("变更订单通知失败");
                        }
                        }
                        catch (Exception ex)
                        {
                            log.Error("修改客人信息调用携程变更订单通知接口失败:" + ex.Message);
                        }
                    })
                    {
                        Name = "修改客人信息调用携程变更订单通知接口线程",
                        IsBackground = true
                    };
                    th.Start();
                }
            }
            catch (Exception ex)
            {
                log.Error("修改客人信息调用携程变更订单通知接口失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 保存宾客-批量修改
        /// </summary>
        /// <param name="guestroom"></param>
        /// <returns></returns>
        public bool SaveGuestByBatch(List<TuGuestByRoom> guestroom)
        {
            // The hotel codes are resolved once, outside the try, so a missing hotel record fails
            // before any entry is processed and without the rethrow wrapper.
            string HotelCode = Common.User.GetUser().HotelCode;
            string QlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new Models.Hotel.THHotel() { HotelCode = HotelCode }).First().QlyHotelCode;
            bool flag = false;
            try
            {
                // Entries are written one after another. An exception partway through leaves the
                // earlier entries saved and skips the notification.
                for (int i = 0; i < guestroom.Count; i++)
                {
                    GetPingyin gp = new GetPingyin();
                    List<TUGuest> list = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new Models.User.TUGuest() { Name = guestroom[i].TuGuest.Name, CertNo = guestroom[i].TuGuest.CertNo });
                    if (!list.Any())
                    {
                        guestroom[i].TuGuest.Id = null;
                        // Spell is regenerated from the name with GetPingyin.Convert(name, false)
                        // for new and existing guests alike, replacing any caller value.
                        guestroom[i].TuGuest.Spell = gp.Convert(guestroom[i].TuGuest.Name, false);
                        guestroom[i].TuGuest.ArchivesNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.UGUEST);

                        long li = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SaveUGuest(guestroom[i].TuGuest);
                        flag = li.longtobool();

                        // flag is overwritten by the order update, and the method finally returns
                        // only the last entry's order-update result. Example: three entries whose
                        // updates return false, false, true give true.
                        flag = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrderGuest(new TUOrder()
                        {
                            OrderNo = guestroom[i].OrderNo,
                            Name = guestroom[i].TuGuest.Name,
                            Spell=guestroom[i].TuGuest.Spell,
                            CredTypeCode = guestroom[i].TuGuest.CertType,
                            CredNo = guestroom[i].TuGuest.CertNo,
                            Email = guestroom[i].TuGuest.Email,
                            ArchivesNo = guestroom[i].TuGuest.ArchivesNo
                        }, QlyHotelCode, HotelCode);

                        // A new guest's photo is saved right away from the Photo bytes, keyed by
                        // the Id read back from the object after the save.
                        MELREVIO.Server.Service.Hotel.IHotelService hotel = SpringContextHolder<MELREVIO.Server.Service.Hotel.IHotelService>.GetObject("HotelService");
                        long id = long.Parse(guestroom[i].TuGuest.Id.ToString());
                        hotel.SaveBlobFile("t_u_guest", id, "宾客相片", guestroom[i].TuGuest.Photo);
                        id.longtobool();
                    }
                    else
                    {
                        // For an existing archive the stored Id and archive number are copied onto
                        // the incoming guest, so the update below writes the caller's other fields
                        // over that stored record.
                        guestroom[i].TuGuest.Id = list.First().Id;
                        guestroom[i].TuGuest.ArchivesNo = list.First().ArchivesNo;
                        guestroom[i].TuGuest.Spell = gp.Convert(guestroom[i].TuGuest.Name, false);
                        flag = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.UpdateUGuest(guestroom[i].TuGuest);//修改宾客

                        flag = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrderGuest(new TUOrder()
                        {
                            OrderNo = guestroom[i].OrderNo,
                            Name = guestroom[i].TuGuest.Name,
                            Spell=guestroom[i].TuGuest.Spell,
                            CredTypeCode = guestroom[i].TuGuest.CertType,
                            CredNo = guestroom[i].TuGuest.CertNo,
                            Email = guestroom[i].TuGuest.Email,
                            ArchivesNo = guestroom[i].TuGuest.ArchivesNo
                        }, QlyHotelCode, HotelCode);
                    }

                    // For every entry, the photo is saved only if the guest still has no blob in
                    // t_u_guest, so an existing photo is kept.
                    long objectId = long.Parse(guestroom[i].TuGuest.Id.ToString());
                    int n = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SearchHObjBlob(new THObjBlob() { ObjectId = objectId, TableName = "t_u_guest" }).Count();
                    if (n <= 0)
                    {
                        MELREVIO.Server.Service.Hotel.IHotelService hotelService = SpringContextHolder<MELREVIO.Server.Service.Hotel.IHotelService>.GetObject("HotelService");
                        hotelService.SaveBlobFile("t_u_guest", objectId, "宾客相片", guestroom[i].TuGuest.Photo);
                        objectId.longtobool();
                    }
                }
                // The batch notification is started only after every entry has been processed
                // without an exception.
                SendXiezhuInfoByBatch(guestroom, HotelCode);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return flag;
        }

        /// <summary>
        /// 保存单个宾客
        /// </summary>
        /// <param name="uGuest">宾客</param>
        /// <returns>true或exception</returns>
        public bool SaveUGuest(TUGuest uGuest)
        {
            bool flag = false;
            long li = -1;
            try
            {
                // A new archive number is always drawn, replacing any number the caller supplied.
                // No match by name and certificate is made first, unlike UpdateUGuest.
                uGuest.ArchivesNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.UGUEST);
                li = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SaveUGuest(uGuest);
                // Any result above -1 counts as success. Example: -1 gives false, while 0 gives
                // true.
                if (li > -1)
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return flag;
        }

        /// <summary>
        ///  分页查询
        /// </summary>
        /// <param name="uGuest">宾客对象</param>
        /// <param name="pageUtil">分页对象</param>
        /// <returns>Page</returns>
        public Page<TUGuest> SearchUGuestPage(TUGuest uGuest, PageUtil pageUtil)
        {
            try
            {
                Page<TUGuest> page = new Page<TUGuest>();
                // Single quotes are stripped from Spell before the search. Example: "zhang'san"
                // becomes "zhangsan", and an empty or null Spell is left as is.
                if (!string.IsNullOrEmpty(uGuest.Spell))
                {
                    uGuest.Spell = uGuest.Spell.Replace("'", "");
                }
                // No total count is set here; pageUtil is returned as passed after the facade
                // call.
                IList<TUGuest> list = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuestPage(uGuest, pageUtil);
                page.List = list;
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 会员消费后返点
        /// <summary>
        /// 按条件合并会员返点表查询信息
        /// </summary>
        /// <param name="uMedRakeBack">会员返点</param>
        /// <returns>会员返点集合</returns>
        public List<TUMedRakeBack> SearchUMedRakeBack(TUMedRakeBack uMedRakeBack)
        {
            try
            {
                // The hotel code is stamped onto the criteria, which limits the rebate search to
                // the current hotel and changes the caller's object.
                string hotelCode = Common.User.GetUser().HotelCode;
                uMedRakeBack.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.SearchUMedRakeBack(uMedRakeBack);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 根据条件关联查询会员返点表
        /// </summary>
        /// <param name="hasTable">包含了对象的条件和关联的条件，例如人员部门等</param>
        /// <returns>Tuser相关信息</returns>
        public IList<Hashtable> QueryUMedRakeBack(Hashtable hasTable)
        {
            try 
	        {	        
                // The Hashtable criteria go to the facade without any hotel code added here.
                return BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.QueryUMedRakeBack(hasTable);
	        }
	        catch (Exception ex)
	        {
		        throw new Exception(ex.Message);
	        }
        }
        /// <summary>
        /// 按条件合并会员返点表查询信息分页
        /// </summary>
        /// <param name="uMedRakeBack">会员返点</param>
        /// <param name="pageUtil">分页对象</param>
        /// <returns>会员返点集合</returns>
        public Page<TUMedRakeBack> SearchUMedRakeBackPage(TUMedRakeBack uMedRakeBack, PageUtil pageUtil)
        {
            try
            {
                Page<TUMedRakeBack> page = new Page<TUMedRakeBack>();
                // Same two-query pattern as the in-house guest search: a paged rebate list, then
                // an unpaged run of the same criteria whose Count becomes the total.
                string hotelCode = Common.User.GetUser().HotelCode;
                uMedRakeBack.HotelCode = hotelCode;
                List<TUMedRakeBack> list = BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.SearchUMedRakeBackPage(uMedRakeBack, pageUtil);
                if (pageUtil != null)
                {
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.SearchUMedRakeBackPage(uMedRakeBack, null).Count);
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
        /// 按条件关联查询会员返点表--分页
        /// </summary>
        /// <param name="hasTable">包含了对象的条件和关联的条件，例如人员部门等</param>
        /// <param name="pageUtil">分页对象</param>
        /// <returns>会员返点</returns>
        public Page<Hashtable> QueryUMedRakeBackPage(Hashtable hasTable, PageUtil pageUtil)
        {
            try
            {
                Page<Hashtable> page = new Page<Hashtable>();
                // Unlike SearchUMedRakeBackPage, no hotel code is added and no total count is set
                // here.
                IList<Hashtable> list = BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.QueryUMedRakeBackPage(hasTable, pageUtil);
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
        /// 按编号删除会员返点表
        /// </summary>
        /// <param name="uMedRakeBack">会员返点</param>
        /// <returns>Success或Error0</returns>
        public string DeleteUMedRakeBack(TUMedRakeBack uMedRakeBack)
        {
            try
            {
                // The delete is limited to the current hotel by stamping its code. A false result
                // maps to Constants.ERROR0, while exceptions are rethrown, so callers must handle
                // both the error string and an exception.
                string hotelCode = Common.User.GetUser().HotelCode;
                uMedRakeBack.HotelCode = hotelCode;
                bool flag = BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.DeleteUMedRakeBack(uMedRakeBack);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

    }
}
