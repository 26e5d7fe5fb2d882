/*
 * Shows a daily manager report for one business date and can export it to an Excel file. The
 * constructor loads the report layout, sets the date picker to yesterday, wires the data callback
 * and loads the document. Whenever the document is loaded, the report engine calls
 * OnLocateDataSource once per dataset, and each getter reads the picker's date at that moment. So
 * the reload button simply reloads the same document to pick up a new date. GetBusinessData
 * flattens a daily business summary into a single row, while the two check-in getters return row
 * lists from the hotel service.
 */
using Common;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Export.Excel.Page;
using GrapeCity.ActiveReports.Rendering.IO;
using Model;
using Model.HotelModels;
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
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using Winform = System.Windows.Forms;

namespace Reports.View
{
    /// <summary>
    /// Interaction logic for ManagerDaily.xaml
    /// </summary>
    public partial class ManagerDaily : UserControl
    {
        /// <summary>
        /// Folder under the application base directory holding the report layout files; the
        /// trailing backslash lets file names be appended directly.
        /// </summary>
        private string CurrentFileLocation = AppDomain.CurrentDomain.BaseDirectory + @"Reports\AR\";
        private PageDocument document;
        private PageReport report;
        /// <summary>
        /// 构造函数
        /// </summary>
        public ManagerDaily()
        {
            InitializeComponent();
            SelectDates.SelectedDate = System.DateTime.Now.AddDays(-1);
            // The layout is read from disk here, so a missing ManagerDailyRpt.rdlx makes the
            // constructor throw.
            report = new PageReport(new FileInfo(CurrentFileLocation + "ManagerDailyRpt.rdlx"));
            document = new PageDocument(report);
            // Registered before the first load so that the data requests raised while loading
            // reach OnLocateDataSource.
            document.LocateDataSource += new LocateDataSourceEventHandler(OnLocateDataSource);
            Load_Reprot();
        }

        /// <summary>
        /// 加载报表按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            // Reloading the same document makes the engine ask for data again, and the getters
            // then read the newly picked date.
            Load_Reprot();
        }

        /// <summary>
        /// 加载报表
        /// </summary>
        void Load_Reprot()
        {
            string hotelName = string.Empty;
            // The title comes from the signed-in user's hotel: its name is used directly when it
            // has a code, otherwise a name is looked up in the hotel list.
            string hotelCode = Common.User.GetHotel()._hotel_code;
            if (string.IsNullOrWhiteSpace(hotelCode))
                hotelName = HotelConnect.SearchHHotelList(new THHotel { _hotel_code = hotelCode }).FirstOrDefault()._name;
            else
                hotelName = Common.User.GetHotel()._name;

            //设置标题
            report.Report.ReportParameters[0].DefaultValue.Values[0] = hotelName;
            ReportViewer.LoadDocument(document);
        }

        /// <summary>
        /// Routes each dataset request to its getter by name; a dataset name that matches none
        /// leaves args.Data unset.
        /// </summary>
        void OnLocateDataSource(object sender, LocateDataSourceEventArgs args)
        {
            if (args.DataSourceName == "DataSource1")
            {
                if (args.DataSetName == "BusinessDataSet")
                {
                    args.Data = GetBusinessData();
                }
                if (args.DataSetName == "CheckInGuestDataSet")
                {
                    args.Data = GetCheckInGuestData();
                }
                if (args.DataSetName == "CheckInRoomTypeDataSet")
                {
                    args.Data = GetCheckInRoomTypeData();
                }
            }
        }

        /// <summary>
        /// 经营数据
        /// </summary>
        /// <returns></returns>
        public object GetBusinessData()
        {
            // Falls back to the current time when the picker has no date selected.
            System.DateTime selectedDateValue = System.DateTime.Now;
            // The picker is read through its Dispatcher, so the read runs on the control's own
            // thread whichever thread raised the data request.
            SelectDates.Dispatcher.Invoke(new Action(
            delegate()
            {
                if (SelectDates.SelectedDate != null)
                {
                    selectedDateValue = SelectDates.SelectedDate.Value;
                }
            }));
            // The report binds to a collection, so the single summary row is wrapped in a list.
            List<BusinessByRptModels> bpList = new List<BusinessByRptModels>();
            BusinessByCompute bbc = new BusinessByCompute();
            // Computes the summary for the daily period covering the chosen date.
            HBusinessReports report = bbc.QueryDays("日报", selectedDateValue);
            BusinessByRptModels rpmodel = new BusinessByRptModels();
            // With no summary or no business record, the list still gets one row, built with
            // default values.
            if (report != null && report.TuBusiness != null)
            {
                // The business date is converted through its string form; a null start, end or
                // business date shows the current time instead.
                rpmodel.QueryDate = report.TuBusiness._business_date == null ? System.DateTime.Now : System.DateTime.Parse(report.TuBusiness._business_date.ToString());
                rpmodel.StartTime = report.TuBusiness._business_start_datetime == null ? System.DateTime.Now : report.TuBusiness._business_start_datetime.Value;
                rpmodel.EndTime = report.TuBusiness._business_end_datetime == null ? System.DateTime.Now : report.TuBusiness._business_end_datetime.Value;
                rpmodel.Hotel = "营业日报";

                // Revenue totals and per-category fees are copied one to one, each converted to
                // decimal.
                rpmodel.BusinissHandin = Convert.ToDecimal(report.Revenues);
                rpmodel.RoomRecharge = Convert.ToDecimal(report.RoomRevenue);
                rpmodel.RoomAllRecharge = Convert.ToDecimal(report.TuBusiness._full_room_fee);
                rpmodel.RoomHalfRecharge = Convert.ToDecimal(report.TuBusiness._half_room_fee);
                rpmodel.HourRoom = Convert.ToDecimal(report.TuBusiness._hour_room_fee);
                rpmodel.RentDiscount = Convert.ToDecimal(report.TuBusiness._discount_room_fee);
                rpmodel.ExtraBedFee = Convert.ToDecimal(report.TuBusiness._extra_room_fee);
                rpmodel.RoomBar = Convert.ToDecimal(report.GuestRoomBar);
                rpmodel.MiniBar = Convert.ToDecimal(report.TuBusiness._minbar_fee);
                rpmodel.cateringBar = Convert.ToDecimal(report.TuBusiness._catering_fee);
                rpmodel.BathroomItem = Convert.ToDecimal(report.TuBusiness._bathroom_fee);
                rpmodel.Compensation = Convert.ToDecimal(report.TuBusiness._damages_fee);
                rpmodel.Meeting = Convert.ToDecimal(report.TuBusiness._meeting_fee);
                rpmodel.Phone = Convert.ToDecimal(report.TuBusiness._tel_fee);
                rpmodel.Othera = Convert.ToDecimal(report.TuBusiness._others_fee);
                // cateringBar is overwritten with the sum of seven fees, the catering fee set
                // above included. For example, minibar 10, catering 20, bathroom 5 and the rest 0
                // give 35.
                rpmodel.cateringBar = Convert.ToDecimal(rpmodel.MiniBar + rpmodel.cateringBar + rpmodel.BathroomItem + rpmodel.Compensation + rpmodel.Meeting + rpmodel.Phone + rpmodel.Othera);
                rpmodel.GuestAccount = Convert.ToDecimal(report.FrontGathering);
                rpmodel.Cash = Convert.ToDecimal(report.TuBusiness._stage_cash);
                rpmodel.BankCard = Convert.ToDecimal(report.TuBusiness._stage_card);
                rpmodel.Check = Convert.ToDecimal(report.TuBusiness._stage_cheque);
                rpmodel.MemberCard = Convert.ToDecimal(report.TuBusiness._stage_member_card);
                rpmodel.Bill = Convert.ToDecimal(report.TuBusiness._stage_ledge);
                rpmodel.FreeOrder = Convert.ToDecimal(report.TuBusiness._stage_free);
                rpmodel.Voucher = Convert.ToDecimal(report.TuBusiness._stage_voucher);
                rpmodel.Otherb = Convert.ToDecimal(report.TuBusiness._stage_others);
                rpmodel.ThirdPartyCollection = Convert.ToDecimal(report.TuBusiness._third_consume);
                rpmodel.ReceptionBanlance = Convert.ToDecimal(report.GuestAccount);
                rpmodel.CurrentPeriod = Convert.ToDecimal(report.GuestAccountCurr);
                rpmodel.OldBanlance = Convert.ToDecimal(report.TuBusiness._stage_old_balance);
                // Finance is always reported as zero.
                rpmodel.Finance = Convert.ToDecimal(0);
                rpmodel.MemberValue = Convert.ToDecimal(report.MembershipValue);
                rpmodel.CashValue = Convert.ToDecimal(report.TuBusiness._member_cash);
                rpmodel.SwipeValue = Convert.ToDecimal(report.TuBusiness._member_card);
                rpmodel.GivingValue = Convert.ToDecimal(report.TuBusiness._member_present);
                rpmodel.AliValue = Convert.ToDecimal(report.TuBusiness._member_ali);
                rpmodel.WXinValue = Convert.ToDecimal(report.TuBusiness._member_wxin);
                rpmodel.QTValue = Convert.ToDecimal(report.TuBusiness._member_others);
                rpmodel.MemberSavingComsumption = Convert.ToDecimal(report.MemberPrepaidConsumption);
                rpmodel.MemberCardNum = Convert.ToInt32(report.TuBusiness._member_count);
                rpmodel.UnitAdvanceRecption = Convert.ToDecimal(report.UnitMediAdvances);
                rpmodel.UCash = Convert.ToDecimal(report.TuBusiness._unit_medi_cash);
                rpmodel.UBankCard = Convert.ToDecimal(report.TuBusiness._unit_medi_card);
                rpmodel.UCheck = Convert.ToDecimal(report.TuBusiness._unit_medi_cheque);
                rpmodel.UAli = Convert.ToDecimal(report.TuBusiness._unit_medi_ali);
                rpmodel.UWXin = Convert.ToDecimal(report.TuBusiness._unit_medi_wxin);
                rpmodel.TransferReceivable = Convert.ToDecimal(report.TurnReceivable);
                rpmodel.UnitBill = Convert.ToDecimal(report.TuBusiness._turn_receivables_unit);
                rpmodel.AgencyBill = Convert.ToDecimal(report.TuBusiness._turn_receivables_medi);
                rpmodel.ReceivableBack = Convert.ToDecimal(report.ReceivableRecovery);
                rpmodel.RCarsh = Convert.ToDecimal(report.TuBusiness._receivable_recovery_cash);
                rpmodel.RBankCard = Convert.ToDecimal(report.TuBusiness._receivable_recovery_card);
                rpmodel.RCheck = Convert.ToDecimal(report.TuBusiness._receivable_recovery_cheque);
                // Room counts and occupancy rates are stored as float, unlike the money fields,
                // which are decimal.
                rpmodel.RoomSalesStatistic = 0.0f;
                rpmodel.TotalRoom = Convert.ToSingle(report.TuBusiness._all_room_total);
                rpmodel.RepairRoom = Convert.ToSingle(report.TuBusiness._repair_room_total);
                rpmodel.ForSaleRoom = Convert.ToSingle(report.TuBusiness._available_room_total);
                rpmodel.SoldRoom = Convert.ToSingle(report.RoomSalesNum);
                rpmodel.FITRoom = Convert.ToSingle(report.TuBusiness._private_room_total);
                rpmodel.TeamRoom = Convert.ToSingle(report.TuBusiness._team_room_total);
                rpmodel.TRentRate = Convert.ToSingle(report.OccupancyOfSum);
                rpmodel.ARentRate = Convert.ToSingle(report.OccupancyOfAvailable);
                // Holds the same room revenue value as RoomRecharge above.
                rpmodel.RoomChargeIncome = Convert.ToDecimal(report.RoomRevenue);
                rpmodel.AveRoomCharge = Convert.ToDecimal(report.AveragePrice);
                rpmodel.AverageYield = Convert.ToDecimal(report.AverageRevenue);
                rpmodel.AgencyCommission = Convert.ToDecimal(report.TuBusiness._commission);
                rpmodel.AliPay = Convert.ToDecimal(report.TuBusiness._ali_pay);
                rpmodel.WeChatPay = Convert.ToDecimal(report.TuBusiness._wechat_pay);
            }
            // The row is added even when nothing was filled in.
            bpList.Add(rpmodel);
            return bpList;
        }

        /// <summary>
        /// 获得入住宾客数据
        /// </summary>
        /// <returns></returns>
        public object GetCheckInGuestData()
        {
            // Same date lookup as in GetBusinessData: the picker is read on its own thread, with
            // the current time as the fallback.
            System.DateTime selectedDateValue = System.DateTime.Now;
            this.SelectDates.Dispatcher.Invoke(new Action(
            delegate()
            {
                if (SelectDates.SelectedDate != null)
                {
                    selectedDateValue = SelectDates.SelectedDate.Value;
                }
            }));
            // Filtered by the report hotel code from CommonEnums, not by the signed-in user's
            // hotel used for the title.
            var list = HotelConnect.SearchHCheckinAnalysisByGuest(new THCheckinAnalysisByGuest { BusinessDate = selectedDateValue, HotelCode = CommonEnums.ReportHotelCode });
            // Rows are ordered by Id. The query stays deferred, so the sorting happens when the
            // report engine enumerates it.
            var obj = from cc in list
                      orderby cc.Id
                      select cc;
            return obj;
        }

        /// <summary>
        /// Returns the check-in analysis by room type for the chosen business date and the report
        /// hotel code.
        /// </summary>
        public object GetCheckInRoomTypeData()
        {
            System.DateTime selectedDateValue = System.DateTime.Now;
            this.SelectDates.Dispatcher.Invoke(new Action(
            delegate()
            {
                if (SelectDates.SelectedDate != null)
                {
                    selectedDateValue = SelectDates.SelectedDate.Value;
                }
            }));
            // Unlike the guest data, these rows are materialised into a list before they are
            // returned.
            return (from cca in HotelConnect.SearchHCheckinAnalysisByRoomtype(new THCheckinAnalysisByRoomtype { BusinessDate = selectedDateValue, HotelCode = CommonEnums.ReportHotelCode }) select cca).ToList();
        }

        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Winform.SaveFileDialog sfd = new Winform.SaveFileDialog();
                // The file name is only a default; the user can change it in the dialog.
                sfd.Filter = "*.xls|.xls";
                sfd.FileName = "经理日报";
                if (sfd.ShowDialog() == Winform.DialogResult.OK)
                {
                    ExcelRenderingExtensionSettings settings = new ExcelRenderingExtensionSettings();
                    // Exports in the older .xls format onto a single sheet rather than one sheet
                    // per page.
                    settings.FileFormat = FileFormat.Xls;
                    settings.MultiSheet = false;
                    var excelRenderingExtension = new ExcelRenderingExtension();
                    // The chosen path is split into its parent folder and its name without
                    // extension, because the provider takes a directory and a base file name.
                    var outputProvider = new FileStreamProvider(new DirectoryInfo(sfd.FileName).Parent, Path.GetFileNameWithoutExtension(new DirectoryInfo(sfd.FileName).Name));
                    // Renders the document that is currently loaded, so the export uses the date
                    // from the last load.
                    document.Render(excelRenderingExtension, outputProvider, settings.GetSettings());
                    System.Windows.MessageBox.Show("文件已经成功导出！");
                }
            }
            catch (Exception)
            {
                // Any failure, from the dialog through rendering, ends here with one general
                // message and no details.
                System.Windows.MessageBox.Show("导出文件错误请检查相关设置！");
            }
        }
    }
}
