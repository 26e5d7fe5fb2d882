/*
 * Backs a window where a member spends points on a room through an exchange event. The constructor
 * loads the events that are valid on the start date for the member's type, then caches room prices
 * for that member type and the list of all room types. Selecting an event through ExentCommand
 * fills the room type, the points needed, the price and the bookable room count, and changing the
 * date through DateChangCommand reloads the events. ConfirmCommand validates the request, writes
 * an exchange log through the hotel service and, on success, sends "Close" to the PointExchangRoom
 * window through the MVVM Light messenger; CancleCommand only closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common.ViewModelBase;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Input;
using Common.Command;
using Model.MemberService;
using Model.UserService;
using Common.ComboxModel;
using MemberManagement.ChildWindow;
using System.Data;
using Model.UserModels;
using Model.HotelService;
using Model.RoomService;
using Common.Event;
using Model.ServiceConnect;

namespace MemberManagement.ViewModel
{
    class PointExchangRoomVM : BaseViewModel
    {
        /// <summary>
        /// Raw rows of the events that pass the date and weekday filter; _ExentCom looks them up by
        /// event_name, and the list is null until GetEventExchInfo has run.
        /// </summary>
        private List<Dictionary<object, object>> EventInfoList;

        /// <summary>
        /// The event code and room type code of the selected event; both are written into the
        /// exchange log.
        /// </summary>
        private string EventCode = null;

        private string EventRoomType = null;

        private int CanUsePoint = 0;

        /// <summary>
        /// Caches filled by the constructor. _ExentCom reads them, so they must be loaded before
        /// the first event selection runs it.
        /// </summary>
        private List<TURoomPrice> RoomPriceList = null;

        private TRRoomType[] troomList = null;
        #region Commands
        private RelayCommand _DateChangCommand = null;
        public ICommand DateChangCommand
        {
            get
            {
                if (_DateChangCommand == null)
                {
                    _DateChangCommand = new RelayCommand((param) => _DateChangCom());
                }
                return _DateChangCommand;
            }
        }

        /// <summary>
        /// Reloads the event list for the new BeginTime; the selected event's room details are not
        /// recomputed here.
        /// </summary>
        private void _DateChangCom()
        {
            GetEventExchInfo();
        }


        private RelayCommand _ExentCommand = null;
        public ICommand ExentCommand
        {
            get
            {
                if (_ExentCommand == null)
                {
                    _ExentCommand = new RelayCommand((param) => _ExentCom());
                }
                return _ExentCommand;
            }
        }

        private void _ExentCom()
        {
            // The row is matched by display name; if several rows share a name the last one wins,
            // and if none matches the previous values stay.
            EventInfoList.Where(x=>x["event_name"].ToString()== EventName).ToList().ForEach(x =>
            { 
                EventCode = x["event_code"].ToString();
                EventRoomType = x["room_type_code"].ToString();
                RoomState = x["room_type_title"].ToString();
                NeedPoint = Convert.ToInt32(x["need_points"]);
            });
            // The member-type discount price is used first, then the room type's member price; if
            // neither is found, RoomPrice keeps its previous value.
            var price = RoomPriceList.Where(x=>x._roomtype_code== EventRoomType).FirstOrDefault();
            if (price!=null)
            {
                RoomPrice = price._discount_price;
            }
            else
            {
                var roomType = troomList.Where(x=>x._room_type_code== EventRoomType).FirstOrDefault();
                if (roomType!=null)
                {
                    RoomPrice = roomType._members_price;
                }
            }
          // Booking state is fetched for one night starting at BeginTime and matched on the room
          // type title held in RoomState; when no row matches, CanDestineNum is not updated.
          var destinedInfo= UserConnect.SelectDestineRoomState(BeginTime.Value,BeginTime.Value.AddDays(1),null, Common.User.GetUser()._hotel_code).ToList().Where(x=>x.Roomtype==RoomState).FirstOrDefault();
            if (destinedInfo!=null)
            {
                CanDestineNum = destinedInfo.Canroomnum;
            }
        }

        private RelayCommand _ConfirmCommand = null;
        public ICommand ConfirmCommand
        {
            get
            {
                if (_ConfirmCommand == null)
                {
                    _ConfirmCommand = new RelayCommand((param) => _ConfirmCom());
                }
                return _ConfirmCommand;
            }
        }
        private void _ConfirmCom()
        {
            var res = SavePointLog();
            // The window closes only when the log was saved.
            if (res)
            { Messenger.Default.Send<string, PointExchangRoom>("Close"); }
        }


        private RelayCommand _CancleCommand = null;
        public ICommand CancleCommand
        {
            get
            {
                if (_CancleCommand == null)
                {
                    _CancleCommand = new RelayCommand((param) => _CancleCom());
                }
                return _CancleCommand;
            }
        }
        private void _CancleCom()
        {
            Messenger.Default.Send<string, PointExchangRoom>("Close");
        }
        #endregion



        #region MyRegion
        private void GetEventExchInfo()
        {
            EventList.Clear();
            // DayOfWeek numbers Sunday as 0, so the week is remapped to Monday=1 through Sunday=7.
            int week = Convert.ToInt32(BeginTime.Value.Date.DayOfWeek);
            if (week==0)
            {
                week = 7;
             }
              // Only enabled events of type "1" that target this member's type are requested for
              // the start date.
              Dictionary<object, object> queryCondition= new Dictionary<object, object>
                  {
                      { "IsEnable", 1 },
                      {"EventType","1" },
                      {"Date",BeginTime },
                      { "TargetType", 4 },
                      { "TargetCode", MemAndGuest.TuMember._member_type}
                  };

            List<Dictionary<object, object>> allEventInfos = HotelConnect.QueryTHEventExchInfo(queryCondition).ToList();
            // Rows are marked for removal when the start date falls outside start_date..end_date,
            // or when valid_days lacks the bit for this weekday at position 8 - week. Monday (1)
            // checks bit 7 (value 64), and Sunday (7) checks bit 1 (value 1), so 127 allows every
            // day and 64 allows only Mondays.
            var RemoveEvents = allEventInfos.Where(x => {
                {
                    if (  BeginTime.Value.Date >= Convert.ToDateTime(x["start_date"]).Date && Convert.ToDateTime(x["end_date"]).Date >=BeginTime.Value.Date)
                    {
                       return !IsOne(Convert.ToInt32(x["valid_days"]), 8 - week);
                    }
                    else
                    { return true; }
                }
            }).ToList();
            // Rows are removed by reference from the same list, so only the filtered rows remain.
            foreach (Dictionary<object, object>  a in RemoveEvents)
            {
                allEventInfos.Remove(a);
            }
            EventInfoList = allEventInfos;
            foreach (var a in EventInfoList)
            {
                EventList.Add(a["event_name"].ToString());
            }
        
            // The first event is preselected, or null when none remain; a null event blocks
            // SavePointLog.
            EventName= EventList.FirstOrDefault();
        }

        private bool IsOne(int ulongNum, int pos)
        {
            // pos is 1-based. For example, IsOne(5, 3) shifts 5 right by 2 to get 1 and returns
            // true.
            return ((ulongNum >> (pos - 1)) & 1) == 1;
        }

        /// <summary>
        /// Checks run in order: enough remaining points, enough bookable rooms, then a selected
        /// event. Only then is the log built and sent.
        /// </summary>
        private bool SavePointLog()
        {
            if (NeedPoint > MemAndGuest.TuMember._remain_point)
            {
                CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                temp(null, new EventHandlerArgs { Message = "剩余积分不足！" });
                return false;
            }
            // CanDestineNum stays 0 until an event lookup finds a booking row, so with the default
            // CheckInNum of 1 this check fails until then.
            if (CheckInNum> CanDestineNum)
            {
                CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                temp(null, new EventHandlerArgs { Message = "可预订间数不足！" });
                return false;
            }
            if (EventName==null)
            {
                CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                temp(null, new EventHandlerArgs { Message = "活动为空时不允许换房！" });
                return false;
            }
            // The room and day counts are narrowed to short, the check-in type is fixed at 1, and
            // the price is whatever RoomPrice held after the last event selection.
            THEventPointExchRoomLog thPointLog = new THEventPointExchRoomLog
            {
                _event_code= EventCode,
                _event_name = EventName,
                _use_points = NeedPoint,
                _room_type_title = RoomState,
                _exch_room_num = (short)CheckInNum,
                _day_num = (short)DayNum,
                _room_type_code = EventRoomType,
                _check_in_type = (short)1,
                _exch_time = DateTime.Now,
                _in_time = BeginTime,
                _acc_no=MemAndGuest.TuMember._acc_no,
                _vip_name= MemAndGuest.TuMember._name,
                _room_price= RoomPrice

            };
            try
            {
                var res = HotelConnect.SaveTHEventPointExchRoomLog(thPointLog);
                // Only the SUCCESS constant counts as saved; any other text is shown as the error.
                if (res == Common.Constants.SUCCESS)
                {
                    CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                    temp(null, new EventHandlerArgs { Message = Common.Constants.SUCCESS });
                    return true;
                }
                else
                {
                    CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                    temp(null, new EventHandlerArgs { Message = res });
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the save call become a message and a false result, so the window
                // stays open.
                CustomShowMessage.ShowMessageEventHandler temp2 = CustomShowMessage.ShowMessage;
                temp2(null, new EventHandlerArgs { Message = ex.Message });
                return false;

            }
           
        }
        #endregion

        #region PageData
        private DateTime? _BeginTime;
        /// <summary>
        /// It is nullable, but the code reads .Value when querying events and booking state, so it
        /// must stay set; the constructor starts it at the current time.
        /// </summary>
        public DateTime? BeginTime
        {
            get
            {
                return _BeginTime;
            }
            set
            {
                _BeginTime = value;
                RaisePropertyChanged("BeginTime");
            }
        }
        private DateTime intimestart = DateTime.Now;
        public DateTime InTimeStart
        {
            get
            {
                return intimestart;
            }
            set
            {
                intimestart = value;
                RaisePropertyChanged("InTimeStart");
            }
        }


        private string _EventName;
        public string EventName
        {
            get
            {
                return _EventName;
            }
            set
            {
                _EventName = value;
                RaisePropertyChanged("EventName");
            }
        }
        private ObservableCollection<string> _EventList;
        public ObservableCollection<string> EventList
        {
            get
            {
                if (_EventList == null)
                {
                    _EventList = new ObservableCollection<string>();
                }
                return _EventList;
            }
            set
            {

                _EventList = value;
                this.RaisePropertyChanged("EventList");
            }
        }

        /// <summary>
        /// It holds the selected event's room type title, which is also the key used to find the
        /// booking state row.
        /// </summary>
        private string _RoomState;
        public string RoomState
        {
            get
            {
                return _RoomState;
            }
            set
            {
                _RoomState = value;
                RaisePropertyChanged("RoomState");
            }
        }
        private int _NeedPoint;
        public int NeedPoint
        {
            get
            {
                return _NeedPoint;
            }
            set
            {
                _NeedPoint = value;
                RaisePropertyChanged("NeedPoint");
            }
        }


        /// <summary>
        /// Free rooms of the selected type for the start night, as reported by the booking state
        /// query.
        /// </summary>
        private int _CanDestineNum;
        public int CanDestineNum
        {
            get
            {
                return _CanDestineNum;
            }
            set
            {
                _CanDestineNum = value;
                RaisePropertyChanged("CanDestineNum");
            }
        }
        private decimal? _RoomPrice;
        public decimal? RoomPrice
        {
            get
            {
                return _RoomPrice;
            }
            set
            {
                _RoomPrice = value;
                RaisePropertyChanged("RoomPrice");
            }
        }

        private MemberAndGuest _memAndGuest;
        public MemberAndGuest MemAndGuest
        {
            get
            {
                if (_memAndGuest == null)
                {
                    _memAndGuest = new MemberAndGuest();
                }
                return _memAndGuest;
            }
            set
            {
                _memAndGuest = value;
                RaisePropertyChanged("MemAndGuest");
            }
        }


        private int _DayNum;
        public int DayNum
        {
            get { return _DayNum; }
            set
            {
                _DayNum = value;
                RaisePropertyChanged("DayNum");
            }
        }
        private int _CheckInNum;
        public int CheckInNum
        {
            get { return _CheckInNum; }
            set
            {
                _CheckInNum = value;
                RaisePropertyChanged("CheckInNum");
            }
        }

        #endregion
        #region Constructors
        /// <summary>
        /// The order matters: the member is set before GetEventExchInfo reads its type, and the
        /// date, day count and room count get their defaults before the first event load.
        /// </summary>
        public PointExchangRoomVM(MemberAndGuest memberAndGuest)
        {
            MemAndGuest = memberAndGuest;
            // The member's remaining points must have a value here, since .Value is read.
            CanUsePoint = MemAndGuest.TuMember._remain_point.Value;
            BeginTime =DateTime.Now;
            DayNum = 1;
            CheckInNum = 1;
            GetEventExchInfo();
            // Prices are looked up by the member type code, so each member type sees its own
            // discount prices.
            RoomPriceList = UserConnect.QueryURoomPrice(new TURoomPrice { _type_code = MemAndGuest.TuMemberType._type_code }).ToList();
            troomList = RoomConnect.SearchRRoomType(new TRRoomType());

        }
        #endregion
    }
}
