/*
 * Handles inbound third-party booking traffic for a hotel. It stores a new reservation with its
 * rooms, answers room-availability queries, and records deposit payments made by bank payment or
 * by member card. Each public method takes an XML request string and deserializes it into request.
 * It checks the required fields and the key with IsThirdSource, then maps the external hotel code
 * to the internal one through the hotel table. It always returns a serialized Context whose result
 * is "0" on success or "1" with the exception text on any failure. Records for other systems are
 * queued with SaveHXmlUpdown, and money movements become account rows tied to the hotel's open
 * shift.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MELREVIO.Server.Core.Common.Service;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MsgPush.Contract.Enums;
using MELREVIO.Server.NewModel.WeiWang.Base;

namespace MELREVIO.Server.Service.Common
{
    public partial class ThirdpartyService : BaseService, IThirdpartyService
    {
        /// <summary>
        /// 新预订
        /// </summary>
        /// <param name="reserve">预订对象</param>
        /// <param name="reserveRooms">预订房间对象</param>
        /// <param name="hotelcode">云端酒店code</param>
        /// <param name="qlyhotelcode">千里眼酒店code</param>
        private void ThirdNewReserve(TUReserve reserve, List<TUReserveRoom> reserveRooms, string hotelcode, string qlyhotelcode)
        {
            // Every failure, including the explicit save failure below, is rethrown as a new
            // Exception carrying only the original message, so callers get the text but not the
            // original exception type or stack trace.
            try
            {
                // The business objects are resolved by name from the container on every call
                // rather than held in fields.
                Business.User.Impl.UReserveBusiness uReserveBusiness = Core.Common.SpringContextHolder<Business.User.Impl.UReserveBusiness>.GetObject("UReserveBusiness");
                Business.User.Impl.UReserveRoomBusiness uReserveRoomBusiness = Core.Common.SpringContextHolder<Business.User.Impl.UReserveRoomBusiness>.GetObject("UReserveRoomBusiness");
                MELREVIO.Server.Business.Hotel.Impl.HAccountsBusiness haccountsBusiness = Core.Common.SpringContextHolder<Business.Hotel.Impl.HAccountsBusiness>.GetObject("HAccountsBusiness");
                MELREVIO.Server.Business.Hotel.IHShiftBusiness hshiftBusiness = MELREVIO.Server.Core.Common.SpringContextHolder<MELREVIO.Server.Business.Hotel.IHShiftBusiness>.GetObject("HShiftBusiness");
                List<TUReserve> list = uReserveBusiness.SearchUReserve(new TUReserve()
                {
                    Hotelcode = hotelcode,
                    OrderNo = reserve.OrderNo
                });
                if (list.Count > 0) //检验重复订单
                {
                    // Only the first matching order is deleted. The room rows and the account rows
                    // of business type "YW-JS-DJ-YSQ" for this order number are removed as well,
                    // so a resent order replaces the earlier one instead of leaving a second
                    // deposit row.
                    uReserveBusiness.DeleteUReserve(list[0]);
                    uReserveRoomBusiness.DeleteUReserveRoom(new TUReserveRoom()
                    {
                        Hotelcode = reserve.Hotelcode,
                        MainOrderNo = reserve.OrderNo
                    });
                    haccountsBusiness.DeleteHAccounts(new MELREVIO.Server.Models.Hotel.THAccounts()
                    {
                        HotelCode = hotelcode,
                        No = reserve.OrderNo,
                        BusinessType = "YW-JS-DJ-YSQ"
                    });
                }
                // A false result from the save skips every later step and reaches the throw in the
                // else branch.
                if (uReserveBusiness.SaveUReserve(reserve))
                {
                    var _xmlmodel = new THXmlUpdown()
                    {
                        Hotelcode = hotelcode,
                        QlyHotelcode = qlyhotelcode
                    };
                    // Queues the order for upload with flag "1". reserve.Id is read only after
                    // SaveUReserve has run, so this call has to stay after the save.
                    SaveHXmlUpdown(_xmlmodel, MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.Uploadorder, "1", reserve.Id.ToString());
                    // The label stays empty for any OrderSource other than "1" or "7", and the
                    // deposit detail and notification text then start with no prefix.
                    string source = string.Empty;
                    if (reserve.OrderSource == "1")
                    {
                        source = "微信";
                    }
                    if (reserve.OrderSource == "7")
                    {
                        source = "官网";
                    }

                    // Each room is saved and then queued with the same xml model and flag as the
                    // order, keyed by the room's own Id, so saving must precede queueing here too.
                    foreach (TUReserveRoom _room in reserveRooms)
                    {
                        uReserveRoomBusiness.SaveUReserveRoom(_room);
                        SaveHXmlUpdown(_xmlmodel, MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.UploadReserveRoom, "1", _room.Id.ToString());
                    }

                    // A deposit row is written only when State is "0" and OrderType is "1".
                    // payBookGold and payBookGoldByMember set OrderType to "1", so a resent order
                    // that was already paid gets its deposit row back after the deletion above.
                    if (reserve.State == "0" && reserve.OrderType == "1")
                    {
                        MELREVIO.Server.Models.Hotel.THAccounts _acct = new MELREVIO.Server.Models.Hotel.THAccounts();
                        _acct.HotelCode = hotelcode;
                        _acct.No = reserve.OrderNo;
                        _acct.ConsumeTime = reserve.CreateTime;
                        _acct.BusinessType = "YW-JS-DJ-YSQ";
                        _acct.BusinessDetail = source + "直连预订金";
                        // CreditLimit goes through ToString and Convert.ToDecimal and is then
                        // rounded to two places with the default to-even rule of Math.Round. For
                        // example, 12.345 becomes 12.34 and 12.355 becomes 12.36.
                        _acct.Money = Math.Round(Convert.ToDecimal(reserve.CreditLimit.ToString()),2);
                        _acct.Num = 1;
                        // The shift is the first THShift row with Whether equal to 0 for this
                        // hotel; its number links the deposit row to that shift.
                        string _hshiftno = hshiftBusiness.SearchHShift(new MELREVIO.Server.Models.Hotel.THShift() { Whether = 0, Hotelcode = hotelcode }).FirstOrDefault().No; //当前班次
                        _acct.ClassNo = _hshiftno;
                        _acct.Creater = "System";  //自动生成没有员工号
                        _acct.CreateTime = DateTime.Now; //创建时间
                        _acct.PaymentMethod = "ZFFS-YSQ";
                        haccountsBusiness.SaveHAccounts(_acct);
                    }

                    // Users of the User module are told about the unconfirmed order with its
                    // third-party order number, guest name and expected arrival time. This happens
                    // whether or not a deposit row was written.
                    MELREVIO.Server.Service.MsgPush.ChannelManager.Instance.PushNotificationMsg(source + "未确认新预订，请及时确认，预订单号："+reserve.ThirdOrderNo+",预定人:"+reserve.Name+",预抵时间:"+reserve.InTime.ToString(), MsgType.NewTask, new List<Module>() { Module.User }, "System", reserve.Hotelcode, "无动作");
                    // A failed log write is only logged; the saved order, rooms and deposit row
                    // stay in place.
                    if (!SaveZhongHuiOrderAuditingLogs(reserve))
                    {
                        log.Error("写入预订日志失败");
                    }
                }
                else
                {
                    throw new Exception("---保存众荟预订订单失败,订单号:---" + reserve.OrderNo);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns a five-character batch number from the hotel's YDPCH serial, whose SerialFactor
        /// is held as an eleven-digit yyyyMMddNNN value. Substring(6, 5) keeps the two day digits
        /// plus the three-digit counter, so day 05 with counter 001 gives "05001". If the stored
        /// date part is not today, the factor is reset to today followed by 001 and saved before
        /// the number is read. Either way the factor is then advanced by one and saved, so the next
        /// call that day returns "05002".
        /// </summary>
        private string GetPch(string hotelCode)
        {
            string _pch = string.Empty;
            Business.Hotel.ISerialNoBusiness serialNoBusiness = Core.Common.SpringContextHolder<Business.Hotel.ISerialNoBusiness>.GetObject("SerialNoBusiness");
            var _model = new MELREVIO.Server.Models.Hotel.THSerial()
            {
                SerialCode = Core.Common.Constants.YDPCH,
                Id = null,
                HotelCode = hotelCode
            };

            var _model2 = serialNoBusiness.SearchSerial(_model).FirstOrDefault();

            string __yyyyMMdd = _model2.SerialFactor.ToString();
            string _yyyyMMdd = __yyyyMMdd.Substring(6, 5);
            string _tempyyMMdd = DateTime.Now.ToString("yyyyMMdd");
            // The first eight digits are compared with today's yyyyMMdd string to see whether the
            // stored counter belongs to today.
            string _nnowyyyyMMdd = __yyyyMMdd.Substring(0, 8);
            if (_tempyyMMdd == _nnowyyyyMMdd)
            {
                //判断下时间是不是今天 如果是就输出
                _pch = _yyyyMMdd;
            }
            else
            {//否则更新数据
                // Resetting to today plus "001" restarts the daily counter. This branch saves the
                // serial here and again after the increment below, so it writes twice.
                _model2.SerialFactor = Convert.ToInt64(_tempyyMMdd + "001");
                serialNoBusiness.UpdateSerial(_model2);
                _pch = _model2.SerialFactor.ToString().Substring(6, 5);
            }

            // The increment runs after the number has been taken, so the caller receives the value
            // from before the increment and the stored factor always points at the next unused
            // counter.
            _model2.SerialFactor = _model2.SerialFactor == null ? (long?)null : _model2.SerialFactor + 1;
            serialNoBusiness.UpdateSerial(_model2);

            return _pch;
        }

        /// <summary>
        /// Replaces the text of every key element, matched case-insensitively, with ***, so the
        /// logged requests below do not show the key value; a null message comes back as null.
        /// </summary>
        private static string HideAuthKey(string message)
        {
            return message == null ? null : Regex.Replace(message, "<key>[^<]*</key>", "<key>***</key>", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 查询有房状态
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string getRoomStatus(string message)
        {
            // The masked request is logged before parsing, so a request that fails to deserialize
            // still leaves a log entry.
            log.Error(HideAuthKey(message));
            string text = string.Empty;
            Context _context = new Context();
            try
            {
                // The reader prohibits DTD processing and has no resolver, so the XML cannot pull
                // in a DTD or external entities during deserialization.
                System.Xml.Serialization.XmlSerializer _serializer = new System.Xml.Serialization.XmlSerializer(typeof(request));
                System.IO.StringReader _sr = new System.IO.StringReader(message);
                System.Xml.XmlReader _xr = System.Xml.XmlReader.Create(_sr, new System.Xml.XmlReaderSettings() { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null });
                request _requ = (request)_serializer.Deserialize(_xr);

                // Each check throws, and the catch below turns its message into a result "1"
                // response; the key is checked for presence before IsThirdSource is asked about
                // it.
                if (string.IsNullOrEmpty(_requ.queryRoomStatus.chainCode))
                {
                    throw new Exception("连锁代码不能为空:必填！");
                }
                if (string.IsNullOrEmpty(_requ.queryRoomStatus.hotelCode))
                {
                    throw new Exception("酒店代码不能为空:必填！");
                }
                if (string.IsNullOrEmpty(_requ.queryRoomStatus.key))
                {
                    throw new Exception("授权码不能为空:必填！");
                }
                if (!IsThirdSource(_requ.queryRoomStatus.key))
                {
                    throw new Exception("授权码不正确:请联系供应商！");
                }
                Service.User.IUReserveRoomService _uReserveRoomService = Core.Common.SpringContextHolder<Service.User.IUReserveRoomService>.GetObject("UserService");
                // Missing dates default to now and to one day later. They are stored as strings in
                // the current culture's default format and parsed back with DateTime.Parse when
                // the query is built.
                if (string.IsNullOrEmpty(_requ.queryRoomStatus.inDate))
                {
                    _requ.queryRoomStatus.inDate = DateTime.Now.ToString();
                }
                if (string.IsNullOrEmpty(_requ.queryRoomStatus.outDate))
                {
                    _requ.queryRoomStatus.outDate = DateTime.Now.AddDays(1).ToString();
                }

                string _hotelcode = string.Empty;
                // Maps the external hotel code in the request to the internal HotelCode used for
                // the room-state query.
                var h = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new Models.Hotel.THHotel() { QlyHotelCode = _requ.queryRoomStatus.hotelCode }).Single();
                if (h != null)
                {
                    _hotelcode = h.HotelCode;
                }
                else
                {
                    throw new Exception("该云端酒店代码不属于该酒店请核实!");
                }

                // The success fields are set before the query runs; if the query throws, the catch
                // overwrites them with result "1".
                _context.result = "0";
                _context.resMessage = "成功";
                _context.Body = new Body();
                _context.Body.queryRoomStatusResp = new NewModel.WeiWang.Response.queryRoomStatusResp();
                // The range passed is inDate through outDate minus one day, so the checkout day is
                // left out: inDate D and outDate D+2 ask for days D and D+1. The room type code
                // comes from the request as given and may be empty, while the member type carries
                // only the hotel code.
                _context.Body.queryRoomStatusResp.forwardRoomStateList = _uReserveRoomService.GetForwardRoomStateData_wwnew(DateTime.Parse(_requ.queryRoomStatus.inDate), DateTime.Parse(_requ.queryRoomStatus.outDate).AddDays(-1), new Models.Room.TRRoomType() { HotelCode = _hotelcode, RoomTypeCode = _requ.queryRoomStatus.roomTypeCode }, new Models.User.TUMemberType() { HotelCode = _hotelcode });
                text = SerialZe(typeof(Context), _context);
                // The full serialized response is logged on success.
                log.Error(text);
            }
            catch (Exception ex)
            {
                // Any failure, from deserialization through the query, yields result "1" with the
                // failure prefix followed by the exception message.
                _context.result = "1";
                _context.resMessage = "操作失败:" + ex.Message;
                text = SerialZe(typeof(Context), _context);
            }
            return text;
        }

        /// <summary>
        /// 支付下定金
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string payBookGold(string message)
        {
            // The request is logged with its key masked before any parsing or checks.
            log.Info("缴纳银行卡定金:" + HideAuthKey(message));
            string text = string.Empty;
            Context _context = new Context();
            try
            {
                System.Xml.Serialization.XmlSerializer _serializer = new System.Xml.Serialization.XmlSerializer(typeof(request));
                System.IO.StringReader _sr = new System.IO.StringReader(message);
                System.Xml.XmlReader _xr = System.Xml.XmlReader.Create(_sr, new System.Xml.XmlReaderSettings() { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null });
                request _requ = (request)_serializer.Deserialize(_xr);
                // Defaulting reduceMoney to "0" before the checks lets the later Convert calls
                // treat a missing discount as zero.
                if (string.IsNullOrEmpty(_requ.payBookGold.reduceMoney))
                {
                    _requ.payBookGold.reduceMoney = "0";
                }
                if (string.IsNullOrEmpty(_requ.payBookGold.orderId))
                {
                    throw new Exception("订单号不能为空: 必填！");
                }
                if (string.IsNullOrEmpty(_requ.payBookGold.hotelCode))
                {
                    throw new Exception("酒店代码不能为空: 必填！");
                }
                if (string.IsNullOrEmpty(_requ.payBookGold.money))
                {
                    throw new Exception("金额不能为空: 必填！");
                }
                if (string.IsNullOrEmpty(_requ.payBookGold.key))
                {
                    throw new Exception("授权码不能为空: 必填！");
                }
                if (!IsThirdSource(_requ.payBookGold.key))
                {
                    throw new Exception("授权代码不对:请重输！");
                }
                TUReserve _tuserve = new TUReserve();
                string _roometype = string.Empty;
                string _roomname = string.Empty;
                string _roomcount = string.Empty;
                // The first hotel row mapped to the external code supplies the internal code that
                // every later lookup and account row uses.
                string _hotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new Models.Hotel.THHotel() { QlyHotelCode = _requ.payBookGold.hotelCode }).First().HotelCode;

                if (!string.IsNullOrEmpty(_hotelcode))
                {
                    List<TUReserve> listts = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { Hotelcode = _hotelcode, OrderNo = _requ.payBookGold.orderId });
                    // An order missing under this hotel and order number raises an error that
                    // reaches the caller as a result "1" response.
                    if (listts.Count > 0)
                    {
                        _tuserve = listts.First();
                        // OrderType "1" is saved at once, before the amounts below are set, and it
                        // is the value ThirdNewReserve checks before writing a deposit row for a
                        // resent order.
                        _tuserve.OrderType = "1";
                        BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(_tuserve);

                        var _xmlmodel = new THXmlUpdown()
                        {
                            Hotelcode = _hotelcode,
                            QlyHotelcode = _requ.payBookGold.hotelCode
                        };

                        // Queues the order for upload with flag "3", where storing a new order
                        // uses flag "1".
                        SaveHXmlUpdown(_xmlmodel, MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.Uploadorder, "3", _tuserve.Id.ToString());
                        // The request amounts are parsed with Convert.ToDecimal under the current
                        // culture. A non-numeric value throws into the failure response after the
                        // OrderType update and upload queueing above have already been saved.
                        _tuserve.CreditLimit = Convert.ToDecimal(_requ.payBookGold.money);
                        _tuserve.Gift_flash_limit = Convert.ToDecimal(_requ.payBookGold.reduceMoney);
                        // The room rows give the room count for the response; the room type code
                        // and its title come from the first row only.
                        IList<Hashtable> list = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(
                            new TUReserveRoom()
                            {
                                Hotelcode = _tuserve.Hotelcode,
                                MainOrderNo = _tuserve.OrderNo
                            });
                        _roomcount = list.Count.ToString();
                        _roometype = list[0]["roomtype_code"].ToString();
                        _roomname = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new MELREVIO.Server.Models.Room.TRRoomType()
                        {
                            HotelCode = _tuserve.Hotelcode,
                            RoomTypeCode = _roometype
                        }).First().RoomTypeTitle;
                        // This second update writes CreditLimit and Gift_flash_limit to the order,
                        // after the first update has already saved OrderType.
                        BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(_tuserve);
                        // Builds the payment row for the full paid amount under the bank-payment
                        // business type and payment method, with the detail prefixed by
                        // GetThirdChinese for the request key.
                        MELREVIO.Server.Models.Hotel.THAccounts _acct = new MELREVIO.Server.Models.Hotel.THAccounts();
                        _acct.HotelCode = _hotelcode;
                        _acct.No = _tuserve.OrderNo;
                        _acct.ConsumeTime = _tuserve.CreateTime;
                        _acct.BusinessType = "YW-JS-DJ-WXinPay";
                        _acct.BusinessDetail = GetThirdChinese(_requ.payBookGold.key) + "直连预订金";
                        _acct.Money = _tuserve.CreditLimit;
                        _acct.Num = 1;
                        string _hshiftno = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new MELREVIO.Server.Models.Hotel.THShift()
                        {
                            Whether = 0,
                            Hotelcode = _hotelcode
                        }).FirstOrDefault().No; //当前班次
                        _acct.ClassNo = _hshiftno;
                        _acct.Creater = "System";  //自动生成没有员工号
                        _acct.CreateTime = DateTime.Now; //创建时间
                        _acct.PaymentMethod = "ZFFS-WXinPay";
                        // Counts rows with the same order number, hotel, shift number and business
                        // type. A match means this payment was already recorded, so neither
                        // account row below is written again. Because the shift number is part of
                        // the match, repeats are caught only within the same shift.
                        var _acctlist = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new MELREVIO.Server.Models.Hotel.THAccounts()
                        {
                            No = _acct.No,
                            HotelCode = _hotelcode
                            ,
                            ClassNo = _hshiftno,
                            BusinessType = _acct.BusinessType
                        }).Count;
                        if (_acctlist == 0)
                            BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(_acct);
                        // A second row books the discount amount as a deposit of type
                        // "YW-JS-DJ-YSQ". Convert.ToSingle makes "0" and "0.00" both skip it, and
                        // it is also skipped whenever the main row was found to be a repeat.
                        if (_acctlist == 0 && Convert.ToSingle(_requ.payBookGold.reduceMoney) != 0)
                        {
                            MELREVIO.Server.Models.Hotel.THAccounts _acct2 = new MELREVIO.Server.Models.Hotel.THAccounts();
                            _acct2.HotelCode = _hotelcode;
                            _acct2.No = _tuserve.OrderNo;
                            _acct2.ConsumeTime = _tuserve.CreateTime;
                            _acct2.BusinessType = "YW-JS-DJ-YSQ";
                            _acct2.BusinessDetail = _tuserve.Name + "直连立减金额转预订金";
                            _acct2.Money = _tuserve.Gift_flash_limit;
                            _acct2.Num = 1;
                            _acct2.ClassNo = _hshiftno;
                            _acct2.Creater = "System";  //自动生成没有员工号
                            _acct2.CreateTime = DateTime.Now; //创建时间
                            _acct2.PaymentMethod = "ZFFS-YSQ";
                            BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(_acct2);
                        }
                    }
                    else
                    {
                        throw new Exception("该酒店没有该订单:" + _requ.payBookGold.orderId + "请重输！");
                    }
                }
                else
                {
                    throw new Exception("酒店代码系统不存在:请重输！");
                }

                // The response echoes the external hotel code from the request and otherwise
                // reports the order's stored values, room count and first room type.
                _context.result = "0";
                _context.resMessage = "成功";
                _context.Body = new Body();
                _context.Body.payBookGoldResp = new NewModel.WeiWang.Response.payBookGoldResp();
                _context.Body.payBookGoldResp.memberCode = _tuserve.MenberNo;
                _context.Body.payBookGoldResp.hotelCode = _requ.payBookGold.hotelCode;
                _context.Body.payBookGoldResp.orderNumber = _tuserve.OrderNo;
                _context.Body.payBookGoldResp.roomTyperCode = _roometype;
                _context.Body.payBookGoldResp.roomTypeName = _roomname;
                // Null times fall back to DateTime.MinValue through GetValueOrDefault, so they are
                // formatted as that minimum date rather than left empty.
                _context.Body.payBookGoldResp.beginDate = _tuserve.InTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss");
                _context.Body.payBookGoldResp.endDate = _tuserve.OutTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss");
                _context.Body.payBookGoldResp.keepDate = _tuserve.KeepTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss");
                _context.Body.payBookGoldResp.orderCount = _roomcount;
                _context.Body.payBookGoldResp.roomCreditLimit = _tuserve.RoomCreditLimit.ToString();
                _context.Body.payBookGoldResp.orderSource = _tuserve.OrderSource;
                _context.Body.payBookGoldResp.orderType = _tuserve.OrderType;
                _context.Body.payBookGoldResp.orderState = _tuserve.State;
                _context.Body.payBookGoldResp.orderTime = _tuserve.CreateTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss");
                text = SerialZe(typeof(Context), _context);
            }
            catch (Exception ex)
            {
                // Any exception, including conversion errors and lookups that find no rows,
                // produces result "1"; updates and rows saved before the failure are not undone.
                _context.result = "1";
                _context.resMessage = "操作失败:" + ex.Message;
                text = SerialZe(typeof(Context), _context);
            }
            return text;
        }

        /// <summary>
        /// 支付下定金
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string payBookGoldByMember(string message)
        {
            // Runs the same steps as payBookGold; only the log text and the business type and
            // payment method of the main payment row differ.
            log.Info("缴纳会员卡预定金:" + HideAuthKey(message));
            string text = string.Empty;
            Context _context = new Context();
            try
            {
                System.Xml.Serialization.XmlSerializer _serializer = new System.Xml.Serialization.XmlSerializer(typeof(request));
                System.IO.StringReader _sr = new System.IO.StringReader(message);
                System.Xml.XmlReader _xr = System.Xml.XmlReader.Create(_sr, new System.Xml.XmlReaderSettings() { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null });
                request _requ = (request)_serializer.Deserialize(_xr);
                // As above, a missing discount becomes "0" so the later conversions and the zero
                // test see a number.
                if (string.IsNullOrEmpty(_requ.payBookGold.reduceMoney))
                {
                    _requ.payBookGold.reduceMoney = "0";
                }
                if (string.IsNullOrEmpty(_requ.payBookGold.orderId))
                {
                    throw new Exception("订单号不能为空: 必填！");
                }
                if (string.IsNullOrEmpty(_requ.payBookGold.hotelCode))
                {
                    throw new Exception("酒店代码不能为空: 必填！");
                }
                if (string.IsNullOrEmpty(_requ.payBookGold.money))
                {
                    throw new Exception("金额不能为空: 必填！");
                }
                if (string.IsNullOrEmpty(_requ.payBookGold.key))
                {
                    throw new Exception("授权码不能为空: 必填！");
                }
                if (!IsThirdSource(_requ.payBookGold.key))
                {
                    throw new Exception("授权代码不对:请重输！");
                }
                TUReserve _tuserve = new TUReserve();
                string _roometype = string.Empty;
                string _roomname = string.Empty;
                string _roomcount = string.Empty;
                // The first hotel row mapped to the external code gives the internal code for the
                // order lookup and the account rows.
                string _hotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new Models.Hotel.THHotel() { QlyHotelCode = _requ.payBookGold.hotelCode }).First().HotelCode;

                if (!string.IsNullOrEmpty(_hotelcode))
                {
                    List<TUReserve> listts = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { Hotelcode = _hotelcode, OrderNo = _requ.payBookGold.orderId });
                    if (listts.Count > 0)
                    {
                        _tuserve = listts.First();
                        // OrderType "1" is saved before the amounts are parsed, so a bad amount
                        // still leaves the order marked and queued with flag "3".
                        _tuserve.OrderType = "1";
                        BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(_tuserve);

                        var _xmlmodel = new THXmlUpdown()
                        {
                            Hotelcode = _hotelcode,
                            QlyHotelcode = _requ.payBookGold.hotelCode
                        };

                        SaveHXmlUpdown(_xmlmodel, MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.Uploadorder, "3", _tuserve.Id.ToString());
                        _tuserve.CreditLimit = Convert.ToDecimal(_requ.payBookGold.money);
                        _tuserve.Gift_flash_limit = Convert.ToDecimal(_requ.payBookGold.reduceMoney);
                        // Only the first room row's type code is used for the title lookup and the
                        // response.
                        IList<Hashtable> list = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(
                            new TUReserveRoom()
                            {
                                Hotelcode = _tuserve.Hotelcode,
                                MainOrderNo = _tuserve.OrderNo
                            });
                        _roomcount = list.Count.ToString();
                        _roometype = list[0]["roomtype_code"].ToString();
                        _roomname = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new MELREVIO.Server.Models.Room.TRRoomType()
                        {
                            HotelCode = _tuserve.Hotelcode,
                            RoomTypeCode = _roometype
                        }).First().RoomTypeTitle;
                        BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(_tuserve);
                        MELREVIO.Server.Models.Hotel.THAccounts _acct = new MELREVIO.Server.Models.Hotel.THAccounts();
                        _acct.HotelCode = _hotelcode;
                        _acct.No = _tuserve.OrderNo;
                        _acct.ConsumeTime = _tuserve.CreateTime;
                        // The member-card business type "YW-JS-SK-HYK" is also what the repeat
                        // check below matches on. A bank payment and a member-card payment for the
                        // same order in the same shift therefore do not block each other.
                        _acct.BusinessType = "YW-JS-SK-HYK";
                        _acct.BusinessDetail = GetThirdChinese(_requ.payBookGold.key) + "直连预订金";
                        _acct.Money = _tuserve.CreditLimit;
                        _acct.Num = 1;
                        string _hshiftno = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new MELREVIO.Server.Models.Hotel.THShift()
                        {
                            Whether = 0,
                            Hotelcode = _hotelcode
                        }).FirstOrDefault().No; //当前班次
                        _acct.ClassNo = _hshiftno;
                        _acct.Creater = "System";  //自动生成没有员工号
                        _acct.CreateTime = DateTime.Now; //创建时间
                        _acct.PaymentMethod = "ZFFS-HYK";
                        // If a matching row exists in this shift, both account rows are skipped,
                        // but the order's amounts updated above stay saved.
                        var _acctlist = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new MELREVIO.Server.Models.Hotel.THAccounts()
                        {
                            No = _acct.No,
                            HotelCode = _hotelcode
                            ,
                            ClassNo = _hshiftno,
                            BusinessType = _acct.BusinessType
                        }).Count;
                        if (_acctlist == 0)
                            BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(_acct);
                        // The discount row uses the same "YW-JS-DJ-YSQ" type and "ZFFS-YSQ" method
                        // as the bank-payment path. It is written only for a non-zero discount on
                        // a first recording.
                        if (_acctlist == 0 && Convert.ToSingle(_requ.payBookGold.reduceMoney) != 0)
                        {
                            MELREVIO.Server.Models.Hotel.THAccounts _acct2 = new MELREVIO.Server.Models.Hotel.THAccounts();
                            _acct2.HotelCode = _hotelcode;
                            _acct2.No = _tuserve.OrderNo;
                            _acct2.ConsumeTime = _tuserve.CreateTime;
                            _acct2.BusinessType = "YW-JS-DJ-YSQ";
                            _acct2.BusinessDetail = _tuserve.Name + "直连立减金额转预订金";
                            _acct2.Money = _tuserve.Gift_flash_limit;
                            _acct2.Num = 1;
                            _acct2.ClassNo = _hshiftno;
                            _acct2.Creater = "System";  //自动生成没有员工号
                            _acct2.CreateTime = DateTime.Now; //创建时间
                            _acct2.PaymentMethod = "ZFFS-YSQ";
                            BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(_acct2);
                        }
                    }
                    else
                    {
                        throw new Exception("该酒店没有该订单:" + _requ.payBookGold.orderId + "请重输！");
                    }
                }
                else
                {
                    throw new Exception("酒店代码系统不存在:请重输！");
                }

                // The response has the same shape as in payBookGold, built from the order as
                // updated above.
                _context.result = "0";
                _context.resMessage = "成功";
                _context.Body = new Body();
                _context.Body.payBookGoldResp = new NewModel.WeiWang.Response.payBookGoldResp();
                _context.Body.payBookGoldResp.memberCode = _tuserve.MenberNo;
                _context.Body.payBookGoldResp.hotelCode = _requ.payBookGold.hotelCode;
                _context.Body.payBookGoldResp.orderNumber = _tuserve.OrderNo;
                _context.Body.payBookGoldResp.roomTyperCode = _roometype;
                _context.Body.payBookGoldResp.roomTypeName = _roomname;
                _context.Body.payBookGoldResp.beginDate = _tuserve.InTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss");
                _context.Body.payBookGoldResp.endDate = _tuserve.OutTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss");
                _context.Body.payBookGoldResp.keepDate = _tuserve.KeepTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss");
                _context.Body.payBookGoldResp.orderCount = _roomcount;
                _context.Body.payBookGoldResp.roomCreditLimit = _tuserve.RoomCreditLimit.ToString();
                _context.Body.payBookGoldResp.orderSource = _tuserve.OrderSource;
                _context.Body.payBookGoldResp.orderType = _tuserve.OrderType;
                _context.Body.payBookGoldResp.orderState = _tuserve.State;
                _context.Body.payBookGoldResp.orderTime = _tuserve.CreateTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss");
                text = SerialZe(typeof(Context), _context);
            }
            catch (Exception ex)
            {
                // Any failure gives result "1" with the exception message, and changes saved
                // before it remain in place.
                _context.result = "1";
                _context.resMessage = "操作失败:" + ex.Message;
                text = SerialZe(typeof(Context), _context);
            }
            return text;
        }
    }
}
