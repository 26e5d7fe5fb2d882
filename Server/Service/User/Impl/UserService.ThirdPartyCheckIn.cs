/*
 * Performs a check-in for one or more rooms at once, returning a CheckInResponse with the relation
 * code and the order numbers. SaveCheckInNew_Third first checks the first guest and picks a
 * relation code. Inside one TransactionScope it then saves the team, each room's guest, room
 * state, order, order relation, logs, reservation ledger, companions and breakfast, and queues
 * auto-charging jobs. Once the transaction has committed, it sends the SMS queue, the team
 * relation update, session and TV notifications, lock calls on background threads, the third-party
 * result and log, and the police upload. WriteThirdLog adds an extra business log for some order
 * types, GetChanelByChiness maps channel names to codes, and CreateOrder builds and sends a Top
 * API order request for a single room.
 */
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Apartment;
using MELREVIO.Server.Models.Baseinfo;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Response;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Verification;
using MELREVIO.Server.New.Model;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.MsgPush;
using log4net;
using log4net.Repository.Hierarchy;
using MsgPush.Contract.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using MELREVIO.Server.WebService;
using MELREVIO.Server.Models.MELREVIO;
using System.Transactions;
using MELREVIO.Server.WebService.Jpush;
using MELREVIO.Server.Common.Utils;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService, IUReserveService, IUReserveRoomService, IUOrderService, IUOrderRelaService
                               , IUUserService, IURoomPriceService, IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService, IUTeamService, IUMaleModelService, IUProjectRelaService
                               , IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService, IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService, IUGuestsGoodsManagementService, IUClockService
                               , IUParkingManagementService, IUNoteBookService
    {
        #region 所有入住办理入住业务

        #region 入住办理
        /// <summary>
        /// 入住业务(改版后)
        /// 描述：入住业务集合办理办理入住酒店
        /// 通过集合传递
        /// </summary>
        /// <param name="checkInType">业务类型</param>
        /// <param name="tuReserve">预订订单资料对象</param>
        /// <param name="tuTeam">团队资料对象</param>
        /// <param name="reserveRoomList">预订订单房间预订集合</param>
        /// <param name="checkinlist">入住集合</param>
        /// <returns></returns>
        public CheckInResponse SaveCheckInNew_Third(
            CheckIntype checkInType,
            TUReserve tuReserve,
            TUTeam tuTeam,
            List<TUReserveRoom> reserveRoomList,
            List<TUCheckIn> checkinlist,
            string hotelcode)
        {

            // Every failure below sets IsSuccess false with a message and returns early. Writes
            // made for earlier rooms up to the auto-charging jobs are rolled back.
            CheckInResponse checkInResponse = new CheckInResponse();
            // Holds each room's order number in the order the rooms were handled. It is returned
            // as OrderNoList.
            List<string> olist = new List<string>();
            string hotelCode = hotelcode;//酒店编号
            // This fixed creator name is stamped on orders, deposits and breakfast, and is the
            // sender of the TV notifications.
            string inCreater = "自助机";//自助机写死
            // Gets the orders that passed every step. After the commit they are handed to
            // OptraterThird.
            List<TUOrder> sendorder = new List<TUOrder>();//发短信的订单对象

            // Stays null throughout. It is passed as the user to SaveCheckIn, SaveEventRoomLog and
            // WriteThirdLog.
            THUser thuse = null;

            // First() throws if no hotel has this code, and this happens before any validation or
            // transaction.
            THHotel thhotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).First();
            // When this code is empty, the third-party reservation status update and the lock
            // integration are both skipped.
            string _qlycode = thhotel.QlyHotelCode;//青旅酒店代码
            string hotelname = thhotel.Name;
            THShift s1 = new THShift();
            s1.Hotelcode = hotelCode;
            s1.Whether = 0;
            // Only shifts with Whether equal to 0 are searched. shiftlist[0] throws if none exist,
            // and its No becomes every order's InClassNo.
            List<THShift> shiftlist = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(s1, null);
            //入住班次
            string relaCode = string.Empty;//关系代码
            //系统班次
            string systemShift = shiftlist[0].No;
            // The Checkin helper shares this service's data facade and carries out most of the
            // per-room writes below.
            MELREVIO.Server.Service.User.Impl.Checkin checkinSv = new MELREVIO.Server.Service.User.Impl.Checkin(this.BusinessDataAccessFacade);
            //房间集合为0 控制提示
            if (checkinlist.Count() == 0)
            {
                // This check must come before any use of checkinlist[0] further down.
                checkInResponse.IsSuccess = false;
                checkInResponse.Result = Constants.RZTNOCOUNT;
                return checkInResponse;
            }
            // GetEffective is called with the first entry's guest. Any result other than
            // Constants.SUCCESS is returned as the Result text.
            string guestmess = checkinSv.GetEffective(checkinlist[0].TuGest);
            if (!Constants.SUCCESS.Equals(guestmess))
            {
                checkInResponse.IsSuccess = false;
                checkInResponse.Result = guestmess;
                return checkInResponse;
            }
            //信用住、预订入住
            if (checkInType == CheckIntype.RESERVEVATION
                || checkInType == CheckIntype.PREAUTHOR)
            {
                // Reservation and pre-authorised check-ins reuse the reservation's order number as
                // the relation code, so tuReserve must not be null for these types. Every other
                // type gets a fresh DDGX serial number.
                relaCode = tuReserve.OrderNo;
            }
            else
            {
                relaCode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.DDGX);
            }
            // The return value of GetSameControl is not used.
            checkinSv.GetSameControl(checkinlist[0].TuGest, hotelCode);
            // This business log type depends only on checkInType and is passed to SaveCheckIn for
            // every room.
            string business = checkinSv.Getbusiness(checkInType);

            // The first entry and its order object are kept for the SMS and the first-room steps
            // that run after the transaction.
            TUCheckIn checkbase = checkinlist[0];
            TUOrder tuOrderbase = checkinlist[0].TuOrder;
            // The team, every room's check-in and the auto-charging jobs are saved in one
            // transaction, so a failure for any room leaves none of them saved.
            using (TransactionScope scope = new TransactionScope())
            {
                //添加团队资料
                if (checkInType == CheckIntype.PREAUTHOR
                    || checkInType == CheckIntype.REGISTER)
                {
                    // These checks throw instead of returning a response. The exception leaves the
                    // using block without Complete, so the caller gets an exception and nothing is
                    // saved. tuTeam must not be null for these two types.
                    if (string.IsNullOrEmpty(tuTeam.TeamName))
                    {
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
                    tuTeam.MarketType = tuOrderbase.MarketType;
                    tuTeam.Channel = tuOrderbase.Channel;
                    tuTeam.Hotelcode = hotelCode;
                    // The team row is matched by relation code and hotel. For REGISTER the code
                    // was just generated, while for PREAUTHOR it is the reservation number, so a
                    // team already saved for that reservation is updated rather than inserted.
                    List<TUTeam> teamlist = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam()
                    {
                        RelaCode = relaCode,
                        Hotelcode = hotelCode
                    });
                    bool teamIsSuccess = false;
                    if (teamlist.Count() > 0)
                    {
                        teamIsSuccess = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.UpdateUTeam(tuTeam);
                    }
                    else
                    {
                        teamIsSuccess = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SaveUTeam(tuTeam);
                    }

                    if (!teamIsSuccess)
                    {
                        checkInResponse.IsSuccess = false;
                        checkInResponse.Result = "保存团队数据失败！";
                        return checkInResponse;
                    }
                }
                //操作入住办理入住信息
                foreach (TUCheckIn item in checkinlist)
                {
                    string opermess = string.Empty;
                    // A Sex of 0 is replaced by 2 before the guest record is written.
                    if (item.TuGest.Sex == 0)
                    {
                        item.TuGest.Sex = 2;
                    }

                    // The guest is written before the order, because the order later copies the
                    // name, certificate number, certificate type and archive number from this
                    // guest object.
                    opermess = checkinSv.OperationGuest(item.TuGest);
                    if (!opermess.Equals(Constants.SUCCESS))
                    {
                        checkInResponse.IsSuccess = false;
                        checkInResponse.Result = "操作客人档案出错:" + opermess;
                        return checkInResponse;
                    }
                    item.TuOrder.Hotelcode = hotelCode;
                    //判断房态
                    string roomMessage = checkinSv.GetRoomStates(item);
                    if (!string.IsNullOrEmpty(roomMessage))
                    {
                        checkInResponse.IsSuccess = false;
                        checkInResponse.Result = roomMessage;
                        return checkInResponse;
                    }
                    string message = string.Empty;
                    //操作房态,productivepricing
                    if (string.IsNullOrEmpty(item.TrRoom.RoomCode))
                    {
                        checkInResponse.IsSuccess = false;
                        checkInResponse.Result = item.TrRoom.RoomNo + "!房间代码不能为空";
                        return checkInResponse;
                    }
                    string updateResult = string.Empty;
                    // SetRoomSates reports the new room state code through updateResult. That code
                    // is stored on TrRoom before OperationPrecess reads the item.
                    message = checkinSv.SetRoomSates(item, out updateResult);

                    if (message.Equals(Constants.SUCCESS))
                    {
                        item.TrRoom.RoomStateCode = updateResult;
                        //操作历史表
                        string processMessage = checkinSv.OperationPrecess(item, hotelname);
                        if (!Constants.SUCCESS.Equals(processMessage))
                        {
                            checkInResponse.IsSuccess = false;
                            checkInResponse.Result = "客控数据操作失败:" + processMessage;
                            return checkInResponse;
                        }
                        if (checkInType == CheckIntype.RESERVEVATION
                            || CheckIntype.PREAUTHOR == checkInType)
                        {
                            //进行第三方系统的订单状态的更新操作
                            if (!string.IsNullOrEmpty(_qlycode) && tuReserve != null && !string.IsNullOrEmpty(tuReserve.OrderSource) && !string.IsNullOrEmpty(tuReserve.OrderType))
                            {
                                //信用住订单则入住时定单变更状态
                                THXmlUpdown model = new THXmlUpdown()
                                {
                                    Hotelcode = hotelCode,
                                    QlyHotelcode = _qlycode
                                };
                                if ("6".Equals(tuReserve.OrderSource) && "6".Equals(tuReserve.OrderType))
                                {
                                    SaveHXmlUpdown(model, MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.酒店线上信用住订单成功, "3", string.Empty, tuReserve.OrderNo, tuReserve.ThirdOrderNo, string.Empty);
                                }
                            }

                            //预定入住
                            tuReserve.Hotelcode = hotelCode;
                            // The deposit transfer runs before the pre-authorisation conversion,
                            // and each must return Constants.SUCCESS before the room continues.
                            string rserveVationDespoit = checkinSv.ReserveVationToDespoint(checkInType, tuReserve, item, systemShift, inCreater);
                            if (!rserveVationDespoit.Equals(Constants.SUCCESS))
                            {
                                checkInResponse.IsSuccess = false;
                                checkInResponse.Result = rserveVationDespoit;
                                return checkInResponse;
                            }
                            //预授权转为预付消费
                            string premessage = checkinSv.preauthorTovoucher(checkInType, tuReserve, item, systemShift, inCreater);
                            if (!premessage.Equals(Constants.SUCCESS))
                            {
                                checkInResponse.IsSuccess = false;
                                checkInResponse.Result = premessage;
                                return checkInResponse;
                            }

                            //入住时间变更
                            item.TuOrder.CheckInTime = DateTime.Now;
                        }
                        else
                        {
                            item.TuOrder.CheckInTime = DateTime.Now;
                            item.TuOrder.OrderNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.UDDH);
                        }
                        //设置返回入住时间
                        checkInResponse.CheckinTime = item.TuOrder.CheckInTime;
                        // This catches a reservation order that arrived without an order number. A
                        // walk-in always has the serial number assigned just above.
                        if (string.IsNullOrEmpty(item.TuOrder.OrderNo))
                        {
                            checkInResponse.IsSuccess = false;
                            checkInResponse.Result = Constants.GETRESERVEERROR;
                            return checkInResponse;
                        }
                        //操作正常订单
                        item.TuOrder.Hotelcode = hotelCode;
                        item.TuOrder.RoomCode = item.TrRoom.RoomCode;
                        item.TuOrder.Name = item.TuGest.Name;
                        item.TuOrder.CredNo = item.TuGest.CertNo;
                        item.TuOrder.RoomCode = item.TrRoom.RoomCode;
                        item.TuOrder.ArchivesNo = item.TuGest.ArchivesNo;
                        item.TuOrder.RoomNo = item.TrRoom.RoomNo;
                        item.TuOrder.RoomTypeCode = item.TrRoom.RoomTypeCode;
                        item.TuOrder.InClassNo = systemShift;
                        item.TuOrder.InCreater = inCreater;
                        item.TuOrder.CredTypeCode = item.TuGest.CertType;       //证件类型保持与入住客人基本信息档案一致
                        // The reservation and the third-party hotel code are passed through, so
                        // OperationOrder can link the order to the reservation.
                        string ordermessage = checkinSv.OperationOrder(item.TuOrder, tuReserve, _qlycode);
                        //设置返回入住时间
                        checkInResponse.CheckinTime = item.TuOrder.CheckInTime;
                        if (!Constants.SUCCESS.Equals(ordermessage))
                        {
                            checkInResponse.IsSuccess = false;
                            checkInResponse.Result = ordermessage;
                            return checkInResponse;
                        }

                        //操作订单关系
                        TUOrderRela orderRela = new TUOrderRela();
                        orderRela.Hotelcode = hotelCode;
                        orderRela.RelaCode = relaCode;

                        string relaMessage = checkinSv.OperatioinRelaorder(orderRela, checkInType, _qlycode, item.TuOrder, checkinlist);
                        if (!Constants.SUCCESS.Equals(relaMessage))
                        {
                            checkInResponse.IsSuccess = false;
                            checkInResponse.Result = "操作订单关系失败" + relaMessage;
                            return checkInResponse;
                        }

                        //日志变更
                        bool isAdd = SaveCheckIn(item.TuOrder, item, business, string.Empty, thuse);
                        if (!isAdd)
                        {
                            checkInResponse.IsSuccess = false;
                            checkInResponse.Result = "插入营业日志失败";
                            return checkInResponse;
                        }
                        //活动日志变更
                        if (item.TuOrder.IsHandPrice == 2 && item.TuOrder.ActivityCode != null)
                        {
                            string roomBusiness = Logtype.GetBusinesstype("房价活动日志", "入住");
                            bool eventAdd = SaveEventRoomLog(item.TuOrder, item, roomBusiness, string.Empty, thuse);
                            if (!eventAdd)
                            {
                                checkInResponse.IsSuccess = false;
                                checkInResponse.Result = "插入房价活动日志失败";
                                return checkInResponse;
                            }
                        }
                        //更改预定房间台账数据
                        if (CheckIntype.RESERVEVATION.Equals(checkInType)
                            || CheckIntype.PREAUTHOR.Equals(checkInType))
                        {
                            //多间房，必须保证不同的房间都能更新台账上的间夜数量
                            string operater = checkinSv.UpdateReserveRoom(item, reserveRoomList, _qlycode);
                            if (!Constants.SUCCESS.Equals(operater))
                            {
                                checkInResponse.IsSuccess = false;
                                checkInResponse.Result = operater;
                                return checkInResponse;
                            }
                        }

                        //保存同来宾客
                        if (item.Tutogethers != null
                            && item.Tutogethers.Count > 0
                            && item.Tutogethers[0] != null)
                        {
                            foreach (var together in item.Tutogethers)
                            {
                                if (together == null)
                                {
                                    break;
                                }
                                // Each companion is first written as a guest and then linked to
                                // this room's order by OperationTogetherByOrder.
                                string togetherMessage = checkinSv.OperationGuest(together);
                                if (!Constants.SUCCESS.Equals(togetherMessage))
                                {
                                    checkInResponse.IsSuccess = false;
                                    checkInResponse.Result = "操作同来宾客时出错:" + togetherMessage;
                                    return checkInResponse;
                                }

                                string togerhorMessage = checkinSv.OperationTogetherByOrder(item, together);
                                if (!Constants.SUCCESS.Equals(togerhorMessage))
                                {
                                    checkInResponse.IsSuccess = false;
                                    checkInResponse.Result = "操作同来宾客时出错:" + togerhorMessage;
                                    return checkInResponse;
                                }
                            }
                        }
                    }
                    else
                    {
                        // SetRoomSates did not return Constants.SUCCESS, so the room number is put
                        // into the message.
                        checkInResponse.IsSuccess = false;
                        checkInResponse.Result = item.TrRoom.RoomNo + "!房态更新失败";
                        return checkInResponse;
                    }
                    //作早订单操作
                    checkinSv.OperaBreakfast(item, tuOrderbase, inCreater, systemShift, null);
                    // The order is collected only after all earlier steps for this room have
                    // passed.
                    olist.Add(item.TuOrder.OrderNo);
                    sendorder.Add(item.TuOrder);
                }

                //自动计费
                try
                {
                    // The service is resolved by name from the Spring context. Jobs are added only
                    // after every room has succeeded, and still inside the transaction.
                    IAutoChargingService autoCharging = SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");
                    foreach (var item in checkinlist)
                    {
                        autoCharging.CheckInAddJob(item.TuOrder.OrderNo, item.TuOrder.Hotelcode);
                    }
                }
                catch (Exception e)
                {
                    // The response is filled in and then the exception is rethrown. Because the
                    // exception leaves the using block before Complete, the caller sees the
                    // exception rather than this response.
                    checkInResponse.IsSuccess = false;
                    checkInResponse.Result = "插入自动计费任务异常:" + e.Message;
                    //因自动计费原因，无法办理入住，则退出事务
                    throw new Exception(checkInResponse.Result);
                }
                // Complete is reached only when every room and every job succeeded. The commit
                // takes effect when the scope is disposed at the end of the using block.
                scope.Complete();
            }

            // tuOrderbase is the first entry's order object, and it is the order the SMS queue
            // receives.
            tuOrderbase.RoomCode = checkbase.TrRoom.RoomCode;

            //入住成功，发送入住成功的短信
            ICreateQueueServcie service = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
            // Everything from here runs after the commit, so no later failure can undo the
            // check-in.
            service.CreateGuestCheckInQueue(tuOrderbase, checkbase.TuGest);
            if (CheckIntype.REGISTER.Equals(checkInType)
                || CheckIntype.PREAUTHOR.Equals(checkInType))
            {
                //更新团队订单关系
                string teamOperatiom = checkinSv.OperationRelaMain(new TUOrderRela() { Hotelcode = hotelCode, RelaCode = relaCode }, _qlycode);
                if (!Constants.SUCCESS.Equals(teamOperatiom))
                {
                    checkInResponse.IsSuccess = false;
                    checkInResponse.Result = teamOperatiom;
                    return checkInResponse;
                }
            }

            // HouseTx is read once, and that one value decides the TV push for every room.
            var tvEnabled = SpringContextHolder<ISysConstantService>.GetObject("HotelService").HouseTx();

            // Rooms whose order Remark equals "ZHIZHUJI" are left out of the room list added to
            // the session.
            SessionEx.AddRoomListToSeeion(checkinlist.Where(cc => !"ZHIZHUJI".Equals(cc.TuOrder.Remark)).Select(cc => cc.TrRoom.RoomCode).ToList());

            // These steps run for each room, in the order the rooms were given.
            foreach (var roomItem in checkinlist)
            {
                if (tvEnabled)
                {
                    // One notification per room is sent to the terminal-device module, with the
                    // fixed creator as sender.
                    ChannelManager.Instance.PushNotificationMsg($"{roomItem.TrRoom.RoomNo}号房间已入住",
                                                     MsgType.入住,
                                                     new List<Module> { Module.终端设备 },
                                                     inCreater,
                                                     hotelCode,
                                                     "无动作");
                }

                //启动线程处理物联入住接口
                if (!string.IsNullOrWhiteSpace(roomItem.TuGest.Mobile) && !string.IsNullOrWhiteSpace(roomItem.TrRoom.RoomNo) && !string.IsNullOrWhiteSpace(_qlycode))
                {
                    // The lock call runs only when the guest mobile, the room number and the
                    // third-party hotel code are all present, and the stored room's LockParametert
                    // equals "wulian".
                    bool isValid = true;
                    //仅物联酒店执行
                    var room = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness
                        .SearchRRoom(new TRRoom() { RoomCode = roomItem.TrRoom.RoomCode, HotelCode = hotelCode })
                        .FirstOrDefault();
                    if (room != null)
                    {
                        isValid = "wulian".Equals(room.LockParametert);
                        if (isValid)
                        {
                            // Each room gets its own background thread, which is not awaited. A
                            // result code other than "0" is logged with the posted data.
                            // Exceptions are caught and logged inside the thread, including the
                            // one thrown when CheckInTime or DueCheckOutTime has no value.
                            // roomItem is a per-iteration foreach variable, so each thread sees
                            // its own room.
                            ThreadStart threadStart = () =>
                            {
                                try
                                {
                                    MelrevioServiceClient wsClient = new MelrevioServiceClient();
                                    var resultCode = wsClient.reservationsRoom(roomItem.TuGest.Mobile, roomItem.TrRoom.RoomNo, _qlycode, roomItem.TuOrder.CheckInTime.Value.ToString("yyyy-MM-dd HH:mm:ss"), roomItem.TuOrder.DueCheckOutTime.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                                    if ("0" != resultCode)
                                    {
                                        log.Error(string.Format("物联入住失败：ResultCode:{0},PostData:{1},{2},{3},{4},{5}", resultCode, roomItem.TuGest.Mobile, roomItem.TrRoom.RoomNo, _qlycode, roomItem.TuOrder.CheckInTime.Value.ToString("yyyy-MM-dd HH:mm:ss"), roomItem.TuOrder.DueCheckOutTime.Value.ToString("yyyy-MM-dd HH:mm:ss")));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    log.Error("物联入住接口调用失败：", ex);
                                }
                                return;
                            };

                            Thread thread = new Thread(threadStart)
                            {
                                Name = "物联入住",
                            };
                            thread.Start();
                        }
                    }
                }

                //操作电视系统入住信息
                checkinSv.OperaTvSystemRoom(roomItem, tuTeam);
            }

            // Success is set here and is never cleared by the third-party or police steps that
            // follow.
            checkInResponse.IsSuccess = true;
            checkInResponse.RelaCode = relaCode;
            checkInResponse.OrderNoList = olist;
            checkInResponse.Result = "入住成功";

            // OptraterThird receives every order collected in sendorder, tuReserve as passed in
            // and the first guest. Its three result fields are copied onto the response.
            if (checkinlist.Count == 1
                && (CheckIntype.RESERVEVATION.Equals(checkInType)
                    || CheckIntype.PREAUTHOR.Equals(checkInType)))
            {
                var third = checkinSv.OptraterThird(sendorder, tuReserve, checkinlist[0].TuGest);
                checkInResponse.ThirdIsSuceess = third.ThirdIsSuceess;
                checkInResponse.ThridResult = third.ThridResult;
                checkInResponse.ThirdRemark = third.ThirdRemark;
            }
            else
            {
                var third11 = checkinSv.OptraterThird(sendorder, tuReserve, checkinlist[0].TuGest);
                checkInResponse.ThirdIsSuceess = third11.ThirdIsSuceess;
                checkInResponse.ThridResult = third11.ThridResult;
                checkInResponse.ThirdRemark = third11.ThirdRemark;
            }
            //单独写第三方日志
            string thirdlog = WriteThirdLog(tuReserve, thuse, checkinlist[0], checkInResponse);
            if (!Constants.SUCCESS.Equals(thirdlog))
            {
                checkInResponse.ThridResult = checkInResponse.ThridResult + thirdlog;
            }

            //操作公安上传
            checkinSv.OperaRegisterRoom(checkinlist[0], hotelname);
            //获取证件类型
            ApiPoliceTypeSave(checkinlist);
            return checkInResponse;
        }

        /// <summary>
        /// 抽取写日志方法
        /// 写信用住、OTA订单日志
        /// </summary>
        /// <param name="odersource">订单来源</param>
        /// <param name="thuse"></param>
        /// <param name="checkin"></param>
        /// <param name="check"></param>
        /// <returns></returns>
        private string WriteThirdLog(TUReserve odersource, THUser thuse, TUCheckIn checkin, CheckInResponse check)
        {
            // Any exception is turned into a message and never thrown, so callers only compare the
            // result with Constants.SUCCESS.
            try
            {
                // A null reservation is replaced with an empty one, so the OrderSource checks
                // below cannot throw.
                if (odersource == null)
                    odersource = new TUReserve();
                // A log is written only when the order type is "6" or the reservation source is
                // "4". If both match, the source "4" block runs second and its business code and
                // content replace those of the type "6" block.
                if (checkin.TuOrder.OrderType == "6" || odersource.OrderSource == "4")
                {
                    string business = string.Empty;
                    string operatingContent = string.Empty;
                    if (checkin.TuOrder.OrderType == "6")
                    {
                        business = "Y2-0";
                        if (check.ThirdIsSuceess)
                            operatingContent = "入住日志(信用住订单入住(接口调用)成功:" + "/房间号:" + checkin.TrRoom.RoomNo + "/入住时间：" + checkin.TuOrder.CheckInTime + ")";
                        else
                            operatingContent = "入住日志(信用住订单入住(接口调用)失败:" + "/房间号:" + checkin.TrRoom.RoomNo + "/入住时间：" + checkin.TuOrder.CheckInTime + ")";
                    }
                    if (odersource != null && odersource.OrderSource == "4")
                    {
                        business = "Y2-4";
                        if (check.ThirdIsSuceess)
                            operatingContent = "入住日志(OTA去哪儿入住:" + "/入住时间：" + System.DateTime.Now + "/房间号:" + checkin.TrRoom.RoomNo + "/金额：" + checkin.TuOrder.Price + ")";
                        else
                            operatingContent = "入住日志(OTA去哪儿入住:" + "/接口调用失败,失败原因:" + check.ThridResult + "/入住时间：" + System.DateTime.Now + "/房间号:" + checkin.TrRoom.RoomNo + "/金额：" + checkin.TuOrder.Price + ")";
                    }
                    // The business code and content built above are written through the same
                    // SaveCheckIn used for the normal check-in log.
                    bool isAdd = SaveCheckIn(checkin.TuOrder, checkin, business, operatingContent, thuse);
                    if (!isAdd)
                    {
                        return "插入第三方入住日志失败";
                    }
                }
                return Constants.SUCCESS;
            }
            catch (Exception e)
            {
                return "插入第三方入住日志失败:" + e.Message;
            }
        }

        /// <summary>
        /// 返回英文的入住渠道
        /// </summary>
        /// <param name="chanel">中文渠道</param>
        /// <returns></returns>
        private string GetChanelByChiness(string chanel)
        {
            // The three listed names map to "1", "2" and "3". Any other value, including null,
            // falls to the default "4".
            string strorg = string.Empty;
            switch (chanel)
            {
                case "会员":
                    strorg = "1";
                    break;
                case "单位":
                    strorg = "2";
                    break;
                case "中介":
                    strorg = "3";
                    break;
                default:
                    strorg = "4";
                    break;
            }
            return strorg;
        }
        #endregion

        #region 信用住
        /// <summary>
        /// 办理入住，远程输房卡调用之后，通知调用此方法创建信用住订单
        /// </summary>
        /// <param name="order">订单对象</param>
        /// <param name="client">客人信息</param>
        public Top.Api.Response.XhotelOrderAlipayfaceCreateResponse CreateOrder(TUOrder order, TUGuest client)
        {
            // First() throws when no hotel matches, and it sits outside the try block, so that
            // exception reaches the caller.
            THHotel thhotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = order.Hotelcode }).First();
            string _qlycode = thhotel.QlyHotelCode;
            AliAPI aliapi = new AliAPI(_qlycode);
            Top.Api.Response.XhotelOrderAlipayfaceCreateResponse rep = null;
            string eqcode = null;
            try
            {
                // The hotel is searched again inside the try block. If there is no QlyHotelCode,
                // no request is sent and null is returned.
                List<THHotel> hotlist = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()
                {
                    HotelCode = order.Hotelcode
                });
                if (hotlist.Count > 0)
                {
                    eqcode = hotlist.First().QlyHotelCode;
                }
                if (!string.IsNullOrWhiteSpace(eqcode))
                {
                    //创建订单
                    Top.Api.Request.XhotelOrderAlipayfaceCreateRequest req = new Top.Api.Request.XhotelOrderAlipayfaceCreateRequest();
                    // The fee is converted to the smallest unit and truncated by the cast. For
                    // example, Price 198.5 and Days 2 give 198.5*2*100 = 39700. If Price or Days
                    // is null, .Value throws, the catch logs the error and null is returned.
                    req.TotalFee = (long)(order.Price * order.Days * 100).Value;
                    req.CheckIn = order.CheckInTime;
                    req.CheckOut = order.DueCheckOutTime;
                    req.HotelCode = eqcode;
                    // The outer order id joins the hotel code and the order number. For example,
                    // "Q1" and "U100" give "Q1U100".
                    req.OutOrderId = eqcode + order.OrderNo;
                    // The request always covers one room and one guest, who is marked as the main
                    // guest.
                    req.RoomQuantity = 1;
                    req.RoomtypeName = order.RoomTypeCode;
                    Top.Api.Request.XhotelOrderAlipayfaceCreateRequest.GuestDomain bean = new Top.Api.Request.XhotelOrderAlipayfaceCreateRequest.GuestDomain();
                    bean.IsMain = true;
                    bean.IdType = 0;
                    bean.IdNumber = client.CertNo;
                    bean.Name = client.Name;
                    bean.Phone = client.Mobile;
                    bean.EncryptType = 0;
                    List<Top.Api.Request.XhotelOrderAlipayfaceCreateRequest.GuestDomain> list = new List<Top.Api.Request.XhotelOrderAlipayfaceCreateRequest.GuestDomain>();
                    list.Add(bean);
                    req.Guests_ = list;

                    // The response is logged at error level whether or not it reports an error.
                    // Its error fields are not inspected here.
                    rep = aliapi.CreateOnlineOrder(req);
                    if (rep != null)
                    {
                        log.Error("------" + eqcode + "|" + rep.IsError.ToString() + "|" + rep.ErrCode + "|" + rep.ErrMsg + "------");
                    }
                    else
                    {
                        log.Error("------" + eqcode + "|创建信用住订单时，XhotelOrderAlipayfaceCreateRequest为null------");
                    }
                }
            }
            catch (Exception e)
            {
                // Only the exception message is logged, and rep is still null at this point
                // whenever the exception came before the API call returned.
                log.Error(e.Message);
            }
            return rep;
        }
        #endregion
        #endregion
    }

}
