/*
 * Builds the reservation-management screen's data by querying the user, room and hotel services
 * and turning each reservation into a row model with a display label, room count, deposit total
 * and button-enable flags. Refresh fills a 16-day occupancy strip in _DestineTimeList and the
 * current page of reservations. CheckTimeRefresh reuses that strip and _RoomCount, so it depends
 * on Refresh having run first. QueryReserveList pages reservations for any date range. The
 * remaining methods load extra details for editing one row, or write state changes back through
 * UserConnect. All query paths share _ReserveBusList and Page, and each one clears the list before
 * refilling it.
 */
using Common.ViewModelBase;
using DestineManagement.Bussiness;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Model.HotelService;
using Model.RoomModels;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Reception;
using Reception.Bussiness;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using THAccounts = Model.HotelService.THAccounts;
using TUMember = Model.MemberService.TUMember;
using PageUtil = Model.RoomModels.PageUtil;

namespace DestineManagement.ViewModel
{
    /// <summary>
    /// Setters pass property names to RaisePropertyChanged as string literals, so a renamed
    /// property must keep its literal in step, including the leading underscore, or bound views
    /// stop updating.
    /// </summary>
    public class DestineManagementViewModel : BaseViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        private IUnityContainer _unity;
        private IRegionManager _region;
        /// <summary>
        /// Holds the reserved-room rows loaded with an _in_time of now plus 15 days. Refresh and
        /// CheckTimeRefresh both reload it and count occupancy per day from it.
        /// </summary>
        private ObservableCollection<ResserveRoomModel> _distinelist;

        private Model.RoomModels.DataPage<Model.UserModels.DestineManagementBusModel> _page;
        /// <summary>
        /// Created on first read, so bindings see an empty page instead of null before any query
        /// runs. Refresh and QueryReserveList replace it with the service result, and
        /// CheckTimeRefresh overwrites its List and PageUtil.
        /// </summary>
        public Model.RoomModels.DataPage<Model.UserModels.DestineManagementBusModel> Page
        {
            get { return _page ??= new Model.RoomModels.DataPage<Model.UserModels.DestineManagementBusModel>(); }
            set { _page = value; this.RaisePropertyChanged("Page"); }
        }

        private Model.RoomModels.DataPage<TUReserve> _checkpage;

        /// <summary>
        /// Holds the raw TUReserve page from the per-day search in CheckTimeRefresh. Only its
        /// PageUtil is copied into Page; its rows are wrapped into _ReserveBusList.
        /// </summary>
        public Model.RoomModels.DataPage<TUReserve> CheckPage
        {
            get { return _checkpage ??= new Model.RoomModels.DataPage<TUReserve>(); }
            set { _checkpage = value; this.RaisePropertyChanged("CheckPage"); }
        }

        private ObservableCollection<StandardModel> _allStandardObc;

        /// <summary>
        /// The first read makes a RoomConnect call with an empty TRRoomType and caches the result,
        /// so the cost falls on whichever binding or code touches it first.
        /// </summary>
        public ObservableCollection<StandardModel> AllStandardObc
        {
            get
            {
                if (_allStandardObc == null)
                {
                    _allStandardObc = new ObservableCollection<StandardModel>();
                    _allStandardObc = RoomConnect.SelectAllStandardByRoomType(new TRRoomType());
                }
                return _allStandardObc;
            }
            set { _allStandardObc = value; this.RaisePropertyChanged("AllStandardObc"); }
        }



        #region

        private ObservableCollection<Model.UserModels.DestineManagementBusModel> _reservebuslist;

        /// <summary>
        /// Holds the rows the view shows. Every query method clears it and adds one
        /// DestineManagementBusModel per reservation.
        /// </summary>
        public ObservableCollection<Model.UserModels.DestineManagementBusModel> _ReserveBusList
        {
            get
            {
                if (_reservebuslist == null)
                {
                    _reservebuslist = new ObservableCollection<Model.UserModels.DestineManagementBusModel>(); ;
                }
                return _reservebuslist;
            }
            set
            {
                _reservebuslist = value;
                this.RaisePropertyChanged("_ReserveBusList");
            }
        }

        private Model.UserModels.DestineManagementBusModel _selectreservebusitem;

        /// <summary>
        /// Holds the row the user has selected; nothing in this class reads or sets it.
        /// </summary>
        public Model.UserModels.DestineManagementBusModel _SelectReserveBusItem
        {
            get { return _selectreservebusitem; }
            set { _selectreservebusitem = value; this.RaisePropertyChanged("_SelectReserveBusItem"); }
        }

        #endregion

        #region

        private ObservableCollection<Bussiness.DestineTimeBusModel> _destinetimelist;

        /// <summary>
        /// Holds one row per day for the occupancy strip: today plus the next 15 days, built by
        /// Refresh. CheckTimeRefresh updates the text and reads each row's _IsChecked flag.
        /// </summary>
        public ObservableCollection<Bussiness.DestineTimeBusModel> _DestineTimeList
        {
            get
            {
                if (_destinetimelist == null)
                {
                    _destinetimelist = new ObservableCollection<Bussiness.DestineTimeBusModel>(); ;
                }
                return _destinetimelist;
            }
            set
            {
                _destinetimelist = value;
                this.RaisePropertyChanged("_DestineTimeList");
            }
        }

        private Bussiness.DestineTimeBusModel _selectdestinetimeitem;

        public Bussiness.DestineTimeBusModel _SelectDestineTimeItem
        {
            get { return _selectdestinetimeitem; }
            set { _selectdestinetimeitem = value; this.RaisePropertyChanged("_SelectDestineTimeItem"); }
        }

        private int _roomcount;

        /// <summary>
        /// Counts rooms with _publish = 1. It is the denominator in each day's "booked / total"
        /// text and is set only by Refresh.
        /// </summary>
        public int _RoomCount
        {
            get { return _roomcount; }
            set { _roomcount = value; this.RaisePropertyChanged("_RoomCount"); }
        }
        #endregion

        private ObservableCollection<Model.UserModels.OrderInquiryDate> _orderdateList;

        /// <summary>
        /// 预定时间
        /// </summary>
        public ObservableCollection<Model.UserModels.OrderInquiryDate> OrderDateList
        {
            // Filled by InitializeDateList with three fixed labels.
            get { return _orderdateList ?? (_orderdateList = new ObservableCollection<Model.UserModels.OrderInquiryDate>()); }
            set { _orderdateList = value; this.RaisePropertyChanged("OrderDateList"); }
        }


        private Model.UserModels.OrderInquiryDate _selectOrderDate;

        /// <summary>
        /// 查询预定选择的时间
        /// </summary>
        public Model.UserModels.OrderInquiryDate SelectOrderDate
        {
            // Never returns null. If nothing is selected, the getter creates an empty entry that
            // is not part of OrderDateList.
            get { return _selectOrderDate ?? (_selectOrderDate = new Model.UserModels.OrderInquiryDate()); }
            set { _selectOrderDate = value; this.RaisePropertyChanged("SelectOrderDate"); }
        }

        /// <summary>
        /// Fills the date-filter list and subscribes to the refresh notification. The page loads
        /// when that message arrives or when the view calls a query method.
        /// </summary>
        public DestineManagementViewModel(IUnityContainer unity, IRegionManager region)
        {
            DisPlayName = "预定管理";
            _unity = unity;
            _region = region;

            InitializeDateList();

            // Any part of the client can send a NotificationMessage with this exact text. The
            // current page is then rebuilt, always from the first page in Common.Constants, not
            // from the page the user is on.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<NotificationMessage>(this, nm =>
            {
                if (nm.Notification == "刷新预订管理")
                {
                    Refresh(Common.Constants.PageIndex, Common.Constants.Pagesize);
                }
            });
        }



        /// <summary>
        /// Clears the list before adding, so running it twice still leaves three entries.
        /// </summary>
        private void InitializeDateList()
        {
            OrderDateList.Clear();
            OrderDateList.Add(new Model.UserModels.OrderInquiryDate { OrderDate = "最近15天" });
            OrderDateList.Add(new Model.UserModels.OrderInquiryDate { OrderDate = "前15天" });
            OrderDateList.Add(new Model.UserModels.OrderInquiryDate { OrderDate = "15天后" });
            // Selects the first label by matching its text, so the selection and the added entry
            // must use the same string.
            SelectOrderDate = OrderDateList.FirstOrDefault(x => x.OrderDate == "最近15天");
        }


        /// <summary>
        /// 刷新预定列表
        /// </summary>
        public void Refresh(int pageindex, int pagesize)
        {

            // The strip is rebuilt from scratch, so any day the user had checked is unchecked
            // after a refresh.
            _DestineTimeList.Clear();

            // The server's clock sets the lower bound of the reservation query, while the day
            // strip below is built from the local DateTime.Now.
            var nowdate = HotelConnect.GetDateTime();

            // Counts published rooms, fetched in full, to use as the capacity shown on each day.
            _RoomCount = RoomConnect.SearchRRoom(new TRRoom() { _publish = 1 }).Count();

            #region

            // All reserved rooms are loaded once here and filtered per day in memory, instead of
            // calling the service 16 times.
            _distinelist = UserConnect.SelectDestineRoom(new TUReserve() { _in_time = DateTime.Now.AddDays(15) });

            // The bound is inclusive, so there are 16 iterations: today and the next 15 days.
            for (int i = 0; i <= 15; i++)
            {
                // A row counts for a day when its in-date is on or before the day and its out-date
                // is after it, and its room state is "0". A stay in on the 3rd and out on the 5th
                // therefore counts on the 3rd and 4th but not the 5th.
                var distime = DateTime.Now.AddDays(i).Date;

                //预定
                var distlists = _distinelist.Where(d => d._in_time.GetValueOrDefault().Date <= distime && d._out_time.GetValueOrDefault().Date > distime && d._ReserveRoom._state == "0").ToList();
                int direst = 0;
                if (distlists.Count > 0)
                {
                    foreach (var dis in distlists)
                    {
                        // Adds the number of rooms in each matching row. A row with a null _amount
                        // throws here.
                        direst += dis._ReserveRoom._amount.Value;
                    }
                }

                // Example: rows of 2 and 3 rooms against 30 published rooms give "5 / 30".
                _DestineTimeList.Add(new Bussiness.DestineTimeBusModel()
                {
                    _IsChecked = false,
                    _DestineTime = distime,
                    _RoomDestine = Convert.ToString(direst + " / " + _RoomCount)
                });
            }
            #endregion

            #region

            _ReserveBusList.Clear();

            // The range runs from the server's current time up to midnight of the last strip day,
            // today plus 15.
            TUReserve reserve = new TUReserve() { _in_time = nowdate, _in_time1 = _DestineTimeList.Last()._DestineTime };

            // The service applies the paging, so _ReserveBusList holds only the rows of the
            // requested page.
            Page = UserConnect.QueryUReservePage(reserve, new PageUtil { _pageIndex = pageindex, _pagesize = pagesize });

            foreach (var item in Page.List)
            {
                // Resets both flags before the rules below, so values from an earlier load do not
                // carry over. _isenable becomes true again only when a room is not in state "2".
                item._Reserve._isenable = false;
                item._Reserve._isenablepf = true;
                // The label is chosen by precedence: order type "6" first, then order source "4",
                // where order type "1" adds the prepaid suffix and any other type adds the
                // pay-at-hotel suffix. Next comes the personal label when there is no group name,
                // and otherwise the team label plus the group name.
                if (item._Reserve._order_type == "6")
                {
                    item._Reserve._reserverMode = "线上信用住";
                }
                else if (item._Reserve._order_source == "4")
                {
                    item._Reserve._reserverMode = "去哪儿" + (item._Reserve._order_type == "1" ? "(预付)" : "(现付)");
                }
                else if (string.IsNullOrEmpty(item._Reserve._groupname))
                {
                    item._Reserve._reserverMode = "个人";
                }
                else
                {
                    item._Reserve._reserverMode = "团队：" + item._Reserve._groupname;
                }

                // Makes one service call per reservation row, followed by three account searches
                // further down, so page size drives the number of round trips.
                var destineroomlist = UserConnect.SelectDestineRoom(new TUReserve { _order_no = item._Reserve._order_no });

                // Room count is the sum of every row's _amount, with null taken as 0. Rows of 2
                // and 1 give 3.
                var bus = new DestineManagementBusModel()
                {
                    _Reserve = item._Reserve,
                    _DestineRoomCount = destineroomlist.Sum(cc => Convert.ToInt32(cc._ReserveRoom._amount ?? 0)),
                    _IsTownHouse = destineroomlist.Count > 0 ? Common.Constants.TRUE : Common.Constants.FALSE,
                    _ReserveRoomList = destineroomlist
                };

                #region

                // The deposit adds every signed _money value from both business-type searches, so
                // negative entries reduce it. Accounts of 100 and 50 plus an entry of 200 give
                // 350.
                var reservationlist = HotelConnect.SearchHAccounts(new THAccounts { _no = item._Reserve._order_no, _business_type_like = "YW-JS-DJ" }).ToList();
                var oTAreservationlist = HotelConnect.SearchHAccounts(new THAccounts { _no = item._Reserve._order_no, _business_type_like = "OTA-YDJ" }).ToList();

                bus.Reservation = reservationlist.Sum(cc => Convert.ToDecimal(cc._money ?? 0))+ oTAreservationlist.Sum(cc => Convert.ToDecimal(cc._money ?? 0));
                #endregion

                #region 状态处理


                //判断预定房型状态 是否有未排房的
                if (bus._IsTownHouse.Equals("是"))
                {
                    // True when at least one room is not in state "2". Such a row keeps _isenable
                    // and has IsConfirm turned off.
                    if (bus._ReserveRoomList.Where(p => p._ReserveRoom._state == "2").Count() < bus._ReserveRoomList.Count)
                    {
                        bus._Reserve._isenable = true;
                        bus.IsConfirm = false;
                    }
                }

                //判断如果所有预订房 如果为入住 则不能修改
                if (bus._ReserveRoomList.Where(p => p._ReserveRoom._state == "2").Count() == bus._ReserveRoomList.Count && bus._Reserve._state == "0")
                {
                    // With an empty room list both counts are 0, so a reservation in state "0"
                    // without rooms also gets IsAlter and IsConfirm turned off.
                    bus.IsAlter = false;
                    bus.IsConfirm = false;
                }

                //判断如果所有预订房 入住数大于1 则不能修改,t==》Noshow
                if (bus._ReserveRoomList.Where(p => p._ReserveRoom._state == "2").Count() > 0 && bus._Reserve._state == "0")
                {
                    // Fires when at least one room is in state "2" while the reservation is still
                    // in state "0".
                    bus.IsNoShow = false;
                    bus.IsDJ = false;
                    bus.IsConfirm = false;
                }

                // The rules run in order and mostly only clear flags, so when several match, every
                // flag any of them clears stays off.
                if (bus._Reserve._state == "1")
                {
                    bus.IsAlter = false;
                    bus.IsDJ = false;
                    bus.IsNoShow = false;
                    bus.IsConfirm = false;
                }
                if (bus._Reserve._state == "3")
                {
                    bus.IsAlter = false;
                    bus.IsDJ = false;
                    bus.IsNoShow = false;
                    bus.IsCancelRecoverBtn = false;
                    bus.IsConfirm = false;
                }

                if (bus._Reserve._state == "4")
                {
                    bus.IsAlter = false;
                    bus.IsDJ = false;
                    bus.IsNoShow = false;
                    bus.IsCancelRecoverBtn = false;
                    // Only state "4" switches IsConfirm on. The payment and cancel rules below can
                    // still switch it off again.
                    bus.IsConfirm = true;
                }

                if (bus._Reserve._state == "5")
                {
                    bus.IsAlter = false;
                    bus.IsDJ = false;
                    bus.IsNoShow = false;
                    bus.IsCancelRecoverBtn = false;
                }

                // Reservations from order source "4" cannot be cancelled, recovered or marked
                // no-show from this screen.
                if (bus._Reserve._order_source == "4")
                {
                    bus.IsCancelRecoverBtn = false;
                    bus.IsNoShow = false;
                }

                //已支付不能取消与恢复
                var countpayment = HotelConnect.SearchHAccounts(new THAccounts { _no = bus._Reserve._order_no });

                // Any account entry for the order counts, whatever its business type or amount.
                // This includes the deposit entries summed above.
                if (bus._Reserve._order_type == "6" || countpayment.Count()>0)
                {
                    bus.IsCancelRecoverBtn = false;
                    bus.IsConfirm = false;

                }

                //判断如果所有预订房 如果为非未预订 则不能退订
                if (bus._ReserveRoomList.Where(p => p._ReserveRoom._state != "0").Count() > 0 && bus._Reserve._state != "1")
                {
                    // Fires when any room has left state "0", unless the reservation itself is in
                    // state "1".
                    bus.IsCancel = false;
                    bus.IsDJ = false;
                    bus.IsNoShow = false;
                }

                //如果有房型同时为非独立房型，则显示为否独立核心
                if (bus._ReserveRoomList.Where(p => string.IsNullOrEmpty(p._ReserveRoom._room_code)).Count() >= 1)
                {
                    // Overrides the constant set above when any room row has no room code. A row
                    // with one assigned room and one unassigned room therefore shows "否".
                    bus._IsTownHouse = "否";
                }
                #endregion

                // Each row is added only after all flags are settled, so the view never sees a
                // half-built row.
                _ReserveBusList.Add(bus);
            }
            #endregion
        }

        /// <summary>
        /// Recomputes the strip counts and lists reservations for every checked day. With an empty
        /// strip, because Refresh has not run, the method only clears the list.
        /// </summary>
        public void CheckTimeRefresh(int pageindex, int pagesize)
        {
            _ReserveBusList.Clear();

            // Reloads the reserved rooms so that counts reflect changes since Refresh. _RoomCount
            // is not recounted.
            _distinelist = UserConnect.SelectDestineRoom(new TUReserve() { _in_time = DateTime.Now.AddDays(15) });

            // Refresh built the day values with .Date, so comparing the row dates with them
            // directly matches whole days.
            if (_DestineTimeList.Count > 0)
            {
                foreach (var Destineitem in _DestineTimeList)
                {
                    //预定
                    var distlists = _distinelist.Where(d => d._in_time.GetValueOrDefault().Date <= Destineitem._DestineTime && d._out_time.GetValueOrDefault().Date > Destineitem._DestineTime && d._ReserveRoom._state == "0").ToList();
                    int direst = 0;
                    if (distlists.Count > 0)
                    {
                        foreach (var dis in distlists)
                        {
                            direst += dis._ReserveRoom._amount.Value;
                        }
                    }

                    // Writes the text straight onto the existing strip row. Whether the view
                    // updates depends on DestineTimeBusModel raising change notifications.
                    Destineitem._RoomDestine = Convert.ToString(direst + " / " + _RoomCount);

                    // Each checked day adds its page of rows to the same list. With two days
                    // checked, the list holds both pages.
                    if (Destineitem._IsChecked)
                    {
                        TUReserve reserve = new TUReserve() { _in_time = Destineitem._DestineTime.Date };

                        // Searches by the single in-date instead of the range query Refresh uses,
                        // with the same page index and size for every checked day.
                        CheckPage = UserConnect.SearchUReservePage(reserve, new PageUtil { _pageIndex = pageindex, _pagesize = pagesize });
                        foreach (var item in CheckPage.List)
                        {
                            #region 预定单类型

                            if (item._order_type == "6")
                            {
                                item._reserverMode = "线上信用住";
                            }
                            else if (item._order_source == "4")
                            {
                                item._reserverMode = "去哪儿" + (item._order_type == "1" ? "(预付)" : "(现付)");
                            }
                            else if (string.IsNullOrEmpty(item._groupname))
                            {
                                item._reserverMode = "个人";
                            }
                            else
                            {
                                item._reserverMode = "团队：" + item._groupname;
                            }
                            #endregion

                            // The items here are TUReserve objects themselves, and _isenable and
                            // _isenablepf are not reset before the rules run.
                            var destineroomlist = UserConnect.SelectDestineRoom(new TUReserve { _order_no = item._order_no });
                            decimal reservation = 0;
                            var reservationlist = HotelConnect.SearchHAccounts(new THAccounts { _no = item._order_no, _business_type_like = "YW-JS-DJ" }).ToList();
                            // Only positive amounts of the "YW-JS-DJ" type count here, and the
                            // "OTA-YDJ" entries Refresh adds are left out. Entries of 100 and -30
                            // give 100.
                            reservationlist.ForEach(x => { reservation += (x._money ?? 0) > 0 ? (x._money ?? 0) : 0; });
                            var bus = new DestineManagementBusModel()
                            {
                                _Reserve = item,
                                _DestineRoomCount = destineroomlist.Sum(cc => Convert.ToInt32(cc._ReserveRoom._amount ?? 0)),
                                _IsTownHouse = destineroomlist.Count > 0 ? Common.Constants.TRUE : Common.Constants.FALSE,
                                _ReserveRoomList = destineroomlist,
                                Reservation = reservation
                            };
                            #region 状态处理


                            //判断预定房型状态 是否有未排房的
                            if (bus._IsTownHouse.Equals("是"))
                            {
                                // Unlike Refresh, this rule leaves IsConfirm as it is.
                                if (bus._ReserveRoomList.Where(p => p._ReserveRoom._state == "2").Count() < bus._ReserveRoomList.Count)
                                {
                                    bus._Reserve._isenable = true;
                                }
                            }

                            //判断如果所有预订房 如果为入住 则不能修改
                            if (bus._ReserveRoomList.Where(p => p._ReserveRoom._state == "2").Count() == bus._ReserveRoomList.Count && bus._Reserve._state == "0")
                            {
                                bus.IsAlter = false;
                                bus.IsConfirm = false;
                            }

                            //判断如果所有预订房 入住数大于1 则不能修改,t==》Noshow
                            if (bus._ReserveRoomList.Where(p => p._ReserveRoom._state == "2").Count() > 0 && bus._Reserve._state == "0")
                            {
                                bus.IsNoShow = false;
                                bus.IsDJ = false;
                                bus.IsConfirm = false;
                            }

                            if (item._state == "1")
                            {
                                bus.IsAlter = false;
                                bus.IsDJ = false;
                                bus.IsNoShow = false;
                                bus.IsConfirm = false;
                            }
                            if (item._state == "3")
                            {
                                bus.IsAlter = false;
                                bus.IsDJ = false;
                                bus.IsNoShow = false;
                                bus.IsCancelRecoverBtn = false;
                                bus.IsConfirm = false;
                            }

                            if (bus._Reserve._state == "4")
                            {
                                bus.IsAlter = false;
                                bus.IsDJ = false;
                                bus.IsNoShow = false;
                                bus.IsCancelRecoverBtn = false;
                                bus.IsConfirm = true;
                            }

                            if (bus._Reserve._state == "5")
                            {
                                bus.IsAlter = false;
                                bus.IsDJ = false;
                                bus.IsNoShow = false;
                                bus.IsCancelRecoverBtn = false;
                            }

                            if (bus._Reserve._order_source == "4")
                            {
                                bus.IsCancelRecoverBtn = false;
                                bus.IsNoShow = false;
                            }
                            //已支付不能取消与恢复
                            var countpayment = HotelConnect.SearchHAccounts(new THAccounts { _no = bus._Reserve._order_no });

                            if (item._order_type == "6" || countpayment.Count() > 0)
                            {
                                bus.IsCancelRecoverBtn = false;
                                bus.IsConfirm = false;
                            }

                            //判断如果所有预订房 如果为非未预订 则不能退订
                            if (bus._ReserveRoomList.Where(p => p._ReserveRoom._state != "0").Count() > 0 && bus._Reserve._state != "1")
                            {
                                bus.IsCancel = false;
                                bus.IsDJ = false;
                                bus.IsNoShow = false;
                                // This path also clears IsConfirm in the cancel rule, which
                                // Refresh does not.
                                bus.IsConfirm = false;
                            }
                            //如果有房型同时为非独立房型，则显示为否独立核心
                            if (bus._ReserveRoomList.Where(p => string.IsNullOrEmpty(p._ReserveRoom._room_code)).Count() >= 1)
                            {
                                bus._IsTownHouse = "否";
                            }
                            #endregion
                            _ReserveBusList.Add(bus);
                        }
                        // Page takes the shared list and the paging info of the last checked day,
                        // so with several days checked the pager follows only the last one. If no
                        // day is checked, Page keeps its earlier contents.
                        Page.List = _ReserveBusList;
                        Page.PageUtil = CheckPage.PageUtil;
                    }
                }
            }
        }

        /// <summary>
        /// Pages reservations between two arbitrary in-dates and applies the same labels and rules
        /// as Refresh, with the differences noted below. The day strip is not touched.
        /// </summary>
        public void QueryReserveList(DateTime start, DateTime end, int pageindex, int pagesize)
        {
            _ReserveBusList.Clear();

            TUReserve reserve = new TUReserve() { _in_time = start, _in_time1 = end };
            // The service applies start, end and paging. The rows are then decorated in place.
            Page = UserConnect.QueryUReservePage(reserve, new PageUtil { _pageIndex = pageindex, _pagesize = pagesize });
            foreach (var item in Page.List)
            {
                item._Reserve._isenable = false;
                item._Reserve._isenablepf = true;
                #region 预定单类型

                if (item._Reserve._order_type == "6")
                {
                    item._Reserve._reserverMode = "线上信用住";
                }
                else if (item._Reserve._order_source == "4")
                {
                    item._Reserve._reserverMode = "去哪儿" + (item._Reserve._order_type == "1" ? "(预付)" : "(现付)");
                }

                else if (string.IsNullOrEmpty(item._Reserve._groupname))
                {
                    item._Reserve._reserverMode = "个人";
                }
                else
                {
                    item._Reserve._reserverMode = "团队：" + item._Reserve._groupname;
                }

                #endregion

                var destineroomlist = UserConnect.SelectDestineRoom(new TUReserve { _order_no = item._Reserve._order_no });

                var bus = new DestineManagementBusModel()
                {
                    _Reserve = item._Reserve,
                    _DestineRoomCount = destineroomlist.Count > 0 ? destineroomlist.First()._ReserveRoom._amount.Value : 0,
                    _IsTownHouse = destineroomlist.Count > 0 ? Common.Constants.TRUE : Common.Constants.FALSE,
                    _ReserveRoomList = destineroomlist
                };

                #region

                // The final room count is the sum of every row's _amount and replaces the value
                // set in the initializer. Rows of 2 and 3 give 5, and a null _amount throws.
                var destineroomcount = 0;
                if (bus._ReserveRoomList.Count > 0)
                {
                    foreach (var dis in bus._ReserveRoomList)
                    {
                        destineroomcount += dis._ReserveRoom._amount.Value;
                    }
                }
                bus._DestineRoomCount = destineroomcount;

                #endregion

                #region

                decimal reservation = 0;
                var reservationlist = HotelConnect.SearchHAccounts(new THAccounts { _no = item._Reserve._order_no, _business_type_like = "YW-JS-DJ" }).ToList();
                // As in CheckTimeRefresh, only positive "YW-JS-DJ" amounts count toward the
                // deposit.
                reservationlist.ForEach(x => { reservation += (x._money ?? 0) > 0 ? (x._money ?? 0) : 0; });

                bus.Reservation = reservation;

                #endregion

                //判断预定房型状态 是否有未排房的
                if (bus._IsTownHouse.Equals("是"))
                {
                    if (bus._ReserveRoomList.Where(p => p._ReserveRoom._state == "2").Count() < bus._ReserveRoomList.Count)
                    {
                        bus._Reserve._isenable = true;
                    }
                }

                //判断如果所有预订房 如果为入住 则不能修改
                if (bus._ReserveRoomList.Where(p => p._ReserveRoom._state == "2").Count() == bus._ReserveRoomList.Count && bus._Reserve._state == "0")
                {
                    // This path never turns IsConfirm off in any rule. It only switches it on for
                    // state "4".
                    bus.IsAlter = false;
                }

                //判断如果所有预订房 入住数大于1 则不能修改,t==》Noshow
                if (bus._ReserveRoomList.Where(p => p._ReserveRoom._state == "2").Count() > 0 && bus._Reserve._state == "0")
                {
                    bus.IsNoShow = false;
                    bus.IsDJ = false;
                }

                if (bus._Reserve._state == "1")
                {
                    bus.IsAlter = false;
                    bus.IsDJ = false;
                    bus.IsNoShow = false;
                }
                if (bus._Reserve._state == "3")
                {
                    bus.IsAlter = false;
                    bus.IsDJ = false;
                    bus.IsNoShow = false;
                    bus.IsCancelRecoverBtn = false;
                }

                if (bus._Reserve._state == "4")
                {
                    bus.IsAlter = false;
                    bus.IsDJ = false;
                    bus.IsNoShow = false;
                    bus.IsCancelRecoverBtn = false;
                    bus.IsConfirm = true;
                }

                if (bus._Reserve._state == "5")
                {
                    bus.IsAlter = false;
                    bus.IsDJ = false;
                    bus.IsNoShow = false;
                    bus.IsCancelRecoverBtn = false;
                }

                if (bus._Reserve._order_source == "4")
                {
                    bus.IsCancelRecoverBtn = false;
                    bus.IsNoShow = false;
                }

                //已支付不能取消与恢复
                var countpayment = HotelConnect.SearchHAccounts(new THAccounts { _no = bus._Reserve._order_no });

                // Payment or order type "6" blocks only cancel and recover here, and leaves
                // IsConfirm as it is.
                if (item._Reserve._order_type == "6" || countpayment.Count()>0)
                {
                    bus.IsCancelRecoverBtn = false;
                }

                //判断如果所有预订房 如果为非未预订 则不能退订
                if (bus._ReserveRoomList.Where(p => p._ReserveRoom._state != "0").Count() > 0 && bus._Reserve._state != "1")
                {
                    bus.IsCancel = false;
                    bus.IsDJ = false;
                    bus.IsNoShow = false;
                }
                //如果有房型同时为非独立房型，则显示为否独立核心
                if (bus._ReserveRoomList.Where(p => string.IsNullOrEmpty(p._ReserveRoom._room_code)).Count() >= 1)
                {
                    bus._IsTownHouse = "否";
                }
                // The row is added even when no rule matched, keeping whatever flag defaults
                // DestineManagementBusModel has.
                _ReserveBusList.Add(bus);
            }
        }

        /// <summary>
        /// 获取预订单修改需要传递的信息
        /// </summary>
        public void GetReserveRoomList(DestineManagementBusModel item)
        {
            #region 获取客户信息

            // Customer identity is taken in this order: member number, then unit account, then
            // _medi_code. The first non-blank one wins, and if all are blank the customer is left
            // unchanged.
            if (!string.IsNullOrWhiteSpace(item._Reserve._menber_no))
            {
                item._SelectCustomer.CustomerType = "1";
                item._SelectCustomer.CustomerCode = item._Reserve._menber_no;
                // First throws when no active member (_member_state 1) matches. The same applies
                // to the member type lookup below and to the unit and _medi_code lookups.
                var member = UserConnect.QueryUMember(new TUMember { _acc_no = item._Reserve._menber_no, _member_state = 1 }).First();
                var type = UserConnect.SearchUMemberType(new TUMemberType { _type_code = member._member_type }).First();
                string membercard = string.Empty;
                if (!string.IsNullOrWhiteSpace(type._type_name))
                {
                    // The type name and card number are joined without a separator. Name "A", type
                    // "Gold" and card "0012" give "A(Gold0012)".
                    membercard = "(" + type._type_name + member._card_no + ")";
                }
                else
                {
                    membercard = "(" + member._card_no + ")";
                }
                item._SelectCustomer.CustormerName = member._name + membercard;
            }
            else if (!string.IsNullOrWhiteSpace(item._Reserve._unit_acc_no))
            {
                item._SelectCustomer.CustomerType = "2";
                item._SelectCustomer.CustomerCode = item._Reserve._unit_acc_no;
                // The customer name becomes the name of the first protocol unit whose archive
                // number matches.
                item._SelectCustomer.CustormerName = UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _archives_no = item._Reserve._unit_acc_no }).First()._name;
            }
            else if (!string.IsNullOrWhiteSpace(item._Reserve._medi_code))
            {
                item._SelectCustomer.CustomerType = "3";
                item._SelectCustomer.CustomerCode = item._Reserve._medi_code;
                item._SelectCustomer.CustormerName = UserConnect.SearchUMedi(new TUMedi { _medi_code = item._Reserve._medi_code }).First()._medi_name;
            }

            #endregion

            #region 获取可选客房方案

            // _standard_type chooses the source table: "1" normal standards, "2" hour rooms,
            // "3" special rooms. Any other value leaves the plan list untouched, and a null type
            // throws on Equals.
            if (item._Reserve._standard_type.Equals("1"))
            {
                item.NormalStandard = true;
                var standards = HotelConnect.SearchHStandard(new THStandard { _standard_code = item._Reserve._standard });
                if (standards.Any())
                {
                    item._SelectStandard.StandardCode = standards.First()._standard_code;
                    item._SelectStandard.StandardName = standards.First()._standard_name;
                }
                // The list is cleared before filling. Even if the search finds nothing, plans left
                // from an earlier load are removed while the previous selection stays.
                item.CheckInStandardObc.Clear();
                foreach (var s in standards)
                {
                    var st = new CheckInStandard();
                    st.StandardCode = s._standard_code;
                    st.StandardName = s._standard_name;
                    st.OutTime = s._out_time;
                    item.CheckInStandardObc.Add(st);
                }
            }
            else if (item._Reserve._standard_type.Equals("3"))
            {
                item.PreferentialStandard = true;
                var standards = RoomConnect.SearchRSpecialRoom(new TRSpecialRoom { _plan_code = item._Reserve._standard });
                if (standards.Any())
                {
                    item._SelectStandard.StandardCode = standards.First()._plan_code;
                    item._SelectStandard.StandardName = standards.First()._planname;
                }
                item.CheckInStandardObc.Clear();
                foreach (var s in standards)
                {
                    var st = new CheckInStandard();
                    st.StandardCode = s._plan_code;
                    st.StandardName = s._planname;
                    st.OutTime = s._out_time;
                    item.CheckInStandardObc.Add(st);
                }
            }
            else if (item._Reserve._standard_type.Equals("2"))
            {
                item.HourStandard = true;
                var standards = RoomConnect.SearchRHourRoom(new TRHourRoom { _z_code = item._Reserve._standard });
                if (standards.Any())
                {
                    item._SelectStandard.StandardCode = standards.First()._z_code;
                    item._SelectStandard.StandardName = standards.First()._z_name;
                }
                item.CheckInStandardObc.Clear();
                foreach (var s in standards)
                {
                    var st = new CheckInStandard();
                    st.StandardCode = s._z_code;
                    st.StandardName = s._z_name;
                    // Hour-room plans take their out time from _end_time, where the other two plan
                    // types use _out_time.
                    st.OutTime = s._end_time;
                    item.CheckInStandardObc.Add(st);
                }
            }

            #endregion

            // Reloads the rooms from the service, replacing the list the query methods built, so
            // edits start from the current stored state.
            item._ReserveRoomList = UserConnect.SelectDestineRoom(new TUReserve { _order_no = item._Reserve._order_no });
            foreach (var room in item._ReserveRoomList)
            {
                // Rooms with _is_handprice = 1 get the manual-price plan constant, and every other
                // value gets the other constant.
                room._SelectHousePlan = (room._ReserveRoom._is_handprice == 1 ? Common.Constants.FJFASGFJ : Common.Constants.FJFASK);
            }
        }

        /// <summary>
        /// 取消预订
        /// </summary>
        public void CanCelDestine(DestineManagementBusModel destine,string RZZT)
        {
            // Sets the state before saving. The local _state keeps the new value even if the
            // update does not return SUCCESS.
            destine._Reserve._state = RZZT;
            // Room rows are updated only after the reservation update succeeds. A failed room
            // update skips that room's state refresh and does not stop the loop.
            if (UserConnect.UpdateUReserve(destine._Reserve).Equals(Common.Constants.SUCCESS))
            {
                foreach (var room in destine._ReserveRoomList)
                {
                    room._ReserveRoom._state = RZZT;
                    var result = UserConnect.UpdateUReserveRoom(room._ReserveRoom);
                    if (result.Equals(Common.Constants.SUCCESS))
                    {
                        // Tells other views to refresh the state of this room code once its row is
                        // saved.
                        Common.MessageEx.RefreshRoomStateEx(room._ReserveRoom._room_code);
                    }
                }
            }
        }

        /// <summary>
        /// 变为noshow
        /// </summary>
        public void ChangedStateNoShow(DestineManagementBusModel destine)
        {
            // ShowDialog is modal, so this call returns only after the no-show dialog closes. Any
            // state change is left to NoShow.
            NoShow win = new NoShow(destine);
            win.ShowDialog();
        }


        /// <summary>
        /// 删除预订房型
        /// </summary>
        public void DeleteReserveRoom(ResserveRoomModel item)
        {
            // Removes the room by setting its state to the YDZT1 constant, not by deleting the
            // row. The room-state refresh is sent only when the update succeeds.
            item._ReserveRoom._state = Common.Constants.YDZT1;
            if (UserConnect.UpdateUReserveRoom(item._ReserveRoom).Equals(Common.Constants.SUCCESS))
            {
                Common.MessageEx.RefreshRoomStateEx(item._ReserveRoom._room_code);
            }
        }

        /// <summary>
        /// 保存预订
        /// </summary>
        public void SaveReservation(DestineManagementBusModel destine)
        {
        }
    }
}
