/*
 * Shows a member-card recharge detail report for the configured report hotel, filtered by date
 * range, card number, business project and operator. The constructor fills the project and
 * operator combo boxes, resolves the hotel name and renders once. After that, each filter control
 * writes straight into the shared ReportInPutPar field PAR. Nothing is queried again until the
 * query button calls DisplayReport. When the report asks for data, DataSet1 gets card records from
 * MemberConnect, narrowed on the client to recharge rows when no project is chosen, and DataSet2
 * gets PAR itself.
 */
using Common;
using Model.HotelService;
using Model.MemberService;
using Model.ServiceConnect;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Reports.View
{
    /// <summary>
    /// MemberCardRechargeDetailsReport.xaml 的交互逻辑
    /// </summary>
    public partial class MemberCardRechargeDetailsReport : UserControl
    {
        private GrapeCity.ActiveReports.Document.PageDocument document;
        private string hotelName = string.Empty;
        private CommReport crp = new CommReport();

        /// <summary>
        /// Defaults to midnight yesterday through 23:59:59 today, since EndTime is tomorrow's
        /// midnight minus one second.
        /// </summary>
        ReportInPutPar PAR = new ReportInPutPar
        {
            StartTime = DateTime.Now.Date.AddDays(-1),
            EndTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1)
        };
        public MemberCardRechargeDetailsReport()
        {
            InitializeComponent();
            // Both combo boxes are filled before the first display, and each starts on its 全部
            // entry, which stands for no filter.
            BindProjectCombox();
            BindCreaterCombox();
            PAR.HotelCode = CommonEnums.ReportHotelCode;
            crp.OnLoadData += new LoadDataDelegate(crp_OnLoadData);
            THHotel queryHotel = HotelConnect.SearchHHotel(new THHotel { _hotel_code = CommonEnums.ReportHotelCode }).First();
            hotelName = queryHotel._name;
            this.BeginDate.DateTimeText = PAR.StartTime.ToString();
            this.EndDate.DateTimeText = PAR.EndTime.ToString();

            crp.DisplayReport(this.ReportViewer, "MemberCardRechargeDetailsRpt.rdlx", hotelName, null);
        }

        /// <summary>
        /// 绑定业务项目
        /// </summary>
        private void BindProjectCombox()
        {
            // This entry's Value is the text 全部, but Projectlist_SelectionChanged tests Text
            // first, so that Value never reaches PAR.
            ComboBoxItem cboAll = new ComboBoxItem() { Text = "全部", Value = "全部" };
            ComboBoxItem cboHYXJCZ = new ComboBoxItem { Text = Constants.PROJECTHYXJCZ, Value = Constants.YWCZCODE };
            ComboBoxItem cboHYYHKCZ = new ComboBoxItem { Text = Constants.PROJECTHYYHKCZ, Value = Constants.YWCZSRYHK };
            ComboBoxItem cboHYAliCZ = new ComboBoxItem { Text = Constants.PROJECTHYAliCZ, Value = Constants.YWCZSRAli };
            ComboBoxItem cboHYWXinCZ = new ComboBoxItem { Text = Constants.PROJECTHYWXinCZ, Value = Constants.YWCZSRWXin };
            ComboBoxItem cboHYZH = new ComboBoxItem { Text = Constants.PROJECTHYZS, Value = Constants.YWCZZSCODE };
            Projectlist.Items.Insert(0, cboAll);
            Projectlist.Items.Insert(1, cboHYXJCZ);
            Projectlist.Items.Insert(2, cboHYYHKCZ);
            Projectlist.Items.Insert(3, cboHYAliCZ);
            Projectlist.Items.Insert(4, cboHYWXinCZ);
            Projectlist.Items.Insert(5, cboHYZH);
            Projectlist.SelectedIndex = 0;
        }
        /// <summary>
        /// 绑定操作员
        /// </summary>
        private void BindCreaterCombox()
        {
            // The operator list comes from the hotel of User.GetHotel(), which is looked up
            // separately from CommonEnums.ReportHotelCode used for the report query.
            ObservableCollection<THUser> userList = Model.WareHouseConnect.SearchHUser(new THUser { _hotel_code = User.GetHotel()._hotel_code });
            // The all entry has a null Value, so Createrlist_SelectionChanged must catch it by
            // Text before it calls Value.ToString().
            ComboBoxItem cbAll = new ComboBoxItem
            {
                Text = "全部",
                Value = null
            };
            Createrlist.Items.Insert(0, cbAll);
            foreach (THUser user in userList)
            {
                ComboBoxItem cb = new ComboBoxItem
                {
                    Text = user._name,
                    Value = user._user_id

                };
                Createrlist.Items.Add(cb);
            }
            Createrlist.SelectedIndex = 0;
        }

        #region 报表数据源方法
        //获得数据源
        private void OnLocateDataSource(object sender, GrapeCity.ActiveReports.LocateDataSourceEventArgs args)
        {
            if (args.DataSourceName == "DataSource1")
            {
                if (args.DataSetName == "DataSet1")
                {
                    args.Data = load_data();
                }
                if (args.DataSetName == "DataSet2")
                {
                    args.Data = GetDateData();
                }
            }
        }
        private object crp_OnLoadData(ReportDataSet rds)
        {
            if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet1")
                return load_data();
            else if (rds.DataSource == "DataSource1" && rds.DataSet == "DataSet2")
                return GetDateData();
            return null;
        }
        private object load_data()
        {
            List<TMemberCardConsume> list = MemberConnect.SelectTuMembeCardRecord(PAR);
            // With no project chosen, the server query runs without a business type. In that case
            // only rows whose _project_name contains 充值 are kept, and any other row is dropped.
            // Choosing a specific project skips this step and relies on the server's filtering.
            if (PAR.BusinessType == null)
            {
                list = list.Where(t => t._project_name.Contains("充值")).ToList();
            }
            return list;
        }
        private object GetDateData()
        {
            // DataSet2 is a one-item list wrapping PAR, so the report header reads the live filter
            // values.
            return new List<ReportInPutPar> { PAR };
        }
        #endregion

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilding the report makes load_data run again with whatever filters PAR holds at
            // this moment.
            crp.DisplayReport(this.ReportViewer, "MemberCardRechargeDetailsRpt.rdlx", hotelName, null);
        }
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            crp.ExprtOut("会员卡充值明细表");
        }

        #region 条件编辑事件
        /// <summary>
        /// 选择日期
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BeginDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A failed parse keeps the earlier start time rather than resetting it.
            PAR.StartTime = DateTime.TryParse(this.BeginDate.DateTimeText, out DateTime begin) ? begin : PAR.StartTime;
        }
        private void EndDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PAR.EndTime = DateTime.TryParse(this.EndDate.DateTimeText, out DateTime end) ? end : PAR.EndTime;
        }

        private void RadWatermarkTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.CardNo.Text.Trim().Length == 0)
            {
                // Blank or whitespace-only card text becomes null rather than an empty string.
                PAR.MemberCard = null;
                return;
            }
            PAR.MemberCard = this.CardNo.Text.Trim();
        }

        /// <summary>
        /// The "全部" check reads the newly selected item; a null selection would throw at cbox.Text.
        /// </summary>
        private void Projectlist_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem cbox = (sender as Telerik.Windows.Controls.RadComboBox).SelectedItem as ComboBoxItem;
            if (cbox.Text.Equals("全部"))
            {
                PAR.BusinessType = null;
                return;
            }
            // Any other item passes its code, one of the Constants values set in
            // BindProjectCombox, to the server query. This also turns off the client-side recharge
            // filter in load_data.
            PAR.BusinessType = cbox.Value.ToString();
        }

        private void Createrlist_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem cbox = (sender as Telerik.Windows.Controls.RadComboBox).SelectedItem as ComboBoxItem;
            if (cbox.Text.Equals("全部"))
            {
                PAR.Creater = null;
                return;
            }
            // The operator filter stores the selected user's _user_id as text.
            PAR.Creater = cbox.Value.ToString();
        }
        #endregion

    }

}
