/*
 * Records a hotel check-in and checks the input for a batch of check-ins. SaveCheckInOp writes, in
 * order, the guest and companion records, the room state, any deposit or pre-authorization
 * transfer from a reservation, the reserved-room state, the order, the order relation and a
 * business log. Each step throws an exception on failure, so a later step runs only if every
 * earlier step succeeded. BatchVerifyData returns a failed response at the first rule that does
 * not hold. OperationGuestInfo inserts or updates the guest archive and photo. The two
 * SaveEventRoomLog methods build a price-activity log entry and report failure as false instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;


using MELREVIO.Server.Models.Response;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Ybjava;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Models.Audit;
using MELREVIO.Server.Models.Collection;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Service.Audit;
using MELREVIO.Server.Services.Common; 
using System.ServiceModel;
using MELREVIO.Server.Models.Ybjava.Request;
using MELREVIO.Server.Service.User.Interface;
using MELREVIO.Server.Service.Hotel.Interface;
using MELREVIO.Server.Service.Audit.Interface;
using MELREVIO.Server.Service.Collection.Interface;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewCommon;
using Quartz;
using Quartz.Impl;
using log4net;
using MELREVIO.Server.Models.Integral;
using MELREVIO.Server.Service.Integral.Interface;
using MELREVIO.Server.Service.Integral;
using MELREVIO.Server.Services.YbjavaWebservice;
using MsgPush.Contract;

namespace MELREVIO.Server.Service.User.Impl
{
    /// <summary>
    /// (UserService) 
    /// UserService 
    /// </summary>
    public partial class UserService: BaseService, IBreakFastService,ICheckInService,IUnitMediService,IUReserveService,IUReserveRoomService,IUOrderService,IUOrderRelaService,IUUserService,IURoomPriceService,IUMemberTypeService,IUPayMethodService,IUCheckInLogService,IUMemberService,IUGuestService,IUTeamService,IUMaleModelService,IUProjectRelaService,IUMalePayService,IUTogtherService,IUMedRakeBackService,IUHistoryOrderService,IUProtocolPriceService,ISetLinkService,IUBreakfastVoucherService,IUGuestsGoodsManagementService,IUClockService,IUParkingManagementService,IUNoteBookService
    {

        #region  [ 入住 数据操作 ]

        /// <summary>
        /// 操作入住信息
        /// </summary>
        /// <param name="checkIn"></param>
        /// <param name="tuReserve"></param>
        /// <param name="reserveRoomList"></param>
        public void SaveCheckInOp(TUTeam team, TUCheckIn checkIn, TUReserve tuReserve, List<TUReserveRoom> reserveRoomList, TUOrderRela orderRela, Checkin checkInOperate, CheckIntype type, TUCheckInLog tuCheckInLog, string classNo, string creater, string qlyCode)
        {
            // bo and result are reused by each step below. A step that does not run leaves result
            // holding the last success value.
            bool bo;
            string result = string.Empty;
            //操作入住人信息
            result = OperationGuestInfo(checkIn.TuGest);
            if (!result.Equals(Constants.SUCCESS))
            {
                throw new Exception(Constants.INSERTGUESTF);
            }

            // 操作同来宾客信息
            if (checkIn.Tutogethers != null && checkIn.Tutogethers.Count > 0 && checkIn.Tutogethers[0] != null)
            {
                // The loop runs only when the first companion is non-null. It stops at the first
                // null entry, so companions listed after a null are skipped.
                foreach (TUGuest tuGuest in checkIn.Tutogethers)
                {
                    if (tuGuest == null)
                    {
                        break;
                    }
                    // Each companion gets its own guest archive before being linked to the
                    // check-in through OperationTogetherByOrder.
                    result = OperationGuestInfo(tuGuest);
                    if (!result.Equals(Constants.SUCCESS))
                    {
                        throw new Exception(Constants.INSERTGUESTF);
                    }
                    //操作同来宾客
                    result = checkInOperate.OperationTogetherByOrder(checkIn, tuGuest);
                    if (!Constants.SUCCESS.Equals(result))
                    {
                        throw new Exception("操作同来宾客时出错:" + result);
                    }
                }
            }
            // 更新房态
            TRRoom roomInfo = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { RoomCode = checkIn.TrRoom.RoomCode, HotelCode = checkIn.TuOrder.Hotelcode }).FirstOrDefault();

            var roomService = SpringContextHolder<IRRoomService>.GetObject("RoomService");
            // Only two source states change the room: VC becomes OC through MakeCleanRoom, and VD
            // becomes OD through UpdateRRoom_code. The room is looked up by room code and the
            // order's hotel code, and the first match is used.
            if (roomInfo.RoomStateCode == Constants.VC)
            {
                // The state is set on the looked-up record before MakeCleanRoom gets it, and also
                // on checkIn.TrRoom so the caller's copy matches.
                roomInfo.RoomStateCode = Constants.OC;
                checkIn.TrRoom.RoomStateCode = Constants.OC;
                result = roomService.MakeCleanRoom(roomInfo, "System");
            }
            else if (roomInfo.RoomStateCode == Constants.VD)
            {
                checkIn.TrRoom.RoomStateCode = Constants.OD;
                result = roomService.UpdateRRoom_code(new TRRoom
                {
                    RoomCode = checkIn.TrRoom.RoomCode,
                    RoomStateCode = Constants.OD,
                    HotelCode = checkIn.TuOrder.Hotelcode
                });
            }
            // If the room was in neither VC nor VD, no update runs and result still holds the
            // success value from the guest steps, so this check passes.
            if (!result.Equals(Constants.SUCCESS))
            {
                throw new Exception(checkIn.TrRoom.RoomNo + "!房态更新失败");
            }

            // The steps in this block run only for a check-in that comes from a reservation.
            if (tuReserve != null)
            {
                //定金转入住账户
                var bt = new THAccounts() { HotelCode = checkIn.TuOrder.Hotelcode, No = tuReserve.OrderNo, BusinessTypeLike = "YW-JS-DJ" };
                // Two lookups by reservation order number decide whether a deposit exists: one by
                // business-type prefix in the order's hotel, and one by exact type and detail in
                // the reservation's hotel.
                IList<THAccounts> list = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(bt);
                var bt1 = new THAccounts() { HotelCode = tuReserve.Hotelcode, No = tuReserve.OrderNo, BusinessType = "YW-JS-SK-HYK", BusinessDetail = "金天鹅微信直连预订金" };
                IList<THAccounts> list1 = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(bt1);
                // The transfer runs if either lookup returned rows.
                if (list.Count > 0 || list1.Count > 0)
                {
                    result = checkInOperate.ReserveVationToDespoint(type, tuReserve, checkIn, classNo, creater);
                    if (!result.Equals(Constants.SUCCESS))
                    {
                        throw new Exception(result);
                    }
                }
                var bt3 = new THAccounts() { HotelCode = checkIn.TuOrder.Hotelcode, No = tuReserve.OrderNo, BusinessTypeLike = "YW-JS-YJ-YSQ" };
                // Rows of the pre-authorization business type on the reservation trigger
                // preauthorTovoucher.
                var list3 = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(bt3);
                if (list3.Count > 0)
                {
                    result = checkInOperate.preauthorTovoucher(type, tuReserve, checkIn, classNo, creater);
                }
                // When list3 is empty, result still holds the value from the room or deposit step,
                // so this check covers both paths.
                if (!result.Equals(Constants.SUCCESS))
                {
                    throw new Exception(result);
                }
                // Only the first reserved-room row for this order's number is updated, and its
                // State is set to "2". With no matching row, nothing is updated.
                List<TUReserveRoom> reserveRoomInfoList = reserveRoomList.Where(x => x.OrderNo == checkIn.TuOrder.OrderNo).ToList();
                if (reserveRoomInfoList.Any())
                {
                    bo = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(new TUReserveRoom() { RoomCode = reserveRoomInfoList[0].RoomCode, OrderNo = reserveRoomInfoList[0].OrderNo, Hotelcode = reserveRoomInfoList[0].Hotelcode, State = "2" }, qlyCode, reserveRoomInfoList[0].Hotelcode);
                    if (!bo)
                    {
                        throw new Exception("更新预订排房信息失败:" + Constants.UPDATERESERVEERROR);
                    }
                }
                //预订单来源与订单类型相应的保存报文上传的方式
                if (!string.IsNullOrEmpty(qlyCode) && !string.IsNullOrEmpty(tuReserve.OrderSource) && !string.IsNullOrEmpty(tuReserve.OrderType))
                {
                    THXmlUpdown xmlUpdown = new THXmlUpdown() { Hotelcode = tuReserve.Hotelcode, QlyHotelcode = qlyCode };
                    // OrderSource "6" together with OrderType "6" is the only combination handled
                    // here. Any other combination writes no upload record.
                    if (tuReserve.OrderSource.Equals("6") && tuReserve.OrderType.Equals("6"))
                    { //携程EB单
                        SaveHXmlUpdown(xmlUpdown, Models.Hotel.Bussinesstype.BusinessType.CTripEB, "3", string.Empty, tuReserve.OrderNo, tuReserve.ThirdOrderNo, string.Empty);
                    }
                }
            }
            // ArchivesNo was set by OperationGuestInfo above, so it must run before this line.
            checkIn.TuOrder.ArchivesNo = checkIn.TuGest.ArchivesNo;
            bo = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SaveUOrder(checkIn.TuOrder, qlyCode, checkIn.TuOrder.Hotelcode);
            if (!bo)
            {
                throw new Exception("操作订单失败");
            }

            // Only for a reservation check-in with companions: the group mark is checked across
            // every relation sharing this RelaCode.
            if (type == CheckIntype.ReserveTogetherCheckIn)
            {
                List<TUOrderRela> orderRelasList = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { Hotelcode = orderRela.Hotelcode, RelaCode = orderRela.RelaCode });
                if (orderRelasList.Count > 0)
                {
                    // Only the first relation's mark decides the branch. Example: marks [null,
                    // "1", null] pass the check, and both null rows are updated to "1". Marks
                    // ["0", null] pass nothing, and nothing is marked.
                    if (orderRelasList.First().GroupMark == null || orderRelasList.First().GroupMark == "1")
                    {
                        orderRela.GroupMark = "1";  //标记为已入住
                        foreach (TUOrderRela oderrelaNoMark in orderRelasList)
                        {
                            // Rows that already carry a mark are left as they are.
                            if (oderrelaNoMark.GroupMark == null)
                            {
                                bo = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela(new TUOrderRela() { Id = oderrelaNoMark.Id, GroupMark = "1" }, qlyCode, orderRela.Hotelcode);
                                if (!bo)
                                {
                                    throw new Exception("更新订单关系表失败");
                                }
                            }
                        }
                    }
                }
            }

            // The relation is saved after the group-mark step so that a GroupMark set above is
            // included in the saved row.
            bo = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SaveUOrderRela(orderRela, qlyCode, orderRela.Hotelcode);
            if (!bo)
            {
                throw new Exception("操作订单关系失败");
            }
            //插入营业日志
            bo = BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(tuCheckInLog);
            if (!bo)
            {
                throw new Exception("插入营业日志失败");
            }
        }

        /// <summary>
        /// 批量数据校验
        /// </summary>
        /// <param name="checkinlist"></param>
        /// <returns></returns>
        private CheckInResponse BatchVerifyData(List<TUCheckIn> checkinlist, string hotelCode)
        {
            // The response starts as successful and becomes failed at the first rule that is
            // broken. Result then carries the message for that rule.
            CheckInResponse response = new CheckInResponse();
            Checkin checkInOperate = new Checkin(BusinessDataAccessFacade);
            string result = string.Empty;

            response.IsSuccess = true;

            //入住人信息验证
            result = checkInOperate.GetEffective(checkinlist[0].TuGest);
            if (!Constants.SUCCESS.Equals(result))
            {
                response.IsSuccess = false;
                response.Result = result;
                return response;
            }

            //身份信息验证
            result = checkInOperate.GetSameControl2(checkinlist[0].TuGest, hotelCode);
            if (!Constants.SUCCESS.Equals(result))
            {
                response.IsSuccess = false;
                response.Result = result;
                return response;
            }

            // The per-item rules run in order: name, certificate number, room code, room state,
            // existing order, blacklist, and then companions.
            foreach (TUCheckIn checkin in checkinlist)
            {
                // 非空验证: 姓名
                if (string.IsNullOrWhiteSpace(checkin.TuGest.Name))
                {
                    response.IsSuccess = false;
                    response.Result = Constants.GUESTNAMENOTNULL;
                    return response;
                }
                // 非空验证: 有效证件号
                if (string.IsNullOrWhiteSpace(checkin.TuGest.CertNo))
                {
                    response.IsSuccess = false;
                    response.Result = Constants.GUESTCERTIDNOTNULL;
                    return response;
                }
                // 数据有效性验证---- 房间非空判断
                if (string.IsNullOrEmpty(checkin.TrRoom.RoomCode))
                {
                    response.IsSuccess = false;
                    response.Result = checkin.TrRoom.RoomNo + "!房间代码不能为空";
                    return response;
                }
                //数据有效性验证----房态验证
                result = checkInOperate.GetRoomStates2(checkin, hotelCode);
                if (!Constants.SUCCESS.Equals(result))
                {
                    response.IsSuccess = false;
                    response.Result = result;
                    return response;
                }
                //数据有效性验证----房间已入住状态验证
                List<TUOrder> orderList = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { RoomCode = checkin.TrRoom.RoomCode, Hotelcode = hotelCode });
                if (orderList.Count > 0)
                {
                    response.IsSuccess = false;
                    response.Result = checkin.TrRoom.RoomNo + "已入住";
                    return response;
                }
                //验证是否是黑名单
                List<TUGuest> GuestList = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { Name = checkin.TuGest.Name, CertNo = checkin.TuGest.CertNo });
                if (GuestList.Any() && GuestList[0].Black == 1)
                {
                    response.IsSuccess = false;
                    response.Result = "黑名单不允许入住";
                    return response;
                }

                //同来人信息验证
                if (checkin.Tutogethers != null && checkin.Tutogethers.Count > 0 && checkin.Tutogethers[0] != null)
                {

                    // As in SaveCheckInOp, companion checks stop at the first null entry.
                    foreach (TUGuest together in checkin.Tutogethers)
                    {
                        if (together == null)
                        {
                            break;
                        }
                        // 非空验证: 姓名
                        if (string.IsNullOrWhiteSpace(together.Name))
                        {
                            response.IsSuccess = false;
                            response.Result = Constants.GUESTNAMENOTNULL;
                            return response;
                        }

                        // 非空验证: 有效证件号
                        if (string.IsNullOrWhiteSpace(together.CertNo))
                        {
                            response.IsSuccess = false;
                            response.Result = Constants.GUESTCERTIDNOTNULL;
                            return response;
                        }
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// 操作入住人信息及上传头像
        /// </summary>
        /// <param name="TuGest"></param>
        /// <returns></returns>
        private string OperationGuestInfo(TUGuest TuGest)
        {
            // Returns SUCCESS, or INSERTGUESTF when the insert or update reports false. Any
            // exception is rethrown with a prefix instead of being returned.
            string result = Constants.SUCCESS;
            bool bo = false;
            if (TuGest.Nation == null)
            {
                TuGest.Nation = "1";//默认为1=汉族
            }
            try
            {
                // An existing guest is matched by name and certificate number together. The first
                // match is treated as the same person.
                List<TUGuest> list = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest
                {
                    Name = TuGest.Name,
                    CertNo = TuGest.CertNo
                });

                //新入住人
                if (!list.Any())
                {
                    if (list.Count <= 0)
                    {
                        // A new guest gets a fresh archive number from the UGUEST serial sequence.
                        TuGest.ArchivesNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.UGUEST);
                        TuGest.CreateTime = DateTime.Now;
                        // With no logged-in user, the creator is recorded as the self-service
                        // label.
                        TuGest.Creater = MELREVIO.Server.Service.Common.User.GetUser() == null ? "自助机入住" : MELREVIO.Server.Service.Common.User.GetUser().Name;
                        long id = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SaveUGuest(TuGest);
                        IHotelService hotelservice = SpringContextHolder<IHotelService>.GetObject("HotelService");
                        bo = hotelservice.SaveBlobFile("t_u_guest", id, "宾客相片", TuGest.Photo);
                        //返回值
                        bo = Utils.longtobool(id);
                    }
                }
                else
                {
                    //重复入住人
                    TuGest.ArchivesNo = list[0].ArchivesNo;
                    // The existing archive number, id and creation time are carried over so that
                    // the update keeps the guest's identity. The other fields come from the
                    // incoming record.
                    TuGest.Id = list[0].Id;
                    TuGest.CreateTime = list[0].CreateTime;
                    bo = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.UpdateUGuest(TuGest);
                    //宾客ID
                    long customerid = long.Parse(list.First().Id.ToString());
                    //查询头像表
                    int phtotoCount = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SearchHObjBlob(new THObjBlob { ObjectId = customerid, TableName = "t_u_guest" }).Count();
                    // A photo is stored only when no blob row exists for this guest. An existing
                    // photo is not replaced.
                    if (phtotoCount <= 0)
                    {
                        IHotelService hotelservice = SpringContextHolder<IHotelService>.GetObject("HotelService");
                        bo = hotelservice.SaveBlobFile("t_u_guest", customerid, "宾客相片", TuGest.Photo);
                        //返回值
                        bo = Utils.longtobool(customerid);
                    }
                }
                // When a photo already exists, bo is still the result of UpdateUGuest.
                if (!bo)
                {
                    result = Constants.INSERTGUESTF;
                }
            }
            catch (Exception e)
            {
                // Any failure is rethrown with the "操作客史失败:" prefix, so SaveCheckInOp stops at
                // that point.
                throw new Exception("操作客史失败:" + e.Message);
            }
            return result;
        }


        #endregion



        #region 劳驾通接口
        /// <summary>
        ///  日志
        /// </summary>
        /// <param name="tuorder"></param>
        /// <returns></returns>
        public bool SaveEventRoomLog(TUOrder tuorder, TUCheckIn tucheckin, string businesstype, string businessdatail, THUser user)
        {
            // Every failure, including a missing event or room type, is caught and reported as
            // false.
            try
            {
                TUCheckInLog log = new TUCheckInLog();
                log.OrderNo = tuorder.OrderNo;
                log.Price = tuorder.Price;
                log.CreateTime = DateTime.Now;
                log.Name = tucheckin.TuGest.Name;
                log.RoomNo = tucheckin.TrRoom.RoomNo;
                // The hotel code comes from the logged-in user when there is one, and otherwise
                // from the order.
                if (Common.User.GetUser() != null)
                {
                    log.HotelCode = Common.User.GetUser().HotelCode;
                }
                else
                {
                    log.HotelCode = tuorder.Hotelcode;
                }
                if (user != null)
                {
                    log.Ip = user.Ip;
                    log.Creater = user.Name;
                }

                log.BusinessType = businesstype;
                // The first two characters of businesstype become the top-level type. A value
                // shorter than two characters throws and yields false.
                log.Bigbusinesstype = businesstype.Substring(0, 2);
                // An empty detail makes the method build one from the order's activity. A
                // non-empty detail is stored as given.
                if (string.IsNullOrEmpty(businessdatail))
                {
                    THEventMain eventmain = BusinessDataAccessFacade.BusinessFacade.HEventMainBusiness.SelectTHEventMainByEventRoom(new THEventMain { EventCode = tuorder.ActivityCode }).FirstOrDefault();
                    // The pattern comes from the first price row of the activity whose room type
                    // matches the order. A missing row or a missing EventPattern throws and yields
                    // false.
                    int activitypattern = eventmain.THEventRoomPrice.Where(x => x.RoomTypeCode == tuorder.RoomTypeCode).FirstOrDefault().EventPattern.Value;
                    string Activitypattern="";
                    // Patterns 1 to 4 map to labels. Any other value gives an empty label, and the
                    // log is still written.
                    switch (activitypattern)
                    {
                        case 1: Activitypattern = "一口价";
                            break;
                        case 2: Activitypattern = "折扣率";
                            break;
                        case 3: Activitypattern = "上浮固定值";
                            break;
                        case 4: Activitypattern = "下浮固定值";
                            break;
                        default: Activitypattern = "";
                            break;
                    }
                    // The room type title is looked up by code and hotel. First() throws if there
                    // is no match.
                    string roomtypename = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = tuorder.RoomTypeCode, HotelCode = tuorder.Hotelcode }).First().RoomTypeTitle;
                    // The detail string combines room number, price, room type, activity name and
                    // pattern label. For example, room 8201, price 288 and pattern 2 produce the
                    // "折扣率" label.
                    log.BusinessDetail = "房价活动日志（房间号:" + tucheckin.TrRoom.RoomNo + "/房价：" + tuorder.Price + "/房型:" + roomtypename + "/活动名称:" + eventmain.EventName + "/活动方式：" + Activitypattern + ")";
                }
                else
                {
                    log.BusinessDetail = businessdatail;
                }
                return BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(log);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Builds the same log entry as SaveEventRoomLog, but without a user. The IP and creator
        /// are fixed values, and the hotel code always comes from the order.
        /// </summary>
        public bool SaveEventRoomLog2(TUOrder tuorder, TUCheckIn tucheckin, string businesstype, string businessdatail)
        {
            try
            {
                TUCheckInLog log = new TUCheckInLog();
                log.OrderNo = tuorder.OrderNo;
                log.Price = tuorder.Price;
                log.CreateTime = DateTime.Now;
                log.Name = tucheckin.TuGest.Name;
                log.RoomNo = tucheckin.TrRoom.RoomNo;
                log.HotelCode = tuorder.Hotelcode;

                // The fixed loopback IP and "System" creator mark entries written without a
                // logged-in operator.
                log.Ip = "127.0.0.1";
                log.Creater = "System";
                log.BusinessType = businesstype;
                // The same rule applies as in SaveEventRoomLog: businesstype needs at least two
                // characters, or the call returns false.
                log.Bigbusinesstype = businesstype.Substring(0, 2);
                if (string.IsNullOrEmpty(businessdatail))
                {
                    THEventMain eventmain = BusinessDataAccessFacade.BusinessFacade.HEventMainBusiness.SelectTHEventMainByEventRoom(new THEventMain { EventCode = tuorder.ActivityCode }).FirstOrDefault();
                    // The pattern is read from the first price row for the order's room type. A
                    // missing row throws and yields false.
                    int activitypattern = eventmain.THEventRoomPrice.Where(x => x.RoomTypeCode == tuorder.RoomTypeCode).FirstOrDefault().EventPattern.Value;
                    string Activitypattern = "";
                    switch (activitypattern)
                    {
                        case 1: Activitypattern = "一口价";
                            break;
                        case 2: Activitypattern = "折扣率";
                            break;
                        case 3: Activitypattern = "上浮固定值";
                            break;
                        case 4: Activitypattern = "下浮固定值";
                            break;
                        default: Activitypattern = "";
                            break;
                    }
                    string roomtypename = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = tuorder.RoomTypeCode, HotelCode = tuorder.Hotelcode }).First().RoomTypeTitle;
                    log.BusinessDetail = "房价活动日志（房间号:" + tucheckin.TrRoom.RoomNo + "/房价：" + tuorder.Price + "/房型:" + roomtypename + "/活动名称:" + eventmain.EventName + "/活动方式：" + Activitypattern + ")";
                }
                else
                {
                    log.BusinessDetail = businessdatail;
                }
                // The result of the save is returned directly, so false means either a failed save
                // or an exception caught below.
                return BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(log);
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }//end UserService
}
