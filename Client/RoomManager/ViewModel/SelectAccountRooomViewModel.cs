/*
 * Fetches rooms from the room service once during construction and publishes a filtered subset
 * through the bindable Rooms property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.ViewModelBase;
using System.ComponentModel;
using Model.RoomService;
using Model.ServiceConnect;

namespace RoomManager.ViewModel
{
    public class SelectAccountRooomViewModel : BaseViewModel,INotifyPropertyChanged
    {
        private IEnumerable<TRRoom> _Rooms;
        /// <summary>
        /// 构造
        /// </summary>
        public SelectAccountRooomViewModel()
        {
            init();
        }

        private void init()
        {
            TRRoom[] arrRooms = RoomConnect.SearchRRoom(new TRRoom());//房态码-OC
            // If no rooms come back, Rooms stays null and no change notification is raised.
            if (arrRooms.Count() > 0)
            {
                // Where is deferred, so every enumeration of Rooms re-runs this filter over
                // arrRooms.
                Rooms = arrRooms.Where(p=>p._room_state_code=="OC"||(p._room_state_code=="OD"&&p._publish==1));//显示OC和停用且可用的房间
            }
        }

        /// <summary>
        /// 房间实体
        /// </summary>
        public IEnumerable<TRRoom> Rooms
        {
            get
            {
                return _Rooms;
            }
            set
            {
                _Rooms = value;
                // The string must match the property name, or bindings on Rooms will not refresh.
                RaisePropertyChanged("Rooms");
            }
        }
    }
}
