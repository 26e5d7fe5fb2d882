/*
 * Connects the hotel's local orders to outside partner systems: it cancels credit-stay orders
 * through the Top API, asks a service client about offline face registration, forwards Quhuhu lock
 * actions, pushes stay lists to the Quhuhu order interface, and submits order audits to ZhongHui.
 * Most methods take the hotel from Common.User.GetUser() and map its HotelCode to QlyHotelCode
 * through HHotelBusiness before calling out. QunarCheckIn and QunarChangeRoom build the same
 * QunarCheckOrderModel shape and both use GetOrderPrice to total account money. Results come back
 * as strings, either Constants.SUCCESS (or "Success") or a readable error message, and are not
 * thrown as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using Top.Api.Response;
using MELREVIO.Server.Models.AliXmlService;
using System.ServiceModel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.NewModel.ZhongHui;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService,
        IUReserveService, IUReserveRoomService, IUOrderService, IUOrderRelaService, IUUserService,
        IURoomPriceService, IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService,
        IUTeamService, IUMaleModelService, IUProjectRelaService, IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService
        , IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService
        , IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService, IUNoteBookService
    {
        /// <summary>
        /// 去呼呼取消预定单接口
        /// </summary>
        /// <param name="tid"></param>
        /// <returns></returns>
        public string CreditCheckInCancel(long tid)
        {
            // The hotel comes from the logged-in user, so this method needs a user session.
            // First() on the next line throws if no hotel row matches that code.
            string HotelCode = Common.User.GetUser().HotelCode;
            string QlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = HotelCode }).First().QlyHotelCode;
            // The Ali API client is built per call with the hotel's QlyHotelCode rather than the
            // local HotelCode.
            AliAPI api = new AliAPI(QlyHotelCode);
            string result = string.Empty;
            Top.Api.Request.XhotelOrderAlipayfaceUpdateRequest req = new Top.Api.Request.XhotelOrderAlipayfaceUpdateRequest();
            req.Tid = tid;
            // The update request carries only the partner order id (tid) and opt type 8.
            req.OptType = 8;
            // If the response is null, result stays string.Empty, which is neither
            // Constants.SUCCESS nor an error text, so callers must handle an empty return.
            XhotelOrderAlipayfaceUpdateResponse rsp = api.UpdateOnlineOrder(req);
            if (rsp != null)
            {
                if (rsp.IsError)
                {
                    // The same sub error code and message are both returned to the caller and
                    // written to the log.
                    result = "取消信用住订单失败：" + rsp.SubErrCode + "," + rsp.SubErrMsg;
                    log.Error("取消信用住订单失败:" + rsp.SubErrCode + "," + rsp.SubErrMsg);
                }
                else
                {
                    // The local orders are matched by ThirdOrderNo equal to tid in text form, for
                    // example tid 123 matches ThirdOrderNo "123".
                    List<TUOrder> list = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { ThirdOrderNo = tid.ToString() });
                    if (list.Count > 0)
                    {
                        // Only the first matched order's RoomCode is passed to SessionEx. When
                        // nothing matches, the cancel still counts as success.
                        Common.SessionEx.AddRoomListToSeeion(list.First().RoomCode);
                    }
                    result = Constants.SUCCESS;
                }
            }
            return result;
        }

        /// <summary>
        /// 支付宝刷脸离线离线住房
        /// </summary>
        /// <param name="qlyHotelCode">管理系统酒店代码</param>
        /// <returns></returns>
        public string CheckAliOfflineRegistration(string qlyHotelCode)
        {
            // "0" is the fallback value returned whenever creating the client, calling AliOffLine
            // or closing the client throws.
            string result = "0";
            try
            {
                AliServiceClient client = new AliServiceClient();
                result = client.AliOffLine(qlyHotelCode);
                // The client is closed only on the success path, before the result is returned.
                client.Close();
                return result;
            }
            catch (Exception)
            {
                return result;
            }
        }
        /// <summary>
        /// 去呼呼入住
        /// </summary>
        /// <returns></returns>
        public string QuhuhuCheckIn(string hotelId, string roomId, string orderNo, string telNo)
        {
            // Defaults to success, so a room whose lock is not a Quhuhu lock needs no external
            // call and still reports success.
            string result = Constants.SUCCESS;
            MELREVIO.Server.Common.QuhuhuCalling quanQu = new MELREVIO.Server.Common.QuhuhuCalling();
            // The room is looked up by RoomNo alone with no hotel filter, and only the first match
            // decides the lock type.
            var temp = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { RoomNo = roomId });
            if (temp.Count > 0 && temp.First().InterfaceCode == "LockQuhuhu")//判断锁的类型
            {
                // The caller gets the Quhuhu caller's string unchanged, whether it is a success or
                // an error.
                result = quanQu.QuhuhuCheckIn(hotelId, roomId, orderNo, telNo);
            }
            return result;
        }

        /// <summary>
        /// 去呼呼退房
        /// </summary>
        /// <param name="hotelId"></param>
        /// <param name="roomId"></param>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public string QuhuhuCheckOut(string hotelId, string roomId, string orderNo)
        {
            // As in QuhuhuCheckIn, rooms without the "LockQuhuhu" interface code return success
            // untouched.
            string result = Constants.SUCCESS;
            MELREVIO.Server.Common.QuhuhuCalling quanQu = new MELREVIO.Server.Common.QuhuhuCalling();
            var temp = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { RoomNo = roomId });
            if (temp.Count > 0 && temp.First().InterfaceCode == "LockQuhuhu")//判断锁的类型
            {
                // Checkout sends only hotel, room and order number, with no order content.
                result = quanQu.QuhuhuCheckOut(hotelId, roomId, orderNo);
            }
            return result;
        }

        /// <summary>
        /// 去呼呼换房
        /// </summary>
        /// <param name="hotelId"></param>
        /// <param name="newRoomId"></param>
        /// <param name="roomId"></param>
        /// <param name="orderNo"></param>
        /// <returns></returns>
        public string QuhuhuChangeRoom(string hotelId, string newRoomId, string roomId, string orderNo, string orderContent)
        {
            string result = Constants.SUCCESS;
            MELREVIO.Server.Common.QuhuhuCalling quanQu = new MELREVIO.Server.Common.QuhuhuCalling();
            // The lock type is taken from the current room (roomId), not from newRoomId, so a move
            // into a Quhuhu room from another lock type makes no call.
            var temp = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { RoomNo = roomId });
            if (temp.Count > 0 && temp.First().InterfaceCode == "LockQuhuhu")//判断锁的类型
            {
                // Both room ids and orderContent are passed through unchanged.
                result = quanQu.QuhuhuChangeRoom(hotelId, newRoomId, roomId, orderNo, orderContent);
            }
            return result;
        }

        /// <summary>
        /// 去呼呼延长退房
        /// </summary>
        /// <param name="hotelId"></param>
        /// <param name="roomId"></param>
        /// <param name="checkOutTime"></param>
        /// <param name="orderNo"></param>
        /// <param name="orderContent"></param>
        /// <returns></returns>
        public string QuhuhuExtendCheckOutTime(string hotelId, string roomId, string checkOutTime, string orderNo, string orderContent)
        {
            string result = Constants.SUCCESS;
            MELREVIO.Server.Common.QuhuhuCalling quanQu = new MELREVIO.Server.Common.QuhuhuCalling();
            // Only the room that is already occupied is checked for its lock type.
            var temp = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { RoomNo = roomId });
            if (temp.Count > 0 && temp.First().InterfaceCode == "LockQuhuhu")//判断锁的类型
            {
                // checkOutTime is forwarded as the caller's string, with no parsing or format
                // check here.
                result = quanQu.QuhuhuExtendCheckOutTime(hotelId, roomId, checkOutTime, orderNo, orderContent);
            }
            return result;
        }

        /// <summary>
        /// 去呼呼订单状态完成工作
        /// </summary>
        /// <returns></returns>
        public string QunarCheckIn(List<TUOrder> tuOrderList, TUReserve tuReserve, TUGuest tuGuest)
        {
            string HotelCode = Common.User.GetUser().HotelCode;
            // First() throws if the user's hotel is not found.
            string QlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = HotelCode }).First().QlyHotelCode;
            QunarCheckOrderModel qunarModel = new QunarCheckOrderModel();
            qunarModel.hotelNo = QlyHotelCode;
            // The operator id and name come from the current session user.
            qunarModel.operatorGuid = Common.User.GetUser().UserId;
            qunarModel.operatorName = Common.User.GetUser().Name;
            qunarModel.channelOrderNo = tuReserve.ThirdOrderNo;
            qunarModel.channelCode = tuReserve.Channel;
            //备注，这是定金，正常入住应该是实际入住金额，这个测试我们的系统这个字段没用
            qunarModel.orderPrice = GetOrderPrice(tuReserve.OrderNo) == "0" ? tuReserve.RoomCreditLimit.ToString() : GetOrderPrice(tuReserve.OrderNo);
            qunarModel.customerName = tuReserve.Name;
            qunarModel.contactorName = tuReserve.Name;
            qunarModel.contactTelNo = tuReserve.Mobile;
            // The room type is the first reserve-room row for this reserve. First() throws if the
            // reserve has no rooms.
            qunarModel.phyRoomTypeCode = BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomJob(new TUReserveRoom { MainOrderNo = tuReserve.OrderNo }).First().RoomtypeCode;
            List<OrderList> orderlist = new List<OrderList>();
            List<string> oidlist = new List<string>();
            // All orders go into one OrderList whose orderNo is the local order numbers joined by
            // commas, for example orders A1 and A2 give "A1,A2".
            OrderList orderuse = new OrderList();
            List<StayList> staylist = new List<StayList>();
            foreach (TUOrder cc in tuOrderList)
            {
                oidlist.Add(cc.OrderNo);
                StayList stay = new StayList();
                stay.guestName = cc.Name;
                // CheckInTime.Value throws InvalidOperationException for an order with no check-in
                // time, and the whole push then fails before the try block.
                stay.realCheckInTime = cc.CheckInTime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                // Check-out time is sent as an empty string.
                stay.realCheckOutTime = "";
                stay.phyRoomTypeCode = cc.RoomTypeCode;
                stay.roomNo = cc.RoomCode;
                // Each stay in the check-in push carries status code "02". QunarChangeRoom sends
                // "06" through the same call.
                stay.stayStatus = "02";
                stay.remark = cc.Remark;
                staylist.Add(stay);
            }
            orderuse.stayList = staylist;
            orderuse.orderNo = string.Join(",", oidlist.ToArray());
            orderlist.Add(orderuse);
            qunarModel.orderList = orderlist;
            try
            {
                MELREVIO.Server.Common.QuhuhuOrder quhu = new MELREVIO.Server.Common.QuhuhuOrder();
                // Exceptions from the Quhuhu call are caught, logged and returned as their message
                // text.
                string res = quhu.CheckIn(qunarModel);
                if (res == Constants.SUCCESS)
                {
                    return (Constants.SUCCESS);
                }
                return res;
            }
            catch (Exception ex)
            {
                log.Error("去呼呼入住接口对接异常:" + ex.Message);
                return (ex.Message);
            }
        }

        /// <summary>
        /// 去呼呼订单状态换房
        /// </summary>
        /// <returns></returns>
        public string QunarChangeRoom(string orderNO)
        {
            // The hotel is resolved the same way as in QunarCheckIn and needs a session user.
            string HotelCode = Common.User.GetUser().HotelCode;
            string QlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = HotelCode }).First().QlyHotelCode;

            // orderNO must have an order relation, or First() throws. Its RelaCode groups the
            // orders and also serves as the reserve's OrderNo.
            TUOrderRela tuOrderRela = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { OrderNo = orderNO }).First();

            // Every order under the same RelaCode is pushed, not only orderNO.
            List<TUOrder> tuOrderList = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { RelaCode = tuOrderRela.RelaCode });
            // When no reserve has this RelaCode, the method returns the fixed "不存在预定订单" text
            // without calling Quhuhu.
            TUReserve tuReserve = BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve { OrderNo = tuOrderRela.RelaCode }).FirstOrDefault();
            if (tuReserve != null)
            {
                QunarCheckOrderModel qunarModel = new QunarCheckOrderModel();
                qunarModel.hotelNo = QlyHotelCode;
                qunarModel.operatorGuid = Common.User.GetUser().UserId;
                qunarModel.operatorName = Common.User.GetUser().Name;
                qunarModel.channelOrderNo = tuReserve.ThirdOrderNo;
                //备注，这是定金，正常入住应该是实际入住金额，这个测试我们的系统这个字段没用
                qunarModel.channelCode = tuReserve.Channel;
                // Unlike QunarCheckIn, the price comes from RelaCode with no fallback to the
                // credit limit, so "0" can be sent.
                qunarModel.orderPrice = GetOrderPrice(tuOrderRela.RelaCode);
                qunarModel.customerName = tuReserve.Name;
                qunarModel.contactorName = tuReserve.Name;
                qunarModel.contactTelNo = tuReserve.Mobile;
                qunarModel.phyRoomTypeCode = BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomJob(new TUReserveRoom { MainOrderNo = tuReserve.OrderNo }).First().RoomtypeCode;

                List<OrderList> orderlist = new List<OrderList>();
                List<string> oidlist = new List<string>();
                OrderList orderuse = new OrderList();
                List<StayList> staylist = new List<StayList>();
                foreach (TUOrder cc in tuOrderList)
                {
                    oidlist.Add(cc.OrderNo);
                    StayList stay = new StayList();
                    stay.guestName = cc.Name;
                    stay.realCheckInTime = cc.CheckInTime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                    stay.realCheckOutTime = "";
                    stay.phyRoomTypeCode = cc.RoomTypeCode;
                    stay.roomNo = cc.RoomCode;
                    // Same stay layout as check-in, but status "06" marks this push as a room
                    // change.
                    stay.stayStatus = "06";
                    stay.remark = cc.Remark;
                    staylist.Add(stay);

                }
                orderuse.stayList = staylist;
                orderuse.orderNo = string.Join(",", oidlist.ToArray());
                orderlist.Add(orderuse);
                qunarModel.orderList = orderlist;
                try
                {
                    MELREVIO.Server.Common.QuhuhuOrder quhu = new MELREVIO.Server.Common.QuhuhuOrder();
                    // The change is sent through the same CheckIn call of QuhuhuOrder. Only the
                    // stay status and price source differ.
                    string res = quhu.CheckIn(qunarModel);
                    if (res == Constants.SUCCESS)
                    {
                        return (Constants.SUCCESS);
                    }
                    return res;
                }
                catch (Exception ex)
                {
                    log.Error("去呼呼换房接口对接异常:" + ex.Message);
                    return (ex.Message);
                }
            }
            else
            {
                return "不存在预定订单";
            }
        }


        /// <summary>
        /// 用于计算订单中的金额之和，然后得到的总和传入去呼呼接口，为了兼容入住退房换房我写了一个方法
        /// </summary>
        /// <param name="relaCode"></param>
        /// <returns></returns>
        public string GetOrderPrice(string relaCode)
        {
            string str = "0";

            // 因为他的订单表里边没有金额这个字段，但是可以通过统计账款中，预订单的历史统计分析出第一订单的金额
            List<THAccounts> list1 = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { RelaCode = relaCode, BusinessTypeLike = "YW-SR-FF" });
            // Null Money counts as 0. Accounts are chosen by RelaCode and the BusinessTypeLike
            // value "YW-SR-FF".
            decimal SumPrice = list1.Sum(cc => cc.Money ?? 0);


            // A second query for "YW-SR-XF" accounts is added to the first total.
            List<THAccounts> list2 = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { RelaCode = relaCode, BusinessTypeLike = "YW-SR-XF" });
            decimal reserPrice = list2.Sum(cc => cc.Money ?? 0);

            // Example: FF accounts 200.00 and null plus an XF account 50.00 give "250.00", because
            // decimal keeps its scale in ToString. With no rows at all the result is "0".
            str = (SumPrice + reserPrice).ToString();
            return str;

        }


        /// <summary>
        /// Audits orders with ZhongHui. Check-in statuses (CheckIn, TUIN) build one entry per
        /// TUOrder. Every other status builds one entry per reserve room from the reserve and may
        /// also post a deposit account. After the ZhongHui call it logs each order, records an XML
        /// upload row, and returns "Success" or Constants.ERROR0 plus the result.
        /// </summary>
        public string ZhongHuiOrderAuditing(List<TUOrder> tuoders, TUReserve tureserve, List<TUReserveRoom> tureserverooms, string residType, Orderstatus orderstatus)
        {
            string result = "审核操作失败！";
            string hotelCode = string.Empty;
            THHotel curTHotel = null;
            if (tureserve != null)
            {
                //是预定单
                hotelCode = tureserve.Hotelcode;
                // A reserve sets the hotel from its own Hotelcode. First() throws if that hotel is
                // missing.
                curTHotel = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).First();
            }
            // A session user overrides the reserve's hotel. curTHotel must be set by one of these
            // two branches, because later lines read it without a null check.
            if (Common.User.GetUser() != null)
            {
                //是入住单
                hotelCode = Common.User.GetUser().HotelCode;
                // Find returns null when the user's HHotels list lacks the code.
                curTHotel = MELREVIO.Server.Service.Common.User.GetUser().HHotels.Find(x => x.HotelCode == hotelCode);
            }
            string reservalueStr = string.Empty;
            List<MELREVIO.Server.NewModel.ZhongHui.OrderExamine> orders = new List<MELREVIO.Server.NewModel.ZhongHui.OrderExamine>();
            #region 调度加逗号分割预定的uuid，入住需要从订单中查询预定号
            string orders1 = string.Empty;
            //预定的时候直接就是，reserve.OrderNo，已经保存了
            if (tureserve != null)
                orders1 = tureserve.OrderNo;
            //入住的时候，order的ResUUid对应的就是reserve的Uuid
            #endregion
            if (orderstatus == Orderstatus.CheckIn || orderstatus == Orderstatus.TUIN)//或者泉去呼呼入住
            {
                // For check-in, orders1 becomes the OrderNo of the reserve found by the first
                // order's ThirdOrderNo in this hotel. tuoders must be non-empty and that reserve
                // must exist, or this line throws.
                orders1 = BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve { Hotelcode = hotelCode, ThirdOrderNo = tuoders[0].ThirdOrderNo }).First().OrderNo;

                foreach (TUOrder item in tuoders)
                {
                    MELREVIO.Server.NewModel.ZhongHui.OrderExamine order = new MELREVIO.Server.NewModel.ZhongHui.OrderExamine();
                    order.Subname = item.Name;
                    // In the check-in branch, Givenname holds the full guest name, the same as
                    // Subname.
                    string[] guest = { item.Name };
                    order.Givenname = guest;
                    order.Version = "1.0";
                    order.Hotelcode = curTHotel.Zhhotelcode;
                    order.HotelName = curTHotel.Name;
                    order.Roomno = item.RoomNo;
                    // Convert.ToDateTime on a null nullable date gives DateTime.MinValue instead
                    // of throwing.
                    order.Starttime = Convert.ToDateTime(item.CheckInTime);
                    order.Endtime = Convert.ToDateTime(item.DueCheckOutTime);
                    order.Roomtypecode = item.RoomTypeCode;
                    //凭证在线支付类型ID
                    order.Resid_type = residType;
                    //在线支付流水号
                    order.ZHResid_value = item.ThirdOrderNo;
                    //这个是众荟的订单审核人员建议我们传的订单号
                    order.Orderid = orders1;
                    // Resstatus is the enum member name as text, for example "CheckIn".
                    order.Resstatus = orderstatus.ToString();
                    orders.Add(order);
                }

            }
            else
            {
                // OrderSource "3" picks one channel label and any other value picks the other. The
                // label is used only in the deposit account's detail text. This branch needs a
                // non-null tureserve.
                string hotelsource = tureserve.OrderSource == "3" ? "艺龙" : "携程";
                // Each reserved room gives one audit entry, and every entry carries the reserve's
                // name, dates and order numbers.
                foreach (var resRoom in tureserverooms)
                {
                    MELREVIO.Server.NewModel.ZhongHui.OrderExamine order = new MELREVIO.Server.NewModel.ZhongHui.OrderExamine();

                    order.Subname = tureserve.Name;
                    // Givenname is the name without its first character, for example "ABC" becomes
                    // "BC". An empty name throws here.
                    string[] guests = new string[] { tureserve.Name.Substring(1) };
                    order.Givenname = guests;
                    order.Version = "1.0";
                    order.Hotelcode = curTHotel.Zhhotelcode;//众荟的code
                    order.HotelName = curTHotel.Name;
                    string roomNo = string.Empty;
                    // The room number is looked up from RoomCode within this hotel. It stays empty
                    // when no room is assigned or none is found.
                    if (!string.IsNullOrEmpty(resRoom.RoomCode))
                    {
                        TRRoom trRoom = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { RoomCode = resRoom.RoomCode, HotelCode = hotelCode }).FirstOrDefault();
                        if (trRoom != null)
                        {
                            roomNo = trRoom.RoomNo;
                        }
                    }
                    order.Roomno = roomNo;
                    order.Starttime = Convert.ToDateTime(tureserve.InTime);
                    order.Endtime = Convert.ToDateTime(tureserve.OutTime);
                    order.Roomtypecode = resRoom.RoomtypeCode;
                    //凭证在线支付类型ID
                    order.Resid_type = residType;
                    //在线支付流水号
                    order.ZHResid_value = tureserve.ThirdOrderNo;
                    //这个是众荟的订单审核人员建议我们传的订单号
                    order.Orderid = tureserve.OrderNo;
                    order.Resstatus = orderstatus.ToString();
                    orders.Add(order);
                }
                // A deposit account is written only for CheckInTel on a reserve with OrderType "1"
                // and State "4", and only when CreditLimit is positive.
                if (orderstatus == Orderstatus.CheckInTel && tureserve.OrderType == "1" && tureserve.State == "4")
                {
                    if (tureserve.CreditLimit > 0)
                    {
                        THAccounts newat = new THAccounts();
                        newat.HotelCode = tureserve.Hotelcode;
                        newat.No = tureserve.OrderNo;
                        newat.ConsumeTime = tureserve.CreateTime;
                        newat.BusinessType = "YW-JS-DJ-YSQ";
                        newat.BusinessDetail = hotelsource + "直连预订金";
                        newat.Money = tureserve.CreditLimit;
                        newat.Num = 1;
                        // The shift number comes from the hotel's first shift with Whether 0. If
                        // there is none, FirstOrDefault returns null and .No throws before
                        // anything is saved.
                        string classNo = BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Whether = 0, Hotelcode = tureserve.Hotelcode }, null).FirstOrDefault().No;
                        newat.ClassNo = classNo;
                        newat.Creater = "System";
                        newat.CreateTime = DateTime.Now;
                        newat.PaymentMethod = "ZFFS-YSQ";
                        // The account is saved before ZhongHui is called, so it remains even when
                        // the audit later fails.
                        BusinessFacade.HAccountsBusiness.SaveHAccounts(newat);
                    }
                }
                // Only the reserve branch updates reserve state. A non-empty string from
                // UpdatatuReserveState makes the method return an error even after a successful
                // audit.
                reservalueStr = UpdatatuReserveState(tureserve, orderstatus, tureserverooms);
            }
            // Any response containing "Success" is reduced to exactly "Success". Any other
            // response is logged and kept as the result.
            result = MELREVIO.Server.Common.ZhonghuiOrderByException.OrdersExceptionMore(orderstatus, orders);
            if (result.IndexOf("Success") >= 0)
            {
                result = "Success";
            }
            else
            {
                log.Error("众荟订单审核失败:" + result);
            }
            //审核日志记录
            foreach (var cur in tuoders)
            {
                SaveZhongHuiOrderAuditingLogs(cur, tureserve, orderstatus, result);
            }
            THXmlUpdown thXml = new THXmlUpdown();
            thXml.Hotelcode = curTHotel.HotelCode;
            // The hotel row is read again to get QlyHotelCode. The XML upload record is saved only
            // when that code is non-empty, and it uses orders1 as its order reference.
            string tmgrcode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = thXml.Hotelcode }).First().QlyHotelCode;
            if (!string.IsNullOrEmpty(tmgrcode))
            {
                thXml.QlyHotelcode = tmgrcode;
                SaveHXmlUpdown(thXml, BusinessType.ZHOrderAuditingResult, "1", String.Empty, orders1, orderstatus.ToString(), string.Empty);
            }
            // Both conditions must hold. Example: result "Success" with a non-empty reservalueStr
            // still returns Constants.ERROR0 + "Success".
            if (result == "Success" && reservalueStr == string.Empty)
            {
                return result;
            }
            else
            {
                return Constants.ERROR0 + result;
            }
        }

    }
}
