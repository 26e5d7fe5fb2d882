/*
 * Finishes a telephone login, reads the PMS login switch, and maintains member types, their room
 * prices and pay methods. Every method hands its work to a business object on
 * BusinessDataAccessFacade.BusinessFacade and wraps any failure in a new plain Exception that
 * keeps only the message. Most writes take the hotel code from User.GetUser() when a user is
 * logged in and otherwise keep the value the caller sent. Member-type saves and deletes also queue
 * records through SaveHXmlUpdown when the hotel row has a QlyHotelCode.
 * IHotelService.IsLinkHotelVesion() decides whether those calls carry the first link code and "1"
 * or empty strings. Login state is shared with the rest of the service through DoSession, keyed by
 * session id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Common.Session;
using MELREVIO.Server.Core.DataAccess.Factory;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Query;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Clock;
using MELREVIO.Server.Service.cs_mypms27;
using MELREVIO.Server.Service.DataOperation;
using MELREVIO.Server.Service.Employee_Mag_Ser;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.Service.RegisterCode;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Service.Job.SynRoomType;
using MELREVIO.Server.Service.Task.Implemention;
using MELREVIO.Server.Service.Unit;
using System.ServiceModel.Channels;

namespace MELREVIO.Server.Service.User.Impl
{
    using User = MELREVIO.Server.Service.Common.User;
    using Constants = MELREVIO.Server.Common.Constants;

    /// <summary>
    /// 会员服务
    /// </summary>
    public partial class UserService : BaseService,
                                        IBreakFastService,
                                        ICheckInService,
                                        IUnitMediService,
                                        IUReserveService,
                                        IUReserveRoomService,
                                        IUOrderService,
                                        IUOrderRelaService,
                                        IUUserService,
                                        IURoomPriceService,
                                        IUMemberTypeService,
                                        IUPayMethodService,
                                        IUCheckInLogService,
                                        IUMemberService,
                                        IUGuestService,
                                        IUTeamService,
                                        IUMaleModelService,
                                        IUProjectRelaService,
                                        IUMalePayService,
                                        IUTogtherService,
                                        IUMedRakeBackService,
                                        IUHistoryOrderService,
                                        IUProtocolPriceService,
                                        ISetLinkService,
                                        IUBreakfastVoucherService,
                                        IUGuestsGoodsManagementService,
                                        IUClockService,
                                        IUParkingManagementService,
                                        IUNoteBookService
    {
        // Builds the logged-in THUser for an already verified telephone login: loads the user and
        // its permissions, hotels and links, records the client address and login time, registers
        // the session and runs register-code verification. Returns null when no user row matches.
        public THUser VerifySuccessTelLogin(string sessionId, string userId)
        {
            if (sessionId == null)
                throw new ArgumentNullException("sessionId");
            if (userId == null)
                throw new ArgumentNullException("userId");
            // The lookup filter carries Forbidden = 0 together with the id. When SelectUser gives
            // null, both following blocks are skipped and the method returns null.
            var user = new THUser { UserId = userId, Forbidden = 0 };
            
            try
            {
                var theUser = BusinessDataAccessFacade.BusinessFacade.UserBusiness.SelectUser(user);
                if (theUser != null)
                {
                    #region 顶号
                    // Unless Core.Common.Constants.LimitUser equals 1, every existing session that
                    // belongs to the same user id is notified and removed. A new login therefore
                    // pushes earlier sessions for that user out.
                    if (!Core.Common.Constants.LimitUser.Equals(1))
                    {
                        Dictionary<string, object> dicResult = Session.GetSession.SessionDic();
                        // Session values that are not SessionModel become a null useritem and are
                        // dropped by the filter on the next line.
                        var sessions = dicResult.Select(item => new { item, useritem = item.Value as SessionModel });
                        // The matching entries are copied into a new dictionary before the loop,
                        // so removing sessions does not change the sequence being iterated.
                        var delSessions = sessions.Where(a => a.useritem != null && userId.Equals(a.useritem.ThUser.UserId)).Select(a => a.item).ToDictionary(item => item.Key, item => item.Value);
                        foreach (var t in delSessions)
                        {
                            //之前进行提示
                            ChannelManager.Instance.PushBusinessMsg(delSessions, theUser.UserId, global::MsgPush.Contract.Enums.MsgType.TuiDaoDingXiaoXi,
                            "啊啊啊", "登录提示", theUser.HotelCode);
                            DoSession.Remove(t.Key);
                        }
                    }
                    #endregion
                    // Role permissions, hotels and links are filled in only after the old sessions
                    // are cleared, so the returned user carries fresh data.
                    theUser.RolePerms = BusinessDataAccessFacade.BusinessFacade.HRolePermBusiness.SearchHRolePerm(new THRolePerm { UserId = theUser.UserId });

                    var hotels = BusinessDataAccessFacade.BusinessFacade.HUserHotelBusiness.SearchHUserHotel(
                        new THUserHotel { UserId = theUser.UserId });
                    foreach (var item in hotels)
                    {
                        var hotList = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = item.HotelCode });
                        // FirstOrDefault adds null to HHotels when a linked hotel code has no
                        // hotel row. One entry is still added for every THUserHotel row.
                        theUser.HHotels.Add(hotList.FirstOrDefault());
                    }
                    theUser.HLinks = BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.SearchHLink(new THLink { LinkCode = theUser.LinkCode });

                    // The client address is read from the incoming WCF message's
                    // RemoteEndpointMessageProperty. If that property is missing, Ip is left
                    // unchanged.
                    OperationContext context = OperationContext.Current;
                    MessageProperties properties = context.IncomingMessageProperties;
                    RemoteEndpointMessageProperty endpoint = properties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                    if (endpoint != null)
                    {
                        theUser.Ip = endpoint.Address;
                    }
                    // The session id must be numeric. A non-numeric value makes Convert.ToInt64
                    // throw, and the catch below rethrows it as a plain Exception.
                    theUser.Id = Convert.ToInt64(sessionId);
                    //记录用户登陆时间
                    var sysDateTime = DateTime.Now;
                    // LoginTime is stored as text formatted with the current culture, not as a
                    // DateTime.
                    theUser.LoginTime = string.Format("{0}", sysDateTime);
                }
                if (theUser != null)
                {
               
                    #region 注册码验证

                    var registerService = SpringContextHolder<IRegisterCodeService>.GetObject("RegisterCodeService");
                    SessionModel session = new SessionModel();
                    // Any session already held under this id is removed before the new
                    // SessionModel is registered.
                    DoSession.Remove(sessionId);
                    session.ThUser = theUser;
                    IHotelService hsr = SpringContextHolder<IHotelService>.GetObject("HotelService");
                    //此处只是用于注册码验证，注册码无需前置机获取数据，只需原性连接点进行验证即可
                    if (!hsr.IsLinkHotelVesion())
                    {
                         DoSession.Add(sessionId, session);
                    }
                    theUser = registerService.VerifyRegisterCode(theUser);
                    theUser.SessionInvalidTime = Convert.ToInt64(Core.Common.Constants.SessionInvalidTime);
                    // VerifyRegisterCode returns a THUser, and that returned object is the one put
                    // back into the session. This is why session.ThUser is assigned a second time.
                    session.ThUser = theUser;

                    if (hsr.IsLinkHotelVesion())
                    {
                        DoSession.Add(sessionId, session);
                    }
                    // When verification sets Result to Constants.ERROR14, the session is removed
                    // again. The user is still returned so the caller can read Result.
                    if (Constants.ERROR14.Equals(theUser.Result))
                    {
                        DoSession.Remove(sessionId);
                    }

                    #endregion

                    return theUser;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        // Returns true only when the first THSysConstant row found for "PMS_LOGIN" has FirstValue
        // "1". A missing row or any other value gives false.
        public bool IsPmsLogin()
        {
            try
            {
                var code = new THSysConstant { Code = "PMS_LOGIN" };
                var model = BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SearchHSysConstant(code).FirstOrDefault();
                if (model != null)
                    if (model.Code == "PMS_LOGIN"
                        && model.FirstValue == "1") //“PMS登录”系统参数FirstValue为1
                        return true;
                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #region 会员类型管理
        // The hotel code is filled from the logged-in user only when the request leaves it blank.
        // An explicit hotel code is kept, and a blank one stays blank when nobody is logged in.
        public List<TUMemberType> SearchUMemberType(TUMemberType uMemberType)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(uMemberType.HotelCode)) 
                {
                    if (User.GetUser() != null)
                    {
                        uMemberType.HotelCode = User.GetUser().HotelCode;
                    }
                }
                // The second argument is null here. UpdateorAddUMemberType passes the record's own
                // id in this slot when it checks for duplicate names.
                return BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(uMemberType, null);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// 客历系统在公共配置里获取会员类型用，不能使用登录信息里的酒店编码
        /// </summary>
        /// <param name="uMemberType"></param>
        /// <returns></returns>
        public List<TUMemberType> LS_SearchUMemberType(TUMemberType uMemberType)
        {
            try
            {
                // User.GetUser() is dereferenced without a null check, so this method needs a user
                // in context. Without one, the call throws and is rewrapped below.
                string strHotelCode = User.GetUser().HotelCode;
                if (!string.IsNullOrWhiteSpace(strHotelCode)) 
                {
                    uMemberType.HotelCode = strHotelCode;
                }
                else
                {
                    // With no hotel code on the logged-in user, the code of the first hotel
                    // returned by an unfiltered SearchHHotel is used instead. First... on an empty
                    // result throws.
                    uMemberType.HotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()).FirstOrDefault().HotelCode;
                }
                return BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(uMemberType, null);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
        public List<Hashtable> SelectTUMemberType_qly(Hashtable hashtable)
        {
            try
            {
                // The hashtable is passed through unchanged. No hotel code is filled in here,
                // unlike SearchUMemberType.
                return BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SelectTUMemberType_qly(hashtable);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
       
        /// <summary>
        /// 客房趋势公共参数使用会员类型
        /// </summary>
        /// <param name="hashtable"></param>
        /// <returns></returns>
        public List<Hashtable> SelectTRHourRoomPrice_qly(Hashtable hashtable)
        {
            try
            {
                // Pass-through query, like SelectTUMemberType_qly, with no hotel code added.
                return BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SelectTRHourRoomPrice_qly(hashtable);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
       
        /// <summary>
        /// 客房趋势公共参数使用节假日
        /// </summary>
        /// <param name="hashtable"></param>
        /// <returns></returns>
        public List<Hashtable> SelectTRSpecialRoomPrice_qly(Hashtable hashtable)
        {
            try
            {
                // Pass-through query with no hotel code added.
                return BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SelectTRSpecialRoomPrice_qly(hashtable);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
        // Deletes a member type after two guard checks: no member may use it, and no promotion
        // rule may name it. The steps run in order: remove the type's room prices, queue sync
        // records, then delete the type. Returns Constants.ERROR2 when a guard fails, SUCCESS or
        // ERROR0 otherwise.
        public string DeleteUMemberType(TUMemberType uMemberType)
        {
            try
            {
                string HotelCode = User.GetUser().HotelCode;
                uMemberType.HotelCode = HotelCode;
                TUMember uMember = new TUMember();
                uMember.MemberType = uMemberType.TypeCode;
                // The member lookup filters only by MemberType, so a member of any hotel using
                // this type code blocks the delete.
                List<TUMember> listUMember = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(uMember);
                if (listUMember.Count > 0)
                {
                    return Constants.ERROR2;
                }
                TMPromotionrule tmPromotionrule = new TMPromotionrule();
                tmPromotionrule.HotelCode = HotelCode;
                tmPromotionrule.Oldtypecode = uMemberType.TypeCode;
                // The same TypeCode goes into both Oldtypecode and Newtypecode, so the
                // QueryIsOldNewCode call covers rules that name this type on either side.
                tmPromotionrule.Newtypecode = uMemberType.TypeCode;

                IList<Hashtable> isOldNew = BusinessDataAccessFacade.BusinessFacade.MPromotionruleBusiness.QueryIsOldNewCode(tmPromotionrule, null);
                if (isOldNew.Count > 0)
                {
                    return Constants.ERROR2;
                }

                TURoomPrice uRoomPrice = new TURoomPrice();
                uRoomPrice.TypeCode = uMemberType.TypeCode;
                // Room prices are matched by TypeCode alone and the result is not checked. This
                // runs before the member type itself is deleted, so a later false result from
                // DeleteUMemberType leaves the prices already removed.
                BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.DeleteURoomPrice(uRoomPrice);

                // First() throws when the logged-in hotel code has no hotel row.
                string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = HotelCode }).First().QlyHotelCode;

                if (!string.IsNullOrEmpty(qlyHotelCode))
                {
                    // The type rows are read before the delete so their ids can be queued. The
                    // sync call passes "2" here, while UpdateorAddUMemberType passes "1" or "3".
                    List<TUMemberType> list = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(uMemberType, null);
                    IHotelService hotelSvc = SpringContextHolder<IHotelService>.GetObject("HotelService");
                    foreach (var item in list)
                    {                        
                        if (hotelSvc.IsLinkHotelVesion())
                        {
                            // The first link code is fetched again on every iteration of the loop.
                            string linkCode = BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.SearchHLink(new THLink()).First().LinkCode;
                            var tHXmlUpdown = new THXmlUpdown()
                            {
                                Hotelcode = HotelCode,
                                QlyHotelcode = qlyHotelCode
                            };
                            SaveHXmlUpdown(tHXmlUpdown,
                                           Models.Hotel.Bussinesstype.BusinessType.AddTUMemberType, "2",
                                           item.Id.ToString(), string.Empty, linkCode, "1");

                        }
                        else
                        {
                            var tHXmlUpdown = new THXmlUpdown()
                            {
                                Hotelcode = HotelCode,
                                QlyHotelcode = qlyHotelCode
                            };
                            SaveHXmlUpdown(tHXmlUpdown,
                                           Models.Hotel.Bussinesstype.BusinessType.AddTUMemberType, "2",
                                           item.Id.ToString(), string.Empty,string.Empty,string.Empty);
                        }
                    }
                }
                // The member type is deleted only after the room prices are removed and any sync
                // records are queued.
                bool result = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.DeleteUMemberType(uMemberType);
                if (result)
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
        
        // Inserts or updates a member type and keeps its check-in-standard relation in step. When
        // the hotel has a QlyHotelCode, it then queues a sync record. A duplicate name in the same
        // hotel returns Constants.ERROR2 before anything is written.
        public string UpdateorAddUMemberType(TUMemberType uMemberType)
        {
            try
            {
                // First() throws when no link row exists, even for hotels that are not the link
                // version.
                string linkCode = BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.SearchHLink(new THLink()).First().LinkCode;
                string HotelCode = uMemberType.HotelCode;
                uMemberType.LinkCode=linkCode;
                // A logged-in user's hotel code overrides the one sent in the request.
                if (User.GetUser() != null) {
                    HotelCode = User.GetUser().HotelCode;
                }
                uMemberType.HotelCode = HotelCode;
                bool result = false;
                List<TUMemberType> listSUMemberType = null;
                // A non-null Id selects the update path. If no row has that Id, the record is
                // inserted through SaveUMemberType instead.
                if (uMemberType.Id != null)
                {
                    TUMemberType tUMemberType = new TUMemberType();
                    tUMemberType.Id = uMemberType.Id;
                    List<TUMemberType> oldlistUMemberType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(tUMemberType, null);
                    listSUMemberType = oldlistUMemberType;
                    if (oldlistUMemberType != null && oldlistUMemberType.Count > 0)
                    {
                        tUMemberType = new TUMemberType();
                        tUMemberType.TypeName = uMemberType.TypeName;
                        tUMemberType.HotelCode = uMemberType.HotelCode;
                        // The name check passes the record's own id as the second argument. Any
                        // row it returns stops the method with Constants.ERROR2.
                        oldlistUMemberType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(tUMemberType, uMemberType.Id.ToString());
                        if (oldlistUMemberType.Count > 0)
                        {
                            return Constants.ERROR2;
                        }
                        if (listSUMemberType != null)
                        {
                            if (listSUMemberType.Count() > 0)
                            {
                                // When the stored row belongs to another hotel, that stored hotel
                                // code is written back. The update then stays with its original
                                // hotel rather than moving to the caller's.
                                if (listSUMemberType.First().HotelCode != HotelCode)
                                {
                                    uMemberType.HotelCode = listSUMemberType.First().HotelCode;
                                }
                                result = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.UpdateUMemberType(uMemberType);
                            }
                        }
                        else
                        {
                            result = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.UpdateUMemberType(uMemberType);
                        }
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SaveUMemberType(uMemberType);
                    }
                    var tMRelationMemberStandard = new TMRelationMemberStandard();
                    tMRelationMemberStandard.HotelCode = HotelCode;
                    tMRelationMemberStandard.CustomerCode = uMemberType.TypeCode;
                    // A blank CheckinStandard is filled with the first THStandard code found. If
                    // there are no standards, it stays blank.
                    if (string.IsNullOrWhiteSpace(uMemberType.CheckinStandard))
                    {
                        List<THStandard> hStands = BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard());
                        if (hStands.Count > 0)
                        {
                            uMemberType.CheckinStandard = hStands.FirstOrDefault().StandardCode;
                        }                       
                    }
                    tMRelationMemberStandard.StandardCode = uMemberType.CheckinStandard;
                    tMRelationMemberStandard.CustomerType = "1";//客户类型
                    // The relation is upserted by hotel code and TypeCode: an existing row keeps
                    // its Id and is updated, otherwise a new row is saved. This runs even when the
                    // type save or update returned false.
                    List<TMRelationMemberStandard> tMRelationMemberStandards = BusinessDataAccessFacade.BusinessFacade.TMRelationMemberStandardBusiness.SearchTMRelationMemberStandard(new TMRelationMemberStandard { HotelCode = HotelCode, CustomerCode = uMemberType.TypeCode });
                    if (tMRelationMemberStandards.Count > 0)
                    {
                        tMRelationMemberStandard.Id = tMRelationMemberStandards.First().Id;
                        BusinessDataAccessFacade.BusinessFacade.TMRelationMemberStandardBusiness.UpdateTMRelationMemberStandard(tMRelationMemberStandard);
                    }
                    else
                    {
                        BusinessDataAccessFacade.BusinessFacade.TMRelationMemberStandardBusiness.SaveTMRelationMemberStandard(tMRelationMemberStandard);
                    }
                    
                    
                }
                else
                {
                    // New-record path: refuses when the same name already exists in this hotel,
                    // then inserts the type.
                    TUMemberType tUMemberType = new TUMemberType();
                    tUMemberType.TypeName = uMemberType.TypeName;
                    tUMemberType.HotelCode = uMemberType.HotelCode;
                    List<TUMemberType> oldlistUMemberType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(tUMemberType, null);
                    if (oldlistUMemberType.Count > 0)
                    {
                        return Constants.ERROR2;
                    }
                    result = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SaveUMemberType(uMemberType);

                    var tMRelationMemberStandard = new TMRelationMemberStandard();
                    tMRelationMemberStandard.HotelCode = HotelCode;
                    tMRelationMemberStandard.CustomerCode = uMemberType.TypeCode;
                    // Unlike the update path, a blank CheckinStandard is saved as it is, without
                    // the default standard.
                    tMRelationMemberStandard.StandardCode = uMemberType.CheckinStandard;
                    tMRelationMemberStandard.CustomerType = "1";//客户类型
                    BusinessDataAccessFacade.BusinessFacade.TMRelationMemberStandardBusiness.SaveTMRelationMemberStandard(tMRelationMemberStandard);

                    
                    // The new row is read back by name and hotel to get its generated Id. Because
                    // Id is now set, the sync block below takes its Id branch ("3") for new
                    // records as well.
                    oldlistUMemberType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(tUMemberType, null);
                    uMemberType.Id = oldlistUMemberType.First().Id;
                }

                if (result)
                {
                    // On the update path, the sync record uses the stored row's hotel code when it
                    // differs from the logged-in one. This matches the hotel the update was
                    // written to.
                    if (listSUMemberType != null)
                    {
                        if (listSUMemberType.Count > 0 && listSUMemberType.First().HotelCode != HotelCode)
                        {
                            HotelCode = listSUMemberType.First().HotelCode;
                        }
                    }
                    // First() throws when the chosen hotel code has no hotel row.
                    string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = HotelCode }).First().QlyHotelCode;

                    var tHXmlUpdown = new THXmlUpdown { Hotelcode = HotelCode, QlyHotelcode = qlyHotelCode };
                    // Sync records are queued only for hotels that have a QlyHotelCode. Otherwise
                    // the method returns SUCCESS straight away.
                    if (!string.IsNullOrEmpty(qlyHotelCode))
                    {
                        IHotelService hotelSvc = SpringContextHolder<IHotelService>.GetObject("HotelService");
                        if (uMemberType.Id != null)
                        {
                            if (hotelSvc.IsLinkHotelVesion())
                            {
                                SaveHXmlUpdown(tHXmlUpdown,
                                      Models.Hotel.Bussinesstype.BusinessType.AddTUMemberType, "3",
                                      uMemberType.Id.ToString(), string.Empty, linkCode, "1");
                            }
                            else
                            {
                                SaveHXmlUpdown(tHXmlUpdown,
                                    Models.Hotel.Bussinesstype.BusinessType.AddTUMemberType, "3",
                                    uMemberType.Id.ToString(), string.Empty, string.Empty,string.Empty);
                            }
                        }
                        else
                        {
                            // Taken only when Id is still null: every type matching the request's
                            // fields is queued with "1".
                            List<TUMemberType> updownlist = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(uMemberType, null);
                            foreach (var item in updownlist)
                            {
                                if (hotelSvc.IsLinkHotelVesion())
                                {
                                    SaveHXmlUpdown(tHXmlUpdown,
                                          Models.Hotel.Bussinesstype.BusinessType.AddTUMemberType, "1",
                                          item.Id.ToString(), string.Empty, linkCode, "1");
                                }
                                else 
                                {
                                    SaveHXmlUpdown(tHXmlUpdown,
                                    Models.Hotel.Bussinesstype.BusinessType.AddTUMemberType, "1",
                                    item.Id.ToString(), string.Empty, string.Empty, string.Empty);
                                }
                            }
                        }
                    }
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


        public IList<Hashtable> QueryUMemberType(TUMemberType uMemberType)
        {
            try
            {
                // The request's hotel code is always replaced with the logged-in user's, so a user
                // must be in context.
                string HotelCode = User.GetUser().HotelCode;
                uMemberType.HotelCode = HotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.QueryUMemberType(uMemberType);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region  会员类型与客房对应关系
        public string DeleteURoomPrice(TURoomPrice uRoomPrice)
        {
            try
            {
                // Deletes by whatever fields the caller set. No hotel code is added here.
                bool result = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.DeleteURoomPrice(uRoomPrice);
                if (result)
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
        // Upserts a batch of member-type room prices. Every entry gets the same hotel code and
        // LastModTime before it is written.
        public string UpdateorAddURoomPrice(List<TURoomPrice> obj)
        {
            try
            {
                // obj[0] is read first, so an empty list throws ArgumentOutOfRangeException, which
                // is rewrapped below. A logged-in user's hotel code replaces this value.
                string HotelCode =obj[0].HotelCode;
                if (User.GetUser() != null)
                {
                    HotelCode = User.GetUser().HotelCode;
                }
                bool result = false;
                
                foreach (var uRoomPrice in obj)
                {
                     uRoomPrice.HotelCode = HotelCode;
                     uRoomPrice.LastModTime = DateTime.Now;
                    // Entries with an Id update that row when it exists. If the Id finds no row,
                    // the entry is inserted.
                    if (uRoomPrice.Id != null)
                    {
                        TURoomPrice oldType = new TURoomPrice();
                        oldType.Id = uRoomPrice.Id;

                        List<TURoomPrice> listURoomPrice = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.SearchURoomPrice(oldType, null);

                        if (listURoomPrice != null && listURoomPrice.Count > 0)
                        {
                            result = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.UpdateURoomPrice(uRoomPrice);
                        }
                        else
                        {
                            result = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.SaveURoomPrice(uRoomPrice);
                        }
                    }
                    else
                    {
                        // Entries without an Id are matched by RoomtypeCode and TypeCode. The
                        // first match's Id is copied onto the entry so the update targets that
                        // row.
                        TURoomPrice oldType = new TURoomPrice();
                        oldType.RoomtypeCode = uRoomPrice.RoomtypeCode;
                        oldType.TypeCode = uRoomPrice.TypeCode;
                        List<TURoomPrice> listURoomPrice = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.SearchURoomPrice(oldType, null);
                        if (listURoomPrice.Count > 0)
                        {
                            uRoomPrice.Id = listURoomPrice[0].Id;
                            result = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.UpdateURoomPrice(uRoomPrice);
                        }
                        else
                        {
                            result = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.SaveURoomPrice(uRoomPrice);
                        }
                    }
                }
                
                // Only the last entry's outcome decides the return value. For example, three
                // entries returning true, false, true give SUCCESS.
                if (result)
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
        public IList<Hashtable> QueryURoomPrice(TURoomPrice uRoomPrice)
        {
            try
            {
                // Pass-through query with the caller's filter.
                return BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.QueryURoomPrice(uRoomPrice);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
        #endregion
        
        #region  付款方式
        public List<TUPayMethod> SearchUPayMethod(TUPayMethod uPayMethod)
        {
            try
            {
                // Pass-through; no hotel code is added to the filter.
                return BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.SearchUPayMethod(uPayMethod);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
        public IList<Hashtable> QueryUPayMethod(TUPayMethod uPayMethod)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.QueryUPayMethod(uPayMethod);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool SaveUPayMethod(TUPayMethod uPayMethod){
            try
            {
                // The caller's HotelCode is always overwritten with the logged-in user's before
                // saving.
                var HotelCode = User.GetUser().HotelCode;
                uPayMethod.HotelCode = HotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.SaveUPayMethod(uPayMethod);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool UpdateUPayMethod(TUPayMethod uPayMethod) 
        {
            try
            {
                // As in SaveUPayMethod, the hotel code comes from the logged-in user, not the
                // request.
                var HotelCode = User.GetUser().HotelCode;
                uPayMethod.HotelCode = HotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.UpdateUPayMethod(uPayMethod);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion
        
        
    }
}
