/*
 * Code-behind for the booking management board: it connects button, checkbox, pager, tab and
 * list-box events to DestineManagementViewModel. That view model holds the booking list, the date
 * rows with their check flags, and the selected date window. Most actions run a service call or
 * open a modal window, then reload the list. The reload usually goes through CheckTimeRefresh when
 * any date row is checked; otherwise "最近15天" calls Refresh and the other windows call
 * QueryReserveList with an explicit start and end. When the auto-cancel system constant equals 1,
 * the constructor starts a background loop that every half second marshals onto the UI thread and
 * cancels bookings whose keep time has passed.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using System.Threading;
using Model;
using Telerik.Windows.Controls;
using Common;
using DestineManagement.ViewModel;
using DestineManagement.ChildWindow;
using DestineManagement.Bussiness;
using Model.UserService;
using Common.Control;
using Telerik.Windows.Controls.GridView;
using Model.HotelService;
using Model.UserModels;
using Model.ServiceConnect;
using log4net;
using Common.Event;
using System;
using Common.ShowWindow;
using THAccounts = Model.HotelService.THAccounts;

namespace DestineManagement.View
{
    /// <summary>
    /// DestineManagementView.xaml 的交互逻辑
    /// </summary>
    public partial class DestineManagementView : UserControl
    {
        /// <summary>
        /// Shared by every handler and by the auto-cancel loop. The constructor binds it as
        /// DataContext, and most handlers re-read it from there before use.
        /// </summary>
        private DestineManagementViewModel _vm;

        /// <summary>
        /// Created only when the auto-cancel constant is 1. As a background thread it does not keep
        /// the process alive, and its loop has no exit condition of its own.
        /// </summary>
        private Thread _thread;

        #region 控件

        private RadButton _rab;

        #endregion

        /// <summary>
        /// Read once in the constructor. The value 1 starts the auto-cancel loop, and inside that
        /// loop it is also the number of minutes added to a keep time, so a booking kept at 10:00
        /// becomes due at 10:01.
        /// </summary>
        private int _ydtime;//预订自动取消的时间

        /// <summary>
        /// 构造函数服务加入ViewModel层
        /// </summary>
        /// <param name="container"></param>
        /// <param name="regionManager"></param>
        public DestineManagementView(IUnityContainer container, IRegionManager regionManager)
        {
            // The view model is built from the injected container and region manager before the
            // XAML loads, and is bound as DataContext right after, so handlers that read
            // DataContext find this same instance.
            _vm = new DestineManagementViewModel(container, regionManager);
            InitializeComponent();
            this.DataContext = _vm;
            //预订自动取消的时间
            string ydtime = HotelConnect.SearchHSysConstant(new THSysConstant() { _name = "客房预订自动取消" }).First()._first_value;
            // The constant row's first value must parse as an int: First throws when the lookup
            // returns no row, and Parse throws on non-numeric text, and either one fails the
            // constructor.
            _ydtime = int.Parse(ydtime);
            // Any value other than 1 leaves automatic cancellation off and _thread null.
            if (_ydtime == 1)
            {
                _thread = new Thread(AupdateReserve);
                _thread.IsBackground = true;
                _thread.Start();
            }
        }

        #region 预订单查询

        /// <summary>
        /// Opens the booking window for a new booking, then reloads the list once the modal window
        /// closes.
        /// </summary>
        private void Btn_Destine_Click(object sender, RoutedEventArgs e)
        {
            _vm = this.DataContext as DestineManagementViewModel;
            DestineWindow t_Destine = new DestineWindow();
            t_Destine.ShowDialog();
            // Checked date rows take priority over the selected window, and the reload starts
            // again at the first page.
            if (_vm._DestineTimeList.Where(o => o._IsChecked == true).Count() > 0)
            {
                _vm.CheckTimeRefresh(Constants.PageIndex, Constants.Pagesize);
                return;
            }
            // These defaults are overwritten by each case that queries; a window text matching
            // none of the cases reloads nothing.
            DateTime startTime = DateTime.Now, endTime = DateTime.Now.AddDays(15);
            switch (_vm.SelectOrderDate.OrderDate)
            {
                // The recent window reloads through Refresh, which takes no explicit dates.
                case "最近15天":
                    _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                    return;
                case "前15天":
                    // Previous window: from 15 days ago up to yesterday, so today is left out.
                    startTime = DateTime.Now.AddDays(-15);
                    endTime = DateTime.Now.AddDays(-1);
                    // The pager is reset before the query so that the grid and the request both
                    // stand on the start page.
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
                case "15天后":
                    // Later window: from 16 to 196 days ahead, a 180-day span that begins the day
                    // after the recent window's 15-day end.
                    startTime = DateTime.Now.AddDays(16);
                    endTime = DateTime.Now.AddDays(196);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
            }
        }

        #region 预订列表全选按钮

        /// <summary>
        /// Header checkbox of the date list: sets every date row to the header's state, then
        /// reloads by checked dates.
        /// </summary>
        private void ck_allselect_Click(object sender, RoutedEventArgs e)
        {
            _vm = this.DataContext as DestineManagementViewModel;
            // A null or empty date list changes nothing here, but the reload below still runs.
            if (_vm._DestineTimeList != null && _vm._DestineTimeList.Count > 0)
            {
                if (ck_allselect.IsChecked == true)
                {
                    foreach (DestineTimeBusModel item in _vm._DestineTimeList)
                    {
                        item._IsChecked = true;
                    }
                }
                else
                {
                    foreach (DestineTimeBusModel item in _vm._DestineTimeList)
                    {
                        item._IsChecked = false;
                    }
                    // With everything unchecked, the window falls back to the "最近15天" entry;
                    // FirstOrDefault gives null if that entry is missing from OrderDateList.
                    _vm.SelectOrderDate = _vm.OrderDateList.FirstOrDefault(x => x.OrderDate == "最近15天");
                }
            }
            // Runs for both states, so with every row unchecked CheckTimeRefresh is called with no
            // checked dates.
            _vm.CheckTimeRefresh(Constants.PageIndex, Constants.Pagesize);
        }

        #endregion

        #region 预订列表选中按钮

        /// <summary>
        /// Per-row date checkbox: it treats the row's _IsChecked as the row's current state, keeps
        /// the header box in step with the rows, and reloads.
        /// </summary>
        private void ck_ckroom_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ckBox = sender as CheckBox;
            _vm = this.DataContext as DestineManagementViewModel;
            var item = ckBox.DataContext as DestineTimeBusModel;
            // A sender whose DataContext is not a date row does nothing.
            if (item != null)
            {
                if (item._IsChecked == true)
                {
                    //除了自己以外，其余的都是被选中的
                    if (_vm._DestineTimeList.Where(o => o._IsChecked == false).Count() == 0)
                    {
                        // The header box is turned on only when no row is left unchecked; with
                        // three rows, all three must be checked.
                        ck_allselect.IsChecked = true;
                    }
                }
                else
                {
                    // When any row is unchecked, the header box is cleared. The window is also
                    // reset to the "最近15天" entry, so the fallback Refresh below matches the
                    // selection.
                    if (_vm._DestineTimeList.Where(o => o._IsChecked == false).Count() > 0)
                    {
                        ck_allselect.IsChecked = false;
                    }
                    _vm.SelectOrderDate = _vm.OrderDateList.FirstOrDefault(x => x.OrderDate == "最近15天");
                }
                // While at least one row is still checked, the list follows the checked dates;
                // with none checked it falls back to Refresh for the recent window.
                if (_vm._DestineTimeList.Where(o => o._IsChecked == true).Count() > 0)
                {
                    _vm.CheckTimeRefresh(Constants.PageIndex, Constants.Pagesize);
                    return;
                }
                _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
            }
        }

        #endregion
        #endregion

        #region 修改预订单

        /// <summary>
        /// 修改预订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Update_Click(object sender, RoutedEventArgs e)
        {
            _vm = this.DataContext as DestineManagementViewModel;
            RadButton btn = sender as RadButton;
            // The booking comes from the button's DataContext, so the handler acts on the row that
            // was clicked, not on the grid selection.
            DestineManagementBusModel selecteditem = btn.DataContext as DestineManagementBusModel;
            //订单详细
            var response = UserConnect.SearchUReserve(new TUReserve() { _order_no = selecteditem._Reserve._order_no });
            // The fresh booking replaces the row's copy only when the search returns something;
            // otherwise the loaded copy is kept, and its order number is used for the room search.
            if (response.Count > 0)
            {
                selecteditem._Reserve = response.FirstOrDefault();
            }
            //订单关联房子
            var responseRoom = UserConnect.SelectDestineRoom(new TUReserve() { _order_no = selecteditem._Reserve._order_no });
            // The same rule holds for rooms: an empty result keeps the previously loaded room
            // list.
            if (responseRoom.Count > 0)
            {
                selecteditem._ReserveRoomList = responseRoom;
            }
            // Passing the item opens the window on the existing booking rather than on a new one.
            DestineWindow t_Destine = new DestineWindow(selecteditem);
            t_Destine.ShowDialog();
            // After the modal window closes, the list is reloaded the same way as after a new
            // booking.
            if (_vm._DestineTimeList.Where(o => o._IsChecked == true).Count() > 0)
            {
                _vm.CheckTimeRefresh(Constants.PageIndex, Constants.Pagesize);
                return;
            }
            DateTime startTime = DateTime.Now, endTime = DateTime.Now.AddDays(15);
            //预订搜索
            switch (_vm.SelectOrderDate.OrderDate)
            {
                case "最近15天":
                    _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                    return;
                case "前15天":
                    startTime = DateTime.Now.AddDays(-15);
                    endTime = DateTime.Now.AddDays(-1);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
                case "15天后":
                    startTime = DateTime.Now.AddDays(16);
                    endTime = DateTime.Now.AddDays(196);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
            }
        }

        #endregion

        #region 修改预留房间

        /// <summary>
        /// 修改预留房间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_TownHouse_Click(object sender, RoutedEventArgs e)
        {
            // Same steps as the update handler: the row's booking and rooms are reloaded by order
            // number, handed to the same booking window, and the list is reloaded afterwards.
            _vm = this.DataContext as DestineManagementViewModel;
            RadButton btn = sender as RadButton;
            DestineManagementBusModel selecteditem = btn.DataContext as DestineManagementBusModel;
            //订单详细
            var response = UserConnect.SearchUReserve(new TUReserve() { _order_no = selecteditem._Reserve._order_no });
            if (response.Count > 0)
            {
                selecteditem._Reserve = response.FirstOrDefault();
            }
            //订单关联房子
            var responseRoom = UserConnect.SelectDestineRoom(new TUReserve() { _order_no = selecteditem._Reserve._order_no });
            if (responseRoom.Count > 0)
            {
                selecteditem._ReserveRoomList = responseRoom;
            }
            DestineWindow t_Destine = new DestineWindow(selecteditem);
            t_Destine.ShowDialog();
            if (_vm._DestineTimeList.Where(o => o._IsChecked == true).Count() > 0)
            {
                _vm.CheckTimeRefresh(Constants.PageIndex, Constants.Pagesize);
                return;
            }
            DateTime startTime = DateTime.Now, endTime = DateTime.Now.AddDays(15);
            //预订搜索
            switch (_vm.SelectOrderDate.OrderDate)
            {
                case "最近15天":
                    _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                    return;
                case "前15天":
                    startTime = DateTime.Now.AddDays(-15);
                    endTime = DateTime.Now.AddDays(-1);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
                case "15天后":
                    startTime = DateTime.Now.AddDays(16);
                    endTime = DateTime.Now.AddDays(196);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
            }
        }

        #endregion

        #region 取消预订单

        /// <summary>
        /// Flips the row's booking state through CanCelDestine: YDZT0 goes to YDZT1, and any other
        /// state goes to YDZT0.
        /// </summary>
        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            _vm = this.DataContext as DestineManagementViewModel;
            RadButton btn = sender as RadButton;
            DestineManagementBusModel selecteditem = btn.DataContext as DestineManagementBusModel;
            if (selecteditem._Reserve._state.Equals(Constants.YDZT0))
            {
                _vm.CanCelDestine(selecteditem, Constants.YDZT1);
            }
            else
            {
                _vm.CanCelDestine(selecteditem, Constants.YDZT0);
            }
            // While any date row is checked, the list is reloaded by the checked dates only.
            if (_vm._DestineTimeList.Where(o => o._IsChecked == true).Count() > 0)
            {
                _vm.CheckTimeRefresh(Constants.PageIndex, Constants.Pagesize);
                return;
            }

            // From here the reload follows the selected window, as in the other handlers.
            DateTime startTime = DateTime.Now, endTime = DateTime.Now.AddDays(15);
            //预订搜索
            switch (_vm.SelectOrderDate.OrderDate)
            {
                case "最近15天":
                    _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                    return;
                case "前15天":
                    startTime = DateTime.Now.AddDays(-15);
                    endTime = DateTime.Now.AddDays(-1);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
                case "15天后":
                    startTime = DateTime.Now.AddDays(16);
                    endTime = DateTime.Now.AddDays(196);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
            }
        }

        #endregion

        #region NoShow操作

        /// <summary>
        /// NoShow takes one of three paths, decided by order type "6", the guarantee amount and the
        /// last arrival time. The reload below ignores checked date rows and follows only the
        /// selected window.
        /// </summary>
        private void Btn_NoShow_Click(object sender, RoutedEventArgs e)
        {
            _vm = this.DataContext as DestineManagementViewModel;
            RadButton btn = sender as RadButton;
            DestineManagementBusModel selecteditem = btn.DataContext as DestineManagementBusModel;
            // Type "6" orders with no guarantee, whether null or 0, are refused with a message,
            // and nothing is reloaded.
            if (selecteditem._Reserve._order_type == "6" && (selecteditem._Reserve._guarantee_amount == null || selecteditem._Reserve._guarantee_amount == 0))
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                handler(null, new EventHandlerArgs { Message = "该线上信用住订单为无担保订单,不允许NoShow!" });
                return;
            }

            // Type "6" with both a guarantee and a last arrival time uses the separate service
            // call. A type "6" order with a guarantee but no last arrival time falls to the else
            // branch and ChangedStateNoShow.
            if (selecteditem._Reserve._order_type == "6" && selecteditem._Reserve._last_arrival_datetime != null && selecteditem._Reserve._guarantee_amount != null)
            {
                // This acts only when the last arrival date is before today's date. For a last
                // arrival of yesterday the dialog shows; for one of today nothing changes, yet the
                // list is still reloaded.
                if (selecteditem._Reserve._last_arrival_datetime.Value.Date < DateTime.Now.Date)
                {
                    bool? res = UMessageBox.Show(Constants.TOOLTIPTITLE, "该订单为线上信用住订单,担保费:" + selecteditem._Reserve._guarantee_amount + "元,确定要NoShow吗?");
                    // A null dialog result counts as declining, the same as false.
                    if (res == null || !res.Value)
                    {
                        return;
                    }
                    // The service reply is a string compared with Constants.SUCCESS. Any other
                    // reply is shown as a failure, and the list is not reloaded.
                    string result = HotelConnect.SaveNoShowAliCreditOrder(selecteditem._Reserve._order_no);
                    if (result == Constants.SUCCESS)
                    {
                        CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                        handler(null, new EventHandlerArgs { Message = "线上信用住订单NoShow操作成功" });
                    }
                    else
                    {
                        CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                        handler(null, new EventHandlerArgs { Message = "操作失败,请检查" });
                        return;
                    }
                }
            }
            else
            {
                // Orders not of type "6", and type "6" orders without a last arrival time, change
                // state through the view model.
                _vm.ChangedStateNoShow(selecteditem);
            }
            DateTime startTime = DateTime.Now, endTime = DateTime.Now.AddDays(15);
            //预订搜索
            switch (_vm.SelectOrderDate.OrderDate)
            {
                case "最近15天":
                    _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                    return;
                case "前15天":
                    startTime = DateTime.Now.AddDays(-15);
                    endTime = DateTime.Now.AddDays(-1);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
                case "15天后":
                    startTime = DateTime.Now.AddDays(16);
                    endTime = DateTime.Now.AddDays(196);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
            }
        }

        #endregion

        #region 订单的详细信息

        /// <summary>
        /// Room rows are fetched each time a row's details are shown; collapsing a row does
        /// nothing.
        /// </summary>
        private void RadGv_DestineDetailed_RowDetailsVisibilityChanged(object sender, GridViewRowDetailsEventArgs e)
        {
            _vm = this.DataContext as DestineManagementViewModel;
            if (e.Visibility == Visibility.Visible)
            {
                var tr = (e.Row as GridViewRow).DataContext as DestineManagementBusModel;
                _vm.GetReserveRoomList(tr);
            }
        }

        #endregion

        /// <summary>
        /// Switching back to the first tab reloads the rooms of the grid's selected booking; other
        /// tabs and an empty selection do nothing.
        /// </summary>
        private void RadTabControl_SelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            _vm = this.DataContext as DestineManagementViewModel;
            RadTabControl RaTab = sender as RadTabControl;
            if (RaTab.SelectedIndex == 0)
            {
                DestineManagementBusModel selectitem = RadGv_DestineDetailed.SelectedItem as DestineManagementBusModel;
                if (selectitem != null)
                    _vm.GetReserveRoomList(selectitem);
            }
        }

        #region 分页页码变更触发事件

        /// <summary>
        /// Reloads the page the pager moved to, using e.CurrentPageIndex rather than the start
        /// page. DataPager1.PageIndex is left alone here.
        /// </summary>
        private void dataPager1_PageChanged(object sender, PageChangedEventArgs e)
        {
            // Like most handlers, this one takes the view model from DataContext when one is set.
            if (this.DataContext is DestineManagementViewModel)
                _vm = this.DataContext as DestineManagementViewModel;
            // If no view model was ever found, a page change does nothing.
            if (_vm != null)
            {
                if (_vm._DestineTimeList.Where(o => o._IsChecked == true).Count() > 0)
                {
                    _vm.CheckTimeRefresh(e.CurrentPageIndex, Constants.Pagesize);
                    return;
                }
                DateTime startTime = DateTime.Now, endTime = DateTime.Now.AddDays(15);
                switch (_vm.SelectOrderDate.OrderDate)
                {
                    case "最近15天":
                        _vm.Refresh(e.CurrentPageIndex, Constants.Pagesize);
                        return;
                    case "前15天":
                        startTime = DateTime.Now.AddDays(-15);
                        endTime = DateTime.Now.AddDays(-1);
                        if (_vm != null)
                            _vm.QueryReserveList(startTime, endTime, e.CurrentPageIndex, Constants.Pagesize);
                        break;
                    case "15天后":
                        startTime = DateTime.Now.AddDays(16);
                        endTime = DateTime.Now.AddDays(196);
                        if (_vm != null)
                            _vm.QueryReserveList(startTime, endTime, e.CurrentPageIndex, Constants.Pagesize);
                        break;
                }
            }
        }

        #endregion

        #region 取消预订房间

        /// <summary>
        /// 取消预订房间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_ReserveRoomCancel_Click(object sender, RoutedEventArgs e)
        {
            // Unlike most handlers, this one takes the view model from DataContext only while _vm
            // is still null.
            if (this._vm == null)
                _vm = this.DataContext as DestineManagementViewModel;
            RadButton btn = sender as RadButton;
            ResserveRoomModel selectitem = btn.DataContext as ResserveRoomModel;
            // Removes the clicked room row, whose DataContext is a room model rather than a
            // booking row.
            _vm.DeleteReserveRoom(selectitem);

            // The reload follows only the selected window; checked date rows are not consulted
            // here.
            DateTime startTime = DateTime.Now, endTime = DateTime.Now.AddDays(15);
            //预订搜索
            switch (_vm.SelectOrderDate.OrderDate)
            {
                case "最近15天":
                    _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                    return;
                case "前15天":
                    startTime = DateTime.Now.AddDays(-15);
                    endTime = DateTime.Now.AddDays(-1);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
                case "15天后":
                    startTime = DateTime.Now.AddDays(16);
                    endTime = DateTime.Now.AddDays(196);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
            }
        }

        #endregion

        /// <summary>
        /// 自动后台更新状态
        /// </summary>
        private void AupdateReserve()
        {
            // An exception thrown by a pass is logged, and the next pass runs after the usual
            // wait.
            while (true)
            {
                try
                {
                    // Invoke blocks this thread until the pass finishes on the UI thread. The view
                    // model, its lists and the service calls inside are therefore touched only
                    // from the UI thread, and passes never overlap.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        // The return statements inside the lambda end only the current pass, not
                        // the loop.
                        _vm = this.DataContext as DestineManagementViewModel;
                        if (_vm != null)
                        {
                            // If no booking in the loaded list has a keep time, the pass is
                            // skipped. Bookings without a keep time are left out below.
                            var noKeepTime = _vm._ReserveBusList.Where(p => p._Reserve._keep_time == null);
                            // An empty booking list also matches here, since both counts are 0.
                            if (noKeepTime.Count() == _vm._ReserveBusList.Count())
                            {
                                return;
                            }
                            // The query is lazy, so the foreach below evaluates it against the
                            // list as it stands at that moment.
                            var list = _vm._ReserveBusList.Where(item => item._Reserve._keep_time != null && item._Reserve._keep_time.Value.AddMinutes(_ydtime) <= DateTime.Now);
                            foreach (var item in list)
                            {
                                // The accounts lookup by order number runs for every due booking,
                                // including the type "6" ones that are skipped below.
                                var response = HotelConnect.SearchHAccounts(new THAccounts() { _no = item._Reserve._order_no });
                                //非线上信用住订单
                                if (!(item._Reserve._order_type == "6"))
                                {
                                    // A booking is cancelled only when its order has no account
                                    // rows, its state equals YDZT0 and every reserved room has
                                    // state "0". An empty room list also passes, because both
                                    // counts are 0.
                                    if (response.Count <= 0)
                                    {
                                        if (item._Reserve._state.Equals(Constants.YDZT0))
                                        {
                                            if (item._ReserveRoomList.Count == item._ReserveRoomList.Where(x => x._ReserveRoom._state == "0").Count())
                                            {
                                                // Uses the same CanCelDestine call as the cancel
                                                // button, with YDZT1, and then clears IsAlter on the
                                                // row.
                                                _vm.CanCelDestine(item, Constants.YDZT1);
                                                item.IsAlter = false;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }));
                }
                catch (Exception ex)
                {
                    ILog logger = LogManager.GetLogger(typeof(DestineManagementView));
                    // ex.Message becomes the log message, and the full exception is attached to
                    // the entry.
                    logger.Error(ex.Message, ex);
                }
                // A half-second pause between passes; each pass's own run time adds to it.
                Thread.Sleep(500);
            }
        }
        /// <summary>
        /// 到店操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_DJ_Click(object sender, RoutedEventArgs e)
        {
            // As in the room-cancel handler, _vm is taken from DataContext only when it is null.
            if (this._vm == null)
                _vm = this.DataContext as DestineManagementViewModel;

            // The window receives the view model's selected booking, not the row behind the
            // button, so the grid selection decides which booking is handled.
            PayReservationWindow win = new PayReservationWindow(this._vm._SelectReserveBusItem);
            win.ShowDialog();
            DateTime startTime = DateTime.Now, endTime = DateTime.Now.AddDays(15);
            //预订搜索
            switch (_vm.SelectOrderDate.OrderDate)
            {
                case "最近15天":
                    _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                    return;
                case "前15天":
                    startTime = DateTime.Now.AddDays(-15);
                    endTime = DateTime.Now.AddDays(-1);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
                case "15天后":
                    startTime = DateTime.Now.AddDays(16);
                    endTime = DateTime.Now.AddDays(196);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
            }
        }
        /// <summary>
        /// 入住: the booking of the row in the check-in window; the board is then read again.
        /// </summary>
        private void Btn_CheckIn_Click(object sender, RoutedEventArgs e)
        {
            new CheckIn.ChildWindow.CheckInNew((sender as FrameworkElement).DataContext as DestineManagementBusModel).ShowDialog();
            // Calling the list-box handler with null event args works because it reads only
            // LBoxOrderDate.SelectedItem. This also clears every checked date row before querying.
            LBoxOrderDate_SelectionChanged(LBoxOrderDate, null);
        }

        /// <summary>
        /// 预订日期LISTBOX选中变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LBoxOrderDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reads the newly chosen window from the list box, not from SelectOrderDate, and
            // queries it directly.
            if (this.DataContext is DestineManagementViewModel)
                _vm = this.DataContext as DestineManagementViewModel;

            // With no selection there is no reload.
            if (LBoxOrderDate.SelectedItem == null)
                return;
            OrderInquiryDate selectItem = LBoxOrderDate.SelectedItem as OrderInquiryDate;
            DateTime startTime = DateTime.Now, endTime = DateTime.Now.AddDays(15);
            //预订搜索
            switch (selectItem.OrderDate)
            {
                // Here the recent window queries from now to 15 days ahead through
                // QueryReserveList, where the other handlers use Refresh.
                case "最近15天":
                    startTime = DateTime.Now;
                    endTime = DateTime.Now.AddDays(15);
                    break;
                case "前15天":
                    startTime = DateTime.Now.AddDays(-15);
                    endTime = DateTime.Now.AddDays(-1);
                    break;
                case "15天后":
                    startTime = DateTime.Now.AddDays(16);
                    endTime = DateTime.Now.AddDays(196);
                    break;
                // Unknown entries keep the defaults, which match the recent 15-day window.
                default:
                    break;
            }
            // Choosing a window unchecks every date row so that later reloads follow the window.
            // ToList copies only the collection; the rows themselves are changed.
            if (_vm._DestineTimeList.Where(o => o._IsChecked == true).Count() > 0)
            {
                _vm._DestineTimeList.ToList().ForEach(x => x._IsChecked = false);
            }
            // The pager goes back to the start page before the query.
            DataPager1.PageIndex = Constants.PageIndex;

            if (_vm != null)
                _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
        }

        /// <summary>
        /// Opens the order-confirmation window for the view model's selected booking, then reloads
        /// by the selected window; checked date rows are not consulted.
        /// </summary>
        private void Btn_ConfirmOrder_Click(object sender, RoutedEventArgs e)
        {
            if (this._vm == null)
                _vm = this.DataContext as DestineManagementViewModel;

            ConfirmQunarOrder win = new ConfirmQunarOrder(this._vm._SelectReserveBusItem);
            win.ShowDialog();
            DateTime startTime = DateTime.Now, endTime = DateTime.Now.AddDays(15);
            //预订搜索
            switch (_vm.SelectOrderDate.OrderDate)
            {
                case "最近15天":
                    _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
                    return;
                case "前15天":
                    startTime = DateTime.Now.AddDays(-15);
                    endTime = DateTime.Now.AddDays(-1);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
                case "15天后":
                    startTime = DateTime.Now.AddDays(16);
                    endTime = DateTime.Now.AddDays(196);
                    DataPager1.PageIndex = Constants.PageIndex;
                    if (_vm != null)
                        _vm.QueryReserveList(startTime, endTime, DataPager1.PageIndex, Constants.Pagesize);
                    break;
            }
        }
    }
}
