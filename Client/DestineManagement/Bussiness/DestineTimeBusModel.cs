/*
 * Holds one day of the booking board's strip as bindable values: whether the day is checked, its
 * date, and its booked/total rooms as one string. Each setter raises a change named exactly after
 * its property, leading underscore included, so bindings must use those exact names.
 */
using System;
using GalaSoft.MvvmLight;

namespace DestineManagement.Bussiness
{
    /// <summary>One day of the booking board's strip: the date and its booked / total rooms.</summary>
    public class DestineTimeBusModel : ObservableObject
    {
        private bool _ischecked;
        public bool _IsChecked
        {
            get { return _ischecked; }
            set { _ischecked = value; RaisePropertyChanged("_IsChecked"); }
        }

        private DateTime _destinetime;
        public DateTime _DestineTime
        {
            get { return _destinetime; }
            set { _destinetime = value; RaisePropertyChanged("_DestineTime"); }
        }

        private string _roomdestine;
        public string _RoomDestine
        {
            get { return _roomdestine; }
            set { _roomdestine = value; RaisePropertyChanged("_RoomDestine"); }
        }
    }
}
