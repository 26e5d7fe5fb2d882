/*
 * Builds each hotel's daily business report and its guest-source and check-in-standard analyses,
 * and schedules a timed job for the next business day. The entry points take the start date from
 * the latest saved report and pass it to GenerateBusinessRptByHotelCode. That method either
 * schedules a job for the end of that business day or, once the day has ended, runs ProcessData,
 * the two analysis builders and the room-type helper, in that order, for each missed day. Each
 * saved report's end time becomes the next day's start, and the analyses read the previous day's
 * rows for month totals, so call order matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Collections.ObjectModel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Service.BusinessReport;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.Jobs.Impl;
using MELREVIO.Server.Core.BusinessDataAccess;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.DataAccess;
using log4net;
namespace MELREVIO.Server.Service.BusinessReport.Impl{
	/// <summary>
	/// 生成营业日报
	/// </summary>
	public class GenerateBusinessReptSer : BaseService
		,IGenerateBusinessReptSer
	{
		/// <summary>
		/// Shared log for the class; each saved report or analysis row gets an info line, and
		/// failures are logged before a new exception is thrown.
		/// </summary>
		private static ILog log = LogManager.GetLogger(typeof(GenerateBusinessReptSer));
	    /// <summary>
	    /// One helper per service instance; GenerateBusinessRptByHotelCode calls it last for each
	    /// generated day, after the business report and the two analyses for that day are saved.
	    /// </summary>
	    private CheckinAnalysisByRoomtypeHelper checkInRoomTypeHelper = new CheckinAnalysisByRoomtypeHelper();
        /// <summary>
        /// Static, so one lock is shared by every instance of this service: ProcessData,
        /// ProcessDataB, MakeAnalysisByGuestData and MakeAnalysisByStandandData each hold it while
        /// they read and rewrite rows, so their delete, compute and save steps never interleave,
        /// whichever hotel they work on.
        /// </summary>
        public static readonly Object syncObj = new Object();
        #region 生成营业日报
        /// <summary>
        /// 生成营业日报
        /// </summary>
        public void GenerateBusinessRept()
        {
            //读取所有系统时间设置
            List<THHotel> hotelList = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel());

            // One query loads the time-setting rows of all hotels; the loop below picks each
            // hotel's row from this list instead of querying once per hotel.
            List<THSysConstant> hourList = BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant { Code = "T_HTIME" });
            // Hotels are handled one after another with no exception handling, so a failure for
            // one hotel ends the run and hotels later in the list are not processed.
            for (int i = 0; i < hotelList.Count; i++)
            {
                // Each hotel needs exactly one such row: with none, SingleOrDefault yields null
                // and reading FirstValue throws; with two or more, SingleOrDefault itself throws.
                string tt = hourList.Where(x => x.HotelCode == hotelList[i].HotelCode).SingleOrDefault().FirstValue;
                string hotelCode = hotelList[i].HotelCode;
                // A value of 25:00 marks a hotel for which this run generates nothing;
                // GenerateBusinessReptByShift does not apply this check.
                if (tt == "25:00") //如果是25点，不生成
                {
                    continue;
                }
                // The returned value is the end time of the latest saved report, or a fallback
                // date when none exists; only its date part is used to build the business window
                // downstream.
                DateTime businessDate = GetBusinessBeginDateTime(hotelCode);
                GenerateBusinessRptByHotelCode(hotelCode, businessDate);
            }
        }


        /// <summary>
        /// Per-hotel entry point with the same flow as one iteration of GenerateBusinessRept but
        /// without the 25:00 skip; for such a hotel GenerateBusinessRptByHotelCode still generates
        /// ended days but schedules no follow-up job.
        /// </summary>
        public void GenerateBusinessReptByShift(string hotelCode)
        {
            DateTime businessDate = GetBusinessBeginDateTime(hotelCode);

            GenerateBusinessRptByHotelCode(hotelCode, businessDate);
        }

        /// <summary>
        /// 生成营业日报
        /// </summary>
        /// <param name="hotelCode"></param>
        public void GenerateBusinessRptByHotelCode(string hotelCode, DateTime hotelDate)
        {	
		    // Midnight at the start of today, local time; only its date is used, to count whole
		    // calendar days between today and the business date.
		    DateTime nowHotelDateEnd = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");
            
            #region 该营业日分析没有传来时
            // GetBusinessBeginDateTime returns this 1900-01-01 default when a hotel has no reports
            // and the earliest-consumption row lacks a consume_time key; with no usable start date
            // there is nothing to build or schedule.
            if (hotelDate.ToString("yyyy-MM-dd").Equals("1900-01-01"))
            {
                return;
            }
            #endregion

            // Calendar-day gap between today and the business date, ignoring time of day. Example:
            // business date D and today D+3 give days = 3; a business date later than today gives
            // a negative value that matches none of the branches below, so nothing is generated or
            // scheduled.
            int days = (nowHotelDateEnd.Date - hotelDate.Date).Days;
            
            // The YSSJ row supplies the time of day at which a business day starts; only the first
            // returned row is read, so at least one must exist or the indexing below throws.
            List<THSysConstant> datelist = BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant { HotelCode = hotelCode, Code = Constants.YSSJ });

            // The hotel's T_HTIME row; its first value is compared with 25:00 to decide whether
            // any job is scheduled.
            List<THSysConstant> hourList = BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant { HotelCode = hotelCode, Code = "T_HTIME" });

            // Start time as an hour:minute string, later joined to a date and ":00" to form a full
            // timestamp.
            string tt = datelist[0].FirstValue;

            string td = hourList[0].FirstValue;

            // For a 25:00 hotel the business day is anchored at the current hour and minute
            // instead, so it ends at this same clock time on the day after the business date.
            if (td == "25:00")
            {
                // Hour and minute are not zero-padded, so five past nine becomes "9:5" before
                // being joined with the date below.
                tt = DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString();
            }

            // Business start = business date at the configured start time. Example: date D and
            // start 06:00 give D 06:00, and the day runs until D+1 06:00.
            DateTime businessBeginDateTime = Convert.ToDateTime(hotelDate.ToString("yyyy-MM-dd") + " " + tt + ":00");

            // A business day always spans exactly 24 hours from its start; this end is both the
            // limit of the consumption window given to the builders and the moment a scheduled job
            // should fire.
            DateTime businessEndDatetime = businessBeginDateTime.AddDays(1);

            // Starts as the given date and, in the catch-up loop, is replaced by each newly saved
            // report's end time.
            DateTime _businessDate = hotelDate;//营业日期

            // Captured once, so the branch tests and the timer length below use the same instant.
            DateTime _currentTime = DateTime.Now;//currTime

          

            // The business day is today's and still open: nothing is generated yet; a one-shot job
            // is scheduled for the moment it ends, and the method returns.
            if (days == 0 && _currentTime < businessEndDatetime )
            {
                if(td != "25:00")
                {
                    // One job name per hotel and business date, in the form
                    // BusinessReport-<hotel>-<yyyyMMdd>, so jobs for different hotels or days
                    // never share a name.
                    string jobName = "BusinessReport-" + hotelCode + "-" + hotelDate.ToString("yyyyMMdd");
                    // Delay until the business day ends. Example: now D 20:00 and end D+1 06:00
                    // give 10 hours = 36,000,000 ms.
                    double timerMSeconds = (businessEndDatetime - _currentTime).TotalMilliseconds;
                    log.Info("----插入营业日报Job(O)----Job执行时间:" + businessEndDatetime.ToString() + ",将要生成的营业日报日期：" + hotelDate.ToString() + ",当前时间:" + _currentTime.ToString() + ",任务毫秒数:" + timerMSeconds.ToString() + "----酒店代码:" + hotelCode);
                    // Registers a single-fire trigger for BusinessReptImpl after that delay; the
                    // report itself is not produced by this call.
                    QuartzBusiness.GetInstance().AddSimpleTriggerJob<BusinessReptImpl>(jobName, timerMSeconds);
                }
                // This return also applies to 25:00 hotels, so an open business day yields neither
                // a report nor a job for them.
                return;
            }
            else if (days == 1 && _currentTime < businessEndDatetime)
            {
                // Yesterday's business day has not reached its end yet, which happens when the
                // start time lies later on the clock than now. Example: start 06:00, business date
                // D, now D+1 03:00: the end is D+1 06:00, so a job is scheduled three hours ahead.
                if (td != "25:00")
                {
                    string jobName = "BusinessReport-" + hotelCode + "-" + hotelDate.ToString("yyyyMMdd");
                    double timerMSeconds = (businessEndDatetime - _currentTime).TotalMilliseconds;
                    log.Info("----插入营业日报Job(S)----Job执行时间:" + businessEndDatetime.ToString() + ",将要生成的营业日报日期：" + hotelDate.ToString() + ",当前时间:" + _currentTime.ToString() + ",任务毫秒数:" + timerMSeconds.ToString() + "----酒店代码:" + hotelCode);
                    QuartzBusiness.GetInstance().AddSimpleTriggerJob<BusinessReptImpl>(jobName, timerMSeconds);
                }                
                return;
            }
            else if (days == 1 && _currentTime >= businessEndDatetime)
            {
                // The day has ended, so the business report is built first. It must come before
                // the analyses, because a first-time analysis backfills from saved business
                // reports, and GetBusinessBeginDateTime below reads this new report to find the
                // next start.
                ProcessData(_businessDate, businessEndDatetime, hotelCode);

                // Guest-source analysis over the same window; a date that already has analysis
                // rows is skipped inside.
                MakeAnalysisByGuestData(_businessDate, businessEndDatetime, hotelCode);

                // Check-in-standard analysis over the same window, with the same skip rule.
                MakeAnalysisByStandandData(_businessDate, businessEndDatetime, hotelCode);

                // Room-type analysis through the helper, given the same window and hotel.
                checkInRoomTypeHelper.MakeAnalysisByRoomtypeData(_businessDate, businessEndDatetime,hotelCode);

                // Only hotels not set to 25:00 get a follow-up job for the next business day.
                if(td != "25:00")
                {
                    #region 天数相差只等于1天，则需要生成一条营业日报

                    // Read after ProcessData has saved a report; GetBusinessBeginDateTime takes
                    // the end time of the first report returned as the next start date.
                    DateTime newDate = GetBusinessBeginDateTime(hotelCode);

                    List<THSysConstant> dateList = BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant
                    {

                        HotelCode = hotelCode,

                        Code = Constants.YSSJ
                    });

                    string t = dateList[0].FirstValue;

                    // Start of the next business day: the new date at the configured start time.
                    // Example: the finished day was D with a 06:00 start, the new date is D+1, so
                    // the next day starts D+1 06:00.
                    DateTime _TOM_Date = Convert.ToDateTime(newDate.ToString("yyyy-MM-dd") + " " + t + ":00");


                    // Its end, D+2 06:00 in that example, is when the scheduled job fires.
                    DateTime _TOM_Date_Add = _TOM_Date.AddDays(1);

                    DateTime _nowTime = DateTime.Now;

                    // Named after the new business date, so it differs from the name used for the
                    // day just generated.
                    string jobName = "BusinessReport-" + hotelCode + "-" + newDate.ToString("yyyyMMdd");

                    // Delay from now until that end; with now D+1 06:30 it is 23.5 hours =
                    // 84,600,000 ms.
                    double timerMSeconds = (_TOM_Date_Add - _nowTime).TotalMilliseconds;

                    log.Info("----插入营业日报Job(T)----Job执行时间:" + _TOM_Date_Add.ToString() + ",将要生成的营业日报日期：" + newDate.ToString() + ",当前时间:" + _nowTime.ToString() + ",任务毫秒数:" + timerMSeconds.ToString() + "----酒店代码:" + hotelCode);

                    QuartzBusiness.GetInstance().AddSimpleTriggerJob<BusinessReptImpl>(jobName, timerMSeconds);

                    #endregion
                }
                
            }
            else if (days > 1)
            {
                #region 天数相差大于一天，则需要生成days条营业日报

                // Catch-up loop: runs at most days times and stops early once the current business
                // day has not ended. Example: business date D, today D+3, start 06:00, now D+3
                // 09:00: days D, D+1 and D+2 are built, since their ends D+1, D+2 and D+3 06:00
                // are past, and then i reaches days.
                for (int i = 0; i < days && DateTime.Now >= businessEndDatetime; i++)
                {
                    // Each iteration runs the same four builders, in the same order, as the
                    // single-day branch.
                    ProcessData(_businessDate, businessEndDatetime, hotelCode);

                    MakeAnalysisByGuestData(_businessDate, businessEndDatetime, hotelCode);

                    MakeAnalysisByStandandData(_businessDate, businessEndDatetime, hotelCode);

                    checkInRoomTypeHelper.MakeAnalysisByRoomtypeData(_businessDate, businessEndDatetime,hotelCode);

                    // Advances to the next day by reading back the report ProcessData has just
                    // saved; its end time, time of day included, is the next window's start, so
                    // consecutive windows meet without a gap.
                    _businessDate = GetBusinessBeginDateTime(hotelCode);

                    // The start time is fetched again on every iteration, and here the 25:00 test
                    // is applied to this YSSJ value itself, not to td.
                    datelist = BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant { HotelCode = hotelCode, Code = Constants.YSSJ });

                    tt = datelist[0].FirstValue;

                    if (tt == "25:00")
                    {
                        tt = DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString();
                    }

                    // Next end = the new date's date part at the start time, plus one day; after
                    // day D with a 06:00 start this is D+2 06:00.
                    DateTime temp = Convert.ToDateTime(_businessDate.ToString("yyyy-MM-dd") + " " + tt + ":00");
                    businessEndDatetime = temp.AddDays(1);
                }
            
                // After the loop, the job for the business day now open is scheduled, as in the
                // single-day branch.
                if (td != "25:00")
                {
                    // Read after the loop's last save, so it reflects the last report generated.
                    DateTime newDate = GetBusinessBeginDateTime(hotelCode);

                    List<THSysConstant> dateList = BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant
                    {

                        HotelCode = hotelCode,

                        Code = Constants.YSSJ
                    });

                    string t = dateList[0].FirstValue;

                    DateTime _TOM_Date = Convert.ToDateTime(newDate.ToString("yyyy-MM-dd") + " " + t + ":00");


                    DateTime _TOM_Date_Add = _TOM_Date.AddDays(1);

                    DateTime _nowTime = DateTime.Now;

                    string jobName = "BusinessReport-" + hotelCode + "-" + newDate.ToString("yyyyMMdd");

                    double timerMSeconds = (_TOM_Date_Add - _nowTime).TotalMilliseconds;

                    log.Info("----插入营业日报Job(F)----Job执行时间:" + _TOM_Date_Add.ToString() + ",将要生成的营业日报日期：" + newDate.ToString() + ",当前时间:" + _nowTime.ToString() + ",任务毫秒数:" + timerMSeconds.ToString() + "----酒店代码:" + hotelCode);

                    // Fires when that next business day ends.
                    QuartzBusiness.GetInstance().AddSimpleTriggerJob<BusinessReptImpl>(jobName, timerMSeconds);
                }

                #endregion
            }
            
        }
        #endregion



        #region 获取营业开始时间

        /// <summary>
        /// Start date for the next report to build: the end time of the first report returned for
        /// the hotel or, when it has none yet, the date of its earliest consumption record at
        /// midnight, else today at midnight.
        /// </summary>
        public DateTime GetBusinessBeginDateTime(string hotelCode)
        {
            // Kept when the earliest-consumption row has no consume_time key;
            // GenerateBusinessRptByHotelCode returns early on this date.
            DateTime lastEndDate = Convert.ToDateTime("1900-01-01 00:00:00");
            List<THBusiness> businessList = BusinessFacade.HBusinessBusiness.SearchHBusiness(new THBusiness { HotelCode = hotelCode });//获取酒店最近的营业日报

            // No saved report yet: the first report will cover the day of the earliest
            // consumption. Count == 0 and !Any() test the same condition on a list.
            if (businessList.Count == 0 || !businessList.Any())
            {
                //SelectMinConsumeDate:最小的消费日期，如果没有，获取系统日期
                List<Hashtable> list = BusinessFacade.HAccountsBusiness.SelectMinConsumeDate(new THAccounts { HotelCode = hotelCode });

                // If the earliest-consumption query returns no rows, today at midnight is used
                // instead.
                if (list.Any())
                {
                    // Only the first row is scanned, and only its consume_time entry is used.
                    foreach (DictionaryEntry de in list[0])
                    {
                        if (de.Key.Equals("consume_time"))
                        {
                            if (de.Value != null)
                            {
                                // The value is converted, formatted to whole seconds, parsed back
                                // with the invariant culture and then cut to midnight; the result
                                // is the day of the earliest consumption.
                                lastEndDate = Convert.ToDateTime(de.Value.ToString());

                                String dateString = lastEndDate.ToString("yyyy-MM-dd HH:mm:ss");

                                lastEndDate = System.DateTime.ParseExact(dateString, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); ;

                                lastEndDate = lastEndDate.Date;
                            }
                            else
                            {
                                // A null consume_time falls back to today at midnight.
                                lastEndDate = System.DateTime.Now.Date;
                            }
                        }
                    }
                }
                else
                {
                    lastEndDate = System.DateTime.Now.Date;
                }
            }
            else
            {
                THBusiness tHBusiness = new THBusiness();

                // The first row returned is taken as the latest report; its BusinessEndDatetime,
                // time of day included, is returned, and a null end time becomes
                // DateTime.MinValue.
                tHBusiness = businessList[0];

                //执行新的
                lastEndDate = tHBusiness.BusinessEndDatetime.GetValueOrDefault();
            }

            return lastEndDate;
        }
        #endregion

        #region 处理消费项目数据
        /// <summary>
        /// 处理消费项目数据
        /// </summary>
        /// <param name="beginDateTime">营业开始时间</param>
        /// <param name="endDateTime">营业结束时间</param>
        /// <param name="hotelcode">酒店代码</param>
        public void ProcessData(DateTime beginDateTime, DateTime endDateTime, string hotelcode)
        {
            // Rebuilds the business report row for the date of beginDateTime from scratch: rows
            // for that date are deleted, totals are queried for the window, a carried balance is
            // derived from the previous day's row, and the row is saved. Any exception is logged
            // and rethrown as a new Exception carrying only its message.
            try
            {

                // Held for the whole rebuild, so no other writer using this lock runs between the
                // delete and the save.
                lock (syncObj)
                {
                    // The hotel must exist; an empty result makes hotelList[0] throw, which is
                    // logged and rethrown below.
                    List<THHotel> hotelList = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelcode });
                    string hcode = hotelList[0].HotelCode;

                    THBusiness business = new THBusiness();
                    // The report is keyed by the calendar date of the window start; a window D
                    // 06:00 to D+1 06:00 is stored under D.
                    DateTime businessDate = beginDateTime.Date; //营业日期  
                    business.HotelCode = hcode;
                    business.BusinessDate = businessDate;
                    // The same object first serves as the search filter with hotel and date, and
                    // is then filled in and saved as the new row.
                    List<THBusiness> list = BusinessFacade.HBusinessBusiness.SearchHBusiness(business);

                    // Existing rows for the date are removed, so regenerating a day replaces its
                    // report instead of adding a second one.
                    if (list.Count > 0)
                    {
                        foreach (THBusiness trbusiness in list)
                        {
                            Boolean flag0 = BusinessFacade.HBusinessBusiness.DeleteHBusiness(trbusiness);
                            if (!flag0)
                            {
                                // If a delete fails, the method returns without saving a new
                                // report, and the caller goes on to the analyses.
                                return;
                            }
                        }
                    }

                    // Set only after the search above, so the filter used there carried just hotel
                    // and date.
                    business.BusinessStartDatetime = beginDateTime;
                    business.BusinessEndDatetime = endDateTime;

                    // Aggregated totals for consumption between the window's start and end; only
                    // the first returned row is read, so the query must return at least one row.
                    List<Hashtable> hashtables = BusinessFacade.HAccountsBusiness.QueryBusinessReport(new THAccounts { HotelCode = hcode, ConsumeTime = beginDateTime, ConsumeTime2 = endDateTime });

                    // Each known key fills the report field paired with it below, and unknown keys
                    // are ignored. decimal.Parse runs on every recognized value, so a null value
                    // throws NullReferenceException and a non-numeric one throws FormatException,
                    // both ending in the catch.
                    foreach (DictionaryEntry de in hashtables[0])
                    {
                        if (de.Key.Equals("qrz"))
                        {
                            business.FullRoomFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("brz"))
                        {
                            business.HalfRoomFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("zd"))
                        {
                            business.HourRoomFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ffzk"))
                        {
                            business.DiscountRoomFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("jcf"))
                        {
                            business.ExtraRoomFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("kfb"))
                        {
                            business.MinbarFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("cy"))
                        {
                            business.CateringFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("kl"))
                        {
                            business.BathroomFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("pc"))
                        {
                            business.DamagesFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hy"))
                        {
                            business.MeetingFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("dh"))
                        {
                            business.TelFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qt"))
                        {
                            business.OthersFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ctyj"))
                        {
                            business.RichFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qtxj"))
                        {
                            business.StageCash = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qtsk"))
                        {
                            business.StageCard = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("alipay"))
                        {
                            business.AliPay = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("wechatpay"))
                        {
                            business.WeChatPay = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ysshzdy"))
                        {
                            business.ReceivableRecoveryZDY = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ysshali"))
                        {
                            business.ReceivableRecoveryAli = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ysshwxin"))
                        {
                            business.ReceivableRecoveryWeChat = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("wechatpay"))
                        {
                            business.WeChatPay = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qtzp"))
                        {
                            business.StageCheque = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qthy"))
                        {
                            business.StageMemberCard = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qtgz"))
                        {
                            business.StageLedge = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qtmd"))
                        {
                            business.StageFree = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qtdjj"))
                        {
                            business.StageVoucher = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qtqt"))
                        {
                            business.StageOthers = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hyxjcz"))
                        {
                            business.MemberCash = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hyskcz"))
                        {
                            business.MemberCard = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hyalicz"))
                        {
                            business.MemberAli = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hywxincz"))
                        {
                            business.MemberWXin = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hyqtcz"))
                        {
                            business.MemberOthers = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hyzscz"))
                        {
                            business.MemberPresent = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hysum"))
                        {
                            business.MemberCount = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("dwxj"))
                        {
                            business.UnitMediCash = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("dwsk"))
                        {
                            business.UnitMediCard = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("dwzp"))
                        {
                            business.UnitMediCheque = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("dwali"))
                        {
                            business.UnitMediAli = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("dwwxin"))
                        {
                            business.UnitMediWXin = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("dwgz"))
                        {
                            business.TurnReceivablesUnit = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("zjgz"))
                        {
                            business.TurnReceivablesMedi = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ysshxj"))
                        {
                            business.ReceivableRecoveryCash = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ysshsk"))
                        {
                            business.ReceivableRecoveryCard = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ysshzp"))
                        {
                            business.ReceivableRecoveryCheque = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("yskzf"))
                        {
                            business.ReceivableRecoveryAdvance = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("zfs"))
                        {
                            business.AllRoomTotal = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("wxfs"))
                        {
                            business.RepairRoomTotal = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ksfs"))
                        {
                            business.AvailableRoomTotal = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("tdfs"))
                        {
                            business.TeamRoomTotal = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("skfs"))
                        {
                            business.PrivateRoomTotal = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("zjfy"))
                        {
                            business.Commission = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("third"))
                        {
                            business.ThirdConsume = decimal.Parse(de.Value.ToString());
                        }
                    }
                    // RichFee is cleared after parsing, so the saved row holds null there even
                    // when the query returned a value; the next day's balance formula reads it
                    // through GetValueOrDefault as 0.
                    business.RichFee = null;

                    if (businessDate != null)
                    {
                        // The carried balance comes from the row stored for the calendar day
                        // before.
                        DateTime yestarDate = businessDate.AddDays(-1);//前一天

                        List<THBusiness> businessComBak = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.SearchHBusiness(new THBusiness { HotelCode = hcode, BusinessDate = yestarDate });

                        if ((businessComBak.Any()) && (businessComBak.Count > 0))
                        {
                            // A missing StageOldBalance on the previous row counts as 0.
                            decimal oldBalance = businessComBak[0].StageOldBalance.HasValue ? businessComBak[0].StageOldBalance.GetValueOrDefault() : 0;

                            // Previous day's receipts: the stage payment fields plus Alipay and
                            // WeChat, minus third-party consumption. These fields are nullable, so
                            // a single null makes the whole sum null.
                            decimal? comeTimeMoneiey = businessComBak[0].StageCash + businessComBak[0].StageCard + businessComBak[0].StageCheque + businessComBak[0].StageMemberCard + businessComBak[0].StageLedge + businessComBak[0].StageFree + businessComBak[0].StageVoucher + businessComBak[0].StageOthers + businessComBak[0].AliPay + businessComBak[0].WeChatPay - businessComBak[0].ThirdConsume;

                            // Carried balance = previous balance + previous receipts - previous
                            // charges, rounded to 2 places. Example: 100 + 1,000 - 800 = 300. If
                            // any nullable term is null the lifted result is null and
                            // GetValueOrDefault stores 0.
                            decimal? comeTimeMoney = oldBalance + comeTimeMoneiey;

                            //当前-前一天的营业日报统计金额***营业日报当前抵扣金额
                            business.StageOldBalance = Math.Round((comeTimeMoney - (businessComBak[0].FullRoomFee + businessComBak[0].HalfRoomFee + businessComBak[0].HourRoomFee + businessComBak[0].DiscountRoomFee + businessComBak[0].ExtraRoomFee + businessComBak[0].MinbarFee + businessComBak[0].CateringFee + businessComBak[0].BathroomFee + businessComBak[0].DamagesFee + businessComBak[0].MeetingFee + businessComBak[0].TelFee + businessComBak[0].OthersFee + businessComBak[0].RichFee.GetValueOrDefault())).GetValueOrDefault(), 2);
                        }
                        else
                        {
                            // With no row for the previous day, the chain of balances restarts at
                            // 0.
                            business.StageOldBalance = 0;
                        }

                        // Looks up the hotel's QlyHotelCode, which is passed to the save with the
                        // hotel code; First throws if the lookup is empty.
                        String qlyHotelCode = BusinessDataAccessFacade.DataAccessFacade.HHotelDao.SearchHHotel(new THHotel { HotelCode = hcode }).First().QlyHotelCode;
                        Boolean result = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.SaveHBusiness(business, qlyHotelCode, hcode);

                        log.Info("----生成营业日报日志----营业日期:" + businessDate.ToString() + ",执行当前时间:" + System.DateTime.Now.ToString() + "----酒店代码:" + hotelcode);

                        // A failed save becomes an exception, which passes through the catch below
                        // and stops the remaining builders for that day.
                        if(!result)
                        {
                            throw new Exception(Constants.ERROR0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The original exception is logged with its stack; the new one thrown to the
                // caller keeps only the message.
                log.Error(ex.Message, ex);
                throw new Exception(ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Same steps as ProcessData, line for line: delete the date's rows, query the window
        /// totals, derive the carried balance from the previous day and save, under the same lock
        /// and with the same error handling.
        /// </summary>
        public void ProcessDataB(DateTime beginDateTime, DateTime endDateTime, string hotelcode)
        {
            try
            {

                // Uses the same static lock as ProcessData, so the two never run at the same time.
                lock (syncObj)
                {
                    List<THHotel> hotelList = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelcode });
                    string hcode = hotelList[0].HotelCode;

                    THBusiness business = new THBusiness();
                    DateTime businessDate = beginDateTime.Date; //营业日期  
                    business.HotelCode = hcode;
                    business.BusinessDate = businessDate;
                    List<THBusiness> list = BusinessFacade.HBusinessBusiness.SearchHBusiness(business);

                    if (list.Count > 0)
                    {
                        foreach (THBusiness trbusiness in list)
                        {
                            Boolean flag0 = BusinessFacade.HBusinessBusiness.DeleteHBusiness(trbusiness);
                            if (!flag0)
                            {
                                return;
                            }
                        }
                    }

                    business.BusinessStartDatetime = beginDateTime;
                    business.BusinessEndDatetime = endDateTime;

                    List<Hashtable> hashtables = BusinessFacade.HAccountsBusiness.QueryBusinessReport(new THAccounts { HotelCode = hcode, ConsumeTime = beginDateTime, ConsumeTime2 = endDateTime });

                    foreach (DictionaryEntry de in hashtables[0])
                    {
                        if (de.Key.Equals("qrz"))
                        {
                            business.FullRoomFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("brz"))
                        {
                            business.HalfRoomFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("zd"))
                        {
                            business.HourRoomFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ffzk"))
                        {
                            business.DiscountRoomFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("jcf"))
                        {
                            business.ExtraRoomFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("kfb"))
                        {
                            business.MinbarFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("cy"))
                        {
                            business.CateringFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("kl"))
                        {
                            business.BathroomFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("pc"))
                        {
                            business.DamagesFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hy"))
                        {
                            business.MeetingFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("dh"))
                        {
                            business.TelFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qt"))
                        {
                            business.OthersFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ctyj"))
                        {
                            business.RichFee = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qtxj"))
                        {
                            business.StageCash = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qtsk"))
                        {
                            business.StageCard = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("alipay"))
                        {
                            business.AliPay = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("wechatpay"))
                        {
                            business.WeChatPay = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ysshzdy"))
                        {
                            business.ReceivableRecoveryZDY = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ysshali"))
                        {
                            business.ReceivableRecoveryAli = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ysshwxin"))
                        {
                            business.ReceivableRecoveryWeChat = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("wechatpay"))
                        {
                            business.WeChatPay = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qtzp"))
                        {
                            business.StageCheque = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qthy"))
                        {
                            business.StageMemberCard = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qtgz"))
                        {
                            business.StageLedge = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qtmd"))
                        {
                            business.StageFree = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qtdjj"))
                        {
                            business.StageVoucher = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("qtqt"))
                        {
                            business.StageOthers = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hyxjcz"))
                        {
                            business.MemberCash = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hyskcz"))
                        {
                            business.MemberCard = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hyalicz"))
                        {
                            business.MemberAli = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hywxincz"))
                        {
                            business.MemberWXin = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hyqtcz"))
                        {
                            business.MemberOthers = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hyzscz"))
                        {
                            business.MemberPresent = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("hysum"))
                        {
                            business.MemberCount = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("dwxj"))
                        {
                            business.UnitMediCash = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("dwsk"))
                        {
                            business.UnitMediCard = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("dwzp"))
                        {
                            business.UnitMediCheque = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("dwali"))
                        {
                            business.UnitMediAli = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("dwwxin"))
                        {
                            business.UnitMediWXin = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("dwgz"))
                        {
                            business.TurnReceivablesUnit = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("zjgz"))
                        {
                            business.TurnReceivablesMedi = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ysshxj"))
                        {
                            business.ReceivableRecoveryCash = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ysshsk"))
                        {
                            business.ReceivableRecoveryCard = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ysshzp"))
                        {
                            business.ReceivableRecoveryCheque = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("yskzf"))
                        {
                            business.ReceivableRecoveryAdvance = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("zfs"))
                        {
                            business.AllRoomTotal = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("wxfs"))
                        {
                            business.RepairRoomTotal = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("ksfs"))
                        {
                            business.AvailableRoomTotal = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("tdfs"))
                        {
                            business.TeamRoomTotal = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("skfs"))
                        {
                            business.PrivateRoomTotal = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("zjfy"))
                        {
                            business.Commission = decimal.Parse(de.Value.ToString());
                        }
                        else if (de.Key.Equals("third"))
                        {
                            business.ThirdConsume = decimal.Parse(de.Value.ToString());
                        }
                    }
                    // As in ProcessData, RichFee is cleared before saving, so the stored value is
                    // null.
                    business.RichFee = null;

                    if (businessDate != null)
                    {
                        DateTime yestarDate = businessDate.AddDays(-1);//前一天

                        List<THBusiness> businessComBak = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.SearchHBusiness(new THBusiness { HotelCode = hcode, BusinessDate = yestarDate });

                        if ((businessComBak.Any()) && (businessComBak.Count > 0))
                        {
                            decimal oldBalance = businessComBak[0].StageOldBalance.HasValue ? businessComBak[0].StageOldBalance.GetValueOrDefault() : 0;

                            decimal? comeTimeMoneiey = businessComBak[0].StageCash + businessComBak[0].StageCard + businessComBak[0].StageCheque + businessComBak[0].StageMemberCard + businessComBak[0].StageLedge + businessComBak[0].StageFree + businessComBak[0].StageVoucher + businessComBak[0].StageOthers + businessComBak[0].AliPay + businessComBak[0].WeChatPay - businessComBak[0].ThirdConsume;

                            decimal? comeTimeMoney = oldBalance + comeTimeMoneiey;

                            //当前-前一天的营业日报统计金额***营业日报当前抵扣金额
                            business.StageOldBalance = Math.Round((comeTimeMoney - (businessComBak[0].FullRoomFee + businessComBak[0].HalfRoomFee + businessComBak[0].HourRoomFee + businessComBak[0].DiscountRoomFee + businessComBak[0].ExtraRoomFee + businessComBak[0].MinbarFee + businessComBak[0].CateringFee + businessComBak[0].BathroomFee + businessComBak[0].DamagesFee + businessComBak[0].MeetingFee + businessComBak[0].TelFee + businessComBak[0].OthersFee + businessComBak[0].RichFee.GetValueOrDefault())).GetValueOrDefault(), 2);
                        }
                        else
                        {
                            business.StageOldBalance = 0;
                        }

                        String qlyHotelCode = BusinessDataAccessFacade.DataAccessFacade.HHotelDao.SearchHHotel(new THHotel { HotelCode = hcode }).First().QlyHotelCode;
                        Boolean result = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.SaveHBusiness(business, qlyHotelCode, hcode);

                        log.Info("----生成营业日报日志----营业日期:" + businessDate.ToString() + ",执行当前时间:" + System.DateTime.Now.ToString() + "----酒店代码:" + hotelcode);

                        if (!result)
                        {
                            throw new Exception(Constants.ERROR0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
                throw new Exception(ex.Message);
            }
        }

        #region  生成——按客源分析入住
        /// <summary>
        /// Start date for the guest-source analysis, mirroring GetBusinessBeginDateTime but reading
        /// analysis rows: the end time of the first analysis row, else the earliest consumption
        /// date at midnight, else today.
        /// </summary>
        public DateTime GetAnalysisByGuestDateTime(string hotelCode)
        {
            DateTime lastEndDate = Convert.ToDateTime("1900-01-01 00:00:00");

            List<THCheckinAnalysisByGuest> checkinList = BusinessFacade.HCheckinAnalysisByGuestBusiness.SearchHCheckinAnalysisByGuest(new THCheckinAnalysisByGuest { HotelCode = hotelCode });//获取酒店最近的营业日报

            if (checkinList.Count == 0 || !checkinList.Any())
            {
                //SelectMinConsumeDate:最小的消费日期，如果没有，获取系统日期
                List<Hashtable> list = BusinessFacade.HAccountsBusiness.SelectMinConsumeDate(new THAccounts { HotelCode = hotelCode });

                if (list.Any())
                {
                    foreach (DictionaryEntry de in list[0])
                    {
                        if (de.Key.Equals("consume_time"))
                        {
                            // Unlike GetBusinessBeginDateTime, a null consume_time here leaves the
                            // 1900-01-01 default in place.
                            if (de.Value != null)
                            {
                                lastEndDate = Convert.ToDateTime(de.Value.ToString());

                                String dateString = lastEndDate.ToString("yyyy-MM-dd HH:mm:ss");

                                lastEndDate = System.DateTime.ParseExact(dateString, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); ;

                                lastEndDate = lastEndDate.Date;
                            }
                        }
                    }
                }
                else
                {
                    lastEndDate = System.DateTime.Now.Date;
                }
            }
            else
            {
                THCheckinAnalysisByGuest tHCheckinAnalysisByGuest = new THCheckinAnalysisByGuest();

                // The first row returned is taken; a null end time yields DateTime.MinValue.
                tHCheckinAnalysisByGuest = checkinList[0];

                //执行新的
                lastEndDate = tHCheckinAnalysisByGuest.BusinessEndDatetime.GetValueOrDefault();
            }

            return lastEndDate;
        }


        /// <summary>
        /// Chooses between a full backfill and a single day for the guest-source analysis, while
        /// holding the shared lock.
        /// </summary>
        public void MakeAnalysisByGuestData(DateTime beginDatetime, DateTime endDatetime, string hotelcode)
        {
            try
            {

                lock (syncObj)
                {
                    List<THCheckinAnalysisByGuest> list = BusinessDataAccessFacade.BusinessFacade.HCheckinAnalysisByGuestBusiness.SearchHCheckinAnalysisByGuest(new THCheckinAnalysisByGuest
                                                                                    {
                                                                                        HotelCode = hotelcode
                                                                                    });

                    // No guest-source rows exist for the hotel at all: every saved business report
                    // is replayed in date order, which also covers the report ProcessData has just
                    // saved. Otherwise only the given window is built.
                    if (list.Count <= 0)
                    {
                        //整段番外：前面没生成当前营业日之前的报表，在当前营业时的时候进行数据处理
                        MakeAnalysisReportFirstData(hotelcode);
                    }

                    else
                    {
                        //整段：只要之前生成报表，今天结束，直接生成今天的报表，不需要生成之前的报表
                        MakeAnalysisReportEachData(beginDatetime, endDatetime, hotelcode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrown with the message only; the per-day builder logs its own failures before
                // they reach here.
                throw new Exception(ex.Message);
            }
        }
        #endregion

         #region  生成——按客源入住标准

        /// <summary>
        /// Same choice as MakeAnalysisByGuestData, for the check-in-standard analysis and under the
        /// same lock.
        /// </summary>
        public void MakeAnalysisByStandandData(DateTime beginDatetime, DateTime endDatetime, string hotelcode)
        {
            try
            {

                lock (syncObj)
                {
                    List<THCheckinAnalysisByStandand> list = BusinessDataAccessFacade.BusinessFacade.HCheckinAnalysisByStandandBusiness.SearchHCheckinAnalysisByStandand(new THCheckinAnalysisByStandand
                    {
                        HotelCode = hotelcode

                    });

                    // First run for this hotel: all saved business reports are replayed in date
                    // order; once rows exist, each call adds only the given window.
                    if (list.Count <= 0)
                    {
                        //整段番外：前面没生成当前营业日之前的报表，在当前营业时的时候进行数据处理
                        MakeAnalysisReportByStandandFirstData(hotelcode);
                    }

                    else
                    {
                        //整段：只要之前生成报表，今天结束，直接生成今天的报表，不需要生成之前的报表
                        MakeAnalysisReportByStandandEachData(beginDatetime, endDatetime, hotelcode);

                    }
                }
            }
            catch (Exception ex)
            {
                // As above, only the message reaches the caller.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 生成入住分析明细
        /// </summary>
        /// <param name="hotelcode">酒店代码</param>
        public void MakeAnalysisReportFirstData(string hotelcode)
        {
            // Backfill: loads every business report of the hotel and builds a guest-source
            // analysis for each report's window.
            List<THBusiness> list = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.SearchHBusiness(new THBusiness
                                                                                        {
                                                                                            HotelCode = hotelcode
                                                                                        });

            // Ascending date order matters: each day's month totals are built on the previous
            // day's analysis rows, which must already be saved.
            var sortList = list.OrderBy(cc => cc.BusinessDate);

            foreach (THBusiness business in sortList)
            {
                // Convert.ToDateTime turns a null start or end into DateTime.MinValue.
                DateTime _startDate = Convert.ToDateTime(business.BusinessStartDatetime);
                DateTime _endDate = Convert.ToDateTime(business.BusinessEndDatetime);
                // A date that already has analysis rows is skipped inside, so replaying never
                // duplicates rows.
                MakeAnalysisReportEachData(_startDate, _endDate, hotelcode);
            }
        }

        /// <summary>
        /// 生成入住分析明细
        /// </summary>
        /// <param name="hotelcode">酒店代码</param>
        public void MakeAnalysisReportByStandandFirstData(string hotelcode)
        {
            // Backfill for the check-in-standard analysis, one call per saved business report.
            List<THBusiness> list = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.SearchHBusiness(new THBusiness
                                                                                        {
                                                                                            HotelCode = hotelcode
                                                                                        });

            // Sorted ascending for the same reason as the guest-source backfill: month totals
            // chain from the previous day's rows.
            var sortList = list.OrderBy(cc => cc.BusinessDate);

            foreach (THBusiness business in sortList)
            {
                DateTime _startDate = Convert.ToDateTime(business.BusinessStartDatetime);
                DateTime _endDate = Convert.ToDateTime(business.BusinessEndDatetime);
                MakeAnalysisReportByStandandEachData(_startDate, _endDate, hotelcode);
            }
        }

        /// <summary>
        /// Builds and saves four guest-source rows for one business window. Account rows are
        /// fetched and each gets its guest source from live orders, history orders or teams;
        /// revenue and room-nights are summed per source; day and month-to-date occupancy and
        /// average price follow, the month figures by adding to the previous day's rows. Nothing is
        /// written if rows already exist for the date.
        /// </summary>
        public void MakeAnalysisReportEachData(DateTime beginDate, DateTime endDate, string hoCode)
        {
            try
            {
                // The hotel must exist; otherwise indexing throws and the catch logs and rethrows.
                List<THHotel> hotelList = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hoCode });
                string hcode = hotelList[0].HotelCode;

                // The order is fixed: indexes 0 to 3 are the slots used by dayYeild,
                // dayYeildNightCount and the switch below, and the labels are what that switch
                // matches on the previous day's rows.
                List<THCheckinAnalysisByGuest> eachlist = new List<THCheckinAnalysisByGuest>(4);
                eachlist.Add(new THCheckinAnalysisByGuest { GuestSource = "中介" });
                eachlist.Add(new THCheckinAnalysisByGuest { GuestSource = "散客" });
                eachlist.Add(new THCheckinAnalysisByGuest { GuestSource = "会员" });
                eachlist.Add(new THCheckinAnalysisByGuest { GuestSource = "单位" });//4种市场分类
                //整段：查数据是否存在
                //是运行时才能生成当前营业日的报表
                THCheckinAnalysisByGuest analysis = new THCheckinAnalysisByGuest();
                DateTime businessDate = beginDate.Date; //营业日期  
                analysis.HotelCode = hcode;
                analysis.BusinessDate = businessDate;
                // Unlike ProcessData, existing rows are kept: if any row exists for the date, the
                // method returns without recomputing.
                List<THCheckinAnalysisByGuest> analyses = BusinessFacade.HCheckinAnalysisByGuestBusiness.SearchHCheckinAnalysisByGuest(analysis);
                if (analyses.Count > 0)
                {
                    return;
                }
                // Set after the existence search, so that filter carried only hotel and date.
                analysis.BusinessStartDatetime = beginDate;
                analysis.BusinessEndDatetime = endDate;

                // Per-order account rows for consumption inside the window, converted below into
                // TUOrderRela objects.
                List<Hashtable> hashtables = BusinessFacade.HAccountsBusiness.QueryAnalysisByGuestRpt(new THAccounts { HotelCode = hcode, ConsumeTime = beginDate, ConsumeTime2 = endDate });

                ObservableCollection<TUOrderRela> rptaccounts = GetAnalysisByGuestAccounts(hashtables);

                // Rows whose MainMark is anything other than "1", including empty.
                List<TUOrderRela> normallist = rptaccounts.Where(x => x.MainMark != "1").ToList();

                // Rows marked "1" are kept unless InState is "6"; rows with InState "6" take no
                // part in the totals.
                List<TUOrderRela> mainlist = rptaccounts.Where(x => x.InState != "6" && x.MainMark == "1").ToList();

                // Sets GuestSource in place on the objects in both lists; they are the same
                // instances, so the new values show after the merge and in the filters below.
                HandleOrder(hcode, rptaccounts, normallist, mainlist);

                // The main rows join the normal ones, so each source's totals include them.
                if (mainlist.Count > 0)
                {
                    normallist.AddRange(mainlist);
                }
                // Published rooms (Publish = 1) as they are now; their count is each slot's
                // available rooms for the day, the same number for all four sources.
                List<TRRoom> roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hcode, Publish = 1 });

                eachlist.ForEach(x => x.DayRoomNum = roomList.Count);   //当日可用房间数

                eachlist.ForEach(x => x.BusinessDate = businessDate);   //营业日期

                eachlist.ForEach(x => x.BusinessStartDatetime = beginDate);  //开始时间

                eachlist.ForEach(x => x.BusinessEndDatetime = endDate);    //结束时间

                eachlist.ForEach(x => x.HotelCode = hcode);  //hcode酒店代码

                // Indexed by eachlist's slots, in the order the four rows were added above; a slot
                // with no matching orders stays 0.
                decimal[] dayYeild = new decimal[4];   //散客，中介，会员，单位各市场的收益

                decimal[] dayYeildNightCount = new decimal[4]; //散客，中介，会员，单位各市场的间夜数

                #region//计算当日各市场的 房费总额及间夜数
                // Each constant selects one source's rows and fills one fixed slot: RZSCFL3 slot
                // 0, RZSCFL1 slot 1, RZSCFL4 slot 2, RZSCFL5 slot 3. Rows whose GuestSource
                // matches none of them are counted nowhere.
                List<TUOrderRela> listZj = normallist.Where(x => x.GuestSource == Constants.RZSCFL3).ToList();//中介
                if (listZj.Count > 0)
                {
                    // Sum over nullable values skips nulls and returns 0 for an empty set, so
                    // .Value is never null here; room-nights are single-precision and are cast to
                    // decimal.
                    dayYeild[0] = listZj.Sum(cc => cc.Ff).Value;
                    dayYeildNightCount[0] = (decimal)(listZj.Sum(dd => dd.Nights).Value);
                }

                List<TUOrderRela> listHy = normallist.Where(x => x.GuestSource == Constants.RZSCFL4).ToList();//会员
                if (listHy.Count > 0)
                {
                    dayYeild[2] = listHy.Sum(cc => cc.Ff).Value;
                    dayYeildNightCount[2] = (decimal)(listHy.Sum(dd => dd.Nights).Value);
                }

                List<TUOrderRela> listSk = normallist.Where(x => x.GuestSource == Constants.RZSCFL1).ToList();//散客
                if (listSk.Count > 0)
                {
                    dayYeild[1] = listSk.Sum(cc => cc.Ff).Value;
                    dayYeildNightCount[1] = (decimal)(listSk.Sum(dd => dd.Nights).Value);
                }

                List<TUOrderRela> listGz = normallist.Where(x => x.GuestSource == Constants.RZSCFL5).ToList();//单位
                if (listGz.Count > 0)
                {
                    dayYeild[3] = listGz.Sum(cc => cc.Ff).Value;

                    dayYeildNightCount[3] = (decimal)(listGz.Sum(dd => dd.Nights).Value);
                }
                #endregion

                // On the first day of a month there is no earlier day to accumulate, so the month
                // figures equal the day's.
                if (businessDate.Day == 1)  //当月的第一天，按本月来算
                {
                    for (int i = 0; i < eachlist.Count; i++)
                    {
                        eachlist[i].DayRevenues = dayYeild[i];  //当日各市场客源房费

                        eachlist[i].DayNights = dayYeildNightCount[i]; //当日各市场间夜

                        eachlist[i].DayRentRate = 0;    //当日 各市场出租率

                        eachlist[i].DayAveragePrice = 0;  //当日各市场平均房价

                        eachlist[i].MonthRoomNum = eachlist[i].DayRoomNum;   //本月可用间夜数

                        eachlist[i].MonthNights = eachlist[i].DayNights;  //本月间夜数

                        eachlist[i].MonthRevenues = eachlist[i].DayRevenues;  //本月房费

                        // Day occupancy = room-nights / available rooms, 4 decimals. Example: 30
                        // nights over 120 rooms gives 0.2500. A null count gives a null quotient,
                        // which Convert.ToDecimal turns into 0.
                        if (eachlist[i].DayRoomNum != 0 || eachlist[i].DayRoomNum ==null)  //当日各市场出租率
                        {
                            //各客源间夜除以各客源可用间夜
                            eachlist[i].DayRentRate = Math.Round(Convert.ToDecimal(eachlist[i].DayNights / eachlist[i].DayRoomNum), 4);
                        }
                        // Day average price = revenue / room-nights, 2 decimals. Example: 9,000
                        // over 30 nights gives 300.00. With zero nights the price stays 0.
                        if (eachlist[i].DayNights != 0||eachlist[i].DayNights==null ) //当日各市场平均房价
                        {
                            //各客源的收益/各客源的间夜 = 各客源的平均间夜 
                            eachlist[i].DayAveragePrice = Math.Round(Convert.ToDecimal(eachlist[i].DayRevenues / eachlist[i].DayNights), 2);
                        }

                        eachlist[i].MonthRentRate = eachlist[i].DayRentRate;    //本月出租率

                        eachlist[i].MonthAveragePrice = eachlist[i].DayAveragePrice;    //本月平均房价
                    }
                }
                else
                {
                    // Other days chain from the previous calendar day's rows.
                    DateTime businessDate2 = businessDate.AddDays(-1);//前一天

                    List<THCheckinAnalysisByGuest> analysisComBak = BusinessDataAccessFacade.BusinessFacade.HCheckinAnalysisByGuestBusiness.SearchHCheckinAnalysisByGuest(new THCheckinAnalysisByGuest
                                                                                                                                                                    {
                                                                                                                                                                        HotelCode = hcode,
                                                                                                                                                                        BusinessDate = businessDate2
                                                                                                                                                                    });
                    // Only slots that a previous-day row maps to are filled in this branch; any
                    // other slot keeps just the shared fields set above.
                    if ((analysisComBak.Any()) && (analysisComBak.Count > 0))
                    {
                        //出租率分析没有：房间总数和不可用间夜，和总间夜暂不处理
                        for (int i = 0; i < analysisComBak.Count; i++)
                        {
                            // A previous-day label matching none of the four cases falls into slot
                            // 0.
                            int tempType = 0;

                            switch (analysisComBak[i].GuestSource)
                            {
                                case "中介":
                                    tempType = 0;
                                    break;
                                case "散客":
                                    tempType = 1;
                                    break;
                                case "会员":
                                    tempType = 2;
                                    break;
                                case "单位":
                                    tempType = 3;
                                    break;
                            }
                            eachlist[tempType].DayRentRate = 0;    //当日出租率

                            eachlist[tempType].MonthRentRate = 0;   //月出租率

                            eachlist[tempType].DayAveragePrice = 0;   //当日平均房价

                            eachlist[tempType].MonthAveragePrice = 0;  //月平均房价

                            eachlist[tempType].DayRevenues = dayYeild[tempType];   //当日房费

                            eachlist[tempType].DayNights = dayYeildNightCount[tempType];   //当日间夜

                            // Month totals = today's figure + the previous day's month total.
                            // Example: 120 rooms today plus 3,480 before gives 3,600 available; 30
                            // nights plus 870 gives 900.
                            eachlist[tempType].MonthRoomNum = eachlist[tempType].DayRoomNum + analysisComBak[i].MonthRoomNum;   //月可用间夜数

                            eachlist[tempType].MonthNights = eachlist[tempType].DayNights + analysisComBak[i].MonthNights;  //月间夜数

                            eachlist[tempType].MonthRevenues = eachlist[tempType].DayRevenues + analysisComBak[i].MonthRevenues; //月房费

                            // Month occupancy = month nights / month available rooms, 900 / 3,600
                            // = 0.2500 in that example; month average price is month revenue /
                            // month nights in the same way.
                            if (eachlist[tempType].MonthRoomNum != 0 || eachlist[tempType].MonthRoomNum ==null )  //月出租率
                            {
                                //月间夜/月可用间夜
                                eachlist[tempType].MonthRentRate = Math.Round(Convert.ToDecimal(eachlist[tempType].MonthNights / eachlist[tempType].MonthRoomNum), 4);
                            }
                            if (eachlist[tempType].MonthNights != 0 || eachlist[tempType].MonthNights ==null )   //月平均房价
                            {
                                //月收益/月间夜
                                eachlist[tempType].MonthAveragePrice = Math.Round(Convert.ToDecimal(eachlist[tempType].MonthRevenues / eachlist[tempType].MonthNights), 2);
                            }
                            if (eachlist[tempType].DayRoomNum != 0||eachlist[tempType].DayRoomNum==null) //日出租率
                            {
                                //当日间夜/可用间夜
                                eachlist[tempType].DayRentRate = Math.Round(Convert.ToDecimal(eachlist[tempType].DayNights / eachlist[tempType].DayRoomNum), 4);
                            }
                            if (eachlist[tempType].DayNights != 0||eachlist[tempType].DayNights==null) //当日平均房价
                            {
                                //当日收益/当日间夜
                                eachlist[tempType].DayAveragePrice = Math.Round(Convert.ToDecimal(eachlist[tempType].DayRevenues / eachlist[tempType].DayNights), 2);
                            }
                        }
                    }
                    else
                    {
                        // No previous-day rows: month figures restart from today's values.
                        for (int i = 0; i < eachlist.Count; i++)
                        {
                            eachlist[i].DayRevenues = dayYeild[i];  //当日房费

                            eachlist[i].DayNights = dayYeildNightCount[i];    //当日间夜

                            eachlist[i].DayRentRate = 0;   //当日出租率

                            eachlist[i].DayAveragePrice = 0;   //当日平均房价

                            eachlist[i].DayAveragePrice = 0;    //当日平均房价

                            eachlist[i].MonthAveragePrice = 0;   //月平均房价

                            eachlist[i].MonthRoomNum = eachlist[i].DayRoomNum;    //月可用间夜

                            eachlist[i].MonthNights = eachlist[i].DayNights;   //月间夜数

                            eachlist[i].MonthRevenues = eachlist[i].DayRevenues;  //月房费

                            if (eachlist[i].DayRoomNum != 0 || eachlist[i].DayRoomNum ==null)  //当日出租率
                            {
                                //间夜/可用间夜
                                eachlist[i].DayRentRate = Math.Round(Convert.ToDecimal(eachlist[i].DayNights / eachlist[i].DayRoomNum), 4);
                            }
                            if (eachlist[i].DayNights != 0 || eachlist[i].DayNights ==null)  //当日平均房价
                            {
                                //当日收益/当日间夜
                                eachlist[i].DayAveragePrice = Math.Round(Convert.ToDecimal(eachlist[i].DayRevenues / eachlist[i].DayNights), 2);
                            }

                            eachlist[i].MonthRentRate = eachlist[i].DayRentRate;  //月出租率

                            eachlist[i].MonthAveragePrice = eachlist[i].DayAveragePrice;  //月平均房价
                        }

                    }
                }

                // The four rows are saved one by one; a failed save throws, and rows already saved
                // in this loop remain.
                foreach (THCheckinAnalysisByGuest analysiss in eachlist)
                {
                    Boolean flag = BusinessFacade.HCheckinAnalysisByGuestBusiness.SaveHCheckinAnalysisByGuest(analysiss);

                    log.Info("----生成入住分析--按客源日志----营业日期：" + businessDate.ToString() + ",执行当前时间：" + System.DateTime.Now.ToString() + "酒店代码:" + hoCode + "----");

                    //跑异常
                    if (!flag)
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are written at Info level with the exception, and only the message
                // travels on to the caller.
                log.Info("----生成入住分析--按客源 异常----营业开始日期：" + beginDate.ToString() + ",执行当前时间：" + System.DateTime.Now.ToString() + "酒店代码:" + hoCode + "----", ex);

                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Builds and saves one check-in-standard row per code for one business window, with the
        /// same steps as the guest-source builder: account rows get their standard from orders,
        /// history orders or teams, revenue and room-nights are summed per code, and day and
        /// month-to-date occupancy and average price are derived. Nothing is written if rows
        /// already exist for the date.
        /// </summary>
        public void MakeAnalysisReportByStandandEachData(DateTime beginDate, DateTime endDate, string hoCode)
        {
            try
            {
                List<THHotel> hotelList = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hoCode });
                string hcode = hotelList[0].HotelCode;

                // Filled from three code sources below: room standards, hour-room codes and
                // special-room plan codes.
                List<THCheckinAnalysisByStandand> u_list = new List<THCheckinAnalysisByStandand>();

                //查询是否有酒店房型
                List<THStandard> standand_ls = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard { HotelCode = hoCode });

                // Duplicates are removed only within each source, so a code present in two of the
                // three lists gets two rows.
                List<string> standand_distint_ls = standand_ls.Select(a=>a.StandardCode).Distinct().ToList();

                //查询是否有钟点房房型
                List<TRHourRoom> hour_ls = BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom { HotelCode = hoCode });

                List<string> hour_distint_ls = hour_ls.Select(a=>a.ZCode).Distinct().ToList();

                //查询是否有特床房
                List<TRSpecialRoom> special_ls = BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom { HotelCode = hoCode });

                List<string> special_distint_ls = special_ls.Select(a=>a.PlanCode).Distinct().ToList();

                // Row order is room standards first, then hour-room codes, then special-room
                // codes; previous-day rows are matched to these by code, not by position.
                for (int i = 0; i < standand_distint_ls.Count; i++)
                {
                    string standand = standand_distint_ls[i];
                    u_list.Add(new THCheckinAnalysisByStandand { CheckinStandand = standand });
                }

                for (int i = 0; i < hour_distint_ls.Count; i++)
                {
                    string standand = hour_distint_ls[i];

                    u_list.Add(new THCheckinAnalysisByStandand { CheckinStandand = standand });
                }

                for (int i = 0; i < special_distint_ls.Count; i++)
                {
                    string standand = special_distint_ls[i];

                    u_list.Add(new THCheckinAnalysisByStandand { CheckinStandand = standand });
                }

                //整段：查数据是否存在
                //是运行时才能生成当前营业日的报表
                THCheckinAnalysisByStandand analysis = new THCheckinAnalysisByStandand();

                // Rows are keyed by the calendar date of the window start.
                DateTime date = beginDate.Date; //营业日期  

                analysis.HotelCode = hcode;

                analysis.BusinessDate = date;

                List<THCheckinAnalysisByStandand> analyses = BusinessDataAccessFacade.BusinessFacade.HCheckinAnalysisByStandandBusiness.
                                                                    SearchHCheckinAnalysisByStandand(analysis);

                // Existing rows for the date mean the day is done; the code lookups above have
                // already run, but nothing is written.
                if (analyses.Count > 0)
                {
                    return;
                }

                analysis.BusinessStartDatetime = beginDate;

                analysis.BusinessEndDatetime = endDate;

                List<Hashtable> hashtables = BusinessFacade.HAccountsBusiness.QueryAnalysisByStandandRpt(new THAccounts { HotelCode = hcode, ConsumeTime = beginDate, ConsumeTime2 = endDate });

                // The guest-source converter is reused here; it also fills StandardType from the
                // standard column.
                ObservableCollection<TUOrderRela> rptaccounts = GetAnalysisByGuestAccounts(hashtables);

                List<TUOrderRela> normallist = rptaccounts.Where(x => x.MainMark != "1").ToList();

                List<TUOrderRela> mainlist = rptaccounts.Where(x => x.InState != "6" && x.MainMark == "1").ToList();

                // Overwrites StandardType in place from the matched order, history order or team.
                HandleStandardOrder(hcode, rptaccounts, normallist, mainlist);

                if (mainlist.Count > 0)
                {
                    normallist.AddRange(mainlist);
                }

                //目前房间数
                List<TRRoom> roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hcode, Publish = 1 });

                //赋值全局变量
                u_list.ForEach(x => x.DayRoomNum = roomList.Count);

                // Shared fields are copied onto every row before the per-code figures are
                // computed.
                u_list.ForEach(x => x.BusinessDate = date);

                u_list.ForEach(x => x.BusinessStartDatetime = beginDate);

                u_list.ForEach(x => x.BusinessEndDatetime = endDate);

                u_list.ForEach(x => x.HotelCode = hcode);

                //计算每个入住标准的房费，间夜数
                //从总的统计信息中，计算出各入住标准的收益和间夜数，然后在判断的地方赋值返回
                for (int i = 0; i < u_list.Count; i++)
                {
                    // Rows whose StandardType matches no code are counted nowhere; a code with no
                    // rows gets 0 revenue and 0 nights, since a sum over an empty set is 0.
                    List<TUOrderRela> list2 = normallist.Where(x => x.StandardType == u_list[i].CheckinStandand).ToList();

                    u_list[i].DayRevenues = list2.Sum(cc => cc.Ff).Value;   //当日收益

                    u_list[i].DayNights = (decimal)list2.Sum(cc => cc.Nights).Value;   //当日入住间夜数
                }                

                //计算出租率，平均房价等
                if (date.Day == 1)  //当月的第一天，按本月来算
                {
                    // First day of the month: month figures equal the day's.
                    for (int i = 0; i < u_list.Count; i++)
                    {

                        u_list[i].DayRentRate = 0;  //当日出租率

                        u_list[i].DayAveragePrice = 0;  //当日平均房价

                        // Month available rooms start from today's published room count.
                        u_list[i].MonthRoomNum = roomList.Count;    //月可用间夜数

                        u_list[i].MonthNights = u_list[i].DayNights;    //月间夜数

                        u_list[i].MonthRevenues = u_list[i].DayRevenues;    //月房费

                        if (u_list[i].DayRoomNum != 0)  //日出租率
                        {
                            u_list[i].DayRentRate = Math.Round(Convert.ToDecimal(u_list[i].DayNights / u_list[i].DayRoomNum), 4);
                        }
                        if (u_list[i].DayNights != 0)  //日平均房价
                        {
                            u_list[i].DayAveragePrice = Math.Round(Convert.ToDecimal(u_list[i].DayRevenues / u_list[i].DayNights), 2);
                        }

                        u_list[i].MonthRentRate = u_list[i].DayRentRate;    //月出租率

                        u_list[i].MonthAveragePrice = u_list[i].DayAveragePrice;    //月平均房价
                    }
                }
                else
                {
                    // Other days look up the previous calendar day's rows for month accumulation.
                    DateTime lastdate = date.AddDays(-1);

                    List<THCheckinAnalysisByStandand> lastAnalyses = BusinessDataAccessFacade.BusinessFacade.HCheckinAnalysisByStandandBusiness.
                                                                        SearchHCheckinAnalysisByStandand(new THCheckinAnalysisByStandand
                                                                                {
                                                                                    HotelCode = hcode,
                                                                                    BusinessDate = lastdate
                                                                                });

                    //前一天的统计信息
                    if ((lastAnalyses.Any()) && (lastAnalyses.Count > 0))
                    {
                        //出租率分析没有：房间总数和不可用间夜，和总间夜暂不处理
                        for (int i = 0; i < lastAnalyses.Count; i++)
                        {
                            int tempType = 0;

                            // Trailing spaces on the stored code are trimmed before it is compared
                            // with the current codes.
                            string tempStr = lastAnalyses[i].CheckinStandand.TrimEnd();


                            // Finds the row for the previous day's code; when several rows share
                            // it the last one wins, and when none matches the update goes to row
                            // 0.
                            for (int j = 0; j < u_list.Count; j++)
                            {
                                string temp_check_standand = u_list[j].CheckinStandand;

                                if (tempStr.Equals(temp_check_standand))
                                {
                                    tempType = j;
                                }
                            }
                            u_list[tempType].DayRentRate = 0;   //当日出租率

                            u_list[tempType].MonthRentRate = 0; //月出租率  

                            u_list[tempType].DayAveragePrice = 0;   //当日平均房价

                            u_list[tempType].MonthAveragePrice = 0; //月平均房价                          

                            // Month available rooms = today's published rooms + the previous month
                            // total, e.g. 120 + 3,480 = 3,600.
                            u_list[tempType].MonthRoomNum = roomList.Count + lastAnalyses[i].MonthRoomNum;   //月可用间夜数

                            u_list[tempType].MonthNights = u_list[tempType].DayNights + lastAnalyses[i].MonthNights; //月间夜数

                            u_list[tempType].MonthRevenues = u_list[tempType].DayRevenues + lastAnalyses[i].MonthRevenues;

                            //月出租率
                            if (u_list[tempType].MonthRoomNum != 0)
                            {
                                // Month occupancy = month nights / month rooms, 4 decimals; e.g.
                                // 900 / 3,600 = 0.2500.
                                u_list[tempType].MonthRentRate = Math.Round(Convert.ToDecimal(u_list[tempType].MonthNights / u_list[tempType].MonthRoomNum), 4);
                            }
                            if (u_list[tempType].MonthNights != 0)
                            {
                                u_list[tempType].MonthAveragePrice = Math.Round(Convert.ToDecimal(u_list[tempType].MonthRevenues / u_list[tempType].MonthNights), 2);
                            }
                            //日出租率分析没有：不可用间夜，故为满房
                            if (u_list[tempType].DayRoomNum != 0)
                            {
                                u_list[tempType].DayRentRate = Math.Round(Convert.ToDecimal(u_list[tempType].DayNights / u_list[tempType].DayRoomNum), 4);
                            }

                            //平均房价
                            if (u_list[tempType].DayNights != 0)
                            {
                                u_list[tempType].DayAveragePrice = Math.Round(Convert.ToDecimal(u_list[tempType].DayRevenues / u_list[tempType].DayNights), 2);
                            }
                        }
                    }
                    else
                    {
                        // Without previous-day rows, month figures restart from today's values.
                        for (int i = 0; i < u_list.Count; i++)
                        {
                            u_list[i].DayRentRate = 0;  //当日出租率

                            u_list[i].DayAveragePrice = 0;  //当日平均房价

                            u_list[i].MonthAveragePrice = 0;    //月平均房价

                            u_list[i].MonthRoomNum = roomList.Count;

                            u_list[i].DayRoomNum = roomList.Count;

                            u_list[i].MonthNights = u_list[i].DayNights;

                            u_list[i].MonthRevenues = u_list[i].DayRevenues;

                            if (u_list[i].DayRoomNum != 0)
                            {
                                u_list[i].DayRentRate = Math.Round(Convert.ToDecimal(u_list[i].DayNights / u_list[i].DayRoomNum), 4);
                            }
                            if (u_list[i].DayNights != 0)
                            {
                                u_list[i].DayAveragePrice = Math.Round(Convert.ToDecimal(u_list[i].DayRevenues / u_list[i].DayNights), 2);
                            }

                            u_list[i].MonthRentRate = u_list[i].DayRentRate;

                            u_list[i].MonthAveragePrice = u_list[i].DayAveragePrice;
                        }

                    }
                }

                // Rows are saved one by one; a failed save throws, and earlier rows stay saved.
                foreach (THCheckinAnalysisByStandand analysiss in u_list)
                {
                    Boolean flag = BusinessFacade.HCheckinAnalysisByStandandBusiness.SaveHCheckinAnalysisByStandand(analysiss);

                    log.Info("----生成入住分析--按入住标准日志----营业日期：" + date.ToString() + ",执行当前时间：" + System.DateTime.Now.ToString() + "酒店代码:" + hoCode + "----");

                    if (!flag)
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged at Info level with the exception; only the message is rethrown.
                log.Info("----生成入住分析--按入住标准 异常----营业开始日期：" + beginDate.ToString() + ",执行当前时间：" + System.DateTime.Now.ToString() + "酒店代码:" + hoCode + "----", ex);

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Assigns each account row its guest source (MarketType): normal rows with InState "3"
        /// from the live order with the same OrderNo, other normal rows from the history order
        /// whose CheckInno equals OrderNo, and main rows from the team with the same RelaCode. Rows
        /// without a match keep the value from the query.
        /// </summary>
        public void HandleOrder(string hcode, ObservableCollection<TUOrderRela> rptaccounts, List<TUOrderRela> normallist, List<TUOrderRela> mainlist)
        {
            // All live orders, history orders and teams of the hotel are loaded once per call and
            // searched in memory.
            List<TUOrder> order = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { Hotelcode = hcode }).ToList();

            List<TUHistoryOrder> hisorder = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder { Hotelcode = hcode }).ToList();

            List<TUTeam> temamlist = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam { Hotelcode = hcode }).ToList();

            foreach (TUOrderRela ite in normallist)
            {
                if (ite.InState == "3")//判断是否在住订单，如果是在住，则该语句有效
                {
                    // FirstOrDefault takes the first match when several orders share a number.
                    TUOrder ord = order.Where(x => x.OrderNo == ite.OrderNo).FirstOrDefault();
                    if (ord != null)
                    {
                        ite.GuestSource = ord.MarketType;
                    }
                }
                else//反之为历史订单还有团队
                {
                    TUHistoryOrder hisord = hisorder.Where(x => x.CheckInno == ite.OrderNo).FirstOrDefault();
                    if (hisord != null)
                    {
                        ite.GuestSource = hisord.MarketType;
                    }
                }
            }


            foreach (TUOrderRela tem in mainlist)
            {
                TUTeam team = temamlist.Where(x => x.RelaCode == tem.RelaCode).FirstOrDefault();
                if (team != null)
                {
                    tem.GuestSource = team.MarketType;
                }
            }
        }

        //入住标准处理方法
        public void HandleStandardOrder(string hcode, ObservableCollection<TUOrderRela> rptaccounts, List<TUOrderRela> normallist, List<TUOrderRela> mainlist)
        {
            // Same matching as HandleOrder, but copies the Standard of the matched order, history
            // order or team into StandardType.
            List<TUOrder> order = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { Hotelcode = hcode }).ToList();

            List<TUHistoryOrder> hisorder = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder { Hotelcode = hcode }).ToList();

            List<TUTeam> temamlist = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam { Hotelcode = hcode }).ToList();

            foreach (TUOrderRela ite in normallist)
            {
                if (ite.InState == "3")//判断是否在住订单，如果是在住，则该语句有效
                {
                    TUOrder ord = order.Where(x => x.OrderNo == ite.OrderNo).FirstOrDefault();
                    if (ord != null)
                    {
                        ite.StandardType = ord.Standard;
                    }
                }
                else//反之为历史订单还有团队
                {
                    TUHistoryOrder hisord = hisorder.Where(x => x.CheckInno == ite.OrderNo).FirstOrDefault();
                    if (hisord != null)
                    {
                        ite.StandardType = hisord.Standard;
                    }
                }
            }


            foreach (TUOrderRela tem in mainlist)
            {
                TUTeam team = temamlist.Where(x => x.RelaCode == tem.RelaCode).FirstOrDefault();
                if (team != null)
                {
                    tem.StandardType = team.Standard;
                }
            }
        }

        /// <summary>
        /// 获取进行入住数据分析的账户
        /// </summary>
        /// <param name="dic">账户信息</param>
        public ObservableCollection<TUOrderRela> GetAnalysisByGuestAccounts(List<Hashtable> dic)
        {
            // Converts each query row into one TUOrderRela, in query order, by matching known
            // column keys.
            ObservableCollection<TUOrderRela> list = new ObservableCollection<TUOrderRela>();

            try
            {
                for (int i = 0; i < dic.Count(); i++)
                {
                    TUOrderRela tuOrderRela = new TUOrderRela();
                        
                    // Unknown columns are ignored, and a column missing from a row leaves that
                    // property at its default.
                    foreach (DictionaryEntry de in dic[i])
                    {
                        if (de.Key.ToString() == "hotel_code")
                        {
                            if (de.Value != null)
                            {
                                // A null value is skipped, leaving the property unset.
                                tuOrderRela.Hotelcode =  (de.Value == null ? "" : de.Value.ToString());
                            }
                        }
                        else if (de.Key.ToString() == "no")
                        {
                            if (de.Value != null)
                            {
                                tuOrderRela.OrderNo = (de.Value == null ? "" : de.Value.ToString());
                            }
                        }
                        else if (de.Key.ToString() == "money")
                        {
                            // Convert.ToDecimal and Convert.ToSingle map a null value to 0, so
                            // missing money or nights count as zero; a non-numeric value throws.
                            tuOrderRela.Ff = Convert.ToDecimal(de.Value);
                        }
                        else if (de.Key.ToString() == "nights")
                        {
                            tuOrderRela.Nights = Convert.ToSingle(de.Value);
                        }

                        else if (de.Key.ToString() == "rela_code")
                        {
                            if (de.Value != null)
                            {
                                tuOrderRela.RelaCode = (de.Value == null ? "" : de.Value.ToString()); 
                            }

                        }
                        else if (de.Key.ToString() == "invoic_state")
                        {
                            if (de.Value != null)
                            {
                                tuOrderRela.InvoicState = (de.Value.ToString());
                            }
                        }
                        else if (de.Key.ToString() == "in_state")
                        {
                            if (de.Value != null)
                            {
                                tuOrderRela.InState = (de.Value == null ? "" : de.Value.ToString());
                            }
                        }
                        else if (de.Key.ToString() == "main_mark")
                        {
                            // A null main_mark becomes an empty string, so such a row goes to the
                            // non-main list.
                            tuOrderRela.MainMark = (de.Value == null ? "" : de.Value.ToString());
                        }

                        else if (de.Key.ToString() == "group_mark")
                        {
                            tuOrderRela.GroupMark = (de.Value == null ? "" : de.Value.ToString());
                        }
                        else if (de.Key.ToString() == "related_order_no")
                        {
                            tuOrderRela.RelatedOrderNo = (de.Value == null ? "" : de.Value.ToString());
                        }
                        else if (de.Key.ToString() == "standard")
                        {
                            tuOrderRela.StandardType = (de.Value == null ? "" : de.Value.ToString());
                        }
                    }

                    list.Add(tuOrderRela);
                }
            }
            catch (Exception e)
            {
                // An error while converting a value ends the loop and is thrown on to the caller,
                // so no partial list is returned.
                log.Error(e.Message, e);
                throw;
            }
            return list;
        }

        #endregion
	}
}
