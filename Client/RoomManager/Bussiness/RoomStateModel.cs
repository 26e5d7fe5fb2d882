using System.Collections.ObjectModel;
using System.ComponentModel;
using Model;

namespace RoomManager.Bussiness
{
    /// <summary>
    /// 楼层房态: the rooms of one floor of one building, as one row group of the room-state board.
    /// </summary>
    public class RoomStateModel : INotifyPropertyChanged
    {
        private int _columnCount;
        private ObservableCollection<RoomMinStateModel> _rModelList = new ObservableCollection<RoomMinStateModel>();

        public string BuildingCode { get; set; }

        public string BuildingTitle { get; set; }

        public string FloorCode { get; set; }

        public string FloorTitle { get; set; }

        /// <summary>Building and floor, as the group's heading.</summary>
        public string Title
        {
            get { return BuildingTitle + FloorTitle; }
        }

        /// <summary>Rooms per row on the board.</summary>
        public int _ColumnCount
        {
            get { return _columnCount; }
            set { _columnCount = value; OnPropertyChanged("_ColumnCount"); }
        }

        public ObservableCollection<RoomMinStateModel> RModelList
        {
            get { return _rModelList; }
            set { _rModelList = value; OnPropertyChanged("RModelList"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// 今日房态: the rooms of one state on one floor, as one line of the printed room-state list.
    /// </summary>
    public class TodayRoomStateModel
    {
        private ObservableCollection<string> _roomNoList = new ObservableCollection<string>();

        public string RoomState { get; set; }

        public string RoomStateTitle { get; set; }

        public string Building { get; set; }

        public string BuildingTitle { get; set; }

        public string Floor { get; set; }

        public string FloorTitle { get; set; }

        public ObservableCollection<string> RoomNoList
        {
            get { return _roomNoList; }
            set { _roomNoList = value; }
        }

        public int RoomCount { get; set; }

        /// <summary>The room numbers as printed, 【★n】 for a room with guests expected to leave.</summary>
        public string RoomStr { get; set; }
    }
}
