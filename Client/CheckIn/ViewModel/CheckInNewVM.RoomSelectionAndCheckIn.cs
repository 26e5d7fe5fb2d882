/*
 * Handles the room actions of the check-in form and the final check-in submission. Room selection,
 * check-in type changes and price changes all end by recalculating each affected row through
 * ResetRoomEvent, ResetRoomPrice and ResetHousePlan, working on the shared CheckInList and
 * SelectCheckInLists. AllCheckInCommand runs CheckIn on a BackgroundWorker. CheckIn builds the
 * team, reservation and check-in records, validates them and calls UserConnect.CheckInNew. On
 * success it refreshes room state, prints, takes the deposit, makes cards, prints breakfast
 * vouchers and sends "Close" to the CheckInNew window. Because CheckIn runs off the UI thread,
 * most of its UI property changes and messages are marshalled through
 * Application.Current.Dispatcher.Invoke.
 */
using Common.CommBusiness;
using Common.Control.PopupWindow;
using Common.CommonView;
using Common.Enum;
using Common.Event;
using Common.Event.Common;
using Common.Event.MakeCard;
using Common.Event.Voucher;
using Common.PayTypeEvent;
using Common.Send;
using Common.Utils;
using Common.ViewModelBase;
using Model;
using Model.BaseModel;
using Model.EnumModel;
using Model.HotelService;
using Model.PayTypeService;
using Model.ReportService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using CheckIntype = Model.UserService.CheckIntype;
using PrintDocument;
using Telerik.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Common;
using CheckIn.ChildWindow;
using GalaSoft.MvvmLight.Messaging;

namespace CheckIn.ViewModel
{
    public partial class CheckInNewVM : BaseViewModel
    {
        /// <summary>
        /// 改价
        /// </summary>
        private void ExecAlterRoomPrice()
        {
            // The user is read once here and reused later for the manual-price flag and the
            // discount lower limit.
            var user = Common.User.GetUser();
            if (!Common.User.VerifyRolePerm(Constants.TSQX0023))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "当前用户没有手工房价权限" });
                return;
            }
            // Passing the permission check is not enough: _allow_manual_price must be exactly 1,
            // and any other value refuses the change.
            if (!(user._allow_manual_price == 1))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "当前用户有手工房价权限,但未设置打折下限" });
                return;
            }
            if (SelectCheckInLists.Count <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请选择房间" });
                return;
            }
            //判断选择房间是不是同类型的
            var roomTypecode = SelectCheckInLists[0]._trRoomField._room_type_code;
            // One dialog price is applied to every selected room, and the price floor comes from
            // the first room's type, so every selected room must share that type.
            foreach (var item in SelectCheckInLists)
            {
                if (item._trRoomField._room_type_code != roomTypecode)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "改价只能选择相同房型的房间" });
                    return;
                }
            }
            //显示价格
            Common.CommonView.ChangeRoomPrice changePrice = new Common.CommonView.ChangeRoomPrice(0);
            // The dialog is owned by the main window so it stays modal above it; execution waits
            // at ShowDialog until the dialog closes.
            changePrice.Owner = Application.Current.MainWindow;
            changePrice.ShowDialog();
            // The result is read from the dialog's DataContext after it closes; Issave is false
            // when the user did not confirm, and in that case nothing changes.
            var priceVm = changePrice.DataContext as PriceVM;
            var price = priceVm.Price;
            var roomPricePlan = priceVm.RoomPricePlan;
            Decimal? defaultMoney = 0;
            // The default price is looked up for the first room's type and activity; for customer
            // type "1" the member type is passed, otherwise the customer code.
            var rp = commEventMain.GetRoomPrice(SelectCheckInLists[0]._trRoomField._room_type_code, CheckInType, SelectedCustomer.CustomerType, SelectedCustomer.CustomerType == "1" ? SelectedCustomer.MemberType : SelectedCustomer.CustomerCode, SelectedCheckInStandard.StandardCode, SelectCheckInLists[0].SelectActivitytype.Event_code, Common.User.GetUser()._hotel_code);
            defaultMoney = rp.RoomPrice;
            // The floor is the default price times the user's discount lower limit divided by ten.
            // For example, price 300 with limit 8 gives 300 × 0.8 = 240; a null limit gives a
            // floor of 0.
            var commisionRate = Convert.ToDecimal((defaultMoney * (decimal)((user._discount_lower_limit ?? 0) / 10f)));
            if (priceVm.Issave)
            {
                // Plan 1 applies the typed price to every selected room; any other plan drops the
                // manual price and recalculates the rooms.
                if (roomPricePlan == 1)
                {
                    // A price below the floor aborts before any room is modified, so the rooms are
                    // never left partly repriced.
                    if (price < commisionRate)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "价格不能低于" + commisionRate.ToString() });
                        return;
                    }
                    // Each room gets the price and the FJFASGFJ plan marker, and its event list is
                    // replaced with a single pattern-5 "无" entry whose activity code is cleared;
                    // ExecSelectEventCommand checks this marker and skips repricing such rooms.
                    foreach (var item in SelectCheckInLists)
                    {
                        item._tuOrderField._price = price;
                        item.RoomPricePlan = Constants.FJFASGFJ;
                        item.EventRoomPriceTypeList.Clear();
                        item.EventRoomPriceTypeList.Add(new EventRoomPriceType() { Event_pattern_id = 5, Event_name = "无" });
                        item.SelectActivitytype = item.EventRoomPriceTypeList[0];
                        item._tuOrderField._activity_code = null;
                    }
                }
                else
                {
                    foreach (var item in SelectCheckInLists)
                    {
                        // The hand-price flag is cleared first, then event, price and house plan
                        // are recalculated with the flag argument true, unlike the false used on
                        // type change and room selection.
                        item._tuOrderField._is_handprice = 0;
                        ResetRoomEvent(item, true);
                        ResetRoomPrice(item, true);
                        ResetHousePlan(item, true);
                    }
                }
            }
        }



        private bool CanExecAlterRoomPrice()
        {
            return true;
        }

        /// <summary>
        /// 入住类型改变
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand CheckInTypeChang
        {
            get
            {
                // A new command object is created on every read of the property, so no command
                // state carries over between reads.
                return new Microsoft.Practices.Prism.Commands.DelegateCommand(new Action(ExecCheckInTypeChang), new Func<bool>(CanExecCheckInTypeChang));
            }
        }

        private bool CanExecCheckInTypeChang()
        {
            return true;
        }

        private void ExecCheckInTypeChang()
        {
            // The standard, departure time and day count are reset first. Then every row in
            // CheckInList, not only the selected ones, is recalculated.
            ResetCheckinStand();
            ResetOuttime();
            ResetDayNum();
            foreach (var item in CheckInList)
            {
                ResetRoomEvent(item, false);
                ResetRoomPrice(item, false);
                ResetHousePlan(item, false);
            }
        }

        /// <summary>
        /// 制卡
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand MakeCardCommand
        {
            get
            {
                return new Microsoft.Practices.Prism.Commands.DelegateCommand(new Action(ExecMakeCard), new Func<bool>(CanExecMakeCard));
            }
        }

        private void ExecMakeCard()
        {
            MessageBox.Show("功能待实现");
        }

        private bool CanExecMakeCard()
        {
            return true;
        }



        /// <summary>
        /// 房间入住合住人
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand<object> AddTogetherCommand
        {
            get
            {
                return new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(new Action<object>(ExecAddTogether), new Func<object, bool>(CanExecAddTogether));
            }
        }

        private void ExecAddTogether(object obj)
        {
            // The command parameter's ToString() is taken as the room number and matched against
            // _room_no in CheckInList; no match does nothing.
            var roomnum = obj.ToString();
            var guests = CheckInList.FirstOrDefault(x => x._trRoomField._room_no == roomnum);
            if (guests != null)
            {
                // The timer is stopped while the companion dialog is open and regenerated once it
                // closes.
                StopTimerBeforeClosed();
                ChildWindow.TogetherNew toghter = new ChildWindow.TogetherNew(guests._Tutogethers);
                toghter.Owner = Application.Current.MainWindow;
                toghter.ShowDialog();
                GenerateTimer();
                // Companions are returned in a fixed ten-slot array, filled in dialog-list order;
                // slots without a companion stay null.
                var tuguest = new Model.UserService.TUGuest[10];
                var gusetList = new ObservableCollection<TogetherModel>();
                var guestsWindowDataContext = toghter.DataContext as TogetherNewViewModel;
                if (guestsWindowDataContext != null)
                {
                    gusetList = guestsWindowDataContext.TogetherObc;
                    if (gusetList.Count < 10)
                    {

                        for (var i = 0; i < gusetList.Count; i++)
                        {
                            tuguest[i] = gusetList[i].TuGuest;
                        }
                    }
                    // On confirm the newly built array replaces the room's companions; on cancel
                    // the dialog's tempGuests are put back instead.
                    if (!guestsWindowDataContext.iscancel)
                    {
                        guests._Tutogethers = tuguest;
                    }
                    else
                    {
                        guests._Tutogethers = guestsWindowDataContext.tempGuests;
                    }
                }
            }
        }

        private bool CanExecAddTogether(object obj)
        {
            return true;
        }




        /// <summary>
        /// 选择房间
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand SelectRoomCommand
        {
            get
            {
                return new Microsoft.Practices.Prism.Commands.DelegateCommand(new Action(ExecSelectRoom), new Func<bool>(CanExecSelectRoom));
            }
        }

        private void ExecSelectRoom()
        {
            // Room selection starts from now, for at least one day (a DayNum of 0 is sent as 1),
            // using the current check-in type as the standard type.
            CheckIn.ChildWindow.SelectRoom selectRoom = new CheckIn.ChildWindow.SelectRoom(new SelectRoomPar()
            {
                SelectBoxType = true,
                SelectRoomType = "2",
                BookTime = DateTime.Now,
                Days = DayNum == 0 ? 1 : DayNum,
                StandardType = CheckInType
            });
            // Chosen rooms come back through the ReturnSelect event, handled in
            // selectRoom_ReturnSelect, rather than after ShowDialog returns.
            selectRoom.ReturnSelect += new EventHandler(selectRoom_ReturnSelect);
            selectRoom.ShowDialog();
        }

        private void selectRoom_ReturnSelect(object sender, EventArgs e)
        {
            var selectRoom = sender as ChildWindow.SelectRoom;
            if (selectRoom != null)
            {
                var selectRoomViewModel = selectRoom.DataContext as SelectRoomViewModel;
                if (selectRoomViewModel != null)
                {
                    ObservableCollection<RoomClient> selectRoomClientObc = selectRoomViewModel.SelectRoomClientObc;
                    var selectRoomObc = new ObservableCollection<CTUCheckIn>();
                    List<RoomClient> selectRoomClientObcDis = selectRoomClientObc.Distinct(new Common.Utils.Compare<RoomClient>((x, y) => x.Room._room_type_code == y.Room._room_type_code)).ToList();
                    foreach (var item in selectRoomClientObcDis)
                    {
                        var checkin = new CTUCheckIn();
                        checkin._trRoomField = Common.Utils.EquivelantStructureConversion<Model.RoomService.TRRoom, Model.RoomService.TRRoom>.Convert(item.Room);
                        var breakfastCount = 0;
                        checkin._tuOrderField._breakfast = breakfastCount.ToString();
                    }
                    // Each chosen room is copied into a new row. A room number already present in
                    // CheckInList is reported and skipped. For example, a list holding 101 plus a
                    // selection of 101 and 102 shows a message for 101 and adds only 102.
                    foreach (var item in selectRoomClientObc)
                    {
                        var checkin = new CTUCheckIn();
                        checkin._trRoomField = Common.Utils.EquivelantStructureConversion<Model.RoomService.TRRoom, Model.RoomService.TRRoom>.Convert(item.Room);
                        checkin.RoomTypeName = item.RoomType;
                        int roomCount = CheckInList.Where(p => p._trRoomField._room_no == checkin._trRoomField._room_no).Count();
                        if (roomCount >= 1)
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = checkin._trRoomField._room_no + "号房间当次已选" });
                        }
                        else
                        {
                            selectRoomObc.Add(checkin);
                        }
                    }
                    // The guest on the current first row is cleared before merging, and after
                    // sorting by room number the new first row gets MainGuest. For example, list
                    // [203] with 105 added ends as [105, 203], with the main guest on 105.
                    if (CheckInList.Count > 0)
                    {
                        CheckInList[0]._tuGestField = null;
                        CheckInList[0]._tuGestField = new TUGuest();
                    }
                    CheckInList = CheckInList.Union(selectRoomObc).OrderBy(x => x._trRoomField._room_no).ToObservableCollection();
                    if (CheckInList.Any())
                    {
                        CheckInList[0]._tuGestField = MainGuest;
                        // Every row, old and new, is refreshed with guest info by room number and
                        // index, then has its event, price and house plan recalculated.
                        for (var i = 0; i < CheckInList.Count; i++)
                        {
                            GetGuestInofobyPolice(CheckInList[i]._trRoomField._room_no, i);
                            ResetRoomEvent(CheckInList[i], false);
                            ResetRoomPrice(CheckInList[i], false);
                            ResetHousePlan(CheckInList[i], false);
                        }
                    }
                }
            }
        }

        private bool CanExecSelectRoom()
        {
            return true;
        }

        public Microsoft.Practices.Prism.Commands.DelegateCommand<object> SelectEventCommand
        {
            get
            {
                return new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(new Action<object>(ExecSelectEventCommand), new Func<object, bool>(CanExecSelectEventCommand));
            }
        }

        private void ExecSelectEventCommand(object obj)
        {
            var roomnum = obj.ToString();
            var checkInCu = CheckInList.FirstOrDefault(x => x._trRoomField._room_no == roomnum);
            // Rooms carrying the manual-price marker keep their price when the event changes; all
            // other rooms are repriced.
            if (checkInCu.RoomPricePlan != Common.Constants.FJFASGFJ)
                ResetRoomPrice(checkInCu, false);
        }

        private bool CanExecSelectEventCommand(object obj)
        {
            return true;
        }




        /// <summary>
        /// 全部入住
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand AllCheckInCommand
        {
            get
            {
                return new Microsoft.Practices.Prism.Commands.DelegateCommand(new Action(ExecAllCheckIn), new Func<bool>(CanExecAllCheckIn));
            }
        }

        private void ExecAllCheckIn()
        {
            // The busy overlay is shown and the check-in button is disabled before the worker
            // starts; the failure paths in CheckIn and the completion handler turn the button back
            // on.
            IsBusy = true;
            IsCheckInEnable = false;
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += OnBackgroundWorkerDoWorkCheckIn;
            backgroundWorker.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompletedCheckIn;
            backgroundWorker.RunWorkerAsync();
        }

        private bool CanExecAllCheckIn()
        {
            return true;
        }

        private void OnBackgroundWorkerRunWorkerCompletedCheckIn(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker backgroundWorker = sender as BackgroundWorker;
            // Detaching both handlers leaves the one-off worker with no references back to this
            // view model.
            backgroundWorker.DoWork -= OnBackgroundWorkerDoWorkCheckIn;
            backgroundWorker.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompletedCheckIn;
            IsBusy = false;
            // On a normal finish the button stays disabled, because a successful CheckIn closes
            // the window.
            if (e.Error != null)
            {
                // Shows any background error and enables check-in again. IsBusy is reset first so
                // the busy overlay does not stay on.
                IsCheckInEnable = true;
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = e.Error.Message });
            }
        }

        private void OnBackgroundWorkerDoWorkCheckIn(object sender, DoWorkEventArgs e)
        {
            // BusyContent is assigned directly on the worker thread here, unlike the later
            // progress messages, which go through the dispatcher.
            BusyContent = "亲，拼命办理入住中，请稍候......";
            // CheckIn(true) submits every row. StopTimer runs after it returns, whatever the
            // outcome, unless an exception escapes.
            CheckIn(true);
            StopTimer();
        }






        private void CheckIn(bool isAllCheckIn)
        {
            var team = new TUTeam();
            var reser = new TUReserve();
            var reserinfos = new List<TUReserveRoom>();
            var checkInList = new List<TUCheckIn>();
            var checkintype = CheckIntype.Standard;
            // With no rows, both check-in buttons are turned back on through the dispatcher and
            // nothing is sent.
            if (CheckInList.Count == 0)
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    IsCheckInEnable = true;
                    IsSpecifiedCheckInEnable = true;
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                    {
                        Message = "至少选择一间房入住"
                    });
                }));
                return;
            }
            // The team, reservation, reserved rooms and check-in type are filled through ref
            // arguments before the rows are built.
            CtorTeamReserveReserveRoomCheckInTypeModel(ref team, ref reser, ref reserinfos, ref checkintype);
            //房间入住
            var checkInCus = CtorCheckInList(isAllCheckIn);
            // A null result from CtorCheckInList aborts silently apart from turning the buttons
            // back on. Otherwise only the order, guest, companion and room fields are copied into
            // the service rows.
            if (checkInCus != null)
            {
                checkInCus.ForEach(x => checkInList.Add(new TUCheckIn() { _tuOrderField = x._tuOrderField, _tuGestField = x._tuGestField, _Tutogethers = x._Tutogethers, _trRoomField = x._trRoomField }));
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    IsCheckInEnable = true;
                    IsSpecifiedCheckInEnable = true;
                }));
                return;
            }
            // Rows failing DataCheck re-enable the buttons and stop before the timer is touched or
            // the service is called.
            bool dataCheckresult = DataCheck(checkInList);
            if (!dataCheckresult)
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    IsCheckInEnable = true;
                    IsSpecifiedCheckInEnable = true;
                }));
                return;
            }
            StopTimerBeforeClosed();
            //支付宝预下单
            var isAliCredit = false;
            // An Alipay credit pre-order is tried only for a single room, when
            // SelectedCheckInIndex is 0 and the credit option is visible. A successful
            // verification sets order type "6" and is later passed to PayDeposit.
            if (checkInList.Count == 1 && SelectedCheckInIndex == 0 && AliCreditInVisibility == Visibility.Visible)
            {
                isAliCredit = CreditInVerification(checkInList.First()._tuOrderField, checkInList.First()._tuGestField);
            }
            if (isAliCredit)
            {
                checkInList[0]._tuOrderField._order_type = "6";
            }
            //调用入住接口
            var response = new CheckInResponse();

            try
            {
                TUBreakfastVoucher tuBreakfastVoucher = new TUBreakfastVoucher();
                // The voucher type is 1 when IsBreakFast is set, otherwise 0, with price 0. The
                // voucher goes with the check-in request itself.
                tuBreakfastVoucher._type = IsBreakFast ? 1 : 0;
                tuBreakfastVoucher._price = 0;
                response = UserConnect.CheckInNew(checkintype, reser, team, reserinfos == null ? null : reserinfos.ToArray(), checkInList == null ? null : checkInList.ToArray(), tuBreakfastVoucher);
            }
            catch (Exception e)
            {
                // Service exceptions are shown to the user and the buttons turned back on; no
                // retry is made and nothing after the call runs.
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                  {
                      IsCheckInEnable = true;
                      IsSpecifiedCheckInEnable = true;

                      CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                      {
                          Message = e.Message
                      });
                  }));
                return;
            }

            // After success the steps run in a fixed order: message, timers, room-state push,
            // check-in slip, deposit, card, breakfast vouchers, close.
            if (response.IsSuccess)
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                   {
                       Message = response.Result
                   });
                }));
                StopTimerBeforeClosed();
                StopTimer();
                //推送消息
                MessageEx.RefreshRoomStateEx(checkInCus.Select(cc => cc._trRoomField._room_code).ToList());
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    BusyContent = "亲，正在打印入住单，请稍候......";
                }));

                // Printing and deposit run on the worker thread; only MakeCard and the busy text
                // are marshalled to the UI thread.
                PrintVoucher(response, team, checkInCus);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    BusyContent = "亲，正在计算押金金额，请稍候......";
                }));
                PayDeposit(checkInCus, response, isAliCredit);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MakeCard(checkInCus, response);
                }));

                var types = false;
                // The flag becomes true as soon as any room has a breakfast count greater than
                // zero.
                foreach (var cus in checkInCus)
                {
                    if (!string.IsNullOrWhiteSpace(cus._tuOrderField._breakfast) &&
                    Convert.ToInt32(cus._tuOrderField._breakfast) > 0)
                    {
                        types = true;
                        break;
                    }
                }
                //打印早餐券
                if (!IsBreakFast)
                {
                    if (types)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // The number printed is DayNum times the summed breakfast counts,
                            // dated from tomorrow. For example, DayNum 2 with counts 2 and 1
                            // prints 6 vouchers, dated today+1 and today+2. Order numbers are
                            // taken by index j, so OrderNoList must follow the order of
                            // checkInCus.
                            for (int i = 1; i <= DayNum; i++)
                            {
                                for (int j = 0; j < checkInCus.Count(); j++)
                                {
                                    for (int k = 0; k < Convert.ToInt32(checkInCus[j]._tuOrderField._breakfast); k++)
                                    {
                                        PrintBreakFast(response.OrderNoList[j], Common.User.GetHotel()._hotel_code, DateTime.Now.AddDays(i).Date);
                                    }
                                }
                            }
                        }));
                    }
                }
                //关闭窗口
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The form is closed only by this message to the CheckInNew window, after all
                    // post-check-in work has finished.
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string, CheckIn.ChildWindow.CheckInNew>("Close");
                }));
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
             {
                 IsCheckInEnable = true;
                 IsSpecifiedCheckInEnable = true;

                 CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                 {
                     Message = response.Result
                 });
             }));

                // A non-empty ThridResult is shown after the failure message and also closes the
                // form, even though check-in failed.
                if (!string.IsNullOrWhiteSpace(response.ThridResult))
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                        {
                            Message = response.ThridResult
                        });
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string, CheckIn.ChildWindow.CheckInNew>("Close");
                    }));
            }
        }

        private void PrintBreakFast(string id, string hotelCode, DateTime userDate)
        {
            Model.HotelService.BreakFastPrintMode voucher = new Model.HotelService.BreakFastPrintMode();
            // The print data is loaded for the given order number and hotel, and its UserDate is
            // replaced with the voucher date before printing.
            voucher = Model.ServiceConnect.HotelConnect.GetBreakFastDataSource(id, null, hotelCode);
            voucher.UserDate = userDate;
            CommonPrintNew.Print(voucher);
        }
    }
}
