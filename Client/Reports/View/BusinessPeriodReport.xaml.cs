/*
 * Shows hotel business totals for a chosen date range next to the same period a year earlier, lets
 * the user drill into detail sub-reports from hyperlinks, and exports the main report to Excel.
 * The constructor opens the main report definition, subscribes OnLocateDataSource, looks up the
 * hotel name and calls Init, which sets the date pickers and loads the report. When the viewer
 * asks for data, load_data reads the pickers, runs BusinessByCompute and flattens both periods
 * into a single BusinessByRptModels row. A hyperlink click parses the link into a dictionary and
 * fills one of three shared result lists according to the child report name. getDataSource later
 * hands that same list to the child document, so childrenRptName and the lists are state shared
 * between the click handler and the child report's data request.
 */
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Expressions;
using GrapeCity.ActiveReports.Export.Excel.Page;
using GrapeCity.ActiveReports.Rendering.IO;
using Model.HotelService;
using Model.ServiceConnect;
using Reports.ReportCommon;
using Reports.ReportModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using System.Windows.Threading;


namespace Reports.View
{
    /// <summary>
    /// BusinessPeriodReport.xaml 的交互逻辑
    /// </summary>
    public partial class BusinessPeriodReport : UserControl
    {
        /// <summary>
        /// Detail rows for BusinessChildrenRpt and BusinessFFChildrenRpt; cleared and refilled on
        /// every hyperlink click, then returned by getDataSource.
        /// </summary>
        List<Model.HotelModels.Accounts> result = new List<Model.HotelModels.Accounts>();
        /// <summary>
        /// Detail rows for BusinessUnitChildrenRpt, filled the same way as result.
        /// </summary>
        List<CustomerManagement.Bussiness.AClearingModel> unitResult = new List<CustomerManagement.Bussiness.AClearingModel>();
        /// <summary>
        /// Detail rows for BusinessUnitYSKChildrenRpt, filled the same way as result.
        /// </summary>
        List<CommChildReport> yskResult = new List<CommChildReport>();
        /// <summary>
        /// The main and child report paths are built by appending a file name to this folder path,
        /// so every .rdlx must sit directly in it.
        /// </summary>
        private string CurrentFileLocation = AppDomain.CurrentDomain.BaseDirectory + @"Reports\AR\";
        /// <summary>
        /// The document shown in the viewer and rendered by the export; its data always comes from
        /// OnLocateDataSource.
        /// </summary>
        private PageDocument document;
        private PageReport report;
        /// <summary>
        /// Looked up once at construction and passed to the report as its first parameter.
        /// </summary>
        private string hotelName = string.Empty;
        /// <summary>
        /// Name of the child report opened by the last hyperlink; getDataSource branches on it, so
        /// it must be set before the child document requests data.
        /// </summary>
        string childrenRptName = string.Empty;
        public BusinessPeriodReport()
        {
            InitializeComponent();
            // The period report uses the BusinessDayRpt.rdlx layout, and its rows are supplied
            // through the LocateDataSource event.
            report = new PageReport(new System.IO.FileInfo(CurrentFileLocation + "BusinessDayRpt.rdlx"));
            document = new PageDocument(report);
            // Subscribed before Init, because Init loads the document and the viewer then raises
            // LocateDataSource.
            document.LocateDataSource += OnLocateDataSource;
            // First() needs at least one matching hotel; if the search returns none, construction
            // throws InvalidOperationException.
            hotelName = HotelConnect.SearchHHotel(new THHotel() { _hotel_code = Common.CommonEnums.ReportHotelCode }).First()._name;
            // Runs last because it loads the document built above.
            Init();
        }

        /// <summary>
        /// Reloads the report, so load_data picks up whatever dates are in the pickers at that
        /// moment.
        /// </summary>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            Load_Reprot();
        }

        private void Load_Reprot()
        {
            // Parameters are addressed by position, so the .rdlx must declare the hotel-name
            // parameter first and the title parameter second.
            report.Report.ReportParameters[0].DefaultValue.Values.Add(hotelName);
            report.Report.ReportParameters[1].DefaultValue.Values.Add("时间段");
            // Loading makes the viewer request data, which goes through OnLocateDataSource into
            // load_data.
            ReportViewer.LoadDocument(document);
        }

        private void OnLocateDataSource(object sender, LocateDataSourceEventArgs args)
        {
            // The main report's data is always a one-element list of BusinessByRptModels.
            args.Data = load_data();
        }

        private object load_data()
        {

            // Defaults used when a picker has no selection: midnight yesterday through midnight
            // today.
            DateTime startDate = System.DateTime.Now.Date.AddDays(-1);
            DateTime endDate = System.DateTime.Now.Date;

            //从控件取值
            BeginDate.Dispatcher.Invoke(new Action(() =>
            {
                if (BeginDate.SelectedDate != null) { startDate = BeginDate.SelectedDate.Value; }
            }));
            EndDate.Dispatcher.Invoke(new Action(() =>
            {
                if (EndDate.SelectedDate != null) { endDate = EndDate.SelectedDate.Value; }
            }));
            List<BusinessByRptModels> reoiotList = new List<BusinessByRptModels>();
            // One row carries both periods: the Old* properties hold last year's figures and the
            // unprefixed ones the current period.
            BusinessByRptModels reModel = new BusinessByRptModels();
            reModel.TableTitle = "当前时间段发生";
            BusinessByCompute compute = new BusinessByCompute();
            // Afterwards the two period results are read separately; either may be null, and then
            // its group of properties keeps the model's defaults.
            compute.RefsherPeriod(startDate, endDate);
            if (compute.HBusinessReportPeriodLastYear != null)
            {
                // This local report shadows the PageReport field of the same name inside this
                // block.
                Model.HotelModels.HSumBusinessReports report = compute.HBusinessReportPeriodLastYear;

                // Convert.ToDecimal turns a null value into 0, so a missing total shows as zero
                // rather than failing.
                reModel.OldBusinissHandin = Convert.ToDecimal(report.Revenues);
                // The same RoomRevenue value is copied again into OldRoomChargeIncome further
                // down.
                reModel.OldRoomRecharge = Convert.ToDecimal(report.RoomRevenue);//客房消费
                reModel.OldRoomAllRecharge = Convert.ToDecimal(report.ThSumBusiness._full_room_fee);
                reModel.OldRoomHalfRecharge = Convert.ToDecimal(report.ThSumBusiness._half_room_fee);
                reModel.OldHourRoom = Convert.ToDecimal(report.ThSumBusiness._hour_room_fee);
                reModel.OldRentDiscount = Convert.ToDecimal(report.ThSumBusiness._discount_room_fee);
                reModel.OldExtraBedFee = Convert.ToDecimal(report.ThSumBusiness._extra_room_fee);
                reModel.OldRoomBar = Convert.ToDecimal(report.GuestRoomBar);
                reModel.OldMiniBar = Convert.ToDecimal(report.ThSumBusiness._minbar_fee);
                reModel.OldCateringfee = Convert.ToDecimal(report.ThSumBusiness._catering_fee);
                reModel.OldBathroomItem = Convert.ToDecimal(report.ThSumBusiness._bathroom_fee);
                reModel.OldCompensation = Convert.ToDecimal(report.ThSumBusiness._damages_fee);
                reModel.OldMeeting = Convert.ToDecimal(report.ThSumBusiness._meeting_fee);
                reModel.OldPhone = Convert.ToDecimal(report.ThSumBusiness._tel_fee);
                reModel.OldOthera = Convert.ToDecimal(report.ThSumBusiness._others_fee);

                //值
                reModel.OldGuestAccount = Convert.ToDecimal(report.FrontGathering);
                reModel.OldCash = Convert.ToDecimal(report.ThSumBusiness._stage_cash);
                reModel.OldBankCard = Convert.ToDecimal(report.ThSumBusiness._stage_card);
                reModel.OldCheck = Convert.ToDecimal(report.ThSumBusiness._stage_cheque);
                reModel.OldMemberCard = Convert.ToDecimal(report.ThSumBusiness._stage_member_card);
                reModel.OldBill = Convert.ToDecimal(report.ThSumBusiness._stage_ledge);
                reModel.OldFreeOrder = Convert.ToDecimal(report.ThSumBusiness._stage_free);
                reModel.OldVoucher = Convert.ToDecimal(report.ThSumBusiness._stage_voucher);
                reModel.OldOtherb = Convert.ToDecimal(report.ThSumBusiness._stage_others);
                reModel.OldThirdPartyCollection = Convert.ToDecimal(report.ThSumBusiness._third_consume);  //第三方清帐
                reModel.OldReceptionBanlance = Convert.ToDecimal(report.GuestAccount);
                reModel.OldCurrentPeriod = Convert.ToDecimal(report.GuestAccountCurr);
                reModel.OldOldBanlance = Convert.ToDecimal(report.ThSumBusiness._stage_old_balance);

                //会员结算
                reModel.OldMemberValue = Convert.ToDecimal(report.MembershipValue);
                reModel.OldCashValue = Convert.ToDecimal(report.ThSumBusiness._member_cash);
                reModel.OldSwipeValue = Convert.ToDecimal(report.ThSumBusiness._member_card);
                reModel.OldQTValue = Convert.ToDecimal(report.ThSumBusiness._member_others);
                reModel.OldAliValue = Convert.ToDecimal(report.ThSumBusiness._member_ali);
                reModel.OldWXinValue = Convert.ToDecimal(report.ThSumBusiness._member_wxin);
                reModel.OldGivingValue = Convert.ToDecimal(report.ThSumBusiness._member_present);
                reModel.OldMemberSavingComsumption = Convert.ToDecimal(report.MemberPrepaidConsumption);
                reModel.OldMemberCardNum = Convert.ToInt32(report.ThSumBusiness._member_count);

                //应收挂账
                reModel.OldUnitAdvanceRecption = Convert.ToDecimal(report.UnitMediAdvances);
                reModel.OldUCash = Convert.ToDecimal(report.ThSumBusiness._unit_medi_cash);
                reModel.OldUBankCard = Convert.ToDecimal(report.ThSumBusiness._unit_medi_card);
                reModel.OldUCheck = Convert.ToDecimal(report.ThSumBusiness._unit_medi_cheque);
                reModel.OldUAli = Convert.ToDecimal(report.ThSumBusiness._unit_medi_ali);
                reModel.OldUWXin = Convert.ToDecimal(report.ThSumBusiness._unit_medi_wxin);

                //转挂账
                reModel.OldTransferReceivable = Convert.ToDecimal(report.TurnReceivable);
                reModel.OldUnitBill = Convert.ToDecimal(report.ThSumBusiness._turn_receivables_unit);
                reModel.OldAgencyBill = Convert.ToDecimal(report.ThSumBusiness._turn_receivables_medi);

                //应收账款回收
                reModel.OldReceivableBack = Convert.ToDecimal(report.ReceivableRecovery);
                reModel.OldRCarsh = Convert.ToDecimal(report.ThSumBusiness._receivable_recovery_cash);
                reModel.OldRBankCard = Convert.ToDecimal(report.ThSumBusiness._receivable_recovery_card);
                // The cheque column also absorbs the WeChat, Alipay and zdy recovery amounts; for
                // example 100 cheque + 50 WeChat + 30 Alipay + 0 zdy gives 180.
                reModel.OldRCheck = Convert.ToDecimal(report.ThSumBusiness._receivable_recovery_cheque) + Convert.ToDecimal(report.ThSumBusiness._receivable_recovery_wechat_pay) + Convert.ToDecimal(report.ThSumBusiness._receivable_recovery_ali_pay) + Convert.ToDecimal(report.ThSumBusiness._receivable_recovery_zdy);

                //间数
                reModel.OldTotalRoom = Convert.ToSingle(report.ThSumBusiness._all_room_total);
                reModel.OldRepairRoom = Convert.ToSingle(report.ThSumBusiness._repair_room_total);
                reModel.OldForSaleRoom = Convert.ToSingle(report.ThSumBusiness._available_room_total);
                reModel.OldSoldRoom = Convert.ToSingle(report.RoomSalesNum);
                reModel.OldFITRoom = Convert.ToSingle(report.ThSumBusiness._private_room_total);
                reModel.OldTeamRoom = Convert.ToSingle(report.ThSumBusiness._team_room_total);

                reModel.OldTRentRate = Convert.ToSingle(report.OccupancyOfSum);  //入住率 OccupancyOfSum
                reModel.OldARentRate = Convert.ToSingle(report.OccupancyOfAvailable);  //出租率 OccupancyOfAvailable

                reModel.OldRoomChargeIncome = Convert.ToDecimal(report.RoomRevenue);  //客房收入
                reModel.OldAveRoomCharge = Convert.ToDecimal(report.AveragePrice); //平均房价
                reModel.OldAverageYield = Convert.ToDecimal(report.AverageRevenue); //平均房费

                // Commission, Alipay and WeChat totals for last year close the block.
                reModel.OldAgencyCommission = Convert.ToDecimal(report.ThSumBusiness._commission);
                reModel.OldAliPay = Convert.ToDecimal(report.ThSumBusiness._ali_pay);
                reModel.OldWeChatPay = Convert.ToDecimal(report.ThSumBusiness._wechat_pay);
            }
            // Only this branch sets StartTime, EndTime and Hotel, so with no current-period result
            // the row has no time range.
            if (compute.HBusinessReportPeriod != null)
            {
                Model.HotelModels.HSumBusinessReports report = compute.HBusinessReportPeriod;

                string receptionEnd = HotelConnect.SearchHSysConstant(new THSysConstant() { _code = "T_HTIME" }).FirstOrDefault()._first_value;

                // Returns exactly two values: index 0 is the start of the range and index 1 is its
                // end.
                var times = GetBeginAndEndBusinessDate(startDate.Date, endDate.Date);

                reModel.StartTime = times[0];
                reModel.EndTime = times[1];

                // A fixed label is used here, not hotelName, which reaches the report only as a
                // parameter.
                reModel.Hotel = "时间段报表";
                // Fields map one-to-one onto the Old* assignments above, so a column added to one
                // block needs the matching line in the other.
                reModel.BusinissHandin = Convert.ToDecimal(report.Revenues);
                reModel.RoomRecharge = Convert.ToDecimal(report.RoomRevenue);//客房消费
                reModel.RoomAllRecharge = Convert.ToDecimal(report.ThSumBusiness._full_room_fee);
                reModel.RoomHalfRecharge = Convert.ToDecimal(report.ThSumBusiness._half_room_fee);
                reModel.HourRoom = Convert.ToDecimal(report.ThSumBusiness._hour_room_fee);
                reModel.RentDiscount = Convert.ToDecimal(report.ThSumBusiness._discount_room_fee);
                reModel.ExtraBedFee = Convert.ToDecimal(report.ThSumBusiness._extra_room_fee);
                reModel.RoomBar = Convert.ToDecimal(report.GuestRoomBar);
                reModel.MiniBar = Convert.ToDecimal(report.ThSumBusiness._minbar_fee);
                reModel.cateringBar = Convert.ToDecimal(report.ThSumBusiness._catering_fee);
                reModel.BathroomItem = Convert.ToDecimal(report.ThSumBusiness._bathroom_fee);
                reModel.Compensation = Convert.ToDecimal(report.ThSumBusiness._damages_fee);
                reModel.Meeting = Convert.ToDecimal(report.ThSumBusiness._meeting_fee);
                reModel.Phone = Convert.ToDecimal(report.ThSumBusiness._tel_fee);
                reModel.Othera = Convert.ToDecimal(report.ThSumBusiness._others_fee);

                //值
                reModel.GuestAccount = Convert.ToDecimal(report.FrontGathering);
                reModel.Cash = Convert.ToDecimal(report.ThSumBusiness._stage_cash);
                reModel.BankCard = Convert.ToDecimal(report.ThSumBusiness._stage_card);
                reModel.Check = Convert.ToDecimal(report.ThSumBusiness._stage_cheque);
                reModel.MemberCard = Convert.ToDecimal(report.ThSumBusiness._stage_member_card);
                reModel.Bill = Convert.ToDecimal(report.ThSumBusiness._stage_ledge);
                reModel.FreeOrder = Convert.ToDecimal(report.ThSumBusiness._stage_free);
                reModel.Voucher = Convert.ToDecimal(report.ThSumBusiness._stage_voucher);
                reModel.Otherb = Convert.ToDecimal(report.ThSumBusiness._stage_others);
                reModel.ThirdPartyCollection = Convert.ToDecimal(report.ThSumBusiness._third_consume);  //第三方清帐
                reModel.ReceptionBanlance = Convert.ToDecimal(report.GuestAccount);
                reModel.CurrentPeriod = Convert.ToDecimal(report.GuestAccountCurr);
                reModel.OldBanlance = Convert.ToDecimal(report.ThSumBusiness._stage_old_balance);

                //会员结算
                reModel.MemberValue = Convert.ToDecimal(report.MembershipValue);
                reModel.CashValue = Convert.ToDecimal(report.ThSumBusiness._member_cash);
                reModel.SwipeValue = Convert.ToDecimal(report.ThSumBusiness._member_card);
                reModel.AliValue = Convert.ToDecimal(report.ThSumBusiness._member_ali);
                reModel.WXinValue = Convert.ToDecimal(report.ThSumBusiness._member_wxin);
                reModel.GivingValue = Convert.ToDecimal(report.ThSumBusiness._member_present);
                reModel.QTValue = Convert.ToDecimal(report.ThSumBusiness._member_others);
                reModel.MemberSavingComsumption = Convert.ToDecimal(report.MemberPrepaidConsumption);
                reModel.MemberCardNum = Convert.ToInt32(report.ThSumBusiness._member_count);

                //应收挂账
                reModel.UnitAdvanceRecption = Convert.ToDecimal(report.UnitMediAdvances);
                reModel.UCash = Convert.ToDecimal(report.ThSumBusiness._unit_medi_cash);
                reModel.UBankCard = Convert.ToDecimal(report.ThSumBusiness._unit_medi_card);
                reModel.UCheck = Convert.ToDecimal(report.ThSumBusiness._unit_medi_cheque);
                reModel.UAli = Convert.ToDecimal(report.ThSumBusiness._unit_medi_ali);
                reModel.UWXin = Convert.ToDecimal(report.ThSumBusiness._unit_medi_wxin);

                //转挂账
                reModel.TransferReceivable = Convert.ToDecimal(report.TurnReceivable);
                reModel.UnitBill = Convert.ToDecimal(report.ThSumBusiness._turn_receivables_unit);
                reModel.AgencyBill = Convert.ToDecimal(report.ThSumBusiness._turn_receivables_medi);

                //应收账款回收
                reModel.ReceivableBack = Convert.ToDecimal(report.ReceivableRecovery);
                reModel.RCarsh = Convert.ToDecimal(report.ThSumBusiness._receivable_recovery_cash);
                reModel.RBankCard = Convert.ToDecimal(report.ThSumBusiness._receivable_recovery_card);
                // Same four-way sum as OldRCheck: cheque + WeChat + Alipay + zdy recoveries.
                reModel.RCheck = Convert.ToDecimal(report.ThSumBusiness._receivable_recovery_cheque) + Convert.ToDecimal(report.ThSumBusiness._receivable_recovery_wechat_pay) + Convert.ToDecimal(report.ThSumBusiness._receivable_recovery_ali_pay) + Convert.ToDecimal(report.ThSumBusiness._receivable_recovery_zdy);
                // In this block the Alipay and WeChat totals sit with the receivable fields; the
                // column they feed is the same.
                reModel.AliPay = Convert.ToDecimal(report.ThSumBusiness._ali_pay);
                reModel.WeChatPay = Convert.ToDecimal(report.ThSumBusiness._wechat_pay);

                //间数
                reModel.TotalRoom = Convert.ToSingle(report.ThSumBusiness._all_room_total);
                reModel.RepairRoom = Convert.ToSingle(report.ThSumBusiness._repair_room_total);
                reModel.ForSaleRoom = Convert.ToSingle(report.ThSumBusiness._available_room_total);
                reModel.SoldRoom = Convert.ToSingle(report.RoomSalesNum);
                reModel.FITRoom = Convert.ToSingle(report.ThSumBusiness._private_room_total);
                reModel.TeamRoom = Convert.ToSingle(report.ThSumBusiness._team_room_total);

                reModel.TRentRate = Convert.ToSingle(report.OccupancyOfSum);  //入住率 OccupancyOfSum
                reModel.ARentRate = Convert.ToSingle(report.OccupancyOfAvailable);  //出租率 OccupancyOfAvailable

                reModel.RoomChargeIncome = Convert.ToDecimal(report.RoomRevenue);  //客房收入
                reModel.AveRoomCharge = Convert.ToDecimal(report.AveragePrice); //平均房价
                reModel.AverageYield = Convert.ToDecimal(report.AverageRevenue); //平均房费

                reModel.AgencyCommission = Convert.ToDecimal(report.ThSumBusiness._commission);
            }
            // The list always holds exactly one row, even when both period results were null and
            // only TableTitle is set.
            reoiotList.Add(reModel);
            return reoiotList;
        }
        /// <summary>
        /// Turns the picked dates into actual business-day boundaries by looking up business-day
        /// records for the range, with two fallbacks so the result always has two entries.
        /// </summary>
        private List<DateTime> GetBeginAndEndBusinessDate(DateTime startDate, DateTime endDate)
        {
            List<DateTime> list = new List<DateTime>();
            DateTime now = System.DateTime.Now;

            DateTime today = now.Date;

            DateTime yestoday = today.AddDays(-1);
            // Queries business-day records between the two dates for the report hotel.
            var con = HotelConnect.SearchHBusiness(new THBusiness() { _business_start_datetime = startDate.Date, _business_end_datetime = endDate.Date, _hotel_code = CommonEnums.ReportHotelCode });

            // Sorted newest business date first, so First() is the latest day and Last() the
            // earliest.
            var businessArr = con.OrderByDescending(cc => cc.TuBusiness._business_date).ToList<Model.HotelModels.HBusinessReports>();
            if (businessArr.Count > 0)
            {
                // The range runs from the start of the earliest business day to the end of the
                // latest; for records on the 1st, 2nd and 3rd it spans the 1st's start to the
                // 3rd's end.
                list.Add(businessArr.Last().TuBusiness._business_start_datetime.Value);
                list.Add(businessArr.First().TuBusiness._business_end_datetime.Value);
            }
            else
            {
                // The fallback ignores the picked range and uses the business day dated yesterday
                // by the system clock.
                var con1 = HotelConnect.SearchHBusiness(new THBusiness() { _business_date = DateTime.Now.AddDays(-1).Date, _hotel_code = CommonEnums.ReportHotelCode });
                if (con1.Count > 0)
                {
                    list.Add(con1.First().TuBusiness._business_start_datetime.Value);
                    list.Add(con1.First().TuBusiness._business_end_datetime.Value);
                }
                else
                {
                    // With no business record at all, both ends are the current time, so the range
                    // is empty.
                    list.Add(System.DateTime.Now);
                    list.Add(System.DateTime.Now);
                }
            }

            return list;
        }

        /// <summary>
        /// Seeds the pickers with yesterday and today, then loads the report; the constructor calls
        /// it, and it can be called again to reset the view.
        /// </summary>
        public void Init()
        {
            BeginDate.SelectedDate = System.DateTime.Now.Date.AddDays(-1);
            EndDate.SelectedDate = System.DateTime.Now.Date;
            Load_Reprot();
        }

        /// <summary>
        /// Handles a report hyperlink: it builds the named child report, copies matching link
        /// values into its parameters, fetches detail rows and opens them in a modal window.
        /// </summary>
        private void ReportViewer_HyperLink(object sender, GrapeCity.ActiveReports.Viewer.Win.HyperLinkEventArgs e)
        {
            string hyLink = e.HyperLink.ToString();
            Dictionary<object, object> paraDic = HyperLinkToDictionary(hyLink);
            // The ChildrenReportName key must be in the link; without it the indexer throws
            // KeyNotFoundException.
            childrenRptName = paraDic["ChildrenReportName"].ToString();
            string Children_FileName = CurrentFileLocation + childrenRptName + ".rdlx";
            PageReport children_Report;
            PageDocument children_Document;
            children_Report = new PageReport(new System.IO.FileInfo(Children_FileName));//获取报表
            children_Document = new PageDocument(children_Report);
            // getDataSource reads the shared lists when the child document asks for data, so they
            // must stay unchanged while the child is shown; ShowDialog is modal, so no further
            // click can refill them meanwhile.
            children_Document.LocateDataSource += new LocateDataSourceEventHandler(getDataSource);
            // Only parameters whose names appear as link keys get a default value, and every such
            // value is passed as a string.
            for (int i = 0; i < children_Report.Report.ReportParameters.Count; i++)
            {
                string paraName = children_Report.Report.ReportParameters[i].Name;
                if (paraDic.ContainsKey(paraName))
                {
                    children_Report.Report.ReportParameters[i].DefaultValue.Values.Add(paraDic[paraName].ToString());
                }
            }

            // Marking the event handled keeps the viewer from acting on the link itself.
            e.Handled = true;
            // All three lists are cleared so rows from a previous drill-down cannot count towards
            // the check below.
            result.Clear();
            unitResult.Clear();
            yskResult.Clear();
            if ("BusinessChildrenRpt".Equals(childrenRptName) || "BusinessFFChildrenRpt".Equals(childrenRptName))
            {
                string bTypeStr = paraDic["Business_Type"].ToString();//单选 全部为空 多选用 , 分割
                // Splitting "1,2" runs two queries and concatenates their rows; an empty string
                // splits into one empty element, so a single query runs with an empty type.
                foreach (string business_Type in bTypeStr.Split(','))
                {
                    // The StartTime and EndTime keys are required and are parsed by
                    // Convert.ToDateTime using the current culture.
                    result.AddRange(HotelConnect.QueryHAccountsPage(new THAccounts()
                    {
                        _business_type = business_Type
                        ,
                        _consume_time = Convert.ToDateTime(paraDic["StartTime"].ToString())
                        ,
                        _consume_time2 = Convert.ToDateTime(paraDic["EndTime"].ToString())
                        ,
                        _hotel_code = CommonEnums.ReportHotelCode
                    }, null).List.ToList());
                }
            }
            else if ("BusinessUnitChildrenRpt".Equals(childrenRptName))
            {
                // The service takes its filters as a string-keyed dictionary; BusinessType starts
                // empty and is overwritten on each pass of the loop.
                Dictionary<object, object> parasH = new Dictionary<object, object>();
                parasH.Add("HotelCode", CommonEnums.ReportHotelCode);
                parasH.Add("StartCreateTime", Convert.ToDateTime(paraDic["StartTime"].ToString()));
                parasH.Add("EndCreateTime", Convert.ToDateTime(paraDic["EndTime"].ToString()));
                parasH.Add("BusinessType", string.Empty);
                string bTypeStr = paraDic["Business_Type"].ToString();//单选 全部为空 多选用 , 分割
                foreach (string business_Type in bTypeStr.Split(','))
                {
                    parasH["BusinessType"] = business_Type;
                    // The same dictionary is reused, so each call sees only the current
                    // BusinessType.
                    unitResult.AddRange(HotelConnect.QueryHUnitAccountPage(parasH, null).List.ToList());
                }
            }
            else if ("BusinessUnitYSKChildrenRpt".Equals(childrenRptName))
            {
                // Same filters as the unit branch, in a different key order, sent to the YSK
                // account query.
                Dictionary<object, object> parasH = new Dictionary<object, object>();
                parasH.Add("HotelCode", CommonEnums.ReportHotelCode);
                parasH.Add("BusinessType", string.Empty);
                parasH.Add("StartCreateTime", Convert.ToDateTime(paraDic["StartTime"].ToString()));
                parasH.Add("EndCreateTime", Convert.ToDateTime(paraDic["EndTime"].ToString()));
                string bTypeStr = paraDic["Business_Type"].ToString();//单选 全部为空 多选用 , 分割
                foreach (string business_Type in bTypeStr.Split(','))
                {
                    parasH["BusinessType"] = business_Type;
                    yskResult.AddRange(HotelConnect.SelectTHUnitAndMediYSKAcc(parasH));
                }
            }
            // Only one branch runs per click, so at most one list is non-empty; an unrecognised
            // child name fills none and leads to the message.
            if (result.Count > 0 || unitResult.Count > 0 || yskResult.Count > 0)
            {
                ChildrenRpt childrenRpt = new ChildrenRpt(children_Document);
                childrenRpt.Children_ReportViewer.LoadDocument(children_Document);
                // Owned by the main window, the modal child sits above it while open.
                childrenRpt.Owner = System.Windows.Application.Current.MainWindow;
                childrenRpt.ShowDialog();
            }
            else
            {
                Common.Event.CustomShowMessage.ShowMessage(null,
                    new Common.Event.EventHandlerArgs() { Message = "无数据查看！" });
            }
        }

        /// <summary>
        /// Mirrors the branches in ReportViewer_HyperLink; for any other child name args.Data is
        /// left unset.
        /// </summary>
        void getDataSource(object sender, LocateDataSourceEventArgs args)
        {
            if ("BusinessChildrenRpt".Equals(childrenRptName) || "BusinessFFChildrenRpt".Equals(childrenRptName))
            {
                args.Data = result;
            }
            else if ("BusinessUnitChildrenRpt".Equals(childrenRptName))
            {
                args.Data = unitResult;
            }
            else if ("BusinessUnitYSKChildrenRpt".Equals(childrenRptName))
            {
                args.Data = yskResult;
            }
        }
        /// <summary>
        /// Parses "key=value&amp;key=value" into a dictionary of strings; "A=1&amp;B=x,y" gives
        /// A→"1" and B→"x,y". A part without '=' throws IndexOutOfRangeException, a repeated key
        /// throws ArgumentException, and in a value containing '=' only the text before the second
        /// '=' is kept.
        /// </summary>
        public Dictionary<object, object> HyperLinkToDictionary(string hyperLink)
        {
            // MinimumTime=2017-07-28 00:00:00&ChildrenReportName=BusinessRptNewChildren&Business_Type=1,2
            Dictionary<object, object> paraDic = new Dictionary<object, object>();
            string[] links = hyperLink.Split('&');
            foreach (string link in links)
            {
                string[] items = link.Split('=');
                paraDic.Add(items[0], items[1]);
            }
            return paraDic;
        }

        /// <summary>
        /// Renders the main document, with the data currently behind it, to a single-sheet .xls
        /// file chosen by the user.
        /// </summary>
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog fileNameSaveBox = new System.Windows.Forms.SaveFileDialog();
                fileNameSaveBox.Filter = "*.xls|.xls";
                fileNameSaveBox.FileName = "营业时间段报表";
                if (fileNameSaveBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ExcelRenderingExtensionSettings settings = new ExcelRenderingExtensionSettings();
                    settings.FileFormat = FileFormat.Xls;
                    settings.MultiSheet = false; //xlsx 是否多个sheet
                    ExcelRenderingExtension reportHandle = new ExcelRenderingExtension();
                    // The chosen path is split into its folder and its file name without
                    // extension; for C:\out\report.xls that is C:\out and "report".
                    FileStreamProvider fileStreamProvider = new FileStreamProvider(new DirectoryInfo(fileNameSaveBox.FileName).Parent, Path.GetFileNameWithoutExtension(new DirectoryInfo(fileNameSaveBox.FileName).Name));
                    document.Render(reportHandle, fileStreamProvider, settings.GetSettings());
                    System.Windows.MessageBox.Show("文件已经成功导出！");
                }
            }
            catch (Exception)
            {
                // Any failure in the dialog or the render ends here, and the exception details are
                // dropped.
                System.Windows.MessageBox.Show("导出文件错误请检查相关设置！");
            }
        }
    }
}
