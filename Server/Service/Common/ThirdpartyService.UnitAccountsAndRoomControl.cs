/*
 * Handles XML requests from third-party systems for unit account postings, scheduled check-out
 * notices, order messages, in-room control and room state. Each method reads fields from the first
 * row of an "SUVERL" table, or deserializes the message into a request type. It checks the
 * required fields and the caller's key or source with IsThirdSource, then calls business objects
 * taken from SpringContextHolder or BusinessDataAccessFacade, or pushes a notification through
 * ChannelManager. Replies are XML strings: most methods concatenate a Context with Msg ID "OK" or
 * "ERR", while the two card methods fill a Context object and serialize it with SerialZe. Each
 * method catches exceptions from its body and returns them as an error reply, so callers always
 * get a string back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Hotel;
using System.Data;
using System.Xml;
using System.IO;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Business.User.Impl;
using MELREVIO.Server.Service.MsgPush;
using MsgPush.Contract.Enums;
using MELREVIO.Server.NewModel.GuestControl.Base;
using MELREVIO.Server.NewModel.GuestControl.Request;
using System.Xml.Serialization;
using System.Collections;
using MELREVIO.Server.Business.Room;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Adapter.Room;
using MELREVIO.Server.Models.User.Constant;

namespace MELREVIO.Server.Service.Common
{
    /// <summary>
    /// 第三方服务
    /// </summary>
    public partial class ThirdpartyService : BaseService, IThirdpartyService
    {
        #region 单位挂账 (接口编号4001)

        /// <summary>
        /// 写入单位挂账流水(接口编号4001)
        /// </summary>
        /// <param name="message">消息体</param>
        /// <returns>内容报文</returns>
        public string SetUnitMdiAccounts(string message)
        {
            // Everything from parsing to saving sits in this try. A missing SUVERL table or
            // column, a bad number, or a failed lookup all end in the ERR reply built by the catch
            // below.
            try
            {
                // The using block disposes the DataSet when the method leaves it, whether it
                // returns normally or throws.
                using (DataSet dataSet = new DataSet())
                {
                    StringReader stringReader = new StringReader(message);
                    XmlTextReader xmlTextReader = new XmlTextReader(stringReader);
                    // With no resolver, the reader does not fetch external entities or DTDs that
                    // the incoming message refers to.
                    xmlTextReader.XmlResolver = null;
                    // ReadXml infers a table from each repeated element name. The fields are
                    // expected as children of a SUVERL element, and only row 0 of that table is
                    // read below.
                    dataSet.ReadXml(xmlTextReader);

                    string HotelCode = dataSet.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                    string CustomAcc = dataSet.Tables["SUVERL"].Rows[0]["custom_acc"].ToString();
                    // Int16.Parse throws FormatException on an empty or non-numeric custom_type,
                    // so a missing type is rejected here and never reaches the validation block.
                    Int16 CustomType = Int16.Parse(dataSet.Tables["SUVERL"].Rows[0]["custom_type"].ToString());//1:旅行社  2：运营商
                    string BusinessDetail = dataSet.Tables["SUVERL"].Rows[0]["business_detail"].ToString();
                    string Time = dataSet.Tables["SUVERL"].Rows[0]["time"].ToString();
                    string Money = dataSet.Tables["SUVERL"].Rows[0]["money"].ToString();
                    string SettleTime = dataSet.Tables["SUVERL"].Rows[0]["settle_time"].ToString();
                    // An empty is_settle becomes 0. Any other value is parsed, so "1" gives 1 and
                    // a non-numeric value throws into the catch.
                    Int16? IsSettle = string.IsNullOrEmpty(dataSet.Tables["SUVERL"].Rows[0]["is_settle"].ToString()) ? Int16.Parse("0") : Int16.Parse(dataSet.Tables["SUVERL"].Rows[0]["is_settle"].ToString());//0 不结算 ，1结算
                    string OrderNO = dataSet.Tables["SUVERL"].Rows[0]["order_no"].ToString();
                    string Source = dataSet.Tables["SUVERL"].Rows[0]["source"].ToString();

                    // The default business code is YYXM4. It is switched to YYXM3 below when
                    // CustomType is 1, so custom_type "2" keeps YYXM4 and "1" gets YYXM3.
                    string _BusinessCode = Constants.YYXM4;

                    #region 参数验证

                    // Each required field is checked in turn. The first empty one throws, and its
                    // message becomes the text after "失败:" in the reply.
                    if (string.IsNullOrEmpty(HotelCode))
                    {
                        throw new Exception("宾馆代码不能为空:必填！");
                    }

                    if (string.IsNullOrEmpty(CustomAcc))
                    {
                        throw new Exception("客户账号不能为空:必填！");
                    }

                    if (CustomType.Equals(null))
                    {
                        throw new Exception("客户类型不能为空:必填！");
                    }

                    if (string.IsNullOrEmpty(BusinessDetail))
                    {
                        throw new Exception("业务描述不能为空:必填！");
                    }

                    if (string.IsNullOrEmpty(Money))
                    {
                        throw new Exception("金额不能为空:必填！");
                    }

                    if (string.IsNullOrEmpty(Source))
                    {
                        throw new Exception("来源不能为空:必填！");
                    }

                    // The source must pass IsThirdSource before any database work happens. An
                    // unrecognised caller gets an ERR reply and nothing is written.
                    if (!IsThirdSource(Source))
                    {
                        throw new Exception("该第三方未授权请咨询授权");
                    }

                    //如果是微信
                    if (CustomType == 1)
                    {
                        // This is the only place the business code changes from its default.
                        _BusinessCode = Constants.YYXM3;
                    }
                    #endregion

                    // Both services are resolved by bean name on every call; nothing is cached
                    // between requests.
                    IHAccounts _service = SpringContextHolder<IHAccounts>.GetObject("HotelService");
                    IHShiftBusiness service = SpringContextHolder<IHShiftBusiness>.GetObject("HShiftBusiness");
                    // The search looks for shifts with Whether = 0 in this hotel and takes the
                    // first one's No as the shift number for the posting. If no shift matches,
                    // First() throws and the caller gets an ERR reply.
                    string classNo = service.SearchHShift(new THShift { Whether = 0, Hotelcode = HotelCode }).First().No;

                    // The record's Time and SettleTime are both set to DateTime.Now rather than to
                    // the request's time fields. Source is stored as GetThirdChinese(Source).
                    // Money goes through decimal.Parse, which throws on text such as "abc". The
                    // save returns a string that is compared with Constants.SUCCESS below.
                    string temp = _service.SaveGuaFAccounts_third(new THUnitAccount()//插入流水记录
                    {
                        HotelCode = HotelCode,
                        CustomAcc = CustomAcc,
                        CustomType = CustomType,
                        BusinessDetail = BusinessDetail,
                        BusinessType = _BusinessCode,
                        Time = DateTime.Now,
                        SettleTime = DateTime.Now,//系统当前时间
                        IsSettle = IsSettle,
                        OrderNo = OrderNO,

                        Source = GetThirdChinese(Source),

                        Money = decimal.Parse(Money),
                        ClassNo = classNo//交接班号

                    }
                    );

                    // The reply carries only a Msg element with no Body. Any return value other
                    // than SUCCESS is appended to "失败:" so the caller sees the service's own text.
                    string returnStr = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
                    if (Constants.SUCCESS.Equals(temp))
                    {
                        returnStr += "<Context>";
                        returnStr += "<Msg ID=\"OK\">成功</Msg>";
                        returnStr += "</Context>";
                    }
                    else
                    {
                        returnStr += "<Context>";
                        returnStr += "<Msg ID=\"ERR\">失败:" + temp + "</Msg>";
                        returnStr += "</Context>";
                    }
                    return returnStr;
                }
            }
            catch (Exception ex)
            {
                // Exception messages are placed inside the Msg element exactly as they are.
                string faultXmlStr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                faultXmlStr += "<Msg ID=\"ERR\">失败:" + ex.Message + "</Msg>";
                faultXmlStr += "</Context>";

                return faultXmlStr;
            }
        }

        #endregion

        #region 挂账部分

        /// <summary>
        /// 挂账退房
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string SendDesindOutRoom(string message)
        {
            try
            {
                // Unlike the method above, this DataSet is not wrapped in a using block.
                DataSet dataSet = new DataSet();
                StringReader stringReader = new StringReader(message);
                XmlTextReader xmlTextReader = new XmlTextReader(stringReader);
                xmlTextReader.XmlResolver = null;
                dataSet.ReadXml(xmlTextReader);
                // Values are trimmed, so whitespace-only fields count as empty in the checks
                // below.
                string roomNo = dataSet.Tables["SUVERL"].Rows[0]["room_no"].ToString().Trim();
                string hotelCode = dataSet.Tables["SUVERL"].Rows[0]["hotel_code"].ToString().Trim();
                string outTime = dataSet.Tables["SUVERL"].Rows[0]["out_time"].ToString().Trim();
                //发送原因
                string descript = dataSet.Tables["SUVERL"].Rows[0]["descript"].ToString().Trim();

                #region 参数验证
                if (string.IsNullOrEmpty(roomNo))
                {
                    throw new Exception("房间号必填,不能为空！");
                }
                if (string.IsNullOrEmpty(hotelCode))
                {
                    throw new Exception("宾馆代码,不能为空！");
                }

                // Only presence is checked here. The out_time text is not parsed until later, so a
                // value that is present but badly formed passes this check.
                if (string.IsNullOrEmpty(outTime))
                {
                    throw new Exception("预约退房时间必填,不能为空");
                }
                #endregion

                //获取酒店名称
                Hashtable param = new Hashtable();
                // The hotel is looked up by HotelCode only to obtain its display name for the
                // notification text.
                param.Add("HotelCode", hotelCode);
                // The name comes from row 0 of the query result. An unknown hotel code yields no
                // rows, so the indexer throws and the caller receives an ERR reply.
                string hotelName = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.QueryHHotel_qly(param)[0]["name"].ToString();
                //转换时间格式
                DateTime time = DateTime.Parse(outTime);

                //发送退房信息到客户端
                ChannelManager.Instance.PushNotificationMsg("酒店名称:" + hotelName + "房间号:" + roomNo + "预约退房时间:" + outTime + "描述:" + descript, MsgType.OrderStatus,
                new List<Module> { Module.OC, Module.TermService }, "TVSYSTEM", hotelCode, "无动作");
                // Success is reported once the push call returns. The reply includes an empty Body
                // element, and the fault reply below does too.
                string returnStr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                returnStr += "<Msg ID=\"OK\">成功</Msg><Body></Body>";
                returnStr += "</Context>";
                return returnStr;

            }
            catch (Exception ex)
            {
                string faultXmlStr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                faultXmlStr += "<Msg ID=\"ERR\">失败:" + ex.Message + "</Msg><Body></Body>";
                faultXmlStr += "</Context>";

                return faultXmlStr;
            }
        }

        /// <summary>
        /// 获取留言信息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string GetLeavemessage(string message)
        {
            try
            {
                DataSet dataSet = new DataSet();
                XmlDocument xmlDoc = new XmlDocument();
                string re = string.Empty;

                StringReader stringReader = new StringReader(message);
                XmlTextReader xmlTextReader = new XmlTextReader(stringReader);
                xmlTextReader.XmlResolver = null;
                // The same SUVERL/row-0 pattern as the methods above, with external entity
                // resolution switched off.
                dataSet.ReadXml(xmlTextReader);
                string orderNo = dataSet.Tables["SUVERL"].Rows[0]["orderno"].ToString();//订单ID
                string hotelCode = dataSet.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();//酒店ID
                string name = dataSet.Tables["SUVERL"].Rows[0]["name"].ToString();
                string credNo = dataSet.Tables["SUVERL"].Rows[0]["cred_no"].ToString();
                string roomNo = dataSet.Tables["SUVERL"].Rows[0]["room_no"].ToString();
                // The key field plays the role that "source" plays in SetUnitMdiAccounts and is
                // checked with IsThirdSource.
                string key = dataSet.Tables["SUVERL"].Rows[0]["key"].ToString();//授权码

                #region 参数验证
                // Only the hotel code and key are enforced. Order number, name, ID number and room
                // number are passed unchecked as search filters, and empty values are handed to
                // the search as they are.
                if (string.IsNullOrEmpty(hotelCode))
                {
                    throw new Exception("宾馆代码不能为空:必填!");
                }
                if (!IsThirdSource(key))
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }
                #endregion

                // The OK header and opening Body are built before the query. If the search throws,
                // this partial string is discarded and the catch builds an ERR reply instead.
                string xmlCode = string.Empty;
                xmlCode = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                xmlCode += "<Msg ID=\"OK\">成功</Msg>";
                xmlCode += "<Body>";

                #region 留言信息获取
                UOrderBusiness orderBussiness = SpringContextHolder<UOrderBusiness>.GetObject("UOrderBusiness");
                // The search uses every supplied field as a filter on orders, so a fuller request
                // narrows the result to fewer orders.
                List<TUOrder> listOrder = orderBussiness.SearchUOrder(new TUOrder { OrderNo = orderNo, Hotelcode = hotelCode, RoomNo = roomNo, Name = name, CredNo = credNo });
                // No matching orders gives an OK reply with an empty Body.
                if (listOrder.Count != 0)
                {
                    // Each matching order adds one SUVERL element. For example, two orders produce
                    // two message elements in the order the search returned them.
                    foreach (TUOrder order in listOrder)
                    {
                        IHAccountsBusiness accountsBuss = SpringContextHolder<IHAccountsBusiness>.GetObject("HAccountsBusiness");
                        accountsBuss.SelectHAccountsYue(new THAccounts { HotelCode = hotelCode, No = order.OrderNo });
                        xmlCode += "<SUVERL>";
                        // The order's Remark is the message text sent back. It goes through
                        // XmlText before being placed between the tags.
                        xmlCode += "<message>" + XmlText(order.Remark) + "</message>";
                        xmlCode += "</SUVERL>";

                    }
                }

                #endregion
                xmlCode += "</Body>";
                xmlCode += "</Context>";

                return xmlCode;

            }
            catch (Exception ex)
            {
                string faultXmlStr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                // Unlike the success reply, the error reply has no Body element.
                faultXmlStr += "<Msg ID=\"ERR\">失败:" + ex.Message;
                faultXmlStr += "</Msg>";
                faultXmlStr += "</Context>";

                return faultXmlStr;
            }
        }
        #endregion


        #region 客控部分


        /// <summary>
        /// 发送居家一键模式
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string SendProocessByRoom(string message)
        {
            try
            {
                DataSet dataSet = new DataSet();
                StringReader stringReader = new StringReader(message);
                XmlTextReader xmlTextReader = new XmlTextReader(stringReader);
                xmlTextReader.XmlResolver = null;
                dataSet.ReadXml(xmlTextReader);
                // Room number and hotel code are trimmed, and so are all six service-state flags
                // read on the following lines.
                string hotelCode = dataSet.Tables["SUVERL"].Rows[0]["hotel_code"].ToString().Trim();
                string roomNo = dataSet.Tables["SUVERL"].Rows[0]["room_no"].ToString().Trim();//房间号
                string ClearState = dataSet.Tables["SUVERL"].Rows[0]["Clear_state"].ToString().Trim();
                string DNDState = dataSet.Tables["SUVERL"].Rows[0]["DND_state"].ToString().Trim();
                string ServeState = dataSet.Tables["SUVERL"].Rows[0]["Serve_state"].ToString().Trim();
                string SOSState = dataSet.Tables["SUVERL"].Rows[0]["SOS_state"].ToString().Trim();
                string CheckOutState = dataSet.Tables["SUVERL"].Rows[0]["CheckOut_state"].ToString().Trim();
                string ClothesState = dataSet.Tables["SUVERL"].Rows[0]["Clothes_state"].ToString().Trim();

                #region 参数验证
                // IsNullOrWhiteSpace is used here, so a room number of spaces is rejected even
                // though trimming has already happened.
                if (string.IsNullOrWhiteSpace(roomNo))
                {
                    throw new Exception("房间号不能为空,必填");
                }
                if (string.IsNullOrWhiteSpace(hotelCode))
                {
                    throw new Exception("酒店代码不能为空,必填");
                }
                #endregion

                // Each state flag that is missing or blank is sent as "0". For example, a request
                // with only DND_state "1" sends DND "1" and every other flag "0".
                if (string.IsNullOrWhiteSpace(ClearState))
                {
                    ClearState = "0";
                }

                if (string.IsNullOrWhiteSpace(DNDState))
                {
                    DNDState = "0";
                }

                if (string.IsNullOrWhiteSpace(ServeState))
                {
                    ServeState = "0";
                }
                if (string.IsNullOrWhiteSpace(SOSState))
                {
                    SOSState = "0";
                }
                if (string.IsNullOrWhiteSpace(CheckOutState))
                {
                    CheckOutState = "0";
                }
                if (string.IsNullOrWhiteSpace(ClothesState))
                {
                    ClothesState = "0";
                }

                // The incoming room_no is matched against the room's LockParameterv, and the
                // room's own RoomNo is what gets sent on. If no room matches, First() throws and
                // the caller gets an ERR reply.
                string wlRoomNo = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { LockParameterv = roomNo, HotelCode = hotelCode }).First().RoomNo;

                // IsOpen is always set to true. The six flags and the resolved room number are
                // copied into the message object.
                MessageByLidu roomMessage = new MessageByLidu();
                roomMessage.IsOpen = true; roomMessage.Clear_status = ClearState; roomMessage.DND_status = DNDState; roomMessage.Serve_state = ServeState;
                roomMessage.SOS_state = SOSState; roomMessage.CheckOut_state = CheckOutState; roomMessage.Clothes_state = ClothesState; roomMessage.RoomNo = wlRoomNo;


                // Passengercontrol turns the message object into the text that is pushed. It is
                // sent as an OtherRoomSetting message to the Multimedia and TermService modules of
                // this hotel.
                Passengercontrol control = new Passengercontrol();
                ChannelManager.Instance.PushNotificationMsg(control.GetMessageByliduDesCript(roomMessage, string.Empty), MsgType.OtherRoomSetting,
                   new List<Module> { Module.Multimedia, Module.TermService }, "PassengerControl", hotelCode, "无动作");


                // The reply reports success once the push call returns, with no Body.
                string returnStr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                returnStr += "<Msg ID=\"OK\">成功</Msg>";
                returnStr += "</Context>";
                return returnStr;

            }
            catch (Exception ex)
            {
                string faultXmlStr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                faultXmlStr += "<Msg ID=\"ERR\">失败:" + ex.Message + "</Msg>";
                faultXmlStr += "</Context>";

                return faultXmlStr;
            }
        }


        //发送身份识别状态至房控系统
        public string SendIdentificatioinByCard(string message)
        {
            // reXML is assigned on every path below, including the catch, so this method always
            // returns a serialized Context.
            string reXML = string.Empty;
            // One Context object carries every outcome: result "0" means success and "1" means
            // failure, with resMessage holding the text.
            MELREVIO.Server.NewModel.GuestControl.Base.Context context = new MELREVIO.Server.NewModel.GuestControl.Base.Context();
            try
            {
                // The message must deserialize as a request root whose cardIdentificatioinrq child
                // holds the fields. If that child is missing, it is null, the first check throws,
                // and the catch turns it into a result "1" reply.
                XmlSerializer serializer = new XmlSerializer(typeof(MELREVIO.Server.NewModel.GuestControl.Base.request));
                StringReader reader = new StringReader(message);
                MELREVIO.Server.NewModel.GuestControl.Base.request temp = (MELREVIO.Server.NewModel.GuestControl.Base.request)serializer.Deserialize(reader);

                #region 参数验证
                if (string.IsNullOrEmpty(temp.cardIdentificatioinrq.hotelCode))
                {
                    throw new Exception("酒店代码不能为空:必填！");
                }

                if (string.IsNullOrEmpty(temp.cardIdentificatioinrq.roomno))
                {
                    throw new Exception("房间号不能为空:必填！");
                }

                if (string.IsNullOrEmpty(temp.cardIdentificatioinrq.guestinfo))
                {
                    throw new Exception("插卡人身份信息不能为空:必填！");
                }

                if (string.IsNullOrEmpty(temp.cardIdentificatioinrq.key))
                {
                    throw new Exception("授权码不能为空:必填！");
                }
                // The key is first checked for presence and then checked with IsThirdSource.
                if (!IsThirdSource(temp.cardIdentificatioinrq.key))
                {
                    throw new Exception("授权码不正确:请联系供应商！");
                }
                if (IsThirdSource(temp.cardIdentificatioinrq.guestflag))
                {
                    throw new Exception("是否插卡识别不能为空:必填！");
                }
                #endregion

                //读取酒店代码
                string _hotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = temp.cardIdentificatioinrq.hotelCode }).First().HotelCode;
                // The hotel code is taken from the first matching hotel record. An unknown code
                // makes First() throw, so that case returns through the catch with the exception's
                // message rather than through this branch's else.
                if (!string.IsNullOrEmpty(_hotelCode))//存在该酒店
                {
                    // The room is found by matching the request's roomno against LockParameterv.
                    // FirstOrDefault returns null when nothing matches, which leads to the "room
                    // does not exist" reply.
                    var room = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = _hotelCode, LockParameterv = temp.cardIdentificatioinrq.roomno }).FirstOrDefault();//判断该房间是否存在

                    if (room != null)
                    {
                        #region 更改房间备注

                        // The request's remark replaces the room's Remark before the update, even
                        // when the request sends no remark.
                        room.Remark = temp.cardIdentificatioinrq.remark;
                        IRRoomService _roomservice = SpringContextHolder<IRRoomService>.GetObject("RoomService");
                        // The room service receives the updated room plus the guest information
                        // and flag. It returns a status string, and only the exact text "成功"
                        // counts as success.
                        string _appRoomInfo = _roomservice.UpdateorAddRRoom_Third(room, temp.cardIdentificatioinrq.guestinfo, temp.cardIdentificatioinrq.guestflag);//修改房间

                        if (_appRoomInfo == "成功")
                        {
                            context.result = "0";
                            context.resMessage = "成功";
                            reXML = SerialZe(typeof(MELREVIO.Server.NewModel.GuestControl.Base.Context), context);
                        }
                        else
                        {
                            // A failed update is written to the log, and the service's returned
                            // text is passed on to the caller.
                            log.Error("客控身份识别上传日志失败");
                            context.result = "1";
                            context.resMessage = "操作失败:" + _appRoomInfo;
                            reXML = SerialZe(typeof(MELREVIO.Server.NewModel.GuestControl.Base.Context), context);
                        }
                        #endregion

                    }
                    else
                    {
                        context.result = "1";
                        context.resMessage = "操作失败:该酒店不存在该房号！";
                        reXML = SerialZe(typeof(MELREVIO.Server.NewModel.GuestControl.Base.Context), context);
                    }
                }
                else
                {
                    context.result = "1";
                    context.resMessage = "操作失败:该酒店代码不存在！";
                    reXML = SerialZe(typeof(MELREVIO.Server.NewModel.GuestControl.Base.Context), context);
                }
            }
            catch (Exception ex)
            {
                context.result = "1";
                context.resMessage = "操作失败:" + ex.Message;
                reXML = SerialZe(typeof(MELREVIO.Server.NewModel.GuestControl.Base.Context), context);
            }

            return reXML;
        }

        /// <summary>
        /// 身份识别状态改变改变房态
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string SendtateByCard(string message)
        {
            string reXML = string.Empty;
            MELREVIO.Server.NewModel.GuestControl.Base.Context context = new MELREVIO.Server.NewModel.GuestControl.Base.Context();
            try
            {
                // Unlike SendIdentificatioinByCard, the root element here is cardIdentificatioinrq
                // itself, with no request wrapper.
                XmlSerializer serializer = new XmlSerializer(typeof(MELREVIO.Server.NewModel.GuestControl.Request.cardIdentificatioinrq));
                StringReader reader = new StringReader(message);
                MELREVIO.Server.NewModel.GuestControl.Request.cardIdentificatioinrq temp = (MELREVIO.Server.NewModel.GuestControl.Request.cardIdentificatioinrq)serializer.Deserialize(reader);

                #region 参数验证
                if (string.IsNullOrEmpty(temp.hotelCode))
                {
                    throw new Exception("酒店代码不能为空:必填！");
                }

                if (string.IsNullOrEmpty(temp.roomno))
                {
                    throw new Exception("房间号不能为空:必填！");
                }

                if (string.IsNullOrEmpty(temp.key))
                {
                    throw new Exception("授权码不能为空:必填！");
                }
                if (!IsThirdSource(temp.key))
                {
                    throw new Exception("授权码不正确:请联系供应商！");
                }
                #endregion

                //读取酒店代码
                THHotel hotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = temp.hotelCode }).Single();
                // The hotel is fetched with Single(), which throws if no hotel or more than one
                // hotel matches, so both cases return through the catch.
                string _hotelCode = hotel.HotelCode;

                if (!string.IsNullOrEmpty(_hotelCode))//存在该酒店
                {
                    // Single() is also used for the room. A roomno that matches no LockParameterv,
                    // or more than one, throws into the catch.
                    TRRoom room = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = _hotelCode, LockParameterv = temp.roomno }).Single();//判断该房间是否存在
                    if (room != null)
                    {
                        // A null remark is stored as an empty string.
                        room.Remark = temp.remark == null ? "" : temp.remark;
                        string roomstate = room.RoomStateCode;
                        string qlycode = hotel.QlyHotelCode;
                        // The state changes only when the room is currently Constants.OC, in which
                        // case it becomes Constants.OD. For example, a room already in OD, or in
                        // any other state, gets a result "1" reply and is left unchanged.
                        if (roomstate == Constants.OC)//将入住状态改成已租
                        {
                            // The update object carries only the room's Id, the new state and the
                            // remark, together with the hotel's QlyHotelCode and hotel code. The
                            // method returns a flag telling whether the update succeeded.
                            bool flage = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.UpdateRRoom(new TRRoom { Id = room.Id, RoomStateCode = Constants.OD, Remark = room.Remark }, qlycode, _hotelCode);
                            if (flage)
                            {
                                context.result = "0";
                                context.resMessage = "成功";
                                reXML = SerialZe(typeof(MELREVIO.Server.NewModel.GuestControl.Base.Context), context);
                            }
                            else
                            {
                                // A failed update is logged, and the caller gets a fixed failure
                                // message.
                                log.Error("客控插电改变房态日志失败");
                                context.result = "1";
                                context.resMessage = "操作失败:房态更新失败！";
                                reXML = SerialZe(typeof(MELREVIO.Server.NewModel.GuestControl.Base.Context), context);
                            }
                        }
                        else
                        {
                            context.result = "1";
                            context.resMessage = "操作失败:该房间状态不为已租状态！";
                            reXML = SerialZe(typeof(MELREVIO.Server.NewModel.GuestControl.Base.Context), context);
                        }
                    }
                    else
                    {
                        context.result = "1";
                        context.resMessage = "操作失败:该酒店不存在该房号！";
                        reXML = SerialZe(typeof(MELREVIO.Server.NewModel.GuestControl.Base.Context), context);
                    }
                }
                else
                {
                    context.result = "1";
                    context.resMessage = "操作失败:该酒店代码不存在！";
                    reXML = SerialZe(typeof(MELREVIO.Server.NewModel.GuestControl.Base.Context), context);
                }
            }
            catch (Exception ex)
            {
                context.result = "1";
                context.resMessage = "操作失败:" + ex.Message;
                reXML = SerialZe(typeof(MELREVIO.Server.NewModel.GuestControl.Base.Context), context);
            }

            return reXML;
        }

        /// <summary>
        /// 查询指定房间房态
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string GetStateByRoom(string message)
        {
            try
            {
                DataSet dataSet = new DataSet();
                StringReader stringReader = new StringReader(message);
                XmlTextReader xmlTextReader = new XmlTextReader(stringReader);
                xmlTextReader.XmlResolver = null;
                dataSet.ReadXml(xmlTextReader);
                // Building, floor and room number are optional filters. The hotel code and key are
                // the only required fields.
                string HotelCode = dataSet.Tables["SUVERL"].Rows[0]["hotel_code"].ToString().Trim();
                string RoomNo = dataSet.Tables["SUVERL"].Rows[0]["room_no"].ToString().Trim();//房间号
                string building = dataSet.Tables["SUVERL"].Rows[0]["building"].ToString().Trim();//楼号
                string floor = dataSet.Tables["SUVERL"].Rows[0]["floor"].ToString().Trim();//楼层
                string key = dataSet.Tables["SUVERL"].Rows[0]["key"].ToString().Trim();//key
                #region 参数验证
                if (string.IsNullOrEmpty(HotelCode))
                {
                    throw new Exception("宾馆代码,不能为空！");
                }
                if (string.IsNullOrEmpty(key))
                {
                    throw new Exception("来源不能为空:必填！");
                }

                if (!IsThirdSource(key))
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }
                #endregion

                IRRoomBusiness businessroom = SpringContextHolder<IRRoomBusiness>.GetObject("RRoomBusiness");
                // This loads the hotel's reservation rows for the day, each with a room_code
                // column.
                var reserveRooms = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom_day(new TUReserveRoom { Hotelcode = HotelCode, });
                // The hash set is keyed by room_code. When two reservations share a room, only the
                // first row is kept, so each room is counted at most once.
                System.Collections.Hashtable hash = new System.Collections.Hashtable();
                foreach (var reserveRoom in reserveRooms)
                {
                    if (!hash.ContainsKey(reserveRoom["room_code"]))
                    {
                        hash.Add(reserveRoom["room_code"], reserveRoom);
                    }
                }
                //查询酒店房间列表
                var roomList = businessroom.SearchRRoom(new TRRoom { HotelCode = HotelCode, RoomNo = RoomNo, Building = building, Floor = floor });//获取房间列表
                string returnStr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                returnStr += "<Msg ID=\"OK\">成功</Msg>";
                returnStr += "<Body>";

                // One SUVERL element is written per room, in the order the search returned them.
                foreach (var room in roomList)
                {
                    // A room that has a reservation today is reported with state "YD" regardless
                    // of its stored state. The change is made on the in-memory object that is then
                    // written out.
                    if (hash.ContainsKey(room.RoomCode))
                    {
                        room.RoomStateCode = "YD";
                    }
                    // Field values are concatenated directly into the XML. Only remark goes
                    // through XmlText.
                    returnStr += "<SUVERL><hotel_code>" + room.HotelCode + "</hotel_code>";
                    returnStr += "<room_code>" + room.RoomCode + "</room_code>";
                    returnStr += "<room_no>" + room.RoomNo + "</room_no>";
                    returnStr += "<building>" + room.Building + "</building>";
                    returnStr += "<floor>" + room.Floor + "</floor>";
                    returnStr += "<room_type_code>" + room.RoomTypeCode + "</room_type_code>";
                    returnStr += "<room_state_code>" + room.RoomStateCode + "</room_state_code>";
                    returnStr += "<outside_line>" + room.OutsideLine + "</outside_line>";
                    returnStr += "<publish>" + room.Publish + "</publish>";
                    returnStr += "<toward>" + room.Toward + "</toward>";
                    // The road, window, quiet and smokeless elements are each filled from
                    // GetEnvirementByRoom(room).
                    returnStr += "<road>" + GetEnvirementByRoom(room) + "</road>";
                    returnStr += "<window>" + GetEnvirementByRoom(room) + "</window>";
                    returnStr += "<quiet>" + GetEnvirementByRoom(room) + "</quiet>";
                    returnStr += "<smokeless>" + GetEnvirementByRoom(room) + "</smokeless>";
                    returnStr += "<creater>" + room.Creater + "</creater>";
                    returnStr += "<create_time>" + room.CreateTime + "</create_time>";
                    returnStr += "<last_time>" + room.LastTime + "</last_time>";
                    returnStr += "<remark>" + XmlText(room.Remark) + "</remark>";
                    returnStr += "<lock_info>" + room.LockInfo + "</lock_info>";
                    returnStr += "<door_lock_build>" + room.DoorLockBuild + "</door_lock_build>";
                    returnStr += "<door_lock_num>" + room.DoorLockNum + "</door_lock_num>";
                    returnStr += "<door_lock_floor>" + room.DoorLockFloor + "</door_lock_floor>";
                    returnStr += "<guest_num>" + room.GuestNum + "</guest_num>";
                    returnStr += "<card_num>" + room.CardNum + "</card_num>";
                    returnStr += "<lock_parametero>" + room.LockParametero + "</lock_parametero>";
                    returnStr += "<lock_parametert>" + room.LockParametert + "</lock_parametert>";
                    returnStr += "<lock_parameters>" + room.LockParameters + "</lock_parameters>";
                    returnStr += "<lock_parameterf>" + room.LockParameterf + "</lock_parameterf>";
                    returnStr += "<lock_parameterv>" + room.LockParameterv + "</lock_parameterv>";
                    returnStr += "<interface_code>" + room.InterfaceCode + "</interface_code>";
                    // The open element takes its value from the room's ReverseOpen property.
                    returnStr += "<open>" + room.ReverseOpen + "</open>";
                    returnStr += "<lock_room>" + room.LockRoom + "</lock_room>";

                    returnStr += "</SUVERL>";
                }

                // If no rooms match, the reply is an OK Context with an empty Body.
                returnStr += "</Body></Context>";
                return returnStr;
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing SUVERL table or a failed search, ends up as
                // this ERR reply with no Body.
                string faultXmlStr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                faultXmlStr += "<Msg ID=\"ERR\">失败:" + ex.Message + "</Msg>";
                faultXmlStr += "</Context>";

                return faultXmlStr;
            }
        }
        #endregion
    }
}
