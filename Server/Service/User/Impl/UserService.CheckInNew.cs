/*
 * Checks one or more guests into rooms in a single operation for the logged-in user's hotel.
 * CheckInNew validates the batch and fills team data for public-transfer and group check-ins. It
 * picks one relation code, then calls SetCommonValue for each guest, which copies room, guest and
 * reservation data onto the order and, through SetCheckInLog, builds that guest's log row. Team,
 * relation and every guest's check-in are saved inside one TransactionScope. Notifications and
 * pushes to outside systems, WisdomOp among them, run after the scope completes. The in-memory
 * relation and log lists from the first pass are matched back to each guest by order number in the
 * second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Transactions;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.PayGate;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Attribute;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.OnLine.DataPush;
using MELREVIO.Server.Models.Request;
using MELREVIO.Server.Models.Response;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewService.Hotel;
using MELREVIO.Server.Models.Payment;
using MELREVIO.Server.Service.Interceptor;
using log4net;
using MsgPush.Contract.Enums;
using Constants = MELREVIO.Server.Core.Common.Constants;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.Service.Sms;
using ICheckInService = MELREVIO.Server.Service.User.ICheckInService;
using MELREVIO.Server.Service.Report;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService : BaseService,
                               IBreakFastService,
                               ICheckInService,
                               IUnitMediService,
                               IUReserveService,
                               IUReserveRoomService,
                               IUOrderService,
                               IUOrderRelaService,
                               IUUserService,
                               IURoomPriceService,
                               IUMemberTypeService,
                               IUPayMethodService,
                               IUCheckInLogService,
                               IUMemberService,
                               IUGuestService,
                               IUTeamService,
                               IUMaleModelService,
                               IUProjectRelaService,
                               IUMalePayService,
                               IUTogtherService,
                               IUMedRakeBackService,
                               IUHistoryOrderService,
                               IUProtocolPriceService,
                               ISetLinkService,
                               IUBreakfastVoucherService,
                               IUGuestsGoodsManagementService,
                               IUClockService,
                               IUParkingManagementService,
                               IUNoteBookService
    {

        /// <summary>
        /// 入住
        /// </summary>
        /// <returns></returns>
        public CheckInResponse CheckInNew(CheckIntype checkInType, TUReserve tuReserve, TUTeam tuTeam, List<TUReserveRoom> reserveRoomList, List<TUCheckIn> checkinlist, TUBreakfastVoucher tuBreakFast)
        {
            CheckInResponse rtnResp = new CheckInResponse();
            //获取入住业务类型
            Checkin checkInBusiness = new Checkin(BusinessDataAccessFacade);
            //当前登录用户
            var user = Service.Common.User.GetUser();
            // Every order, team, relation and log row in the batch is stamped with this one hotel
            // code, and updater is the user id passed to the per-guest save and the pushes.
            string hotelCode = user.HotelCode;
            string updater = user.UserId;
            //批量校验数据
            rtnResp = BatchVerifyData(checkinlist, hotelCode);

            // When batch validation fails, the verifier's own response is returned as it is, so
            // its IsSuccess and Result reach the caller unchanged.
            if (!rtnResp.IsSuccess)
            {
                return rtnResp;
            }

            // Team check-ins need a team name and a template code. The team's market type, channel
            // and receptionist are copied from the first guest's order, so checkinlist must hold
            // at least one entry here.
            if (CheckIntype.PublicTransfer == checkInType || CheckIntype.GroupCheckIn == checkInType)//需要设置团队主信息
            {
                if (string.IsNullOrEmpty(tuTeam.TeamName))
                {
                    rtnResp.IsSuccess = false;
                    rtnResp.Result = "团名不能为空!";
                    return rtnResp;
                }
                if (string.IsNullOrEmpty(tuTeam.MaleCode))
                {
                    rtnResp.IsSuccess = false;
                    rtnResp.Result = "公付模板不能为空!";
                    return rtnResp;
                }
                tuTeam.InTime = DateTime.Now;
                tuTeam.IsGroup = 1;
                // The team is marked as a group (IsGroup 1) with state "2" and stamped with the
                // current time and hotel before any save.
                tuTeam.State = "2";
                tuTeam.MarketType = checkinlist[0].TuOrder.MarketType;
                tuTeam.Channel = checkinlist[0].TuOrder.Channel;
                tuTeam.Receptionist = checkinlist[0].TuOrder.Receptionist;
                tuTeam.Hotelcode = hotelCode;
            }

            //获取操作日志的业务类型
            string businessType = checkInBusiness.Getbusiness(checkInType);
            // First() throws if no hotel row matches the code. qlyCode goes to the relation save,
            // to every guest's save and to the later pushes; the hotel name is used only for the
            // room registration after commit.
            var hotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First();
            string qlyCode = hotel.QlyHotelCode;
            string qlyHotelName = hotel.Name;
            //当前班次
            var shiftNo = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Hotelcode = hotelCode, Whether = 0 }, null).First().No;
            //订单关联和日志操作
            string relaNoStr = string.Empty;

            //联房订单关系表
            List<TUOrderRela> orderRelas = new List<TUOrderRela>();
            //联房房态日志表
            List<TUCheckInLog> checkInLogs = new List<TUCheckInLog>();
            //新增订单集合
            var newOrders = new List<string>();
            #region 设置公共操作值
            //设置公共操作值
            TUOrderRela orderRela = null;
            TUCheckInLog checkInLog = null;

            //设置订单关系码
            if (checkInType == CheckIntype.ReceptionP || checkInType == CheckIntype.PublicTransfer)
            {
                // Reception and public-transfer check-ins reuse the reservation's order number as
                // the relation code, so tuReserve must not be null for them. Setting the team's
                // RelaCode here lets the team lookup inside the transaction find an existing team
                // by that code.
                relaNoStr = tuReserve.OrderNo;
                //公付转圈提前生成订单关系
                if (checkInType == CheckIntype.PublicTransfer)
                {
                    tuTeam.RelaCode = relaNoStr;
                }
            }
            else
            {
                //生成联房码
                relaNoStr = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(Constants.DDGX);

                //传入团名提前生成订单关系
                if (checkInType == CheckIntype.GroupCheckIn)
                {
                    // All other types draw a new serial number as relation code; a group check-in
                    // also writes it onto the team before the team is saved.
                    tuTeam.RelaCode = relaNoStr;
                }
            }

            #endregion

            #region 设置订单信息

            // First pass, in memory only: for each guest a relation row and a log row are built
            // and the order is filled in. Nothing is written to the database until the transaction
            // below.
            foreach (var checkInItem in checkinlist)
            {
                checkInLog = new TUCheckInLog();
                orderRela = new TUOrderRela();
                //设置订单关系
                if (checkInType == CheckIntype.PublicTransfer || checkInType == CheckIntype.GroupCheckIn)
                {
                    // Team types mark every relation "2"; other types mark "1" only when more than
                    // one guest is checked in. For example, two walk-in guests get "1", while a
                    // single guest leaves GroupMark unset.
                    orderRela.GroupMark = "2";
                }
                else
                {
                    if (checkinlist.Count > 1)
                    {
                        orderRela.GroupMark = "1";
                    }

                }
                // All guests in the batch share one relation code, which is also returned to the
                // caller as RelaCode.
                orderRela.RelaCode = relaNoStr;

                //填充公共属性值
                SetCommonValue(checkInItem, tuReserve, orderRela, checkInLog, user, shiftNo, businessType);

                // The lists are searched by order number in the second pass, so the order number
                // must already be set. For a check-in without a reservation, SetCommonValue
                // generates it.
                checkInLogs.Add(checkInLog);
                orderRelas.Add(orderRela);
                // These order numbers are returned to the caller as OrderNoList.
                newOrders.Add(checkInItem.TuOrder.OrderNo);

            }
            #endregion

            #region 入住实现
            // The auto-charging job is added per guest after that guest's save, and its failures
            // are only logged.
            var autoChargingService = SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");

            // The HouseTx setting decides whether a room-status message is pushed for each guest
            // inside the loop below.
            bool isopenManageThree = SpringContextHolder<ISysConstantService>.GetObject("HotelService").HouseTx();

            var createSmsQueue = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");


            // Each guest is saved through the instance the container holds under the name
            // "UserService", not through this object directly.
            var sevice = SpringContextHolder<ICheckInService>.GetObject("UserService");


            // The team, the relation and every guest's check-in are saved in one transaction, so a
            // failure for any guest leaves none of them saved.
            using (TransactionScope scope = new TransactionScope())
            {
                //保存团队信息
                if (tuTeam != null)
                {
                    // The relation main row is written first. Any result other than SUCCESS is
                    // returned as the message, and because Complete is never reached, disposing
                    // the scope rolls the work back.
                    var opRelaResult = checkInBusiness.OperationRelaMain(new TUOrderRela { Hotelcode = hotelCode, RelaCode = relaNoStr }, qlyCode);// 操作关系表

                    if (!MELREVIO.Server.Common.Constants.SUCCESS.Equals(opRelaResult))
                    {
                        rtnResp.IsSuccess = false;
                        rtnResp.Result = opRelaResult;
                        return rtnResp;
                    }

                    // Whether a team with this relation code already exists in the hotel decides
                    // between update and insert. A false result from either aborts the whole
                    // check-in.
                    var teamResult = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam { RelaCode = relaNoStr, Hotelcode = hotelCode });
                    //编辑团队信息
                    var isUpdate = false;
                    if (teamResult.Count() > 0)
                    {
                        isUpdate = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.UpdateUTeam(tuTeam);
                    }
                    else
                    {
                        //新增团队信息
                        isUpdate = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SaveUTeam(tuTeam);
                    }
                    if (!isUpdate)
                    {
                        rtnResp.IsSuccess = false;
                        rtnResp.Result = "保存团队数据失败！";
                        return rtnResp;
                    }
                }
                foreach (var checkInItem in checkinlist)
                {
                    // A failure for one guest returns at once, and the transaction rolls back the
                    // guests earlier in the list and the team and relation rows.
                    try
                    {
                        // SingleOrDefault throws when two guests carry the same order number; the
                        // catch below turns that into a failure response. A guest whose log or
                        // relation row is not found is skipped without error.
                        var logTemp =
                            checkInLogs.Where(v => v.OrderNo == checkInItem.TuOrder.OrderNo)
                                       .SingleOrDefault();
                        var orderRelaTemp =
                            orderRelas.Where(o => o.OrderNo == checkInItem.TuOrder.OrderNo).SingleOrDefault();
                        if (logTemp != null && orderRelaTemp != null)
                        {
                            //单人入住处理
                            sevice.SaveCheckInOp(tuTeam, checkInItem, tuReserve, reserveRoomList, orderRelaTemp, checkInBusiness,
                                checkInType, logTemp,
                                shiftNo, updater, qlyCode);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Returning here leaves the scope without Complete, so rows saved for
                        // earlier guests, the team and the relation are rolled back; the exception
                        // message is appended to the result.
                        rtnResp.IsSuccess = false;
                        rtnResp.Result = "入住操作失败:" + ex.Message;
                        return rtnResp;
                    }
                
                    // A failure to add the auto-charging job is only logged, so it neither stops
                    // the loop nor rolls anything back.
                    try
                    {
                        autoChargingService.CheckInAddJob(checkInItem.TuOrder.OrderNo, checkInItem.TuOrder.Hotelcode);
                    }
                    catch (Exception e)
                    {
                        log.Error("插入自动计费任务异常:订单号:" + checkInItem.TuOrder.OrderNo + ",房间号:" + checkInItem.TuOrder.RoomNo + "." + e.Message);
                    }

                    if (isopenManageThree)
                    {
                        // The message text is the room number followed by the fixed suffix, pushed
                        // for the room-status module under the updater's id.
                        Service.MsgPush.ChannelManager.Instance.PushNotificationMsg(checkInItem.TrRoom.RoomNo + "号房间已入住", MsgType.ExtensionContent,
                            new List<Module> { Module.RoomStatus }, updater, hotelCode, "无动作");
                    }

                    //酒店入住处理
                    checkInBusiness.OperationPrecess(checkInItem, hotelCode);
                


                    //广州房态推第三方系统
                    checkInBusiness.OperaTvSystemRoom(checkInItem, tuTeam);
                    //锁控推送房费费用明细到加士盟系统
                    checkInBusiness.OperatorLockMakeCard(checkInItem, hotelCode);
                    //变更早餐券信息
                    checkInBusiness.OperaBreakfast(checkInItem, checkinlist[0].TuOrder, updater, shiftNo, tuBreakFast);
                }
                // Complete is reached only when every guest was saved. Everything after the using
                // block runs on committed data, so a failure there does not undo the check-in.
                scope.Complete();
            }
            //房间列表存入Session
            SessionEx.AddRoomListToSeeion(checkinlist.Where(cc => cc.TuOrder.Remark != "ZHIZHUJI").Select(cc => cc.TrRoom.RoomCode).ToList());
            // Success is set before the notifications and pushes below; those steps only add
            // third-party fields to this response.
            rtnResp.IsSuccess = true;
            rtnResp.RelaCode = relaNoStr;
            rtnResp.OrderNoList = newOrders;
            rtnResp.Result = "入住成功";
            //智能入住通知
            WisdomOp(checkinlist, qlyCode);
            //创建入住短信
            createSmsQueue.CreateGuestCheckInQueue(checkinlist[0].TuOrder,checkinlist[0].TuGest);

            // All orders of the batch are sent together to OptraterThird, but only the first
            // guest's record goes with them.
            var orderList = new List<TUOrder>();
            checkinlist.ForEach(x => { orderList.Add(x.TuOrder); });
            var response = checkInBusiness.OptraterThird(orderList,tuReserve,checkinlist[0].TuGest);
            // The third-party outcome is reported in its own fields and does not change IsSuccess.
            rtnResp.ThirdIsSuceess = response.ThirdIsSuceess;
            rtnResp.ThridResult = response.ThridResult;
            rtnResp.ThirdRemark = response.ThirdRemark;
            // A non-SUCCESS result from writing the third-party log is appended to ThridResult
            // instead of failing the response.
            string retrunValue = WriteThirdLog(tuReserve, user, checkinlist[0], rtnResp);
            if (!MELREVIO.Server.Common.Constants.SUCCESS.Equals(retrunValue))
            {
                rtnResp.ThridResult += retrunValue;
            }
             // Room registration is sent only for the first guest of the batch, with the hotel
             // name read earlier.
             checkInBusiness.OperaRegisterRoom(checkinlist[0], qlyHotelName);
            //API发送入住登记开房给公安接口
             ApiPoliceTypeSave(checkinlist);
            //协住单录入
             XiezhuCheckInInfo(checkinlist, hotelCode);

            #endregion 入住实现
            // The caller gets the relation code, the new order numbers and the third-party fields,
            // even when the third-party push failed.
            return rtnResp;
        }

        /// <summary>
        /// 物联入住数据推送
        /// </summary>
        private void WisdomOp(List<TUCheckIn> checkinlist, string qlyCode)
        {
            // Only the first guest's room is looked up, and its lock parameter decides for the
            // whole batch; the first guest's mobile and room number must also be filled in.
            TRRoom room = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomCode = checkinlist[0].TrRoom.RoomCode, HotelCode = checkinlist[0].TrRoom.HotelCode }).FirstOrDefault();
            if (room != null)
            {
                // The push runs only when the room's lock parameter equals "wulian" exactly, case
                // included.
                bool isWulian = "wulian".Equals(room.LockParametert);

                //物联
                if (isWulian && !string.IsNullOrWhiteSpace(checkinlist[0].TuGest.Mobile) && !string.IsNullOrWhiteSpace(checkinlist[0].TrRoom.RoomNo) && !string.IsNullOrWhiteSpace(qlyCode))
                {
                    // For each guest the worker calls reservationsRoom with mobile, room number,
                    // hotel code and check-in and due check-out times formatted as yyyy-MM-dd
                    // HH:mm:ss. Any reply other than "0" is logged with the posted data.
                    ThreadStart start = () => {
                        try
                        {
                            foreach (var item in checkinlist)
                            {
                                WebService.MelrevioServiceClient client = new WebService.MelrevioServiceClient();
                                string ret = client.reservationsRoom(item.TuGest.Mobile, item.TrRoom.RoomNo, qlyCode, item.TuOrder.CheckInTime.Value.ToString("yyyy-MM-dd HH:mm:ss"), item.TuOrder.DueCheckOutTime.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                                if (!"0".Equals(ret))
                                {
                                    log.Error(string.Format("物联入住失败：ResultCode:{0},PostData:{1},{2},{3},{4},{5}", ret, item.TuGest.Mobile, item.TrRoom.RoomNo, qlyCode, item.TuOrder.CheckInTime.Value.ToString("yyyy-MM-dd HH:mm:ss"), item.TuOrder.DueCheckOutTime.Value.ToString("yyyy-MM-dd HH:mm:ss")));
                                }
                            }
                                
                        }
                        catch (Exception ex)
                        {
                            // A null CheckInTime or DueCheckOutTime makes .Value throw. The
                            // exception is logged here and the remaining guests in the loop are
                            // not sent.
                            log.Error("物联入住接口调用失败：", ex);
                        }
                    };
                    // The thread is not awaited, so CheckInNew returns before the pushes finish.
                    // As a foreground thread by default, it keeps the process alive until it ends.
                    Thread t = new Thread(start);
                    t.Name = "物联入住";
                    t.Start();
                }
            }

        }
        /// <summary>
        /// 设置批量入住的公共属性
        /// </summary>
        /// <param name="checkInItem"></param>
        /// <param name="tuReserve"></param>
        /// <param name="orderRela"></param>
        /// <param name="checkInLog"></param>
        /// <param name="user"></param>
        /// <param name="shiftNo"></param>
        /// <param name="businessType"></param>
        private void SetCommonValue(TUCheckIn checkInItem, TUReserve tuReserve, TUOrderRela orderRela, TUCheckInLog checkInLog, THUser user, string shiftNo, string businessType)
        {
            // The order's hotel, check-in time, room, name, certificate and shift fields are
            // overwritten from the user, room and guest, whatever the caller sent.
            checkInItem.TuOrder.Hotelcode = user.HotelCode;
            checkInItem.TuOrder.CheckInTime = DateTime.Now;
            checkInItem.TuOrder.RoomCode = checkInItem.TrRoom.RoomCode;
            checkInItem.TuOrder.Name = checkInItem.TuGest.Name;
            checkInItem.TuOrder.CredNo = checkInItem.TuGest.CertNo;
            checkInItem.TuOrder.RoomCode = checkInItem.TrRoom.RoomCode;
            checkInItem.TuOrder.RoomNo = checkInItem.TrRoom.RoomNo;
            checkInItem.TuOrder.RoomTypeCode = checkInItem.TrRoom.RoomTypeCode;
            checkInItem.TuOrder.InClassNo = shiftNo;
            checkInItem.TuOrder.InCreater = user.UserId;
            checkInItem.TuOrder.CredTypeCode = checkInItem.TuGest.CertType;
            // With a reservation, the order keeps the order number it came with and takes the
            // reservation's channel, limit and receptionist fields; without one, a new order
            // number is generated.
            if (tuReserve != null)
            {
                tuReserve.Hotelcode = checkInItem.TuOrder.Hotelcode;
                //第三方渠道，入住时间设置为昨日23:59:59
                if (tuReserve.OrderType == "6")
                {
                    // For order type "6" whose reservation InTime falls on yesterday's date,
                    // check-in is set to 23:59:59 of that day. An InTime of today leaves the
                    // current time. InTime must not be null here, or .Value throws.
                    var now = DateTime.Now;
                    var th = now.AddDays(-1);
                    if (th.Date == tuReserve.InTime.Value.Date)
                        checkInItem.TuOrder.CheckInTime = tuReserve.InTime.Value.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                checkInItem.TuOrder.ThirdOrderNo = tuReserve.ThirdOrderNo;
                checkInItem.TuOrder.OrderSource = tuReserve.OrderSource;
                checkInItem.TuOrder.OrderType = tuReserve.OrderType;
                checkInItem.TuOrder.CreditLimit = tuReserve.CreditLimit;
                checkInItem.TuOrder.RoomCreditLimit = tuReserve.RoomCreditLimit;
                checkInItem.TuOrder.Gift_flash_limit = tuReserve.Gift_flash_limit;
                checkInItem.TuOrder.Receptionist = tuReserve.Receptionist;//从预控带入接待员
            }
            else
            {
                // Only a check-in without a reservation gets a fresh order number here, which the
                // relation and log rows then copy.
                checkInItem.TuOrder.OrderNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(Constants.UDDH);
            }
            orderRela.Hotelcode = checkInItem.TuOrder.Hotelcode;

            // New relation rows start with these fixed invoice and in-state codes.
            orderRela.InvoicState = "1"; //设置默认值
            orderRela.InState = "3";
            orderRela.CreateTime = DateTime.Now;//设置订单关系时间
            //设置联系码
            orderRela.OrderNo = checkInItem.TuOrder.OrderNo;
            //设置检入日志操作
            SetCheckInLog(checkInLog, checkInItem, user, businessType);
        }
        /// <summary>
        /// 设置检入日志操作
        /// </summary>
        /// <param name="checkInLog"></param>
        /// <param name="checkInItem"></param>
        /// <param name="user"></param>
        /// <param name="businessType"></param>
        private void SetCheckInLog(TUCheckInLog checkInLog, TUCheckIn checkInItem, THUser user, string businessType)
        {
            // The order number must be final before this call, since the second pass of CheckInNew
            // finds this log row by it.
            checkInLog.OrderNo = checkInItem.TuOrder.OrderNo;
            checkInLog.Price = checkInItem.TuOrder.Price;
            checkInLog.CreateTime = DateTime.Now;
            checkInLog.Name = checkInItem.TuGest.Name;
            checkInLog.RoomNo = checkInItem.TrRoom.RoomNo;
            checkInLog.HotelCode = checkInItem.TuOrder.Hotelcode;
            // When no user is given, the creator is a fixed label and no IP is recorded.
            if (user != null)
            {
                checkInLog.Ip = user.Ip;
                checkInLog.Creater = user.Name;
            }
            else
            {
                checkInLog.Creater = "自助机入住";/*设置默认值*/
            }
            checkInLog.BusinessType = businessType;
            // Bigbusinesstype is the first two characters of businessType; Substring throws when
            // businessType is shorter than two characters.
            checkInLog.Bigbusinesstype = businessType.Substring(0, 2);
            string standardName = string.Empty;
            // StandardType 1, 2 and 3 read the name from the standard, hour-room and special-room
            // tables. First() throws when no row matches, and any other value leaves the name
            // empty.
            switch (checkInItem.TuOrder.StandardType)
            {
                case 1:
                    standardName = (
                        BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(
                            new THStandard()
                                {
                                    StandardCode = checkInItem.TuOrder.Standard,
                                    HotelCode = checkInLog.HotelCode
                                })).First().StandardName;
                    break;
                case 2:
                    standardName = (
                        BusinessDataAccessFacade.BusinessFacade.RHourRoomBusiness.SearchRHourRoom(
                            new TRHourRoom()
                                {
                                    HotelCode = checkInLog.HotelCode,
                                    ZCode = checkInItem.TuOrder.Standard
                                })).First().ZName;
                    break;
                case 3:
                    standardName = (
                        BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(
                            new TRSpecialRoom()
                                {
                                    HotelCode = checkInLog.HotelCode,
                                    PlanCode = checkInItem.TuOrder.Standard
                                })).First().Planname;
                    break;
            }
            // The account name is overwritten in order unit, member, then medi. An order with both
            // a unit account and a medi code logs the medi name.
            string remark = string.Empty;
            string accName = string.Empty;
            if (!string.IsNullOrEmpty(checkInItem.TuOrder.UnitAccNo))
            {
                accName = (
                    BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(
                        new TUProtocolUnit { ArchivesNo = checkInItem.TuOrder.UnitAccNo })).First().Name;
            }
            if (!string.IsNullOrEmpty(checkInItem.TuOrder.MemberAccNo))
            {
                // Single() throws when the member account matches no member or several, and the
                // same holds for the guest lookup by archive number.
                var member =
                    (BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { AccNo = checkInItem.TuOrder.MemberAccNo })).Single();
                accName =
                    (BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = member.ArchivesNo })).Single().Name;
            }
            if (!string.IsNullOrEmpty(checkInItem.TuOrder.MediCode))
            {
                accName =
                    (BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi { MediCode = checkInItem.TuOrder.MediCode, HotelCode = checkInItem.TuOrder.Hotelcode })).First().MediName;
            }
            // An IsHandPrice of 1 appends the manual-price remark right after the price in the
            // detail text.
            if (1 == checkInItem.TuOrder.IsHandPrice && checkInItem.TuOrder.IsHandPrice.HasValue)
            {
                remark = "手工房价";
            }
            // The detail line joins room number, price, check-in time, due check-out time, days,
            // account name, channel and standard name into one readable string for the log.
            checkInLog.BusinessDetail = "入住日志（" + Logtype.GetBusinesstypeByChinesse(businessType) + ":/房间号:" + checkInItem.TrRoom.RoomNo + "/房价：" + checkInItem.TuOrder.Price + remark + "/入住时间:" + checkInItem.TuOrder.CheckInTime + "/预离日期:" + checkInItem.TuOrder.DueCheckOutTime + "/天数：" + checkInItem.TuOrder.Days + "/客户：" + accName + "/入住渠道：" + checkInItem.TuOrder.Channel + "/入住标准:" + standardName + ")";
        }

    }
}
