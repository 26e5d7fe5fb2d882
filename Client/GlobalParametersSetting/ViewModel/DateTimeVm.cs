/*
 * Edits a time-of-day constant stored as "HH:MM" in _first_value through separate hour and minute
 * pickers. The constructor splits the stored text into _hour and _min; CurHour and CurMin take
 * those on first read, and each setter rebuilds the "HH:MM" text from both parts. HourList and
 * MinList supply the zero-padded choices in the same form.
 */
using System;
using System.Collections.Generic;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Model.HotelService;
using Microsoft.Practices.Unity;
using Common;
using Common.Command;
using Model.ServiceConnect;
using Common.Event;
using CustomWPFColorPicker;
using System.Windows;
using Model.WebServiceConnect;

namespace GlobalParametersSetting.ViewModel
{
    public class DateTimeVm : BaseViewModel
    {
        public DateTimeVm(THSysConstant thSys)
        {
            this.ThSysConstant = thSys;
            // Expects _first_value in hour:minute form; "01:00" gives _hour "01" and _min "00".
            // Only the first two parts are used.
            var str = ThSysConstant._first_value.Split(new char[] { ':' });
            _hour = str[0];
            _min = str[1];
        }

        /// <summary>
        /// Parts parsed once in the constructor; they only seed CurHour and CurMin and are not
        /// changed later.
        /// </summary>
        private string _hour;
        private string _min;
        #region 属性
        private string _curHour;
        /// <summary>
        /// 选择的值
        /// </summary>
        public string CurHour
        {
            get
            {
                // Seeded lazily, so the first read returns the stored hour; setting null makes the
                // next read fall back to the stored hour again.
                if (_curHour == null)
                {
                    _curHour = _hour;
                }
                return _curHour;
            }
            set
            {
                _curHour = value;
                this.RaisePropertyChanged("CurHour");
                // Compares against the stored value and rebuilds the value from both parts. Hour
                // "03" with minute "00" gives "03:00".
                if (CurHour + ':' + CurMin != ThSysConstant._first_value)
                {
                    ThSysConstant._first_value = CurHour + ':' + CurMin;
                }
            }
        }



        private string _curMin;

        public string CurMin
        {
            get
            {
                // Same lazy seeding as CurHour, from the stored minute.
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
                // Compares against the stored value. Minute "30" with hour "01" gives "01:30".
                if (CurHour + ':' + CurMin != ThSysConstant._first_value)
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
                // Built once on first read and cached. '0' + i.ToString() is char-plus-string
                // concatenation, so 5 becomes "05"; the list holds 24 entries, "00" to "23",
                // matching the padded form the constructor reads.
                if (_hourList == null)
                {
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
                    _minList = new List<string>();
                    // 60 entries, "00" to "59", padded the same way as the hours.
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
