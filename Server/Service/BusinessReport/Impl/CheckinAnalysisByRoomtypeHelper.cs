/*
 * Builds per-room-type daily check-in analysis rows for a hotel and saves them, carrying
 * month-to-date totals forward from the previous business date's stored rows.
 * MakeAnalysisByRoomtypeData takes a static lock, then either rebuilds every business day in date
 * order when the hotel has no rows yet, or processes only the given period. For one period,
 * account rows returned as hashtables are mapped to order relations, split by in-state and main
 * mark, resolved to room types through current or history orders, then summed per room type
 * against that type's published room count. Because month figures read the previous day's stored
 * row, days must be generated oldest first. Service objects are fetched from SpringContextHolder
 * by name inside each method, and the class keeps no state besides the logger and the lock.
 */
using log4net;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Room;
using MELREVIO.Server.Models.Hotel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.Common;

namespace MELREVIO.Server.Service.BusinessReport.Impl
{
    /// <summary>
    /// Holds no per-instance data apart from the logger, so any instance gives the same results;
    /// the lock object is static and shared by all of them.
    /// </summary>
    public class CheckinAnalysisByRoomtypeHelper
    {
        /// <summary>
        /// The logger is created for GenerateBusinessReptSer's type, so this class's entries appear
        /// under that logger name.
        /// </summary>
        private log4net.ILog log = log4net.LogManager.GetLogger(typeof(GenerateBusinessReptSer));
        /// <summary>
        /// Being static, this lock serialises MakeAnalysisByRoomtypeData across all instances and
        /// all hotels, not per hotel.
        /// </summary>
        public static readonly object syncObj = new object();

        /// <summary>
        /// 制作按房型的入住分析报表信息
        /// </summary>
        /// <param name="begintime">营业开始时间</param>
        /// <param name="endtime">营业结束时间</param>
        /// <param name="hotelCode"></param>
        /// <exception cref="Exception"></exception>
        public void MakeAnalysisByRoomtypeData(DateTime begintime, DateTime endtime, string hotelCode)
        {

            IHCheckinAnalysisByRoomtypeBusiness _ihCheckinAnalysisByRoomtypeBusiness = SpringContextHolder<IHCheckinAnalysisByRoomtypeBusiness>.GetObject("HCheckinAnalysisByRoomtypeBusiness");

            try
            {
                // The existence check and the generation that follows run inside the same lock, so
                // two callers can't both see "no rows" and both start a full rebuild.
                lock (syncObj)
                {
                    //查询是否生成过 入住分析-按房型的数据
                    //如果生成过数据，则重新生成。如果没有生成，则走生成首次入住分析-按房型的数据
                    IList<THCheckinAnalysisByRoomtype> dayData = _ihCheckinAnalysisByRoomtypeBusiness.SearchHCheckinAnalysisByRoomtype(new THCheckinAnalysisByRoomtype() { HotelCode = hotelCode });
                    // An empty result for the whole hotel means no day has ever been generated, so
                    // every business day is built from the start; otherwise only the requested
                    // period is added.
                    if (dayData.Count <= 0)
                    {
                        MakeAnalysisByRoomtypeFirstData(hotelCode);
                    }
                    else {
                        //实行重新生成，自动补齐入住信息
                        MakeAnalysisByRoomtypeEachData(begintime, endtime, hotelCode);
                    }
                }
            }
            catch (Exception e)
            {
                // Callers get a plain Exception holding only the original message; the original
                // exception type is not carried on.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Rebuilds the history one business day at a time using each day's own start and end
        /// times.
        /// </summary>
        public void MakeAnalysisByRoomtypeFirstData(string hotelCode)
        {
            IHBusinessBusiness _ihBusinessBusiness = SpringContextHolder<IHBusinessBusiness>.GetObject("HBusinessBusiness");
            IList<THBusiness> BusinessList = _ihBusinessBusiness.SearchHBusiness(new THBusiness() { HotelCode = hotelCode });
            // Oldest first is required: each day's month totals add to the row stored for the day
            // before, so a later day run first would find no previous row and restart its month
            // totals from its own figures.
            var orders = BusinessList.OrderBy(cc => cc.BusinessDate);
            foreach (var business in orders)
            {
                MakeAnalysisByRoomtypeEachData(Convert.ToDateTime(business.BusinessStartDatetime),
                    Convert.ToDateTime(business.BusinessEndDatetime), hotelCode);
            }
        }

        /// <summary>
        /// 每日酒店---按房型的入住分析
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public void MakeAnalysisByRoomtypeEachData(DateTime begindate, DateTime enddate, string hotelcode)
        {
            IHHotelBusiness _ihHotelBusiness = SpringContextHolder<IHHotelBusiness>.GetObject("HHotelBusiness");
            IHCheckinAnalysisByRoomtypeBusiness
                _ihCheckinAnalysisByRoomtypeBusiness =
                    SpringContextHolder<IHCheckinAnalysisByRoomtypeBusiness>.GetObject("HCheckinAnalysisByRoomtypeBusiness");
            IHAccountsBusiness _ihAccountsBusiness = SpringContextHolder<IHAccountsBusiness>.GetObject("HAccountsBusiness");
            IRRoomTypeBusiness _iRRoomTypeBusiness = SpringContextHolder<IRRoomTypeBusiness>.GetObject("RRoomTypeBusiness");
            IRRoomBusiness _iRRoomBusiness = SpringContextHolder<IRRoomBusiness>.GetObject("RRoomBusiness");

            try
            {

                // The business date is the calendar date of the period start, so a period starting
                // at 06:00 on the 5th is filed under the 5th.
                DateTime businessDatetime = begindate.Date;
                var dayRptList = new List<THCheckinAnalysisByRoomtype>();
                //查找每日入住分析记录(查询自然日，生成分析数据记录：营业日期,当前记录营业日期
                var daySearchCheckinAnalysisByRoomtype = new THCheckinAnalysisByRoomtype
                {
                    HotelCode = hotelcode,
                    BusinessDate = businessDatetime
                };
                IList<THCheckinAnalysisByRoomtype> dayData = _ihCheckinAnalysisByRoomtypeBusiness.SearchHCheckinAnalysisByRoomtype(daySearchCheckinAnalysisByRoomtype);
                // Any existing row for this hotel and date ends the call, which makes repeated
                // runs for the same day do nothing rather than duplicate or overwrite data.
                if (dayData.Count > 0)
                {
                    //该酒店，该营业日期的数据已经生成
                    return;
                }

                // Accounts are selected by consume time within the period's exact start and end,
                // not by business date.
                var httpAccounts = _ihAccountsBusiness.QueryAnalysisByGuestRpt(new THAccounts()
                {
                    HotelCode = hotelcode, 
                    ConsumeTime = begindate,
                    ConsumeTime2 = enddate
                });

                // Converts the raw hashtable rows into TUOrderRela objects; a conversion failure
                // propagates out of this method.
                var account = GetAnalysisAccounts(httpAccounts);
                // Drops every row whose in-state is "5"; rows with a null or missing in-state are
                // kept.
                var teamAccount = account.Where(x => x.InState != "5").ToList(); //团队
                // Together with the next filter this splits the kept rows into two disjoint lists
                // that cover all of them: in-state not "6" with main mark "1" here, everything
                // else in the next list.
                var normalAccount = teamAccount.Where(x => x.InState != "6" && x.MainMark == "1").ToList(); //正常预订
                var teamOnly = teamAccount.Where(x => x.InState == "6" || x.MainMark != "1").ToList(); //纯团队


                // The arguments map by position, so the in-state "6" or non-"1" main mark list
                // becomes HandleByRoomtypeOrder's normalList and is extended in place, while the
                // list built just above is treated as its teamList.
                List<THCheckinAnalysisByRoomtype> resultData = HandleByRoomtypeOrder(hotelcode, teamOnly, normalAccount);

                // All room types are loaded, but only types with at least one published room
                // produce a row below.
                var roomtypeList = _iRRoomTypeBusiness.SearchRRoomType(new TRRoomType() { HotelCode = hotelcode }).ToList(); //所有房型
                var roomList = _iRRoomBusiness.SearchRRoom(new TRRoom() {HotelCode = hotelcode,Publish = 1}).ToList();

                // Yesterday's rows supply the running month totals; a missing row for a type makes
                // that type's month figures restart from today's.
                var yesterdayList = _ihCheckinAnalysisByRoomtypeBusiness.SearchHCheckinAnalysisByRoomtype(new THCheckinAnalysisByRoomtype()
                {
                    HotelCode = hotelcode,
                    BusinessDate = businessDatetime.AddDays(-1)
                }); //昨日的数据

                foreach (TRRoomType type in roomtypeList)
                {
                    // The published room count of the type is stored as the day room number and is
                    // the denominator of the day rent rate.
                    var dayroomList = roomList.Where(x=>x.RoomTypeCode == type.RoomTypeCode).ToList();
                    // Skipping types with no published rooms also guarantees the day rent-rate
                    // division below never divides by zero.
                    if (dayroomList.Count > 0)
                    {
                        THCheckinAnalysisByRoomtype daySearch = new THCheckinAnalysisByRoomtype();
                        daySearch.HotelCode = hotelcode;
                        daySearch.BusinessDate = begindate.Date;
                        daySearch.BusinessBegintime = begindate;
                        daySearch.BusinessEndtime = enddate;
                        daySearch.RoomTypeCode = type.RoomTypeCode;
                        //日已出租间夜
                        daySearch.DayRoomNum = dayroomList.Count;

                        // Records from HandleByRoomtypeOrder whose order lookup failed have no
                        // room type code, so they match no type here and contribute nothing.
                        var byroomtype = resultData.Where(x => x.RoomTypeCode == type.RoomTypeCode).ToList();
                        if (byroomtype.Count > 0)
                        {
                            //入住间夜
                            decimal count = 0;
                            decimal amount = 0;
                            foreach (var daynum in byroomtype)
                            {
                                // Null nights or revenue on a record count as zero in the sums.
                                count += daynum.DayInNum ?? 0;
                                amount += daynum.DayRevenues ?? 0;
                            }

                            // The sums are rounded to two places before the rates are derived, so
                            // the rates use the rounded figures.
                            daySearch.DayInNum = Math.Round(count, 2);
                            // The rent rate that follows is nights divided by rooms to four places
                            // (3 nights over 10 rooms gives 0.3000), and the average price is
                            // revenue over nights to two places (900 over 3 gives 300.00), or 0
                            // when there were no nights.
                            daySearch.DayRevenues = Math.Round(amount, 2);

                            //日租房率 
                            daySearch.DayRentRate = Math.Round((decimal)(daySearch.DayInNum / dayroomList.Count), 4);
                            //日平均房费 = 日营收入/日入住间夜（日）
                            daySearch.DayAvePrice = daySearch.DayInNum == 0 && daySearch.DayInNum != null
                            ? 0
                            : Math.Round((decimal)(daySearch.DayRevenues / daySearch.DayInNum), 2);
                            //月数据
                            //当日为1号
                            if (begindate.Day == 1)
                            {
                                // On the first of the month the month figures start fresh from
                                // today's values, ignoring any row from the previous day.
                                daySearch.MonthRoomNum = daySearch.DayRoomNum;
                                daySearch.MonthInNum = daySearch.DayInNum;
                                daySearch.MonthRevenues = daySearch.DayRevenues;
                                daySearch.MonthRentRate = daySearch.DayRentRate;
                                daySearch.MonthAvePrice = daySearch.DayAvePrice;
                            }
                            else
                            {
                                //非1号获取昨日 与 当日累加
                                var yesterdayDate = yesterdayList.Where(cc => cc.RoomTypeCode == type.RoomTypeCode);
                                // Month totals are yesterday's month totals plus today's values,
                                // and the ratios are recomputed from the totals rather than
                                // averaged: yesterday 10 rooms, 4 nights, 1200 revenue plus today
                                // 10, 3, 900 gives 20, 7, 2100, a rate of 0.35 and an average of
                                // 300.00.
                                if (yesterdayDate.Any() && yesterdayDate.Count() > 0)
                                {
                                    //非1号将本月数据 与前一天数据进行计算，结果集为，本月1号至参数日期的数据
                                    var monthData = yesterdayDate.FirstOrDefault();
                                    #region 计算本月数据
                                    //本月已出租间夜
                                    daySearch.MonthRoomNum = daySearch.DayRoomNum + monthData.MonthRoomNum;
                                    //本月入住间夜
                                    daySearch.MonthInNum = daySearch.DayInNum + monthData.MonthInNum;
                                    //本月营业额
                                    daySearch.MonthRevenues = daySearch.DayRevenues + monthData.MonthRevenues;

                                    //月租房率 = 月出租间夜 / 月房间数
                                    daySearch.MonthRentRate = Math.Round((decimal)(daySearch.MonthInNum / daySearch.MonthRoomNum), 4);
                                    //月平均房费 = 月营业额/月出租间夜
                                    daySearch.MonthAvePrice = daySearch.MonthInNum == 0
                                        ? 0
                                        : Math.Round((decimal)(daySearch.MonthRevenues / daySearch.MonthInNum), 2);
                                    #endregion
                                }
                                else
                                {
                                    //没有找到昨日记录
                                    //如果没有找到该 酒店 房型 消费当天的记录
                                    daySearch.MonthRoomNum = daySearch.DayRoomNum;
                                    // With no row for yesterday the month restarts from today's
                                    // figures, even mid-month.
                                    daySearch.MonthInNum = daySearch.DayInNum;
                                    daySearch.MonthRevenues = daySearch.DayRevenues;
                                    daySearch.MonthRentRate = daySearch.DayRentRate;
                                    daySearch.MonthAvePrice = daySearch.DayAvePrice;
                                }
                            }
                        }
                        else
                        {
                            // A type with published rooms but no matched orders still gets a row
                            // with zero day figures, so the month chain for that type continues
                            // unbroken.
                            daySearch.DayInNum = 0;
                            daySearch.DayRevenues = 0;
                            daySearch.DayRentRate = 0;
                            daySearch.DayAvePrice = 0;

                            //月数据
                            //当日为1号
                            if (begindate.Day == 1)
                            {
                                daySearch.MonthRoomNum = daySearch.DayRoomNum;
                                daySearch.MonthInNum = daySearch.DayInNum;
                                daySearch.MonthRevenues = daySearch.DayRevenues;
                                daySearch.MonthRentRate = daySearch.DayRentRate;
                                daySearch.MonthAvePrice = daySearch.DayAvePrice;
                            }
                            else
                            {
                                //非1号获取昨日 与 当日累加
                                var yesterdayData = yesterdayList.Where(cc => cc.RoomTypeCode == type.RoomTypeCode);
                                if (yesterdayData.Any() && yesterdayData.Count() > 0)
                                {

                                    //非1号将本月数据 与前一天数据进行计算，结果集为，本月1号至参数日期的数据
                                    var monthData = yesterdayData.FirstOrDefault();
                                    #region 计算本月数据
                                    //本月已出租间夜
                                    daySearch.MonthRoomNum = monthData.MonthRoomNum + daySearch.DayRoomNum;
                                    // Only the room count grows on an empty day; nights and
                                    // revenue carry over unchanged, so the rate falls: yesterday
                                    // 10 rooms and 4 nights become 20 rooms and 4 nights, a rate
                                    // of 0.2.
                                    daySearch.MonthInNum = monthData.MonthInNum;
                                    daySearch.MonthRevenues = monthData.MonthRevenues;

                                    //月租房率 = 月出租间夜 / 月房间数
                                    daySearch.MonthRentRate = Math.Round((decimal)(daySearch.MonthInNum / daySearch.MonthRoomNum), 4);
                                    //月平均房费 = 月营业额/月出租间夜
                                    daySearch.MonthAvePrice = daySearch.MonthInNum == 0
                                        ? 0
                                        : Math.Round((decimal)(daySearch.MonthRevenues / daySearch.MonthInNum), 2);
                                    #endregion
                                }
                                else
                                {
                                    //没有找到昨日记录
                                    //如果没有找到该 酒店 房型 消费当天的记录
                                    daySearch.MonthRoomNum = daySearch.DayRoomNum;
                                    daySearch.MonthInNum = daySearch.DayInNum;
                                    daySearch.MonthRevenues = daySearch.DayRevenues;
                                    daySearch.MonthRentRate = daySearch.DayRentRate;
                                    daySearch.MonthAvePrice = daySearch.DayAvePrice;
                                }
                            }
                        }
                        // Rows are collected first and saved only after every type has been
                        // computed.
                        dayRptList.Add(daySearch);
                    }
                }

                // Each row is checked again by hotel, date and room type before saving, so at most
                // one row per combination is written even if rows appeared after the earlier
                // per-date check.
                foreach (THCheckinAnalysisByRoomtype every in dayRptList)
                {
                    //先查找是否生成记录，如果没有生成记录，则生成报表，如果生成，则跳过（整列重新生成）
                    if (
                        _ihCheckinAnalysisByRoomtypeBusiness.SearchHCheckinAnalysisByRoomtype(
                            new THCheckinAnalysisByRoomtype
                            {
                                HotelCode = every.HotelCode,
                                BusinessDate = every.BusinessDate,
                                RoomTypeCode = every.RoomTypeCode,
                            })
                            .Count() < 1)
                    {
                        // The save result is only logged; a false result does not stop the
                        // remaining room types or raise an error.
                        bool result = _ihCheckinAnalysisByRoomtypeBusiness.SaveHCheckinAnalysisByRoomtype(every);
                        log.Info("----生成入住分析--按房型日志----营业日期：" + businessDatetime.ToString() + ",执行当前时间：" + DateTime.Now + "----酒店代码----" + every.HotelCode + "----房型代码----" + every.RoomTypeCode + "----生成结果----" + result);
                    }
                    else
                    {
                        log.Info("----该房型数据已经生成----生成入住分析--按房型日志----营业日期：" + businessDatetime.ToString() + ",执行当前时间：" + DateTime.Now + "----酒店代码----" +
                            every.HotelCode + "----房型代码----" + every.RoomTypeCode);
                    }

                }
            }
            catch (Exception e)
            {
                // The failure is logged with its full exception here before being rethrown, since
                // callers receive only the message.
                log.Error(e.Message, e);
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 获取查询结果集
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public ObservableCollection<TUOrderRela> GetAnalysisAccounts(List<Hashtable> dic)
        {
            // Output order matches input order, one TUOrderRela per hashtable row.
            ObservableCollection<TUOrderRela> result = new ObservableCollection<TUOrderRela>();
            try
            {
                // A null list fails at this Count() call, before any row is processed.
                for (int i = 0; i < dic.Count(); i++)
                {
                    TUOrderRela analysisAccounts = new TUOrderRela();
                    foreach (DictionaryEntry de in dic[i])
                    {
                        // Keys are matched by exact lowercase names; any other key in the row is
                        // ignored.
                        if (de.Key.ToString() == "hotel_code")
                        {
                            // For this key a null value leaves the property at its default instead
                            // of setting an empty string; the same holds for the order number,
                            // rela code, invoice state and in-state keys.
                            if (de.Value != null)
                            {
                                analysisAccounts.Hotelcode = de.Value == null ? "" : de.Value.ToString();
                            }
                        }
                        else if (de.Key.ToString() == "no")
                        {
                            if (de.Value != null)
                            {
                                analysisAccounts.OrderNo = de.Value == null ? "" : de.Value.ToString();
                            }
                        }
                        else if (de.Key.ToString() == "money")
                        {
                            // Convert.ToDecimal returns 0 for a null value; a row with no money
                            // key leaves Ff unset.
                            analysisAccounts.Ff = Convert.ToDecimal(de.Value);
                        }
                        else if (de.Key.ToString() == "nights")
                        {
                            // Nights is stored as a float and converted to decimal only in
                            // HandleByRoomtypeOrder.
                            analysisAccounts.Nights = Convert.ToSingle(de.Value);
                        }
                        else if (de.Key.ToString() == "rela_code")
                        {
                            if (de.Value != null)
                            {
                                analysisAccounts.RelaCode = de.Value == null ? "" : de.Value.ToString();
                            }
                        }
                        else if (de.Key.ToString() == "invoic_state")
                        {
                            if (de.Value != null)
                            {
                                analysisAccounts.InvoicState = de.Value.ToString();
                            }
                        }
                        else if (de.Key.ToString() == "in_state")
                        {
                            if (de.Value != null)
                            {
                                analysisAccounts.InState = de.Value == null ? "" : de.Value.ToString();
                            }
                        }
                        else if (de.Key.ToString() == "main_mark")
                        {
                            // For main mark a null value becomes an empty string, which the
                            // caller's split then treats as not equal to "1".
                            analysisAccounts.MainMark = de.Value == null ? "" : de.Value.ToString();
                        }
                        else if (de.Key.ToString() == "group_mark")
                        {
                            analysisAccounts.GroupMark = de.Value == null ? "" : de.Value.ToString();
                        }
                        else if (de.Key.ToString() == "related_order_no")
                        {
                            analysisAccounts.RelatedOrderNo = de.Value == null ? "" : de.Value.ToString();
                        }

                    }

                    result.Add(analysisAccounts);
                }
            }
            catch (Exception e)
            {
                // Any conversion error stops the loop and is thrown on to the caller, so no
                // partial list is returned.
                log.Error(e.Message, e);
                throw;
            }
            return result;
        }


        /// <summary>
        /// Resolves each order relation to a room type with its nights and money, appending the
        /// resolved teamList entries to normalList first, so the passed-in normalList is changed
        /// for the caller.
        /// </summary>
        public List<THCheckinAnalysisByRoomtype> HandleByRoomtypeOrder(string hotelcode, List<TUOrderRela> normalList, List<TUOrderRela> teamList)
        {
            List<THCheckinAnalysisByRoomtype> resultOrder = new List<THCheckinAnalysisByRoomtype>();
            var helper = new OrderHelper();
            IUOrderBusiness _iUOrderBusiness = SpringContextHolder<IUOrderBusiness>.GetObject("UOrderBusiness");
            IUOrderRelaBusiness _iUOrderRelaBusiness = SpringContextHolder<IUOrderRelaBusiness>.GetObject("UOrderRelaBusiness");
            IHAccountsBusiness _ihAccountsBusiness = SpringContextHolder<IHAccountsBusiness>.GetObject("HAccountsBusiness");
            IUHistoryOrderBusiness _iUHistoryOrderBusiness = SpringContextHolder<IUHistoryOrderBusiness>.GetObject("UHistoryOrderBusiness");

            // Every current and history order of the hotel is loaded once and searched in memory
            // for each entry below.
            var orderList = _iUOrderBusiness.SearchUOrder(new TUOrder() { Hotelcode = hotelcode }).ToList();
            var orderHisList = _iUHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder() { Hotelcode = hotelcode }).ToList();
            // Each teamList entry is matched by rela code to a current order when its in-state is
            // "3", otherwise to a history order; entries with no match are dropped.
            foreach (TUOrderRela team in teamList)
            {
                //查询具体订单
                if (team.InState == "3")
                {
                    // Only the first order with this rela code is used, and its order number
                    // replaces the entry's own so the pricing loop can find it again by order
                    // number.
                    var order = orderList.Where(cc => cc.RelaCode == team.RelaCode).FirstOrDefault();
                    if (order != null)
                    {
                        normalList.Add(new TUOrderRela()
                        {
                            OrderNo = order.OrderNo,
                            Ff = team.Ff,
                            Nights = team.Nights,
                            InState = team.InState
                        });
                    }
                }
                else
                {
                    // For history orders the check-in number is used as the order number, matching
                    // how the pricing loop looks up history orders.
                    var ordetHis = orderHisList.Where(cc => cc.RelaCode == team.RelaCode).FirstOrDefault();
                    if (ordetHis != null)
                    {
                        normalList.Add(new TUOrderRela()
                        {
                            OrderNo = ordetHis.CheckInno,
                            Ff = team.Ff,
                            Nights = team.Nights,
                            InState = team.InState
                        });
                    }
                }
            }           


            // Entries are priced one by one; both the original normalList entries and those
            // appended above go through this loop.
            foreach (TUOrderRela ite in normalList)
            {
                #region 根据订单算账

                //生成realtimeHotel
                THCheckinAnalysisByRoomtype realTimeHotel = new THCheckinAnalysisByRoomtype();

                //查询具体订单
                if (ite.InState == "3")
                {
                    // The in-state again selects the source: "3" searches current orders by order
                    // number, anything else searches history orders by check-in number.
                    var order = orderList.Where(x => x.OrderNo == ite.OrderNo).FirstOrDefault();
                    if (order != null)
                    {
                        realTimeHotel.RoomTypeCode = order.RoomTypeCode;
                        // Nights pass through float before becoming decimal, so a value of 1.5
                        // arrives as 1.5 in DayInNum.
                        realTimeHotel.DayInNum =(decimal)(float)ite.Nights;
                        realTimeHotel.DayRevenues = ite.Ff.Value;
                    }
                }
                else
                {
                    var ordetHis = orderHisList.Where(x => x.CheckInno == ite.OrderNo).FirstOrDefault();
                    if (ordetHis != null)
                    {
                        realTimeHotel.RoomTypeCode = ordetHis.Roomtypecode;
                        realTimeHotel.DayInNum = (decimal)(float)ite.Nights;
                        realTimeHotel.DayRevenues = ite.Ff.Value;
                    }
                }

                #endregion
                // The record is added even when no order matched; it then has no room type code
                // and is ignored by the per-type sums in the caller.
                resultOrder.Add(realTimeHotel);
            }
            return resultOrder;
        }
    
    }
}
