using Common;
using Common.ViewModelBase;
using Model.HotelService;
using Model.RoomModels;
using Model.ServiceConnect;
using DataPage = Model.UserModels.DataPage<Model.HotelService.THShift>;

namespace Reports.View
{
    /// <summary>
    /// 班次选择: pages through the report hotel's shifts and keeps the one picked.
    /// </summary>
    public class SelectClassVm : BaseViewModel
    {
        private DataPage _page = new DataPage();
        private THShift _thShiftSelected;

        public SelectClassVm()
        {
            Refresh(Constants.Pagesize, Constants.PageIndex);
        }

        /// <summary>The page of shifts shown.</summary>
        public DataPage Page
        {
            get { return _page; }
            set { _page = value; RaisePropertyChanged("Page"); }
        }

        /// <summary>The shift picked in the list.</summary>
        public THShift ThShiftSelected
        {
            get { return _thShiftSelected; }
            set { _thShiftSelected = value; RaisePropertyChanged("ThShiftSelected"); }
        }

        /// <summary>Loads one page of the report hotel's shifts.</summary>
        public void Refresh(int pagesize, int pageindex)
        {
            Page = HotelConnect.SearchHShiftPage(new THShift { _hotelcode = CommonEnums.ReportHotelCode },
                new PageUtil { _pagesize = pagesize, _pageIndex = pageindex });
        }
    }
}
