/*
 * Saves a hotel check-in for one or more rooms in a single call, covering walk-in, reservation and
 * group variants chosen by checkInType. Guest, room-state, order, order-relation, log,
 * reservation-room and companion rows for every room, the optional team header and the
 * auto-charging jobs are written inside one TransactionScope. The scope is completed only after
 * the last job is scheduled. SMS queueing, group finalisation, push and lock notifications, TV
 * linkage, third-party handling, registration and the police push run after commit. All rooms
 * share one relation code, and a Checkin helper built on BusinessDataAccessFacade performs most of
 * the row work.
 */
using MELREVIO.Server.Common;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.WebService;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using MELREVIO.Server.Service.MsgPush;
using System.Data;
using MsgPush.Contract.Enums;
using System.Threading;
using System.Transactions;

namespace MELREVIO.Server.Service.User.Impl
{
    /// <summary>
    /// 前端服务
    /// </summary>
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService, IUReserveService, IUReserveRoomService, IUOrderService, IUOrderRelaService,
       IUUserService, IURoomPriceService, IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService,
       IUGuestService, IUTeamService, IUMaleModelService, IUProjectRelaService, IUMalePayService, IUTogtherService, IUMedRakeBackService,
       IUHistoryOrderService, IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService,
       IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService, IUNoteBookService
    {
        #region 入住功能
        /// <summary>
        /// 保存入住信息
        /// </summary>
        /// <param name="tuReserve"></param>
        /// <param name="checkinlist"></param>
        /// <returns></returns>
        public MELREVIO.Server.Models.Response.CheckInResponse SaveCheckInNew(CheckIntype checkInType, TUReserve tuReserve, TUTeam tuTeam, List<TUReserveRoom> reserveRoomList, List<MELREVIO.Server.Models.User.TUCheckIn> checkinlist)
        {
            // The response is filled in step by step; every early return sends back IsSuccess
            // false with a message in Result instead of throwing.
            MELREVIO.Server.Models.Response.CheckInResponse response = new MELREVIO.Server.Models.Response.CheckInResponse();
            // orderList collects only order numbers for the response, while orderlist below holds
            // whole TUOrder objects for the third-party step.
            List<string> orderList = new List<string>();
            string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            string userId = MELREVIO.Server.Service.Common.User.GetUser().UserId;
            List<TUOrder> orderlist = new List<TUOrder>();
            THUser user = MELREVIO.Server.Service.Common.User.GetUser();
            // First() throws if no hotel matches the current user's hotel code, so an unknown
            // hotel fails before any row is written.
            var hotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First();
            // The hotel's QlyHotelCode gates the XML log, the lock interface and several helper
            // calls below; when it is empty those steps are skipped or receive an empty code.
            string _qlycode = hotel.QlyHotelCode;
            string qlyname = hotel.Name;

            //获取班制号
            THShift shift = new THShift();
            shift.Hotelcode = hotelCode;
            shift.Whether = 0;
            // The shift search filters on the hotel and Whether = 0, and the first match supplies
            // the shift number stamped on every order and breakfast record.
            var shiftList = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(shift, null);
            string relaCode = string.Empty;
            // Indexing [0] means an empty shift list throws here, before the empty-list check on
            // checkinlist runs.
            string classno = shiftList[0].No;

            #region 验证数据的合法性
            Checkin checkin = new Checkin(this.BusinessDataAccessFacade);//创建入住对象
            // An empty check-in list returns at once, so the later checkinlist[0] accesses only
            // run with at least one room.
            if (checkinlist.Count() == 0)
            {
                response.IsSuccess = false;
                response.Result = Constants.RZTNOCOUNT;
                return response;
            }
            // Only the first entry's guest is checked here; the other guests reach OperationGuest
            // in the loop without this check.
            string check = checkin.GetEffective(checkinlist[0].TuGest);
            if (!Constants.SUCCESS.Equals(check))
            {
                response.IsSuccess = false;
                response.Result = check;
                return response;
            }
            #endregion
            //生成相关订单号
            if ((MELREVIO.Server.Common.CheckIntype.YUDING.Equals(checkInType)) || MELREVIO.Server.Common.CheckIntype.TUANRUZHU.Equals(checkInType))
            {
                relaCode = tuReserve.OrderNo;
            }
            else
            {
                relaCode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.DDGX);
            }
            checkin.GetSameControl(checkinlist[0].TuGest, hotelCode);
            //记录当前是预定入住还是walkin入住
            string business = checkin.Getbusiness(checkInType);

            // The first entry serves as the main record: its TuOrder supplies the team's market
            // data and the breakfast reference, and it is used again after the transaction for the
            // SMS queue.
            var checkinInfo = checkinlist[0];//默认主订单从第1个开始
            var tuOrder = checkinlist[0].TuOrder;

            // The team, every room's check-in and the auto-charging jobs are saved in one
            // transaction, so a failure for any room leaves none of them saved.
            using (TransactionScope scope = new TransactionScope())
            {
                #region 如果是团入住,先建主单(tu_team)
                // Both group types create or update a team header under the same relation code
                // before any room is saved, so the team always ties to the relation rows written
                // below.
                if (MELREVIO.Server.Common.CheckIntype.TUANRUZHU.Equals(checkInType) || MELREVIO.Server.Common.CheckIntype.TUANWALKIN.Equals(checkInType))
                {
                    if (string.IsNullOrEmpty(tuTeam.TeamName))
                    {
                        // These throws leave the using block without Complete, which rolls back
                        // the scope, and the exception reaches the caller instead of coming back
                        // as a response.
                        throw new Exception("团名不能为空!");
                    }
                    if (string.IsNullOrEmpty(tuTeam.MaleCode))
                    {
                        throw new Exception("公付模板不能为空!");
                    }
                    tuTeam.InTime = DateTime.Now;
                    tuTeam.RelaCode = relaCode;
                    tuTeam.IsGroup = 1;
                    tuTeam.State = "2";
                    tuTeam.MarketType = tuOrder.MarketType;
                    tuTeam.Channel = tuOrder.Channel;
                    tuTeam.Hotelcode = hotelCode;
                    tuTeam.Receptionist = tuOrder.Receptionist;
                    // The team is looked up by relation code and hotel. If a row exists it is
                    // updated, otherwise inserted, so a repeated save under the same code does not
                    // add a second header.
                    var teams = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam { RelaCode = relaCode, Hotelcode = hotelCode });
                    //先判断团队主单是否已存在
                    bool flag = false;
                    if (teams.Count() > 0)
                    {
                        flag = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.UpdateUTeam(tuTeam);
                    }
                    else
                    {
                        flag = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SaveUTeam(tuTeam);
                    }
                    // Returning here leaves the scope without Complete, which rolls back the
                    // transaction.
                    if (!flag)
                    {
                        response.IsSuccess = false;
                        response.Result = "保存团队数据失败！";
                        return response;
                    }
                }
                #endregion
                // Each guest is processed in turn. An early return on any failure rolls back the
                // rooms before it.
                foreach (var checkinItem in checkinlist)
                {
                    //操作客人档案
                    string guestRet = string.Empty;
                    // A sex value of 0 is replaced by 2 before the guest profile is written.
                    if (checkinItem.TuGest.Sex == 0)
                    {
                        checkinItem.TuGest.Sex = 2;
                    }
                    guestRet = checkin.OperationGuest(checkinItem.TuGest);
                    if (!guestRet.Equals(Constants.SUCCESS))
                    {
                        response.IsSuccess = false;
                        response.Result = "操作客人档案出错:" + guestRet;
                        return response;
                    }
                    checkinItem.TuOrder.Hotelcode = hotelCode;
                    // Unlike the other helper calls, GetRoomStates signals success with an empty
                    // string; any non-empty text is the error message returned to the caller.
                    string retRoom = checkin.GetRoomStates(checkinItem);
                    if (!string.IsNullOrEmpty(retRoom))
                    {
                        response.IsSuccess = false;
                        response.Result = retRoom;
                        return response;
                    }

                    //操作客控数据
                    string jkResult = string.Empty;
                    // A room code is required before the room-state update; the error text starts
                    // with the room number so the operator can tell which room failed.
                    if (string.IsNullOrEmpty(checkinItem.TrRoom.RoomCode))
                    {
                        response.IsSuccess = false;
                        response.Result = checkinItem.TrRoom.RoomNo + "!房间代码不能为空";
                        return response;
                    }
                    string checkRoomState = string.Empty;
                    // SetRoomSates returns its status and hands back the new room-state code
                    // through the out parameter, which is copied onto the room only when the
                    // status is SUCCESS.
                    jkResult = checkin.SetRoomSates(checkinItem, out checkRoomState);

                    if (jkResult.Equals(Constants.SUCCESS))
                    {

                        checkinItem.TrRoom.RoomStateCode = checkRoomState;

                        //做完客控操作开始做入住相关逻辑
                        string result = checkin.OperationPrecess(checkinItem, qlyname);//插入操作日志
                        if (!Constants.SUCCESS.Equals(result))
                        {
                            response.IsSuccess = false;
                            response.Result = "客控数据操作失败:" + result;
                            return response;
                        }

                        #region 预定入住时的处理
                        if ((MELREVIO.Server.Common.CheckIntype.YUDING.Equals(checkInType)) || MELREVIO.Server.Common.CheckIntype.TUANRUZHU.Equals(checkInType))
                        {
                            // The XML record is written only when the hotel has a QlyHotelCode and
                            // the reservation carries both an order source and an order type.
                            if (!string.IsNullOrEmpty(_qlycode) && tuReserve!=null
                                && !string.IsNullOrEmpty(tuReserve.OrderSource)
                                && !string.IsNullOrEmpty(tuReserve.OrderType))
                            {
                                THXmlUpdown up = new THXmlUpdown()
                                {
                                    Hotelcode = hotelCode,
                                    QlyHotelcode = _qlycode
                                };
                                //专属计划预定
                                if (tuReserve.OrderSource.Equals("6") && tuReserve.OrderType.Equals("6"))
                                {
                                    SaveHXmlUpdown(up, MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.ZhuanShuPlanInserLog, "3", string.Empty, tuReserve.OrderNo, tuReserve.ThirdOrderNo, string.Empty);
                                }
                            }
                            //预定入住
                            tuReserve.Hotelcode = hotelCode;
                            // ReserveVationToDespoint runs before preauthorTovoucher for each
                            // room, and a failure in either one returns before any order row
                            // exists for that room.
                            string retdespoint = checkin.ReserveVationToDespoint(checkInType, tuReserve, checkinItem, classno, userId);
                            if (!retdespoint.Equals(Constants.SUCCESS))
                            {
                                response.IsSuccess = false;
                                response.Result = retdespoint;
                                return response;
                            }
                            #region 预授权转挂账
                            string returnBool = checkin.preauthorTovoucher(checkInType, tuReserve, checkinItem, classno, userId);
                            if (!returnBool.Equals(Constants.SUCCESS))
                            {
                                response.IsSuccess = false;
                                response.Result = returnBool;
                                return response;
                            }
                            #endregion
                            // Reservation check-ins keep the OrderNo already on the incoming order
                            // and only stamp the check-in time.
                            checkinItem.TuOrder.CheckInTime = DateTime.Now;//专属计划入住
                        }
                        else
                        {

                            /**
                                需求：同一个客户可以做两张订单
                             * */
                            checkinItem.TuOrder.CheckInTime = DateTime.Now;
                            //walkin生成订单
                            checkinItem.TuOrder.OrderNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.UDDH);
                        }
                        // CheckinTime is overwritten for every room, so after the loop it holds
                        // the time of the last room processed.
                        response.CheckinTime = checkinItem.TuOrder.CheckInTime;
                        // An empty order number at this point, possible when a reservation entry
                        // arrived without one, stops the check-in with GETRESERVEERROR.
                        if (string.IsNullOrEmpty(checkinItem.TuOrder.OrderNo))
                        {
                            response.IsSuccess = false;
                            response.Result = Constants.GETRESERVEERROR;
                            return response;
                        }
                        // These assignments copy room, guest, shift and operator data onto the
                        // order so that OperationOrder receives a complete row.
                        checkinItem.TuOrder.Hotelcode = hotelCode;
                        checkinItem.TuOrder.RoomCode = checkinItem.TrRoom.RoomCode;
                        checkinItem.TuOrder.Name = checkinItem.TuGest.Name;
                        checkinItem.TuOrder.CredNo = checkinItem.TuGest.CertNo;
                        checkinItem.TuOrder.RoomCode = checkinItem.TrRoom.RoomCode;
                        checkinItem.TuOrder.ArchivesNo = checkinItem.TuGest.ArchivesNo;
                        checkinItem.TuOrder.RoomNo = checkinItem.TrRoom.RoomNo;
                        checkinItem.TuOrder.RoomTypeCode = checkinItem.TrRoom.RoomTypeCode;
                        checkinItem.TuOrder.InClassNo = classno;
                        checkinItem.TuOrder.InCreater = userId;
                        checkinItem.TuOrder.CredTypeCode = checkinItem.TuGest.CertType;

                        // OperationOrder writes the order row; the relation, log and
                        // reservation-room steps below depend on the order number set above.
                        string resulthouse = checkin.OperationOrder(checkinItem.TuOrder, tuReserve, _qlycode);//插入订单数据
                        response.CheckinTime = checkinItem.TuOrder.CheckInTime;
                        if (!Constants.SUCCESS.Equals(resulthouse))
                        {
                            response.IsSuccess = false;
                            response.Result = resulthouse;
                            return response;
                        }

                        //建立主订单
                        TUOrderRela rela = new TUOrderRela();
                        rela.Hotelcode = hotelCode;
                        rela.RelaCode = relaCode;
                        // Every room is linked under the same relation code; the whole check-in
                        // list is passed so that OperatioinRelaorder sees the other rooms.
                        string result1 = checkin.OperatioinRelaorder(rela, checkInType, _qlycode, checkinItem.TuOrder,checkinlist);//插入订单关系记录
                        if (!Constants.SUCCESS.Equals(result1))
                        {
                            response.IsSuccess = false;
                            response.Result = "操作订单关系失败" + result1;
                            return response;
                        }

                        //插入营业日志
                        bool boolResult = SaveCheckIn(checkinItem.TuOrder, checkinItem, business, string.Empty, user);
                        if (!boolResult)
                        {
                            response.IsSuccess = false;
                            response.Result = "插入营业日志失败";
                            return response;
                        }
                        //插入更改房价活动
                        if (checkinItem.TuOrder.IsHandPrice == 2 && checkinItem.TuOrder.IsHandPrice != null && !string.IsNullOrWhiteSpace(checkinItem.TuOrder.ActivityCode))
                        {
                            string businesstypeMethod = Logtype.GetBusinesstype("订单异动日志", "更改房价活动");
                            bool boolResultEvent = SaveEventRoomLog(checkinItem.TuOrder, checkinItem, businesstypeMethod, string.Empty, user);
                            if (!boolResultEvent)
                            {
                                response.IsSuccess = false;
                                response.Result = "插入更改房价活动日志失败";
                                return response;
                            }
                        }


                        #region  入住保存订单的房间关系的表
                        /*****专属计划入住保存时候***/
                        if (CheckIntype.YUDING.Equals(checkInType) || CheckIntype.TUANRUZHU.Equals(checkInType))
                        {
                            // Reservation-based check-ins update the reservation-room rows for
                            // this room so that the reservation reflects the rooms now occupied.
                            string ret = checkin.UpdateReserveRoom(checkinItem, reserveRoomList, _qlycode);
                            if (!Constants.SUCCESS.Equals(ret))
                            {
                                response.IsSuccess = false;
                                response.Result = ret;
                                return response;
                            }
                        }
                        #endregion
                        #region  关联客人去他们对应的表
                        if (checkinItem.Tutogethers != null && checkinItem.Tutogethers.Count > 0)
                        {
                            foreach (var togetherGuestItem in checkinItem.Tutogethers)
                            {
                                // A null companion ends this inner loop with break, so companions
                                // listed after it are not saved; the outer room loop continues
                                // normally.
                                if (togetherGuestItem == null) break;

                                // Each companion gets its own guest profile before being linked to
                                // this room's order, and a failure in either step rolls back the
                                // whole check-in.
                                string retGuest = checkin.OperationGuest(togetherGuestItem);
                                if (!Constants.SUCCESS.Equals(retGuest))
                                {
                                    response.IsSuccess = false;
                                    response.Result = "操作同来宾客时出错:" + retGuest;
                                    return response;
                                }
                                string retTogether = checkin.OperationTogetherByOrder(checkinItem, togetherGuestItem);
                                if (!Constants.SUCCESS.Equals(retTogether))
                                {
                                    response.IsSuccess = false;
                                    response.Result = "操作同来宾客时出错:" + retTogether;
                                    return response;
                                }
                            }
                        }
                        #endregion
                        #endregion
                    }
                    else
                    {
                        // If the room-state update fails, this room and everything after it stop here,
                        // and the earlier rooms are rolled back.
                        response.IsSuccess = false;
                        response.Result = checkinItem.TrRoom.RoomNo + "!房态更新失败";
                        return response;
                    }
                    //早餐处理
                    checkin.OperaBreakfast(checkinItem, tuOrder, userId, classno, null);

                    // Order numbers are collected only for rooms that got through every step
                    // above; on any failure the method has already returned.
                    orderList.Add(checkinItem.TuOrder.OrderNo);
                    orderlist.Add(checkinItem.TuOrder);//用于第三方预定
                }
                // Auto-charging jobs are scheduled only after every room's order, relation and log
                // rows have been written. If scheduling throws, the exception is rethrown to the
                // caller and the rows saved in the loop are rolled back.
                try
                {
                    // The auto-charging service is resolved by name from the Spring container,
                    // once for all rooms.
                    MELREVIO.Server.Service.AutoCharging.IAutoChargingService autocharging = MELREVIO.Server.Core.Common.SpringContextHolder<MELREVIO.Server.Service.AutoCharging.IAutoChargingService>.GetObject("AutoChargingService");
                    foreach (var item in checkinlist)
                    {
                        // One charging job is added per room, using the order number and hotel
                        // code set in the loop.
                        autocharging.CheckInAddJob(item.TuOrder.OrderNo, item.TuOrder.Hotelcode);
                    }

                }
                catch (Exception ex)
                {
                    response.IsSuccess = false;
                    response.Result = "插入自动计费任务异常:" + ex.Message;
                    // Rethrowing makes the scope roll back without Complete; the caller receives
                    // only the message text, not the original exception.
                    throw new Exception(response.Result);
                }
                // Complete runs only when every room and every charging job succeeded; the commit
                // takes place when the using block ends.
                scope.Complete();
            }

            // From here on the work runs after commit, so a failure below does not undo the saved
            // check-in.
            tuOrder.RoomCode = checkinInfo.TrRoom.RoomCode;

            #region 住客入住当条短信工作队列
            MELREVIO.Server.Service.Sms.ICreateQueueServcie create = MELREVIO.Server.Core.Common.SpringContextHolder<MELREVIO.Server.Service.Sms.ICreateQueueServcie>.GetObject("CreateSmsQueue");
            // The SMS queue entry is created only for the first room's order and guest, even when
            // several rooms were checked in.
            create.CreateGuestCheckInQueue(tuOrder, checkinInfo.TuGest);
            #endregion
            #region  团需要做些特殊处理
            if (CheckIntype.TUANWALKIN.Equals(checkInType) || CheckIntype.TUANRUZHU.Equals(checkInType))
            {
                // Group check-ins finalise the main relation record after commit; if this fails,
                // IsSuccess is false although the rooms remain saved.
                string retrealRelamain = checkin.OperationRelaMain(new TUOrderRela { Hotelcode = hotelCode, RelaCode = relaCode }, _qlycode);
                if (!Constants.SUCCESS.Equals(retrealRelamain))
                {
                    response.IsSuccess = false;
                    response.Result = retrealRelamain;
                    return response;
                }
            }
            #endregion

            #region 推送
            // The HouseTx flag decides whether a room-trade notification is pushed for each room.
            Boolean houseTxflag = MELREVIO.Server.Core.Common.SpringContextHolder<MELREVIO.Server.Service.Hotel.ISysConstantService>.GetObject("HotelService").HouseTx();
         
            // Room codes of all entries except those whose order remark is "ZHIZHUJI" are stored
            // in the session.
            MELREVIO.Server.Service.Common.SessionEx.AddRoomListToSeeion(checkinlist.Where(cc => cc.TuOrder.Remark != "ZHIZHUJI").Select(cc => cc.TrRoom.RoomCode).ToList());
            foreach (var roomItem in checkinlist)
            {
                ThreadStart threadStart = null;

                if (houseTxflag)
                {
                    ChannelManager.Instance.PushNotificationMsg(roomItem.TrRoom.RoomNo + "号房间已入住",
                        MsgType.CheckInSet, new List<Module> { Module.RoomTrade }, userId, hotelCode, "无动作");
                }
                //调用物联接口推数据
                if (!string.IsNullOrWhiteSpace(roomItem.TuGest.Mobile) && 
                    !string.IsNullOrWhiteSpace(roomItem.TrRoom.RoomNo) && !string.IsNullOrWhiteSpace(_qlycode))
                {
                    //判断门锁是否是物联
                    bool isWulian = true;
                    var room = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(
                            new TRRoom { RoomCode = roomItem.TrRoom.RoomCode,HotelCode=hotelCode }).FirstOrDefault();
                    if (room != null)
                    {
                        // Only rooms whose stored lock parameter equals "wulian" get the external
                        // call; a missing room record skips it.
                        isWulian = "wulian".Equals(room.LockParametert); //判断门锁是否是物联
                        if (isWulian)
                        {
                            if (threadStart == null)
                            {
                                threadStart = new ThreadStart(() =>
                                {
                                    try
                                    {
                                        MelrevioServiceClient client = new MelrevioServiceClient();
                                        // The call sends the check-in and due check-out times as
                                        // yyyy-MM-dd HH:mm:ss; if either time is null, .Value
                                        // throws and the catch below logs the error.
                                        string resultCode = client.reservationsRoom(roomItem.TuGest.Mobile,
                                                                                    roomItem.TrRoom.RoomNo
                                                                                    , _qlycode
                                                                                    ,
                                                                                    roomItem.TuOrder.CheckInTime.Value.
                                                                                        ToString("yyyy-MM-dd HH:mm:ss")
                                                                                    ,
                                                                                    roomItem.TuOrder.DueCheckOutTime.
                                                                                        Value.ToString(
                                                                                            "yyyy-MM-dd HH:mm:ss"));

                                        // A result code of "0" counts as success; any other code
                                        // is logged together with the data that was sent.
                                        if (!"0".Equals(resultCode))
                                        {
                                            log.Error(
                                                string.Format("物联入住失败：ResultCode:{0},PostData:{1},{2},{3},{4},{5}", resultCode
                                                                    , roomItem.TuGest.Mobile,
                                                                                    roomItem.TrRoom.RoomNo
                                                                                    , _qlycode
                                                                                    ,
                                                                                    roomItem.TuOrder.CheckInTime.Value.
                                                                                        ToString("yyyy-MM-dd HH:mm:ss")
                                                                                    ,
                                                                                    roomItem.TuOrder.DueCheckOutTime.
                                                                                        Value.ToString(
                                                                                            "yyyy-MM-dd HH:mm:ss")));
                                        }
                                    }
                                    catch (Exception exc)
                                    {
                                        log.Error("物联入住接口调用失败：", exc);
                                    }
                                });
                            }
                            // Each qualifying room gets its own thread, so the response does not
                            // wait for the lock interface, and its failures are only logged.
                            Thread thread = new Thread(threadStart)
                                                {
                                                    Name = "物联入住"
                                                };
                            thread.Start();
                        }
                    }
                }


                //电视联动
                checkin.OperaTvSystemRoom(roomItem, tuTeam);
            }
            #endregion
            // Success is set before the third-party step; third-party results go into the separate
            // Third* fields and never change IsSuccess.
            response.IsSuccess = true;
            response.RelaCode = relaCode;
            response.OrderNoList = orderList;
            response.Result = "入住成功";

            #region 对第三方订单的操作
            if (checkinlist.Count == 1)
            {
                if (CheckIntype.YUDING.Equals(checkInType) || CheckIntype.TUANRUZHU.Equals(checkInType)) //预定:目前是预授权转挂账
                {
                    // OptraterThird receives the orders saved in the loop, the reservation and the
                    // first guest, and its three result fields are copied onto the response.
                    var result2 = checkin.OptraterThird(orderlist, tuReserve, checkinlist[0].TuGest);
                    response.ThirdIsSuceess = result2.ThirdIsSuceess;
                    response.ThridResult = result2.ThridResult;
                    response.ThirdRemark = result2.ThirdRemark;
                }
                else
                {
                    var result2 = checkin.OptraterThird(orderlist, tuReserve, checkinlist[0].TuGest);
                    response.ThirdIsSuceess = result2.ThirdIsSuceess;
                    response.ThridResult = result2.ThridResult;
                    response.ThirdRemark = result2.ThirdRemark;
                }
            }
            else
            {
                var result2 = checkin.OptraterThird(orderlist, tuReserve, checkinlist[0].TuGest);
                response.ThirdIsSuceess = result2.ThirdIsSuceess;
                response.ThridResult = result2.ThridResult;
                response.ThirdRemark = result2.ThirdRemark;
            }

            //记录结果
            string saveResult2 = WriteThirdLog(tuReserve, user, checkinlist[0], response);
            if (!Constants.SUCCESS.Equals(saveResult2))
            {
                response.ThridResult += saveResult2;
            }
            #endregion

            // Registration runs only for the first room in the list.
            checkin.OperaRegisterRoom(checkinlist[0], qlyname);
             
            // The police push receives every entry in the check-in list.
            ApiPoliceTypeSave(checkinlist);//推送公安
            return response;
        }
        #endregion
    }
}
