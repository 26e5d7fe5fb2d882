/*
 * Serves member-programme operations: log searches and saves, member discount standards,
 * consumption, card-sale and card-record reports, point and recharge activities with their rules,
 * and the recharge bonus calculation. Most methods copy the HotelCode of User.GetUser() onto the
 * request and delegate to a business object on BusinessDataAccessFacade.BusinessFacade. Report
 * methods receive rows as Hashtables keyed by column name and map each known key into a DTO,
 * resolving codes against lookup lists loaded once per call. Multi-step saves and deletes call
 * business objects in sequence with no transaction scope opened here, throwing an Exception
 * carrying a Constants message at the first false result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Service.Member;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Consumption;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.BusinessDataAccessFacade;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Member;
using MELREVIO.Server.Business.Member;
using MELREVIO.Server.NewModel.BIInterface;
using MELREVIO.Server.Models.Market;
using System.Data;
using MELREVIO.Server.Service.Entities;
using System.Transactions;
using MELREVIO.Server.DataAccess.DataAccess;
using log4net;
using MELREVIO.Server.BusinessDataAccessFacade.IBusiness;

namespace MELREVIO.Server.Service.Member.Impl
{
    /// <summary>
    /// With ConcurrencyMode.Multiple one instance may serve several calls at once; this class
    /// declares no fields, so its methods keep their working state in locals and in the request
    /// objects. IncludeExceptionDetailInFaults lets the messages of the Exceptions thrown below,
    /// mostly Constants texts, travel back to the client inside the fault.
    /// </summary>
    [System.ServiceModel.ServiceBehavior(IncludeExceptionDetailInFaults = true, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class MemberService : BaseService, IMPromationLogService, ITMChangeCardLogService, IMPointLogService, IMPointExchangeLogService, IMemberConsumeService, ITMStoreValueModeService, ITMAmountPresentRuleService, ITMActivitiesService, ITMPointExchangeRuleService, ITMRelationMemberStandardService
    {
        #region 会员升级日志

        /// <summary>
        /// Only MemberId is copied into a fresh filter, so any other field set on the argument has
        /// no effect on the search. Any failure, including a null argument, becomes
        /// Constants.GETPROMATIONLOG in the inner catch; the outer catch then wraps that message in
        /// another new Exception, so callers see the text but not the underlying exception or its
        /// stack.
        /// </summary>
        public List<TMPromotionLog> SearchMPromotionLog(TMPromotionLog mPromotionLog)
        {
            try
            {
                try
                {
                    return BusinessDataAccessFacade.BusinessFacade.MPromationLogBusiness.SearchMPromotionLog(new TMPromotionLog() { MemberId = mPromotionLog.MemberId });
                }
                catch (Exception)
                {

                    throw new Exception(Constants.GETPROMATIONLOG);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The HotelCode supplied by the caller is always overwritten with the one from
        /// User.GetUser(), and the argument object itself is modified. A failure inside the
        /// business call is reported as Constants.INSERTCHANGEDERROR; a failure in GetUser happens
        /// before the inner try and keeps its own message through the outer catch.
        /// </summary>
        public bool SaveMPromotionLog(TMPromotionLog mPromotionLog)
        {
            try
            {
                string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                mPromotionLog.HotelCode = hotelcode;
                try
                {
                    return BusinessDataAccessFacade.BusinessFacade.MPromationLogBusiness.SaveMPromotionLog(mPromotionLog);
                }
                catch (Exception)
                {

                    throw new Exception(Constants.INSERTCHANGEDERROR);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region 会员卡异动记录
        /// <summary>
        /// 会员卡异动
        /// </summary>
        /// <param name="mTmChangeCardLog"></param>
        /// <returns></returns>
        public List<TMChangeCardLog> SearchTMChangeCardLog(TMChangeCardLog mTmChangeCardLog)
        {
            // Same shape as SearchMPromotionLog: only MemberId filters the search, and any failure
            // surfaces as Constants.GETCHAGNEDCARDERROR.
            try
            {
                try
                {
                    return BusinessDataAccessFacade.BusinessFacade.TmChangeCardLogBusiness.SearchTMChangeCardLog(new TMChangeCardLog() { MemberId = mTmChangeCardLog.MemberId });
                }
                catch (Exception)
                {

                    throw new Exception(Constants.GETCHAGNEDCARDERROR);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Stamps HotelCode from User.GetUser() on the caller's object and saves it; errors from
        /// the business call share Constants.INSERTCHANGEDERROR with SaveMPromotionLog, so the
        /// message alone does not tell which log failed.
        /// </summary>
        public bool SaveTMChangeCardLog(TMChangeCardLog mTmChangeCardLog)
        {
            try
            {
                string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                mTmChangeCardLog.HotelCode = hotelcode;
                try
                {
                    return BusinessDataAccessFacade.BusinessFacade.TmChangeCardLogBusiness.SaveTMChangeCardLog(mTmChangeCardLog);
                }
                catch (Exception)
                {

                    throw new Exception(Constants.INSERTCHANGEDERROR);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 会员特惠

        /// <summary>
        /// The caller's object gets the hotel code written into it, but the query uses a new filter
        /// holding only that hotel code and CustomerCode. Business-call failures are reported as
        /// Constants.GETPOINTERROR, the same text SearchMPointLog uses.
        /// </summary>
        public List<TMRelationMemberStandard> SearchTMRelationMemberStandard(TMRelationMemberStandard mTMRelationMemberStandard)
        {
            try
            {
                string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                mTMRelationMemberStandard.HotelCode = hotelcode;
                try
                {

                    return BusinessDataAccessFacade.BusinessFacade.TMRelationMemberStandardBusiness.SearchTMRelationMemberStandard(new TMRelationMemberStandard() { HotelCode = hotelcode, CustomerCode = mTMRelationMemberStandard.CustomerCode });
                }
                catch (Exception)
                {

                    throw new Exception(Constants.GETPOINTERROR);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Unlike the searches there is no inner catch here, so the message of whatever the
        /// business call throws reaches the caller unchanged, only rewrapped in a new Exception.
        /// </summary>
        public bool SaveTMRelationMemberStandard(TMRelationMemberStandard mTMRelationMemberStandard)
        {
            try
            {
                string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                mTMRelationMemberStandard.HotelCode = hotelcode;
                return BusinessDataAccessFacade.BusinessFacade.TMRelationMemberStandardBusiness.SaveTMRelationMemberStandard(mTMRelationMemberStandard);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 积分日志
        /// <summary>
        /// Filters on MemberId alone; failures become Constants.GETPOINTERROR.
        /// </summary>
        public List<TMPointLog> SearchMPointLog(TMPointLog mPointLog)
        {
            try
            {
                try
                {
                    return BusinessDataAccessFacade.BusinessFacade.MPointLogBusiness.SearchMPointLog(new TMPointLog() { MemberId = mPointLog.MemberId });
                }
                catch (Exception)
                {

                    throw new Exception(Constants.GETPOINTERROR);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// OperateTime, CheckInTime and CheckOutTime are all overwritten with the current local
        /// time, each read separately, so values sent by the caller never reach storage and the
        /// three may differ by a few ticks. There is no inner catch, so the business layer's own
        /// message surfaces.
        /// </summary>
        public bool SaveMPointLog(TMPointLog mPointLog)
        {
            try
            {
                string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                mPointLog.HotelCode = hotelcode;
                mPointLog.OperateTime = DateTime.Now;
                mPointLog.CheckInTime = DateTime.Now;
                mPointLog.CheckOutTime = DateTime.Now;
                return BusinessDataAccessFacade.BusinessFacade.MPointLogBusiness.SaveMPointLog(mPointLog);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 积分兑换日志
        /// <summary>
        /// Only MemberId is kept as the filter; failures read Constants.GETPOINTEXLOG.
        /// </summary>
        public List<TMPointExchangeLog> SearchMPointExchangeLog(TMPointExchangeLog mPointExchangeLog)
        {
            try
            {
                try
                {
                    return BusinessDataAccessFacade.BusinessFacade.MPointExchangeLogBusiness.SearchMPointExchangeLog(new TMPointExchangeLog() { MemberId = mPointExchangeLog.MemberId });
                }
                catch (Exception)
                {

                    throw new Exception(Constants.GETPOINTEXLOG);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Stamps the hotel code and sets ExchangeTime to the current local time before saving; a
        /// failed save is reported with Constants.GETPOINTEXLOG, the same text as the search, not
        /// with an insert-specific message.
        /// </summary>
        public bool SaveMPointExchangeLog(TMPointExchangeLog mPointExchangeLog)
        {
            try
            {
                string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                mPointExchangeLog.HotelCode = hotelcode;
                mPointExchangeLog.ExchangeTime = DateTime.Now;
                try
                {
                    return BusinessDataAccessFacade.BusinessFacade.MPointExchangeLogBusiness.SaveMPointExchangeLog(mPointExchangeLog);
                }
                catch (Exception)
                {

                    throw new Exception(Constants.GETPOINTEXLOG);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 保存积分兑换记录并且会员积分减去相应的积分
        /// </summary>
        /// <param name="mPointExchangeLog"></param>
        /// <returns></returns>
        public string SaveMPointExchLogAndMinusPoint(TMPointExchangeLog mPointExchangeLog, TUMember tuMember)
        {
            // No try block wraps this method, so every exception, including those from the
            // lookups, reaches the caller as thrown. Both the exchange log and the member get the
            // hotel code from User.GetUser(); no point arithmetic happens in this method, the
            // values in tuMember are handed to UpdateUMember as they arrive.
            string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            mPointExchangeLog.HotelCode = hotelcode;
            mPointExchangeLog.ExchangeTime = DateTime.Now;
            tuMember.HotelCode = hotelcode;
            // First() throws InvalidOperationException when no hotel record matches the code,
            // which stops the method before anything is saved. The hotel's QlyHotelCode is what
            // UpdateUMember later receives as its url argument.
            THHotel hotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelcode }).First();
            string url = hotel.QlyHotelCode;
            //保存积分兑换记录
            bool isSucess = BusinessDataAccessFacade.BusinessFacade.MPointExchangeLogBusiness.SaveMPointExchangeLog(mPointExchangeLog);
            // The log is written before the member is updated; if the update then reports false,
            // Constants.ERROR0 is thrown while the saved log row stays in place, since no
            // transaction is opened here.
            if (!isSucess)
            {
                throw new Exception(Constants.ERROR0);
            }
            //更新会员信息
            bool isUpdateSucess = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(tuMember, url, hotelcode);
            if (!isUpdateSucess)
            {
                throw new Exception(Constants.ERROR0);
            }
            // Success is signalled by returning Constants.SUCCESS; every failure path here is an
            // exception, never a different return value.
            return Constants.SUCCESS;
        }
        #endregion

        #region 会员消费记录

        /// <summary>
        /// Builds one consumption DTO per row returned by QueryTuMembeConsume. Unlike
        /// QueryTuMemberSales it neither defaults tuMember.HotelCode nor sets a total count, so
        /// pageUtil is returned as the business call left it. Member types and rooms are loaded
        /// once, unfiltered, and reused for every row.
        /// </summary>
        public Page<TMemberCousume> SearchMemberCousume(TUMember tuMember, PageUtil pageUtil)
        {
            Page<TMemberCousume> page = new Page<TMemberCousume>();
            IList<Hashtable> hashTable = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.QueryTuMembeConsume(tuMember, pageUtil);
            page.pageUtil = pageUtil;
            page.List = new List<TMemberCousume>();
            List<TUMemberType> memberType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType(), null);
            List<TRRoom> roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom());
            // Count() here is the LINQ extension on an IList, which reads the list's Count without
            // enumerating it.
            for (int i = 0; i < hashTable.Count(); i++)
            {
                TMemberCousume memberCousume = new TMemberCousume();
                // Entries are matched by exact key text; keys no branch recognises are ignored,
                // and a field whose key is absent keeps the DTO's default. A continue inside a
                // branch only moves on to the next entry of the same row; it never skips the row.
                foreach (DictionaryEntry item in hashTable[i])
                {
                    if (item.Key.ToString() == "order_no")
                    {
                        // Only a real null is skipped here; a DBNull from the data layer passes
                        // this test, and its ToString gives an empty string, which routes it to
                        // the else branch.
                        if (null == item.Value) continue;
                        var o_no = item.Value.ToString();
                        if (!string.IsNullOrEmpty(o_no))
                        {
                            // A non-empty order number triggers a separate accounts query for this
                            // row, filtered by the requesting tuMember.HotelCode rather than the
                            // row's own hotel, and all the sums below are computed from that
                            // result.
                            memberCousume.OrderNo = o_no;
                            //订单流水号
                          var tHAccounts = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = tuMember.HotelCode,No=o_no });
                          // Each bucket sums Money over accounts whose BusinessType contains the
                          // given code; Contains is a substring test, so an account whose type
                          // text includes two of these codes is counted in both. A bucket with no
                          // matching accounts sums to 0.
                          memberCousume.RoomConsume = tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM30)).Select(c => c.Money).Sum();
                          memberCousume.GoodConsume = tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM32)).Select(c => c.Money).Sum();
                          // Cash and bank-card totals are two added codes minus one subtracted
                          // code. For accounts of 100 under YYXM10, 50 under YYXM13 and 30 under
                          // YYXM8, CashAccount is (100 + 50) - 30 = 120; BnkcardAccount follows
                          // the same shape with YYXM11, YYXM14 and YYXM9.
                          memberCousume.CashAccount = (tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM10)).Select(c => c.Money).Sum()
                                                + tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM13)).Select(c => c.Money).Sum())
                                                - tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM8)).Select(c => c.Money).Sum();
                          memberCousume.BnkcardAccount = (tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM11)).Select(c => c.Money).Sum()
                                                         + tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM14)).Select(c => c.Money).Sum())
                                                        - tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM9)).Select(c => c.Money).Sum();
                          memberCousume.CardsAccount = tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM12)).Select(c => c.Money).Sum();
                          // OtherAccount is the plain sum of the seven codes YYXM1 through YYXM7,
                          // with nothing subtracted.
                          memberCousume.OtherAccount = (tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM1)).Select(c => c.Money).Sum()
                                                      + tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM2)).Select(c => c.Money).Sum()
                                                      + tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM3)).Select(c => c.Money).Sum()
                                                      + tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM4)).Select(c => c.Money).Sum()
                                                      + tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM5)).Select(c => c.Money).Sum()
                                                      + tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM6)).Select(c => c.Money).Sum()
                                                      + tHAccounts.Where(c => c.BusinessType.Contains(Constants.YYXM7)).Select(c => c.Money).Sum());
                        }
                        else {
                            // A non-null but empty order number blanks OrderNo and leaves every
                            // amount field at its default.
                            memberCousume.OrderNo = "";
                        }

                    }
                    if (item.Key.ToString() == "member_type")
                    {
                        if (null == item.Value) continue;
                        var mem_type = item.Value.ToString();
                        // The type code is translated to its display TypeName, which is stored in
                        // the field named MemberTypeCode; an unknown code leaves it empty rather
                        // than showing the raw code.
                        var mt = memberType.Find(x => x.TypeCode == mem_type);
                        if (null != mt)
                            memberCousume.MemberTypeCode = mt.TypeName;
                        else
                            memberCousume.MemberTypeCode = "";
                    }
                    if (item.Key.ToString() == "room_no")
                    {
                        if (null == item.Value) continue;
                        var r_no = item.Value.ToString();
                        // The room is looked up only to confirm it exists: the value written is
                        // the same number that was read, so the effect is to blank room numbers
                        // missing from the room list.
                        var rm = roomList.Find(x => x.RoomNo == r_no);
                        if (null != rm)
                            memberCousume.RoomNo = rm.RoomNo;
                        else
                            memberCousume.RoomNo = "";
                    }
                    if (item.Key.ToString() == "card_no")
                    {
                        if (null == item.Value) continue;
                        var card_no = item.Value.ToString();
                        if (!string.IsNullOrEmpty(card_no))
                            memberCousume.CardNo = card_no;
                        else
                            memberCousume.CardNo = "";
                    }
                    if (item.Key.ToString() == "name")
                    {
                        if (null == item.Value) continue;
                        var mem_name = item.Value.ToString();
                        if (!string.IsNullOrEmpty(mem_name))
                            memberCousume.ConsumeName = mem_name;
                        else
                            memberCousume.ConsumeName = "";
                    }

                    if (item.Key.ToString() == "remark")
                    {
                        if (null == item.Value) continue;
                        var mem_remark = item.Value.ToString();
                        if (!string.IsNullOrEmpty(mem_remark))
                            memberCousume.Remark = mem_remark;
                        else
                            memberCousume.Remark = "";
                    }

                    if (item.Key.ToString() == "create_time")
                    {
                        if (null == item.Value) continue;
                        // The hard cast needs a boxed DateTime; a value of any other type, DBNull
                        // included, throws InvalidCastException and aborts the whole page.
                        memberCousume.ConsumeTime = (DateTime)item.Value;
                    }
                    if (item.Key.ToString() == "hotelcode")
                    {
                        // This branch matches the key hotelcode without an underscore, unlike the
                        // other report methods; it must equal the column name the query returns or
                        // HotelName stays unset.
                        if (null != item.Value)
                        {
                            var hcode = item.Value.ToString();
                            if (!string.IsNullOrEmpty(hcode))
                            {
                                // Hotels are queried once per row here instead of from a preloaded
                                // list, so a page of N rows can cost up to N hotel lookups on top
                                // of up to N accounts queries.
                                var ht = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hcode }).FirstOrDefault();
                                var hname = ht.Name;
                                memberCousume.HotelName = hname;
                            }
                            else
                            {
                                memberCousume.HotelName = "";
                            }
                        }

                    }
                }
                page.List.Add(memberCousume);
            }
            return page;
        }


        /// <summary>
        /// Only a blank or whitespace HotelCode is replaced with the one from User.GetUser(), so a
        /// caller that sets a code queries that hotel's sales instead.
        /// </summary>
        public Page<TMemberCardSales> QueryTuMemberSales(TUMember tuMember, PageUtil pageUtil)
        {
            if (string.IsNullOrWhiteSpace(tuMember.HotelCode))
            {
                string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                tuMember.HotelCode = hotelcode;
            }
            Page<TMemberCardSales> page = new Page<TMemberCardSales>();
            IList<Hashtable> hashTable = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.QueryTuMemberSales(tuMember, pageUtil);
            // The same query is run a second time with no paging argument to count all matching
            // rows; for example 237 matches with a page size of 20 yield at most 20 mapped rows
            // but a total count of 237. With a null pageUtil no count query runs.
            if (pageUtil != null)
            {
                pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.QueryTuMemberSales(tuMember, null).Count);
            }
            page.pageUtil = pageUtil;
            page.List = new List<TMemberCardSales>();
            List<TUMemberType> memberType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType(), null);
            List<THUser> hUser = BusinessDataAccessFacade.BusinessFacade.HUserBusiness.SearchHUser(new THUser());
            // Only users whose Salesman flag equals 1 are kept, so a salesman column naming any
            // other user maps to an empty SalesMan.
            hUser = hUser.Where(x => x.Salesman == 1).ToList();
            // All hotels are loaded once so that hotel_code can be turned into a SellPlace name
            // without a query per row.
            List<THHotel> listHhotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel());
            for (int i = 0; i < hashTable.Count(); i++)
            {
                TMemberCardSales memberCousume = new TMemberCardSales();
                foreach (DictionaryEntry item in hashTable[i])
                {
                    if (item.Key.ToString() == "card_no")
                    {
                        if (null == item.Value) continue;
                        var card_no = item.Value.ToString();
                        memberCousume.CardNo = !string.IsNullOrEmpty(card_no) ? card_no : "";
                    }
                    if (item.Key.ToString() == "acc_no")
                    {
                        if (null == item.Value) continue;
                        var acc_no = item.Value.ToString();
                        memberCousume.AccNo = !string.IsNullOrEmpty(acc_no) ? acc_no : "";
                    }
                    if (item.Key.ToString() == "member_type")
                    {
                        if (null == item.Value) continue;
                        var mem_type = item.Value.ToString();
                        var mt = memberType.Find(y => y.TypeCode == mem_type);
                        // As in the consumption report, the card type code is replaced by its
                        // TypeName, blank when the code is unknown.
                        memberCousume.CardType = (null != mt) ? mt.TypeName : "";
                    }
                    if (item.Key.ToString() == "name")
                    {
                        if (null == item.Value) continue;
                        var mem_name = item.Value.ToString();
                        memberCousume.MemberName = !string.IsNullOrEmpty(mem_name) ? mem_name : "";
                    }
                    if (item.Key.ToString() == "salesman")
                    {
                        if (null == item.Value) continue;
                        var sales = item.Value.ToString();
                        // The salesman column is compared with UserId as text; the matching user's
                        // Name is shown, blank when not found among the salesmen.
                        var ut = hUser.Find(x => x.UserId == sales);
                        memberCousume.SalesMan = (null != ut) ? ut.Name : "";
                    }

                    if (item.Key.ToString() == "tel")
                    {
                        if (null == item.Value) continue;
                        var mem_Tel = item.Value.ToString();
                        memberCousume.Tel = !string.IsNullOrEmpty(mem_Tel) ? mem_Tel : "";
                    }

                    if (item.Key.ToString() == "grant_date")
                    {
                        if (null == item.Value) continue;
                        // grant_date and, further down, invoic_time are hard-cast, so both columns
                        // must come back as DateTime values.
                        memberCousume.SellDate = (DateTime)item.Value;
                    }
                    if (item.Key.ToString() == "hotel_code")
                    {
                        if (null == item.Value) continue;
                        var sellplace = item.Value.ToString();
                        var hotel = listHhotel.Find(x => x.HotelCode == sellplace);
                        memberCousume.SellPlace = (null != hotel) ? hotel.Name : "";
                    }
                    if (item.Key.ToString() == "invoic_time")
                    {
                        if (null == item.Value) continue;
                        memberCousume.ConsumeTime = (DateTime)item.Value;
                    }
                    if (item.Key.ToString() == "roomcharge")
                    {
                        if (null == item.Value) continue;
                        // Convert.ToDecimal and Convert.ToSingle accept numeric types and numeric
                        // strings, so fees and nights also work when the column arrives as text,
                        // parsed with the current culture.
                        memberCousume.RoomFee = Convert.ToDecimal(item.Value);
                    }
                    if (item.Key.ToString() == "other")
                    {
                        if (null == item.Value) continue;
                        memberCousume.OtherFee = Convert.ToDecimal(item.Value);
                    }
                    if (item.Key.ToString() == "days")
                    {
                        if (null == item.Value) continue;
                        memberCousume.Nights = Convert.ToSingle(item.Value);
                    }
                    if (item.Key.ToString() == "standard_type")
                    {
                        // This branch tests for non-null instead of using continue; the effect is
                        // the same because it is the last branch for the entry.
                        if (null != item.Value)
                        {
                            var standard_type = item.Value.ToString();
                            memberCousume.CheckinStandard = !string.IsNullOrEmpty(standard_type) ? standard_type : "";
                        }
                    }
                }
                page.List.Add(memberCousume);
            }
            return page;
        }

        /// <summary>
        /// Maps card transaction rows into TMemberCardConsume; SelectTuMembeCardRecord contains the
        /// same key handling for an unpaged report, so the two loops read alike entry by entry.
        /// Flag starts false and is decided only after all of a row's entries are read.
        /// </summary>
        public Page<TMemberCardConsume> QueryTuMembeCardConsume(TUMember tuMember, PageUtil pageUtil)
        {
            Page<TMemberCardConsume> page = new Page<TMemberCardConsume>();
            IList<Hashtable> hashTable = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.QueryTuMembeCardConsume(tuMember, pageUtil);
            page.pageUtil = pageUtil;
            page.List = new List<TMemberCardConsume>();
            List<TUMemberType> memberType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType(), null);
            List<TRRoom> roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom());
            List<THHotel> listHhotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel());
            for (int i = 0; i < hashTable.Count(); i++)
            {
                TMemberCardConsume memberCousume = new TMemberCardConsume();
                memberCousume.Flag = false;
                foreach (DictionaryEntry item in hashTable[i])
                {
                    if (item.Key.ToString() == "order_no")
                    {
                        if (null == item.Value) continue;
                        var o_no = item.Value.ToString();
                        memberCousume.OrderNo = !string.IsNullOrEmpty(o_no) ? o_no : "";
                    }
                    if (item.Key.ToString() == "creater")
                    {
                        // A null creator is not skipped: it is replaced by a fixed literal used as
                        // a UserId. First() throws InvalidOperationException when no user has that
                        // id, failing the whole page, and one user query runs per row.
                        string creater = item.Value != null ? item.Value.ToString() : string.Empty;
                        if (item.Value == null) creater = "第三方软件操作";
                        memberCousume.Creater = BusinessDataAccessFacade.BusinessFacade.HUserBusiness.SearchHUser(new THUser() { UserId = creater }).First().Name;
                    }
                    if (item.Key.ToString() == "member_type")
                    {
                        if (null == item.Value) continue;
                        var mem_type = item.Value.ToString();
                        var mt = memberType.Find(x => x.TypeCode == mem_type);
                        memberCousume.MemberTypeCode = (null != mt) ? mt.TypeName : "";
                    }
                    if (item.Key.ToString() == "room_no")
                    {
                        if (null == item.Value) continue;
                        var r_no = item.Value.ToString();
                        var rm = roomList.Find(x => x.RoomNo == r_no);
                        // As in SearchMemberCousume, only room numbers present in the room list
                        // survive; others become empty.
                        memberCousume.RoomNo = (null != rm) ? rm.RoomNo : "";
                    }
                    if (item.Key.ToString() == "card_no")
                    {
                        if (null == item.Value) continue;
                        var card_no = item.Value.ToString();
                        if (!string.IsNullOrEmpty(card_no))
                            memberCousume.CardNo = card_no;
                        else
                            memberCousume.CardNo = "";
                    }
                    if (item.Key.ToString() == "name")
                    {
                        if (null == item.Value) continue;
                        var mem_name = item.Value.ToString();
                        if (!string.IsNullOrEmpty(mem_name))
                            memberCousume.MemberName = mem_name;
                        else
                            memberCousume.MemberName = "";
                    }

                    if (item.Key.ToString() == "ordername")
                    {
                        if (null == item.Value) continue;
                        var o_name = item.Value.ToString();
                        memberCousume.ConsumeName = !string.IsNullOrEmpty(o_name) ? o_name : "";
                    }

                    if (item.Key.ToString() == "business_type")
                    {
                        if (null == item.Value) continue;
                        var o_type = item.Value.ToString();
                        // Each business type code is mapped to a display label. Four codes map to
                        // recharge labels and set IsBeInvoice; YWCZZS and YYXM12 get labels but
                        // leave IsBeInvoice false; anything else maps to an empty label.
                        bool bl = false;
                        if (o_type.Equals(Constants.YWCZSRYHK))
                        {
                            o_type = Constants.YHKCZ;
                            bl = true;
                        }
                        else if (o_type.Equals(Constants.YWCZ))
                        {
                            o_type = Constants.DYWCZ;
                            bl = true;
                        }
                        else if (o_type.Equals(Constants.YWCZSRAli))
                        {
                            o_type = Constants.AliCZ;
                            bl = true;
                        }
                        else if (o_type.Equals(Constants.YWCZSRWXin))
                        {
                            o_type = Constants.WXinCZ;
                            bl = true;
                        }
                        else if (o_type.Equals(Constants.YWCZZS))
                        {
                            o_type = Constants.DYWCZZS;
                        }
                        else if (o_type.Equals(Constants.YYXM12))
                        {
                            o_type = Constants.KZF;
                        }
                        else
                        {
                            o_type = "";
                        }
                        // With a non-empty label an earlier ProjectName wins; with an empty label
                        // ProjectName is cleared. Hashtable enumeration order is not defined, so
                        // the result depends on when business_detail is seen: seen first with
                        // matching text, its text survives a mapped code; seen after, it
                        // overwrites the label; an unmapped code seen after it clears it again.
                        memberCousume.ProjectName = !string.IsNullOrEmpty(o_type) ? !string.IsNullOrEmpty(memberCousume.ProjectName) ? memberCousume.ProjectName : o_type : "";
                        // IsBeInvoice comes from this entry alone, whatever ProjectName finally
                        // holds.
                        memberCousume.IsBeInvoice = bl;
                    }
                    if (item.Key.ToString() == "business_detail")
                    {
                        if (item.Value != null)
                        {
                            // Only details containing a fixed literal replace ProjectName; other
                            // details are ignored.
                            if (item.Value.ToString().Contains("账务结算-会员卡收款"))
                            {
                                memberCousume.ProjectName = item.Value.ToString();
                            }
                        }
                    }

                    // hotel_code passes through two branches in turn for the same entry; this one
                    // reads the preloaded hotel list, and the later branch then overwrites
                    // HotelName from a fresh per-row query, so the later value is the one kept.
                    if (item.Key.ToString() == "hotel_code")
                    {
                        if (null == item.Value) continue;
                        var hcode = item.Value.ToString();
                        if (!string.IsNullOrEmpty(hcode))
                        {
                            var ht = listHhotel.Find(X => X.HotelCode == item.Value.ToString()).Name;
                            memberCousume.HotelName = ht;
                        }
                    }
                    if (item.Key.ToString() == "red")
                    {
                        if (item.Value != null)
                        {
                            // short.Parse throws FormatException on non-numeric text and
                            // OverflowException outside -32768 to 32767; a null red leaves Red
                            // null, which the Flag rule treats as not 1.
                            var red = short.Parse(item.Value.ToString());
                            memberCousume.Red = red;
                        }
                    }
                    if (item.Key.ToString() == "hotel_code")
                    {
                        if (null == item.Value) continue;
                        var hcode = item.Value.ToString();
                        if (!string.IsNullOrEmpty(hcode))
                        {
                            // For an empty code this second branch, unlike the first, blanks
                            // HotelName.
                            var ht = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hcode }).FirstOrDefault().Name;
                            memberCousume.HotelName = ht;
                        }
                        else
                            memberCousume.HotelName = "";
                    }
                    if (item.Key.ToString() == "money")
                    {
                        if (null == item.Value) continue;
                        var monet = Convert.ToDecimal(item.Value);
                        memberCousume.Money = monet;
                    }
                    if (item.Key.ToString() == "time")
                    {
                        if (null == item.Value) continue;
                        // time and checkintime are hard-cast DateTime values; out_time below uses
                        // a positive null check instead of continue.
                        memberCousume.ConsumeTime = (DateTime)item.Value;
                    }
                    if (item.Key.ToString() == "checkintime")
                    {
                        if (null == item.Value) continue;
                        memberCousume.CheckInTime = (DateTime)item.Value;
                    }

                    if (item.Key.ToString() == "out_time")
                    {
                        if (item.Value != null)
                        {
                            memberCousume.OutTime = (DateTime)item.Value;
                        }
                    }
                }

                // Flag marks recharge rows: true only when Red is not 1 and ProjectName is one of
                // the five recharge labels. YHKCZ with Red null gives true, the same with Red 1
                // gives false, and a ProjectName replaced by detail text gives true only if that
                // text equals one of the labels.
                if (memberCousume.Red == null || memberCousume.Red != 1)
                {
                    if (memberCousume.ProjectName == Constants.YHKCZ ||
                        memberCousume.ProjectName == Constants.DYWCZ ||
                        memberCousume.ProjectName == Constants.DYWCZZS ||
                        memberCousume.ProjectName == Constants.AliCZ ||
                        memberCousume.ProjectName == Constants.WXinCZ)
                    {
                        memberCousume.Flag = true;
                    }
                }
                page.List.Add(memberCousume);
            }
            return page;
        }

        /// <summary>
        /// Produces the same TMemberCardConsume rows as QueryTuMembeCardConsume, but from a
        /// ReportInPutPar query with no paging, returning a plain list; the mapping below matches
        /// it entry by entry, including the two hotel_code branches and the Flag rule.
        /// </summary>
        public IList<TMemberCardConsume> SelectTuMembeCardRecord(ReportInPutPar rip)
        {
            IList<Hashtable> hashTable = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SelectTuMembeCardRecord(rip);
            IList<TMemberCardConsume> tMemberCardConsume = new List<TMemberCardConsume>();
            List<TUMemberType> memberType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType(), null);
            List<TRRoom> roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom());
            List<THHotel> listHhotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel());
            for (int i = 0; i < hashTable.Count(); i++)
            {
                TMemberCardConsume memberCousume = new TMemberCardConsume();
                memberCousume.Flag = false;
                foreach (DictionaryEntry item in hashTable[i])
                {
                    if (item.Key.ToString() == "order_no")
                    {
                        if (null == item.Value) continue;
                        var o_no = item.Value.ToString();
                        memberCousume.OrderNo = !string.IsNullOrEmpty(o_no) ? o_no : "";
                    }
                    if (item.Key.ToString() == "creater")
                    {
                        string creater = item.Value != null ? item.Value.ToString() : string.Empty;
                        if (item.Value == null) creater = "第三方软件操作";
                        // Same fixed-literal fallback for a null creator as in the paged variant;
                        // First() throws if that user is missing, and a user query runs per row.
                        memberCousume.Creater = BusinessDataAccessFacade.BusinessFacade.HUserBusiness.SearchHUser(new THUser() { UserId = creater }).First().Name;
                    }
                    if (item.Key.ToString() == "member_type")
                    {
                        if (null == item.Value) continue;
                        var mem_type = item.Value.ToString();
                        var mt = memberType.Find(x => x.TypeCode == mem_type);
                        memberCousume.MemberTypeCode = (null != mt) ? mt.TypeName : "";
                    }
                    if (item.Key.ToString() == "room_no")
                    {
                        if (null == item.Value) continue;
                        var r_no = item.Value.ToString();
                        var rm = roomList.Find(x => x.RoomNo == r_no);
                        memberCousume.RoomNo = (null != rm) ? rm.RoomNo : "";
                    }
                    if (item.Key.ToString() == "card_no")
                    {
                        if (null == item.Value) continue;
                        var card_no = item.Value.ToString();
                        if (!string.IsNullOrEmpty(card_no))
                            memberCousume.CardNo = card_no;
                        else
                            memberCousume.CardNo = "";
                    }
                    if (item.Key.ToString() == "name")
                    {
                        if (null == item.Value) continue;
                        var mem_name = item.Value.ToString();
                        if (!string.IsNullOrEmpty(mem_name))
                            memberCousume.MemberName = mem_name;
                        else
                            memberCousume.MemberName = "";
                    }

                    if (item.Key.ToString() == "ordername")
                    {
                        if (null == item.Value) continue;
                        var o_name = item.Value.ToString();
                        memberCousume.ConsumeName = !string.IsNullOrEmpty(o_name) ? o_name : "";
                    }

                    if (item.Key.ToString() == "business_type")
                    {
                        if (null == item.Value) continue;
                        var o_type = item.Value.ToString();
                        bool bl = false;
                        if (o_type.Equals(Constants.YWCZSRYHK))
                        {
                            o_type = Constants.YHKCZ;
                            bl = true;
                        }
                        else if (o_type.Equals(Constants.YWCZ))
                        {
                            o_type = Constants.DYWCZ;
                            bl = true;
                        }
                        else if (o_type.Equals(Constants.YWCZSRAli))
                        {
                            o_type = Constants.AliCZ;
                            bl = true;
                        }
                        else if (o_type.Equals(Constants.YWCZSRWXin))
                        {
                            o_type = Constants.WXinCZ;
                            bl = true;
                        }
                        else if (o_type.Equals(Constants.YWCZZS))
                        {
                            o_type = Constants.DYWCZZS;
                        }
                        else if (o_type.Equals(Constants.YYXM12))
                        {
                            o_type = Constants.KZF;
                        }
                        else
                        {
                            o_type = "";
                        }
                        // Same label precedence as the paged variant: a non-empty label keeps an
                        // earlier ProjectName, an empty one clears it.
                        memberCousume.ProjectName = !string.IsNullOrEmpty(o_type) ? !string.IsNullOrEmpty(memberCousume.ProjectName) ? memberCousume.ProjectName : o_type : "";
                        memberCousume.IsBeInvoice = bl;
                    }
                    if (item.Key.ToString() == "business_detail")
                    {
                        if (item.Value != null)
                        {
                            if (item.Value.ToString().Contains("账务结算-会员卡收款"))
                            {
                                memberCousume.ProjectName = item.Value.ToString();
                            }
                        }
                    }

                    if (item.Key.ToString() == "hotel_code")
                    {
                        if (null == item.Value) continue;
                        var hcode = item.Value.ToString();
                        if (!string.IsNullOrEmpty(hcode))
                        {
                            var ht = listHhotel.Find(X => X.HotelCode == item.Value.ToString()).Name;
                            memberCousume.HotelName = ht;
                        }
                    }
                    if (item.Key.ToString() == "red")
                    {
                        if (item.Value != null)
                        {
                            var red = short.Parse(item.Value.ToString());
                            memberCousume.Red = red;
                        }
                    }
                    // Second hotel_code pass; its per-row query result replaces the name taken
                    // from the preloaded list.
                    if (item.Key.ToString() == "hotel_code")
                    {
                        if (null == item.Value) continue;
                        var hcode = item.Value.ToString();
                        if (!string.IsNullOrEmpty(hcode))
                        {
                            var ht = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hcode }).FirstOrDefault().Name;
                            memberCousume.HotelName = ht;
                        }
                        else
                            memberCousume.HotelName = "";
                    }
                    if (item.Key.ToString() == "money")
                    {
                        if (null == item.Value) continue;
                        var monet = Convert.ToDecimal(item.Value);
                        memberCousume.Money = monet;
                    }
                    if (item.Key.ToString() == "time")
                    {
                        if (null == item.Value) continue;
                        memberCousume.ConsumeTime = (DateTime)item.Value;
                    }
                    if (item.Key.ToString() == "checkintime")
                    {
                        if (null == item.Value) continue;
                        memberCousume.CheckInTime = (DateTime)item.Value;
                    }

                    if (item.Key.ToString() == "out_time")
                    {
                        if (item.Value != null)
                        {
                            memberCousume.OutTime = (DateTime)item.Value;
                        }
                    }
                }

                // Same Flag rule: Red not 1 and a recharge label as ProjectName.
                if (memberCousume.Red == null || memberCousume.Red != 1)
                {
                    if (memberCousume.ProjectName == Constants.YHKCZ ||
                        memberCousume.ProjectName == Constants.DYWCZ ||
                        memberCousume.ProjectName == Constants.DYWCZZS ||
                        memberCousume.ProjectName == Constants.AliCZ ||
                        memberCousume.ProjectName == Constants.WXinCZ)
                    {
                        memberCousume.Flag = true;
                    }
                }
                tMemberCardConsume.Add(memberCousume);

            }
            return tMemberCardConsume;
        }
        #endregion

        #region 储值方式

        /// <summary>
        /// Only ActivitiesId filters the store-value modes; failures reuse the
        /// Constants.GETPROMATIONLOG text of the promotion-log search.
        /// </summary>
        public List<TMStoreValueMode> SearchTMStoreValueMode(TMStoreValueMode mTMStoreValueMode)
        {
            try
            {
                try
                {
                    return BusinessDataAccessFacade.BusinessFacade.TMStoreValueModeBusiness.SearchTMStoreValueMode(new TMStoreValueMode() { ActivitiesId = mTMStoreValueMode.ActivitiesId });
                }
                catch (Exception)
                {

                    throw new Exception(Constants.GETPROMATIONLOG);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 充值赠送规则
        /// <summary>
        /// The caller's object, with HotelCode overwritten, is passed straight to the business
        /// call, so every other field it carries travels with it, unlike the searches that build a
        /// fresh filter.
        /// </summary>
        public List<TMAmountPresentRule> SearchTMAmountPresentRule(TMAmountPresentRule mTMAmountPresentRule)
        {
            try
            {
                string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                mTMAmountPresentRule.HotelCode = hotelcode;
                return BusinessDataAccessFacade.BusinessFacade.TMAmountPresentRuleBusiness.SearchTMAmountPresentRule(mTMAmountPresentRule);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region 活动管理
        /// <summary>
        /// Same pass-through as SearchTMAmountPresentRule. ComputePresnetMoney calls this method,
        /// so its activity search is tied to the hotel from User.GetUser().
        /// </summary>
        public List<TMActivities> SearchTMActivities(TMActivities mTMActivities)
        {
            try
            {
                string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                mTMActivities.HotelCode = hotelcode;
                return BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.SearchTMActivities(mTMActivities);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// No hotel code is stamped here: Id and the caller's own HotelCode are the only fields
        /// forwarded.
        /// </summary>
        public IList<Hashtable> QueryTMActivities(TMActivities mTMActivities)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.QueryTMActivities(new TMActivities() { Id = mTMActivities.Id, HotelCode = mTMActivities.HotelCode });
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// When User.GetUser() returns a user its hotel code replaces the argument's; with no user
        /// the caller's HotelCode is used, so the query can run without one as long as the argument
        /// carries a code. Only HotelCode, CardTypeId and ActivityType are forwarded.
        /// </summary>
        public IList<Hashtable> QueryEffectiveTMActivities(TMActivities mTMActivities)
        {
            try
            {
                if (Service.Common.User.GetUser() != null)
                {
                    mTMActivities.HotelCode = Service.Common.User.GetUser().HotelCode;
                }
                return BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.QueryEffectiveTMActivities(new TMActivities() { HotelCode = mTMActivities.HotelCode, CardTypeId = mTMActivities.CardTypeId, ActivityType = mTMActivities.ActivityType });
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Same user-or-argument hotel rule; the query goes through TMActivitiesBusiness with Id,
        /// HotelCode and ActivityType only.
        /// </summary>
        public IList<Hashtable> QueryTmPointExchangeRule(TMActivities mTMActivities)
        {
            try
            {
                if (Service.Common.User.GetUser() != null)
                {
                    mTMActivities.HotelCode = Service.Common.User.GetUser().HotelCode;
                }
                return BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.QueryTmPointExchangeRule(new TMActivities() { Id = mTMActivities.Id, HotelCode = mTMActivities.HotelCode, ActivityType = mTMActivities.ActivityType });
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 积分兑换活动规则管理

        /// <summary>
        /// Saves an activity and its point-exchange rule as a pair: with an Id both are updated,
        /// without one both are inserted. hotelcode prefers the argument's HotelCode and falls back
        /// to User.GetUser() only when it is null, not when empty. A duplicate throws
        /// Constants.ERROR2 and a failed write throws Constants.ERROR0.
        /// </summary>
        public String SavePointExchangeRuleActivivies(TMPointExchangeRule mTMPointExchangeRule, TMActivities mTMActivities)
        {
            string hotelcode = mTMActivities.HotelCode ?? MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            if (mTMActivities.Id.HasValue)
            {
                //更新活动
                List<TMActivities> existActiviesList = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.SelectExistTMActivities(new TMActivities() { Id = mTMActivities.Id, HotelCode = mTMActivities.HotelCode, ActivitiesName = mTMActivities.ActivitiesName, ActivityType = mTMActivities.ActivityType, CardTypeId = mTMActivities.CardTypeId, BeginTime = mTMActivities.BeginTime, EndTime = mTMActivities.EndTime });
                // Any existing activity matching the Id together with name, type, card type and
                // both times stops the update with Constants.ERROR2 before anything is written.
                if (existActiviesList.Any())
                {
                    throw new Exception(Constants.ERROR2);
                }
                // The activity is written with whatever HotelCode the argument carries; the
                // resolved hotelcode is not assigned in this branch. The activity is updated
                // before the rule, so a rule failure leaves the activity already changed.
                bool isUpdateActivities = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.UpdateTMActivities(mTMActivities);
                if (!isUpdateActivities)
                {
                    throw new Exception(Constants.ERROR0);
                }

                //更新活动规则
                bool isUpdateRule = BusinessDataAccessFacade.BusinessFacade.TMPointExchangeRuleBusiness.UpdateTMPointExchangeRule(mTMPointExchangeRule);
                if (!isUpdateRule)
                {
                    throw new Exception(Constants.ERROR0);
                }
                return Constants.SUCCESS;
            }
            else
            {
                //添加活动
                List<TMActivities> existsActivites = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.SelectExistTMActivities(new TMActivities() { HotelCode = mTMActivities.HotelCode, ActivitiesName = mTMActivities.ActivitiesName, ActivityType = mTMActivities.ActivityType, CardTypeId = mTMActivities.CardTypeId, BeginTime = mTMActivities.BeginTime, EndTime = mTMActivities.EndTime });
                // The insert duplicate check uses the argument's HotelCode as received; the
                // resolved code is copied into the activity only afterwards, just before saving.
                if (existsActivites.Any())
                {
                    throw new Exception(Constants.ERROR2);
                }
                mTMActivities.HotelCode = hotelcode;
                long newId = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.SaveTMActivities(mTMActivities);
                // The <= -1 test matches SaveTMActivities in this class, which returns -1 on any
                // exception.
                if (newId <= -1)
                {
                    throw new Exception(Constants.ERROR0);
                }

                //添加积分兑换活动规则管理
                List<TMPointExchangeRule> existRule = BusinessDataAccessFacade.BusinessFacade.TMPointExchangeRuleBusiness.SearchTMPointExchangeRule(new TMPointExchangeRule() { GiftVoucher = mTMPointExchangeRule.GiftVoucher, ExchangeType = mTMPointExchangeRule.ExchangeType, ActivitiesId = mTMActivities.Id });
                // A rule with the same GiftVoucher and ExchangeType under the activity raises
                // Constants.ERROR2; at this point the activity row has already been inserted.
                if (existRule.Any())
                {
                    throw new Exception(Constants.ERROR2);
                }

                mTMPointExchangeRule.ActivitiesId = mTMActivities.Id;
                // The rule receives the same resolved hotel code as its activity.
                mTMPointExchangeRule.HotelCode = hotelcode;
                bool isSucess = BusinessDataAccessFacade.BusinessFacade.TMPointExchangeRuleBusiness.SaveTMPointExchangeRule(mTMPointExchangeRule);
                if (!isSucess)
                {
                    throw new Exception(Constants.ERROR0);
                }
                return Constants.SUCCESS;
            }
        }

        /// <summary>
        /// Scopes the delete to the hotel from User.GetUser(); any exception, including one from
        /// GetUser, is swallowed and reported as false, so the cause does not reach the caller.
        /// </summary>
        public bool DeleteTMActivities(TMActivities mTMActivities)
        {
            try
            {
                string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                mTMActivities.HotelCode = hotelcode;
                return BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.DeleteTMActivities(new TMActivities() { Id = mTMActivities.Id, HotelCode = mTMActivities.HotelCode });
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the key from the business layer, or -1 when anything throws; callers test for
        /// &lt;= -1.
        /// </summary>
        public long SaveTMActivities(TMActivities mTMActivities)
        {

            try
            {
                string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                mTMActivities.HotelCode = hotelcode;
                return BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.SaveTMActivities(mTMActivities);
            }
            catch (Exception)
            {
                return -1;
            }
        }
        #endregion

        #region 积分兑换活动规则管理
        /// <summary>
        /// /查询积分兑换活动规则
        /// </summary>
        /// <param name="mTMPointExchangeRule"></param>
        /// <returns></returns>
        public List<TMPointExchangeRule> SearchTMPointExchangeRule(TMPointExchangeRule mTMPointExchangeRule)
        {
            // Only ActivitiesId filters the rules; failures reuse the Constants.GETPROMATIONLOG
            // text.
            try
            {
                try
                {
                    return BusinessDataAccessFacade.BusinessFacade.TMPointExchangeRuleBusiness.SearchTMPointExchangeRule(new TMPointExchangeRule() { ActivitiesId = mTMPointExchangeRule.ActivitiesId });
                }
                catch (Exception)
                {

                    throw new Exception(Constants.GETPROMATIONLOG);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool DeleteTMPointExchangeRule(TMPointExchangeRule mTMPointExchangeRule)
        {
            try
            {
                // Deletes by Id alone with no hotel filter; any exception becomes false.
                return BusinessDataAccessFacade.BusinessFacade.TMPointExchangeRuleBusiness.DeleteTMPointExchangeRule(new TMPointExchangeRule() { Id = mTMPointExchangeRule.Id });
            }
            catch (Exception)
            {
                return false;
            }
        }

        public String DeletePointExchangeRuleActivivies(TMPointExchangeRule mTMPointExchangeRule)
        {
            // Removes the exchange rule first and then its activity, scoped to the hotel from
            // User.GetUser(). If the activity delete reports false, Constants.ERROR0 is thrown
            // with the rule already gone; GetUser runs before either delete, so a failure there
            // changes nothing.
            string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            //删除积分兑换活动规则
            bool isSucessDelete = BusinessDataAccessFacade.BusinessFacade.TMPointExchangeRuleBusiness.DeleteTMPointExchangeRule(new TMPointExchangeRule() { Id = mTMPointExchangeRule.Id });
            if (!isSucessDelete)
            {
                throw new Exception(Constants.ERROR0);
            }
            bool isDeleteSucess = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.DeleteTMActivities(new TMActivities() { Id = mTMPointExchangeRule.ActivitiesId, HotelCode = hotelcode });
            if (!isDeleteSucess)
            {
                throw new Exception(Constants.ERROR0);
            }
            return Constants.SUCCESS;
        }

        public bool SaveTMPointExchangeRule(TMPointExchangeRule mTMPointExchangeRule)
        {
            try
            {
                // Saves the rule as given, without stamping a hotel code; any exception becomes
                // false.
                return BusinessDataAccessFacade.BusinessFacade.TMPointExchangeRuleBusiness.SaveTMPointExchangeRule(mTMPointExchangeRule);
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region 积分活动规则管理
        /// <summary>
        /// 查询积分活动
        /// </summary>
        /// <param name="mTMActivities"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryTMPointAccrule(TMActivities mTMActivities)
        {
            // GetUser() runs outside the try, so a failure there is not rewrapped. The query uses
            // that hotel with the caller's Id and ActivityType.
            string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.QueryTMPointAccrule(new TMActivities() { Id = mTMActivities.Id, HotelCode = hotelcode, ActivityType = mTMActivities.ActivityType });
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 删除积分活动
        /// </summary>
        /// <param name="mTMAccrule"></param>
        /// <returns></returns>
        public String DeletePointActivivies(TMAccrule mTMAccrule)
        {
            // Works like DeletePointExchangeRuleActivivies for accrual rules: the MAccrule row by
            // Id first, then the activity by ActivitiesId in the GetUser() hotel, throwing
            // Constants.ERROR0 at the first false.
            string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            //删除积分活动规则
            bool isSucessDelete = BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.DeleteMAccrule(new TMAccrule() { Id = mTMAccrule.Id });
            if (!isSucessDelete)
            {
                throw new Exception(Constants.ERROR0);
            }
            bool isDeleteSucess = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.DeleteTMActivities(new TMActivities() { Id = mTMAccrule.ActivitiesId, HotelCode = hotelcode });
            if (!isDeleteSucess)
            {
                throw new Exception(Constants.ERROR0);
            }
            return Constants.SUCCESS;

        }
        /// <summary>
        /// 添加更新积分活动规则
        /// </summary>
        /// <param name="mTMAccrule"></param>
        /// <param name="mTMActivities"></param>
        /// <returns></returns>
        public String SavePointActivivies(TMAccrule mTMAccrule, TMActivities mTMActivities)
        {
            // The resolved hotel code is written back into the activity before any query, so the
            // checks and saves below all use it. With an Id the activity and its accrual rule are
            // updated; without one they are inserted, and an insert is refused when any activity
            // with the same hotel, type and card type exists.
            string hotelcode = mTMActivities.HotelCode ?? MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            mTMActivities.HotelCode = hotelcode;
            if (mTMActivities.Id.HasValue)  //更新
            {
                // Reads the stored CardTypeId of the activity being edited; First() throws
                // InvalidOperationException if no activity with that Id exists in the hotel.
                long? cardtypeid = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.SearchTMActivities(new TMActivities() { HotelCode = mTMActivities.HotelCode, Id = mTMActivities.Id }).First().CardTypeId;
                // With the card type unchanged, the activity and rule are updated directly. When
                // it changes, activities of the same type for the new card type are searched: none
                // found lets the update proceed; if some exist and the first one's card type
                // differs from the stored one, Constants.ERROR2 is returned as a value. Stored
                // card 3, requested card 5 and an existing card-5 activity give ERROR2.
                if (!mTMActivities.CardTypeId.Equals(cardtypeid))
                {
                    var existsActivites = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.SearchTMActivities(new TMActivities() { HotelCode = mTMActivities.HotelCode, ActivityType = mTMActivities.ActivityType, CardTypeId = mTMActivities.CardTypeId });
                    if (existsActivites.Count > 0)
                    {
                        if (!existsActivites.First().CardTypeId.Equals(cardtypeid))
                        {
                            return Constants.ERROR2;
                        }
                    }
                    else
                    {
                        bool isUpdateActivities = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.UpdateTMActivities(mTMActivities);
                        if (!isUpdateActivities)
                        {
                            throw new Exception(Constants.ERROR0);
                        }
                        //更新积分活动规则
                        bool isUpdateRule = BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.UpdateMAccrule(mTMAccrule);
                        if (!isUpdateRule)
                        {
                            throw new Exception(Constants.ERROR0);
                        }
                    }
                }
                else
                {
                    bool isUpdateActivities = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.UpdateTMActivities(mTMActivities);
                    if (!isUpdateActivities)
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                    //更新积分活动规则
                    bool isUpdateRule = BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.UpdateMAccrule(mTMAccrule);
                    if (!isUpdateRule)
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                }
                // Reached by every update path that did not return ERROR2 or throw.
                return Constants.SUCCESS;
            }


            //添加
            var existsActivies = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.SearchTMActivities(new TMActivities() { HotelCode = mTMActivities.HotelCode, ActivityType = mTMActivities.ActivityType, CardTypeId = mTMActivities.CardTypeId });
            // An existing activity with the same hotel, type and card type blocks the insert;
            // ERROR2 is returned as a value here, whereas SavePointExchangeRuleActivivies throws
            // it.
            if (existsActivies.Any())
            {
                return Constants.ERROR2;
            }
            mTMActivities.HotelCode = hotelcode;
            long newId = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.SaveTMActivities(mTMActivities);
            if (newId <= -1)
            {
                throw new Exception(Constants.ERROR0);
            }
            mTMAccrule.ActivitiesId = mTMActivities.Id;
            // The rule is given the same hotel code as its activity.
            mTMAccrule.HotelCode = hotelcode;
            bool isSucess = BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.SaveMAccrule(mTMAccrule);
            if (!isSucess)
            {
                throw new Exception(Constants.ERROR0);
            }
            return Constants.SUCCESS;
        }
        #endregion

        #region 充值活动管理

        /// <param name="mTMActivities">活动对象</param>
        /// <param name="ruleList">充值赠送规则集合</param>
        /// <param name="modeList">储值方式集合</param>
        /// <param name="deleteRuleList">删除赠送规则集合</param>
        /// <param name="deleteModeList">删除储值方式集合</param>
        /// <returns></returns>
        public String SaveRechargeActivivies(TMActivities mTMActivities, List<TMAmountPresentRule> ruleList, List<TMStoreValueMode> modeList, List<TMAmountPresentRule> deleteRuleList, List<TMStoreValueMode> deleteModeList)
        {
            // Saves a recharge activity with its store-value modes and present rules. Lists whose
            // Count is read on the chosen path must be non-null: all four when updating, modeList
            // and ruleList when inserting. Before writing, the activity is checked against other
            // type-1 activities of the same card type: dated activities day by day, otherwise
            // through QueryActDateNull. Updating then applies updates, deletions and insertions in
            // that order; inserting saves the activity and pairs each mode with a rule.
            string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            if (mTMActivities.Id.HasValue)
            {
                // The day-by-day check runs only when both times are set, so the ?? fallbacks
                // below never take effect inside this branch.
                if (mTMActivities.BeginTime != null && mTMActivities.EndTime != null)
                {
                    #region  检测活动日期是否跟会员卡类型活动有交集，有交集则不能保存修改，否则会影响会员卡充值计算规则
                    //活动开始时间  
                    DateTime startTime = mTMActivities.BeginTime ?? Convert.ToDateTime("1900-01-01 00:00:00");

                    // 活动结束时间  
                    DateTime endTime = mTMActivities.EndTime ?? Convert.ToDateTime("1900-01-01 00:00:00");

                    //活动持续时间  
                    TimeSpan TS = endTime - startTime;

                    // TS.Days counts whole days only. With BeginTime at 10:00 and EndTime at 09:00
                    // three days later, TS is 2 days 23 hours, iDays is 2, and the loop queries
                    // BeginTime plus 0, 1 and 2 days, each at 10:00; one query runs per day
                    // checked.
                    int iDays = TS.Days;

                    for (int i = 0; i <= iDays; i++)
                    {
                        DateTime dtStart = mTMActivities.BeginTime ?? Convert.ToDateTime("1900-01-01 00:00:00");
                        DateTime dt = dtStart.AddDays(i);

                        // QueryActDate is asked for type-1 activities of the same card type in
                        // this hotel on that date; the filter built here carries no Id, so the
                        // activity being edited is not excluded by it.
                        List<TMActivities> tmactivitiesDate = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.QueryActDate(new TMActivities() { HotelCode = hotelcode, ActivityType = 1, CardTypeId = mTMActivities.CardTypeId, QueryDate = dt });
                        if (tmactivitiesDate.Count > 0)
                        {
                            // When editing, a clash is tolerated if the activity's Flag is
                            // non-zero; with Flag 0 the first clashing day returns
                            // Constants.INVALIDACTIVITY before anything is written.
                            if (mTMActivities.Flag == 0)
                            {
                                return Constants.INVALIDACTIVITY;
                            }
                        }
                    }

                    #endregion
                }
                else
                {
                    // Without both times, any QueryActDateNull result for the card type returns
                    // Constants.EXISTSACTIVITY, again only when Flag is 0.
                    List<TMActivities> tmactivities = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.QueryActDateNull(new TMActivities() { HotelCode = hotelcode, ActivityType = 1, CardTypeId = mTMActivities.CardTypeId });
                    if (tmactivities.Count > 0)
                    {
                        if (mTMActivities.Flag == 0)
                        {
                            return Constants.EXISTSACTIVITY;
                        }
                    }
                }
                //修改活动
                mTMActivities.LastModTime = DateTime.Now;
                // LastModTime is set to the current local time just before the update; a false
                // result throws Constants.ERROR0.
                bool isUpdateActivities = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.UpdateTMActivities(mTMActivities);
                if (!isUpdateActivities)
                {
                    throw new Exception(Constants.ERROR0);
                }

                //修改已经存在规则
                if (ruleList.Count > 0)
                {
                    foreach (TMAmountPresentRule item in ruleList)
                    {
                        // Only rules that already have an Id are updated here; new rules are saved
                        // later through their paired mode.
                        if (item.Id.HasValue)
                        {
                            bool isUpdateRule = BusinessDataAccessFacade.BusinessFacade.TMAmountPresentRuleBusiness.UpdateTMAmountPresentRule(item);
                            if (!isUpdateRule)
                            {
                                throw new Exception(Constants.ERROR0);
                            }
                        }
                    }
                }
                //修改已经存在储值方式
                if (modeList.Count > 0)
                {
                    foreach (TMStoreValueMode item in modeList)
                    {
                        // Modes with an Id are updated here; modes without one are inserted in the
                        // last step.
                        if (item.Id.HasValue)
                        {
                            bool isUpdateRule = BusinessDataAccessFacade.BusinessFacade.TMStoreValueModeBusiness.UpdateTMStoreValueMode(item);
                            if (!isUpdateRule)
                            {
                                throw new Exception(Constants.ERROR0);
                            }
                        }
                    }
                }
                //删除赠送规则
                if (deleteRuleList.Count > 0)
                {
                    foreach (TMAmountPresentRule item in deleteRuleList)
                    {
                        // Deletions run after the updates and before the inserts; each delete
                        // receives the object exactly as sent, and a false result throws with the
                        // earlier changes already applied.
                        bool deleteRule = BusinessDataAccessFacade.BusinessFacade.TMAmountPresentRuleBusiness.DeleteTMAmountPresentRule(item);
                        if (!deleteRule)
                        {
                            throw new Exception(Constants.ERROR0);
                        }
                    }
                }
                //删除储值方式  
                if (deleteModeList.Count > 0)
                {
                    foreach (TMStoreValueMode item in deleteModeList)
                    {
                        bool isDeleteStore = BusinessDataAccessFacade.BusinessFacade.TMStoreValueModeBusiness.DeleteTMStoreValueMode(item);
                        if (!isDeleteStore)
                        {
                            throw new Exception(Constants.ERROR0);
                        }
                    }
                }
                //添加新的储值方式
                if (modeList.Count > 0)
                {
                    // i counts every mode in modeList, including ones with an Id that are skipped,
                    // so ruleList[i] pairs rules with modes by position. ruleList must be ordered
                    // like modeList and at least as long whenever it is non-empty, or indexing
                    // throws ArgumentOutOfRangeException. With modes [A with Id, B new] and rules
                    // [rA, rB], i is 1 for B, so rB gets B's new key and is saved.
                    int i = 0;
                    foreach (TMStoreValueMode item in modeList)
                    {
                        if (!item.Id.HasValue)
                        {
                            // New modes are linked through mTMActivities.Id, which is set on this
                            // path because the branch was entered with Id.HasValue.
                            item.ActivitiesId = mTMActivities.Id;
                            //保存储值方式
                            long storeId = BusinessDataAccessFacade.BusinessFacade.TMStoreValueModeBusiness.SaveTMStoreValueMode(item);
                            // A key of -1 or less from SaveTMStoreValueMode means the mode was not
                            // saved.
                            if (storeId <= -1)
                            {
                                throw new Exception(Constants.ERROR0);
                            }
                            //保存赠送规则
                            if (ruleList.Count > 0)
                            {
                                // The rule's StoreValueModeId is set to the key just returned,
                                // linking the two before the rule is saved.
                                ruleList[i].StoreValueModeId = storeId;
                                bool isSuccess = BusinessDataAccessFacade.BusinessFacade.TMAmountPresentRuleBusiness.SaveTMAmountPresentRule(ruleList[i]);
                                if (!isSuccess)
                                {
                                    throw new Exception(Constants.ERROR0);
                                }
                            }
                        }
                        ++i;
                    }
                }
                return Constants.SUCCESS;
            }
            else
            {
                //活动不存在
                //保存活动
                if (mTMActivities.BeginTime != null && mTMActivities.EndTime != null)
                {
                    #region  检测活动日期是否跟会员卡类型活动有交集，有交集则不能保存修改，否则会影响会员卡充值计算规则
                    //活动开始时间  
                    DateTime startTime = mTMActivities.BeginTime ?? Convert.ToDateTime("1900-01-01 00:00:00");

                    // 活动结束时间  
                    DateTime endTime = mTMActivities.EndTime ?? Convert.ToDateTime("1900-01-01 00:00:00");

                    //活动持续时间  
                    TimeSpan TS = endTime - startTime;

                    // Same whole-day count as the update path, but there is no Flag exemption
                    // here, so any clashing day returns Constants.INVALIDACTIVITY.
                    int iDays = TS.Days;

                    for (int i = 0; i <= iDays; i++)
                    {
                        DateTime dtStart = mTMActivities.BeginTime ?? Convert.ToDateTime("1900-01-01 00:00:00");
                        DateTime dt = dtStart.AddDays(i);

                        List<TMActivities> tmactivitiesDate = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.QueryActDate(new TMActivities() { HotelCode = hotelcode, ActivityType = 1, CardTypeId = mTMActivities.CardTypeId, QueryDate = dt });

                        if (tmactivitiesDate.Count > 0)
                        {
                            return Constants.INVALIDACTIVITY;
                        }

                    }

                    #endregion
                }
                else
                {
                    // Any QueryActDateNull result for the card type returns
                    // Constants.EXISTSACTIVITY, with no Flag exemption.
                    List<TMActivities> tmactivities = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.QueryActDateNull(new TMActivities() { HotelCode = hotelcode, ActivityType = 1, CardTypeId = mTMActivities.CardTypeId });

                    if (tmactivities.Count > 0)
                    {
                        return Constants.EXISTSACTIVITY;
                    }
                }
                // Only on insert is the activity's HotelCode set from User.GetUser(); the update
                // path leaves it as sent.
                mTMActivities.HotelCode = hotelcode;
                mTMActivities.LastModTime = DateTime.Now;
                // aId, the key returned by the save, is what links each new mode to the activity.
                long aId = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.SaveTMActivities(mTMActivities);
                if (aId <= -1)
                {
                    throw new Exception(Constants.ERROR0);
                }
                //保存储值方式
                if (modeList.Count > 0)
                {
                    int i = 0;
                    // Every mode is new here, so mode i always pairs with ruleList[i]: with modes
                    // [M0, M1] and rules [R0, R1], R0 gets M0's key and R1 gets M1's.
                    foreach (TMStoreValueMode item in modeList)
                    {
                        item.ActivitiesId = aId;
                        //保存储值方式
                        long mdId = BusinessDataAccessFacade.BusinessFacade.TMStoreValueModeBusiness.SaveTMStoreValueMode(item);
                        if (mdId <= -1)
                        {
                            throw new Exception(Constants.ERROR0);
                        }
                        //保存赠送规则
                        if (ruleList.Count > 0)
                        {
                            ruleList[i].StoreValueModeId = mdId;
                            bool isSuccess = BusinessDataAccessFacade.BusinessFacade.TMAmountPresentRuleBusiness.SaveTMAmountPresentRule(ruleList[i]);
                            if (!isSuccess)
                            {
                                throw new Exception(Constants.ERROR0);
                            }
                        }
                        ++i;
                    }
                }
                return Constants.SUCCESS;
            }

        }

        public String DeleteRechargeActivivies(TMActivities mTMActivities, List<TMAmountPresentRule> ruleList, List<TMStoreValueMode> modeList)
        {
            // Deletes child rows before the activity: all rules by Id, then all modes by Id, then
            // the activity by Id when one is present, with no hotel filter on any. Both lists must
            // be non-null. The first false result throws Constants.ERROR0, leaving earlier
            // deletions in place.
            if (ruleList.Count > 0)
            {
                foreach (TMAmountPresentRule item in ruleList)
                {
                    //删除赠送规则
                    bool isDeleteRule = BusinessDataAccessFacade.BusinessFacade.TMAmountPresentRuleBusiness.DeleteTMAmountPresentRule(new TMAmountPresentRule() { Id = item.Id });
                    if (!isDeleteRule)
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                }
            }
            if (modeList.Count > 0)
            {
                foreach (TMStoreValueMode item in modeList)
                {
                    //删除储值方式
                    bool isDeleteMode = BusinessDataAccessFacade.BusinessFacade.TMStoreValueModeBusiness.DeleteTMStoreValueMode(new TMStoreValueMode() { Id = item.Id });
                    if (!isDeleteMode)
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                }
            }
            if (mTMActivities.Id.HasValue)
            {
                //删除活动
                bool isDeleteActivities = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.DeleteTMActivities(new TMActivities() { Id = mTMActivities.Id });
                if (!isDeleteActivities)
                {
                    throw new Exception(Constants.ERROR0);
                }
            }
            return Constants.SUCCESS;
        }

        public String DeleteRechargeRule(TMAmountPresentRule rule, TMStoreValueMode mode)
        {

            // Deletes one rule and one mode by Id, rule first; a failed mode delete throws after
            // the rule is already gone.
            bool isDeleteRule = BusinessDataAccessFacade.BusinessFacade.TMAmountPresentRuleBusiness.DeleteTMAmountPresentRule(new TMAmountPresentRule() { Id = rule.Id });
            if (!isDeleteRule)
            {
                throw new Exception(Constants.ERROR0);
            }
            bool isDeleteMode = BusinessDataAccessFacade.BusinessFacade.TMStoreValueModeBusiness.DeleteTMStoreValueMode(new TMStoreValueMode() { Id = mode.Id });
            if (!isDeleteMode)
            {
                throw new Exception(Constants.ERROR0);
            }
            return Constants.SUCCESS;
        }

        public List<TMActivities> QueryColsestAct(TMActivities mTMActivities)
        {
            try
            {
                // Passes the filter straight through; both bonus calculations call this with only
                // ActivityType and CardTypeId set.
                return BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.QueryColsestAct(mTMActivities);
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);

            }

        }

        /// <summary>
        /// 计算会员充值赠送金额
        /// </summary>
        /// <param name="rechargeMoney">充值金额</param>
        /// <param name="cardId">充值卡类型ID</param>
        /// <returns></returns>
        public decimal ComputePresnetMoney(decimal rechargeMoney, int cardId)
        {
            // Computes the bonus for a recharge of rechargeMoney on card type cardId. Type-1
            // activities for the card are read through SearchTMActivities, which applies the
            // GetUser() hotel. The loop stops at the first activity whose lookup yields
            // store-value modes; each mode's first rule gives a threshold (PresentBegin), and
            // GetColsestNum picks the threshold whose mode is used. The result stays 0 when no
            // activity exists.
            long cmId = -1;
            decimal presentMoney = 0;
            List<TMActivities> activitiesCard = SearchTMActivities(new TMActivities() { ActivityType = 1, CardTypeId = cardId });
            List<decimal> amountList = new List<decimal>();
            Dictionary<long, decimal> amountDict = new Dictionary<long, decimal>();
            if (activitiesCard.Count > 0)
            {
                foreach (TMActivities item in activitiesCard)
                {
                    // For a dated activity the modes come not from this activity but from the
                    // first result of QueryColsestAct, given only ActivityType and CardTypeId; an
                    // empty result or a first result without modes moves on to the next activity.
                    if (item.BeginTime != null && item.EndTime != null)
                    {
                        List<TMActivities> actLists = QueryColsestAct(new TMActivities() { ActivityType = 1, CardTypeId = cardId });
                        if (actLists.Count <= 0)
                        {
                            continue;
                        }
                        List<TMStoreValueMode> modeList = BusinessDataAccessFacade.BusinessFacade.TMStoreValueModeBusiness.SearchTMStoreValueMode(new TMStoreValueMode() { ActivitiesId = actLists[0].Id });
                        if (modeList.Count <= 0)
                        {

                            continue;
                        }
                        amountList.Clear();
                        amountDict.Clear();
                        foreach (TMStoreValueMode objMode in modeList)
                        {
                            // listRule[0] requires every mode to have at least one rule, or
                            // ArgumentOutOfRangeException is thrown. The dictionary key is the
                            // rule's StoreValueModeId with null mapped to 0; two modes producing
                            // the same key make Add throw ArgumentException.
                            List<TMAmountPresentRule> listRule = BusinessDataAccessFacade.BusinessFacade.TMAmountPresentRuleBusiness.SearchTMAmountPresentRule(new TMAmountPresentRule() { StoreValueModeId = objMode.Id });
                            amountList.Add(listRule[0].PresentBegin ?? 0);
                            amountDict.Add(listRule[0].StoreValueModeId ?? 0, listRule[0].PresentBegin ?? 0);
                        }
                        decimal colsestNum = -1;
                        // GetColsestNum returns the largest threshold not above the amount:
                        // thresholds 500, 1000 and 2000 with a recharge of 1200 give 1000, whose
                        // mode id becomes cmId. Equal thresholds resolve to whichever entry the
                        // dictionary enumerates first.
                        colsestNum = GetColsestNum(amountList, rechargeMoney);
                        // When no threshold equals the returned value, FirstOrDefault yields 0,
                        // which passes the cmId > -1 test below.
                        cmId = amountDict.Where(d => d.Value == colsestNum).Select(d => d.Key).FirstOrDefault();

                        break;
                    }
                    else
                    {
                        #region 没有有效期限制
                        // Otherwise QueryActDateNull is asked for the GetUser() hotel; the first
                        // result's modes are used in the same way, and the loop stops only when
                        // that result has modes.
                        string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;

                        List<TMActivities> tmactivities = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.QueryActDateNull(new TMActivities() { ActivityType = 1, CardTypeId = cardId, HotelCode = hotelcode });
                        if (tmactivities.Count > 0)
                        {
                            List<TMStoreValueMode> modeList = BusinessDataAccessFacade.BusinessFacade.TMStoreValueModeBusiness.SearchTMStoreValueMode(new TMStoreValueMode() { ActivitiesId = tmactivities[0].Id });

                            if (modeList.Count > 0)
                            {
                                amountList.Clear();
                                amountDict.Clear();
                                foreach (TMStoreValueMode objMode in modeList)
                                {
                                    List<TMAmountPresentRule> listRule = BusinessDataAccessFacade.BusinessFacade.TMAmountPresentRuleBusiness.SearchTMAmountPresentRule(new TMAmountPresentRule() { StoreValueModeId = objMode.Id });
                                    amountList.Add(listRule[0].PresentBegin ?? 0);
                                    amountDict.Add(listRule[0].StoreValueModeId ?? 0, listRule[0].PresentBegin ?? 0);
                                }
                                decimal colsestNum = -1;
                                colsestNum = GetColsestNum(amountList, rechargeMoney);
                                cmId = amountDict.Where(d => d.Value == colsestNum).Select(d => d.Key).FirstOrDefault();

                                break;
                            }
                        }
                        #endregion
                    }

                }
                // cmId stays -1 only when no activity produced modes; otherwise the chosen mode is
                // reloaded by Id to read its PresentMode.
                if (cmId > -1)
                {
                    List<TMStoreValueMode> storeModeList = BusinessDataAccessFacade.BusinessFacade.TMStoreValueModeBusiness.SearchTMStoreValueMode(new TMStoreValueMode() { Id = cmId });
                    if (storeModeList.Count > 0)
                    {
                        // PresentMode 0 applies Ratio as a percentage: Ratio (a double, 0 when
                        // null) times the amount over 100, so Ratio 5 on a recharge of 1000 gives
                        // 50. Any other PresentMode takes the fixed PresentAmount of the mode's
                        // first rule, 0 when null.
                        if (storeModeList[0].PresentMode == 0)
                        {
                            presentMoney = (decimal)(storeModeList[0].Ratio ?? 0d) * rechargeMoney / 100;
                        }
                        else
                        {
                            List<TMAmountPresentRule> rule = BusinessDataAccessFacade.BusinessFacade.TMAmountPresentRuleBusiness.SearchTMAmountPresentRule(new TMAmountPresentRule() { StoreValueModeId = cmId });
                            if (rule.Count > 0)
                            {
                                presentMoney = rule[0].PresentAmount ?? 0;
                            }
                        }
                    }
                }

            }
            return presentMoney;
        }

        /// <summary>
        /// 计算会员充值赠送金额(第三方提供RDS)
        /// </summary>
        /// <param name="rechargeMoney"></param>
        /// <param name="cardId"></param>
        /// <returns></returns>
        public decimal ComputePresnetMoney_Third(decimal rechargeMoney, int cardId, string hotelcode)
        {
            // Variant of ComputePresnetMoney for callers that pass the hotel code themselves:
            // activities are searched directly with that code instead of through
            // SearchTMActivities, and the QueryActDateNull lookup uses it too, so no
            // User.GetUser() call is made. QueryColsestAct is still called without a hotel code.
            // Mode selection, the rule precondition and the bonus formula match
            // ComputePresnetMoney.
            long cmId = -1;
            decimal? reacharGiveMoney = 0;
            List<TMActivities> activitiesCard = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.SearchTMActivities(new TMActivities() { ActivityType = 1, CardTypeId = cardId, HotelCode = hotelcode });
            List<decimal> amountList = new List<decimal>();
            Dictionary<long, decimal> amountDict = new Dictionary<long, decimal>();
            if (activitiesCard.Count > 0)
            {
                foreach (TMActivities item in activitiesCard)
                {
                    if (item.BeginTime != null && item.EndTime != null)
                    {
                        List<TMActivities> actLists = QueryColsestAct(new TMActivities() { ActivityType = 1, CardTypeId = cardId });
                        if (actLists.Count <= 0)
                        {
                            continue;
                        }
                        List<TMStoreValueMode> modeList = BusinessDataAccessFacade.BusinessFacade.TMStoreValueModeBusiness.SearchTMStoreValueMode(new TMStoreValueMode() { ActivitiesId = actLists[0].Id });
                        if (modeList.Count <= 0)
                        {

                            continue;
                        }
                        amountList.Clear();
                        amountDict.Clear();
                        foreach (TMStoreValueMode objMode in modeList)
                        {
                            List<TMAmountPresentRule> listRule = BusinessDataAccessFacade.BusinessFacade.TMAmountPresentRuleBusiness.SearchTMAmountPresentRule(new TMAmountPresentRule() { StoreValueModeId = objMode.Id });
                            amountList.Add(listRule[0].PresentBegin ?? 0);
                            amountDict.Add(listRule[0].StoreValueModeId ?? 0, listRule[0].PresentBegin ?? 0);
                        }
                        // colsestNum is nullable here; the lifted == against the dictionary's
                        // decimal values behaves like a plain comparison for the non-null value
                        // GetColsestNum returns.
                        decimal? colsestNum = -1;
                        colsestNum = GetColsestNum(amountList, rechargeMoney);
                        cmId = amountDict.Where(d => d.Value == colsestNum).Select(d => d.Key).FirstOrDefault();

                        break;
                    }
                    else
                    {
                        #region 没有有效期限制
                        List<TMActivities> tmactivities = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.QueryActDateNull(new TMActivities() { ActivityType = 1, CardTypeId = cardId, HotelCode = hotelcode });
                        if (tmactivities.Count > 0)
                        {
                            List<TMStoreValueMode> modeList = BusinessDataAccessFacade.BusinessFacade.TMStoreValueModeBusiness.SearchTMStoreValueMode(new TMStoreValueMode() { ActivitiesId = tmactivities[0].Id });
                            if (modeList.Count > 0)
                            {
                                amountList.Clear();
                                amountDict.Clear();
                                foreach (TMStoreValueMode objMode in modeList)
                                {
                                    List<TMAmountPresentRule> listRule = BusinessDataAccessFacade.BusinessFacade.TMAmountPresentRuleBusiness.SearchTMAmountPresentRule(new TMAmountPresentRule() { StoreValueModeId = objMode.Id });
                                    amountList.Add(listRule[0].PresentBegin ?? 0);
                                    amountDict.Add(listRule[0].StoreValueModeId ?? 0, listRule[0].PresentBegin ?? 0);
                                }
                                decimal? colsestNum = -1;
                                colsestNum = GetColsestNum(amountList, rechargeMoney);
                                cmId = amountDict.Where(d => d.Value == colsestNum).Select(d => d.Key).FirstOrDefault();

                                break;
                            }
                        }
                        #endregion
                    }

                }
                if (cmId > -1)
                {
                    List<TMStoreValueMode> storeModeList = BusinessDataAccessFacade.BusinessFacade.TMStoreValueModeBusiness.SearchTMStoreValueMode(new TMStoreValueMode() { Id = cmId });
                    if (storeModeList.Count > 0)
                    {
                        if (storeModeList[0].PresentMode == 0)
                        {
                            // Convert.ToDecimal on a null Ratio gives 0. The amount is divided by
                            // 100 first, so Ratio 5 and a recharge of 1000 give 5 × 10 = 50, the
                            // same as the other variant for such values.
                            reacharGiveMoney = Convert.ToDecimal(storeModeList[0].Ratio) * (rechargeMoney / 100);
                        }
                        else
                        {
                            List<TMAmountPresentRule> rule = BusinessDataAccessFacade.BusinessFacade.TMAmountPresentRuleBusiness.SearchTMAmountPresentRule(new TMAmountPresentRule() { StoreValueModeId = cmId });
                            if (rule.Count > 0)
                            {
                                reacharGiveMoney = rule[0].PresentAmount ?? 0;
                            }
                        }
                    }
                }

            }
            // reacharGiveMoney is never null here, so the conversion only unwraps it.
            return Convert.ToDecimal(reacharGiveMoney);
        }

        #endregion   
        /// <summary>
        /// Returns the list element with the smallest non-negative difference num minus element,
        /// that is the largest element not greater than num. An empty list gives 0; a single
        /// element is returned when it is at most num, else 0. With several elements and none at
        /// most num the result is a negative difference, not an element: [500, 1000] with num 100
        /// returns -900. A null num with several elements throws InvalidOperationException at
        /// clNum.Value.
        /// </summary>
        public decimal GetColsestNum(List<decimal> list, decimal? num)
        {
            decimal? clNum = 0;
            if (list.Count == 1)
            {
                if (list[0] <= num)
                {
                    clNum = list[0];
                }
            }
            else if (list.Count > 1)
            {
                // subList holds num minus each element, in list order.
                List<decimal?> subList = new List<decimal?>();
                foreach (decimal item in list)
                {
                    subList.Add(num - item);
                }
                decimal?[] subArr = subList.ToArray();
                clNum = subArr[0];
                // If the first difference is negative, clNum advances to the first non-negative
                // difference, or ends on the last difference when all are negative.
                if (clNum < 0)
                {
                    for (int i = 0; i < subArr.Length; i++)
                    {
                        clNum = subArr[i];
                        if (clNum >= 0)
                        {
                            break;
                        }
                    }
                }
                int ind = -1;
                // Each non-negative difference no larger than the absolute value of clNum replaces
                // it, so clNum shrinks to the minimum non-negative difference. For [500, 1000,
                // 2000] and num 1200 the differences are 700, 200 and -800, and clNum goes from
                // 700 to 200.
                for (int i = 0; i < subArr.Length; i++)
                {
                    decimal? num1 = subArr[i];
                    if (num1 <= Math.Abs(clNum.Value) && num1 >= 0)
                    {
                        clNum = subArr[i];
                    }
                }
                // The first index whose difference equals clNum is mapped back to its element,
                // 1000 in that example; on ties the earlier element wins.
                for (int i = 0; i < subArr.Length; i++)
                {
                    decimal? num1 = subArr[i];
                    if (num1 == clNum && clNum >= 0)
                    {
                        ind = i;
                        clNum = list[ind];
                        break;
                    }
                }
            }
            return clNum.Value;
        }


        public IList<MemberConsumptionRanking> QueryMemberConsumptionRanking(ReportInPutPar rip)
        {

            // Passes the report parameters straight to the business layer with no hotel stamping
            // or exception wrapping.
            return BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.QueryMemberConsumptionRanking(rip);
        }

        public IList<MemberConsumptionRankingDetails> QueryMemberConsumptionRankingDetails(ReportInPutPar rip)
        {
            // Same pass-through for the per-member details of that ranking.
            return BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.QueryMemberConsumptionRankingDetails(rip);
        }
    }
}
