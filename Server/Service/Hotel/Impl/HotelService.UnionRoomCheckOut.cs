/*
 * Checks out in-house room orders. SaveOutUnionRoom walks a list of orders and settles each one
 * against its linked-room group. It then hands each order to CheckOutCommonMethod, which archives
 * the live order as a history order, frees the room and runs the member, commission and external
 * sync steps. Both methods read the current user through User.GetUser() and fall back to the kiosk
 * text when there is none. Within a group, only the last order still in house must balance the
 * group's accounts; earlier ones are only marked as charged to the group. Failures in
 * SaveOutUnionRoom reach the caller as a plain Exception carrying only the message text.
 */
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Extensions;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Common.Result;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.Service.Sms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Quartz;
using MELREVIO.Server.NewModel.Day008;
using MELREVIO.Server.Models.Meal;
using MELREVIO.Server.Service.PosOrder.Impl;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Core;
using MELREVIO.Server.Core.Common;
using Apache.NMS;
using Apache.NMS.ActiveMQ;
using Apache.NMS.ActiveMQ.Commands;
using log4net;
using MELREVIO.Server.NewCommon;
using MsgPush.Contract.Enums;
using MsgPush.Contract.Model;
using MsgPush.Contract;
using MELREVIO.Server.NewModel.Day005;
using MELREVIO.Server.NewCommon.Http;
using System.Security.Cryptography;
using MELREVIO.Server.Service.GstCard.Impl;
using MELREVIO.Server.NewModel.Day009;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.NewModel.Day017;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService
        , IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService
        , IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService
        , IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService
        , IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService
        , IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService
        , IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService
        , IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService
        , IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService
        , IHPhoneService
    {
        #region 退房

        //退房
        public string CheckOutCommonMethod(TUOrder Order, string classno, string hotelCode, THAccounts accounts, string u_qlycode, TUHistoryOrder historyOrder)
        {
            // Stays empty on success. A non-empty value is an error message, which
            // SaveOutUnionRoom turns into an exception.
            string erroStr = "";
            try
            {
                TUHistoryOrder history_order = new TUHistoryOrder();
                // One timestamp serves as both the invoice time and the out time, so the two
                // always match on the history order.
                DateTime updateTime = DateTime.Now;


                //检验此房间是否是在住订单且存在
                TUOrder Orderwhere = new TUOrder();
                Orderwhere.OrderNo = Order.OrderNo;
                // Re-reads the live order by order number alone. The history order is built from
                // this stored row, while the room, reservation and log steps below use the passed
                // Order.
                TUOrder tUOrder = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(Orderwhere).FirstOrDefault();
                if (tUOrder == null)
                {
                    // Returned as a message instead of thrown, before anything has been written.
                    return "该订单不是在住订单请核实！";
                }

                // With no logged-in user the operator id falls back to the kiosk text. The same
                // fallback is repeated for the operator name further down.
                string userid = string.Empty;
                if (MELREVIO.Server.Service.Common.User.GetUser() != null)
                {
                    userid = MELREVIO.Server.Service.Common.User.GetUser().UserId;
                }
                else
                {
                    userid = "自助机";
                }
                #region 新建历史订单
                history_order.AccountInto = tUOrder.AccountTo;
                history_order.ActivityCode = tUOrder.ActivityCode;
                history_order.Address = tUOrder.Address;
                history_order.MediCode = tUOrder.ArchivesNo; //档案号1
                // A blank breakfast value becomes 0. Any other text must parse as a 16-bit
                // integer, or Convert throws and the checkout fails through the catch below.
                history_order.Breakfast = string.IsNullOrWhiteSpace(tUOrder.Breakfast) ? (short)0 : Convert.ToInt16(tUOrder.Breakfast);
                history_order.CallFree = tUOrder.FreeTalk; //免费次数
                history_order.CallLevel = tUOrder.CallLevel == null ? null : tUOrder.CallLevel.ToString(); //主叫级别
                history_order.Channel = tUOrder.Channel;
                history_order.CheckIntime = tUOrder.CheckInTime;
                history_order.CreateTime = tUOrder.CreateTime;
                history_order.Idnumber = tUOrder.CredNo;
                history_order.Type = tUOrder.CredTypeCode; //证件类型
                history_order.CheckInno = tUOrder.OrderNo;
                history_order.Days = tUOrder.Days;

                // DueCheckOutTime must have a value here; a null ends the checkout through the
                // catch below.
                var date = tUOrder.DueCheckOutTime.Value.Date;
                // Only an early departure, where the due date lies after today, recounts the days.
                // Otherwise the booked Days are kept.
                if (date > DateTime.Now.Date)
                {
                    // Whole elapsed days, truncated. Checking in on day 1 at 14:00 and leaving on
                    // day 3 at 10:00 gives 1 day 20 hours, so 1.
                    int checkDays = (DateTime.Now - tUOrder.CheckInTime.Value).Days;
                    // Leaving within the first 24 hours gives 0 whole days, which is raised to 1.
                    history_order.Days = checkDays == 0 ? 1 : checkDays;
                }
                history_order.Duecheckouttime = tUOrder.DueCheckOutTime;
                history_order.Email = tUOrder.Email;
                history_order.Hotelcode = tUOrder.Hotelcode;
                history_order.InfoSecret = tUOrder.Secrecy == null ? null : tUOrder.Secrecy.ToString();     //保密
                history_order.Inoperator = tUOrder.InCreater;
                history_order.Inorder = tUOrder.InClassNo;    //入住班次
                history_order.InvoiceNo = tUOrder.InvoiceNo;
                history_order.IsHandPrice = tUOrder.IsHandPrice;
                history_order.MarketType = tUOrder.MarketType; //价格码

                history_order.MediCode = tUOrder.MediCode; //档案号2

                history_order.MemberAccNo = tUOrder.MemberAccNo;
                history_order.Name = tUOrder.Name;
                history_order.NeedBreakfast = tUOrder.NeedBreakfast;   //是否需要早餐
                history_order.OtherInfo = tUOrder.Others;
                history_order.ParkNo = tUOrder.ParkNo;
                history_order.Price = tUOrder.Price; //房价
                history_order.Remark = tUOrder.Remark;
                history_order.RoomCode = tUOrder.RoomCode;
                history_order.RoomManageRemark = tUOrder.RoomManageRemark;
                history_order.RoomManageState = tUOrder.RoomManageState;  //内务订单房间状态  1：查房     2：请勿打扰  3：发送短信
                history_order.Roomno = tUOrder.RoomNo;
                history_order.Roomtypecode = tUOrder.RoomTypeCode;
                history_order.Salesman = tUOrder.Salesman;
                history_order.Spell = tUOrder.Spell;
                history_order.Standard = tUOrder.Standard;
                history_order.StandardType = tUOrder.StandardType == null ? null : tUOrder.StandardType.ToString(); //房价类型
                history_order.UnitAccNo = tUOrder.UnitAccNo;
                history_order.InvoicClassNo = classno;
                history_order.InvoicOperator = userid;
                history_order.InvoicTime = updateTime;
                // Other and Roomcharge come from the figures SaveOutUnionRoom computed from the
                // balance query. Roomcharge is set back to zero further down, before the room
                // charge is recomputed.
                history_order.Other = historyOrder.Other;
                history_order.Roomcharge = historyOrder.Roomcharge;
                history_order.OutTime = updateTime;
                history_order.Outoperator = userid;
                history_order.Outorder = classno;

                history_order.OrderSource = tUOrder.OrderSource;
                history_order.OrderType = tUOrder.OrderType;
                history_order.ThirdOrderNo = tUOrder.ThirdOrderNo;
                history_order.CreditLimit = tUOrder.CreditLimit;
                history_order.RoomCreditLimit = tUOrder.RoomCreditLimit;
                history_order.Receptionist = tUOrder.Receptionist;
                #endregion
                #region 修改房间状态,预订主单
                // Gives the room the VD state code and clears its service state. Only RoomCode is
                // set as the key.
                TRRoom room = new TRRoom();
                room.RoomCode = Order.RoomCode;
                room.RoomStateCode = MELREVIO.Server.Common.Constants.VD;
                room.RoomServiceStateCode = "";
                BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.UpdateRRoom_code(room);
                TUReserveRoom reserroom = new TUReserveRoom();
                reserroom.OrderNo = Order.OrderNo;
                reserroom.Hotelcode = Order.Hotelcode;
                // Sets this order's reservation row to state "3" for the hotel given by hotelCode.
                reserroom.State = "3";
                BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(reserroom, u_qlycode, hotelCode);
                #endregion
                #region 添加历史订单，账务明细，删除在住订单，
                //判断账务未平时的退房问题
                List<THAccounts> a_List = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = hotelCode, No = Order.OrderNo });//统计消费(正数支付)
                // The account rows loaded just above feed both the room-charge recomputation and
                // the zero-consumption check below. Roomcharge is zeroed so AgainRoomCharge does
                // not start from the caller's figure.
                history_order.Roomcharge = 0;
                //重新计算房价信息【key：orderno + date】

                AgainRoomCharge(history_order, a_List);

                // The history order is saved before the live order is deleted. The error returns
                // in the points section below therefore come after both writes have been made.
                BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SaveUHistoryOrder_into(history_order, u_qlycode, hotelCode, 1);
                BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.DeleteUOrder(Order, u_qlycode, hotelCode);
                string Employee2 = string.Empty;
                if (MELREVIO.Server.Service.Common.User.GetUser() != null)
                {
                    Employee2 = MELREVIO.Server.Service.Common.User.GetUser().Name;
                }
                else
                {
                    Employee2 = "自助机";
                }
                // No account rows at all means a zero-consumption checkout. It is recorded as an
                // anomaly with the YDLXF code plus a check-in log entry.
                if (a_List.Count < 1)
                {
                    BusinessDataAccessFacade.BusinessFacade.RAnomalyBusiness.SaveRAnomaly(new TRAnomaly() { AnomalyTypeCode = MELREVIO.Server.Common.Constants.YDLXF, RoomCode = Order.RoomCode, Employee = Employee2, HotelCode = hotelCode }, u_qlycode, hotelCode);
                    TUCheckInLog checkLogInfo = new TUCheckInLog();
                    checkLogInfo.HotelCode = hotelCode;
                    var user = User.GetUser();
                    if (user != null)
                    {
                        checkLogInfo.Ip = user.Ip;
                        checkLogInfo.Creater = user.Name;
                    }
                    else
                    {
                        checkLogInfo.Creater = "自助机";
                    }
                    checkLogInfo.RoomNo = Order.RoomNo;
                    checkLogInfo.OrderNo = Order.OrderNo;
                    checkLogInfo.Name = Order.Name;
                    checkLogInfo.Price = Order.Price;
                    checkLogInfo.BusinessType = Logtype.GetBusinesstype("订单异动日志", "零消费退房");
                    checkLogInfo.BusinessDetail = "订单异动日志(零消费退房/房间号:" + Order.RoomNo + ")";
                    // The big business type is the first two characters of the business type.
                    // GetBusinesstype must therefore return at least two characters, or Substring
                    // throws.
                    checkLogInfo.Bigbusinesstype = checkLogInfo.BusinessType.Substring(0, 2);
                    checkLogInfo.CreateTime = System.DateTime.Now;
                    BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(checkLogInfo);
                }

                #endregion
                #region 提成
                // Commission runs only when the passed order has a MediCode.
                if (!string.IsNullOrWhiteSpace(Order.MediCode))
                {
                    Commission(Order, null);//提成计算
                }
                #endregion
                #region 积分
                // jf receives the points from ComputeMemberPoint and stays 0 when no point rule
                // applies. It is also handed to the SMS queue below.
                int jf = 0;
                string memberAccNo = Order.MemberAccNo;

                TMAccrule pointLog = null; //会员卡积分规则

                // MemberBalance runs for every order, member or not, and receives pointLog while
                // it is still null.
                MemberBalance(Order.OrderNo, hotelCode, u_qlycode, memberAccNo, pointLog);//会员卡消费余额、储值余额 计算
                if (!string.IsNullOrWhiteSpace(memberAccNo))
                {
                    pointLog = GetMemberPointRule(memberAccNo);//会员卡积分 计算
                    // Points are computed and logged only when the card's rule has a positive Id.
                    if (!string.IsNullOrWhiteSpace(memberAccNo) && pointLog.Id != null && pointLog.Id > 0)
                    {
                        // The accounts object from SaveOutUnionRoom has a null No when a group was
                        // just settled, so it is filled with this order number before points are
                        // computed.
                        if (string.IsNullOrWhiteSpace(accounts.No))
                        {
                            accounts.No = Order.OrderNo;
                        }
                        bool result = ComputeMemberPoint(memberAccNo, accounts, out jf);
                        // CustomAccNo is set after the calculation, so ComputeMemberPoint sees the
                        // card number only through its first argument.
                        accounts.CustomAccNo = memberAccNo;
                        if (!result)
                        {
                            // A failed point calculation returns ERROR15, and a failed point log
                            // returns ERROR16 below. In both cases the room, reservation, history
                            // and deletion writes have already been made.
                            erroStr = MELREVIO.Server.Common.Constants.ERROR15;
                            return erroStr;
                        }
                        bool pointLogSaved = InsertMemberPointLog(memberAccNo, Order, accounts, jf);
                        if (!pointLogSaved)
                        {
                            erroStr = MELREVIO.Server.Common.Constants.ERROR16;
                            return erroStr;
                        }
                    }

                    #region 卡服务
                    // Card service: only account rows whose business type matches YW-SR count, and
                    // the member message is queued only when such rows exist.
                    List<THAccounts> accountsList = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = Order.OrderNo, HotelCode = hotelCode, BusinessTypeLike = "YW-SR" });
                    if (accountsList.Any())
                    {
                        decimal change = 0;
                        // A null Change counts as 0, so rows with 100, null and -20 give change =
                        // 80.
                        accountsList.ForEach(p => change += p.Change ?? 0);
                        var customer = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = memberAccNo }).FirstOrDefault();
                        // The queue service is fetched from the container by the name
                        // "CreateSmsQueue". customer is null when no member matches the card
                        // number.
                        var phoneService = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
                        phoneService.CreateMemberConQueue(customer, jf, change);
                    }

                    #endregion
                }

                #endregion
                #region 同步离店
                // 判断调用OMS 
                AlneRiaOrderAuditing(tUOrder);
                #endregion
                #region 增加cardno警类型的判断
                // The police-type update gets the passed Order and a fresh DateTime.Now rather
                // than updateTime, so its time can differ slightly from the history order's out
                // time.
                var apiType = SpringContextHolder<ApiPoliceTypeComm>.GetObject("ApiPoliceTypeComm");
                apiType.ApiPoliceTypeUpdate(Order, DateTime.Now);
                #endregion
            }
            catch (Exception ex)
            {
                // Only the message text is rethrown, so the original exception type and stack
                // trace do not reach the caller.
                throw new Exception(ex.Message);
            }
            return erroStr;
        }
        #endregion

        #region 联房退房标记
        //联房退房标记
        public string SaveOutUnionRoom(List<TUOrder> tUOrder, string hotelCode, string thirdType = null)
        {
            // Holds the final status text. Failures never come back through it; they are thrown.
            string erroStr = "";
            try
            {
                // A single timestamp used as the invoice time for every group settlement in this
                // call.
                DateTime updateTime = DateTime.Now;
                if (string.IsNullOrEmpty(hotelCode))
                {
                    // An empty hotel code falls back to the logged-in user's hotel, so this path
                    // needs a user.
                    hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                }

                #region 删除主单然后生成历史单
                bool result = true;
                string classno = "";
                bool ifLinked = false;
                // The hotel must exist, since First throws on an empty result. Its QlyHotelCode is
                // passed to every write below.
                string u_qlycode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;

                #region 得获取班次编码
                // Room codes of all orders in the list, stored in the session once the whole loop
                // has finished.
                var roomList = new List<string>();
                // Orders are handled one at a time, and each is fully checked out before the next
                // one is read.
                foreach (var item in tUOrder)
                {
                    roomList.Add(item.RoomCode);
                    // trroom carries only a state code and the hotel code, and it is used only by
                    // ThirdPartyCommonMethod.
                    MELREVIO.Server.Models.Room.TRRoom trroom = new TRRoom();

                    var roomWhere = new TRRoom();
                    roomWhere.RoomCode = item.RoomCode;
                    roomWhere.HotelCode = hotelCode;
                    var rRoom = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(roomWhere).FirstOrDefault();

                    // A third-party checkout ("1") reports the room as OD. Otherwise the room's
                    // current state is copied, which requires the room to be found.
                    if (thirdType == "1")//第三方退房标记已退房
                        trroom.RoomStateCode = "OD";
                    else
                        trroom.RoomStateCode = rRoom.RoomStateCode;
                    trroom.HotelCode = hotelCode;


                    // The open shift (Whether = 0) supplies the class number recorded as the out
                    // and invoice shift. With no open shift the checkout fails through the catch
                    // below.
                    classno = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift() { Whether = 0, Hotelcode = hotelCode }).FirstOrDefault().No;
                    TUHistoryOrder historyOrder = new TUHistoryOrder();
                    // Balance figures for this order and room. When no row comes back, both
                    // figures are 0.
                    IList<System.Collections.Hashtable> yc = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectHAccountsYuee(new THAccounts() { No = item.OrderNo, RoomNo = item.RoomNo });
                    historyOrder.Roomcharge = yc.Count == 0 ? 0 : Convert.ToDecimal(yc.FirstOrDefault()["ff"]);
                    // The two amounts are added and rounded to a whole number with banker's
                    // rounding, so 12.5 becomes 12 and 13.5 becomes 14.
                    historyOrder.Other = yc.Count == 0 ? 0 : Math.Round(Convert.ToDecimal(yc.FirstOrDefault()["cy"]) + Convert.ToDecimal(yc.FirstOrDefault()["sp"]));
                    // When the housekeeping setting is on, open assistance messages for this room
                    // are closed before checkout.
                    if (HousekeepingSet())  //退房查看消息设置
                    {

                        // 查找当前订单的未完成消息
                        var msgs = BusinessDataAccessFacade.BusinessFacade.HMessageBusiness.SearchHMessage(new THMessage() { HotelCode = hotelCode, MsgState = (int)HMsgType.UncompletedAssistance })
                            .Where(y => y.MsgBody.Contains("{") && y.MsgBody.Contains("}"))
                            .Where(x => PushMsgUtils.JsonDeserialize<RoomServiceModel>(x.MsgBody).RoomCode == item.RoomCode).ToList();

                        // Only messages whose body contains both braces are parsed as JSON. Those
                        // whose RoomCode equals this order's room are set to completed.
                        msgs.ForEach(p => BusinessDataAccessFacade.BusinessFacade.HMessageBusiness.UpdateHMessage(new THMessage() { Id = p.Id, MsgState = (int)HMsgType.CompletedAssistance }));
                    }
                    // The live order must exist in this hotel. Its source, type and third-party
                    // number are copied onto item because OrderSource decides the "6" step further
                    // down.
                    TUOrder operatorOrder = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { OrderNo = item.OrderNo, Hotelcode = hotelCode }).FirstOrDefault(); //记录操作员
                    if (operatorOrder == null)
                    {
                        result = false;
                        throw new Exception("该订单不是在住订单请核实！");
                    }
                    item.OrderSource = operatorOrder.OrderSource;
                    item.OrderType = operatorOrder.OrderType;
                    item.ThirdOrderNo = operatorOrder.ThirdOrderNo;
                    // a starts out keyed by this order number and is passed to
                    // CheckOutCommonMethod as the accounts object.
                    THAccounts a = new THAccounts();
                    a.No = item.OrderNo;
                    var userw = new TUOrderRela();
                    userw.Hotelcode = hotelCode;
                    userw.RelaCode = item.RelaCode;
                    // Selects the group's orders with RelaCode equal to this order's and InState
                    // "3". The count tells whether other rooms of the group are still in house.
                    userw.InState = "3";
                    //判断是否是联房主单
                    List<TUOrderRela> userR = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(userw);

                    // More than one match means this is not the group's last room. Its balance is
                    // not checked; it is only marked as charged to the group and given the new
                    // in-house state, leaving settlement to the last room.
                    if (userR.Count > 1)  //联房退非主单，改状态
                    {
                        // Unless Cancel_Auto is "yes", automatic charging for this order is
                        // cancelled. A "yes" order skips that step and instead gets a log entry
                        // when the relation update succeeds.
                        if (!"yes".Equals(item.Cancel_Auto))
                        {
                            GetAuto(item.RelaCode, item.OrderNo, hotelCode);//取消自动计费
                        }
                        userw.OrderNo = item.OrderNo;
                        userw.InvoicState = MELREVIO.Server.Common.Constants.JZZT1; //挂帐状态
                        userw.InState = MELREVIO.Server.Common.Constants.RZZT4; //在住订单状态
                        bool x = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(userw, u_qlycode, hotelCode); //更改关联订单表中 状态 为0挂帐

                        #region 锁房取消自动计费添加日志
                        if ("yes".Equals(item.Cancel_Auto))
                        {
                            if (x)
                            {
                                TUCheckInLog checkLogInfo = new TUCheckInLog();
                                checkLogInfo.HotelCode = hotelCode;
                                var user = MELREVIO.Server.Service.Common.User.GetUser();
                                // With no logged-in user the operator is recorded as the
                                // self-service kiosk text, as elsewhere.
                                checkLogInfo.Ip = user != null ? user.Ip : null;
                                checkLogInfo.Creater = user != null ? user.Name : "自助机";
                                checkLogInfo.RoomNo = item.RoomNo;
                                checkLogInfo.OrderNo = item.OrderNo;
                                checkLogInfo.Name = item.Name;
                                checkLogInfo.Price = item.Price;
                                checkLogInfo.BusinessType = Logtype.GetBusinesstype("订单异动日志", "取消自动计费");
                                checkLogInfo.BusinessDetail = "订单异动日志（取消自动计费：房间号：" + checkLogInfo.RoomNo + "房间价格:" + checkLogInfo.Price + ")";
                                checkLogInfo.Bigbusinesstype = checkLogInfo.BusinessType.Substring(0, 2);
                                checkLogInfo.CreateTime = System.DateTime.Now;
                                BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(checkLogInfo); //保存日志
                            }
                        }
                        #endregion
                    }
                    else if (userR.Count == 1)
                    {
                        // Exactly one match means this is the last in-house room. Clearing InState
                        // widens the next search to every order of the group, whatever its state.
                        // With zero matches neither branch runs and ifLinked keeps its earlier
                        // value.
                        userw.InState = null;
                        List<TUOrderRela> gl = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(userw); //获得关联表中关联的所有 订单
                        // Only orders whose invoice state is "0" or "1" are settled together.
                        gl = gl.Where(x => x.InvoicState == "0" || x.InvoicState == "1").ToList();
                        string jgl = "";
                        //获得挂帐订单
                        foreach (TUOrderRela w in gl)
                        {
                            // Builds a quoted, comma-separated list for the WhereInNo filter and
                            // doubles single quotes. Orders A1 and O'B give 'A1','O''B' once the
                            // trailing comma is cut.
                            jgl = jgl + "'" + (w.OrderNo ?? "").Replace("'", "''") + "',";
                        }
                        if (!string.IsNullOrEmpty(jgl))   //去除','分隔符
                        {
                            jgl = jgl.Substring(0, jgl.Length - 1);
                        }
                        // Clearing No makes the balance query cover the whole list instead of this
                        // one order.
                        a.No = null;
                        a.WhereInNo = jgl;
                        decimal yue = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectHAccountsYue(a);// 计算挂帐订单账务
                        decimal auto_yue = 0; //取消订单自动计费 费用
                        if (!"yes".Equals(item.Cancel_Auto))
                        {
                            auto_yue = GetAuto(item.RelaCode, item.OrderNo, hotelCode); //取消自动计费
                        }
                        // The amount returned by GetAuto is subtracted before the check, so a
                        // balance of 150 with 150 of automatic charges gives 0 and passes. Any
                        // non-zero remainder blocks the checkout; with Cancel_Auto "yes", nothing
                        // is subtracted.
                        yue = yue - auto_yue;
                        if (yue != 0)
                        {
                            result = false;
                            throw new Exception("账务未平不能退房");
                        }
                        // Every settled order of the group is stamped with this shift, time and
                        // operator and moved to the JZZT3 invoice state.
                        foreach (TUOrderRela w in gl)
                        {
                            userw.OrderNo = w.OrderNo;
                            userw.InState = MELREVIO.Server.Common.Constants.RZZT4; //续住订单状态
                            userw.InvoicShift = classno;
                            userw.InvoicTime = updateTime;
                            userw.InvoicState = MELREVIO.Server.Common.Constants.JZZT3; //续住订单状态
                            userw.InvoicCreater = MELREVIO.Server.Service.Common.User.GetUser() != null ? MELREVIO.Server.Service.Common.User.GetUser().UserId : "自助机";
                            BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(userw, u_qlycode, hotelCode); //更改关联订单表中 状态 为挂帐

                        }
                        #region 锁房取消自动计费添加日志
                        // Here a "yes" order is always logged; unlike the branch above, the log
                        // does not depend on an update result.
                        if ("yes".Equals(item.Cancel_Auto))
                        {
                            TUCheckInLog checkLogInfo = new TUCheckInLog();
                            checkLogInfo.HotelCode = hotelCode;
                            if (MELREVIO.Server.Service.Common.User.GetUser() != null)
                            {
                                var user = MELREVIO.Server.Service.Common.User.GetUser();
                                checkLogInfo.Ip = user.Ip;
                                checkLogInfo.Creater = user.Name;
                            }
                            else
                            {
                                checkLogInfo.Creater = "自助机";
                            }

                            checkLogInfo.RoomNo = item.RoomNo;
                            checkLogInfo.OrderNo = item.OrderNo;
                            checkLogInfo.Name = item.Name;
                            checkLogInfo.Price = item.Price;
                            checkLogInfo.BusinessType = Logtype.GetBusinesstype("订单异动日志", "取消自动计费");
                            checkLogInfo.BusinessDetail = "订单异动日志（取消自动计费：房间号：" + checkLogInfo.RoomNo + "房间价格:" + checkLogInfo.Price + ")";
                            checkLogInfo.Bigbusinesstype = checkLogInfo.BusinessType.Substring(0, 2);
                            checkLogInfo.CreateTime = DateTime.Now;
                            BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(checkLogInfo); //保存日志
                        }
                        #endregion

                        // ifLinked is never reset inside the loop. Once one order settles a group,
                        // every later order in the list takes the linked branch below, and the
                        // final message reports a linked checkout.
                        ifLinked = true;  //调整标记，退房并删除所有关联表订单
                    }
                    // When a group was just settled, the accounts object has No cleared and
                    // WhereInNo set. CheckOutCommonMethod refills No before computing points.
                    string saveinfo = CheckOutCommonMethod(item, classno, hotelCode, a, u_qlycode, historyOrder); //普通退房
                    if (string.IsNullOrEmpty(saveinfo))
                    {
                        // Both branches remove the order's scheduled job copy and call
                        // SaveBusiness. Orders with source "6" are also sent with InState1 "9"
                        // through SetOrderByAl.
                        var xmlUpdownBusiness = SpringContextHolder<IHXmlUpdownBusiness>.GetObject("HXmlUpdownBusiness");
                        if (ifLinked)
                        {
                            if (item.OrderSource != null && item.OrderSource.Equals("6"))
                            {
                                item.InState1 = "9";
                                xmlUpdownBusiness.SetOrderByAl(item, hotelCode, u_qlycode);
                            }
                            QuartzBusiness.GetInstance().DelJobCopy(item.OrderNo, hotelCode);
                            SaveBusiness(item, hotelCode);
                        }
                        else
                        {
                            if (item.OrderSource != null && item.OrderSource.Equals("6"))
                            {
                                item.InState1 = "9";
                                xmlUpdownBusiness.SetOrderByAl(item, hotelCode, u_qlycode);
                            }
                            QuartzBusiness.GetInstance().DelJobCopy(item.OrderNo, hotelCode);
                            SaveBusiness(item, hotelCode);
                            // Only the non-linked branch pushes the checkout notice, gated by
                            // HouseTx and a non-blank room number, and calls
                            // ThirdPartyCommonMethod with trroom.
                            bool houseTx = HouseTx();
                            if (!string.IsNullOrWhiteSpace(item.RoomNo))
                            {
                                if (houseTx)
                                {
                                    ChannelManager.Instance.PushNotificationMsg(item.RoomNo + "号房间已退房", MsgType.RoomCheckoutHint, new List<Module>() { Module.RoomServer }, MELREVIO.Server.Service.Common.User.GetUser() != null ? MELREVIO.Server.Service.Common.User.GetUser().UserId : "自助机", hotelCode, "无动作");
                                }
                            }
                            ThirdPartyCommonMethod(item, trroom, u_qlycode, hotelCode);
                        }
                    }
                    else
                    {

                        // An error text from CheckOutCommonMethod is thrown and stops the loop.
                        // Orders earlier in the list have already gone through their checkout.
                        result = false;
                        erroStr = saveinfo;
                        throw new Exception(erroStr);
                    }
                }
                //把退房的房间插入到缓存中
                SessionEx.AddRoomListToSeeion(roomList);
                // Every failure above throws, so result is true whenever this point is reached.
                // The message depends only on whether a group was settled.
                if (result && ifLinked != false)
                {
                    erroStr = "联房退房成功";
                }
                else if (result && !ifLinked)
                {
                    erroStr = "退房成功";
                }
                else
                {
                    throw new Exception("退房失败");
                }
                #endregion 

                #endregion
            }
            catch (Exception ex)
            {
                // Only the message text is passed on, so callers receive texts such as "账务未平不能退房"
                // directly.
                throw new Exception(ex.Message);
            }

            return erroStr;
        }
        #endregion


    }
}
