/*
 * Drives the window for extending guests' stays. The constructor loads the order relations for one
 * order number and wraps each in a row that starts unchecked with a one-day extension. A change
 * handler keeps each row's day count and target date in step, using the shared _isEditDay flag to
 * stop the two updates from looping. ProliveCommand runs SaveProliveNew on a BackgroundWorker: it
 * checks room-type counts, submits every checked row to the server in one batch, then opens the
 * deposit window and the door-lock UI, and closes the window through the Messenger. SaveProLived
 * is a second, per-row path that updates, prints and charges deposit for each order itself.
 */
using Common.Event;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.RoomModels;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using RoomManager.Bussiness;
using Reception.AccountsProcessView;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Common;
using Common.Print;
using Common.ShowWindow;
using Reception.Utility;
using RoomManager.ChildWindow;
using System.Windows;

namespace RoomManager.ViewModel
{
    /// <summary>
    /// 续住窗口
    /// </summary>
    public class ProlongLivedViewModel : BaseViewModel
    {
        /// <summary>
        /// Re-entry guard for TuOrder_PropertyChanged. When the handler sets one of a row's two
        /// linked properties, that row raises PropertyChanged again for the other, and the nested
        /// call sees this flag set, clears it and returns without recomputing. There is a single
        /// flag for all rows, so it relies on each nested call running and finishing before another
        /// edit arrives.
        /// </summary>
        private bool _isEditDay = false;

        private bool _IsBusy;
        private string _BusyContent;
        /// <summary>
        /// Backing field for AccountsOrders. It is created on demand by the getter and replaced in
        /// SaveProLived before a deposit slip is printed.
        /// </summary>
        private AccountsOrder _accountsOrders;
        /// <summary>
        /// Backing field for _uOrderList. The getter creates it on first read, so the list is never
        /// null when read through the property.
        /// </summary>
        private ObservableCollection<ProlongLivedModel> _uorderlist = null;
        private ProlongLivedModel _selectuorderitem = null;
        /// <summary>
        /// Room-state record passed to the constructor. Its order number selects the rows to load,
        /// and its relation code finds the accounts order used for printing in SaveProLived.
        /// </summary>
        private RoomMaxStateModel _maxstatemodel = null;

        /// <param name="_maxmodel"></param>
        public ProlongLivedViewModel(RoomMaxStateModel _maxmodel)
        {
            // Stores the room state through the property so bindings are notified, then builds the
            // rows. This must happen before the query, which reads _MaxStateModel._order_no.
            _MaxStateModel = _maxmodel;
            _uOrderList = new ObservableCollection<ProlongLivedModel>();
            // Asks the server for all order relations under this order number, filtered by
            // _in_state1 = "3". Each returned relation becomes one selectable row.
            var tUOrders = UserConnect.SearchAllOrderRela(new TUOrder() { _order_no = this._MaxStateModel._order_no, _in_state1 = "3" });
            foreach (var item in tUOrders)
            {
                // Defaults for each row: unchecked, one extra night, and a target date one day
                // after the current due checkout. For example, a due checkout of day D at 12:00
                // gives a target of day D+1 at 12:00 and a count of 1.
                var TuOrder = new ProlongLivedModel() { _IsChecked = false, _UOrderRela = item, _PLiveCount = 1, _PLiveDate = Convert.ToDateTime(item.UOrder._due_check_out_time).AddDays(1) };
                // The handler is attached before the row is added, so any later change to the
                // row's count or date is mirrored in the other field.
                TuOrder.PropertyChanged += TuOrder_PropertyChanged;
                _uOrderList.Add(TuOrder);
            }
            if (_uOrderList.Count > 0)
            {
                // Preselects the first row when at least one was loaded. With an empty result the
                // selection stays null.
                _SelectUOrderItem = _uOrderList[0];
            }
        }

        /// <summary>
        /// Keeps a row's _PLiveCount and _PLiveDate consistent. Editing the count moves the date to
        /// the due checkout plus that many days. Editing the date recomputes the count as whole
        /// days past the due checkout, and rejects dates in the past. _isEditDay makes the echo of
        /// each update return early.
        /// </summary>
        private void TuOrder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var model = sender as ProlongLivedModel;
           // Count edited. Example: due checkout day D 12:00 and count set to 3 gives a date of
           // D+3 12:00. Setting the date re-enters this handler through the date branch, which
           // finds the flag set, clears it and returns.
           if (e.PropertyName == "_PLiveCount")
            {
                if (_isEditDay)
                {
                    _isEditDay = false;
                    return;
                }
                _isEditDay = true;

                // The date is only recomputed when the row already has one. The new value is
                // computed with _due_check_out_time.Value, so that value must be present.
                if(model._PLiveDate!=null)
                { 
                    model._PLiveDate = model._UOrderRela.UOrder._due_check_out_time.Value.AddDays(Convert.ToDouble(model._PLiveCount));
                }
              

            }
           else if (e.PropertyName == "_PLiveDate")
            {
                if (_isEditDay)
                {
                    _isEditDay = false;
                    return;
                }

                _isEditDay = true;

                // A date earlier than the current moment is refused. The row is reset to one day
                // from now, and the count is set to the truncated whole days between that new date
                // and the due checkout.
                if (Convert.ToDateTime(model._PLiveDate) < DateTime.Now)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "续住时间不能小于当前时间" });
                    // This assignment re-enters the handler and is swallowed by the flag. The
                    // count assignment below then re-enters through the count branch, which moves
                    // the date back to the due checkout plus that count.
                    model._PLiveDate = DateTime.Now.AddDays(1);
                    // The cast truncates toward zero. Example: due D 12:00 and reset date D+3
                    // 15:00 gives 3.125 days, so the count is 3.
                    model._PLiveCount = (int)(Convert.ToDateTime(model._PLiveDate) - model._UOrderRela.UOrder._due_check_out_time.Value).TotalDays;

                    return;
                }
                // TimeSpan.Days gives whole days only. Example: due D 12:00 and chosen date D+2
                // 10:00 is 1 day 22 hours, so the count is 1.
                var d = (Convert.ToDateTime(model._PLiveDate) - model._UOrderRela.UOrder._due_check_out_time.Value).Days;
               
                // When the recomputed count equals the current one, the flag is cleared here
                // instead of by a nested call. If assigning an unchanged value raises no
                // notification, a flag left set would swallow the user's next edit.
                if (d == model._PLiveCount)
                {
                    _isEditDay = false;
                }
                // Assigning the count re-enters the handler through the count branch, which sees
                // the flag, clears it and returns.
                model._PLiveCount = d;

            }
        }

        /// <returns></returns>
        public bool SaveProLived()
        {
            // Per-row save path. First it runs one batch check-in check over all checked rows,
            // which the user can veto. Then, for each checked row, it runs a room-type check,
            // applies the credit-stay rules, updates the order and, on success, prints, charges
            // deposit once, and queues a door-lock entry. errmsg collects the room numbers whose
            // update failed, each followed by "、".
            string errmsg = string.Empty;
            // Counts how many successful rows have reached the deposit step. Only the first one
            // (temp == 0) opens the deposit window or shows the success message.
            int temp = 0;
            // Snapshot of the checked rows. PayDepositNew receives all of them at once, after the
            // first successful update.
            var orderCheckedList = _uOrderList.Where(w => w._IsChecked == true).ToList();
            var doorLockInfoList = new List<DoorLockModel>();
            // Caches the user's yes/no answer for each distinct room-type tip text. Several rooms
            // producing the same tip are then asked about only once.
            Dictionary<string, bool> keys = new Dictionary<string, bool>();
            List<CheckInRoomPara> tmplist = new List<CheckInRoomPara>();
            foreach (var item in _uOrderList)
            {
                if (item._IsChecked == true)
                {
                    // Extension length in whole days, from the current due checkout to the chosen
                    // date. It is computed the same way later for each row.
                    int days = (Convert.ToDateTime(item._PLiveDate) - (Convert.ToDateTime(item._UOrderRela.UOrder._due_check_out_time))).Days;
                    CheckInRoomPara para = new CheckInRoomPara();
                    para._checkin_type = (int?)EnumCheckInType.Long;
                    para._day = days;
                    para._destine_source = false;
                    para._room_type_code = item._UOrderRela.UOrder._room_type_code;
                    para._room_code = item._UOrderRela.UOrder._room_code;
                    para._room_no = item._UOrderRela.RoomNumber;
                    para._start_time = item._UOrderRela.UOrder._due_check_out_time;
                    para._end_time = item._PLiveDate;
                    para._destine_day = 0;
                    tmplist.Add(para);
                }
            }

            // The batch check runs only when something is checked. If the server returns a
            // non-blank roomTip, only an explicit "no" (false) aborts the whole save, before any
            // order is changed.
            if (tmplist.Any())
            {
                var veifyResult = UserConnect.IsCheckInRoom(tmplist.ToArray());
                if (!string.IsNullOrWhiteSpace(veifyResult.roomTip))
                {
                    var isAllowed = UMessageBox.Show(Constants.TOOLTIPTITLE, veifyResult.roomTip, "是", "否");
                    if (isAllowed == false)
                        return false;
                }
            }

            // Second pass: each checked row is processed on its own. A continue skips only that
            // row; the rows before it stay saved.
            foreach (var item in _uOrderList)
            {
                if (item._IsChecked == true)
                {

                    int days = (Convert.ToDateTime(item._PLiveDate) -
                               (Convert.ToDateTime(item._UOrderRela.UOrder._due_check_out_time))).Days;

                    //快捷续住时修改为校验房型的续住方法
                    #region RoomTip
                    var param = new List<CheckInRoomPara>();
                    var para = new CheckInRoomPara();
                    para._checkin_type = (int?)EnumCheckInType.Long;
                    para._day = days;
                    para._room_type_code = item._UOrderRela.UOrder._room_type_code;
                    para._room_code = item._UOrderRela.UOrder._room_code;
                    para._room_no = item._UOrderRela.RoomNumber;
                    para._start_time = item._UOrderRela.UOrder._due_check_out_time;
                    para._end_time = item._PLiveDate;
                    para._destine_source = false;
                    para._destine_day = 0;
                    param.Add(para);
                    
                    // param always holds exactly one entry here, so this block always runs. The
                    // check is made per row rather than per batch.
                    if (param.Any())
                    {
                        // Room-type check for this single row. When a tip comes back, the cached
                        // answer is reused if the same text was seen before. A "no", whether fresh
                        // or cached, skips this row.
                        var veifyResult = UserConnect.RoomTypeNum(param.ToArray());
                        if (!string.IsNullOrWhiteSpace(veifyResult.roomTypeTip))
                        {
                            if (!keys.ContainsKey(veifyResult.roomTypeTip))
                            {
                                bool selectResult = UMessageBox.Show(Constants.TOOLTIPTITLE, veifyResult.roomTypeTip, "是", "否").Value;
                                keys.Add(veifyResult.roomTypeTip, selectResult);
                                if (!selectResult)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                if (!keys[veifyResult.roomTypeTip])
                                {
                                    continue;
                                }
                            }
                        }
                    }
                    #endregion

                    // The in-memory order is changed before the copy below is made. _days grows by
                    // the extension, and the due checkout moves to the chosen date. Example: 2
                    // stored days plus a 3-day extension gives 5.
                    item._UOrderRela.UOrder._days += (Convert.ToDateTime(item._PLiveDate) - (Convert.ToDateTime(item._UOrderRela.UOrder._due_check_out_time))).Days;
                    item._UOrderRela.UOrder._due_check_out_time = item._PLiveDate;
                    // Field-by-field copy of the updated order that is sent to UpdateorAddUOrder
                    // and the other service calls below.
                    TUOrder uorder = new TUOrder()
                    {
                        _id = item._UOrderRela.UOrder._id,
                        _order_no = item._UOrderRela.UOrder._order_no,
                        _hotelcode = item._UOrderRela.UOrder._hotelcode,
                        _name = item._UOrderRela.UOrder._name,
                        _spell = item._UOrderRela.UOrder._spell,
                        _cred_type_code = item._UOrderRela.UOrder._cred_type_code,
                        _cred_no = item._UOrderRela.UOrder._cred_no,
                        _email = item._UOrderRela.UOrder._email,
                        _room_no = item._UOrderRela.UOrder._room_no,
                        _room_code = item._UOrderRela.UOrder._room_code,
                        _room_type_code = item._UOrderRela.UOrder._room_type_code,
                        _standard_type = item._UOrderRela.UOrder._standard_type,
                        _standard = item._UOrderRela.UOrder._standard,
                        _price = item._UOrderRela.UOrder._price,
                        _market_type = item._UOrderRela.UOrder._market_type,
                        _channel = item._UOrderRela.UOrder._channel,
                        _check_in_time = item._UOrderRela.UOrder._check_in_time,
                        _due_check_out_time = item._UOrderRela.UOrder._due_check_out_time,
                        _days = item._UOrderRela.UOrder._days,
                        _secrecy = item._UOrderRela.UOrder._secrecy,
                        _address = item._UOrderRela.UOrder._address,
                        _others = item._UOrderRela.UOrder._others,
                        _is_handprice = item._UOrderRela.UOrder._is_handprice,
                        _call_level = item._UOrderRela.UOrder._call_level,
                        _account_to = item._UOrderRela.UOrder._account_to,
                        _free_talk = item._UOrderRela.UOrder._free_talk,
                        _create_time = item._UOrderRela.UOrder._create_time,
                        _member_acc_no = item._UOrderRela.UOrder._member_acc_no,
                        _unit_acc_no = item._UOrderRela.UOrder._unit_acc_no,
                        _in_class_no = item._UOrderRela.UOrder._in_class_no,
                        _in_creater = item._UOrderRela.UOrder._in_creater,
                        _salesman = item._UOrderRela.UOrder._salesman,
                        _invoice_no = item._UOrderRela.UOrder._invoice_no,
                        _park_no = item._UOrderRela.UOrder._park_no,
                        _need_breakfast = item._UOrderRela.UOrder._need_breakfast,
                        _breakfast = item._UOrderRela.UOrder._breakfast,
                        _remark = item._UOrderRela.UOrder._remark,
                        _activity_code = item._UOrderRela.UOrder._activity_code,
                        _guarantee_no = item._UOrderRela.UOrder._guarantee_no,
                        _archives_no = item._UOrderRela.UOrder._archives_no,
                        _medi_code = item._UOrderRela.UOrder._medi_code,
                        _room_manage_state = item._UOrderRela.UOrder._room_manage_state,
                        _room_manage_remark = item._UOrderRela.UOrder._room_manage_remark,
                        _rela_code = item._UOrderRela.UOrder._rela_code
                    };

                    // Re-reads the order by number to refresh its order type, source and
                    // third-party number on the in-memory order. The first match is used.
                    var uorderlist = UserConnect.SearchUOrder(new TUOrder()
                    {
                        _order_no = item._UOrderRela.UOrder._order_no
                    });
                    if (uorderlist.Count > 0)
                    {
                        item._UOrderRela.UOrder._order_type = uorderlist.First()._order_type;
                        item._UOrderRela.UOrder._order_source = uorderlist.First()._order_source;
                        item._UOrderRela.UOrder._third_order_no = uorderlist.First()._third_order_no;
                    }
                    // Order type "6" with the order number equal to the third-party number takes
                    // the branch the code labels as online credit stay. Because _days already
                    // includes the extension, any order whose total now exceeds 1 is refused.
                    if (item._UOrderRela.UOrder._order_type == "6" &&
                        item._UOrderRela.UOrder._order_no == item._UOrderRela.UOrder._third_order_no)
                    {
                        //线上信用住订单
                        if (item._UOrderRela.UOrder._days > 1)
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "线上信用住订单不能续住" });
                            continue;
                        }
                    }
                    else if (item._UOrderRela.UOrder._order_type == "6" &&
                        item._UOrderRela.UOrder._order_no != item._UOrderRela.UOrder._third_order_no)
                    {
                        // Order type "6" with a different third-party number. If the total days
                        // after extension exceed 9, the row is refused. Otherwise the server's
                        // credit extension is attempted with this row's extension days.
                        if (item._UOrderRela.UOrder._days > 9)
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "线下信用住订单续住不能超过9天" });
                            continue;
                        }
                        else
                        {
                            var result = UserConnect.CreditCheckInExtend(uorderlist.First(), days);
                            if (result != Constants.SUCCESS)
                            {
                                // When the credit extension does not return SUCCESS, the server's
                                // text is shown and a check-in log entry with business type "Y3-0"
                                // is saved. The row is then skipped without updating the order.
                                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = result });
                                TUCheckInLog log = new TUCheckInLog();
                                log._hotel_code = uorderlist.First()._hotelcode;
                                log._ip = User.GetUser()._ip;
                                log._name = User.GetUser()._name;//操作人
                                log._room_no = uorderlist.First()._room_no;
                                log._order_no = uorderlist.First()._order_no;
                                log._price = uorderlist.First()._price;
                                log._business_type = "Y3-0";
                                log._business_detail = "订单异动日志/信用住订单续住失败/房间号:" + log._room_no + "/金额：" + log._price + ")";
                                log._bigbusiness_type = "Y3";
                                log._create_time = DateTime.Now;
                                //插入到数据库
                                UserConnect.SaveUCheckInLog(log);
                                continue;
                            }
                        }
                    }

                    // Saves the order. The result is compared with Constants.SUCCESS below. The
                    // external extension call and the anomaly record after it run before that
                    // check, so they run whether or not the save succeeded.
                    var id = UserConnect.UpdateorAddUOrder(uorder);
                    var hotelcode = User.GetUser()._qly_hotel_code;//去呼呼续住接口对接
                    // The new due checkout is sent as yyyyMMddHHmmss together with room number and
                    // order number. Its message result is not examined.
                    string message = UserConnect.QuhuhuExtendCheckOutTime(hotelcode, uorder._room_no, uorder._due_check_out_time.Value.ToString("yyyyMMddHHmmss"), uorder._order_no, "去呼呼续住操作");
                    RoomConnect.SaveRAnomaly(new TRAnomaly() { _anomalytypecode = "YD-XZ", _roomcode = item._UOrderRela.UOrder._room_code, _employee = User.GetUser()._name });//保存异动

                    if (!id.Equals(Constants.SUCCESS))
                    {
                        // On a failed save, OperationPrecess is called with the same order, and
                        // the room number is queued for the failure message at the end.
                        UserConnect.OperationPrecess(uorder);
                        errmsg = errmsg + uorder._room_no + "、";
                    }
                    else
                    {
                        // Successful save: the room's state display is refreshed, and the accounts
                        // order for the room state's relation code is reloaded. First() requires
                        // at least one match.
                        MessageEx.RefreshRoomStateEx(uorder._room_code);
                        var tempDeposit = "押金单";
                        AccountsOrders = UserConnect.QueryUOrder(new TUOrder() { _rela_code = _MaxStateModel._rela_code }).First();

                        PrintClass print = new PrintClass();
                        string exname = string.Empty;

                        // IsPrint returns a template code. Only the two known codes select an XML
                        // layout and print. Any other code leaves exname empty and prints nothing,
                        // though the dictionary entries are still added.
                        string printTemplate = print.IsPrint(Constants.PRINTYJ);
                        List<object> collection = new List<object>();
                        collection.Add(this.AccountsOrders);
                        Model.RoomModels.DataPage<OrderRelaModel> model = UserConnect.QueryUOrderRelaPage(new TUOrderRela() { _rela_code = this.AccountsOrders.RelaCode }, null);
                        // Lists the other rooms in the same relation, each followed by a comma.
                        // Example: rooms 101, 102 and 103 with the accounts order on 101 gives
                        // "102,103,".
                        string room = model.List.Where(room1 => !room1.UOrder._room_no.Equals(this.AccountsOrders._room_no)).Aggregate(string.Empty, (current, room1) => current + (room1.UOrder._room_no + ","));
                        print.Dic.Add("_togroomno", room);
                        print.Dic.Add("_header", "续住单");
                        if (printTemplate.Equals(Constants.PRINTCODE1))
                        {
                            exname = "MyXmlDeposit.xml";
                            print.ConvertToDic(exname, User.GetHotel()._name + tempDeposit, collection);
                        }
                        else if (printTemplate.Equals(Constants.PRINTCODE76))
                        {
                            exname = "MyXmlDeposit76.xml";
                            print.ConvertToDic(exname, User.GetHotel()._name + tempDeposit, collection);
                        }

                        // Deposit runs only for the first successful row. A positive extension
                        // opens PayDepositNew with every checked row, newest id first. A zero or
                        // negative extension only shows the success message.
                        if (temp == 0)
                        {
                            if (days > 0)
                            {
                                // The days value passed is this row's extension, but PayDepositNew
                                // multiplies by each row's own _PLiveCount.
                                this.PayDepositNew(orderCheckedList.OrderByDescending(p => p._UOrderRela.UOrder._id).ToList(), days);
                            }
                            else
                            {
                                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "操作成功!" });
                            }
                            temp++;
                        }

                        //房卡设备接口
                        DoorLockModel doorLockInfoModel = new DoorLockModel();
                        // Door-lock entry for this room, built from the first room matching the
                        // room code. The due checkout taken from the order is the already-extended
                        // one.
                        var roomResult = RoomConnect.SearchRRoom(new Model.RoomService.TRRoom()
                        {
                            _room_code = item._UOrderRela.UOrder._room_code,
                        });
                        doorLockInfoModel.TrRoom = roomResult[0];
                        doorLockInfoModel.DueCheckOutTime = item._UOrderRela.UOrder._due_check_out_time;
                        doorLockInfoModel.CheckInTime = item._UOrderRela.UOrder._check_in_time;
                        doorLockInfoList.Add(doorLockInfoModel);
                        //手机端更新房态接口
                        UserConnect.OperLockMobile(uorder);

                        #region 短信发送
                        //发送短信
                        uorder._days = item._PLiveCount;
                        // _days on the copy is overwritten with this row's extension count just
                        // before the breakfast/SMS call. The order was already saved, so the
                        // stored total is not affected.
                        UserConnect.SendBreakFast(uorder, false, null, User.GetUser()._user_id, new TUBreakfastVoucher(), false);
                        #endregion
                    }
                }
            }

            // The door-lock UI is shown only when the local setting is "1" and at least one room
            // succeeded. A single room uses the single-model overload; several use the list
            // overload.
            string isLockActived = LocalConfigProperties.GetLocalSettingLockerIsActived();
            if (isLockActived.Equals("1") && doorLockInfoList.Count > 0)
            {
                if (doorLockInfoList.Count == 1)
                {
                    DoorLockProcess.ShowDoorLockUI(doorLockInfoList[0], 1, 0);
                }
                else
                {
                    DoorLockProcess.ShowDoorLockUI(doorLockInfoList, 1, 0);
                }
            }
            if (!string.IsNullOrWhiteSpace(errmsg))
            {
                // Removes the trailing "、" before naming the failed rooms. The method returns
                // false even though other rows may already have been saved.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = errmsg.Remove(errmsg.Length - 1, 1) + "，以上房间续住失败" });
                return false;
            }
            return true;
        }

        /// <returns></returns>
        public bool SaveProliveNew()
        {
            // Batch save path, run on a BackgroundWorker thread; for that reason every dialog and
            // window call below goes through the application Dispatcher. It builds one check entry
            // and one ProliveOrder per checked row, runs a single room-type check, and lets the
            // server's SaveProLived apply all rows at once. It then charges deposit, shows the
            // door lock and closes the window. errmsg, keys, thirdresult and SaveStatistics are
            // filled by the server through ref.
            string errmsg = string.Empty;

            List<CheckInRoomPara> tmplist = new List<CheckInRoomPara>();

            var orderCheckedList = _uOrderList.Where(w => w._IsChecked == true).ToList();
            var doorLockInfoList = new List<DoorLockModel>();
            // Passed by ref to the server call, carrying the user's answer to the room-type tip.
            Dictionary<string, bool> keys = new Dictionary<string, bool>();

            List<Model.UserService.ProliveOrder> listorder = new List<Model.UserService.ProliveOrder>();

            string returnstr = string.Empty;
            string thirdresult = string.Empty;
            // Starts as an empty array. The server replaces it through ref with the orders it
            // saved, and those drive the door-lock entries.
            Model.UserService.ProliveOrder[] SaveStatistics = listorder.ToArray();
            // With nothing checked, the user is asked to select a room and nothing is sent.
            if (orderCheckedList.Count() > 0)
            {
                foreach (var item in orderCheckedList)
                {
                    int days = (Convert.ToDateTime(item._PLiveDate) - (Convert.ToDateTime(item._UOrderRela.UOrder._due_check_out_time))).Days;
                    CheckInRoomPara para = new CheckInRoomPara();
                    para._checkin_type = (int?)EnumCheckInType.Long;
                    para._day = days;
                    para._destine_source = false;
                    para._room_type_code = item._UOrderRela.UOrder._room_type_code;
                    para._room_code = item._UOrderRela.UOrder._room_code;
                    para._room_no = item._UOrderRela.RoomNumber;
                    para._start_time = item._UOrderRela.UOrder._due_check_out_time;
                    para._end_time = item._PLiveDate;
                    para._destine_day = 0;
                    tmplist.Add(para);
                    // Carries the extension days and target date alongside a copy of the order.
                    // Unlike SaveProLived, the room number comes from the relation's RoomNumber,
                    // not the order's _room_no.
                    Model.UserService.ProliveOrder uorder = new Model.UserService.ProliveOrder()
                    {
                        _plivedays=days,
                        _plivedate=item._PLiveDate,
                        _id = item._UOrderRela.UOrder._id,
                        _order_no = item._UOrderRela.UOrder._order_no,
                        _hotelcode = item._UOrderRela.UOrder._hotelcode,
                        _name = item._UOrderRela.UOrder._name,
                        _spell = item._UOrderRela.UOrder._spell,
                        _cred_type_code = item._UOrderRela.UOrder._cred_type_code,
                        _cred_no = item._UOrderRela.UOrder._cred_no,
                        _email = item._UOrderRela.UOrder._email,
                        _room_no = item._UOrderRela.RoomNumber,
                        _room_code = item._UOrderRela.UOrder._room_code,
                        _room_type_code = item._UOrderRela.UOrder._room_type_code,
                        _standard_type = item._UOrderRela.UOrder._standard_type,
                        _standard = item._UOrderRela.UOrder._standard,
                        _price = item._UOrderRela.UOrder._price,
                        _market_type = item._UOrderRela.UOrder._market_type,
                        _channel = item._UOrderRela.UOrder._channel,
                        _check_in_time = item._UOrderRela.UOrder._check_in_time,
                        _due_check_out_time = item._UOrderRela.UOrder._due_check_out_time,
                        _days = item._UOrderRela.UOrder._days,
                        _secrecy = item._UOrderRela.UOrder._secrecy,
                        _address = item._UOrderRela.UOrder._address,
                        _others = item._UOrderRela.UOrder._others,
                        _is_handprice = item._UOrderRela.UOrder._is_handprice,
                        _call_level = item._UOrderRela.UOrder._call_level,
                        _account_to = item._UOrderRela.UOrder._account_to,
                        _free_talk = item._UOrderRela.UOrder._free_talk,
                        _create_time = item._UOrderRela.UOrder._create_time,
                        _member_acc_no = item._UOrderRela.UOrder._member_acc_no,
                        _unit_acc_no = item._UOrderRela.UOrder._unit_acc_no,
                        _in_class_no = item._UOrderRela.UOrder._in_class_no,
                        _in_creater = item._UOrderRela.UOrder._in_creater,
                        _salesman = item._UOrderRela.UOrder._salesman,
                        _invoice_no = item._UOrderRela.UOrder._invoice_no,
                        _park_no = item._UOrderRela.UOrder._park_no,
                        _need_breakfast = item._UOrderRela.UOrder._need_breakfast,
                        _breakfast = item._UOrderRela.UOrder._breakfast,
                        _remark = item._UOrderRela.UOrder._remark,
                        _activity_code = item._UOrderRela.UOrder._activity_code,
                        _guarantee_no = item._UOrderRela.UOrder._guarantee_no,
                        _archives_no =item._UOrderRela.UOrder._archives_no,
                        _medi_code =item._UOrderRela.UOrder._medi_code,
                        _room_manage_state = item._UOrderRela.UOrder._room_manage_state,
                        _room_manage_remark = item._UOrderRela.UOrder._room_manage_remark,
                        _rela_code = item._UOrderRela.UOrder._rela_code
                    };
                    listorder.Add(uorder);
                }
            }
            else
            {
                //提示请选择要续住的房间
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请选择要续住的房间" });
                }));
                return false;
            }
            
            if (tmplist.Any())
            {
                //校验房型数量
                var veifyResult = UserConnect.RoomTypeNum(tmplist.ToArray());
                // One room-type check covers all checked rows. keys is new at this point, so the
                // first branch is always the one taken. Any answer other than "yes" ends the save
                // before the server is called, and the stored answer travels to the server in
                // keys.
                if (!string.IsNullOrWhiteSpace(veifyResult.roomTypeTip))
                {
                    if (!keys.ContainsKey(veifyResult.roomTypeTip))
                    {
                        bool selectResult = false;
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // The dialog must be shown on the UI thread. Invoke blocks this worker
                            // until the user answers, so selectResult is set before it is read.
                            selectResult = UMessageBox.Show(Constants.TOOLTIPTITLE, veifyResult.roomTypeTip, "是", "否").Value;
                        }));
                        
                        keys.Add(veifyResult.roomTypeTip, selectResult);
                        if (!selectResult)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (!keys[veifyResult.roomTypeTip])
                        {
                            return false;
                        }
                    }
                }
            }
            // Server-side batch extension. returnstr is the overall status, thirdresult carries
            // the external-system result, and errmsg lists the failed rooms.
            returnstr = UserConnect.SaveProLived(listorder.ToArray(), ref keys, ref errmsg, ref thirdresult,ref SaveStatistics);

            // A non-blank third-party result that is not SUCCESS is shown and ends the method with
            // false. This check comes before the overall status is looked at.
            if (!string.IsNullOrWhiteSpace(thirdresult) && thirdresult!=Constants.SUCCESS)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = thirdresult });
                }));
                return false;
            }

            if (returnstr == Constants.SUCCESS)
            {
                foreach (Model.UserService.ProliveOrder order in SaveStatistics)
                {
                    //房卡设备接口
                    DoorLockModel doorLockInfoModel = new DoorLockModel();

                    // Each door-lock entry takes a field-by-field copy of the room attached to the
                    // saved order.
                    doorLockInfoModel.TrRoom = getTrroomByUserservice(order._room); 
                    doorLockInfoModel.DueCheckOutTime = order._due_check_out_time;
                    doorLockInfoModel.CheckInTime = order._check_in_time;
                    doorLockInfoList.Add(doorLockInfoModel);
                }
                // Deposit is computed over every submitted order, ordered by id ascending, not
                // only those returned in SaveStatistics.
                PayDepositNews(listorder.OrderBy(p => p._id).ToList());

                string isLockActived = LocalConfigProperties.GetLocalSettingLockerIsActived();
                if (isLockActived.Equals("1") && doorLockInfoList.Count > 0)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            if (doorLockInfoList.Count == 1)
                            {
                                DoorLockProcess.ShowDoorLockUI(doorLockInfoList[0], 1, 0);
                            }
                            else
                            {
                                DoorLockProcess.ShowDoorLockUI(doorLockInfoList, 1, 0);
                            }
                        }));
                }


                // Failed rooms reported by the server are listed without the trailing separator.
                // Returning false leaves the window open.
                if (!string.IsNullOrWhiteSpace(errmsg))
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = errmsg.Remove(errmsg.Length - 1, 1) + "，以上房间续住失败" });
                    }));
                    return false;
                }
            }
            else
            {
                return false;
            }
            //关闭续住窗口
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                //关闭续住窗口
                Messenger.Default.Send<string, ProlongLivedWindow>("Close");
            }));
            // Success is returned only after the "Close" message has been sent to the
            // ProlongLivedWindow recipients, which happens only when the server reports SUCCESS
            // and no room failed.
            return true;
        }

        /// <param name="room"></param>
        /// <returns></returns>
        private Model.RoomService.TRRoom getTrroomByUserservice(Model.RoomService.TRRoom room)
        {
            // Builds a new TRRoom and copies each listed field from the given room, ExtensionData
            // included. The room must not be null.
            Model.RoomService.TRRoom  tmp=new Model.RoomService.TRRoom();
            tmp._building = room._building;
            tmp._card_num = room._card_num;
            tmp._create_time = room._create_time;
            tmp._creater = room._creater;
            tmp._door_lock_build = room._door_lock_build;
            tmp._door_lock_floor = room._door_lock_floor;
            tmp._door_lock_num =room._door_lock_num;
            tmp._floor = room._floor;
            tmp._guest_num = room._guest_num;
            tmp._hotel_code = room._hotel_code;
            tmp._id = room._id;
            tmp._in_room_code = room._in_room_code;
            tmp._interface_code = room._interface_code;
            tmp._isChanged = room._isChanged;
            tmp._isDeleted = room._isDeleted;
            tmp._last_time = room._last_time;
            tmp._lock_info =room._lock_info;
            tmp._lock_parameterf = room._lock_parameterf;
            tmp._lock_parametero = room._lock_parametero;
            tmp._lock_parameters = room._lock_parameters;
            tmp._lock_parametert =room._lock_parametert;
            tmp._lock_parameterv = room._lock_parameterv;
            tmp._lock_room =room._lock_room;
            tmp._lock_room_sequential_no = room._lock_room_sequential_no;
            tmp._lock_room_seria_no = room._lock_room_seria_no;
            tmp._lock_type =room._lock_type;
            tmp._order_no = room._order_no;
            tmp._outside_line = room._outside_line;
            tmp._publish = room._publish;
            tmp._quiet = room._quiet;
            tmp._remark = room._remark;
            tmp._reverse_open = room._reverse_open;
            tmp._road=room._road;
            tmp._room_code = room._room_code;
            tmp._room_no = room._room_no;
            tmp._room_service_state_code = room._room_service_state_code;
            tmp._room_state_code = room._room_state_code;
            tmp._room_state_inCode = room._room_state_inCode;
            tmp._room_type_code =room._room_type_code;
            tmp._smokeless =room._smokeless;
            tmp._tel_ext = room._tel_ext;
            tmp._toward =room._toward;
            tmp._window = room._window;
            tmp.ExtensionData = room.ExtensionData;
            return tmp;
        }

        /// <summary>
        /// Batch deposit step. The server computes the advance for all extended orders, and the
        /// result is set on the accounts order found by the first order's room number. The deposit
        /// window then opens unless the first order's type is "6". An empty list does nothing.
        /// </summary>
        private void PayDepositNews(List<Model.UserService.ProliveOrder> listorder)
        {
            if (listorder.Count() > 0)
            {
                TUOrder tuRorder = null;
                decimal roomFee = 0;
                // Fee calculation happens on the server from the full order list.
                roomFee = UserConnect.GetProliveDespoit(listorder.ToArray());
                var Accountsorder = UserConnect.QueryUOrder(new TUOrder()
                {
                    _room_no = listorder[0]._room_no
                }).FirstOrDefault();
                Accountsorder.PayDeposit = roomFee;//预交款

                var tuorders = UserConnect.SearchUOrder(new TUOrder() { _order_no = listorder[0]._order_no });
                if (tuorders.Count > 0)
                {
                    tuRorder = tuorders.FirstOrDefault();
                }
                // tuRorder stays null when the order search returns nothing, so this line needs at
                // least one match.
                if (tuRorder._order_type != "6")
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        PayDepositWindow vm = new PayDepositWindow(Accountsorder, new ObservableCollection<Accounts>(), "", 1);
                        vm.ShowDialog();
                    }));

                }

            }
        }
        /// <summary>
        /// 续住缴预交金
        /// </summary>
        private void PayDepositNew(List<ProlongLivedModel> orderCheckedList, int days)
        {
            // Works out the advance for each checked row from its order's price type and market
            // type. The price record's first-deposit value is used when one exists; otherwise a
            // room-type list price is rounded up by GetAdvanceRoomFee. That value is multiplied by
            // the row's _PLiveCount, then set on the accounts order and offered in the deposit
            // window.
            TUOrder tuRorder = null;
            decimal? deposit = 0;//设置初始值为0
            decimal? roomPrice = 0;
            foreach (var o in orderCheckedList)
            {
                // When this search returns nothing, tuRorder keeps the order found for an earlier
                // row.
                var tuorders = UserConnect.SearchUOrder(new TUOrder() { _order_no = o._UOrderRela.UOrder._order_no });
                if (tuorders.Count > 0)
                {
                    tuRorder = tuorders.FirstOrDefault();
                }

                if (tuRorder != null)
                {
                    // roomPrice is reset for every row, so after the loop it holds only the last
                    // processed row's deposit times its count.
                    roomPrice = 0;//置为0

                    string marketType = tuRorder._market_type;

                    //散客:公司默认价、会员:原有会员等级价、单位:原有协议价、中介:原有佣金价
                    string typecode = string.Empty;
                    // A null standard type is treated as 1. The switch cases compare against
                    // EnumPriceType values.
                    int standardType = Convert.ToInt32(tuRorder._standard_type != null ? tuRorder._standard_type : 1);
                    switch (standardType)
                    {
                        
                        case (int)EnumPriceType.PriceByDay://按天价
                            switch (marketType)
                            {
                                // Market type 散客: the price row is looked up under the member type
                                // flagged _system_default "0". If there is no row, the room type's
                                // individual price is rounded up. If no such member type exists,
                                // deposit keeps its previous value.
                                case "散客":
                                    var ruMemberTemeTypes = UserConnect.SearchUMemberType(new TUMemberType() { _system_default = "0" });
                                    if (ruMemberTemeTypes.Count > 0)
                                    {
                                        typecode = ruMemberTemeTypes.First()._type_code;
                                        var roomPriceMemberTypes = UserConnect.QueryURoomPrice(new TURoomPrice() { _type_code = typecode, _roomtype_code = tuRorder._room_type_code });
                                        if (roomPriceMemberTypes.Count > 0)
                                        {
                                            deposit = roomPriceMemberTypes.First()._first_deposit;//散客按天价顺延预付金
                                        }
                                        else
                                        {
                                            var rRoomTypes = RoomConnect.SearchRRoomType(new TRRoomType() { _room_type_code = tuRorder._room_type_code });
                                            if (rRoomTypes.Any())
                                            {
                                                var indiV = rRoomTypes[0]._individual_price;
                                                deposit = GetAdvanceRoomFee((decimal)indiV);
                                            }
                                        }
                                    }
                                    break;
                                case "会员":
                                    // Market type 会员: the guest's own member type selects the
                                    // price row. If there is none, the room type's members price
                                    // is rounded up.
                                    var uMembers = UserConnect.SearchUMember(new TUMember() { _acc_no = tuRorder._member_acc_no });
                                    if (uMembers.Count > 0)
                                    {
                                        typecode = uMembers.First()._member_type;
                                        var roomPriceMemberTypes = UserConnect.QueryURoomPrice(new TURoomPrice() { _type_code = typecode, _roomtype_code = tuRorder._room_type_code });
                                        if (roomPriceMemberTypes.Count > 0)
                                        {
                                            deposit = roomPriceMemberTypes.First()._first_deposit;//会员按天价顺延预付金
                                        }
                                        else
                                        {
                                            var rRoomTypes = RoomConnect.SearchRRoomType(new TRRoomType() { _room_type_code = tuRorder._room_type_code });
                                            if (rRoomTypes.Any())
                                            {
                                                var mmbF = rRoomTypes[0]._members_price;
                                                deposit = GetAdvanceRoomFee((decimal)mmbF);
                                            }
                                        }
                                    }
                                    break;
                                case "单位":
                                    // Market type 单位: the protocol price for the unit account and
                                    // room type gives the deposit. If there is none, the agreement
                                    // price is rounded up.
                                    var uProtocolPrices = UserConnect.SearchUProtocolPrice(new TUProtocolPrice() { _archives_no = tuRorder._unit_acc_no, _room_type_code = tuRorder._room_type_code });
                                    if (uProtocolPrices.Count > 0)
                                    {
                                        deposit = uProtocolPrices.First()._first_deposit;//单位按天价顺延预付金

                                    }
                                    else
                                    {
                                        var rRoomTypes = RoomConnect.SearchRRoomType(new TRRoomType() { _room_type_code = tuRorder._room_type_code });
                                        if (rRoomTypes.Any())
                                        {
                                            var agreemenF = rRoomTypes[0]._agreement_price;
                                            deposit = GetAdvanceRoomFee((decimal)agreemenF);
                                        }
                                    }
                                    break;
                                case "中介":
                                    // Market type 中介: the rake-back row matched by medi code and
                                    // room type gives the deposit. If there is none, the mediation
                                    // price is rounded up.
                                    var uMedRakeBacks = UserConnect.SearchUMedRakeBack(new TUMedRakeBack() { _medi_code = tuRorder._unit_acc_no, _room_type_code = tuRorder._room_type_code });
                                    if (uMedRakeBacks.Count > 0)
                                    {
                                        deposit = uMedRakeBacks.First()._first_deposit;//中介按天价顺延预付金
                                    }
                                    else
                                    {
                                        var rRoomTypes = RoomConnect.SearchRRoomType(new TRRoomType() { _room_type_code = tuRorder._room_type_code });
                                        if (rRoomTypes.Any())
                                        {
                                            var mediF = rRoomTypes[0]._mediation_price;
                                            deposit = GetAdvanceRoomFee((decimal)mediF);
                                        }
                                    }
                                    break;
                            }
                            break;
                        case (int)EnumPriceType.PriceByHour://小时价
                            // Hourly pricing: the hour-price row matched by the order's _standard
                            // and room type supplies the deposit. If there is none, the individual
                            // price is rounded up.
                            var rHourRoomPrices = RoomConnect.SearchRHourRoomPrice(new TRHourRoomPrice() { _z_code = tuRorder._standard, _room_code = tuRorder._room_type_code });
                            if (rHourRoomPrices.Any())
                            {
                                deposit = rHourRoomPrices[0]._deposit;//y原“小时押金”字段值
                            }
                            else
                            {
                                var rRoomTypes = RoomConnect.SearchRRoomType(new TRRoomType() { _room_type_code = tuRorder._room_type_code });
                                if (rRoomTypes.Any())
                                {
                                    var indiV = rRoomTypes[0]._individual_price;
                                    deposit = GetAdvanceRoomFee((decimal)indiV);
                                }
                            }

                            break;
                        case (int)EnumPriceType.PriceByPro://特价
                            // Special pricing: the special-price row matched by plan code
                            // (_standard) and room type supplies the deposit. If there is none,
                            // the individual price is rounded up.
                            var rSpecialRoomPrices = RoomConnect.SearchRSpecialRoomPrice(new TRSpecialRoomPrice() { _plan_code = tuRorder._standard, _room_code = tuRorder._room_type_code });
                            if (rSpecialRoomPrices.Any())
                            {
                                deposit = rSpecialRoomPrices[0]._deposit;//原“特价价格”字段值
                            }
                            else
                            {
                                var rRoomTypes = RoomConnect.SearchRRoomType(new TRRoomType() { _room_type_code = tuRorder._room_type_code });
                                if (rRoomTypes.Any())
                                {
                                    var indiV = rRoomTypes[0]._individual_price;
                                    deposit = GetAdvanceRoomFee((decimal)indiV);
                                }
                            }

                            break;
                    }

                    // Example: a deposit of 300 with _PLiveCount 2 gives 600. A null deposit or
                    // count makes the result null.
                    roomPrice = roomPrice + deposit * o._PLiveCount;
                }
            }
            // The accounts order is looked up by the room number of the last order found, and the
            // computed amount is placed in PayDeposit.
            var Accountsorder = UserConnect.QueryUOrder(new TUOrder() { _room_no = tuRorder._room_no }).FirstOrDefault();
            Accountsorder.PayDeposit = roomPrice;

            if (tuRorder._order_type != "6")
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Reception.AccountsProcessView.PayDepositWindow vm = new Reception.AccountsProcessView.PayDepositWindow(Accountsorder, new ObservableCollection<Accounts>(), "", 1);
                    vm.ShowDialog();
                }));
            }
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBackgroundWorkerRunWorkerCompletedCheckIn(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs when the save worker finishes. It detaches both handlers from this worker,
            // clears the busy flag, and rethrows any exception raised inside SaveProliveNew on the
            // thread that handles completion.
            BackgroundWorker bk = sender as BackgroundWorker;
            bk.DoWork -= OnBackgroundWorkerDoWorkCheckIn;
            bk.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompletedCheckIn;
            IsBusy = false;
            if (e.Error != null)
            {
                throw e.Error;
            }
        }

        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBackgroundWorkerDoWorkCheckIn(object sender, DoWorkEventArgs e)

        {
            // Runs on the worker thread. BusyContent is set from there, and the bool from
            // SaveProliveNew is not used; that method reports and closes the window itself.
            BusyContent = "亲，拼命续住中，请稍候......";
            SaveProliveNew();
        }

        #region Private Method 内部方法
        /// <summary>
        /// 获取预交房费
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private decimal GetAdvanceRoomFee(decimal p)
        {
            // Rounds a price up to the next step of its leading digit: the value is truncated to
            // an integer, one is added to the first digit, and the remaining digits become zeros.
            // Examples: 268.5 gives 268, then 3 × 100 = 300; 99 gives 100; 500 gives 600; 0 gives
            // 1.
            long totalLength = (long)p;

            int firstNum = Convert.ToInt32(totalLength.ToString().Substring(0, 1));

            int totalLengthStr = totalLength.ToString().Length;

            return Convert.ToDecimal((((firstNum + 1) * Math.Pow(10, totalLengthStr - 1))).ToString("0.00"));
        }
        #endregion
        #region Command 命令
        /// <summary>
        /// A new DelegateCommand is created on each read. Execution always allowed.
        /// </summary>
        public DelegateCommand ProliveCommand
        {
            get
            {
                return new DelegateCommand(ExceProlive, CanProlive);
            }
        }
        /// <summary>
        /// Starts a fresh BackgroundWorker for each save, so each run attaches its own pair of
        /// handlers. IsBusy is set first so the busy indicator shows while the worker runs.
        /// </summary>
        public void ExceProlive()
        {
            IsBusy = true;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += OnBackgroundWorkerDoWorkCheckIn;
            worker.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompletedCheckIn;
            worker.RunWorkerAsync();

        }
        public bool CanProlive()
        {
            return true;
        }
        /// <summary>
        /// 取消续住窗口
        /// </summary>
        public DelegateCommand CancleCommand
        {
            // A new command is built on each read. Executing it closes the window without saving.
            get
            {
                return new DelegateCommand(ExeCancle, CanexcCancle);
            }
        }
        /// <summary>
        /// Sends "Close" to recipients registered for the ProlongLivedWindow token type, the same
        /// message used after a successful batch save.
        /// </summary>
        public void ExeCancle()
        {
            //关闭续住窗口
            Messenger.Default.Send<string, ProlongLivedWindow>("Close");
        }
        public bool CanexcCancle()
        {
            return true;
        }
        #endregion


        #region   Bindding 绑定属性

        /// <summary>
        /// Raises a change notification only when the value actually changes. It is set true before
        /// the worker starts and false in the completion handler.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    RaisePropertyChanged("IsBusy");
                }
            }
        }

        /// <summary>
        /// Busy text. It raises a notification on every set, even when the value is unchanged.
        /// </summary>
        public string BusyContent
        {
            get { return _BusyContent; }
            set
            {
                _BusyContent = value;
                RaisePropertyChanged("BusyContent");
            }
        }

        /// <summary>
        /// Never returns null: an empty AccountsOrder is created on first read if none was
        /// assigned.
        /// </summary>
        public Model.UserModels.AccountsOrder AccountsOrders
        {
            get { return _accountsOrders ?? (_accountsOrders = new Model.UserModels.AccountsOrder()); }
            set
            {
                _accountsOrders = value;
                RaisePropertyChanged("AccountsOrders");
            }
        }

        /// <summary>
        /// The rows shown in the window. The getter creates an empty collection if none exists, and
        /// a set replaces it and notifies bindings.
        /// </summary>
        public ObservableCollection<ProlongLivedModel> _uOrderList
        {
            get
            {
                if (_uorderlist == null)
                {
                    _uorderlist = new ObservableCollection<ProlongLivedModel>();
                }
                return _uorderlist;
            }
            set
            {
                _uorderlist = value;
                RaisePropertyChanged("_uOrderList");
            }
        }

        // 选中的成员
        public ProlongLivedModel _SelectUOrderItem
        {
            // Currently selected row. The constructor sets it to the first loaded row, if any.
            get { return _selectuorderitem; }
            set
            {
                this._selectuorderitem = value;
                RaisePropertyChanged("_SelectUOrderItem");
            }
        }

        /// <summary>
        /// 传过来的关系单号和订单号
        /// </summary>
        public RoomMaxStateModel _MaxStateModel
        {
            // The room-state record the window was opened with, supplying the order number and
            // relation code.
            get { return _maxstatemodel; }
            set
            {
                _maxstatemodel = value;
                RaisePropertyChanged("_MaxStateModel");
            }
        }
        #endregion






    }
}
