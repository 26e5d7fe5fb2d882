/*
 * Builds a front-desk check-in detail report. SearchReport reads the date pickers and the cashier
 * box, queries check-in records, turns each record into a row with running totals, sums the
 * group-account figures and hands everything to the report viewer. The viewer then calls back into
 * OnLocateDataSource, which serves the row list for DataSet1 and a one-row date range for
 * DataSet2. For that reason u_list and PAR must be filled before DisplayReport runs. The
 * constructor runs a search at once, and the search button and Enter in the cashier box run it
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Model;
using Model.ServiceConnect;
using Model.HotelService;
using Model.UserModels;
using Model.UserService;
using Reports.ReportModels;
using GrapeCity.ActiveReports.Export.Excel;
using Common;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports;
using System.Data;
using ReportInPutPar = Model.HotelService.ReportInPutPar;

namespace Reports.View
{
    public partial class CheckinFeatDetailReport : UserControl
    {
        /// <summary>
        /// Report returned by the last display. Export writes this one out, so it always reflects
        /// the latest search.
        /// </summary>
        PageDocument document = null;
        
        /// <summary>
        /// Group-account figures are kept as text because they are passed to the viewer as report
        /// parameters. Each search overwrites them.
        /// </summary>
        string _teamNum = "0";
        string _teamConsume = "0";
        string _teamRoom = "0";
        string _teamNights = "0";
        string hotelName = string.Empty;

        /// <summary>
        /// Starts as the first of the current month through now, but SearchReport replaces both
        /// ends with the picker values before the report reads it.
        /// </summary>
        ReportInPutPar PAR = new ReportInPutPar
        {
            StartTime = new DateTime(DateTime.Now.Year, (DateTime.Now.Month), 1),
            EndTime = DateTime.Now
        };

        /// <summary>
        /// Rows for DataSet1, rebuilt from scratch on every search.
        /// </summary>
        List<CheckinFeatRptModel> u_list;
        public CheckinFeatDetailReport()
        {
            InitializeComponent();
            Init();
        }
        public void Init()
        {
            SearchReport();
        }
        public void SearchReport()
        {
            float _jystotalnights = 0;
            decimal _totalroomfee = 0, _totalconsume = 0;
            int _beginpage = 0;
            int _teamnum = 0;
            decimal _teamroomfee = 0;
            float _teamnights = 0;
            decimal _teamconsume = 0;
            DateTime startTime = new DateTime();
            DateTime endTime = new DateTime();
           
            // If either picker is empty, both are reset to cover today, from midnight to one
            // millisecond before the next midnight, for example 00:00:00.000 to 23:59:59.999.
            if (BeginDate.SelectedValue == null || EndDate.SelectedValue == null)
            {
                BeginDate.SelectedValue = System.DateTime.Now.Date;
                EndDate.SelectedValue = System.DateTime.Now.Date.AddDays(1).AddMilliseconds(-1);
            }
            startTime = Convert.ToDateTime(BeginDate.SelectedValue);
            endTime = Convert.ToDateTime(EndDate.SelectedValue);
            u_list = new List<CheckinFeatRptModel>();
            TUOrderRela tmodel = new TUOrderRela()
            {
                _where_begintime = startTime,
                _where_endtime = endTime,
                _hotelcode = CommonEnums.ReportHotelCode,
            };
            // Builds a quoted, comma-separated list of four state codes in the form
            // 'a','b','c','d' for the query's state filter.
            tmodel._in_state = "'" + Constants.RZZT3 + "','" + Constants.RZZT4 + "','" + Constants.RZZT5 + "','" + Constants.RZZTFZ + "'"; 
            List<CheckinFeatModel> checkinlist = UserConnect.QueryCheckinFeatPage(tmodel, null).List.ToList();
            // Both subsets are taken before the zero-amount and cashier filters below, so group
            // counts and sums include rows that are left out of the detail list.
            var _zlist = checkinlist.Where(y => y._in_state != "6" && y._main_mark == "1").ToList();
            var _tlist = checkinlist.Where(z => z._group_mark == "2").ToList();
            // Drops rows that have neither a room fee nor other spending from the detail rows.
            checkinlist.RemoveAll(y => y._roomfee == 0 && y._consume == 0);
            if (Cashier.Text != "")
            {
                checkinlist = checkinlist.Where(z => z._cashier.Contains(Cashier.Text)).ToList();
            }
            foreach (var item in checkinlist)
            {
                CheckinFeatRptModel index = new CheckinFeatRptModel();
                index.StartTime = startTime;
                index.EndTime = endTime;
                index.Cashier = item._cashier;
                index.Roomno = item._room_no;
                index.GuestName = item._guest_name;
                index.RoomType = item._room_type;
                index.RoomPrice = Convert.ToDecimal(item._price);
                index.CheckinTime = Convert.ToDateTime(item._checkin_time);
                index.CheckoutTime = Convert.ToDateTime(item._out_time);
                // For records in state "3", the due checkout time is shown instead of the recorded
                // out time.
                if (item._in_state == "3")
                {
                    index.CheckoutTime = Convert.ToDateTime(item._due_outtime);
                }
                index.num = 1;
                index.Nights = Convert.ToSingle(item._jys);
                index.RoomFee = Convert.ToDecimal(item._roomfee);
                index.Consume = Convert.ToDecimal(item._consume);
                // Running totals, so row n carries the sum of rows 1 to n. With room fees 100, 200
                // and 50, the RoomFeeTotal values are 100, 300 and 350.
                _beginpage += index.num;
                _jystotalnights += index.Nights;
                _totalroomfee += index.RoomFee;
                _totalconsume += index.Consume;
                index.NumTotal = _beginpage;
                index.NightsTotal = _jystotalnights;
                index.RoomFeeTotal = _totalroomfee;
                index.ConsumeTotal = _totalconsume;
                u_list.Add(index);
            }
            //主账团队数
            _teamnum = _zlist.Count;
            //团队账户行
            foreach (var item in _tlist)
            {
                _teamroomfee += Convert.ToDecimal(item._roomfee);
                _teamnights += Convert.ToSingle(item._jys);
                _teamconsume += Convert.ToDecimal(item._consume);
            }
            // NumTotal was a running count until now. Here every row gets the final count, so
            // three rows all show 3, while the nights, fee and spending totals stay cumulative.
            u_list.ForEach(x => x.NumTotal = _beginpage);
            u_list.ForEach(x => x.teamConsume = _teamconsume);
            u_list.ForEach(x => x.teamNights = _teamnights);
            u_list.ForEach(x => x.teamNum = _teamnum);
            u_list.ForEach(x => x.teamRoom = _teamroomfee);

            _teamRoom = _teamroomfee.ToString();
            _teamNum = _teamnum.ToString();
            _teamNights = _teamnights.ToString();
            _teamConsume = _teamconsume.ToString();

            PAR.StartTime = BeginDate.SelectedValue;
            PAR.EndTime = EndDate.SelectedValue;
            // First throws if the hotel lookup returns nothing, and then no report is displayed.
            hotelName = Model.ServiceConnect.HotelConnect.SearchHHotel(new THHotel
            {
                _hotel_code = Common.CommonEnums.ReportHotelCode
            }).First()._name;
            // The viewer pulls its data later through OnLocateDataSource, and the four team
            // strings go in as report parameters.
            document = ReportViewer.DisplayReport("CheckinFeatDetailRpt.rdlx",
                new GrapeCity.ActiveReports.LocateDataSourceEventHandler(OnLocateDataSource),
                hotelName,
                _teamNum,
                _teamConsume,
                _teamRoom,
                _teamNights
                );
        }

        private void OnLocateDataSource(object sender, LocateDataSourceEventArgs args)
        {
            // Any other data source or data set name leaves args.Data unset.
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
        //报表填充
        object load_data()
        {
            return u_list;
        }

        object GetDateData()
        {
            List<ReportDateModel> dList = new List<ReportDateModel>();
            ReportDateModel model = new ReportDateModel();

            // PAR is set from the pickers in SearchReport before the report is shown; a cleared
            // picker leaves its end of the range open.
            model.StartTime = PAR.StartTime ?? DateTime.MinValue;
            model.EndTime = PAR.EndTime ?? DateTime.MaxValue;
            dList.Add(model);

            return dList;
        }

        /// <summary>
        ///   转换团队账户数据--将团队账一并列入主账户
        /// </summary>
        /// <param name="mainOrder">主账户</param>
        /// <param name="teamOrder">团队账户</param>
        public void HandleTeamOrder(List<CheckinFeatModel> mainOrder, List<CheckinFeatModel> teamOrder)
        {
            // For each main record, gathers the team records that share its _rela_code. Only when
            // the main record itself is in that list and at least one other remains does it take
            // the first other record's cashier. For example, a group of M, T1 and T2 gives M the
            // cashier of T1. Remove uses the record type's Equals.
            foreach (var item in mainOrder)
            {
                var teamList = teamOrder.Where(x => x._rela_code == item._rela_code).ToList();
                if (teamList.Remove(item) && teamList.Count > 0)
                {
                    item._cashier = teamList[0]._cashier;
                }
            }
        }

        private void Cashier_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter starts a new search, and other keys are ignored.
            if (e.Key != Key.Enter)
            {
                return;
            }
            SearchReport();
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            SearchReport();
        }
        //设置导出函数
        private void Export_Button_Click(object sender, RoutedEventArgs e)
        {
            // Exports the document from the last search under the given title.
            document.ExprtOut("前台业绩明细");
        }
    }
}
