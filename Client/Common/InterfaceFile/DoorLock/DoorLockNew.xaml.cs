/*
 * Drives a dialog that reads, writes and clears hotel room key cards for one room or for a group
 * of related rooms. It talks to each lock brand's DLL through ProxyObject, or calls static methods
 * directly for the LockPYHDKey2006 interface. Window_Load fills the room grid either from the list
 * given to the constructor or by collecting the rooms linked to one room through in-house orders
 * or reservations. Each row selection runs GetRoomLockInfo, which refreshes the room, packs its
 * lock settings into lockerParamInfo and loads the matching DLL, so the proxy-based read, make and
 * clear paths need a row to have been selected first. Device calls go InitDevice, then a read,
 * make or clear call, then DisposeDevice, and each passes objArray_Parameter, whose second element
 * carries card data back. Successful writes update lock records, hotel-wide serial counters, the
 * room's card count and check-in logs on the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Common.Event;
using Model;
using Model.HotelService;
using Model.NavigationSystem;
using Model.NavigationSystem.NavigaitonRoomState;
using Model.RoomModels;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Telerik.Windows.Controls;

namespace Common.InterfaceFile.DoorLock
{
    /// <summary>
    /// DoorLockNew.xaml 的交互逻辑
    /// </summary>
    public partial class DoorLockNew : RadWindow
    {
        #region 成员变量

        /// <summary>
        /// Last card data handed back in the second element of objArray_Parameter. It is fed back
        /// to the DLL when that array is rebuilt, and it is used to look up rooms and lock records
        /// by card.
        /// </summary>
        private string cardData = "";

        /// <summary>
        /// 门锁数据
        /// </summary>
        public DoorLockModel SelectedDoorLockInfo;

        /// <summary>
        ///锁相应的全局参数
        /// </summary>
        public TRGlobalLockPara trGlobalLockPara;

        /// <summary>
        /// 门锁集合
        /// </summary>
        private ObservableCollection<DoorLockModel> doorList; 
        #endregion

        #region 属性

        /// <summary>
        /// 门锁集合
        /// </summary>
        public ObservableCollection<DoorLockModel> DoorList
        {
            // Creates the backing collection on first read, so callers never get null from
            // DoorList.
            get 
            {
                if (doorList == null)
                {
                    doorList = new ObservableCollection<DoorLockModel>();
                }
                return doorList;
            }
            // Assigning a new collection does not rebind the grid by itself; Window_Load sets
            // ItemsSource again after replacing it.
            set
            {
                doorList = value;
            }
        }

        #endregion

        #region 构造函数
       
        /// <summary>
        /// Zero when the dialog is built from a list of rooms and 1 when it is built from a single
        /// room. Window_Load uses it to choose between showing the given list and collecting the
        /// related rooms itself.
        /// </summary>
        private int ctorFlag;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="doorLockList"></param>
        public DoorLockNew(List<DoorLockModel> doorLockList, int flag = 0, int callFlag = 0)
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            // The caller's list is copied into a new observable collection, so later changes to
            // the caller's List do not reach the grid.
            this.DoorList = new ObservableCollection<DoorLockModel>(doorLockList);
            // Stored for Window_Load, which passes it as callFlag to GetUnionOrTeam and
            // GetDoorLockList.
            this.ctorCallFlag = callFlag;
            // The flag is kept in ret. It decides which buttons Window_Load disables and how
            // MakeCard and SaveTUCheckInLog record a written card.
            ret = flag;
            // Recomputed in Window_Load from the list actually shown. A value of 1 makes the make
            // and clear handlers close the window after a success.
            roomCount = this.DoorList.Count;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="doorLock"></param>
        public DoorLockNew(DoorLockModel doorLock,int flag = 0, int callFlag = 0)
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            // Only this one room is known here; Window_Load builds the full group of related rooms
            // from it.
            this.SelectedDoorLockInfo = doorLock;
            // Marks single-room mode for Window_Load.
            ctorFlag = 1;
            this.ctorCallFlag = callFlag;
            ret = flag;
        }

        public DoorLockNew()
        {
        }
        #endregion

        /// <summary>
        /// 获取房间的类别
        /// </summary>
        /// <param name="roomCode"></param>
        /// <param name="hotelCode"></param>
        /// <param name="callFlag">调用标志0，查询在住记录的门锁信息，1，查询预定房间的门锁信息</param>
        private string GetUnionOrTeam(string roomCode, string hotelCode, int callFlag)
        {
            // The result stays empty when the room is not grouped, when any lookup returns
            // nothing, or when callFlag is neither 0 nor 1.
            string result = string.Empty;
            switch (callFlag)
            {
                case 0:
                    // Only the first order found for the room is used; later orders on the same
                    // room are ignored.
                    ObservableCollection<TUOrder> orderList = UserConnect.SearchUOrder(new TUOrder() { _room_code = roomCode, _hotelcode = hotelCode });
                    if (orderList != null && orderList.Any())
                    {
                        string orderNo = orderList.FirstOrDefault()._order_no;
                        ObservableCollection<TUOrderRela> relaList = UserConnect.SearchUOrderRela(new TUOrderRela() { _order_no = orderNo });
                        if (relaList != null && relaList.Any())
                        {
                            // The group mark of the order's first relation picks the label: "1"
                            // gives the linked-room label, "2" gives the team label, and any other
                            // value leaves the result empty.
                            string groupMark = relaList.FirstOrDefault()._group_mark;
                            switch (groupMark)
                            {
                                case "1":
                                    result = "联房";
                                    break;
                                case "2":
                                    result = "团队";
                                    break;
                            }
                        }
                    }
                    break;
                case 1:
                    // Only reservation rows with state "0" for this room are considered.
                    ObservableCollection<ResserveRoomModel> model = UserConnect.SearchUReserveRoom(new TUReserveRoom() { _room_code = roomCode, _hotelcode = hotelCode, _state = "0" });
                    if (model != null && model.Any())
                    {
                        string orderNo = model.FirstOrDefault()._ReserveRoom._main_order_no;
                        // Counts the state-"0" reservation rooms under the same main order. More
                        // than one is what marks a non-group reservation as linked rooms.
                        int c = UserConnect.SearchUReserveRoom(new TUReserveRoom() { _main_order_no = orderNo, _state = "0" }).Count;
                        ObservableCollection<TUReserve> reserve = UserConnect.SearchUReserve(new TUReserve() { _order_no = orderNo });
                        if (reserve != null && reserve.Any())
                        {
                            // A null group flag counts as 0. Example: flag null with c = 3 gives
                            // the linked label, flag null with c = 1 gives empty, and flag 1 gives
                            // the team label whatever c is.
                            string res = (reserve.FirstOrDefault()._isgroup ?? 0).ToString();
                            if (res == "1")
                            {
                                result = "团队";
                            } 
                            else if (res == "0" && c > 1)
                            {
                                result = "联房";
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Collects every room that shares a booking with roomCode and wraps each one in a
        /// DoorLockModel carrying stay times. callFlag 0 follows in-house order relations, 1
        /// follows the reservation's main order, and any other value, or an empty lookup at any
        /// step, returns an empty list rather than null.
        /// </summary>
        private List<DoorLockModel> GetDoorLockList(string roomCode, string hotelCode, int callFlag)
        {
            List<DoorLockModel> doorList = new List<DoorLockModel>();

            switch (callFlag)
            {
                //直接从在住房间界面过来的房间
                case 0:
                    // Orders, rooms and relations for the whole hotel are loaded once and then
                    // filtered in memory. Only relations with in-state "3" take part.
                    ObservableCollection<TUOrder> orderList = UserConnect.SearchUOrder(new TUOrder() { _hotelcode = hotelCode});
                    List<TRRoom> roomAll = RoomConnect.SearchRRoom(new TRRoom() {_hotel_code = hotelCode}).ToList();
                    List<TUOrderRela> orderRelaList = UserConnect.SearchUOrderRela(new TUOrderRela() { _in_state = "3", _hotelcode = hotelCode }).ToList();
                    List<TUOrder> orderListOld = orderList.Where(x => x._room_code == roomCode).ToList();
                    if (orderListOld != null && orderListOld.Any())
                    {
                        // The room's first order is the starting point; its first relation
                        // supplies the relation code shared by the group.
                        string orderNo = orderListOld.FirstOrDefault()._order_no;
                        List<TUOrderRela> orderRelaListOld = orderRelaList.Where(x => x._order_no == orderNo).ToList();
                        if (orderRelaListOld != null && orderRelaListOld.Any())
                        {
                            string relaCode = orderRelaListOld.FirstOrDefault()._rela_code;
                            // Replaces the list with every relation that carries the same relation
                            // code, which includes the starting order itself.
                            orderRelaListOld = orderRelaList.Where(x => x._rela_code == relaCode).ToList();
                            List<TRRoom> roomList = new List<TRRoom>();
                            List<TUOrder> orderListNew = new List<TUOrder>();
                            if (orderRelaListOld.Count > 0)
                            {
                                foreach (TUOrderRela item in orderRelaListOld)
                                {
                                    // SingleOrDefault requires order numbers to be unique among
                                    // the hotel's orders. A relation with no matching order is
                                    // skipped.
                                    TUOrder order = orderList.Where(x => x._order_no == item._order_no).SingleOrDefault();
                                    if (order != null)
                                    {
                                        orderListNew.Add(order);
                                    }
                                }
                                foreach (var item in orderListNew)
                                {
                                    // Each grouped order's room is found by room code;
                                    // SingleOrDefault requires room codes to be unique within the
                                    // hotel.
                                    TRRoom m = roomAll.Where(x => x._room_code == item._room_code).SingleOrDefault();
                                    roomList.Add(m);
                                }
                                roomList.ForEach(x =>
                                                     {
                                                         DoorLockModel model = new DoorLockModel();
                                                         model.TrRoom = x;
                                                         // Stay times come from the first grouped order on
                                                         // that room, so two orders on one room both show the
                                                         // first order's times.
                                                         model.CheckInTime =
                                                             orderListNew.Where(y => y._room_code == x._room_code).FirstOrDefault()._check_in_time;
                                                         model.DueCheckOutTime =
                                                             orderListNew.Where(y => y._room_code == x._room_code).FirstOrDefault()._due_check_out_time;
                                                         doorList.Add(model);
                                                     });

                            }
                        }
                    }
                    break;
                //预定界面过来的房间
                case 1:
                    List<TRRoom> rooms = RoomConnect.SearchRRoom(new TRRoom() { _hotel_code = hotelCode }).ToList();
                    // This lookup has no state filter, unlike the group query below, which keeps
                    // only state "0" rows.
                    ObservableCollection<ResserveRoomModel> reserveRoomList = UserConnect.SearchUReserveRoom(new TUReserveRoom() { _hotelcode = hotelCode, _room_code = roomCode });
                    if (reserveRoomList != null && reserveRoomList.Any())
                    {
                        // Both times stay null when the main order has no reserve record.
                        System.Nullable<DateTime> startDatetime = null,
                                                  endDatetime = null;
                        // The first reservation row's main order number is what ties the group
                        // together.
                        string mainOrderNo = reserveRoomList.FirstOrDefault()._ReserveRoom._main_order_no;
                        ObservableCollection<TUReserve> reserve = UserConnect.SearchUReserve(new TUReserve() { _hotelcode = hotelCode, _order_no = mainOrderNo });
                        if (reserve.Count > 0)
                        {
                            // One in/out time pair from the main reservation is applied to every
                            // room in the group.
                            startDatetime = reserve.FirstOrDefault()._in_time;
                            endDatetime = reserve.FirstOrDefault()._out_time;
                        }
                        ObservableCollection<ResserveRoomModel> reserveRoomListNew = UserConnect.SearchUReserveRoom(new TUReserveRoom()
                        {
                            _hotelcode = hotelCode,
                            _main_order_no = mainOrderNo,
                            _state = "0"
                        });

                        if (reserveRoomListNew.Count > 0)
                        {
                            List<TRRoom> roomList = new List<TRRoom>();
                            // Reservation rows with no room assigned yet are dropped, so
                            // unassigned bookings get no card row.
                            List<ResserveRoomModel> roomNoList =
                                reserveRoomListNew.Where(x => !string.IsNullOrWhiteSpace(x._ReserveRoom._room_code)).ToList();
                            if (roomNoList.Count > 0)
                            {
                                foreach (var item in roomNoList)
                                {
                                    TRRoom m = rooms.Where(x => x._room_code == item._ReserveRoom._room_code).SingleOrDefault();
                                    roomList.Add(m);
                                }
                                roomList.ForEach(x =>
                                    {
                                        DoorLockModel model = new DoorLockModel();
                                        model.TrRoom = x;
                                        model.CheckInTime = startDatetime;
                                        model.DueCheckOutTime = endDatetime;
                                        doorList.Add(model);
                                    });
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            
            // Empty when callFlag matched no case or when any lookup came back empty.
            return doorList;
        }

        /// <summary>
        /// 获取门锁信息
        /// </summary>
        private void GetRoomLockInfo()
        {
            // Reloads the room from the server so that the lock settings reflect current data. If
            // no row comes back, the in-memory room is kept.
            TRRoom[] tmpRoom = RoomConnect.SearchRRoom(new TRRoom() { _room_code = SelectedDoorLockInfo.TrRoom._room_code });
            if (tmpRoom != null && tmpRoom.Any())
            {
                SelectedDoorLockInfo.TrRoom = tmpRoom.FirstOrDefault();
            }
            // The reader port comes from local settings; the hashtable falls back to COM1 when it
            // is null.
            SelectedDoorLockInfo.Port = LocalConfigProperties.GetLocalSettingLockerReaderCom();

            // A null lock type counts as 0. That value matches none of the numbered cases in the
            // handlers and takes their default paths.
            this.lock_type = SelectedDoorLockInfo.TrRoom._lock_type ?? 0;

            // A fresh hashtable is built on every selection, so values MakeCard wrote into the
            // previous one (LockCom, serial and sequence numbers, times) do not carry over to the
            // next room. Each key is added only once into the new table, so Add never meets a
            // duplicate.
            lockerParamInfo = new Hashtable();
            // Null text settings become empty strings and null numbers become 0 before the DLL
            // sees them.
            lockerParamInfo.Add("LockInterfaceCode", SelectedDoorLockInfo.TrRoom._interface_code == null ? "" : SelectedDoorLockInfo.TrRoom._interface_code);
            lockerParamInfo.Add("LockUnlock", SelectedDoorLockInfo.TrRoom._reverse_open == null ? 0 : SelectedDoorLockInfo.TrRoom._reverse_open);
            lockerParamInfo.Add("LockCardNum", SelectedDoorLockInfo.TrRoom._card_num == null ? 0 : SelectedDoorLockInfo.TrRoom._card_num);
            lockerParamInfo.Add("LockBuild", SelectedDoorLockInfo.TrRoom._door_lock_build == null ? "" : SelectedDoorLockInfo.TrRoom._door_lock_build);
            lockerParamInfo.Add("LockFloor", SelectedDoorLockInfo.TrRoom._door_lock_floor == null ? "" : SelectedDoorLockInfo.TrRoom._door_lock_floor);
            lockerParamInfo.Add("LockNum", SelectedDoorLockInfo.TrRoom._door_lock_num == null ? "" : SelectedDoorLockInfo.TrRoom._door_lock_num);
            lockerParamInfo.Add("LockCom", SelectedDoorLockInfo.Port == null ? "COM1" : SelectedDoorLockInfo.Port);
            lockerParamInfo.Add("LockInfo", SelectedDoorLockInfo.TrRoom._lock_info == null ? "" : SelectedDoorLockInfo.TrRoom._lock_info);
            // Without a check-in time the card starts now. The end time is passed through
            // unchanged, null included.
            lockerParamInfo.Add("LockBeginTime", SelectedDoorLockInfo.CheckInTime == null ? DateTime.Now : SelectedDoorLockInfo.CheckInTime);
            lockerParamInfo.Add("LockEndTime", SelectedDoorLockInfo.DueCheckOutTime);
            lockerParamInfo.Add("LockParam1", SelectedDoorLockInfo.TrRoom._lock_parameterf == null ? "" : SelectedDoorLockInfo.TrRoom._lock_parameterf);
            lockerParamInfo.Add("LockParam2", SelectedDoorLockInfo.TrRoom._lock_parametero == null ? "" : SelectedDoorLockInfo.TrRoom._lock_parametero);
            lockerParamInfo.Add("LockParam3", SelectedDoorLockInfo.TrRoom._lock_parameters == null ? "" : SelectedDoorLockInfo.TrRoom._lock_parameters);
            lockerParamInfo.Add("LockParam4", SelectedDoorLockInfo.TrRoom._lock_parametert == null ? "" : SelectedDoorLockInfo.TrRoom._lock_parametert);
            lockerParamInfo.Add("LockParam5", SelectedDoorLockInfo.TrRoom._lock_parameterv == null ? "" : SelectedDoorLockInfo.TrRoom._lock_parameterv);
            lockerParamInfo.Add("LockType", SelectedDoorLockInfo.TrRoom._lock_type == null ? 0 : SelectedDoorLockInfo.TrRoom._lock_type);
            lockerParamInfo.Add("LockRoomSerialNo", SelectedDoorLockInfo.TrRoom._lock_room_seria_no == null ? "" : SelectedDoorLockInfo.TrRoom._lock_room_seria_no);
            lockerParamInfo.Add("LockRoomSequentialNo", SelectedDoorLockInfo.TrRoom._lock_room_sequential_no == null ? "" : SelectedDoorLockInfo.TrRoom._lock_room_sequential_no);
            // Only these lock types use the hotel-wide counters. If no global row exists, the
            // LockCardNo, LockSerialNo and LockSequentialNo keys are never added, and
            // trGlobalLockPara holds only this room's hotel and interface codes.
            if (lock_type == 1 || lock_type == 2 || lock_type == 3 || lock_type == 4 || lock_type == 5 || lock_type == -1)
            {
                // Holds at least this room's hotel and interface codes, which MakeCard uses to
                // read the counters again just before writing.
                trGlobalLockPara = new TRGlobalLockPara()
                    {
                        _hotel_code = User.GetUser()._hotel_code,
                        _interface_code = SelectedDoorLockInfo.TrRoom._interface_code
                    };
                // Global lock parameters are keyed by hotel and lock interface, so all rooms on
                // the same interface share one set of counters.
                TRGlobalLockPara[] TRGLP = RoomConnect.SearchTRGlobalLockPara(new TRGlobalLockPara()
                    {
                        _hotel_code = User.GetUser()._hotel_code,
                        _interface_code = SelectedDoorLockInfo.TrRoom._interface_code
                    });
                if (TRGLP != null && TRGLP.Any())
                {
                    // Only the first matching global row is used. Without one, the LockCardNo,
                    // LockSerialNo and LockSequentialNo keys are absent.
                    trGlobalLockPara = TRGLP.FirstOrDefault();
                    lockerParamInfo.Add("LockCardNo",
                                        trGlobalLockPara._lock_card_no == null ? "" : trGlobalLockPara._lock_card_no);
                    lockerParamInfo.Add("LockSerialNo",
                                        trGlobalLockPara._lock_serial_no == null ? "" : trGlobalLockPara._lock_serial_no);
                    lockerParamInfo.Add("LockSequentialNo",
                                        trGlobalLockPara._lock_sequential_no == null ? "" : trGlobalLockPara._lock_sequential_no);
                }
            }

            // Shows the card's validity window. The begin box falls back to now in the same way
            // LockBeginTime does, though the two values are read separately.
            this.BeginT.Text = this.SelectedDoorLockInfo.CheckInTime != null
                                      ? this.SelectedDoorLockInfo.CheckInTime.ToString()
                                      : DateTime.Now.ToString();
            // A null due check-out time shows as an empty string, because ToString on an empty
            // nullable returns an empty string.
            this.EndT.Text = this.SelectedDoorLockInfo.DueCheckOutTime.ToString();

            // The interface code names both the folder and the file. For example, an interface
            // code Abc loads LockReader\Abc\Abc.dll under the application base folder.
            dllName = SelectedDoorLockInfo.TrRoom._interface_code;

            string readerPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            string path = readerPath + "LockReader\\" + dllName + "\\" + dllName + ".dll";
            // The array holds the same hashtable instance as lockerParamInfo, so later in-place
            // edits reach the DLL. cardData is captured as it is at this moment.
            objArray_Parameter = new object[] { lockerParamInfo, cardData };
            // A new proxy is created for each selected room and replaces the one used for the
            // previous room.
            proxyObj = new ProxyObject();
            string str = proxyObj.LoadAssembly(path);
            // Any reply other than exactly "Success" is shown to the user as the message text.
            if (str != "Success")
            {
                CustomShowMessage.ShowMessageEventHandler ce = CustomShowMessage.ShowMessage;
                EventHandlerArgs e = new EventHandlerArgs();
                e.Message = str;
                ce(null, e);
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public string InitData()
        {
            // Needs a selected row, because proxyObj and objArray_Parameter are first set by
            // GetRoomLockInfo. A reply counts as success when it merely contains "Success", so
            // extra text from the DLL is accepted.
            string result = proxyObj.Invoke("InitDevice", objArray_Parameter);
            if (result.Contains("Success"))
            {
                // Card data that the DLL left in the second array slot during initialization
                // becomes the current card data.
                cardData = (string)objArray_Parameter[1];
            }
            else
            {
                // A failure is prefixed with the init error text and a comma, so callers can show
                // the result directly.
                result = Constants.InitError + "," + result;
            }
            return result;
        }

        /// <summary>
        /// Returns null and touches no device.
        /// </summary>
        public string BreakfastReadCard()
        {
            return null;
        }

        /// <summary>
        /// 读取门锁信息
        /// </summary>
        private void ReadCard_OnClick(object sender, RoutedEventArgs e)
        {
            // The LockPYHDKey2006 interface is read from static state in its own class instead of
            // through the proxy and the InitDevice/DisposeDevice sequence.
            if (SelectedDoorLockInfo.TrRoom._interface_code == "LockPYHDKey2006")
            {
                //读取门锁中当前数据
                if (LockType.LockPYHDKey2006.LockPYHDKey2006.sRom.Length > 0)
                {
                    // Takes the five characters that begin four positions after the marker text in
                    // sRom and treats them as the door lock number.
                    string aa = LockType.LockPYHDKey2006.LockPYHDKey2006.sRom.ToString().Substring(LockType.LockPYHDKey2006.LockPYHDKey2006.sRom.ToString().IndexOf("房间号") + 4, 5);

                    cardData = aa;
                    CardNo.Text = cardData;
                    // The door lock number is matched against rooms to show the room number. With
                    // no match, the room box keeps its previous text.
                    TRRoom[] roomArry = RoomConnect.SearchRRoom(new TRRoom() { _door_lock_num = cardData });
                    if (roomArry.Any())
                    {
                        RoomNum.Text = roomArry.FirstOrDefault()._room_no;
                    }
                }
                else
                {
                    CustomShowMessage.ShowMessageEventHandler ce = CustomShowMessage.ShowMessage;
                    EventHandlerArgs messageArgs = new EventHandlerArgs();
                    messageArgs.Message = Constants.ReadCardError;
                    ce(null, messageArgs);
                }
            }
            else
            {
                // The proxy path always initializes first, then pauses the calling UI thread for
                // one second before reading.
                string result = InitData();
                System.Threading.Thread.Sleep(1000);

                if (result.Contains("Success"))
                {
                    // The read reuses the same parameter array, so the DLL receives the card data
                    // returned by initialization.
                    result = proxyObj.Invoke("ReadLockCard", objArray_Parameter);
                    // The floating-point control word is reset right after the read call.
                    ResetFPCR();
                    if (result.Contains("Success"))
                    {
                        // The card data read from the card comes back through the second array
                        // slot.
                        cardData = (string)objArray_Parameter[1];

                        if (cardData != null)
                        {
                            // Lock types 1 and 3 map card data to a room through stored lock
                            // records; all other types compare it with each room's door lock
                            // number.
                            switch (lock_type)
                            {
                                case 1:
                                    {
                                        CardNo.Text = cardData;
                                        TRLockRecord[] arr = RoomConnect.SearchTRLockRecord(new TRLockRecord() { _card_data = cardData });
                                        if (arr.Any())
                                        {
                                            RoomNum.Text = arr.FirstOrDefault()._room_no;
                                        }
                                    }
                                    break;
                                case 3:
                                    {
                                        CardNo.Text = cardData;
                                        TRLockRecord[] arr = RoomConnect.SearchTRLockRecord(new TRLockRecord() { _card_data = cardData });
                                        if (arr.Any())
                                        {
                                            RoomNum.Text = arr.FirstOrDefault()._room_no;
                                        }
                                    }
                                    break;
                                default:
                                    {
                                        CardNo.Text = cardData;
                                        TRRoom[] roomArry = RoomConnect.SearchRRoom(new TRRoom() {_door_lock_num = cardData});
                                        if (roomArry.Any())
                                        {
                                            RoomNum.Text = roomArry.FirstOrDefault()._room_no;
                                        }
                                    }
                                    break;
                            }
                        }

                        // The success message follows any successful read, whether or not card
                        // data came back.
                        CustomShowMessage.ShowMessageEventHandler ce = CustomShowMessage.ShowMessage;
                        EventHandlerArgs messageArgs = new EventHandlerArgs();
                        messageArgs.Message = Constants.ReadCardSuccess;
                        ce(null, messageArgs);
                    }
                    else
                    {
                        CustomShowMessage.ShowMessageEventHandler ce = CustomShowMessage.ShowMessage;
                        EventHandlerArgs messageArgs = new EventHandlerArgs();
                        messageArgs.Message = Constants.ReadCardError + "," + result;
                        ce(null, messageArgs);
                    }
                    
                    // DisposeDevice runs after any read attempt that got past initialization,
                    // successful or not. A failed initialization skips it.
                    DestroyData();
                }
                else
                {
                    CustomShowMessage.ShowMessageEventHandler ce = CustomShowMessage.ShowMessage;
                    EventHandlerArgs messageArgs = new EventHandlerArgs();
                    messageArgs.Message = result;
                    ce(null, messageArgs);
                }
            }
        }
        /// <summary>
        /// 读取房间号
        /// </summary>
        /// <returns></returns>
        private string GetRoomNoByReadingCard()
        {
            // Returns an empty string when initialization or reading fails, or when no record or
            // room matches. No message is shown on failure.
            string roomNo = string.Empty;
            #region 读卡得到房间号
            // Unlike ReadCard_OnClick, this method never calls DisposeDevice. The device stays
            // initialized for the ClearLockCard call that ClearCard_OnClick makes next.
            string result = InitData();
            System.Threading.Thread.Sleep(1000);
            if (result.Contains("Success"))
            {
                result =proxyObj.Invoke("ReadLockCard", objArray_Parameter);
                ResetFPCR();
                if (result.Contains("Success"))
                {
                    cardData = (string)objArray_Parameter[1];

                    if (cardData != null)
                        {
                            // Uses the same lookup rule as ReadCard_OnClick: lock records for
                            // types 1 and 3, room door lock numbers for every other type.
                            switch (lock_type)
                            {
                                case 1:
                                    {
                                        TRLockRecord[] arr = RoomConnect.SearchTRLockRecord(new TRLockRecord() {_card_data = cardData});
                                        if (arr.Any())
                                        {
                                            roomNo = arr.FirstOrDefault()._room_no;
                                        }
                                    }
                                    break;
                                case 3:
                                    {
                                        TRLockRecord[] arr = RoomConnect.SearchTRLockRecord(new TRLockRecord() { _card_data = cardData });
                                        if (arr.Any())
                                        {
                                            roomNo = arr.FirstOrDefault()._room_no;
                                        }
                                    }
                                    break;
                                default:
                                    {
                                        TRRoom[] roomArry = RoomConnect.SearchRRoom(new TRRoom() {_door_lock_num = cardData});
                                        if (roomArry.Any())
                                        {
                                            roomNo = roomArry.FirstOrDefault()._room_no;
                                        }
                                    }
                                    break;
                            }
                        }
                }
            }
            #endregion
            return roomNo;
        }
        /// <summary>
        /// 创建门锁
        /// </summary>
        private void MakeCard_OnClick(object sender, RoutedEventArgs e)
        {
            //双锁卡需判断是否制作同一张卡；同一张卡第一次制作赋值：0，其他次赋1
            if (lock_type == -1)
            {
                // For lock type -1, the LockCom key carries this same-card marker in place of the
                // port set by GetRoomLockInfo.
                if (this.Chk_IsSameCard.IsChecked == true)
                {
                    this.lockerParamInfo["LockCom"] = "1";
                }
                else
                {
                    this.lockerParamInfo["LockCom"] = "0";
                }
            }
            #region 当前制卡锁类型：浦与红达，不读取锁流水号；
            // This interface bypasses the proxy and all serial-number logic and writes the key
            // through static methods.
            if (SelectedDoorLockInfo.TrRoom._interface_code == "LockPYHDKey2006")
            {
                // Convert.ToInt32 turns a null setting into 0 and throws FormatException for
                // non-numeric text.
                int build = Convert.ToInt32(SelectedDoorLockInfo.TrRoom._door_lock_build);//建筑物
                int floor = Convert.ToInt32(SelectedDoorLockInfo.TrRoom._door_lock_floor);//楼层
                int room = Convert.ToInt32(SelectedDoorLockInfo.TrRoom._door_lock_num);//房号
                int level = 10;//酒店代号，(我们默认为10)
                StringBuilder aartistics = new StringBuilder(12);
                DateTime dd = DateTime.Now;
                string dd1 = dd.ToString("yyyy-MM-dd HH:mm:ss");
                // DueCheckOutTime.Value throws InvalidOperationException when the stay has no due
                // check-out time. The key expires at that moment, formatted as year-month-day
                // hour:minute:second.
                dd = SelectedDoorLockInfo.DueCheckOutTime.Value;
                dd1 = dd.ToString("yyyy-MM-dd HH:mm:ss");
                string checkOutTime = dd1;//退房时间
                //制作钥匙
                int nRetCode = LockType.LockPYHDKey2006.LockPYHDKey2006.WriteGuestKey(aartistics, build, floor, room, level, checkOutTime);
                // Return code 1 means success; any other code is turned into text by GetErrInfo.
                if (nRetCode == 1)
                {
                    // The card count is raised both locally and on the server, starting from 0
                    // when it is null.
                    SelectedDoorLockInfo.TrRoom._card_num = (SelectedDoorLockInfo.TrRoom._card_num ?? 0) + 1;
                    RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num });
                    CustomShowMessage.ShowMessageEventHandler ce = CustomShowMessage.ShowMessage;
                    EventHandlerArgs messageArgs = new EventHandlerArgs();
                    messageArgs.Message = SelectedDoorLockInfo.TrRoom._room_no + "房间" + Constants.MakeCardSuccess;
                    ce(null, messageArgs);

                    // A dialog opened for a single room closes itself after a successful write.
                    if (roomCount == 1)
                    {
                        this.Close();
                    }
                }
                else
                {
                    // GetErrInfo fills this buffer, created with capacity 40, with the error text
                    // for the code.
                    StringBuilder str = new StringBuilder(40);
                    LockType.LockPYHDKey2006.LockPYHDKey2006.GetErrInfo(nRetCode, str);
                    CustomShowMessage.ShowMessage.Invoke(new object(), new EventHandlerArgs() { Message = Constants.MakeCardError + "," + str.ToString() });
                }
            }
            #endregion
            else
            {
                // On a failed initialization, the init error is shown and nothing else in this
                // path runs.
                string result = InitData();
                System.Threading.Thread.Sleep(1000);
                if (result.Contains("Success"))
                {
                    #region 锁是否是顺卡锁
                    /*
                     * 首先通过流水号是否相同和变化规则做为卡类型来写卡
                     */
                    string time = (DateTime.Now).ToString("yyMMddHH");
                    // time and order hold the serial and sequence values saved to the global
                    // counters after a successful write. time starts as an eight-digit stamp made
                    // of two-digit year, month, day and hour.
                    string order = "";
                    // This flag is only ever true here and is passed to every
                    // SavaLockRecordAndGlobalLock call.
                    bool flag = true;
                    // temp collects the counter values to store. It stays empty when no global row
                    // is found or the lock type is not positive.
                    TRGlobalLockPara temp = new TRGlobalLockPara();
                    if (lock_type > 0)
                    {
                        // The counters are read again from the server right before writing instead
                        // of being taken from the values loaded at selection. This requires
                        // trGlobalLockPara, which GetRoomLockInfo sets for lock types 1 to 5.
                        TRGlobalLockPara _TRGLP = RoomConnect.SearchTRGlobalLockPara(new TRGlobalLockPara()
                            {
                                _hotel_code = this.trGlobalLockPara._hotel_code,
                                _interface_code = this.trGlobalLockPara._interface_code
                            }).FirstOrDefault();
                        if (_TRGLP != null)
                        {
                            // Lock types 2, 3 and 4 advance serial and sequence independently and
                            // wrap each to 1 at its maximum. Example: serial "7" with maximum "9"
                            // becomes "8", while serial "9" with maximum "9" becomes "1".
                            if (lock_type == 2 || lock_type == 3 || lock_type == 4)
                            {
                                // The maximum check compares the stored strings, not their numeric
                                // values.
                                if (_TRGLP._lock_max_serial_no == _TRGLP._lock_serial_no)
                                {
                                    time = "1";
                                    lockerParamInfo["LockSerialNo"] = time;
                                }
                                else
                                {
                                    // Convert.ToInt32 treats a null stored serial as 0, giving
                                    // "1", and throws on non-numeric text.
                                    time = (Convert.ToInt32(_TRGLP._lock_serial_no) + 1).ToString();
                                    lockerParamInfo["LockSerialNo"] = time;
                                }
                                if (_TRGLP._lock_max_sequential_no == _TRGLP._lock_sequential_no)
                                {
                                    order = "1";
                                    lockerParamInfo["LockSequentialNo"] = order;
                                }
                                else
                                {
                                    order = (Convert.ToInt32(_TRGLP._lock_sequential_no) + 1).ToString();
                                    lockerParamInfo["LockSequentialNo"] = order;
                                }
                                // Lock type 4 can issue a card again for the room. With the
                                // same-card box checked, serial and sequence come from the room's
                                // first lock record instead, with the sequence set one past its
                                // stored order number.
                                if (lock_type == 4)
                                {
                                    if (this.Chk_IsSameCard.IsChecked == true)
                                    {
                                        TRLockRecord tmp =
                                            RoomConnect.SearchTRLockRecord(new TRLockRecord()
                                                {
                                                    _room_code = this.SelectedDoorLockInfo.TrRoom._room_code
                                                }).FirstOrDefault();
                                        if (tmp != null)
                                        {

                                            // Only the hashtable changes here. time and order
                                            // still hold the counter values computed above, and
                                            // those are what get saved.
                                            lockerParamInfo["LockSerialNo"] = tmp._card_info;
                                            lockerParamInfo["LockSequentialNo"] =
                                                (Convert.ToInt32(tmp._order_no) + 1).ToString();
                                        }
                                    }
                                    else
                                    {
                                        // Without the same-card box, type 4 starts a new card at
                                        // sequence 1 while the serial advances as computed above.
                                        lockerParamInfo["LockSequentialNo"] = "1";
                                        order = "1";
                                    }
                                }
                            }
                            else if (lock_type == 5)
                            {
                                // Lock type 5 ties the serial to the current hour stamp and counts
                                // cards within that stamp with the sequence.
                                string LockMaxSequentialNo = _TRGLP._lock_max_sequential_no;//最大卡规则
                                string LockSequentialNo = _TRGLP._lock_sequential_no;//门锁规则
                                string LockSerialNo = _TRGLP._lock_serial_no;//门锁流水号
                                // When the sequence has reached its maximum, the next card needs a
                                // new serial. It is one past the stored serial if that equals the
                                // current stamp, or the stamp itself if the stored serial is
                                // older. In both cases the sequence restarts at 1.
                                if (LockMaxSequentialNo == LockSequentialNo)
                                {
                                    if (Convert.ToInt32(LockSerialNo) == Convert.ToInt32(time))
                                    {
                                        time = (Convert.ToInt32(LockSerialNo) + 1).ToString();
                                        order = "1";
                                        lockerParamInfo["LockSerialNo"] = time;
                                        lockerParamInfo["LockSequentialNo"] = order;
                                    }
                                    else if (Convert.ToInt32(LockSerialNo) < Convert.ToInt32(time))
                                    {
                                        order = "1";
                                        lockerParamInfo["LockSerialNo"] = time;
                                        lockerParamInfo["LockSequentialNo"] = order;
                                    }
                                }
                                else if (Convert.ToInt32(LockSerialNo) == Convert.ToInt32(time))
                                {
                                    // Within the same stamp, the serial is kept and the sequence
                                    // advances. Example: stored serial equal to the stamp,
                                    // sequence "3" and maximum "9" give sequence "4".
                                    order = (Convert.ToInt32(LockSequentialNo) + 1).ToString();
                                    lockerParamInfo["LockSerialNo"] = LockSerialNo;
                                    lockerParamInfo["LockSequentialNo"] = order;
                                    time = LockSerialNo;
                                }
                                else if (Convert.ToInt32(LockSerialNo) > Convert.ToInt32(time))
                                {
                                    // A stored serial ahead of the stamp, such as one left by the
                                    // maximum rollover above, is kept, and its sequence keeps
                                    // counting.
                                    order = (Convert.ToInt32(LockSequentialNo) + 1).ToString();
                                    lockerParamInfo["LockSerialNo"] = LockSerialNo;
                                    lockerParamInfo["LockSequentialNo"] = order;
                                    time = LockSerialNo;
                                }
                                else
                                {
                                    // A stored serial older than the stamp starts the new stamp at
                                    // sequence 1.
                                    order = "1";
                                    lockerParamInfo["LockSerialNo"] = time;
                                    lockerParamInfo["LockSequentialNo"] = order;
                                }
                            }
                            //将新门锁的流水号保存
                            temp._lock_serial_no = time;
                            // temp is filled for every positive lock type whose global row exists.
                            // Types with no counter rule above save the plain stamp and an empty
                            // sequence.
                            temp._lock_sequential_no = order;
                            temp._lock_card_no = this.trGlobalLockPara._lock_card_no;
                            temp._hotel_code = User.GetUser()._hotel_code;
                            temp._interface_code = this.trGlobalLockPara._interface_code;
                        }
                    }
                    #endregion
                    #region 双锁是否为同一张卡，修改门锁的有效起止时间
                    // When a double-lock card is issued again, its validity window is copied as
                    // text from the room's first lock record, replacing the times set by
                    // GetRoomLockInfo.
                    if (lock_type == -1)
                    {
                        if (this.Chk_IsSameCard.IsChecked == true)
                        {
                            TRLockRecord tmp = RoomConnect.SearchTRLockRecord(new TRLockRecord()
                                {
                                    _room_code = this.SelectedDoorLockInfo.TrRoom._room_code
                                }).FirstOrDefault();
                            if (tmp != null) {
                                lockerParamInfo["LockBeginTime"] = tmp._start_time.ToString();
                                lockerParamInfo["LockEndTime"] = tmp._end_time.ToString();
                            }
                        }
                    }
                    #endregion
                    // The array is rebuilt so the DLL receives the card data from initialization
                    // together with the edited hashtable.
                    objArray_Parameter = new object[] { lockerParamInfo, cardData };

                    result = proxyObj.Invoke("MakeLockCard", objArray_Parameter);
                    ResetFPCR();
                    // Card data is taken from the array even when MakeLockCard fails.
                    cardData = (string)objArray_Parameter[1];
                    if (result.Contains("Success"))
                    {
                        // Each lock type stores the written card its own way. ret 0 (and for types
                        // 2 and 4 also ret 2) creates a new record and raises the card count; ret
                        // 1 only updates the validity of the existing record. Other ret values
                        // store nothing in cases 1 to 5.
                        switch (lock_type)
                        {
                            case 1:
                                {
                                    // Type 1 looks for an earlier record by the card data just
                                    // written.
                                    TRLockRecord trRecord = RoomConnect.SearchTRLockRecord(new TRLockRecord() { _card_data = cardData }).FirstOrDefault();
                                    if (trRecord != null)
                                    {
                                        if (ret == 0)
                                        {
                                            TRLockRecord TRLR = TRLockRecordMethed(cardData);
                                            temp._lock_serial_no = time;
                                            temp._lock_sequential_no = order;
                                            temp._lock_card_no = this.trGlobalLockPara._lock_card_no;
                                            temp._hotel_code = User.GetUser()._hotel_code;
                                            temp._interface_code = this.trGlobalLockPara._interface_code;
                                            // temp is filled with the same values just above, so
                                            // it is complete even when no global row was found,
                                            // and it is then saved together with the new record.
                                            RoomConnect.SavaLockRecordAndGlobalLock(TRLR, temp, flag);
                                            SelectedDoorLockInfo.TrRoom._card_num = (SelectedDoorLockInfo.TrRoom._card_num ?? 0) + 1;
                                            RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num });
                                        }
                                        else if (ret == 1)
                                        {
                                            RoomConnect.UpdateTRLockRecord(new TRLockRecord() { _card_data = cardData, _start_time = System.DateTime.Now, _end_time = this.SelectedDoorLockInfo.DueCheckOutTime });
                                        }
                                    }
                                    else
                                    {
                                        // With no earlier record for this card, only the record is
                                        // saved and the global counters stay unchanged.
                                        TRLockRecord TRLR = TRLockRecordMethed(cardData);
                                        RoomConnect.SavaTRLockRecord(TRLR);
                                        SelectedDoorLockInfo.TrRoom._card_num = (SelectedDoorLockInfo.TrRoom._card_num ?? 0) + 1;
                                        RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num });
                                    }
                                }
                                break;
                            case 2:
                                {
                                    // Types 2, 4 and 5 find the earlier record by room code and
                                    // store the room's door lock number as card data instead of
                                    // what the DLL returned.
                                    TRLockRecord trRecord = RoomConnect.SearchTRLockRecord(new TRLockRecord() { _room_code = SelectedDoorLockInfo.TrRoom._room_code }).FirstOrDefault();
                                    if (trRecord != null)
                                    {
                                        if (ret == 0 || ret == 2)
                                        {
                                            TRLockRecord TRLR = TRLockRecordMethed(SelectedDoorLockInfo.TrRoom._door_lock_num);
                                            temp._lock_serial_no = time;
                                            temp._lock_sequential_no = order;
                                            temp._lock_card_no = this.trGlobalLockPara._lock_card_no;
                                            temp._hotel_code = User.GetUser()._hotel_code;
                                            temp._interface_code = this.trGlobalLockPara._interface_code;
                                            RoomConnect.SavaLockRecordAndGlobalLock(TRLR, temp, flag);
                                            SelectedDoorLockInfo.TrRoom._card_num = (SelectedDoorLockInfo.TrRoom._card_num ?? 0) + 1;
                                            RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num });
                                        }
                                        else if (ret == 1)
                                        {
                                            // Moves the validity window of the room's record to
                                            // run from now until the due check-out time.
                                            RoomConnect.UpdateTRLockRecord(new TRLockRecord() { _room_code = trRecord._room_code, _start_time = System.DateTime.Now, _end_time = this.SelectedDoorLockInfo.DueCheckOutTime });
                                        }
                                    }
                                    else
                                    {
                                        // Unlike type 4, type 2 without an earlier record saves
                                        // only the record, not the counters.
                                        TRLockRecord TRLR = TRLockRecordMethed(SelectedDoorLockInfo.TrRoom._door_lock_num);
                                        RoomConnect.SavaTRLockRecord(TRLR);
                                        SelectedDoorLockInfo.TrRoom._card_num = (SelectedDoorLockInfo.TrRoom._card_num ?? 0) + 1;
                                        RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num });
                                    }
                                }
                                break;
                            case 3:
                                {
                                    // Type 3 reads the written card back to get its card data
                                    // before looking up records. If that read fails, nothing is
                                    // stored.
                                    result = proxyObj.Invoke("ReadLockCard", objArray_Parameter);
                                    ResetFPCR();
                                    if (result.Contains("Success"))
                                    {
                                        cardData = (string)objArray_Parameter[1];
                                        if (cardData != null)
                                        {
                                            TRLockRecord trRecord = RoomConnect.SearchTRLockRecord(new TRLockRecord() { _card_data = cardData }).FirstOrDefault();
                                            if (trRecord != null)
                                            {
                                                if (ret == 0)
                                                {
                                                    TRLockRecord TRLR = TRLockRecordMethed(cardData);
                                                    temp._lock_serial_no = time;
                                                    temp._lock_sequential_no = order;
                                                    temp._lock_card_no = this.trGlobalLockPara._lock_card_no;
                                                    temp._hotel_code = User.GetUser()._hotel_code;
                                                    temp._interface_code = this.trGlobalLockPara._interface_code;
                                                    RoomConnect.SavaLockRecordAndGlobalLock(TRLR, temp, flag);
                                                    SelectedDoorLockInfo.TrRoom._card_num = (SelectedDoorLockInfo.TrRoom._card_num ?? 0) + 1;
                                                    RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num });
                                                }
                                                  
                                                else if (ret == 1)
                                                {
                                                    RoomConnect.UpdateTRLockRecord(new TRLockRecord() { _card_data = cardData, _start_time = System.DateTime.Now, _end_time = this.SelectedDoorLockInfo.DueCheckOutTime });
                                                }
                                            }
                                            else
                                            {
                                                TRLockRecord TRLR = TRLockRecordMethed(cardData);
                                                RoomConnect.SavaTRLockRecord(TRLR);
                                                SelectedDoorLockInfo.TrRoom._card_num = (SelectedDoorLockInfo.TrRoom._card_num ?? 0) + 1;
                                                RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num });
                                            }
                                        }
                                    }
                                }
                                break;
                            case 4:
                                {
                                    TRLockRecord trRecord = RoomConnect.SearchTRLockRecord(new TRLockRecord() { _room_code = SelectedDoorLockInfo.TrRoom._room_code }).FirstOrDefault();
                                    if (trRecord != null)
                                    {
                                        if (ret == 0 || ret == 2)
                                        {
                                            TRLockRecord TRLR = TRLockRecordMethed(SelectedDoorLockInfo.TrRoom._door_lock_num);
                                            temp._lock_serial_no = time;
                                            temp._lock_sequential_no = order;
                                            temp._lock_card_no = this.trGlobalLockPara._lock_card_no;
                                            temp._hotel_code = User.GetUser()._hotel_code;
                                            temp._interface_code = this.trGlobalLockPara._interface_code;
                                            RoomConnect.SavaLockRecordAndGlobalLock(TRLR, temp, flag);
                                            SelectedDoorLockInfo.TrRoom._card_num = (SelectedDoorLockInfo.TrRoom._card_num ?? 0) + 1;
                                            RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num });
                                        }
                                        else if (ret == 1)
                                        {
                                            RoomConnect.UpdateTRLockRecord(new TRLockRecord() { _room_code = trRecord._room_code, _start_time = System.DateTime.Now, _end_time = this.SelectedDoorLockInfo.DueCheckOutTime });
                                        }
                                    }
                                    else
                                    {
                                        TRLockRecord TRLR = TRLockRecordMethed(SelectedDoorLockInfo.TrRoom._door_lock_num);
                                        // Type 4 saves the counters even when the room has no
                                        // earlier record.
                                        RoomConnect.SavaLockRecordAndGlobalLock(TRLR, temp, flag);
                                        SelectedDoorLockInfo.TrRoom._card_num = (SelectedDoorLockInfo.TrRoom._card_num ?? 0) + 1;
                                        RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num });
                                    }
                                }
                                break;
                            case 5:
                                {
                                    TRLockRecord trRecord = RoomConnect.SearchTRLockRecord(new TRLockRecord() { _room_code = SelectedDoorLockInfo.TrRoom._room_code }).FirstOrDefault();
                                    if (trRecord != null)
                                    {
                                        // Type 5 creates a new record only when ret is 0; with ret
                                        // 2 nothing is stored.
                                        if (ret == 0)
                                        {
                                            TRLockRecord TRLR = TRLockRecordMethed(SelectedDoorLockInfo.TrRoom._door_lock_num);
                                            // temp was filled by the type 5 rule before writing
                                            // and is saved as it stands.
                                            RoomConnect.SavaLockRecordAndGlobalLock(TRLR, temp, flag);
                                            SelectedDoorLockInfo.TrRoom._card_num = (SelectedDoorLockInfo.TrRoom._card_num ?? 0) + 1;
                                            RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num });
                                        }
                                        else if (ret == 1)
                                        {
                                            RoomConnect.UpdateTRLockRecord(new TRLockRecord() { _room_code = trRecord._room_code, _start_time = System.DateTime.Now, _end_time = this.SelectedDoorLockInfo.DueCheckOutTime });
                                        }
                                    }
                                    else
                                    {
                                        TRLockRecord TRLR = TRLockRecordMethed(SelectedDoorLockInfo.TrRoom._door_lock_num);
                                        RoomConnect.SavaLockRecordAndGlobalLock(TRLR, temp, flag);
                                        SelectedDoorLockInfo.TrRoom._card_num = (SelectedDoorLockInfo.TrRoom._card_num ?? 0) + 1;
                                        RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num });
                                    }
                                }
                                break;
                            default:
                                // Lock types other than 1 to 5 keep no lock record. They only
                                // write a check-in log, which also updates the card count.
                                SaveTUCheckInLog();
                                break;
                        }
                        // Marks the room as issued and shows how many rooms in this dialog's list
                        // have been issued so far.
                        SelectedDoorLockInfo.IssueCardFlag = true;
                        Lbl_IssueCardTotal.Content = DoorList.Where(x => x.IssueCardFlag).Count();
                        CustomShowMessage.ShowMessageEventHandler ce = CustomShowMessage.ShowMessage;
                        EventHandlerArgs messageArgs = new EventHandlerArgs();
                        messageArgs.Message = SelectedDoorLockInfo.TrRoom._room_no + "房间" + Constants.MakeCardSuccess;
                        ce(null, messageArgs);
                        // The device is disposed before any move to the next record.
                        DestroyData();
                        string madeRoomNo = SelectedDoorLockInfo.TrRoom._room_no;
                        string madeInterfaceCode = SelectedDoorLockInfo.TrRoom._interface_code;
                        if (Chk_IsAutoNextRecord.IsChecked == true)
                        {
                            // NextRecord is called before the navigation notice, so the room
                            // just carded is kept above for that notice.
                            NextRecord_OnClick(null, null);
                        }
                        #region 导航房态系统
                        // The navigation room-state service is told about the check-in only when
                        // it is switched on for the hotel and the carded room's interface code
                        // equals the name of the enum member NavigaitonByDoorlock.默认_普通到时.
                        NaviGationSystem naviSystem = new NaviGationSystem();
                        string hotelCode = User.GetHotel()._hotel_code;
                        naviSystem.HotelCode = hotelCode;
                        NaviGationSystem isOpenNavi = HotelConnect.GetNaviGationIsReboot(naviSystem);
                        if (isOpenNavi.IsOpen && NavigaitonByDoorlock.默认_普通到时.ToString().Equals(madeInterfaceCode))
                        {
                            //与导航房态系统对接，传入房间状态,只发送客房
                            HotelConnect.RequestNaviGationSystem(hotelCode, madeRoomNo,cardData, NaviGationSystemTypeEnum.客房状态, "checkin");
                        } 
                        #endregion
                        // Closes after success only when the dialog holds a single room.
                        if (roomCount == 1)
                        {
                            this.Close();
                        }
                    }
                    else
                    {
                        // A failed write still disposes the device before the error is shown.
                        DestroyData();
                        CustomShowMessage.ShowMessage.Invoke(new object(), new EventHandlerArgs() { Message = Constants.MakeCardError + "," + result });
                    }

                }
                else
                {
                    CustomShowMessage.ShowMessageEventHandler ce = CustomShowMessage.ShowMessage;
                    EventHandlerArgs messageArgs = new EventHandlerArgs();
                    messageArgs.Message = result;
                    ce(null, messageArgs);
                }

            }
        }


        /// <summary>
        /// 门锁操作
        /// </summary>
        /// <param name="cardData"> </param>
        /// <returns></returns>
        private TRLockRecord TRLockRecordMethed(string cardData)
        {
            // Builds a lock record for the selected room, valid from now until its due check-out
            // time and stamped with the current user's hotel and name. The card data is whatever
            // the caller passes, which is the room's door lock number for lock types 2, 4 and 5.
            TRLockRecord tr = new TRLockRecord();
            tr._room_no = SelectedDoorLockInfo.TrRoom._room_no;
            tr._hotel_code = User.GetUser()._hotel_code;
            tr._card_data = cardData;
            tr._room_code = SelectedDoorLockInfo.TrRoom._room_code;
            tr._start_time = DateTime.Now;
            tr._end_time = SelectedDoorLockInfo.DueCheckOutTime;
            tr._operator = User.GetUser()._name;
            // For lock type 4, the serial and sequence written to the card are kept on the record,
            // and MakeCard's same-card path reads them back later. Both keys must be present in
            // lockerParamInfo for ToString to succeed.
            if (lock_type == 4)
            {
                tr._card_info = lockerParamInfo["LockSerialNo"].ToString();
                tr._order_no = lockerParamInfo["LockSequentialNo"].ToString();
            }
            return tr;
        }

        /// <summary>
        /// 保存日志
        /// </summary>
        /// <returns></returns>
        private string SaveTUCheckInLog()
        {
            // The returned value is the room whose door lock number equals the current card data,
            // or empty if there is none.
            string roomNo = "";
            TUCheckInLog tuc = new TUCheckInLog();
            // Y9-0 is the log type kept when ret is neither 0 nor 2, and in that case the card
            // count is not raised.
            tuc._business_type = "Y9-0";
            tuc._room_no = SelectedDoorLockInfo.TrRoom._room_no;
            tuc._business_detail = "门锁日志(续住发卡成功:/房间号:" + tuc._room_no + "房间制卡数:" + SelectedDoorLockInfo.TrRoom._card_num + "/操作时间：" + System.DateTime.Now + ")";
            TRRoom[] roomArry = RoomConnect.SearchRRoom(new TRRoom() { _door_lock_num = cardData });
            if (roomArry.Any())
            {
                roomNo = roomArry.FirstOrDefault()._room_no;
            }
            // Example: ret 0 with a stored count of 2 saves 3 and logs Y9-2. ret 2 does the same
            // but logs Y9-3. ret 1 logs Y9-0 and leaves the count at 2.
            if (ret == 0)
            {
                SelectedDoorLockInfo.TrRoom._card_num = (SelectedDoorLockInfo.TrRoom._card_num ?? 0) + 1;
                RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num });

                tuc._business_type = "Y9-2";
                tuc._business_detail = "门锁日志(新发卡成功:/房间号:" + tuc._room_no + "房间制卡数:" + SelectedDoorLockInfo.TrRoom._card_num + "/操作时间：" + System.DateTime.Now + ")";
            }
            else if (ret == 2)
            {
                SelectedDoorLockInfo.TrRoom._card_num = (SelectedDoorLockInfo.TrRoom._card_num ?? 0) + 1;
                RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num });

                tuc._business_type = "Y9-3";
                tuc._business_detail = "门锁日志(预定提前发卡成功:/房间号:" + tuc._room_no + "房间制卡数:" + SelectedDoorLockInfo.TrRoom._card_num + "/操作时间：" + System.DateTime.Now + ")";
            }

            // The shared log fields are filled after the type is chosen; every log from here goes
            // under the big type Y9.
            tuc._hotel_code = User.GetUser()._hotel_code;
            tuc._ip = User.GetUser()._ip;
            tuc._creater = User.GetUser()._name;
            tuc._bigbusiness_type = "Y9";
            tuc._create_time = DateTime.Now;
            UserConnect.SaveUCheckInLog(tuc);

            return roomNo;
        }

        /// <summary>
        /// Calls the C runtime's _controlfp to reset the floating-point control word to a fixed
        /// value under a fixed mask. It runs right after each read, make and clear call through the
        /// proxy.
        /// </summary>
        private static void ResetFPCR()
        {
            // Value and mask are passed as given, and the function's return value is discarded.
            _controlfp(589855, 1048575);
        }

        /// <summary>
        /// Bound to _controlfp in msvcr70.dll with the cdecl convention. If that DLL cannot be
        /// loaded, the first reset throws DllNotFoundException.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("msvcr70.dll", EntryPoint = "_controlfp", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int _controlfp(int n, int mask);

        /// <summary>
        /// 清除门锁
        /// </summary>
        private void ClearCard_OnClick(object sender, RoutedEventArgs e)
        {
            #region 浦与红达的门锁的解锁方法
            // This interface clears keys with a static call instead of through the proxy.
            if (SelectedDoorLockInfo.TrRoom._interface_code == "LockPYHDKey2006")
            {
                int build = Convert.ToInt32(SelectedDoorLockInfo.TrRoom._door_lock_build);//建筑物
                int floor = Convert.ToInt32(SelectedDoorLockInfo.TrRoom._door_lock_floor);//楼层
                StringBuilder strProductSeries = new StringBuilder(12);
                int nRetCode = LockType.LockPYHDKey2006.LockPYHDKey2006.WriteKeyStop(strProductSeries,build,floor,floor);
                if (nRetCode == 1)
                {
                    // On success the card count is lowered both locally and on the server.
                    SelectedDoorLockInfo.TrRoom._card_num = (SelectedDoorLockInfo.TrRoom._card_num ?? 0) - 1;
                    RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num });
                    CustomShowMessage.ShowMessageEventHandler ce = CustomShowMessage.ShowMessage;
                    EventHandlerArgs messageArgs = new EventHandlerArgs();
                    messageArgs.Message = SelectedDoorLockInfo.TrRoom._room_no + "房间" + Constants.ClearCardSuccess;
                    ce(null, messageArgs);
                    if (roomCount == 1)
                    {
                        this.Close();
                    }
                }
                else
                {
                    StringBuilder str = new StringBuilder(40);
                    LockType.LockPYHDKey2006.LockPYHDKey2006.GetErrInfo(nRetCode, str);
                    CustomShowMessage.ShowMessage.Invoke(new object(), new EventHandlerArgs() { Message = Constants.ClearCardError + "," + str.ToString() });
                }
            }
            #endregion
            else
            {
                //客超需要先找到门锁对应的房号进行对比，防止门锁房间号和实际的住房不符,
                //如果有不符的需要提示此卡为XXX的卡，是否继续清卡
                string roomNoByCard = GetRoomNoByReadingCard();

                // The card is cleared only when its room matches the selected room. An empty
                // result from a failed read also counts as a mismatch.
                if (roomNoByCard != SelectedDoorLockInfo.TrRoom._room_no)
                {
                    CustomShowMessage.ShowMessageEventHandler ce = CustomShowMessage.ShowMessage;
                    EventHandlerArgs messageArgs = new EventHandlerArgs();
                    messageArgs.Message = "非本房间卡,请放入本房间卡";
                    ce(null, messageArgs);
                }
                else
                {
                    // The device is still initialized from GetRoomNoByReadingCard, so
                    // ClearLockCard follows after a one-second pause with no second InitDevice.
                    System.Threading.Thread.Sleep(1000);
                    string result = proxyObj.Invoke("ClearLockCard", objArray_Parameter);
                    ResetFPCR();
                    if (result.Contains("Success"))
                    {

                        // For lock types 1 to 5, every record of the room in this hotel is
                        // deleted. The room number comes from the card and equals the selected
                        // room at this point.
                        if (lock_type == 1 || lock_type == 2 || lock_type == 3 || lock_type == 5 || lock_type == 4)
                        {
                            RoomConnect.DeleteTRLockRecord(new TRLockRecord()
                                {
                                    _room_no = roomNoByCard,
                                    _hotel_code = User.GetUser()._hotel_code
                                });
                        }
                        cardData = (string)objArray_Parameter[1];
                        // Only the server count is lowered, by one, and only when it is positive;
                        // the in-memory TrRoom keeps its old count.
                        if (SelectedDoorLockInfo.TrRoom._card_num > 0 && SelectedDoorLockInfo.TrRoom._card_num != null)
                        {
                            RoomConnect.UpdateRoomLock(new TRRoom() { _id = this.SelectedDoorLockInfo.TrRoom._id, _card_num = SelectedDoorLockInfo.TrRoom._card_num - 1 });
                        }
                        
                        TUCheckInLog tuc = new TUCheckInLog();
                        tuc._hotel_code = User.GetUser()._hotel_code;
                        tuc._ip = User.GetUser()._ip;
                        tuc._creater = User.GetUser()._name;
                        tuc._room_no = SelectedDoorLockInfo.TrRoom._room_no;
                        // A successful clear is logged as type Y9-1 under Y9.
                        tuc._business_type = "Y9-1";
                        tuc._business_detail = "其它日志(清房卡成功:/房间号:" + tuc._room_no + "/操作时间：" + System.DateTime.Now + ")";
                        tuc._bigbusiness_type = "Y9";
                        tuc._create_time = DateTime.Now;
                        UserConnect.SaveUCheckInLog(tuc);
                        // Marks the room as cleared and shows how many rooms in this dialog's list
                        // have been cleared.
                        SelectedDoorLockInfo.ClearCardFlag = true;
                        Lbl_ClearCardTotal.Content = DoorList.Where(x => x.ClearCardFlag).Count();
                        CustomShowMessage.ShowMessageEventHandler ce = CustomShowMessage.ShowMessage;
                        EventHandlerArgs messageArgs = new EventHandlerArgs();
                        messageArgs.Message = Constants.ClearCardSuccess;
                        ce(null, messageArgs);
                        DestroyData();
                        //清完房卡之后下一条
                        if (Chk_IsAutoNextRecord.IsChecked == true)
                        {
                            NextRecord_OnClick(null, null);
                        }
                        if (roomCount == 1)
                        {
                            this.Close();
                        }
                    }
                    else
                    {
                        // A failed clear still disposes the device before the error is shown.
                        DestroyData();
                        CustomShowMessage.ShowMessageEventHandler ce = CustomShowMessage.ShowMessage;
                        EventHandlerArgs messageArgs = new EventHandlerArgs();
                        messageArgs.Message = Constants.ClearCardError + "," + result;
                        ce(null, messageArgs);
                    } 
                    
                }
            }
        }

        /// <summary>
        /// Empty handler, so nothing here cancels or delays closing.
        /// </summary>
        private void Preview_Closed(object sender, WindowPreviewClosedEventArgs e)
        {
        }

        /// <summary>
        /// Sends DisposeDevice with the current parameter array and reports a null or blank reply
        /// as "Success".
        /// </summary>
        private string DestroyData()
        {
            string result = proxyObj.Invoke("DisposeDevice", objArray_Parameter);
            if (String.IsNullOrWhiteSpace(result))
            {
                result = "Success";
            }
            return result;
        }

        /// <summary>
        /// Number of rooms in the dialog. When it is 1, successful make and clear operations close
        /// the window.
        /// </summary>
        private int roomCount;
        public bool BreakfastResult;
        /// <summary>
        /// The constructor's flag. Window_Load disables clearing for 1 and making for 3. MakeCard
        /// and SaveTUCheckInLog use 0, 1 and 2 to choose between a new card, a validity update and
        /// a new card logged as Y9-3.
        /// </summary>
        private int ret;

        /// <summary>
        /// 上一条
        /// </summary>
        private void PreRecord_OnClick(object sender, RoutedEventArgs e)
        {
            // IndexOf returns -1 when nothing is selected, so both no selection and the first row
            // stop here.
            int selectedIndex = this.RGV_RoomList.Items.IndexOf(RGV_RoomList.SelectedItem);
            if (selectedIndex <= 0)
            {
                return;
            }
            else
            {
                this.RGV_RoomList.SelectedItem = this.RGV_RoomList.Items[selectedIndex - 1];
                // The current room is switched directly from the new selection.
                this.SelectedDoorLockInfo = this.RGV_RoomList.SelectedItem as DoorLockModel;
                Txt_CurrentRoomNo.Text = SelectedDoorLockInfo.TrRoom._room_no;
                RGV_RoomList.Focus();
            }
        }

        /// <summary>
        /// 下一条
        /// </summary>
        private void NextRecord_OnClick(object sender, RoutedEventArgs e)
        {
            int selectedIndex;
            // With nothing selected the index starts at -1, so the first row is chosen. Example:
            // three rows with index 1 selected move to index 2, while index 2 is last and returns.
            // An empty grid gives Count - 1 = -1, which matches -1 and returns.
            if (RGV_RoomList.SelectedItem == null)
            {
                selectedIndex = -1;
            }
            else
            {
                selectedIndex = this.RGV_RoomList.Items.IndexOf(RGV_RoomList.SelectedItem);
            }
            if (selectedIndex == this.RGV_RoomList.Items.Count - 1)
            {
                return;
            }
            else
            {
                this.RGV_RoomList.SelectedItem = this.RGV_RoomList.Items[selectedIndex + 1];
                this.SelectedDoorLockInfo = this.RGV_RoomList.SelectedItem as DoorLockModel;
                Txt_CurrentRoomNo.Text = SelectedDoorLockInfo.TrRoom._room_no;
                RGV_RoomList.Focus();
            }
        }

        //是否是订房界面传递过来的值
        private int ctorCallFlag;

        private void Window_Load(object sender, RoutedEventArgs e)
        {
            // ret 1 disables the clear button and ret 3 disables the make button.
            if (ret == 1)
            {
                this.ClearCard.IsEnabled = false;
            }
            if (ret == 3)
            {
                this.MakeCard.IsEnabled = false;
            }
            // List mode shows the constructor's list as given and selects its first row. The
            // linked or team label is worked out from that first room.
            if (ctorFlag == 0)
            {
                this.RGV_RoomList.ItemsSource = DoorList;
                int count = DoorList.Count;
                // roomCount is set again from the list actually shown.
                roomCount = count;
                if (DoorList.Count > 0)
                {
                    this.RGV_RoomList.SelectedItem = this.RGV_RoomList.Items[0];
                    this.SelectedDoorLockInfo = this.RGV_RoomList.SelectedItem as DoorLockModel;
                    Lbl_Total.Content = count.ToString();
                    Txt_CurrentRoomNo.Text = SelectedDoorLockInfo.TrRoom._room_no;
                    Lbl_UnionOrTeam.Content = GetUnionOrTeam(DoorList.FirstOrDefault().TrRoom._room_code,
                                                             DoorList.FirstOrDefault().TrRoom._hotel_code,
                                                             ctorCallFlag);
                }
            }
            else
            {
                // Single-room mode rebuilds the list from the room's bookings, so the grid can
                // hold more rooms than the constructor received.
                List<DoorLockModel> doorLockList = new List<DoorLockModel>();
                doorLockList = GetDoorLockList(SelectedDoorLockInfo.TrRoom._room_code,
                                               SelectedDoorLockInfo.TrRoom._hotel_code, ctorCallFlag);
                int count = doorLockList.Count;
                roomCount = count;
                DoorList = new ObservableCollection<DoorLockModel>(doorLockList);
                this.RGV_RoomList.ItemsSource = DoorList;
                if (DoorList.Count > 0)
                {
                    // Finds the selected room by room number; SingleOrDefault requires room
                    // numbers to be unique within the list.
                    int i = DoorList.IndexOf(DoorList.Where(x => x.TrRoom._room_no == SelectedDoorLockInfo.TrRoom._room_no).SingleOrDefault());
                    this.RGV_RoomList.SelectedItem = this.RGV_RoomList.Items[i];
                    Txt_CurrentRoomNo.Text = SelectedDoorLockInfo.TrRoom._room_no;
                    Lbl_Total.Content = count.ToString();
                    Lbl_UnionOrTeam.Content = GetUnionOrTeam(SelectedDoorLockInfo.TrRoom._room_code,
                                                              SelectedDoorLockInfo.TrRoom._hotel_code, ctorCallFlag);
                }
            }

            int Lock_type = SelectedDoorLockInfo.TrRoom._lock_type ?? 0;

            // MakeCard reads this checkbox for lock types 4 and -1.
            if (Lock_type == 4 || lock_type == -1)
            {
                this.Chk_IsSameCard.Visibility = Visibility.Visible;
            }
            
        }

        #region 类级，双锁专用

        //锁类型
        private int lock_type;
        /// <summary>
        /// Lock settings of the selected room keyed by name. GetRoomLockInfo rebuilds it, it goes
        /// to the DLL as the first array element, and MakeCard edits it in place before writing.
        /// </summary>
        public Hashtable lockerParamInfo;

        //DLL名称
        private string dllName;

        /// <summary>
        /// Loads the selected room's lock DLL and invokes its methods by name.
        /// </summary>
        private ProxyObject proxyObj;

        /// <summary>
        /// Argument array for every proxy call. Element 0 is lockerParamInfo, and element 1 is the
        /// card data, which the code reads back after each call.
        /// </summary>
        private Object[] objArray_Parameter;

        #endregion 类级，双锁专用
        /// <summary>
        /// Every row change reloads the room's lock settings and DLL through GetRoomLockInfo. This
        /// is the only place that creates proxyObj and lockerParamInfo.
        /// </summary>
        private void RGV_RoomList_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            SelectedDoorLockInfo = RGV_RoomList.SelectedItem as DoorLockModel;
            Txt_CurrentRoomNo.Text = SelectedDoorLockInfo.TrRoom._room_no;
            GetRoomLockInfo();
        }
    }
}
