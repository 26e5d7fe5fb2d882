/*
 * Computes hotel room charges for checked-in orders and runs a chain of Quartz jobs that post
 * them. Each posted full-day charge stores its billing window in BusinessDetail as a "start-end"
 * stamp string, and later runs parse the end stamp back out so the next window starts where the
 * last one stopped. FullDayChargingAction posts a charge and, after a successful save,
 * CreateNextJob or AddJob schedules the next run; CheckInAddJob, AlterJob and AddJobAfterRoolBack
 * schedule runs without posting. GetAutoChargingAccount and GetGroupAutoChargingAccount build
 * unsaved account objects for whatever charge is due now, or null when nothing is due.
 * AlterStandard moves an order to another rate plan type, saves it, removes its jobs and schedules
 * a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Quartz;
using log4net;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Business.Common;
using MELREVIO.Server.Service.Jobs.Impl;
using MELREVIO.Server.Service.Jobs;
using System.Globalization;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.BusinessDataAccessFacade;
using MELREVIO.Server.Models.Common;

namespace MELREVIO.Server.Service.AutoCharging.Impl
{
    /// <summary>
    /// ConcurrencyMode.Multiple lets WCF send several calls into one service instance at the same
    /// time, and UseSynchronizationContext = false keeps those calls off any captured
    /// synchronization context. Per-call values live in locals; the instance fields are the logger
    /// and static format settings. IncludeExceptionDetailInFaults returns exception details to WCF
    /// clients inside faults, including the exceptions that are rethrown after logging below.
    /// </summary>
    [ServiceBehavior(
        IncludeExceptionDetailInFaults = true,
        ConcurrencyMode = ConcurrencyMode.Multiple,
        UseSynchronizationContext = false)]
    public class AutoChargingService : BaseService, IAutoChargingService
    {
        /// <summary>
        /// The logger is written only from the catch blocks of FullDayChargingAction, AddJob and
        /// DelJob. Each of these logs the message and the exception, then rethrows.
        /// </summary>
        private ILog log = LogManager.GetLogger(typeof(AutoChargingService));
        /// <summary>
        /// This is a sample of the detail format that GetLatestFullDayAccountEndTime parses.
        /// dateTimeLength is taken from a sample stamp, so it always matches dateTimeFormat, which
        /// is 14 characters.
        /// </summary>
        private static string businessDetailDemo = "15/07/20 14:21-15/07/21 14:01房费";
        /// <summary>
        /// GetBusinessDetailString writes this separator and GetLatestFullDayAccountEndTime splits
        /// on it. Changing it changes both the stored detail text and how rows saved earlier are
        /// read back.
        /// </summary>
        private static char splitChar = '-';
        /// <summary>
        /// The two-digit year pattern is applied with the invariant culture both when writing and
        /// when parsing. On parsing, .NET places the two digits in a century using the calendar's
        /// TwoDigitYearMax, so "15" reads as 2015 under the Gregorian calendar.
        /// </summary>
        private static string dateTimeFormat = "yy/MM/dd HH:mm";
        private static int dateTimeLength = "15/07/20 14:21".Length;
        /// <summary>
        /// The suffix follows the end stamp directly. The parser reads only the first
        /// dateTimeLength characters after the separator, so this suffix does not affect the parsed
        /// end time.
        /// </summary>
        private static string behindString = "房费";
        private static int businessDetailDemoLength = businessDetailDemo.Length;

        /// <summary>
        /// This method is the entry point for a scheduled full-day posting. It posts one room
        /// charge for the order and, only when the save succeeds, schedules the next run. Standard
        /// types 1 and 4 share the normal path, type 3 uses the special path, and type 2 posts
        /// nothing here.
        /// </summary>
        public void FullDayChargingAction(string orderNo, string hotelCode)
        {
            // The order lookup and the nested CreateNextJob and AddJob calls all run inside this
            // try. A scheduling failure therefore also reaches the log-and-rethrow handler.
            try
            {
                // The order is matched on both number and hotel code, and the first match is used.
                // A missing order ends the run with no result. Because no next job is added in
                // that case, the chain of scheduled postings for the order stops here.
                TUOrder order = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { OrderNo = orderNo, Hotelcode = hotelCode }).FirstOrDefault();
                if (order == null)
                {
                    return;
                }
                // This takes the first shift with Whether = 0 for the hotel. If no such shift
                // exists, FirstOrDefault returns null and .No throws; the exception is logged and
                // rethrown.
                string shiftNo = BusinessFacade.HShiftBusiness.SearchHShift(new THShift() { Whether = 0, Hotelcode =order.Hotelcode }).FirstOrDefault().No;
                // Types other than 1, 3 and 4 fall through the switch with no save and no
                // follow-up job, so a job fired for such an order is the last one in its chain.
                switch (order.StandardType)
                {
                    case 1:
                        NormalCheckInCharging(order, shiftNo);
                        break;
                    case 3:
                        // SpecialCheckInCharging loads the special plan by order.Standard. The
                        // order must already carry a special plan code for this branch to find the
                        // plan's OutTime.
                        SpecialCheckInCharging(order, shiftNo);
                        break;
                    case 4:
                        // Type 4 posts through the same window logic as type 1. Only its first
                        // trigger differs: CheckInAddJob sets it from FirstConfirmFullLength.
                        NormalCheckInCharging(order, shiftNo); 
                        break;
                }
            }
            catch (Exception exception)
            {
                log.Error(exception.Message, exception);
                // The exception is rethrown after logging so the caller, such as a Quartz job,
                // still sees the failure.
                throw;
            }
        }

        /// <summary>
        /// This posts a full-day charge for a normal rate plan. The charge window starts at
        /// check-in when no automatic full-day charge exists yet; otherwise it starts at the end of
        /// the last one. The window end decides the next trigger.
        /// </summary>
        private void NormalCheckInCharging(TUOrder order, string shiftNo)
        { 
            // This reads the hotel constant C_LCRZ as a time-of-day string, for example "06:00".
            // It is appended to the check-in date and parsed below. First() throws if the constant
            // is missing.
            string startTime = BusinessFacade.HSysConstantBusiness.SearchHSysConstant(
                new THSysConstant() { Code = Constants.C_LCRZ, HotelCode = order.Hotelcode }).First().FirstValue;

            // SetAccountItem replaces this first instance through its ref parameter, so only the
            // object built there is saved.
            THAccounts account = new THAccounts();
            SetAccountItem(order, shiftNo, ref account);

            // The latest automatic full-day row decides whether this window starts at check-in or
            // continues from an earlier posting. The row is looked up by order number and hotel
            // code.
            THAccounts latestFullDayAccount = GetLatestAutoFullDayAccount(order);
            DateTime startPointTime = new DateTime(), endPointTime = new DateTime();
            // The plan is required from here on. SetEndTime_Noraml reads its OutRoomModel and,
            // under C_DAY, its OutTime, and CreateNextJob reads its confirm settings.
            THStandard normalStandard = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard()
            {
                StandardCode = order.Standard,
                HotelCode = order.Hotelcode
            }).FirstOrDefault();

            // A null result or a row without Id both mean there has been no earlier automatic
            // full-day posting for this order.
            if (latestFullDayAccount == null || latestFullDayAccount.Id == null)
            {
                // CheckInTime.Value requires the order to have a check-in time. A null value
                // throws InvalidOperationException before anything is saved.
                DateTime checkInTime = order.CheckInTime.Value;
                startPointTime = checkInTime;
                // The "1" below is compared as a literal rather than as a Constants member. When
                // the plan uses that model and check-in happens before the hotel's cutoff time,
                // the stay belongs to the previous night. The window end is then moved back a day.
                // For example, with check-in at 03:00 and a cutoff of 06:00, an end of tomorrow
                // 12:00 becomes today 12:00.
                endPointTime = SetEndTime_Noraml(normalStandard, startPointTime);
                //出租计算，并且入住时间小于某个时间,就是前一天的退房时间
                if ("1".Equals(normalStandard.OutRoomModel) &&
                    checkInTime < DateTime.Parse(checkInTime.ToShortDateString() + " " + startTime))
                    endPointTime = endPointTime.AddDays(-1);
                // For example, a check-in on 2015-07-20 at 14:21 under C_BY produces "15/07/20
                // 14:21-15/07/21 14:21房费". The format drops seconds, so the end time parsed back
                // later is cut to the minute.
                account.BusinessDetail = GetBusinessDetailString(startPointTime, endPointTime);
            }
            else
            { 
                // Consecutive windows chain, because each new window begins exactly where the
                // previous detail's end stamp left off.
                startPointTime = GetLatestFullDayAccountEndTime(latestFullDayAccount);
                // For example, a previous detail ending 15/07/21 12:00, under C_DAY with an
                // OutTime of 12:00, gives a new window from 15/07/21 12:00 to 15/07/22 12:00.
                endPointTime = SetEndTime_Noraml(normalStandard, startPointTime);
                account.BusinessDetail = GetBusinessDetailString(startPointTime, endPointTime);
            }

            // The next job is scheduled only after a successful save, so a failed save leaves no
            // follow-up trigger for this order.
            bool success = BusinessFacade.HAccountsBusiness.SaveHAccounts(account);
            // SaveHAccounts reports success as a bool. On false, the method ends without an
            // exception, so the caller's handler never sees it.
            if (success)
            { 
                // The next trigger is anchored to the window end, not to the posting time. A run
                // that fires late still schedules from the end it billed.
                CreateNextJob(order, normalStandard, endPointTime); 
            }
        }
         
        /// <summary>
        /// This reschedules the next run for an existing stay. It starts from the end time of the
        /// last automatic full-day charge, or falls back to CheckInAddJob when there is none. The
        /// order is reloaded by OrderNo and hotel code.
        /// </summary>
        public void AlterJob(TUOrder _order)
        { 
            // This lookup uses the keys of the passed order before the order is reloaded, so
            // _order only needs OrderNo and Hotelcode filled in.
            THAccounts accountFirstList = GetLatestAutoFullDayAccount(_order);
            if (accountFirstList == null || accountFirstList.Id == null)
            {
                // With no earlier automatic charge, scheduling restarts from check-in.
                // CheckInAddJob reloads the order itself.
                CheckInAddJob(_order.OrderNo, _order.Hotelcode);
                return;
            }
            //最后一笔全日房结束时间
            DateTime nextTime = GetLatestFullDayAccountEndTime(accountFirstList);
            // The order is reloaded so that the switch below reads the stored StandardType and
            // Standard, not whatever the caller passed in.
            TUOrder order = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder()
            {
                OrderNo = _order.OrderNo,
                Hotelcode = _order.Hotelcode
            }).FirstOrDefault();
            if (order == null)
            {
                return;
            }
            // Each case loads its own plan by order.Standard, and a missing plan makes the next
            // member access throw. Types outside 1 to 4 schedule nothing.
            switch (order.StandardType)
            {
                case 1:
                    THStandard normalStandard = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard()
                    {
                        StandardCode = order.Standard,
                        HotelCode = order.Hotelcode
                    }).FirstOrDefault();
                    // Passing nextTime minus one day into SetEndTime_Noraml recovers the last
                    // window's own end under the C_DAY model. For example, with an end of 07/21
                    // 12:00, the start 07/20 gives 07/21 12:00 again. CreateNextJob then adds the
                    // confirm delay to it.
                    CreateNextJob(order, normalStandard, SetEndTime_Noraml(normalStandard, nextTime.AddDays(-1)));
                    break;
                case 2:
                    TRHourRoom hourStandard = BusinessFacade.RHourRoomBusiness.SearchRHourRoom(
                        new TRHourRoom() { ZCode = order.Standard, HotelCode = order.Hotelcode }).FirstOrDefault();
                    //超过多长时间算下一个全日房
                    DateTime timeSpan = nextTime.AddHours(Convert.ToDouble(hourStandard.TimeLength == null ? 0.0 : (float)hourStandard.TimeLength)).AddMinutes(Convert.ToDouble(hourStandard.MoreThanNormal == null ? 0 : (int)hourStandard.MoreThanNormal));
                    // The trigger falls TimeLength hours plus MoreThanNormal minutes after the
                    // last end, with missing values read as 0. For example, an end of 12:00 with 4
                    // hours and 30 minutes fires at 16:30 under flag "2".
                    AddJob(order, timeSpan, "2");
                    break;
                case 3:
                    TRSpecialRoom specialStandard = BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(
                        new TRSpecialRoom() { PlanCode = order.Standard, HotelCode = order.Hotelcode }).FirstOrDefault();
                    // The special plan fires FullPriceTime minutes after the last end, using flag
                    // "1", the same flag used by the full-day jobs.
                    AddJob(order, nextTime.AddMinutes(Convert.ToDouble(specialStandard.FullPriceTime == null ? 0 : (int)specialStandard.FullPriceTime)), "1");
                    break;
                case 4:
                    THStandard normalStandard1 = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard()
                    {
                        StandardCode = order.Standard,
                        HotelCode = order.Hotelcode
                    }).FirstOrDefault();
                    // Type 4 uses the same plan table and the same recomputed end as type 1, so
                    // both follow CreateNextJob's mode rules.
                    CreateNextJob(order, normalStandard1, SetEndTime_Noraml(normalStandard1, nextTime.AddDays(-1)));
                    break; 
            }
        } 

         

        /// <summary>
        /// This mirrors AlterJob for use after a rollback. The difference is type 3, which
        /// schedules from the plan's next checkout time plus OreThanIn with flag "2", the same as
        /// SpecialCheckInCharging. Type 4 is scheduled the same way as in AlterJob.
        /// </summary>
        public void AddJobAfterRoolBack(TUOrder _order)
        { 
            // The entry rule is the same as in AlterJob: an order with no automatic charge on
            // record is scheduled as if it had just checked in.
            THAccounts accountFirstList = GetLatestAutoFullDayAccount(_order);
            if (accountFirstList == null || accountFirstList.Id == null)
            {
                CheckInAddJob(_order.OrderNo, _order.Hotelcode);
                return;
            }
            //最后一笔全日房结束时间
            DateTime nextTime = GetLatestFullDayAccountEndTime(accountFirstList);
            TUOrder order = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder()
            {
                OrderNo = _order.OrderNo,
                Hotelcode = _order.Hotelcode
            }).FirstOrDefault();
            if (order == null)
            {
                return;
            }
            switch (order.StandardType)
            {
                // Types 1 and 4 share one case here and reach the same CreateNextJob call that
                // AlterJob makes separately for each type.
                case 1:
                case 4:
                    THStandard normalStandard = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard()
                    {
                        StandardCode = order.Standard,
                        HotelCode = order.Hotelcode
                    }).FirstOrDefault();
                    CreateNextJob(order, normalStandard, SetEndTime_Noraml(normalStandard, nextTime.AddDays(-1)));
                    break;
                case 2:
                    TRHourRoom hourStandard = BusinessFacade.RHourRoomBusiness.SearchRHourRoom(
                        new TRHourRoom() { ZCode = order.Standard, HotelCode = order.Hotelcode }).FirstOrDefault();
                    //超过多长时间算下一个全日房
                    DateTime timeSpan = nextTime.AddHours(Convert.ToDouble(hourStandard.TimeLength == null ? 0.0 : (float)hourStandard.TimeLength)).AddMinutes(Convert.ToDouble(hourStandard.MoreThanNormal == null ? 0 : (int)hourStandard.MoreThanNormal));
                    // Type 2 uses the same trigger as AlterJob: last end plus TimeLength hours
                    // plus MoreThanNormal minutes, under flag "2".
                    AddJob(order, timeSpan, "2");
                    break;
                case 3:
                    TRSpecialRoom specialStandard = BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(
                        new TRSpecialRoom() { PlanCode = order.Standard, HotelCode = order.Hotelcode }).FirstOrDefault();
                    // OutTime.Value requires the special plan to define a checkout time. Only its
                    // hour and minute are used.
                    DateTime? outTime = specialStandard.OutTime;
                    DateTime nextExTime;
                    // When the last end is already past the plan's checkout time of day, the next
                    // checkout is on the following day. For example, with an end at 14:00 and an
                    // OutTime of 12:00, the next checkout is tomorrow at 12:00.
                    if (nextTime.TimeOfDay > outTime.Value.TimeOfDay) nextExTime = nextTime.Date.AddHours(outTime.Value.Hour).AddMinutes(outTime.Value.Minute).AddDays(1);
                    else nextExTime = nextTime.Date.AddHours(outTime.Value.Hour).AddMinutes(outTime.Value.Minute);
                    // For example, a next checkout of 12:00 with OreThanIn = 60 fires at 13:00. An
                    // end exactly at the OutTime clock does not count as past it, so the checkout
                    // stays on the same day and the trigger is that end plus OreThanIn.
                    DateTime timeSpan1 = nextExTime.AddMinutes(Convert.ToDouble(specialStandard.OreThanIn == null ? 0 : (int)specialStandard.OreThanIn));
                    AddJob(order, timeSpan1, "2");
                    break;
            }
        }
         
        /// <summary>
        /// Precondition: acc is non-null and has a BusinessDetail written by
        /// GetBusinessDetailString. Every caller here checks acc and its Id first. The returned
        /// time has Kind Unspecified, and callers compare it with DateTime.Now.
        /// </summary>
        private static DateTime GetLatestFullDayAccountEndTime(THAccounts acc)
        { 
            THAccounts businessDetailRow = acc;
            // The detail text is "yy/MM/dd HH:mm-yy/MM/dd HH:mm" followed by the suffix, as built
            // by GetBusinessDetailString. Splitting on '-' gives the end stamp in strs[1]; its
            // first 14 characters are the end time. For example, "15/07/20 14:21-15/07/21 14:01房费"
            // yields 15/07/21 14:01.
            string[] strs = businessDetailRow.BusinessDetail.Split(splitChar);
            // This parse relies on the date part containing no '-'. The format uses '/', so this
            // holds only while dateTimeFormat keeps '/' as the date separator.
            string datetimeString = strs[1].Substring(0, dateTimeLength);
            // The end stamp is parsed with the invariant culture so that a server culture with
            // other separators cannot break it. A detail written by hand, such as "自动计费，免费房", has
            // no '-', so strs[1] would throw.
            return DateTime.ParseExact(datetimeString, dateTimeFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// With the built-in suffix the result is 31 characters: two 14-character stamps, the
        /// separator and the two-character suffix. Both stamps are cut to whole minutes.
        /// </summary>
        private static string GetBusinessDetailString(DateTime startTime, DateTime endTime)
        {
            // The invariant format info keeps '/' literal. Under a culture whose date separator is
            // '-', the stamp would gain extra '-' characters and the end-time parse above would
            // read the wrong field.
            return startTime.ToString(dateTimeFormat, DateTimeFormatInfo.InvariantInfo) + splitChar + endTime.ToString(dateTimeFormat, DateTimeFormatInfo.InvariantInfo) + behindString;
        }

        /// <summary>
        /// The ref parameter is replaced by a fresh object, so any value the caller created is
        /// discarded. Money starts as the order price and RoomNightNo as 1. The *AutoCharging
        /// methods overwrite these per rule.
        /// </summary>
        private void SetAccountItem(TUOrder order, string shiftNo, ref THAccounts account)
        {
            account = new THAccounts();
            account.HotelCode = order.Hotelcode; //酒店代码
            account.No = order.OrderNo; //订单编号
            account.RoomNo = order.RoomNo; //订单房间号
            // ConsumeTime and CreateTime use server local time, the same clock as the trigger
            // comparisons in AddJob.
            account.ConsumeTime = DateTime.Now; //发生时间
            // The full-day branches of NormalCheckInAutoCharging and both posting paths keep this
            // default business type. Partial charges overwrite it with YYXM18 or YYXM19.
            account.BusinessType = Constants.YYXM17;
            account.BusinessDetail = "";
            // Money starts as the order's stored price. The posting paths save it unchanged, so a
            // full-day posting charges order.Price.
            account.Money = order.Price; //金额：房间价格
            account.CustomAccNo = ""; //账户号：客户号
            account.AccAttr = null; //账户属性
            account.Red = null; //冲红：代表正账。
            account.SerialNo = null; //账务流水号 ：代表账务内码。
            account.Num = 1; //数量 ： 代表入账数量。
            account.VoucherNo = "";  // 凭单号
            account.ArchivesNo = order.ArchivesNo; //档案号：代表客户的档案号。
            account.ClassNo = shiftNo; // 班次 ：代表发生班次。
            // One room night is the default. Partial charges set 0.5, and a type 4 order in the
            // preview methods sets 0.
            account.RoomNightNo = 1f; //房晚：代表房晚编码。
            account.Page = null; //代表交易编码。
            account.Creater = Constants.DefaultId; //操作员：代表入账操作员。
            account.Remark = null; //备注
            account.CreateTime = DateTime.Now;
            account.PaymentMethod = null; //付款方式：代表付款方式。
            account.RichId = null; //代表账务扩展编码。
            account.RoomCode = order.RoomCode; //房号：房间里的房号
        }

        /// <summary>
        /// This is the group form of GetLatestAutoFullDayAccount. It queries by the group code in
        /// RelaCode, and GetAutoAcc matches the returned rows to orders by their No field.
        /// </summary>
        private List<THAccounts> GetLatestAutoFullDayAccountList(string relaCode, string hotelCode)
        {
            return BusinessFacade.HAccountsBusiness.GetLatestAutoFullDayAccountList(new THAccounts()
            {
                RelaCode = relaCode,
                HotelCode = hotelCode
            });
        }

        /// <summary>
        /// Rows are looked up by the order number in the account's No field, plus the hotel code. A
        /// null result and a row whose Id is null both mean "no earlier posting", and every caller
        /// tests for both before parsing the detail.
        /// </summary>
        private THAccounts GetLatestAutoFullDayAccount(TUOrder order)
        {
            return BusinessFacade.HAccountsBusiness.GetLatestAutoFullDayAccount(new THAccounts()
            {
                No = order.OrderNo,
                HotelCode = order.Hotelcode
            });
        }

        /// <summary>
        /// This computes when the next full-day job fires after a window ending at endTime. With
        /// C_PROHIBITSPLIT it adds DayFullTime minutes. Otherwise it follows SecondConfirmFullMode.
        /// Nothing is scheduled when the standard is null.
        /// </summary>
        private void CreateNextJob(TUOrder order, THStandard standard, DateTime endTime)
        {
            DateTime nextTime = new DateTime();
            if (standard != null)
            {
                //出租计算
                if (standard.OutRoomModel == Constants.C_PROHIBITSPLIT)
                {
                    // For example, an end of 12:00 with DayFullTime = 360 fires at 18:00.
                    nextTime = endTime.AddMinutes(Convert.ToDouble(standard.DayFullTime == null ? 0 : (int)standard.DayFullTime));
                }
                else
                {
                    switch (standard.SecondConfirmFullMode)
                    {
                        case Constants.R_A:
                            {
                                // Under R_A, SecondConfirmFullTime.Value below requires the plan
                                // to set a confirm time. Only its hour and minute are used, placed
                                // on the calendar date of the window end.
                                DateTime checkInDate = endTime.Date;
                                // With mode R_A, the job fires at the fixed clock time on the end
                                // date. If that time is already before the end, it fires on the
                                // next day. For example, with an end of 12:00 and a confirm time
                                // of 10:00, it fires tomorrow at 10:00.
                                var confirmEndTime = checkInDate.AddHours(standard.SecondConfirmFullTime.Value.Hour)
                                    .AddMinutes(standard.SecondConfirmFullTime.Value.Minute);
                                // The comparison is strict, so a confirm time equal to the end
                                // fires at the end itself and not a day later. For example, an end
                                // of 10:00 with a confirm time of 10:00 fires at 10:00.
                                if (confirmEndTime < endTime)
                                {
                                    nextTime = confirmEndTime.AddDays(1);
                                    break;
                                }
                                nextTime = confirmEndTime;
                                break;
                            }
                        // For example, under R_B an end of 12:00 with SecondConfirmFullLength = 90
                        // fires at 13:30. A null length fires at the end itself.
                        case Constants.R_B:
                            {
                                // With mode R_B, the job fires a fixed number of minutes after the
                                // end.
                                nextTime = endTime.AddMinutes(Convert.ToDouble(standard.SecondConfirmFullLength == null ? 0 : (int)standard.SecondConfirmFullLength));
                                break;
                            }
                    }
                }
                // For any mode other than R_A or R_B, nextTime stays at DateTime.MinValue. AddJob
                // then treats it as past and schedules the job with zero delay.
                AddJob(order, nextTime, "1");
            }
        }

        /// <summary>
        /// This derives a window end from its start. With C_DAY the end is the next day at the
        /// plan's OutTime; with C_BY or C_PROHIBITSPLIT it is 24 hours later. For example, a start
        /// of 07/20 14:21 with an OutTime of 12:00 gives 07/21 12:00 under C_DAY, or 07/21 14:21
        /// otherwise. Any other model returns DateTime.MinValue.
        /// </summary>
        private static DateTime SetEndTime_Noraml(THStandard standard, DateTime startTime)
        {
            // The standard must be non-null, because OutRoomModel is read without a check. That
            // field alone chooses the rule.
            DateTime endTime = new DateTime();
            switch (standard.OutRoomModel)
            {
                case Constants.C_DAY:
                    // C_DAY ignores the start's time of day, so the window length varies. With an
                    // OutTime of 12:00, a start of 07/20 00:30 and a start of 07/20 23:50 both end
                    // at 07/21 12:00. OutTime.Value must be set for this model.
                    endTime = startTime.Date.AddDays(1).AddHours(standard.OutTime.Value.Hour).AddMinutes(standard.OutTime.Value.Minute);
                    break;
                case Constants.C_BY:
                    //“时间夜计费”
                    endTime = startTime.AddHours(24);
                    break;
                case Constants.C_PROHIBITSPLIT:
                    //禁止拆分计费 ： 处理和出租类型=”正常”相同
                    endTime = startTime.AddHours(24);
                    break;
            }
            return endTime;
        }

        /// <summary>
        /// This posts a special-plan charge whose window ends at the plan's next OutTime. The
        /// follow-up job fires OreThanIn minutes after that end, with flag "2".
        /// </summary>
        private void SpecialCheckInCharging(TUOrder order, string shiftNo)
        {
            THAccounts account = new THAccounts();
            SetAccountItem(order, shiftNo, ref account);

            // The latest automatic row decides between a window from check-in and a window that
            // continues from the previous end.
            THAccounts latestFullDayAccount = GetLatestAutoFullDayAccount(order); 

            DateTime startPointTime = new DateTime();
            DateTime endPointTime = new DateTime(); 
            #region 计算特规的结束点

            // The plan is required, because its OutTime.Value and OreThanIn are read below without
            // a null check.
            var specialRoom = BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom()
            {
                PlanCode = order.Standard,
                HotelCode = order.Hotelcode
            }).FirstOrDefault();

            #endregion

            #region 计算 开始点 和 结束点
            if (latestFullDayAccount == null || latestFullDayAccount.Id == null)
            {
                DateTime checkInTime = order.CheckInTime.Value;
                DateTime? outTime = specialRoom.OutTime; 
                startPointTime = checkInTime;
                // A start at or before the OutTime clock still ends the same day. For example, a
                // check-in at 09:00 with an OutTime of 12:00 ends at 12:00 that day; a check-in at
                // 13:00 ends the next day at 12:00.
                if (startPointTime.TimeOfDay <= outTime.Value.TimeOfDay)
                {
                    endPointTime = startPointTime.Date.AddHours(outTime.Value.Hour).AddMinutes(outTime.Value.Minute); 
                }
                else
                {
                    endPointTime = startPointTime.Date.AddDays(1).AddHours(outTime.Value.Hour).AddMinutes(outTime.Value.Minute);
                }  
                account.BusinessDetail = GetBusinessDetailString(startPointTime, endPointTime);
            }
            else
            { 
                DateTime? outTime = specialRoom.OutTime; 
                // For example, a previous end of 07/21 13:00 with an OutTime of 12:00 starts the
                // new window at 13:00 and ends it at 07/22 12:00.
                DateTime outDate = GetLatestFullDayAccountEndTime(latestFullDayAccount);
                startPointTime = outDate;
                if (startPointTime.TimeOfDay <= outTime.Value.TimeOfDay)
                {
                    endPointTime = startPointTime.Date.AddHours(outTime.Value.Hour).AddMinutes(outTime.Value.Minute);
                }
                else
                {
                    endPointTime = startPointTime.Date.AddDays(1).AddHours(outTime.Value.Hour).AddMinutes(outTime.Value.Minute);
                }
                
                account.BusinessDetail = GetBusinessDetailString(startPointTime, endPointTime);
            }
            #endregion

            // As in the normal path, the follow-up job is scheduled only when the save reports
            // success.
            bool success = BusinessFacade.HAccountsBusiness.SaveHAccounts(account);
            if (success)
            {
                DateTime timeSpan=new DateTime();
                var minutes = specialRoom.OreThanIn == null ? 0 : (int)specialRoom.OreThanIn;
                // For example, a window ending at 12:00 with OreThanIn = 30 schedules the next run
                // at 12:30.
                timeSpan = endPointTime.AddMinutes(minutes);
                // Flag "2" is also the flag AddJobAfterRoolBack uses when it schedules special
                // plans.
                AddJob(order, timeSpan, "2"); 
            }
        }

        /// <summary>
        /// This switches an order to the normal rate plan derived from its market type. It updates
        /// the order's price and days, persists the order, and schedules the first full-day job
        /// DayFullTime minutes after check-in or after the last automatic charge end.
        /// </summary>
        public void ConvertToNoramlCheckInAction(string orderNo, string hotelCode)
        {
            // The order is loaded by number and hotel. If it is missing, the method returns before
            // any change is made or any job is added.
            TUOrder order = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { OrderNo = orderNo, Hotelcode = hotelCode }).FirstOrDefault();
            if (order == null)
            {
                return;
            }
            string shiftNo = BusinessFacade.HShiftBusiness.SearchHShift(new THShift() { Whether = 0, Hotelcode =order.Hotelcode}).FirstOrDefault().No;

            // GetNormalStandard chooses the plan from the order's market type, not from
            // order.Standard. AlterNormalStandardUpdateOrder then overwrites order.Standard with
            // this plan's code.
            THStandard normalStandard = GetNormalStandard(order);

            var originalStandardType = order.StandardType;
            AlterNormalStandardUpdateOrder(normalStandard, ref order);
            // The type held before AlterNormalStandardUpdateOrder set it to 1 decides these
            // branches.
            if (originalStandardType == 3)
            {
                // For example, an order with Days = 2 becomes 3. A null Days counts as 0 and
                // becomes 1.
                order.Days = (order.Days ?? 0) + 1;
            }
            else if (originalStandardType == 2)
            {
                // An order coming from type 2 is reset to a single day, whatever Days held before.
                order.Days = 1;
            }
            // AlterNormalStandardUpdateOrder changed only the plan, price and breakfast fields.
            // This lookup therefore still finds the same order's rows by number and hotel.
            THAccounts latestFullDayAccount = GetLatestAutoFullDayAccount(order);
            DateTime timeSpan = new DateTime();
            DateTime endTime;
            if (latestFullDayAccount == null || latestFullDayAccount.Id == null)
            {
                // DayFullTime.Value throws when the plan leaves it unset, unlike the
                // null-coalesced reads elsewhere.
                timeSpan = order.CheckInTime.Value.AddMinutes(normalStandard.DayFullTime.Value);
                // DueCheckOutTime follows SetEndTime_Noraml from check-in. For example, C_BY with
                // a check-in at 14:00 gives 14:00 the next day.
                order.DueCheckOutTime = SetEndTime_Noraml(normalStandard, order.CheckInTime.Value);
            }
            else
            {
                endTime = GetLatestFullDayAccountEndTime(latestFullDayAccount);
                // For example, a last end of 12:00 with DayFullTime = 360 schedules the run at
                // 18:00. DueCheckOutTime follows the plan's window rule from that same end.
                timeSpan = endTime.AddMinutes(normalStandard.DayFullTime.Value);
                order.DueCheckOutTime = SetEndTime_Noraml(normalStandard, endTime);
            }

            // First() requires the hotel row to exist. Its QlyHotelCode is passed to UpdateUOrder
            // together with the hotel code.
            string qlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(
                new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
            BusinessFacade.UOrderBusiness.UpdateUOrder(order, qlyHotelCode, hotelCode);
            AddJob(order, timeSpan, "1");
        }

        /// <summary>
        /// This picks the normal rate plan by market type. Walk-in guests (散客) use the default
        /// member type's plan; agency (中介), unit (单位) and member (会员) guests use their own linked
        /// plan. An unknown market type returns an empty THStandard rather than null.
        /// </summary>
        private THStandard GetNormalStandard(TUOrder order)
        {
            THStandard normalStandard = new THStandard();
            switch (order.MarketType)
            {
                case "散客":
                    // The walk-in path picks the hotel's member type flagged SystemDefault = "0"
                    // and uses that type's CheckinStandard as the plan code.
                    TUMemberType memberType = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(
                        new TUMemberType()
                        {
                            SystemDefault = "0",
                            HotelCode = order.Hotelcode
                        }).FirstOrDefault();
                    normalStandard = BusinessFacade.HStandardBusiness.SearchHStandard(
                        new THStandard()
                        {
                            StandardCode = memberType.CheckinStandard,
                            HotelCode = order.Hotelcode
                        }).FirstOrDefault();
                    break;
                case "中介":
                    // Agency orders go through the agency record found by MediCode and take its
                    // Standard. A missing agency row makes the member access below throw.
                    var memberMber = BusinessFacade.UMediBusiness.SearchUMedi(
                        new TUMedi()
                        {
                            MediCode = order.MediCode,
                            HotelCode = order.Hotelcode
                        }).FirstOrDefault();
                    normalStandard = BusinessFacade.HStandardBusiness.SearchHStandard(
                        new THStandard() { StandardCode = memberMber.Standard, HotelCode = order.Hotelcode }).FirstOrDefault();
                    break;
                case "单位":
                    // Unit orders find the protocol unit whose ArchivesNo equals the order's
                    // UnitAccNo, and take that unit's Standard.
                    var unit = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit()
                    {
                        ArchivesNo = order.UnitAccNo,
                        HotelCode = order.Hotelcode
                    }).FirstOrDefault();
                    normalStandard = BusinessFacade.HStandardBusiness.SearchHStandard(
                        new THStandard() { StandardCode = unit.Standard, HotelCode = order.Hotelcode }).FirstOrDefault();
                    break;
                case "会员":
                    // Member orders resolve in two steps: from account to member type, then from
                    // member type to CheckinStandard. Each FirstOrDefault must find a row for the
                    // next step to work.
                    var member = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember()
                    {
                        AccNo = order.MemberAccNo,
                        HotelCode = order.Hotelcode
                    }).FirstOrDefault();
                    var memberType2 =
                        BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType()
                        {
                            TypeCode = member.MemberType,
                            HotelCode = order.Hotelcode
                        }).FirstOrDefault();
                    normalStandard = BusinessFacade.HStandardBusiness.SearchHStandard(
                        new THStandard()
                        {
                            StandardCode = memberType2.CheckinStandard,
                            HotelCode = order.Hotelcode
                        }).FirstOrDefault();
                    break;
            }
            // If a plan lookup finds nothing, the matching case replaces the empty default object
            // with null, so a known market type can still return null.
            return normalStandard;
        }

        /// <summary>
        /// This schedules a one-shot AccountImpl job after the given delay. The key packs order,
        /// hotel, flag, room, guest name and a serial number separated by '|'. The serial keeps
        /// keys unique when the same order is scheduled more than once.
        /// </summary>
        public void AddJob(TUOrder order, DateTime nextTime, string flag)
        {
            try
            {
                // Flag is the third field, so the "1" and "2" jobs of one order already differ in
                // their keys before the serial is added. A null field adds an empty string to the
                // concatenation.
                string jobKey = order.OrderNo + "|" + order.Hotelcode + "|" + flag + "|" + order.RoomNo + "|" + order.Name
                    + "|" + BusinessFacade.SerialNoBusiness.GetSerialNo(Constants.JOB);
                double milliSeconds = 0;
                // A time already in the past gives a delay of 0, so the job runs at once instead
                // of getting a negative delay.
                if (nextTime > DateTime.Now)
                {
                    // For example, a trigger at 10:30 checked at 10:00 gives a delay of 1,800,000
                    // milliseconds.
                    milliSeconds = (nextTime - DateTime.Now).TotalMilliseconds;
                }
                // The job type is AccountImpl and the delay is given in milliseconds from now. Any
                // scheduler error goes to the catch below, where it is logged and rethrown.
                QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobKey, milliSeconds);
            }
            catch (Exception exception)
            {
                log.Error(exception.Message, exception);
                throw;
            }
        }

        #region 自动入账
        /// <summary>  
        /// 获取该订单自动计费但还未入账的对象  
        /// </summary>  
        /// <param name="orderNo">订单号</param>  
        /// <returns></returns>  
        public THAccounts GetAutoChargingAccount(string orderNo, string hotelCode)
        {
            // Only null is rejected here. An empty order number still goes through to the order
            // search.
            if (orderNo == null)
            {
                return null;
            }

            TUOrder order =
                BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder()
                {
                    OrderNo = orderNo,
                    Hotelcode = hotelCode
                }).FirstOrDefault();
            if (order == null)
            {
                return null;
            }
            // A hotel with no shift where Whether = 0 makes .No throw, and nothing in this method
            // catches it.
            string shiftNo = BusinessFacade.HShiftBusiness.SearchHShift(new THShift() { Whether = 0, Hotelcode =order.Hotelcode})
                .FirstOrDefault().No;

            THAccounts account = new THAccounts();
            SetAccountItem(order, shiftNo, ref account);

            // For a first stay this row may be null or have no Id. Each helper then measures from
            // check-in.
            THAccounts latestFullDayAccount = GetLatestAutoFullDayAccount(order);
            // A helper sets account to null through its ref parameter when nothing is due yet, and
            // the caller then gets null. Types outside 1 to 4 return the SetAccountItem defaults
            // unchanged.
            switch (order.StandardType)
            {
                case 1:
                    NormalCheckInAutoCharging(order, ref account, latestFullDayAccount);
                    break;
                case 2:
                    HourCheckInAutoCharging(order, ref account, latestFullDayAccount);
                    break;
                case 3:
                    SpecialCheckInAutoCharging(order, ref account, latestFullDayAccount);
                    break;
                case 4://禁止拆分计费——免费房设置为正常
                    // Only RoomNightNo and the detail text change for type 4. Money and
                    // BusinessType keep the defaults from SetAccountItem.
                    account.RoomNightNo = 0;
                    account.BusinessDetail = "自动计费，免费房";
                    break;
            }
            return account;
        }

        /// <summary>
        /// 获取该订单自动计费但还未入账的对象List
        /// </summary>
        /// <param name="relaCode">团号</param>
        /// <param name="hotelCode">酒店Code</param>
        /// <returns></returns>
        public List<THAccounts> GetGroupAutoChargingAccount(string relaCode, string hotelCode)
        {
            // Every order in the hotel with this group code in RelaCode is included, whatever its
            // standard type.
            List<TUOrder> orderList = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder()
            {
                RelaCode = relaCode,
                Hotelcode = hotelCode
            });
            // No matching orders gives null, not an empty list, so callers must check for null.
            if (orderList == null || orderList.Count == 0)
            {
                return null;
            }
            // One shift number, taken from the hotel passed in, is shared by every account built
            // for the group.
            string shiftNo =
                BusinessFacade.HShiftBusiness.SearchHShift(new THShift() { Whether = 0, Hotelcode = hotelCode })
                    .FirstOrDefault().No;

            List<THAccounts> accList = new List<THAccounts>();

            //订单对应的最后一笔自动入账
            List<THAccounts> accountFistList = GetLatestAutoFullDayAccountList(relaCode, hotelCode);

            // GetAutoAcc appends to accList in place. The accounts come back unsaved, in the same
            // order as orderList.
            GetAutoAcc(orderList, shiftNo, accList, accountFistList);
            return accList;
        }

        /// <summary>
        /// The list of last automatic charges is fetched once for the group and searched per order,
        /// so each order does not need its own account query.
        /// </summary>
        private void GetAutoAcc(List<TUOrder> orderList, string shiftNo, List<THAccounts> accList,
            List<THAccounts> _accountList)
        {
            foreach (TUOrder order in orderList)
            {
                THAccounts account = new THAccounts();
                SetAccountItem(order, shiftNo, ref account);
                //订单对应的最后一笔自动入账
                THAccounts accountFirst = _accountList.Find(x => x.No == order.OrderNo);

                // The per-type rules are the same ones GetAutoChargingAccount applies. The only
                // difference is that the previous charge comes from the shared list instead of a
                // separate query.
                switch (order.StandardType)
                {
                    case 1:
                        NormalCheckInAutoCharging(order, ref account, accountFirst);
                        break;
                    case 2:
                        HourCheckInAutoCharging(order, ref account, accountFirst);
                        break;
                    case 3:
                        SpecialCheckInAutoCharging(order, ref account, accountFirst);
                        break;
                    case 4://禁止拆分计费——免费房设置为正常
                        account.RoomNightNo = 0;
                        account.BusinessDetail = "自动计费，免费房";
                        break;
                }
                // When a helper sets account to null, a slot is still added here. The returned
                // list can therefore contain nulls, with one slot per order.
                accList.Add(account);
            }
        }

        #region 自动入帐计算方法

        #region 特规
        /// <summary>
        /// 特殊自动入账
        /// </summary>
        private void SpecialCheckInAutoCharging(TUOrder order, ref THAccounts account, THAccounts acc)
        {
            // The plan and the price row are read fresh on each call. The price row is matched on
            // plan, room type and hotel.
            TRSpecialRoom specialRoom = BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom
                (new TRSpecialRoom()
                {
                    PlanCode = order.Standard,
                    HotelCode = order.Hotelcode
                }).FirstOrDefault();
            TRSpecialRoomPrice roomPrice = BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(
                 new TRSpecialRoomPrice()
                 {
                     PlanCode = order.Standard,
                     RoomCode = order.RoomTypeCode,
                     HotelCode = order.Hotelcode
                 }).FirstOrDefault();
            // With no plan price row for the room type, prices come from the room type's
            // individual price. The start price is half of it, rounded to 2 places; for example,
            // 199 gives 99.50.
            if (roomPrice == null)
            {
                // The fallback price object exists in memory only; this method does not write it
                // back.
                TRRoomType room = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType()
                {
                    HotelCode = order.Hotelcode,
                    RoomTypeCode = order.RoomTypeCode
                }).FirstOrDefault();
                roomPrice = new TRSpecialRoomPrice()
                {
                    StartPrice = Math.Round((decimal)(room.IndividualPrice * 0.5m), 2),
                    AddUnitTimePrice = room.HoursPrice,
                    FullPrice = room.IndividualPrice,
                    AddTopMoney = room.IndividualPrice
                };
            }

            // With no earlier automatic row, the charge depends only on minutes since check-in,
            // measured against DateTime.Now.
            if (acc == null || acc.Id == null)
            {
                DateTime totalSeconds = DateTime.Now;
                TimeSpan timeSpan = totalSeconds - order.CheckInTime.Value;
                double sec = timeSpan.TotalSeconds;
                // HalfPriceTime and FullPriceTime are in minutes, while the elapsed time is in
                // seconds, hence the factor of 60.
                if (sec < specialRoom.HalfPriceTime.Value * 60)
                {
                    account = null;
                    return;
                }
                // At or after FullPriceTime minutes nothing is returned here either. Previews for
                // a first stay therefore show a charge only between the half-price and full-price
                // marks.
                if (sec >= specialRoom.FullPriceTime.Value * 60)
                {
                    account = null;
                    return;
                }
                // For example, with HalfPriceTime = 30 and FullPriceTime = 240, a preview 45
                // minutes after check-in shows the start price at 0.5 room nights under YYXM18.
                account.BusinessType = Constants.YYXM18;
                account.Money = roomPrice.StartPrice;
                account.RoomNightNo = 0.5f;
                account.BusinessDetail = "自动计费,超过设定时间【" + Convert.ToString(specialRoom.HalfPriceTime ?? 0) + "】分钟收起步价";
            }
            else
            {
                // After an earlier automatic posting, time is measured from that posting's end
                // instead of from check-in.
                DateTime endTime = GetLatestFullDayAccountEndTime(acc);
                DateTime sendTime = DateTime.Now;
                // Nothing is due up to and including the last end, so a preview inside the billed
                // window returns null.
                if (sendTime <= endTime)
                {
                    account = null;
                    return;
                }
                //从某时间开始收取超 定义的钟点数 
                DateTime overTime = endTime.AddMinutes(specialRoom.OreThanPrice.Value);
                //从某时间开始加收一个钟点(小时)
                DateTime oreThanInTime = endTime.AddMinutes(specialRoom.OreThanIn.Value);
                //没到加收钟数的时间
                if (sendTime < overTime)
                {
                    // Nothing is due before OreThanPrice minutes past the end. OreThanPrice.Value
                    // and OreThanIn.Value are read above without null checks, so the plan must set
                    // both.
                    account = null;
                    return;
                }
                //加收钟数但是没达到增加房费的时间
                if (sendTime < oreThanInTime)
                {
                    // Between overTime and oreThanInTime the charge depends on ChargeWay. A value
                    // other than C_HALFDAY or C_STARTPRICE leaves the account with the
                    // SetAccountItem defaults.
                    switch (specialRoom.ChargeWay)
                    {
                        //1、按小时加收半日租
                        case Constants.C_HALFDAY:
                            {
                                // The hour count is 1 plus the whole hours elapsed since overTime,
                                // so any started hour counts. For example, 0 to 59 minutes gives
                                // 1, and 60 to 119 minutes gives 2.
                                int hour = 1 + (int)(sendTime - overTime).TotalMinutes / (1 * (60));
                                // A null AddUnitTimePrice makes the product null, and ?? turns
                                // that into 0. For example, 3 started hours at 25 give 75; against
                                // a top of 60, the charge becomes 60 only when IsTopFlag is 1.
                                decimal hourPrice = (roomPrice.AddUnitTimePrice * hour) ?? 0;
                                // Capping at AddTopMoney applies only when IsTopFlag is 1.
                                // Otherwise the hourly total may exceed the top price.
                                if (hourPrice > roomPrice.AddTopMoney)
                                {
                                    if (specialRoom.IsTopFlag == 1)
                                    {
                                        account.Money = roomPrice.AddTopMoney;
                                    }
                                    else
                                    {
                                        account.Money = hourPrice;
                                    }
                                }
                                else
                                {
                                    account.Money = hourPrice;
                                }
                                account.BusinessType = Constants.YYXM18;
                                account.RoomNightNo = 0.5f;
                                account.BusinessDetail = "自动计费,超过设定时间按小时加收";
                                break;
                            }
                        //2、收起步价一个半日租
                        case Constants.C_STARTPRICE:
                            {
                                // Math.Round on a decimal rounds half to even, so an order price
                                // of 100.25 halves to 50.125 and becomes 50.12. A null order price
                                // makes .Value throw.
                                account.Money = Math.Round((order.Price / 2).Value, 2);
                                account.BusinessType = Constants.YYXM18;
                                account.RoomNightNo = 0.5f;
                                account.BusinessDetail = "自动计费,超过设定时间加收半日租";
                                break;
                            }
                    }
                }
                else
                {
                    // From OreThanIn onward this returns nothing, because the scheduled full-day
                    // job is expected to cover that period.
                    account = null;
                }
            }

        }
         
        #endregion

        #region 钟点规
        /// <summary>
        /// 钟点规自动入账
        /// </summary>
        private void HourCheckInAutoCharging(TUOrder order, ref THAccounts account, THAccounts acc)
        {
            // The hour plan is found by ZCode. The first-stay branch reads its HalfPriceTime,
            // FullPriceTime, TimeLength and MoreThan with .Value, so the plan must set them.
            TRHourRoom hourRoom = BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom()
            {
                ZCode = order.Standard,
                HotelCode = order.Hotelcode
            }).FirstOrDefault();
            TRHourRoomPrice roomPrice = BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(new TRHourRoomPrice()
            {
                ZCode = order.Standard,
                RoomCode = order.RoomTypeCode,
                HotelCode = order.Hotelcode
            }).FirstOrDefault();
            //返回客户端价格。
            if (roomPrice != null && (Convert.ToInt32(order.IsHandPrice) == 1 || Convert.ToInt32(order.IsHandPrice) == 2))
            {
                // A hand-price flag of 1 or 2 replaces the plan's hourly price with the order's
                // own price. The start, unit and top prices still come from the plan row.
                roomPrice.Price = order.Price;
            }
            else
            {
                // If there is no price row for the room type, the room type's individual price
                // fills all four fields, with the start price set to half of it.
                if (roomPrice == null)
                {
                    #region 特殊方案设置的单价

                    TRRoomType room = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType()
                    {
                        HotelCode = order.Hotelcode,
                        RoomTypeCode = order.RoomTypeCode
                    }).FirstOrDefault();
                    roomPrice = new TRHourRoomPrice()
                    {
                        StartPrice = Math.Round((decimal)(room.IndividualPrice * 0.5m), 2),
                        AddUnitTimePrice = room.HoursPrice,
                        Price = room.IndividualPrice,
                        AddTopMoney = room.IndividualPrice
                    };
                    #endregion
                    // The hand-price override is applied again after the fallback object is built,
                    // so hand-priced orders keep their own price in either case.
                    if (Convert.ToInt32(order.IsHandPrice) == 1 || Convert.ToInt32(order.IsHandPrice) == 2)
                    {
                        roomPrice.Price = order.Price;
                    }
                }
            }

            // The first-stay branch measures from check-in. The other branch measures from the
            // last automatic end stamp.
            if (acc == null || acc.Id == null)
            {
                DateTime totalSeconds = DateTime.Now;
                TimeSpan timeSpan = totalSeconds - order.CheckInTime.Value;
                double sec = timeSpan.TotalSeconds;
                // Elapsed seconds are compared with plan minutes times 60. Before HalfPriceTime,
                // nothing is due.
                if (sec < hourRoom.HalfPriceTime.Value * 60)
                {
                    account = null;
                    return;
                }
                if (sec >= hourRoom.FullPriceTime.Value * 60)
                {
                    // Past TimeLength hours plus MoreThan minutes, each started hour adds
                    // AddUnitTimePrice. For example, with a 4-hour length and 30 minutes of grace,
                    // 5 hours in is 1 + (18000-14400-1800)/3600 = 1 hour extra.
                    if (sec >= (hourRoom.TimeLength.Value * 60 * 60) + (hourRoom.MoreThan.Value * 60))
                    {
                        account.BusinessType = Constants.YYXM19;
                        // The cast applies to the whole difference before the division, so the
                        // division is integer division and truncates to whole hours.
                        int day = 1 + (int)(sec - hourRoom.TimeLength.Value * 60 * 60 - hourRoom.MoreThan.Value * 60) / 3600;
                        decimal numDecimal = (decimal)day;
                        decimal unitPrice = (numDecimal * roomPrice.AddUnitTimePrice) ?? 0;
                        // For example, Price = 100, AddUnitTimePrice = 20 and 2 extra hours give
                        // 140. A null Price makes the sum null.
                        account.Money = roomPrice.Price + unitPrice;
                        //如果钟点房大于最高房价 则计算为最高房价
                        if (hourRoom.IsTopFlag == 1)
                        {
                            // With IsTopFlag = 1, a total of 140 against a top of 120 is cut to
                            // 120. A null top leaves the total unchanged, because the lifted
                            // comparison is false.
                            if (account.Money > roomPrice.AddTopMoney)
                            {
                                account.Money = roomPrice.AddTopMoney;
                            }
                        }
                        account.RoomNightNo = 0.5f;
                        account.BusinessDetail = "自动计费,超过设定退房时间【" + Convert.ToString(hourRoom.TimeLength ?? 0) + "】小时，按小时加收";
                    }
                    else
                    {
                        // Between FullPriceTime minutes and TimeLength hours plus MoreThan
                        // minutes, the full hourly price is charged with no extras.
                        account.BusinessType = Constants.YYXM19;
                        account.Money = roomPrice.Price;
                        account.RoomNightNo = 0.5f;
                        account.BusinessDetail = "自动计费,超过设定时间【" + Convert.ToString(hourRoom.FullPriceTime ?? 0) + "】分钟收钟点全价";
                    }
                }
                else
                {
                    // Between HalfPriceTime and FullPriceTime minutes, the plan's start price is
                    // charged.
                    account.BusinessType = Constants.YYXM19;
                    account.Money = roomPrice.StartPrice;
                    account.RoomNightNo = 0.5f;
                    account.BusinessDetail = "自动计费,超过设定时间【" + Convert.ToString(hourRoom.HalfPriceTime ?? 0) + "】分钟收钟点起步价";
                }
            }
            else
            {
                // After an earlier automatic posting, timing restarts from that posting's end
                // stamp.
                DateTime endTime = GetLatestFullDayAccountEndTime(acc);
                DateTime sendTime = DateTime.Now;
                if (sendTime <= endTime)
                {
                    account = null;
                    return;
                }
                //从某时间开始收取超出退房时间，按小时加收以后的时间
                DateTime overTime = endTime.AddMinutes(hourRoom.MoreThan.Value);
                //从某时间开始加收一个钟(小时)点
                DateTime oreThanInTime = endTime.AddMinutes(hourRoom.MoreThanNormal.Value);
                // Nothing is due until MoreThan minutes after the end. MoreThan and MoreThanNormal
                // are read with .Value above, so the plan must set both.
                if (sendTime < overTime)
                {
                    account = null;
                    return;
                }
                //大于规定时间如果没有大于增加一个钟点的时间则继续执行
                if (sendTime < oreThanInTime)
                {
                    //加收钟数但是没达到增加房费的时间
                    decimal unitPrice = roomPrice.AddUnitTimePrice ?? 0;
                    // Here one unit price is charged, not a count of hours. For example,
                    // AddUnitTimePrice = 30 charges 30 whether 10 or 50 minutes have passed,
                    // subject to the IsTopFlag cap.
                    if (unitPrice > roomPrice.AddTopMoney)
                    {
                        if (hourRoom.IsTopFlag == 1)
                        {
                            account.Money = roomPrice.AddTopMoney;
                        }
                        else
                        {
                            account.Money = unitPrice;
                        }
                    }
                    else
                    {
                        account.Money = unitPrice;
                    }
                    account.BusinessType = Constants.YYXM18;
                    account.RoomNightNo = 0.5f;
                    account.BusinessDetail = "自动计费,超过设定时间按小时加收";
                }
                else
                {
                    // From MoreThanNormal minutes past the end onward, no preview charge is
                    // returned.
                    account = null;
                }

            }
        }
        #endregion

        #region 正常规
        /// <summary>
        /// 正常规计费
        /// </summary>
        private void NormalCheckInAutoCharging(TUOrder order, ref THAccounts account, THAccounts acc)
        {
            // A plan must exist for the order's Standard, because its fields are read without a
            // null check.
            THStandard standard = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard()
            {
                StandardCode = order.Standard,
                HotelCode = order.Hotelcode
            }).FirstOrDefault();
            // With no earlier automatic posting, the preview is measured from check-in against
            // DayHalfTime and DayFullTime. Otherwise it is measured from the last posted end.
            if (acc == null || acc.Id == null)
            {
                #region 如果没有最后一笔全日房记帐记录 则换最新的一条记录

                //第一次全日房的起始时间
                DateTime startDateTime = DateTime.Now;
                // These thresholds are minutes from check-in. For example, a check-in at 14:00
                // with DayHalfTime = 60 and DayFullTime = 360 gives 15:00 and 20:00.
                DateTime checkInHalfTime =
                      order.CheckInTime.Value.AddMinutes(Convert.ToDouble(standard.DayHalfTime == null ? 0 : (int)standard.DayHalfTime));
                DateTime checkInFullTime =
                    order.CheckInTime.Value.AddMinutes(Convert.ToDouble(standard.DayFullTime == null ? 0 : (int)standard.DayFullTime));
                //如果时间早与半天 那怕不入账第一次做
                if (startDateTime < checkInHalfTime)
                {
                    //出租计算
                    if (standard.OutRoomModel == Constants.C_PROHIBITSPLIT)
                    {
                        // Under C_PROHIBITSPLIT, a stay before DayHalfTime still shows the start
                        // price. Other models show nothing yet.
                        decimal money = new decimal();
                        money = GetRoomPrice(order, Constants.PRICE_STARTPRICE);
                        account.BusinessType = Constants.YYXM18;
                        account.Money = money;
                        account.RoomNightNo = 0.5f;
                        account.BusinessDetail = "自动计费,收起步价";
                    }
                    else
                    {
                        account = null;
                    }
                    return;
                }

                //房费计算的时间做
                //如果时间说超过半天小与等于设定时间
                if (checkInHalfTime <= startDateTime && startDateTime <= checkInFullTime)
                {
                     
                    //出租计算
                    if (standard.OutRoomModel == Constants.C_PROHIBITSPLIT)
                    {
                        // This is hourly pricing from check-in: the start price plus one unit
                        // price for each started hour after the half mark. For example, StartPrice
                        // 50 and a unit of 10 at 2 hours 15 minutes past the half mark give 3
                        // hours and 80. DayHalfTime.Value must be set.
                        decimal money = new decimal();
                        decimal startRoomPrice = new decimal();
                        decimal addTimePrice = new decimal();
                        decimal fullDayPrice = new decimal();
                        //开房价格
                        startRoomPrice = GetRoomPrice(order, Constants.PRICE_STARTPRICE);
                        //加时间的价格
                        addTimePrice = GetRoomPrice(order, Constants.PRICE_ADDTIMEPRICE);
                        //计算出的时间
                        int hour = 1 + (int)DateTime.Now.Subtract(order.CheckInTime.Value.AddMinutes(standard.DayHalfTime.Value)).TotalMinutes / (1 * (60));
                        //计算出钱
                        money = hour * addTimePrice + startRoomPrice;
                        //最高价格
                        fullDayPrice = GetRoomPrice(order, Constants.PRICE_ADDTOPMONEY);
                        // With IsTopFlag = 1, a total of 80 against a top of 60 becomes 60. Other
                        // flags keep 80.
                        if (money > fullDayPrice)
                        {
                            if (standard.IsTopFlag == 1)
                            {
                                money = fullDayPrice;
                            }
                        }
                        account.Money = money;
                        account.BusinessType = Constants.YYXM18;
                        account.RoomNightNo = 0.5f;
                        account.BusinessDetail = "自动计费,超过设定时间按小时加收";
                    }
                    else
                    {
                        // Other models charge the start price for the whole span between the half
                        // mark and the full mark.
                        decimal money = new decimal();
                        money = GetRoomPrice(order, Constants.PRICE_STARTPRICE);
                        account.Money = money;
                        account.BusinessType = Constants.YYXM18;
                        account.RoomNightNo = 0.5f;
                        account.BusinessDetail = "自动计费,超过设定时间【" + Convert.ToString(standard.DayHalfTime ?? 0) + "】分钟收起步价";
                    }
                }
                else if (checkInFullTime <= startDateTime)
                {
                    //出租计算
                    if (standard.OutRoomModel == Constants.C_PROHIBITSPLIT)
                    {
                        // The branch above already takes the instant equal to checkInFullTime, so
                        // this branch covers only later times. C_PROHIBITSPLIT shows nothing here.
                        account = null;
                    }
                    else
                    {
                        //如果入住时间大于个设定时间加收全日房价格,并把帐冲掉
                        decimal money = new decimal();
                        // Past DayFullTime minutes, the market-type full-day price is shown with
                        // YYXM17 and one room night.
                        money = GetRoomPrice(order, Constants.PRICE_FULLDAY);
                        account.Money = money;
                        account.BusinessType = Constants.YYXM17;
                        account.RoomNightNo = 1.0f;
                        account.BusinessDetail = "自动计费,超过设定时间【" + Convert.ToString(standard.DayFullTime ?? 0) + "】分钟收全日房费";
                    }
                }

                #endregion
            }
            else
            {
                #region 如果有全日房记帐则根据最后一笔全日房记帐记录做记帐
                //最后一笔全日房的结束时间
                DateTime endTime = GetLatestFullDayAccountEndTime(acc);
                //当前时间
                DateTime sendTime = DateTime.Now;
                // Nothing is due while the current time is still inside the billed window.
                if (sendTime <= endTime)
                {
                    account = null;
                    return;
                }

                //开始计费时间
                DateTime startCKTime = new DateTime();
                if (standard.StartTime == null)
                {
                    // StartTime, when set, overrides DayHalfTime as the minutes after the last end
                    // at which billing resumes.
                    startCKTime = endTime.AddMinutes(Convert.ToDouble(standard.DayHalfTime == null ? 0 : (int)standard.DayHalfTime));
                }
                else
                {
                    // For example, an end of 12:00 with StartTime = 120 starts billing at 14:00.
                    // Without StartTime, DayHalfTime = 60 starts it at 13:00.
                    startCKTime = endTime.AddMinutes(Convert.ToDouble(standard.StartTime == null ? 0 : (int)standard.StartTime));
                }

                //开始加房费的时间
                DateTime shouldCkTime = new DateTime();
                //是否为出租类型的计算方式
                //出租计算
                if (standard.OutRoomModel == Constants.C_PROHIBITSPLIT)
                {
                    //禁止拆分计费,
                    shouldCkTime = endTime.AddMinutes(Convert.ToDouble(standard.DayFullTime == null ? 0 : (int)standard.DayFullTime));
                }
                else if (standard.FullModel == Constants.R_A)
                {
                    //从设定时间开始算起,否则还计算一次全日房费时间
                    DateTime fullTime = startCKTime.Date.AddHours(standard.FullTime.Value.Hour).AddMinutes(standard.FullTime.Value.Minute);
                    // For example, an end of 12:00 with FullTime 18:00 gives 18:00 the same day.
                    // FullTime 10:00 is before the end, so it moves to 10:00 the next day.
                    // FullTime.Value must be set under R_A.
                    if (fullTime < endTime)
                    {
                        fullTime = fullTime.AddDays(1);
                    }
                    shouldCkTime = fullTime;
                }
                else
                {
                    // With any other mode, FullLength minutes is used, falling back to DayFullTime
                    // and then to 0.
                    shouldCkTime = endTime.AddMinutes(Convert.ToDouble(standard.FullLength ?? standard.DayFullTime ?? 0));
                }
                //时间小于开始时间做做半日租计算
                if (sendTime < startCKTime)
                {
                    // Before billing resumes, C_PROHIBITSPLIT shows the start price and other
                    // models show nothing.
                    if (standard.OutRoomModel == Constants.C_PROHIBITSPLIT)
                    {
                        decimal money = new decimal();
                        money = GetRoomPrice(order, Constants.PRICE_STARTPRICE);
                        account.BusinessType = Constants.YYXM18;
                        account.RoomNightNo = 0.5f;
                        account.Money = money;
                        account.BusinessDetail = "自动计费,收起步价";
                    }
                    else
                    {
                        account = null;
                    }
                    return;
                }
                //时间大于开始时间小与加房费时间做后日租计算
                if (startCKTime <= sendTime && sendTime < shouldCkTime)
                {
                    if (standard.OutRoomModel == Constants.C_PROHIBITSPLIT)
                    {
                        decimal money = new decimal();
                        decimal startPrice = new decimal();
                        decimal stepPrice = new decimal();
                        decimal topPrice = new decimal();
                        startPrice = GetRoomPrice(order, Constants.PRICE_ADDTIMEPRICE);
                        // The counting here mirrors the first-stay branch but is measured from
                        // startCKTime. Note that startPrice holds the hourly price and stepPrice
                        // holds the start price.
                        int hour = 1 + (int)(sendTime - startCKTime).TotalMinutes / (1 * (60));
                        stepPrice = GetRoomPrice(order, Constants.PRICE_STARTPRICE);
                        // For example, 1 hour 30 minutes after startCKTime counts as 2 hours. With
                        // an hourly price of 10 and a start price of 50, the total is 70.
                        money = hour * startPrice + stepPrice;
                        topPrice = GetRoomPrice(order, Constants.PRICE_ADDTOPMONEY);
                        if (money > topPrice)
                        {
                            if (standard.IsTopFlag == 1)
                            {
                                money = topPrice;
                            }
                        }
                        account.Money = money;
                        account.BusinessType = Constants.YYXM18;
                        account.RoomNightNo = 0.5f;
                        account.BusinessDetail = "自动计费,超过设定时间按小时加收";
                    }
                    else
                    {
                        // ChargeWay picks the rule. A value other than the two cases keeps the
                        // SetAccountItem defaults.
                        switch (standard.ChargeWay)
                        {
                            //1、按小时加收半日租
                            case Constants.C_HALFDAY:
                                {
                                    // These are hourly extras without a start price. For example,
                                    // 40 minutes counts as 1 hour and 2 hours 5 minutes counts as
                                    // 3 hours, each multiplied by the hourly price.
                                    int hour = 1 + (int)(sendTime - startCKTime).TotalMinutes / (1 * (60));
                                    decimal huorPrice = GetRoomPrice(order, Constants.PRICE_ADDTIMEPRICE);
                                    decimal hourDayPrice = (decimal)hour * huorPrice;
                                    decimal addtoppprice = GetRoomPrice(order, Constants.PRICE_ADDTOPMONEY);
                                    // For example, 3 hours at 25 give 75. Against a top of 60, the
                                    // charge is 60 only when IsTopFlag is 1.
                                    if (hourDayPrice > addtoppprice)
                                    {
                                        if (standard.IsTopFlag == 1)
                                        {
                                            account.Money = addtoppprice;
                                        }
                                        else
                                        {
                                            account.Money = hourDayPrice;
                                        }
                                    }
                                    else
                                    {
                                        account.Money = hourDayPrice;
                                    }


                                    account.BusinessType = Constants.YYXM18;
                                    account.RoomNightNo = 0.5f;
                                    account.BusinessDetail = "自动计费,超过设定时间按小时加收";

                                    break;
                                }
                            //2、收起步价一个半日租
                            case Constants.C_STARTPRICE:
                                {
                                    // This is half the order price, rounded half to even to 2
                                    // places. A null order price makes .Value throw.
                                    account.Money = Math.Round((order.Price * 0.5m).Value, 2);
                                    account.BusinessType = Constants.YYXM18;
                                    account.RoomNightNo = 0.5f;
                                    account.BusinessDetail = "自动计费,超过设定时间加收半日租";

                                    break;
                                }
                        }
                    }
                }
                else if (shouldCkTime <= sendTime)
                {
                    // Once shouldCkTime is reached, C_PROHIBITSPLIT shows nothing. Other models
                    // show a full-day price with one room night.
                    if (standard.OutRoomModel == Constants.C_PROHIBITSPLIT)
                    {
                        account = null;
                    }
                    else
                    {
                        //如果入住时间大于个设定时间加收全日房价格,并把帐冲掉
                        decimal money = new decimal();
                        money = GetRoomPrice(order, Constants.PRICE_FULLDAY);
                        account.Money = money;
                        account.BusinessType = Constants.YYXM17;
                        account.RoomNightNo = 1;
                        account.BusinessDetail = "自动计费,超过设定时间加收全日房费";
                    }
                }
                #endregion
            }
        }
        #endregion

        #region 获取相关类型的价格

        /// <summary>
        /// 按订单的客源类型获取对应的价格
        /// </summary>  
        /// <param name="order">订单</param>  
        /// <param name="flag">价格类型</param>  
        /// <returns></returns>  
        private decimal GetRoomPrice(TUOrder order, string flag)
        {
            // Flags are the literals "1" to "4": start price, hourly price, room price and top
            // price. An unknown market type or an unknown flag returns 0.
            decimal money = new decimal();
            switch (order.MarketType)
            {
                case "散客":
                    #region 散客规

                    TURoomPrice orderSKRow = GetSKRoomPrice(order);
                    switch (flag)
                    {
                        case "1":
                            money = orderSKRow.StartPrice ?? 0;
                            break;
                        case "2":
                            money = orderSKRow.AddUnitTimePrice ?? 0;
                            break;
                        case "3":
                            // For flag "3", any IsHandPrice other than 0 takes the order's own
                            // price. No other flag looks at the hand price.
                            if (order.IsHandPrice != 0)
                            {
                                money = order.Price ?? 0;
                            }
                            else
                            {
                                money = orderSKRow.DiscountPrice ?? 0;
                            }
                            break;
                        case "4":
                            money = orderSKRow.AddTopMoney ?? 0;
                            break;
                    }
                    break;
                #endregion

                case "中介":
                    #region 中介
                    // Agency prices come from the rebate row for the agency and room type, or else
                    // from the room type's mediation price.
                    TUMedRakeBack orderMediRow = GetMediRoomPrice(order);
                    switch (flag)
                    {
                        case "1":
                            money = orderMediRow.StartPrice ?? 0;
                            break;
                        case "2":
                            money = orderMediRow.AddUnitTimePrice ?? 0;
                            break;
                        case "3":
                            if (order.IsHandPrice != 0)
                            {
                                money = order.Price ?? 0;
                            }
                            else
                            {
                                money = orderMediRow.RoomPrice ?? 0;
                            }
                            break;
                        case "4":
                            money = orderMediRow.AddTopMoney ?? 0;
                            break;
                    }
                    #endregion
                    break;
                case "单位":
                    #region 单位
                    TUProtocolPrice orderUnitRow = GetUnitRoomPrice(order);
                    if (orderUnitRow != null)
                    {
                        switch (flag)
                        {
                            case "1":
                                money = orderUnitRow.StartPrice ?? 0;
                                break;
                            case "2":
                                money = orderUnitRow.AddUnitTimePrice ?? 0;
                                break;
                            case "3":
                                if (order.IsHandPrice != 0)
                                {
                                    money = order.Price ?? 0;
                                }
                                else
                                {
                                    money = orderUnitRow.Price ?? 0;
                                }
                                break;
                            case "4":
                                money = orderUnitRow.AddTopMoney ?? 0;
                                break;
                        }
                    }
                    #endregion
                    break;
                case "会员":
                    #region 会员
                    // Members use the price row for their member type, or the room type's member
                    // price when no such row exists.
                    TURoomPrice orderVipRow = GetVipRoomPrice(order);
                    switch (flag)
                    {
                        case "1":
                            money = orderVipRow.StartPrice ?? 0;
                            break;
                        case "2":
                            money = orderVipRow.AddUnitTimePrice ?? 0;
                            break;
                        case "3":
                            if (order.IsHandPrice != 0)
                            {
                                money = order.Price ?? 0;
                            }
                            else
                            {
                                money = orderVipRow.DiscountPrice ?? 0;
                            }
                            break;
                        case "4":
                            money = orderVipRow.AddTopMoney ?? 0;
                            break;
                    }
                    #endregion
                    break;
            }
            return money;
        }
        /// <summary>
        /// 会员价格表
        /// </summary>
        public TURoomPrice GetVipRoomPrice(TUOrder order)
        {
            // The member is found by account number alone, without the hotel code used in the
            // lookups that follow. A missing member or member type makes the next member access
            // throw.
            TUMember member = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember()
            { AccNo = order.MemberAccNo }).FirstOrDefault();
            TUMemberType memberType = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(
                new TUMemberType() { TypeCode = member.MemberType, HotelCode = order.Hotelcode })
                .FirstOrDefault();
            TURoomPrice roomPrice = BusinessFacade.URoomPriceBusiness.SearchURoomPrice(
                new TURoomPrice()
                {
                    TypeCode = memberType.TypeCode,
                    RoomtypeCode = order.RoomTypeCode,
                    HotelCode = order.Hotelcode
                }).FirstOrDefault();
            if (roomPrice == null)
            {
                #region 会员特殊设置的价格设置
                TRRoomType room = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType()
                {
                    HotelCode = order.Hotelcode,
                    RoomTypeCode = order.RoomTypeCode
                }).FirstOrDefault();
                // For example, a MembersPrice of 168 gives a start price of 84.00, and the
                // discount and top prices are both 168.
                roomPrice = new TURoomPrice()
                {
                    StartPrice = Math.Round((decimal)(room.MembersPrice * 0.5m), 2),
                    AddUnitTimePrice = room.HoursPrice,
                    DiscountPrice = room.MembersPrice,
                    AddTopMoney = room.MembersPrice
                };
                #endregion
            }
            return roomPrice;
        }

        /// <summary>
        /// 单位价格表
        /// </summary>
        public TUProtocolPrice GetUnitRoomPrice(TUOrder order)
        {
            // Without a unit account there is no protocol price, and the caller then prices at 0.
            if (string.IsNullOrWhiteSpace(order.UnitAccNo))
            {
                return null;
            }
            // The protocol row is matched on the unit's archive number, the room type and the
            // hotel.
            TUProtocolPrice protocal =
                                BusinessFacade.UProtocolPriceBusiness.SearchUProtocolPrice(
                                    new TUProtocolPrice()
                                    {
                                        ArchivesNo = order.UnitAccNo,
                                        RoomTypeCode = order.RoomTypeCode,
                                        HotelCode = order.Hotelcode
                                    }).FirstOrDefault();
            if (protocal == null)
            {
                #region 单位特殊合约的价格
                TRRoomType room = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType()
                {
                    HotelCode = order.Hotelcode,
                    RoomTypeCode = order.RoomTypeCode
                }).FirstOrDefault();
                // The fallback uses the room type's agreement price in the same way: half of it
                // for the start price, and the whole of it for the price and top.
                protocal = new TUProtocolPrice()
                {
                    StartPrice = Math.Round((decimal)(room.AgreementPrice * 0.5m), 2),
                    AddUnitTimePrice = room.HoursPrice,
                    Price = room.AgreementPrice,
                    AddTopMoney = room.AgreementPrice
                };
                #endregion
            }
            return protocal;
        }

        /// <summary>
        /// 中介价格表
        /// </summary>
        public TUMedRakeBack GetMediRoomPrice(TUOrder order)
        {
            // The agency row is read first, and its MediCode feeds the rebate lookup. A missing
            // agency therefore throws before the fallback is reached.
            TUMedi medi = BusinessFacade.UMediBusiness.SearchUMedi(
                          new TUMedi()
                          {
                              MediCode = order.MediCode,
                              HotelCode = order.Hotelcode
                          }).FirstOrDefault();
            TUMedRakeBack orderMediRow =
                BusinessFacade.UMedRakeBackBusiness.SearchUMedRakeBack(
                    new TUMedRakeBack()
                    {
                        MediCode = medi.MediCode,
                        RoomTypeCode = order.RoomTypeCode,
                        HotelCode = order.Hotelcode,
                    }).FirstOrDefault();
            if (orderMediRow == null)
            {
                #region 从房型获取中介的价格半日房
                TRRoomType room = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType()
                {
                    HotelCode = order.Hotelcode,
                    RoomTypeCode = order.RoomTypeCode
                }).FirstOrDefault();
                orderMediRow = new TUMedRakeBack()
                {
                    StartPrice = Math.Round((decimal)(room.MediationPrice * 0.5m), 2),
                    AddUnitTimePrice = room.HoursPrice,
                    RoomPrice = room.MediationPrice,
                    AddTopMoney = room.MediationPrice
                };
                #endregion
            }
            return orderMediRow;
        }

        /// <summary>
        /// 散客价格表设置 
        /// </summary>
        public TURoomPrice GetSKRoomPrice(TUOrder order)
        {
            // Walk-in prices use the hotel's member type flagged SystemDefault = "0", which is the
            // same type GetNormalStandard picks for walk-in plans.
            TUMemberType memberType = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(
                                    new TUMemberType()
                                    {
                                        SystemDefault = "0",
                                        HotelCode = order.Hotelcode
                                    }).FirstOrDefault();
            TURoomPrice orderSKRow =
                BusinessFacade.URoomPriceBusiness.SearchURoomPrice(
                    new TURoomPrice()
                    {
                        TypeCode = memberType.TypeCode,
                        RoomtypeCode = order.RoomTypeCode,
                        HotelCode = order.Hotelcode
                    }).FirstOrDefault();
            if (orderSKRow == null)
            {
                #region 从房型获取散客价格
                TRRoomType room = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType()
                {
                    HotelCode = order.Hotelcode,
                    RoomTypeCode = order.RoomTypeCode
                }).FirstOrDefault();
                // This fallback comes from the room type's individual price. It leaves
                // BreakfastNum unset, so AlterNormalStandardUpdateOrder sets no breakfast from it.
                orderSKRow = new TURoomPrice()
                {
                    StartPrice = Math.Round((decimal)(room.IndividualPrice * 0.5m), 2),
                    AddUnitTimePrice = room.HoursPrice,
                    DiscountPrice = room.IndividualPrice,
                    AddTopMoney = room.IndividualPrice
                };
                #endregion
            }
            return orderSKRow;
        }

        #endregion
        #endregion

        #endregion

        #region 任务开始
        /// <summary>
        /// This schedules the first job right after check-in, based on the plan type. Type 1 uses
        /// ComputeFirstConfirmFullTime. Type 2 uses TimeLength hours plus MoreThanNormal minutes
        /// with flag "2". Type 3 uses FullPriceTime minutes. Type 4 uses FirstConfirmFullLength
        /// minutes.
        /// </summary>
        public void CheckInAddJob(string orderNo, string hotelCode)
        {
            // The order is reloaded by number and hotel. A missing order returns without
            // scheduling anything.
            TUOrder order = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder()
            {
                OrderNo = orderNo,
                Hotelcode = hotelCode,
            }).FirstOrDefault();
            if (order == null)
            {
                return;
            }
            switch (order.StandardType)
            {
                case 1:
                    THStandard normalStandard = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard()
                    {
                        StandardCode = order.Standard,
                        HotelCode = order.Hotelcode
                    }).FirstOrDefault();
                    // Type 1 takes its first trigger from the first-confirm rules, which can fire
                    // before the first window ends.
                    DateTime firstExecutionTime = ComputeFirstConfirmFullTime(order, normalStandard);
                    AddJob(order, firstExecutionTime, "1");
                    break;
                case 2:
                    TRHourRoom hourStandard = BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom() { ZCode = order.Standard, HotelCode = order.Hotelcode }).FirstOrDefault();
                    // For example, a check-in at 14:00 with TimeLength 4 and MoreThanNormal 30
                    // schedules 18:30 under flag "2".
                    AddJob(order, order.CheckInTime.Value.AddHours(Convert.ToDouble(hourStandard.TimeLength == null ? 0.0 : (float)hourStandard.TimeLength)).AddMinutes(Convert.ToDouble(hourStandard.MoreThanNormal == null ? 0 : (int)hourStandard.MoreThanNormal)), "2");
                    break;
                case 3:
                    TRSpecialRoom specialStandard = BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom() { PlanCode = order.Standard, HotelCode = order.Hotelcode }).FirstOrDefault();
                    // For example, a check-in at 14:00 with FullPriceTime = 240 schedules 18:00
                    // under flag "1".
                    AddJob(order, order.CheckInTime.Value.AddMinutes(Convert.ToDouble(specialStandard.FullPriceTime == null ? 0 : (int)specialStandard.FullPriceTime)), "1");
                    break;
                case 4:
                    THStandard normalStandard1 = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard()
                    {
                        StandardCode = order.Standard,
                        HotelCode = order.Hotelcode
                    }).FirstOrDefault();
                    // Type 4 ignores the plan's modes and waits FirstConfirmFullLength minutes. A
                    // null length uses the check-in time itself as the trigger.
                    AddJob(order, order.CheckInTime.Value.AddMinutes(Convert.ToDouble(normalStandard1.FirstConfirmFullLength == null ? 0 : (int)normalStandard1.FirstConfirmFullLength)), "1");
                    break; 
            }
        }

        /// <summary>
        /// With R_A, the first job fires at the FirstConfirmFullTime clock, moved to tomorrow if it
        /// has already passed, but never later than the first window end. For example, with a
        /// confirm time of 10:00 passed and an end of tomorrow 12:00, it fires tomorrow at 10:00.
        /// </summary>
        private DateTime ComputeFirstConfirmFullTime(TUOrder order, THStandard normalStandard)
        {
            DateTime firstExecutionTime;
            // Under C_PROHIBITSPLIT, the first run is DayFullTime minutes after check-in, whatever
            // FirstConfirmFullMode says.
            if (normalStandard.OutRoomModel == Constants.C_PROHIBITSPLIT)
            {
                firstExecutionTime = order.CheckInTime.Value.AddMinutes(Convert.ToDouble(normalStandard.DayFullTime == null ? 0 : (int)normalStandard.DayFullTime));
            }
            else
            {
                switch (normalStandard.FirstConfirmFullMode)
                {
                    case Constants.R_A:
                        // The hotel constant is a time-of-day string. It is appended to the
                        // check-in date and parsed with the server's current culture.
                        var hour = BusinessFacade.HSysConstantBusiness.SearchHSysConstant(
                            new THSysConstant()
                            {
                                Code = Constants.C_LCRZ,
                                HotelCode = order.Hotelcode
                            }).First().FirstValue;
                         
                        DateTime checkInDate = (DateTime)(order.CheckInTime); 
                        //endTime 由checkInDate变化所得
                        DateTime endTime = SetEndTime_Noraml(normalStandard, checkInDate); 
                        // This applies the same early-morning rule as NormalCheckInCharging, but
                        // compares against Constants.C_DAY instead of the literal "1".
                        if (Constants.C_DAY.Equals(normalStandard.OutRoomModel) &&
                          checkInDate < DateTime.Parse(checkInDate.ToShortDateString() + " " + hour))
                        {
                            endTime = endTime.AddDays(-1);
                        }

                        // FirstConfirmFullTime.Value must be set under R_A. Its clock time is
                        // first placed on the check-in date.
                        DateTime currentFirstExeTime = order.CheckInTime.Value.Date
                            .AddHours(normalStandard.FirstConfirmFullTime.Value.Hour).AddMinutes(normalStandard.FirstConfirmFullTime.Value.Minute);
                        // The roll to the next day compares with the current time, not with
                        // check-in.
                        if (DateTime.Now > currentFirstExeTime)
                        { 
                            currentFirstExeTime = currentFirstExeTime.AddDays(1);  
                        }
                        // The earlier of the confirm time and the first window end is used. For
                        // example, a check-in on 07/20 at 14:00 under C_DAY with an OutTime of
                        // 12:00 ends at 07/21 12:00; a confirm time of 13:00, rolled to 07/21
                        // 13:00, is later, so the run fires at 12:00.
                        if (currentFirstExeTime < endTime)
                        {
                            firstExecutionTime = currentFirstExeTime;
                        }
                        else
                        {
                            firstExecutionTime = endTime;
                        }
                        break;
                    // Any other mode waits FirstConfirmFullLength minutes after check-in, or 0
                    // minutes when it is unset.
                    default:
                        //固定时长计费
                        firstExecutionTime = order.CheckInTime.Value.AddMinutes(Convert.ToDouble(normalStandard.FirstConfirmFullLength == null ? 0 : (int)normalStandard.FirstConfirmFullLength));
                        break;
                }
            }
            return firstExecutionTime;
        }
        #endregion

        #region 任务结束

        /// <summary>
        /// This removes scheduled jobs for the order, looked up by OrderNo alone and passing
        /// OrderNo and Hotelcode to Quartz.
        /// </summary>
        public void DelJob(string orderNo)
        {
            try
            {
                // The order is found by number alone, and the hotel code of the first match is
                // used for the removal.
                TUOrder order = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { OrderNo = orderNo }).FirstOrDefault();
                if (order == null)
                {
                    return;
                }
                QuartzBusiness.GetInstance().DelJob(order.OrderNo, order.Hotelcode);
            }
            catch (Exception exception)
            {
                log.Error(exception.Message, exception);
                throw;
            }
        }
        #endregion

        #region 修改入住登记房价
        /// <summary>
        /// Only types 1 to 3 are handled here; any other standard type does nothing.
        /// </summary>
        public void AlterStandard(string standardCode, short standardType, string hotelCode, string orderNo)
        {
            // standardCode names a plan in the table for the chosen type: HStandard for 1, the
            // RHourRoom ZCode for 2 and the RSpecialRoom PlanCode for 3.
            switch (standardType)
            {
                case 1:
                    AlterToNormalStandard(standardCode, hotelCode, orderNo);
                    break;
                case 2:
                    AlterToHourStandard(standardCode, hotelCode, orderNo);
                    break;
                case 3:
                    AlterToSpecialStandard(standardCode, hotelCode, orderNo);
                    break;
            }
        }
        #region Standard转换为各种类型
        private void AlterToSpecialStandard(string standardCode, string hotelCode, string orderNo)
        {
            // The plan and the order are looked up without null checks, so both must exist.
            TRSpecialRoom specialStandard = BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom() { PlanCode = standardCode, HotelCode = hotelCode }).FirstOrDefault();
            TUOrder order = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { OrderNo = orderNo, Hotelcode = hotelCode }).FirstOrDefault();
            // The order object is changed in place to type 3 with the plan's full price before the
            // timing is worked out.
            AlterSpecialStandardUpdateOrder(specialStandard, order);
            THAccounts lastAccount = GetLatestAutoFullDayAccount(order);
            DateTime firstTime = new DateTime(), endTime;
            if (lastAccount == null || lastAccount.Id == null)
            {
                // For example, a check-in at 14:00 with FullPriceTime = 240 puts the new job at
                // 18:00, while DueCheckOutTime comes from the OutTime rule below.
                // FullPriceTime.Value and OutTime.Value must be set.
                firstTime = order.CheckInTime.Value.AddMinutes(specialStandard.FullPriceTime.Value);
                //时间如果大于退房时间的小时就是第二天的时间

                if (order.CheckInTime.Value.TimeOfDay <= specialStandard.OutTime.Value.TimeOfDay)
                {
                    endTime = (order.CheckInTime.Value.Date.AddHours(specialStandard.OutTime.Value.Hour)).AddMinutes(specialStandard.OutTime.Value.Minute);
                }
                else
                {
                    endTime = (order.CheckInTime.Value.Date.AddDays(1).AddHours(specialStandard.OutTime.Value.Hour)).AddMinutes(specialStandard.OutTime.Value.Minute);
                }
                order.DueCheckOutTime = endTime;
            }
            else
            {  
                DateTime startDay = GetLatestFullDayAccountEndTime(lastAccount);
                // For later stays, both the job time and the due checkout are measured from the
                // last automatic end stamp instead of from check-in.
                firstTime = startDay.AddMinutes(specialStandard.FullPriceTime.Value);
                //时间如果大于退房时间的小时就是第二天的时间

                if (startDay.TimeOfDay <= specialStandard.OutTime.Value.TimeOfDay)
                {
                    endTime = (startDay.Date.AddHours(specialStandard.OutTime.Value.Hour)).AddMinutes(specialStandard.OutTime.Value.Minute);
                }
                else
                {
                    endTime = (startDay.Date.AddDays(1).AddHours(specialStandard.OutTime.Value.Hour)).AddMinutes(specialStandard.OutTime.Value.Minute);
                }
                order.DueCheckOutTime = endTime;
            }
            string qlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(
                new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
            // The order is saved before the jobs are replaced. Its jobs are removed by number and
            // hotel, then AddJob schedules with flag "1".
            BusinessFacade.UOrderBusiness.UpdateUOrder(order, qlyHotelCode, hotelCode);
            QuartzBusiness.GetInstance().DelJob(orderNo, hotelCode);
            AddJob(order, firstTime, "1");
        }

        private void AlterSpecialStandardUpdateOrder(TRSpecialRoom specialStandard, TUOrder order)
        {
            // The order passed in is changed directly. Nothing is saved here; the caller saves the
            // order afterwards.
            order.StandardType = 3;
            order.Standard = specialStandard.PlanCode;
            TRSpecialRoomPrice roomPrice = BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(
                new TRSpecialRoomPrice()
                {
                    HotelCode = order.Hotelcode,
                    RoomCode = order.RoomTypeCode,
                    PlanCode = specialStandard.PlanCode
                }).FirstOrDefault();
            if (roomPrice == null)
            {
                #region 特规特殊设置价格
                TRRoomType room = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType()
                {
                    HotelCode = order.Hotelcode,
                    RoomTypeCode = order.RoomTypeCode
                }).FirstOrDefault();
                roomPrice = new TRSpecialRoomPrice()
                {
                    StartPrice = Math.Round((decimal)(room.IndividualPrice * 0.5m), 2),
                    AddUnitTimePrice = room.HoursPrice,
                    FullPrice = room.IndividualPrice,
                    AddTopMoney = room.IndividualPrice
                }; 
                #endregion
            }
            // The order's price becomes the plan's full price, or the room type's individual price
            // when the plan has no row for this room type.
            order.Price = roomPrice.FullPrice;
        }

        private void AlterToHourStandard(string standardCode, string hotelCode, string orderNo)
        {
            // Both the hour plan, found by ZCode, and the order are required. Neither lookup
            // result is checked for null.
            TRHourRoom hourStandard = BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom() { ZCode = standardCode, HotelCode = hotelCode }).FirstOrDefault();
            TUOrder order = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { OrderNo = orderNo, Hotelcode = hotelCode }).FirstOrDefault();
            AlterHourStandardUpdateOrder(hourStandard, order);
            THAccounts lastAccount = GetLatestAutoFullDayAccount(order);

            //确认全日房币时间
            DateTime firstTime = new DateTime();
            if (lastAccount == null || lastAccount.Id == null)
            {
                firstTime = order.CheckInTime.Value.AddMinutes(hourStandard.FullPriceTime.Value);
                // For example, a check-in at 14:00 with TimeLength 4 gives a due checkout of
                // 18:00, and FullPriceTime = 180 puts the job at 17:00.
                DateTime newDateTime = order.CheckInTime.Value.AddHours(hourStandard.TimeLength.Value);
                order.DueCheckOutTime = newDateTime;
            }
            else
            {
                DateTime startDay = GetLatestFullDayAccountEndTime(lastAccount);
                firstTime = startDay.AddMinutes(hourStandard.FullPriceTime.Value);
                DateTime newDateTime = startDay.AddHours(hourStandard.TimeLength.Value);
                order.DueCheckOutTime = newDateTime;
            }

            string qlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(
                            new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
            // As with the special plan, the order is saved, its existing jobs are removed and one
            // new job is added, here under flag "1".
            BusinessFacade.UOrderBusiness.UpdateUOrder(order, qlyHotelCode, hotelCode);
            QuartzBusiness.GetInstance().DelJob(orderNo, hotelCode);
            AddJob(order, firstTime, "1");
        }

        private void AlterHourStandardUpdateOrder(TRHourRoom hourStandard, TUOrder order)
        {
            order.StandardType = 2;
            order.Standard = hourStandard.ZCode;
            TRHourRoomPrice roomPrice = BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(
                 new TRHourRoomPrice()
                 {
                     HotelCode = order.Hotelcode,
                     RoomCode = order.RoomTypeCode,
                     ZCode = hourStandard.ZCode
                 }).FirstOrDefault();
            if (roomPrice == null)
            {
                TRRoomType room = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType()
                {
                    HotelCode = order.Hotelcode,
                    RoomTypeCode = order.RoomTypeCode
                }).FirstOrDefault();
                roomPrice = new TRHourRoomPrice()
                {
                    StartPrice = Math.Round((decimal)(room.IndividualPrice * 0.5m), 2),
                    AddUnitTimePrice = room.HoursPrice,
                    Price = room.IndividualPrice,
                    AddTopMoney = room.IndividualPrice
                };
            }
            // The order's price becomes the hour plan's Price for the room type, or the room
            // type's individual price when no row exists.
            order.Price = roomPrice.Price;
        }

        /// <summary>
        /// 改变订单状态为正常
        /// </summary>
        ///
        public void AlterToNormalStandard(string standardCode, string hotelCode, string orderNo)
        {
            // The plan comes from the given code, not from the market type as it does in
            // ConvertToNoramlCheckInAction.
            THStandard normalStandard = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard()
            {
                StandardCode = standardCode,
                HotelCode = hotelCode,
            }).FirstOrDefault();

            TUOrder order = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder()
            {
                OrderNo = orderNo,
                Hotelcode = hotelCode
            }).FirstOrDefault();

            #region 修改订单的信息
            // The order is switched to type 1 and repriced in memory before the timing below reads
            // it.
            AlterNormalStandardUpdateOrder(normalStandard, ref order);

            THAccounts lastAccount = GetLatestAutoFullDayAccount(order);
            DateTime firstTime = new DateTime();
            DateTime endTime;
            //判断最后记录的日期自动计费

            if (lastAccount == null || lastAccount.Id == null)
            {
                // For a FullModel other than R_A or R_B, firstTime stays at DateTime.MinValue,
                // which makes the job run immediately.
                switch (normalStandard.FullModel)
                {
                    case Constants.R_A:
                    {
                            // For example, a check-in on 07/20 with FullTime 18:00 gives 07/20
                            // 18:00. FullTime.Value must be set under R_A.
                            DateTime confirmFull = order.CheckInTime.Value.Date.AddHours(normalStandard.FullTime.Value.Hour).AddMinutes(normalStandard.FullTime.Value.Minute);
                            firstTime = confirmFull;
                        break;
                    }
                    case Constants.R_B:
                        {
                            // For example, a check-in at 14:00 with FullLength 360 gives 20:00. A
                            // null length uses the check-in time itself.
                            firstTime = order.CheckInTime.Value.AddMinutes(Convert.ToDouble(normalStandard.FullLength == null ? 0 : (int)normalStandard.FullLength));
                            break;
                        }
                }
                // DueCheckOutTime is the window end from check-in under the plan's OutRoomModel.
                endTime = SetEndTime_Noraml(normalStandard, order.CheckInTime.Value);
                order.DueCheckOutTime = endTime;
            }
            else
            {
                DateTime preTime = GetLatestFullDayAccountEndTime(lastAccount);
                switch (normalStandard.FullModel)
                {
                    case Constants.R_A:
                    {
                        // Later stays place the FullTime clock on the date of the last end. For
                        // example, an end of 07/21 12:00 with FullTime 18:00 gives 07/21 18:00.
                        DateTime confirmFull = preTime.Date.AddHours(normalStandard.FullTime.Value.Hour).AddMinutes(normalStandard.FullTime.Value.Minute);
                            firstTime = confirmFull;
                        break;
                    }
                    case Constants.R_B:
                        {
                            firstTime = preTime.AddMinutes(Convert.ToDouble(normalStandard.FullLength == null ? 0 : (int)normalStandard.FullLength));
                            break;

                        }
                }
                endTime = SetEndTime_Noraml(normalStandard, preTime);
                order.DueCheckOutTime = endTime;
            }

            string qlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(
                new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
            BusinessFacade.UOrderBusiness.UpdateUOrder(order, qlyHotelCode, hotelCode);
            // The existing jobs are removed after the order update and before the new job is
            // added.
            QuartzBusiness.GetInstance().DelJob(orderNo, hotelCode);
            AddJob(order, firstTime, "1");
            #endregion
        }

        /// <summary>
        /// This sets type 1, the plan code, and the full-day price for the order's market type.
        /// Breakfast is set only for walk-in and member guests whose price row has BreakfastNum
        /// &gt; 0; it is otherwise left as it was.
        /// </summary>
        private void AlterNormalStandardUpdateOrder(THStandard normalStandard, ref TUOrder order)
        {
            // The order is changed in place. The ref parameter is never reassigned, so callers
            // keep the same object.
            order.StandardType = 1;
            order.Standard = normalStandard.StandardCode;
            // GetRoomPrice reads order.IsHandPrice, so a hand-priced order keeps its own price
            // here.
            order.Price = GetRoomPrice(order, Constants.PRICE_FULLDAY);
            if (order.MarketType == "散客")
            {
                TURoomPrice orderSKRow = GetSKRoomPrice(order);
                // A null BreakfastNum fails the > 0 test, as 0 does, and NeedBreakfast and
                // Breakfast then stay as they were.
                if (orderSKRow.BreakfastNum > 0)
                {
                    order.NeedBreakfast = 1;
                    // For example, a BreakfastNum of 2 sets Breakfast to the string "2".
                    order.Breakfast = orderSKRow.BreakfastNum.Value.ToString();
                }
            }
            else
            {
                if (order.MarketType == "会员")
                {
                    TURoomPrice orderVipRow = GetVipRoomPrice(order);
                    if (orderVipRow.BreakfastNum > 0)
                    {
                        order.NeedBreakfast = 1;
                        order.Breakfast = orderVipRow.BreakfastNum.Value.ToString();
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
