/*
 * Shows per-receptionist totals over a date range, by default from the first of this month to the
 * end of today. The constructor fills the receptionist combo with "全部" and the salesman users of
 * the logged-in user's hotel, and shows the default dates. It then hooks crp_OnLoadData and
 * renders for the report hotel code. When no receptionist is chosen, load_data fetches the totals
 * and then runs one extra server query per row to fill room and team counts. The date and combo
 * handlers only change PAR; the change takes effect on the next render.
 */
using Common;
using Common.Control;
using GrapeCity.ActiveReports.Extensibility.Rendering.Components;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using Reports.ReportCommon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Reports.View
{
    /// <summary>
    /// 接待员业绩汇总表
    /// </summary>
    public partial class ReceptionistReport : UserControl
    {
        private CommReport crp = new CommReport();
        //报表数据库列字符串
        private string hotelName = string.Empty;                                     //账户名字符串
        /// <summary>
        /// EndTime is midnight tomorrow minus one millisecond (23:59:59.999). The EndDate handler
        /// instead subtracts one second.
        /// </summary>
        private ReportInPutPar PAR = new ReportInPutPar() { StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), EndTime = DateTime.Now.Date.AddDays(1).AddMilliseconds(-1) };   //报表查询条件

        public ReceptionistReport()
        {
            InitializeComponent();
            // The user list is filtered by _salesman = 1 and by the logged-in user's hotel code.
            // The report itself uses CommonEnums.ReportHotelCode.
            ObservableCollection<THUser> userList = WareHouseConnect.SearchHUser(new THUser() {_salesman = 1, _hotel_code = User.GetUser()._hotel_code});
            // Index 0 is the "全部" entry, which receptionist_SelectionChanged turns into a null
            // filter.
            Receptionist.Items.Insert(0, new ComboBoxItem() { Text = "全部",Value = "全部" });
            for (int i = 0; i < userList.Count; i++)
            {
                // Each user sits at i + 1, after "全部". Its Value is the user id that becomes
                // PAR.Receptionist.
                Receptionist.Items.Insert(i + 1, new ComboBoxItem() { Text = userList[i]._name, Value = userList[i]._user_id });
            }

            BeginDate.DateTimeText = PAR.StartTime.ToString();
            EndDate.DateTimeText = PAR.EndTime.ToString();

            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);
            hotelName = HotelConnect.SearchHHotel(new THHotel() { _hotel_code = CommonEnums.ReportHotelCode }).First()._name;
            PAR.HotelCode = CommonEnums.ReportHotelCode;
            crp.DisplayReport(ReportViewer, "ReceptionistReport.rdlx", hotelName);
        }
        /// <summary>
        /// 给ReportViewer控件加载数据
        /// </summary>
        /// <param name="rds">ReportDataSet的实体类</param>
        /// <returns></returns>
        object crp_OnLoadData(ReportDataSet rds)
        {
            if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet1")
            {
                return load_data();
            }
            else if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet2")
            {
                return GetDateData();
            }
            // Data sets other than DataSet1 and DataSet2 get no data.
            return null;
        }
        object load_data()
        {
            ReceptionistResult[] Daylist = HotelConnect.SelectReceptionistTotal(PAR);

            // Counts are filled only for the unfiltered case. With one receptionist selected, rows
            // keep whatever Roomnum and Teamnum the totals call returned.
            if (string.IsNullOrEmpty(PAR.Receptionist))
            {
                for (int i = 0; i < Daylist.Length; i++)
                {
                    // A separate parameter object per row keeps the shared PAR's Receptionist null
                    // while each row is queried.
                    ReportInPutPar par=new ReportInPutPar
                        {
                            EndTime = PAR.EndTime,
                            StartTime = PAR.StartTime,
                            HotelCode = PAR.HotelCode,
                            Receptionist = Daylist[i].Receptionist
                        };
                  Dictionary<object, object>[] count= HotelConnect.SelectReceptionistRoomAndTeam(par);

                  // Only the first dictionary is read. An empty result or a missing "roomnum" or
                  // "teamroomnum" key throws, as does a non-numeric value.
                  Daylist[i].Roomnum = Convert.ToInt32(count[0]["roomnum"].ToString());
                  Daylist[i].Teamnum = Convert.ToInt32(count[0]["teamroomnum"].ToString());
                }              
            }
            // Returns the same array, updated in place with the counts.
            return Daylist;
        }
        //绑定需要的打印相关的信息
        object GetDateData()
        {
            List<ReportDateModel> dateModelList = new List<ReportDateModel>();
            ReportDateModel dateModel = new ReportDateModel();
            // Header row for DataSet2. It carries the current range and hotel name.
            dateModel.StartTime = PAR.StartTime.Value;
            dateModel.EndTime = PAR.EndTime.Value;
            dateModel.HotelName = hotelName;
            dateModelList.Add(dateModel);
            return dateModelList;
        }
        /// <summary>
        /// 显示报表
        /// </summary>
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            crp.DisplayReport(ReportViewer, "ReceptionistReport.rdlx", hotelName);
        }
        //报表导出
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            crp.ExprtOut("接单员业绩汇总表");
        }
        //开始日期指定
        private void BeginDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PAR.StartTime = DateTime.TryParse(BeginDate.DateTimeText, out DateTime begin) ? begin : PAR.StartTime;
        }
        //结束日期指定
        private void EndDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any time on day D becomes D 23:59:59. A failed parse keeps the old end.
            PAR.EndTime = DateTime.TryParse(EndDate.DateTimeText, out DateTime end) ? end.Date.AddDays(1).AddSeconds(-1) : PAR.EndTime;
        }
  
        private void receptionist_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem cbi = (sender as Telerik.Windows.Controls.RadComboBox).SelectedItem as ComboBoxItem;
            // Matching is by the display text "全部". Any other item filters by its user id.
            if (cbi.Text.Equals("全部"))
            {
                PAR.Receptionist = null;
                return;
            }

            PAR.Receptionist = cbi.Value.ToString(); ;
        }
    }
}
