/*
 * Handles three XML requests from authorized third parties for a hotel front desk: a direct
 * check-in, a stay extension and a check-out. Each method loads the message into a DataSet, reads
 * its fields from the first row of the "SUVERL" table, and checks the hotel code against the hotel
 * records and the key through IsThirdSource before changing any data. Validation failures and
 * business errors are thrown as exceptions, and the method's catch turns them into a UTF-8 XML
 * reply with Msg ID "ERR" and the exception text. On success each method pushes a RefreshState
 * message for the room and returns Msg ID "OK". Check-in also returns the new order number, which
 * the other two calls take as their order number input.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Text;
using MELREVIO.Server.Core.Common;
using System.Collections;
using System.Data;
using System.IO;
using System.Xml;

using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using System.Linq;
using MELREVIO.Server.Models.Power;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Payment;
using MELREVIO.Server.Models.Lease;
using MELREVIO.Server.Models.Statistic;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.FrontAt;
using MELREVIO.Server.Models.Sys;
using Melrevio.Lng.Unionpay.Service;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewCommon.Tool;

using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.Service.Tcp;
using MELREVIO.Server.NewModel.User;
using MELREVIO.Server.NewModel.Printer;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Power;
using MELREVIO.Server.NewModel.Statistic;
using MELREVIO.Server.NewModel.Room;
using MELREVIO.Server.NewModel.FrontDesk;
using TransactionsTools;
using MELREVIO.Server.Service.CommonRecord;
using MELREVIO.Server.Service.Statistic;
using WechatInterfaceModel;

namespace MELREVIO.Server.Service.Common
{
    /// <summary>
    /// 第三方接口实现
    /// </summary>
    public partial class ThirdpartyService:BaseService, IThirdpartyService
    {
        /// <summary>
        /// 直住接口
        /// </summary>
        /// <param name="message">XML消息参数</param>
        /// <returns>返回结果</returns>
        public string CheckInRoom(string message)
        {
            // The whole method runs inside one try, so parsing, lookup, validation and save errors
            // all reach the caller as an ERR XML string rather than as an exception.
            try
            {
                #region 解析XML
                DataSet data = new DataSet();
                StringReader sr = new StringReader(message);
                XmlTextReader xr = new XmlTextReader(sr);
                // With DTD processing prohibited, a message that carries a DOCTYPE raises an
                // XmlException, which the catch below reports as an ERR reply.
                xr.DtdProcessing = DtdProcessing.Prohibit;
                // ReadXml infers tables from element names, so the fields below exist only if the
                // message has an SUVERL element with those children. A missing table yields null
                // from Tables and a missing child makes the column lookup throw; both end in the
                // catch.
                data.ReadXml(xr);

                // Only row 0 is read, so if the message repeats the SUVERL element, the later rows
                // are ignored. Empty elements come through as empty strings after ToString and
                // Trim.
                string hotelCode = data.Tables["SUVERL"].Rows[0]["hotel_code"].ToString().Trim();//宾馆代码：如“JT123456”	
                string guestName = data.Tables["SUVERL"].Rows[0]["name"].ToString().Trim();//名字
                string phone = data.Tables["SUVERL"].Rows[0]["mobile"].ToString().Trim();//联系电话
                string CertType = data.Tables["SUVERL"].Rows[0]["credtype"].ToString().Trim();//证件类型0对于身份证
                string credNo = data.Tables["SUVERL"].Rows[0]["credno"].ToString().Trim();//证件号码
                string paid = data.Tables["SUVERL"].Rows[0]["paid"].ToString().Trim();//本次是否预付
                string freemobile = data.Tables["SUVERL"].Rows[0]["free_mobile"].ToString().Trim();//免费通话
                string roomNo = data.Tables["SUVERL"].Rows[0]["room_no"].ToString().Trim();//房间号
                string standard = data.Tables["SUVERL"].Rows[0]["standard"].ToString().Trim();//入住标准
                string roomproject = data.Tables["SUVERL"].Rows[0]["roomproject"].ToString().Trim();//房价方案
                string roomPrice = data.Tables["SUVERL"].Rows[0]["room_price"].ToString().Trim();//房价
                string continentalbreakfast = data.Tables["SUVERL"].Rows[0]["breakfastcont"].ToString().Trim();//是否含早餐
                string outTime = data.Tables["SUVERL"].Rows[0]["out_time"].ToString().Trim();//结账时间
                string isbreakfast = data.Tables["SUVERL"].Rows[0]["breakfast"].ToString().Trim();//只客人详情里面有此字段，0表示不含早，1表示含早，客户端这里默认选中1
                string inMode = data.Tables["SUVERL"].Rows[0]["checkinmode"].ToString().Trim();//入住方式
                string channel = data.Tables["SUVERL"].Rows[0]["marktype"].ToString().Trim();//客源类型 客源市场类型,需提供字典值  此字段无字典做验证
                string marktype = data.Tables["SUVERL"].Rows[0]["isecredit"].ToString().Trim();//是否电子支付
                string key = data.Tables["SUVERL"].Rows[0]["key"].ToString().Trim();//第三方身份
                string reserveno = data.Tables["SUVERL"].Rows[0]["reserveno"].ToString().Trim();//预订单号
                string sex = data.Tables["SUVERL"].Rows[0]["sex"].ToString().Trim(); //性别
                string bornin = data.Tables["SUVERL"].Rows[0]["bornin"].ToString().Trim();//年龄 
                string email = data.Tables["SUVERL"].Rows[0]["email"].ToString().Trim();//邮箱
                string native = data.Tables["SUVERL"].Rows[0]["native"].ToString().Trim();//住址 
                string weixin = data.Tables["SUVERL"].Rows[0]["weixin"].ToString().Trim(); //微信
                string qq = data.Tables["SUVERL"].Rows[0]["qq"].ToString().Trim(); //QQ
                string nationality = data.Tables["SUVERL"].Rows[0]["nationality"].ToString().Trim();//国籍
                string hoppy = data.Tables["SUVERL"].Rows[0]["hoppy"].ToString().Trim();//爱好
                string company = data.Tables["SUVERL"].Rows[0]["company"].ToString().Trim();//工作单位
                string address = data.Tables["SUVERL"].Rows[0]["address"].ToString().Trim();//地址
                string plate = data.Tables["SUVERL"].Rows[0]["plate"].ToString().Trim();//车牌 

                // Filled from the room record found by hotel code and room number, then used both
                // for the price lookups and for the order and room objects.
                string roomTypeCode = string.Empty;
                string roomCode = string.Empty;
                // Passed to SaveCheckIn as its standard type argument. It starts as "1" and
                // becomes "2" only when a reservation number brings back reservation room rows.
                string StandardType = "1";//客人等级标准价
                // Billing mode written into the order just before saving. It is "2" when the plan
                // matches an hour-room plan, "3" when it matches a special-room plan and no
                // hour-room plan, and otherwise "1". It stays "1" whenever the caller sends a
                // price.
                string RoomCostType = "1";//默认按日计费           
                #endregion

                #region 判断
                // The checks run in a fixed order and the first one that fails decides the message
                // returned, so a request with several problems reports only the earliest.
                if (string.IsNullOrEmpty(hotelCode))
                {
                    throw new Exception("宾馆代码不能为空:必填！");
                }
                Hashtable param = new Hashtable();
                param.Add("HotelCode", hotelCode);
                // An empty result from the hotel query is treated as an unknown hotel code.
                IList<Hashtable> ls = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.QueryHHotel_qly(param);
                if (ls.Count <= 0)
                {
                    throw new Exception("宾馆代错误请核查！");
                } 
                // IsThirdSource decides whether the key is accepted. An empty key is rejected
                // before it is consulted.
                if (string.IsNullOrEmpty(key))
                {
                    throw new Exception("授权代码不能为空,必填！");
                }
                else if (IsThirdSource(key)==false)
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }

                if (string.IsNullOrEmpty(guestName))
                {
                    throw new Exception("姓名不能为空:必填！");
                }
                if (string.IsNullOrEmpty(CertType))
                {
                    throw new Exception("证件类型不能为空:必填！");                       
                }
                bool Iscontype = false;
                // Certificate type codes are checked against the stored list rather than a fixed
                // set in code; the codes named in the error text below are not themselves checked
                // here.
                Iscontype = BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.IsExistCertype(CertType);
                if (Iscontype == false)
                {
                    throw new Exception("该证件类型系统不支持：系统只支持0：身份证(代码0)；1：驾驶证(代码1)；2：军工官证(代码2)3：护照(代码3)");
                }
                if (string.IsNullOrEmpty(credNo))
                {
                    throw new Exception("身份证号码不能为空:必填！");
                }
                // Only certificate type "0" gets a length check: its number must be exactly 18
                // characters. Other types accept any non-empty number.
                if (CertType == "0" && credNo.Length != 18)
                {
                    throw new Exception("身份证的长度必须为18位");
                }
                if (string.IsNullOrEmpty(roomNo))
                {
                    throw new Exception("房间号不能为空:必填！");
                }
                else
                {
                    // When several rooms share the number in one hotel, the first one returned
                    // supplies the room type code and room code.
                    List<TRRoom> roomlist = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hotelCode, RoomNo = roomNo });
                    if (roomlist.Count==0)
                    {
                        throw new Exception("该宾馆不存在该房间号:请核实!");
                    }
                    else
                    { 
                        TRRoom firstRoom = roomlist.First();
                        roomTypeCode=firstRoom.RoomTypeCode;
                        roomCode=firstRoom.RoomCode;
                    }
                } 
               if (string.IsNullOrEmpty(standard))
                {
                    throw new Exception("入住标准不能为空:必填！");
                }
                else
                {                     
                    // The standard code must exist for this hotel. The same value later filters
                    // the member types and is stored on the order.
                    List<THStandard> standlist = BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard { HotelCode = hotelCode, StandardCode = standard });
                    if (standlist.Count==0)
                    {
                        throw new Exception("该入住标准不属于你选择的宾馆:请核实！");
                    }
                }
               if (String.IsNullOrEmpty(roomproject))
                {
                    throw new Exception("房价方案不能为空:必填！");
                }
                else
                {
                   TUMemberType memberType = new TUMemberType();
                   // The price plan code is tried against three sources: member types filtered by
                   // hotel, plan code and standard; special-room plans; and hour-room plans. At
                   // least one must match, or the request is rejected.
                   List<TUMemberType> memberlist = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { HotelCode = hotelCode, TypeCode = roomproject ,CheckinStandard=standard}, string.Empty);
                   List<TRSpecialRoom> specialroom = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom { HotelCode = hotelCode, PlanCode = roomproject });
                   List<TRHourRoom> hourlist = BusinessDataAccessFacade.BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom { HotelCode = hotelCode, ZCode = roomproject });
                   if (memberlist.Count != 0 || specialroom.Count != 0 || hourlist.Count != 0)
                   {
                       // A price sent by the caller is used as is. Only when it is empty is a
                       // price looked up, and only then can the room cost type change.
                       if (string.IsNullOrEmpty(roomPrice))
                       {
                          
                           //普房
                           if (memberlist.Count != 0)
                           {
                               // The three lookups run in order and each one overwrites roomPrice,
                               // so the hour-room price wins, then the special-room price, then
                               // the member discount price. For example, a code that matches both
                               // a member type and a special plan ends with the special plan's
                               // full price and cost type "3". First throws when no price row
                               // exists for the room type, which ends in an ERR reply.
                               roomPrice = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.SearchURoomPrice(new TURoomPrice { HotelCode = hotelCode, TypeCode = roomproject, RoomtypeCode = roomTypeCode }, string.Empty).First().DiscountPrice.ToString();
                           }
                           //特惠房
                           if (specialroom.Count != 0)
                           {
                               // The special-room price table is filtered by the room type code,
                               // which is passed in its RoomCode field.
                               roomPrice = BusinessDataAccessFacade.BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(new TRSpecialRoomPrice { HotelCode = hotelCode, PlanCode = roomproject, RoomCode = roomTypeCode }).First().FullPrice.ToString();
                               RoomCostType = "3";
                           }
                           //钟点房
                           if (hourlist.Count != 0)
                           {
                               roomPrice = BusinessDataAccessFacade.BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(new TRHourRoomPrice { HotelCode = hotelCode, RoomCode = roomTypeCode, ZCode = roomproject }).First().Price.ToString();
                               RoomCostType = "2";
                           }

                       }
                   }
                   else
                   {                     
                       throw new Exception("该宾馆没有该房价方案请核实！");
                   }
                }
               // channel holds the marktype element and is written to both Channel and MarketType
               // on the order. It is checked only for being non-empty.
               if (string.IsNullOrEmpty(channel))
                {
                    throw new Exception("客源不能为空:必填！");
                }
               if (string.IsNullOrEmpty(inMode))
               {
                   throw new Exception("入住方式不能为空:必填！");
               }
               // Sex is parsed as a 16-bit integer below, so a non-numeric value passes this check
               // but throws there and is reported through the catch.
               if (string.IsNullOrEmpty(sex))
               {
                   throw new Exception("性别不能为空:必填！");
               }
               #endregion

                #region 插入数据 
               GetPingyin getPingyin = new GetPingyin();
               // The guest name is converted by GetPingyin and stored on the guest as Spell.
               string pingyin = getPingyin.Convert(guestName, false);
               //客人
               TUGuest ug = new TUGuest
               {
                   CertNo = credNo,
                   Name = guestName,
                   Mobile = phone,
                   Sex = Int16.Parse(sex),
                   Spell = pingyin,
                   CertType = CertType
               };
               //主单
               TUOrder order = new TUOrder();
               {
                   // Fixed remark set on every order created through this call.
                   order.Remark = "ZHIZHUJI";
                   order.Channel = channel;
                   order.CredTypeCode = CertType;
                   // roomPrice is either the caller's value or the looked-up price; an unparsable
                   // value throws here.
                   order.Price = decimal.Parse(roomPrice);
                   // Check-in time comes from the server clock. out_time is not validated earlier,
                   // so an empty or malformed value fails at the parse on the next line.
                   order.CheckInTime = DateTime.Now;
                   order.DueCheckOutTime = DateTime.Parse(outTime);
                   // A direct check-in is always recorded as one day, whatever out_time says.
                   order.Days = 1;
                   order.RoomCode = roomCode;
                   order.RoomNo = roomNo;
                   order.RoomTypeCode = roomTypeCode;
                   // This value is replaced by the room cost type a few lines below, before the
                   // order is saved.
                   order.StandardType = short.Parse(StandardType);
                   order.MarketType = channel;
                   // Breakfast and account-to are fixed at 1 regardless of the breakfast fields in
                   // the message.
                   order.NeedBreakfast = 1;
                   order.AccountTo = 1;
                   order.Standard = standard;
                   order.Hotelcode = hotelCode;
               }
               TUReserve ur = new TUReserve();

               //预定单 
               List<TUReserveRoom> rols = new List<TUReserveRoom>();
               // With a reservation number, the reservation header and its room rows are loaded so
               // they can be passed to SaveCheckIn. First throws if no reservation header matches
               // this number and hotel.
               if (!string.IsNullOrEmpty(reserveno))
               {
                   ur = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve { OrderNo = reserveno, Hotelcode = hotelCode }).First();
                   IList<Hashtable> dt = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(new TUReserveRoom() { MainOrderNo = reserveno, Hotelcode = hotelCode });
                   foreach (Hashtable ht in dt)
                   {
                       TUReserveRoom rol = new TUReserveRoom();
                       // Any reservation room row switches the standard type passed to SaveCheckIn
                       // to "2". The order's own StandardType is set separately, from the cost
                       // type.
                       StandardType = "2";
                       rol.Hotelcode = ht["hotelcode"].ToString();
                       rol.IsHandPrice = int.Parse(ht["is_handprice"].ToString());                       
                       rol.MainOrderNo = ht["main_order_no"].ToString();
                       rol.OrderNo = ht["order_no"].ToString();
                       rol.Price = Decimal.Parse(ht["price"].ToString());
                       rol.RoomCode = ht["room_code"].ToString();
                       rol.RoomtypeCode = ht["roomtype_code"].ToString();
                       rol.State = ht["state"].ToString();
                       rol.UnitAccNo = ht["unit_acc_no"].ToString();
                       // A null create_time falls back to the current time, formatted and then
                       // parsed back.
                       rol.CreateTime = DateTime.Parse(ht["create_time"] != null ? ht["create_time"].ToString() : DateTime.Now.ToString());
                       rol.Amount = int.Parse(ht["amount"].ToString());
                       rols.Add(rol);
                   }
               }

               //rid
               TRRoom room = new TRRoom();
               {
                   // Only the room code and number are set. The same object goes into both the
                   // room list and the check-in record.
                   room.RoomCode = roomCode;
                   room.RoomNo = roomNo;
               }
               List<TRRoom> rlist = new List<TRRoom>();
               rlist.Add(room);

               //房号 
               TUCheckIn cherkin = new TUCheckIn();
               {
                   cherkin.TuGest = ug;
                   cherkin.TuOrder = order;
                   cherkin.TrRoom = room;
                   // Overwrites the StandardType set on the order above with the billing mode. For
                   // example, an hour-room plan with no caller price makes it 2.
                   order.StandardType = short.Parse(RoomCostType);
               }
               List<TUCheckIn> cherkinList = new List<TUCheckIn>();
               cherkinList.Add(cherkin);

               //保存入住数据            
               ICheckInService service = SpringContextHolder<ICheckInService>.GetObject("UserService");
               /* saveCheckIn 参数解释(前面出现null的参数，具体查看调用方法参数说明)
                  * roomState  房间类型：日房, 钟点房, 时租房
                  * ur  预定主单子
                  * currentPayment  本次应收总消费
                  * rols  预定房间单（连住）
                  * list：TUOrderOther    主单关联账务
                  *  ucins：TUCheckIn   其他关联
                  */
               string res = service.SaveCheckIn(ug, order, rlist, StandardType, ur, null, null, rols, null, cherkinList, null, "Y2-0");
               // Any result other than Constants.SUCCESS is rethrown, so its text becomes the ERR
               // message.
               if (res == Constants.SUCCESS)
               {
                   // Notifies listeners that the room's state changed, keyed by room code and
                   // hotel code.
                   ChannelManager.Instance.PushBusinessMsg("第三方", global::MsgPush.Contract.Enums.MsgType.RefreshState, roomCode, "刷新房态", hotelCode);

                   #region 返回成功结果
                   string strXMLSuccess;
                   strXMLSuccess = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
                   // Returns order.OrderNo as it stands after SaveCheckIn. Callers pass this
                   // number as order_no when extending the stay and as orderno when checking out.
                   strXMLSuccess = strXMLSuccess + "<Context><Msg ID=\"OK\">成功</Msg><Body><Order_no>" + order.OrderNo + "</Order_no></Body></Context>";
                   return strXMLSuccess;
                   #endregion
               }
               else
               {              
               throw new Exception(res);
               }
               #endregion
           
            }
            catch (Exception ee)
            {
                #region 返回失败结果
                string strXMLError;
                strXMLError = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
                          
                // The exception message goes straight into the Msg element after the fixed prefix,
                // and the reply has no Body element.
                strXMLError = strXMLError + "<Context><Msg ID=\"ERR\">失败:" + ee.Message + "</Msg>";
                strXMLError += "</Context>";
                return strXMLError;
                #endregion
            }
        }

        /// <summary>
        /// 续住接口
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string AgainCheckInroom(string message)
        {
            // Same structure as the check-in call: every failure, including date parsing, ends in
            // the ERR reply from the catch.
            try
            {
                #region 解析XML
                DataSet data = new DataSet();
                StringReader sr = new StringReader(message);
                XmlTextReader xr = new XmlTextReader(sr);
                xr.DtdProcessing = DtdProcessing.Prohibit;
                data.ReadXml(xr);

                string hotelCode = data.Tables["SUVERL"].Rows[0]["hotel_code"].ToString().Trim(); //宾馆代码：如“JT123456”
                string name = data.Tables["SUVERL"].Rows[0]["name"].ToString().Trim(); //入住登记表当中附属客人姓名
                string orderNo = data.Tables["SUVERL"].Rows[0]["order_no"].ToString().Trim(); //订单号:来源在住交易接口
                string key = data.Tables["SUVERL"].Rows[0]["key"].ToString().Trim(); //第三方身份
                // pliveDate is the new check-out date and due_check_out_time the previous one;
                // both are sent by the caller rather than read from the stored order.
                string pliveDate = data.Tables["SUVERL"].Rows[0]["pliveDate"].ToString().Trim(); //续住退房日期
                string due_check_out_time = data.Tables["SUVERL"].Rows[0]["due_check_out_time"].ToString().Trim();//原定退房时间
                // Both dates are parsed before any field is validated. An empty or malformed date
                // therefore gives a parse error message, even when the hotel code or key is also
                // missing.
                TimeSpan ts1 = Convert.ToDateTime(pliveDate) - Convert.ToDateTime(due_check_out_time);
                // TimeSpan.Days counts whole days and truncates toward zero. A new date 3 days and
                // 5 hours after the old one gives 3, and a gap of under one day in either
                // direction gives 0.
                int Days = ts1.Days;

                THShift hSiftModel = new THShift();
                hSiftModel.Hotelcode = hotelCode;
                hSiftModel.Whether = 0;
                // Shifts with Whether = 0 are fetched for this hotel. The first one supplies the
                // shift number stamped on the order below; an empty list makes First throw there.
                List<THShift> shiftlist = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(hSiftModel, null);

                TUOrder order = new TUOrder();
                //首先异常判断时间     
                if (Days == 0)
                {
                    // A zero-day difference is counted as one extra day, so a same-day extension
                    // still adds a day to the order.
                    Days = 1;
                }
               
                if (string.IsNullOrEmpty(hotelCode))
                {
                    throw new Exception("宾馆代码不能为空:必填！");
                }
                Hashtable param = new Hashtable();
                param.Add("HotelCode", hotelCode);
                IList<Hashtable> ls = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.QueryHHotel_qly(param);
                if (ls.Count <= 0)
                {
                    throw new Exception("宾馆代错误请核查！");
                }                              
                if (string.IsNullOrEmpty(key))
                {
                    throw new Exception("授权代码不能为空,必填！");
                }
                else if (IsThirdSource(key) == false)
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }
                if (string.IsNullOrEmpty(orderNo))
                {
                    throw new Exception("订单号不能为空,必填！");
                }
                else
                {
                    // First throws when no order matches the number and hotel, and the catch
                    // reports that. The null OrderNo check then rejects a returned record that has
                    // no order number.
                    order = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = orderNo, Hotelcode = hotelCode }).First();
                    if (order.OrderNo == null)
                    {
                        throw new Exception("该订单不是入住订单,请核查!");
                    }                  
                }
                // This check comes after the other validations, so an earlier failing field is
                // reported first. For example, a new date two days before the old one gives -2 and
                // this error.
                if (Days < 0)
                {
                     throw new Exception("续住时间必须大于预离时间");
                }
                #endregion

                // The extension updates the existing order in place: shift number, day count, new
                // due check-out time and the name from the message.
                order.InClassNo = shiftlist.First().No;
                // For example, an order with Days = 2 extended by 3 whole days becomes 5.
                order.Days += Days;
                order.DueCheckOutTime = DateTime.Parse(pliveDate);
                order.Name = name;
                order.Hotelcode = hotelCode;

                IUOrderService service = SpringContextHolder<IUOrderService>.GetObject("UserService");
                // The whole order, with its changed fields, goes to UpdateorAddUOrder. Any result
                // other than Constants.SUCCESS becomes the ERR message.
                string res = service.UpdateorAddUOrder(order);              

                #region 插入数据
              
                if (res.Equals(Constants.SUCCESS))
                {
                    // RoomCode comes from the stored order, because this request carries no room
                    // number.
                    ChannelManager.Instance.PushBusinessMsg("第三方", global::MsgPush.Contract.Enums.MsgType.RefreshState, order.RoomCode, "刷新房态", hotelCode);

                    #region 返回成功信息
                    string strXMLSuccess;
                    strXMLSuccess = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
                    strXMLSuccess += "<Context><Msg ID=\"OK\">成功</Msg></Context>";  
                    return strXMLSuccess;
                    #endregion
                }
                else
                {
                    throw new Exception(res);
                } 
                #endregion

            }
            catch (Exception ex)
            {
                #region 返回异常
                string strXMLSuccess;
                strXMLSuccess = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
                strXMLSuccess = strXMLSuccess + "<Context><Msg ID=\"ERR\">失败:" + ex.Message + "</Msg>";
                strXMLSuccess += "</Context>";
                return strXMLSuccess;
                #endregion
            }

        }
        
        /// <summary>
        /// 退房签退接口
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string SaveOutByroom(string message)
        {
            // Same pattern as the other two calls: validation and checkout failures reach the
            // caller as an ERR reply.
            try
            {
                #region 解析XML
                DataSet data = new DataSet();
                StringReader sr = new StringReader(message);
                XmlTextReader xr = new XmlTextReader(sr);
                xr.DtdProcessing = DtdProcessing.Prohibit;
                data.ReadXml(xr);

                string hotelCode = data.Tables["SUVERL"].Rows[0]["hotel_code"].ToString().Trim(); //宾馆代码：如“JT123456”
                string room_no = data.Tables["SUVERL"].Rows[0]["room_no"].ToString().Trim(); //房间码
                string key = data.Tables["SUVERL"].Rows[0]["key"].ToString().Trim(); //第三方身份
                // paymethod must match a stored pay method code. It also sets the business type of
                // the payment entry posted below.
                string PayCode = data.Tables["SUVERL"].Rows[0]["paymethod"].ToString().Trim();//付款方式                                              
                string money = data.Tables["SUVERL"].Rows[0]["money"].ToString().Trim(); //除了还押金之外收取的钱
                string orderno = data.Tables["SUVERL"].Rows[0]["orderno"].ToString().Trim();//在住订单号,必填:来源与入住返回结果

                TRRoom rom = new TRRoom();
                TUOrder order = new TUOrder();
                // money is parsed before validation, so a non-numeric value throws here with a
                // format message. An empty value gives 0 here but is still rejected by the
                // required check below.
                float dd = string.IsNullOrEmpty(money) ? 0 : float.Parse(money);
               
               
                if (string.IsNullOrEmpty(hotelCode))
                {
                    throw new Exception("宾馆代码不能为空,必填！");
                }
                Hashtable param = new Hashtable();
                param.Add("HotelCode", hotelCode);
                IList<Hashtable> ls = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.QueryHHotel_qly(param);
                if (ls.Count <= 0)
                {
                    throw new Exception("宾馆代错误请核查！");
                }                              
                if (string.IsNullOrEmpty(room_no))
                {
                    throw new Exception("房间号不能为空,必填！");
                }
                else
                {
                    // First throws if no room has this number in the hotel, and a returned room
                    // with a null RoomNo is rejected as well.
                    rom = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomNo = room_no, HotelCode = hotelCode }).First();
                    
                    if (rom.RoomNo == null)
                    {
                        throw new Exception("房间号错误请核查！");
                    }
                }
                if (string.IsNullOrEmpty(key))
                {
                    throw new Exception("第三方授权不能为空,必填！");
                }
                else if (IsThirdSource(key) == false)
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }                                             
                if (string.IsNullOrEmpty(PayCode))
                {
                    throw new Exception("支付方式不能为空,必填！");
                }
                else
                {
                    // The pay method lookup filters by code only, not by hotel.
                    List< TUPayMethod> paylist= BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.SearchUPayMethod(new TUPayMethod { PayCode = PayCode });
                    if (paylist.Count() <=0)
                    {
                        throw new Exception("该支付方式不存在请核实！");
                    }
                }
                if (string.IsNullOrEmpty(money))
                {
                    throw new Exception("收款金额不能为空,必填！");
                }
                if (dd < 0)
                {
                    throw new Exception("收款金额不能小于零！");
                }
                if (string.IsNullOrEmpty(orderno))
                {
                    throw new Exception("在住订单号不能为空,必填！");
                }
                else
                {
                   // The count check runs first so that the First call below does not throw on an
                   // unknown order number.
                   int oc= BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo=orderno ,Hotelcode=hotelCode}).Count();
                   if (oc <= 0)
                   {
                       throw new Exception("该订单不是在住订单请核实！");
                   }
                   order = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = orderno,Hotelcode=hotelCode }).First();
                }
                #endregion

                #region 插入数据    
                //保存客人退房信息业务实现
                ISaveOutService service = SpringContextHolder<ISaveOutService>.GetObject("HotelService");
               
                //未入账的自动计费同退房一样算入余额，收取的钱也算入
                THAccounts autoAccount = SpringContextHolder<MELREVIO.Server.Service.AutoCharging.IAutoChargingService>.GetObject("AutoChargingService").GetAutoChargingAccount(orderno, hotelCode);
                // The account balance for the order, minus any auto-charge money not yet posted,
                // plus the amount collected now, must come to exactly zero. For example, a balance
                // of -150, an auto-charge of 50 and money of 200 give -150 - 50 + 200 = 0, so
                // checkout proceeds; money of 150 gives -50 and the request is refused. A null
                // auto-charge account, or a null Money on it, counts as 0.
                decimal num = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectHAccountsYue(new THAccounts { HotelCode = hotelCode, No = orderno }) - (autoAccount == null ? 0 : autoAccount.Money ?? 0) + decimal.Parse(money);
                // This is an exact decimal comparison, so any non-zero remainder, however small,
                // blocks checkout.
                if (num!=0)
                {
                    throw new Exception("账务不平不允许退房");   
                }
                //收取的钱记入账务
                if (dd > 0)
                {
                    // Money collected here is posted as an account entry under the shift with
                    // Whether = 0, before the checkout service is called. First throws if the
                    // hotel has no such shift.
                    string classno = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Whether = 0, Hotelcode = hotelCode }, null).First().No;
                    // The business type comes from the pay code with its "ZFFS-" prefix replaced
                    // by "YW-JS-SK-", so "ZFFS-01" becomes "YW-JS-SK-01". Source is whatever
                    // GetThirdChinese returns for the key.
                    BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(new THAccounts
                    {
                        HotelCode = hotelCode,
                        No = orderno,
                        RoomNo = room_no,
                        RoomCode = order.RoomCode,
                        ClassNo = classno,
                        BusinessType = PayCode.Replace("ZFFS-", "YW-JS-SK-"),
                        BusinessDetail = "退房收款",
                        Money = decimal.Parse(money),
                        Num = 1,
                        PaymentMethod = PayCode,
                        ConsumeTime = DateTime.Now,
                        CreateTime = DateTime.Now,
                        Source = GetThirdChinese(key)
                    });
                }
                // The order is wrapped in a single-element list because the joined-room and team
                // checkout methods take lists.
                List<TUOrder> listOrder = new List<TUOrder>();
                // rela_code is taken from the first row of the room order info, queried by room
                // number, and stored on the order before checkout.
                order.RelaCode = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.QueryRoomOrderInfo(new TRRoom { RoomNo = room_no }).First()["rela_code"].ToString();
                //因为房间是住满状态，所以是退房
                listOrder.Add(order);
                CheckOutResponse rebody = new CheckOutResponse();
                //联房
                if (order.GroupMark == "1")//主单退则关联退
                {
                    rebody = service.OutUnionRoom(listOrder, hotelCode, "1");
                }//团队
                else if (order.GroupMark == "2")
                {
                    rebody = service.OutTeam(listOrder, false, hotelCode, "1");
                }
                else
                {
                    //退房
                    rebody = service.SaveCheckOutCustomer(listOrder[0], hotelCode, "1");
                }
                // Success needs both ResultCode Success and one of three exact remark strings. Any
                // other outcome, including Success with a different remark, falls through to the
                // throw below.
                if (rebody.ResultCode == ResultCodeEnum.Success)
                {
                    if (rebody.ResultRemark == "退房成功" || rebody.ResultRemark == "退团成功" || rebody.ResultRemark == "联房退房成功")
                    {

                        #endregion

                        ChannelManager.Instance.PushBusinessMsg("第三方", global::MsgPush.Contract.Enums.MsgType.RefreshState, order.RoomCode, "刷新房态", hotelCode);
                        #region 返回结果
                        string strXMLSuccess;
                        strXMLSuccess = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
                        strXMLSuccess += "<Context><Msg ID=\"OK\">成功</Msg></Context>"; 
                        return strXMLSuccess;
                        #endregion
                    }
                }
                // Every non-success checkout result reaches this line, which makes the service's
                // ResultRemark the ERR text.
                throw new Exception(rebody.ResultRemark);
               
            }
            catch (Exception ee)
            {
                #region 返回异常
                string strXMLSuccess;
                strXMLSuccess = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
                // Same ERR reply shape as the other two calls: the fixed prefix followed by the
                // exception message, with no Body element.
                strXMLSuccess = strXMLSuccess + "<Context><Msg ID=\"ERR\">失败:" + ee.Message + "</Msg>";
                strXMLSuccess += "</Context>";
                return strXMLSuccess;
                #endregion
            }
        }
    }
}
