/*
 * View model for a dialog that changes an occupied room's order: its customer (walk-in, member,
 * protocol unit or intermediary), check-in standard, price plan, activity and room price. Init
 * must run first, because it stores the RoomMaxStateModel and its due check-out time, which every
 * later method reads. Init resolves the current customer from the account fields and loads the
 * plan list, the activity and the current standard. ChangedCust and the SelectCustomer change
 * handler rebuild these through the Get*Standard helpers, GetEventList and CommEventMain. Confirm
 * copies the stored order, applies the selections and saves, then refreshes the room state and
 * writes a check-in log and an anomaly record.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Common;
using Common.CommBusiness;
using Common.Event;
using Model;
using Model.HotelService;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;

namespace Reception.ViewModel
{
    /// <summary>
    /// Holds the dialog state in bindable properties and in private fields that Init fills and that
    /// the other methods read.
    /// </summary>
    public class AlterOrderPropertyVm : Common.ViewModelBase.BaseViewModel
    {
        /// <summary>
        /// The order's due check-out time, set only by Init. The Get*Standard helpers keep its date
        /// and combine it with a standard's out time, so it must have a value before they run.
        /// </summary>
        private DateTime? orderCheckOutTime = null;
        /// <summary>
        /// Room code from Init. The price helpers use it to look up the room, and from the room its
        /// room type.
        /// </summary>
        private string roomCode = null;
        /// <summary>
        /// Set only by GetEventList from the looked-up room. It is then passed to
        /// CommEventMain.GetRoomPrice and to GetSkRoomPrice.
        /// </summary>
        private string roomTypeCode = null;
        /// <summary>
        /// Archive number of the chosen customer, set by ChangedCust. GetEventList sends it as
        /// _archives_no when it queries for activities.
        /// </summary>
        public string guestCode = null;
        /// <summary>
        /// Set to 4, 5, 6 or 8 by ChangedCust and to 8 by the change handler. GetEventList sends it
        /// as _target_type.
        /// </summary>
        public short targetType = 0;
        /// <summary>
        /// New due check-out time worked out by the Get*Standard helpers. Confirm uses it only when
        /// the stored order's standard type is 1, and keeps the old time while it is null.
        /// </summary>
        private DateTime? newDueCheckOutTime = null;
        /// <summary>
        /// The room-state model given to Init. Its _is_handprice, _price and _standard_type are
        /// read throughout, and ChangedCust writes _market_type and _member_acc_no on it.
        /// </summary>
        private RoomMaxStateModel roomMaxModel;
        /// <summary>
        /// Base price that ChangeEventPrice adjusts. GetSkRoomPrice refills it on every call.
        /// </summary>
        private decimal? StandardPrice = 0;
        /// <summary>
        /// Customer code passed to GetRoomPrice: the member type for members, and the archive
        /// number for units and intermediaries.
        /// </summary>
        public string customCode = null;
        public string standCode = null;
        /// <summary>
        /// Price calculator. Its EVENT_MAIN_LIST is loaded from EventList right before each
        /// GetRoomPrice call.
        /// </summary>
        CommEventMain commEventMain = new CommEventMain();
        /// <summary>
        /// Result of the last GetRoomPrice call. Only its RoomPrice is copied into Price.
        /// </summary>
        Model.HotelService.RoomPriceModelNew roomPrice = new RoomPriceModelNew();
        /// <summary>
        /// Activities found by the last GetEventList call. This is the list handed to
        /// commEventMain.
        /// </summary>
        private List<THEventMain> EventList = new List<THEventMain>();
        public AlterOrderPropertyVm()
        {
        }

        /// <summary>
        /// Starts as an empty instance, so Init can clear its fields before any customer is
        /// assigned.
        /// </summary>
        public CheckInCustomer SelectCustomer
        {
            get { return _selectCustomer; }
            set
            {
                _selectCustomer = value;
                RaisePropertyChanged("SelectCustomer");
            }
        } private CheckInCustomer _selectCustomer = new CheckInCustomer();
        /// <summary>
        /// Init sets one of the four standard flags from _standard_type "1" to "4". ChangedCust
        /// reloads the standard only while NormalStandard is true, and Confirm turns the flags into
        /// the standard type it sends.
        /// </summary>
        public bool NormalStandard
        {
            get { return _normalStandard; }
            set
            {
                _normalStandard = value;
                RaisePropertyChanged("NormalStandard");
            }
        } private bool _normalStandard = false;
        public bool PreferentialStandard
        {
            get { return _preferentialStandard; }
            set
            {
                _preferentialStandard = value;
                RaisePropertyChanged("PreferentialStandard");
            }
        } private bool _preferentialStandard = false;
        public bool HourStandard
        {
            get { return _hourStandard; }
            set
            {
                _hourStandard = value;
                RaisePropertyChanged("HourStandard");
            }
        } private bool _hourStandard = false;
        public bool FreeStandard
        {
            get { return _freeStandard; }
            set
            {
                _freeStandard = value;
                RaisePropertyChanged("FreeStandard");
            }
        } private bool _freeStandard = false;

        /// <summary>
        /// Standards to choose from. Each Get*Standard helper clears it and fills it again from one
        /// THStandard query.
        /// </summary>
        public ObservableCollection<CheckInStandard> CheckInStandardObc
        {
            get { return _checkInStandardObc; }
            set
            {
                _checkInStandardObc = value;
                RaisePropertyChanged("CheckInStandardObc");
            }
        }
        private ObservableCollection<CheckInStandard> _checkInStandardObc = new ObservableCollection<CheckInStandard>();

        /// <summary>
        /// Init writes into the existing instance, while the helpers replace it with a fresh one.
        /// Confirm refuses to save while its StandardCode is empty.
        /// </summary>
        public CheckInStandard SelectCheckInStandard
        {
            get { return _selectCheckInStandard; }
            set
            {
                _selectCheckInStandard = value;
                RaisePropertyChanged("SelectCheckInStandard");
            }
        }
        private CheckInStandard _selectCheckInStandard = new CheckInStandard();

        /// <summary>
        /// Room price shown and saved. It comes from the stored order, an activity calculation or a
        /// customer-specific price table.
        /// </summary>
        public decimal? Price
        {
            get { return _price; }
            set
            {
                _price = value;
                RaisePropertyChanged("Price");
            }
        } private decimal? _price = null;

        /// <summary>
        /// The list is built on first read with four entries. Index 0 has CustType "4", and indexes
        /// 1, 2 and 3 have CustType "1", "2" and "3", which is the index the code picks for each
        /// customer type.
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
                    // Sets the backing field directly, so no SelectCustomerType change is raised
                    // during the first read.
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
        private ObservableCollection<CustomerType> _customerTypeObc = null;

        public CustomerType SelectCustomerType
        {
            get { return _selecCustomerType; }
            set
            {
                _selecCustomerType = value;
                RaisePropertyChanged("SelectCustomerType");
            }
        }
        private CustomerType _selecCustomerType = null;

        /// <summary>
        /// The plan list is built on first read with seven entries, and FJFASGFJ is at index 1.
        /// Every later rebuild holds two entries, a customer or activity plan at index 0 and
        /// FJFASGFJ at index 1, so index 1 always means the FJFASGFJ plan.
        /// </summary>
        public ObservableCollection<string> HousePlanObc
        {
            get
            {
                if (_housePlanObc == null)
                {
                    _housePlanObc = new ObservableCollection<string>();

                    _housePlanObc.Add(Constants.FJFASK);
                    _housePlanObc.Add(Constants.FJFASGFJ);
                    _housePlanObc.Add(Constants.FJFAZD);
                    _housePlanObc.Add(Constants.FJFATS);
                    _housePlanObc.Add(Constants.FJFAMF);
                    _housePlanObc.Add(Constants.FJFAHDFJ);

                    _housePlanObc.Add(Constants.FJFAHY);
                }
                return _housePlanObc;
            }
            set
            {
                _housePlanObc = value;
                RaisePropertyChanged("HousePlanObc");
            }
        }
        private ObservableCollection<string> _housePlanObc = null;

        /// <summary>
        /// Confirm compares this text with FJFAHDFJ and FJFASGFJ to decide the saved _is_handprice.
        /// </summary>
        public string SelectHousePlan
        {
            get { return _selectHousePlan; }
            set
            {
                _selectHousePlan = value;
                RaisePropertyChanged("SelectHousePlan");
            }
        }
        private string _selectHousePlan = null;

        /// <summary>
        /// The getter creates an empty instance when the field is null, so reading Event_code in
        /// Confirm and in the handler needs no null check.
        /// </summary>
        public EventRoomPriceType SelectActivitytype
        {
            get { return selectactivitytype ?? (selectactivitytype = new EventRoomPriceType()); }
            set
            {
                selectactivitytype = value;
                RaisePropertyChanged("SelectActivitytype");
            }
        }
        private EventRoomPriceType selectactivitytype = null;
        /// <summary>
        /// Activities to choose from. It is filled by GetEventList or Init, or holds one
        /// placeholder with Event_pattern_id 5 when no activity applies.
        /// </summary>
        public ObservableCollection<EventRoomPriceType> EventRoomPriceTypeList
        {
            get { return _EventRoomPriceTypeList ?? (_EventRoomPriceTypeList = new ObservableCollection<EventRoomPriceType>()); }
            set
            {
                _EventRoomPriceTypeList = value;
                RaisePropertyChanged("EventRoomPriceTypeList");
            }
        }
        private ObservableCollection<EventRoomPriceType> _EventRoomPriceTypeList = null;
        /// <summary>
        /// Becomes true only after Confirm saves successfully.
        /// </summary>
        public bool IsOk
        {
            get { return _isOk; }
            set
            {
                _isOk = value;
                RaisePropertyChanged("IsOk");
            }
        } private bool _isOk = false;

        /// <summary>
        /// Loads the dialog from the room state. It resets the selections, resolves the customer,
        /// picks the plan and activity by _is_handprice, and loads the current standard. The
        /// customer, standard and hand-price steps each rebuild or reselect the plan list, so the
        /// last one to run decides SelectHousePlan.
        /// </summary>
        public void Init(RoomMaxStateModel _maxmodel)
        {
            roomMaxModel = _maxmodel;
            // Kept for the Get*Standard helpers, which dereference it with .Value.
            orderCheckOutTime = _maxmodel._due_check_out_time;
            roomCode = _maxmodel._room_code;
            
            // Reading CustomerType builds the lazy list, so index 0 exists here.
            SelectCustomerType = CustomerType[0];
            SelectCustomer.CustomerCode = null;
            SelectCustomer.CustomerType = null;
            SelectCustomer.CustormerOther = null;
            SelectCustomer.MemberType = null;
            // Plan index 0 of the default seven-entry list, until a customer or standard branch
            // rebuilds the list.
            SelectHousePlan = HousePlanObc[0];
            //会员并且当前选中为散客，则加载会员类型房价，入住标准
            if (!string.IsNullOrWhiteSpace(_maxmodel._member_acc_no))
            {
                // Members are found by account number. Only the first match is used.
                ObservableCollection<MemberClient> memberList = UserConnect.QueryUMember(
                    new TUMember { _acc_no = _maxmodel._member_acc_no });


                //获取会员类型列表
                var types = UserConnect.SearchUMemberType(new TUMemberType());
                if (memberList.Any())
                {
                    //获取会员类型列表中当前会员已选择的类型
                    List<TUMemberType> mt = types.Where(x => x._type_code == memberList[0]._member_type).ToList();
                    string memberBy = string.Empty;
                    if (mt.Any())
                    {
                        // Builds the suffix of the display name. For a member named "A" with type
                        // name "Gold" and card "001", CustormerName becomes "A/(Gold001)". Without
                        // a type match it becomes "A/(001)".
                        memberBy = "(" + mt[0]._type_name + memberList[0]._card_no + ")";
                    }
                    else
                    {
                        memberBy = "(" + memberList[0]._card_no + ")";
                    }

                    CheckInCustomer member = new CheckInCustomer
                    {
                        CustomerType = "1",
                        MemberType = memberList[0]._member_type,
                        CustomerCode = memberList[0]._acc_no,
                        CustormerName = memberList[0]._name + "/" + memberBy,
                        CustormerOther = memberList[0]._card_no
                    };
                    SelectCustomer = member;
                    // Index 1 holds CustType "1", which matches the CustomerType set on the member
                    // above.
                    SelectCustomerType = CustomerType[1];
                    // Members get only their own plan and FJFASGFJ.
                    HousePlanObc.Clear();
                    HousePlanObc.Add(Constants.FJFAHY);
                    HousePlanObc.Add(Constants.FJFASGFJ);
                    SelectHousePlan = HousePlanObc[0];
                }
            }

            //协议单位并且当前选中为散客，则加载协议单位价格和标准
            if (!string.IsNullOrEmpty(_maxmodel._unit_acc_no))
            {
                // Runs after the member block, so if both account fields are set, the unit
                // replaces the member as SelectCustomer.
                var users = UserConnect.SearchUProtocolUnit(
                    new TUProtocolUnit() { _archives_no = _maxmodel._unit_acc_no });
                if (users.Any())
                {
                    CheckInCustomer member = new CheckInCustomer
                    {
                        CustomerType = "2",
                        CustomerCode = users[0]._archives_no,
                        CustormerName = users[0]._name,
                        StandardCode = users[0]._standard
                    };
                    SelectCustomer = member;
                    // Index 2 holds CustType "2".
                    SelectCustomerType = CustomerType[2];

                    HousePlanObc.Clear();
                    HousePlanObc.Add(Constants.FJFADW);
                    HousePlanObc.Add(Constants.FJFASGFJ);
                    SelectHousePlan = HousePlanObc[0];
                }
            }

            //中介
            if (!string.IsNullOrEmpty(_maxmodel._medi_code))
            {
                // Checked last, so an intermediary replaces any member or unit found above.
                var medis = UserConnect.SearchUMedi(new TUMedi() { _medi_code = _maxmodel._medi_code });
                if (medis.Any())
                {
                    CheckInCustomer member = new CheckInCustomer
                    {
                        CustomerType = "3",
                        CustomerCode = medis[0]._medi_code,
                        CustormerName = medis[0]._medi_name,
                        StandardCode = medis[0]._standard
                    };
                    SelectCustomer = member;
                    SelectCustomerType = CustomerType[3];

                    HousePlanObc.Clear();
                    HousePlanObc.Add(Constants.FJFAZJ);
                    HousePlanObc.Add(Constants.FJFASGFJ);
                    SelectHousePlan = HousePlanObc[0];
                }
            }

            // For hand-price values "1" and "0", no activity applies. "1" picks plan index 1
            // (FJFASGFJ) and "0" picks index 0, and the activity list gets only the placeholder.
            if (_maxmodel._is_handprice == "1" || _maxmodel._is_handprice == "0")
            {
                SelectHousePlan = _maxmodel._is_handprice == "1" ? HousePlanObc[1] : HousePlanObc[0];
                EventRoomPriceTypeList.Clear();
                // Placeholder entry with pattern id 5. ChangeEventPrice treats 5 as the default
                // case, which sets the plain plan and the standard price.
                EventRoomPriceTypeList.Add(new EventRoomPriceType() { Event_pattern_id = 5, Event_name = "无" });
                SelectActivitytype = EventRoomPriceTypeList[0];
            }
            else if (_maxmodel._is_handprice == "2")
            {
                // Value "2" marks activity pricing. The list becomes FJFAHDFJ plus FJFASGFJ, and
                // the activity stored on the room is loaded.
                HousePlanObc.Clear();
                HousePlanObc.Add(Constants.FJFAHDFJ);
                HousePlanObc.Add(Constants.FJFASGFJ);
                SelectHousePlan = HousePlanObc[0];

                // The room type is needed to build each EventRoomPriceType. The first room
                // matching the room code is used.
                var roomItem = RoomConnect.SearchRRooms(new TRRoom { _room_code = _maxmodel._room_code }).ToList().FirstOrDefault();
                PageUtil pageinfo = new PageUtil { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize };
                // This local shadows the EventList field, which stays unchanged. Only
                // EventRoomPriceTypeList receives the results.
                List<THEventMain> EventList = HotelConnect.SearchTHEventMainByRoomPricePage(
                    new THEventMain { _event_code = _maxmodel.activity_code }, ref pageinfo).ToList();
                EventList.ForEach(x => EventRoomPriceTypeList.Add(new EventRoomPriceType(x, roomItem._room_type_code)));
                // The first activity is selected, or null when none matched. The getter then
                // returns a new empty instance.
                SelectActivitytype = EventRoomPriceTypeList.FirstOrDefault();
            }
            // Starts with the price stored on the room state. Init does not recompute it.
            Price = _maxmodel._price;

            string standardCode = null;
            // The standard code comes from the stored order, not from the room state. It stays
            // null when no order matches.
            var orderInfo = UserConnect.SearchUOrder(new Model.UserService.TUOrder { _order_no = _maxmodel._order_no });
            if (orderInfo.Count > 0)
            {
                standardCode = orderInfo.FirstOrDefault()._standard;
            }

            // _standard_type "1" to "4" selects which table holds the current standard. Each
            // branch copies the first match into SelectCheckInStandard and leaves it unchanged
            // when nothing matches.
            if (_maxmodel._standard_type == "1")
            {
                ////根据房态的房价方案得出当前现有的标准
                NormalStandard = true;

                ObservableCollection<THStandard> hStandards = HotelConnect.SearchHStandard(new THStandard
                {
                    _standard_code = standardCode
                });
                if (hStandards.Count > 0)
                {
                    SelectCheckInStandard.StandardCode = hStandards.First()._standard_code;
                    SelectCheckInStandard.StandardName = hStandards.First()._standard_name;
                    SelectCheckInStandard.OutTime = hStandards.First()._out_time;
                }
                // Normal standards keep the current list and select index 0. That is the customer
                // plan, the activity plan, or the first default entry.
                SelectHousePlan = HousePlanObc[0];
            }
            else
            if (_maxmodel._standard_type == "2")
            {
                ////根据房态的房价方案得出当前现有的标准
                HourStandard = true;
                // Hour standards come from the hour-room table, filtered by _limit_logo "1" and
                // the order's standard code. They carry a time length rather than an out time.
                var hHourStandards = RoomConnect.SearchRHourRoom(new TRHourRoom { _limit_logo = "1", _z_code = standardCode });
                if (hHourStandards.Count > 0)
                {
                    SelectCheckInStandard.StandardCode = hHourStandards.First()._z_code;
                    SelectCheckInStandard.StandardName = hHourStandards.First()._z_name;
                    SelectCheckInStandard.TimeLength = hHourStandards.First()._time_length;
                }

                // Types 2, 3 and 4 each replace the plan list with their own plan plus FJFASGFJ.
                // This discards any customer or activity list built above.
                HousePlanObc.Clear();
                HousePlanObc.Add(Constants.FJFAZD);
                HousePlanObc.Add(Constants.FJFASGFJ);
                SelectHousePlan = HousePlanObc[0];
            }
            else
            if (_maxmodel._standard_type == "3")
            {
                ////根据房态的房价方案得出当前现有的标准
                PreferentialStandard = true;
                var rSpecialRoom = RoomConnect.SearchRSpecialRoom(new TRSpecialRoom { _limit_logo = "1", _plan_code = standardCode });
                if (rSpecialRoom.Count > 0)
                {
                    SelectCheckInStandard.StandardCode = rSpecialRoom.First()._plan_code;
                    SelectCheckInStandard.StandardName = rSpecialRoom.First()._planname;
                    SelectCheckInStandard.OutTime = rSpecialRoom.First()._out_time;
                }

                HousePlanObc.Clear();
                HousePlanObc.Add(Constants.FJFATS);
                HousePlanObc.Add(Constants.FJFASGFJ);
                SelectHousePlan = HousePlanObc[0];
            }
            else
            if (_maxmodel._standard_type == "4")
            {
                // Free standards use the same THStandard lookup as type "1".
                FreeStandard = true;
                var freeStandard = HotelConnect.SearchHStandard(new THStandard { _standard_code = standardCode });
                if (freeStandard.Count > 0)
                {
                    SelectCheckInStandard.StandardCode = freeStandard.First()._standard_code;
                    SelectCheckInStandard.StandardName = freeStandard.First()._standard_name;
                    SelectCheckInStandard.OutTime = freeStandard.First()._out_time;
                }
                HousePlanObc.Clear();
                HousePlanObc.Add(Constants.FJFAMF);
                HousePlanObc.Add(Constants.FJFASGFJ);
                SelectHousePlan = HousePlanObc[0];
            }

            // The standard branches reset the selection to index 0, so a hand price of "1" is
            // applied again here to select FJFASGFJ.
            if (_maxmodel._is_handprice == "1")
            {
                SelectHousePlan = HousePlanObc[1];
            }
            // Attaches the blank-name handler to the customer object current at the end of Init.
            SelectCustomer.PropertyChanged += SelectCustomer_PropertyChanged;

        }

        /// <summary>
        /// Loads the activities that apply today to this room type, market type, customer and
        /// standard type. It fills both EventList and EventRoomPriceTypeList, and sets roomTypeCode
        /// as a side effect.
        /// </summary>
        private void GetEventList(RoomMaxStateModel model)
        {
            EventRoomPriceTypeList.Clear();
            // The date range covers today only: start at today's midnight, end at one second
            // before tomorrow's midnight (23:59:59 today). The type is "2" and only enabled events
            // are included.
            THEventMain eventmodel = new THEventMain()
            {
                _id = 00 - 04,
                _start_date = DateTime.Now.Date,
                _end_date = DateTime.Now.AddDays(1).Date.AddSeconds(-1),
                _event_type = "2",
                _is_enable = 1
            };

            // The room's type code is read from the first matching room. Both the query and
            // roomTypeCode depend on it.
            var roomItem = RoomConnect.SearchRRooms(new TRRoom
            {
                _room_code = model._room_code
            }).ToList().FirstOrDefault();
            roomTypeCode = roomItem._room_type_code;
            // guestCode and targetType come from the last ChangedCust call or the change handler.
            // The standard type text is converted with Convert.ToInt16, so null gives 0 and
            // non-numeric text throws.
            var searchTHEventMainByRoomType = new THEventMainByRoomType()
            {
                _market_type = model._market_type,
                _archives_no = guestCode,
                _target_type = targetType,
                _room_type_code = roomItem._room_type_code,
                _standard_type = Convert.ToInt16(model._standard_type),
                _thEventMain = eventmodel
            };
            // Replaces the field list that ChangedCust and the handler later hand to
            // commEventMain.
            EventList = HotelConnect.SearchTHEventMainList(searchTHEventMainByRoomType).ToList();

            if (EventList.Any())
            {
                EventList.ForEach(x => EventRoomPriceTypeList.Add(new EventRoomPriceType(x, roomItem._room_type_code)));
            }
        }

        /// <summary>
        /// Applies a newly chosen customer. It sets the market type, customer codes and target type
        /// by CustomerType, rebuilds the plan list, and reloads the standard when NormalStandard is
        /// set. Unless the price is set by hand, an applicable activity then replaces the price.
        /// </summary>
        public void ChangedCust()
        {
            RoomMaxStateModel roomModel = this.roomMaxModel;
            // Subscribes the handler to the customer object current at this call. This is needed
            // when SelectCustomer was replaced since Init.
            SelectCustomer.PropertyChanged += SelectCustomer_PropertyChanged;

            // "1" is a member, "2" a unit, "3" an intermediary. Any other value, including null or
            // empty, falls to walk-in handling.
            switch (SelectCustomer.CustomerType)
            {
                case "1":
                    roomModel._market_type = "会员";
                    roomModel._member_acc_no = SelectCustomer.CustomerCode;
                    guestCode = SelectCustomer.CustomerCode;
                    customCode = SelectCustomer.MemberType;
                    // The member branch passes the member type as customCode, while the unit and
                    // intermediary branches pass their archive number.
                    targetType = 4;
                    SelectCustomerType = CustomerType[1];
                    HousePlanObc.Clear();
                    HousePlanObc.Add(Constants.FJFAHY);
                    HousePlanObc.Add(Constants.FJFASGFJ);
                    SelectHousePlan = HousePlanObc[0];

                    // A hand price of "1" keeps FJFASGFJ selected. Otherwise the customer's own
                    // plan at index 0 is selected.
                    if (roomMaxModel._is_handprice == "1")
                    {
                        SelectHousePlan = HousePlanObc[1];
                    }
                    else
                    {
                        SelectHousePlan = HousePlanObc[0];
                    }
                    // Standards and prices are reloaded only for normal standards. Hour, special
                    // and free standards keep the values Init loaded.
                    if (NormalStandard)
                    {
                        GetMemberStandard();
                    }
                    break;
                case "2":
                    roomModel._market_type = "单位";
                    guestCode = SelectCustomer.CustomerCode;
                    customCode = guestCode;
                    targetType = 5;
                    SelectCustomerType = CustomerType[2];
                    HousePlanObc.Clear();
                    HousePlanObc.Add(Constants.FJFADW);
                    HousePlanObc.Add(Constants.FJFASGFJ);
                    SelectHousePlan = HousePlanObc[0];

                    if (roomMaxModel._is_handprice == "1")
                    {
                        SelectHousePlan = HousePlanObc[1];
                    }
                    else
                    {
                        SelectHousePlan = HousePlanObc[0];
                    }
                    if (NormalStandard)
                    {
                        GetUnitStandard();
                    }
                    break;
                case "3":
                    roomModel._market_type = "中介";
                    guestCode = SelectCustomer.CustomerCode;
                    customCode = guestCode;
                    targetType = 6;
                    SelectCustomerType = CustomerType[3];
                    HousePlanObc.Clear();
                    HousePlanObc.Add(Constants.FJFAZJ);
                    HousePlanObc.Add(Constants.FJFASGFJ);
                    SelectHousePlan = HousePlanObc[0];

                    if (roomMaxModel._is_handprice == "1")
                    {
                        SelectHousePlan = HousePlanObc[1];
                    }
                    else
                    {
                        SelectHousePlan = HousePlanObc[0];
                    }
                    if (NormalStandard)
                    {
                        GetMediStandard();
                    }
                    break;
                // Walk-in leaves guestCode and customCode as the previous customer set them. Only
                // targetType and the market type change.
                default:
                    targetType = 8;
                    roomModel._market_type = "散客";
                    HousePlanObc.Clear();
                    HousePlanObc.Add(Constants.FJFASK);
                    HousePlanObc.Add(Constants.FJFASGFJ);
                    SelectHousePlan = HousePlanObc[0];

                    if (roomMaxModel._is_handprice == "1")
                    {
                        SelectHousePlan = HousePlanObc[1];
                    }
                    else
                    {
                        SelectHousePlan = HousePlanObc[0];
                    }

                    if (NormalStandard)
                    {
                        GetSkStandard();
                    }
                    break;
            }

            // When the price is set by hand, activities are not looked up and the list built in
            // the switch stays.
            if (roomMaxModel._is_handprice != "1")
            {
                GetEventList(roomModel);
                if (EventRoomPriceTypeList.Count > 0)
                {
                    SelectActivitytype = EventRoomPriceTypeList[0];
                    commEventMain.EVENT_MAIN_LIST = EventList;
                    // The price is computed from the first activity, with the room type from
                    // GetEventList, the standard type, the customer code, the selected standard
                    // and the current user's hotel code.
                    roomPrice = commEventMain.GetRoomPrice(roomTypeCode, Convert.ToInt32(roomModel._standard_type),
                            SelectCustomer.CustomerType, customCode, SelectCheckInStandard.StandardCode, SelectActivitytype.Event_code,
                            User.GetUser()._hotel_code);

                    Price = roomPrice.RoomPrice;
                    // A matching activity switches the plan list to FJFAHDFJ, replacing the
                    // customer plan chosen in the switch.
                    HousePlanObc.Clear();
                    HousePlanObc.Add(Constants.FJFAHDFJ);
                    HousePlanObc.Add(Constants.FJFASGFJ);
                    SelectHousePlan = HousePlanObc[0];
                    // Returns early so the placeholder below is not added after real activities.
                    return;
                }
                // No activity applied, so a placeholder with pattern id 5 is added to the emptied
                // list and selected.
                EventRoomPriceTypeList.Add(new EventRoomPriceType() { Event_pattern_id = 5, Event_name = "无" });
                SelectActivitytype = EventRoomPriceTypeList[0];
            }
        }
        /// <summary>
        /// Recomputes Price from the walk-in standard price and the selected activity's pattern.
        /// Patterns 1 to 4 select plan index 2, which needs a list of at least three entries; only
        /// the initial seven-entry list has that many.
        /// </summary>
        private void ChangeEventPrice()
        {
            // Uses roomTypeCode, so GetEventList must have run first to set it.
            StandardPrice = GetSkRoomPrice(roomTypeCode);
            if (SelectActivitytype != null)
            {
                var id = SelectActivitytype.Event_pattern_id;
                switch (id)
                {
                    case 1:
                        // Pattern 1 uses the activity's value as the price.
                        SelectHousePlan = HousePlanObc[2];
                        Price = SelectActivitytype.RoomPriceValue;
                        break;
                    case 2:
                        SelectHousePlan = HousePlanObc[2];
                        // Pattern 2 multiplies. For a standard price of 200 and a value of 0.8,
                        // the price is 160. Patterns 3 and 4 add or subtract, so a value of 20
                        // gives 220 or 180.
                        Price = StandardPrice * SelectActivitytype.RoomPriceValue;
                        break;
                    case 3:
                        SelectHousePlan = HousePlanObc[2];
                        Price = StandardPrice + SelectActivitytype.RoomPriceValue;
                        break;
                    case 4:
                        SelectHousePlan = HousePlanObc[2];
                        Price = StandardPrice - SelectActivitytype.RoomPriceValue;
                        break;
                    // Any other pattern, including the placeholder's 5, selects plan index 0 and
                    // keeps the standard price.
                    default:
                        SelectHousePlan = HousePlanObc[0];
                        Price = StandardPrice;
                        break;
                }
            }
        }
        /// <summary>
        /// Returns the walk-in price for a room type. It takes the room-price row of the member
        /// type whose _system_default is "0", falls back to the room type's individual price, and
        /// returns 0 when that member type is missing.
        /// </summary>
        private decimal? GetSkRoomPrice(string roomTypeCode)
        {
            decimal? price = 0;
            TUMemberType memberModel = UserConnect.SearchUMemberType(new TUMemberType() { _system_default = "0" }).FirstOrDefault();
            if (memberModel != null)
            {
                TURoomPrice roomPrice = UserConnect.QueryURoomPrice(
                    new TURoomPrice() { _type_code = memberModel._type_code, _roomtype_code = roomTypeCode }).FirstOrDefault();
                if (roomPrice != null)
                {
                    // The first matching price row wins. Its discount price may itself be null.
                    price = roomPrice._discount_price;
                }
                else
                {
                    TRRoomType types = RoomConnect.SearchRRoomType(
                        new TRRoomType() { _room_type_code = roomTypeCode }).FirstOrDefault();
                    if (types != null)
                    {
                        price = types._individual_price;
                    }
                }
            }
            return price;
        }

        /// <summary>
        /// Reacts only when CustormerName becomes blank, and treats that as a switch back to a
        /// walk-in customer. Other property changes are ignored.
        /// </summary>
        void SelectCustomer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CustormerName" && string.IsNullOrWhiteSpace(SelectCustomer.CustormerName))
            {
                // Index 0 holds CustType "4".
                SelectCustomerType = CustomerType[0];

                // The market type is set before GetEventList runs, so the activity query is made
                // for walk-ins.
                RoomMaxStateModel roomModel = this.roomMaxModel;
                targetType = 8;
                roomModel._market_type = "散客";
                // Because targetType is 8 and guestCode keeps the last customer's code, the query
                // uses those values.
                GetEventList(roomMaxModel);
                if (EventRoomPriceTypeList.Count > 0)
                {
                    SelectActivitytype = EventRoomPriceTypeList[0];
                    commEventMain.EVENT_MAIN_LIST = EventList;
                    roomPrice = commEventMain.GetRoomPrice(roomTypeCode, Convert.ToInt32(roomModel._standard_type),
                        SelectCustomer.CustomerType, customCode, SelectCheckInStandard.StandardCode, SelectActivitytype.Event_code,
                        User.GetUser()._hotel_code);

                    Price = roomPrice.RoomPrice;
                    // When a promotion applies, the plan list is switched to FJFAHDFJ, respecting
                    // the hand-price flag.
                    HousePlanObc.Clear();
                    HousePlanObc.Add(Constants.FJFAHDFJ);
                    HousePlanObc.Add(Constants.FJFASGFJ);
                    SelectHousePlan = roomMaxModel._is_handprice == "1" ? HousePlanObc[1] : HousePlanObc[0];
                }
                else
                {
                    EventRoomPriceTypeList.Add(new EventRoomPriceType() { Event_pattern_id = 5, Event_name = "无" });
                    SelectActivitytype = EventRoomPriceTypeList[0];
                }

                // For normal standards, GetSkStandard reloads the walk-in standard and price. It
                // may overwrite the activity price set above unless the price is set by hand.
                if (NormalStandard)
                {
                    GetSkStandard();
                }

                // An empty Event_code means the placeholder or an activity without a code is
                // selected. The plan list then returns to FJFASK plus FJFASGFJ.
                if (string.IsNullOrWhiteSpace(SelectActivitytype.Event_code))
                {
                    HousePlanObc.Clear();
                    HousePlanObc.Add(Constants.FJFASK);
                    HousePlanObc.Add(Constants.FJFASGFJ);
                    if (roomMaxModel._is_handprice == "1")
                    {
                        SelectHousePlan = HousePlanObc[1];
                    }
                    else
                    {
                        SelectHousePlan = HousePlanObc[0];
                    }
                }
                else
                {
                    // With a real activity, the price set on the room state is used, replacing the
                    // values computed above.
                    Price = roomMaxModel._price;
                }

                // Clears the remaining customer fields. This handler acts only on CustormerName
                // changes, so these assignments do not re-enter this branch.
                SelectCustomer.CustomerCode = String.Empty;
                SelectCustomer.CustomerType = String.Empty;
                SelectCustomer.CustormerOther = String.Empty;
                SelectCustomer.MemberType = String.Empty;
            }
        }
        /// <summary>
        /// Loads the walk-in standards and price. The first standard's out time on the order's
        /// check-out date becomes the new due check-out time, and 12:00 is the fallback when no
        /// member type or standard is found. Unless the price is set by hand, the price comes from
        /// the walk-in member type's price row or from the room type's individual price.
        /// </summary>
        private void GetSkStandard()
        {
            string date = null;
            // Throws when orderCheckOutTime has no value, so Init must have set it.
            date = orderCheckOutTime.Value.ToShortDateString();

            string sTime = " 12:00";
            // The member type whose _system_default is "0" supplies both the check-in standard and
            // the price type for walk-ins.
            var memberTypes = UserConnect.SearchUMemberType(new TUMemberType() { _system_default = "0" });
            if (memberTypes.Count > 0)
            {
                CheckInStandardObc.Clear();
                var standards = HotelConnect.SearchHStandard(new THStandard()
                {
                    _standard_code = memberTypes[0]._checkin_standard
                });
                foreach (var standard in standards)
                {
                    CheckInStandard inStandard = new CheckInStandard
                    {
                        StandardCode = standard._standard_code,
                        StandardName = standard._standard_name,
                        OutTime = standard._out_time
                    };
                    CheckInStandardObc.Add(inStandard);
                }

                if (CheckInStandardObc.Count > 0)
                {
                    SelectCheckInStandard = CheckInStandardObc[0];
                    // The out time is read from the query result, which holds the same first
                    // element as CheckInStandardObc[0].
                    var time = standards[0]._out_time;
                    if (time != null)
                    {
                        string ctime = ((DateTime)time).ToShortTimeString();
                        // An out time of 14:00 gives the order's check-out date at 14:00. With no
                        // out time, the current clock time is used on that date.
                        newDueCheckOutTime = DateTime.Parse(date + " " + ctime);
                    }
                    else
                    {
                        newDueCheckOutTime = DateTime.Parse(date + " " + DateTime.Now.ToString("HH:mm"));
                    }
                }
                else
                {
                    // The short date string followed by " 12:00" is parsed.
                    newDueCheckOutTime = DateTime.Parse(date + sTime);
                }
            }
            else
            {
                newDueCheckOutTime = DateTime.Parse(date + sTime);
            }

            // A hand price of "1" keeps the price unchanged.
            if (roomMaxModel._is_handprice != "1")
            {
                var rooms = RoomConnect.SearchRRoom(new TRRoom() { _room_code = this.roomCode });
                if (rooms.Any())
                {
                    // Without a walk-in member type, the price lookup is skipped, and the room
                    // type's individual price is used.
                    var roomPrices = memberTypes.Count > 0 ? UserConnect.QueryURoomPrice(new TURoomPrice() { _type_code = memberTypes[0]._type_code,  _roomtype_code = rooms[0]._room_type_code }) : null;
                    if (roomPrices != null && roomPrices.Any())
                    {
                        Price = roomPrices[0]._discount_price;
                    }
                    else
                    {
                        var roomTypes = RoomConnect.SearchRRoomType(
                            new TRRoomType() { _room_type_code = rooms[0]._room_type_code });
                        if (roomTypes.Any())
                        {
                            Price = roomTypes[0]._individual_price;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the standards and price for the member type in SelectCustomer.MemberType. It works
        /// like GetSkStandard, but the fallback price is the room type's member price, and nothing
        /// changes when the member type is not found.
        /// </summary>
        private void GetMemberStandard()
        {
            string date = null;
            date = orderCheckOutTime.Value.ToShortDateString();

            var memberTypes = UserConnect.SearchUMemberType(new TUMemberType() {_type_code = SelectCustomer.MemberType});
            if (memberTypes.Count > 0)
            {
                // Replaced with an empty standard first, so an empty result leaves no code, and
                // Confirm then refuses to save.
                SelectCheckInStandard = new CheckInStandard();
                var standards = new ObservableCollection<THStandard>();
                // Without a check-in standard code, the query is skipped and the empty collection
                // is used.
                if (!string.IsNullOrEmpty(memberTypes[0]._checkin_standard))
                {
                    standards = HotelConnect.SearchHStandard(new THStandard()
                    {
                        _standard_code = memberTypes[0]._checkin_standard
                    });
                }

                CheckInStandardObc.Clear();
                foreach (var standard in standards)
                {
                    CheckInStandard inStandard = new CheckInStandard
                    {
                        StandardCode = standard._standard_code,
                        StandardName = standard._standard_name,
                        OutTime = standard._out_time
                    };
                    CheckInStandardObc.Add(inStandard);
                }

                if (CheckInStandardObc.Any())
                {
                    SelectCheckInStandard = CheckInStandardObc[0];
                    var time = CheckInStandardObc[0].OutTime;
                    if (time != null)
                    {
                        // Formats the out time as a 24-hour "HH:mm" time, so 14:30 stays 14:30
                        // whatever the culture.
                        string ctime = ((DateTime)time).ToString("HH:mm");
                        newDueCheckOutTime = DateTime.Parse(date + " " + ctime);
                    }
                    else
                    {
                        newDueCheckOutTime = DateTime.Parse(date + " " + DateTime.Now.ToString("HH:mm"));
                    }
                }
                else
                {
                    // No standard found, so the due check-out defaults to 12:00 on the order's
                    // check-out date.
                    newDueCheckOutTime = DateTime.Parse(date + " 12:00");
                }

                // The member price row is matched by member type and room type. Without one, the
                // room type's member price is used.
                if (roomMaxModel._is_handprice != "1")
                {
                    var rooms = RoomConnect.SearchRRoom(new TRRoom() { _room_code = this.roomCode });
                    if (rooms.Any())
                    {
                        var roomPrices = UserConnect.QueryURoomPrice(new TURoomPrice() { _type_code = SelectCustomer.MemberType, _roomtype_code = rooms[0]._room_type_code });
                        if (roomPrices.Any())
                        {
                            Price = roomPrices[0]._discount_price;
                        }
                        else
                        {
                            var roomTypes = RoomConnect.SearchRRoomType(
                                new TRRoomType() { _room_type_code = rooms[0]._room_type_code });
                            if (roomTypes.Any())
                            {
                                Price = roomTypes[0]._members_price;
                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Loads the price and standards for a protocol unit. Unless the price is set by hand, the
        /// price is taken from the unit's protocol price for the room type, or else from the room
        /// type's agreement price. The standard comes from SelectCustomer.StandardCode, which Init
        /// takes from the unit record.
        /// </summary>
        private void GetUnitStandard()
        {
            var rooms = RoomConnect.SearchRRoom(new TRRoom() { _room_code = this.roomCode });
            if (rooms.Any())
            {
                // The hand-price check guards only the price. The standards below are reloaded
                // either way.
                if (roomMaxModel._is_handprice != "1")
                {
                    var protocolPrices = UserConnect.SearchUProtocolPrice(new TUProtocolPrice()
                    {
                        _archives_no = SelectCustomer.CustomerCode,
                        _room_type_code = rooms[0]._room_type_code
                    });
                    if (protocolPrices.Any())
                    {
                        Price = protocolPrices[0]._price;
                    }
                    else
                    {
                        var roomTypes = RoomConnect.SearchRRoomType(new TRRoomType()
                        {
                            _room_type_code = rooms[0]._room_type_code
                        });
                        if (roomTypes.Any())
                        {
                            Price = roomTypes[0]._agreement_price;
                        }
                    }
                }


                // Nothing here runs when the room is not found, so the previous standard then
                // stays selected.
                SelectCheckInStandard = new CheckInStandard();
                var standards = new ObservableCollection<THStandard>();
                if (!string.IsNullOrEmpty(SelectCustomer.StandardCode))
                {
                    standards = HotelConnect.SearchHStandard(new THStandard()
                    {
                        _standard_code = SelectCustomer.StandardCode
                    });
                }

                CheckInStandardObc.Clear();
                foreach (var standard in standards)
                {
                    CheckInStandard inStandard = new CheckInStandard
                    {
                        StandardCode = standard._standard_code,
                        StandardName = standard._standard_name,
                        OutTime = standard._out_time
                    };
                    CheckInStandardObc.Add(inStandard);
                }

                // Unlike the member and walk-in helpers, there is no 12:00 fallback. With no
                // standard, newDueCheckOutTime keeps its previous value.
                if (CheckInStandardObc.Count >= 1)
                {
                    SelectCheckInStandard = CheckInStandardObc[0];
                    var date = orderCheckOutTime;
                    string dates = ((DateTime)date).ToShortDateString();
                    var time = CheckInStandardObc[0].OutTime;
                    if (time != null)
                    {
                        string ctime = ((DateTime)time).ToString("HH:mm");
                        newDueCheckOutTime = DateTime.Parse(dates + " " + ctime);
                        // Returns so the clock-time fallback below does not overwrite the
                        // standard's out time.
                        return;
                    }
                    newDueCheckOutTime = DateTime.Parse(dates + " " + DateTime.Now.ToString("HH:mm"));
                }
            }
        }

        /// <summary>
        /// Loads the price and standards for an intermediary. The price comes from the rake-back
        /// table by intermediary code and room type, or else from the room type's mediation price.
        /// The standards follow the same steps as GetUnitStandard, but run even when the room is
        /// not found.
        /// </summary>
        private void GetMediStandard()
        {
            if (roomMaxModel._is_handprice != "1")
            {
                var rooms = RoomConnect.SearchRRoom(new TRRoom() { _room_code = this.roomCode });
                if (rooms.Any())
                {
                    // The first rake-back row's room price is used.
                    var mediRackBacks = UserConnect.SearchUMedRakeBack(new TUMedRakeBack() { _medi_code = SelectCustomer.CustomerCode, _room_type_code = rooms[0]._room_type_code });
                    if (mediRackBacks.Any())
                    {
                        Price = mediRackBacks[0]._room_price;
                    }
                    else
                    {
                        var roomTypes = RoomConnect.SearchRRoomType(new TRRoomType() { _room_type_code = rooms[0]._room_type_code });
                        if (roomTypes.Any())
                        {
                            Price = roomTypes[0]._mediation_price;
                        }
                    }

                }
            }

            // Reset before the lookup, so an intermediary without a standard code leaves an empty
            // selection.
            SelectCheckInStandard = new CheckInStandard();
            var standards = new ObservableCollection<THStandard>();
            if (!string.IsNullOrEmpty(SelectCustomer.StandardCode))
            {
                standards = HotelConnect.SearchHStandard(new THStandard() { _standard_code = SelectCustomer.StandardCode });
            }

            CheckInStandardObc.Clear();
            foreach (var standard in standards)
            {
                CheckInStandard inStandard = new CheckInStandard
                {
                    StandardCode = standard._standard_code,
                    StandardName = standard._standard_name,
                    OutTime = standard._out_time
                };
                CheckInStandardObc.Add(inStandard);
            }

            // Like the unit helper, with no standard found, the due check-out time is left as it
            // was.
            if (CheckInStandardObc.Count >= 1)
            {
                SelectCheckInStandard = CheckInStandardObc[0];
                var date = orderCheckOutTime;
                string dates = ((DateTime)date).ToShortDateString();
                var time = CheckInStandardObc[0].OutTime;
                if (time != null)
                {
                    string ctime = ((DateTime)time).ToString("HH:mm");
                    newDueCheckOutTime = DateTime.Parse(dates + " " + ctime);
                    return;
                }
                newDueCheckOutTime = DateTime.Parse(dates + " " + DateTime.Now.ToString("HH:mm"));
            }
        }

        /// <summary>
        /// Saves the edited order properties. It reloads the stored order, builds an auto-charging
        /// order copy, applies the standard, price, customer and plan, and recomputes the due
        /// check-out when the standard changed. After a successful save it refreshes the room and
        /// writes the check-in log and the anomaly record. A missing standard or a failed save
        /// shows a message and stops.
        /// </summary>
        public void Confirm()
        {
            bool result = false;
            // Starts as "1". Each set flag overwrites it in turn, so Preferential wins over Hour
            // and Hour over Normal. FreeStandard has no mapping and leaves the value as it was.
            string standardType = "1";
            if (NormalStandard)
            {
                standardType = "1";
            }
            if (HourStandard)
            {
                standardType = "2";
            }
            if (PreferentialStandard)
            {
                standardType = "3";
            }
            //确认更改房态订单的属性
            var spOrderSearch = new Model.UserService.TUOrder { _order_no = roomMaxModel._order_no };
            // Nothing happens when no stored order matches the room's order number.
            var tUOrders = UserConnect.SearchUOrder(spOrderSearch);

            if (tUOrders.Count > 0)
            {
                // Every field is copied from the first stored order, so only the fields changed
                // below differ from it.
                Model.AutoChargingService.TUOrder order = new Model.AutoChargingService.TUOrder
                {
                    _id = tUOrders.First()._id,
                    _order_no = tUOrders.First()._order_no,
                    _hotelcode = tUOrders.First()._hotelcode,
                    _name = tUOrders.First()._name,
                    _spell = tUOrders.First()._spell,
                    _cred_type_code = tUOrders.First()._cred_type_code,
                    _cred_no = tUOrders.First()._cred_no,
                    _email = tUOrders.First()._email,
                    _room_no = tUOrders.First()._room_no,
                    _room_type_code = tUOrders.First()._room_type_code,
                    _standard_type = tUOrders.First()._standard_type,
                    _standard = tUOrders.First()._standard,
                    _is_handprice = tUOrders.First()._is_handprice,
                    _price = tUOrders.First()._price,
                    _market_type = tUOrders.First()._market_type,
                    _channel = tUOrders.First()._channel,
                    _check_in_time = tUOrders.First()._check_in_time,
                    _due_check_out_time = tUOrders.First()._due_check_out_time,
                    _days = tUOrders.First()._days,
                    _secrecy = tUOrders.First()._secrecy,
                    _address = tUOrders.First()._address,
                    _others = tUOrders.First()._others,
                    _call_level = tUOrders.First()._call_level,
                    _account_to = tUOrders.First()._account_to,
                    _free_talk = tUOrders.First()._free_talk,
                    _create_time = tUOrders.First()._create_time,
                    _member_acc_no = tUOrders.First()._member_acc_no,
                    _unit_acc_no = tUOrders.First()._unit_acc_no,
                    _in_class_no = tUOrders.First()._in_class_no,
                    _in_creater = tUOrders.First()._in_creater,
                    _salesman = tUOrders.First()._salesman,
                    _invoice_no = tUOrders.First()._invoice_no,
                    _park_no = tUOrders.First()._park_no,
                    _need_breakfast = tUOrders.First()._need_breakfast,
                    _breakfast = tUOrders.First()._breakfast,
                    _remark = tUOrders.First()._remark,
                    _activity_code = tUOrders.First()._activity_code,
                    _guarantee_no = tUOrders.First()._guarantee_no,
                    _archives_no = tUOrders.First()._archives_no,
                    _medi_code = tUOrders.First()._medi_code,
                    _room_manage_state = tUOrders.First()._room_manage_state,
                    _room_manage_remark = tUOrders.First()._room_manage_remark,
                    _room_code = tUOrders.First()._room_code
                };
                // Standard, price and due check-out are replaced only when the stored standard
                // type is 1. Orders of other types keep their stored values.
                if (order._standard_type == 1)
                {
                    order._standard = SelectCheckInStandard.StandardCode;
                    order._is_handprice = 0;
                    order._price = Price;

                    // Keeps the stored due check-out time when no helper has computed a new one.
                    order._due_check_out_time = newDueCheckOutTime != null
                        ? (DateTime) newDueCheckOutTime
                        : order._due_check_out_time;
                }

                // The chosen customer's code goes into the field for its type, and the other two
                // account fields are cleared. A walk-in clears all three.
                switch (SelectCustomer.CustomerType)
                {
                    case "1":
                        order._market_type = "会员";
                        order._member_acc_no = SelectCustomer.CustomerCode;
                        order._unit_acc_no = "";
                        order._medi_code = "";
                        break;
                    case "2":
                        order._market_type = "单位";
                        order._unit_acc_no = SelectCustomer.CustomerCode;
                        order._member_acc_no = "";
                        order._medi_code = "";
                        break;
                    case "3":
                        order._market_type = "中介";
                        order._medi_code = SelectCustomer.CustomerCode;
                        order._unit_acc_no = "";
                        order._member_acc_no = "";
                        break;
                    default:
                        order._market_type = "散客";
                        order._member_acc_no = "";
                        order._unit_acc_no = "";
                        order._medi_code = "";
                        break;
                }

                // FJFAHDFJ saves _is_handprice 2 with the selected activity's code, and FJFASGFJ
                // saves 1. Any other plan saves 0 and clears the activity only when no activity
                // code is selected.
                if (SelectHousePlan == Constants.FJFAHDFJ)
                {
                    order._is_handprice = 2;
                    order._activity_code = SelectActivitytype.Event_code;
                }
                else if (SelectHousePlan == Constants.FJFASGFJ)
                {
                    order._is_handprice = 1;
                }
                else if (string.IsNullOrWhiteSpace(SelectActivitytype.Event_code))
                {
                    order._is_handprice = 0;
                    order._activity_code = "";
                }

                // This check runs after the order is built but before anything is saved.
                if (string.IsNullOrEmpty(SelectCheckInStandard.StandardCode))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs
                    {
                        Message = "该客户未设置对应入住标准,请先去后台设置!"
                    });
                    return;
                }
                if (tUOrders.First()._standard != SelectCheckInStandard.StandardCode)
                {
                    var priceStand =
                        HotelConnect.SearchHStandard(new THStandard() { _standard_code = SelectCheckInStandard.StandardCode });
                    if (priceStand.Count > 0)
                    {
                        // When _out_room_model is not "1", the due check-out is the check-in time
                        // plus the order's days. For example, a 10:00 check-in for 2 days gives
                        // two days later at 10:00.
                        if (priceStand[0]._out_room_model != "1")
                        {
                            order._due_check_out_time = tUOrders.First()._check_in_time.Value.AddDays((double)tUOrders.First()._days);
                        }
                        else
                        {
                            var nowtime = tUOrders.First()._check_in_time.Value;
                            // The first value of the C-LCRZ system constant is read as a time of
                            // day and combined with the check-in date. This throws when the
                            // constant is missing.
                            var clockTime = HotelConnect.SearchHSysConstant(new THSysConstant { _code = "C-LCRZ" }).First()._first_value;
                            var newTime = nowtime.Date.ToShortDateString() + " " + clockTime;
                            // Runs only for check-ins before that time. For example, with a 10:00
                            // check-in for 2 days and an out time of 12:00, the predicted time is
                            // 10:00 two days later. The 12:00 on that day is later, so the due
                            // check-out becomes 12:00 one day after check-in.
                            if (nowtime < DateTime.Parse(newTime))
                            {
                                DateTime? endTime = priceStand[0]._out_time;
                                DateTime predictTime = tUOrders.First()._check_in_time.Value.AddDays((double)tUOrders.First()._days);
                                if (endTime != null)
                                {
                                    string hhMmTime = ((DateTime)endTime).ToString("HH:mm");
                                    DateTime newEndTime = DateTime.Parse(predictTime.Date.ToShortDateString() + " " + hhMmTime);
                                    if (newEndTime > predictTime)
                                    {
                                        order._due_check_out_time = newEndTime.AddDays(-1);
                                    }
                                }
                            }
                        }
                    }
                }

                // The order is saved together with the standard type worked out at the top.
                result = HotelConnect.SaveOrderProperty(order, standardType);
                if (!result)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs
                    {
                        Message = "更改订单属性失败!"
                    });
                    return;
                }
                // The room state is refreshed, and IsOk is set, only after a successful save.
                MessageEx.RefreshRoomStateEx(roomMaxModel._room_code);
                IsOk = true;

                // The log records the current user, the new price and the business types "Y3-3"
                // and "Y3".
                TUCheckInLog tUCheckInLog = new TUCheckInLog();
                tUCheckInLog._hotel_code = tUOrders.First()._hotelcode;
                tUCheckInLog._ip = User.GetUser()._ip;
                tUCheckInLog._creater = User.GetUser()._name;
                tUCheckInLog._room_no = tUOrders.First()._room_no;
                tUCheckInLog._order_no = tUOrders.First()._order_no;
                tUCheckInLog._name = tUOrders.First()._name;
                tUCheckInLog._price = Price;
                tUCheckInLog._business_type = "Y3-3";
                tUCheckInLog._bigbusiness_type = "Y3";
                // The original owner's name is read from the stored order's account fields in the
                // order unit, member, intermediary. The last one that is set wins, and each lookup
                // throws if no record is found.
                string realOwn = string.Empty;
                if (!string.IsNullOrEmpty(tUOrders.First()._unit_acc_no))
                {
                    realOwn =
                        UserConnect.SearchUProtocolUnit(
                            new TUProtocolUnit() { _archives_no = tUOrders.First()._unit_acc_no }).First()._name;
                }
                if (!string.IsNullOrEmpty(tUOrders.First()._member_acc_no))
                {
                    // Single() requires exactly one member and exactly one guest record. Zero or
                    // several matches throw.
                    var memberInfo = UserConnect.SearchUMember(new TUMember() { _acc_no = tUOrders.First()._member_acc_no }).Single();
                    realOwn = UserConnect.SearchUGuest(new TUGuest() { _archives_no = memberInfo._archives_no }).Single()._name;
                }
                if (!string.IsNullOrEmpty(tUOrders.First()._medi_code))
                {
                    realOwn = UserConnect.SearchUMedi(new TUMedi()
                    {
                        _medi_code = tUOrders.First()._medi_code,
                        _hotel_code = tUOrders.First()._hotelcode
                    }).First()._medi_name;
                }
                // Combines the room, original and new customer, new standard name, plan and price
                // into one detail text.
                tUCheckInLog._business_detail = string.Concat("订单异动日志/更改订单所属/房间号:",tUOrders.First()._room_no
                    , "/原客户：", realOwn, "/新客户：", SelectCustomer.CustormerName, "/标准:", SelectCheckInStandard.StandardName, "/房价", SelectHousePlan, ":", tUCheckInLog._price, ")");
                tUCheckInLog._create_time = DateTime.Now;
                UserConnect.SaveUCheckInLog(tUCheckInLog);

                // Looks up the stored order's old standard name through a dictionary, using its
                // "standard_name" entry. First() throws when nothing is returned.
                var dic = HotelConnect.SelectNameByCode(new THStandard() { _standard_code = tUOrders.First()._standard }).First();
                // The anomaly record stores the old and new plan names and prices, with type code
                // "YD-DDSS".
                TRAnomaly proMove = new TRAnomaly()
                {

                    _anomalytypecode = "YD-DDSS",
                    _roomcode = tUOrders.First()._room_code,
                    _newpriceplan = SelectCheckInStandard.StandardName,
                    _oldpriceplan = dic["standard_name"].ToString(),
                    _oldprice = Convert.ToString(tUOrders.First()._price),
                    _newprice = Convert.ToString(tUCheckInLog._price),
                    _employee = User.GetUser()._name,
                    _remark = "",
                    _createtime = System.DateTime.Now
                };
                //保存房间异动记录
                RoomConnect.SaveRAnomaly(proMove);
            }
        }
    }
}
