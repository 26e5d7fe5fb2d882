/*
 * Part of the check-in view model that fills the check-in rows (CheckInList) and the main guest
 * (MainGuest), either from one chosen room or from a reservation, and runs the customer-source
 * picker. Both setup paths call CommonInit first, then build CheckInList, give its first row
 * MainGuest, and run the per-row ResetRoomEvent/ResetHousePlan helpers, so those helpers see
 * finished rows. GetCheckInChannel and the two history methods turn reservation and past-stay data
 * into display text (CheckInChannel, ConsumptionRecordStr). The ID-reader timer is stopped before
 * the customer dialog opens and GenerateTimer is called after it closes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Transactions;
using System.Windows;
using System.Windows.Controls;
using Common;
using Common.BundleManager;
using Common.CommBusiness;
using Common.Control;
using Common.Events;
using Common.Extensions;
using Common.Printer;
using Common.Prompt;
using Common.ServiceConnect;
using Common.Utils;
using Common.ViewModelBase;
using log4net;
using Microsoft.Practices.Prism.Commands;
using Model.Common;
using Model.Common.SMSMessageTemplate;
using Model.HotelModels;
using Model.HotelService;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Telerik.Windows.Controls;
using System.Security.Cryptography;
using System.Timers;
using Common.CommonView;
using Common.RoomHelper;
using TUMember = Model.UserService.TUMember;


namespace CheckIn.ViewModel
{
    public partial class CheckInNewVM : BaseViewModel
    {
        /// <summary>
        /// Returns true, after showing a message on the UI thread, when the same-room control is on
        /// and the guest either has no certificate number or shares it with more than one row of
        /// CheckInList. The count includes the guest's own row if it is already in the list: with
        /// rows holding certificates "A", "A" and "B", a guest with "A" gives a count of 2 and is
        /// blocked, while a guest with "B" gives 1 and passes. When the control is off the result
        /// is always false.
        /// </summary>
        private bool GetSameControlagain(TUGuest tugest)
        {
            if (Common.Control.HousekeepSetControl.SameRoomControl())
            {
                var querylist = CheckInList.Where(p => p._tuGestField._cert_no == tugest._cert_no);
                // A blank certificate number is blocked here as well, so with the control on every
                // guest must carry a certificate to pass.
                if (string.IsNullOrWhiteSpace(tugest._cert_no)|| querylist.Count()>1)
                {

                    // Dispatcher.Invoke runs the message box on the UI thread and waits for it, so
                    // this check can be called from a non-UI thread such as a timer callback.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs()
                        {
                            Message ="同一证件只能入住一间房"
                        });

                    }));
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Shuts down the ID-reader timer. Nothing happens when the timer is null or already
        /// disabled. Once disposed, the timer in the field cannot be started again, so a later
        /// restart needs a new timer; ExecSelectKyCommand calls GenerateTimer for that after its
        /// dialog closes.
        /// </summary>
        public void StopTimerBeforeClosed()
        {
            if (_idReaderTimer!=null&&_idReaderTimer.Enabled)
            {
                _idReaderTimer.Stop();
                _idReaderTimer.Enabled = false;
                 _idReaderTimer.Dispose();
            }

        }
        /// <summary>
        /// Same shutdown as StopTimerBeforeClosed, but for the member-card reader timer; a null or
        /// disabled timer is left alone.
        /// </summary>
        public void StopTimer()
        {
            if (_memberReaderTimer != null && _memberReaderTimer.Enabled)
            {
                _memberReaderTimer.Stop();
                _memberReaderTimer.Enabled = false;
                _memberReaderTimer.Dispose();
            }

        }
        #region 获取主宾

        /// <summary>
        /// Puts a guest (for example one read from an ID card) into the first empty guest slot. A
        /// slot is empty when its certificate number or its name is blank. Rows the user has
        /// selected come first; the whole CheckInList is used only when nothing is selected. Only
        /// one slot is filled per call, and nothing changes when no slot is empty.
        /// </summary>
        private void GetMoereRoom(TUGuest getguest)
        {
            var selectroomscount = SelectCheckInLists.Count;
            if (selectroomscount > 0)
            {
               
                for (var i = 0; i < selectroomscount; i++)
                {
                    if (string.IsNullOrEmpty(SelectCheckInLists[i]._tuGestField._cert_no) ||
                        string.IsNullOrEmpty(SelectCheckInLists[i]._tuGestField._name))
                    {
                        // The row takes the guest object itself, not a copy, so setting _cert_type
                        // on the row also changes the getguest instance the caller passed in.
                        SelectCheckInLists[i]._tuGestField = getguest;
                        // The certificate type is forced to "0" for any guest placed by this
                        // method, whatever type the guest carried before.
                        SelectCheckInLists[i]._tuGestField._cert_type = "0";
                        // The order's certificate number and name are copied too, so the guest
                        // record and the order record of the row stay in step.
                        SelectCheckInLists[i]._tuOrderField._cred_no = getguest._cert_no;
                        SelectCheckInLists[i]._tuOrderField._name = getguest._name;
                        break;
                    }
                }
            }
            else
            {
                for (var i = 0; i < CheckInList.Count(); i++)
                {
                    // For rows after the first, a slot is only filled when the row before it has a
                    // certificate number, so guests go into the rows in order. With rows [filled,
                    // empty, empty], index 1 is chosen. If row 0 is still empty, the loop stops at
                    // i = 0 instead.
                    if (i >= 1)
                    {
                        if ((string.IsNullOrEmpty(CheckInList[i]._tuGestField._cert_no) ||
                             string.IsNullOrEmpty(CheckInList[i]._tuGestField._name)) &&
                            !string.IsNullOrEmpty(CheckInList[i - 1]._tuGestField._cert_no))
                        {
                            CheckInList[i]._tuGestField = getguest;
                            CheckInList[i]._tuGestField._cert_type = "0";
                            CheckInList[i]._tuOrderField._cred_no = getguest._cert_no;
                            CheckInList[i]._tuOrderField._name = getguest._name;

                            break;
                        }
                    }
                    else if (string.IsNullOrEmpty(CheckInList[i]._tuGestField._cert_no) ||
                             string.IsNullOrEmpty(CheckInList[i]._tuGestField._name))
                    {
                        CheckInList[i]._tuGestField = getguest;
                        CheckInList[i]._tuGestField._cert_type = "0";
                        CheckInList[i]._tuOrderField._cred_no = getguest._cert_no;
                        CheckInList[i]._tuOrderField._name = getguest._name;
                        
                        break;
                    }
                }
            }
        }
        #endregion
        #region 初始化

        #region 独立入住

        /// <summary>
        /// Sets up a walk-in check-in for one room. CommonInit resets the shared state first. A
        /// single row is then built from the room data, and the row's event, price and house plan
        /// are reloaded.
        /// </summary>
        private void InitWithRoom(CheckInRoomModel chenkInRoom)
        {
            CommonInit();
            // When the room code is empty no row is added, and the block below runs only if
            // CheckInList already holds rows.
            if (!string.IsNullOrEmpty(chenkInRoom.RoomCode))
            {
                CheckInList.Add(new CTUCheckIn());
                CheckInList[0]._trRoomField._room_code = chenkInRoom.RoomCode;
                
                CheckInList[0]._trRoomField._room_no = chenkInRoom.RoomNo;
                CheckInList[0]._trRoomField._room_type_code = chenkInRoom.RoomTypeCode;
                CheckInList[0].RoomTypeName = chenkInRoom.RoomType;

                // The room number is passed to GetGuestInofobyPolice before the first row's guest
                // is set to MainGuest below.
                GetGuestInofobyPolice(chenkInRoom.RoomNo,0);
               
            }
            #region 初始化对象
            if (CheckInList.Any())
            {
                // The first row shares the MainGuest instance, so edits to the main guest show up
                // in that row.
                CheckInList[0]._tuGestField = MainGuest;
                foreach (var chenkInRoomModel in CheckInList)
                {
                    // The false argument is passed to all three reset helpers on this setup path.
                    // They run in this order: event, then price, then house plan.
                    ResetRoomEvent(chenkInRoomModel, false);
                    //获取房间价格
                    ResetRoomPrice(chenkInRoomModel, false);
                    //获取房费计划
                    ResetHousePlan(chenkInRoomModel, false);
                }
            }
            #endregion

        }

        #endregion
        #region 预定单
        /// <summary>
        /// Sets up a check-in from a reservation. It copies the reservation header into the view
        /// state: group or single mode, main guest, receptionist, channel, check-in type and
        /// customer source. It then turns each reserved room that has a room number and state "0"
        /// into a row and restores each row's activity selection.
        /// </summary>
        private void InitWithDestine(DestineManagementBusModel model)
        {
            IsDestineCheckIn = true;
            ReserveModel = model._Reserve;
            reserverday = model._Reserve._daynum.Value;//预约的天数
            // Every reserved room is added to ReserveRoomListModel, including the ones that are
            // filtered out of CheckInList further down.
            model._ReserveRoomList.ToList().ForEach(x =>
            {
                ReserveRoomListModel.Add(x._ReserveRoom);
            });
            CheckInVisibility = Visibility.Visible;
            SelectRoomVisibility = Visibility.Collapsed;

            CTUCheckIn newCheckInItem = new CTUCheckIn();

            // CommonInit runs after the visibility flags above are set and before the fields below
            // are filled, so those fields are not reset by it.
            CommonInit();
            // _isgroup 0 means a single booking and selects index 0 with IsModify off. Any other
            // value selects index 1, turns IsModifyLeft off and takes the group name.
            if (model._Reserve._isgroup == 0)
            {
                SelectedCheckInIndex = 0;
                IsModify = false;
            }
            else
            {
                SelectedCheckInIndex = 1;
                IsModifyLeft = false;
                GroupName = model._Reserve._groupname;
            }
            MainGuest._name = model._Reserve._name;
            MainGuest._mobile = model._Reserve._mobile;
            MainGuest._cert_no = model._Reserve._cred_no;
            // Looks up a stored guest by the reservation's name and certificate number. When one
            // is found, its profile fields (including the blacklist data) are copied onto
            // MainGuest. The name, mobile and certificate number from the reservation are kept.
            var gest = UserConnect.SearchUGuest(new TUGuest() { _name = MainGuest._name, _cert_no = MainGuest._cert_no }).FirstOrDefault();
            if (gest != null)
            {
                MainGuest._nationality = gest._nationality;
                MainGuest._need = gest._need;
                MainGuest._birthday = gest._birthday;
                MainGuest._email = gest._email;
                MainGuest._regions = gest._regions;
                MainGuest._weixin = gest._weixin;
                MainGuest._qq = gest._qq;
                MainGuest._hobby = gest._hobby;
                MainGuest._black = gest._black;
                MainGuest._black_time = gest._black_time;
                MainGuest._black_reason = gest._black_reason;
                MainGuest._company = gest._company;
                MainGuest._address = gest._address;
                MainGuest._remark = gest._remark;
            }
            // SelectThUser is null when no user in ReUserList matches the reservation's
            // receptionist id.
            SelectThUser = ReUserList.Where(cc => cc._user_id == model._Reserve._receptionist).FirstOrDefault();
            SelectedNation = NationList.FirstOrDefault();
            // CertTypeList must hold at least one entry here, or the index throws.
            SelectedCertType = CertTypeList[0];
            DayNum = model._Reserve._daynum.Value;
            #region 界面显示
            CheckInChannel = GetCheckInChannel(model._Reserve._order_source, model._Reserve._order_type);
            //客源一切换，标准被选中
            if (model._Reserve._standard_type == "1")
            {
                CheckInType = 1;
            }
            else if (model._Reserve._standard_type == "2")
            {
                CheckInType = 2;
            }
            else if (model._Reserve._standard_type == "3")
            {
                CheckInType = 3;
            }
            else
            {
                CheckInType = 4;
            }
            #region 会员
            // Customer source is picked by which reservation field is non-blank: member number
            // first, then unit account, then agency code, otherwise walk-in. The chain tests
            // whether each string is present, not whether its lookup succeeds. A reservation with
            // a member number that no member matches therefore never tries the unit or agency, and
            // SelectedCustomer and GuestSource stay as they were.
            if (!string.IsNullOrWhiteSpace(model._Reserve._menber_no))
            {
                // When no member matches, the result is null and the member block is skipped.
                MemberClient _PerSearchResult = UserConnect.QueryUMember(new TUMember() { _acc_no = model._Reserve._menber_no }).FirstOrDefault();
                if (_PerSearchResult != null)
                {
                    // First() needs a member type that matches the member's type code; an empty
                    // result throws.
                    var typem =
                        UserConnect.SearchUMemberType(new TUMemberType() { _type_code = _PerSearchResult._member_type }).First();
                    var str = string.Empty;
                    // The label shows the type name and card number together: type "Gold" and card
                    // "8001" give "(Gold8001)", and CustormerName becomes "name/(Gold8001)".
                    // Without a type name it is just "(8001)".
                    if (!string.IsNullOrWhiteSpace(typem._type_name))
                    {
                        str = "(" + typem._type_name + _PerSearchResult._card_no + ")";
                    }else
                    {
                        str = "(" + _PerSearchResult._card_no + ")";
                    }
                    var cc = new CheckInCustomer();
                    cc.CustomerType = "1";
                    cc.MemberType = _PerSearchResult._member_type;
                    cc.CustomerCode = _PerSearchResult._acc_no;
                    cc.CustormerName = _PerSearchResult._name + "/" + str;
                    
                    cc.CustormerOther = _PerSearchResult._card_no;
                    SelectedCustomer = cc;
                    GuestSource = Constants.KYHY;
                    newCheckInItem.RoomPricePlan = Constants.FJFAHY;
                }
            }
            #endregion
            #region 单位
            else if (!string.IsNullOrWhiteSpace(model._Reserve._unit_acc_no))
            {
                // The result is null when no unit matches the archive number.
                TUProtocolUnit result = UserConnect.SearchUProtocolUnit(new TUProtocolUnit() { _archives_no = model._Reserve._unit_acc_no }).FirstOrDefault();
                if (result != null)
                {
                    CheckInCustomer cc = new CheckInCustomer();
                    cc.CustomerType = "2";
                    cc.CustomerCode = result._archives_no;
                    cc.CustormerName = result._name;
                    cc.StandardCode = result._standard;
                    SelectedCustomer = cc;
                    GuestSource = Constants.KYDW;
                    newCheckInItem.RoomPricePlan = Constants.FJFADW;
                }
            }
            #endregion
            #region 中介
            else if (!string.IsNullOrWhiteSpace(model._Reserve._medi_code))
            {
                // The result is null when no agency matches the code.
                TUMedi result = UserConnect.SearchUMedi(new TUMedi() { _medi_code = model._Reserve._medi_code }).FirstOrDefault();

                if (result != null)
                {
                    CheckInCustomer cc = new CheckInCustomer();
                    cc.CustomerType = "3";
                    cc.CustomerCode = result._medi_code;
                    cc.CustormerName = result._medi_name;
                    cc.StandardCode = result._standard;
                    SelectedCustomer = cc;
                    GuestSource = Constants.KYZJ;
                    newCheckInItem.RoomPricePlan = Constants.FJFAZJ;
                }
            }
            #endregion
            else
            {
                newCheckInItem.RoomPricePlan = Constants.FJFASK;
            }
            // The standard list is rebuilt after SelectedCustomer is set. The reservation's
            // standard is then chosen only if that rebuilt list contains it; otherwise the default
            // selection from ResetCheckinStand stays.
            ResetCheckinStand();
            if (!string.IsNullOrEmpty(model._Reserve._standard))
            {
                var CheckInStandard = CheckInStandardList.FirstOrDefault(x => x.StandardCode == model._Reserve._standard);
                if (CheckInStandard != null)
                {
                    SelectedCheckInStandard = CheckInStandard;
                }
            }
         
            ResetOuttime();
            // Order sources "2" and "3" are the ones GetCheckInChannel maps to MarkType.手机 and
            // MarkType.网站; for these IsDPEnabled is turned off.
            if (model._Reserve._order_source=="2"||model._Reserve._order_source=="3")
            {
                IsDPEnabled = false;
            }
            // Order type "6" turns on IsUseAliCreditIn and locks room selection.
            if (model._Reserve._order_type == "6")
            {
                IsUseAliCreditIn = true;
                SelectRoomIsEnable = false;

            }
            //阿里信用住隐藏
            if (model._Reserve!=null&&!string.IsNullOrEmpty(model._Reserve._third_order_no))
            {
                AliCreditInVisibility = Visibility.Collapsed;
            }
            #endregion
            #region 预定单中的房间
            // This local collection hides the SelectCheckInLists member used by GetMoereRoom
            // inside this method, so the member is not changed here.
            ObservableCollection<CTUCheckIn> SelectCheckInLists = new ObservableCollection<CTUCheckIn>(); //成功预定-入住界面中选中的过滤掉没有选中的房
            foreach (var item in model._ReserveRoomList)
            {
                // activityCode ends up with the activity code of the last reserved room in the
                // list, whether or not that room became a row.
                activityCode = item._ReserveRoom._activity_code;
                CTUCheckIn checkInItem1 = new CTUCheckIn();
                // Only rooms that already have a room number and whether _state is "0" become
                // check-in rows.
                if (!string.IsNullOrEmpty(item._RoomNumber) && item._ReserveRoom._state=="0")
                {
                    checkInItem1._trRoomField._room_no = item._RoomNumber;
                    checkInItem1._trRoomField._room_code = item._ReserveRoom._room_code;
                    checkInItem1._trRoomField._room_type_code = item._ReserveRoom._roomtype_code;
                    checkInItem1._trRoomField._room_state_code = item.RoomStateCode;
                    checkInItem1.RoomTypeName = item._RoomTypeTitle;
                    checkInItem1._tuOrderField._remark = item._ReserveRoom._remark;
                    checkInItem1._tuOrderField._price = item._ReserveRoom._price;
                    checkInItem1._tuOrderField._activity_code = item._ReserveRoom._activity_code;
                    checkInItem1._tuOrderField._is_handprice = item._ReserveRoom._is_handprice;
                    checkInItem1._tuOrderField._order_no = item._ReserveRoom._order_no;
                    checkInItem1._tuOrderField._remark = item._ReserveRoom._remark;
                    // Rooms whose event type is "2" get order type "8" on their row's order.
                    if (item._ReserveRoom._event_type == "2")
                    {
                        checkInItem1._tuOrderField._order_type = "8";
                    }
                    checkInItem1.IsAlter = false;    //iscan取消新增入住登记单房间不能修改,猫眼电影票
                    SelectCheckInLists.Add(checkInItem1);
                }
                // CheckInList is replaced on every pass with the rows gathered so far, sorted by
                // room number as a string (so "1001" comes before "201"). When the reservation has
                // no rooms, CheckInList keeps whatever CommonInit left in it.
                CheckInList = SelectCheckInLists
                    .OrderBy(x => x._trRoomField._room_no).ToObservableCollection();
            }
            #endregion
            if (CheckInList.Any())
            {
                CheckInList[0]._tuGestField = MainGuest;
                foreach (var item in CheckInList)
                {
                    // Unlike InitWithRoom, ResetRoomPrice is not called, so this method does not
                    // recalculate the _price copied from the reserved room. ResetBreakFastNum is
                    // called instead.
                    ResetRoomEvent(item, false);
                    ResetBreakFastNum(item);
                    ResetHousePlan(item, false);
                    if (!string.IsNullOrEmpty(item._tuOrderField._activity_code))
                    {
                        // The reserved activity is selected when it is among the row's offered
                        // events. If not, it is looked up directly: type "2" adds a matching entry
                        // for the room type and selects it, and type "1" replaces the whole list
                        // with a single placeholder entry and selects that. When the lookup
                        // returns null or another type, the selection is left as it was.
                        var rpt = item.EventRoomPriceTypeList.FirstOrDefault(x => x.Event_code == item._tuOrderField._activity_code);
                        //验证是否存在活动
                        if (rpt != null)
                        {
                            item.SelectActivitytype = rpt;
                        }
                        else
                        {
                            var querytgsjget =commEventMain.GetEventMain(item._tuOrderField._activity_code);
                            if (querytgsjget != null && querytgsjget._event_type == "2")
                            {
                                var thisrpt = new EventRoomPriceType(querytgsjget, item._trRoomField._room_type_code);
                                item.EventRoomPriceTypeList.Add(thisrpt);
                                item.SelectActivitytype = thisrpt;
                            }
                            else if (querytgsjget != null && querytgsjget._event_type == "1")
                            {
                                item.EventRoomPriceTypeList.Clear();
                                var thisrptqt = new EventRoomPriceType()
                                {
                                    Event_pattern_id = 5,
                                    Event_name = "无"
                                };
                                item.EventRoomPriceTypeList.Add(thisrptqt);
                                item.SelectActivitytype = thisrptqt;
                            }
                        }
                    }
                }
            }
            SelectRoomVisibility = Visibility.Collapsed;
        }
        #endregion
        #endregion

        #region 判断客人入住渠道
        /// <summary>
        /// Maps the reservation's order source and order type to a MarkType name for
        /// CheckInChannel. For sources "0", "1" and "7", order type "8" gives MarkType.线下 instead
        /// of the source's own mark: ("1", "8") gives 线下 and ("1", "2") gives 电话. Any source
        /// outside "0" to "8", null included, returns null.
        /// </summary>
        private string GetCheckInChannel(string orderSource, string ordertype)
        {
            string returnResult=null;
            switch (orderSource)
            {
                case "0":
                    //柜台
                    if (ordertype == "8")
                    {
                        returnResult = MarkType.线下.ToString();
                    }
                    else
                    {
                        returnResult = MarkType.柜台.ToString();
                    }
                    break;
                case "1":
                    //电话
                    if (ordertype == "8")
                    {
                        returnResult = MarkType.线下.ToString();
                    }
                    else
                    {
                        returnResult = MarkType.电话.ToString();
                    }
                    break;
                case "2":
                    //wap
                    returnResult = MarkType.手机.ToString();
                    break;
                case "3":
                    //webc
                    returnResult = MarkType.网站.ToString();
                    break;
                case "4":
                    //ota  美团
                    returnResult = MarkType.OTA.ToString();
                    break;
                case "5":
                    //微信
                    returnResult = MarkType.微信.ToString();
                    break;
                case "6":
                    //ota  总和企业支付宝返回的都是6
                    returnResult = MarkType.支付宝.ToString();
                    break;
                case "7":
                    //全远程
                    if (ordertype == "8")
                    {

                        returnResult = MarkType.线下.ToString();
                    }
                    else
                    {
                        returnResult = MarkType.远程.ToString();
                    }
                    break;
                case "8"://猫眼电影
                    returnResult = MarkType.猫眼.ToString();
                    break;
            }
            return returnResult;
        }

        #endregion

        #region 消费记录、用户部分信息
        /// <summary>
        /// Builds ConsumptionRecordStr from the last history order of the given member code. It
        /// adds the room type title, the account's total consumption (Zxf) and a market-type label.
        /// When no history exists, the string is cleared.
        /// </summary>
        private void GetHistoryOrder(string archives_no, MemberClient member)
        {
            var hisorder = UserConnect.SearchUHistoryOrder(new TUHistoryOrder() { _member_code = archives_no }).LastOrDefault();
            if (hisorder != null)
            {
                TRRoomType roomType;
                Accounts zhanghu = new Accounts();
                // An empty filter object is passed, and the matching room type is then picked from
                // the returned list by code.
                var roomtypes = RoomConnect.SearchRRoomType(new TRRoomType()
                                                            {

                                                            });
                // roomType and zhanghu may be null when no room type or account matches; the
                // format string below prints blanks for them then.
                roomType = roomtypes.FirstOrDefault(x => x._room_type_code == hisorder._roomtypecode);
                  // The account is looked up by the stay's check-in number. When it is null, the
                  // total-consumption part of the string is left blank.
                  zhanghu = HotelConnect.SelectHAccountsYuee(new THAccounts()
                                                                 {
                                                                     _no = hisorder._checkinno
                                                                 }).FirstOrDefault();
                string otherInfo = "";
                // The label depends on the market type. Members show the given member's card
                // number, units and agencies show the looked-up name, and walk-ins show just the
                // type in brackets. Any other market type gives an empty label.
                switch (hisorder._market_type)
                {
                    case "会员":
                        if (member != null)
                        {
                            otherInfo = member._card_no + "(" + hisorder._market_type + ")";
                        }
                        else
                        {
                            otherInfo = "(" + hisorder._market_type + ")";
                        }

                        break;
                    case "单位":
                        var unit = new TUProtocolUnit();

                        if (!string.IsNullOrWhiteSpace(hisorder._unit_acc_no))
                        {
                            // When the lookup finds nothing, the ?? fallback supplies an empty
                            // unit, so its null name concatenates as an empty string rather than
                            // throwing.
                            unit = UserConnect.SearchUProtocolUnit(new TUProtocolUnit()
                                                                   {
                                                                       _archives_no = hisorder._unit_acc_no
                                                                   }).FirstOrDefault() ?? new TUProtocolUnit();
                        }
                        otherInfo = unit._name + "(" + hisorder._market_type + ")";
                        break;
                    case "中介":
                        var medi = new TUMedi();

                        if (!string.IsNullOrWhiteSpace(hisorder._unit_acc_no))
                        {
                            medi = UserConnect.SearchUMedi(new TUMedi()
                                                           {
                                                               _medi_code = hisorder._medi_code
                                                           }).FirstOrDefault() ?? new TUMedi();
                        }
                        otherInfo = medi._medi_name + "(" + hisorder._market_type + ")";
                        break;
                    case "散客":
                       otherInfo = "(" + hisorder._market_type + ")";
                        break;
                    default:
                        otherInfo = "";
                        break;
                }
                // The fields are joined in this order: room number, type title, price, total
                // consumption, check-in and check-out times, and the label.
                ConsumptionRecordStr = (string.Format("{0} {1} ￥{2} 总消费：￥{3} 时间：{4}-{5}  {6} "
                                                      , hisorder._roomno, roomType != null ? roomType._room_type_title : "", hisorder._price, zhanghu != null ? (object)zhanghu.Zxf : ""
                                                      , hisorder._checkintime, hisorder._out_time, otherInfo));

            }
            else
                ConsumptionRecordStr = "";
        }
        /// <summary>
        /// Does the same as GetHistoryOrder, but reads one prepared record of named values. The
        /// record must contain all eight keys read below whenever it is non-empty. An empty result
        /// leaves ConsumptionRecordStr unchanged instead of clearing it.
        /// </summary>
        private void GetHistoryOrderDic(string archives_no, MemberClient member)
        {
            var dicHisorder = UserConnect.SearchUHistoryOrderDic(new TUHistoryOrder() { _member_code = archives_no });
            if (dicHisorder.Count!=0)
            {
                string RommNo = dicHisorder["RommNo"], RoomTypeTitle = dicHisorder["RoomTypeTitle"], Price = dicHisorder["Price"], Zxf = dicHisorder["Zxf"],
                CheckIn = dicHisorder["CheckIn"], OutTime = dicHisorder["CheckOut"], MarketType = dicHisorder["MarketType"], Name = dicHisorder["Name"];

                // For units and agencies the market type is appended to the name from the record.
                // For members the name is replaced by the given member's card number, and for
                // walk-ins by the bare market type. Other types keep the name unchanged.
                switch (MarketType)
                {
                    case "会员":
                        if (member != null)
                        {
                            Name = member._card_no + "(" + MarketType + ")";
                        }
                        else
                        {
                            Name = "(" + MarketType + ")";
                        }
                        break;
                    case "单位":
                    case "中介":
                        Name = Name + "(" + MarketType + ")";
                        break;
                    case "散客":
                        Name = "(" + MarketType + ")";
                        break;
                    default:
                        break;
                }
                ConsumptionRecordStr = (string.Format("{0} {1} ￥{2} 总消费：￥{3} 时间：{4}-{5}  {6} "
                                            , RommNo, RoomTypeTitle, Price, Zxf,
                                            CheckIn, OutTime, Name));
            }
        }
        #endregion

       
        #region 选择客源客意

        /// <summary>
        /// 选择客源、客意
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand SelectKyCommand { get { return new Microsoft.Practices.Prism.Commands.DelegateCommand(ExecSelectKyCommand, CanExecSelectKyCommand); } }
        /// <summary>
        /// The command can always run; SelectKyCommand builds a new DelegateCommand around this
        /// check on every read.
        /// </summary>
        private bool CanExecSelectKyCommand()
        {
            return true;
        }
        /// <summary>
        /// Opens the customer-source picker as a modal dialog and applies the result. The picked
        /// customer becomes SelectedCustomer. For a type "1" pick, the main guest may be filled
        /// from the stored guest profile. The standard, check-out time, guest source and each row's
        /// event, price and house plan are then reloaded.
        /// </summary>
        private void ExecSelectKyCommand()
        {
             isshowSearchTextBoxchange = 0;//点击弹出老客户提示消息框 
            GuestState gcstate = new GuestState();
            gcstate.State = 4;//查询全部类型不含协议客户
            gcstate.SelectionMode = SelectionMode.Single;//设置为单选
            // The hotel's version type decides the picker's State and which extra entries are
            // added to StateList. With both menu flags on, State goes 3, 2, 4 and the added
            // entries are 4, 2, 3. With only the unit flag on, State is 2 and 4, 3 are added. With
            // only the member flag on, State is 4 and 2, 3 are added. With neither, State is 3 and
            // only 3 is added.
            var QueryIControl = User.VerifyByVersiontype(User.GetUser()._hHotels[0]._version_type);
            if (QueryIControl.DwMenuItems || QueryIControl.HyMenuItems)
            {
                gcstate.State = 3;//不含散客的会员、全单位、团队、协议客户
                if (QueryIControl.DwMenuItems)
                {
                    gcstate.State = 2;
                    //查询单位客户
                    gcstate.StateList.Add(4);
                }
                if (QueryIControl.HyMenuItems)
                {
                    gcstate.State = 4;
                    //查询会员客户
                    gcstate.StateList.Add(2);
                }
            }
            else
            {
               gcstate.State = 3;//不含散客的会员、全单位、团队、协议客户
            }
            gcstate.StateList.Add(3);//团队
            // The ID-reader timer is shut down while the dialog is open; GenerateTimer at the end
            // runs in every case, whatever the dialog returns.
            StopTimerBeforeClosed();
            var guestCommonView = new Common.CommonView.SelectCustomer(gcstate, Constants.U_CheckIn);
            guestCommonView.Owner = Application.Current.MainWindow;
            guestCommonView.ShowDialog();
            if (guestCommonView != null)
            {
                if (guestCommonView._Customer != null)
                {
                    // When several customers come back, SelectedCustomer ends up as the last one.
                    foreach (var item in guestCommonView._Customer)
                    {
                        SelectedCustomer = item;

                        #region 查询散客、会员信息

                        // The stored guest replaces MainGuest only when the main guest has neither
                        // a name nor a certificate number yet, so details already typed in are
                        // kept.
                        if (SelectedCustomer.CustomerType == "1" && string.IsNullOrEmpty(MainGuest._name) && string.IsNullOrEmpty(MainGuest._cert_no))
                        {
                            
                            var gest = UserConnect.SearchUGuest(new TUGuest() { _archives_no = SelectedCustomer.ArchivesNo }).FirstOrDefault();
                            if (gest != null)
                            {
                                MainGuest = gest;
                            }
                        }
                        #endregion
                    }
                    // The refresh runs only when the dialog returned a customer collection. The
                    // standard list is rebuilt before the out time, guest source and per-row
                    // prices, which come after it.
                    ResetCheckinStand();
                    ResetOuttime();
                   
                    ResetGuestSouce();
                    foreach (var chenkIn in CheckInList)
                    {
                        ResetRoomEvent(chenkIn, false);
                        //获取房间价格
                        ResetRoomPrice(chenkIn, false);
                        //获取房费计划
                        ResetHousePlan(chenkIn, false);
                    }
                    // Runs after all per-row resets.
                    ResetGuest0ByMainGuest();
                }
            }
            GenerateTimer();
        }
        #endregion

        #region 修改房价

        /// <summary>
        /// 修改房价
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand AlterRoomPriceCommand { get { return new Microsoft.Practices.Prism.Commands.DelegateCommand(ExecAlterRoomPrice, CanExecAlterRoomPrice); } }
        #endregion      
    }


}
