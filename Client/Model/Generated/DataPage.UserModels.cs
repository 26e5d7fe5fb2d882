using System.Collections.ObjectModel;
using System.ComponentModel;
using Model.ServiceConnect;

namespace Model.UserModels
{
    /// <summary>One page of rows for a paged grid, with the paging state sent back on the next query.</summary>
    public partial class DataPage<T> : INotifyPropertyChanged
    {
        private ObservableCollection<T> list = new ObservableCollection<T>();
        private Model.RoomModels.PageUtil pageUtil = new Model.RoomModels.PageUtil { _pageIndex = 1, _pagesize = 20 };
        private Model.RoomModels.PageUtil pageUtilAcc = new Model.RoomModels.PageUtil { _pageIndex = 1, _pagesize = 20 };

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<T> List
        {
            get { return list; }
            set { list = value; OnPropertyChanged("List"); }
        }

        public Model.RoomModels.PageUtil PageUtil
        {
            get { return pageUtil; }
            set { pageUtil = value; OnPropertyChanged("PageUtil"); }
        }

        /// <summary>Paging state of a second grid shown beside the first.</summary>
        public Model.RoomModels.PageUtil PageUtilAcc
        {
            get { return pageUtilAcc; }
            set { pageUtilAcc = value; OnPropertyChanged("PageUtilAcc"); }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
