/*
 * Builds and shows a hotel's daily business report with ActiveReports, and opens drill-down detail
 * reports from its hyperlinks. The constructor loads the main report definition, wraps it in a
 * page document and hooks OnLocateDataSource, which calls load_data whenever the document needs
 * rows. load_data reads the picked date, queries the figures for that day and last year's same
 * day, and folds both into one report row. Clicking a hyperlink in the viewer parses its
 * query-style text, fills the three result lists for the named child report, and shows that report
 * in a modal window; getDataSource hands over whichever list matches childrenRptName.
 * Export_Button_Click renders the main document to a single-sheet .xls file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Telerik.Windows.Controls;
using Reports.ReportModels;
using Reports.ReportCommon;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Export.Excel;
using System.Windows.Controls;
using GrapeCity.ActiveReports.Viewer.Win;
using Model.ServiceConnect;
using Common.Event;
using Model.HotelModels;
using Model.HotelService;
using CustomerManagement.Bussiness;

namespace Reports.View
{
    /// <summary>
    /// BusinessByDay.xaml 的交互逻辑
    /// </summary>
    public partial class BusinessByDay : UserControl
    {
        /// <summary>
        /// Runtime document that the viewer loads; the data-source event is hooked on it, not on
        /// the report definition.
        /// </summary>
        private GrapeCity.ActiveReports.Document.PageDocument document;
        /// <summary>
        /// Report definition loaded from BusinessDayRpt.rdlx; its parameters are filled in
        /// Load_Reprot before the document is shown.
        /// </summary>
        private GrapeCity.ActiveReports.PageReport report;
        /// <summary>
        /// Folder under the application base directory that holds the main .rdlx file and every
        /// drill-down .rdlx file opened in ReportViewer_HyperLink.
        /// </summary>
        string CurrentFileLocation = AppDomain.CurrentDomain.BaseDirectory + "Reports\\AR\\";

        /// <summary>
        /// The steps run in a set order: the report and document exist before the event is hooked,
        /// and hotelName is set before init, because init calls Load_Reprot, which passes hotelName
        /// as a report parameter.
        /// </summary>
        public BusinessByDay()
        {
            InitializeComponent();
            this.report = new PageReport(new System.IO.FileInfo(CurrentFileLocation + "BusinessDayRpt.rdlx"));
            this.document = new GrapeCity.ActiveReports.Document.PageDocument(this.report);
            this.document.LocateDataSource += new LocateDataSourceEventHandler(this.OnLocateDataSource);
            // First() throws if the hotel search for ReportHotelCode returns no rows, so the
            // control cannot be built without a matching hotel record.
            this.hotelName = Model.ServiceConnect.HotelConnect.SearchHHotel(new THHotel { _hotel_code = Common.CommonEnums.ReportHotelCode }).First()._name;
            init();
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            // Reloads the document so load_data runs again with the date currently picked.
            Load_Reprot();
        }

        private void Load_Reprot()
        {
            // Parameters are set by position: index 0 gets the hotel name and index 1 the literal
            // report kind, also passed to QueryDays in load_data. Values are added to the existing
            // default lists on every call.
            this.report.Report.ReportParameters[0].DefaultValue.Values.Add(hotelName);
            this.report.Report.ReportParameters[1].DefaultValue.Values.Add("日报");
            // Loading the document is what makes ActiveReports raise LocateDataSource, which runs
            // load_data.
            ReportViewer.LoadDocument(document);
        }

        private void OnLocateDataSource(object sender, LocateDataSourceEventArgs args)
        {
            // The report binds to the list returned by load_data, which always holds exactly one
            // row.
            args.Data = load_data();
        }

        /// <summary>
        /// Builds the single report row. Fields prefixed Old come from last year's same-day
        /// figures, and the others come from the selected day. Either half is skipped when its
        /// source is missing, leaving those properties as BusinessByRptModels initialises them.
        /// </summary>
        private object load_data()
        {
            // Default used when no date is picked; the date picker only overrides it when it has a
            // value.
            DateTime selectedDateValue = DateTime.Now;;
            // The date picker is read through its own Dispatcher. WPF controls may only be touched
            // from the thread that owns them, and this method runs from the report's data-source
            // event.
            this.SelectDates.Dispatcher.Invoke(new Action(() =>
            {
                if (SelectDates.SelectedDate.HasValue)
                {
                    selectedDateValue = SelectDates.SelectedDate.Value;
                }
            }));
            List<BusinessByRptModels> blist = new List<BusinessByRptModels>();
            // The same BusinessByCompute instance serves both halves of the row: after QueryDays
            // returns, its HBusinessReportsLastYearByday property is read for the comparison
            // figures.
            BusinessByCompute bc = new BusinessByCompute();
            //获取当前日期
            HBusinessReports rpts = bc.QueryDays("日报", selectedDateValue);
            //合并本年日报表
            BusinessByRptModels dayFigures = new BusinessByRptModels();
            // Fixed caption for the single row.
            dayFigures.TableTitle = "当日发生";
            // If there are no prior-year figures, every Old* field is left unset and the
            // current-day block below still runs.
            if (bc.HBusinessReportsLastYearByday != null) {
                dayFigures.OldBusinissHandin = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.Revenues);
                dayFigures.OldRoomRecharge = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.RoomRevenue);
                dayFigures.OldRoomAllRecharge = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._full_room_fee);
                dayFigures.OldRoomHalfRecharge = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._half_room_fee);
                dayFigures.OldHourRoom = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._hour_room_fee);
                dayFigures.OldRentDiscount = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._discount_room_fee);
                dayFigures.OldExtraBedFee = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._extra_room_fee);
                dayFigures.OldRoomBar = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.GuestRoomBar);
                dayFigures.OldMiniBar = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._minbar_fee);
                dayFigures.OldCateringfee = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._catering_fee);
                dayFigures.OldBathroomItem = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._bathroom_fee);
                dayFigures.OldCompensation = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._damages_fee);
                dayFigures.OldMeeting = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._meeting_fee);
                dayFigures.OldPhone = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._tel_fee);
                dayFigures.OldOthera = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._others_fee);
                dayFigures.OldGuestAccount = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.FrontGathering);
                dayFigures.OldCash = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._stage_cash);
                dayFigures.OldBankCard = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._stage_card);
                dayFigures.OldCheck = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._stage_cheque);
                dayFigures.OldMemberCard = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._stage_member_card);
                dayFigures.OldBill = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._stage_ledge);
                dayFigures.OldFreeOrder = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._stage_free);
                dayFigures.OldVoucher = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._stage_voucher);
                dayFigures.OldOtherb = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._stage_others);
                dayFigures.OldThirdPartyCollection = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._third_consume);
                dayFigures.OldReceptionBanlance = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.GuestAccount);
                dayFigures.OldCurrentPeriod = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.GuestAccountCurr);
                dayFigures.OldOldBanlance = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._stage_old_balance);
                // The prior-year finance figure is always zero here; no source value is read.
                dayFigures.OldFinance = Convert.ToDecimal(0);
                dayFigures.OldMemberValue = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.MembershipValue);
                dayFigures.OldCashValue = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._member_cash);
                dayFigures.OldSwipeValue = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._member_card);
                dayFigures.OldAliValue = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._member_ali);
                dayFigures.OldWXinValue = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._member_wxin);
                dayFigures.OldQTValue = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._member_others);
                dayFigures.OldGivingValue = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._member_present);
                dayFigures.OldMemberSavingComsumption = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.MemberPrepaidConsumption);
                // Member card count is converted to int, unlike the monetary fields, which are
                // decimal.
                dayFigures.OldMemberCardNum = Convert.ToInt32(bc.HBusinessReportsLastYearByday.TuBusiness._member_count);
                dayFigures.OldUnitAdvanceRecption = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.UnitMediAdvances);
                dayFigures.OldUCash = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._unit_medi_cash);
                dayFigures.OldUBankCard = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._unit_medi_card);
                dayFigures.OldUCheck = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._unit_medi_cheque);
                dayFigures.OldUAli = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._unit_medi_ali);
                dayFigures.OldUWXin = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._unit_medi_wxin);
                dayFigures.OldTransferReceivable = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TurnReceivable);
                dayFigures.OldUnitBill = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._turn_receivables_unit);
                dayFigures.OldAgencyBill = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._turn_receivables_medi);
                dayFigures.OldReceivableBack = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.ReceivableRecovery);
                dayFigures.OldRCarsh = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._receivable_recovery_cash);
                dayFigures.OldRBankCard = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._receivable_recovery_card);
                // Four prior-year recovery channels are folded into OldRCheck, with each null
                // treated as 0. For example, cheque 100, WeChat null, Alipay 50 and zdy 0 give
                // 150.
                dayFigures.OldRCheck = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._receivable_recovery_cheque??0) +
                                Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._receivable_recovery_wechat_pay??0) +
                                Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._receivable_recovery_ali_pay??0)  +
                                Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._receivable_recovery_zdy??0);
                // Room-sales statistic is fixed at 0; the room counts and rates that follow are
                // converted to float.
                dayFigures.OldRoomSalesStatistic = Convert.ToSingle(0);
                dayFigures.OldTotalRoom = Convert.ToSingle(bc.HBusinessReportsLastYearByday.TuBusiness._all_room_total);
                dayFigures.OldRepairRoom = Convert.ToSingle(bc.HBusinessReportsLastYearByday.TuBusiness._repair_room_total);
                dayFigures.OldForSaleRoom = Convert.ToSingle(bc.HBusinessReportsLastYearByday.TuBusiness._available_room_total);
                dayFigures.OldSoldRoom = Convert.ToSingle(bc.HBusinessReportsLastYearByday.RoomSalesNum);
                dayFigures.OldFITRoom = Convert.ToSingle(bc.HBusinessReportsLastYearByday.TuBusiness._private_room_total);
                dayFigures.OldTeamRoom = Convert.ToSingle(bc.HBusinessReportsLastYearByday.TuBusiness._team_room_total);
                dayFigures.OldTRentRate = Convert.ToSingle(bc.HBusinessReportsLastYearByday.OccupancyOfSum);
                dayFigures.OldARentRate = Convert.ToSingle(bc.HBusinessReportsLastYearByday.OccupancyOfAvailable);
                dayFigures.OldRoomChargeIncome = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.RoomRevenue);
                dayFigures.OldAveRoomCharge = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.AveragePrice);
                dayFigures.OldAverageYield = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.AverageRevenue);
                dayFigures.OldAgencyCommission = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._commission);
                dayFigures.OldAliPay = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._ali_pay);
                dayFigures.OldWeChatPay = Convert.ToDecimal(bc.HBusinessReportsLastYearByday.TuBusiness._wechat_pay);
            }
            // Both the query result and its TuBusiness record must exist; otherwise the row
            // carries only the prior-year values and the caption.
            if (rpts != null && rpts.TuBusiness != null)
            {
                // Each null business date or time falls back to the current moment. Non-null
                // values are turned into a string and parsed back into a DateTime.
                dayFigures.QueryDate = rpts.TuBusiness._business_date == null ? DateTime.Now : DateTime.Parse(rpts.TuBusiness._business_date.ToString());
                dayFigures.StartTime = rpts.TuBusiness._business_start_datetime == null ? DateTime.Now : DateTime.Parse(rpts.TuBusiness._business_start_datetime.ToString());
                dayFigures.EndTime = rpts.TuBusiness._business_end_datetime == null ? DateTime.Now : DateTime.Parse(rpts.TuBusiness._business_end_datetime.ToString());

                // Fixed heading text placed in the Hotel field of the row.
                dayFigures.Hotel = "营业日报";
                dayFigures.BusinissHandin = Convert.ToDecimal(rpts.Revenues);
                dayFigures.RoomRecharge = Convert.ToDecimal(rpts.RoomRevenue);
                dayFigures.RoomAllRecharge = Convert.ToDecimal(rpts.TuBusiness._full_room_fee);
                dayFigures.RoomHalfRecharge = Convert.ToDecimal(rpts.TuBusiness._half_room_fee);
                dayFigures.HourRoom = Convert.ToDecimal(rpts.TuBusiness._hour_room_fee);
                dayFigures.RentDiscount = Convert.ToDecimal(rpts.TuBusiness._discount_room_fee);
                dayFigures.ExtraBedFee = Convert.ToDecimal(rpts.TuBusiness._extra_room_fee);
                dayFigures.RoomBar = Convert.ToDecimal(rpts.GuestRoomBar);
                dayFigures.MiniBar = Convert.ToDecimal(rpts.TuBusiness._minbar_fee);
                dayFigures.cateringBar = Convert.ToDecimal(rpts.TuBusiness._catering_fee);
                dayFigures.BathroomItem = Convert.ToDecimal(rpts.TuBusiness._bathroom_fee);
                dayFigures.Compensation = Convert.ToDecimal(rpts.TuBusiness._damages_fee);
                dayFigures.Meeting = Convert.ToDecimal(rpts.TuBusiness._meeting_fee);
                dayFigures.Phone = Convert.ToDecimal(rpts.TuBusiness._tel_fee);
                dayFigures.Othera = Convert.ToDecimal(rpts.TuBusiness._others_fee);
                dayFigures.GuestAccount = Convert.ToDecimal(rpts.FrontGathering);
                dayFigures.Cash = Convert.ToDecimal(rpts.TuBusiness._stage_cash);
                dayFigures.BankCard = Convert.ToDecimal(rpts.TuBusiness._stage_card);
                dayFigures.Check = Convert.ToDecimal(rpts.TuBusiness._stage_cheque);
                dayFigures.MemberCard = Convert.ToDecimal(rpts.TuBusiness._stage_member_card);
                dayFigures.Bill = Convert.ToDecimal(rpts.TuBusiness._stage_ledge);
                dayFigures.FreeOrder = Convert.ToDecimal(rpts.TuBusiness._stage_free);
                dayFigures.Voucher = Convert.ToDecimal(rpts.TuBusiness._stage_voucher);
                dayFigures.Otherb = Convert.ToDecimal(rpts.TuBusiness._stage_others);
                dayFigures.ThirdPartyCollection = Convert.ToDecimal(rpts.TuBusiness._third_consume);
                dayFigures.ReceptionBanlance = Convert.ToDecimal(rpts.GuestAccount);
                dayFigures.CurrentPeriod = Convert.ToDecimal(rpts.GuestAccountCurr);
                dayFigures.OldBanlance = Convert.ToDecimal(rpts.TuBusiness._stage_old_balance);
                // Finance is always zero, the same as its prior-year counterpart.
                dayFigures.Finance = Convert.ToDecimal(0);

                dayFigures.MemberValue = Convert.ToDecimal(rpts.MembershipValue);
                dayFigures.CashValue = Convert.ToDecimal(rpts.TuBusiness._member_cash);
                dayFigures.SwipeValue = Convert.ToDecimal(rpts.TuBusiness._member_card);
                dayFigures.GivingValue = Convert.ToDecimal(rpts.TuBusiness._member_present);
                dayFigures.AliValue = Convert.ToDecimal(rpts.TuBusiness._member_ali);
                dayFigures.WXinValue = Convert.ToDecimal(rpts.TuBusiness._member_wxin);
                dayFigures.QTValue = Convert.ToDecimal(rpts.TuBusiness._member_others);
                dayFigures.MemberSavingComsumption = Convert.ToDecimal(rpts.MemberPrepaidConsumption);
                dayFigures.MemberCardNum = Convert.ToInt32(rpts.TuBusiness._member_count);
                dayFigures.UnitAdvanceRecption = Convert.ToDecimal(rpts.UnitMediAdvances);
                dayFigures.UCash = Convert.ToDecimal(rpts.TuBusiness._unit_medi_cash);
                dayFigures.UBankCard = Convert.ToDecimal(rpts.TuBusiness._unit_medi_card);
                dayFigures.UCheck = Convert.ToDecimal(rpts.TuBusiness._unit_medi_cheque);
                dayFigures.UAli = Convert.ToDecimal(rpts.TuBusiness._unit_medi_ali);
                dayFigures.UWXin = Convert.ToDecimal(rpts.TuBusiness._unit_medi_wxin);
                dayFigures.TransferReceivable = Convert.ToDecimal(rpts.TurnReceivable);
                dayFigures.UnitBill = Convert.ToDecimal(rpts.TuBusiness._turn_receivables_unit);
                dayFigures.AgencyBill = Convert.ToDecimal(rpts.TuBusiness._turn_receivables_medi);
                dayFigures.ReceivableBack = Convert.ToDecimal(rpts.ReceivableRecovery);
                dayFigures.RCarsh = Convert.ToDecimal(rpts.TuBusiness._receivable_recovery_cash);
                dayFigures.RBankCard = Convert.ToDecimal(rpts.TuBusiness._receivable_recovery_card);

                // Same folding as the prior-year block: cheque, WeChat, Alipay and zdy recoveries
                // are summed into RCheck, with nulls counted as 0.
                dayFigures.RCheck = Convert.ToDecimal(rpts.TuBusiness._receivable_recovery_cheque ?? 0) +
                             Convert.ToDecimal(rpts.TuBusiness._receivable_recovery_wechat_pay ?? 0) +
                             Convert.ToDecimal(rpts.TuBusiness._receivable_recovery_ali_pay ?? 0) +
                             Convert.ToDecimal(rpts.TuBusiness._receivable_recovery_zdy ?? 0);

                dayFigures.RoomSalesStatistic = (float)0;
                dayFigures.TotalRoom = Convert.ToSingle(rpts.TuBusiness._all_room_total);
                dayFigures.RepairRoom = Convert.ToSingle(rpts.TuBusiness._repair_room_total);
                dayFigures.ForSaleRoom = Convert.ToSingle(rpts.TuBusiness._available_room_total);
                dayFigures.SoldRoom = Convert.ToSingle(rpts.RoomSalesNum);
                dayFigures.FITRoom = Convert.ToSingle(rpts.TuBusiness._private_room_total);
                dayFigures.TeamRoom = Convert.ToSingle(rpts.TuBusiness._team_room_total);
                dayFigures.TRentRate = Convert.ToSingle(rpts.OccupancyOfSum);
                dayFigures.ARentRate = Convert.ToSingle(rpts.OccupancyOfAvailable);
                dayFigures.RoomChargeIncome = Convert.ToDecimal(rpts.RoomRevenue);
                dayFigures.AveRoomCharge = Convert.ToDecimal(rpts.AveragePrice);
                dayFigures.AverageYield = Convert.ToDecimal(rpts.AverageRevenue);
                dayFigures.AgencyCommission = Convert.ToDecimal(rpts.TuBusiness._commission);
                dayFigures.AliPay = Convert.ToDecimal(rpts.TuBusiness._ali_pay);
                dayFigures.WeChatPay = Convert.ToDecimal(rpts.TuBusiness._wechat_pay);
            }
            // Exactly one row goes into the list, whether or not either query returned data.
            blist.Add(dayFigures);
            return blist;
        }

        /// <summary>
        /// Defaults the date picker to yesterday and loads the report right away, so the viewer
        /// shows data before the user acts.
        /// </summary>
        public void init()
        {
            SelectDates.SelectedDate = DateTime.Now.AddDays(-1);
            Load_Reprot();
        }

        //加载报表时加载数据
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on the Loaded event as well as from the constructor's init, so the document is
            // loaded again when the control enters the visual tree.
            Load_Reprot();
        }
        /// <summary>
        /// Name of the most recently clicked child report. ReportViewer_HyperLink sets it and
        /// getDataSource reads it later to choose which list to bind.
        /// </summary>
        private string childrenRptName = string.Empty;
        /// <summary>
        /// Consumption detail rows for BusinessChildrenRpt and BusinessFFChildrenRpt.
        /// </summary>
        private List<Accounts> result = new List<Accounts>();
        /// <summary>
        /// Unit account rows for BusinessUnitChildrenRpt.
        /// </summary>
        private List<AClearingModel> unitResult = new List<AClearingModel>();
        /// <summary>
        /// Receivable collection rows for BusinessUnitYSKChildrenRpt.
        /// </summary>
        private List<CommChildReport> yskResult = new List<CommChildReport>();
        /// <summary>
        /// Filled in the constructor from the hotel search and passed to the main report as
        /// parameter 0.
        /// </summary>
        private string hotelName = string.Empty;
        /// <summary>
        /// Handles a click on a report hyperlink whose text has the form key=value&amp;key=value.
        /// ChildrenReportName chooses the .rdlx file to open, any key that matches a child report
        /// parameter name fills that parameter, and StartTime, EndTime and Business_Type drive the
        /// detail query.
        /// </summary>
        private void ReportViewer_HyperLink(object sender, HyperLinkEventArgs e)
        {
            string hyperLink = e.HyperLink.ToString();
            // Cells without a link pass an empty string, and nothing happens for them.
            if (string.IsNullOrEmpty(hyperLink))
            {
                return;
            }
            Dictionary<object, object> h1 = HyperLinkToDictionary(hyperLink);
            childrenRptName = h1["ChildrenReportName"].ToString();
            // For example, ChildrenReportName=BusinessUnitChildrenRpt opens
            // Reports\AR\BusinessUnitChildrenRpt.rdlx under the base directory.
            string RDLlocation = CurrentFileLocation + childrenRptName + ".rdlx";
            PageReport pat = new PageReport(new System.IO.FileInfo(RDLlocation));
            var doct1 = new GrapeCity.ActiveReports.Document.PageDocument(pat);
            // The child document takes its rows from getDataSource, which reads the lists filled
            // further down in this method.
            doct1.LocateDataSource += new LocateDataSourceEventHandler(getDataSource);
            // Parameters are matched by name, and a parameter whose name is not a key in the link
            // is left untouched.
            for (int i = 0; i < pat.Report.ReportParameters.Count; i++)
            {
                string key = pat.Report.ReportParameters[i].Name;
                if (h1.ContainsKey(key))
                {
                    pat.Report.ReportParameters[i].DefaultValue.Values.Add(h1[key].ToString());
                }
            }
            // Marks the click as handled so the viewer does not carry out its own navigation for
            // the link.
            e.Handled = true;
            // All three lists are emptied before querying so rows from an earlier drill-down
            // cannot appear in this one, or make the empty check below pass.
            result.Clear();
            unitResult.Clear();
            yskResult.Clear();
            if ("BusinessChildrenRpt".Equals(childrenRptName) || "BusinessFFChildrenRpt".Equals(childrenRptName))
            {
                //查询消费明细
                string businessType = h1["Business_Type"].ToString();
                // Business_Type may list several types separated by commas; one query runs per
                // type and the results are concatenated. For example, A,B runs two queries, and a
                // value with no comma runs one.
                foreach (string bt in businessType.Split(','))
                {
                    result.AddRange(HotelConnect.QueryHAccountsPage(new THAccounts()
                    {
                        _business_type = bt,
                        _consume_time = Convert.ToDateTime(h1["StartTime"].ToString()),
                        _consume_time2 = Convert.ToDateTime(h1["EndTime"].ToString()),
                        _hotel_code = Common.CommonEnums.ReportHotelCode
                    }, null).List.ToList());
                }
            }
            else if ("BusinessUnitChildrenRpt".Equals(childrenRptName))
            {
                // Query arguments for the unit account search. A missing StartTime, EndTime or
                // Business_Type key throws from the dictionary lookup.
                Dictionary<object, object> param = new Dictionary<object, object>();
                param.Add("HotelCode", Common.CommonEnums.ReportHotelCode);
                param.Add("StartCreateTime", Convert.ToDateTime(h1["StartTime"].ToString()));
                param.Add("EndCreateTime", Convert.ToDateTime(h1["EndTime"].ToString()));
                param.Add("BusinessType", string.Empty);
                string businessType = h1["Business_Type"].ToString();
                foreach (string bt in businessType.Split(','))
                {
                    // One dictionary is reused across the loop; only BusinessType is overwritten
                    // before each query.
                    param["BusinessType"] = bt;
                    unitResult.AddRange(HotelConnect.QueryHUnitAccountPage(param, null).List.ToList());

                }
            }
            else if ("BusinessUnitYSKChildrenRpt".Equals(childrenRptName))
            {
                // Same argument layout as the unit branch, but sent to the receivable collection
                // query instead.
                Dictionary<object, object> param = new Dictionary<object, object>();
                //查询收款明细
                param.Add("HotelCode", Common.CommonEnums.ReportHotelCode);
                param.Add("BusinessType", string.Empty);
                param.Add("StartCreateTime", Convert.ToDateTime(h1["StartTime"].ToString()));
                param.Add("EndCreateTime", Convert.ToDateTime(h1["EndTime"].ToString()));
                string businessType = h1["Business_Type"].ToString();
                foreach (string bt in businessType.Split(','))
                {
                    // Each comma-separated type runs its own query against the same dictionary,
                    // with only BusinessType replaced.
                    param["BusinessType"] = bt;
                    yskResult.AddRange(HotelConnect.SelectTHUnitAndMediYSKAcc(param));
                }
            }

            // The child window opens only if at least one list got rows. A name that matches none
            // of the branches leaves all three lists empty and ends in the message instead.
            if (result.Count > 0 || unitResult.Count > 0 || yskResult.Count > 0)
            {
                // Modal dialog owned by the main window. ShowDialog blocks until it closes, so the
                // lists stay untouched while the child report renders.
                var child = new ChildrenRpt(doct1);
                child.Children_ReportViewer.LoadDocument(doct1);
                child.Owner = Application.Current.MainWindow;
                child.ShowDialog();
            }
            else
            {
                // Informs the user that there is no data to view.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "无数据查看！" });
            }
        }

        /// <summary>
        /// Data-source handler for drill-down documents. It picks the list matching
        /// childrenRptName, so the name must still be the one set by the click that built this
        /// document; for any other name args.Data is not set.
        /// </summary>
        private void getDataSource(object sender, LocateDataSourceEventArgs args)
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
        /// Splits the link text on &amp; and then on =, keeping parts as strings. Each pair needs
        /// an = or indexing ss[1] throws. Anything after a second = is dropped, and a repeated key
        /// throws from Dictionary.Add. For example, a=1&amp;b=2 gives {a:1, b:2}.
        /// </summary>
        public Dictionary<object, object> HyperLinkToDictionary(string hyperLink)
        {
            Dictionary<object, object> rdict = new Dictionary<object, object>();
            string[] s = hyperLink.Split('&');
            foreach (string sParam in s)
            {
                string[] ss = sParam.Split('=');
                rdict.Add(ss[0], ss[1]);
            }
            return rdict;
        }

        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A Windows Forms save dialog, offering 营业日报 as the suggested file name.
                var dlg = new System.Windows.Forms.SaveFileDialog();
                dlg.Filter = "*.xls|.xls";
                dlg.FileName = "营业日报";

                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Exports the old binary .xls format on one sheet rather than one sheet per
                    // page.
                    var settings = new GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtensionSettings();
                    settings.FileFormat = GrapeCity.ActiveReports.Export.Excel.Page.FileFormat.Xls;
                    settings.MultiSheet = false;
                    var render = new GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtension();
                    // The stream provider gets the folder containing the chosen path and the
                    // chosen name without its extension, and the renderer writes the output there.
                    var streamPro = new GrapeCity.ActiveReports.Rendering.IO.FileStreamProvider(new System.IO.DirectoryInfo( dlg.FileName).Parent, System.IO.Path.GetFileNameWithoutExtension(new System.IO.DirectoryInfo(dlg.FileName).Name));
                    // Renders the main document as currently built, with the parameters and data
                    // of the last load.
                    document.Render(render, streamPro, settings.GetSettings());
                    MessageBox.Show("文件已经成功导出！");
                }
            }
            catch (Exception)
            {
                // Any failure in the dialog, settings or rendering is caught here and produces
                // only this generic message; the exception details are not shown.
                MessageBox.Show("导出文件错误请检查相关设置！");
            }
        }
    }
}
