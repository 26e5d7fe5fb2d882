/*
 * Front-desk operations on linked rooms and on stay extensions, written as part of UserService.
 * The three alliance methods work on order relation records. Joining copies the main order's
 * relation code onto each listed order and sets its group mark to "1". Quitting gives each order a
 * fresh serial relation code and clears its mark, and dismissing does the same to every record
 * that shares a code except the last one. SaveProLived extends stays: for each order it records an
 * anomaly, rewrites the order with the new due checkout time and asks ProlongThirdPartyCommand
 * whether the order's source allows the extension, saving only approved orders. The approved
 * orders then go to a background thread that runs ListSnedBreakFast and ThirdPolived; the latter
 * calls OperationPrecess, OperLockMobile and XiezhuProLived for each order.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Activation;
using BusinessDataAccessFacade;
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Lock;
using MELREVIO.Server.Common.PMS;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Common.Model;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.ExceptionsEx;
using MELREVIO.Server.DataAccess.BusinessFacade;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Pos;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.NewService.Common;
using MELREVIO.Server.NewService.Common.Message.Contract;
using WeChat.Contract;
using MELREVIO.Server.NewModel.New;
using MELREVIO.Server.Common.WSBusiness;
using MELREVIO.Server.Common.Operator;
using MELREVIO.Server.Models.Activity;
using MELREVIO.Server.Models.Login;
using MELREVIO.Server.Models.Status;
using MELREVIO.Server.Models.Goods;
using MELREVIO.Server.Models.Parking;
using MELREVIO.Server.Models.Project;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models.Staff;
using MELREVIO.Server.NewModel.WriteOff;
using Account.Contract;
using MELREVIO.Server.NewModel.XieZhu;
using MELREVIO.Server.NewModel.XieZhu.Request;
using MELREVIO.Server.Common.Systems;
using MELREVIO.Server.Common.Enum;
using MELREVIO.Server.DataAccess.WriteOffDataAccess;
using MELREVIO.Server.Models.WriteOff;
using MELREVIO.Server.NewModel.Sys;
using MELREVIO.Server.NewCommon.BaseDal;
using WeCenterMobile.Security.RSA;

namespace MELREVIO.Server.Service.User.Impl
{
    using User = MELREVIO.Server.Service.Common.User;

    /// <summary>
    /// 前台服务
    /// </summary>
    public partial class UserService : BaseService, 
    IBreakFastService, ICheckInService, IUnitMediService, IUReserveService, IUReserveRoomService, IUOrderService, IUOrderRelaService, IUUserService, IURoomPriceService, IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService, IUTeamService, IUMaleModelService, IUProjectRelaService, IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService, IUProtocolPriceService,ISetLinkService,IUBreakfastVoucherService,IUGuestsGoodsManagementService,IUClockService,IUParkingManagementService, IUNoteBookService
    {
        /// <summary>
        /// 加入联房
        /// </summary>
        /// <param name="mainOrderNo">加入联房主客人订单号</param>
        /// <param name="orderNoList">被加入联房的订单号</param>
        /// <returns>操作结果</returns>
        public string SaveAllianceRoom(string mainOrderNo, List<string> orderNoList)
        {
            bool flag = false;
            // This text is returned as is when orderNoList is empty, because nothing in the try
            // block runs then; otherwise the result of the last UpdateUOrderRela call replaces it.
            string result = "加入联房操作失败！";
            try
            {
                if(orderNoList.Count > 0)
                {
                    TUOrderRela ordrela = null;
                    TUOrder order = null;
                    // One log object is created here, and its fields are overwritten for every
                    // order before each SaveUCheckInLog call.
                    TUCheckInLog log = new TUCheckInLog();

                    //获取主酒店的联房编号
                    TUOrderRela modelrsult = SearchUOrderRela(new TUOrderRela { OrderNo = mainOrderNo }).FirstOrDefault();
                    // FirstOrDefault yields null when the main order has no relation record, so
                    // this assignment throws and the catch below reports it with the failure
                    // prefix.
                    modelrsult.GroupMark = "1";
                    result = UpdateUOrderRela(modelrsult);//改变主酒店的团带标识为是
                    if(Constants.SUCCESS.Equals(result))
                    {
                        // Orders are processed in list order, and any failure throws out of the
                        // loop, so the orders after it in the list are not touched.
                        foreach(string orderno in orderNoList)
                        {
                            log.Ip = User.GetUser().Ip;
                            log.Creater = User.GetUser().Name;
                            log.CreateTime = DateTime.Now;
                            ordrela = SearchUOrderRela(new TUOrderRela { OrderNo = orderno }).FirstOrDefault();
                            ordrela.GroupMark = "1";//被加入联房的订单需要更改团带标识为：是
                            log.HotelCode = ordrela.Hotelcode;
                            // Copying the main order's RelaCode is what places this order in the
                            // main order's group. For example, if the main record holds code R1,
                            // every listed order ends up with RelaCode R1 and GroupMark "1".
                            ordrela.RelaCode = modelrsult.RelaCode;
                            result = UpdateUOrderRela(ordrela);
                            if(!Constants.SUCCESS.Equals(result))
                            {
                                throw new Exception(result);
                            }

                            // An order with no matching TUOrder is still relinked but gets no log
                            // entry.
                            order = SearchUOrder(new TUOrder { OrderNo = orderno }).FirstOrDefault();
                            if(order != null)
                            {
                                log.Name = order.Name;
                                log.RoomNo = order.RoomNo;
                                log.OrderNo = order.OrderNo;
                                //B201407010 日志操作类型修改
                                log.BusinessType = "Y3-6";
                                log.BusinessDetail = "订单异动日志(加入联房:/房间:" + order.RoomNo + "加入联房)";
                                log.Bigbusinesstype = "Y3";//异动日志查询使用
                                flag = SaveUCheckInLog(log);//加入联房保存日志
                                if(!flag)
                                {
                                    throw new Exception("加入联房操作保存日志失败！");
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new Exception(result);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is carried over; the caught exception is not attached as the
                // inner exception, so its stack trace is dropped here.
                throw new Exception("加入联房操作失败," + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 退出联房
        /// </summary>
        /// <param name="orderNoList">订单号列表</param>
        /// <returns>操作结果</returns>
        public string QuitAlliance(List<string> orderNoList)
        {
            // This text is returned unchanged when orderNoList is empty.
            string result = "退出联房操作失败！";
            bool flag = false;
            TUCheckInLog log;
            try
            {

                if(orderNoList.Count > 0)
                {
                    TUOrderRela orderRela = null;
                    TUOrder order = null;
                    log = new TUCheckInLog();
                    // Unlike SaveAllianceRoom, the log's hotel code comes from the current user
                    // rather than from each relation record, and the fields shared by all orders
                    // are set once, before the loop.
                    log.HotelCode = User.GetUser().HotelCode;
                    log.Ip = User.GetUser().Ip;
                    log.Creater = User.GetUser().Name;
                    log.CreateTime = DateTime.Now;
                    foreach(string orderNo in orderNoList)
                    {
                        orderRela = SearchUOrderRela(new TUOrderRela { OrderNo = orderNo }).FirstOrDefault();
                        orderRela.GroupMark = null;//设置为空
                        // A fresh serial number from the DDGX sequence gives the order a relation
                        // code of its own, which separates it from the group it shared.
                        orderRela.RelaCode = BusinessFacade.SerialNoBusiness.GetSerialNo(Constants.DDGX);//重新给关系编号赋值
                        result = UpdateUOrderRela(orderRela);
                        if(!Constants.SUCCESS.Equals(result))
                        {
                            throw new Exception(result);
                        }

                        order = SearchUOrder(new TUOrder { OrderNo = orderNo }).FirstOrDefault();
                        if(order != null)
                        {
                            log.Name = order.Name;
                            log.RoomNo = order.RoomNo;
                            log.OrderNo = order.OrderNo;
                            //B201407010 日志操作类型修改
                            log.BusinessType = "Y3-8";
                            // The detail text embeds DateTime.Now formatted with the server's
                            // current culture, in addition to the CreateTime field.
                            log.BusinessDetail = "订单异动日志(退出联房:/房间:" + order.RoomNo + "退出联房/操作时间：" + DateTime.Now + ")";
                            log.Bigbusinesstype = "Y3";
                            flag = SaveUCheckInLog(log);
                            if(!flag)
                            {
                                throw new Exception("退出联房操作保存日志失败！");
                            }
                        }
                        else
                        {
                            // A missing order aborts the whole call, and the exception message is
                            // the current result text.
                            throw new Exception(result);
                        }
                    }
                }
            }
            catch (Exception ex){
                throw new Exception("退出联房操作失败," + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 解散联房
        /// </summary>
        /// <param name="relaCode">联房编号</param>
        /// <returns>操作结果</returns>
        public string DismissAlliance(string relaCode)
        {
            // This text is returned as is when no record carries relaCode.
            string result = "解散联房操作失败";
            try
            {
                List<TUOrderRela> list = SearchUOrderRela(new TUOrderRela
                {
                    RelaCode = relaCode,
                });

                foreach(TUOrderRela data in list)
                {
                    // Every record except the last gets a new serial relation code, so the last
                    // keeps relaCode and the others each stand alone. For example, with records A,
                    // B and C, A and B get new DDGX numbers while C keeps relaCode.
                    if(list.IndexOf(data) != list.Count - 1)
                    {
                        data.RelaCode = BusinessFacade.SerialNoBusiness.GetSerialNo(Constants.DDGX);
                    }
                    // GroupMark is cleared on all records, including the one that keeps the old
                    // code.
                    data.GroupMark = null;
                    result = UpdateUOrderRela(data);
                 

                    if(!Constants.SUCCESS.Equals(result))
                    {
                        throw new Exception(result);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("解散联房操作失败," + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 设置房间经理
        /// 备注：不用于房间管理进入，日志没有插入（目前用于首页总台）
        /// </summary>
        /// <param name="listorder"></param>
        public void SetRoomManager(List<TUOrder> listorder)
        {
            // Each order is written back directly through UOrderBusiness.UpdateUOrder, with no
            // result check and no change-log entry.
            foreach (TUOrder order in listorder)
            {
                BusinessFacade.UOrderBusiness.UpdateUOrder(order);
            }
            // The room codes of the changed orders go to SessionEx.AddRoomListToSeeion only when
            // there was at least one order.
            if (listorder.Count>0)
            {
                SessionEx.AddRoomListToSeeion(listorder.Select(P => P.RoomCode).ToList());
            }
        }     

        /// <summary> 预离续房
        /// </summary>
        /// <param name="listorder">listorder</param>
        /// <returns>赋值条码</returns>
        public string SaveProLived(List<ProliveOrder> listorder, out Dictionary<string, bool> resultroomtypes, out string resultroomtip, out string thirdresult, out List<ProliveOrder> listproorder)
        {
            // The user id is read here and captured by the background thread started below, which
            // passes it to ListSnedBreakFast.
            string userId = User.GetUser().UserId;
            string code = string.Empty;
            // All out parameters are initialised first, so they hold defined values even when
            // listorder is empty.
            resultroomtypes = new Dictionary<string, bool>();
            resultroomtip = string.Empty;
            thirdresult = string.Empty;
            listproorder = new List<ProliveOrder>();

            List<CheckInRoomPara> clist = new List<CheckInRoomPara>();
            try
            {
                string qlyhotelcode=string.Empty;     
                List<string> roomcodelist = new List<string>();
                List<TUOrder> listproviorder = new List<TUOrder>();
                // QlyHotelCode is looked up once, from the first order's hotel, and used for the
                // anomaly records of every order. First() throws if no hotel matches.
                if (listorder.Count > 0)
                {
                    qlyhotelcode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel
                    {
                        HotelCode = listorder.First().Hotelcode
                    }).First().QlyHotelCode;
                }
                foreach (var item in listorder)
                {
                    ProliveOrder SetLiveOrder = new ProliveOrder();
                    /* 计算相差天数 */
                    int intAddDays = (Convert.ToDateTime(item.Plivedate) - Convert.ToDateTime(item.DueCheckOutTime)).Days;
                    // The intAddDays value above is the whole-day difference between the requested
                    // and the current due checkout. TimeSpan.Days truncates, so moving from the
                    // 10th at 12:00 to the 12th at 12:00 gives 2, while a gap of 1 day 23 hours
                    // gives 1. First() here throws for an unknown order number and aborts the
                    // batch.
                    TUOrder order = SearchUOrder(new TUOrder { OrderNo = item.OrderNo }).First();
                    // modifyOrder refers to the same object as order, so every assignment below
                    // also changes order.
                    TUOrder modifyOrder = order;
                    #region 保存异常
                    // The anomaly is saved before ProlongThirdPartyCommand runs, so it is recorded
                    // even when the extension is later refused.
                    TRAnomaly anomaly = new TRAnomaly()
                    {
                        AnomalyTypeCode = "YD-XZ",
                        RoomCode = order.RoomCode,
                        Employee = User.GetUser().Name,
                        HotelCode = order.Hotelcode
                    };

                    //调用续房接口（记录异常）
                    BusinessFacade.RAnomalyBusiness.SaveRAnomaly(anomaly, qlyhotelcode,order.Hotelcode);

                    #endregion
                  
                        #region 添加新订单
                        // Days grows by the added days. For example, a 3-day stay extended by 2
                        // becomes 5, and ProlongThirdPartyCommand sees this new total.
                        modifyOrder.Days = (modifyOrder.Days + intAddDays);
                        // The room record is stored on the incoming item, not on the order.
                        item._room = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom()
                        {
                            RoomCode = order.RoomCode
                        }).First();
                        // The fields from here on are copied from the submitted item. OrderType,
                        // OrderSource and ThirdOrderNo keep the stored order's values, because
                        // modifyOrder and order are the same object.
                        modifyOrder.DueCheckOutTime = item.Plivedate;
                        modifyOrder.Id = item.Id;
                        modifyOrder.OrderNo = item.OrderNo;
                        modifyOrder.Hotelcode = item.Hotelcode;
                   
                        modifyOrder.Name = item.Name;
                        modifyOrder.Spell = item.Spell;
                        modifyOrder.CredTypeCode = item.CredTypeCode;
                        modifyOrder.StandardType = item.StandardType;
                        modifyOrder.Email = item.Email;
                        modifyOrder.RoomNo = item.RoomNo;
                        modifyOrder.RoomTypeCode = item.RoomTypeCode;
                        modifyOrder.Standard = item.Standard;
                        modifyOrder.Price = item.Price;
                        modifyOrder.MarketType = item.MarketType;
                        modifyOrder.Channel = item.Channel;
                        modifyOrder.CheckInTime = item.CheckInTime;
                        modifyOrder.Secrecy = item.Secrecy;
                        modifyOrder.Address = item.Address;
                        modifyOrder.Others = item.Others;
                        modifyOrder.IsHandPrice = item.IsHandPrice;
                        modifyOrder.CallLevel = item.CallLevel;
                        modifyOrder.AccountTo = item.AccountTo;
                        modifyOrder.FreeTalk = item.FreeTalk;
                        modifyOrder.CreateTime = item.CreateTime;
                        modifyOrder.MemberAccNo = item.MemberAccNo;
                        modifyOrder.UnitAccNo = item.UnitAccNo;
                        modifyOrder.InClassNo = item.InClassNo;
                        modifyOrder.InCreater = item.InCreater;
                        modifyOrder.Salesman = item.Salesman;
                        modifyOrder.InvoiceNo = item.InvoiceNo;
                        modifyOrder.ParkNo = item.ParkNo;
                        modifyOrder.NeedBreakfast = item.NeedBreakfast;
                        modifyOrder.Breakfast = item.Breakfast;
                        modifyOrder.Remark = item.Remark;
                        modifyOrder.ActivityCode = item.ActivityCode;
                        modifyOrder.GuaranteeNo = item.GuaranteeNo;
                        modifyOrder.ArchivesNo = item.ArchivesNo;
                        modifyOrder.MediCode = item.MediCode;
                        modifyOrder.RoomManageState = item.RoomManageState;
                        modifyOrder.RoomManageRemark = item.RoomManageRemark;
                        modifyOrder.RelaCode = item.RelaCode;
                        //2014-06-25 ---该订单是否是第三方加上 _tuorder.OrderType
                        if (order != null)
                        {
                            modifyOrder.OrderType = order.OrderType;
                            modifyOrder.OrderSource = order.OrderSource;//B201403055 预离时来源应为第三方 20140616
                            modifyOrder.ThirdOrderNo = order.ThirdOrderNo; // 第三方订单号变更
                        }
                        #endregion

                        #region 第三方
                        // The order is saved and added to the lists only when this check returns
                        // SUCCESS. A refused order is skipped and thirdresult keeps its message,
                        // though the result for a later order overwrites it.
                        thirdresult = ProlongThirdPartyCommand(modifyOrder, intAddDays );
                        if (thirdresult == Constants.SUCCESS)
                        {
                            //保存订单数据 结束
                            UpdateorAddUOrder(modifyOrder);

                            // listproorder returns the approved items to the caller, roomcodelist
                            // feeds the session update, and listproviorder feeds the background
                            // thread.
                            listproorder.Add(item);
                            roomcodelist.Add(order.RoomCode);
                            listproviorder.Add(modifyOrder);

                            // Because order and modifyOrder are one object, this sets Days on the
                            // instance just added to listproviorder. The background steps
                            // therefore see the number of added days, for example 2, rather than
                            // the new total.
                            order.Days = intAddDays;
                        }
                        #endregion
                    }
                

                // The room codes of all approved orders are passed to
                // SessionEx.AddRoomListToSeeion after the loop, even when none were approved.
                SessionEx.AddRoomListToSeeion(roomcodelist);
                // The notifications to other systems run on a background thread after the saves,
                // so the call returns without waiting for them. Any exception raised there is
                // logged and never reaches the caller.
                new Thread(() =>
                {
                    try
                    {
                        ListSnedBreakFast(listproviorder, userId);
                        ThirdPolived(listproviorder);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex.Message, ex);
                    }
                }) { Name = "第三方系统对接的调用", IsBackground = true }.Start();
            }
            catch (Exception)
            {
                // Exceptions are rethrown unchanged, with their stack trace intact.
                throw;
            }

            // SUCCESS is returned even when some or all orders were refused, so callers must
            // inspect listproorder and thirdresult to see which orders went through.
            return Constants.SUCCESS;
        }
        /// <summary>
        /// 添加叫早
        /// </summary>
        /// <param name="listorder"></param>
        /// <param name="userId"></param>
        public void ListSnedBreakFast(List<TUOrder> listorder, string userId)
        {
            // Each order is passed to SendBreakFast with the same fixed remaining arguments and a
            // new empty TUBreakfastVoucher. An exception from one order stops the loop for the
            // orders after it.
            foreach (TUOrder order in listorder)
            {
                SendBreakFast(order, false, null, userId, new TUBreakfastVoucher(), false);
            }
        }
        /// <summary>
        /// For each order, OperationPrecess, OperLockMobile and XiezhuProLived run in that
        /// sequence. An exception from the first two propagates to the caller and skips the
        /// remaining orders, while XiezhuProLived catches its own exceptions.
        /// </summary>
        public void ThirdPolived(List<TUOrder> listorder)
        {
            foreach(TUOrder order in listorder)
            {
                OperationPrecess(order);
                OperLockMobile(order);
                XiezhuProLived(order, order.Hotelcode);
            }
        }
        /// <summary>
        /// 携程续房
        /// </summary>
        /// <param name="order"></param>
        /// <param name="hotelCode"></param>
        public void XiezhuProLived(TUOrder order,string hotelCode)
        {
            try
            {
                XiezhuSystems xiezhuSys = new XiezhuSystems();
                // Nothing is sent unless xiezhuSys.GetOpen returns true for this hotel.
                if (xiezhuSys.GetOpen(hotelCode))
                {
                    // The notification is built and sent on a further thread. Exceptions thrown
                    // inside it are caught and logged there, since the try block below only
                    // covers the thread start.
                    ThreadStart ts = () =>
                    {
                      try
                      {
                        /* 主客人信息*/
                        TUGuest userguest = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = order.ArchivesNo }).FirstOrDefault();
                        /* 同住人信息*/
                        var orderTogetherlist = BusinessFacade.UTogetherBusiness.SearchUTogether(new TUTogether() { CheckInNo = order.OrderNo, HotelCode = hotelCode });
                        /* 入住信息*/
                        List<OrdernotifyChangeReq> ret = new List<OrdernotifyChangeReq>();
                        // HotelGroupId and HotelGroupName come from the first link record whose
                        // Islink is 1, whatever the hotel.
                        THLink ulink = BusinessFacade.HLinkBusiness.SearchHLink(new THLink { Islink = 1 }).FirstOrDefault();
                        THHotel model = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).FirstOrDefault();
                        /* 酒店分店编码 */
                        String HotelGroupId = ulink.LinkCode;
                        /* 酒店分店名称 */
                        string HotelGroupName = ulink.LinkName;
                        // model, roomtype, modelrsult, userguest and ulink all come from
                        // FirstOrDefault, so a missing record shows up as a
                        // NullReferenceException, which the catch inside the lambda logs.
                        string HotelName = model.Name;
                        TRRoomType roomtype = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { RoomTypeCode = order.RoomTypeCode, HotelCode = hotelCode }).FirstOrDefault();
                        TUOrderRela modelrsult = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { OrderNo = order.OrderNo, Hotelcode = hotelCode }).FirstOrDefault();

                        // The main guest's entry is the first in ret. CityCode is the first six
                        // characters of the ID number, so an ID beginning "ABCDEF" gives "ABCDEF",
                        // and it falls back to the fixed "320500" when the number is shorter than
                        // six characters. Dates use the round-trip "o" format, and null mobile,
                        // email and remark become empty strings.
                        OrdernotifyChangeReq Cmodel = new OrdernotifyChangeReq
                        {
                            PMSCode = "MELREVIO",
                            IDType = 0,
                            IDNo = userguest.CertNo,
                            Name = order.Name,
                            Mobile = userguest.Mobile == null ? "" : userguest.Mobile,
                            Sex = SexIdToString(userguest.Sex.ToString()),
                            Email = userguest.Email == null ? "" : userguest.Email,
                            CityCode = userguest.CertNo.Length < 6 ? "320500" : userguest.CertNo.Substring(0, 6),
                            CityName = "",/* 客人信息没有城市名称 */
                            HotelGroupId = HotelGroupId,
                            HotelGroupName = HotelGroupName,
                            HotelId = hotelCode,
                            HotelName = HotelName,
                            RoomType = order.RoomTypeCode,
                            RoomTypeDesc = roomtype.RoomTypeTitle,
                            RoomNo = order.RoomNo,
                            OrderNo = order.OrderNo,
                            ResrvMan = order.Name,
                            OrderStatus = modelrsult.InState,
                            OrderStatusDesc = OrderStateToDesc(modelrsult.InState),
                            CheckInDate = order.CheckInTime.Value.ToString("o"),
                            CheckOutDate = order.DueCheckOutTime.Value.ToString("o"),
                            OrderFrom = OrderSourceToDesc(order.OrderSource),
                            Price = order.Price.Value.ToString(),
                            Remark = order.Remark == null ? "" : order.Remark,
                        };
                        ret.Add(Cmodel);
                        /*同住人 */
                        foreach (var item in orderTogetherlist)
                        {
                            // Each co-resident gets one entry. It shares the hotel, room, order
                            // and date fields with the main guest's entry and takes IDNo and
                            // CityCode from item.IdNumber, using the same six-character rule.
                            OrdernotifyChangeReq Amodel = new OrdernotifyChangeReq
                            {
                                PMSCode = "MELREVIO",
                                IDType = 0,
                                IDNo = item.IdNumber,
                                Name = item.Name,
                                Mobile = item.Mobile == null ? "" : item.Mobile,
                                Sex = SexIdToString(item.Sex.ToString()),
                                Email = item.Email == null ? "" : item.Email,
                                CityCode = item.IdNumber.ToString().Length < 6 ? "320500" : item.IdNumber.ToString().Substring(0, 6),
                                CityName = "",/* 客人信息没有城市名称 */
                                HotelGroupId = HotelGroupId,
                                HotelGroupName = HotelGroupName,
                                HotelId = hotelCode,
                                HotelName = HotelName,
                                RoomType = order.RoomTypeCode,
                                RoomTypeDesc = roomtype.RoomTypeTitle,
                                RoomNo = order.RoomNo,
                                OrderNo = order.OrderNo,
                                ResrvMan = order.Name,
                                OrderStatus = modelrsult.InState,
                                OrderStatusDesc = OrderStateToDesc(modelrsult.InState),
                                CheckInDate = order.CheckInTime.Value.ToString("o"),
                                CheckOutDate = order.DueCheckOutTime.Value.ToString("o"),
                                OrderFrom = OrderSourceToDesc(order.OrderSource),
                                Price = order.Price.Value.ToString(),
                                Remark = order.Remark == null ? "" : order.Remark,
                            };
                            ret.Add(Amodel);
                        }
                        // A false result is only logged, and the order change already saved stays
                        // in place.
                        if (!xiezhuSys.OrdernotifyChange(ret))
                        {
                            log.Error("续房调用携程变更订单通知接口失败");
                        }
                      }
                      catch (Exception ex)
                      {
                          log.Error("续房调用携程变更订单通知接口失败:" + ex.Message, ex);
                      }
                    };
                    // As a background thread it does not keep the process alive.
                    new Thread(ts) { Name = "续房调用携程变更订单通知接口线程", IsBackground = true }.Start();
                }
            }
            catch (Exception ex)
            {
                // This catch covers only GetOpen and the thread start, and unlike the inner
                // handler it logs the message without the exception object.
                log.Error("续房调用携程变更订单通知接口失败:" + ex.Message);
            }
        }
        /// <summary>
        /// 第三方订单续住处理处理
        /// </summary>
        /// <param name="order">订单</param>
        /// <param name="plivedays">天数</param>
        /// <returns>结果</returns>
        private string ProlongThirdPartyCommand(TUOrder order, int plivedays)
        {
            // The default is SUCCESS, so any order whose OrderSource or OrderType is not "6" is
            // allowed with no further checks.
            string resultrope = Constants.SUCCESS;
            /* 信用住 */
            switch (order.OrderSource)
            {
                case "6":
                    switch (order.OrderType)
                    {
                        // When OrderNo equals ThirdOrderNo, the order is refused once its total
                        // Days exceeds 1; otherwise a limit of 9 applies to the total after the
                        // extension. For example, 3 days extended by 2 gives Days 5, which the
                        // first branch refuses and the second passes on to CreditCheckInExtend
                        // with 2.
                        case "6":
                            //信用住断网处理
                            if (order.OrderNo == order.ThirdOrderNo)
                            {
                                if (order.Days.Value > 1)
                                {
                                    resultrope = "线上信用住订单不能续住";
                                }
                            }
                            else
                            {
                                if (order.Days.Value > 9)
                                {
                                    resultrope = "线下信用住订单续住不能超过9天";
                                }
                                else
                                {
                                    // CreditCheckInExtend receives only the added days, not the
                                    // new total.
                                    string thirdResult = CreditCheckInExtend(order, plivedays);
                                    if (thirdResult != Constants.SUCCESS)
                                    {
                                        //日志记录续住失败
                                        TUCheckInLog creditlog = new TUCheckInLog();
                                        //日志类型赋值
                                        creditlog.HotelCode = order.Hotelcode;
                                        // The failure is written to the check-in log under type
                                        // Y3-0 before the refusal text is returned, and the result
                                        // of SaveUCheckInLog is not checked. Name holds the
                                        // current user's name, not the guest's.
                                        creditlog.Ip = User.GetUser().Ip;
                                        creditlog.Name = User.GetUser().Name;
                                        creditlog.RoomNo = order.RoomNo;
                                        creditlog.OrderNo = order.OrderNo;
                                        creditlog.Price = order.Price;
                                        //日志类型赋值截
                                        creditlog.BusinessType = "Y3-0";
                                        creditlog.BusinessDetail =
                                            "订单异动日志/信用住订单续住失败/" +
                                            "房间号:" + creditlog.RoomNo +
                                            "/金额：" + creditlog.Price + ")";
                                        creditlog.Bigbusinesstype = "Y3";//异动日志查询
                                        creditlog.CreateTime = DateTime.Now;
                                        SaveUCheckInLog(creditlog);
                                        if (thirdResult != Constants.SUCCESS)
                                        {
                                            resultrope = "信用住延住失败";
                                        }
                                    }
                                    else
                                    {
                                        resultrope = Constants.SUCCESS;
                                    }
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            // SaveProLived receives this text as thirdresult, and any value other than SUCCESS
            // keeps the order from being saved.
            return resultrope;
        }
    }
}
