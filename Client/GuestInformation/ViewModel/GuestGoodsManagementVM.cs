/*
 * Queries stored guest goods through UserConnect with filters picked from a goods type list and a
 * date list. Init fills both lists, selects their defaults and runs the first query on page 1 with
 * 20 rows. QueryGoodsBySelect writes the chosen type, a storage-time window and, for the advanced
 * search only, the name and room inputs into a fresh TUGuestsGoodsManagement. It then replaces
 * GoodsPage and OrderList with the service result. Every date window is measured from
 * _whereouttime, which is fixed when the view model is created.
 */
using Common;
using Common.Event;
using Common.ViewModelBase;
using Model;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Principal;

namespace GuestInformation.ViewModel
{
    public class GuestGoodsManagementVM : BaseViewModel
    {
        /// <summary>
        /// Reference time for every date window. It is read once at construction, so a view left
        /// open past midnight still computes "today" from the day it was created.
        /// </summary>
        DateTime _whereouttime = DateTime.Now;
        /// <summary>
        /// Replaced at the start of every query, so filters from an earlier query never carry over.
        /// </summary>
        TUGuestsGoodsManagement _param = new TUGuestsGoodsManagement();
        public GuestGoodsManagementVM()
        {
            this.DisPlayName = "客人物品管理";
            Init();
        }
        private ObservableCollection<OrderInquiryType> _typeList;
        private OrderInquiryType _selectType;
        private ObservableCollection<OrderInquiryDate> _dateList;
        private OrderInquiryDate _selectDate;
        private string _goodsName;
        private string _guestName;
        private string _roomno;
        private ObservableCollection<GuestsGoodsManagementModel> _orderList;
        private GuestsGoodsManagementModel _selectOrder;
        /// <summary>
        /// Starting text of the expand toggle shown before the advanced search is opened.
        /// </summary>
        private string _isremark = "更多>>";
        private bool _isInquiry;
        /// <summary>
        /// 分页
        /// </summary>
        private DataPage<GuestsGoodsManagementModel> _goodsPage;
        #region 绑定属性
        /// <summary>
        /// 绑定查询条目列表
        /// </summary>
        public ObservableCollection<OrderInquiryType> TypeList
        {
            get { return _typeList ?? (_typeList = new ObservableCollection<OrderInquiryType>()); }
            set
            {
                _typeList = value;
                this.RaisePropertyChanged("TypeList");
            }
        }
        /// <summary>
        /// 绑定查询条目
        /// </summary>
        public OrderInquiryType SelectType
        {
            get { return _selectType ?? (_selectType = new OrderInquiryType()); }
            set
            {
                _selectType = value;
                this.RaisePropertyChanged("SelectType");
            }
        }
        /// <summary>
        /// 绑定按日期查询条目
        /// </summary>
        public ObservableCollection<OrderInquiryDate> DateList
        {
            get { return _dateList ?? (_dateList = new ObservableCollection<OrderInquiryDate>()); }
            set
            {
                _dateList = value;
                this.RaisePropertyChanged("DateList");
            }
        }
        /// <summary>
        /// 绑定按日期查询
        /// </summary>
        public OrderInquiryDate SelectDate
        {
            get { return _selectDate ?? (_selectDate = new OrderInquiryDate()); }
            set
            {
                _selectDate = value;
                this.RaisePropertyChanged("SelectDate");
            }
        }
        /// <summary>
        /// 客人物品绑定物品名
        /// </summary>
        public string GoodsName
        {
            get { return _goodsName; }
            set { _goodsName = value; this.RaisePropertyChanged("GoodsName"); }
        }
        /// <summary>
        /// 客人物品绑定客人姓名
        /// </summary>
        public string GuestName
        {
            get { return _guestName; }
            set { _guestName = value; this.RaisePropertyChanged("GuestName"); }
        }
        /// <summary>
        /// 客人物品绑定房号
        /// </summary>
        public string Roomno
        {
            get { return _roomno; }
            set { _roomno = value; this.RaisePropertyChanged("Roomno"); }
        }
        /// <summary>
        /// 列表
        /// </summary>
        public ObservableCollection<GuestsGoodsManagementModel> OrderList
        {
            get { return _orderList ?? (_orderList = new ObservableCollection<GuestsGoodsManagementModel>()); }
            set
            {
                _orderList = value;
                this.RaisePropertyChanged("OrderList");
            }
        }
        /// <summary>
        /// 选中
        /// </summary>
        public GuestsGoodsManagementModel SelectOrder
        {
            get { return _selectOrder ?? (_selectOrder = new GuestsGoodsManagementModel()); }
            set
            {
                _selectOrder = value;
                this.RaisePropertyChanged("SelectOrder");
            }
        }
        /// <summary>
        /// 点击展开更多
        /// </summary>
        public string IsRemark
        {
            get { return _isremark; }
            set { _isremark = value; this.RaisePropertyChanged("IsRemark"); }
        }
        /// <summary>
        /// 展开高级查询
        /// </summary>
        public bool IsInquiry
        {
            get { return _isInquiry; }
            set { _isInquiry = value; this.RaisePropertyChanged("IsInquiry"); }
        }
        public DataPage<GuestsGoodsManagementModel> GoodsPage
        {
            get { return _goodsPage ?? (_goodsPage = new DataPage<GuestsGoodsManagementModel>()); }
            set { _goodsPage = value; this.RaisePropertyChanged("GoodsPage"); }

        }
        #endregion
        public void Init()
        {
            Refresh();
            // Set on the field directly, so no change notification is raised for IsInquiry here.
            _isInquiry = false;
            // Passes the defaults chosen by Refresh, GoodsType3 and Orderdate7.
            this.QueryGoodsBySelect(SelectType, SelectDate, 1, 20);
        }
        public void Refresh()
        {
            try
            {
                TypeList.Clear();
                // GoodsType3 is added first and is selected as the default below.
                TypeList.Add(new OrderInquiryType { OrderType = Constants.GoodsType3 });
                TypeList.Add(new OrderInquiryType { OrderType = Constants.GoodsType1 });
                TypeList.Add(new OrderInquiryType { OrderType = Constants.GoodsType2 });
                // The default is found by value rather than by index, so reordering the adds keeps
                // the same default.
                this.SelectType = TypeList.FirstOrDefault(x => x.OrderType == Constants.GoodsType3);
                DateList.Clear();
                // Orderdate7 is the default selection; it matches none of the date branches in
                // QueryGoodsBySelect, so the default query sets no storage-time bounds.
                DateList.Add(new OrderInquiryDate() { OrderDate = Constants.Orderdate7 });
                DateList.Add(new OrderInquiryDate() { OrderDate = Constants.Orderdate1 });
                DateList.Add(new OrderInquiryDate() { OrderDate = Constants.Orderdate2 });
                DateList.Add(new OrderInquiryDate() { OrderDate = Constants.Orderdate15 });
                this.SelectDate = DateList.FirstOrDefault(x => x.OrderDate == Constants.Orderdate7);

            }
            catch (Exception)
            {
                // Any failure while building the lists shows Constants.EXCEPTION instead of
                // propagating to the caller.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.EXCEPTION });
            }
        }
        /// <summary>
        /// 按照条件查询物品，若点击查询按钮，现在现有条件下查询，若切换下拉框再重新绑定查询
        /// </summary>
        /// <param name="itemtype">查询类型</param>
        /// <param name="itemdate">查询日期</param>
        /// <param name="pageindex">当前页码</param>
        /// <param name="pagesize">显示行数</param>
        /// <param name="isSeniorSearch">是否启用高级查询，有一定的查询条件</param>
        public void QueryGoodsBySelect(OrderInquiryType itemtype, OrderInquiryDate itemdate, int pageindex, int pagesize, bool isSeniorSearch = false)
        {
            // A new parameter object per call keeps fields from the previous query, such as a date
            // window or the advanced inputs, from leaking into this one.
            _param = new TUGuestsGoodsManagement();
            // Selections are written back so the drop-downs show the filters actually used, even
            // when the call comes from code.
            this.SelectType = itemtype;
            this.SelectDate = itemdate;
            try
            {
                // IsBusy is reset by the second delegate passed to LoadData.
                IsBusy = true;
                AsyncLoadData loadata = new AsyncLoadData();
                loadata.LoadData(() =>
                {
                    OrderList.Clear();
                    // Only GoodsType1 and GoodsType2 set a goods type code; GoodsType3 leaves
                    // _googs_type unset on the fresh parameter object.
                    if (itemtype.OrderType == Constants.GoodsType1)//遗失物品
                    {
                        _param._googs_type = "WPLX-GZ";

                    }
                    else if (itemtype.OrderType == Constants.GoodsType2)//酒店遗留物品
                    {
                        _param._googs_type = "WPLX-YL";
                    }
                    if (itemdate.OrderDate == Constants.Orderdate1)//今天
                    {
                        _param._storage_time_start = _whereouttime.Date;
                        // The window runs from 00:00 to 23:59 of the reference day.
                        _param._storage_time_end = _whereouttime.Date.AddHours(24).AddMinutes(-1);

                    }
                    else if (itemdate.OrderDate == Constants.Orderdate2) //昨天
                    {
                        _param._storage_time_start = _whereouttime.Date.AddDays(-1);
                        _param._storage_time_end = _whereouttime.Date.AddDays(-1);
                    }
                    else if (itemdate.OrderDate == Constants.Orderdate15)//上周
                    {
                        // DayOfWeek counts Sunday as 0; mapping it to 7 numbers Monday as 1 and
                        // Sunday as 7, so weeks run Monday to Sunday.
                        int currentday = (int)_whereouttime.DayOfWeek;
                        if (currentday == 0)
                        {
                            currentday = 7;
                        }
                        // The start is the Monday of the previous week and the end is that week's
                        // Sunday. Example: on a Wednesday currentday is 3, so the start is 3 + 7 -
                        // 1 = 9 days back and the end 3 days back; on a Sunday currentday is 7,
                        // giving 13 and 7 days back.
                        _param._storage_time_start = _whereouttime.Date.AddDays(-currentday - 7 + 1);
                        _param._storage_time_end = _whereouttime.Date.AddDays(-currentday);
                    }
                    // Goods name, guest name and room number apply only to the advanced search;
                    // otherwise they stay unset even if the inputs hold text.
                    if (isSeniorSearch)
                    {
                        _param._googs_name = this.GoodsName;
                        _param._guest_name = this.GuestName;
                        _param._room_no = this.Roomno;
                    }
                    // The page index and size go straight to the service as given.
                    GoodsPage = UserConnect.SearchUGuestsGoods(_param, new PageUtil() { _pageIndex = pageindex, _pagesize = pagesize });
                    // OrderList is pointed at the result's List, so the earlier Clear only emptied
                    // the previous collection.
                    OrderList = GoodsPage.List;
                }, () =>
                {
                    IsBusy = false;
                });
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
