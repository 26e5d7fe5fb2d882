/*
 * Works out the advance deposit for orders that are extended, and handles login, sessions and
 * phone-code sign-in for the user service. A password login is checked against stored users and
 * filled in with roles, hotels, links, the caller's IP and the login time. It is then put into the
 * shared session store under the caller's session id; when the single-login rule applies, other
 * sessions of the same login are dropped first. Phone sign-in takes two steps that share the hash
 * field: SendVerifyCode stores a four-digit code per phone and texts it, and LoginByVerifyTel uses
 * it up and creates or updates the matching account. Nightly deposits come from RoomDeposit, and
 * GetProliveDespoit adds them up over orders and nights.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.Security.Cryptography;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using System.ServiceModel.Channels;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Common.Session;
using MELREVIO.Server.Core.Common.Session.Impl;
using MELREVIO.Server.Service.RegisterCode;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.Common.Utils;
using System.Web.Script.Serialization;
using System.Configuration;
using MELREVIO.Server.Common;
using log4net;
using MELREVIO.Server.NewModel.TelVerifyLogin;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Business.Common;
using MELREVIO.Server.Models.NewModel;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService : BaseService, IBreakFastService, ICheckInService,IUnitMediService, IUReserveService, IUReserveRoomService, IUOrderService, IUOrderRelaService, IUUserService, IURoomPriceService, IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService, IUTeamService, 
        IUMaleModelService, IUProjectRelaService, IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService, IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService, IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService, IUNoteBookService
    {
        /// <summary>
        /// Adds up the advance deposit for extending several orders. Each order's row is found by
        /// its order number, RoomDeposit gives its nightly deposit, and that is multiplied by the
        /// extra days. Example: nightly deposits 300 and 200 with 2 and 1 extra days give 300 × 2 +
        /// 200 × 1 = 800. An order with no row adds nothing, and an empty list gives 0.
        /// </summary>
        public decimal GetProliveDespoit(List<ProliveOrder> listproorder)
        {
            decimal? decimal_Totle = 0;//总预支金额
            Hashtable toTable = null;
            foreach (ProliveOrder proItem in listproorder)
            {
              // Reset for each item, so an order with no row is skipped instead of reusing the row
              // of the order before it.
              toTable = null;
              List<Hashtable> list1=  BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.QueryUOrder(new TUOrder() { OrderNo = proItem.OrderNo }, null).ToList();
              if (list1.Count > 0)
              {
                  toTable = list1.FirstOrDefault();
              }
                if (toTable != null)
                {
                    decimal_Totle = decimal_Totle + RoomDeposit(toTable) * proItem.PliveDays;
                }
            }
            return decimal_Totle.Value;
        }

        /// <summary>The deposit a night of the order's room type asks, by its market and standard (an order row, or a check-in's arguments under the same names).</summary>
        internal static decimal? RoomDeposit(Hashtable toTable)
        {
                    // Stays 0 when no branch sets it: an unknown standard_type, an unmatched
                    // market_type, or no price row and no room type found.
                    decimal? decimal_fee = 0;
                    // A Hashtable returns null for a missing key, so a row without market_type
                    // throws here. The other keys read with ToString below are needed in the same
                    // way by the branch that reads them.
                    string marketCode = toTable["market_type"].ToString();
                    string memberTypeCode = string.Empty;
                    // A missing standard_type counts as 1, the market-based pricing. Type 2 reads
                    // the hour room price and type 3 the special room price, both keyed by the
                    // standard column.
                    int price_type = Convert.ToInt32(toTable["standard_type"]??1);    
                    switch (price_type)
                    {
                        case 1://1RPM 2BPM 3FPM   
                            switch (marketCode)
                            {
                                // For the 散客 market, prices are keyed by the first member type
                                // whose SystemDefault is "0". With no such type, nothing is looked
                                // up and the fee stays 0.
                                case "散客":
                                    List<TUMemberType> memberTypeList = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType() { SystemDefault = "0" }, string.Empty);
                                    if (memberTypeList.Count > 0)
                                    {
                                        memberTypeCode = memberTypeList.First().TypeCode;

                                        IList<Hashtable> roomPrice = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.QueryURoomPrice(new TURoomPrice() { TypeCode = memberTypeCode, RoomtypeCode = toTable["room_type_code"].ToString() });
                                        if (roomPrice.Count > 0)
                                        {
                                            // A configured first_deposit for this member type and
                                            // room type is used first. Only when none exists does
                                            // the fallback round up the room type's list price.
                                            decimal_fee = Convert.ToDecimal(roomPrice.First()["first_deposit"]);
                                        }
                                        else
                                        {
                                            List<TRRoomType> roomList = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = toTable["room_type_code"].ToString() });
                                          
                                            if (roomList.Any())
                                            {
                                                // .Value throws InvalidOperationException when the
                                                // room type has no IndividualPrice. The other
                                                // fallbacks read MembersPrice, AgreementPrice and
                                                // MediationPrice in the same way.
                                                decimal p = roomList[0].IndividualPrice.Value;
                                                decimal_fee = GetAdvanceRoomFee(p);
                                            }
                                        }

                                    }
                                    break;
                                case "会员":
                                   // For 会员, the member type comes from the member account in
                                   // member_acc_no; an unknown account leaves the fee at 0.
                                   List<TUMember> memberList= BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = toTable["member_acc_no"].ToString() });
                                   if (memberList.Count > 0)
                                   {
                                       memberTypeCode = memberList.First().MemberType;
                                       IList<Hashtable> roomPrice = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.QueryURoomPrice(new TURoomPrice() { TypeCode = memberTypeCode, RoomtypeCode = toTable["room_type_code"].ToString() });
                                       if (roomPrice.Count > 0)
                                       {
                                           decimal_fee = Convert.ToDecimal(roomPrice.First()["first_deposit"]);
                                       }
                                       else
                                       {
                                           List<TRRoomType> roomList =
                       BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = toTable["room_type_code"].ToString() });
                                           if (roomList.Any())
                                           {
                                               decimal p = roomList[0].MembersPrice.Value;
                                               decimal_fee = GetAdvanceRoomFee(p);
                                           }
                                       }
                               
                                   }
                                    break;
                                case "单位":
                                   // For 单位, the deposit is read from the protocol price of the
                                   // unit in unit_acc_no for this room type, falling back to the
                                   // room type's agreement price.
                                   List<TUProtocolPrice> protocolList= BusinessDataAccessFacade.BusinessFacade.UProtocolPriceBusiness.SearchUProtocolPrice(new TUProtocolPrice() { ArchivesNo = toTable["unit_acc_no"].ToString() ,RoomTypeCode=toTable["room_type_code"].ToString()});
                                   if (protocolList.Count > 0)
                                   {
                                       decimal_fee=protocolList.First().FirstDeposit;
                                   }
                                   else
                                   {
                                       List<TRRoomType> roomList =
                       BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = toTable["room_type_code"].ToString() });
                                       if (roomList.Any())
                                       {
                                           decimal p = roomList[0].AgreementPrice.Value;
                                           decimal_fee = GetAdvanceRoomFee(p);
                                       }
                                   }
                               
                                    break;
                                case "中介":
                                   // For 中介, the deposit comes from the rebate row of medi_code
                                   // for this room type, falling back to the mediation price.
                                   List<TUMedRakeBack> medList= BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.SearchUMedRakeBack(new TUMedRakeBack() { MediCode = toTable["medi_code"].ToString(), RoomTypeCode = toTable["room_type_code"].ToString() });
                                   if (medList.Count > 0)
                                   {
                                       decimal_fee = medList.First().FirstDeposit;
                                   }
                                   else
                                   {
                                       List<TRRoomType> roomList =
                       BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = toTable["room_type_code"].ToString() });
                                       if (roomList.Any())
                                       {
                                           decimal p = roomList[0].MediationPrice.Value;
                                           decimal_fee = GetAdvanceRoomFee(p);
                                       }
                                   }
                                    break;

                            }
                            
                            break;
                        case 2:
                            // Hour room prices are matched on the standard code as ZCode together
                            // with the room type code. Without a match, the individual price is
                            // rounded up as in the 散客 fallback.
                            List<TRHourRoomPrice> hourRoomPrices=BusinessDataAccessFacade.BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(new TRHourRoomPrice() { ZCode = toTable["standard"].ToString(), RoomCode = toTable["room_type_code"].ToString() });
                            if (hourRoomPrices.Any())
                            {
                                decimal_fee = hourRoomPrices[0].Deposit; 
                            }
                            else
                            {
                                List<TRRoomType> roomList =BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = toTable["room_type_code"].ToString() });
                                if (roomList.Any())
                                {
                                    decimal p = roomList[0].IndividualPrice.Value;
                                    decimal_fee = GetAdvanceRoomFee(p);
                                }
                            }
                            break;

                        case 3:
                            // Special prices are matched on the standard code as PlanCode; the
                            // fallback again rounds up the individual price.
                            List<TRSpecialRoomPrice> specialList=BusinessDataAccessFacade.BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(new TRSpecialRoomPrice() { PlanCode = toTable["standard"].ToString(), RoomCode = toTable["room_type_code"].ToString() });
                            if (specialList.Any())
                            {
                                decimal_fee = specialList[0].Deposit;
                            }
                            else
                            {
                                List<TRRoomType> roomList =
BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = toTable["room_type_code"].ToString() });
                                if (roomList.Any())
                                {
                                    decimal p = roomList[0].IndividualPrice.Value;
                                    decimal_fee = GetAdvanceRoomFee(p);
                                }
                            }
                            break;
                    }

    
                    return decimal_fee;
        }


        /// <summary>
        /// Rounds a price up to the next step of its leading digit. The price is cut to an integer,
        /// its first digit is raised by one and the other digits become zeros. Example: 268.50
        /// gives 268, leading digit 2, three digits, so (2 + 1) × 10² = 300. 95 gives 100, an exact
        /// 300 gives 400, and a price below 1 gives 1. A negative price makes the first character a
        /// minus sign, which Convert.ToInt32 cannot parse.
        /// </summary>
        private static decimal GetAdvanceRoomFee(decimal p)
        {
            int endPrice=(int)p;
            int flag = System.Convert.ToInt32(endPrice.ToString().Substring(0, 1));
            int len = endPrice.ToString().Length;
            return (decimal)((flag + 1) * Math.Pow(10, len - 1));
        }
        private log4net.ILog log = log4net.LogManager.GetLogger((typeof(UserService)));
        /// <summary>
        /// Pending phone codes keyed by phone number. SendVerifyCode writes them and
        /// LoginByVerifyTel reads and removes them, both while holding the Hashtable's SyncRoot
        /// lock. Entries live as long as this service instance.
        /// </summary>
        public Hashtable hash = new Hashtable();
        /// <summary>
        /// Characters a random code is drawn from; CreateRandomCode splits the string on commas.
        /// </summary>
        public string charSet = "1,2,3,4,5,6,7,8,9,0";
        public UserService()
        { 

        }

        #region 用户管理

        /// <summary>
        /// 验证用户
        /// </summary>
        /// <param name="sessionId">会话Id</param>
        /// <param name="loginName">登录名</param>
        /// <param name="password">密码</param>
        public THUser VerifySuccess(string sessionId, string loginName, string password)
        {
            if (sessionId == null) throw new ArgumentNullException("sessionId");
            if (loginName == null) throw new ArgumentNullException("loginName");
            if (password == null) throw new ArgumentNullException("password");
            // Filter passed to SelectUser: the login name and password as given, with the
            // Forbidden flag set to 发布.
            THUser user = new THUser { UserId = loginName, Password = password, Forbidden = (short)MELREVIO.Server.Common.Enums.ForbiddenFlag.发布 };
            try
            {
                THUser thUser = BusinessDataAccessFacade.BusinessFacade.UserBusiness.SelectUser(user);
                //只允许用户在一个地方登陆
                if (thUser != null)
                {
                    // When LimitUser is anything but 1, every stored session whose user has this
                    // login name is sent a login notice and removed. That includes a session under
                    // the caller's own id; it is stored again further down.
                    if (!MELREVIO.Server.Core.Common.Constants.LimitUser.Equals(1))
                    {
                        Dictionary<string, object> sessionDic = Session.GetSession.SessionDic();
                        // Narrows the whole session store to entries holding a SessionModel for
                        // this login name, keeping their keys so they can be removed.
                        var sessionModel = sessionDic.Select(item => new { item, useritem = item.Value as SessionModel }).Where(a => a.useritem != null && loginName.Equals(a.useritem.ThUser.UserId)).Select(a => a.item).ToDictionary(item => item.Key, item => item.Value);
                        foreach (KeyValuePair<string, object> pair in sessionModel)
                        {
                            ChannelManager.Instance.PushBusinessMsg(sessionModel, thUser.UserId, global::MsgPush.Contract.Enums.MsgType.账号登陆提示,
                                                                    "啊啊啊", "登录提示", thUser.HotelCode);
                            DoSession.Remove(pair.Key);
                        } 
                    }
                    thUser.RolePerms = BusinessDataAccessFacade.BusinessFacade.HRolePermBusiness.SearchHRolePerm(new THRolePerm { UserId = thUser.UserId });
                    List<THUserHotel> listUserHotel = BusinessDataAccessFacade.BusinessFacade.HUserHotelBusiness.SearchHUserHotel(new THUserHotel { UserId = thUser.UserId });
                    foreach (THUserHotel hotel in listUserHotel)
                    {
                        List<THHotel> listHotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotel.HotelCode });
                        // Adds whatever the hotel lookup returns first, which is null when the
                        // hotel code has no row.
                        thUser.HHotels.Add(listHotel.FirstOrDefault());
                    }
                    thUser.HLinks = BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.SearchHLink(
                        new THLink { LinkCode = thUser.LinkCode });
                    var current = OperationContext.Current;
                    var requestMessage = current.IncomingMessageProperties;
                    // The caller's IP comes from WCF's remote endpoint property; when the channel
                    // gives none, Ip is left unset.
                    var endpointProperty = requestMessage[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;

                    if (null != endpointProperty)
                    {
                        thUser.Ip = endpointProperty.Address;
                    }
                    // The session id must be numeric. Convert.ToInt64 throws otherwise, and the
                    // catch below rethrows only that message.
                    thUser.Id = Convert.ToInt64(sessionId);

                    DateTime loginTime = System.DateTime.Now;

                    thUser.LoginTime = string.Format("{0}", loginTime);

                }
                if (thUser != null)
                {
                    IRegisterCodeService registerCodeService = SpringContextHolder<IRegisterCodeService>.GetObject("RegisterCodeService");
                    SessionModel sessionModel = new SessionModel();
                    // Any earlier session under the same id is dropped before the new model is
                    // stored.
                    DoSession.Remove(sessionId);
                    sessionModel.ThUser = thUser;
                    //连锁平台只需注册码平台验证
                    IHotelService hs = SpringContextHolder<IHotelService>.GetObject("HotelService");
                    // Non-chain versions store the session before register code verification,
                    // chain versions only after it. In both cases the model's ThUser is then
                    // replaced by the verified user.
                    if (!hs.IsLinkHotelVesion())
                    {
                        DoSession.Add(sessionId, sessionModel);
                    }
                    thUser = registerCodeService.VerifyRegisterCode(thUser);
                    // The timeout comes from Constants.SessionInvalidTime; SessionDelay resets it
                    // to the same value.
                    thUser.SessionInvalidTime = Convert.ToInt64(MELREVIO.Server.Core.Common.Constants.SessionInvalidTime);
                    sessionModel.ThUser = thUser;
                    if (hs.IsLinkHotelVesion())
                    {
                        DoSession.Add(sessionId, sessionModel);
                    }
                    //验证码用完后删除会话，消除升级提示返回按钮不灵敏的BUG
                    if (MELREVIO.Server.Common.Constants.ERROR14.Equals(thUser.Result))
                    {
                        DoSession.Remove(sessionId);
                    }
                    return thUser;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Callers get a plain Exception carrying only the original message; the original
                // type and stack trace are not kept. The other methods here that wrap their body
                // behave the same way.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 检索用户列表
        /// </summary>
        /// <param name="name">工号</param>
        public List<THUser> SearchUser(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            THUser user = new THUser { UserId = name };

            return BusinessDataAccessFacade.BusinessFacade.UserBusiness.SearchUser(user);
        }

        /// <summary>
        /// 检索登录记录
        /// </summary>
        /// <param name="hUser"></param>
        public IList<Hashtable> QueryHUserLogin(THUser hUser)
        {
            try
            {
                THUser user = Common.User.GetUser();
                if (user != null && user.HotelCode != null)
                {
                    // When a current user with a hotel code is known, the caller's filter is
                    // narrowed to that hotel, overwriting any HotelCode it already had.
                    hUser.HotelCode = user.HotelCode;
                }
                return BusinessDataAccessFacade.BusinessFacade.HUserBusiness.QueryHUser(hUser);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public void MoveSessionId(string sessionId)
        {
            try
            {
                DoSession.Remove(sessionId);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool ExistSessionId(string sessionId)
        {
            if (sessionId == null) return false;

            // True while the interceptor does not treat the session as expired; a null id is never
            // looked up.
            return !Common.Intercept.ServiceInterpector.ExpiredSession(sessionId);
        }
        /// <summary>
        /// 会话延时
        /// </summary>
        /// <param name="sessionId"></param>
        public void SessionDelay(string sessionId)
        {
            Dictionary<string, object> sessionDic = Session.GetSession.SessionDic();
            // Unknown ids are ignored. A known session gets a fresh timeout and is removed and
            // added again under the same id with the same model.
            if (sessionDic.Keys.Contains(sessionId))
            {
                SessionModel sessionModel = sessionDic[sessionId] as SessionModel;
                sessionModel.ThUser.SessionInvalidTime = Convert.ToInt64(MELREVIO.Server.Core.Common.Constants.SessionInvalidTime);
                DoSession.Remove(sessionId);
                DoSession.Add(sessionId, sessionModel);
            }
        }

        /// <summary>
        /// 检检测version
        /// </summary>
        public string ServerVesion()
        {
            try
            {
                return Utils.CurrentVersion.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 检查更新descrip
        /// </summary>
        /// <returns></returns>
        public string UpdateDescrip()
        {
            try
            {
                // Looks up the update log of the running version twice: once to count rows and
                // once to read the first row's description. No row gives an empty string.
                if(BusinessDataAccessFacade.BusinessFacade.HUpdateLogBusiness.SearchHUpdateLog(new THUpdateLog { SVersionNo = Utils.CurrentVersion.ToString() }).Count>0)
                {
                    return BusinessDataAccessFacade.BusinessFacade.HUpdateLogBusiness.SearchHUpdateLog(new THUpdateLog { SVersionNo = Utils.CurrentVersion.ToString() }).First().VerSionDesCrip;
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds an n-character code from charSet with no two equal characters side by side. When
        /// a draw repeats the previous index, the whole code is thrown away and built again by a
        /// recursive call. An n of 0 or less returns an empty string.
        /// </summary>
        public string CreateRandomCode(int n)
        {
            //分割字符串
            string[] charArr = charSet.Split(new char[] { ',' });

            String chars = "";

            int preNumber = -1;

            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                for (int i = 0; i < n; i++)
                {
                    // NextRandom returns an index below its maxValue, here Length - 1. With the
                    // ten entries, that means indices 0 to 8, which are the digits 1 to 9.
                    int number = NextRandom(rng, charArr.Length - 1);
                    if (preNumber == number)
                    {
                        return CreateRandomCode(n);
                    }
                    preNumber = number;
                    chars += charArr[number];
                }
            }
            return chars;
        }

        /// <summary>
        /// Returns an evenly spread value from 0 up to but not including maxValue, made from
        /// cryptographic random bytes, or 0 when maxValue is 0 or less.
        /// </summary>
        private static int NextRandom(RandomNumberGenerator rng, int maxValue)
        {
            if (maxValue <= 0)
            {
                return 0;
            }
            byte[] buffer = new byte[4];
            // limit is the largest multiple of maxValue not above uint.MaxValue. Draws at or above
            // it are retried, so every remainder is equally likely. For maxValue 9, uint.MaxValue
            // % 9 is 3, so limit is 4294967292 and only the top four values are rejected.
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)maxValue);
            uint value;
            do
            {
                rng.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(value % (uint)maxValue);
        }

        /// <summary>
        /// Signs in with a texted code, which must match the code stored for the phone. On success
        /// the phone becomes the account id and the code its password. An existing account only has
        /// its name and password refreshed. A new one is saved with a role and a default hotel
        /// link, then reported through SaveUserInfo.
        /// </summary>
        public bool LoginByVerifyTel(string tel,string name, string code)
        {
            bool flag = false;
            string key = string.Empty;
            lock (hash.SyncRoot)
            {
                foreach (DictionaryEntry de in hash)
                {
                    // The phone is compared with the stored key and the code with the stored value
                    // through object Equals, so both must be strings that match exactly.
                    if (de.Key.Equals(tel) && de.Value.Equals(code))
                    {
                        flag = true;
                        key = de.Key.ToString();
                    }
                }
                // A used code is removed, so it works only once. When nothing matched, key is
                // empty and the stored code stays for another try.
                hash.Remove(key);
            }
            if(flag)
            {
                // The account is tied to the first hotel returned by an unfiltered search; First
                // throws when there are none.
                THHotel hotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()).First();
                THUser user = new THUser { UserId = tel, Name = name, Password = code, Forbidden = (short)MELREVIO.Server.Common.Enums.ForbiddenFlag.发布, Mobile = tel, Sex = (Int16)MELREVIO.Server.Common.Enums.HUserSexType.男, Salesman = (Int16)MELREVIO.Server.Common.Enums.HUserSalesmanType.选中, IsLink = (Int32)MELREVIO.Server.Common.Enums.HHotelIsLink.连锁, AllowManualPrice = (Int16)MELREVIO.Server.Common.Enums.HUserAllowManualPriceType.允许, DiscountLowerLimit = Convert.ToSingle(5), HotelCode = hotel.HotelCode, LinkCode = hotel.LinkCode };
                List<THUser> l_user = BusinessDataAccessFacade.BusinessFacade.HUserBusiness.SearchHUser(new THUser { UserId = user.UserId });
                if (l_user.Count > 0)
                {
                    // Name and password are rewritten only when either differs from what was
                    // entered. This early return skips role creation and SaveUserInfo.
                    if(!l_user.First().Name.Equals(name)||!l_user.First().Password.Equals(code))
                    {
                        BusinessDataAccessFacade.BusinessFacade.HUserBusiness.UpdateHUser(new THUser { Id = l_user.First().Id, Name=name, Password=code});
                    }
                    return true;
                }
                bool succ = BusinessDataAccessFacade.BusinessFacade.HUserBusiness.SaveHUser(user);
                if (succ)
                {
                    THUserRole userRole = new THUserRole { UserId = tel, RoleCode = "HJS100107000000030001", IsLinkRole=(short)MELREVIO.Server.Common.Enums.HUserRoleLinkType.否, Creater="admin", HotelCode=hotel.HotelCode };
                    // The default hotel link is saved only when the role was saved, and the role
                    // only when the user was saved.
                    bool flag2=BusinessDataAccessFacade.BusinessFacade.HUserRoleBusiness.SaveHUserRole(userRole);
                    if(flag2)
                    {
                        THUserHotel userHotel = new THUserHotel { UserId = tel, HotelCode = hotel.HotelCode, Isdefault = (short)MELREVIO.Server.Common.Enums.HUserHotelIsDefaultType.是 };
                        BusinessDataAccessFacade.BusinessFacade.HUserHotelBusiness.SaveHUserHotel(userHotel);
                    }
                }
                // Runs for every new account, whether or not saving the user succeeded.
                SaveUserInfo("YOUR_SECRET",hotel.HotelCode,hotel.LinkCode,tel,name,"用户",hotel.Name);
            }
            return flag;
        }

        /// <summary>
        /// Draws a four-digit code, stores it for the phone in place of any earlier code, and posts
        /// the text to the SendMessUrl setting. The code is stored before sending, so it stays
        /// valid even when sending fails.
        /// </summary>
        public bool SendVerifyCode(string tel)
        {
            bool result = false;
            int s = 4;
            string verifycode = CreateRandomCode(s); 

            string uri = System.Configuration.ConfigurationManager.AppSettings["SendMessUrl"]; //发送短信接口
            VerifyInfo uInfo = new VerifyInfo();
            uInfo.content = "欢迎使用星海PMS体验版，验证码：" + verifycode + ",登录后将生成专属账号" + tel + ",密码" + verifycode + "，祝您体验愉快！";
            uInfo.mobiles = tel;
            lock (hash.SyncRoot)
            {
                hash[tel] = verifycode;
            }

            HttpRequestByJson httpRequestByJson = new HttpRequestByJson();
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            serializer.Serialize(uInfo);
            string getResult = httpRequestByJson.WebRequestPostJsonVevify(uri, uInfo,10000);
            // An empty response makes Substring throw ArgumentOutOfRangeException.
            if (getResult.Substring(0,1).Equals("0")) //0表示成功,非0表示失败
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Posts the new account's hotel, group, phone, name, profession and hotel name as JSON to
        /// the SaveInfoUrl setting. The response is not read, and true is always returned.
        /// </summary>
        public bool SaveUserInfo(string secret, string hotelCode, string groupCode, string telPhone, string name, string profession, string hotelName)
        {
            HttpRequestByJson httpRequestByJson = new HttpRequestByJson();
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            string uri = ConfigurationManager.AppSettings["SaveInfoUrl"];

            UserInfo uInfo = new UserInfo();
            uInfo.secret = "YOUR_SECRET";
            uInfo.hotelCode = hotelCode;
            uInfo.groupCode = groupCode;
            uInfo.telPhone = telPhone;
            uInfo.name = name;
            uInfo.profession = profession;
            uInfo.hotelName = hotelName;

            string parameters = serializer.Serialize(uInfo);
            httpRequestByJson.WebRequestPostJsonSaveUser(uri, parameters,10000);

            return true;
        }

        #endregion
    }
}
