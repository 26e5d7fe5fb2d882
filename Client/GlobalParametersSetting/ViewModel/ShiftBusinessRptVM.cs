/*
 * Edits a shift-time constant with two modes: a fixed time stored as "HH:MM", or the sentinel
 * "25:00" for the second entry of TimeModeList. The constructor picks the mode from _first_value
 * and assigns SelectedTimeMode, whose setter shows or hides the time pickers and rewrites
 * _first_value; CurHour and CurMin then rebuild "HH:MM" only while the fixed mode is selected.
 * HourList stops at "23", so the pickers cannot produce "25:00".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;

using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Model.HotelService;
using Microsoft.Practices.Unity;
using Common;
using Common.Command;
using Model.ServiceConnect;
using Common.Event;
using CustomWPFColorPicker;

using Model.WebServiceConnect;

namespace GlobalParametersSetting.ViewModel
{
    public class ShiftBusinessRptVM : BaseViewModel
    {
        public ShiftBusinessRptVM(THSysConstant thSys)
        {
            this.ThSysConstant = thSys;
            // For "25:00", _hour and _min stay null, so a later switch to fixed mode applies the
            // 06:00 defaults.
            if (thSys._first_value == "25:00")
            {
                this.FixedTimeVisibility = Visibility.Collapsed;
                // Assigning through the property runs the setter's mode logic, which writes
                // "25:00" again and leaves the value as loaded.
                this.SelectedTimeMode = TimeModeList.First(x => x == "每日首次交班时间");
            }
            else
            {
                // "08:30" gives _hour "08" and _min "30"; they are set before SelectedTimeMode so
                // its setter sees them and skips the defaults.
                var str = ThSysConstant._first_value.Split(new char[] { ':' });
                _hour = str[0];
                _min = str[1];
                this.FixedTimeVisibility = Visibility.Visible;
                // Here the setter leaves _first_value alone, since the value is not "25:00".
                this.SelectedTimeMode = TimeModeList.First(x => x == "固定时间点");
            }
         
        }

        private string _hour;
        private string _min;

        /// <summary>
        /// The constructor sets this in both branches, so the initial Collapsed is overwritten
        /// before the instance is returned.
        /// </summary>
        private Visibility _FixedTimeVisibility = Visibility.Collapsed;

        public Visibility FixedTimeVisibility
        {
            get { return _FixedTimeVisibility; }
            set 
            { 
                _FixedTimeVisibility = value;
                this.RaisePropertyChanged("FixedTimeVisibility");
            }
        }

        /// <summary>
        /// Both strings are matched by exact text in the constructor and in SelectedTimeMode; First
        /// throws if an entry here is renamed but the code is not.
        /// </summary>
        private ObservableCollection<string> _TimeModeList = new ObservableCollection<string>() { "固定时间点", "每日首次交班时间" };

        public ObservableCollection<string> TimeModeList
        {
            get { return _TimeModeList; }
            set 
            {
                _TimeModeList = value;
                this.RaisePropertyChanged("TimeModeList");
            }
        }

        private string _SelectedTimeMode;
        public string SelectedTimeMode
        {
            get { return _SelectedTimeMode; }
            set 
            {
                _SelectedTimeMode = value;
                this.RaisePropertyChanged("SelectedTimeMode");

                // With no loaded time (the value was "25:00"), CurHour "06" writes "06:" because
                // CurMin is still null. CurMin "00" then gives "06:00". When a time was loaded, no
                // default is applied, and _first_value stays as it is until an hour or minute is
                // picked, or until this mode is chosen again while the value is "25:00".
                if (_SelectedTimeMode == "固定时间点")
                {
                    this.FixedTimeVisibility = Visibility.Visible;
                    if (string.IsNullOrWhiteSpace(_hour)) //初始化为06:00
                        this.CurHour = "06";
                    if (string.IsNullOrWhiteSpace(_min))
                        this.CurMin = "00";
                    if (this.ThSysConstant._first_value == "25:00")
                        this.ThSysConstant._first_value = CurHour + ':' + CurMin;
                }
                else if (_SelectedTimeMode == "每日首次交班时间")
                {
                    // Any fixed time is replaced by the sentinel. Picks stay in _curHour and
                    // _curMin and are written again when fixed mode returns, unless the value was
                    // loaded as "25:00", in which case the 06:00 defaults are set again.
                    this.FixedTimeVisibility = Visibility.Collapsed;
                    this.ThSysConstant._first_value = "25:00";
                }
            }
        }

        #region 属性
        private string _curHour;
        public string CurHour
        {
            get
            {
                if (_curHour == null)
                {
                    // Seeded lazily from the parsed hour; after a "25:00" load the seed is null
                    // until a value is set.
                    _curHour = _hour;
                }
                return _curHour;
            }
            set
            {
                _curHour = value;
                this.RaisePropertyChanged("CurHour");
                // In fixed-time mode, rebuilds the value from both parts. Hour
                // "07" with minute "30" gives "07:30".
                if (_SelectedTimeMode == "固定时间点")
                {
                    // Written without comparing to the old value, so every fixed-mode set rewrites
                    // _first_value even when the text is the same; in the other mode the pick is
                    // only kept locally.
                    ThSysConstant._first_value = CurHour + ':' + CurMin;
                }
            }
        }



        private string _curMin;

        public string CurMin
        {
            get
            {
                if (_curMin == null)
                {
                    _curMin = _min;
                }
                return _curMin;
            }
            set
            {
                _curMin = value;
                this.RaisePropertyChanged("CurMin");
                // In fixed-time mode only. Minute "15" with hour "06" gives "06:15".
                if (_SelectedTimeMode == "固定时间点")
                {
                    ThSysConstant._first_value = CurHour + ':' + CurMin;
                }
            }
        }


        private List<string> _hourList;
        /// <summary>
        /// 各类型数据集合
        /// </summary>
        public List<string> HourList
        {
            get
            {
                if (_hourList == null)
                {
                    // Built once and cached: 24 entries, "00" to "23", padded by char-plus-string
                    // concatenation.
                    _hourList = new List<string>();
                    for (int i = 0; i <= 23; i++)
                    {
                        if (i < 10)
                        {
                            _hourList.Add('0' + i.ToString());
                        }
                        else
                        {
                            _hourList.Add(i.ToString());
                        }
                    }
                }
                return _hourList;
            }
        }
        private List<string> _minList;
        /// <summary>
        /// 各类型数据集合
        /// </summary>
        public List<string> MinList
        {
            get
            {
                if (_minList == null)
                {
                    // 60 entries, "00" to "59", padded the same way.
                    _minList = new List<string>();
                    for (int i = 0; i <= 59; i++)
                    {
                        if (i < 10)
                        {
                            _minList.Add('0' + i.ToString());
                        }
                        else
                        {
                            _minList.Add(i.ToString());
                        }
                    }
                }
                return _minList;
            }
        }

        private THSysConstant _thSysConstant;

        public THSysConstant ThSysConstant
        {
            get { return _thSysConstant; }
            set
            {
                _thSysConstant = value;
                this.RaisePropertyChanged("ThSysConstant");
            }
        }
        #endregion
    }
}
