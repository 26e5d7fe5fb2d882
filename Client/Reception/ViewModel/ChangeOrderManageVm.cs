/*
 * Backs a screen that lists change orders, filtered by creator, a check-in name and a
 * creation-time range, one page at a time. The constructor calls Refresh, which fills the
 * time-range and user choices, picks the defaults and runs the first search. Each command ends in
 * Search, which turns the selected time option into begin and end times and fills Page and
 * ChangeOrderList. Search runs its query through AsyncLoadData: IsBusy is set before the query,
 * and csomNow_QuerySucceeded clears it when the load completes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using Common.Command;
using Common.ViewModelBase;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Reception.ChangeOrderView;
using PageUtil = Model.RoomModels.PageUtil;

namespace Reception.ViewModel
{
    public class ChangeOrderManageVm : BaseViewModel, INotifyPropertyChanged
    {
        private string opartor;
        private string _isremark = "更多>>";
        /// <summary>
        /// Starts as an empty THUser so Search can read _name before Refresh picks the first list
        /// entry.
        /// </summary>
        private THUser _selectUserItem = new THUser();
        public ChangeOrderManageVm()
        {
            Refresh();
        }

        public ICommand ChangeOrderTimeCommand
        {
            get
            {
                return _ChangeOrderTimeCommand
                       ??
                       (_ChangeOrderTimeCommand =
                        new RelayCommand(param => this.SelectChangeOrderTimeCom()));
            }
        }

        private void SelectChangeOrderTimeCom()
        {
            // Each time-range change restarts at Constants.PageIndex, so a new filter never keeps
            // the old page number.
            this.Search(Constants.PageIndex, Constants.Pagesize);
        }

        public ICommand AddCommand
        {
            get
            {
                return _AddCommand
                       ??
                       (_AddCommand =
                        new RelayCommand(param => this._AddCom()));
            }
        }
        private void _AddCom()
        {
            AddChangeOrder win = new AddChangeOrder();
            // ShowDialog blocks until the add window closes, so the search below sees what was
            // just added.
            win.ShowDialog();
            this.Search(Constants.PageIndex, Constants.Pagesize);
        }

        public ICommand SearchCommand
        {
            get
            {
                return _SearchCommand
                       ??
                       (_SearchCommand =
                        new RelayCommand(param => this._SearchCom()));
            }
        }
        private void _SearchCom()
        {
            this.Search(Constants.PageIndex, Constants.Pagesize);
        }

        /// <summary>
        /// The range starts as today, from 00:00:00 to 23:59:59, and the branches inside the
        /// delegate shift or clear it for the chosen option. A selection whose Date matches none of
        /// the five options leaves today's range in place.
        /// </summary>
        public void Search(int pageindex, int pagesize)
        {
            DateTime? begintime = null;
            DateTime? endtime = null;

            // Adding 24 hours and then taking away one second gives the last second of the same
            // day, so the range stays inclusive.
            begintime = DateTime.Now.Date;
            endtime = begintime.Value.AddHours(24).AddSeconds(-1);

            IsBusy = true;
            // LoadData receives the query as a delegate and csomNow_QuerySucceeded as its
            // completion callback. The callback clears IsBusy again.
            AsyncLoadData asyncLoad = new AsyncLoadData();
            asyncLoad.LoadData(() =>
            {
                #region   时间段

                if (SelectedChangeOrderTime.Date == Constants.Orderdate7)
                {
                    // With this option both bounds are sent as null, so no time limit is set on
                    // the query.
                    begintime = null;
                    endtime = null;
                }
                else if (SelectedChangeOrderTime.Date == Constants.Orderdate16)
                {
                    begintime = begintime.Value;
                    endtime = endtime.Value;
                }
                else if (SelectedChangeOrderTime.Date == Constants.Orderdate2)
                {
                    // Moves the whole one-day range back by one day.
                    begintime = begintime.Value.AddDays(-1);
                    endtime = endtime.Value.AddDays(-1);
                }
                else if (SelectedChangeOrderTime.Date == Constants.Orderdate13)
                {
                    // Builds a Monday-to-Sunday week from DayOfWeek, with Sunday counted as day 7. For
                    // a Wednesday, dow is 3: the start is today minus 2 days (Monday 00:00), and the
                    // end is today plus 4 days (Sunday 23:59:59).
                    begintime = begintime.Value.AddDays(-((Convert.ToInt32(begintime.Value.DayOfWeek) + 6) % 7));
                    endtime = endtime.Value.AddDays(-((Convert.ToInt32(endtime.Value.DayOfWeek) + 6) % 7) + 6);
                }
                else if (SelectedChangeOrderTime.Date == Constants.Orderdate15)
                {
                    // Gives last week's Monday to Sunday. On a Wednesday, (3 + 6) % 7 = 2. The
                    // start is today minus 2 minus 7 days, the previous week's Monday at 00:00.
                    // The end is today minus 3 days, last Sunday at 23:59:59.
                    begintime = begintime.Value.AddDays(-((Convert.ToInt32(begintime.Value.DayOfWeek) + 6) % 7) - 7);
                    endtime = endtime.Value.AddDays(-((Convert.ToInt32(endtime.Value.DayOfWeek) + 6) % 7) - 1);
                }
                #endregion

                // The "全部" placeholder entry is sent as a null Creator. Any other user's _name is
                // sent as the creator filter.
                opartor = this.SelectUserItem._name == "全部" ? null : this.SelectUserItem._name;
                THChangeOrder model = new THChangeOrder
                {
                    Creater = opartor,
                    CheckName=CheckInName,
                    CreateTime1 = begintime,
                    CreateTime2 = endtime
                };

                PageUtil paramater = new PageUtil();
                paramater._pageIndex = pageindex;
                paramater._pagesize = pagesize;

                // The whole DataPage is replaced, and the grid's list is then taken from its List.
                Page = HotelConnect.SearchHChangeOrder(model, paramater);
                ChangeOrderList = Page.List;
            }, csomNow_QuerySucceeded);
        }
        /// <summary>
        /// The clears make the method safe to run again without doubling the option and user
        /// entries.
        /// </summary>
        public void Refresh()
        {
            ChangeOrderTime.Clear();
            UserList.Clear();
            ChangeOrderTime.Add(new RecordDate { Date = Common.Constants.Orderdate16 });
            ChangeOrderTime.Add(new RecordDate { Date = Common.Constants.Orderdate2 });
            ChangeOrderTime.Add(new RecordDate { Date = Common.Constants.Orderdate15 });
            ChangeOrderTime.Add(new RecordDate { Date = Common.Constants.Orderdate13 });
            ChangeOrderTime.Add(new RecordDate { Date = Common.Constants.Orderdate7 });
            // The default time option is Orderdate16, the branch that keeps today's range.
            this.SelectedChangeOrderTime = ChangeOrderTime.FirstOrDefault(p => p.Date == Common.Constants.Orderdate16);
            
            // The placeholder goes in first so that First() below selects it by default.
            UserList.Add(new THUser { _name = "全部" });
            // Only users of the logged-in user's hotel are loaded, looked up by _hotel_code.
            ObservableCollection<THUser> users = WareHouseConnect.SearchHUser(new THUser { _hotel_code= User.GetHotel()._hotel_code });
            foreach (THUser user in users)
            {
                UserList.Add(user);
            }
            SelectUserItem = UserList.First();
            this.Search(Constants.PageIndex, Constants.Pagesize);
        }

        #region 属性
        private ObservableCollection<RecordDate> _changeOrderTime;
        public ObservableCollection<RecordDate> ChangeOrderTime
        {
            get { return _changeOrderTime ?? (_changeOrderTime = new ObservableCollection<RecordDate>()); }
            set
            {
                _changeOrderTime = value;
                RaisePropertyChanged("ChangeOrderTime");
            }
        }
        private RecordDate _selectedChangeOrderTime = null;
        public RecordDate SelectedChangeOrderTime
        {
            // Never returns null: an empty RecordDate is created on first read, so Search can read
            // .Date before any selection is made.
            get { return _selectedChangeOrderTime ?? (_selectedChangeOrderTime = new RecordDate()); }
            set
            {
                _selectedChangeOrderTime = value;
                RaisePropertyChanged("SelectedChangeOrderTime");
            }
        }
        public string IsRemark
        {
            get
            {
                return _isremark;
            }
            set
            {
                _isremark = value;
                RaisePropertyChanged("IsRemark");
            }
        }

        private bool _isChangeOrder;
        private string _checkInName;

        public bool IsChangeOrder
        {
            get
            {
                return _isChangeOrder;
            }
            set
            {
                _isChangeOrder = value;
                RaisePropertyChanged("IsChangeOrder");
            }
        }
        public string CheckInName
        {
            get
            {
                return this._checkInName;
            }
            set
            {
                this._checkInName = value;
                RaisePropertyChanged("CheckInName");
            }
        }
        private ObservableCollection<THUser> _UserList = null;
        public ObservableCollection<THUser> UserList
        {
            get { return _UserList ?? (_UserList = new ObservableCollection<THUser>()); }
            set
            {
                _UserList = value;
                RaisePropertyChanged("UserList");
            }
        }
        public THUser SelectUserItem
        {
            get { return _selectUserItem; }
            set
            {
                _selectUserItem = value;
                RaisePropertyChanged("SelectUserItem");
            }
        }
        private ICommand _SearchCommand;
        private ICommand _AddCommand;

        private ObservableCollection<THChangeOrder> _ChangeOrderList = null;
        public ObservableCollection<THChangeOrder> ChangeOrderList
        {
            get { return _ChangeOrderList ?? (_ChangeOrderList = new ObservableCollection<THChangeOrder>()); }
            set
            {
                _ChangeOrderList = value;
                RaisePropertyChanged("ChangeOrderList");
            }
        }
        private THChangeOrder _SelectedChangeOrderItem;
        public THChangeOrder SelectedChangeOrderItem
        {
            get { return _SelectedChangeOrderItem ?? (_SelectedChangeOrderItem = new THChangeOrder()); }
            set
            {
                _SelectedChangeOrderItem = value;
                RaisePropertyChanged("SelectedChangeOrderItem");
            }
        }

        //翻页
        private DataPage<THChangeOrder> _page;
        public DataPage<THChangeOrder> Page
        {
            get { return _page ?? (_page = new DataPage<THChangeOrder>()); }
            set
            {
                _page = value;
                RaisePropertyChanged("Page");
            }
        }
        private ICommand _ChangeOrderTimeCommand;
        #endregion
        #region 异步加载数据
        /// <summary>
        /// Completion callback passed to LoadData in Search; it ends the busy state.
        /// </summary>
        void csomNow_QuerySucceeded()
        {
            IsBusy = false;
        }
        #endregion
    }

}
