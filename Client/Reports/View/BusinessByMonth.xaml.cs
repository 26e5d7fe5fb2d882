/*
 * Shows a monthly business report in an ActiveReports viewer for the hotel in
 * CommonEnums.ReportHotelCode, with the selected month beside the same month of the previous year,
 * and opens drill-down child reports from its hyperlinks. The constructor loads the main .rdlx
 * report, hooks OnLocateDataSource and calls inint, which fills the year and month combo boxes and
 * loads the report. Whenever the document needs data, load_data reads the combo selections through
 * the dispatcher and returns a single-row list. The hyperlink handler parses the link text, builds
 * the named child report, fills one of three result lists and shows the child in a modal window.
 * getDataSource returns the list that matches childrenRptName, so that field and the lists are
 * state shared between the two handlers. The export button renders the main document to an .xls
 * file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Export.Excel.Page;
using GrapeCity.ActiveReports.Rendering.IO;
using GrapeCity.ActiveReports.Viewer.Win;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Reports.ReportCommon;
using Reports.ReportModels;
using Telerik.Windows.Controls;
using PageUtil = Model.RoomModels.PageUtil;

namespace Reports.View
{
	public partial class BusinessByMonth : UserControl
	{
		/// <summary>
		/// Order matters here: report, document and hotelName must be set before inint runs,
		/// because inint ends with Load_Reprot, which writes report parameters and loads document
		/// into the viewer. CurrentFileLocation is a field initializer, so it is already set when
		/// the path is built. First throws if the hotel search returns nothing.
		/// </summary>
		public BusinessByMonth()
		{
			this.InitializeComponent();
			this.report = new PageReport(new FileInfo(this.CurrentFileLocation + "BusinessDayRpt.rdlx"));
			this.document = new PageDocument(this.report);
			// Rows are not supplied up front. The document raises LocateDataSource when it needs
			// data, and OnLocateDataSource answers with the list from load_data.
			this.document.LocateDataSource += this.OnLocateDataSource;
			this.hotelName = HotelConnect.SearchHHotel(new THHotel
			{
				_hotel_code = CommonEnums.ReportHotelCode
			}).First<THHotel>()._name;
			this.inint();
		}

		/// <summary>
		/// Reloads the report. The year and month are read from the combo boxes inside load_data,
		/// not here.
		/// </summary>
		private void RadButton_Click(object sender, RoutedEventArgs e)
		{
			this.Load_Reprot();
		}

		/// <summary>
		/// Parameter 0 gets the hotel name and parameter 1 gets the same period literal that
		/// load_data passes to QueryBusiness. Values.Add appends to each parameter's default-value
		/// list on every call rather than replacing it. LoadDocument makes the viewer render the
		/// document, which in turn raises LocateDataSource.
		/// </summary>
		private void Load_Reprot()
		{
			this.report.Report.ReportParameters[0].DefaultValue.Values.Add(this.hotelName);
			this.report.Report.ReportParameters[1].DefaultValue.Values.Add("月报");
			this.ReportViewer.LoadDocument(this.document);
		}

		/// <summary>
		/// Runs each time the document asks for data. Whatever load_data returns becomes the
		/// report's data set.
		/// </summary>
		private void OnLocateDataSource(object sender, LocateDataSourceEventArgs args)
		{
			args.Data = this.load_data();
		}

		/// <summary>
		/// Builds one BusinessByRptModels row. The Old* properties carry the same month of the
		/// previous year and the unprefixed properties carry the selected month. Both halves use
		/// the same field mapping from the same kind of source object, so a change to one mapping
		/// normally needs the matching change in the other.
		/// </summary>
		private object load_data()
		{
			// Fallbacks, used when a combo box shows blank text: the current year and month.
			string selectYear = DateTime.Now.Year.ToString();
			string selectMonth = DateTime.Now.Month.ToString();
			// Dispatcher.Invoke runs the delegate synchronously on the thread that owns the combo
			// box, so the captured selectYear is updated before the next statement. This lets
			// load_data run on a thread that does not own the controls.
			this.ComBoxByYear.Dispatcher.Invoke(new Action(delegate()
			{
				if (!string.IsNullOrWhiteSpace(this.ComBoxByYear.Text))
				{
					selectYear = this.ComBoxByYear.Text;
				}
			}), new object[0]);
			// Same pattern for the month. The text is one of the numbers 1 to 12 that inint put
			// into the list.
			this.ComBoxByMonth.Dispatcher.Invoke(new Action(delegate()
			{
				if (!string.IsNullOrWhiteSpace(this.ComBoxByMonth.Text))
				{
					selectMonth = this.ComBoxByMonth.Text;
				}
			}), new object[0]);
			List<BusinessByRptModels> list = new List<BusinessByRptModels>();
			BusinessByCompute businessByCompute = new BusinessByCompute();
			// The selected month's totals come back as page. The previous year's figures are read
			// afterwards from HBusinessReportsLastYearByMonth on the same businessByCompute
			// instance.
			HSumBusinessReports page = businessByCompute.QueryBusiness("月报", selectYear, selectMonth);
			BusinessByRptModels businessByRptModels = new BusinessByRptModels();
			businessByRptModels.TableTitle = "当月发生";
			// With no last-year record, none of the Old* properties are assigned here, and only
			// the current-month half can be filled.
			bool hasLastYear = businessByCompute.HBusinessReportsLastYearByMonth != null;
			if (hasLastYear)
			{
				// Convert.ToDecimal, ToInt32 and ToSingle return zero for a boxed null, so a null
				// nullable source field is reported as 0 instead of throwing.
				businessByRptModels.OldBusinissHandin = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.Revenues);
				businessByRptModels.OldRoomRecharge = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.RoomRevenue);
				businessByRptModels.OldRoomAllRecharge = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._full_room_fee);
				businessByRptModels.OldRoomHalfRecharge = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._half_room_fee);
				businessByRptModels.OldHourRoom = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._hour_room_fee);
				businessByRptModels.OldRentDiscount = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._discount_room_fee);
				businessByRptModels.OldExtraBedFee = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._extra_room_fee);
				businessByRptModels.OldRoomBar = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.GuestRoomBar);
				businessByRptModels.OldMiniBar = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._minbar_fee);
				businessByRptModels.OldCateringfee = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._catering_fee);
				businessByRptModels.OldBathroomItem = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._bathroom_fee);
				businessByRptModels.OldCompensation = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._damages_fee);
				businessByRptModels.OldMeeting = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._meeting_fee);
				businessByRptModels.OldPhone = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._tel_fee);
				businessByRptModels.OldOthera = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._others_fee);
				businessByRptModels.OldGuestAccount = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.FrontGathering);
				businessByRptModels.OldCash = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._stage_cash);
				businessByRptModels.OldBankCard = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._stage_card);
				businessByRptModels.OldCheck = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._stage_cheque);
				businessByRptModels.OldMemberCard = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._stage_member_card);
				businessByRptModels.OldBill = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._stage_ledge);
				businessByRptModels.OldFreeOrder = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._stage_free);
				businessByRptModels.OldVoucher = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._stage_voucher);
				businessByRptModels.OldOtherb = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._stage_others);
				businessByRptModels.OldThirdPartyCollection = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._third_consume);
				businessByRptModels.OldReceptionBanlance = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.GuestAccount);
				businessByRptModels.OldCurrentPeriod = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.GuestAccountCurr);
				businessByRptModels.OldOldBanlance = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._stage_old_balance);
				// Finance has no source field and is always zero.
				businessByRptModels.OldFinance = Convert.ToDecimal(0);
				businessByRptModels.OldMemberValue = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.MembershipValue);
				businessByRptModels.OldCashValue = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._member_cash);
				businessByRptModels.OldSwipeValue = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._member_card);
				businessByRptModels.OldGivingValue = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._member_present);
				businessByRptModels.OldAliValue = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._member_ali);
				businessByRptModels.OldWXinValue = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._member_wxin);
				businessByRptModels.OldQTValue = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._member_others);
				businessByRptModels.OldMemberSavingComsumption = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.MemberPrepaidConsumption);
				businessByRptModels.OldMemberCardNum = Convert.ToInt32(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._member_count);
				businessByRptModels.OldUnitAdvanceRecption = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.UnitMediAdvances);
				businessByRptModels.OldUCash = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._unit_medi_cash);
				businessByRptModels.OldUBankCard = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._unit_medi_card);
				businessByRptModels.OldUCheck = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._unit_medi_cheque);
				businessByRptModels.OldUAli = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._unit_medi_ali);
				businessByRptModels.OldUWXin = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._unit_medi_wxin);
				businessByRptModels.OldTransferReceivable = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.TurnReceivable);
				businessByRptModels.OldUnitBill = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._turn_receivables_unit);
				businessByRptModels.OldAgencyBill = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._turn_receivables_medi);
				businessByRptModels.OldReceivableBack = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ReceivableRecovery);
				businessByRptModels.OldRCarsh = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._receivable_recovery_cash);
				businessByRptModels.OldRBankCard = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._receivable_recovery_card);
				// OldRCheck is not cheque recovery alone. It is the sum of the cheque, WeChat Pay,
				// Alipay and zdy recovery amounts, with each null counted as zero. For example,
				// 100 cheque, null WeChat, 50 Alipay and 20 zdy give 170. The conditional
				// expressions pass the nullable value through unchanged; the null-to-zero step is
				// Convert.ToDecimal on a boxed null.
				decimal? receivable_recovery_cheque = businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._receivable_recovery_cheque;
				decimal oldChequeRecovery = Convert.ToDecimal((receivable_recovery_cheque != null) ? new decimal?(receivable_recovery_cheque.GetValueOrDefault()) : default(decimal?));
				decimal? receivable_recovery_wechat_pay = businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._receivable_recovery_wechat_pay;
				decimal oldChequeWeChatRecovery = oldChequeRecovery + Convert.ToDecimal((receivable_recovery_wechat_pay != null) ? new decimal?(receivable_recovery_wechat_pay.GetValueOrDefault()) : default(decimal?));
				decimal? receivable_recovery_ali_pay = businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._receivable_recovery_ali_pay;
				decimal oldChequeWeChatAliRecovery = oldChequeWeChatRecovery + Convert.ToDecimal((receivable_recovery_ali_pay != null) ? new decimal?(receivable_recovery_ali_pay.GetValueOrDefault()) : default(decimal?));
				decimal? receivable_recovery_zdy = businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._receivable_recovery_zdy;
				businessByRptModels.OldRCheck = oldChequeWeChatAliRecovery + Convert.ToDecimal((receivable_recovery_zdy != null) ? new decimal?(receivable_recovery_zdy.GetValueOrDefault()) : default(decimal?));
				// The room sales statistic has no source and is fixed at zero. The room counts and
				// occupancy rates that follow are converted to float.
				businessByRptModels.OldRoomSalesStatistic = Convert.ToSingle(0);
				businessByRptModels.OldTotalRoom = Convert.ToSingle(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._all_room_total);
				businessByRptModels.OldRepairRoom = Convert.ToSingle(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._repair_room_total);
				businessByRptModels.OldForSaleRoom = Convert.ToSingle(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._available_room_total);
				businessByRptModels.OldSoldRoom = Convert.ToSingle(businessByCompute.HBusinessReportsLastYearByMonth.RoomSalesNum);
				businessByRptModels.OldFITRoom = Convert.ToSingle(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._private_room_total);
				businessByRptModels.OldTeamRoom = Convert.ToSingle(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._team_room_total);
				businessByRptModels.OldTRentRate = Convert.ToSingle(businessByCompute.HBusinessReportsLastYearByMonth.OccupancyOfSum);
				businessByRptModels.OldARentRate = Convert.ToSingle(businessByCompute.HBusinessReportsLastYearByMonth.OccupancyOfAvailable);
				businessByRptModels.OldRoomChargeIncome = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.RoomRevenue);
				businessByRptModels.OldAveRoomCharge = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.AveragePrice);
				businessByRptModels.OldAverageYield = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.AverageRevenue);
				businessByRptModels.OldAgencyCommission = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._commission);
				businessByRptModels.OldAliPay = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._ali_pay);
				businessByRptModels.OldWeChatPay = Convert.ToDecimal(businessByCompute.HBusinessReportsLastYearByMonth.ThSumBusiness._wechat_pay);
			}
			bool hasPage = !page.Equals(null);
			if (hasPage)
			{
				string firstValue = HotelConnect.SearchHSysConstant(new THSysConstant
				{
					_code = "T_HTIME"
				}).FirstOrDefault<THSysConstant>()._first_value;
				// The range runs from the first to the last calendar day of the selected month.
				// AddMonths(1) reaches the first day of the next month and AddDays(-1) steps back
				// one day, so month 4 gives day 1 to day 30. The date text is built as
				// year-month-01 and parsed by Convert.ToDateTime under the current culture.
				List<DateTime> beginAndEndBusinessDate = this.GetBeginAndEndBusinessDate(Convert.ToDateTime(string.Format("{0}-{1}-01 00:00:00", selectYear, selectMonth)).Date, Convert.ToDateTime(string.Format("{0}-{1}-01 00:00:00", selectYear, selectMonth)).Date.AddMonths(1).AddDays(-1.0));
				// QueryDate is the first of the month at midnight. StartTime and EndTime are the
				// actual business-day boundaries found by GetBeginAndEndBusinessDate, so they can
				// carry a time of day.
				businessByRptModels.QueryDate = Convert.ToDateTime(string.Format("{0}-{1}-01 00:00:00", selectYear, selectMonth));
				businessByRptModels.StartTime = beginAndEndBusinessDate[0];
				businessByRptModels.EndTime = beginAndEndBusinessDate[1];
				// Hotel receives a fixed title literal, not hotelName.
				businessByRptModels.Hotel = "营业月报";
				businessByRptModels.BusinissHandin = Convert.ToDecimal(page.Revenues);
				businessByRptModels.RoomRecharge = Convert.ToDecimal(page.RoomRevenue);
				businessByRptModels.RoomAllRecharge = Convert.ToDecimal(page.ThSumBusiness._full_room_fee);
				businessByRptModels.RoomHalfRecharge = Convert.ToDecimal(page.ThSumBusiness._half_room_fee);
				businessByRptModels.HourRoom = Convert.ToDecimal(page.ThSumBusiness._hour_room_fee);
				businessByRptModels.RentDiscount = Convert.ToDecimal(page.ThSumBusiness._discount_room_fee);
				businessByRptModels.ExtraBedFee = Convert.ToDecimal(page.ThSumBusiness._extra_room_fee);
				businessByRptModels.RoomBar = Convert.ToDecimal(page.GuestRoomBar);
				businessByRptModels.MiniBar = Convert.ToDecimal(page.ThSumBusiness._minbar_fee);
				businessByRptModels.cateringBar = Convert.ToDecimal(page.ThSumBusiness._catering_fee);
				businessByRptModels.BathroomItem = Convert.ToDecimal(page.ThSumBusiness._bathroom_fee);
				businessByRptModels.Compensation = Convert.ToDecimal(page.ThSumBusiness._damages_fee);
				businessByRptModels.Meeting = Convert.ToDecimal(page.ThSumBusiness._meeting_fee);
				businessByRptModels.Phone = Convert.ToDecimal(page.ThSumBusiness._tel_fee);
				businessByRptModels.Othera = Convert.ToDecimal(page.ThSumBusiness._others_fee);
				businessByRptModels.GuestAccount = Convert.ToDecimal(page.FrontGathering);
				businessByRptModels.Cash = Convert.ToDecimal(page.ThSumBusiness._stage_cash);
				businessByRptModels.BankCard = Convert.ToDecimal(page.ThSumBusiness._stage_card);
				businessByRptModels.Check = Convert.ToDecimal(page.ThSumBusiness._stage_cheque);
				businessByRptModels.MemberCard = Convert.ToDecimal(page.ThSumBusiness._stage_member_card);
				businessByRptModels.Bill = Convert.ToDecimal(page.ThSumBusiness._stage_ledge);
				businessByRptModels.FreeOrder = Convert.ToDecimal(page.ThSumBusiness._stage_free);
				businessByRptModels.Voucher = Convert.ToDecimal(page.ThSumBusiness._stage_voucher);
				businessByRptModels.Otherb = Convert.ToDecimal(page.ThSumBusiness._stage_others);
				businessByRptModels.ThirdPartyCollection = Convert.ToDecimal(page.ThSumBusiness._third_consume);
				businessByRptModels.ReceptionBanlance = Convert.ToDecimal(page.GuestAccount);
				businessByRptModels.CurrentPeriod = Convert.ToDecimal(page.GuestAccountCurr);
				businessByRptModels.OldBanlance = Convert.ToDecimal(page.ThSumBusiness._stage_old_balance);
				businessByRptModels.Finance = Convert.ToDecimal(0);
				businessByRptModels.MemberValue = Convert.ToDecimal(page.MembershipValue);
				businessByRptModels.CashValue = Convert.ToDecimal(page.ThSumBusiness._member_cash);
				businessByRptModels.SwipeValue = Convert.ToDecimal(page.ThSumBusiness._member_card);
				businessByRptModels.GivingValue = Convert.ToDecimal(page.ThSumBusiness._member_present);
				businessByRptModels.AliValue = Convert.ToDecimal(page.ThSumBusiness._member_ali);
				businessByRptModels.WXinValue = Convert.ToDecimal(page.ThSumBusiness._member_wxin);
				businessByRptModels.QTValue = Convert.ToDecimal(page.ThSumBusiness._member_others);
				businessByRptModels.MemberSavingComsumption = Convert.ToDecimal(page.MemberPrepaidConsumption);
				businessByRptModels.MemberCardNum = Convert.ToInt32(page.ThSumBusiness._member_count);
				businessByRptModels.UnitAdvanceRecption = Convert.ToDecimal(page.UnitMediAdvances);
				businessByRptModels.UCash = Convert.ToDecimal(page.ThSumBusiness._unit_medi_cash);
				businessByRptModels.UBankCard = Convert.ToDecimal(page.ThSumBusiness._unit_medi_card);
				businessByRptModels.UCheck = Convert.ToDecimal(page.ThSumBusiness._unit_medi_cheque);
				businessByRptModels.UAli = Convert.ToDecimal(page.ThSumBusiness._unit_medi_ali);
				businessByRptModels.UWXin = Convert.ToDecimal(page.ThSumBusiness._unit_medi_wxin);
				businessByRptModels.TransferReceivable = Convert.ToDecimal(page.TurnReceivable);
				businessByRptModels.UnitBill = Convert.ToDecimal(page.ThSumBusiness._turn_receivables_unit);
				businessByRptModels.AgencyBill = Convert.ToDecimal(page.ThSumBusiness._turn_receivables_medi);
				businessByRptModels.ReceivableBack = Convert.ToDecimal(page.ReceivableRecovery);
				businessByRptModels.RCarsh = Convert.ToDecimal(page.ThSumBusiness._receivable_recovery_cash);
				businessByRptModels.RBankCard = Convert.ToDecimal(page.ThSumBusiness._receivable_recovery_card);
				// Same four-way sum as the last-year half: RCheck totals the cheque, WeChat Pay,
				// Alipay and zdy recovery amounts, with each null counted as zero.
				decimal? receivable_recovery_cheque2 = page.ThSumBusiness._receivable_recovery_cheque;
				decimal chequeRecovery = Convert.ToDecimal((receivable_recovery_cheque2 != null) ? new decimal?(receivable_recovery_cheque2.GetValueOrDefault()) : default(decimal?));
				decimal? receivable_recovery_wechat_pay2 = page.ThSumBusiness._receivable_recovery_wechat_pay;
				decimal chequeWeChatRecovery = chequeRecovery + Convert.ToDecimal((receivable_recovery_wechat_pay2 != null) ? new decimal?(receivable_recovery_wechat_pay2.GetValueOrDefault()) : default(decimal?));
				decimal? receivable_recovery_ali_pay2 = page.ThSumBusiness._receivable_recovery_ali_pay;
				decimal chequeWeChatAliRecovery = chequeWeChatRecovery + Convert.ToDecimal((receivable_recovery_ali_pay2 != null) ? new decimal?(receivable_recovery_ali_pay2.GetValueOrDefault()) : default(decimal?));
				decimal? receivable_recovery_zdy2 = page.ThSumBusiness._receivable_recovery_zdy;
				businessByRptModels.RCheck = chequeWeChatAliRecovery + Convert.ToDecimal((receivable_recovery_zdy2 != null) ? new decimal?(receivable_recovery_zdy2.GetValueOrDefault()) : default(decimal?));
				// Fixed at zero, as in the last-year half.
				businessByRptModels.RoomSalesStatistic = 0f;
				businessByRptModels.TotalRoom = Convert.ToSingle(page.ThSumBusiness._all_room_total);
				businessByRptModels.RepairRoom = Convert.ToSingle(page.ThSumBusiness._repair_room_total);
				businessByRptModels.ForSaleRoom = Convert.ToSingle(page.ThSumBusiness._available_room_total);
				businessByRptModels.SoldRoom = Convert.ToSingle(page.RoomSalesNum);
				businessByRptModels.FITRoom = Convert.ToSingle(page.ThSumBusiness._private_room_total);
				businessByRptModels.TeamRoom = Convert.ToSingle(page.ThSumBusiness._team_room_total);
				businessByRptModels.TRentRate = Convert.ToSingle(page.OccupancyOfSum);
				businessByRptModels.ARentRate = Convert.ToSingle(page.OccupancyOfAvailable);
				businessByRptModels.RoomChargeIncome = Convert.ToDecimal(page.RoomRevenue);
				businessByRptModels.AveRoomCharge = Convert.ToDecimal(page.AveragePrice);
				businessByRptModels.AverageYield = Convert.ToDecimal(page.AverageRevenue);
				businessByRptModels.AgencyCommission = Convert.ToDecimal(page.ThSumBusiness._commission);
				businessByRptModels.AliPay = Convert.ToDecimal(page.ThSumBusiness._ali_pay);
				businessByRptModels.WeChatPay = Convert.ToDecimal(page.ThSumBusiness._wechat_pay);
			}
			// The list always holds exactly one row, even when neither half was filled, so the
			// report binds one record.
			list.Add(businessByRptModels);
			return list;
		}

		/// <summary>
		/// Returns exactly two values: [0] is a start time and [1] an end time. Business days
		/// between the two dates are sorted latest first, so Last is the earliest day and First the
		/// latest. If days 1, 2 and 3 are found, the start comes from day 1's record and the end
		/// from day 3's. Value on those nullable fields throws if a record has no time.
		/// </summary>
		private List<DateTime> GetBeginAndEndBusinessDate(DateTime startDate, DateTime endDate)
		{
			List<DateTime> list = new List<DateTime>();
			List<HBusinessReports> businessDays = (from cc in HotelConnect.SearchHBusiness(new THBusiness
			{
				_business_start_datetime = new DateTime?(startDate.Date),
				_business_end_datetime = new DateTime?(endDate.Date),
				_hotel_code = CommonEnums.ReportHotelCode
			})
			orderby cc.TuBusiness._business_date descending
			select cc).ToList<HBusinessReports>();
			bool hasBusinessDays = businessDays.Count > 0;
			if (hasBusinessDays)
			{
				list.Add(businessDays.Last<HBusinessReports>().TuBusiness._business_start_datetime.Value);
				list.Add(businessDays.First<HBusinessReports>().TuBusiness._business_end_datetime.Value);
			}
			else
			{
				// When the month has no business days, the range falls back to the business day
				// dated yesterday, whatever month was asked for. If there is none, the current
				// time is used for both ends.
				ObservableCollection<HBusinessReports> yesterday = HotelConnect.SearchHBusiness(new THBusiness
				{
					_business_date = new DateTime?(DateTime.Now.AddDays(-1.0).Date),
					_hotel_code = CommonEnums.ReportHotelCode
				});
				bool hasYesterday = yesterday.Count > 0;
				if (hasYesterday)
				{
					list.Add(yesterday.First<HBusinessReports>().TuBusiness._business_start_datetime.Value);
					list.Add(yesterday.First<HBusinessReports>().TuBusiness._business_end_datetime.Value);
				}
				else
				{
					// Each entry reads DateTime.Now separately, so the two values can differ by a
					// few ticks.
					list.Add(DateTime.Now);
					list.Add(DateTime.Now);
				}
			}
			return list;
		}

		/// <summary>
		/// Rebuilds both combo boxes and then loads the report. It therefore needs report, document
		/// and hotelName to be set already; the constructor calls it only after setting them.
		/// Calling it again appends the parameter values once more through Load_Reprot.
		/// </summary>
		public void inint()
		{
			this.ComBoxByMonth.Items.Clear();
			this.ComBoxByYear.Items.Clear();
			// Year strings come from the server. The month list is always the numbers 1 to 12, and
			// index month - 1 preselects the current month.
			ObservableCollection<string> years = HotelConnect.SelectAllYear();
			for (int i = 1; i <= 12; i++)
			{
				BusinessByMonth.ComboBoxItem newItem = new BusinessByMonth.ComboBoxItem
				{
					Text = i.ToString()
				};
				this.ComBoxByMonth.Items.Add(newItem);
			}
			this.ComBoxByMonth.SelectedIndex = DateTime.Now.Month - 1;
			foreach (string year in years)
			{
				BusinessByMonth.ComboBoxItem newItem = new BusinessByMonth.ComboBoxItem
				{
					Text = year.ToString()
				};
				this.ComBoxByYear.Items.Add(newItem);
			}
			// If the server returns no years, the current year is inserted. The year box then
			// always has an entry for load_data to read.
			bool noYears = this.ComBoxByYear.Items.Count <= 0;
			if (noYears)
			{
				this.ComBoxByYear.Items.Insert(0, new BusinessByMonth.ComboBoxItem
				{
					Text = DateTime.Now.Year.ToString(),
					Value = 0
				});
			}
			// Selects the last year in the list, in whatever order SelectAllYear returned the
			// years.
			this.ComBoxByYear.SelectedIndex = this.ComBoxByYear.Items.Count - 1;
			this.Load_Reprot();
		}

		/// <summary>
		/// Drill-down from the main report. The link text has the form key=value&amp;key=value.
		/// ChildrenReportName must be present or the lookup throws; it names an .rdlx file in the
		/// same folder as the main report.
		/// </summary>
		private void ReportViewer_HyperLink(object sender, HyperLinkEventArgs e)
		{
			string link = e.HyperLink.ToString();
			Dictionary<object, object> dictionary = this.HyperLinkToDictionary(link);
			this.childrenRptName = dictionary["ChildrenReportName"].ToString();
			string childReportFile = this.CurrentFileLocation + this.childrenRptName + ".rdlx";
			PageReport pageReport = new PageReport(new FileInfo(childReportFile));
			PageDocument pageDocument = new PageDocument(pageReport);
			// The child document pulls its rows through getDataSource, which chooses a list by
			// childrenRptName. Both the name and the lists are therefore set before the child is
			// loaded at the end of this method.
			pageDocument.LocateDataSource += this.getDataSource;
			// Only parameters whose names appear as link keys get a value. The others keep the
			// defaults from the .rdlx.
			for (int i = 0; i < pageReport.Report.ReportParameters.Count; i++)
			{
				string name = pageReport.Report.ReportParameters[i].Name;
				bool hasParameter = dictionary.ContainsKey(name);
				if (hasParameter)
				{
					pageReport.Report.ReportParameters[i].DefaultValue.Values.Add(dictionary[name].ToString());
				}
			}
			// Marks the link as handled so the viewer does not also process it.
			e.Handled = true;
			// All three lists are cleared, not just the one about to be filled. Rows from an
			// earlier drill-down then cannot appear here, and the row check below counts only the
			// branch that runs now.
			this.result.Clear();
			this.unitResult.Clear();
			this.yskResult.Clear();
			// Two report names share the accounts query. Business_Type may list several types
			// separated by commas. Each type gets its own query and the results are appended, so
			// A,B makes two calls. A trailing comma yields an empty type that is still queried.
			bool isAccountsReport = "BusinessChildrenRpt".Equals(this.childrenRptName) || "BusinessFFChildrenRpt".Equals(this.childrenRptName);
			if (isAccountsReport)
			{
				string[] businessTypes = dictionary["Business_Type"].ToString().Split(new char[]
				{
					','
				});
				foreach (string businessType in businessTypes)
				{
					// StartTime and EndTime from the link bound the consume-time window. A missing
					// key or unparsable value throws here.
					this.result.AddRange(HotelConnect.QueryHAccountsPage(new THAccounts
					{
						_business_type = businessType,
						_consume_time = new DateTime?(Convert.ToDateTime(dictionary["StartTime"].ToString())),
						_consume_time2 = new DateTime?(Convert.ToDateTime(dictionary["EndTime"].ToString())),
						_hotel_code = CommonEnums.ReportHotelCode
					}, null).List.ToList<Accounts>());
				}
			}
			else
			{
				bool isUnitReport = "BusinessUnitChildrenRpt".Equals(this.childrenRptName);
				if (isUnitReport)
				{
					// The query dictionary is built once. Only its BusinessType entry is
					// overwritten for each type before each call.
					Dictionary<object, object> unitQuery = new Dictionary<object, object>();
					unitQuery.Add("HotelCode", CommonEnums.ReportHotelCode);
					unitQuery.Add("StartCreateTime", Convert.ToDateTime(dictionary["StartTime"].ToString()));
					unitQuery.Add("EndCreateTime", Convert.ToDateTime(dictionary["EndTime"].ToString()));
					unitQuery.Add("BusinessType", string.Empty);
					string[] businessTypes = dictionary["Business_Type"].ToString().Split(new char[]
					{
						','
					});
					foreach (string businessType in businessTypes)
					{
						unitQuery["BusinessType"] = businessType;
						this.unitResult.AddRange(HotelConnect.QueryHUnitAccountPage(unitQuery, null).List.ToList<CustomerManagement.Bussiness.AClearingModel>());
					}
				}
				else
				{
					bool isYskReport = "BusinessUnitYSKChildrenRpt".Equals(this.childrenRptName);
					if (isYskReport)
					{
						// Same per-type loop as the unit branch, using SelectTHUnitAndMediYSKAcc.
						Dictionary<object, object> yskQuery = new Dictionary<object, object>();
						yskQuery.Add("HotelCode", CommonEnums.ReportHotelCode);
						yskQuery.Add("BusinessType", string.Empty);
						yskQuery.Add("StartCreateTime", Convert.ToDateTime(dictionary["StartTime"].ToString()));
						yskQuery.Add("EndCreateTime", Convert.ToDateTime(dictionary["EndTime"].ToString()));
						string[] businessTypes = dictionary["Business_Type"].ToString().Split(new char[]
						{
							','
						});
						foreach (string businessType in businessTypes)
						{
							yskQuery["BusinessType"] = businessType;
							this.yskResult.AddRange(HotelConnect.SelectTHUnitAndMediYSKAcc(yskQuery));
						}
					}
				}
			}
			// A child report name outside the three handled ones leaves all lists empty and ends
			// in the no-data message.
			bool hasRows = this.result.Count > 0 || this.unitResult.Count > 0 || this.yskResult.Count > 0;
			if (hasRows)
			{
				// ChildrenRpt receives the document and also loads it into its own viewer before
				// the window is shown.
				ChildrenRpt childrenRpt = new ChildrenRpt(pageDocument);
				childrenRpt.Children_ReportViewer.LoadDocument(pageDocument);
				childrenRpt.Owner = Application.Current.MainWindow;
				// ShowDialog blocks until the child window closes. Owning it by the main window
				// keeps it in front of that window.
				childrenRpt.ShowDialog();
			}
			else
			{
				Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs
				{
					Message = "无数据查看！"
				});
			}
		}

		/// <summary>
		/// Answers the child document's data request from the list the hyperlink handler just
		/// filled. The name tests must match those in ReportViewer_HyperLink. For any other name,
		/// args.Data is left unset.
		/// </summary>
		private void getDataSource(object sender, LocateDataSourceEventArgs args)
		{
			bool isAccountsReport = "BusinessChildrenRpt".Equals(this.childrenRptName) || "BusinessFFChildrenRpt".Equals(this.childrenRptName);
			if (isAccountsReport)
			{
				args.Data = this.result;
			}
			else
			{
				bool isUnitReport = "BusinessUnitChildrenRpt".Equals(this.childrenRptName);
				if (isUnitReport)
				{
					args.Data = this.unitResult;
				}
				else
				{
					bool isYskReport = "BusinessUnitYSKChildrenRpt".Equals(this.childrenRptName);
					if (isYskReport)
					{
						args.Data = this.yskResult;
					}
				}
			}
		}

		/// <summary>
		/// Splits the text into pairs on '&amp;' and each pair on '='. For example, a=1&amp;b=2
		/// gives {a: 1, b: 2}. A pair with no '=' throws IndexOutOfRangeException, and a repeated
		/// key throws from Dictionary.Add. Text after a second '=' is dropped, so a=1=2 gives a: 1.
		/// Values are not URL-decoded. Keys are strings stored as object, and string equality lets
		/// string lookups find them.
		/// </summary>
		public Dictionary<object, object> HyperLinkToDictionary(string hyperLink)
		{
			Dictionary<object, object> dictionary = new Dictionary<object, object>();
			string[] pairs = hyperLink.Split(new char[]
			{
				'&'
			});
			foreach (string pair in pairs)
			{
				string[] keyAndValue = pair.Split(new char[]
				{
					'='
				});
				dictionary.Add(keyAndValue[0], keyAndValue[1]);
			}
			return dictionary;
		}

		/// <summary>
		/// Exports the main document, never a drill-down child, to a single-sheet .xls file. Any
		/// exception from the dialog or the rendering is caught and replaced by a generic error
		/// message without details.
		/// </summary>
		private void Export_Button_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
				saveFileDialog.Filter = "*.xls|.xls";
				saveFileDialog.FileName = "营业月报";
				bool saved = saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
				if (saved)
				{
					ExcelRenderingExtensionSettings excelRenderingExtensionSettings = new ExcelRenderingExtensionSettings
					{
						FileFormat = FileFormat.Xls,
						MultiSheet = false
					};
					ExcelRenderingExtension excelRenderingExtension = new ExcelRenderingExtension();
					// DirectoryInfo only splits the chosen path: Parent is the target folder and
					// Name is the file name, which loses its extension. The rendering extension
					// writes its output through this provider into that folder.
					FileStreamProvider streamProvider = new FileStreamProvider(new DirectoryInfo(saveFileDialog.FileName).Parent, Path.GetFileNameWithoutExtension(new DirectoryInfo(saveFileDialog.FileName).Name));
					this.document.Render(excelRenderingExtension, streamProvider, excelRenderingExtensionSettings.GetSettings());
					MessageBox.Show("文件已经成功导出！");
				}
			}
			catch (Exception)
			{
				MessageBox.Show("导出文件错误请检查相关设置！");
			}
		}

		/// <summary>
		/// The main report and its document are created once in the constructor and reused by every
		/// reload and export.
		/// </summary>
		private PageDocument document;

		private PageReport report;

		/// <summary>
		/// Folder holding the main and child .rdlx files, under the application base directory.
		/// </summary>
		private string CurrentFileLocation = AppDomain.CurrentDomain.BaseDirectory + "Reports\\AR\\";

		/// <summary>
		/// Drill-down rows, written by ReportViewer_HyperLink and read by getDataSource. For a
		/// given child report, only the list that matches childrenRptName is used.
		/// </summary>
		private List<Accounts> result = new List<Accounts>();

		private List<CustomerManagement.Bussiness.AClearingModel> unitResult = new List<CustomerManagement.Bussiness.AClearingModel>();

		private List<CommChildReport> yskResult = new List<CommChildReport>();

		/// <summary>
		/// Set once in the constructor and passed to report parameter 0 on each load.
		/// </summary>
		private string hotelName = string.Empty;

		/// <summary>
		/// Name of the last child report opened. It decides both which list gets filled and which
		/// list getDataSource returns.
		/// </summary>
		private string childrenRptName = string.Empty;

		/// <summary>
		/// Combo box entry. ToString returns Text, so the entry's display text is the year or month
		/// number itself.
		/// </summary>
		public class ComboBoxItem
		{
			public string Text { get; set; }

			public object Value { get; set; }

			public override string ToString()
			{
				return Text;
			}
		}
	}
}
