/*
 * Lists the free rooms for a stay and lets the user tick some. The constructor loads room types,
 * preselects the caller's type and calls Refresh. Refresh asks RoomConnect.FilterRoom for rooms
 * over the stay's dates and groups them by type, and runs again whenever the selected type
 * changes. Confirm gathers the ticked rooms, enforces NeedCount and copies them into
 * SelectRoomClientObc.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using Common.Event;
using Common.ViewModelBase;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserService;

namespace CheckIn.ViewModel
{
    /// <summary>
    /// 选房: lists the rooms that are free for the stay (RoomConnect.FilterRoom), grouped by room type; the
    /// rooms ticked when the user confirms end up in SelectRoomClientObc.
    /// </summary>
    public class SelectRoomViewModel : BaseViewModel
    {
        /// <summary>
        /// Never null: a missing parameter becomes a default SelectRoomPar.
        /// </summary>
        private readonly SelectRoomPar _par;
        private TRRoomType _selectedRoomType;
        private ObservableCollection<ShowSelectRoom> _showRoomObc;
        private ObservableCollection<RoomClient> _selectRoomClientObc;

        public SelectRoomViewModel(SelectRoomPar par)
        {
            _par = par ?? new SelectRoomPar();
            // A null result becomes an empty list.
            var types = RoomConnect.SearchRRoomType(new TRRoomType { _hotel_code = _par.HotelCode }) ?? new TRRoomType[0];
            RoomTypeList = new ObservableCollection<TRRoomType>(types);
            // When no type matches Roomtype_code the selection is null, and Refresh then passes a
            // null type code in its filter.
            _selectedRoomType = RoomTypeList.FirstOrDefault(x => x._room_type_code == _par.Roomtype_code);
            Refresh();
        }

        /// <summary>The most rooms that may be picked; 0 means no limit.</summary>
        public int NeedCount { get; set; }

        /// <summary>With SelectBoxType the room type is fixed by the caller.</summary>
        public bool IsRoomTypeEnabled
        {
            // The choice is locked only when SelectBoxType is true and a room type code was given.
            get { return !_par.SelectBoxType || string.IsNullOrEmpty(_par.Roomtype_code); }
        }

        public ObservableCollection<TRRoomType> RoomTypeList { get; private set; }

        public TRRoomType SelectedRoomType
        {
            get { return _selectedRoomType; }
            set
            {
                _selectedRoomType = value;
                RaisePropertyChanged("SelectedRoomType");
                // Every assignment reloads the rooms, even when the same type is set again.
                Refresh();
            }
        }

        /// <summary>Free rooms, one group per room type.</summary>
        public ObservableCollection<ShowSelectRoom> ShowRoomObc
        {
            get { return _showRoomObc ?? (_showRoomObc = new ObservableCollection<ShowSelectRoom>()); }
            set
            {
                _showRoomObc = value;
                RaisePropertyChanged("ShowRoomObc");
            }
        }

        /// <summary>The rooms chosen (empty until Confirm succeeds).</summary>
        public ObservableCollection<RoomClient> SelectRoomClientObc
        {
            get { return _selectRoomClientObc ?? (_selectRoomClientObc = new ObservableCollection<RoomClient>()); }
            set
            {
                _selectRoomClientObc = value;
                RaisePropertyChanged("SelectRoomClientObc");
            }
        }

        public void Refresh()
        {
            // With no BookTime the stay starts now.
            var start = _par.BookTime ?? DateTime.Now;
            // A null or non-positive Days counts as one day. Example: BookTime 14:00 with Days 3
            // ends at 14:00 three days later, and Days 0 ends one day later.
            var end = start.AddDays(_par.Days.GetValueOrDefault() > 0 ? _par.Days.Value : 1);
            var filter = new TRRoomType
            {
                _room_type_code = _selectedRoomType == null ? null : _selectedRoomType._room_type_code,
                _hotel_code = _par.HotelCode
            };
            // A null result becomes an empty list, so no groups are shown.
            var rooms = RoomConnect.FilterRoom(start, end, filter, _par.SelectRoomType) ?? new TRRoom[0];
            var groups = new ObservableCollection<ShowSelectRoom>();
            foreach (var group in rooms.GroupBy(x => x._room_type_code))
            {
                // When a room's type code is not in RoomTypeList, the group title falls back to
                // the code itself and TRoomType is null.
                var type = RoomTypeList.FirstOrDefault(x => x._room_type_code == group.Key);
                var show = new ShowSelectRoom { RoomType = type == null ? group.Key : type._room_type_title };
                // Rooms within a group are ordered by room number, and every one starts enabled
                // and unticked.
                foreach (var room in group.OrderBy(x => x._room_no))
                {
                    show.RoomList.Add(new RoomClient
                    {
                        Room = room,
                        RState = room._room_state_code,
                        RoomType = show.RoomType,
                        TRoomType = type,
                        IsEnabled = true
                    });
                }
                // Num counts all rooms in the group.
                show.Num = show.RoomList.Count;
                groups.Add(show);
            }
            // Replacing the whole collection drops any ticks made on the previous list.
            ShowRoomObc = groups;
        }

        /// <summary>Takes the ticked rooms; false (with a message) when more than NeedCount are ticked or none.</summary>
        public bool Confirm()
        {
            // Ticked rooms are collected across all groups.
            var chosen = ShowRoomObc.SelectMany(x => x.RoomList).Where(x => x.IsCheck).ToList();
            if (chosen.Count == 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请选择房间！" });
                return false;
            }
            // A NeedCount of 0 or less means no limit. Example: NeedCount 2 with three rooms
            // ticked is refused.
            if (NeedCount > 0 && chosen.Count > NeedCount)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "最多选择" + NeedCount + "间房！" });
                return false;
            }
            // Set only on success, so a refused Confirm keeps the earlier selection.
            SelectRoomClientObc = new ObservableCollection<RoomClient>(chosen);
            return true;
        }
    }
}
