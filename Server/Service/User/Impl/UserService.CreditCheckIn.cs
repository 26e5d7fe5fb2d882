/*
 * Part of the user service that handles credit-based check-in orders and reports checked-in guests
 * to police systems. The three credit methods look up the hotel's QlyHotelCode and build an AliAPI
 * client from it. They then create, update, qualify or extend the online order through Top.Api
 * request objects and write the outcome back through UOrderBusiness. ApiPoliceTypeSave copies each
 * main guest and companion into the local table for the configured police interface. It then
 * pushes the same check-ins to a second, per-hotel police service on a background thread and logs
 * failures rather than throwing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Provider.Sql;
using log4net;
using MELREVIO.Server.Models.MemberDataExport;
using MELREVIO.Server.Models.MemberAttribute;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.MRC;
using MELREVIO.Server.NewModel.ApiPolice;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.NewCommon.ApiPolice.InterfaceFile;
using System.Transactions;
using MELREVIO.Server.DataAccess.BusinessDataAccessFacade;
using MELREVIO.Server.DataAccess.IBaseDataAccessFacade;
using Top.Api.Request;
using Top.Api.Response;
using MELREVIO.Server.Service.SmallFunction;
using MELREVIO.Server.Service.BreakfastNew;
using System.Threading;
using System.Xml.Serialization;
using MELREVIO.MsgPush.Contract;
using MsgPushProxy;
using MsgPushContract;

namespace MELREVIO.Server.Service.User.Impl
{
    /// <summary>
    /// 用户服务实现类
    /// </summary>
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService, IUReserveService, IUReserveRoomService, IUOrderService, IUOrderRelaService, IUUserService, IURoomPriceService, IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService, IUTeamService, IUMaleModelService, IUProjectRelaService, IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService, IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService, IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService, IUNoteBookService
    {
        #region 信用住
        /// <summary>
        /// 处理信用住预订 已生成订单又取消下 对应的车牌不能修改
        /// </summary>
        /// <param name="tuOrder">前台订单信息</param>
        /// <param name="tuReserve">预订信息</param>
        /// <param name="client">入住人信息（主客）</param>
        /// <returns></returns>
        public string HandleCreditCheckIn(TUOrder tuOrder, TUReserve tuReserve, TUGuest client)
        {
            // The hotel comes from the logged-in user, not from the order; First throws if the
            // hotel search returns no row, and nothing in this method catches it.
            string hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            string qlyHotelCode = SpringContextHolder<IHotelService>.GetObject("HotelService").SearchHHotel(new THHotel() { HotelCode = hotelcode }).First().QlyHotelCode;
            AliAPI AliAPI = new AliAPI(qlyHotelCode);
            // Stays empty if the platform update call returns null, so an empty string means no
            // answer was received.
            string responseResult = string.Empty;
            // Defaulting a missing check-in time to now lets the update request below format a
            // check-in date, and passes a time on to CreateOrder.
            if (tuOrder.CheckInTime == null)
            {
                tuOrder.CheckInTime = DateTime.Now;
            }
            // Only orders from source "6" are marked with InState1 "5" and passed to SetOrderByAl
            // before the platform call; every other source goes straight to order creation in the
            // else branch.
            if (tuReserve.OrderSource == "6") // 信用住来源在线
            {
                tuOrder.InState1 = "5"; //新增开房状态为代确认中
                SetOrderByAl(tuOrder);
                // OrderType "6" is the value a successful creation writes back below, together
                // with the platform Tid in ThirdOrderNo, so such an order is updated on the
                // platform instead of being created again.
                if(tuReserve.OrderType=="6")
                {
                    //信用住订单更新入住状态
                    Top.Api.Request.XhotelOrderAlipayfaceUpdateRequest request = new Top.Api.Request.XhotelOrderAlipayfaceUpdateRequest();
                    // long.Parse throws on a null or non-numeric ThirdOrderNo, and DueCheckOutTime
                    // must have a value for the checkout date below; neither failure is caught
                    // here.
                    request.Tid = long.Parse(tuOrder.ThirdOrderNo);//信用住订单号
                    request.OptType = 3;//操作类型
                    // Only the date part is sent, so a check-in at any time of day reports the
                    // same calendar day.
                    request.CheckinDate = tuOrder.CheckInTime.Value.Date.ToString("yyyy-MM-dd");//入住日期
                    request.CheckoutDate = tuOrder.DueCheckOutTime.Value.Date.ToString("yyyy-MM-dd");//离店日期
                    Top.Api.Response.XhotelOrderAlipayfaceUpdateResponse response = AliAPI.UpdateOnlineOrder(request);//更新信用住订单
                    if (response != null)
                    {
                        if (response.IsError)
                        {
                            responseResult = "更新信用住订单入住状态失败：" + response.SubErrCode + "," + response.SubErrMsg;
                            log.Error("更新信用住订单入住状态失败:" + response.SubErrCode + "," + response.SubErrMsg);
                        }
                        else
                        {
                            responseResult = Constants.SUCCESS;
                            // The room is added to the session list only after the platform
                            // confirms the update.
                            SessionEx.AddRoomListToSeeion(tuOrder.RoomCode);
                        }
                    }
                }
                else
                {
                    Top.Api.Response.XhotelOrderAlipayfaceCreateResponse response = CreateOrder(tuOrder,client);
                    // A null response is reported as a missing hotel code, and OrderType is reset
                    // to empty so the order is not left marked as a credit order.
                    if (response == null)
                    {
                        responseResult = "创建信用住订单失败:酒店代码为空";
                        log.Error("创建信用住订单失败:酒店代码为空");
                        BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrder(new TUOrder()
                        {
                            Id = tuOrder.Id,
                            OrderType = ""
                        });
                        return responseResult;
                    }
                    // The error path clears OrderType the same way, but it does not return early
                    // and reaches the common return with the error text.
                    if (response.IsError)
                    {
                        responseResult = "创建信用住订单失败:" + response.SubErrCode + "," + response.SubErrMsg;
                        log.Error("创建信用住订单失败:" + response.SubErrCode + "," + response.SubErrMsg);
                        BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrder(new TUOrder()
                        {
                            Id = tuOrder.Id,
                            OrderType = ""
                        });
                    }
                    else
                    {
                        responseResult = Constants.SUCCESS + ":" + response.Remark;

                        SessionEx.AddRoomListToSeeion(tuOrder.RoomCode);

                        // The success write-back stores OrderType "6", the source and the platform
                        // Tid, so a later call takes the update path. CreditLimit is the guarantee
                        // amount divided by 100, for example 30000 becomes 300, because platform
                        // amounts are sent multiplied by 100. RoomCreditLimit is price times days
                        // and is null if either is null.
                        BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrder_offline(new TUOrder()
                        {
                            Id = tuOrder.Id,
                            OrderType = "6",
                            OrderSource = tuReserve.OrderSource,
                            ThirdOrderNo = response.Tid.ToString(),//淘宝生成的订单号
                            CreditLimit = Convert.ToDecimal(response.GuaranteeAmout / 100),
                            RoomCreditLimit = tuOrder.Price * tuOrder.Days
                        }, qlyHotelCode, hotelcode);

                    }
                }
               
            }
            else//其他
            {
                // Same create, failure and write-back sequence as the source "6" branch, but
                // InState1 is not changed and SetOrderByAl is not called.
                Top.Api.Response.XhotelOrderAlipayfaceCreateResponse response = CreateOrder(tuOrder, client);
                if (response == null)
                {
                    responseResult = "创建信用住订单失败:酒店代码为空";
                    log.Error("创建信用住订单失败:酒店代码为空");
                    BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrder(new TUOrder()
                    {
                        Id = tuOrder.Id,
                        OrderType = ""
                    });
                    return responseResult;
                }
                if (response.IsError)
                {
                    responseResult = "创建信用住订单失败:" + response.SubErrCode + "," + response.SubErrMsg;
                    log.Error("创建信用住订单失败:" + response.SubErrCode + "," + response.SubErrMsg);
                    BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrder(new TUOrder()
                    {
                        Id = tuOrder.Id,
                        OrderType = ""
                    });
                }
                else
                {
                    responseResult = Constants.SUCCESS + ":" + response.Remark;

                    SessionEx.AddRoomListToSeeion(tuOrder.RoomCode);

                    BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrder_offline(new TUOrder()
                    {
                        Id = tuOrder.Id,
                        OrderType = "6",
                        OrderSource = tuReserve.OrderSource,
                        ThirdOrderNo = response.Tid.ToString(),//淘宝生成的订单号
                        CreditLimit = Convert.ToDecimal(response.GuaranteeAmout / 100),
                        RoomCreditLimit = tuOrder.Price * tuOrder.Days
                    }, qlyHotelCode, hotelcode);

                }
            }
           
            // Returns SUCCESS, SUCCESS followed by ":" and the platform remark, an error text, or
            // empty.
            return responseResult;
        }

        /// <summary>
        /// 校验信用住用户
        /// </summary>
        /// <param name="tuOrder">前台订单信息</param>
        /// <param name="client">入住人信息</param>
        /// <returns></returns>
        public string CheckQualification(TUOrder tuOrder, TUGuest client)
        {
            // Throws if no hotel row matches the order's hotel code; the client is built from the
            // first match.
            string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = tuOrder.Hotelcode }).First().QlyHotelCode;
            AliAPI ali = new AliAPI(qlyHotelCode);
            // This default text is returned when the response is null, and also when the guest
            // does not qualify and Action is neither 0 nor 1.
            string result = "校验信用住失败,请检查是否开通信用住!";
            // The fee is sent multiplied by 100 as a whole number: price 199.5 for 2 days gives
            // 39900. If price or days is null, the product is null and the fee becomes 0.
            decimal TotalFee = (tuOrder.Price * tuOrder.Days * 100) == null ? 0 : (tuOrder.Price * tuOrder.Days * 100).Value;
            string hotelCode = null;

            // Searches the hotels a second time; hotelCode could stay null on an empty result, but
            // the First call above would already have thrown in that case.
            List<THHotel> thotels = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = tuOrder.Hotelcode });
            if (thotels.Count > 0)
            {
                hotelCode = thotels.First().QlyHotelCode;
            }
            XhotelOrderAlipayfaceCheckRequest request = new XhotelOrderAlipayfaceCheckRequest()
            {
                TotalFee = (long)TotalFee,
                IdNumber = client.CertNo,
                HotelCode = hotelCode,
                GuestName = client.Name
            };
            XhotelOrderAlipayfaceCheckResponse response = ali.CheckQualification(request);
            if (response != null)
            {
                if (response.IsError)
                {
                    result = "校验信用住失败：" + response.SubErrCode + "," + response.SubErrMsg;
                    log.Error("校验信用住失败:" + response.SubErrCode + "," + response.SubErrMsg);
                }
                else
                {
                    // A qualified guest yields SUCCESS. An unqualified one yields the platform
                    // Action as the string "0" or "1", for the caller to act on.
                    if (response.MatchCondition)
                    {
                        result = Constants.SUCCESS;
                    }
                    else
                    {
                        if (!response.MatchCondition && response.Action == 0)
                        {
                            result = "0";
                        }
                        else if (!response.MatchCondition && response.Action == 1)
                        {
                            result = "1";
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 信用住订单续住
        /// </summary>
        /// <param name="tuOrder">前台订单信息</param>
        /// <param name="days">续住天数</param>
        /// <returns></returns>
        public string CreditCheckInExtend(TUOrder tuOrder, int days)
        {
            string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = tuOrder.Hotelcode }).First().QlyHotelCode;
            AliAPI AliAPI = new AliAPI(qlyHotelCode);
            // Left empty if the extend call returns null.
            string result = string.Empty;
            string str = "";
            // Adds one entry per extra night, starting on the current due checkout date. With days
            // 2 and price 198.5, it gives two entries for the checkout day and the day after, each
            // with price 19850.
            for (int j = 1; j <= days; j++)
            {
                str += "{\"day\":\"" + tuOrder.DueCheckOutTime.Value.AddDays(j - 1).ToString("yyyy-MM-dd") + "\",\"price\":" + (long)(tuOrder.Price.Value * 100M) +
                "},";
            }
            // Removing the last character drops the trailing comma; days must be at least 1, since
            // with no entries Substring gets a negative length and throws.
            string dailyPriceInfo = "[" + str.Substring(0, str.Length - 1) + "]";
            XhotelOrderAlipayfaceExtendRequest request = new XhotelOrderAlipayfaceExtendRequest();
            request.Tid = long.Parse(tuOrder.ThirdOrderNo);//信用住订单号
            // The total charge uses the same scale: 2 days at 198.5 gives 39700.
            request.ExtendFee = (long)(days * tuOrder.Price * 100M);//扣款金额
            // The new checkout keeps the time of day of DueCheckOutTime and moves it forward by
            // days, matching the last entry above.
            request.CheckOut = tuOrder.DueCheckOutTime.Value.AddDays(days);//续住后离店日期
            request.ExtendDailyPriceInfo = dailyPriceInfo;//续住日每日价格
            XhotelOrderAlipayfaceExtendResponse response = AliAPI.ExtendOnlineOrder(request);//信用住订单续住
            if (response != null)
            {
                if (response.IsError)
                {
                    result = "信用住订单续住失败" + response.SubErrCode + "," + response.SubErrMsg;
                    // The second log line records the exact daily price JSON and the fee that were
                    // sent, so a rejected extension can be compared with the request.
                    log.Error("信用住订单续住失败:" + response.SubErrCode + "," + response.SubErrMsg);
                    log.Error("----" + dailyPriceInfo + "----" + (long)(days * tuOrder.Price * 100M) + "----");
                }
                else
                {

                    // Only RoomCreditLimit is written; it grows by price times days, with a null
                    // limit treated as 0. A limit of 400 extended by 2 days at 200 becomes 800.
                    // DueCheckOutTime itself is not updated here.
                    BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrder(new TUOrder()
                    {
                        Id = tuOrder.Id,
                        RoomCreditLimit = (tuOrder.RoomCreditLimit == null ? 0 : tuOrder.RoomCreditLimit) + tuOrder.Price * days
                    });
                    result = Constants.SUCCESS;
                }
            }
            return result;

        }
        #endregion

        /// <summary>
        /// 公安接口主体
        /// </summary>
        /// <param name="checkinlist">保存或修改的入住单列表</param>
        /// <returns></returns>
        private void ApiPoliceTypeSave(List<TUCheckIn> checkinlist)
        {
            // Created before the try so the catch can still read TypeName if GetApiPoliceType
            // throws.
            ApiPoliceType news = new ApiPoliceType();
            try
            {
                news = Utils.GetApiPoliceType();

                // The local-table writes happen only when this configuration is open; the
                // per-hotel police service further down runs regardless of this flag.
                if (news.IsOpen)
                {
                    if (news.TypeName == "四川航天金穗接口")//四川航天金穗接口
                    {
                        
                            foreach (var checkinitem in checkinlist)
                            {
                                TGuestInfo tGuestInfo = new TGuestInfo();
                                // The main guest's source id is the order number alone, and
                                // companions append a counter to it.
                                tGuestInfo.Sourceid = checkinitem.TuOrder.OrderNo;
                                tGuestInfo.Name = checkinitem.TuGest.Name;
                                tGuestInfo.Sex = checkinitem.TuGest.Sex.ToString(); //性别
                                tGuestInfo.Nation = checkinitem.TuGest.Nationality;//国家（国籍）编码
                                tGuestInfo.Credentials = checkinitem.TuGest.CertType;
                                tGuestInfo.CredentialsNo = checkinitem.TuGest.CertNo;
                                tGuestInfo.City = checkinitem.TuGest.Regions;
                                tGuestInfo.RoomNo = checkinitem.TuOrder.RoomNo;
                                tGuestInfo.PhotoLen = 0;
                                tGuestInfo.RoutTime = checkinitem.TuOrder.DueCheckOutTime;
                                tGuestInfo.RinTime = checkinitem.TuOrder.CheckInTime;//入住时间
                                tGuestInfo.Address = checkinitem.TuGest.Address;
                                // This later assignment replaces the nationality set above, so the
                                // stored Nation is always this fixed value.
                                tGuestInfo.Nation = "汉";
                                BusinessDataAccessFacade.
                                BusinessFacade.TGuestInfoBusiness.SaveTGuestInfo(tGuestInfo);
                                // The counter starts at 0 for each check-in: order "A100" gives
                                // companion ids "A1000", "A1001" and so on.
                                int num = 0;
                                foreach (var tugroup in checkinitem.Tutogethers)
                                {
                                    // Null companions are skipped and do not advance the counter,
                                    // so the suffixes stay consecutive.
                                    if (tugroup != null)
                                    {
                                        TGuestInfo tGuestInfon = new TGuestInfo();

                                        tGuestInfon.Sourceid = checkinitem.TuOrder.OrderNo + num;
                                        tGuestInfon.Name = tugroup.Name;
                                        tGuestInfon.Sex = tugroup.Sex.ToString();
                                        tGuestInfon.Nation = tugroup.Nationality;

                                        tGuestInfon.BirthDay = tugroup.Birthday;
                                        tGuestInfon.Credentials = tugroup.CertType;
                                        tGuestInfon.CredentialsNo = tugroup.CertNo;

                                        tGuestInfon.City = tugroup.Regions;
                                        tGuestInfon.RoomNo = checkinitem.TuOrder.RoomNo;
                                        tGuestInfon.PhotoLen = 0; //图片
                                        tGuestInfon.RoutTime = checkinitem.TuOrder.DueCheckOutTime;
                                        tGuestInfon.RinTime = checkinitem.TuOrder.CheckInTime;

                                        tGuestInfon.Address = tugroup.Address;
                                        tGuestInfon.Nation = "汉";
                                        BusinessDataAccessFacade.BusinessFacade.TGuestInfoBusiness.SaveTGuestInfo(tGuestInfon);
                                        num = num + 1;
                                    }
                                }
                            }

                    }
                    else if (news.TypeName == "西安公安接口")//西安公安接口
                    {
                        foreach (var checkinitem in checkinlist)
                        {
                            JkGuest jkGuest = new JkGuest();
                            jkGuest.Guestid = checkinitem.TuGest.ArchivesNo;
                            jkGuest.Name = checkinitem.TuGest.Name;
                            // Sex 1 maps to 男; every other value, including 0 or null, maps to 女.
                            jkGuest.Sex = (checkinitem.TuGest.Sex == 1 ? "男" : "女");//0女 1男
                            jkGuest.Idcode = checkinitem.TuGest.CertNo;
                            jkGuest.Address = checkinitem.TuGest.Address;
                            jkGuest.Roomid = checkinitem.TuOrder.RoomNo;
                            // The photo is copied only when it has bytes; otherwise the field
                            // keeps its default.
                            if (checkinitem.TuGest.Photo != null && checkinitem.TuGest.Photo.Length > 0)
                            {
                                jkGuest.Photo = checkinitem.TuGest.Photo;
                            }
                            jkGuest.Ltime = checkinitem.TuOrder.CheckInTime.ToString();
                            // Every row is written as a check-in with status "I" and Ok "0".
                            jkGuest.Status = "I";
                            jkGuest.Ok = "0";

                            BusinessDataAccessFacade.BusinessFacade.JkGuestBusiness.SaveJkGuest(jkGuest);
                        }

                    }
                    else if (news.TypeName == "驻马店公安接口")
                    {
                        // Any failure here is rethrown with a prefix, reaches the outer catch and
                        // is only logged, so guests after the failing one are not written.
                        try
                        {
                            foreach (var checkinitem in checkinlist)
                            {
                                ZmGuest zmguest = new ZmGuest();

                                //生日
                                zmguest.FBIRTHDAY = checkinitem.TuGest.Birthday.GetValueOrDefault().ToString("yyyyMMdd");
                                //编码


                                string num = checkinitem.TuGest.ArchivesNo.Length < 23 ? checkinitem.TuGest.ArchivesNo : checkinitem.TuGest.ArchivesNo.Substring(16, 7);
                                // FCODE is the hotel code plus the archive number, or for archive
                                // numbers of 23 or more characters the 7 characters starting at
                                // index 16; for example, a 25-character number contributes its
                                // characters 16 through 22. The canton code keeps the first 6
                                // characters of the certificate number, or the whole number if it
                                // is shorter.
                                zmguest.FCODE = checkinitem.TuOrder.Hotelcode + num;
                                //身份证前6位
                                zmguest.FCANTONCODE = checkinitem.TuGest.CertNo.Length < 6 ? checkinitem.TuGest.CertNo : checkinitem.TuGest.CertNo.Substring(0, 6);
                                //信用卡号
                                zmguest.FCREDITCARDCODE = string.Empty;
                                //信用卡类型
                                zmguest.FCREDITCARDTYPE = string.Empty;
                                //民族  (以下两个字段未知)
                                zmguest.FFOLK = "01";

                                zmguest.FGUESTADDRESS = checkinitem.TuGest.Address;
                                //离店时间
                                zmguest.FLEAVETIME = checkinitem.TuOrder.DueCheckOutTime.GetValueOrDefault().ToString("yyyyMMddHHmm");
                                zmguest.FLIVEINROOMCODE = checkinitem.TuOrder.RoomNo;
                                zmguest.FLIVEINTIME = checkinitem.TuOrder.CheckInTime.GetValueOrDefault().ToString("yyyyMMddHHmm");//入住时间
                                zmguest.FNAME = checkinitem.TuGest.Name;//客人姓名
                                zmguest.FFLAG = 0;
                                zmguest.FPAPERCODE = checkinitem.TuGest.CertNo;//证件号  
                                zmguest.FPAPERTYPE = "11";
                                zmguest.FOPTIME = DateTime.Now.ToString("yyyyMMddHHmmss");
                                zmguest.FSEX = checkinitem.TuGest.Sex.ToString();//性别 1男 0女
                                zmguest.FREMARK = checkinitem.TuGest.Remark;//备注

                                // Upsert keyed on FCODE: a new row is saved with FFLAG 0, and an
                                // existing one is updated with FFLAG 3.
                                int xb = BusinessDataAccessFacade.BusinessFacade.ZmGuestBusiness.SearchZmGuest(new ZmGuest() { FCODE = zmguest.FCODE }).Count();
                                if (xb > 0)
                                {
                                    zmguest.FFLAG = 3;
                                    BusinessDataAccessFacade.BusinessFacade.ZmGuestBusiness.UpdateZmGuest(zmguest);
                                }
                                else
                                {
                                    BusinessDataAccessFacade.BusinessFacade.ZmGuestBusiness.SaveZmGuest(zmguest);
                                }

                                foreach (var tugroup in checkinitem.Tutogethers)
                                {
                                    if (tugroup != null)
                                    {
                                        ZmGuest zmguest1 = new ZmGuest();

                                        //生日
                                        zmguest1.FBIRTHDAY = tugroup.Birthday.GetValueOrDefault().ToString("yyyyMMdd");
                                        //编码
                                        zmguest1.FCODE = checkinitem.TuOrder.Hotelcode + (tugroup.ArchivesNo.Length < 23 ? tugroup.ArchivesNo : tugroup.ArchivesNo.Substring(16, 7));
                                        //身份证前6位
                                        zmguest1.FCANTONCODE = tugroup.CertNo.Length < 6 ? tugroup.CertNo : tugroup.CertNo.Substring(0, 6);
                                        //信用卡号
                                        zmguest1.FCREDITCARDCODE = string.Empty;
                                        //信用卡类型
                                        zmguest1.FCREDITCARDTYPE = string.Empty;
                                        //民族  (以下两个字段未知)
                                        zmguest1.FFOLK = "01";

                                        zmguest1.FGUESTADDRESS = tugroup.Address;
                                        //离店时间
                                        zmguest1.FLEAVETIME = checkinitem.TuOrder.DueCheckOutTime.GetValueOrDefault().ToString("yyyyMMddHHmm");
                                        zmguest1.FLIVEINROOMCODE = checkinitem.TuOrder.RoomNo;
                                        zmguest1.FLIVEINTIME = checkinitem.TuOrder.CheckInTime.GetValueOrDefault().ToString("yyyyMMddHHmm");//入住时间
                                        zmguest1.FNAME = tugroup.Name;//客人姓名
                                        zmguest1.FFLAG = 0;
                                        zmguest1.FPAPERCODE = tugroup.CertNo;//证件号  
                                        zmguest1.FPAPERTYPE = "11";
                                        zmguest1.FOPTIME = DateTime.Now.ToString("yyyyMMddHHmmss");
                                        zmguest1.FSEX = tugroup.Sex.ToString();//性别 1男 0女
                                        zmguest1.FREMARK = tugroup.Remark;//备注

                                        // For companions, the matched row's Id is copied so the
                                        // update targets that row.
                                        ZmGuest zmguestjg = BusinessDataAccessFacade.BusinessFacade.ZmGuestBusiness.SearchZmGuest(new ZmGuest() { FCODE = zmguest1.FCODE }).FirstOrDefault();
                                        if (zmguestjg != null)
                                        {
                                            zmguest1.FFLAG = 3;
                                            zmguest1.Id = zmguestjg.Id;
                                            BusinessDataAccessFacade.BusinessFacade.ZmGuestBusiness.UpdateZmGuest(zmguest1);
                                        }
                                        else
                                        {
                                            BusinessDataAccessFacade.BusinessFacade.ZmGuestBusiness.SaveZmGuest(zmguest1);
                                        }
                                    }
                                }

                            }
                        }
                        catch (Exception exr)
                        {
                            // The original exception becomes only the message text of the new one.
                            throw new Exception("驻马店公安接口:调用不通" + exr.Message);
                        }
                    }
                }

                // A second police channel configured per hotel; its configuration name comes from
                // the first check-in's hotel.
                IPoliceService provider = SpringContextHolder<IPoliceService>.GetObject("HotelService");
                // An empty list throws here, and the outer catch logs it.
                string hotelcode = checkinlist[0].TuOrder.Hotelcode;
                string NameNews = provider.GetHaveconfigName(hotelcode);
                if (!string.IsNullOrEmpty(NameNews))
                {
                    ApiPoliceType message = provider.Getconfig(NameNews, hotelcode);

                    if (message.IsOpen)
                    {
                        PoliceCall pcal = new PoliceCall(NameNews, message.DllName, hotelcode);
                        // The caller does not wait for this thread; failures inside it are logged
                        // with the configuration name and never reach the outer catch.
                        Thread thread = new Thread(() =>
                        {
                            try
                            {
                            //包括主客 每个公安流水号不能重复
                            List<string> policeno = new List<string>();
                            // One "POLICE" serial number is drawn per main guest and per non-null
                            // companion, in the same order as the lists are walked, so each guest
                            // gets its own number.
                            foreach (var item in checkinlist)
                            {
                                string rec0 = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo("POLICE");
                                policeno.Add(rec0);
                                foreach (var group in item.Tutogethers)
                                {
                                    if (group != null)
                                    {
                                        string rec1 = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo("POLICE");
                                        policeno.Add(rec1);
                                    }
                                }
                            }
                            //根据公安回执状态来判断是自动同步还是登记表修改后同步 true:自动同步

                            List<PoliceGuest> police = pcal.sendMainGuestInfo(checkinlist, "1", policeno);

                            // Only returned entries with a guest id are stored, tagged with the
                            // configured police hotel id.
                            foreach (var sta in police)
                            {
                                if (!string.IsNullOrEmpty(sta.Guestid))
                                {
                                    BusinessDataAccessFacade.BusinessFacade.HPoliceinterfaceBusiness.SavePoliceGuest(new PoliceGuest() { OrderNo = sta.OrderNo, Guestid = sta.Guestid, Gasthauscode = message.HotelId.hotelId, ArchivesNo = sta.ArchivesNo, PoliceNo = sta.PoliceNo });
                                }
                            }
                            }
                            catch (Exception ex)
                            {
                                log.Error(NameNews + "接口调用失败：", ex);
                            }
                        });
                        thread.Name = "调用公安接口线程";
                        // As a background thread, it does not keep the process alive; a report
                        // still in progress ends when the process exits.
                        thread.IsBackground = true;
                        thread.Start();
                    }
                }
            }
            catch (Exception fc)
            {
                // The log prefix is the local-interface TypeName, even when the failure came from
                // the per-hotel service setup.
                log.Error(news.TypeName + "接口调用失败：", fc);
            }
        }

    }
}
