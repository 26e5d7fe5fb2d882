/*
 * Holds the outbound upload queueing, the hotel and check-in standard lookups, the third-party
 * source checks and the creation of web bookings. SaveHXmlUpdown wraps the object XML returned by
 * HXmlUpdownBusiness.SaveHXml in an upload envelope and stores it in the THXmlUpdown record.
 * IsThirdSource and GetThirdChinese are the shared check and label for source keys used by both
 * halves of the partial class. createBookrq deserializes a booking request, checks it, maps the
 * external hotel code to the local one, has ReserveMode build the reservation and its rooms,
 * checks the member's state, calls ThirdNewReserve and serializes a Context reply whose result is
 * "0" on success or "1" on failure.
 */
namespace MELREVIO.Server.Service.Common
{
    #region << 引用类 >>

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net.Mail;
    using Business.Hotel;
    using Business.User.Impl;
    using Core.Common;
    using Models;
    using Models.Hotel;
    using Models.Room;
    using Models.User;
    using NewModel = MELREVIO.Server.NewModel;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using MELREVIO.Server.Models.Hotel.Bussinesstype;
    using MELREVIO.Server.NewModel.Hotel.Request;
    using MELREVIO.Server.Service.Hotel;
    using MELREVIO.Server.NewModel.Hotel;
    using MELREVIO.Server.Common;
    using MELREVIO.Server.Business;
    using MELREVIO.Server.NewModel.Common;
    using MELREVIO.Server.NewCommon;
    using log4net;
    using MELREVIO.Server.Service.Member;
    using MELREVIO.Server.Service.Room;

    #endregion

    public partial class ThirdpartyService : BaseService, IThirdpartyService
    {
        #region QLY接口
        /// <summary>
        /// 精分宝千里眼接口
        /// </summary>
        /// <param name="hXmlUpdown">装载传输对象</param>
        /// <param name="yt">业务</param>
        /// <param name="action">增删改动作</param>
        /// <param name="whereid">批量更新条件</param>
        /// <param name="whereparame1">业务分院/面控类型</param>
        /// <param name="whereparame2">whereparame2</param>
        /// <param name="islink">是否有连带,该参数是因为面控增加、营销增加、营销修改需要和酒店管理在一起</param>
        private void SaveHXmlUpdown(THXmlUpdown hXmlUpdown, BusinessType yt, string action, string whereid, string whereparame1 = "", string whereparame2 = "", string islink = "")
        {
            // Every failure in here, including the missing hotel code checks, is rethrown by the
            // catch as a new exception whose message names the business type.
            try
            {
                // Flag, Num and Yt are set on the caller's object before any check, so they stay
                // changed even when the call later fails. Yt holds the enum's numeric value as
                // text.
                hXmlUpdown.Flag = 0;
                hXmlUpdown.Num = 0;
                hXmlUpdown.Yt = Convert.ToString((int)yt);
                // Every business type except KFBWLP needs both the local and the external hotel
                // code. KFBWLP skips that check.
                if (BusinessType.KFBWLP != yt)
                {
                    if (string.IsNullOrEmpty(hXmlUpdown.Hotelcode) || string.IsNullOrEmpty(hXmlUpdown.QlyHotelcode))
                    {
                        if (string.IsNullOrEmpty(hXmlUpdown.Hotelcode))
                        {
                            throw new Exception("千里眼上传时本地宾馆代码不能为空，必填");
                        }
                        if (string.IsNullOrEmpty(hXmlUpdown.QlyHotelcode))
                        {
                            throw new Exception("千里眼上传时千里眼宾馆代码不能为空，必填");
                        }
                    }
                    else
                    {
                        // Full-width commas become ASCII commas, so either form of a
                        // comma-separated whereid reaches SaveHXml in the same form.
                        whereid = whereid.Replace("，", ",");
                        string hotelCode = string.Empty;
                        string constr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><upload>";
                        hotelCode = "<hotelCode><![CDATA[" + hXmlUpdown.QlyHotelcode + "]]></hotelCode>";
                        if (action.Equals("1") && yt.Equals(BusinessType.KFBWLP))
                        {
                            hotelCode = string.Empty;
                        }
                        constr += hotelCode;
                        constr += "<objs>";
                        // SaveHXml returns the object fragment. A null or empty result means
                        // nothing is stored.
                        string mlresult = BusinessDataAccessFacade.BusinessFacade.HXmlUpdownBusiness.SaveHXml(hXmlUpdown, yt, action, whereid, whereparame1, whereparame2, islink);
                        if (!string.IsNullOrEmpty(mlresult))
                        {
                            constr += mlresult;
                            constr += "</objs></upload>";
                            // The stored envelope has this form: the XML declaration, then upload,
                            // containing hotelCode (as CDATA) followed by objs, which wraps the
                            // fragment.
                            hXmlUpdown.SXml = constr;
                            bool result = BusinessDataAccessFacade.BusinessFacade.HXmlUpdownBusiness.SaveHXmlUpdown(hXmlUpdown);
                        }
                    }
                }
                else
                {
                    // In the KFBWLP branch, action "1" leaves out the hotelCode element, and
                    // islink is always passed as an empty string.
                    whereid = whereid.Replace("，", ",");
                    string hotelCode = string.Empty;
                    string constr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><upload>";
                    hotelCode = "<hotelCode><![CDATA[" + hXmlUpdown.QlyHotelcode + "]]></hotelCode>";
                    if (action.Equals("1") && yt.Equals(BusinessType.KFBWLP))
                    {
                        hotelCode = string.Empty;
                    }
                    constr += hotelCode;
                    constr += "<objs>";
                    string mlresult = BusinessDataAccessFacade.BusinessFacade.HXmlUpdownBusiness.SaveHXml(hXmlUpdown, yt, action, whereid, whereparame1, whereparame2, string.Empty);
                    if (!string.IsNullOrEmpty(mlresult))
                    {
                        constr += mlresult;
                        constr += "</objs></upload>";
                        hXmlUpdown.SXml = constr;
                        bool result = BusinessDataAccessFacade.BusinessFacade.HXmlUpdownBusiness.SaveHXmlUpdown(hXmlUpdown);
                    }
                }

            }
            catch (Exception e)
            {
                // The new exception carries only the message text, not the original exception as
                // inner exception.
                throw new Exception("千里眼保存数据失败:业务为" + yt.ToString() + e.Message);
            }
        }

        
        /// <summary>
        /// 根据酒店名称获取酒店代码
        /// </summary>
        /// <param name="hotelname">酒店名称</param>
        /// <returns>酒店代码</returns>
        public string GethHotelcode(string hotelname)
        {
            // Unlike the other lookups, a failure here returns plain text, the failure prefix plus
            // the message, not a Context document.
            try
            {

            // The search runs in a TransactionScope that is completed only after the reply is
            // built.
            using (System.Transactions.TransactionScope ts = new System.Transactions.TransactionScope())
            {
                IHotelService hotelService = SpringContextHolder<IHotelService>.GetObject("HotelService");
                // The search uses only the Name criterion.
                List<THHotel> hotellist = hotelService.SearchHHotel_qly(new THHotel { Name = hotelname });
                string returnstr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                returnstr += "<Msg ID=\"OK\">成功</Msg>";
                returnstr += "<Body>";
                foreach (var val in hotellist)
                {
                    returnstr += "<SUVERL>";
                    returnstr += "<hotel_code>" + val.HotelCode.ToString() + "</hotel_code>";
                    returnstr += "<Name>" + XmlText(val.Name) + "</Name>";
                    returnstr += "<address>" + XmlText(val.Address) + "</address>";
                    // Tel and HotelCode are converted with ToString, so a hotel with a null value
                    // there throws and the whole call returns the plain failure text.
                    returnstr += "<tel>" + val.Tel.ToString() + "</tel>";
                    returnstr += "</SUVERL>";
                }
                returnstr += "</Body></Context>";
                ts.Complete();
                return returnstr;
            }
            }
            catch (Exception e)
            {
                return "失败" + e.Message;
 
            }
        }


        /// <summary>
        /// 根据酒店代码，查询该宾馆内的入住标准
        /// </summary>
        /// <param name="hotelcode"></param>
        /// <returns></returns>
        public string Getstandard(string hotelcode)
        {
            // Returns the hotel's check-in standards as code and name pairs.
            try
            {
                if (string.IsNullOrEmpty(hotelcode))
                {
                    throw new Exception("宾馆代码不能为空:必填！");
                }
                IHStandardBusiness hstandardBusiness = SpringContextHolder<IHStandardBusiness>.GetObject("HStandardBusiness");
                List<THStandard> runsList = hstandardBusiness.SearchHStandard(new THStandard { HotelCode = hotelcode });
                string returnstr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                returnstr += "<Msg ID=\"OK\">成功</Msg>";
                returnstr += "<Body>";
                // An empty list is treated as an error and gives an ERR reply, not an OK reply
                // with an empty Body.
                if (runsList.Count > 0)
                {
                    foreach (var val in runsList)
                    {
                        returnstr += "<SUVERL>";
                        // The element names are written exactly as shown and are part of the reply
                        // format.
                        returnstr += "<Standart_code>" + val.StandardCode + "</Standart_code>";
                        returnstr += "<Standart_name>" + XmlText(val.StandardName) + "</Standart_name>";
                        returnstr += "</SUVERL>";
                    }
                    returnstr += "</Body></Context>";
                    return returnstr;
                }
                else
                {
                    throw new Exception("该宾馆没入住标准请维护");
                }
            }
            catch (Exception e)
            {
                string error = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                error += "<Msg ID=\"ERR\">失败:" + e.Message + "</Msg>";
                error += "</Context>";
                return error;
            }

        }
        #endregion

        #region QLY辅助
        /// <summary>
        /// 是否要发送数据给美味约、发送数据给易当家
        /// </summary>
        /// <param name="bussiness"></param>
        /// <returns></returns>
        private bool IsExistBusiness(string bussiness)
        {
            // Returns true only for the business type "YW-JS-GZ-THIRD".
            bool result = false;
            switch (bussiness)
            {
                case "YW-JS-GZ-THIRD":
                    result = true;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// 判断第三方的合法性
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private bool IsThirdSource(string source)
        {
            // Accepts only the fixed keys listed, using exact, case-sensitive comparison. A null
            // or unknown key matches no case and gives false. createBookrq also applies it to
            // bookrq.key.
            bool result = false;
            switch (source)
            {
                case "YiDangJia_Canying":
                    result = true;
                    break;
                case "ZhiDa_Canying":
                    result = true;
                    break;
                case "MeiShiZhuanJia_Canying":
                    result = true;
                    break;
                case "SiRuan_Zuyu":
                    result = true;
                    break;
                case "DaQi_Zuyu":
                    result = true;
                    break;
                case "ShengYang_ZiZhuJi":
                    result = true;
                    break;
                case "LiEn_ZiZhuJi":
                    result = true;
                    break;
                case "Member-Third":
                    result = true;
                    break;
                case "Wide_Third":
                    result = true;
                    break;
                case "Melrevio_wx":
                    result = true;
                    break;
                case "Melrevio_gw":
                    result = true;
                    break;
               
            }
            return result;
        }


        /// <summary>
        /// 返回第三方中文标识
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private string GetThirdChinese(string source)
        {
            // Returns the display label for a key, or string.Empty for a key not listed here. Some
            // keys accepted by IsThirdSource have no label, so records saved with GetThirdChinese
            // get an empty Source for them.
            string result = string.Empty;
            switch (source)
            {
                case "YiDangJia_Canying":
                    result = "易当家-餐饮";
                    break;
                case "ZhiDa_Canying":
                    result = "志达-餐饮";
                    break;
                case "MeiShiZhuanJia_Canying":
                    result = "美食专家-餐饮";
                    break;
                case "SiRuan_Zuyu":
                    result = "思软-足浴";
                    break;
                case "DaQi_Zuyu":
                    result = "大旗-足浴";
                    break;
                case "ShengYang_ZiZhuJi":
                    result = "盛阳-自助机";
                    break;
                case "Melrevio_wx":
                    result = "示例酒店微信";
                    break;
                case "Melrevio_gw":
                    result = "示例酒店官网";
                    break;
            }
            return result;
        }
        #endregion

        #region 微网需求

        /// <summary>
        /// Creates a booking from an XML request and always returns a serialized Context, never an
        /// exception.
        /// </summary>
        public string createBookrq(string message)
        {
            // The raw incoming message is logged before any parsing.
            log.Info("创建订单:" + message);
            string result = string.Empty;
            // The context is created outside the try so that the catch can fill in the failure
            // fields.
            NewModel.WeiWang.Base.Context weijsonContext = new NewModel.WeiWang.Base.Context();
            try
            {
                // Malformed XML makes Deserialize throw InvalidOperationException. A request
                // without a bookrq element throws NullReferenceException at the first check. Both
                // become result "1".
                XmlSerializer serilizer = new XmlSerializer(typeof(NewModel.WeiWang.Base.request));
                StringReader sr = new StringReader(message);
                MELREVIO.Server.NewModel.WeiWang.Base.request run = (MELREVIO.Server.NewModel.WeiWang.Base.request)serilizer.Deserialize(sr);
                // Only the first empty field in this chain is reported, so the order of the checks
                // decides the message.
                if (string.IsNullOrEmpty(run.bookrq.hotelCode))
                {
                    throw new Exception("酒店代码不能为空:必填");
                }
                else if (string.IsNullOrEmpty(run.bookrq.inDate))
                {
                    throw new Exception("入住时间不能为空:必填");
                }
                else if (string.IsNullOrEmpty(run.bookrq.outDate))
                {
                    throw new Exception("离店时间不能为空:必填！");
                }
                else if (string.IsNullOrEmpty(run.bookrq.roomTypeCode))
                {
                    throw new Exception("房型代码不能为空:必填！");
                }
                else if (string.IsNullOrEmpty(run.bookrq.orderNum))
                {
                    throw new Exception("预订房数不能为空:必填！");
                }
                else if (string.IsNullOrEmpty(run.bookrq.name))
                {
                    throw new Exception("预订人姓名不能为空:必填！");
                }
                else if (string.IsNullOrEmpty(run.bookrq.mobile))
                {
                    throw new Exception("预订人手机号不能为空:必填！");
                }
                else if (string.IsNullOrEmpty(run.bookrq.orderSource))
                {
                    throw new Exception("预订来源不能为空:必填！");
                }
                else if (string.IsNullOrEmpty(run.bookrq.roomCreditLimit))
                {
                    throw new Exception("授信总房费不能为空:必填！");
                }
                else if (string.IsNullOrEmpty(run.bookrq.orderPrice))
                {
                    throw new Exception("预订首日价不能为空:必填！");
                }
                else if (string.IsNullOrEmpty(run.bookrq.orderType))
                {
                    throw new Exception("订单类型不能为空:必填！");
                }
                else if (string.IsNullOrEmpty(run.bookrq.key))
                {
                    throw new Exception("授权代码不能为空:必填！");
                }
                else if (!IsThirdSource(run.bookrq.key))
                {
                    throw new Exception("授权代码不对:请重输！");
                }
                else
                {
                    TUReserve reserve = new TUReserve();
                    List<TUReserveRoom> reserveRooms = new List<TUReserveRoom>();
                    // The request's hotelCode is the external code, and the local code is taken
                    // from the first hotel with that QlyHotelCode. First throws when there is
                    // none, so the else branch below runs only if the matched hotel's code is
                    // empty.
                    string strHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { QlyHotelCode =run.bookrq.hotelCode }).First().HotelCode;
                    if (!string.IsNullOrEmpty(strHotelCode))
                    {
                        // ReserveMode fills reserve and reserveRooms before the member-state
                        // check, including new serial numbers.
                        ReserveMode(run.bookrq, reserve, reserveRooms, strHotelCode, run.bookrq.hotelCode);
                        if (!string.IsNullOrEmpty(run.bookrq.memberCode))
                        {
                            List<TUMember> umList = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { AccNo = run.bookrq.memberCode });
                            if (umList.Count() > 0)
                            {
                                // Only the first member with this account number is checked. A
                                // state of 2 or 3 stops the booking.
                                if (umList.First().MemberState == 2 && umList.First().MemberState != null)
                                {
                                    throw new Exception("会员已挂失，不能创建订单");
                                }
                                if (umList.First().MemberState == 3 && umList.First().MemberState != null)
                                {
                                    throw new Exception("会员已注销,不能创建订单");
                                }
                            }
                        }
                        // The external hotel code is passed along with the local one.
                        ThirdNewReserve(reserve, reserveRooms,strHotelCode,run.bookrq.hotelCode);
                        weijsonContext.result = "0";
                        weijsonContext.resMessage = "成功";
                        weijsonContext.Body = new NewModel.WeiWang.Base.Body();
                        weijsonContext.Body.bookrqResp = new NewModel.WeiWang.Response.bookrqResp();
                        weijsonContext.Body.bookrqResp.orderId = reserve.OrderNo;
                        // InTime is returned in the yyyy-MM-dd HH:mm:ss format.
                        weijsonContext.Body.bookrqResp.inDate =System.Convert.ToDateTime(reserve.InTime).ToString("yyyy-MM-dd HH:mm:ss");
                        // All rooms share the requested room type, so the first room is enough.
                        // With orderNum "0" the list is empty, and First throws after
                        // ThirdNewReserve has already run, giving a failure reply.
                        weijsonContext.Body.bookrqResp.roomTypeCode = reserveRooms.First().RoomtypeCode;
                        weijsonContext.Body.bookrqResp.roomTypeName = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = strHotelCode, RoomTypeCode = weijsonContext.Body.bookrqResp.roomTypeCode }).First().RoomTypeTitle;
                        result = SerialZe(typeof(NewModel.WeiWang.Base.Context), weijsonContext);
                    }
                    else
                    {
                        throw new Exception("系统中没有该酒店代码,请重新输入");
                    }
                }
            }
            catch (Exception e)
            {
                // Result "1" marks a failure, and resMessage carries the exception text after the
                // failure prefix.
                weijsonContext.result = "1";
                weijsonContext.resMessage = "操作失败:" + e.Message;
                result = SerialZe(typeof(NewModel.WeiWang.Base.Context), weijsonContext);
            }
            log.Error("创建订单返回结果:" + result);
            return result;
        }

        /// <summary>
        /// 调用创建订单的共用方法
        /// </summary>
        /// <param name="bookrq"></param>
        /// <param name="reserve"></param>
        /// <param name="reserveRooms"></param>
        /// <param name="hotelcode"></param>
        /// <param name="qlyhotelcode"></param>
        private void ReserveMode(NewModel.WeiWang.Request.bookrq bookrq, TUReserve reserve, List<TUReserveRoom> reserveRooms, string hotelcode,string qlyhotelcode)
        {
            // Fills the reservation header and one TUReserveRoom per booked room. It throws on
            // unparseable dates or numbers, on a member code with no member, or when no member
            // type is found.
            ISerialNoBusiness serialNoBusiness = SpringContextHolder<ISerialNoBusiness>.GetObject("SerialNoBusiness");
            // The order number comes from the "YD" serial, and each room gets its own "YDPF"
            // serial below.
            reserve.OrderNo = serialNoBusiness.GetSerialNo("YD");
            DateTime indate = DateTime.Parse(bookrq.inDate);
            DateTime outtime = DateTime.Parse(bookrq.outDate);
            reserve.InTime = indate;
            reserve.OutTime = outtime;
            reserve.Mobile = bookrq.mobile;
            TimeSpan ts = outtime - indate;
            // Only whole days count. An arrival at 14:00 with departure at 12:00 two days later is
            // 1 day 22 hours apart, so Daynum is 1.
            reserve.Daynum = ts.Days;
            reserve.CreateTime = System.DateTime.Now;
            DateTime? keepTim = null;
            // The hold time is 23:59 on the day after arrival: midnight of the arrival day plus 2
            // days minus 1 minute.
            reserve.KeepTime = !string.IsNullOrWhiteSpace(bookrq.inDate) ? (DateTime?)Convert.ToDateTime(bookrq.inDate).Date.AddDays(2).AddMinutes(-1) : keepTim;
            if (reserve.KeepTime > outtime)
            {
                if (reserve.KeepTime != null)
                {
                    // When departure comes before that hold time, the hold moves to the departure
                    // day's midnight minus the departure minutes minus 1. A departure at 12:30 on
                    // the next day gives 23:29 on the arrival day.
                    reserve.KeepTime = outtime.Date.AddMinutes(-(outtime.Minute)).AddMinutes(-1);
                }
            }
            reserve.Name = bookrq.name;
            reserve.Hotelcode = hotelcode;
            //生成批次号
            reserve.BatchNo = this.GetPch(hotelcode);
            reserve.State = "0";
            // Defaults are order source 7 with the 官网 channel. The one key tested below switches
            // to source 1 with its own channel.
            reserve.OrderSource = "7";
            reserve.Channel = "官网";
            if (bookrq.key == "Melrevio_wx") { reserve.OrderSource = "1"; reserve.Channel = "微订房"; }

            reserve.OrderType = bookrq.orderType;
            // Order type 8 sets the channel after the key check, so it overrides it.
            if (reserve.OrderType == "8") { reserve.Channel = "积分换房"; }
            // Amounts are rounded to 2 places with Math.Round's default to-even rule, so 100.125
            // gives 100.12. Type 1 also sets CreditLimit. Type 9 needs reduceMoney, or ToString on
            // null throws.
            reserve.RoomCreditLimit = Math.Round(Convert.ToDecimal(bookrq.roomCreditLimit.ToString()), 2);
            if (reserve.OrderType == "1") { reserve.CreditLimit = Math.Round(Convert.ToDecimal(bookrq.roomCreditLimit.ToString()), 2); }
            if (reserve.OrderType == "9") reserve.Gift_flash_limit = Math.Round(Convert.ToDecimal(bookrq.reduceMoney.ToString()), 2);
            // Every room gets a breakfast count of 0.
            long nobreakfast = 0;
            TUMemberType utput = new TUMemberType();
            // Market type and standard type default to the non-member values, and the member
            // branch overrides the market type.
            reserve.MarketType = "散客";
            reserve.StandardType = "1";
            var memberTypeBusiness = SpringContextHolder<UMemberTypeBusiness>.GetObject("UMemberTypeBusiness");
            var uMemberBusiness = SpringContextHolder<UMemberBusiness>.GetObject("UMemberBusiness");
            string eventcode = null;
            int? isHandPrice = null;
            // With a member code, the first member with that AccNo is required, since First throws
            // otherwise. CredNo comes from the first guest with the member's archive number, or
            // stays empty.
            if (!string.IsNullOrEmpty(bookrq.memberCode))
            {
                List<TUMember> umList = uMemberBusiness.SearchUMember(new TUMember { AccNo = bookrq.memberCode });
                List<THEventRoomPrice> trp = BusinessDataAccessFacade.BusinessFacade.HEventRoomPriceBusiness.SearchTHEventRoomPrice(new THEventRoomPrice { HotelCode = hotelcode, RoomTypeCode = bookrq.roomTypeCode });
                reserve.MenberNo = bookrq.memberCode;
                reserve.MarketType = "会员";
                reserve.CredNo = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest()
                {
                    ArchivesNo = umList.First().ArchivesNo
                }).Count() > 0 ? BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest()
                {
                    ArchivesNo = umList.First().ArchivesNo
                }).First().CertNo : string.Empty;

                // The member type is looked up by the member's type code for this hotel.
                utput =
                   memberTypeBusiness.SearchUMemberType(new TUMemberType { TypeCode = umList.First().MemberType, HotelCode = hotelcode }, null).FirstOrDefault();
                // Scans the room type's event prices in order. An event counts if it is active at
                // CreateTime and has a target for the member's type, or of target type 4 or 7. The
                // first such event sets eventcode and a hand-price flag of 2 and ends the scan.
                foreach (var daval in trp)
                {
                    List<THEventMain> tmain = BusinessDataAccessFacade.BusinessFacade.HEventMainBusiness.SelectTHEventMainByEventRoom(new THEventMain { HotelCode = hotelcode, EventCode = daval.EventCode, StartDate = reserve.CreateTime, EndDate = reserve.CreateTime, Id = -4 });
                    if (umList.Count > 0)
                    {
                        if (tmain.Count() > 0)
                        {
                            var atarget = BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.SearchTHEventTarget(new THEventTarget
                            {
                                HotelCode = hotelcode,
                                TargetCode = umList.First().MemberType,
                                EventCode = daval.EventCode
                            });
                            var atargetty = BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.SearchTHEventTarget(new THEventTarget
                            {
                                HotelCode = hotelcode,
                                TargetType = 4,
                                EventCode = daval.EventCode
                            });
                            var atargetmemt = BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.SearchTHEventTarget(new THEventTarget
                            {
                                HotelCode = hotelcode,
                                TargetType = 7,
                                EventCode = daval.EventCode
                            });
                            if (atarget.Count > 0 || atargetty.Count > 0 || atargetmemt.Count > 0)
                            {
                                eventcode = daval.EventCode;
                                isHandPrice = 2;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // In this branch only target type 7 is checked, the scan does not stop,
                        // and utput is reset to the hotel's default member type (SystemDefault
                        // "0").
                        if (tmain.Count() > 0)
                        {
                            var atargetmemt = BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.SearchTHEventTarget(new THEventTarget
                            {
                                HotelCode = hotelcode,
                                TargetType = 7,
                                EventCode = daval.EventCode
                            });
                            if (atargetmemt.Count > 0)
                            {
                                eventcode = daval.EventCode;
                                isHandPrice = 2;
                            }
                        }
                        utput =
                         memberTypeBusiness.SearchUMemberType(new TUMemberType { SystemDefault = "0", HotelCode = hotelcode }, null).FirstOrDefault();
                    }
                }
            }
            else
            {
                // Without a member code, the hotel's default member type supplies the check-in
                // standard.
                utput =
                   memberTypeBusiness.SearchUMemberType(new TUMemberType { SystemDefault = "0", HotelCode = hotelcode }, null).FirstOrDefault();
            }
            // If no member type was found, utput is null and reading CheckinStandard throws.
            reserve.Standard = utput.CheckinStandard;
            reserve.Isgroup = 0;
            // The remark records the channel, the total amount from the request and the request's
            // own remark in brackets.
            reserve.Remark = reserve.Channel + "订单直连,当前订单总金额为:" + bookrq.roomCreditLimit + ";(" + bookrq.remark+")";
                // orderNum goes through int.Parse, so a non-numeric value throws. "3" creates
                // three rooms, each with Amount 1 and the same rounded price.
                for (int i = 1; i <= int.Parse(bookrq.orderNum); i++)
                {
                    TUReserveRoom room = new TUReserveRoom();
                    room.OrderNo = serialNoBusiness.GetSerialNo("YDPF");
                    room.Price = Math.Round(Convert.ToDecimal(bookrq.orderPrice.ToString()), 2);
                    room.MainOrderNo = reserve.OrderNo;
                    room.Hotelcode = hotelcode;
                    room.Amount = 1;
                    room.RoomtypeCode = bookrq.roomTypeCode;
                    room.BreakFast = nobreakfast;
                    room.UnitAccNo = utput.CheckinStandard;
                    room.CreateTime = reserve.CreateTime;
                    room.ActivityCode = eventcode;
                    room.State = "0";
                    room.IsHandPrice = 0;
                    // IsHandPrice is 0 unless a matching event set it to 2.
                    if (isHandPrice.HasValue)
                    {
                        room.IsHandPrice = isHandPrice;
                    }
                    reserveRooms.Add(room);
                }
        }
        #endregion
    }
}
