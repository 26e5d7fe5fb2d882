/*
 * Builds hotel business report figures for one day, one month, each month of a year, or a free
 * date range, each paired with the same window one year earlier. Each query sends a THBusiness
 * filter carrying the report hotel code to HotelConnect. The record or summed record that comes
 * back goes to one of the Compute…Items methods, which fill the derived display totals in place
 * from the raw TuBusiness or ThSumBusiness fields. This period's result is either returned or, for
 * year and period queries, left in the public properties, and every last-year comparison is also
 * left in a property, so callers read them after the query call. The month, year and period paths
 * overwrite GuestAccount and the stage old balance only after computing.
 */
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Common;


namespace Reports.ReportCommon
{
    /// <summary>
    /// Holds per-query state: each refresh method overwrites only its own group of properties, so
    /// values from an earlier query of another kind stay in place until that kind is queried again.
    /// </summary>
    public class BusinessByCompute
    {
        /// <summary>
        /// 去年的今天
        /// </summary>
        public HBusinessReports HBusinessReportsLastYearByday { get; set; }
        /// <summary>
        /// 去年同月的月报表
        /// </summary>
        public HSumBusinessReports HBusinessReportsLastYearByMonth { get; set; }

        /// <summary>
        /// 1月的月报表
        /// </summary>
        public HSumBusinessReports HBusinessReports1Month { get; set; }
        /// <summary>
        /// 2月的月报表
        /// </summary>
        public HSumBusinessReports HBusinessReports2Month { get; set; }
        /// <summary>
        /// 3月的月报表
        /// </summary>
        public HSumBusinessReports HBusinessReports3Month { get; set; }
        /// <summary>
        /// Months 4 to 12, like months 1 to 3, are set only by the year query Refsher(string), each
        /// with its display items already computed.
        /// </summary>
        public HSumBusinessReports HBusinessReports4Month { get; set; }
        public HSumBusinessReports HBusinessReports5Month { get; set; }
        public HSumBusinessReports HBusinessReports6Month { get; set; }
        public HSumBusinessReports HBusinessReports7Month { get; set; }
        public HSumBusinessReports HBusinessReports8Month { get; set; }
        public HSumBusinessReports HBusinessReports9Month { get; set; }
        public HSumBusinessReports HBusinessReports10Month { get; set; }
        public HSumBusinessReports HBusinessReports11Month { get; set; }
        public HSumBusinessReports HBusinessReports12Month { get; set; }
        /// <summary>
        /// 去年的年报表数据
        /// </summary>
        public HSumBusinessReports HBusinessReportsLastYearByYear { get; set; }

        /// <summary>
        /// 查询时间段的月报表
        /// </summary>
        public HSumBusinessReports HBusinessReportPeriod { get; set; }

        /// <summary>
        /// 查询时间段的去年月报表
        /// </summary>
        public HSumBusinessReports HBusinessReportPeriodLastYear { get; set; }

        public HBusinessReports QueryDays(string ReportType, DateTime? BeginDateTime)
        {
            HBusinessReports Model = new HBusinessReports();
            // The time part of the argument is dropped inside Refshers, so any moment of a day
            // selects that day's record.
            Model = Refshers(BeginDateTime ?? DateTime.Now);
            return Model;
        }
        /// <summary>
        /// Picks the query by the report-type text; only the month case returns filled data, and
        /// any other value returns the empty object created here.
        /// </summary>
        public HSumBusinessReports QueryBusiness(string ReportType, string SelectedYear, string SelectedMonth)
        {
            HSumBusinessReports ReturnSumBusinessReports = new HSumBusinessReports();
            switch (ReportType)
            {
                case "月报":
                    // Blank year and month default to the current date's, so a month query with
                    // nothing selected shows this month; the month string is used unpadded, e.g.
                    // "3" becomes 2024-3-01 in Refsher.
                    if (string.IsNullOrWhiteSpace(SelectedYear))
                    {
                        SelectedYear = DateTime.Now.Year.ToString();
                    }
                    if (string.IsNullOrWhiteSpace(SelectedMonth))
                    {
                        SelectedMonth = DateTime.Now.Month.ToString();
                    }
                    ReturnSumBusinessReports = Refsher(SelectedYear, SelectedMonth);
                    break;
                case "年报":
                    if (string.IsNullOrWhiteSpace(SelectedYear))
                    {
                        SelectedYear = DateTime.Now.Year.ToString();
                    }
                    // The year result is not assigned; Refsher(year) writes the twelve month
                    // properties and HBusinessReportsLastYearByYear instead, and the empty object
                    // from the start is returned.
                    Refsher(SelectedYear);
                    break;
                case "时间段报表":
                    break;
                default:
                    break;
            }
            return ReturnSumBusinessReports;
        }
        /// <summary>
        /// 刷新日报查询
        /// </summary>
        private HBusinessReports Refshers(DateTime queryDate)
        {
            // Looks up the stored day record for the date and for the same calendar date a year
            // earlier; when this year's search is empty, the returned object is a fresh
            // HBusinessReports with no computed items.
            HBusinessReports tBusiness = new HBusinessReports();
            string endDate = queryDate.ToString("yyyy-MM-dd");
            // The round trip through yyyy-MM-dd text keeps only the date at midnight, so a caller
            // passing 15:30 still matches the record keyed to that business day.
            DateTime queryToDate = Convert.ToDateTime(queryDate.ToString("yyyy-MM-dd") + " 00:00:00");//将年月日转换为时间格式
            // AddYears clamps a leap day, e.g. 2024-02-29 gives 2023-02-28.
            DateTime lastYearDate = queryToDate.AddYears(-1);

            // Only the first record of each search is used; any further records are ignored.
            ObservableCollection<HBusinessReports> BusinessReports = HotelConnect.SearchHBusiness(new THBusiness
            {
                _business_date = queryToDate,
                _hotel_code = CommonEnums.ReportHotelCode
            });
            ObservableCollection<HBusinessReports> BusinessReportsLastYear = HotelConnect.SearchHBusiness(new THBusiness
            {
                _business_date = lastYearDate,
                _hotel_code = CommonEnums.ReportHotelCode
            });
            if (BusinessReports.Count > 0)
            {
                // The display items are computed in place on the fetched record, so the returned
                // object and the collection element are the same instance.
                tBusiness = BusinessReports[0];
                //计算日报显示项
                ComputeBydayItems(tBusiness);
            }
            // When no record exists for last year, HBusinessReportsLastYearByday is null.
            if (BusinessReportsLastYear.Count > 0)
            {
                HBusinessReportsLastYearByday = BusinessReportsLastYear[0];
                //计算日报显示项
                ComputeBydayItems(HBusinessReportsLastYearByday);
            }
            else
            {
                HBusinessReportsLastYearByday = null;
            }
            return tBusiness;
        }

        /// <summary>
        /// 刷新月报
        /// </summary>
        private HSumBusinessReports Refsher(string year, string month)
        {
            // Sums the month and the same month a year earlier through QuerySumBusinessReport,
            // computes both, keeps the last-year result in HBusinessReportsLastYearByMonth and
            // returns this year's.
            HSumBusinessReports tBusiness1 = new HSumBusinessReports();
            // Builds the first day from the strings, e.g. year "2024" and month "2" give
            // 2024-02-01 00:00; text that does not form a date makes Convert.ToDateTime throw
            // FormatException.
            DateTime IyBeginDate = Convert.ToDateTime(year + '-' + month + '-' + "01" + " " + "00:00:00");
            // Adding a month and stepping back a day gives the last day at midnight, e.g.
            // 2024-02-01 becomes 2024-02-29.
            DateTime IyEndDate = IyBeginDate.AddMonths(1).AddDays(-1);
            DateTime datebegin = IyBeginDate.AddYears(-1);
            // Last year's end is this end moved back a year, so 2024-02-29 becomes 2023-02-28
            // through AddYears clamping, which is still the last day of that February.
            DateTime dateend = IyEndDate.AddYears(-1);
            // A null reply, or one whose ThSumBusiness is null, makes the compute step below throw
            // NullReferenceException.
            tBusiness1 = ServiceConnect.HotelConnect.QuerySumBusinessReport(new THBusiness
            {
                _business_start_datetime = IyBeginDate,
                _business_end_datetime = IyEndDate,
                _hotel_code = CommonEnums.ReportHotelCode
            });
            HSumBusinessReports tLastYearBus = ServiceConnect.HotelConnect.QuerySumBusinessReport(new THBusiness
            {
                _business_start_datetime = datebegin,
                _business_end_datetime = dateend,
                _hotel_code = CommonEnums.ReportHotelCode
            });
            //需要经营数据计算平平均房价.出租率.平均房费
            HSumBusinessReports tBusiness = tBusiness1;
            // ComputeByMonthItems fills GuestAccount from the old balance, and the next two lines
            // then null both, so month results expose GuestAccountCurr but neither GuestAccount
            // nor the carried-in balance.
            ComputeByMonthItems(tBusiness);
            tBusiness.GuestAccount = null;//住客合计不进行添加
            tBusiness.ThSumBusiness._stage_old_balance = null;
            // The last-year month goes through the same calculation and blanking, so both months
            // show comparable items.
            HBusinessReportsLastYearByMonth = tLastYearBus;
            ComputeByMonthItems(HBusinessReportsLastYearByMonth);
            HBusinessReportsLastYearByMonth.GuestAccount = null;//住客合计不进行添加
            HBusinessReportsLastYearByMonth.ThSumBusiness._stage_old_balance = null;

            return tBusiness;
        }

        /// <summary>
        /// 年报表查询
        /// </summary>
        /// <param name="year"></param>
        public void Refsher(string year)
        {
            // Sends thirteen service calls in all: one per month, plus one for the whole previous
            // year on the January pass, replacing each month property in turn.
            for (int i = 1; i <= 12; i++)
            {
                DateTime IyBeginDate = new DateTime();
                DateTime IyEndDate = new DateTime();
                HSumBusinessReports tBusiness1 = new HSumBusinessReports();
                // Months below 10 are zero-padded into the date text, e.g. 2024-03-01, while 10 to
                // 12 are written as they are; both branches then send the same one-month range.
                if (i < 10)
                {
                    IyBeginDate = Convert.ToDateTime(year + '-' + "0" + i + '-' + "01" + " " + "00:00:00");
                    IyEndDate = IyBeginDate.AddMonths(1).AddDays(-1);
                    tBusiness1 = ServiceConnect.HotelConnect.QuerySumBusinessReport(new THBusiness
                    {
                        _business_start_datetime = IyBeginDate,
                        _business_end_datetime = IyEndDate,
                        _hotel_code = CommonEnums.ReportHotelCode
                    });
                }
                else
                {
                    IyBeginDate = Convert.ToDateTime(year + '-' + i + '-' + "01" + " " + "00:00:00");
                    IyEndDate = IyBeginDate.AddMonths(1).AddDays(-1);
                    tBusiness1 = ServiceConnect.HotelConnect.QuerySumBusinessReport(new THBusiness
                    {
                        _business_start_datetime = IyBeginDate,
                        _business_end_datetime = IyEndDate,
                        _hotel_code = CommonEnums.ReportHotelCode
                    });
                }
                switch (i)
                {
                    case 1:
                        HBusinessReports1Month = tBusiness1;
                        ComputeByyearItems(HBusinessReports1Month);
                        HBusinessReports1Month.GuestAccount = null;//住客合计不进行添加
                        HBusinessReports1Month.ThSumBusiness._stage_old_balance = null;
                        //查询上一年
                        DateTime datebegin = IyBeginDate.AddYears(-1);
                        // IyBeginDate is January 1 on this pass, so adding twelve months, stepping
                        // back a day and then a year gives December 31 of the previous year; for
                        // year 2024 the range is 2023-01-01 to 2023-12-31.
                        DateTime dateend = IyBeginDate.AddMonths(12).AddDays(-1).AddYears(-1);
                        // tBusiness1 is reused for the last-year result after January's reply is
                        // already stored in HBusinessReports1Month, so the reassignment leaves
                        // that month intact.
                        tBusiness1 = ServiceConnect.HotelConnect.QuerySumBusinessReport(new THBusiness
                        {
                            _business_start_datetime = datebegin,
                            _business_end_datetime = dateend,
                            _hotel_code = CommonEnums.ReportHotelCode
                        });
                        // HBusinessReportsLastYearByYear holds a full-year sum, not a month, and
                        // is computed and blanked the same way as the months.
                        HBusinessReportsLastYearByYear= tBusiness1;
                        ComputeByyearItems(HBusinessReportsLastYearByYear);
                        HBusinessReportsLastYearByYear.GuestAccount = null;//住客合计不进行添加
                        HBusinessReportsLastYearByYear.ThSumBusiness._stage_old_balance = null;
                        break;
                    case 2:
                        HBusinessReports2Month = tBusiness1;
                        ComputeByyearItems(HBusinessReports2Month);
                        HBusinessReports2Month.GuestAccount = null;//住客合计不进行添加
                        HBusinessReports2Month.ThSumBusiness._stage_old_balance = null;
                        break;
                    case 3:
                        HBusinessReports3Month = tBusiness1;
                        ComputeByyearItems(HBusinessReports3Month);
                        HBusinessReports3Month.GuestAccount = null;//住客合计不进行添加
                        HBusinessReports3Month.ThSumBusiness._stage_old_balance = null;
                        break;
                    case 4:
                        HBusinessReports4Month = tBusiness1;
                        ComputeByyearItems(HBusinessReports4Month);
                        HBusinessReports4Month.GuestAccount = null;//住客合计不进行添加
                        HBusinessReports4Month.ThSumBusiness._stage_old_balance = null;
                        break;
                    case 5:
                        HBusinessReports5Month = tBusiness1;
                        ComputeByyearItems(HBusinessReports5Month);
                        HBusinessReports5Month.GuestAccount = null;//住客合计不进行添加
                        HBusinessReports5Month.ThSumBusiness._stage_old_balance = null;
                        break;
                    case 6:
                        HBusinessReports6Month = tBusiness1;
                        ComputeByyearItems(HBusinessReports6Month);
                        HBusinessReports6Month.GuestAccount = null;//住客合计不进行添加
                        HBusinessReports6Month.ThSumBusiness._stage_old_balance = null;
                        break;
                    case 7:
                        HBusinessReports7Month = tBusiness1;
                        ComputeByyearItems(HBusinessReports7Month);
                        HBusinessReports7Month.GuestAccount = null;//住客合计不进行添加
                        HBusinessReports7Month.ThSumBusiness._stage_old_balance = null;
                        break;
                    case 8:
                        HBusinessReports8Month = tBusiness1;
                        ComputeByyearItems(HBusinessReports8Month);
                        HBusinessReports8Month.GuestAccount = null;//住客合计不进行添加
                        HBusinessReports8Month.ThSumBusiness._stage_old_balance = null;
                        break;
                    case 9:
                        HBusinessReports9Month = tBusiness1;
                        ComputeByyearItems(HBusinessReports9Month);
                        HBusinessReports9Month.GuestAccount = null;//住客合计不进行添加
                        HBusinessReports9Month.ThSumBusiness._stage_old_balance = null;
                        break;
                    case 10:
                        HBusinessReports10Month = tBusiness1;
                        ComputeByyearItems(HBusinessReports10Month);
                        HBusinessReports10Month.GuestAccount = null;//住客合计不进行添加
                        HBusinessReports10Month.ThSumBusiness._stage_old_balance = null;
                        break;
                    case 11:
                        HBusinessReports11Month = tBusiness1;
                        ComputeByyearItems(HBusinessReports11Month);
                        HBusinessReports11Month.GuestAccount = null;//住客合计不进行添加
                        HBusinessReports11Month.ThSumBusiness._stage_old_balance = null;
                        break;
                    case 12:
                        HBusinessReports12Month = tBusiness1;
                        ComputeByyearItems(HBusinessReports12Month);
                        HBusinessReports12Month.GuestAccount =0;//住客合计不进行添加
                        HBusinessReports12Month.ThSumBusiness._stage_old_balance = 0;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// 时间段查询
        /// </summary>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        public void RefsherPeriod(DateTime beginDate, DateTime endDate)
        {
            // Uses the given bounds as they are, time included, plus the same bounds one year
            // earlier; the results land in HBusinessReportPeriod and HBusinessReportPeriodLastYear
            // and nothing is returned.
            DateTime PbegDate = beginDate;
            DateTime PendDate = endDate;
            // e.g. a range of 2024-03-10 to 2024-04-09 is compared with 2023-03-10 to 2023-04-09.
            DateTime datebegin = PbegDate.AddYears(-1);
            DateTime dateend = PendDate.AddYears(-1);
            HSumBusinessReports tBusiness1 = ServiceConnect.HotelConnect.QuerySumBusinessReport(new THBusiness
            {
                _business_start_datetime = PbegDate,
                _business_end_datetime = PendDate,
                _hotel_code = CommonEnums.ReportHotelCode
            });

            HBusinessReportPeriod = tBusiness1;
            // This year's period is computed and blanked before last year's query is sent, so if
            // the second call throws, HBusinessReportPeriod is already updated while
            // HBusinessReportPeriodLastYear keeps its earlier value.
            ComputeByperiodItems(HBusinessReportPeriod);
            HBusinessReportPeriod.GuestAccount = null;//住客合计不进行添加
            HBusinessReportPeriod.ThSumBusiness._stage_old_balance = null;
            HSumBusinessReports tLastYearBus = ServiceConnect.HotelConnect.QuerySumBusinessReport(new THBusiness
            {
                _business_start_datetime = datebegin,
                _business_end_datetime = dateend,
                _hotel_code = CommonEnums.ReportHotelCode
            });
            HBusinessReportPeriodLastYear = tLastYearBus;
            ComputeByperiodItems(HBusinessReportPeriodLastYear);
            HBusinessReportPeriodLastYear.GuestAccount = null;//住客合计不进行添加
            HBusinessReportPeriodLastYear.ThSumBusiness._stage_old_balance = null;
        }

        /// <summary>
        /// 计算日报报表显示项
        /// </summary>
        /// <param name="hBusinessRept"></param>
        public void ComputeBydayItems(HBusinessReports hBusinessRept)
        {
            #region 计算客房收入项

            // Fills a day record's display items in place, in an order where later items read
            // earlier ones: RoomRevenue feeds Revenues and AveragePrice, RoomSalesNum feeds both
            // occupancies and AveragePrice, and OccupancyOfSum with AveragePrice gives
            // AverageRevenue.
            hBusinessRept.RoomRevenue = hBusinessRept.TuBusiness._full_room_fee + hBusinessRept.TuBusiness._half_room_fee + hBusinessRept.TuBusiness._hour_room_fee + hBusinessRept.TuBusiness._discount_room_fee + hBusinessRept.TuBusiness._extra_room_fee;

            #endregion

            #region 客户水吧

            // GuestRoomBar is only shown; Revenues below adds the minibar and bathroom fees again
            // directly instead of reading this value.
            hBusinessRept.GuestRoomBar = hBusinessRept.TuBusiness._minbar_fee + hBusinessRept.TuBusiness._bathroom_fee;

            #endregion

            #region 前台收款

            // Every payment channel is added except _third_consume, which is subtracted; + and -
            // share a rank and bind left to right, so only that one term is negated, e.g. 5000
            // cash + 3000 card − 500 + 1000 Alipay = 8500.
            hBusinessRept.FrontGathering = hBusinessRept.TuBusiness._stage_cash + hBusinessRept.TuBusiness._stage_card + hBusinessRept.TuBusiness._stage_cheque + hBusinessRept.TuBusiness._stage_member_card + hBusinessRept.TuBusiness._stage_ledge + hBusinessRept.TuBusiness._stage_free + hBusinessRept.TuBusiness._stage_voucher + hBusinessRept.TuBusiness._stage_others - hBusinessRept.TuBusiness._third_consume + hBusinessRept.TuBusiness._ali_pay + hBusinessRept.TuBusiness._wechat_pay;

            #endregion

            #region 收入合计

            // Only _rich_fee is coalesced to 0; if the other terms are nullable, a null among them
            // makes Revenues null, which the guest-account step below then reads as 0.
            hBusinessRept.Revenues = hBusinessRept.RoomRevenue + hBusinessRept.TuBusiness._minbar_fee + hBusinessRept.TuBusiness._bathroom_fee + hBusinessRept.TuBusiness._catering_fee + hBusinessRept.TuBusiness._damages_fee + hBusinessRept.TuBusiness._meeting_fee + hBusinessRept.TuBusiness._tel_fee + hBusinessRept.TuBusiness._others_fee + (hBusinessRept.TuBusiness._rich_fee ?? 0);

            #endregion

            #region 住客户合计 //作为总体合计，进行add计算方式
            // The guest balance is what was collected minus what was earned, e.g. FrontGathering
            // 12000 and Revenues 10500 give 1500; GuestAccount then adds the carried-in old
            // balance, so 3000 more makes 4500.
            hBusinessRept.GuestAccountCurr = (hBusinessRept.FrontGathering ?? 0) - (hBusinessRept.Revenues ?? 0);
            hBusinessRept.GuestAccount = hBusinessRept.GuestAccountCurr + (hBusinessRept.TuBusiness._stage_old_balance ?? 0);
            #endregion
            #region 会员卡
            // MembershipValue adds five member top-up channels; card spending at the desk is
            // reported apart as MemberPrepaidConsumption, the same _stage_member_card value
            // already counted inside FrontGathering.
            hBusinessRept.MembershipValue = hBusinessRept.TuBusiness._member_cash + hBusinessRept.TuBusiness._member_card + hBusinessRept.TuBusiness._member_present + hBusinessRept.TuBusiness._member_ali + hBusinessRept.TuBusiness._member_wxin;
            hBusinessRept.MemberPrepaidConsumption = hBusinessRept.TuBusiness._stage_member_card;
            #endregion

            #region 协议单位及市场代理
            // Advances from agreement units and agents add card, cash, cheque, Alipay and WeChat;
            // transferred receivables and recovered receivables are totalled separately, the
            // latter with its three optional channels read as 0 when missing.
            hBusinessRept.UnitMediAdvances = hBusinessRept.TuBusiness._unit_medi_card + hBusinessRept.TuBusiness._unit_medi_cash + hBusinessRept.TuBusiness._unit_medi_cheque + hBusinessRept.TuBusiness._unit_medi_ali + hBusinessRept.TuBusiness._unit_medi_wxin;
            hBusinessRept.TurnReceivable = hBusinessRept.TuBusiness._turn_receivables_unit + hBusinessRept.TuBusiness._turn_receivables_medi;
            hBusinessRept.ReceivableRecovery = hBusinessRept.TuBusiness._receivable_recovery_cash + hBusinessRept.TuBusiness._receivable_recovery_card + hBusinessRept.TuBusiness._receivable_recovery_cheque + (hBusinessRept.TuBusiness._receivable_recovery_wechat_pay ?? 0) + (hBusinessRept.TuBusiness._receivable_recovery_ali_pay ?? 0) + (hBusinessRept.TuBusiness._receivable_recovery_zdy ?? 0);
            #endregion
            #region 售房数
            // Rooms sold are private plus team counts, held as float so the divisions below keep
            // fractions, e.g. 40 + 5 = 45.
            hBusinessRept.RoomSalesNum = (float)(hBusinessRept.TuBusiness._private_room_total + hBusinessRept.TuBusiness._team_room_total);
            #endregion
            #region 房间出租率
            #region  整体房间出租率
            // Occupancy is rooms sold over all rooms as a percentage rounded to two places, e.g.
            // 45 of 60 gives 75; a missing or zero total yields 0 instead of dividing. The
            // quotient is taken in float and widened to double, so 1 of 3 gives 33.33.
            hBusinessRept.OccupancyOfSum = hBusinessRept.TuBusiness._all_room_total.GetValueOrDefault() != 0 ? (float)Math.Round(Convert.ToDouble(hBusinessRept.RoomSalesNum.GetValueOrDefault() / (float)hBusinessRept.TuBusiness._all_room_total.GetValueOrDefault()) * 100, 2) : 0;
            #endregion
            #region  可用房间出用率
            // Same ratio over available rooms, e.g. 45 sold of 50 available gives 90; it is shown
            // but AverageRevenue below does not use it.
            hBusinessRept.OccupancyOfAvailable = hBusinessRept.TuBusiness._available_room_total.GetValueOrDefault() != 0 ? (float)Math.Round(Convert.ToDouble(hBusinessRept.RoomSalesNum.GetValueOrDefault() / (float)hBusinessRept.TuBusiness._available_room_total.GetValueOrDefault()) * 100, 2) : 0;
            #endregion
            #endregion
            #region 平均房价计算
            // The null-or-zero check keeps the division below from running when no rooms were
            // sold, leaving an average price of 0.
            if (hBusinessRept.RoomSalesNum == 0 || hBusinessRept.RoomSalesNum == null)//防止除0错误
            {
                hBusinessRept.AveragePrice = 0;
            }
            else
            {
                // Revenue per sold room, e.g. 9000 over 45 rooms gives 200.00; if RoomRevenue is
                // null the quotient is null and Convert.ToDecimal turns it into 0.
                decimal AveragePrice =Convert.ToDecimal( hBusinessRept.RoomRevenue / (decimal)(float)hBusinessRept.RoomSalesNum);
                hBusinessRept.AveragePrice = Math.Round(AveragePrice, 2);
            }
            #endregion
            #region 平均房费计算
            // Occupancy over all rooms times average price, e.g. 75% of 200 gives 150.00;
            // OccupancyOfSum was given a number on both branches above, so its cast here never
            // meets null.
            hBusinessRept.AverageRevenue = Math.Round(Convert.ToDecimal((decimal)(float)hBusinessRept.OccupancyOfSum / (decimal)100.00 * hBusinessRept.AveragePrice), 2);
            #endregion
        }

        /// <summary>
        ///计算月报表的显示项
        /// </summary>
        /// <param name="hBusinessRept"></param>
        /// <returns></returns>
        public static HSumBusinessReports ComputeByMonthItems(HSumBusinessReports hBusinessRept)
        {
            #region 计算客房收入项

            // Applies the day formulas to a summed ThSumBusiness record and returns the same
            // instance it changed; being static it sets no property of this class, so callers keep
            // the reference themselves.
            hBusinessRept.RoomRevenue = hBusinessRept.ThSumBusiness._full_room_fee + hBusinessRept.ThSumBusiness._half_room_fee + hBusinessRept.ThSumBusiness._hour_room_fee + hBusinessRept.ThSumBusiness._discount_room_fee + hBusinessRept.ThSumBusiness._extra_room_fee;

            #endregion

            #region 客户水吧

            hBusinessRept.GuestRoomBar = hBusinessRept.ThSumBusiness._minbar_fee + hBusinessRept.ThSumBusiness._bathroom_fee;

            #endregion

            #region 前台收款

            // Over a month the same channel sum applies, e.g. 150000 across stage channels minus
            // 6000 third-party consumption gives 144000.
            hBusinessRept.FrontGathering = hBusinessRept.ThSumBusiness._stage_cash + hBusinessRept.ThSumBusiness._stage_card + hBusinessRept.ThSumBusiness._stage_cheque + hBusinessRept.ThSumBusiness._stage_member_card + hBusinessRept.ThSumBusiness._stage_ledge + hBusinessRept.ThSumBusiness._stage_free + hBusinessRept.ThSumBusiness._stage_voucher + hBusinessRept.ThSumBusiness._stage_others - hBusinessRept.ThSumBusiness._third_consume + hBusinessRept.ThSumBusiness._ali_pay + hBusinessRept.ThSumBusiness._wechat_pay;

            #endregion

            #region 收入合计

            hBusinessRept.Revenues = hBusinessRept.RoomRevenue + hBusinessRept.ThSumBusiness._minbar_fee + hBusinessRept.ThSumBusiness._bathroom_fee + hBusinessRept.ThSumBusiness._catering_fee + hBusinessRept.ThSumBusiness._damages_fee + hBusinessRept.ThSumBusiness._meeting_fee + hBusinessRept.ThSumBusiness._tel_fee + hBusinessRept.ThSumBusiness._others_fee + (hBusinessRept.ThSumBusiness._rich_fee ?? 0);

            #endregion

            #region 住客户合计 //作为总体合计，进行add计算方式
            // The monthly guest balance follows the daily rule; Refsher nulls GuestAccount and the
            // old balance afterwards, so only GuestAccountCurr remains for display.
            hBusinessRept.GuestAccountCurr = (hBusinessRept.FrontGathering ?? 0) - (hBusinessRept.Revenues ?? 0);
            hBusinessRept.GuestAccount = hBusinessRept.GuestAccountCurr + (hBusinessRept.ThSumBusiness._stage_old_balance ?? 0);
            #endregion
            #region 会员卡
            // This month version sums five member channels, while ComputeByyearItems also adds
            // _member_others, so month and year member totals can differ for the same data.
            hBusinessRept.MembershipValue = hBusinessRept.ThSumBusiness._member_cash + hBusinessRept.ThSumBusiness._member_card + hBusinessRept.ThSumBusiness._member_present + hBusinessRept.ThSumBusiness._member_ali + hBusinessRept.ThSumBusiness._member_wxin;
            hBusinessRept.MemberPrepaidConsumption = hBusinessRept.ThSumBusiness._stage_member_card;

            #endregion

            #region 协议单位及市场代理
            hBusinessRept.UnitMediAdvances = hBusinessRept.ThSumBusiness._unit_medi_card + hBusinessRept.ThSumBusiness._unit_medi_cash + hBusinessRept.ThSumBusiness._unit_medi_cheque + hBusinessRept.ThSumBusiness._unit_medi_ali + hBusinessRept.ThSumBusiness._unit_medi_wxin;
            hBusinessRept.TurnReceivable = hBusinessRept.ThSumBusiness._turn_receivables_unit + hBusinessRept.ThSumBusiness._turn_receivables_medi;

            hBusinessRept.ReceivableRecovery = hBusinessRept.ThSumBusiness._receivable_recovery_cash + hBusinessRept.ThSumBusiness._receivable_recovery_card + hBusinessRept.ThSumBusiness._receivable_recovery_cheque + (hBusinessRept.ThSumBusiness._receivable_recovery_wechat_pay ?? 0) + (hBusinessRept.ThSumBusiness._receivable_recovery_ali_pay ?? 0) + (hBusinessRept.ThSumBusiness._receivable_recovery_zdy ?? 0);

            #endregion
            #region 售房数
            // Summed room counts for the range, e.g. 1200 private plus 150 team gives 1350.
            hBusinessRept.RoomSalesNum = (float)(hBusinessRept.ThSumBusiness._private_room_total + hBusinessRept.ThSumBusiness._team_room_total);
            #endregion
            #region 房间出租率
            #region  整体房间出租率
            // Here the ratio is taken in decimal and rounded before being narrowed to float, e.g.
            // 1350 of 1800 gives 75.00; a zero or missing total gives 0.
            hBusinessRept.OccupancyOfSum = (float)(hBusinessRept.ThSumBusiness._all_room_total.GetValueOrDefault() != 0 ? Math.Round(Convert.ToDecimal((decimal)hBusinessRept.RoomSalesNum.GetValueOrDefault() / hBusinessRept.ThSumBusiness._all_room_total.GetValueOrDefault()) * 100, 2) : 0);
            #endregion
            #region  可用房间出用率
            // e.g. 1350 sold of 1500 available gives 90.00.
            hBusinessRept.OccupancyOfAvailable = (float)(hBusinessRept.ThSumBusiness._available_room_total.GetValueOrDefault() != 0 ? Math.Round(Convert.ToDecimal((decimal)hBusinessRept.RoomSalesNum.GetValueOrDefault() / hBusinessRept.ThSumBusiness._available_room_total.GetValueOrDefault()) * 100, 2) : 0);
            #endregion
            #endregion
            #region 平均房价计算
            // Same guard as the day version: no rooms sold means an average price of 0.
            if (hBusinessRept.RoomSalesNum == 0 || hBusinessRept.RoomSalesNum == null)//防止除0错误
            {
                hBusinessRept.AveragePrice = 0;
            }
            else
            {
                // e.g. 270000 room revenue over 1350 rooms gives 200.00.
                decimal AveragePrice = Convert.ToDecimal(hBusinessRept.RoomRevenue / (decimal)(float)hBusinessRept.RoomSalesNum);
                hBusinessRept.AveragePrice = Math.Round(AveragePrice, 2);
            }
            #endregion
            #region 平均房费计算
            // e.g. 75.00 occupancy and a 200.00 average price give 150.00.
            hBusinessRept.AverageRevenue = Math.Round(Convert.ToDecimal((decimal)(float)hBusinessRept.OccupancyOfSum / (decimal)100.00 * hBusinessRept.AveragePrice), 2);
            #endregion
            // The caller already sees every change through the reference it passed in; the return
            // value is the same object.
            return hBusinessRept;
        }

        /// <summary>
        ///计算年报表的显示项
        /// </summary>
        /// <param name="hBusinessRept"></param>
        /// <returns></returns>
        public HSumBusinessReports ComputeByyearItems(HSumBusinessReports hBusinessRept)
        {
            #region 计算客房收入项

            // Same derivation as the month version but as an instance method, used by the year
            // query for each month and for last year's full-year sum; Refsher ignores the returned
            // reference, which is the argument.
            hBusinessRept.RoomRevenue = hBusinessRept.ThSumBusiness._full_room_fee + hBusinessRept.ThSumBusiness._half_room_fee + hBusinessRept.ThSumBusiness._hour_room_fee + hBusinessRept.ThSumBusiness._discount_room_fee + hBusinessRept.ThSumBusiness._extra_room_fee;

            #endregion

            #region 客户水吧

            hBusinessRept.GuestRoomBar = hBusinessRept.ThSumBusiness._minbar_fee + hBusinessRept.ThSumBusiness._bathroom_fee;

            #endregion

            #region 前台收款

            hBusinessRept.FrontGathering = hBusinessRept.ThSumBusiness._stage_cash + hBusinessRept.ThSumBusiness._stage_card + hBusinessRept.ThSumBusiness._stage_cheque + hBusinessRept.ThSumBusiness._stage_member_card + hBusinessRept.ThSumBusiness._stage_ledge + hBusinessRept.ThSumBusiness._stage_free + hBusinessRept.ThSumBusiness._stage_voucher + hBusinessRept.ThSumBusiness._stage_others - hBusinessRept.ThSumBusiness._third_consume + hBusinessRept.ThSumBusiness._ali_pay + hBusinessRept.ThSumBusiness._wechat_pay;

            #endregion

            #region 收入合计

            hBusinessRept.Revenues = hBusinessRept.RoomRevenue + hBusinessRept.ThSumBusiness._minbar_fee + hBusinessRept.ThSumBusiness._bathroom_fee + hBusinessRept.ThSumBusiness._catering_fee + hBusinessRept.ThSumBusiness._damages_fee + hBusinessRept.ThSumBusiness._meeting_fee + hBusinessRept.ThSumBusiness._tel_fee + hBusinessRept.ThSumBusiness._others_fee + (hBusinessRept.ThSumBusiness._rich_fee ?? 0);

            #endregion

            #region 住客户合计 //作为总体合计，进行add计算方式
            // e.g. 1,800,000 collected against 1,750,000 earned leaves 50,000 before the old
            // balance is added.
            hBusinessRept.GuestAccountCurr = (hBusinessRept.FrontGathering ?? 0) - (hBusinessRept.Revenues ?? 0);
            hBusinessRept.GuestAccount = hBusinessRept.GuestAccountCurr + (hBusinessRept.ThSumBusiness._stage_old_balance ?? 0);
            #endregion
            #region 会员卡
            // Member value here sums cash, card, present, Alipay, WeChat and others.
            hBusinessRept.MembershipValue = hBusinessRept.ThSumBusiness._member_cash + hBusinessRept.ThSumBusiness._member_card + hBusinessRept.ThSumBusiness._member_present + hBusinessRept.ThSumBusiness._member_ali + hBusinessRept.ThSumBusiness._member_wxin + hBusinessRept.ThSumBusiness._member_others;
            hBusinessRept.MemberPrepaidConsumption = hBusinessRept.ThSumBusiness._stage_member_card;

            #endregion

            #region 协议单位及市场代理
            hBusinessRept.UnitMediAdvances = hBusinessRept.ThSumBusiness._unit_medi_card + hBusinessRept.ThSumBusiness._unit_medi_cash + hBusinessRept.ThSumBusiness._unit_medi_cheque + hBusinessRept.ThSumBusiness._unit_medi_ali + hBusinessRept.ThSumBusiness._unit_medi_wxin;
            hBusinessRept.TurnReceivable = hBusinessRept.ThSumBusiness._turn_receivables_unit + hBusinessRept.ThSumBusiness._turn_receivables_medi;

            hBusinessRept.ReceivableRecovery = hBusinessRept.ThSumBusiness._receivable_recovery_cash + hBusinessRept.ThSumBusiness._receivable_recovery_card + hBusinessRept.ThSumBusiness._receivable_recovery_cheque + (hBusinessRept.ThSumBusiness._receivable_recovery_wechat_pay ?? 0) + (hBusinessRept.ThSumBusiness._receivable_recovery_ali_pay ?? 0) + (hBusinessRept.ThSumBusiness._receivable_recovery_zdy ?? 0);

            #endregion
            #region 售房数
            // For a full year, e.g. 14500 private plus 1500 team gives 16000.
            hBusinessRept.RoomSalesNum = (float)(hBusinessRept.ThSumBusiness._private_room_total + hBusinessRept.ThSumBusiness._team_room_total);
            #endregion
            #region 房间出租率
            #region  整体房间出租率
            // e.g. 16000 rooms sold against an all-room total of 21900 gives 73.06; a zero or
            // missing total gives 0.
            hBusinessRept.OccupancyOfSum = (float)(hBusinessRept.ThSumBusiness._all_room_total.GetValueOrDefault() != 0 ? Math.Round(Convert.ToDecimal((decimal)hBusinessRept.RoomSalesNum.GetValueOrDefault() / hBusinessRept.ThSumBusiness._all_room_total.GetValueOrDefault()) * 100, 2) : 0);
            #endregion
            #region  可用房间出用率
            // The float cast sits inside the true branch rather than around the whole conditional,
            // which gives the same value; 0 is the result when no available total is reported.
            hBusinessRept.OccupancyOfAvailable = (hBusinessRept.ThSumBusiness._available_room_total.GetValueOrDefault() != 0 ? (float)Math.Round(Convert.ToDecimal((decimal)hBusinessRept.RoomSalesNum.GetValueOrDefault() / hBusinessRept.ThSumBusiness._available_room_total.GetValueOrDefault()) * 100, 2) : 0);
            #endregion
            #endregion
            #region 平均房价计算
            if (hBusinessRept.RoomSalesNum == 0 || hBusinessRept.RoomSalesNum == null)//防止除0错误
            {
                hBusinessRept.AveragePrice = 0;
            }
            else
            {
                // e.g. 3,200,000 room revenue over 16000 rooms gives 200.00.
                decimal AveragePrice = Convert.ToDecimal(hBusinessRept.RoomRevenue / (decimal)(float)hBusinessRept.RoomSalesNum);
                hBusinessRept.AveragePrice = Math.Round(AveragePrice, 2);
            }
            #endregion
            #region 平均房费计算
            // e.g. 73.06 occupancy times 200.00 divided by 100 gives 146.12.
            hBusinessRept.AverageRevenue = Math.Round(Convert.ToDecimal((decimal)(float)hBusinessRept.OccupancyOfSum / (decimal)100.00 * hBusinessRept.AveragePrice), 2);
            #endregion

            return hBusinessRept;
        }
        /// <summary>
        ///计算时间段的显示项
        /// </summary>
        /// <param name="hBusinessRept"></param>
        public void ComputeByperiodItems(HSumBusinessReports hBusinessRept)
        {
            #region 计算客房收入项

            // Period version of the same derivation, returning nothing; RefsherPeriod calls it on
            // the current and last-year range results, so a range of any length goes through these
            // summed-record formulas.
            hBusinessRept.RoomRevenue = hBusinessRept.ThSumBusiness._full_room_fee + hBusinessRept.ThSumBusiness._half_room_fee + hBusinessRept.ThSumBusiness._hour_room_fee + hBusinessRept.ThSumBusiness._discount_room_fee + hBusinessRept.ThSumBusiness._extra_room_fee;

            #endregion

            #region 客户水吧

            hBusinessRept.GuestRoomBar = hBusinessRept.ThSumBusiness._minbar_fee + hBusinessRept.ThSumBusiness._bathroom_fee;

            #endregion

            #region 前台收款

            // e.g. for a ten-day range, 40000 across stage channels minus 2000 third-party
            // consumption gives 38000.
            hBusinessRept.FrontGathering = hBusinessRept.ThSumBusiness._stage_cash + hBusinessRept.ThSumBusiness._stage_card + hBusinessRept.ThSumBusiness._stage_cheque + hBusinessRept.ThSumBusiness._stage_member_card + hBusinessRept.ThSumBusiness._stage_ledge + hBusinessRept.ThSumBusiness._stage_free + hBusinessRept.ThSumBusiness._stage_voucher + hBusinessRept.ThSumBusiness._stage_others - hBusinessRept.ThSumBusiness._third_consume + hBusinessRept.ThSumBusiness._ali_pay + hBusinessRept.ThSumBusiness._wechat_pay;

            #endregion

            #region 收入合计

            hBusinessRept.Revenues = hBusinessRept.RoomRevenue + hBusinessRept.ThSumBusiness._minbar_fee + hBusinessRept.ThSumBusiness._bathroom_fee + hBusinessRept.ThSumBusiness._catering_fee + hBusinessRept.ThSumBusiness._damages_fee + hBusinessRept.ThSumBusiness._meeting_fee + hBusinessRept.ThSumBusiness._tel_fee + hBusinessRept.ThSumBusiness._others_fee + (hBusinessRept.ThSumBusiness._rich_fee ?? 0);

            #endregion

            #region 住客户合计 //作为总体合计，进行add计算方式
            // e.g. 38000 collected against 42000 earned gives −2000, so the balance turns negative
            // when revenue exceeds collections.
            hBusinessRept.GuestAccountCurr = (hBusinessRept.FrontGathering ?? 0) - (hBusinessRept.Revenues ?? 0);
            hBusinessRept.GuestAccount = hBusinessRept.GuestAccountCurr + (hBusinessRept.ThSumBusiness._stage_old_balance ?? 0);
            #endregion
            #region 会员卡
            // Five member channels, as in the month version, without _member_others.
            hBusinessRept.MembershipValue = hBusinessRept.ThSumBusiness._member_cash + hBusinessRept.ThSumBusiness._member_card + hBusinessRept.ThSumBusiness._member_present + hBusinessRept.ThSumBusiness._member_ali + hBusinessRept.ThSumBusiness._member_wxin;
            hBusinessRept.MemberPrepaidConsumption = hBusinessRept.ThSumBusiness._stage_member_card;


            #endregion

            #region 协议单位及市场代理
            hBusinessRept.UnitMediAdvances = hBusinessRept.ThSumBusiness._unit_medi_card + hBusinessRept.ThSumBusiness._unit_medi_cash + hBusinessRept.ThSumBusiness._unit_medi_cheque + hBusinessRept.ThSumBusiness._unit_medi_ali + hBusinessRept.ThSumBusiness._unit_medi_wxin;
            hBusinessRept.TurnReceivable = hBusinessRept.ThSumBusiness._turn_receivables_unit + hBusinessRept.ThSumBusiness._turn_receivables_medi;

            // Cash, card and cheque recoveries are added as they are; the WeChat, Alipay and
            // _receivable_recovery_zdy terms count as 0 when missing.
            hBusinessRept.ReceivableRecovery = hBusinessRept.ThSumBusiness._receivable_recovery_cash + hBusinessRept.ThSumBusiness._receivable_recovery_card + hBusinessRept.ThSumBusiness._receivable_recovery_cheque + (hBusinessRept.ThSumBusiness._receivable_recovery_wechat_pay ?? 0) + (hBusinessRept.ThSumBusiness._receivable_recovery_ali_pay ?? 0) + (hBusinessRept.ThSumBusiness._receivable_recovery_zdy ?? 0);

            #endregion
            #region 售房数
            hBusinessRept.RoomSalesNum = (float)(hBusinessRept.ThSumBusiness._private_room_total + hBusinessRept.ThSumBusiness._team_room_total);
            #endregion
            #region 房间出租率
            #region  整体房间出租率
            // e.g. 300 rooms sold against an all-room total of 400 gives 75.00.
            hBusinessRept.OccupancyOfSum = (float)(hBusinessRept.ThSumBusiness._all_room_total.GetValueOrDefault() != 0 ? Math.Round(Convert.ToDecimal((decimal)hBusinessRept.RoomSalesNum.GetValueOrDefault() / hBusinessRept.ThSumBusiness._all_room_total.GetValueOrDefault()) * 100, 2) : 0);
            #endregion
            #region  可用房间出用率
            hBusinessRept.OccupancyOfAvailable = (float)(hBusinessRept.ThSumBusiness._available_room_total.GetValueOrDefault() != 0 ? Math.Round(Convert.ToDecimal((decimal)hBusinessRept.RoomSalesNum.GetValueOrDefault() / hBusinessRept.ThSumBusiness._available_room_total.GetValueOrDefault()) * 100, 2) : 0);
            #endregion
            #endregion
            #region 平均房价计算
            // With no rooms sold in the range, the average price stays 0 and so does the average
            // revenue below.
            if (hBusinessRept.RoomSalesNum == 0 || hBusinessRept.RoomSalesNum == null)//防止除0错误
            {
                hBusinessRept.AveragePrice = 0;
            }
            else
            {
                // e.g. 60000 room revenue over 300 rooms gives 200.00.
                decimal AveragePrice = Convert.ToDecimal(hBusinessRept.RoomRevenue / (decimal)(float)hBusinessRept.RoomSalesNum);
                hBusinessRept.AveragePrice = Math.Round(AveragePrice, 2);
            }
            #endregion
            #region 平均房费计算
            // e.g. 75.00% of a 200.00 average price gives 150.00.
            hBusinessRept.AverageRevenue = Math.Round(Convert.ToDecimal((decimal)(float)hBusinessRept.OccupancyOfSum / (decimal)100.00 * hBusinessRept.AveragePrice), 2);
            #endregion
        }
    }
}
