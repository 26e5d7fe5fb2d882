/*
 * Handles third-party requests that bind a room to one part of a booking, check a guest straight
 * into a booked room, and list a hotel's special and hourly price plans. Every entry point takes
 * or returns XML text. setReserveroom deserializes its input into request and answers with a
 * serialized Context, while the other methods read or build their XML by hand. Each method
 * validates its input in a fixed order and throws on the first failure. Its catch block turns that
 * exception into an error reply. The plan listings return plan_code values in SUVERL elements, and
 * reserveCheckInRoom reads its roomproject field from the same element name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using log4net;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using MELREVIO.Server.Models.Order;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Common;
using MELREVIO.Server.Business;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Response;
using MELREVIO.Server.NewModel.AlroNo.Base;
using MELREVIO.Server.NewModel.AlroNo.Response;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Service.EventNotification;
using MELREVIO.Server.Service.SmsSend;
using MELREVIO.Server.Service.ActiveMQ;
using MELREVIO.Server.Service.Manager;
using MELREVIO.Server.Service.User.Agent;
using MELREVIO.Server.Business.NortaRia;
using MELREVIO.Server.Models.News;
using MELREVIO.Server.Models.Agentele;
using System.Data;

namespace MELREVIO.Server.Service.Common
{
    /// <summary>
    /// 外部服务
    /// </summary>
    public partial class ThirdpartyService : BaseService, IThirdpartyService
    {
        #region 预订排房
        /// <summary>
        /// Assigns a room to one sub-order of a booking, or clears it. First the room number is
        /// resolved to its room type, and the main booking supplies the stay window. The room
        /// service must then list the room as free in that window, and the sub-order must belong to
        /// the main booking and hotel. Only after these checks does UpdateUReserveRoom run. The
        /// reply is the Context object serialized by SerialZe, with result "0" and the room's lock
        /// parameters on success, or "1" with the exception text otherwise.
        /// </summary>
        public string setReserveroom(string message)
        {
            string strResult = string.Empty;
            // context is created outside the try so that the catch block can write the failure
            // result onto the same object serialized at the end.
            Context context = new Context();
            try
            {
                // The message must deserialize into request and carry a reserveRoom element.
                // Malformed XML throws inside the try, and so does an absent reserveRoom on the
                // first field access; both become a result "1" reply.
                XmlSerializer deserializer = new XmlSerializer(typeof(request));
                StringReader strReader = new StringReader(message);
                request car = (request)deserializer.Deserialize(strReader);
                if (string.IsNullOrEmpty(car.reserveRoom.hotelcode))
                {
                    throw new Exception("酒店代码不能为空:必填！");
                }
                if (string.IsNullOrEmpty(car.reserveRoom.roomno))
                {
                    throw new Exception("房间号不能为空：必填！");
                }
                if (string.IsNullOrEmpty(car.reserveRoom.key))
                {
                    throw new Exception("授权码不能为空:必填！");
                }
                // The authorization key is checked only after it is known to be non-empty. A key
                // that IsThirdSource rejects stops the request before any booking data is read.
                if (!IsThirdSource(car.reserveRoom.key))
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }
                if (string.IsNullOrEmpty(car.reserveRoom.orderno))
                {
                    throw new Exception("订单号不能为空：必填！");
                }
                if (string.IsNullOrEmpty(car.reserveRoom.mainorderno))
                {
                    throw new Exception("预订主订单号不能为空:必填！");
                }
                // A missing flag means assign. Any value other than "0" later takes the clearing
                // branch, so "1" and "x" both clear the room.
                if (string.IsNullOrEmpty(car.reserveRoom.flag))
                {
                    car.reserveRoom.flag = "0";
                }
                TRRoom codetor = new TRRoom();
                codetor.HotelCode = car.reserveRoom.hotelcode;
                codetor.RoomNo = car.reserveRoom.roomno;
                // Looks up the room by hotel code plus room number. Only the first match is used:
                // its RoomTypeCode here, and later its RoomCode and lock parameters.
                List<TRRoom> vor1 = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(codetor);//查房表查找房号
                string typecode = string.Empty;
                if (vor1.Count > 0)
                {
                    typecode = vor1.First().RoomTypeCode;
                }
                else
                {
                    throw new Exception("当前宾馆没有该房型!");
                }
                TUReserve vor2 = new TUReserve();
                vor2.Hotelcode = car.reserveRoom.hotelcode;
                vor2.OrderNo = car.reserveRoom.mainorderno;
                // The main booking is found by mainorderno. Its first row supplies the stay
                // window, the OrderNo stored on the sub-order, and the out time in the reply.
                List<TUReserve> reserve = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(vor2);
                if (reserve.Count <= 0)
                {
                    throw new Exception("当前宾馆没有该订单!");
                }
                // A missing InTime or OutTime falls back to the current time, so a booking with
                // neither gives a window that starts and ends now. Stored values are converted
                // through ToString and Parse.
                DateTime intime = (reserve.First().InTime == null) ? DateTime.Now : DateTime.Parse(reserve.First().InTime.ToString());
                DateTime outtime = (reserve.First().OutTime == null) ? DateTime.Now : DateTime.Parse(reserve.First().OutTime.ToString());

                // The room service is fetched from the container by the name "RoomService" rather
                // than constructed here, so it must be registered under that name.
                IRRoomService roomService = SpringContextHolder<IRRoomService>.GetObject("RoomService");

                TRRoomType roomType = new TRRoomType();
                roomType.HotelCode = car.reserveRoom.hotelcode;
                roomType.RoomTypeCode = typecode;
                // FilterRoom_third receives the hotel, the room type resolved above and the stay
                // window. The requested room number must appear among the rooms it returns,
                // otherwise the request fails as an invalid room.
                List<TRRoom> roomp = roomService.FilterRoom_third(intime, outtime, roomType, car.reserveRoom.hotelcode);
                if (roomp.Where(p => p.RoomNo == car.reserveRoom.roomno).Count() <= 0)
                {
                    throw new Exception("当前房间不是有效的房间，请重选!");
                }
                TUReserveRoom reserveroom = new TUReserveRoom();
                // MainOrderNo is taken from the stored booking rather than from the request.
                // Together with Hotelcode and OrderNo, it identifies which sub-order row
                // UpdateUReserveRoom changes.
                reserveroom.MainOrderNo = reserve.First().OrderNo;
                reserveroom.Hotelcode = car.reserveRoom.hotelcode;
                reserveroom.OrderNo = car.reserveRoom.orderno;
                //查询确认此订单是这家酒店的
                IList<Hashtable> upm = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(new TUReserveRoom { MainOrderNo = reserve.First().OrderNo, Hotelcode = car.reserveRoom.hotelcode, OrderNo = car.reserveRoom.orderno });
                // The sub-order rows come back as hashtables. An empty result means the sub-order
                // does not belong to this main booking and hotel. The first row's "price" key
                // later fills the reply price.
                if (upm.Count() <= 0)
                {
                    throw new Exception("当前订单不属于该宾馆，请仔细检查!");
                }
                //取出企联code
                string qliantdlcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = car.reserveRoom.hotelcode }).First().QlyHotelCode;
                // flage records the update outcome. QlyHotelCode comes from the first hotel row
                // fetched just above, and that First throws for an unknown hotel, which also ends
                // in a failure reply.
                bool flage = false;
                // Flag "0" writes the matched room's RoomCode onto the sub-order. The else branch
                // sends the same update with RoomCode null, which removes the room from that
                // sub-order.
                if (car.reserveRoom.flag == "0")
                {
                    //传房间号
                    reserveroom.RoomCode = vor1.First().RoomCode;
                    flage = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(reserveroom, qliantdlcode, car.reserveRoom.hotelcode);
                }
                else
                {
                    //清除这家酒店的此房间的
                    reserveroom.RoomCode = null;
                    flage = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(reserveroom, qliantdlcode, car.reserveRoom.hotelcode);
                }
                // A false update result is turned into an exception, so it follows the same result
                // "1" path as the validation errors.
                if (flage)
                {
                    //操作成功
                    context.result = "0";
                    context.resMessage = "成功";
                    context.Body = new Body();
                    context.Body.queryReserveRoomResp = new queryReserveRoomResp();
                    context.Body.queryReserveRoomResp.orderno = reserveroom.OrderNo;
                    context.Body.queryReserveRoomResp.outtime = reserve.First().OutTime.ToString();
                    // The price comes from the sub-order row fetched for the ownership check and
                    // is not recomputed. roomtype is the type resolved from the room number.
                    context.Body.queryReserveRoomResp.price = upm.First()["price"].ToString();
                    context.Body.queryReserveRoomResp.roomtype = roomType.RoomTypeCode;
                    context.Body.queryReserveRoomResp.lockparams = new lockparams();
                    // The matched room's five lock parameters are copied in order into params1 to
                    // params5 for the caller.
                    context.Body.queryReserveRoomResp.lockparams.params1 = vor1.First().LockParametero;
                    context.Body.queryReserveRoomResp.lockparams.params2 = vor1.First().LockParametert;
                    context.Body.queryReserveRoomResp.lockparams.params3 = vor1.First().LockParameters;
                    context.Body.queryReserveRoomResp.lockparams.params4 = vor1.First().LockParameterf;
                    context.Body.queryReserveRoomResp.lockparams.params5 = vor1.First().LockParameterv;
                }
                else
                {
                    throw new Exception("预订排房保存失败");
                }
            }
            catch (Exception e)
            {
                // Every failure yields result "1" and the exception message after a fixed prefix,
                // including deserialization and lookup errors. No Body is set on this path.
                context.result = "1";
                context.resMessage = "操作失败："+e.Message;
            }
            // Serialization happens after the try/catch, so success and failure share one output
            // path.
            strResult = SerialZe(typeof(Context), context);
            return strResult;
        }
        #endregion

        #region 快速入住
        /// <summary>
        /// Checks a guest into the rooms of an existing booking in one call. Input fields are read
        /// from row 0 of the SUVERL table in the XML and validated one by one. They are then used
        /// to build a guest, an order template, and one TUCheckIn per sub-order of the booking.
        /// SaveCheckInNew_Third is then called as a team or a common check-in. On success a
        /// room-change message is pushed and the XML reply lists each order number, due check-out
        /// time and room number. Any exception yields an ERR reply instead.
        /// </summary>
        public string reserveCheckInRoom(string message)
        {
            try
            {
                // ReadXml infers the table layout from the message: each SUVERL element becomes a
                // row of table SUVERL, and its child elements become columns. A missing table, a
                // missing column or zero rows throws, and the error is reported as an ERR reply.
                DataSet ds = new DataSet();
                StringReader strStream = new StringReader(message);
                XmlTextReader Xmlrdr = new XmlTextReader(strStream);
                // XmlResolver is set to null so that external resources referenced by the message
                // are not resolved while reading.
                Xmlrdr.XmlResolver = null;
                ds.ReadXml(Xmlrdr);
                //酒店代码
                string hotelcode = ds.Tables["SUVERL"].Rows[0]["hotel_code"].ToString().Trim();
                //客人姓名
                string guestname = ds.Tables["SUVERL"].Rows[0]["name"].ToString().Trim();
                //手机号
                string moblie = ds.Tables["SUVERL"].Rows[0]["mobile"].ToString().Trim();
                //证件类型
                string certype = ds.Tables["SUVERL"].Rows[0]["credtype"].ToString().Trim();
                //身份证号码/护照号/军官证/驾驶证
                string certno = ds.Tables["SUVERL"].Rows[0]["credno"].ToString().Trim();
                //入住房间预付金额
                string paymoney = ds.Tables["SUVERL"].Rows[0]["paid"].ToString().Trim();
                //免费早餐手机号
                string freemobile = ds.Tables["SUVERL"].Rows[0]["free_mobile"].ToString().Trim();
                //房间号
                string roomno = ds.Tables["SUVERL"].Rows[0]["room_no"].ToString().Trim();
                //入住标准
                string standard = ds.Tables["SUVERL"].Rows[0]["standard"].ToString().Trim();
                //入住房价方案
                string roompricecode = ds.Tables["SUVERL"].Rows[0]["roomproject"].ToString().Trim();
                //入住房价
                string rommpricecode = ds.Tables["SUVERL"].Rows[0]["room_price"].ToString().Trim();
                //早餐内容描述
                string breakfastdescriobe = ds.Tables["SUVERL"].Rows[0]["breakfastcont"].ToString().Trim();
                //超时退房时间
                string outtime = ds.Tables["SUVERL"].Rows[0]["out_time"].ToString().Trim();
                //智能 早餐优惠标志
                string breakfastflag = ds.Tables["SUVERL"].Rows[0]["breakfast"].ToString().Trim();
                //登记方式
                string qz_flag = ds.Tables["SUVERL"].Rows[0]["checkinmode"].ToString().Trim();
                //入住客源
                string unitsourcecode = ds.Tables["SUVERL"].Rows[0]["marktype"].ToString().Trim();
                //是否电子发票 1:否 0 是增加入住是否发票
                string fapiao = ds.Tables["SUVERL"].Rows[0]["isecredit"].ToString().Trim();
                //授权码
                string keycode = ds.Tables["SUVERL"].Rows[0]["key"].ToString().Trim();
                //预订的单号
                string orderno = ds.Tables["SUVERL"].Rows[0]["reserveno"].ToString().Trim();
                //性别 0：男，1：女
                string sex = ds.Tables["SUVERL"].Rows[0]["sex"].ToString().Trim();
                //出身日期
                string brithday = ds.Tables["SUVERL"].Rows[0]["bornin"].ToString().Trim();
                //电子邮箱
                string email = ds.Tables["SUVERL"].Rows[0]["email"].ToString().Trim();
                //客人籍贯
                string naitive = ds.Tables["SUVERL"].Rows[0]["native"].ToString().Trim();
                //微信号
                string weixin = ds.Tables["SUVERL"].Rows[0]["weixin"].ToString().Trim();
                //QQ号
                string qq = ds.Tables["SUVERL"].Rows[0]["qq"].ToString().Trim();
                //国籍
                string nationality = ds.Tables["SUVERL"].Rows[0]["nationality"].ToString().Trim();
                //爱好
                string hoppy = ds.Tables["SUVERL"].Rows[0]["hoppy"].ToString().Trim();
                //所属公司
                string company = ds.Tables["SUVERL"].Rows[0]["company"].ToString().Trim();
                //联系地址
                string address = ds.Tables["SUVERL"].Rows[0]["address"].ToString().Trim();
                //车牌号
                string cango = ds.Tables["SUVERL"].Rows[0]["plate"].ToString().Trim();
                //团队名称
                string teamname = ds.Tables["SUVERL"].Rows[0]["teamname"].ToString().Trim();

                // These values are derived rather than read from the message. The room type and
                // room code come from the room lookup. onlineqlyflage starts at "1" and is changed
                // to "3" or "2" according to the price plan kind.
                string rtlon = string.Empty;//房间类型
                string qtylon = string.Empty;//房间code
                // isbreakfast is a fixed "1" that feeds both StandardType and NeedBreakfast of the
                // order template.
                string isbreakfast = "1"; //免费早餐
                string onlineqlyflage = "1";//在线预订

                if (string.IsNullOrEmpty(hotelcode))
                {
                    throw new Exception("宾馆代码不能为空:必填！");
                }
                Hashtable crty = new Hashtable(); ;
                crty.Add("HotelCode", hotelcode);
                // The hotel is checked through QueryHHotel_qly with a hashtable criterion. An
                // unknown hotel code stops the request before the key is examined.
                IList<Hashtable> mirdy = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.QueryHHotel_qly(crty);
                if (mirdy.Count <= 0)
                {
                    throw new Exception("宾馆代码错误请核查！");
                }
                if (string.IsNullOrEmpty(keycode))
                {
                    throw new Exception("授权代码不能为空,必填！");
                }
                if (!IsThirdSource(keycode))
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }
                if (string.IsNullOrEmpty(guestname))
                {
                    throw new Exception("姓名不能为空:必填！");
                }
                if (string.IsNullOrEmpty(certype))
                {
                    throw new Exception("证件类型不能为空:必填！");
                }
                // IsExistCertype decides whether the certificate type code is supported. The
                // number's length is checked only for type "0", where it must be exactly 18
                // characters.
                bool isfl = BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.IsExistCertype(certype);
                if (!isfl)
                {
                    throw new Exception("该证件类型系统不支持：系统只支持0：身份证(代码0)；1：驾驶证(代码1)；2：军工官证(代码2)3：护照(代码3)");
                }
                if (string.IsNullOrEmpty(certno))
                {
                    throw new Exception("身份证号码不能为空:必填！");
                }
                if (certype == "0" && certno.Length != 18)
                {
                    throw new Exception("身份证的长度必须为18位");
                }
                if (string.IsNullOrEmpty(roomno))
                {
                    throw new Exception("房间号不能为空:必填！");
                }
                // Hotel and room number give the room. The first match supplies both the room type
                // and the room code used in every order and check-in record.
                List<TRRoom> roomList = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hotelcode, RoomNo = roomno });
                if (roomList.Count == 0)
                {
                    throw new Exception("该宾馆不存在该房间号:请核实!");
                }
                rtlon = roomList.First().RoomTypeCode;
                qtylon = roomList.First().RoomCode;
                if (string.IsNullOrEmpty(standard))
                {
                    throw new Exception("入住标准不能为空:必填！");
                }
                // The standard must exist for this hotel. It is later stored unchanged on every
                // order.
                List<THStandard> slist = BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard { HotelCode = hotelcode, StandardCode = standard });
                if (slist.Count == 0)
                {
                    throw new Exception("该入住标准不属于你选择的宾馆:请核实！");
                }
                if (string.IsNullOrEmpty(orderno))
                {
                    throw new Exception("预订订单号不能为空:必填!");
                }
                if (string.IsNullOrEmpty(roompricecode))
                {
                    throw new Exception("房价方案不能为空:必填！");
                }
                // The plan code is looked up in three places: member types (also filtered by
                // standard), special room plans, and hour room plans. It must match at least one
                // of them, and it may match more than one.
                List<TUMemberType> umlist = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { HotelCode = hotelcode, TypeCode = roompricecode, CheckinStandard = standard }, string.Empty);//协议
                List<TRSpecialRoom> trslist = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom { HotelCode = hotelcode, PlanCode = roompricecode });//特价
                List<TRHourRoom> hrlist = BusinessDataAccessFacade.BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom { HotelCode = hotelcode, ZCode = roompricecode });//钟点房
                if (umlist.Count == 0 && trslist.Count == 0 && hrlist.Count == 0)
                {
                    throw new Exception("该宾馆没有该房价方案请核实！");
                }
                // When room_price is empty, the price comes from the plan tables in turn, and each
                // match overwrites the previous one. An hour room price therefore wins over a
                // special price, which wins over a member type discount. For a code found only as
                // a special plan, the FullPrice of its first price row for this room type is used.
                // If the matching table has no row for the room type, First throws and the request
                // fails.
                if (string.IsNullOrEmpty(rommpricecode))
                {
                    if (umlist.Count != 0)
                    {
                        rommpricecode = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.SearchURoomPrice(new TURoomPrice { HotelCode = hotelcode, TypeCode = roompricecode, RoomtypeCode = rtlon }, string.Empty).First().DiscountPrice.ToString();
                    }
                    if (trslist.Count != 0)
                    {
                        rommpricecode = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(new TRSpecialRoomPrice { HotelCode = hotelcode, PlanCode = roompricecode, RoomCode = rtlon }).First().FullPrice.ToString();
                    }
                    if (hrlist.Count != 0)
                    {
                        rommpricecode = BusinessDataAccessFacade.BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(new TRHourRoomPrice { HotelCode = hotelcode, RoomCode = rtlon, ZCode = roompricecode }).First().Price.ToString();
                    }
                }
                // The plan kind sets onlineqlyflage: first "3" for a special plan, then "2" for an
                // hour plan, so a code matching both ends as "2". A member type plan alone leaves
                // "1". This value later becomes the StandardType of each copied order.
                if (trslist.Count != 0)
                {
                    //特价房标志
                    onlineqlyflage = "3";
                }
                if (hrlist.Count != 0)
                {
                    //钟点房
                    onlineqlyflage = "2";
                }
                // Client source, check-in mode and sex are all required. The source fills both
                // Channel and MarketType of the order.
                if (string.IsNullOrEmpty(unitsourcecode))
                {
                    throw new Exception("客源不能为空:必填！");
                }
                if (string.IsNullOrEmpty(qz_flag))
                {
                    throw new Exception("入住方式不能为空:必填！");
                }
                if (string.IsNullOrEmpty(sex))
                {
                    throw new Exception("性别不能为空:必填！");
                }
                // The guest's Spell is produced from the name by GetPingyin.Convert. sex must
                // parse as a short, so a non-numeric value fails the request.
                GetPingyin py = new GetPingyin();
                string pinyincode = py.Convert(guestname, false);
                //入住客人信息
                TUGuest ug = new TUGuest
                {
                    CertNo = certno,
                    Name = guestname,
                    Mobile = moblie,
                    Sex = short.Parse(sex),
                    Spell = pinyincode,
                    CertType = certype
                };
                //订单信息
                TUOrder to = new TUOrder();
                // The order built here serves as a template. Each check-in below gets its own copy
                // carrying its own OrderNo, and the template itself is not passed to the check-in.
                to.Remark = "ZIZHUJI";
                //客源
                to.Channel = unitsourcecode;
                //证件类型
                to.CredTypeCode = certype;
                //入住房价
                to.Price = decimal.Parse(rommpricecode);
                //预计入住时间为当前时间
                to.CheckInTime = DateTime.Now;
                //预计退房时间
                to.DueCheckOutTime = DateTime.Parse(outtime);
                //到店预计时间暂时定为一天
                to.Days = 1;
                //房间code码
                to.RoomCode = qtylon;
                //房号
                to.RoomNo = roomno;
                //房间类型
                to.RoomTypeCode = rtlon;
                //是否是协议客户标志
                to.StandardType = short.Parse(isbreakfast);
                //客户标志
                to.MarketType = unitsourcecode;
                //是否免费早餐优惠
                to.NeedBreakfast = short.Parse(isbreakfast);
                //默认打开付款方式为现金
                to.AccountTo = Int16.Parse("1");
                //入住标准
                to.Standard = standard;
                //宾馆代码
                to.Hotelcode = hotelcode;

                //预订订单
                TUReserve reserve = new TUReserve();

                // reserveList and checkInList are filled in step, one entry each per sub-order row
                // of the booking. Both lists are passed together to SaveCheckInNew_Third.
                List<TUReserveRoom> reserveList = new List<TUReserveRoom>();
                List<TUCheckIn> checkInList = new List<TUCheckIn>();
                if (!String.IsNullOrEmpty(orderno))
                {
                    // First throws when the booking number is not found for this hotel, so an
                    // unknown reservation fails the request.
                    reserve = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve { OrderNo = orderno, Hotelcode = hotelcode }).First();
                    IList<Hashtable> ulist = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(new TUReserveRoom { MainOrderNo = orderno, Hotelcode = hotelcode });
                    // Every sub-order of the booking is checked into the same requested room with
                    // the same guest. A booking with three sub-orders therefore produces three
                    // check-ins for one room number. A booking with no sub-order rows leaves both
                    // lists empty.
                    foreach (Hashtable resroom in ulist)
                    {
                        TUReserveRoom streserRoom = new TUReserveRoom();
                        // Hashtable columns are converted by parsing their string forms. A missing
                        // key throws on ToString, and a non-numeric is_handprice, price or amount
                        // throws on Parse; either fails the request. A null create_time falls back
                        // to now.
                        streserRoom.Hotelcode = resroom["hotelcode"].ToString();
                        streserRoom.IsHandPrice = int.Parse(resroom["is_handprice"].ToString());
                        streserRoom.MainOrderNo = resroom["main_order_no"].ToString();
                        streserRoom.OrderNo = resroom["order_no"].ToString();
                        streserRoom.Price = decimal.Parse(resroom["price"].ToString());
                        streserRoom.RoomCode = resroom["room_code"].ToString();
                        streserRoom.RoomtypeCode = resroom["roomtype_code"].ToString();
                        streserRoom.State = resroom["state"].ToString();
                        streserRoom.UnitAccNo = resroom["unit_acc_no"].ToString();
                        streserRoom.CreateTime = DateTime.Parse(resroom["create_time"] != null ? resroom["create_time"].ToString() : DateTime.Now.ToString());
                        streserRoom.Amount = int.Parse(resroom["amount"].ToString());

                        TRRoom rrom = new TRRoom();
                        rrom.RoomCode = qtylon;
                        rrom.RoomNo = roomno;
                        TUCheckIn uc = new TUCheckIn();
                        uc.TuGest = ug;
                        // CopyOrder gives each check-in its own order object. Setting OrderNo and
                        // StandardType on it therefore leaves the template and the other check-ins
                        // unchanged.
                        TUOrder order = CopyOrder(to);
                        order.OrderNo = streserRoom.OrderNo;
                        order.Remark = streserRoom.Remark ?? order.Remark;
                        uc.TuOrder = order;
                        uc.TrRoom = rrom;
                        // StandardType on each copy is replaced by the plan kind flag, overriding
                        // the "1" copied from the template.
                        order.StandardType = short.Parse(onlineqlyflage);
                        checkInList.Add(uc);
                        reserveList.Add(streserRoom);
                    }
                }
                //团队信息
                TUTeam teamju = null;
                string maelecode = string.Empty;
                // A team name switches the request to a team check-in. The team's MaleCode is the
                // Code of the first UMaleModel row for the hotel, and First throws for a hotel
                // with none.
                if (!string.IsNullOrEmpty(teamname))
                {
                    teamju = new TUTeam();
                    teamju.Name = teamname;//团队名称
                    maelecode = BusinessDataAccessFacade.BusinessFacade.UMaleModelBusiness.SearchUMaleModel(new TUMaleModel { Hotelcode = hotelcode }).First().Code;
                    teamju.MaleCode = maelecode;
                }
                //入住办理服务类
                ICheckInService checkInService = SpringContextHolder<ICheckInService>.GetObject("UserService");
                // result first holds the check-in outcome text and, on success, is reused to hold
                // the reply XML.
                string result = string.Empty;
                // The team branch uses CheckIntype.ALLGROUP. Otherwise COMMON is used, with teamju
                // still null.
                if (teamju != null)
                {
                    //团队登记
                    result = checkInService.SaveCheckInNew_Third(CheckIntype.ALLGROUP, reserve, teamju, reserveList, checkInList, hotelcode).Result;
                }
                else
                {
                    //普通入住
                    result = checkInService.SaveCheckInNew_Third(CheckIntype.COMMON, reserve, teamju, reserveList, checkInList, hotelcode).Result;
                }
                // Only an outcome equal to Constants.SUCCESS counts as success. That branch pushes
                // a room-change message keyed by the room code before building the reply. Any
                // other outcome text is thrown and becomes the ERR message.
                if (result == Core.Common.Constants.SUCCESS)
                {
                    //推送刷新消息
                    MsgPush.ChannelManager.Instance.PushBusinessMsg("第三方", global::MsgPush.Contract.Enums.MsgType.RoomChange, qtylon, "刷新房态", hotelcode);
                    //返回成功的结果
                    result = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                        + "<Context>" + "<Msg ID=\"OK\">成功</Msg>" + "<Body>";
                    // One Order_no, outtime and roomno group is appended per check-in, all inside
                    // a single Body with no wrapper element per order. outtime is the DateTime's
                    // default string form.
                    foreach (TUCheckIn ck in checkInList)
                    {
                        result += "<Order_no>" + ck.TuOrder.OrderNo + "</Order_no>" + "<outtime>" + ck.TuOrder.DueCheckOutTime +
                     "</outtime>" + "<roomno>" + ck.TuOrder.RoomNo + "</roomno>";
                    }
                    result += "</Body>" + "</Context>";
                    return result;
                }
                else
                {
                    // The text returned by the check-in service is passed on unchanged as the
                    // error message.
                    throw new Exception(result);
                }
            }
            catch (Exception e)
            {
                // Failure replies carry an ERR message with the exception text and no Body. The
                // message is concatenated into the XML as it is.
                string strResult = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
                strResult += "<Context><Msg ID=\"ERR\">失败:" + e.Message + "</Msg>";
                strResult += "</Context>";
                return strResult;
            }
        }
        #endregion

        #region 获取pc智能系统中的房价方案
        /// <summary>
        /// Lists a hotel's special room plans as SUVERL elements with plan_code and plan_name.
        /// These codes are the values reserveCheckInRoom accepts in roomproject as special plans. A
        /// hotel with no plans gets an OK reply with an empty Body.
        /// </summary>
        public string GetSpacialPlanpriceCode(string hotelcode)
        {
            try
            {
                if (string.IsNullOrEmpty(hotelcode))
                {
                    throw new Exception("酒店代码不能为空:必填！");
                }
                List<TRSpecialRoom> trtype = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom { HotelCode = hotelcode });
                // The reply is assembled by string concatenation, so element values are written
                // exactly as stored.
                string strResult = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + "<Context>";
                strResult += "<Msg ID=\"OK\">成功</Msg>";
                strResult += "<Body>";
                foreach (TRSpecialRoom trs in trtype)
                {
                    strResult += "<SUVERL>";
                    strResult += "<plan_code>" + trs.PlanCode + "</plan_code>";
                    strResult += "<plan_name>" + trs.Planname + "</plan_name>";
                    strResult += "</SUVERL>";
                }
                strResult += "</Body>";
                strResult += "</Context>";
                return strResult;
            }
            catch (Exception e)
            {
                string strResult = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
                strResult += "<Context><Msg ID=\"ERR\">失败:" + e.Message + "</Msg>";
                strResult += "</Context>";
                return strResult;
            }
        }
        #endregion

        #region 获取pc智能系统中钟点房中的方案
        /// <summary>
        /// Uses the same reply layout as GetSpacialPlanpriceCode but lists hour room plans, with
        /// ZCode as plan_code and ZName as plan_name. reserveCheckInRoom matches roomproject
        /// against ZCode when it decides a plan is an hour room plan.
        /// </summary>
        public string GetZcodePlanPriceCode(string hotelcode)
        {
            try
            {
                if (string.IsNullOrEmpty(hotelcode))
                {
                    throw new Exception("酒店代码不能为空:必填！");
                }
                List<TRHourRoom> hotelrt = BusinessDataAccessFacade.BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom { HotelCode = hotelcode });
                string strResult = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + "<Context>";
                strResult += "<Msg ID=\"OK\">成功</Msg>";
                strResult += "<Body>";
                foreach (TRHourRoom hr in hotelrt)
                {
                    strResult += "<SUVERL>";
                    strResult += "<plan_code>" + hr.ZCode + "</plan_code>";
                    strResult += "<plan_name>" + hr.ZName + "</plan_name>";
                    strResult += "</SUVERL>";
                }
                strResult += "</Body>";
                strResult += "</Context>";
                return strResult;
            }
            catch (Exception e)
            {
                string strResult = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
                strResult += "<Context><Msg ID=\"ERR\">失败:" + e.Message + "</Msg>";
                strResult += "</Context>";
                return strResult;
            }
        }
        #endregion

        #region 方法
        //复制订单信息
        private TUOrder CopyOrder(TUOrder src)
        {
            // Copies the order field by field into a new TUOrder. OrderNo is not among the copied
            // fields, so the caller sets it on the copy.
            TUOrder order = new TUOrder();
            order.Remark = src.Remark;
            order.Channel = src.Channel;
            order.CredTypeCode = src.CredTypeCode;
            order.Price = src.Price;
            order.CheckInTime = src.CheckInTime;
            order.DueCheckOutTime = src.DueCheckOutTime;
            order.Days = src.Days;
            order.RoomCode = src.RoomCode;
            order.RoomNo = src.RoomNo;
            order.RoomTypeCode = src.RoomTypeCode;
            order.StandardType = src.StandardType;
            order.MarketType = src.MarketType;
            order.NeedBreakfast = src.NeedBreakfast;
            order.AccountTo = src.AccountTo;
            order.Standard = src.Standard;
            order.Hotelcode = src.Hotelcode;
            return order;
        }
        //获取房间环境
        private string GetEnvirementByRoom(TRRoom code)
        {
            // Each check overwrites the label, so only the last matching condition is returned.
            // For example, a room with Road 0 and Smokeless 1 yields the Smokeless label. When
            // nothing matches, the result is an empty string.
            string huanjing = string.Empty;
            if (code.Road == 0)
            {
                huanjing = "不靠马路";
            }
            if (code.Window == 1)
            {
                huanjing = "有窗";
            }
            if (code.Quiet == 1)
            {
                huanjing = "安静";
            }
            if (code.Smokeless == 1)
            {
                huanjing = "无烟房";
            }
            return huanjing;
        }
        #endregion
    }
}
