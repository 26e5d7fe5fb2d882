/*
 * Runs the window that creates or edits a room reservation. It keeps the reservation header
 * (_uReserve), a list holding one row per reserved room, and per-room-type availability rows whose
 * counts stay in step with that list. Changes of customer, check-in type, standard or dates all
 * lead to the same sequence: ResetCheckinStand reloads the standards and selects the first one,
 * then each row gets ResetRoomEvent to choose an activity, ResetRoomPrice to price it with that
 * activity and the standard, and ResetHousePlan to pick the price plan from both. The room-choice
 * commands fill in room numbers, and ResetLeftandRightList then recounts the availability rows.
 * Saving checks the form, turns the rows into TUReserveRoom records and sends kept and deleted
 * rows in one service call, then closes the window and prints the order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Prism.Commands;
using System.Windows;
using System.ComponentModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using CheckIn.ChildWindow;
using CheckIn.ViewModel;
using Common;
using Common.CommBusiness;
using Common.CommonView;
using Common.Command;
using Common.Event;
using Common.Utils;
using Common.ViewModelBase;
using DestineManagement.ChildWindow;
using GalaSoft.MvvmLight.Messaging;
using Model;
using Model.HotelService;
using Model.RoomModels;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using Constants = Common.Constants;
using TUMember = Model.UserService.TUMember;

namespace DestineManagement.ViewModel
{
    /// <summary>
    /// View model behind the booking window, built either from an order to edit, from nothing
    /// (optionally prefilled from a guest), or from a single room chosen elsewhere.
    /// </summary>
    public class DestineBussinessViewModel : BaseViewModel
    {
        /// <summary>
        /// Null when the window opens a new booking and holds the loaded order when editing;
        /// ExecSave and StandardDestineSave use this to pick the success message and the way rooms
        /// are counted.
        /// </summary>
        public DestineManagementBusModel DestineModel = null;
        string HOTELCODE = "";
        /// <summary>
        /// Set true only by the constructors for new bookings; StandardDestineSave then checks each
        /// availability row's free count against the rooms being booked, a check that editing
        /// skips.
        /// </summary>
        bool isAddFlag = false;
        CommEventMain commEventMain = new CommEventMain();
        /// <summary>
        /// Order source written into the saved header: stays "0" for a new local booking, becomes
        /// "8" when the logged-in user has no hotel code, and is copied from the order when
        /// editing.
        /// </summary>
        string orderSource = "0";
        /// <summary>
        /// Base departure time derived from the selected standard by SetOutTime; ResetOutTime and
        /// ResetDayNum measure the stay from this value, so it must be refreshed before either
        /// runs.
        /// </summary>
        DateTime OUT_TIME = DateTime.Now;
        private bool _isEditDay = false;
        /// <summary>
        /// Set before code changes availability counts, so that datachange neither adds nor removes
        /// rows in response; datachange clears it at the end of most events, which is why callers
        /// set it again before every change.
        /// </summary>
        private bool isRightDel = false;
        private RelayCommand _makeCommand;
        TUReserve _ureserve;
        ObservableCollection<ResserveRoomModel> _standarddestineroomlist;
        ResserveRoomModel _selectstandardestineitem;
        ObservableCollection<string> _salesmanlist;
        string _selectsalesmanitem;
        bool _isStardand;

        CustomerType _selecCustomerType;
        ObservableCollection<CustomerType> _customerTypeObc;
        /// <summary>
        /// 入住标准
        /// </summary>
        CheckInStandard _selectCheckInStandard = new CheckInStandard();
        ObservableCollection<CheckInStandard> _checkInStandardObc;

        ResserveRoomModel selectdestineroomlist;
        ObservableCollection<ResserveRoomModel> selectdestineroomlists;

        /// <summary>
        /// Saved rows removed from the order; SaveDestine sends their ids for deletion. Rows that
        /// were never saved (no _id) are not kept here.
        /// </summary>
        ObservableCollection<ResserveRoomModel> _deleteStandardDestineRoomList =new ObservableCollection<ResserveRoomModel>(); 

        ObservableCollection<string> _marketTypelist;

        string _Channel;
        string _selectMarketType;

        CheckInCustomer _selectCustomer;
        THUser _thUser = new THUser();

        /// <summary>
        /// 操作员
        /// </summary>
        THUser _SelectThUser;
        ObservableCollection<THUser> _ReUserList;


        ObservableCollection<DestineRoomState> destinroomleft;
        ObservableCollection<ResserveRoomModel> destinroomright;
        DestineRoomState roomtypeitem;

        int setroomnum;

        bool btnisenabled = true;
        bool _isCreditCheckIn = true;
        bool _isGroup = true;
        bool _isMainInfo = true;
        DateTime intimestart = DateTime.Now;
        bool isCanSave = true;

        #region 构造方法

        /// <summary>
        /// A null destinebusmodel opens a new booking, otherwise the order is loaded for editing;
        /// ringGuest, when given, prefills a new booking's contact fields.
        /// </summary>
        public DestineBussinessViewModel(DestineManagementBusModel destinebusmodel, string hotelcode, TUGuestByPhone ringGuest)
        {
            HOTELCODE = hotelcode;
            var nowTime = DateTime.Now;
            DestineModel = destinebusmodel;
            #region 预订
            // New-booking branch: dates default to a one-night stay from now, and the channel
            // follows the logged-in user's hotel code.
            if (destinebusmodel == null)
            {
                if (ringGuest != null)
                {
                    // A guest whose _card_no is "无" gets no customer attached (name, type, code
                    // and member type stay null); name, mobile and id number are copied in every
                    // case.
                    SelectCustomer.CustormerName = ringGuest._card_no == "无" ? null : ringGuest._name;
                    SelectCustomer.CustomerType = ringGuest._card_no == "无" ? null : "1";
                    SelectCustomer.CustomerCode = ringGuest._card_no == "无" ? null : ringGuest._acc_no;
                    SelectCustomer.MemberType = ringGuest._card_no == "无" ? null : ringGuest._member_type;
                    _uReserve._name = ringGuest._name;
                    _uReserve._mobile = ringGuest._mobile;
                    _uReserve._cred_no = ringGuest._cert_no;
                }
                // Availability for today to tomorrow, with no order number since nothing is booked
                // yet.
                GetRoooms(nowTime, nowTime.AddDays(1), null);

                isAddFlag = true;
                _uReserve._in_time = DateTime.Now;
                _uReserve._out_time = DateTime.Now.AddDays(1);
                // Keep time defaults to 23:59 on the arrival date.
                _uReserve._keep_time = DateTime.Now.Date.AddHours(23).AddMinutes(59);
                _uReserve._daynum = 1;
                CheckInType = 1;

                // A user without a hotel code books centrally: channel 中央预订 and order source "8";
                // otherwise the source stays "0" with channel 本地预订.
                if (String.IsNullOrEmpty(User.GetUser()._hotel_code))
                {
                    Channel = "中央预订";
                    orderSource = "8";
                }
                else
                {
                    Channel = "本地预订";
                }
                // Order matters here: standards load for the arrival date, SetOutTime reads the
                // selected standard into OUT_TIME, ResetOutTime applies the one-day stay (OUT_TIME
                // plus 0 days) and ResetDayNum recomputes the count from that, giving 1.
                commEventMain.GetInUseEventMain(Convert.ToDateTime(_uReserve._in_time));
                ResetCheckinStand();
                SetOutTime();
                ResetOutTime();
                ResetDayNum();
                // Users flagged as salesmen for the user's hotel; the same list backs the
                // receptionist choice in the edit branch.
                ReUserList = WareHouseConnect.SearchHUser(new THUser() { _salesman = 1, _hotel_code = User.GetUser()._hotel_code });
                #endregion

            }
            else
            {
                #region 修改
                _uReserve = destinebusmodel._Reserve;
                _uReserve._keep_time = destinebusmodel._Reserve._keep_time;
                GetRoooms(_uReserve._in_time.Value, _uReserve._out_time.Value, destinebusmodel._Reserve._order_no);
                Channel = destinebusmodel._Reserve._channel;
                orderSource = destinebusmodel._Reserve._order_source;
                ReUserList = WareHouseConnect.SearchHUser(new THUser() { _salesman = 1, _hotel_code = User.GetUser()._hotel_code });
                // Receptionist and salesman are matched by user id; when no user matches,
                // FirstOrDefault gives null, and SelectThUser's getter then hands out an empty
                // THUser instead.
                SelectThUser = ReUserList.Where(cc => cc._user_id == destinebusmodel._Reserve._receptionist).FirstOrDefault(); 
                ThUser = ReUserList.Where(x => x._user_id == _uReserve._salesman).FirstOrDefault();
                // Only a group flag of 1 restores the group checkbox and the saved group name.
                if (destinebusmodel._Reserve._isgroup == 1 && destinebusmodel._Reserve._isgroup != null)
                {
                    IsChecked = true;
                    _uReserve._groupname = destinebusmodel._Reserve._groupname;
                }
                // Only rows in state "0" become editable rows; rows in other states stay out of
                // the list but still count in DestineModel._ReserveRoomList.
                _StandardDestineRoomList = (from x in destinebusmodel._ReserveRoomList where x._ReserveRoom._state == "0" select x).ToObservableCollection();
                List<ResserveRoomModel> noStandList = new List<ResserveRoomModel>();
                //循环多余房间
                for (int i = 0; i < _StandardDestineRoomList.Count; i++)
                {

                    // A saved row can stand for several rooms through _amount. The row stays and
                    // _amount - 1 copies with a null _id are added, so each room gets its own
                    // editable row and the copies save as new records; for _amount 3, two copies
                    // are made, giving three rows.
                    int? amountCount = _StandardDestineRoomList[i]._ReserveRoom._amount;
                    int? _amount = amountCount - 1;
                    
                    if (amountCount > 1)
                    {
                        while (_amount > 0)
                        {
                            ResserveRoomModel model = new ResserveRoomModel();
                            model = _StandardDestineRoomList[i].Copy();
                            model._ReserveRoom._id = null;
                            noStandList.Add(model);

                            _amount = _amount - 1;
                        }
                    }
                }
                // Copies are appended only after the loop: appending inside it would raise the
                // Count the loop runs to, and each copy, which carries the same _amount, would be
                // expanded again.
                foreach (ResserveRoomModel res in noStandList)
                {
                    _StandardDestineRoomList.Add(res);
                }
                // Rows in state "2" or "3" turn off credit check-in and the group controls.
                ObservableCollection<ResserveRoomModel> confirmedList = (from x in destinebusmodel._ReserveRoomList where x._ReserveRoom._state == "2" || x._ReserveRoom._state == "3" select x).ToObservableCollection();
                if (confirmedList.Count > 0)
                {
                    IsCreditCheckIn = false;
                    IsEnableGrop = false;
                }
                // Orders from sources other than "0" and "8" get BtnIsEnabled and credit check-in
                // turned off.
                if (_uReserve._order_source != "0" && _uReserve._order_source != "8")
                {
                    BtnIsEnabled = false;
                    IsCreditCheckIn = false;
                }
              
                // The saved standard type restores CheckInType and the customer; type "2" also
                // turns off credit check-in, as ExecCheckInTypeChang does for that type.
                switch (_uReserve._standard_type)
                {
                    case "1":

                        SetSelectCustomer(destinebusmodel);

                        CheckInType = 1;
                        break;
                    case "2":

                        SetSelectCustomer(destinebusmodel);

                        CheckInType = 2;
                        IsCreditCheckIn = false;
                        break;
                    case "3":
                        SetSelectCustomer(destinebusmodel);
                        CheckInType = 3;
                        break;
                }
                // Standards reload for the restored customer and type; ResetCheckinStand selects
                // the first one, so the saved standard is looked up and selected again just below.
                ResetCheckinStand();
                CheckInStandard _checkInStandard = CheckInStandardObc.FirstOrDefault(ck => ck.StandardCode == _uReserve._standard);
                if (_checkInStandard != null)
                {
                    SelectCheckInStandard = _checkInStandard;
                }
                else
                {
                    // A saved standard that the service no longer returns is added as an entry
                    // named 当前未生效, so the order keeps its code when it is saved.
                    CheckInStandard standard = new CheckInStandard() { StandardCode = _uReserve._standard, StandardName = "当前未生效" };
                    CheckInStandardObc.Add(standard);
                    SelectCheckInStandard = standard;
                }
                SelectMarketType = destinebusmodel._Reserve._market_type;
                commEventMain.GetInUseEventMain(Convert.ToDateTime(_uReserve._in_time));
                // Only OUT_TIME is recomputed here; unlike a new booking, the saved departure and
                // day count stay as loaded.
                SetOutTime();
                // Each row's activity list is rebuilt with isFromGaiJia true, so rows on FJFASGFJ
                // are refreshed too; ResetRoomPrice is not called, so the saved prices stay.
                foreach (ResserveRoomModel item in _StandardDestineRoomList)
                {

                    // ResetHousePlan runs before the saved activity is restored below, so the plan
                    // follows the first activity in the rebuilt list.
                    ResetRoomEvent(item, true);

                    ResetHousePlan(item);
                    // A saved activity code is reselected when the rebuilt list has it. Otherwise
                    // the activity is fetched by code: event type "2" is appended to the list and
                    // selected, event type "1" replaces the list with the 无 entry, and any other
                    // result leaves ResetRoomEvent's choice in place.
                    if (!string.IsNullOrEmpty(item._ReserveRoom._activity_code))
                    {
                        EventRoomPriceType _selectevent = item.EventRoomPriceTypeList.FirstOrDefault(x => x.Event_code == item._ReserveRoom._activity_code);
                        if (_selectevent != null)
                        {
                            item.SelectActivitytype =_selectevent;
                        }
                        else
                        {
                            //如果下拉项包含选中项则选中 否则 通过活动查询
                            THEventMain thevent = commEventMain.GetEventMain(item._ReserveRoom._activity_code);
                            if (thevent != null && thevent._event_type == "2")
                            {
                                EventRoomPriceType eventprice = new EventRoomPriceType(thevent, item._ReserveRoom._roomtype_code);
                                item.EventRoomPriceTypeList.Add(eventprice);
                                item.SelectActivitytype = eventprice;
                            }
                            else if (thevent != null && thevent._event_type == "1")
                            {
                                item.EventRoomPriceTypeList.Clear();
                                EventRoomPriceType eventprice = new EventRoomPriceType() { Event_pattern_id = 5, Event_name = "无" };
                                item.EventRoomPriceTypeList.Add(eventprice);
                                item.SelectActivitytype = eventprice;
                            }
                        }

                    }
                    else
                    {
                        // Rows saved without an activity get a 无 entry appended after whatever
                        // ResetRoomEvent put in the list, and that entry is selected.
                        EventRoomPriceType eventprice = new EventRoomPriceType() { Event_pattern_id = 5, Event_name = "无" };
                        item.EventRoomPriceTypeList.Add(eventprice);
                        item.SelectActivitytype = eventprice;
                    }
                   
                    
                }
                // Recounts the availability rows from the expanded row list.
                ResetLeftandRightList(); 
                #endregion
            }
        }

        /// <summary>
        /// Opens a new booking with one row that already holds the room from _minmodel, plan FJFASK
        /// and the full room-type list for that row's type choice.
        /// </summary>
        public DestineBussinessViewModel(RoomMinStateModel _minmodel)
        {
            DateTime nowTime = DateTime.Now;
            // Takes the logged-in user's hotel code, unlike the other constructor, which is given
            // one.
            HOTELCODE = User.GetUser()._hotel_code;
            GetRoooms(nowTime, nowTime.AddDays(1), null);
            TUReserveRoom reserveRoom = new TUReserveRoom() { _amount = 1, _roomtype_code = _minmodel._room_type_code, _room_code = _minmodel._room_code };
            TRRoomType[] roomTypes = RoomConnect.SearchRRoomType(new TRRoomType());
            ObservableCollection<TRRoomType> roomTypeList = new ObservableCollection<TRRoomType>();
            roomTypeList.Clear();
            foreach (TRRoomType roomType in roomTypes)
            {
                roomTypeList.Add(roomType);
            }
            ResserveRoomModel roomModel = new ResserveRoomModel()
            {
                _ReserveRoom = reserveRoom,
                _SelectHousePlan = Constants.FJFASK,
                _RoomNumber = _minmodel._room_no,
                _RoomTypeTitle = _minmodel._room_type_title,
                _rRoomTypeList = roomTypeList
            };
            isAddFlag = true;
            _uReserve._in_time = DateTime.Now;
            _uReserve._daynum = 1;
            // Departure starts at midnight after the one-day stay; ResetOutTime below replaces it
            // with OUT_TIME, which is the standard's departure when it has one and otherwise the
            // time the view model was created.
            _uReserve._out_time = _uReserve._in_time.Value.AddDays(Convert.ToDouble(_uReserve._daynum)).Date;
            _uReserve._keep_time = _uReserve._in_time.Value.Date.AddHours(23).AddMinutes(59);
            _StandardDestineRoomList.Add(roomModel);
            CheckInType = 1;
            commEventMain.GetInUseEventMain(Convert.ToDateTime(_uReserve._in_time));
            // Standards must load before the loop because ResetRoomPrice passes the selected
            // standard's code.
            ResetCheckinStand();
            foreach (ResserveRoomModel item in _StandardDestineRoomList)
            {
                // The row's type choice is matched by the code taken from _minmodel;
                // FirstOrDefault leaves it null when no loaded type matches.
                item._SelectrRoomType = item._rRoomTypeList.Where(rt => rt._room_type_code == item._ReserveRoom._roomtype_code).FirstOrDefault();
                ResetRoomEvent(item);
                ResetRoomPrice(item);
                ResetHousePlan(item);
            }
            ResetLeftandRightList();
            // Standards load a second time, which selects the first one again before OUT_TIME and
            // the day count are derived from it.
            ResetCheckinStand();
            SetOutTime();
            ResetOutTime();
            ResetDayNum();
            ReUserList = WareHouseConnect.SearchHUser(new THUser() { _salesman = 1, _hotel_code = User.GetUser()._hotel_code });
        }

        #endregion

        #region 房间活动、房价、房价方案
        /// <summary>
        /// 重置房间活动
        /// </summary>
        private void ResetRoomEvent(ResserveRoomModel item, bool isFromGaiJia = false)
        {
            // Rows on the FJFASGFJ plan keep their activity unless isFromGaiJia forces a rebuild;
            // the price-change command and the edit constructor pass true.
            if (item._SelectHousePlan == Constants.FJFASGFJ && !isFromGaiJia)
            {
                return;
            }
            // The event query's target type and code come from the customer: type "1" gives 4 with
            // the member type, "2" gives 5 and "3" gives 6 with the customer code, and anything
            // else, including no customer, gives 8 with the member type. A missing member type
            // becomes the literal "targetcode"; a type "2" customer with code U01 queries (room
            // type, "5", "U01").
            int targetType = 0;
            string targetCode = SelectCustomer.MemberType;
            if (SelectCustomer.MemberType == null)
            {
                targetCode = "targetcode";
            }
            switch (SelectCustomer.CustomerType)
            {
                case "1":
                    targetType = 4;
                    break;
                case "2":
                    targetType = 5;
                    targetCode = SelectCustomer.CustomerCode;
                    break;
                case "3":
                    targetType = 6;
                    targetCode = SelectCustomer.CustomerCode;
                    break;
                default:
                    targetType = 8;
                    break;
            }
            List<THEventMain> eventList = commEventMain.GetEventMain(item._ReserveRoom._roomtype_code, targetType.ToString(), targetCode);
            // Events apply only when CheckInType is 1. Other types, or no matching event, get a
            // single 无 entry with Event_pattern_id 5, which ResetHousePlan recognises by its name.
            if (eventList.Count > 0 && CheckInType == 1)
            {
                item.EventRoomPriceTypeList.Clear();
                foreach (THEventMain eventMain in eventList)
                {
                    EventRoomPriceType eventprice = new EventRoomPriceType(eventMain, item._ReserveRoom._roomtype_code);
                    item.EventRoomPriceTypeList.Add(eventprice);
                    // Selects the first event; doing it inside the loop ends with the same entry
                    // as doing it once.
                    item.SelectActivitytype = item.EventRoomPriceTypeList[0];
                }
            }
            else
            {
                item.EventRoomPriceTypeList.Clear();
                item.EventRoomPriceTypeList.Add(new EventRoomPriceType() { Event_pattern_id = 5, Event_name = "无" });
                item.SelectActivitytype = item.EventRoomPriceTypeList[0];
            }
        }

        /// <summary>
        /// 重置房价
        /// </summary>
        private void ResetRoomPrice(ResserveRoomModel item, bool isFromGaiJia = false)
        {
            // Manually priced rows keep their price unless the call forces a reset.
            if (item._SelectHousePlan == Constants.FJFASGFJ && !isFromGaiJia)
            {
                return;
            }
            // What goes in as member type depends on the customer: the member type for "1", the
            // customer code for "2" and "3", and an empty string otherwise.
            string memberType = "";
            switch (SelectCustomer.CustomerType)
            {
                case "1":
                    memberType = SelectCustomer.MemberType;
                    break;
                case "2":
                    memberType = SelectCustomer.CustomerCode;
                    break;
                case "3":
                    memberType = SelectCustomer.CustomerCode;
                    break;
            }
            // Reads SelectActivitytype, so ResetRoomEvent must already have run for the row; the
            // returned RoomPrice overwrites the row's price.
            RoomPriceModelNew roomPrice = commEventMain.GetRoomPrice(item._ReserveRoom._roomtype_code, CheckInType, SelectCustomer.CustomerType, memberType, SelectCheckInStandard.StandardCode, item.SelectActivitytype.Event_code, HOTELCODE);
            item._ReserveRoom._price = roomPrice.RoomPrice;
        }

        /// <summary>
        /// 重置房价方案
        /// </summary>
        private void ResetHousePlan(ResserveRoomModel item, bool isFromGaiJia = false)
        {
            // Rows on FJFASGFJ keep their plan list unless the call forces a reset.
            if (item._SelectHousePlan == Constants.FJFASGFJ && !isFromGaiJia)
            {
                return;
            }
            // Every branch builds a two-entry list whose second entry is FJFASGFJ;
            // ExecChangePriceCommand relies on this when it selects index 1 for a manual price.
            item.HousePlanObc.Clear();
            // Check-in types 2 and 3 have their own plans; type 1 and any other type choose the
            // plan from the customer type.
            switch (CheckInType)
            {
                case 2:
                    item.HousePlanObc.Add(Constants.FJFAZD);
                    item.HousePlanObc.Add(Constants.FJFASGFJ);
                    break;
                case 3:
                    item.HousePlanObc.Add(Constants.FJFATS);
                    item.HousePlanObc.Add(Constants.FJFASGFJ);
                    break;
                default:
                    switch (SelectCustomer.CustomerType)
                    {
                        case "1":
                            item.HousePlanObc.Add(Constants.FJFAHY);
                            item.HousePlanObc.Add(Constants.FJFASGFJ);
                            break;
                        case "2":
                            item.HousePlanObc.Add(Constants.FJFADW);
                            item.HousePlanObc.Add(Constants.FJFASGFJ);
                            break;
                        case "3":
                            item.HousePlanObc.Add(Constants.FJFAZJ);
                            item.HousePlanObc.Add(Constants.FJFASGFJ);
                            break;
                        default:
                            item.HousePlanObc.Add(Constants.FJFASK);
                            item.HousePlanObc.Add(Constants.FJFASGFJ);
                            break;
                    }
                    break;
            }
            item._SelectHousePlan = item.HousePlanObc[0];
            // Any real activity (a name other than 无) replaces the list with FJFAHDFJ plus
            // FJFASGFJ, which SaveDestine stores as _is_handprice 2.
            if (item.SelectActivitytype.Event_name != "无")
            {
                item.HousePlanObc.Clear();
                item.HousePlanObc.Add(Constants.FJFAHDFJ);
                item.HousePlanObc.Add(Constants.FJFASGFJ);
                item._SelectHousePlan = item.HousePlanObc[0];
            }
            // A row flagged as hand-priced (_is_handprice 1) goes onto FJFASGFJ, so later resets
            // without force leave it alone; other rows take the first plan.
            if (item._ReserveRoom._is_handprice == 1)
            {
                item._SelectHousePlan = item.HousePlanObc[1];
                return;
            }
            item._SelectHousePlan = item.HousePlanObc[0];
        }
        #endregion

        #region 添加修改预订单
        /// <summary>
        /// Replaces DestinRoomLeft with fresh availability rows for the range and hooks datachange
        /// to each row, so editing a row's booked count adds or removes reservation rows. Callers
        /// follow it with ResetLeftandRightList, because the new rows carry only what the service
        /// returned.
        /// </summary>
        public void GetRoooms(DateTime starttime, DateTime endtime, string orderno)
        {
            DestinRoomLeft = UserConnect.SelectDestineRoomState(starttime, endtime, orderno, HOTELCODE);
            this.DestinRoomLeft.ForEach(x =>
            {
                x.PropertyChanged += new PropertyChangedEventHandler(datachange);
            });
        }
        void datachange(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to a row's booked count (Makeroomnum) are handled; the row named 全部房型
            // returns before isRightDel is cleared.
            if (e.PropertyName == "Makeroomnum")
            {
                DestineRoomState drs = sender as DestineRoomState;
                if (drs.Roomtype == "全部房型")
                {
                    return;
                }
                // A deferred query that is evaluated again each time it is used, so after a
                // removal LastOrDefault finds the next-last row of that type.
                IEnumerable<ResserveRoomModel> modellist = _StandardDestineRoomList.Where(x => x._SelectrRoomType._room_type_code == drs.Trroomtype._room_type_code);
                int i = 0;
                // With isRightDel set, the change came from code, so i stays 0 and no row is added
                // or removed.
                if (!isRightDel)
                {
                    // i is the gap between the requested count and the existing rows of that type.
                    // Raising the count from 1 to 3 gives i = 2 and two new rows; lowering it from
                    // 3 to 1 gives i = -2, and the last two rows of that type are removed.
                    i = drs.Makeroomnum - modellist.Count();
                    if (i > 0)
                    {
                        for (int ii = 0; ii < i; ii++)
                        {
                            // A new row is priced in the usual order: activity, then price, then
                            // plan.
                            ResserveRoomModel model = new ResserveRoomModel();
                            model._RoomTypeTitle = drs.Roomtype;
                            model._SelectrRoomType = new TRRoomType() { _room_type_code = drs.Trroomtype._room_type_code, _room_type_title = drs.Trroomtype._room_type_title };
                            model._ReserveRoom._roomtype_code = drs.Trroomtype._room_type_code;
                            List<RoomPriceModelNew> roomprice = new List<RoomPriceModelNew>();
                            List<string> _rroomtypecodelist = new List<string>();
                            _rroomtypecodelist.Add(drs.Trroomtype._room_type_code);
                            ResetRoomEvent(model);
                            ResetRoomPrice(model);
                            ResetHousePlan(model);
                            _StandardDestineRoomList.Add(model);
                        }
                    }
                    else if (i < 0)
                    {
                        for (int ii = 0; ii < -i; ii++)
                        {
                            // Each pass removes one row by making it the selection and deleting
                            // it, so a removed saved row lands in the delete list just as with a
                            // manual delete.
                            ObservableCollection<ResserveRoomModel> o = new ObservableCollection<ResserveRoomModel>();
                            o.Add(modellist.LastOrDefault());
                            SelectDestineRoomLists = o;
                            DeleteStandarRoom(SelectDestineRoomLists);
                        }
                    }
                }
                // Keeps the first availability row, which serves as the running total, in step
                // with the change.
                DestinRoomLeft[0].Makeroomnum += i;
            }
            // Cleared after every event that reaches this line, so code that changes counts must
            // set isRightDel again before each change.
            isRightDel = false;
        }
        #endregion


        /// <summary>
        /// Runs when the standard choice changes. A standard with a departure time later than now
        /// sets the order's departure and adjusts the keep time; every row is then priced again.
        /// </summary>
        public void StandarSelectChang(CheckInStandard item)
        {
            if (item != null)
            {
                if (item.OutTime.HasValue)
                {
                    if (item.OutTime > System.DateTime.Now)
                    {
                        _uReserve._out_time = item.OutTime;
                        ResetKeepTime();
                    }
                }
            }
            foreach (ResserveRoomModel room in _StandardDestineRoomList)
            {
                ResetRoomEvent(room, false);
                ResetRoomPrice(room, false);
                ResetHousePlan(room);
            }
        }

        #region 选择项目改变
        /// <summary>
        /// Prices one row again after its activity choice changes; the plan list is not rebuilt.
        /// </summary>
        public void Btn_SelectEvent_Click(ResserveRoomModel item)
        {
            ResetRoomPrice(item);
        }
        #endregion

        #region 入住类型改变
        /// <summary>
        /// Each read creates a new command, and its can-execute check always returns true; the
        /// other DelegateCommand properties here work the same way.
        /// </summary>
        public DelegateCommand CheckInTypeChang
        {
            get
            {
                return new DelegateCommand(ExecCheckInTypeChang, CanExecCheckInTypeChang);
            }
        }

        private bool CanExecCheckInTypeChang()
        {
            return true;
        }

        /// <summary>
        /// Check-in types 1 and 3 allow credit check-in. A type change resets the stay to one day
        /// at the new standard's departure: standards reload, SetOutTime derives OUT_TIME from the
        /// first standard, the departure is set to it, the keep time is adjusted, then every row is
        /// priced again.
        /// </summary>
        private void ExecCheckInTypeChang()
        {
            if (CheckInType == 1 || CheckInType == 3)
            {
                IsCreditCheckIn = true;
            }
            else
            {
                IsCreditCheckIn = false;
            }
            ResetCheckinStand();
            SetOutTime();
            _uReserve._out_time = OUT_TIME;
            _uReserve._daynum = 1;
            ResetKeepTime();
            foreach (ResserveRoomModel item in _StandardDestineRoomList)
            {
                ResetRoomEvent(item);
                ResetRoomPrice(item);
                ResetHousePlan(item);
            }
        }
        #endregion


        #region 批量选房

        /// <summary>
        /// Batch room choice needs at least one row, a selection and a single room type among the
        /// selected rows; the first selected row becomes the template passed to
        /// BatchSelctRoomMethod.
        /// </summary>
        void ExecBachselectRoom(object o)
        {
            if (_StandardDestineRoomList.Count <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请添房型！" });
                return;
            }
            if (SelectDestineRoomLists.Count <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请选择房型！" });
                return;
            }
            ResserveRoomModel model = SelectDestineRoomLists[0];
            //选择房型不能是多房型
            bool isSpeciall = false;
            foreach (ResserveRoomModel item in SelectDestineRoomLists)
            {
                if (item._SelectrRoomType._room_type_code != model._SelectrRoomType._room_type_code)
                {
                    isSpeciall = true;
                    break;
                }
            }
            if (isSpeciall)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "批量选房只允许选择相同房型！" });
                return;
            }

            // The dialog reads the arrival time from the template row.
            model._in_time = _uReserve._in_time;
            BatchSelctRoomMethod(model, SelectDestineRoomLists);
        }

        /// <summary>
        /// Opens the room picker as a modal dialog and writes the chosen room numbers into the
        /// given rows by position.
        /// </summary>
        public void BatchSelctRoomMethod(ResserveRoomModel item, ObservableCollection<ResserveRoomModel> _distineroomlist)
        {
            DateTime dt = DateTime.Now;

            // Room choice is refused when the arrival date lies more than one day before today:
            // arrival yesterday gives 1 and is allowed, arrival two days ago gives 2 and is
            // refused.
            if ((dt.Date - _uReserve._in_time.Value.Date).Days > 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "预抵时间超过一天不允许选房！" });
                return;
            }

            // Dialog settings: booking mode at the template's arrival time for the order's day
            // count.
            SelectRoomPar _selectrooomts = new SelectRoomPar();
            _selectrooomts.SelectBoxType = true;
            _selectrooomts.IsBook = true;
            _selectrooomts.BookTime = item._in_time;
            _selectrooomts.Days = _uReserve._daynum;
            _selectrooomts.SelectRoomType = "1";
            _selectrooomts.HotelCode = HOTELCODE;

            // Local and central orders (source "0", null or "8") limit the dialog to the
            // template's room type; other sources allow any type and turn SelectBoxType off.
            if (_uReserve._order_source == "0" || _uReserve._order_source == null || _uReserve._order_source == "8")
            {
                _selectrooomts.Roomtype_code = item._SelectrRoomType._room_type_code;
            }
            else
            {
                _selectrooomts.Roomtype_code = null;
                _selectrooomts.SelectBoxType = false;
            }
            SelectRoom _selectroom = new SelectRoom(_selectrooomts);
            (_selectroom.DataContext as SelectRoomViewModel).NeedCount = _distineroomlist.Count;
            _selectroom.Owner = Application.Current.MainWindow;
            _selectroom.ShowDialog();
            // The chosen rooms are read from the dialog's view model once the modal dialog has
            // closed.
            ObservableCollection<RoomClient> selectroomlist = (_selectroom.DataContext as SelectRoomViewModel).SelectRoomClientObc;
            foreach (RoomClient room in selectroomlist)
            {
                // Removes the (预离) marker from room numbers, so the stored number matches the room
                // list SaveDestine searches.
                if (room.Room._room_no.Contains("(预离)"))
                {
                    room.Room._room_no = room.Room._room_no.Replace("(预离)", "");
                }
                // model is the template row, so each pass sets its room-type code; after the loop
                // it holds the type of the last chosen room.
                ResserveRoomModel model = item;
                model._SelectrRoomType._room_type_code = room.TRoomType._room_type_code;

            }

            // Rooms pair with rows by position up to the shorter list: three rows and two rooms
            // fill the first two rows; two rows and three rooms fill both rows and ignore the
            // third room.
            if (selectroomlist != null && selectroomlist.Count > 0)
            {
                int selectedCount = selectroomlist.Count;
                int rowCount = _distineroomlist.Count;
                int spareRows = rowCount - selectedCount;
                if (spareRows >= 0)
                {
                    for (int i = 0; i < selectroomlist.Count; i++)
                    {
                        ReplaceRoomNoAndRoomType(_distineroomlist, selectroomlist, i);

                    }
                }
                else
                {
                    for (int i = 0; i < _distineroomlist.Count; i++)
                    {
                        ReplaceRoomNoAndRoomType(_distineroomlist, selectroomlist, i);
                    }
                }
                ResetLeftandRightList();
            }
        }
        /// <summary>
        /// Orders with source "0" or null take only the room number, since the dialog was limited
        /// to their type; other sources, "8" included, also take the room's type title and code.
        /// </summary>
        private void ReplaceRoomNoAndRoomType(ObservableCollection<ResserveRoomModel> _distineroomlist, ObservableCollection<RoomClient> selectroomlist, int i)
        {
            if (_uReserve._order_source == "0" || _uReserve._order_source == null)
            {
                _distineroomlist[i]._RoomNumber = selectroomlist[i].Room._room_no;
            }
            else
            {
                _distineroomlist[i]._RoomTypeTitle = selectroomlist[i].RoomType;
                _distineroomlist[i]._SelectrRoomType._room_type_code = selectroomlist[i].Room._room_type_code;
                _distineroomlist[i]._RoomNumber = selectroomlist[i].Room._room_no;
            }
        }
        #endregion

        public DelegateCommand<object> BatchSelectRoom
        {
            get
            {
                return new DelegateCommand<object>(ExecBachselectRoom);
            }
        }

        #region 选择客户
        private void selectVm_SelectCustormerSelect(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the customer of an edited order from its market type: 会员 looks up the member by
        /// _menber_no, 单位 the unit by _unit_acc_no and 中介 the agency by _medi_code. A blank or
        /// other market type leaves SelectCustomer empty.
        /// </summary>
        private void SetSelectCustomer(DestineManagementBusModel destinebusmodel)
        {
            if (!string.IsNullOrWhiteSpace(destinebusmodel._Reserve._market_type))
            {
                switch (destinebusmodel._Reserve._market_type)
                {
                    case "会员":
                        MemberClient member = UserConnect.QueryUMember(new TUMember() { _acc_no = destinebusmodel._Reserve._menber_no }).FirstOrDefault();
                        if (member != null)
                        {

                            ObservableCollection<TUMemberType> list = UserConnect.SearchUMemberType(new TUMemberType());
                            TUMemberType membertype = list.Where(x => x._type_code == member._member_type).FirstOrDefault();

                            // Display name is the name, a slash, the type name and the card
                            // number: name N, type T and card 001 give "N/T001".
                            SelectCustomer.CustormerName = member._name + "/" + membertype._type_name + member._card_no;
                            SelectCustomer.CustomerType = "1";
                            SelectCustomer.MemberType = membertype._type_code;
                            SelectCustomer.CustomerCode = member._acc_no;
                        }
                        break;
                    case "单位":
                        TUProtocolUnit pu = UserConnect.SearchUProtocolUnit(new TUProtocolUnit() { _archives_no = destinebusmodel._Reserve._unit_acc_no }).FirstOrDefault();
                        if (pu != null)
                        {
                            // The unit is searched again by the archive number just found, and
                            // each result is copied into SelectCustomer, so with several results
                            // the last one wins.
                            ObservableCollection<TUProtocolUnit> list = UserConnect.SearchUProtocolUnit(new TUProtocolUnit() { _archives_no = pu._archives_no });

                            list.ForEach(p =>
                            {
                                SelectCustomer.CustomerType = "2";
                                SelectCustomer.CustomerCode = p._archives_no;
                                SelectCustomer.CustormerName = p._name;
                                SelectCustomer.CustormerOther = p._link_man + "/" + p._mobile;
                                SelectCustomer.StandardCode = p._standard;
                                SelectCustomer.AttachAmount = p._attach_amount;
                            });
                        }
                        break;
                    case "中介":
                        TUMedi medi = UserConnect.SearchUMedi(new TUMedi() { _medi_code = destinebusmodel._Reserve._medi_code }).FirstOrDefault();
                        if (medi != null)
                        {
                            // Same pattern as the unit case: the last agency returned supplies the
                            // customer fields.
                            ObservableCollection<TUMedi> list = UserConnect.SearchUMedi(new TUMedi() { _medi_code = medi._medi_code });
                            list.ForEach(i =>
                            {
                                SelectCustomer.CustomerType = "3";
                                SelectCustomer.CustomerCode = i._medi_code;
                                SelectCustomer.CustormerName = i._medi_name;
                                SelectCustomer.CustormerOther = i._medi_name;
                                SelectCustomer.StandardCode = i._standard;
                                SelectCustomer.AttachAmount = i._attach_amount;
                            });
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// 重置入住标准
        /// </summary>
        private void ResetCheckinStand()
        {
            // The member-type argument is the customer code for customer types "2" and "3", except
            // under check-in types 2 and 3, where it stays empty; a non-empty MemberType then
            // overrides it in every case.
            string customerType = "";
            string memberType = "";
            switch (CheckInType)
            {
                default:
                    switch (SelectCustomer.CustomerType)
                    {
                        case "1":
                            break;
                        case "2":
                            memberType = SelectCustomer.CustomerCode;
                            break;
                        case "3":
                            memberType = SelectCustomer.CustomerCode;
                            break;
                    }
                    break;
                case 2:
                    break;
                case 3:
                    break;

            }
            if (!string.IsNullOrEmpty(SelectCustomer.MemberType))
            {
                memberType = SelectCustomer.MemberType;
            }
            if (!string.IsNullOrEmpty(SelectCustomer.CustomerType))
            {
                customerType = SelectCustomer.CustomerType;
            }
            // Standards are fetched for hotel, check-in type, customer type, member type and
            // arrival time; _in_time must have a value before this runs, or the cast throws.
            THStandard[] stand = ServiceConnect.HotelConnect.GetThStandard(HOTELCODE, CheckInType.ToString(), customerType, memberType, (DateTime)_uReserve._in_time);

            // The list is rebuilt in place, so the bound collection stays the same object.
            CheckInStandardObc.Clear();
            foreach (THStandard t in stand.ToList())
            {
                CheckInStandard standard = new CheckInStandard();
                standard.StandardCode = t._standard_code;
                standard.StandardName = t._standard_name;
                switch (CheckInType)
                {
                    // Check-in type 3 uses only the time of day of the standard's departure: if
                    // now is earlier than that time, departure is that time on the arrival date,
                    // otherwise on the next day. With an 18:00 standard, a call at 14:00 gives
                    // 18:00 on the arrival date and a call at 19:00 gives 18:00 the day after; a
                    // standard with no time gets 12:00 on the arrival date.
                    case 3:
                        DateTime? time = t._out_time;
                        DateTime date = System.DateTime.Now;
                        string timestr = string.Empty;
                        string nowTime = string.Empty;
                        if (time.HasValue)
                        {
                            DateTime out_time = time.Value;
                            timestr = out_time.ToShortTimeString();
                            nowTime = date.ToShortTimeString();
                            // Times are compared by formatting and parsing short time strings in
                            // the current culture, which keeps hours and minutes only.
                            if (DateTime.Compare(Convert.ToDateTime(nowTime), Convert.ToDateTime(timestr)) < 0)
                            {
                                standard.OutTime = Convert.ToDateTime(_uReserve._in_time.Value.ToShortDateString() + " " + timestr);

                            }
                            else
                            {
                                standard.OutTime = Convert.ToDateTime(_uReserve._in_time.Value.AddDays(1).ToShortDateString() + " " + timestr);
                            }
                        }
                        else
                        {
                            standard.OutTime = DateTime.Parse(_uReserve._in_time.Value.ToShortDateString() + " 12:00");
                        }
                        break;
                    // Other types use the standard's own departure, or 24 hours after arrival when
                    // the standard has none.
                    default:
                        if (t._out_time != null)
                        {
                            standard.OutTime = t._out_time;
                        }
                        else
                        {
                            standard.OutTime = _uReserve._in_time.Value.AddHours(24);
                        }
                        break;
                }

                CheckInStandardObc.Add(standard);
            }
            // The first standard is selected; an empty result keeps the previous selection, whose
            // code StandardDestineSave later checks.
            if (CheckInStandardObc.Count > 0)
            {

                SelectCheckInStandard = CheckInStandardObc[0];
            }
        }

        /// <summary>
        /// Opens the customer picker for states 4, 2 and 3 in single-selection mode; if several
        /// customers come back, the last one is kept. ChangedCust runs even when the dialog returns
        /// nothing, pricing again with the current customer.
        /// </summary>
        public void BtnSelectCustormer_Click(object sender, RoutedEventArgs e)
        {
            GuestState gueststate = new GuestState()
            {
                State = 4,
                SelectionMode = System.Windows.Controls.SelectionMode.Single,
                StateList = { 4, 2, 3 }, //可以选择多种类型的状态
                HotelCode = HOTELCODE
            };
            SelectCustomer selectVm = new SelectCustomer(gueststate, Constants.U_CheckIn);
            selectVm.Owner = Application.Current.MainWindow; selectVm.ShowDialog();
            if (selectVm != null && selectVm._Customer != null)
            {
                foreach (var i in selectVm._Customer)
                {
                    SelectCustomer = i;
                }
            }
            ChangedCust();
        }

        public void ChangedCust()
        {

            // Sets the customer-type and market-type choices by fixed index: CustomerType[1] to
            // [3] are the entries with CustType "1" to "3", and MarketTypeList[3], [2] and [4] are
            // Constants.HY, DW and RZSCFL3. Each branch then looks up the customer's salesman and
            // sets ThUser and _SelectSalesManItem, which StandardDestineSave writes to the order.
            switch (SelectCustomer.CustomerType)
            {
                case "1":
                    SelectCustomerType = CustomerType[1];
                    SelectMarketType = MarketTypeList[3];
                    ObservableCollection<TUMember> muli = UserConnect.SearchUMember(new TUMember() { _acc_no = SelectCustomer.CustomerCode });
                    if (muli.Count > 0)
                    {
                        // A member without a salesman clears the salesman; a member who is not
                        // found leaves it unchanged.
                        if (!string.IsNullOrWhiteSpace(muli[0]._salesman))
                        {
                            ObservableCollection<THUser> luser = WareHouseConnect.SearchHUser(new THUser() { _user_id = muli[0]._salesman });
                            if (luser.Count > 0)
                            {
                                ThUser = luser[0];
                                _SelectSalesManItem = ThUser._user_id;
                            }
                        }
                        else
                        {
                            ThUser = null;
                            _SelectSalesManItem = String.Empty;
                        }
                    }
                    break;
                case "2":

                    SelectCustomerType = CustomerType[2];
                    SelectMarketType = MarketTypeList[2];
                    ObservableCollection<TUProtocolUnit> pro = UserConnect.SearchUProtocolUnit(new TUProtocolUnit() { _archives_no = SelectCustomer.CustomerCode });
                    // For units and agencies, the salesman is cleared only when the user lookup
                    // finds nobody; a blank _user_id leaves the previous salesman in place.
                    if (pro.Count > 0 && !String.IsNullOrWhiteSpace(pro[0]._user_id))
                    {
                        ObservableCollection<THUser> prouser = WareHouseConnect.SearchHUser(new THUser() { _user_id = pro[0]._user_id });
                        if (prouser.Count > 0)
                        {
                            ThUser = prouser[0];
                            _SelectSalesManItem = ThUser._user_id;
                        }
                        else
                        {
                            ThUser = null;
                            _SelectSalesManItem = String.Empty;
                        }
                    }
                    break;
                case "3":
                    SelectCustomerType = CustomerType[3];
                    SelectMarketType = MarketTypeList[4];

                    ObservableCollection<TUMedi> medis = UserConnect.SearchUMedi(new TUMedi() { _medi_code = SelectCustomer.CustomerCode });

                    if (medis.Count > 0 && !String.IsNullOrWhiteSpace(medis[0]._user_id))
                    {
                        ObservableCollection<THUser> luser = WareHouseConnect.SearchHUser(new THUser() { _user_id = medis[0]._user_id });
                        if (luser.Count > 0)
                        {
                            ThUser = luser[0];
                            _SelectSalesManItem = ThUser._user_id;
                        }
                        else
                        {
                            ThUser = null;
                            _SelectSalesManItem = String.Empty;
                        }
                    }
                    break;
            }


            // The standards reload for the new customer first, so the rows are re-priced with
            // the SelectCheckInStandard it picks.
            ResetCheckinStand();
            foreach (var i in _StandardDestineRoomList)
            {
                ResetRoomEvent(i);
                ResetRoomPrice(i);
                ResetHousePlan(i);
            }
        }

        public Telerik.Windows.Controls.DelegateCommand CustormerClearCommand
        {
            get
            {
                return new Telerik.Windows.Controls.DelegateCommand(ExecCustormerClearCommand,
                    CanExecCustormerClearCommand);
            }
        }

        private bool CanExecCustormerClearCommand(object obj)
        {
            return true;
        }

        /// <summary>
        /// Setting SelectCustomer to null makes its getter create an empty customer on the next
        /// read, so the resets below take their no-customer branches: event target type 8, plan
        /// FJFASK and an empty customer type for standards.
        /// </summary>
        private void ExecCustormerClearCommand(object obj)
        {
            SelectCustomer = null;
            ResetCheckinStand();
            foreach (var i in _StandardDestineRoomList)
            {
                ResetRoomEvent(i);
                ResetRoomPrice(i);
                ResetHousePlan(i);
            }
        }

        #endregion








        #region 预订保存
        /// <summary>
        /// 预订保存
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get
            {
                return new DelegateCommand(ExecSave, CanExec);
            }
        }

        private bool CanExec()
        {
            return true;
        }

        /// <summary>
        /// Turns IsCanSave off while saving. Every failure path in StandardDestineSave and
        /// SaveDestine turns it back on; success closes the window through the messenger and prints
        /// the order.
        /// </summary>
        private void ExecSave()
        {
            IsCanSave = false;
            var orderno = StandardDestineSave();
            if (!String.IsNullOrEmpty(orderno))
            {
                if (DestineModel != null)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "修改成功！" });
                    
                    
                    
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "预订成功！" });
                }
                // Closes the booking window before the order is printed.
                Messenger.Default.Send<string, DestineBussinessWindow>("Close");

                // The print data key depends on whether the logged-in user has a hotel code: "YDD"
                // with one, "YDDLS" without; both print through DestineRenderer.
                var temp = User.GetUser()._hotel_code;
                if (!String.IsNullOrEmpty(temp))
                {
                    DestinePrintModelS destines = ServiceConnect.HotelConnect.GetDestineDataSource(orderno, HOTELCODE, "YDD");
                    CommonPrintNew.Print(destines, new DestineRenderer());
                }
                else
                {
                    DestinePrintModelS destinesForCenter = ServiceConnect.HotelConnect.GetDestineDataSource(orderno, HOTELCODE, "YDDLS");
                    CommonPrintNew.Print(destinesForCenter, new DestineRenderer());
                }
            }

        }

        #region 天数、日期改变
        public DelegateCommand<object> DayNumChangCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecDayNumChangCommand, CanExecDayNumChangCommand);
            }
        }

        private bool CanExecDayNumChangCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// With no day count, nothing happens. The departure becomes OUT_TIME plus the day count
        /// minus one. Only a change of departure date reloads availability, clears every chosen
        /// room number (those rooms were chosen against the previous range) and recounts.
        /// </summary>
        private void ExecDayNumChangCommand(object obj)
        {
            if (!_uReserve._daynum.HasValue)
            {
                return;
            }
            DateTime? preOutTime = _uReserve._out_time;
            ResetOutTime();
            if (preOutTime.Value.Date != _uReserve._out_time.Value.Date)
            {
                GetRoooms(Convert.ToDateTime(_uReserve._in_time), Convert.ToDateTime(_uReserve._out_time), _uReserve._order_no);
                RemoveRoomNo();
                ResetLeftandRightList();
            }
        }

        public DelegateCommand<object> OutDateChangCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecOutDateChangCommand, CanExecOutDateChangCommand);
            }
        }

        private bool CanExecOutDateChangCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// The day count is recomputed from the departure; if it changed, availability reloads for
        /// the new range, room numbers are cleared and counts rebuilt.
        /// </summary>
        private void ExecOutDateChangCommand(object obj)
        {
            int? preDayNum = _uReserve._daynum;
            ResetDayNum();
            if (preDayNum != _uReserve._daynum)
            {
                GetRoooms(Convert.ToDateTime(_uReserve._in_time), Convert.ToDateTime(_uReserve._out_time), _uReserve._order_no);
                RemoveRoomNo();
                ResetLeftandRightList();
            }
        }

        public DelegateCommand<object> InDateChangCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecInDateChangCommand, CanExecInDateChangCommand);
            }
        }

        private bool CanExecInDateChangCommand(object arg)
        {
            return true;
        }

        /// <summary>
        /// A new arrival date reloads standards and OUT_TIME, then keeps the day count and moves
        /// the departure; only if the departure date moved are availability, keep time, events and
        /// prices refreshed for the new arrival.
        /// </summary>
        private void ExecInDateChangCommand(object obj)
        {
            ResetCheckinStand();
            SetOutTime();
            DateTime? preOutTime = _uReserve._out_time;
            ResetOutTime();
            if (preOutTime.Value.Date != _uReserve._out_time.Value.Date)
            {
                GetRoooms(Convert.ToDateTime(_uReserve._in_time), Convert.ToDateTime(_uReserve._out_time), _uReserve._order_no);
                RemoveRoomNo();
                ResetLeftandRightList();
                ResetKeepTime();
                commEventMain.GetInUseEventMain(Convert.ToDateTime(_uReserve._in_time));
                foreach (ResserveRoomModel item in _StandardDestineRoomList)
                {
                    ResetRoomEvent(item);
                    ResetRoomPrice(item);
                    ResetHousePlan(item);
                }
            }
        }
        #endregion

        /// <summary>
        /// Validates the form in order and returns the new or existing order number, or an empty
        /// string with IsCanSave restored.
        /// </summary>
        public string StandardDestineSave()
        {
            string orderno = string.Empty;
            // Each check shows its message, turns IsCanSave back on and returns the empty string,
            // which ExecSave treats as failure; the first failing check wins.
            if (_uReserve._daynum == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "天数不能为空" });
                IsCanSave = true;
                return orderno;
            }
            if (string.IsNullOrWhiteSpace(_uReserve._name))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "名称不能为空" });
                IsCanSave = true;
                return orderno;
            }
            if (string.IsNullOrWhiteSpace(_uReserve._mobile))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "联系电话不能为空" });
                IsCanSave = true;
                return orderno;
            }
            // A day count of 0 passes this check.
            if (_uReserve._daynum < 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "天数不能小于零" });
                IsCanSave = true;
                return orderno;
            }
            // Reading IsChecked also clears the group name when the box is unchecked, so the group
            // flag set later comes out 0 for such orders.
            if (IsChecked && String.IsNullOrWhiteSpace(_uReserve._groupname))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "团名不能为空" });
                IsCanSave = true;
                return orderno;
            }
            if (_uReserve._in_time == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "预抵时间不能为空" });
                IsCanSave = true;
                return orderno;
            }
            if (_uReserve._out_time == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "预离时间不能为空" });
                IsCanSave = true;
                return orderno;
            }
            // Departure must be strictly later than arrival; equal times are refused.
            if (_uReserve._out_time <= _uReserve._in_time)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "预抵时间不能大于预离时间" });
                IsCanSave = true;
                return orderno;
            }

            // For an arrival two or more days before today, the order saves only when at least one
            // saved room was deleted and no new row was added; any other edit, and every new
            // booking, is refused with 预抵时间不能跨天.
            if ((_uReserve._in_time.Value.Date - System.DateTime.Now.Date).Days < -1)
            {
                bool isxiuGai = true;
                foreach (var item in _DeleteStandardDestineRoomList)
                {
                    if (item._ReserveRoom._id != null)
                    {
                        isxiuGai = false;
                        break;
                    }
                }
                if (!isxiuGai)
                {
                    foreach (var item in _StandardDestineRoomList)
                    {
                        if (item._ReserveRoom._id == null)
                        {
                            isxiuGai = true;
                            break;
                        }
                    }
                }
                if (isxiuGai)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "预抵时间不能跨天" });
                    IsCanSave = true;
                    return orderno;
                }
            }



            if (_uReserve._keep_time == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "保留时间不能为空" });
                IsCanSave = true;
                return orderno;
            }
            // The keep time may equal the departure but must not be later.
            if (_uReserve._keep_time > _uReserve._out_time)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "保留时间不能大于预离时间" });
                IsCanSave = true;
                return orderno;
            }
            if (string.IsNullOrWhiteSpace(SelectCheckInStandard.StandardCode))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "入住标准不能为空，请选择" });
                IsCanSave = true;
                return orderno;
            }
            if (this.DestineModel != null)
            {
                // When editing, the room count is saved rooms minus deleted rooms plus new rows; 2
                // saved, 2 deleted and 0 new gives 0 and is refused. Saved rooms include those
                // outside the editable list, such as confirmed ones.
                int totalcount = DestineModel._ReserveRoomList.Count - this._DeleteStandardDestineRoomList.Count + this._StandardDestineRoomList.Where(x => x._ReserveRoom._id == null).Count();
                if (totalcount <= 0)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请添加房型才能保存" });
                    IsCanSave = true;
                    return orderno;
                }
            }
            else
            {
                if (_StandardDestineRoomList.Count <= 0)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请添加房型才能保存" });
                    IsCanSave = true;
                    return orderno;
                }
            }
            // A room number may sit on only one row; the message names the first repeated number
            // found.
            List<string> roomnoList = new List<string>();
            foreach (var item in this._StandardDestineRoomList)
            {
                if (!String.IsNullOrEmpty(item._RoomNumber))
                {
                    var same = roomnoList.FirstOrDefault(x => x == item._RoomNumber);
                    roomnoList.Add(item._RoomNumber);
                    if (same != null)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = same + "房号有重复！" });
                        IsCanSave = true;
                        return orderno;
                    }
                }

            }
            // New bookings only: a room type whose booked count is higher than its free count
            // blocks the save.
            if (isAddFlag)
            {
                foreach (var drs in DestinRoomLeft)
                {
                    if (drs.Canroomnum < drs.Makeroomnum)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = drs.Roomtype + "房型数量不够！" });
                        IsCanSave = true;
                        return orderno;
                    }
                }

            }

            // model is the same object as _uReserve, so these assignments also change the form's
            // header.
            TUReserve model = _uReserve;
            model._state = "0";
            model._standard_type = CheckInType.ToString();
            // Exactly one of member number, unit account and agency code is kept, chosen by
            // customer type, and the other two are blanked; for any other type, or no type, all
            // three are blanked.
            if (SelectCustomer.CustomerType != null)
            {
                if (SelectCustomer.CustomerType.Equals("1"))
                {
                    model._menber_no = SelectCustomer.CustomerCode;
                    model._unit_acc_no = "";
                    model._medi_code = "";
                }
                else if (SelectCustomer.CustomerType.Equals("2"))
                {
                    model._unit_acc_no = SelectCustomer.CustomerCode;
                    model._menber_no = "";
                    model._medi_code = "";
                }
                else if (SelectCustomer.CustomerType.Equals("3"))
                {
                    model._medi_code = SelectCustomer.CustomerCode;
                    model._menber_no = "";
                    model._unit_acc_no = "";
                }
                else
                {
                    model._menber_no = "";
                    model._unit_acc_no = "";
                    model._medi_code = "";
                }
            }
            else
            {
                model._menber_no = "";
                model._unit_acc_no = "";
                model._medi_code = "";
            }
            // The stored salesman is the id set by ChangedCust, not the ThUser object.
            model._salesman = _SelectSalesManItem;

            // Without a customer code, the first market type is saved whatever is selected.
            if (String.IsNullOrEmpty(SelectCustomer.CustomerCode))
            {
                model._market_type = MarketTypeList[0];
            }
            else
            {
                model._market_type = SelectMarketType;
            }
            model._channel = Channel;
            model._order_source = orderSource;
            // The group flag follows the group name: any non-blank name gives 1.
            model._isgroup = !String.IsNullOrWhiteSpace(model._groupname) ? (short)1 : (short)0;
            model._standard = CheckInStandardObc[0].StandardCode;
            // SelectThUser's getter never returns null, so with no receptionist chosen the id of
            // an empty user is stored.
            model._receptionist = SelectThUser._user_id;
            // SelectCheckInStandard's getter never returns null, so its code always replaces the
            // first-standard code set just above.
            if (SelectCheckInStandard != null)
            {
                model._standard = SelectCheckInStandard.StandardCode;
            }
            // A header without an id is new and gets a fresh serial number for Constants.YD; an
            // edited header keeps its order number.
            if (!model._id.HasValue)
            {
                model._order_no = WareHouseConnect.GetSerialNo(Constants.YD);
            }
            else
            {
                model._order_no = _uReserve._order_no;
            }
            model._hotelcode = HOTELCODE;
            return SaveDestine(model, _StandardDestineRoomList, _DeleteStandardDestineRoomList);
        }
        /// <summary>
        /// 保存
        /// </summary>
        public string SaveDestine(TUReserve model, ObservableCollection<ResserveRoomModel> _distineroomlist, ObservableCollection<ResserveRoomModel> _deleteroomlist)
        {
            // Deleted rows are cut down to id and room code for the service.
            ObservableCollection<TUReserveRoom> deleteUreserveRoom = new ObservableCollection<TUReserveRoom>();
            if (_deleteroomlist.Count > 0)
            {
                TUReserveRoom deleteroom;
                foreach (ResserveRoomModel _delete in _deleteroomlist)
                {
                    deleteroom = new TUReserveRoom();
                    deleteroom._id = _delete._ReserveRoom._id;
                    deleteroom._room_code = _delete._ReserveRoom._room_code;
                    deleteUreserveRoom.Add(deleteroom);
                }
            }
            ObservableCollection<TUReserveRoom> ureserveroomlist = new ObservableCollection<TUReserveRoom>();

            if (_distineroomlist.Count > 0)
            {
                // The hotel's rooms are loaded once to turn each row's room number into its room
                // code.
                TRRoom[] roomlist = RoomConnect.SearchRRoom(new TRRoom() { _hotel_code = HOTELCODE });
                foreach (ResserveRoomModel item in _distineroomlist)
                {
                    TUReserveRoom _ureserveroom = new TUReserveRoom();
                    // Only rows in state "0", or with no state, are sent; rows in other states are
                    // left as they are by this save.
                    if (item._ReserveRoom._state == "0" || item._ReserveRoom._state == null)
                    {
                        _ureserveroom._id = item._ReserveRoom._id;
                        // The row's _unit_acc_no field carries the selected standard's code.
                        _ureserveroom._unit_acc_no = _selectCheckInStandard.StandardCode;
                        _ureserveroom._price = item._ReserveRoom._price;
                        _ureserveroom._roomtype_code = item._SelectrRoomType._room_type_code;
                        // The plan maps to the stored hand-price flag: FJFASGFJ gives 1, FJFAHDFJ
                        // gives 2, anything else gives 0.
                        if (item._SelectHousePlan == Constants.FJFASGFJ)
                        {
                            _ureserveroom._is_handprice = 1;
                        }
                        else if (item._SelectHousePlan == Constants.FJFAHDFJ)
                        {
                            _ureserveroom._is_handprice = 2;
                        }
                        else
                        {
                            _ureserveroom._is_handprice = 0;
                        }
                        // A selected activity with a code is saved with event type "2"; a
                        // selection without a code (such as 无) on a row that had an activity
                        // clears both fields; otherwise the row's existing activity code is kept.
                        if (item.SelectActivitytype != null && !String.IsNullOrEmpty(item.SelectActivitytype.Event_code))
                        {
                            _ureserveroom._activity_code = item.SelectActivitytype.Event_code;
                            _ureserveroom._event_type = "2";
                        }
                        else if (String.IsNullOrEmpty(item.SelectActivitytype.Event_code) && !string.IsNullOrWhiteSpace(item._ReserveRoom._activity_code))
                        {
                            _ureserveroom._activity_code = "";
                            _ureserveroom._event_type = "";
                        }
                        else
                        {
                            _ureserveroom._activity_code = item._ReserveRoom._activity_code;
                        }

                        _ureserveroom._remark = item._ReserveRoom._remark;
                        // A blank room number stores an empty room code; otherwise the code of the
                        // room with that number is stored.
                        _ureserveroom._room_code =
                            String.IsNullOrWhiteSpace(item._RoomNumber)
                                ? String.Empty
                                : roomlist.FirstOrDefault(r => r._room_no == item._RoomNumber)._room_code;
                        // Each row is sent as one room in state "0" under the order number,
                        // matching the loader's split of multi-room rows into single rows.
                        _ureserveroom._amount = 1;
                        _ureserveroom._state = "0";
                        _ureserveroom._main_order_no = model._order_no;
                        _ureserveroom._hotelcode = HOTELCODE;
                        ureserveroomlist.Add(_ureserveroom);
                    }
                }
            }

            // One call carries the header, all kept rows and the deletions; only Constants.SUCCESS
            // counts as saved and returns the order number.
            string result = UserConnect.UpdateorAddUReserve_new(model, ureserveroomlist.ToArray(), deleteUreserveRoom.ToArray());
            if (result == Constants.SUCCESS)
            {
                return model._order_no;
            }
            else
            {
                // Restores the save flag so the bound save button is enabled again.
                IsCanSave = true;
                return string.Empty;
            }
        }
        #endregion

        #region 删除
        /// <summary>
        /// 删除
        /// </summary>
        public DelegateCommand DeleteCommand
        {
            get
            {
                return new DelegateCommand(ExecDelete, CanExecDelete);
            }
        }

        private bool CanExecDelete()
        {
            return true;
        }

        /// <summary>
        /// Needs a selection; removes the selected rows and recounts availability.
        /// </summary>
        private void ExecDelete()
        {
            if (SelectDestineRoomLists.Count <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "选中项不能为空！" });
                return;
            }
            else
            {
                DeleteStandarRoom(SelectDestineRoomLists);
                ResetLeftandRightList();

            }
        }

        /// <summary>
        /// Clears every row's room number; the date-change handlers call this when the stay range
        /// moves.
        /// </summary>
        private void RemoveRoomNo()
        {
            foreach (var item in _StandardDestineRoomList)
            {
                item._RoomNumber = "";
            }
        }

        /// <summary>
        /// Recounts availability from scratch: booked and assigned counts are zeroed, then each row
        /// adds one booked room to its type row and to the first row, plus one assigned room when
        /// it has a number. Two rows of type A, one with a number, give A 2 booked and 1 assigned.
        /// Rows whose type has no availability row are not counted.
        /// </summary>
        private void ResetLeftandRightList()
        {
            foreach (DestineRoomState dest in DestinRoomLeft)
            {
                isRightDel = true;
                dest.Makeroomnum = 0;
                dest.Destinroomnum = 0;
            }

            for (int i = 0; i < _StandardDestineRoomList.Count; i++)
            {
                
                isRightDel = true;
                var temp = DestinRoomLeft.FirstOrDefault(dest => dest.Trroomtype._room_type_code == _StandardDestineRoomList[i]._SelectrRoomType._room_type_code);
                if (temp != null)
                {
                    temp.Makeroomnum += 1;

                    DestinRoomLeft[0].Makeroomnum += 1;

                    if (!string.IsNullOrEmpty(_StandardDestineRoomList[i]._RoomNumber))
                    {
                        temp.Destinroomnum += 1;

                        DestinRoomLeft[0].Destinroomnum += 1;
                    }
                }
            }
            isRightDel = false;
        }

        #endregion

        #region  自动选房
        /// <summary>
        /// 自动选房事件
        /// </summary>
        public DelegateCommand AutoSelectRoom
        {
            get
            {
                return new DelegateCommand(ExecAutoSelectRoom);
            }
        }
        /// <summary>
        /// Needs a selection and uses the same one-day arrival limit as batch selection.
        /// </summary>
        private void ExecAutoSelectRoom()
        {
            List<string> FilterList = new List<string>();
            if (SelectDestineRoomLists.Count <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "选中项不能为空！" });
                return;
            }
            DateTime dt = DateTime.Now;
            if ((dt.Date - _uReserve._in_time.Value.Date).Days > 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "预抵时间超过一天不允许选房！" });
                return;
            }
            // Free rooms for the stay are fetched once, for all types.
            TRRoom[] filterroomlist = RoomConnect.FilterRoom((DateTime)_uReserve._in_time, (DateTime)_uReserve._out_time, new TRRoomType(), "1");

            // Each selected row gets the first room of its type that this pass has not already
            // handed out; with two free rooms of a type and three selected rows, the third row
            // keeps its number. Numbers held by rows that are not selected are not excluded.
            foreach (ResserveRoomModel item in SelectDestineRoomLists)
            {
                String temroomnum = "";
                List<TRRoom> fillist = filterroomlist.ToList().Where(x => x._room_type_code == item._SelectrRoomType._room_type_code).ToList();
                
                foreach (TRRoom room in fillist)
                {
                    temroomnum = room._room_no.Replace("(预离)", "");
                    string fill = FilterList.Find(x => x == temroomnum);
                    if (fill == null)
                    {
                        item._RoomNumber = room._room_no.Replace("(预离)", "");
                        FilterList.Add(room._room_no.Replace("(预离)", ""));
                        break;
                    }
                }
            }
            ResetLeftandRightList();
        }
        #endregion

        #region 制卡
        /// <summary>
        /// The command is created on first read and cached in _makeCommand.
        /// </summary>
        public ICommand MakeCardCommand
        {
            get
            {
                if (_makeCommand == null)
                    _makeCommand = new RelayCommand((param) =>
                    {
                        MakeCardHandle();
                    });
                return _makeCommand;
            }
        }
        /// <summary>
        /// 制卡
        /// </summary>
        public void MakeCardHandle()
        {

            // Without permission TSQX0051 the method returns with no message; with no selection it
            // also does nothing.
            if (!User.VerifyAuthority(Constants.TSQX0051))
            {
                return;
            }
            if (SelectDestineRoomLists.Count == 0)
            {
                return;
            }
            List<DoorLockModel> rlist = new List<DoorLockModel>();
            foreach (ResserveRoomModel rdr in SelectDestineRoomLists)
            {
                // Rows without a room number are skipped.
                if (string.IsNullOrEmpty(rdr._RoomNumber))
                {
                    continue;
                }
                DoorLockModel model = new DoorLockModel();
                TRRoom[] trlist = null;
                // The room is looked up by its stored code when the row has one, otherwise by room
                // number; the first match is used.
                if (!string.IsNullOrEmpty(rdr._ReserveRoom._room_code))
                {
                    trlist = RoomConnect.SearchRRoom(new TRRoom() { _room_code = rdr._ReserveRoom._room_code });
                }
                else
                {
                    trlist = RoomConnect.SearchRRoom(new TRRoom() { _room_no = rdr._RoomNumber });
                }
                model.TrRoom = trlist[0];
                if (rdr._RoomNumber != null)
                {
                    // Row times default to the order's arrival and departure.
                    if(rdr._in_time == null)
                    {
                        rdr._in_time = _uReserve._in_time;
                    }
                    model.DueCheckOutTime = rdr._out_time == null ? _uReserve._out_time : rdr._out_time.GetValueOrDefault();
                    model.CheckInTime = rdr._in_time;
                    rlist.Add(model);
                }

            }
            string islocl = LocalConfigProperties.GetLocalSettingLockerIsActived();
            // The door-lock dialog opens only when the local locker setting is "1" and at least
            // one card can be made.
            if (islocl.Equals("1") && rlist.Count > 0)
            {
                DoorLockProcess.ShowDoorLockUI(rlist, 2, 1);
            }
        }
        #endregion

        #region 改价
        public DelegateCommand ChangePriceCommand
        {
            get
            {
                return new DelegateCommand(ExecChangePriceCommand);
            }
        }

        /// <summary>
        /// Sets a manual price on several rows of one room type, subject to permission TSQX0023.
        /// </summary>
        public void ExecChangePriceCommand()
        {
            if (SelectDestineRoomLists.Count <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请选房型之后更改房价！" });
                return;
            }
            string roomTypeCode = SelectDestineRoomLists[0]._SelectrRoomType._room_type_code;
            foreach (ResserveRoomModel room in SelectDestineRoomLists)
            {
                if (room._SelectrRoomType._room_type_code != roomTypeCode)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "改价只能选择相同房型的房间" });
                    return;
                }
            }
            if (!User.VerifyRolePerm(Constants.TSQX0023))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "当前用户没有手工房价权限" });
                return;
            }
            ChangeRoomPrice priceWindow = new ChangeRoomPrice(0m);
            priceWindow.Owner = Application.Current.MainWindow;
            priceWindow.ShowDialog();
            PriceVM priceVm = priceWindow.DataContext as PriceVM;
            if (!priceVm.Issave)
            {
                return;
            }
            decimal price = priceVm.Price;
            int pricePlan = priceVm.RoomPricePlan;
            HUser user = User.GetUser();
            // The reference price is looked up for the first selected row, using the current
            // customer, standard and that row's activity.
            RoomPriceModelNew priceModel = commEventMain.GetRoomPrice(SelectDestineRoomLists[0]._ReserveRoom._roomtype_code, CheckInType, SelectCustomer.CustomerType, SelectCustomer.CustomerType == "1" ? SelectCustomer.MemberType : SelectCustomer.CustomerCode, SelectCheckInStandard.StandardCode, SelectDestineRoomLists[0].SelectActivitytype.Event_code, HOTELCODE);
            decimal? roomPrice = priceModel.RoomPrice;
            // The lowest allowed price is the reference price times the user's discount lower
            // limit divided by 10: a price of 300 with limit 8 gives 240, and a missing limit
            // gives 0, so any price passes.
            decimal lowestPrice = Convert.ToDecimal(roomPrice * (decimal)((user._discount_lower_limit ?? 0) / 10f));
            // Plan 1 applies the manual price: rows move to the second plan entry, which
            // ResetHousePlan makes FJFASGFJ, are flagged as hand-priced and lose their activity.
            if (pricePlan == 1)
            {
                if (price < lowestPrice)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "价格不能低于" + lowestPrice.ToString() });
                    return;
                }
                foreach (ResserveRoomModel room in SelectDestineRoomLists)
                {
                    room._ReserveRoom._price = price;
                    room._SelectHousePlan = room.HousePlanObc[1];
                    room._ReserveRoom._is_handprice = 1;
                    room.EventRoomPriceTypeList.Clear();
                    room.EventRoomPriceTypeList.Add(new EventRoomPriceType() { Event_pattern_id = 5, Event_name = "无" });
                    room.SelectActivitytype = room.EventRoomPriceTypeList[0];
                }
            }
            else
            {
                // Any other plan clears the hand-price flag and forces activity, price and plan to
                // be rebuilt, even for rows on FJFASGFJ.
                foreach (ResserveRoomModel room in SelectDestineRoomLists)
                {
                    room._ReserveRoom._is_handprice = 0;
                    ResetRoomEvent(room, true);
                    ResetRoomPrice(room, true);
                    ResetHousePlan(room, true);
                }
            }
        }
        #endregion

        /// <summary>
        /// Departure is OUT_TIME plus the day count minus one day: with OUT_TIME at 12:00 on the
        /// day after arrival and 3 days, departure is 12:00 three days after arrival. _daynum must
        /// have a value.
        /// </summary>
        private void ResetOutTime()
        {
            _uReserve._out_time = OUT_TIME.AddDays((int)_uReserve._daynum - 1);
        }
        /// <summary>
        /// A day count of 0 becomes 1; otherwise it is the number of dates from OUT_TIME's date to
        /// the departure date, plus one. Departure on OUT_TIME's date gives 1, two dates later
        /// gives 3.
        /// </summary>
        private void ResetDayNum()
        {
            if (_uReserve._daynum == 0)
            {
                _uReserve._daynum = 1;
            }
            else
            {
                _uReserve._daynum = (_uReserve._out_time.Value.Date - OUT_TIME.Date).Days + 1;
            }

        }
        /// <summary>
        /// Nothing changes when the selected standard has no departure time. Check-in type 1 puts
        /// OUT_TIME on the day after arrival at the standard's time; other types add the day gap
        /// between the arrival and the standard's date, as an absolute value, to the arrival date.
        /// Arrival on day D with a standard dated D+2 at 14:00 gives D+2 at 14:00.
        /// </summary>
        private void SetOutTime()
        {
            if (SelectCheckInStandard.OutTime != null)
            {
                DateTime ss = ServiceConnect.HotelConnect.GetDateTime();
                if (CheckInType == 1)
                {
                    OUT_TIME = Convert.ToDateTime(_uReserve._in_time.Value.AddDays(1).ToShortDateString() + " " + SelectCheckInStandard.OutTime.Value.ToShortTimeString());
                }
                else
                {
                    OUT_TIME = Convert.ToDateTime(SelectCheckInStandard.OutTime);
                    DateTime temp = Convert.ToDateTime(SelectCheckInStandard.OutTime);
                    int num = Math.Abs((_uReserve._in_time.Value.Date - temp.Date).Days);
                    OUT_TIME = Convert.ToDateTime(_uReserve._in_time.Value.AddDays(num).ToShortDateString() + " " + SelectCheckInStandard.OutTime.Value.ToShortTimeString());
                }
            }
        }
        /// <summary>
        /// A keep time later than the departure moves back to one second before it; otherwise it
        /// becomes the last second of the arrival date. Types 2 and 3 then move it back again if
        /// that is past the departure: arrival on day D with departure at 18:00 that day gives
        /// 17:59:59.
        /// </summary>
        private void ResetKeepTime()
        {
            if (_uReserve._keep_time > _uReserve._out_time)
            {
                _uReserve._keep_time = _uReserve._out_time.Value.AddSeconds(-1);
            }
            else
            {
                _uReserve._keep_time = _uReserve._in_time.Value.Date.AddDays(1).AddSeconds(-1);
            }
            switch (CheckInType)
            {
                case 2:

                    if (_uReserve._keep_time > _uReserve._out_time)
                    {
                        _uReserve._keep_time = _uReserve._out_time.Value.AddSeconds(-1);
                    }
                    break;
                case 3:
                    if (_uReserve._keep_time > _uReserve._out_time)
                    {
                        _uReserve._keep_time = _uReserve._out_time.Value.AddSeconds(-1);
                    }
                    break;
            }
        }

        #region  入住标准、散客List      属性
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


        public bool IsStardand
        {
            get { return _isStardand; }
            set
            {
                _isStardand = value;
                RaisePropertyChanged("IsStardand");
            }
        }
        public CustomerType SelectCustomerType
        {
            get { return _selecCustomerType; }
            set
            {
                _selecCustomerType = value;
                RaisePropertyChanged("SelectCustomerType");

            }
        }

        /// <summary>
        /// Built on first read with four entries in fixed order (CustType "4", "1", "2", "3");
        /// ChangedCust selects by these indexes. The first entry is selected without a change
        /// notice.
        /// </summary>
        public ObservableCollection<CustomerType> CustomerType
        {
            get
            {
                if (_customerTypeObc == null)
                {
                    _customerTypeObc = new ObservableCollection<CustomerType>();
                    _customerTypeObc.Add(new CustomerType() { CustType = "4", CustName = Constants.KYSK });
                    _customerTypeObc.Add(new CustomerType() { CustType = "1", CustName = Constants.KYHY });
                    _customerTypeObc.Add(new CustomerType() { CustType = "2", CustName = Constants.KYDW });
                    _customerTypeObc.Add(new CustomerType() { CustType = "3", CustName = Constants.KYZJ });
                    _selecCustomerType = _customerTypeObc[0];


                }
                return _customerTypeObc;
            }
            set
            {
                _customerTypeObc = value;
                RaisePropertyChanged("CustomerType");
            }
        }

        /// <summary>
        /// Never returns null: a null value is replaced by an empty standard when read, which code
        /// throughout this class relies on.
        /// </summary>
        public CheckInStandard SelectCheckInStandard
        {
            get
            {
                if (_selectCheckInStandard == null)
                {
                    _selectCheckInStandard = new CheckInStandard();
                }
                return _selectCheckInStandard;
            }
            set
            {
                _selectCheckInStandard = value;
                RaisePropertyChanged("SelectCheckInStandard");
            }
        }

        public ObservableCollection<CheckInStandard> CheckInStandardObc
        {
            get
            {
                return _checkInStandardObc ?? (_checkInStandardObc = new ObservableCollection<CheckInStandard>());
            }
            set
            {
                _checkInStandardObc = value;
                RaisePropertyChanged("CheckInStandardObc");
            }
        }

        /// <summary>
        /// Created on first read, so the header is never null; assigning a header whose day count
        /// is 0 changes it to 1.
        /// </summary>
        public TUReserve _uReserve
        {
            get
            {
                if (_ureserve == null)
                {
                    _ureserve = new TUReserve();
                }
                return _ureserve;
            }
            set
            {
                _ureserve = value;
                if (_ureserve._daynum == 0)
                {
                    _ureserve._daynum = 1;
                }
                RaisePropertyChanged("_uReserve");
            }
        }

        /// <summary>
        /// One row per reserved room; rows without an _id are new and save as new records.
        /// </summary>
        public ObservableCollection<ResserveRoomModel> _StandardDestineRoomList
        {
            get
            {
                if (_standarddestineroomlist == null)
                {
                    _standarddestineroomlist = new ObservableCollection<ResserveRoomModel>();
                }
                return _standarddestineroomlist;
            }
            set
            {
                _standarddestineroomlist = value;
                RaisePropertyChanged("_StandardDestineRoomList");
            }
        }

        public ResserveRoomModel SelectDestineRoomList
        {
            get
            {
                if (selectdestineroomlist == null)
                {
                    selectdestineroomlist = new ResserveRoomModel();
                }
                return selectdestineroomlist;
            }
            set
            {
                selectdestineroomlist = value;
                RaisePropertyChanged("SelectDestineRoomList");
            }
        }

        /// <summary>
        /// Rows selected in the grid; the batch, auto-select, delete, card and price commands act
        /// on these, and datachange replaces the list with a one-row list when it removes rows.
        /// </summary>
        public ObservableCollection<ResserveRoomModel> SelectDestineRoomLists
        {
            get
            {
                if (selectdestineroomlists == null)
                {
                    selectdestineroomlists = new ObservableCollection<ResserveRoomModel>();
                }
                return selectdestineroomlists;
            }
            set
            {
                selectdestineroomlists = value;
                RaisePropertyChanged("SelectDestineRoomLists");
            }
        }

        public ObservableCollection<ResserveRoomModel> _DeleteStandardDestineRoomList
        {
            get { return _deleteStandardDestineRoomList; }
            set
            {
                _deleteStandardDestineRoomList = value;
                RaisePropertyChanged("_DeleteStandardDestineRoomList");
            }
        }

        public ResserveRoomModel _SelectStandardDestineItem
        {
            get { return _selectstandardestineitem; }
            set
            {
                _selectstandardestineitem = value;
                RaisePropertyChanged("_SelectStandardDestineItem");
            }
        }

        /// <summary>
        /// Five market types in fixed order; ChangedCust and StandardDestineSave select them by
        /// index, and the first build selects index 0 without a change notice.
        /// </summary>
        public ObservableCollection<string> MarketTypeList
        {
            get
            {
                if (_marketTypelist == null)
                {
                    _marketTypelist = new ObservableCollection<string>();
                    _marketTypelist.Add(Constants.SK);
                    _marketTypelist.Add(Constants.BRSK);
                    _marketTypelist.Add(Constants.DW);
                    _marketTypelist.Add(Constants.HY);
                    _marketTypelist.Add(Constants.RZSCFL3);
                    _selectMarketType = _marketTypelist[0];
                }
                return _marketTypelist;
            }
            set
            {
                _marketTypelist = value;
                RaisePropertyChanged("MarketTypeList");
            }
        }

        /// <summary>
        /// 渠道
        /// </summary>
        public string Channel
        {
            get
            {
                return _Channel;
            }
            set
            {
                _Channel = value;
                RaisePropertyChanged("CheckInChannel");
            }
        }

        public string SelectMarketType
        {
            get { return _selectMarketType; }
            set
            {
                _selectMarketType = value;
                RaisePropertyChanged("SelectMarketType");
            }
        }

        public CheckInCustomer SelectCustomer
        {
            // Never returns null; after the clear command sets it to null, the next read gives an
            // empty customer.
            get { return _selectCustomer ?? (_selectCustomer = new CheckInCustomer()); }
            set
            {
                _selectCustomer = value;
                RaisePropertyChanged("SelectCustomer");
            }
        }

        public THUser SelectThUser
        {
            get
            {
                if (_SelectThUser == null)
                {
                    _SelectThUser = new THUser();
                }
                return _SelectThUser;
            }
            set
            {
                _SelectThUser = value;
                RaisePropertyChanged("SelectThUser");
            }
        }

        public ObservableCollection<THUser> ReUserList
        {
            get
            {
                if (_ReUserList == null)
                {
                    _ReUserList = new ObservableCollection<THUser>();
                }
                return _ReUserList;
            }
            set
            {
                _ReUserList = value;
                RaisePropertyChanged("ReUserList");
            }
        }

        public ObservableCollection<string> _SalesManList
        {
            get
            {
                if (_salesmanlist == null)
                {
                    _salesmanlist = new ObservableCollection<string>();
                    _salesmanlist.Add("张三");
                    _salesmanlist.Add("李四");
                    _salesmanlist.Add("王五");
                    _selectsalesmanitem = _salesmanlist[0];
                }
                return _salesmanlist;
            }
            set
            {
                _salesmanlist = value;
                RaisePropertyChanged("_salesmanlist");
            }
        }
        /// <summary>
        /// Id of the salesman saved with the order; ChangedCust sets it from the customer's record.
        /// </summary>
        public string _SelectSalesManItem
        {
            get { return _selectsalesmanitem; }
            set
            {
                _selectsalesmanitem = value;
                RaisePropertyChanged("_SelectSalesManItem");
            }
        }



        public THUser ThUser
        {
            get { return _thUser; }
            set
            {
                _thUser = value;
                RaisePropertyChanged("ThUser");
            }
        }





        /// <summary>
        /// Availability rows per room type, replaced by GetRoooms; the first entry serves as the
        /// total that datachange and ResetLeftandRightList keep in step.
        /// </summary>
        public ObservableCollection<DestineRoomState> DestinRoomLeft
        {
            get
            {
                if (destinroomleft == null)
                {
                    destinroomleft = new ObservableCollection<DestineRoomState>();
                }
                return destinroomleft;
            }
            set
            {
                destinroomleft = value;
                RaisePropertyChanged("DestinRoomLeft");
            }
        }

        public ObservableCollection<ResserveRoomModel> DestinRoomRight
        {
            get
            {
                if (destinroomright == null)
                {
                    destinroomright = new ObservableCollection<ResserveRoomModel>();
                }
                return destinroomright;
            }
            set
            {
                destinroomright = value;
                RaisePropertyChanged("DestinRoomRight");
            }
        }

        public DestineRoomState RoomTypeItem
        {
            get
            {
                return roomtypeitem;
            }
            set
            {
                roomtypeitem = value;
                RaisePropertyChanged("RoomTypeItem");
            }
        }


        public int SetRoomNum
        {
            get
            {
                return setroomnum;
            }
            set
            {
                if (setroomnum != value)
                {
                    setroomnum = value;
                    RaisePropertyChanged("SetRoomNum");
                }
            }
        }


        /// <summary>
        /// Turned off by the edit constructor for orders from sources other than "0" and "8".
        /// </summary>
        public bool BtnIsEnabled
        {
            get
            {
                return btnisenabled;
            }
            set
            {
                btnisenabled = value;
                RaisePropertyChanged("BtnIsEnabled");
            }
        }

        public bool IsCreditCheckIn
        {
            get { return _isCreditCheckIn; }
            set
            {
                _isCreditCheckIn = value;
                RaisePropertyChanged("IsCreditCheckIn");
            }
        }

        public bool IsGroup
        {
            get { return _isGroup; }
            set
            {
                _isGroup = value;
                RaisePropertyChanged("IsGroup");
            }
        }

        public bool IsMainInfo
        {
            get { return _isMainInfo; }
            set { _isMainInfo = value;
            RaisePropertyChanged("IsMainInfo");
            }
        }

        /// <summary>
        /// Controls whether saving is possible: off while a save runs, back on after any failed
        /// check or service error.
        /// </summary>
        public bool IsCanSave
        {
            get { return isCanSave; }
            set { isCanSave = value;
            RaisePropertyChanged("IsCanSave");
            }
        }
        bool _isChecked;
        /// <summary>
        /// Reading this has side effects: it sets IsGroup to match and, when unchecked, blanks the
        /// header's group name.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                if (_isChecked)
                {
                    IsGroup = true;
                }
                else{
                    IsGroup = false;
                    _uReserve._groupname = "";
                }
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        private bool _isEnableGrop = true;

        public bool IsEnableGrop
        {
            get { return _isEnableGrop; }
            set { _isEnableGrop = value;
            RaisePropertyChanged("IsEnableGrop");
            }
        }

        string _TeamVisiblity = "Collapsed";

        public string TeamVisiblity
        {
            get { return _TeamVisiblity; }
            set { _TeamVisiblity = value;
            RaisePropertyChanged("TeamVisiblity");
            }
        }

        int _CheckInType;

        /// <summary>
        /// Setting this only stores the value; ExecCheckInTypeChang is what reloads standards and
        /// prices afterwards.
        /// </summary>
        public int CheckInType
        {
            get { return _CheckInType; }
            set { _CheckInType = value;
            RaisePropertyChanged("CheckInType");
            }
        }

        #endregion

        #region 预订房间改变
        private void _uReserve_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {


            switch (e.PropertyName)
            {
                case "_daynum":

                    if (_isEditDay)
                    {
                        _isEditDay = false;
                        return;
                    }
                    _isEditDay = true;
                    if (_uReserve._out_time != null)
                    {
                        DateTime time = (DateTime)_uReserve._out_time;
                        string timestr = time.ToShortTimeString();
                        DateTime date = _uReserve._in_time.Value.AddDays(System.Convert.ToInt32(_uReserve._daynum));
                        string datestr = date.ToShortDateString();
                        var pretime = _uReserve._out_time;
                        _uReserve._out_time = DateTime.Parse(datestr + " " + timestr);


                        if (((pretime.Value.Date - _uReserve._in_time.Value.Date).Days != _uReserve._daynum) && CheckInType == 1)
                        {
                            
                            GetRoooms(Convert.ToDateTime(_uReserve._in_time), Convert.ToDateTime(_uReserve._out_time), _uReserve._order_no);
                            RemoveRoomNo();
                            ResetLeftandRightList();
                        }
                    }
                    break;
                case "_out_time":
                    if (_isEditDay)
                    {
                        _isEditDay = false;
                        return;
                    }
                    _isEditDay = true;

                    int _days = 0;

                    _days = Convert.ToDateTime(_uReserve._out_time.Value.Date).Subtract(_uReserve._in_time.Value.Date).Days;
                    if (_days == 0)
                    {
                        _days = 1;
                    }

                    if (_days == _uReserve._daynum)
                    {
                        _isEditDay = false;
                    }

                    int? a = _uReserve._daynum;

                    _uReserve._daynum = (_uReserve._out_time.Value.Date - _uReserve._in_time.Value.Date).Days;
                    if ((_uReserve._out_time.Value.Date - _uReserve._in_time.Value.Date).Days != a && CheckInType == 1)
                    {
                        GetRoooms(Convert.ToDateTime(_uReserve._in_time), Convert.ToDateTime(_uReserve._out_time), _uReserve._order_no);
                        RemoveRoomNo();
                        ResetLeftandRightList();
                    }
                    break;
                case "_in_time":
                    _uReserve._keep_time = _uReserve._in_time.GetValueOrDefault().Date.AddHours(_uReserve._keep_time.GetValueOrDefault().Hour).AddMinutes(_uReserve._keep_time.GetValueOrDefault().Minute).AddSeconds(_uReserve._keep_time.GetValueOrDefault().Second);
                    if (_isEditDay)
                    {
                        _isEditDay = false;
                        return;
                    }
                    _isEditDay = true;
                    DateTime? inPretime = _uReserve._out_time;
                    if (_uReserve._out_time != null)
                    {
                        DateTime time = (DateTime)_uReserve._out_time;
                        string timestr = time.ToShortTimeString();
                        DateTime date = _uReserve._in_time.Value.AddDays(System.Convert.ToInt32(_uReserve._daynum));
                        string datestr = date.ToShortDateString();
                        _uReserve._out_time = DateTime.Parse(datestr + " " + timestr);
                    }
                    if ((inPretime.Value.Date - _uReserve._in_time.Value.Date).Days != _uReserve._daynum && CheckInType == 1)
                    {
                        GetRoooms(Convert.ToDateTime(_uReserve._in_time), Convert.ToDateTime(_uReserve._out_time), _uReserve._order_no);
                        RemoveRoomNo();
                        ResetLeftandRightList();
                    }
                    commEventMain.GetInUseEventMain(Convert.ToDateTime(_uReserve._in_time));
                    foreach (ResserveRoomModel item in _StandardDestineRoomList)
                    {

                        ResetRoomEvent(item);
                        ResetRoomPrice(item);
                        ResetHousePlan(item);
                    }
                    break;


            }
        }
        #endregion

        /// <summary>
        /// Takes selected rows out of the row list: rows with an _id go to the delete list so
        /// SaveDestine removes them, and unsaved rows are simply dropped. isRightDel is set so that
        /// count changes do not run datachange's row logic.
        /// </summary>
        private void DeleteStandarRoom(ObservableCollection<ResserveRoomModel> selectroomlist)
        {
            for (int i = selectroomlist.Count; i > 0; i--)
            {
                isRightDel = true;
                if (selectroomlist[0]._ReserveRoom._id != null)
                {
                    _DeleteStandardDestineRoomList.Add(selectroomlist[0]);
                    _StandardDestineRoomList.Remove(selectroomlist[0]);
                }
                else
                {
                    _StandardDestineRoomList.Remove(selectroomlist[0]);
                }
            }
            isRightDel = false;
        }

        private bool CheckReserveExists(TUReserve model, ObservableCollection<ResserveRoomModel> _distineroomlist)
        {
            bool result = false;
            int _days = model._daynum.GetValueOrDefault();
            DateTime _time = model._in_time.GetValueOrDefault();
            for (int i = 0; i < _days; i++)
            {
                ObservableCollection<TUReserve> reservelist = UserConnect.SearchUReserve(
                    new TUReserve() { _in_time1 = _time.AddDays(i), _state = "0" });
                if (reservelist.Count > 0)
                {
                    foreach (TUReserve _res in reservelist)
                    {
                        ObservableCollection<ResserveRoomModel> resroomlist = UserConnect.SearchUReserveRoom(
                            new TUReserveRoom() { _main_order_no = model._order_no, _state = "0" });
                        if (resroomlist.Count > 0)
                        {
                            foreach (ResserveRoomModel item in resroomlist)
                            {
                                if (string.IsNullOrWhiteSpace(item._ReserveRoom._room_code))
                                {
                                    continue;
                                }
                                var temp =
                                    _distineroomlist.Where(
                                        x =>
                                        x._ReserveRoom._room_code == item._ReserveRoom._room_code &&
                                        x._ReserveRoom._order_no != item._ReserveRoom._order_no).ToList();
                                if (temp.Count > 0)
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

    }
}
