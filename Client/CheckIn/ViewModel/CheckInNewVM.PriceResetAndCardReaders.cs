/*
 * Part of the check-in view model: it works out each room's activity list, price, breakfast count
 * and price-plan code from the selected customer and check-in type, sets up the form's starting
 * state, and runs two polling timers that read ID cards and member cards. The per-room resets
 * depend on each other in order: ResetRoomEvent fills the room's activity list and selects an
 * entry, ResetRoomPrice queries the price for that selected activity, and ResetHousePlan derives
 * the plan code from the check-in type, customer type, activity and hand-price flag. Rooms whose
 * plan is FJFASGFJ are left alone by these resets unless isFromGaiJia is true. The timer callbacks
 * run on worker threads and pass message boxes, rebinding and image creation to
 * Application.Current.Dispatcher.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;
using Model.BaseModel;
using Model.Common;
using Model.UserService;
using Model.UserModels;
using Model.ServiceConnect;
using Model.HotelService;
using Model.RoomService;
using Model.MessageService;
using Model.ViewModel;
using Model.StatusReport;
using Model.Report;
using Common;
using Common.CommonWindow;
using Common.Event;
using Common.CommonViewModel;
using System.IO;
using Common.Expand;
using System.Windows.Documents;
using Common.Control;
using Common.Log;
using log4net;
using Telerik.Windows.Controls.GridView;
using Common.Device;
using Common.Config.ConfigTemplate;
using System.Collections.Concurrent;

using Common.ViewModelBase;
using System.Threading;
using Common.Assistent;
using Model.ViewModelModel;
using Common.Control.Notification;
using Common.DataTableOpt;
using Common.Utils;
using Common.InterfaceFile.ID;
using TUMember = Model.UserService.TUMember;

namespace CheckIn.ViewModel
{
    public partial class CheckInNewVM : BaseViewModel
    {

        #region Common

        #region Custom

        /// <summary>
        /// 切换活动，原手工房价无法改变；房价计划重置
        /// </summary>
        /// <param name="ctuCheckin"></param>
        private void ResetRoomEvent(CTUCheckIn ctuCheckin, bool isFromGaiJia = false)
        {
            // ResetHousePlan assigns FJFASGFJ when the order's _is_handprice is 1, so a
            // hand-priced room keeps its activity list here unless the call passes isFromGaiJia.
            if (ctuCheckin.RoomPricePlan == Constants.FJFASGFJ && !isFromGaiJia)
                return;
            // The target code starts as the member type, or the literal "targetcode" when that is
            // null. Customer types 2 and 3 replace it with the customer code below.
            int eventtype = 0;
            string targetcode = SelectedCustomer.MemberType;
            if (SelectedCustomer.MemberType == null)
                targetcode = "targetcode";

            // Customer type maps to an event type: "1" to 4, "2" to 5, "3" to 6, anything else to
            // 8. For example, customer type "2" with code C queries event type "5" with target C.
            switch (SelectedCustomer.CustomerType)
            {
                case "1":
                    eventtype = 4;
                    break;
                case "2":
                    eventtype = 5;
                    targetcode = SelectedCustomer.CustomerCode;
                    break;
                case "3":
                    eventtype = 6;
                    targetcode = SelectedCustomer.CustomerCode;
                    break;
                default:
                    eventtype = 8;
                    break;
            }
            // Activities are filtered by the room's type code, the event type passed as a string,
            // and the target code.
            List<Model.HotelService.THEventMain> list = commEventMain.GetEventMain(ctuCheckin._trRoomField._room_type_code, eventtype.ToString(), targetcode);
            // Real activities are offered only when some exist, the check-in is CheckNormal and
            // the order type is not "8". In every other case the room gets the single placeholder
            // built in the else branch.
            if (list.Count > 0 && CheckInType == (int)CheckInTypeEnum.CheckNormal && ctuCheckin._tuOrderField._order_type != "8")
            {
                ctuCheckin.EventRoomPriceTypeList.Clear();
                foreach (var main in list)
                {

                    EventRoomPriceType roomprice = new EventRoomPriceType(main, ctuCheckin._trRoomField._room_type_code);
                    ctuCheckin.EventRoomPriceTypeList.Add(roomprice);
                    // SelectActivitytype is set to element 0 on every pass, so after the loop the
                    // first activity is selected. ResetRoomPrice and ResetHousePlan both read that
                    // selection.
                    ctuCheckin.SelectActivitytype = ctuCheckin.EventRoomPriceTypeList[0];
                }
            }
            else
            {
                ctuCheckin.EventRoomPriceTypeList.Clear();
                // ResetHousePlan compares Event_name with "无" to decide whether an activity plan
                // applies, so this placeholder must keep that name.
                ctuCheckin.EventRoomPriceTypeList.Add(new EventRoomPriceType()
                {
                    Event_pattern_id = 5,
                    Event_name = "无"
                });
                ctuCheckin.SelectActivitytype = ctuCheckin.EventRoomPriceTypeList[0];

            }

        }

        /// <summary>
        /// 重置房价
        /// </summary>
        /// <param name="ctuCheckin"></param>
        private void ResetRoomPrice(CTUCheckIn ctuCheckin, bool isFromGaiJia = false)
        {
            if (ctuCheckin.RoomPricePlan == Constants.FJFASGFJ && !isFromGaiJia)
                return;
            // The room is flagged as modified before the price query runs.
            ctuCheckin.IsModify = true;
            // The target id stays empty for customer types other than 1–3. Type 1 uses the member
            // type and types 2 and 3 use the customer code.
            string targetid = "";
            switch (SelectedCustomer.CustomerType)
            {
                case "1":
                    targetid = SelectedCustomer.MemberType;
                    break;
                case "2":
                    targetid = SelectedCustomer.CustomerCode;
                    break;
                case "3":
                    targetid = SelectedCustomer.CustomerCode;
                    break;
            }
            // The price depends on ctuCheckin.SelectActivitytype.Event_code, so this expects
            // ResetRoomEvent to have filled and selected the room's activity first.
            RoomPriceModelNew priceResult = commEventMain.GetRoomPrice(ctuCheckin._trRoomField._room_type_code, 
                CheckInType, SelectedCustomer.CustomerType, targetid, SelectedCheckInStandard.StandardCode, 
                ctuCheckin.SelectActivitytype.Event_code, User.GetUser()._hotel_code);
            // The queried price and breakfast count overwrite the order's values. The branches
            // below may replace the breakfast count again.
            ctuCheckin._tuOrderField._price = priceResult.RoomPrice;
            ctuCheckin._tuOrderField._breakfast = priceResult.BreakFastNum.ToString();
            // For hour rooms, the breakfast count comes from the hotel's hour-room row whose
            // _z_code equals the standard code. If no row matches, the value from GetRoomPrice
            // stays.
            if (CheckInType == (int)CheckInTypeEnum.CheckFanHour)//钟点房
            {
                ObservableCollection<TRHourRoom> hourroom = RoomConnect.SearchRHourRoom(new TRHourRoom() { _hotel_code = User.GetUser()._hotel_code });
                TRHourRoom room = hourroom.Where(p => p._z_code == SelectedCheckInStandard.StandardCode).FirstOrDefault();
                if (room != null)
                {
                    ctuCheckin._tuOrderField._breakfast = room._breakfast_num.ToString();
                }
            }
            else if (CheckInType == (int)CheckInTypeEnum.CheckFanSpecailPrice)//特殊房
            {
                // Special-price rooms are searched by hotel and plan code and then matched again
                // on _plan_code locally. If no row matches, the breakfast count from GetRoomPrice
                // stays.
                ObservableCollection<TRSpecialRoom> hourroom = RoomConnect.SearchRSpecialRoom(new TRSpecialRoom() { _hotel_code = User.GetUser()._hotel_code, _plan_code = SelectedCheckInStandard.StandardCode });
                TRSpecialRoom room = hourroom.Where(p => p._plan_code == SelectedCheckInStandard.StandardCode).FirstOrDefault();
                if (room != null)
                {
                    ctuCheckin._tuOrderField._breakfast = room._breakfast_num.ToString();
                }
            }
        }

        /// <summary>
        /// 重置自动早餐的数量
        /// </summary>
        /// <param name="ctuCheckin"></param>
        private void ResetBreakFastNum(CTUCheckIn ctuCheckin)
        {
            // Unlike ResetRoomPrice, this passes CustomerCode as the target for every customer
            // type and writes only the breakfast count, leaving the price unchanged.
            RoomPriceModelNew priceResult = commEventMain.GetRoomPrice(ctuCheckin._trRoomField._room_type_code,
                CheckInType, SelectedCustomer.CustomerType, SelectedCustomer.CustomerCode, SelectedCheckInStandard.StandardCode,
                ctuCheckin.SelectActivitytype.Event_code, User.GetUser()._hotel_code);
            ctuCheckin._tuOrderField._breakfast = priceResult.BreakFastNum.ToString();
        }

        /// <summary>
        /// 重置房价计划
        /// </summary>
        /// <param name="ctuCheckin"></param>
        private void ResetHousePlan(CTUCheckIn ctuCheckin, bool isFromGaiJia = false)
        {
            if (ctuCheckin.RoomPricePlan == Constants.FJFASGFJ && !isFromGaiJia)
                return;
            // C# matches case labels regardless of where default appears, so hour, special-price
            // and free check-ins get fixed plans and every other check-in type uses the
            // customer-type mapping.
            switch (CheckInType)
            {
                default:
                    switch (SelectedCustomer.CustomerType)
                    {
                        case "1":
                            ctuCheckin.RoomPricePlan = Constants.FJFAHY;
                            break;
                        case "2":
                            ctuCheckin.RoomPricePlan = Constants.FJFADW;
                            break;
                        case "3":
                            ctuCheckin.RoomPricePlan = Constants.FJFAZJ;
                            break;
                        default:
                            ctuCheckin.RoomPricePlan = Constants.FJFASK;
                            break;
                    }
                    break;
                case (int)CheckInTypeEnum.CheckFanHour:
                    ctuCheckin.RoomPricePlan = Constants.FJFAZD;
                    break;
                case (int)CheckInTypeEnum.CheckFanSpecailPrice:
                    ctuCheckin.RoomPricePlan = Constants.FJFATS;
                    break;
                case (int)CheckInTypeEnum.CheckFanFree:
                    ctuCheckin.RoomPricePlan = Constants.FJFAMF;
                    break;
            }
            // Later assignments win: an activity other than "无" overrides the base plan, and a
            // hand price overrides both. For example, a member customer with an activity selected
            // and _is_handprice 1 ends with FJFASGFJ.
            if (ctuCheckin.SelectActivitytype.Event_name != "无")
                ctuCheckin.RoomPricePlan = Constants.FJFAHDFJ;
            if (ctuCheckin._tuOrderField._is_handprice == 1)
                ctuCheckin.RoomPricePlan = Constants.FJFASGFJ;
        }

        #endregion

        /// <summary>
        /// 入住标准改变，进行联动
        /// </summary>
        public void CheckInStandardChange()
        {
            // Only the price and breakfast are recalculated per room here. Activity lists and plan
            // codes are not reset, and the departure time is refreshed once after the loop.
            foreach (CTUCheckIn ctuCheckin in CheckInList)
            {
                ResetRoomPrice(ctuCheckin);
            }
            ResetOuttime();
        }
        /// <summary>
        /// 物理卡住宿信息
        /// </summary>
        /// <param name="txtname"></param>
        public void TextChanged(string txtname)
        {
            // Any non-empty text searches guests by _spell, taking the first page of 20. The popup
            // opens only when the search returns at least one guest.
            if (txtname.Length >= 1)
            {
                TUGuest tuguest = new TUGuest();
                tuguest._spell = txtname;
                TuGuestCollection = UserConnect.SearchUGuestPage(tuguest, new PageUtil { _pageIndex = 1, _pagesize = 20 }).List;
                if (TuGuestCollection.Count > 0)
                {
                    IsOpenVm = true;
                }
                else
                {
                    IsOpenVm = false;
                }
            }
            else
                IsOpenVm = false;
        }

        /// <summary>
        /// Sets defaults for the check-in form, starts the authorization-config load on a
        /// background thread, and starts the card-reader timers when their DLL names are
        /// configured.
        /// </summary>
        private void CommonInit()
        {
            IsBreakFast = true;
            commEventMain.GetInUseEventMain(DateTime.Now);
            lcCheckInTime = HotelConnect.SearchHSysConstant(new THSysConstant { _hotel_code = User.GetUser()._hotel_code, _code = "C-LCRZ" }).Single()._first_value;

            //控制是否开启权限校验的系统配置
            configThread = new Thread(GetAuthorizedConfig);
            // A background thread does not keep the process alive. Its result reaches
            // CreditInNetSignFlag asynchronously, so code running right after CommonInit may still
            // see the earlier value.
            configThread.IsBackground = true;
            configThread.Priority = ThreadPriority.Highest;
            configThread.Start();
            // The numeric _cert_type is used directly as an index into CertTypeList, so "0"
            // selects the first entry.
            if (MainGuest._cert_type == null)
                SelectedCertType = CertTypeList[0];
            else
                SelectedCertType = CertTypeList[Convert.ToInt16(MainGuest._cert_type)];
            // A null sex or 1 selects the first entry and 2 selects the second. Any other value
            // leaves SelectedSex as it was.
            if (MainGuest._sex == null)
                SelectedSex = SexList[0];
            else
            {
                if (MainGuest._sex == 1)
                    SelectedSex = SexList[0];
                else if (MainGuest._sex == 2)
                    SelectedSex = SexList[1];
            }
            if (CallLevelList.Any())
                SelectedCallLevel = CallLevelList[0];
            // Sales staff are the users whose _salesman is 1. The current user is preselected as
            // the blacklisting user.
            UserList = CommonFun.GetAllUserByHotel();
            ReUserList = UserList.Where(x => x._salesman == 1).ToObservableCollection();
            NationList = CommonFun.InitNation();
            SelectedNation = NationList.FirstOrDefault();
            if (UserList.Count > 0 && UserList != null)
                SelectedBlackUser = UserList.Where(x => x._user_id == User.GetUser()._user_id).FirstOrDefault();

            MaleObc = CommonFun.GetTeamMaleTemplate();
            if (MaleObc.Count > 0 && MaleObc != null)
                SelectTuMale = MaleObc[0];
            // Fallback defaults: guest source KYSK when there is no customer code, check-in type 1
            // when it is 0, and channel BRSK when none is set. These are applied before the
            // standard and departure time are reset.
            if (SelectedCustomer.CustomerCode == null)
                GuestSource = Constants.KYSK;
            if (CheckInType == 0)
                CheckInType = 1;
            if (CheckInChannel == null)
                CheckInChannel = Constants.BRSK;
            DayNum = 1;
            ResetCheckinStand();
            ResetOuttime();
            // Each reader timer starts only when its DLL name field is non-empty.
            if (!string.IsNullOrEmpty(_dllName))
                GenerateTimer();
            if (!string.IsNullOrEmpty(_memberdll))
                MemberReaderTimer();
        }

        /// <summary>
        /// Runs on configThread. An exception is logged and leaves CreditInNetSignFlag unchanged.
        /// </summary>
        private void GetAuthorizedConfig()
        {
            try
            {
                CreditInNetSignFlag = CommonFun.GetAuthorizedConfig();
            }
            catch (Exception e)
            {
                ILog log = LogManager.GetLogger(typeof(CheckInNewVM));
                log.Error(e.Message);
            }
        }
        /// <summary>
        /// 初始化身份证定时器
        /// </summary>
        private void GenerateTimer()
        {
            _idReaderTimer = new System.Timers.Timer();
            // The local setting is in seconds and is multiplied by 1000. A blank setting gives
            // 3000 ms, and "5" gives 5000 ms.
            int TimeSetting = string.IsNullOrEmpty(LocalConfigProperties.GetLocalSettingTime().Trim())
                                  ? 3000
                                  : int.Parse(LocalConfigProperties.GetLocalSettingTime().Trim()) * 1000;
            _idReaderTimer.Interval = TimeSetting;   //设置响应时间间隔
            _idReaderTimer.Elapsed += new System.Timers.ElapsedEventHandler(idTimer_Elapsed);
            _idReaderTimer.Start();
        }

        /// <summary>
        /// 初始化会员卡读卡定时器
        /// </summary>
        private void MemberReaderTimer()
        {
            _memberReaderTimer = new System.Timers.Timer();
            // The member-card reader is polled every 2000 ms.
            _memberReaderTimer.Interval = 2000;   //设置响应时间间隔
            _memberReaderTimer.Elapsed += new System.Timers.ElapsedEventHandler(_memberReaderTimer_Elapsed);
            _memberReaderTimer.Start();
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why UI work in this
        /// method goes through the dispatcher.
        /// </summary>
        private void _memberReaderTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                Action action = null;
                string iJg = null;
                // Cards are read only while lockmember is "1". Otherwise the first tick stops the
                // timer.
                if (lockmember == "1")
                {
                    bool isFileExists = Common.InterfaceFile.Mcard.McardInterface.FileExists();
                    if (!isFileExists)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.MemberFileNotExists });
                            StopTimer();
                        }));
                        return;
                    }
                    string strcardNo;
                    // ReadCard reports its status through iJg. Only "Success" continues, and any
                    // other status ends the tick quietly while polling goes on.
                    strcardNo = Common.InterfaceFile.Mcard.McardInterface.ReadCard(out iJg);
                    if (iJg.Equals("Success"))
                    {
                        ObservableCollection<TUMember> dd = UserConnect.SearchUMember(new TUMember()
                        {
                            _card_no = strcardNo
                        });
                        // An unknown card shows a message and stops the timer, so no further cards
                        // are read until it is restarted.
                        if (dd.Count <= 0)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "没有会员信息！" });
                                StopTimer();
                            }));
                            return;
                        }
                        // Only member states 2 and 3 are accepted. Any other state is reported as
                        // lost or cancelled and stops the timer.
                        if (dd.First()._member_state != 2 && dd.First()._member_state != 3)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "该会员卡已挂失或者注销！" });
                                StopTimer();
                            }));
                            return;
                        }

                        // The first guest with the member's archive number becomes the main guest.
                        // The customer is switched to type "1" with the account number as its
                        // code, so later price resets take the member path.
                        TUGuest model = UserConnect.SearchUGuest(new TUGuest()
                        {
                            _archives_no = dd.First()._archives_no
                        }).First();
                        MainGuest = model;
                        SelectedCustomer.ArchivesNo = dd.First()._archives_no;
                        SelectedCustomer.CustomerType = "1"; //宾客类型
                        SelectedCustomer.CustormerName = model._name;//账单姓名

                        SelectedCustomer.CustomerCode = dd.First()._acc_no;//账单编号类型
                        if (MainGuest._black == 1)
                            SelectedBlackUser = UserList.Where(cc => cc._user_id == MainGuest._black_creater).FirstOrDefault();
                        action = new Action(() =>
                        {
                            // Rebinding uses mode 1 for a member card, while the ID-card path uses
                            // -1.
                            ResetBind(model, 1);
                        });
                        Application.Current.Dispatcher.Invoke(action);
                    }
                }
                else
                {
                    StopTimer();
                }
            }
            catch (System.Exception ex)
            {
                // Any failure in a tick is shown in a message box from the timer thread and
                // logged. The timer keeps running.
                MessageBox.Show(ex.Message);
                ILog log = LogManager.GetLogger(typeof(CheckInNewVM));
                log.Error(ex.Message);
            }
        }

        /// <summary>
        /// 定时器触发对象
        /// </summary>
        private void idTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                string iJg = null;
                // When the ID reader file is missing, a message is shown and the timer stops
                // before the window closes.
                bool isFileExists = IdInterface.FileExists();
                if (!isFileExists)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.IDFileNotExists });
                        StopTimerBeforeClosed();
                    }));
                    return;
                }
                // ReadCard fills iJg by reference. A result with a null _cert_no means no card was
                // read, and the tick does nothing.
                TUGuest cardModel = IdInterface.ReadCard(ref iJg);
                //返回身份证号码不为空时为身份证模式
                if (cardModel._cert_no != null)
                {
                    #region 客人赋值,做客人信息的判断

                    // With no rooms yet, the card's guest becomes the main guest with cert type
                    // "0", which is index 0 of CertTypeList as used in CommonInit.
                    if (CheckInList.Count == 0)
                    {
                        MainGuest = cardModel;
                        MainGuest._cert_type = "0";
                    }
                    else
                    {
                        //判断设置控制身份证是否能同一房间入住
                        if (GetSameControl(cardModel))
                        {
                            // GetSameControl returns true when the duplicate was blocked and the
                            // user was already told, so the card is ignored.
                            return;
                        }
                        //提醒替代多间房之间的动作
                        GetMoereRoom(cardModel);
                        // The main guest is taken from the first room. It is set to null when that
                        // guest has no certificate number and the card's number differs.
                        MainGuest = CheckInList[0]._tuGestField;
                        if (string.IsNullOrEmpty(MainGuest._cert_no)
                            && cardModel._cert_no != MainGuest._cert_no)
                            MainGuest = null;
                    }

                    #endregion

                    //获取身份证照片
                    GetMainGuestImage();
                    // After the photo is loaded, the guest is rebound on the UI thread. The sex
                    // mapping that follows treats 0 and 2 as SexList[1], whereas CommonInit maps
                    // only 2 to it.
                    Application.Current.Dispatcher.Invoke(new Action(() => { ResetBind(MainGuest, -1); }));
                    //赋值性别
                    SelectedSex = MainGuest._sex == null ? SexList[0] : ((MainGuest._sex == 0 || MainGuest._sex == 2) ? SexList[1] : SexList[0]);
                    //赋值民族
                    SelectedNation = MainGuest._nation == null ? NationList.FirstOrDefault() : NationList.Where(p => p.NationId == MainGuest._nation).FirstOrDefault();

                    // For a blacklisted guest, the user who blacklisted them is preselected.
                    if (MainGuest._black == 1)
                        SelectedBlackUser = UserList.Where(cc => cc._user_id == MainGuest._black_creater).FirstOrDefault();
                }
            }
            catch (System.Exception ex)
            {
                log.Error(ex.Message + "----" + ex);
            }
        }

        /// <summary>
        /// A zero-length photo is set to null. Otherwise the bytes are wrapped in a rewound stream
        /// and decoded into IdImage on the UI thread, and the bitimage field is cleared afterwards.
        /// </summary>
        private void GetMainGuestImage()
        {
            if (MainGuest._photo != null)
            {
                if (MainGuest._photo.Length <= 0)
                {
                    MainGuest._photo = null;
                    return;
                }
                MemoryStream stream = new MemoryStream(MainGuest._photo);
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (MainGuest._photo != null)
                    {
                        bitimage = new BitmapImage();
                        bitimage.BeginInit();
                        bitimage.StreamSource = stream;
                        bitimage.EndInit();
                        IdImage = bitimage;
                        bitimage = null;
                    }
                }));
            }
        }
        /// <summary>
        /// Sex maps only 2 to SexList[1]. Nation uses First, so a non-null _nation must match an
        /// entry in NationList.
        /// </summary>
        public void GetMainGuestImageBySystem(long id)
        {
            SelectedSex = MainGuest._sex == null ? SexList[0] : (MainGuest._sex == 2 ? SexList[1] : SexList[0]);
            SelectedNation = MainGuest._nation == null ? NationList[0] : NationList.Where(p => p.NationId == MainGuest._nation).First();
            
            if (MainGuest._black == 1)
                SelectedBlackUser = UserList.Where(cc => cc._user_id == MainGuest._black_creater).FirstOrDefault();
            // Photo bytes for the given guest id are fetched from the stored files.
            // MainGuest._photo is replaced only when some bytes come back.
            byte[] bytes = HotelConnect.SearchBlobFile("t_u_guest", id, "宾客相片");
            if (bytes != null)
            {
                MainGuest._photo = bytes;
            }
            if (MainGuest._photo != null)
            {
                // Unlike GetMainGuestImage, an empty array is left in place rather than being set
                // to null.
                if (MainGuest._photo.Length <= 0)
                    return;
                MemoryStream stream = new MemoryStream(MainGuest._photo);
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    bitimage = new BitmapImage();
                    bitimage.BeginInit();
                    bitimage.StreamSource = stream;
                    bitimage.EndInit();
                    IdImage = bitimage;
                    bitimage = null;
                }));
            }
        }
        /// <summary>
        /// When same-room control is on, a duplicate is blocked only if a room's guest has the
        /// card's certificate number and the list holds more than one room. For example, with two
        /// rooms and a card matching room 1's guest, it shows a message and returns true; with a
        /// single room the same card is allowed.
        /// </summary>
        private bool GetSameControl(TUGuest tugest)
        {
            if (HousekeepSetControl.SameRoomControl())
            {
                var result = CheckInList.Where(p => p._tuGestField._cert_no == tugest._cert_no);
                if (result.Count() > 0 && CheckInList.Count() > 1)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "同一证件只能入住一间房" });
                    }));
                    return true;
                }
                return false;
            }
            return false;
        }

        #endregion
    }
}
