/*
 * Queries shift records that fall within an optional begin and end date and exposes one page of
 * results to a list view. The constructor loads the first page at once, using the shared default
 * page size and index. Refresh loads any requested page, QueryCom reloads the first page with the
 * current dates, and CleanCom clears the dates without querying again. Every load goes through
 * AsyncLoadData: the load delegate sets Page and ShiftList, and the completion delegate clears
 * IsBusy. Both queries set the filter flag _whether to 1.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Common;
using Common.Command;
using Common.Control_Print;
using Common.Control_Print.Data;
using Common.ControlFactory;
using Common.Event;
using Common.ViewModelBase;
using GrapeCity.ActiveReports;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Reports;
using PageUtil = Model.RoomModels.PageUtil;

namespace Reception.ViewModel
{
    public class ShiftDateQueryVm : BaseViewModel
    {
        private IUnityContainer _unity;
        private IRegionManager _region;


        public ShiftDateQueryVm(IUnityContainer unity, IRegionManager region)
        {
            DisPlayName = "交班数据查询";
            _unity = unity;
            _region = region;
            // This runs during construction, before any date can be entered, so the first query
            // passes null for both date bounds.
            Refresh(Common.Constants.Pagesize, Common.Constants.PageIndex);
        }

        #region method

        /// <summary>
        /// Builds the same filter as QueryCom but takes paging from the caller, so a pager can ask
        /// for a specific page. IsBusy is set before loading and is reset only by the completion
        /// delegate.
        /// </summary>
        public void Refresh(int pagesize, int pageIndex)
        {
            try
            {
                IsBusy = true;
                AsyncLoadData rl = new AsyncLoadData();
                rl.LoadData(() =>
                    {
                        THShift paramodel=new THShift();
                        paramodel._WhereBeginTime = BeginDateTime;
                        paramodel._WhereEndTime = EndDateTime;
                        paramodel._whether = 1;
                        PageUtil pageparamodel=new PageUtil();
                        pageparamodel._pagesize = pagesize;
                        pageparamodel._pageIndex = pageIndex;
                        // ShiftList is replaced with the page's list rather than filled, so the
                        // bound collection instance changes on each load.
                        Page = HotelConnect.SearchHShiftPage(paramodel, pageparamodel);
                       ShiftList = Page.List;
                    },
                    () => { IsBusy = false; });
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region command

        private RelayCommand _queryCommand;
        public ICommand QueryCommand
        {
            get
            {
                return _queryCommand ?? (_queryCommand = new RelayCommand(param => QueryCom()));
            }
        }

        /// <summary>
        /// Always goes back to the default page size and index, so a new search never stays on a
        /// later page. Unlike Refresh, an exception caught here shows the generic exception message
        /// instead of propagating.
        /// </summary>
        public void QueryCom()
        {
            try
            {
                IsBusy = true;
                AsyncLoadData rl = new AsyncLoadData();
                rl.LoadData(() =>
                    {
                        THShift paramodel = new THShift();
                        paramodel._WhereBeginTime = BeginDateTime;
                        paramodel._WhereEndTime = EndDateTime;
                        paramodel._whether = 1;
                        // Empties the rows on screen before the new page arrives. The collection
                        // is replaced by Page.List afterwards, so clearing only affects what is
                        // visible while waiting.
                        ShiftList.Clear();
                        PageUtil pageparamodel = new PageUtil();
                        pageparamodel._pagesize = Common.Constants.Pagesize;
                        pageparamodel._pageIndex = Common.Constants.PageIndex;
                        Page = HotelConnect.SearchHShiftPage(paramodel, pageparamodel);

                        ShiftList = Page.List;
                    },
                    () => { IsBusy = false; });
            }
            catch (Exception)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Common.Constants.EXCEPTION });
            }
          }




    
        private RelayCommand _cleanCommand;
        public ICommand CleanCommand
        {
            get
            {
                return _cleanCommand ?? (_cleanCommand = new RelayCommand(param => CleanCom()));
            }
        }

        /// <summary>
        /// Only resets the date criteria. The list keeps its current rows until a query runs again,
        /// and the next query then has no date bounds.
        /// </summary>
        void CleanCom()
        {
            BeginDateTime = null;
            EndDateTime = null;
        }
        #endregion

        #region 查询条件
        private DateTime? _begindatetime;
        public DateTime? BeginDateTime
        {
            get
            {
                return _begindatetime;
            }

            set
            {
                _begindatetime = value;
                RaisePropertyChanged("BeginDateTime");
            }
        }
        private DateTime? _enddatetime;
        public DateTime? EndDateTime
        {
            get
            {
                return _enddatetime;
            }

            set
            {
                _enddatetime = value;
                RaisePropertyChanged("EndDateTime");
            }
        }

        #endregion



        #region

        private ObservableCollection<THShift> _shiftlist;
        /// <summary>
        /// 列表
        /// </summary>
        public ObservableCollection<THShift> ShiftList
        {
            get
            {
                // Created lazily, so a binding that reads the list before the first load completes
                // gets an empty collection instead of null.
                return _shiftlist ?? (_shiftlist = new ObservableCollection<THShift>());
            }

            set
            {
                _shiftlist = value;
                RaisePropertyChanged("ShiftList");
            }
        }

        private DataPage<THShift> _page;

        public DataPage<THShift> Page
        {
            get
            {
                // Lazily created for the same reason, so Page.List can be bound before any query
                // returns.
                return _page ?? (_page = new DataPage<THShift>());
            }

            set
            {
                _page = value;
                RaisePropertyChanged("Page");
            }
        }


        private THShift _selectClass;

       /// <summary>
       /// 选择班次
       /// </summary>
        public THShift SelectClass
        {
            get
            {
                return _selectClass;
            }

            set
            {
                _selectClass = value;
                RaisePropertyChanged("SelectClass");
            }
        }


        #endregion
    }
}
