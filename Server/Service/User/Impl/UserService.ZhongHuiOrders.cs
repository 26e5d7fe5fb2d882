/*
 * Holds the part of UserService that reports hotel order status changes to the ZhongHui channel
 * and then keeps local records in step. ZhongHuiOrderAuditing2 builds OrderExamine entries and
 * sends them in one call through ZhonghuiOrderByException.OrdersExceptionMore.
 * ZhongHuiOrderFlashCheckin builds OrderCheckInNoticeRQ entries and sends them through
 * ZhongHuiFlashCheckin.OrderCheckInNoticeRQ. Both can write reservation and room states through
 * UpdatatuReserveState and save a receipt through SaveHXmlUpdown when the hotel has a
 * QlyHotelCode. The audit path also writes one check-in log per order through
 * SaveZhongHuiOrderAuditingLogs.
 */
using MELREVIO.Server.Service.User.Contract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Hotel;
using MELREVIO.Server.Common.MsgPush;
using MELREVIO.Server.Common.User;
using MELREVIO.Server.DataAccess.Exceptions;
using MELREVIO.Server.Models.Common.CBS;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Memeber;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.User.XmlModel.CheckIn;
using MELREVIO.Server.Models.User.XmlModel.MalePay;
using MELREVIO.Server.Models.User.XmlModel.Reserve;
using MELREVIO.Server.Models.User.XmlModel.Reserve.BACK;
using MELREVIO.Server.Models.Utils;

using log4net;
using TopSdk;
using F2FPayDll;
using System.Runtime.Serialization.Json;
using F2FPay;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Quartz;
using Quartz.Impl;
using MELREVIO.Server.MomoPay;
using Aop.Api.Domain;
using H5HotelRefund;
using H5HotelRefund.util;
using F2FPayUnit.util;
using PayUtil;

using System.Security.Cryptography;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.PmsJob;
using MELREVIO.Server.CtripZC.service;
using ctrip.entity;
using MELREVIO.Server.CtripZC;
using System.ServiceModel.Channels;
using MELREVIO.Server.NewModel.CBS;
using MELREVIO.Server.JieLongIMA.Common;
using System.Net.Sockets;
using MELREVIO.Server.NewCommon.Kaba;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.Models.CbsSys;
using MELREVIO.Server.Business.Impl;
using Apache.NMS;
using Apache.NMS.ActiveMQ;
using MsgPush.Contract;

using System.ServiceModel.Description;
using HuaZhu;
namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService : BaseService, IBreakFastService, ICheckInService,
                             IUnitMediService, IUReserveService, IUReserveRoomService,
                             IUOrderService, IUOrderRelaService, IUUserService,
                             IURoomPriceService,
                             IUMemberTypeService,
                             IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService, IUTeamService, IUMaleModelService,
                             IUProjectRelaService, IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService, IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService, IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService, IUNoteBookService
    {
        /// <summary>
        /// For CheckedOut and NoShow it builds one OrderExamine per TUOrder; for any other status
        /// it builds one per reserve room and updates local states. All entries go out in a single
        /// call, and each TUOrder gets a log. It returns exactly "Success" only when the channel
        /// reply contains "Success" and the local update returned an empty string; otherwise it
        /// returns Constants.ERROR0 followed by the reply text. hHotel is dereferenced on every
        /// path, so callers must pass a non-null tureserve whose hotel exists.
        /// </summary>
        public string ZhongHuiOrderAuditing2(List<TUOrder> tuoders, TUReserve tureserve, List<TUReserveRoom> tureserverooms, string residType, NewModel.ZhongHui.Orderstatus orderstatus)
        {
            // This default is always replaced by the channel reply before it is read.
            string result = "审核操作失败！";
            string hotelcode = string.Empty;
            THHotel hHotel = null;
            if (tureserve != null)
            {
                hotelcode = tureserve.Hotelcode;
                // First() throws when no hotel matches the code, so an unknown Hotelcode aborts
                // the method before anything is sent.
                hHotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelcode }).First();
            }

            string strOrderInfo = string.Empty;
            List<NewModel.ZhongHui.OrderExamine> odexmnelist = new List<NewModel.ZhongHui.OrderExamine>();
            // resid becomes the Orderid of each entry and the key of the saved receipt.
            string resid = string.Empty;
            if (tureserve != null)
            {
                resid = tureserve.OrderNo;
            }
            if (orderstatus == NewModel.ZhongHui.Orderstatus.CheckedOut || orderstatus == NewModel.ZhongHui.Orderstatus.NoShow)
            {
                // For these statuses the local order number is looked up again from the
                // reservation matching the first order's ThirdOrderNo. This needs a non-empty
                // tuoders list and an existing reservation, or First() throws.
                resid = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve { Hotelcode = hotelcode, ThirdOrderNo = tuoders[0].ThirdOrderNo }).First().OrderNo;
                foreach (TUOrder ro in tuoders)
                {
                    NewModel.ZhongHui.OrderExamine odexmne = new NewModel.ZhongHui.OrderExamine();
                    odexmne.Subname = ro.Name;
                    // In this branch the given name is the full order name. The reserve-room
                    // branch drops the first character instead.
                    odexmne.Givenname = new string[] { ro.Name };
                    odexmne.Version = "1.0";
                    odexmne.Hotelcode = hHotel.Zhhotelcode;
                    odexmne.HotelName = hHotel.Name;
                    odexmne.Roomno = ro.RoomNo;
                    odexmne.Starttime = Convert.ToDateTime(ro.CheckInTime);
                    odexmne.Endtime = Convert.ToDateTime(ro.DueCheckOutTime);
                    odexmne.Roomtypecode = ro.RoomTypeCode;
                    odexmne.Resid_type = residType;
                    // ZHResid_value carries the channel's order number, and Orderid carries the
                    // local one.
                    odexmne.ZHResid_value = ro.ThirdOrderNo;

                    odexmne.Orderid = resid;  //必传

                    odexmne.Resstatus = orderstatus.ToString();
                    odexmnelist.Add(odexmne);

                }
            }
            else
            {
                // An OrderSource of "3" selects the first label, and any other value, including
                // null, selects the second. The label only feeds the account detail text below.
                string strchMap = tureserve.OrderSource == "3" ? "艺龙" : "携程";
                foreach (TUReserveRoom rr in tureserverooms)
                {
                    NewModel.ZhongHui.OrderExamine odexmne = new NewModel.ZhongHui.OrderExamine();
                    odexmne.Subname = tureserve.Name;
                    // Substring(1) drops the first character, so a name "ABC" is sent with Subname
                    // "ABC" and Givenname "BC". An empty name throws here.
                    odexmne.Givenname = new string[] { tureserve.Name.Substring(1) };
                    odexmne.Version = "1.0";
                    odexmne.Hotelcode = hHotel.Zhhotelcode;
                    odexmne.HotelName = hHotel.Name;
                    string uroomno = string.Empty;
                    // The room number is resolved only when a room is assigned to the reserve
                    // room. Otherwise, or when the room is not found in this hotel, an empty room
                    // number is sent.
                    if (!string.IsNullOrEmpty(rr.RoomCode))
                    {
                        TRRoom tro = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomCode = rr.RoomCode, HotelCode = hotelcode }).FirstOrDefault();
                        if (tro != null)
                        {
                            uroomno = tro.RoomNo;
                        }
                    }
                    odexmne.Roomno = uroomno;
                    odexmne.Starttime = Convert.ToDateTime(tureserve.InTime);
                    odexmne.Endtime = Convert.ToDateTime(tureserve.OutTime);
                    odexmne.Roomtypecode = rr.RoomtypeCode;
                    odexmne.Resid_type = residType;
                    odexmne.ZHResid_value = tureserve.ThirdOrderNo;

                    odexmne.Orderid = tureserve.OrderNo;  //必传

                    odexmne.Resstatus = orderstatus.ToString();
                    odexmnelist.Add(odexmne);
                }

                if (orderstatus == NewModel.ZhongHui.Orderstatus.Confirmed && tureserve.OrderType=="1" && tureserve.State=="4")
                {
                    //钟点房预付的情况
                    
                    if (tureserve.CreditLimit>0&& tureserve.CreditLimit!=null)
                    {
                        THAccounts t = new THAccounts();
                        t.HotelCode = tureserve.Hotelcode;
                        t.No = tureserve.OrderNo;
                        t.ConsumeTime = tureserve.CreateTime;//交易时间
                        // The business type and payment method codes are fixed strings that other
                        // accounting code matches on.
                        t.BusinessType = "YW-JS-DJ-YSQ"; //消费
                        t.BusinessDetail = strchMap + "直连预订金";
                        t.Money = tureserve.CreditLimit;
                        t.Num = 1;//数量

                        // The row is attached to the first shift record with Whether = 0 for the
                        // hotel. Without such a shift, .No is read on null and throws before the
                        // row is saved.
                        string classno = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Whether = 0, Hotelcode = tureserve.Hotelcode }, null).FirstOrDefault().No;
                        t.ClassNo = classno;//班次
                        t.Creater = "System";
                        t.CreateTime = DateTime.Now;
                        t.PaymentMethod = "ZFFS-YSQ";
                        BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(t);
                    }
                }

                // Local reservation and room states are written before the channel is called, so
                // they change even if the channel later rejects the entries. A non-empty return
                // value makes the method report failure even after a channel success.
                strOrderInfo = UpdatatuReserveState(tureserve, orderstatus, tureserverooms);
            }

            // Success is detected as the substring "Success" anywhere in the reply, then
            // normalised to the exact word so the check at the end can compare by equality.
            result = ZhonghuiOrderByException.OrdersExceptionMore(orderstatus, odexmnelist);
            if (result.IndexOf("Success") >= 0)
            {
                result = "Success";
            }
            else
            {
                log.Error("众荟订单审核失败:" + result);

            }

            // Logs are written whatever the outcome, with the reply text embedded. An empty
            // tuoders list writes no log.
            foreach (TUOrder to in tuoders)
            {
                SaveZhongHuiOrderAuditingLogs(to, tureserve, orderstatus, result);//订单审核操作日志
            }

            //回执保存
            THXmlUpdown tu = new THXmlUpdown();
            tu.Hotelcode = hHotel.HotelCode;
            // The hotel is read again only for its QlyHotelCode. Without one, no receipt is
            // stored.
            string flightHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = tu.Hotelcode }).First().QlyHotelCode;
            if (!string.IsNullOrEmpty(flightHotelCode))
            {
                tu.QlyHotelcode = flightHotelCode;
                // The receipt is saved regardless of whether the channel accepted the entries,
                // keyed by resid and the status name.
                SaveHXmlUpdown(tu, BusinessType.ALIPMSMS, "1", string.Empty, resid, orderstatus.ToString(), string.Empty);
            }

            if (result == "Success" && strOrderInfo == string.Empty)
            {
                return result;
            }
            return Constants.ERROR0 + result;
        }


        /// <summary>
        /// A states value of "4" builds one notice per reserve room and marks the reservation
        /// InHouse locally before sending. Any other value builds one notice per TUOrder. On a
        /// reply containing "Success" it stores a receipt and returns "Success"; otherwise it
        /// throws. The catch below also wraps the method's own exception, so a failure message
        /// carries the prefix twice.
        /// </summary>
        public string ZhongHuiOrderFlashCheckin(List<TUOrder> tuorders, TUReserve reserve, List<TUReserveRoom> tureserverooms, string states)
        {
            try
            {
                string hotelCode = string.Empty;
                THHotel hHotel = null;
                if (reserve != null)
                {
                    hotelCode = reserve.Hotelcode;
                    hHotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First();
                }
                //携程参数
                THUser Suser = MELREVIO.Server.Service.Common.User.GetUser();
                // When a current user exists, that user's hotel overrides the reservation's hotel.
                // hHotel is then taken from the user's HHotels list and is null if the code is not
                // in it.
                if (Suser != null)
                {
                    hotelCode = Suser.HotelCode;
                    hHotel = Suser.HHotels.Find(x => x.HotelCode == hotelCode);
                }

                List<NewModel.ZhongHui.OrderCheckInNoticeRQ> list = new List<NewModel.ZhongHui.OrderCheckInNoticeRQ>();
                // Both branches read reserve.OrderNo, so reserve must be non-null on either path.
                if (states == "4")
                {
                    foreach (TUReserveRoom rr in tureserverooms)
                    {
                        NewModel.ZhongHui.OrderCheckInNoticeRQ oc = new NewModel.ZhongHui.OrderCheckInNoticeRQ();
                        oc.HtlConfirmNo = reserve.OrderNo;

                        string uroomno = string.Empty;
                        if (!string.IsNullOrEmpty(rr.RoomCode))
                        {
                            TRRoom tro = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomCode = rr.RoomCode, HotelCode = hotelCode }).FirstOrDefault();
                            if (tro != null)
                            {
                                uroomno = tro.RoomNo;
                            }
                        }
                        oc.Roomno = uroomno;
                        oc.Orderid = reserve.ThirdOrderNo;
                        oc.ZhhotelId = hHotel.Zhhotelcode;
                        list.Add(oc);
                    }

                    // The local state is updated before the notice is sent, and its return value
                    // is ignored. A later channel failure therefore leaves the reservation
                    // InHouse.
                    UpdatatuReserveState(reserve, NewModel.ZhongHui.Orderstatus.InHouse, tureserverooms);
                }
                else
                {


                    foreach (TUOrder tuorder in tuorders)
                    {
                        NewModel.ZhongHui.OrderCheckInNoticeRQ oc = new NewModel.ZhongHui.OrderCheckInNoticeRQ();
                        oc.HtlConfirmNo = reserve.OrderNo;
                        oc.Roomno = tuorder.RoomNo;
                        oc.Orderid = tuorder.ThirdOrderNo;
                        oc.ZhhotelId = hHotel.Zhhotelcode;
                        list.Add(oc);
                    }
                }
                string resid = string.Empty;
                if (reserve != null)
                {
                    resid = reserve.OrderNo;
                }
                else
                {
                    // This lookup runs only when reserve is null. It needs a non-empty tuorders
                    // list and a matching reservation, or First() throws.
                    resid = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve { Hotelcode = hotelCode, ThirdOrderNo = tuorders[0].ThirdOrderNo }).First().OrderNo;
                }

                // states is passed through unchanged, and success is judged by the substring
                // "Success" in the reply.
                string resultinfo = ZhongHuiFlashCheckin.OrderCheckInNoticeRQ(list, states);
                if (resultinfo.IndexOf("Success") >= 0)
                {
                    //回执保存

                    THXmlUpdown tu = new THXmlUpdown();
                    tu.Hotelcode = hHotel.HotelCode;
                    string flightHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = tu.Hotelcode }).First().QlyHotelCode;
                    if (!string.IsNullOrEmpty(flightHotelCode))
                    {
                        tu.QlyHotelcode = flightHotelCode;
                        // The receipt status mirrors the branch taken above: InHouse for "4",
                        // CheckedOut for anything else.
                        if (states == "4")
                        {
                            SaveHXmlUpdown(tu, BusinessType.ALIPMSMS, "1", string.Empty, resid, NewModel.ZhongHui.Orderstatus.InHouse.ToString(), string.Empty);
                        }
                        else
                        {
                            SaveHXmlUpdown(tu, BusinessType.ALIPMSMS, "1", string.Empty, resid, NewModel.ZhongHui.Orderstatus.CheckedOut.ToString(), string.Empty);
                        }
                    }

                    // Assigns and returns the normalised "Success".
                    return resultinfo = "Success";
                }
                else
                {
                    log.Error("携程闪住失败:" + resultinfo);
                    throw new Exception("携程闪住失败:" + resultinfo);
                }
            }
            catch (Exception e)
            {
                log.Error("携程闪住失败:" + e.Message);
                // Every failure, including a lookup exception, reaches the caller as a plain
                // Exception with the message prefixed, and the original stack trace is not kept.
                throw new Exception("携程闪住失败:" + e.Message);
            }
        }


        /// <summary>
        /// Builds and saves one TUCheckInLog for an order. When a reservation is given, its order
        /// number, source, hotel and order type replace the order's own, but the room number always
        /// comes from the order. Creater and Ip default to "system" and the loopback address unless
        /// a current user exists. The return value is whatever SaveUCheckInLog reports.
        /// </summary>
        private bool SaveZhongHuiOrderAuditingLogs(TUOrder uorder, TUReserve tureserve, NewModel.ZhongHui.Orderstatus status, string res)
        {
            TUCheckInLog uCheckInInfo = new TUCheckInLog();
            uCheckInInfo.OrderNo = uorder.OrderNo;
            string OrderSource = uorder.OrderSource;
            string hotelCode = uorder.Hotelcode;
            string roomNo = uorder.RoomNo;
            string OrderType = uorder.OrderType;
            if (tureserve != null)
            {
                OrderSource = tureserve.OrderSource;
                uCheckInInfo.OrderNo = tureserve.OrderNo;
                hotelCode = tureserve.Hotelcode;
                OrderType = tureserve.OrderType;
            }
            uCheckInInfo.Price = 0;
            uCheckInInfo.Creater = "system";
            uCheckInInfo.Ip = "127.0.0.1";
            if (MELREVIO.Server.Service.Common.User.GetUser() != null)
            {
                uCheckInInfo.Creater = MELREVIO.Server.Service.Common.User.GetUser().Name;
                uCheckInInfo.Ip = MELREVIO.Server.Service.Common.User.GetUser().Ip;
            }
            uCheckInInfo.CreateTime = DateTime.Now;

            uCheckInInfo.RoomNo = roomNo;
            // An OrderSource of "3" selects the first channel label, and any other value the
            // second. The label prefixes the log detail text.
            string strchMap = OrderSource == "3" ? "艺龙" : "携程";
            // The switch matches on the enum's name. Each case sets the detail text as label,
            // business kind, log kind, order number, optional room number and the channel result,
            // and derives BusinessType from the business kind and log kind.
            switch (status.ToString())
            {
                case "Confirmed":
                    Constants.Businesstype business0 = Constants.Businesstype.订单;
                    Constants.YdddLog log0 = Constants.YdddLog.确认;

                    uCheckInInfo.BusinessDetail = strchMap + business0 + "（" + log0 + ":" + uCheckInInfo.OrderNo + ",结果:" + res + ")";
                    uCheckInInfo.BusinessType = Logtype.GetBusinesstype(business0.ToString(), log0.ToString());
                    break;
                case "Cancelled":
                    Constants.Businesstype business2 = Constants.Businesstype.订单;
                    Constants.YdddLog log2 = Constants.YdddLog.取消;

                    uCheckInInfo.BusinessDetail = strchMap + business2 + "（" + log2 + ":" + uCheckInInfo.OrderNo + ",结果:" + res + ")";
                    uCheckInInfo.BusinessType = Logtype.GetBusinesstype(business2.ToString(), log2.ToString());
                    break;
                case "InHouse":
                    Constants.Businesstype business3 = Constants.Businesstype.入住;
                    // For InHouse and CheckedOut the log kind depends on OrderSource as well, so
                    // source "3" records a different Rzddlog or TfLog value than the other source.
                    Constants.Rzddlog log3 = OrderSource == "3" ? Constants.Rzddlog.开房 : Constants.Rzddlog.入住;
                    if (string.IsNullOrEmpty(OrderType) && OrderType == "7")
                    { //钟点房类型为7
                        log3 = Constants.Rzddlog.钟点房;
                    }

                    uCheckInInfo.BusinessDetail = strchMap + business3 + "（" + log3 + ":订单号|" + uCheckInInfo.OrderNo + "房间号|" + uCheckInInfo.RoomNo + ",结果:" + res + ")";
                    uCheckInInfo.BusinessType = Logtype.GetBusinesstype(business3.ToString(), log3.ToString());
                    break;
                case "CheckedOut":
                    Constants.Businesstype business4 = Constants.Businesstype.离店;
                    Constants.TfLog log4 = OrderSource == "3" ? Constants.TfLog.离店 : Constants.TfLog.退房;

                    uCheckInInfo.BusinessDetail = strchMap + business4 + "（" + log4 + ":订单号|" + uCheckInInfo.OrderNo + "房间号|" + uCheckInInfo.RoomNo + ",结果:" + res + ")";
                    uCheckInInfo.BusinessType = Logtype.GetBusinesstype(business4.ToString(), log4.ToString());
                    break;
                case "NoShow":
                    Constants.Businesstype business1 = Constants.Businesstype.订单;
                    Constants.YdddLog log1 = Constants.YdddLog.NoShow;

                    uCheckInInfo.BusinessDetail = strchMap + business1 + "（" + log1 + ":" + uCheckInInfo.OrderNo + ",结果:" + res + ")";
                    uCheckInInfo.BusinessType = Logtype.GetBusinesstype(business1.ToString(), log1.ToString());
                    break;
            }
            uCheckInInfo.HotelCode = hotelCode;
            // Bigbusinesstype is the first two characters of BusinessType. A status outside the
            // cases leaves BusinessType unset, and this line then throws.
            uCheckInInfo.Bigbusinesstype = uCheckInInfo.BusinessType.Substring(0, 2);
            return BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(uCheckInInfo);
        }

        /// <summary>
        /// Maps a status to one code for the reservation and one for each reserve room, then writes
        /// them. Room rows are updated only if the reservation update succeeded, and their own
        /// results are not checked. Returns an empty string on success and Constants.ERROR0 when
        /// the reservation update fails. For example, InHouse writes 2 and 2, and NoShow writes 3
        /// to the reservation and 4 to the rooms.
        /// </summary>
        private string UpdatatuReserveState(TUReserve tureserve, NewModel.ZhongHui.Orderstatus status, List<TUReserveRoom> tureserverooms)
        {
            string result = string.Empty;
            bool res = false;
            // Both codes start at 0, so a status not listed below writes 0 to the reservation and
            // all its rooms.
            int ureserveCode = 0;
            int ureserveroomCode=0;
            switch (status.ToString())
            {
                case "Confirmed":
                    ureserveCode = 0;
                    ureserveroomCode = 0;
                    break;
                case "Cancelled":
                    ureserveCode = 1;
                    ureserveroomCode = 1;
                    break;
                // CheckedOut leaves the reservation code at 0. Both codes are always written, so
                // that default overwrites the stored value.
                case "InHouse":
                    ureserveCode = 2;
                    ureserveroomCode = 2;
                    break;
                case "CheckedOut":
                    ureserveroomCode = 3;
                    break;
                case "4":
                    ureserveCode = 3;
                    ureserveroomCode = 4;
                    break;
                case "NoShow":
                    ureserveCode = 3;
                    ureserveroomCode = 4;
                    break;
            }
            // The caller's tureserve object is changed in place, so its State is visible to the
            // caller after the call.
            tureserve.State = ureserveCode.ToString();
            res = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(tureserve);
            if (res)
            {
                foreach (TUReserveRoom rr in tureserverooms)
                {
                    // Each room object in the caller's list is also changed in place before it is
                    // saved.
                    rr.State = ureserveroomCode.ToString();
                    BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(rr);
                }
            }
            else
            {
                result = Constants.ERROR0;
            }
            return result;
        }


    }
}
