/*
 * Validates a check-in before submission, decides whether the guest uses credit check-in, writes
 * room cards, takes the deposit and prints the check-in voucher. DataCheck runs its checks in a
 * fixed order and returns on the first failure. It shows messages and Yes/No prompts through the
 * application dispatcher, so the methods can be called off the UI thread. SelectedCheckInIndex
 * picks the branch: 0 means a single main guest in DataCheck, and 1 means a team in PayDeposit and
 * PrintVoucher. CreditInVerification caches the hotel's sign-up state in CreditInNetSignFlag,
 * where -1 means not yet queried. The card, deposit and print methods take the submitted rows
 * together with the server's CheckInResponse, and they match rows to response entries by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using Model;
using Common.ViewModelBase;
using System.Collections.ObjectModel;
using Common.Event;
using System.Data;
using PMS.LockSysInterface;
using Model.ServiceSoapClient;
using Model.UserService;
using System.Drawing.Imaging;
using Model.HotelService;
using Model.RoomService;
using Model.UserModels;
using Common.ServiceProxyFactory;
using log4net;
using PrintDocument;
using Model.ServiceHttpClient;
using CheckIn.View;
using DeviceAPI;
using Common.ShowWindow;
using Model.ServiceConnect;
using TUOrder = Model.UserService.TUOrder;
using TUMember = Model.UserService.TUMember;

namespace CheckIn.ViewModel
{
    public partial class CheckInNewVM : BaseViewModel
    {
        /// <summary>
        /// 数据合法性验证（并弹出相应的提示信息）
        /// </summary>
        private bool DataCheck(List<TUCheckIn> checkInList)
        {
            // Collects one room parameter per checked row. The server-side room-count check below
            // receives the list only after every row has passed its own checks.
            List<CheckInRoomPara> checkInRoomPara = new List<CheckInRoomPara>();
            // An empty or null selection fails at once, before any guest or room data is read.
            if (checkInList == null || checkInList.Count == 0)
            {
                Application.Current.Dispatcher.Invoke((Action)(() => { CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "至少选择一间房入住" }); }));
                return false;
            }

            #region 1 主团验证
            // Index 0 requires the main guest's name and certificate number. Any other index is
            // treated as a group and needs only a group name.
            if (SelectedCheckInIndex == 0)
            {
                if (string.IsNullOrWhiteSpace(MainGuest._name) || string.IsNullOrWhiteSpace(MainGuest._cert_no))
                {
                    Application.Current.Dispatcher.Invoke((Action)(() => { CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "主客姓名或证件号不能为空" }); }));
                    return false;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(this.GroupName))
                {
                    Application.Current.Dispatcher.Invoke((Action)(() => { CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "团名不能为空" }); }));
                    return false;
                }
            }
            #endregion

            #region 2 房价，入住标准不能为空
            // Fails when no standard is selected or when the selected standard has no code.
            if (this.SelectedCheckInStandard == null || this.SelectedCheckInStandard.StandardCode == null)
            {
                Application.Current.Dispatcher.Invoke((Action)(() => { CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "入住标准不能为空" }); }));
                return false;
            }
            #endregion

            #region 3 预离时间不能小于当前时间
            // A missing departure time is rejected by this check.
            if (OutTime == null || OutTime < DateTime.Now)
            {
                Application.Current.Dispatcher.Invoke((Action)(() => { CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "预离时间不能小于当前时间" }); }));
                return false;
            }
            #endregion

            #region 脏房验证
            // Dirty-room numbers are only collected in the loop. The prompt for them comes after
            // the room-count check, so the user answers at most one dialog per kind.
            bool vdFlag = false;
            List<string> vdRoomList = new List<string>();
            foreach (TUCheckIn tucheckin in checkInList)
            {
                CheckInRoomPara roomModel = new CheckInRoomPara();
                // Each room parameter uses check-in type 1, the view model's day count and the
                // reservation fields, so every room in one call shares the same stay settings.
                roomModel._checkin_type = 1;
                roomModel._day = this.DayNum;
                roomModel._room_type_code = tucheckin._trRoomField._room_type_code;
                roomModel._room_code = tucheckin._trRoomField._room_code;
                roomModel._room_no = tucheckin._trRoomField._room_no;
                // The stay start is today's date at midnight, not the current time, while the end
                // is the full departure time.
                roomModel._start_time = DateTime.Now.Date;
                // OutTime.Value throws when OutTime is null. The earlier departure check rejects a
                // null, so a departure time is always set at this point.
                roomModel._end_time = this.OutTime.Value;
                roomModel._destine_source=this.isDestine;
                roomModel._destine_day = this.reserverday;
                checkInRoomPara.Add(roomModel);

                #region 姓名，证件号不能为空
                if (string.IsNullOrWhiteSpace(tucheckin._tuGestField._name) || string.IsNullOrWhiteSpace(tucheckin._tuGestField._cert_no))
                {
                    Application.Current.Dispatcher.Invoke((Action)(() => { CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "姓名或证件号不能为空" }); }));
                    return false;
                }
                #endregion

                #region 入住标准不能为空
                if (string.IsNullOrWhiteSpace(tucheckin._tuOrderField._standard))
                {
                    Application.Current.Dispatcher.Invoke((Action)(() => { CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "入住标准不能为空" }); }));
                    return false;
                }
                #endregion

                // A true result from GetSameControlagain stops validation. This method shows no
                // message for that case.
                if (GetSameControlagain(tucheckin._tuGestField))
                {
                    return false;
                }

                // Only rooms in the VD state are collected. Other room states pass this loop
                // without a prompt.
                if (tucheckin._trRoomField._room_state_code == Common.Constants.VD)
                {
                    vdFlag = true;
                    vdRoomList.Add(tucheckin._trRoomField._room_no);
                }
            }
            #endregion

            #region 跨房型超房数检查
            if (checkInRoomPara.Any())
            {
                // All rooms go to the service in one call, so limits that span room types are
                // checked together.
                var veifyResult = UserConnect.RoomTypeNum(checkInRoomPara.ToArray());
                // Only one prompt is shown: a room-type tip wins over a room tip. A No ends
                // validation here; a Yes goes on to the dirty-room and blacklist checks below.
                if (!string.IsNullOrWhiteSpace(veifyResult.roomTypeTip))
                {
                    bool retValue = false;
                    // Dispatcher.Invoke is synchronous, so retValue is set inside the dialog
                    // callback before the next check reads it. Only an explicit Yes counts; a null
                    // result counts as No.
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        bool? result = UMessageBox.Show(Common.Constants.TOOLTIPTITLE, veifyResult.roomTypeTip, "是", "否");
                        if (result.HasValue && result.Value)
                        {
                            retValue = true;
                        }
                    }));
                    // No rejects validation; Yes continues with the remaining checks.
                    if (!retValue) return false;
                }
                else if (!string.IsNullOrWhiteSpace(veifyResult.roomTip))
                {
                    bool retValue = false;
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        bool? result = UMessageBox.Show(Common.Constants.TOOLTIPTITLE, veifyResult.roomTip, "是", "否");
                        if (result.HasValue && result.Value)
                        {
                            retValue = true;
                        }
                    }));
                    if (!retValue) return false;
                }
            }
            #endregion

            #region 脏房房验证
            if (vdFlag)
            {
                // Reads the hotel's dirty-room constant for the current user's hotel. If the
                // constant is missing, or its first value is not "1", dirty rooms pass without a
                // prompt.
                THSysConstant zfyt = HotelConnect.SearchHSysConstant(new THSysConstant() { _code = Common.Constants.ZFRZTS, _hotel_code = User.GetUser()._hotel_code }).FirstOrDefault();
                if (zfyt != null)
                {
                    if (zfyt._first_value == "1")
                    {
                        // Lists the room numbers comma-separated, for example "101,205", in the
                        // order the rows were checked.
                        string vdRoomStr = string.Join(",", vdRoomList);
                        bool retValue = false;
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            bool? result = UMessageBox.Show(Common.Constants.TOOLTIPTITLE, "存在脏房:" + vdRoomStr + "，是否入住？", "是", "否");
                            if (result.HasValue && result.Value)
                            {
                                retValue = true;
                            }
                        }));
                        // A No returns right after the answer; a Yes goes on to the blacklist
                        // check below.
                        if (!retValue) return false;
                    }
                }
            }
            #endregion

            #region 黑名单判断
            // Only the main guest's blacklist flag is checked, and only after every earlier prompt
            // has been answered. The reason text is appended to the message.
            if (MainGuest._black == 1)
            {
                Application.Current.Dispatcher.Invoke((Action)(() => { CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "黑名单不允许入住!" + MainGuest._black_reason }); }));
                return false;
            }
            #endregion

            // Reaching here means every check passed or the user confirmed each warning.
            return true;
        }

        /// <summary>
        /// 信用住判断
        /// </summary>
        /// <param name="order"></param>
        /// <param name="guest"></param>
        /// <returns></returns>
        private bool CreditInVerification(TUOrder order, TUGuest guest)
        {
            // Stays false for any path that does not explicitly set it, including sign-up states
            // other than 0 or 1.
            bool ret = false;

            // The hotel's registration is queried only while the flag is -1. The parsed result is
            // stored, so later calls reuse it. A reply that is not numeric makes Convert.ToInt32
            // throw.
            if (CreditInNetSignFlag == -1)
            {
                string res = UserConnect.CheckAliOfflineRegistration(Common.User.GetHotel()._qlyhotelcode);
                CreditInNetSignFlag = Convert.ToInt32(res);
            }

            // Any flag value other than 0 or 1 falls through the switch, so the method returns
            // false with no message.
            switch (CreditInNetSignFlag)
            {
                //不能使用阿里对接
                case 0:
                    // The "not signed" message appears only when the user has already chosen
                    // credit check-in. Otherwise the method quietly returns false.
                    if (IsUseAliCreditIn)
                    {
                        Application.Current.Dispatcher.Invoke((Action)(() => { CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "该酒店没有签约阿里信用住,请检查" }); }));
                    }
                    ret = false;
                    break;
                //成功
                case 1:
                    // The service result is compared as text. "成功", "1" and "0" have their own
                    // cases, and any other text is shown as the error message.
                    string result = UserConnect.CheckQualification(order, guest);
                    switch (result)
                    {
                        case "成功":
                            // When the user has not already chosen credit check-in, a qualified
                            // guest is offered it through a Yes/No prompt. When credit check-in is
                            // already chosen, the method returns true without asking.
                            if (!IsUseAliCreditIn)
                            {
                                Application.Current.Dispatcher.Invoke((Action)(() =>
                                {
                                    bool? flag = UMessageBox.Show(Common.Constants.TOOLTIPTITLE, "该用户可享受信用住服务免押金、免排队、免查房、秒退房,是否使用信用住?");
                                    if (flag.HasValue && flag.Value)
                                    {
                                        ret = true;
                                    }
                                    else
                                    {
                                        ret = false;
                                    }
                                }));
                            }
                            else
                            {
                                ret = true;
                            }
                            break;
                        // This case always asks, whatever IsUseAliCreditIn is. A Yes accepts
                        // sign-up and use together.
                        case "1":
                            Application.Current.Dispatcher.Invoke((Action)(() =>
                            {
                                bool? flag = UMessageBox.Show(Common.Constants.TOOLTIPTITLE, "该用户签约后可享受信用住服务免押金、免排队、免查房、秒退房,是否签约并使用信用住?");
                                if (flag.HasValue && flag.Value)
                                {
                                    ret = true;
                                }
                                else
                                {
                                    ret = false;
                                }
                            }));
                            break;
                        case "0":
                            if (IsUseAliCreditIn)
                            {
                                Application.Current.Dispatcher.Invoke((Action)(() => { CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "该用户无信用住资格,请检查" }); }));
                            }
                            ret = false;
                            break;
                        // Unrecognised service text is shown to the user as-is, but only when
                        // credit check-in was chosen.
                        default:
                            if (IsUseAliCreditIn)
                            {
                                Application.Current.Dispatcher.Invoke((Action)(() => { CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = result }); }));
                            }
                            ret = false;
                            break;
                    }
                    break;
            }

            return ret;
        }

        /// <summary>
        /// 制卡
        /// </summary>
        private void MakeCard(List<CTUCheckIn> cTUCheckInList, CheckInResponse response)
        {
            // Cards are written only when the local locker setting is exactly "1". Any other value
            // skips the whole method.
            string IsActive = LocalConfigProperties.GetLocalSettingLockerIsActived();
            if (IsActive.Equals("1"))
            {
                BusyContent = "亲，正在制作房卡，请稍候......";
                var lockModels = new List<Model.RoomModels.DoorLockModel>();
                Model.RoomModels.DoorLockModel lockmodel = null;
                for (int i = 0; i < cTUCheckInList.Count; i++)
                {
                    lockmodel = new Model.RoomModels.DoorLockModel();
                    // Reloads each room by its code. First() throws if the room search returns
                    // nothing, which stops the card run for all rows.
                    lockmodel.TrRoom = RoomConnect.SearchRRoom(new Model.RoomService.TRRoom() { _room_code = cTUCheckInList[i]._trRoomField._room_code }).First();
                    // Every card shares the server's check-in time. The due checkout time comes
                    // from each row's own order.
                    lockmodel.CheckInTime = response.CheckinTime;
                    lockmodel.DueCheckOutTime = cTUCheckInList[i]._tuOrderField._due_check_out_time;
                    lockModels.Add(lockmodel);
                }

                // Stays false only when the input list is empty.
                if (lockModels.Count > 0)
                {
                    DoorLockProcess.ShowDoorLockUI(lockModels, 0, 0);
                }
            }
        }

        /// <summary>
        /// 缴纳押金
        /// </summary>
        private void PayDeposit(List<CTUCheckIn> cTUCheckInList, CheckInResponse response, bool useCreditIn)
        {
            // A reservation check-in whose order source and order type are both "6" skips the
            // deposit entirely.
            if (IsDestineCheckIn && ReserveModel != null)
            {
                if (ReserveModel._order_source == "6" && ReserveModel._order_type == "6")
                {
                    return;
                }
            }
            // Equivalent to !useCreditIn || !response.ThirdIsSuceess. The deposit is skipped only
            // when credit check-in was used and the third-party step succeeded.
            if (!useCreditIn || (useCreditIn && !response.ThirdIsSuceess))
            {
                // A specific third-party success text in the response also skips the deposit.
                if (response.ThridResult != null && response.ThridResult.Equals("携程闪住入住成功"))
                {
                    return;
                }

                AccountsOrder Accountsorder;
                decimal? deposit = new decimal?(0);
                List<string> roomTypeList = new List<string>();
                // Room type codes are gathered per row with duplicates kept. Two rows of the same
                // type send that code twice.
                cTUCheckInList.ForEach(x =>
                {
                    roomTypeList.Add(x._trRoomField._room_type_code);
                });
                // The stay length comes from the first row's order only. Customer, standard and
                // guest source come from the current selections.
                deposit =HotelConnect.GetRoomDeposit(roomTypeList.ToArray(),
                        (int)cTUCheckInList[0]._tuOrderField._days, this.CheckInType, this.GuestSource, this.SelectedCustomer.CustomerCode, this.SelectedCheckInStandard.StandardCode, User.GetHotel()._hotel_code);

                if (SelectedCheckInIndex == 1)
                {
                    // The team record is found by the response's relation code. The name lookups
                    // below pick a single source by market type and leave the other fields null.
                    TUTeam tuTeam = UserConnect.SearchUTeam(new TUTeam() { _rela_code = response.RelaCode }).FirstOrDefault();
                    Accountsorder = new AccountsOrder
                    {
                        GroupMark = "2",
                        GroupName = tuTeam._team_name,
                        _market_type = tuTeam._market_type,
                        PayDeposit = deposit,
                        _name = "团队总账务",
                        MediName = tuTeam._market_type == Common.Constants.KYZJ ? UserConnect.SearchUMedi(new TUMedi() { _medi_code = tuTeam._unit_acc_no }).FirstOrDefault()._medi_name : null,
                        Uname = tuTeam._market_type == Common.Constants.KYDW ? UserConnect.SearchUProtocolUnit(new TUProtocolUnit() { _archives_no = tuTeam._unit_acc_no }).FirstOrDefault()._name : null,
                        CardNo = tuTeam._market_type == Common.Constants.KYHY ? UserConnect.SearchUMember(new TUMember() { _acc_no = tuTeam._menber_no }).FirstOrDefault()._card_no : null,
                        _check_in_time = tuTeam._in_time,
                        _due_check_out_time = tuTeam._out_time,
                        RelaCode = tuTeam._rela_code,
                        _address = this.MainGuest._address,
                        _hotelcode = cTUCheckInList[0]._tuOrderField._hotelcode,
                        _member_acc_no = tuTeam._market_type == Common.Constants.KYHY ? tuTeam._menber_no : null,
                    };
                    // The standard name is looked up in a different table for each standard type:
                    // "1", "2" or "3". Any other type leaves StandardName unset.
                    switch (tuTeam._standard_type)
                    {
                        case "1":
                            Accountsorder.StandardName = HotelConnect.SearchHStandard(new THStandard() { _standard_code = tuTeam._standard }).FirstOrDefault()._standard_name;
                            break;
                        case "2":
                            Accountsorder.StandardName = RoomConnect.SearchRHourRoom(new TRHourRoom() { _z_code = tuTeam._standard }).FirstOrDefault()._z_name;
                            break;
                        case "3":
                            Accountsorder.StandardName = RoomConnect.SearchRSpecialRoom(new TRSpecialRoom() { _plan_code = tuTeam._standard }).FirstOrDefault()._planname;
                            break;
                    }
                }
                else
                {
                    // For a non-team check-in, the order of the first row's room number carries
                    // the whole deposit amount.
                    Accountsorder = UserConnect.QueryUOrder(new TUOrder() { _room_no = cTUCheckInList[0]._trRoomField._room_no }).FirstOrDefault();
                    Accountsorder.PayDeposit = deposit;
                }

                //缴纳押金
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    // The deposit window opens modally on the UI thread with an empty account
                    // list. Because ShowDialog inside Invoke blocks, PayDeposit returns only after
                    // the window closes.
                    Reception.AccountsProcessView.PayDepositWindow payDepositView = new Reception.AccountsProcessView.PayDepositWindow(Accountsorder, new ObservableCollection<Model.HotelModels.Accounts>(), "", 0);
                    payDepositView.ShowDialog();
                }));
            }
        }

        /// <summary>
        /// 计算预收
        /// </summary>
        /// <returns></returns>
        public static decimal GetAdvanceRoomFee(float p)
        {
            // Rounds up to the next leading digit. For example, 268.5 truncates to 268, with head
            // 2 and length 3, giving (2+1)*100 = 300. 950 gives 1000, and 0 gives 1. A negative
            // value puts "-" first, which Convert.ToInt32 cannot parse.
            int roomfee = (int)p;
            int head = Convert.ToInt32(roomfee.ToString().Substring(0, 1));
            int length = roomfee.ToString().Length;
            return (decimal)((head + 1) * Math.Pow(10, length - 1));
        }

        /// <summary>
        /// 打印入住凭条
        /// </summary>
        /// <param name="response">入住信息返回值</param>
        /// <param name="team">团队信息</param>
        /// <param name="cTUCheckInList">入住数据</param>
        private void PrintVoucher(CheckInResponse response, TUTeam team, List<CTUCheckIn> cTUCheckInList)
        {
            // Index 1 prints one team voucher. Otherwise the row count decides: one row gives a
            // single-room voucher, several rows give a joint-room voucher, and no rows print
            // nothing.
            if (SelectedCheckInIndex == 1)//联房
            {
                PrintTeamVoucher(response, team, cTUCheckInList);
            }
            else
            {
                if (cTUCheckInList.Count == 1)//单房
                {
                    PrintSingleRoomVoucher(response, cTUCheckInList, 0);
                }
                else if (cTUCheckInList.Count > 1)
                {
                    PrintAllianceRoomVoucher(response, cTUCheckInList);
                }
            }
        }

        /// <summary>
        /// 打印单房无团队凭条
        /// </summary>
        /// <param name="response"></param>
        /// <param name="cTUCheckInList"></param>
        /// <param name="i"></param>
        private void PrintSingleRoomVoucher(CheckInResponse response, List<CTUCheckIn> cTUCheckInList, int i)
        {
            // Index i is used both in the row list and in response.OrderNoList, so both must be in
            // the same order.
            if (cTUCheckInList[i] != null)
            {
                CheckInPrintModelS model = new CheckInPrintModelS();
                // The print model comes from the server, so the object created on the line above
                // is replaced.
                model = HotelConnect.GetCheckinPrintDataSource(response.OrderNoList[i], User.GetUser()._hotel_code, false);
                model.DataID = new List<string> { response.OrderNoList[i] }.ToArray();
                model.IsPintDescribe = "入住单";
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    // For reservation check-ins, the printed deposit is recalculated from the
                    // order's account entries whose business type contains "YW-JS-YJ". A null
                    // amount counts as 0. This query runs inside the dispatcher callback, on the
                    // UI thread.
                    if (this.isDestine)
                    {
                        ObservableCollection<THAccounts> result = HotelConnect.SearchHAccounts(new THAccounts() { _no = response.OrderNoList[i], _hotel_code = User.GetUser()._hotel_code });
                        decimal rentService = result.Where(x => x._business_type.Contains("YW-JS-YJ")).Sum(y => y._money == null ? 0 : y._money.Value);
                        model.Deposit = rentService.ToString();
                    }
                    CommonPrintNew.Print(model, new PrintDocument.DocumentRenderer.CheckInRenderer());
                }));
            }
        }

        /// <summary>
        /// 打印团队凭条
        /// </summary>
        /// <param name="response"></param>
        /// <param name="team"></param>
        /// <param name="cTUCheckInList"></param>
        private void PrintTeamVoucher(CheckInResponse response, TUTeam team, List<CTUCheckIn> cTUCheckInList)
        {
            CheckInPrintModelS model = new CheckInPrintModelS();
            // The team voucher is built from the relation code rather than from individual orders.
            // DataID uses the order number that the server's model returns.
            model = HotelConnect.GetCheckinTeamPrintDataSource(response.RelaCode, User.GetUser()._hotel_code, false);
            model.IsPintDescribe = "团队入住单";
            model.DataID = new List<string> { model.OrderNo }.ToArray();
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                if (this.isDestine)
                {
                    // The reservation deposit sum here reads the account entries filed under the
                    // team's relation code.
                    ObservableCollection<THAccounts> result = HotelConnect.SearchHAccounts(new THAccounts() { _no = response.RelaCode, _hotel_code = User.GetUser()._hotel_code });
                    decimal rentService = result.Where(x => x._business_type.Contains("YW-JS-YJ")).Sum(y => y._money == null ? 0 : y._money.Value);
                    model.Deposit = rentService.ToString();
                }
                CommonPrintNew.Print(model, new PrintDocument.DocumentRenderer.TeamCheckInRenderer());
            }));
        }

        /// <summary>
        /// 打印联房凭条
        /// </summary>
        /// <param name="response"></param>
        /// <param name="cTUCheckInList"></param>
        private void PrintAllianceRoomVoucher(CheckInResponse response, List<CTUCheckIn> cTUCheckInList)
        {
            CheckInPrintModelS model = new CheckInPrintModelS();
            // The joint-room voucher also comes from the relation code. The cTUCheckInList
            // parameter is not read in this method.
            model = HotelConnect.GetCheckinTogetherRoomPrintDataSource(response.RelaCode, User.GetUser()._hotel_code, false);
            model.IsPintDescribe = "联房入住单";
            model.DataID = new List<string> { model.OrderNo }.ToArray();
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                if (this.isDestine)
                {
                    // Only the first order number's account entries are summed, and only positive
                    // amounts count, unlike the single-room and team vouchers.
                    ObservableCollection<THAccounts> result = HotelConnect.SearchHAccounts(new THAccounts() { _no = response.OrderNoList[0], _hotel_code = User.GetUser()._hotel_code });
                    decimal rentService = result.Where(x => x._business_type.Contains("YW-JS-YJ") && x._money > 0).Sum(y => y._money == null ? 0 : y._money.Value);
                    model.Deposit = rentService.ToString();
                }
                CommonPrintNew.Print(model, new PrintDocument.DocumentRenderer.AlCheckInRenderer());
            }));
        }
    }
}
