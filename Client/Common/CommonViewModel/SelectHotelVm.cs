/*
 * Hotel picker. Refresh copies SearchText into the shared THotel filter as the name, fetches one
 * page of hotels, and stores the paging info the service returns. Both the search and page-change
 * commands go through Refresh, with search starting from Constants.PageIndex. Confirm and cancel
 * both send "CloseSelectHotel" to the SelectHotel view. Cancel first resets SelectHotel to an
 * empty hotel, so the caller reads no selection.
 */
#region 引用

using System.Collections.ObjectModel;
using System.Windows.Input;
using Common.Command;
using Common.ViewModelBase;
using Common.CommonView;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.HotelService;
using Model.ServiceConnect;

#endregion

namespace Common.CommonViewModel
{
    public class SelectHotelVm : BaseViewModel
    {
        #region 初始化

        public SelectHotelVm()
        {
            // Field initializers run before the constructor body, so THotel already exists here.
            // SearchText is still null, so the first query has a null name filter.
            Refresh(THotel, new PageUtil { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }

        public void Refresh(THHotel THotel, PageUtil _PageUtil)
        {
            THotel._name = SearchText;
            // Clear empties the old collection instance. The setter then swaps in the service
            // result and raises the change notice.
            HotelObc.Clear();
            // _PageUtil is passed by ref so the service can write back paging details, and that
            // object becomes Page.
            HotelObc = HotelConnect.SearchHHotelPage(THotel, ref _PageUtil);
            Page = _PageUtil;
        }
        #endregion

        #region 字段
        private RelayCommand _SearchCommand;                      //查询命令
        private RelayCommand _ConfirmCommand;                     //确认命令
        private RelayCommand _CancleCommand;                      //取消命令
        /// <summary>
        /// One filter instance is reused by every query, so its _name always reflects the latest
        /// search text.
        /// </summary>
        private THHotel THotel = new THHotel();                   //酒店模型实例
        #endregion
        #region 属性绑定

        private ObservableCollection<THHotel> _hotelObc;
        public ObservableCollection<THHotel> HotelObc
        {
            get { return _hotelObc ?? (_hotelObc = new ObservableCollection<THHotel>()); }
            set
            {
                _hotelObc = value; 
                RaisePropertyChanged("HotelObc");
            }
        } 

        private THHotel _selectHotel;
        public THHotel SelectHotel
        {
            // The getter never returns null. Before anything is picked it creates an empty
            // THHotel.
            get { return _selectHotel ?? (_selectHotel = new THHotel()); }
            set
            {
                _selectHotel = value;
                RaisePropertyChanged("SelectHotel");
            }
        }

        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                RaisePropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// 分页信息
        /// </summary>
        private PageUtil _Page;
        public PageUtil Page
        {
            get { return _Page; }
            set
            {
                _Page = value;
                RaisePropertyChanged("Page");
            }
        }
        #endregion

        #region 命令
        public ICommand SearchCommand
        {
            get
            {
                return _SearchCommand ?? (_SearchCommand = new RelayCommand((object param) =>
                {
                    SearchCom();
                }));
            }
        }

        private void SearchCom()
        {
            Refresh(THotel, new PageUtil { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
        }

        public ICommand ConfirmCommand
        {
            get
            {
                return _ConfirmCommand ?? (_ConfirmCommand = new RelayCommand((object param) =>
                {
                    ConfirmCom();
                }));
            }
        }

        private void ConfirmCom()
        {
            // In MVVM Light, Send<TMessage, TTarget> delivers only to recipients registered with
            // type SelectHotel.
            Messenger.Default.Send<string, SelectHotel>("CloseSelectHotel");
        }

        public ICommand CancleCommand
        {
            get
            {
                return _CancleCommand ?? (_CancleCommand = new RelayCommand((object param) =>
                {
                    CancleCom();
                }));
            }
        }

        private void CancleCom()
        {
            SelectHotel=new THHotel();            
            Messenger.Default.Send<string, SelectHotel>("CloseSelectHotel");
        }

        /// <summary>
        /// 翻页
        /// </summary>
        public DelegateCommand<object> PageChangedCommand
        {
            // A new DelegateCommand is built on every read, unlike the cached RelayCommands above.
            get
            {
                return new DelegateCommand<object>(ExecPageChanged, CanExecPageChanged);
            }
        }
        private void ExecPageChanged(object o)  //分页触发
        {
            // The parameter must be a boxed int page number. Paging keeps the current filter and
            // uses Constants.Pagesize.
            int pageIndex = (int)o;
            Refresh(THotel, new PageUtil { _pageIndex = pageIndex, _pagesize = Constants.Pagesize });
        }
        private bool CanExecPageChanged(object o) //是否支持事件触发
        {
            return true;
        }
        #endregion

        
    }
}
