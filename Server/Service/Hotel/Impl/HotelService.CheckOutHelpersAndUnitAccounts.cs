/*
 * Carries out the hotel service's check-out steps and its unit-account reconciliation queries.
 * OutCommonMethod handles the money side of a check-out: commission, member balance, member points
 * computed by ComputeMemberPointMethod from the order's accounting totals, a point log, and an SMS
 * queue entry. OutThirdCommonMethod handles the outside effects: an IoT power-off on a worker
 * thread, housekeeping, TV, lock and police notices, a room-state update for orders from source 6,
 * and, through XiezhuCheckOutInfo, a change notice whose fields come from the three code-to-text
 * mappers. The remaining methods read unit account rows through BusinessFacade and drop
 * member-card receipts. The paged query also adds room, guest, hotel and business names to each
 * row.
 */
using System.ServiceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using C = System.Configuration.ConfigurationManager;
using MELREVIO.Server.Core;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using System.Threading;
using System.Collections;
using log4net;
using Quartz;
using MELREVIO.Server.Models.Hotel;
using System.Collections.ObjectModel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Business;
using MELREVIO.Server.Models.Account;
using MELREVIO.Server.Models.Base;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.NewModel.Hotel;
using System.Xml.Linq;
using MELREVIO.Server.NewModel.User;
using MELREVIO.Server.NewModel.WebModel;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Models.Interface;
using MELREVIO.Server.Models.RM;
using MELREVIO.Server.Models.Interface.QP;
using System.Transactions;
using MELREVIO.Server.Models.MemberPoint;
using MELREVIO.Server.Business.MemberPoint;
using MELREVIO.Server.Common;
using MELREVIO.Server.NewModel.Account;
using MELREVIO.Server.NewModel.Xml;
using MsgPush.MelrevioPusher;
using MsgPush.MelrevioPusher.Contract;
using MQ;
using MELREVIO.Server.Service.Push;
using MELREVIO.Server.DataAccess.Interface.Hotel;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.DataAccess.Interface.Common;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.WebService;
using MELREVIO.Server.NewModel.SelfOrder.Response;
using MELREVIO.Server.Business.Sys;
using MELREVIO.Server.Service.MemberPoint;
using MELREVIO.Server.DataAccess.Interface.User;
using MELREVIO.Server.Models.RM.Condition;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.Common.XWGuest;
using MELREVIO.Server.DataAccess.Interface.Account;
using MELREVIO.Server.NewModel.XieZhu.Request;
using MELREVIO.Server.Common.XieZhu;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.Common.WHXML;
namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHotelService
    {
        #region 退房公共方法
        /// <summary>
        /// 退房公共方法
        /// </summary>
        /// <param name="Order">订单model</param>
        /// <param name="u_qlycode">授权码</param>
        /// <param name="accStatData"></param>
        public void OutCommonMethod(TUOrder Order, string hotelCode, string u_qlycode, AccStatData accStatData)
        {


            //会员积分处理
            THAccounts accounts = new THAccounts();

            //传入【入账单位编号】的值,供“佣金处理”方法中会用到
            accounts.No = Order.OrderNo;

            // Commission runs only for orders that carry a MediCode. Before the call, accounts.No
            // already holds the order number, so the commission step can use it.
            if ((!string.IsNullOrWhiteSpace(Order.MediCode)))
            {
                //佣金处理
                Commission(Order, null);
            }

            //将会员积分初始化为0
            int point = 0;
            // An order with a blank MemberAccNo still goes through MemberBalance. It then skips
            // points, the point log and the SMS step below, because all of them sit inside the
            // AccNo check.
            string AccNo = Order.MemberAccNo;
            TMAccrule Accrule = null;
            //会员余额处理
            MemberBalance(Order.OrderNo, hotelCode, u_qlycode, AccNo, Accrule);
            if (!string.IsNullOrWhiteSpace(AccNo))
            {
                // The rule is fetched here only to decide whether points apply at all.
                // ComputeMemberPointMethod fetches the same rule again to do the actual
                // calculation.
                Accrule = GetMemberPointRule(AccNo);
                //积分赋值

                if (!string.IsNullOrWhiteSpace(AccNo))
                {
                    // The comparison on the nullable Id is false when Id is null, so a rule
                    // without an Id awards no points.
                    if (Accrule.Id > 0 && Accrule.Id.HasValue)
                    {
                        if (string.IsNullOrWhiteSpace(accounts.No))
                        {
                            accounts.No = Order.OrderNo;
                        }
                        // Here accounts holds only No, the order number. ComputeMemberPointMethod
                        // searches ledger rows with it and returns the awarded points through
                        // point. CustomAccNo is set only after that search, so it does not narrow
                        // the search.
                        ComputeMemberPointMethod(AccNo, accounts, accStatData, u_qlycode, hotelCode, Order.Cancel_Auto, out point);
                        accounts.CustomAccNo = AccNo;
                        // Only a nonzero point change is logged. A negative value, from automatic
                        // room charges being removed, is logged as well.
                        if (point != 0)
                        {
                            InsertMemberPointLog(AccNo, Order, accounts, point);
                        }
                    }

                }
                //发送入账短信消息
                Models.Hotel.THAccounts condition = new Models.Hotel.THAccounts();
                condition.No = Order.OrderNo;
                condition.HotelCode = hotelCode;
                // The SMS total counts only this order's rows in this hotel whose business type
                // matches YW-SR. For example, two matching rows with Sum 200 and 80 give mon =
                // 280, and a row with a null Sum adds 0.
                condition.BusinessTypeLike = "YW-SR";
                List<Models.Hotel.THAccounts> resultList = BusinessFacade.HAccountsBusiness.SearchHAccounts(condition);
                if (resultList.Any())
                {
                    decimal mon = 0;
                    resultList.ForEach(x =>
                    {
                        mon += x.Sum ?? 0;
                    });
                    // The first member with this account number, or null if none is found, is
                    // passed to the SMS queue together with the points from this check-out and the
                    // total.
                    var userMem = BusinessFacade.UMemberBusiness.SearchUMember(new Models.User.TUMember()
                    {
                        AccNo = AccNo
                    }).FirstOrDefault();
                   
                    // The SMS queue service is fetched from the Spring context by the name
                    // CreateSmsQueue each time this branch runs.
                    var smsSever = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
                    smsSever.CreateMemberConQueue(userMem, point, mon);
                }
                
                
                
            }


        }
        #region 会员积分处理方法
        /// <summary>
        /// 会员积分处理方法
        /// </summary>
        /// <returns></returns>
        public bool ComputeMemberPointMethod(string memberAccNo, THAccounts accounts, AccStatData accStatData, string u_qlycode, string hotelCode, string cancelAuto, out int returnPoint)
        {

            // For cancelAuto "yes", the automatic room charges are taken out of the room-fee
            // total. For example, Ff 300 and AutoFf 100 give sum 200. Any other value, null
            // included, keeps the full Ff.
            decimal? sum;
            if (cancelAuto == "yes")
            {
                sum = accStatData.Ff - accStatData.AutoFf;
            }
            else
            {
                sum = accStatData.Ff;
            }
            //sum为金额相关之和
            decimal? sumTotal = sum + accStatData.Sp;
            float point = 0;
            int intpoint = 0;
            bool flag = false;
            // CustomAccNo is cleared so that the ledger search filters on the other fields of
            // accounts, normally just No. The caller sets CustomAccNo only after this method
            // returns.
            if (!string.IsNullOrWhiteSpace(accounts.CustomAccNo))
            {
                accounts.CustomAccNo = null;
            }
            // sums totals the Sum of every matched ledger row, with null Sums counted as 0. Rule
            // type 2 uses it.
            var entiys = BusinessFacade.HAccountsBusiness.SearchHAccounts(accounts);
            decimal sums = 0;
            entiys.ForEach(x =>
            {
                sums += x.Sum ?? 0;
            });
            //获取会员所持有人的积分规则
            var entity = GetMemberPointRule(memberAccNo);
            // With no rule Id, no points are computed and no member is updated. The method then
            // returns false with returnPoint 0.
            if (entity.Id != null)
            {
                // The cast throws if Daymoney is null, and a Daymoney of 0 makes the division
                // below throw DivideByZeroException.
                decimal daymoney = (decimal)entity.Daymoney;
                // Each rule type picks a base amount, divides it by Daymoney, rounds to 2 decimals
                // and multiplies by Point. For example, sum 200, Daymoney 100 and Point 5 give
                // 2.00 × 5 = 10. A rule type other than 1, 2 or 3 leaves point at 0, but the
                // member update below still runs.
                switch (entity.Accruletype)
                {
                    case "1":
                        point = (float)Math.Round(Convert.ToDouble(sum / daymoney), 2) * (int)entity.Point;
                        break;
                    case "2":
                        // Type 2 uses the ledger total found by the search above.
                        point = (float)Math.Round(Convert.ToDouble(sums / daymoney), 2) * (int)entity.Point;
                        break;
                    case "3":
                        // Type 3 uses room fees plus Sp.
                        point = (float)Math.Round(Convert.ToDouble(sumTotal / daymoney), 2) * (int)entity.Point;
                        break;
                }
                var uMember = BusinessFacade.UMemberBusiness.SearchUMember(new Models.User.TUMember
                {
                    AccNo = memberAccNo
                });
                //返回会员更新是否成功


                if (uMember.Any())
                {
                    var mem = uMember.First();
                    // Convert.ToInt32 rounds the float to the nearest integer, with ties going to
                    // the even value. For example, 12.5 becomes 12 and 13.5 becomes 14.
                    intpoint = Convert.ToInt32(point);
                    // The same integer is added to both TotalScore and RemainPoint, with a null
                    // current value counted as 0, so a negative point lowers both. Only the
                    // member's Id and the two score fields are set on the update model.
                    flag = BusinessFacade.UMemberBusiness.UpdateUMember(new TUMember
                    {
                        TotalScore = (mem.TotalScore ?? 0) + intpoint,
                        RemainPoint = (mem.RemainPoint ?? 0) + intpoint,
                        Id = mem.Id
                    }, u_qlycode, hotelCode);
                }

            }
            // returnPoint is 0 whenever no member was found or no rule applied. The bool result
            // reports only whether the member update succeeded.
            returnPoint = intpoint;
            return flag;
        }
        #endregion
        #endregion
        #region 退房第三方操作解耦
        /// <summary>
        /// 退房第三方操作解耦
        /// </summary>
        /// <param name="Order"></param>
        /// <param name="Room"></param>
        /// <param name="u_qlycode"></param>
        /// <param name="hotelCode"></param>
        public void OutThirdCommonMethod(TUOrder Order, TRRoom Room, string u_qlycode, string hotelCode)
        {
            // Order.Hotelcode is overwritten with the given hotel code before any notifier below
            // reads the order.
            Order.Hotelcode = hotelCode;
            //退房时调用物联退房接口关闭电源
            if (Room != null && !string.IsNullOrWhiteSpace(Order.RoomNo))
            {
                string phoneNumber = null;
                // The phone number comes from the guest record linked by ArchivesNo. Without a
                // nonblank mobile number, the IoT check-out is skipped entirely.
                var uGuest = BusinessFacade.UGuestBusiness.SearchUGuest(new Models.User.TUGuest { ArchivesNo = Order.ArchivesNo }).FirstOrDefault();
                if (uGuest != null)
                {
                    phoneNumber = uGuest.Mobile;
                }


                if (!string.IsNullOrWhiteSpace(phoneNumber))
                {
                    bool lockParameter = true;
                    var rRoom = BusinessFacade.RRoomBusiness.SearchRRoom(new Models.Room.TRRoom
                    {
                        RoomCode = Order.RoomCode,
                        HotelCode = hotelCode
                    }).FirstOrDefault();
                    if (rRoom != null)
                    {
                        // The IoT power-off runs only for rooms whose LockParametert is exactly
                        // "wulian". The room is looked up by RoomCode and hotel, not through the
                        // Room argument.
                        lockParameter = ("wulian".Equals(rRoom.LockParametert));
                        if (lockParameter)
                        {
                            // The call runs on its own thread so that check-out does not wait for
                            // it. Exceptions are caught inside the thread, because an exception
                            // left unhandled on a thread would end the process.
                            ThreadStart start = () =>
                            {
                                try
                                {
                                    MelrevioServiceClient client = new MelrevioServiceClient();
                                    string resultCode = client.checkoutRoom(phoneNumber, Order.RoomNo, u_qlycode);
                                    // Only a result code of "0" counts as success. Any other code
                                    // is logged along with the phone number, room number and
                                    // authorization code that were sent.
                                    if (!"0".Equals(resultCode))
                                    {
                                        log.Error(string.Format("物联退房失败：ResultCode:{0},PostData:{1},{2},{3}", resultCode, phoneNumber, Order.RoomNo, u_qlycode));
                                    }
                                }
                                catch (Exception e)
                                {
                                    log.Error("物联退房接口调用失败：", e);
                                }
                            };
                            Thread t = new Thread(start);
                            t.Name = "物联退房";
                            t.Start();
                        }
                    }
                }

            }
            //客房部消单推送
            OperaRegisterRoom(Order, hostname, Room);
            OperaItvSystemRoom(Order, hostname, Room);
            OperationPrecess(Order, hostname);
            //进行中慧网单审核操作(通知退房)
            AlneRiaOrderAuditing(Order);

            // The police-type record is updated with the current local time as the check-out
            // moment, before the police system report is sent.
            ApiPoliceTypeComm apiPolice = SpringContextHolder<ApiPoliceTypeComm>.GetObject("ApiPoliceTypeComm");
            apiPolice.ApiPoliceTypeUpdate(Order, DateTime.Now);
            //上报警务系统	页面发消息调用客户端发送
            OperationPoliceSystem(Order);



            IHXmlUpdownBusiness xd = SpringContextHolder<IHXmlUpdownBusiness>.GetObject("HXmlUpdownBusiness");
            //如果是来至阿里结账的订单，中文房态处理
            if (Order.OrderSource != null)
            {
                // Order source "6" is the same code that OrderSourceToDesc maps to 去啊. For those
                // orders, InState1 is set to "9" on the order object before it is handed to
                // SetOrderByAl.
                if (Order.OrderSource.Equals("6"))
                {
                    Order.InState1 = "9";
                    xd.SetOrderByAl(Order, hotelCode, u_qlycode);
                }
            }

            //订单详情消失
            TRRoom room = new TRRoom();
            room.RoomNo = Order.RoomNo;
            OperaLockMobileRoom(Order, hotelCode, room);
            
           
            XiezhuCheckOutInfo(Order, Room, hotelCode);
        }
        #endregion

        #region 退房后携程变更订单通知
        /// <summary>
        /// Sends the check-out change notice for the order's main guest and each companion. It runs
        /// only when XiezhuSystems.GetOpen returns true for the hotel. The outer catch covers
        /// GetOpen and starting the thread, and the work itself runs on a background thread with
        /// its own catch.
        /// </summary>
        public void XiezhuCheckOutInfo(TUOrder order, TRRoom Room, string hotelCode)
        {
            try
            {
                XiezhuSystems xw = new XiezhuSystems();
                if (xw.GetOpen(hotelCode))
                {
                    ThreadStart start = () =>
                    {
                        // Any null lookup below (guest, link, hotel, room type, state) or a
                        // missing date or price throws inside the thread; it is caught and logged
                        // there.
                        try
                        {
                        TUGuest guest = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = order.ArchivesNo }).
                                        FirstOrDefault();
                        // Companions are the TUTogether rows whose CheckInNo equals the order
                        // number in this hotel. Each one adds one request after the main guest's.
                        List<TUTogether> togerh = BusinessFacade.UTogetherBusiness.SearchUTogether(new TUTogether { CheckInNo = order.OrderNo, HotelCode = hotelCode });

                        List<OrdernotifyChangeReq> reqList = new List<OrdernotifyChangeReq>();
                        // The group id and name come from the first link row with Islink 1.
                        THLink link = BusinessFacade.HLinkBusiness.SearchHLink(new THLink { Islink = 1 }).FirstOrDefault();
                        THHotel hotel = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).FirstOrDefault();
                        string HotelGroupId = link.LinkCode;
                        string HotelGroupName = link.LinkName;
                        string HotelName = hotel.Name;
                        TRRoomType roomType = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { RoomTypeCode = order.RoomTypeCode, HotelCode = hotelCode }).FirstOrDefault();
                        TUOrderRela state = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { OrderNo = order.OrderNo, Hotelcode = hotelCode }).FirstOrDefault();
                        // The main guest's request takes IDNo and contact data from the guest
                        // record, and its name from the order. Nulls in Mobile, Email or Remark
                        // are sent as empty strings.
                        OrdernotifyChangeReq reqOwner = new OrdernotifyChangeReq
                        {
                            PMSCode = "MELREVIO",
                            IDType = 0,
                            IDNo = guest.CertNo,
                            Name = order.Name,
                            Mobile = guest.Mobile ?? "",
                            Sex = SexIdToString(guest.Sex.ToString()),
                            Email = guest.Email ?? "",
                            CityCode = guest.CertNo.Length < 6 ? "320500" : guest.CertNo.Substring(0, 6),
                            CityName = "",
                            HotelGroupId = HotelGroupId,
                            HotelGroupName = HotelGroupName,
                            HotelId = hotelCode,
                            HotelName = HotelName,
                            RoomType = order.RoomTypeCode,
                            RoomTypeDesc = roomType.RoomTypeTitle,
                            RoomNo = order.RoomNo,
                            OrderNo = order.OrderNo,
                            ResrvMan = order.Name,
                            OrderStatus = state.InState,
                            OrderStatusDesc = OrderStateToDesc(state.InState),
                            CheckInDate = order.CheckInTime.Value.ToString("o"),
                            CheckOutDate = order.DueCheckOutTime.Value.ToString("o"),
                            OrderFrom = OrderSourceToDesc(order.OrderSource),
                            Price = order.Price.Value.ToString(),
                            Remark = order.Remark ?? ""
                        };
                        reqList.Add(reqOwner);

                        foreach (TUTogether guest1 in togerh)
                        {
                            // Each companion's request repeats the order, hotel, room and status
                            // fields of the main guest's request. Only the identity and contact
                            // fields change, and CityCode follows the same six-character rule.
                            OrdernotifyChangeReq req = new OrdernotifyChangeReq
                            {
                                PMSCode = "MELREVIO",
                                IDType = 0,
                                IDNo = guest1.IdNumber,
                                Name = guest1.Name,
                                Mobile = guest1.Mobile ?? "",
                                Sex = SexIdToString(guest1.Sex.ToString()),
                                Email = guest1.Email ?? "",
                                CityCode = guest1.IdNumber.ToString().Length < 6 ? "320500" : guest1.IdNumber.ToString().Substring(0, 6),
                                CityName = "",
                                HotelGroupId = HotelGroupId,
                                HotelGroupName = HotelGroupName,
                                HotelId = hotelCode,
                                HotelName = HotelName,
                                RoomType = order.RoomTypeCode,
                                RoomTypeDesc = roomType.RoomTypeTitle,
                                RoomNo = order.RoomNo,
                                OrderNo = order.OrderNo,
                                ResrvMan = order.Name,
                                OrderStatus = state.InState,
                                OrderStatusDesc = OrderStateToDesc(state.InState),
                                CheckInDate = order.CheckInTime.Value.ToString("o"),
                                CheckOutDate = order.DueCheckOutTime.Value.ToString("o"),
                                OrderFrom = OrderSourceToDesc(order.OrderSource),
                                Price = order.Price.Value.ToString(),
                                Remark = order.Remark ?? ""
                            };
                            reqList.Add(req);
                        }

                        //调用携程退房通知接口
                        if (!xw.OrdernotifyChange(reqList))
                        {
                            log.Error("变更订单通知失败");
                        }
                        }
                        catch (Exception e)
                        {
                            log.Error("退房调用携程变更订单通知接口失败:", e);
                        }
                    };
                    Thread t = new Thread(start);
                    t.Name = "退房调用携程变更订单通知接口线程";
                    // As a background thread, it does not keep the process alive at shutdown. The
                    // IoT thread above is left as a foreground thread.
                    t.IsBackground = true;
                    t.Start();
                }
            }
            catch (Exception ex)
            {
                log.Error("退房调用携程变更订单通知接口失败:" + ex.Message);
            }
        }

        /// <summary>
        /// Maps sex codes 1 and 2 to male and female for the notice. Code 0, any other value and
        /// null all give an empty string.
        /// </summary>
        public string SexIdToString(string sexid)
        {
            string result = "";
            switch (sexid)
            {
                case "0":
                    result = "";
                    break;
                case "1":
                    result = "male";
                    break;
                case "2":
                    result = "female";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Maps order-state codes 0 to 6 to the Chinese labels sent as OrderStatusDesc. An
        /// unmatched or null code gives an empty string.
        /// </summary>
        public string OrderStateToDesc(string orderstate)
        {
            string result = "";
            switch (orderstate)
            {
                case "0":
                    result = "预订";
                    break;
                case "1":
                    result = "取消";
                    break;
                case "2":
                    result = "noshow";
                    break;
                case "3":
                    result = "在住";
                    break;
                case "4":
                    result = "离店";
                    break;
                case "5":
                    result = "临客";
                    break;
                case "6":
                    result = "反结";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Maps the order-source codes 0 to 8 to channel names for OrderFrom. The parameter holds a
        /// source code despite its name, and the default branch turns unknown or null codes into an
        /// empty string.
        /// </summary>
        public string OrderSourceToDesc(string orderstate)
        {
            string result = "";
            switch (orderstate)
            {
                case "0":
                    result = "门店";
                    break;
                case "1":
                    result = "微网";
                    break;
                case "2":
                    result = "携程";
                    break;
                case "3":
                    result = "艺龙";
                    break;
                case "4":
                    result = "去哪儿";
                    break;
                case "5":
                    result = "其他";
                    break;
                case "6":
                    result = "去啊";
                    break;
                case "7":
                    result = "官网";
                    break;
                case "8":
                    result = "中央预订";
                    break;
                default:
                    result = "";
                    break;
            }
            return result;
        }
        #endregion
        #region 对账信息
        /// <summary>
        /// 对账信息
        /// </summary>
        /// <param name="hUnitAccount"></param>
        /// <returns></returns>
        public List<THUnitAccount> SearchHUnitAccount(THUnitAccount hUnitAccount)
        {
            try
            {
                // The caller's HotelCode is always replaced by the logged-in user's hotel, so this
                // query cannot read another hotel's rows.
                var currentuser = MELREVIO.Server.Service.Common.User.GetUser();
                string hotelCode = currentuser.HotelCode;
                hUnitAccount.HotelCode = hotelCode;
                List<THUnitAccount> results = BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(hUnitAccount);
                // Rows whose BusinessDetail is exactly 第三方_收款_会员卡 (third-party member-card
                // receipts) are removed after the query, so they never reach the reconciliation
                // view.
                results.RemoveAll(p => p.BusinessDetail == "第三方_收款_会员卡");
                return results;
            }
            catch (Exception e)
            {
                // The rethrow keeps only the message. Callers get a plain Exception, without the
                // original type or stack trace. The report methods below handle errors the same
                // way.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 零售对账信息
        /// </summary>
        /// <param name="hUnitAccount"></param>
        /// <returns></returns>
        public List<THUnitAccount> LS_SearchHUnitAccount(THUnitAccount hUnitAccount)
        {
            try
            {
                // Unlike SearchHUnitAccount, this retail variant uses the HotelCode already set on
                // the condition instead of the current user's hotel.
                List<THUnitAccount> results = BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(hUnitAccount);
                results.RemoveAll(p => p.BusinessDetail == "第三方_收款_会员卡");
                return results;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// 查询单位挂账明细报表
        /// </summary>
        /// <returns></returns>
        public List<UnitResultPara> SelectUnitGuaDetail(UnitInPara par)
        {
            try
            {
                // Passes the report parameters straight to the business layer. Only the exception
                // wrapping is added here.
                return BusinessFacade.HUnitAccountBusiness.SelectUnitGuaDetail(par);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 查询医药公司挂账明细报表
        /// </summary>
        /// <returns></returns>
        public List<UnitResultPara> SelectMediGuaDetail(UnitInPara par)
        {
            try
            {
                // Same pass-through pattern as the unit report, for the medical-company detail.
                return BusinessFacade.HUnitAccountBusiness.SelectMediGuaDetail(par);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 查询单位医药应收账款报表
        /// </summary>
        /// <returns></returns>
        public List<CommChildReport> SelectTHUnitAndMediYSKAcc(Hashtable table)
        {
            try
            {
                // The Hashtable is passed through unchanged, so its keys must be the ones the
                // business layer reads.
                return BusinessFacade.HUnitAccountBusiness.SelectTHUnitAndMediYSKAcc(table);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion
        /// <summary>
        /// 对账信息
        /// </summary>
        /// <param name="hUnitAccount"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public MELREVIO.Server.Models.Utils.Page<Hashtable> SelectUnitAccountPage(THUnitAccount hUnitAccount, PageUtil pageUtil)
        {
            try
            {
                ObservableCollection<THUnitAccount> accounts = new ObservableCollection<THUnitAccount>();

                // The page's list is the same list of Hashtables the business layer returned, with
                // keys added in place. A null result gives a page whose List is null.
                var page = new Models.Utils.Page<Hashtable>();
                var utm = BusinessFacade.HUnitAccountBusiness.SelectUnitAccountPage(hUnitAccount, pageUtil);
                List<THHotel> hotelList = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel());
                // Settlement names are looked up only among settlements of the requested
                // HotelCode. A row from another hotel whose business type matches no code there
                // gets an empty business name.
                List<THSettlement> settlementList = BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement { HotelCode = hUnitAccount.HotelCode });

                if (utm != null)
                {
                    foreach (Hashtable table in utm)
                    {
                        // Each missing column is read as an empty string, so the checks below
                        // compare against empty values instead of null.
                        string orderNo = table["order_no"] == null ? "" : table["order_no"].ToString();//关联单号
                        string hotel_code = table["hotel_code"] == null ? "" : table["hotel_code"].ToString();//酒店编码
                        string inState = table["in_state"] == null ? "" : table["in_state"].ToString();//入账类型
                        string invoicState = table["invoic_state"] == null ? "" : table["invoic_state"].ToString();//发票状态	****1
                        string mainmark = table["main_mark"] == null ? "" : table["main_mark"].ToString();//标识
                        string business_type = table["business_type"] == null ? "" : table["business_type"].ToString();//业务类型
                        // Walk-in payments, in_state 5, get no room number and the name 临客 without
                        // any order lookup. Hashtable.Add throws if the key already exists, so the
                        // paged query must not return room_no or name itself.
                        if (inState == "5")//1;//为临客交款
                        {
                            table.Add("room_no", "");
                            table.Add("name", "临客");
                        }
                        else
                        {
                            if (invoicState == "2")//2;//为挂账转账时赋予主单的订单
                            {
                                // For transfer rows, invoic_state 2, the lookup switches to
                                // related_order_no. That column must be present on such rows, or
                                // ToString throws.
                                orderNo = table["related_order_no"].ToString();
                            }

                            if (mainmark != "1")
                            {
                                // A non-team row with a blank order number gets no room_no or name
                                // keys at all.
                                if (!string.IsNullOrWhiteSpace(orderNo))
                                {
                                    IList<Hashtable> hashtableList = BusinessFacade.UOrderBusiness.SearchOrderInfo(new TUOrder { OrderNo = orderNo });

                                    if (hashtableList.Count > 0)
                                    {
                                        foreach (Hashtable ht in hashtableList)
                                        {
                                            // When several order rows come back, the ContainsKey
                                            // checks keep the first row's room number and name.
                                            if (!table.ContainsKey("room_no"))
                                            {
                                                string roomNoT = ht["room_no"] == null ? "" : ht["room_no"].ToString();
                                                table.Add("room_no", roomNoT);
                                            }
                                            if (!table.ContainsKey("name"))
                                            {
                                                string name = ht["name"] == null ? "" : ht["name"].ToString();
                                                table.Add("name", name);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // An order number that matches no order is shown like a
                                        // walk-in, with an empty room number and the name 临客.
                                        table.Add("room_no", "");
                                        table.Add("name", "临客");
                                    }
                                }
                            }
                            else
                            {
                                // For main_mark 1, the order number is matched against the team's
                                // RelaCode. The first team supplies the name, and the room number
                                // is left empty. With no matching team, neither key is added.
                                List<TUTeam> utm_team = BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam() { RelaCode = orderNo });
                                if (utm_team.Count > 0)
                                {

                                    if (!table.ContainsKey("room_no"))
                                    {
                                        table.Add("room_no", "");
                                    }
                                    if (!table.ContainsKey("name"))
                                    {
                                        table.Add("name", utm_team.First().TeamName);
                                    }
                                }
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(hotel_code))
                        {
                            // Every nonblank hotel_code on the page is assumed to exist in the
                            // full hotel list. An unmatched code makes FirstOrDefault return null,
                            // and reading Name then throws.
                            string hotelName = hotelList.FirstOrDefault(X => X.HotelCode == hotel_code).Name;
                            table.Add("hotel_name", hotelName);
                        }

                        // A business_type with no matching settlement code, including an empty
                        // type, gets an empty business name.
                        THSettlement settlement = settlementList.FirstOrDefault(X => X.Code == business_type);
                        string businessName = settlement == null ? "" : settlement.Name;
                        table.Add("business_name", businessName);
                    }
                }

                page.List = utm;
                // The page keeps the PageUtil the caller passed in, including any paging data the
                // business layer set on it during the query.
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }


        }
    }
}
