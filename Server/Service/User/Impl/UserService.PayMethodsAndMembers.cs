/*
 * Service methods for the current hotel's pay methods, check-in log entries and member cards, each
 * passing work on to the business facade. Most methods first stamp the entity with the hotel code
 * of the session user from Common.User.GetUser(), overwriting the caller's value; the third-party
 * member save instead uses the hotel code already on the member. Failures are caught and rethrown
 * as a plain Exception carrying only the message text, so callers get the message but not the
 * original exception type or stack. Member saves and deletes also look up the hotel's QlyHotelCode
 * and, when it is set, write one HXmlUpdown record for each matching member. The two combined
 * member-and-guest saves reuse or create a guest archive, take an account serial for the member,
 * and queue an SMS notice once everything has succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml.XPath;
using MELREVIO.Commons.Utils;
using MELREVIO.Commons.Utils.Dynamic;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Threading;
using MELREVIO.Server.Common.Utils.Exception;
using MELREVIO.Server.Common.Utils.Log;
using MELREVIO.Server.Common.Utils.Paging;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Common.Utils.Security;
using MELREVIO.Server.Core.Exceptions;
using MELREVIO.Server.DataAccess.User;
using MELREVIO.Server.DataAccess.User.Impl;
using MELREVIO.Server.Models.Common.Device;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.UserMedical;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Views.BreakFastVoucher;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Common.Hotel;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.NewModel.SysConfig.EXT;
using MELREVIO.Server.Service.User.ProtocalHandler;
using System.ServiceModel;
using MELREVIO.Server.Service.UserCenter.Facade;
using MELREVIO.Server.DataAccess.Hotel;
using MELREVIO.Server.DataAccess.Hotel.Impl;
using MELREVIO.Server.Service.Import;
using MELREVIO.Server.Models.User.Export;
using MELREVIO.Server.Service.Integration;
using MELREVIO.Server.Service.Integration.Entity;
using MELREVIO.Server.Service.Integration.Entity.ThirdPartyOrder;
using MELREVIO.Server.Service.Integration.IntegrationAdapter;
using MELREVIO.Server.Models.Import;
using MELREVIO.Server.Models.System.EXT;
using MELREVIO.Server.Service.LastMileDelivery;
using MELREVIO.Server.Services.Goods;
using MELREVIO.Server.Models.GoodsManage;
using MELREVIO.Server.DataAccess.Common.User.SQLMapDao;
using UnitMediApi;
using MELREVIO.Server.Service.NotificationCenter;
using MELREVIO.Server.Service.Sms;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService,
                                               IUReserveService, IUReserveRoomService, IUOrderService,
                                               IUOrderRelaService, IUUserService, IURoomPriceService, IUMemberTypeService,
                                               IUPayMethodService, IUCheckInLogService, IUMemberService,
                                               IUGuestService, IUTeamService, IUMaleModelService, IUProjectRelaService,
                                               IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService, IUProtocolPriceService,
                                               ISetLinkService, IUBreakfastVoucherService, IUGuestsGoodsManagementService,
                                               IUClockService, IUParkingManagementService, IUNoteBookService
    {
        #region IUPayMethodService 成员


        /// <summary>
        /// 删除PAYMETHOD表数据
        /// </summary>
        /// <param name="uPayMethod"></param>
        /// <returns></returns>
        public string DeleteUPayMethod(TUPayMethod uPayMethod)
        {
            try
            {
                // The caller's HotelCode is overwritten with the session user's, so the delete
                // request always carries the logged-in hotel.
                string hotelCode = Common.User.GetUser().HotelCode;
                uPayMethod.HotelCode = hotelCode;
                THAccounts account = new THAccounts();
                account.HotelCode = hotelCode;
                account.BusinessDetail = uPayMethod.PayCode;

                // The facade's true or false maps to Common.Constants.SUCCESS or ERROR0; no
                // existence check is made first.
                bool result = BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.DeleteUPayMethod(uPayMethod);
                if (result)
                {
                    return Common.Constants.SUCCESS;
                }
                else
                {
                    return Common.Constants.ERROR0;
                }
            }
            catch (Exception ex)
            {
                // Rethrowing with ex.Message keeps only the text, so callers cannot tell failures
                // apart by exception type.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 更新或插入PayMethod
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string UpdateorAddUPayMethod(MELREVIO.Server.Models.User.TUPayMethod obj)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                bool result = false;
                // A value in Id marks an edit, and no value means an add. In both branches, any
                // row returned by QueryUPayMethod(obj) stops the method with ERROR2 before the
                // update or save runs. Only when that query finds nothing does the write's result
                // decide between SUCCESS and ERROR0.
                if (obj.Id.HasValue)//是否为修改
                {
                    Models.User.TUPayMethod uuPayMethod = new TUPayMethod();
                    uuPayMethod.Id = obj.Id;
                    uuPayMethod.PayName = obj.PayName;
                    IList<Hashtable> pays =
                        BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.QueryUPayMethod(obj);
                    // A null list is treated like an empty one, and the update goes ahead.
                    if (pays != null && pays.Count > 0)
                    {
                        return Common.Constants.ERROR2;
                    }
                    result = BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.UpdateUPayMethod(obj);
                }
                else //添加
                {
                    Models.User.TUPayMethod uuPayMethod = new TUPayMethod();
                    uuPayMethod.HotelCode = hotelCode;
                    uuPayMethod.PayName = obj.PayName;
                    IList<Hashtable> pays =
                        BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.QueryUPayMethod(obj);
                    if (pays.Count > 0)
                    {
                        return Common.Constants.ERROR2;
                    }
                    result = BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.SaveUPayMethod(obj);
                }

                // result is false here only when the chosen update or save returned false; the
                // ERROR2 cases have already returned.
                if (result)
                {
                    return Common.Constants.SUCCESS;
                }
                else
                {
                    return Common.Constants.ERROR0;
                }

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion


        #region IUCheckInLogService 成员


        /// <summary>
        /// 从CHECKINLOG表查询数据
        /// </summary>
        /// <param name="uCheckInLog">实体</param>
        /// <param name="pageUtil">上页类</param>
        /// <returns></returns>
        public Page<TUCheckInLog> SearchUCheckInLog(TUCheckInLog uCheckInLog, PageUtil pageUtil)
        {
            try
            {
                // The returned page bundles the fetched rows with the same PageUtil the caller
                // passed in.
                Page<TUCheckInLog> list = new Page<TUCheckInLog>();

                string hotelCode = Common.User.GetUser().HotelCode;
                uCheckInLog.HotelCode = hotelCode;



                // The first call fetches only the rows for the requested page, filtered by the
                // session hotel code now set on the entity.
                List<TUCheckInLog> serviceitemlist =
                    BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SearchUCheckInLog(uCheckInLog, pageUtil);
                // When paging is requested, the same query runs a second time with a null PageUtil
                // to fetch every match, and only its count is kept. For example, a page of 20 rows
                // out of 135 matches leaves List with 20 entries and a total count of 135. With a
                // null pageUtil only one query runs and the page carries no paging info.
                if (pageUtil != null)
                {
                    pageUtil.setTotalCount(
                        BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SearchUCheckInLog(uCheckInLog, null).
                            Count);
                }
                list.List = serviceitemlist;
                list.pageUtil = pageUtil;
                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 删除CHECKINLOG表数据
        /// </summary>
        /// <param name="uCheckInLog">实体</param>
        /// <returns></returns>
        public string DeleteUCheckInLog(TUCheckInLog uCheckInLog)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                // The hotel code is forced to the session's before the delete; a false result from
                // the facade becomes ERROR0.
                uCheckInLog.HotelCode = hotelCode;

                bool result =
                    BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.DeleteUCheckInLog(uCheckInLog);
                if (result)
                {
                    return Common.Constants.SUCCESS;
                }
                else
                {
                    return Common.Constants.ERROR0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 更新或插入CHECKINLOG
        /// </summary>
        /// <param name="uCheckInLog"></param>
        /// <returns></returns>
        public string UpdateorAddUCheckInLog(TUCheckInLog uCheckInLog)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                uCheckInLog.HotelCode = hotelCode;

                bool result = false;
                // An Id alone does not mean the row exists. It is looked up with a probe that has
                // only Id set, and when nothing comes back the entry is inserted rather than
                // updated. For example, Id 42 with no matching row is saved as a new record.
                if (uCheckInLog.Id.HasValue)//是否为修改
                {
                    Models.User.TUCheckInLog uucheckinlog = new TUCheckInLog();
                    uucheckinlog.Id = uCheckInLog.Id;
                    List<TUCheckInLog> uulist =
                        BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SearchUCheckInLog(uucheckinlog,
                                                                                                      null);
                    if (uulist != null && uulist.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.UpdateUCheckInLog(uCheckInLog);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(uCheckInLog);
                    }
                }
                else //添加
                {
                    result = BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(uCheckInLog);
                }

                // Both the update and the insert paths report through this one SUCCESS or ERROR0
                // check.
                if (result)
                {
                    return Common.Constants.SUCCESS;
                }
                else
                {
                    return Common.Constants.ERROR0;
                }

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="uCheckInLog"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryUCheckInLog(TUCheckInLog uCheckInLog)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                uCheckInLog.HotelCode = hotelCode;

                // Rows come back as untyped Hashtables scoped to the session hotel, for the caller
                // to read by column key.
                return BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.QueryUCheckInLog(uCheckInLog);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 保存CHECKINLOG表数据
        /// </summary>
        /// <param name="tuCheckInLog">实体</param>
        /// <returns></returns>
        public bool SaveUCheckInLog(TUCheckInLog tuCheckInLog)
        {
            // CreateTime is stamped with the server's local time, replacing any caller value.
            // Unlike the other check-in log methods, HotelCode is left as the caller set it.
            tuCheckInLog.CreateTime = DateTime.Now;
            try
            {
                // The facade's boolean is passed through unchanged, and exceptions are rewrapped
                // with their message only.
                bool b = BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(tuCheckInLog);

                if (b)
                {
                    return b;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion


        #region IUMemberService 成员

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="uMember"></param>
        /// <returns></returns>
        public List<TUMember> SearchUMember(TUMember uMember)
        {
            try
            {

                // No session hotel code is applied here, so the search uses exactly the filters
                // the caller set on uMember.
                return BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(uMember);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// 打印使用
        /// </summary>
        /// <param name="uMember"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryUMember(TUMember uMember)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                uMember.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.QueryUMember(uMember);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// 保存UMember
        /// </summary>
        /// <param name="uMember"></param>
        public long SaveUMember(TUMember uMember)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                uMember.HotelCode = hotelCode;
                long ret = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SaveUMember(uMember);
                // A return of -1 or lower means the member was not saved, and then no HXmlUpdown
                // records are written; the value is returned to the caller either way.
                if (ret > -1)//该会员正常保存后才触发中央库处理流程
                {
                    // First() throws if no hotel row matches the session hotel code. That
                    // exception is caught below and its message gets the add-member prefix.
                    string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(
                        new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
                    // An empty group code skips the HXmlUpdown step entirely.
                    if (!string.IsNullOrEmpty(qlyHotelCode))
                    {
                        // Members are searched again with the same entity that was just saved. For
                        // each match, an HXmlUpdown record is written with BusinessType.UMember,
                        // the value "1" and the member's Id; DeleteUMember writes "2" on the same
                        // path.
                        List<TUMember> uMemberList = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(uMember);
                        foreach (TUMember item in uMemberList)
                        {
                            THXmlUpdown thxml = new THXmlUpdown() { Hotelcode = hotelCode, QlyHotelcode = qlyHotelCode };
                            SaveHXmlUpdown(thxml, BusinessType.UMember, "1", item.Id.ToString(), string.Empty, string.Empty, string.Empty);
                        }
                    }
                }
                return ret;

            }
            catch (Exception ex)
            {
                // Every failure in this method, including a missing hotel row, reaches the caller
                // as this prefixed message.
                throw new Exception(string.Concat("添加会员时出错：", ex.Message));
            }
        }


        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="uMember"></param>
        /// <returns></returns>
        public bool UpdateUMember(TUMember uMember)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                List<TUMember> memberList;
                try
                {
                    // Existence is checked by Id alone, and a failed search is turned into the
                    // GETMEMBERERROR message.
                    memberList = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new Models.User.TUMember { Id = uMember.Id });
                }
                catch (Exception)
                {
                    throw new Exception(Common.Constants.GETMEMBERERROR);
                }
                // Exactly one match is required; zero or several matches both raise
                // GETMEMBERERROR. The method therefore never returns false: it returns true or
                // throws.
                if (memberList.Any() && memberList.Count == 1)
                {
                    bool result = false;
                    try
                    {
                        // The update gets the group code and the session hotel code as separate
                        // arguments, and uMember.HotelCode is not overwritten. A thrown error and
                        // a false result both end as UPDATEMEMBERERROR.
                        string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(
                        new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
                        result = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(uMember, qlyHotelCode, hotelCode);
                    }
                    catch (Exception)
                    {
                        throw new Exception(Common.Constants.UPDATEMEMBERERROR);
                    }
                    if (!result)
                    {
                        throw new Exception(Common.Constants.UPDATEMEMBERERROR);
                    }
                }
                else
                {
                    throw new Exception(Common.Constants.GETMEMBERERROR);
                }
            }
            catch (Exception ex)
            {
                // The outer catch rewraps each of the errors above, so the constant's message text
                // reaches the caller unchanged.
                throw new Exception(ex.Message);
            }
            return true;
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="uMember"></param>
        /// <returns></returns>
        public string DeleteUMember(TUMember uMember)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                uMember.HotelCode = hotelCode;
                // Deletion needs the hotel row too, and First() throws when none matches.
                string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(
                        new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
                //中央库使用
                if (!string.IsNullOrEmpty(qlyHotelCode))
                {
                    // The member ids for the "2" records are found by searching with the same
                    // entity before DeleteUMember runs. These records are written before the
                    // delete, so they exist even when the delete then returns false.
                    List<TUMember> uMemberList = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(uMember);
                    foreach (TUMember item in uMemberList)
                    {
                        THXmlUpdown thxml = new THXmlUpdown() { Hotelcode = hotelCode, QlyHotelcode = qlyHotelCode };
                        SaveHXmlUpdown(thxml, BusinessType.UMember, "2", item.Id.ToString(), string.Empty, string.Empty, string.Empty);
                    }
                }
                bool result = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.DeleteUMember(uMember);
                if (result)
                {
                    return Common.Constants.SUCCESS;
                }
                else
                {
                    return Common.Constants.ERROR0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        
        /// <summary>
        /// 更新或插入UMember
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string UpdateorAddUMember(TUMember obj)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;

                return "";

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 保存会员
        /// </summary>
        /// <param name="tuMember"></param>
        /// <param name="tuGuest"></param>
        /// <returns></returns>
        public long SaveUMemberAndUGuest_ThirdParty(TUMember tuMember, TUGuest tuGuest)
        {
            //获取酒店集团代码
            string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(
                      new THHotel() { HotelCode = tuMember.HotelCode }).First().QlyHotelCode;

            // ret stays -1 until a member save succeeds, and every path that leaves it there
            // throws, so any returned value is greater than -1. Unlike SaveUMemberAndUGuest, this
            // method takes the hotel code from tuMember rather than the session, and the
            // group-code lookup above already used it.
            long ret = -1;
            // Guest name, certificate number and card number are required. Blank or whitespace
            // values throw before any guest or member is written.
            if (string.IsNullOrWhiteSpace(tuGuest.Name))
            {
                throw new Exception(Common.Constants.GUESTNAMENOTNULL);
            }

            if (string.IsNullOrWhiteSpace(tuGuest.CertNo))
            {
                throw new Exception(Common.Constants.GUESTCERTIDNOTNULL);
            }

            if (string.IsNullOrWhiteSpace(tuMember.CardNo))
            {
                throw new Exception(Common.Constants.CARDNONOTNULL);
            }

            try
            {
                // A guest is matched on name plus certificate number. If several match, the first
                // one's archive number and mobile are used later.
                List<TUGuest> guests = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { Name = tuGuest.Name, CertNo = tuGuest.CertNo });
                if (!guests.Any())
                {
                    try
                    {
                        // A new guest gets the next UGUEST serial as its archive number, which is
                        // later copied to the member to link the two.
                        tuGuest.ArchivesNo =
                            BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(Core.Common.Constants.UGUEST);
                    }
                    catch (Exception)
                    {
                        throw new Exception(Common.Constants.GETGUESTERROR);
                    }


                    long guestState = -1;
                    try
                    {
                        guestState = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SaveUGuest(tuGuest);
                    }
                    catch (Exception)
                    {
                        throw new Exception(Common.Constants.SAVEGUESTERROR);
                    }

                    // A result of -1 or lower from SaveUGuest is treated as a failed guest save.
                    if (guestState > -1)
                    {
                        // Here card numbers are checked within the member's hotel, and the check
                        // runs after the new guest has been saved above.
                        List<TUMember> members =
                            BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember
                            {
                                CardNo = tuMember.CardNo,
                                HotelCode = tuMember.HotelCode
                            });
                        if (members.Any())
                        {
                            throw new Exception(Common.Constants.CARDNOALREADY);
                        }
                        // AccNo takes the next HYA serial. MemberState is set to 1, and GrantDate
                        // defaults to now only when the caller left it empty.
                        tuMember.AccNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(Core.Common.Constants.HYA);
                        tuMember.ArchivesNo = tuGuest.ArchivesNo;
                        tuMember.MemberState = 1;
                        if (!tuMember.GrantDate.HasValue)
                            tuMember.GrantDate = DateTime.Now;//开卡日期默认当前日期

                        long memberState = -1;
                        try
                        {
                            // The inner catch turns any save exception into SAVEMEMBERERROR, and a
                            // returned -1 or lower is turned into the same error below.
                            memberState = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SaveUMember(tuMember, qlyHotelCode, tuMember.HotelCode);
                            ret = memberState;
                        }
                        catch (Exception)
                        {
                            throw new Exception(Common.Constants.SAVEMEMBERERROR);
                        }

                        if (memberState <= -1)
                        {
                            throw new Exception(Common.Constants.SAVEMEMBERERROR);
                        }
                    }
                    else
                    {
                        throw new Exception(Common.Constants.SAVEGUESTERROR);
                    }

                }
                else//客户存在
                {
                    // An existing guest skips the guest save and goes straight to the same
                    // hotel-scoped card check.
                    List<TUMember> members = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { CardNo = tuMember.CardNo, HotelCode = tuMember.HotelCode });
                    if (members.Any())
                    {
                        throw new Exception(Common.Constants.CARDNOALREADY);
                    }
                    tuMember.AccNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(Core.Common.Constants.HYA);
                    tuMember.ArchivesNo = guests[0].ArchivesNo;
                    tuMember.MemberState = 1;

                    // A missing member phone is filled from the existing guest's mobile number.
                    if (string.IsNullOrEmpty(tuMember.Tel))
                    {
                        tuMember.Tel = guests[0].Mobile;
                    }

                    if (!tuMember.GrantDate.HasValue)
                        tuMember.GrantDate = DateTime.Now;//开卡日期默认当前日期

                    long memberState = -1;
                    try
                    {
                        memberState = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SaveUMember(tuMember, qlyHotelCode, tuMember.HotelCode);
                        ret = memberState;
                    }
                    catch (Exception)
                    {
                        throw new Exception(Common.Constants.SAVEMEMBERERROR);
                    }

                    if (memberState <= -1)
                    {
                        throw new Exception(Common.Constants.SAVEMEMBERERROR);
                    }

                }
            }
            catch (Exception ex)
            {
                // Validation and save errors all reach the caller as a plain Exception carrying
                // the inner message.
                throw new Exception(ex.Message);
            }
            // The SMS queue entry is created outside the try, only after the member was saved. A
            // failure here propagates unwrapped after the guest and member already exist, and the
            // caller gets no id back.
            ICreateQueueServcie service = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
            service.CreateAddMemberQueue(tuMember, tuGuest);
            return ret;
        }


        /// <summary>
        /// 保存会员
        /// </summary>
        /// <param name="tuMember"></param>
        /// <param name="tuGuest"></param>
        /// <returns></returns>
        public long SaveUMemberAndUGuest(TUMember tuMember, TUGuest tuGuest)
        {
            // The session hotel code is written onto the member. The group-code lookup runs before
            // validation and outside the try, so a missing hotel row fails first with First()'s
            // own exception.
            string hotelCode = Common.User.GetUser().HotelCode;
            string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(
                        new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
            tuMember.HotelCode = hotelCode;
            long ret = -1;
            // IsGroup defaults to 0 when not supplied.
            if (!tuMember.IsGroup.HasValue)
            {
                tuMember.IsGroup = 0;
            }

            if (string.IsNullOrWhiteSpace(tuGuest.Name))
            {
                throw new Exception(Common.Constants.GUESTNAMENOTNULL);
            }

            if (string.IsNullOrWhiteSpace(tuGuest.CertNo))
            {
                throw new Exception(Common.Constants.GUESTCERTIDNOTNULL);
            }

            if (string.IsNullOrWhiteSpace(tuMember.CardNo))
            {
                throw new Exception(Common.Constants.CARDNONOTNULL);
            }

            try
            {
                List<TUGuest> guests = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { Name = tuGuest.Name, CertNo = tuGuest.CertNo });

                if (!guests.Any())//不存在的情况
                {
                    try
                    {
                        tuGuest.ArchivesNo =
                            BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(Core.Common.Constants.UGUEST);
                    }
                    catch (Exception)
                    {
                        throw new Exception(Common.Constants.GETGUESTERROR);
                    }


                    long guestState = -1;
                    try
                    {
                        guestState = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SaveUGuest(tuGuest);
                    }
                    catch (Exception)
                    {
                        throw new Exception(Common.Constants.SAVEGUESTERROR);
                    }

                    if (guestState > -1)
                    {
                        // This card check sets only CardNo on the probe, with no hotel code,
                        // unlike the hotel-scoped check in the third-party save.
                        List<TUMember> members =
                            BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember
                            {
                                CardNo = tuMember.CardNo
                            });
                        if (members.Any())
                        {
                            throw new Exception(Common.Constants.CARDNOALREADY);
                        }
                        tuMember.AccNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(Core.Common.Constants.HYA);
                        tuMember.ArchivesNo = tuGuest.ArchivesNo;
                        tuMember.MemberState = 1;
                        if (!tuMember.GrantDate.HasValue)
                            tuMember.GrantDate = DateTime.Now;//开卡日期默认当前日期

                        long memberState = -1;
                        try
                        {
                            memberState = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SaveUMember(tuMember, qlyHotelCode, hotelCode);
                            ret = memberState;
                        }
                        catch (Exception)
                        {
                            throw new Exception(Common.Constants.SAVEMEMBERERROR);
                        }

                        if (memberState <= -1)
                        {
                            throw new Exception(Common.Constants.SAVEMEMBERERROR);
                        }
                    }
                    else
                    {
                        throw new Exception(Common.Constants.SAVEGUESTERROR);
                    }

                }
                else//客户存在
                {
                    // Same CardNo-only check for an existing guest, whose first match supplies the
                    // archive number below.
                    List<TUMember> members = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { CardNo = tuMember.CardNo });
                    if (members.Any())
                    {
                        throw new Exception(Common.Constants.CARDNOALREADY);
                    }
                    tuMember.AccNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(Core.Common.Constants.HYA);
                    tuMember.ArchivesNo = guests[0].ArchivesNo;
                    tuMember.MemberState = 1;

                    if (!tuMember.GrantDate.HasValue)
                        tuMember.GrantDate = DateTime.Now;//开卡日期默认当前日期

                    long memberState = -1;
                    try
                    {
                        memberState = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SaveUMember(tuMember, qlyHotelCode, hotelCode);
                        ret = memberState;
                        //客人信息的手机号更新则相关的所有会员手机号同时更新
                        if (!string.IsNullOrEmpty(tuMember.Tel) && tuMember.Tel != guests[0].Mobile)
                        {
                            // Only the tuGuest object passed in gets the new mobile, and that
                            // object later feeds the SMS queue entry; the guest record itself is
                            // not saved here.
                            tuGuest.Mobile = tuMember.Tel;

                            // Every member sharing the archive number whose phone differs is
                            // updated to the new phone. The member just saved already has it and
                            // is skipped. An error in this loop is reported as SAVEMEMBERERROR
                            // even though the new member was already saved.
                            List<TUMember> guestMembers = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { ArchivesNo = tuMember.ArchivesNo });
                            foreach (var item in guestMembers)
                            {
                                if (item.Tel != tuMember.Tel)
                                {
                                    item.Tel = tuMember.Tel;
                                    BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(item, qlyHotelCode, hotelCode);
                                }
                            }

                        }
                    }
                    catch (Exception)
                    {
                        throw new Exception(Common.Constants.SAVEMEMBERERROR);
                    }

                    if (memberState <= -1)
                    {
                        throw new Exception(Common.Constants.SAVEMEMBERERROR);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            // As in the third-party save, the queue entry is created only after a successful save,
            // and its failures are not rewrapped.
            ICreateQueueServcie service = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
            service.CreateAddMemberQueue(tuMember, tuGuest);
            return ret;
        }

        #endregion
    }
}
