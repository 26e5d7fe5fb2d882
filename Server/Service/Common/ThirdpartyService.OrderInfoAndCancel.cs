/*
 * Answers XML requests from the WeiWang third-party channel for order lists, a hotel's lowest
 * daily price and booking cancellation, as part of ThirdpartyService. Each public method
 * deserializes the message into the shared request type, checks required fields and the key
 * through IsThirdSource, reads and writes through the BusinessFacade accessors, and serializes a
 * Context as the reply. Context.result is "0" on success and "1" on any exception, with the
 * exception text appended to resMessage, so callers always receive a reply string and never an
 * exception. The price path delegates event pricing to computerEventByPattern, and the cancel path
 * checks payments and room states before it writes anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Web;
using System.Security.Cryptography;
using System.IO;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using BusinessDataAccessFacade;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.LogImpl.Log4net;
using Solralin.Util;
using Solralin.Util.Notification;
using MELREVIO.Server.Models.Hotel;
using System.Collections;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel.MiniHotel;
using MELREVIO.Server.NewModel.WeiWang.Response;
using MELREVIO.Server.NewModel.WeiWang.Base;
using MELREVIO.Server.NewModel.WeiWang.Request;
using System.Xml.Serialization;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.MiniHotel;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models.Card;
using MELREVIO.Server.Models.YullCharge;
using MELREVIO.Server.Models.Finance;
using MELREVIO.Server.Models.Card.CardBusinessType;
namespace MELREVIO.Server.Service.Common
{
    /// <summary>
    /// 微网第三方接口
    /// </summary>
    public partial class ThirdpartyService : BaseService, IThirdpartyService  
    {
         #region  获得订单信息
        /// <summary>
        /// 获得订单信息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string getOrderInfo(string message)
        {
            // Every path through the try or the catch assigns this from SerialZe, so the empty
            // value is never returned.
            string result = string.Empty;
            // Built before parsing so the catch block can answer with the same reply object when
            // deserialization or validation fails.
            Context context = new Context();
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MELREVIO.Server.NewModel.WeiWang.Base.request));
                System.IO.StringReader sr = new System.IO.StringReader(message);
                // Malformed XML makes Deserialize throw, which becomes a result "1" reply; a
                // request without a queryOrderInfo element fails the same way on the first field
                // access below.
                MELREVIO.Server.NewModel.WeiWang.Base.request request = (MELREVIO.Server.NewModel.WeiWang.Base.request)serializer.Deserialize(sr);
                //参数验证
                if (string.IsNullOrEmpty(request.queryOrderInfo.memberCode))
                {
                    throw new Exception("会员账号不能为空:必填！");
                }
                if (string.IsNullOrEmpty(request.queryOrderInfo.startCount))
                {
                    throw new Exception("第几条不能为空:必填！");
                }
                if (string.IsNullOrEmpty(request.queryOrderInfo.number))
                {
                    throw new Exception("返回条数不能为空:必填！");
                }
                if (string.IsNullOrEmpty(request.queryOrderInfo.key))
                {
                    throw new Exception("授权码不能为空:必填！");
                }
                // The key is checked only after the four required fields, so a missing field is
                // reported before a wrong key.
                if (!IsThirdSource(request.queryOrderInfo.key))
                {
                    throw new Exception("授权码不正确，请联系供应商");
                }
                MELREVIO.Server.Service.User.IUReserveService UReserveService = SpringContextHolder<IUReserveService>.GetObject("UserService");
                // startCount feeds both the PageUtil constructor and PageIndex, and number becomes
                // Pagesize; non-numeric values make int.Parse throw, which is answered as result
                // "1".
                TUReserve reserve = new TUReserve();
                //分页
                PageUtil page = new PageUtil(int.Parse(request.queryOrderInfo.startCount))
                {
                    PageIndex = int.Parse(request.queryOrderInfo.startCount),
                    Pagesize = int.Parse(request.queryOrderInfo.number)
                };
                // Filled by QueryUReservePage_ww through its out parameter with the room rows of
                // the returned orders; the loop matches them to each main order by main_order_no.
                List<Hashtable> mainlist = new List<Hashtable>();
                if (!string.IsNullOrEmpty(request.queryOrderInfo.hotelCode))
                {
                    // The caller sends a QlyHotelCode, which is translated to the internal
                    // HotelCode; First throws when no hotel matches, failing the whole query.
                    reserve.Hotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { QlyHotelCode = request.queryOrderInfo.hotelCode }).First().HotelCode;              
                }
                reserve.OrderNo = request.queryOrderInfo.orderNumber;
                reserve.MenberNo = request.queryOrderInfo.memberCode;
                // Empty or missing dates leave InTime and InTime1 unset, so the range filter uses
                // only the bounds supplied; unparseable dates throw.
                if(!string.IsNullOrWhiteSpace(request.queryOrderInfo.beginDate))
                {
                    reserve.InTime = DateTime.Parse(request.queryOrderInfo.beginDate);
                }
                if (!string.IsNullOrWhiteSpace(request.queryOrderInfo.endDate))
                {
                    reserve.InTime1 = DateTime.Parse(request.queryOrderInfo.endDate);
                }
                // Maps the caller's orderState to the State/Remark filter pair: "1" gives 0/0, "3"
                // gives 1/1 and "2" gives 0/2. Any other value, including none, leaves both unset.
                // The 0/0 pair is tested again at the end of the loop to drop orders.
                if (request.queryOrderInfo.orderState != "2")
                {
                    if (request.queryOrderInfo.orderState == "1")
                    {
                        reserve.State = "0";
                        reserve.Remark = "0";
                    }
                    if (request.queryOrderInfo.orderState == "3")
                    {
                        reserve.State = "1";
                        reserve.Remark = "1";
                    }
                }
                else
                {
                    reserve.State = "0";
                    reserve.Remark = "2";
                }
                // list holds the requested page of main orders as hashtables keyed by column names
                // such as order_no, hotelcode and state.
                Page<Hashtable> list = UReserveService.QueryUReservePage_ww(reserve, page,out mainlist);
                context.result = "0";
                context.resMessage = "成功";
                context.Body = new Body();
                context.Body.orderInfoResp = new MELREVIO.Server.NewModel.WeiWang.Response.orderInfoResp();
                context.Body.orderInfoResp.orderList = new List<MELREVIO.Server.NewModel.WeiWang.Response.orderDetail>();
                // Each main order becomes one orderDetail. The hotel and room type lookups run per
                // order, and a missing column or an empty lookup throws and fails the whole reply,
                // not just that order.
                foreach (Hashtable item in list.List)
                {
                    // Rooms belong to an order when their main_order_no equals its order_no.
                    // roomlist must not be empty because First is read from it just below, and its
                    // size becomes orderCount.
                    List<Hashtable> roomlist = mainlist.Where(p => p["main_order_no"].ToString() == item["order_no"].ToString()).ToList();
                    MELREVIO.Server.NewModel.WeiWang.Response.orderDetail orderdetail = new MELREVIO.Server.NewModel.WeiWang.Response.orderDetail();
                    var hotelinfo = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = item["hotelcode"].ToString() }).First();
                    orderdetail.hotelCode = hotelinfo.QlyHotelCode;
                    orderdetail.orderNumber = item["order_no"].ToString();
                    orderdetail.memberCode = item["menber_no"].ToString();
                    // Only the first room's type is reported, even when the order holds rooms of
                    // several types.
                    orderdetail.roomTyperCode = roomlist.First()["roomtype_code"].ToString();
                    orderdetail.roomTypeName = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType()
                    {
                        HotelCode = item["hotelcode"].ToString(),
                        RoomTypeCode = orderdetail.roomTyperCode
                    }).First().RoomTypeTitle;
                    orderdetail.beginDate = item["in_time"].ToString();
                    orderdetail.endDate = item["out_time"].ToString();
                    orderdetail.keepTime = item["keep_time"].ToString();
                    orderdetail.orderCount = roomlist.Count().ToString();
                    // Only these two columns fall back when null, to "0" and to an empty string;
                    // the other columns must be present.
                    orderdetail.roomCreditLimit = item["room_credit_limit"] == null ? "0":item["room_credit_limit"].ToString();
                    orderdetail.orderSource = item["order_source"].ToString();
                    orderdetail.orderType = item["order_type"] == null ? string.Empty : item["order_type"].ToString();
                    // This is the starting state. The checks below can replace it, and because
                    // each assignment overwrites the last, the later checks win.
                    orderdetail.orderState = "1";//未确认
                    if (item["state"].ToString() == "0")//待入住
                    {
                        if (roomlist.Where(p => p["state"].ToString() == "0").Count() > 0)
                        {
                            orderdetail.orderState = "1";//未确认
                        }
                    }
                    // For a waiting order where some room has state "2" or "3", the dates are
                    // replaced by actual stay times. They come first from the current order, then
                    // from the history order when one exists, so history wins when both are found.
                    if (item["state"].ToString() == "0")//如果是待入住，并且其中一个房间已入住或者退房，页面显示出租
                    {
                        if (roomlist.Where(p => p["state"].ToString() == "2").Count() > 0 || roomlist.Where(p => p["state"].ToString() == "3").Count() > 0)
                        {
                            var ms=BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder()
                            {
                                OrderNo=roomlist.First()["order_no"].ToString()
                            });
                            var lss = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder() { CheckInno =roomlist.First()["order_no"].ToString() });
                            if (ms.Count > 0)
                            { 
                                // A missing CheckInTime or DueCheckOutTime formats as
                                // DateTime.MinValue instead of failing.
                                orderdetail.beginDate = ms.First().CheckInTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss");
                                orderdetail.endDate = ms.First().DueCheckOutTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            if (lss.Count > 0)
                            {
                                orderdetail.beginDate = lss.First().CheckIntime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss");
                                orderdetail.endDate = lss.First().OutTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            // These run in this order so that a room in state "2" overrides both
                            // earlier results. Example: rooms in states "2" and "3" first give
                            // "4", then "2", and "2" is what is sent.
                            if (roomlist.Where(p => p["state"].ToString() == "3").Count() > 0)
                            {
                                orderdetail.orderState = "4";//已退房
                            }
                            // Only the first room's state is tested here, unlike the checks over
                            // all rooms around it.
                            if (roomlist.First()["state"].ToString() == "4")
                            {
                                orderdetail.orderState = "5";//已取消
                            }
                            if (roomlist.Where(p => p["state"].ToString() == "2").Count() > 0)
                            {
                                orderdetail.orderState = "2";//已入住
                            }
                           // Applies when the caller asked for orderState "1" (State 0, Remark 0).
                           // An order that reached this branch and still has a room in state "0"
                           // is left out, so the reply can hold fewer items than number.
                           if (reserve.State == "0" && reserve.Remark == "0")//待入住订单中不显示出租房
                           {
                               
                               if (roomlist.Where(p => p["state"].ToString() == "0").Count() >0)//待入住订单中不显示出租房
                               {
                                   continue;
                               }
                           }
                        }
                    }
                    // Main order states "1" and "3" are applied last and override anything set
                    // from the room states.
                    if (item["state"].ToString() == "1")
                    {
                        orderdetail.orderState = "3";//已离店
                    }
                    if (item["state"].ToString() == "3")
                    {
                        orderdetail.orderState = "5";//已取消
                    }
                    orderdetail.hotelName = hotelinfo.Name;
                    orderdetail.hotelAdress = hotelinfo.Address;
                    orderdetail.hotelTel = hotelinfo.Tel;
                    // Dates from either source are reparsed into the same yyyy-MM-dd HH:mm:ss
                    // shape; text that DateTime.Parse cannot read throws.
                    orderdetail.beginDate = DateTime.Parse(orderdetail.beginDate).ToString("yyyy-MM-dd HH:mm:ss");
                    orderdetail.endDate = DateTime.Parse(orderdetail.endDate).ToString("yyyy-MM-dd HH:mm:ss");
                    orderdetail.orderTime = DateTime.Parse(item["create_time"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    context.Body.orderInfoResp.orderList.Add(orderdetail);
                }
                result = SerialZe(typeof(Context), context);
            }
            catch (System.Exception ex)
            {
                // Body was already set before the loop, so an exception partway through still
                // serializes the orders added so far alongside result "1".
                context.result = "1";
                context.resMessage = "操作失败:" + ex.Message;
                result = SerialZe(typeof(Context), context);
            }
            return result;
        }
        #endregion
        #region  获得酒店某日最低价
        /// <summary>
        /// 获得酒店某日最低价
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string getBottomPrice(string message)
        {
            string result = string.Empty;
            // Each key element's content is replaced by *** before logging. A null message is
            // logged as is and then fails in the StringReader constructor.
            log.Info("获得酒店最低价格:" + (message == null ? message : Regex.Replace(message, "<key>.*?</key>", "<key>***</key>", RegexOptions.Singleline)));
            Context context = new Context();
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MELREVIO.Server.NewModel.WeiWang.Base.request));
                System.IO.StringReader sr = new System.IO.StringReader(message);
                MELREVIO.Server.NewModel.WeiWang.Base.request request = (MELREVIO.Server.NewModel.WeiWang.Base.request)serializer.Deserialize(sr);
                // The success fields and an empty bottomPriceList are set before validation, so an
                // error reply still carries this Body, possibly with entries added before the
                // failure.
                context.result = "0";
                context.resMessage = "成功";
                context.Body = new Body();
                context.Body.queryBottomPriceResp = new MELREVIO.Server.NewModel.WeiWang.Response.queryBottomPriceResp();
                context.Body.queryBottomPriceResp.bottomPriceList = new List<MELREVIO.Server.NewModel.WeiWang.Response.bottomPrice>();
                if (string.IsNullOrEmpty(request.queryBottomPrice.key))
                {
                    throw new Exception("授权码不能为空:必填！");
                }
                if (!IsThirdSource(request.queryBottomPrice.key))
                {
                    throw new Exception("授权码不存在：请联系供应商！");
                }
                // A null hotelList makes the foreach throw. One hotel with an empty code aborts
                // the whole request, while a code that matches no hotel is skipped and gets no
                // entry.
                foreach (MELREVIO.Server.NewModel.WeiWang.Request.hotel item in request.queryBottomPrice.hotelList)
                {
                    if (string.IsNullOrEmpty(item.hotelCode))
                    {
                        throw new Exception("酒店代码不能为空：必填！");
                    }
                    MELREVIO.Server.NewModel.WeiWang.Response.bottomPrice bottomprice = new MELREVIO.Server.NewModel.WeiWang.Response.bottomPrice();
                    List<THHotel> hotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { QlyHotelCode = item.hotelCode });
                    if (hotel.Count != 0)
                    {
                        // inTime is normalized to a yyyy-MM-dd string, or today when absent, and
                        // written back into the request. Later hotels reparse the normalized value
                        // and get the same date.
                        request.queryBottomPrice.inTime = request.queryBottomPrice.inTime == null ? DateTime.Now.ToString("yyyy-MM-dd") : DateTime.Parse(request.queryBottomPrice.inTime).ToString("yyyy-MM-dd");
                        string htlcode = hotel.First().HotelCode;
                        // These are the hotel's room price rows for the requested date; when none
                        // come back, the hotel is left out of the reply.
                        IList<Hashtable> roomtypelist = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.QueryURoomPrice_ww(new TURoomPrice()
                            {
                                HotelCode = htlcode,
                                LastModTime = DateTime.Parse(request.queryBottomPrice.inTime)
                            });
                        // Holds the lowest applicable event price across all room types, and stays
                        // null when no event applies.
                        decimal? temprice = null;
                        if (roomtypelist.Count > 0)
                        { 
                            // Fetches events for the hotel over the one-day window starting at
                            // inTime. Their room prices are gathered into one list regardless of
                            // which event they belong to.
                            List<THEventMain> eventLists = BusinessDataAccessFacade.BusinessFacade.HEventMainBusiness.SelectTHEventMainByEventRoom(new THEventMain()
                            {
                                HotelCode = htlcode,
                                Id = -4,
                                StartDate = DateTime.Parse(request.queryBottomPrice.inTime),
                                EndDate = DateTime.Parse(request.queryBottomPrice.inTime).AddDays(1)
                            });
                            List<THEventRoomPrice> priceList = new List<THEventRoomPrice>();
                            foreach (THEventMain item1 in eventLists)
                            { 
                               List<THEventRoomPrice> tempPriceList=BusinessDataAccessFacade.BusinessFacade.HEventRoomPriceBusiness.SearchTHEventRoomPrice(new THEventRoomPrice() { HotelCode=item1.HotelCode ,EventCode=item1.EventCode});
                               priceList.AddRange(tempPriceList);
                            }
                            foreach (Hashtable roomtype in roomtypelist)
                            {
                                // An event price applies to a room type when its RoomTypeCode
                                // equals the row's roomtype_code.
                                List<THEventRoomPrice> tempList = priceList.Where(x => x.RoomTypeCode == roomtype["roomtype_code"].ToString()).ToList();
                                foreach (THEventRoomPrice item2 in tempList)
                                {
                                    // Three target lookups run for each event price: one by the
                                    // row's type_code, and two by TargetType 4 and 7. The price
                                    // counts if any of them returns a row.
                                    List<THEventTarget> tt = BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.SearchTHEventTarget(new THEventTarget()
                                    { 
                                        HotelCode=htlcode,
                                        TargetCode=roomtype["type_code"].ToString(),
                                        EventCode=item2.EventCode
                                    });
                                    List<THEventTarget> tempTarget = BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.SearchTHEventTarget(new THEventTarget()
                                    {
                                        HotelCode = htlcode,
                                        TargetType=4,
                                        EventCode=item2.EventCode
                                    });
                                    List<THEventTarget> tempTarget1 = BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.SearchTHEventTarget(new THEventTarget()
                                    {
                                        HotelCode = htlcode,
                                        TargetType=7,
                                        EventCode=item2.EventCode
                                    });
                                    if (tempTarget.Count > 0 || tempTarget1.Count > 0 || tt.Count>0)
                                    {
                                        // Each applicable price goes through
                                        // computerEventByPattern and the smaller result is kept;
                                        // the first one seeds temprice.
                                        decimal tempPrice = new decimal();
                                        tempPrice = computerEventByPattern(roomtype, item2, tempPrice);
                                        if (!temprice.HasValue)
                                        {
                                            temprice = tempPrice;
                                        }
                                        if (tempPrice < temprice && temprice.HasValue)
                                        {
                                            temprice = tempPrice;
                                        }
                                    }
                                }
                            }
                            // The base price is the discount_price of the first row in
                            // QueryURoomPrice_ww's order, not the minimum over all rows. An event
                            // price replaces it only when strictly lower.
                            var firstroom = roomtypelist.First();
                            decimal price = Convert.ToDecimal(firstroom["discount_price"].ToString());
                            bottomprice.price = firstroom["discount_price"].ToString();
                            if (temprice.HasValue && temprice < price && temprice.HasValue)
                            {
                                bottomprice.price = temprice.ToString();
                            }
                            // Rounds to two places, away from zero, after converting to float.
                            // Example: discount_price 198 with a multiplying event of 0.8 gives
                            // 158.4, sent as "158.40".
                            bottomprice.price = Math.Round(Convert.ToSingle(bottomprice.price), 2, MidpointRounding.AwayFromZero).ToString("0.00");
                            bottomprice.hotelCode = item.hotelCode;
                            context.Body.queryBottomPriceResp.bottomPriceList.Add(bottomprice);
                        }
                    }
                }
                result = SerialZe(typeof(Context), context);
            }
            catch (System.Exception ex)
            {
                context.result = "1";
                context.resMessage = "操作失败:" + ex.Message;
                result = SerialZe(typeof(Context), context);
            }
            return result;
        }
        #endregion
        #region  计算活动最终金额
        /// <summary>
        /// 计算活动最终金额
        /// </summary>
        /// <param name="roomtype">活动房型</param>
        /// <param name="roomprice">活动价格</param>
        /// <param name="temprice">最后金额</param>
        /// <returns></returns>
        private decimal computerEventByPattern(Hashtable roomtype, THEventRoomPrice roomprice, decimal temprice)
        {
            // Derives the event price from the room row's discount_price: pattern 2 multiplies by
            // Value, 3 adds it, 4 subtracts it, and any other pattern uses Value itself as the
            // price. The incoming temprice is replaced in every branch. Example: discount_price
            // 198, pattern 4 and Value 20 give 178.
            switch (roomprice.EventPattern)
            {
                case 2:
                    temprice = Convert.ToDecimal(roomtype["discount_price"].ToString()) * Convert.ToDecimal(roomprice.Value);
                    break;
                case 3:
                    temprice = Convert.ToDecimal(roomtype["discount_price"].ToString()) + Convert.ToDecimal(roomprice.Value);
                    break;
                case 4:
                    temprice = Convert.ToDecimal(roomtype["discount_price"].ToString()) - Convert.ToDecimal(roomprice.Value);
                    break;
                default:
                    temprice = Convert.ToDecimal(roomprice.Value.ToString());
                    break;
            }
            return temprice;
        }
        #endregion
        #region  取消预约单
        /// <summary>
        /// 取消预约单
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string CancelBookrq(string message)
        {
            string result = string.Empty;
            Context context = new Context();
            try
            {
                // Uses the same parsing and reply pattern as the other methods, but the reply
                // carries no Body, only result and resMessage.
                XmlSerializer serializer = new XmlSerializer(typeof(MELREVIO.Server.NewModel.WeiWang.Base.request));
                System.IO.StringReader sr = new System.IO.StringReader(message);
                MELREVIO.Server.NewModel.WeiWang.Base.request request = (MELREVIO.Server.NewModel.WeiWang.Base.request)serializer.Deserialize(sr);
                //参数验证
                if (string.IsNullOrEmpty(request.cancelBookrq.hotelCode))
                {
                    throw new Exception("酒店代码不能为空:必填！");
                }
                if (string.IsNullOrEmpty(request.cancelBookrq.orderId))
                {
                    throw new Exception("订单号不能为空:必填！");
                }
                if (string.IsNullOrEmpty(request.cancelBookrq.key))
                {
                    throw new Exception("授权码不能为空:必填！");
                }
                if (!IsThirdSource(request.cancelBookrq.key))
                {
                    throw new Exception("授权码不正确：请联系供应商！");
                }
                // AtuoCancle receives the whole cancelBookrq. When it returns true, the request is
                // refused before any reservation data is read or written.
                if (AtuoCancle(request.cancelBookrq))//如果是自动取消的订单
                {
                    throw new Exception("该订单已经自动取消！");
                }
                TUReserve resreve = new TUReserve();
                // First throws when the QlyHotelCode matches no hotel, which the catch reports as
                // result "1".
                resreve.Hotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { QlyHotelCode = request.cancelBookrq.hotelCode }).First().HotelCode;
                resreve.OrderNo = request.cancelBookrq.orderId;
                // UpdateUReserve below writes State "1", and the same object later serves as the
                // search filter for the reservation id.
                resreve.State = "1";
                decimal? RecordCash = new decimal(0);
                // Loads all account rows carrying the order number, across every business type.
                List<THAccounts> acct = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = resreve.OrderNo });
                //获取给客人的退订金额（记录的现金）
                RecordCash = acct.Where(x => x.BusinessType == "YW-JS-TK-WeChatPay" || x.BusinessType == "YW-JS-TK-AliPay").Sum(y => y.Money);
                // Refund rows are subtracted twice because they are also part of the total.
                // Example: a 100 row of another type plus a 100 refund row give 200 − 2×100 = 0,
                // so cancelling proceeds; a lone 100 row gives 100 and is refused.
                if (acct.Sum(y => y.Money) - RecordCash * 2 > 0)//如果该订单最后还存在着预付金，则不能更改为取消订单
                {
                    throw new Exception("有预订金不能取消！");
                }
                IList<TUReserveRoom> uROOmlist = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomRetunObject(new TUReserveRoom() { MainOrderNo = resreve.OrderNo });
                // Checked before any write, so a refusal leaves the reservation and its rooms
                // unchanged.
                TUReserveRoom uroom = uROOmlist.FirstOrDefault(x => x.State == "2" || x.State == "3");
                if (uroom != null)//如果已入住或者已离店则不能取消
                {
                    throw new Exception("有入住或离店房间不能取消！");
                }
                // From here on the writes are not grouped. The main reservation is updated first,
                // so a later exception returns result "1" with that update already in place.
                if (BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(resreve))
                {
                    THXmlUpdown xmlupdate = new THXmlUpdown();
                    xmlupdate.QlyHotelcode = request.cancelBookrq.hotelCode;
                    xmlupdate.Hotelcode = resreve.Hotelcode;
                    // Reloads the reservation through the updated filter to get its Id for the
                    // change record; First throws if nothing matches.
                    TUReserve ureserve = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(resreve).First();//查找有订单号
                    IList<Hashtable> list = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(new TUReserveRoom() { MainOrderNo = resreve.OrderNo });
                    //写入到更新数据库中取消预约单
                    SaveHXmlUpdown(xmlupdate, BusinessType.WeiWang, "3", ureserve.Id.ToString(), string.Empty, string.Empty, string.Empty);
                    // Sets every room row of the order to state "1", passing both the caller's
                    // hotel code and the internal one.
                    foreach (Hashtable resitem in list)
                    {
                        BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(new TUReserveRoom()
                            {
                                OrderNo = resitem["order_no"].ToString(),
                                State = "1",
                                Hotelcode = resreve.Hotelcode,
                                Id = long.Parse(resitem["id"].ToString())
                            }, request.cancelBookrq.hotelCode, resreve.Hotelcode);
                    } 
                    // A failed audit log write is only logged, and the cancellation still reports
                    // success.
                    if (!SaveZhongHuiOrderAuditingLogs(ureserve))
                    {
                        log.Error("写入预订日志失败");
                    }
                }
                else
                {
                    throw new Exception("取消订单失败！");
                }
                context.result = "0";
                context.resMessage = "成功";
                result = SerialZe(typeof(Context), context);
            }
            catch (System.Exception ex)
            {
                context.result = "1";
                context.resMessage = "操作失败:" + ex.Message;
                result = SerialZe(typeof(Context), context);
            }
            return result;
        }
        #endregion
    }
}
