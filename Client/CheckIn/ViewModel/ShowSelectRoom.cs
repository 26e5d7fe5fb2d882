/*
 * Groups room rows for display. ShowSelectRoom pairs a room-type label and a count with a bindable
 * list of RoomClient rows. RoomByType holds the rows found for one building and floor, together
 * with a flag saying whether any exist. Num and RoomList notify the view when replaced; the other
 * properties are plain auto-properties and raise nothing.
 */
using System.Collections.ObjectModel;
using Common.ViewModelBase;
using Model;
using Model.RoomService;
using System.Collections.Generic;

namespace CheckIn.ViewModel
{
    public class ShowSelectRoom : ModelsBase
    {
        #region 属性

        #region 总数
        private int _num;
        /// <summary>
        /// 总数
        /// </summary>
        public int Num
        {
            get { return _num; }
            set
            {
                _num = value;
                RaisePropertyChanged("Num");
            }
        }

        #endregion

        #region 房型
        /// <summary>
        /// 房型
        /// </summary>
        public string RoomType { get; set; }
        #endregion

        #region 房间集合
        private ObservableCollection<RoomClient> _roomlist;
        /// <summary>
        /// 房间集合
        /// </summary>
        public ObservableCollection<RoomClient> RoomList
        {
            get
            {
                // The list is created lazily so callers can add rows without first assigning a
                // collection. Adding or removing rows is reported by the collection itself rather
                // than by this property.
                if (_roomlist == null)
                {
                    _roomlist = new ObservableCollection<RoomClient>();
                }
                return _roomlist;

            }
            set
            {
                _roomlist = value;
                RaisePropertyChanged("RoomList");
            }
        }
        #endregion

        #endregion
    }
    public class RoomByType : ModelsBase
    {
        /// <summary>
        /// 楼栋
        /// </summary>
        public string Buliding { get; set; }
        /// <summary>
        /// 层次
        /// </summary>
        public string Layer { get; set; }
        /// <summary>
        /// 房间
        /// </summary>
        public List<RoomClient> RoomList { get; set; }
        /// <summary>
        /// 是否存在该楼栋、层次、类型的房间
        /// </summary>
        public bool IsHave { get; set; }
    }

}
