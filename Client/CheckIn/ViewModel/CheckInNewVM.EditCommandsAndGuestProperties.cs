/*
 * Prepares the room rows and team, reservation and check-in-kind values for a check-in, and
 * exposes the commands and bindable properties of the check-in window. CtorCheckInList takes
 * either every row of CheckInList or only the selected rows. It fills blank guest details from the
 * first row, then copies guest, room, pricing, source and stay settings onto each row's order.
 * CtorTeamReserveReserveRoomCheckInTypeModel fills its ref arguments according to
 * SelectedCheckInIndex and IsDestineCheckIn. The partial check-in command runs CheckIn(false) on a
 * BackgroundWorker while IsBusy is set, and the completion handler clears the busy state and
 * reports any error. The other commands and properties recompute the departure time from
 * CheckInType and the selected standard, remove or edit rows, clear the customer or main guest,
 * and lazily supply list and selection defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Common;
using Model.Common;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using CheckIntype = Model.UserService.CheckIntype;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using System.Windows.Controls;
using CheckIn.ChildWindow;
using GalaSoft.MvvmLight.Threading;
using Model.Language;
using System.Collections.ObjectModel;
using Common.Utils;
using Model.BaseModelHelper.HotelMessage;
using Microsoft.Practices.Prism.Commands;
using GalaSoft.MvvmLight;
using log4net;
using GalaSoft.MvvmLight.Messaging;
using Model;
using System.Linq;
using Model.UserServices;
using Model.ServicesForReport;
using Model.Services;
using Print;
namespace CheckIn.ViewModel
{
    public partial class CheckInNewVM : Common.ViewModelBase.BaseViewModel
    {
        /// <summary>
        /// 处理入住房客列表相关数据
        /// </summary>
        /// <param name="isAllCheckIn">是否全部入住</param>
        /// <returns></returns>
        private List<CTUCheckIn> CtorCheckInList(bool isAllCheckIn)
        {
            // Both branches produce a new list, so the bound collections keep their membership.
            // The row objects are the same instances, though, and every change below is made to
            // them in place.
            List<CTUCheckIn> checkInModelList = new List<CTUCheckIn>();
            // True processes every row in CheckInList; false processes only the rows in
            // SelectCheckInLists.
            if (isAllCheckIn)
            {
                checkInModelList = CheckInList.ToList();
            }
            else
            {
                checkInModelList = SelectCheckInLists.ToList();
            }
            // One converter instance produces the spelling for every main and accompanying guest
            // name in the loop.
            GetPingyin getPingyin = new GetPingyin();

            // An empty list skips the loop, so the first-row lookup below is only reached when at
            // least one row exists.
            foreach (var checkInModel in checkInModelList)
            {
                //代入主客数据
                if (string.IsNullOrWhiteSpace(checkInModel._tuGestField._name) || string.IsNullOrWhiteSpace(checkInModel._tuGestField._cert_no))
                {
                    // A row whose main guest lacks a name or certificate number receives a copy of
                    // the first row's guest. For the first row this copies its own guest, so a
                    // blank first guest stays blank.
                    checkInModel._tuGestField = checkInModelList[0]._tuGestField.Copy();
                }
                // A missing sex defaults to 1, the Id of the first entry in SexList.
                if (checkInModel._tuGestField._sex == null)
                {
                    checkInModel._tuGestField._sex = (short)1;
                }

                // The main guest's certificate type is always overwritten with the window's
                // selection. Accompanying guests below keep their own type and take the selection
                // only when theirs is null.
                checkInModel._tuGestField._cert_type = SelectedCertType.CertType;
                checkInModel._tuGestField._spell = getPingyin.Convert(checkInModel._tuGestField._name, false);
                // Null entries among the accompanying guests are skipped; each other guest gets
                // the same sex and certificate defaults and a spelling from its name.
                foreach (TUGuest guestModel in checkInModel._Tutogethers)
                {
                    if (guestModel != null)
                    {
                        if (guestModel._sex == null)
                        {
                            guestModel._sex = (short)1;
                        }
                        if (guestModel._cert_type == null)
                        {
                            guestModel._cert_type = SelectedCertType.CertType;
                        }
                        guestModel._spell = getPingyin.Convert(guestModel._name, false);
                    }
                }
                // The order is filled only after the guest is final, so a guest copied from the
                // first row above is also what the order records. Room number and type come from
                // the row's room, not from the guest.
                checkInModel._tuOrderField._name = checkInModel._tuGestField._name;
                checkInModel._tuOrderField._cred_type_code = checkInModel._tuGestField._cert_type;
                checkInModel._tuOrderField._cred_no = checkInModel._tuGestField._cert_no;
                checkInModel._tuOrderField._spell = checkInModel._tuGestField._spell;
                checkInModel._tuOrderField._email = checkInModel._tuGestField._email;
                checkInModel._tuOrderField._room_no = checkInModel._trRoomField._room_no;
                checkInModel._tuOrderField._room_type_code = checkInModel._trRoomField._room_type_code;
                // The integer CheckInType is narrowed to a short and stored as the standard type.
                // The standard code comes from the window's single selected standard, so every row
                // gets the same one.
                checkInModel._tuOrderField._standard_type = (short)CheckInType; //开房标准:入住类型
                checkInModel._tuOrderField._standard = SelectedCheckInStandard.StandardCode; //开房标准

                // The row's price plan selects the _is_handprice value: 1 for one plan constant, 2
                // for the other, and 0 for any other plan. The value 2 also records the event code
                // of the row's selected activity, which must then be non-null.
                if (checkInModel.RoomPricePlan == Common.Constants.FJFASGFJ)
                {

                    checkInModel._tuOrderField._is_handprice = 1; //是否手工定价
                }
                else if (checkInModel.RoomPricePlan == Common.Constants.FJFAHDFJ)
                {
                    checkInModel._tuOrderField._is_handprice = 2; //是否手工定价

                    checkInModel._tuOrderField._activity_code = checkInModel.SelectActivitytype.Event_code;
                }
                else
                {
                    checkInModel._tuOrderField._is_handprice = 0; //是否手工定价
                }

                // Source, channel, receptionist, departure time, day count and call settings are
                // window-level values written identically onto every row's order.
                checkInModel._tuOrderField._market_type = GuestSource;
                checkInModel._tuOrderField._channel = CheckInChannel;
                checkInModel._tuOrderField._receptionist = SelectThUser._user_id;
                checkInModel._tuOrderField._due_check_out_time = OutTime;
                // A day count of 0 is stored as one day; DayNum 0 gives _days 1, and DayNum 3
                // gives 3.
                checkInModel._tuOrderField._days = DayNum == 0 ? 1 : DayNum;
                checkInModel._tuOrderField._call_level = (short)SelectedCallLevel.CellCode;
                // The two flags are stored as shorts, 1 for true and 0 for false.
                checkInModel._tuOrderField._account_to = (short)(IsPaytoOther ? 1 : 0);
                checkInModel._tuOrderField._free_talk = (short)(IsLocalCallFree ? 1 : 0);

                // The selected customer's code goes to exactly one field, chosen by GuestSource:
                // the member account, the unit account or the medi code. Any other source sets
                // none of them.
                if (Constants.KYHY.Equals(GuestSource))
                {
                    checkInModel._tuOrderField._member_acc_no = SelectedCustomer.CustomerCode;
                }
                else if (Constants.KYDW.Equals(GuestSource))
                {
                    checkInModel._tuOrderField._unit_acc_no = SelectedCustomer.CustomerCode;
                }
                else if (Constants.KYZJ.Equals(GuestSource))
                {
                    checkInModel._tuOrderField._medi_code = SelectedCustomer.CustomerCode;
                }
                // An order that already has a source keeps it; only a null, empty or whitespace
                // source is set to "0".
                if (string.IsNullOrWhiteSpace(checkInModel._tuOrderField._order_source))
                {
                    /* 入住客源默认为“自入”*/
                    checkInModel._tuOrderField._order_source = "0";
                }
            }
            // The returned list holds the same row objects that were mutated above, so the bound
            // rows show these values too.
            return checkInModelList;

        }
        /// <summary>
        /// 处理入住团队预订相关数据
        /// </summary>
        /// <param name="team">团队信息</param>
        /// <param name="reserve">预订单</param>
        /// <param name="reserveRoomList">预订房间信息</param>
        /// <param name="checkinType">入住类型</param>
        private void CtorTeamReserveReserveRoomCheckInTypeModel(ref TUTeam team, ref TUReserve reserve, ref List<TUReserveRoom> reserveRoomList, ref CheckIntype checkinType)
        {
            // Index 0 handles individual guests and index 1 handles teams. Any other index leaves
            // all four ref arguments exactly as the caller passed them.
            if (SelectedCheckInIndex == 0)
            {
                // Individual check-ins pass no team.
                team = null;
                if (IsDestineCheckIn) //预订入住
                {
                    // A reservation check-in passes the current ReserveModel and a fresh list copy
                    // of ReserveRoomListModel. A walk-in passes null for both.
                    checkinType = CheckIntype.Reserve_member;
                    reserve = this.ReserveModel;
                    reserveRoomList = this.ReserveRoomListModel.ToList();
                }
                else //散客入住
                {
                    checkinType =CheckIntype.CtorIn_member;
                    reserve = null;
                    reserveRoomList = null;
                }
            }
            else if (SelectedCheckInIndex == 1) //团体入住
            {
                // The team's contact name, certificate and mobile come from the first row's main
                // guest, so CheckInList must hold at least one row. SelectTuMale must also be set,
                // since its getter has no default. The customer code goes to _menber_no only for
                // the KYHY source, and to _unit_acc_no for KYDW or KYZJ; otherwise both are empty
                // strings. CheckInType 4 is sent as standard type "1" and any other value as its
                // own digits, so 2 becomes "2".
                team = new TUTeam()
                            {
                                _team_name = GroupName,
                                _channel = CheckInChannel,
                                _male_code = SelectTuMale._code,
                                _name = CheckInList[0]._tuGestField._name,
                                _cred_no = CheckInList[0]._tuGestField._cert_no,
                                _mobile = CheckInList[0]._tuGestField._mobile,
                                _menber_no = Constants.KYHY.Equals(GuestSource) ? SelectedCustomer.CustomerCode : string.Empty,
                                _out_time = OutTime,
                                _daynum = DayNum == 0 ? 1 : DayNum,
                                _market_type = GuestSource,
                                _unit_acc_no = Constants.KYDW.Equals(GuestSource) || Constants.KYZJ.Equals(GuestSource) ? SelectedCustomer.CustomerCode : string.Empty,
                                _isgroup = 1,
                                _standard_type = CheckInType == 4 ? "1" : CheckInType.ToString(), // 开房标准(0钟点,1全日)
                                _standard = SelectedCheckInStandard.StandardCode
                            };
                // A team that comes from a reservation passes the reservation and a copy of its
                // room list, the same as an individual reservation does. Otherwise both are null.
                if (IsDestineCheckIn)
                {
                    checkinType =CheckIntype.ReTeamIn_group;
                    reserve = this.ReserveModel;
                    reserveRoomList = this.ReserveRoomListModel.ToList();
                }
                else
                {
                    checkinType = CheckIntype.TeamIn_group;
                    reserve = null;
                    reserveRoomList = null;
                }
            }
        }
        #region ICommand

        #region 入住
        /// <summary>
        /// 部分入住
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand PartialCheckInCommand
        {
            // Every read of the property builds a new command object. CanExecPartialCheckIn
            // returns true, so the command is never disabled through CanExecute.
            get { return new Microsoft.Practices.Prism.Commands.DelegateCommand(ExecPartialCheckIn, CanExecPartialCheckIn); }
        }

        private void ExecPartialCheckIn()
        {
            // Both flags are set on the UI thread before the worker starts, so the busy indicator
            // shows and the specified check-in control is disabled for the whole run.
            IsBusy = true;
            IsSpecifiedCheckInEnable = false;
            // A new worker is created on each execution, and its handlers are detached again in
            // the completion handler.
            BackgroundWorker bwDoPartialCheckIn = new BackgroundWorker();
            bwDoPartialCheckIn.DoWork += new DoWorkEventHandler(OnBackgroundWorkerDoWorkPartialCheckIn);
            bwDoPartialCheckIn.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompletedPartialCheckIn);
            bwDoPartialCheckIn.RunWorkerAsync();
        }

        void OnBackgroundWorkerRunWorkerCompletedPartialCheckIn(object sender, RunWorkerCompletedEventArgs e)
        {
            // invoked in main thread when backgroundworker completed
            BackgroundWorker bw = sender as BackgroundWorker;
            // Detaching uses new delegates to the same instance methods, which compare equal to
            // the ones attached, so both subscriptions are actually removed.
            bw.DoWork -= new DoWorkEventHandler(OnBackgroundWorkerDoWorkPartialCheckIn);
            bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompletedPartialCheckIn);
            // IsBusy is cleared before an error from the worker is shown, so a failed check-in
            // does not leave the busy indicator showing. IsSpecifiedCheckInEnable is restored
            // only when the check-in failed.
            IsBusy = false;
            // Only the exception's Message is shown. On success nothing is reported here, and
            // IsSpecifiedCheckInEnable stays false.
            if (e.Error != null)
            {
                IsSpecifiedCheckInEnable = true;
                System.Windows.MessageBox.Show(e.Error.Message);
            }
        }

        void OnBackgroundWorkerDoWorkPartialCheckIn(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // do something in background thread
            BusyContent = "亲，拼命办理入住中，请稍候......";
            // This runs on the worker thread. If CheckIn throws, StopTimer is skipped and the
            // exception reaches the completion handler through e.Error.
            CheckIn(false);
            StopTimer();
        }

        private bool CanExecPartialCheckIn()
        {
            return true;
        }
        #endregion

        #region 取消
        /// <summary>
        /// 取消
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand CancelCommand
        {
            get { return new Microsoft.Practices.Prism.Commands.DelegateCommand(ExecCancel, CanExecCancel); }
        }
        /// <summary>
        /// Both timer stops run before the "Close" string is sent through the default Messenger.
        /// The second type argument limits delivery to recipients registered as CheckInNew.
        /// </summary>
        private void ExecCancel()
        {
            StopTimerBeforeClosed();
            StopTimer();

            Messenger.Default.Send<string, CheckInNew>("Close");
        }

        private bool CanExecCancel()
        {
            return true;
        }
        #endregion

        #region 选择入住标准
        /// <summary>
        /// 选择入住标准
        /// </summary>
        public DelegateCommand<object> SelectedCheckInStandardChange
        {
            get { return new DelegateCommand<object>(ExecSelectedCheckInStandardChange, CanExecSelectedCheckInStandardChange); }
        }

        public void ExecSelectedCheckInStandardChange(object obj)
        {
            // Only check-in types 2 and 3 change anything, and only when OutTime already has a
            // value. Other types leave OutTime, DayNum and acrossFlag untouched.
            if (CheckInType == 2 || CheckInType == 3) //2：小时不过夜 or 3：超时不过夜
            {
                if (OutTime != null)
                {
                    if (CheckInType == 2)
                    {
                        // Type 2 forces one day with acrossFlag 0. When the standard has an out
                        // time, that full value, date included, becomes the departure.
                        acrossFlag = 0;
                        DayNum = 1;
                        // 超过入住标准中的过夜时间 ，则使用入住标准中的过夜时间。
                        if (SelectedCheckInStandard.OutTime != null)
                        {
                            OutTime = SelectedCheckInStandard.OutTime;
                        }
                        else
                        {
                            // Without a standard out time, the departure becomes three hours after
                            // the current server time.
                            OutTime = HotelConnect.GetDateTime().AddHours(3); //+3个小时
                        }
                            

                    }
                    else if (CheckInType == 3)
                    {
                        // 超过入住标准中的过夜时间 ，则使用入住标准中的过夜时间。
                        if (SelectedCheckInStandard.OutTime != null)
                        {
                            // Type 3 changes nothing unless the standard has an out time. The end
                            // moment is the server's current time plus DayNum days, and
                            // endtimeDate puts the standard's clock time on that same calendar
                            // day.
                            DateTime enddate = HotelConnect.GetDateTime().AddDays(Convert.ToDouble(DayNum));
                            // Date and clock time are joined as text in the current culture's
                            // short date format and read back with DateTime.Parse under the same
                            // culture.
                            string enddate1 = enddate.ToShortDateString();//截至时间的日期
                            string TempEnddate = string.Empty;
                            string endtime = SelectedCheckInStandard.OutTime.Value.ToString("HH:mm");//截至时间
                            DateTime endtimeDate = DateTime.Parse(enddate1 + " " + endtime);
                            // If the current time is 14:00, DayNum is 2 and the standard time is
                            // 12:00, enddate is later than endtimeDate. That gives acrossFlag 1
                            // and OutTime at 12:00 two days ahead.
                            if (DateTime.Compare(enddate, endtimeDate) == 1)//当前时间超过截至时间不过夜
                            {
                                acrossFlag = 1;
                                TempEnddate = enddate.ToShortDateString();// 不过夜的截至日期等于今天 
                            }
                            else
                            {
                                // With 10:00, DayNum 2 and a 12:00 standard, enddate is earlier,
                                // so acrossFlag is 0 and the date moves back one day, giving 12:00
                                // tomorrow. With DayNum 0 no day is subtracted, and the departure
                                // stays today.
                                acrossFlag = 0;
                                TempEnddate = enddate.AddDays((DayNum == 0 ? 0 : -1)).ToShortDateString();// 不过夜的截至日期等于今天+天数-1
                            }
                            OutTime = DateTime.Parse(TempEnddate + " " + endtime);
                        }
                    }
                }
            }
        }

        private bool CanExecSelectedCheckInStandardChange(object arg)
        {
            return true;
        }
        #endregion

        #region 修改离店天数
        /// <summary>
        /// 修改离店天数
        /// </summary>
        public DelegateCommand<object> OutDateChangCommand
        {
            get { return new DelegateCommand<object>(ExecOutDateChangCommand, CanExecOutDateChangCommand); }
        }

        private bool CanExecOutDateChangCommand(object arg)
        {
            return true;
        }

        private void ExecOutDateChangCommand(object obj)
        {
            // Day-count edits go through ResetOutTimeByDayNum, while date-picker edits below go
            // through ResetDayNum.
            ResetOutTimeByDayNum();
        }
        #endregion

        #region 离开天数变化
        public DelegateCommand<object> OutDatePickerChangCommand
        {
            get { return new DelegateCommand<object>(ExecOutDatePickerChangCommand, CanExecOutDatePickerChangCommand); }
        }

        private bool CanExecOutDatePickerChangCommand(object arg)
        {
            return true;
        }

        private void ExecOutDatePickerChangCommand(object obj)
        {
            ResetDayNum();
        }

        #endregion

        #region Remove
        public DelegateCommand<object> RemoveCommand
        {
            get { return new DelegateCommand<object>(ExecRemove, CanExecRemove); }
        }

        private bool CanExecRemove(object obj)
        {
            return true;
        }

        /// <summary>
        /// 从ListBox中删除指定的房客
        /// </summary>
        /// <param name="obj">房间号</param>
        private void ExecRemove(object obj)
        {
            // The command parameter is the room number and must be non-null, since it is turned
            // into text with ToString.
            string roomnum = obj.ToString();
            // An unknown room number gives a null item and an index of -1. Remove then finds
            // nothing, and the list is unchanged.
            CTUCheckIn item = CheckInList.FirstOrDefault(x => x._trRoomField._room_no == roomnum);

            int rsultIndex = CheckInList.IndexOf(item);

            CheckInList.Remove(item); //需要删除
            // When the first row is removed, the next row moves to the front and takes MainGuest
            // as its guest. This keeps the main guest on the first row, which CtorCheckInList
            // copies into blank rows and the team build reads for its contact details.
            if (rsultIndex == 0 && CheckInList.Count > 0)
            {
                CheckInList[0]._tuGestField = MainGuest;
            }
        }
        #endregion

        #region 清除选择客户
        /// <summary>
        /// 选择业务核算单位或消费扣款项目或会员卡或企业代码的清除按钮
        /// </summary>
        public Telerik.Windows.Controls.DelegateCommand CustormerClearCommand
        {
            get
            {
                return new Telerik.Windows.Controls.DelegateCommand(this.ExecCustormerClearCommand, this.CanExecCustormerClearCommand);
            }
        }

        private bool CanExecCustormerClearCommand(object obj)
        {
            return true;
        }

        private void ExecCustormerClearCommand(object obj)
        {
            // A null customer makes the SelectedCustomer getter return a new empty CheckInCustomer
            // on its next read. The standard is then reset before each row's event, price and
            // house plan are reset, followed by the departure time.
            SelectedCustomer = null;
            ResetCheckinStand();

            foreach (var item in CheckInList)
            {
                ResetRoomEvent(item, false);
                ResetRoomPrice(item, false);
                ResetHousePlan(item, false);
            }
            this.ResetOuttime();
            //客源重置
            this.ResetGuestSouce();
        }
        #endregion

        #region 清除主入住信息
        /// <summary>
        /// 清除相关个人信息
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand CleanMainGuestCommand
        {
            get
            {
                return new Microsoft.Practices.Prism.Commands.DelegateCommand(this.ExecCleanMainGuestCommand, this.CanExecCleanMainGuestCommand);
            }
        }

        private bool CanExecCleanMainGuestCommand()
        {
            return true;
        }

        private void ExecCleanMainGuestCommand()
        {
            IdImage = null;//清除上次身份证信息
            // The first row gets a new empty TUGuest, and MainGuest points at that same object, so
            // edits bound to MainGuest land on the first row.
            if (CheckInList.Count > 0 && CheckInList[0]._tuGestField != null)
            {
                CheckInList[0]._tuGestField = new TUGuest();
                MainGuest = CheckInList[0]._tuGestField;
            }
            else
            {
                // With no rows, or a first row without a guest, MainGuest becomes null, and its
                // getter then returns a new TUGuest that belongs to no row.
                MainGuest = null;
            }
            // Null makes the ConsumptionRecordStr getter return an empty string afterwards.
            ConsumptionRecordStr = null;
        }
        #endregion

        #region 备注
        public DelegateCommand<object> RemarkCommand
        {
            get { return new DelegateCommand<object>(ExecRemark, CanExecRemark); }
        }

        private bool CanExecRemark(object obj)
        {
            return true;
        }

        private void ExecRemark(object obj)
        {
            string roomnum = obj.ToString();
            CTUCheckIn item = CheckInList.FirstOrDefault(x => x._trRoomField._room_no == roomnum);
            // Room numbers that match no row are ignored.
            if (item != null)
            {
                // The remark dialog is modal and owned by the main window, and it starts with the
                // order's current remark. The remark is replaced only when the dialog's RemarkMV
                // exists and reports no cancel.
                Remark r = new Remark(item._tuOrderField._remark);
                r.Owner = Application.Current.MainWindow;
                r.ShowDialog();

                RemarkMV rm = r.DataContext as RemarkMV;
                if (rm != null && !rm.Cancel)
                {
                    item._tuOrderField._remark = rm.Txtremark;
                }
            }
        }
        #endregion
        #endregion

        #region 属性
        public bool CanFree
        {
            get
            {
                // The permission is checked on every read. While the user holds TSQX0052 the
                // result is true and the field is set to true; without it, the last assigned value
                // is returned.
                if (User.VerifyRolePerm(Constants.TSQX0052))
                {
                    _canFree = true;
                }
                return _canFree;
            }

            set
            {
                _canFree = value;
                RaisePropertyChanged("CanFree");
            }
        }

        /// <summary>
        /// 修改或添加是否可用
        /// </summary>
        public bool IsEnable
        {
            get
            {
                // The setter raises no change notification, so bound controls do not refresh when
                // IsEnable is assigned.
                return _isEnable;
            }
            set
            {
                _isEnable = value;
            }
        }

        /// <summary>
        /// 入住方式切换记录
        /// </summary>
        public int SelectedCheckInIndex
        {
            get { return _SelectedCheckInIndex; }
            set
            {
                _SelectedCheckInIndex = value;
                // Index 1 (team check-in) collapses the AliCreditIn option, and every other index
                // shows it.
                if (_SelectedCheckInIndex == 1)
                {
                    AliCreditInVisibility = Visibility.Collapsed;
                }
                else
                {
                    AliCreditInVisibility = Visibility.Visible;
                }
                RaisePropertyChanged("SelectedCheckInIndex");
            }
        }

        /// <summary>
        /// 支付宝卡是否启用
        /// </summary>
        public Visibility AliCreditInVisibility
        {
            get
            {
                return _AliCreditInVisibility;
            }
            set
            {
                _AliCreditInVisibility = value;
                RaisePropertyChanged("AliCreditInVisibility");
            }
        }

        /// <summary>
        /// 主入住人
        /// </summary>
        public TUGuest MainGuest
        {
            get
            {
                // A new TUGuest is created on first read, so the getter never returns null.
                if (_MainGuest == null)
                {
                    _MainGuest = new TUGuest();
                }

                return _MainGuest;
            }
            set
            {
                _MainGuest = value;
                RaisePropertyChanged("MainGuest");
            }
        }

        /// <summary>
        /// 身份证图像
        /// </summary>
        public BitmapImage IdImage
        {
            get
            {
                return idImage;
            }
            set
            {
                idImage = value;
                RaisePropertyChanged("IdImage");
            }
        }


        /// <summary>
        /// 证件类型列表  回话缓存
        /// </summary>
        public ObservableCollection<CertModel> CertTypeList
        {
            get
            {
                // The list is built once from the certificate-type entries of the system
                // dictionary, and later reads return the same collection. Each entry's
                // _second_value becomes CertType and its _name becomes CertName.
                if (_CertTypeList == null)
                {
                    _CertTypeList = new ObservableCollection<CertModel>();
                    ObservableCollection<THSysConstant> list = GetCertModelList();//搜索系统字典表中的证件类型
                    CertModel model;
                    foreach (var item in list)
                    {
                        model = new CertModel();
                        model.CertType = item._second_value;
                        model.CertName = item._name;
                        _CertTypeList.Add(model);


                    }
                }
                return _CertTypeList;
            }
            set
            {
                _CertTypeList = value;
                RaisePropertyChanged("CertTypeList");
            }
        }

        private ObservableCollection<THSysConstant> GetCertModelList()
        {
            ObservableCollection<THSysConstant> list = null;
            try
            {
                // HotelConnect is queried only when the cache lacks the entry, and the result is
                // then cached with 480 as the third argument. Later calls read the cached
                // collection.
                if (!CacheHelper.IsContains(casheEnum._184))
                {
                    list = HotelConnect.SearchHSysConstant(new THSysConstant { _type = Common.Constants.ZJ });//搜索系统字典表中的证件类型
                    CacheHelper.Add(casheEnum._184, list, 480);
                }
                else
                {
                    list = CacheHelper.Get<ObservableCollection<THSysConstant>>(casheEnum._184);
                }
            }
            catch (Exception)
            {
                // Any exception from the query or the cache is rethrown unchanged to the caller.
                throw;
            }
            return list;
        }

        /// <summary>
        /// 证件类型列表
        /// </summary>
        public CertModel SelectedCertType
        {
            get
            {
                //证件类型默认为第一个
                if (_SelectedCertType == null)
                {
                    // Defaulting to the first entry requires CertTypeList to hold at least one
                    // certificate type. CtorCheckInList relies on this default when no type has
                    // been chosen.
                    _SelectedCertType = CertTypeList[0];
                }
                return _SelectedCertType;
            }
            set
            {
                _SelectedCertType = value;
                RaisePropertyChanged("SelectedCertType");
            }
        }

        /// <summary>
        /// 会员消费记录
        /// </summary>
        public string ConsumptionRecordStr
        {
            get
            {
                if (_ConsumptionRecordStr == null)
                {
                    // Null is replaced by an empty string, so bindings never receive null.
                    _ConsumptionRecordStr = "";
                }
                return _ConsumptionRecordStr;
            }
            set
            {
                _ConsumptionRecordStr = value;
                RaisePropertyChanged("ConsumptionRecordStr");
            }
        }

        /// <summary>
        /// 房客性别列表
        /// </summary>
        public List<SexModel> SexList
        {
            get
            {
                if (_SexList == null)
                {
                    _SexList = new List<SexModel>();
                    // The Ids 1 and 2 match the sex codes stored on guests; CtorCheckInList
                    // defaults a missing sex to 1.
                    _SexList.Add(new SexModel { Id = 1, Sex = Constants.XBN });
                    _SexList.Add(new SexModel { Id = 2, Sex = Constants.XBV });
                }
                return _SexList;
            }
            set
            {
                _SexList = value;
                RaisePropertyChanged("SexList");
            }
        }

        /// <summary>
        /// 房客性别
        /// </summary>
        public SexModel SelectedSex
        {
            get
            {
                if (_SelectedSex == null)
                {
                    /*性别默认为男*/
                    SelectedSex = MainGuest._sex == 0 ? SexList[1] : SexList[0];
                }
                return _SelectedSex;
            }
            set
            {
                _SelectedSex = value;
                RaisePropertyChanged("SelectedSex");
            }
        }

        /// <summary>
        /// 房务员列表 
        /// </summary>
        public ObservableCollection<THUser> UserList
        {
            get
            {
                if (_UserList == null)
                {
                    // The lists below start empty and are only filled by assignment elsewhere.
                    _UserList = new ObservableCollection<THUser>();
                }
                return _UserList;
            }
            set
            {
                _UserList = value;
                RaisePropertyChanged("UserList");
            }
        }

        /// <summary>
        /// 选择的黑名单员工
        /// </summary>
        public THUser SelectedBlackUser
        {
            get
            {
                if (_SelectedBlackUser == null)
                {
                    _SelectedBlackUser = new THUser();
                }
                return _SelectedBlackUser;
            }
            set
            {
                _SelectedBlackUser = value;
                RaisePropertyChanged("SelectedBlackUser");
            }
        }

        /// <summary>
        /// 房客国籍列表
        /// </summary>
        public ObservableCollection<NationInfo> NationList
        {
            get
            {
                if (_NationList == null)
                {
                    _NationList = new ObservableCollection<NationInfo>();
                }
                return _NationList;
            }
            set
            {
                _NationList = value;
                RaisePropertyChanged("NationList");
            }
        }

        /// <summary>
        /// 获取或设置选中的房客国籍
        /// </summary>
        public NationInfo SelectedNation
        {
            get
            {
                if (_SelectedNation == null)
                {
                    if (MainGuest._nation != null)
                    {
                        // The first NationList entry with the main guest's NationId is chosen.
                        // First throws if none matches, for example while NationList is still
                        // empty.
                        SelectedNation = NationList.Where(p => p.NationId == MainGuest._nation).First();
                    }
                    else
                    {
                        // With no nationality on the main guest, a new NationInfo is built with
                        // NationId "1", rather than an item taken from NationList.
                        SelectedNation = new NationInfo
                        {
                            NationId = "1",
                            Nation = "汉"
                        };
                    }
                }
                return _SelectedNation;
            }
            set
            {
                _SelectedNation = value;
                RaisePropertyChanged("SelectedNation");
            }
        }

        /// <summary>
        /// 选中的收银员 
        /// </summary>
        public THUser SelectThUser
        {
            get
            {
                if (_SelectThUser == null)
                {
                    // A new empty THUser is returned when none is selected; CtorCheckInList reads
                    // its _user_id as the receptionist.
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

        /// <summary>
        /// 收银员列表
        /// </summary>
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

        /// <summary>
        /// 团队名称
        /// </summary>
        public string GroupName
        {
            get
            {
                return _groupName;
            }
            set
            {
                _groupName = value;
                RaisePropertyChanged("GroupName");
            }
        }

        public ObservableCollection<TUMaleModel> MaleObc
        {
            get
            {
                if (_maleObc == null)
                {
                    _maleObc = new ObservableCollection<TUMaleModel>();
                }
                return _maleObc;
            }
            set
            {
                _maleObc = value;
                RaisePropertyChanged("MaleObc");
            }
        }

        /// <summary>
        /// 选中的负责人
        /// </summary>
        public TUMaleModel SelectTuMale
        {
            get
            {
                // There is no default, so the team build in
                // CtorTeamReserveReserveRoomCheckInTypeModel needs this to be set first.
                return _selectTuMale;
            }
            set
            {
                _selectTuMale = value;
                RaisePropertyChanged("SelectTuMale");
            }
        }

        /// <summary>
        /// 选择的客源单位
        /// </summary>
        public CheckInCustomer SelectedCustomer
        {
            get
            {
                if (_SelectedCustomer == null)
                {
                    // A new empty customer is returned when none is selected, so both CustomerCode
                    // reads in this class never meet null.
                    _SelectedCustomer = new CheckInCustomer();
                }
                return _SelectedCustomer;
            }
            set
            {
                _SelectedCustomer = value;
                RaisePropertyChanged("SelectedCustomer");
            }
        }

        /// <summary>
        /// 客源方式免费选项监听
        /// </summary> 
        public string GuestSource
        {
            get
            {
                return _GuestSource;
            }
            set
            {
                _GuestSource = value;
                RaisePropertyChanged("GuestSource");
            }
        }

        /// <summary>
        /// 入住的天数
        /// </summary>
        public int DayNum
        {
            get
            {
                return _DayNum;
            }
            set
            {
                // DayNum 0 is kept as-is here; CtorCheckInList and the team build turn it into one
                // day.
                _DayNum = value;
                RaisePropertyChanged("DayNum");
            }
        }

        /// <summary>
        /// 预计离店时间
        /// </summary>
        public DateTime? OutTime
        {
            get
            {
                return _OutTime;
            }
            set
            {
                _OutTime = value;
                RaisePropertyChanged("OutTime");
            }
        }

        /// <summary>
        /// 入住方式(默认为钟点方房)
        /// </summary>

        public int CheckInType
        {
            get
            {
                return _CheckInType;
            }
            set
            {
                // The CheckInType notification is raised before the dependent flags change. Type 2
                // disables both the day count and the departure date, and every other type enables
                // them.
                _CheckInType = value;
                RaisePropertyChanged("CheckInType");
                if (CheckInType == 2) //小时不过夜
                {
                    IsDayEnabled = false;
                    IsDPEnabled = false;
                }
                else if (CheckInType == 1) //全日房
                {

                    IsDayEnabled = true;
                    IsDPEnabled = true;
                }
                else
                {
                    //小时过夜
                    IsDayEnabled = true;
                    IsDPEnabled = true;
                }
                // Only type 4 disables price changes; it is also the type the team build sends as
                // standard type "1".
                if (CheckInType == 4)
                {
                    IsChangePriceEnable = false;
                }
                else
                {
                    IsChangePriceEnable = true;
                }
            }
        }

        /// <summary>
        /// 会员入住，如果是修改会员信息，则为true，否则为false
        /// </summary>
        public bool IsModify
        {
            get
            {
                return _isModify;
            }
            set
            {
                _isModify = value;
                RaisePropertyChanged("IsModify");
            }
        }

        /// <summary>
        /// 离开天数是否可以改变；默认为false
        /// </summary>

        public bool IsDayEnabled
        {
            get
            {
                return _isDayEnabled;
            }
            set
            {
                _isDayEnabled = value;
                RaisePropertyChanged("IsDayEnabled");
            }
        }

        public bool IsChangePriceEnable
        {
            get
            {
                return _isChangePriceEnable;
            }
            set
            {
                _isChangePriceEnable = value;
                RaisePropertyChanged("IsChangePriceEnable");
            }
        }


        /// <summary>
        /// 离开日期是否可以编辑；默认为false
        /// </summary>
        public bool IsDPEnabled
        {
            get
            {
                return _isDPEnabled;
            }
            set
            {
                _isDPEnabled = value;
                RaisePropertyChanged("IsDPEnabled");
            }
        }

        /// <summary>
        /// 客人管理员是否可以编辑；默认为false
        /// </summary>
        public bool IsModifyLeft
        {
            get
            {
                return _isModifyLeft;
            }
            set
            {
                _isModifyLeft = value;
                RaisePropertyChanged("IsModifyLeft");
            }
        }
        #endregion
    }
}
