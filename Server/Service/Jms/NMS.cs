/*
 * Receives reservation, member and points messages from an ActiveMQ broker and writes them into
 * the local reservation, room, account and member records. StartListen reads connection settings,
 * the hotel list and the link record into the singleton's fields, opens a connection, and attaches
 * consumer_Listener to one queue per hotel or to a single link queue. consumer_Listener reads the
 * transCode property. It either passes the raw body to a channel handler, or parses XML that
 * carries a class attribute into a model and calls the matching action. Handlers find the local
 * hotel by the incoming hotel code, build TUReserve and TUReserveRoom records, and save them
 * through business objects taken from SpringContextHolder. They call Acknowledge themselves,
 * because every session uses individual acknowledgement.
 */
using Apache.NMS;
using Apache.NMS.ActiveMQ;
using Apache.NMS.ActiveMQ.Commands;
using Apache.NMS.Util;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Business.Room.Impl;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Business.User.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Jms.Models;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.User.Impl;
using MELREVIO.Server.WebService;
using log4net;
using MsgPush.Contract.Enums;
using Quartz;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using MELREVIO.Server.Service.MsgPush;
using System.Collections;
using MELREVIO.Server.Current;
using Module = MsgPush.Contract.Enums.Module;

namespace MELREVIO.Server.Service.Jms
{
    /// <summary>
    /// The only instance is created by the static field below and returned by GetInstance.
    /// InitConnect rewrites the fields on every StartListen attempt, and the queue setup reads
    /// them. A later StartListen call therefore replaces the factory, hotel list and link for every
    /// new consumer.
    /// </summary>
    public class NMS : BaseService
    {
        /// <summary>
        /// Built in InitConnect from the failover URI. StartListen calls CreateConnection on it, so
        /// InitConnect must run first on every attempt.
        /// </summary>
        private IConnectionFactory factory;
        private string connectUri;
        /// <summary>
        /// Broker credentials read from app settings. They are passed to CreateConnection, not to
        /// the factory.
        /// </summary>
        private string userName;
        private string userPwd;
        /// <summary>
        /// Hotel list loaded by InitConnect. StartListen opens a queue for each entry with a
        /// non-blank QlyHotelCode. The list is reloaded only when StartListen runs again, so a
        /// hotel added later gets no consumer until then.
        /// </summary>
        private List<THHotel> hotels;
        /// <summary>
        /// The single live broker connection. StartListen closes it when it is started and then
        /// replaces it, and every session and consumer is created from it.
        /// </summary>
        private IConnection connection;
        /// <summary>
        /// First link record found by InitConnect, or null when the search returns none. Its
        /// LinkCode names the only queue used in link mode.
        /// </summary>
        private THLink link;
        /// <summary>
        /// Attempt counter, read and advanced only in StartListen's catch block and shared by every
        /// call on the singleton.
        /// </summary>
        private int _count;
        private readonly ILog log = LogManager.GetLogger(typeof(NMS));
        /// <summary>
        /// Single shared instance. All queue listeners call into this object.
        /// </summary>
        private static readonly NMS Instance = new NMS();

        /// <summary>
        /// Private, so the static field is the only way an instance is made. It does no work;
        /// connection setup waits until StartListen is called.
        /// </summary>
        private NMS()
        {

        }
        /// <summary>
        /// 获取单例
        /// </summary>
        /// <returns></returns>
        public static NMS GetInstance() { return NMS.Instance; }

        /// <summary>
        /// 初始化连接参数
        /// </summary>
        private void InitConnect()
        {
            // InitConnect runs inside StartListen's try, so a failed hotel or link lookup here
            // counts as one attempt toward the retry limit.
            try
            {
                string isFailover = "";
                // isFailover is empty, so the URI is the configured broker list wrapped in the
                // failover transport.
                connectUri = "failover:(" + ConfigurationManager.AppSettings["JmsUrl"] + isFailover + ")";
                userName = ConfigurationManager.AppSettings["username"];
                userPwd = ConfigurationManager.AppSettings["userpassword"];
                factory = new ConnectionFactory(connectUri);

                // Business objects are resolved by name from the SpringContextHolder container.
                // The hotel search uses a new THHotel as its filter, and the whole result list is
                // kept for the queue loop.
                HHotelBusiness hotelBusiness = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
                hotels = hotelBusiness.SearchHHotel(new THHotel());
                HLinkBusiness linkBll = SpringContextHolder<HLinkBusiness>.GetObject("HLinkBusiness");
                // FirstOrDefault leaves link null when no link record comes back. StartListen
                // reads link.LinkCode only in link mode, where a null link throws and the attempt
                // goes to the retry path.
                link = linkBll.SearchHLink(new THLink()).FirstOrDefault();
            }
            catch (System.Exception)
            {
                // Rethrown unchanged, so the retry logic in StartListen's catch decides what
                // happens next.
                throw;
            }
        }

        /// <summary>
        /// JMS 消息中间件监听
        /// </summary>
        public void StartListen()
        {
            // Closing, reloading, connecting and queue setup all sit in one try. A failure at any
            // of these steps restarts the whole sequence through the catch below.
            try
            {
                // Closes any running connection before reconnecting, so consumers from an earlier
                // call are not left on the old connection.
                if (connection != null && connection.IsStarted)
                {
                    // Only a started connection is closed. Closing it also closes the sessions and
                    // consumers made on it, so no listener from an earlier call keeps running on
                    // the old connection.
                    connection.Close();
                }

                // Reloads settings, hotels and link before connecting, so the queue list below
                // reflects the data as it stands on this attempt.
                InitConnect();
                // Uses the credentials InitConnect just read. A rejected login or an unreachable
                // broker throws here, and the catch retries.
                connection = factory.CreateConnection(userName, userPwd);
                connection.Start();

                // When LinkHotel.xml exists and its Setings node is not "0", the service listens
                // only on the link's queue. Otherwise it opens one queue per hotel that has a
                // QlyHotelCode.
                string xmlfilePath = AppDomain.CurrentDomain.BaseDirectory + @"\DATA\LinkHotel.xml";

                // The path is built from the application base directory, so each deployment folder
                // chooses its own mode when StartListen runs.
                if (File.Exists(xmlfilePath))
                {
                    XmlFiles xmlFile = new XmlFiles(xmlfilePath);
                    // Only the exact node value "0" selects per-hotel queues. Any other value
                    // switches to the single link queue.
                    if (xmlFile.GetNodeValue("//Setings") == "0")
                    {
                        foreach (var item in hotels)
                        {
                            // Hotels with a blank QlyHotelCode are skipped, so they receive no
                            // channel messages through this service.
                            if (!string.IsNullOrWhiteSpace(item.QlyHotelCode))
                            {
                                // Each hotel queue gets its own session in IndividualAcknowledge
                                // mode. Every handler must call Acknowledge itself, and a message
                                // left unacknowledged can be redelivered by the broker.
                                ISession session = connection.CreateSession(AcknowledgementMode.IndividualAcknowledge);
                                // The queue name is the hotel's QlyHotelCode, the same code the
                                // handlers later match against a message's hotel code to find the
                                // local hotel.
                                IMessageConsumer consumer = session.CreateConsumer(new ActiveMQQueue(item.QlyHotelCode));
                                // Every consumer in both modes calls the same consumer_Listener.
                                // The handler tells channels apart by the transCode property and
                                // never by the queue that delivered the message.
                                consumer.Listener += new MessageListener(consumer_Listener);
                            }
                        }
                    }
                    else
                    {
                        // Link mode opens exactly one session and consumer, however many hotels
                        // exist, so messages for every hotel must arrive on this one queue.
                        ISession session = connection.CreateSession(AcknowledgementMode.IndividualAcknowledge);
                        // link.LinkCode is read here. When InitConnect found no link record this
                        // throws, and the attempt is retried.
                        IMessageConsumer consumer = session.CreateConsumer(new ActiveMQQueue(link.LinkCode));
                        consumer.Listener += new MessageListener(consumer_Listener);
                    }
                }
                else
                {
                    // Without LinkHotel.xml the service acts as if Setings were "0" and opens one
                    // queue per hotel.
                    foreach (var item in hotels)
                    {
                        if (!string.IsNullOrWhiteSpace(item.QlyHotelCode))
                        {
                            ISession session = connection.CreateSession(AcknowledgementMode.IndividualAcknowledge);
                            IMessageConsumer consumer = session.CreateConsumer(new ActiveMQQueue(item.QlyHotelCode));
                            consumer.Listener += new MessageListener(consumer_Listener);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // _count is never reset. Across the whole process lifetime at most six retries
                // happen, seven attempts in total, before the error is rethrown.
                if (_count <= 5)
                {
                    // The retry runs at once and recursively, with no pause. Each nested call
                    // again closes a started connection and rebuilds everything.
                    _count++;
                    // An exception from the nested call is thrown from inside this catch block.
                    // The outer frames do not catch it again, and it passes straight out to the
                    // original caller.
                    this.StartListen();
                }
                else
                {
                    // Reached once _count is past 5. The error that ended the seventh attempt is
                    // rethrown with its stack trace intact.
                    throw;
                }
            }
        }

        /// <summary>
        /// 反序列化映射对象
        /// </summary>
        /// <typeparam name="T">映射对象泛型</typeparam>
        /// <param name="json">序列化后的JSON</param>
        /// <returns></returns>
        private static T Deserialize<T>(string json)
        {
            // The created instance is used only for its runtime type.
            T obj = Activator.CreateInstance<T>();
            // T needs a public parameterless constructor, or CreateInstance throws before any JSON
            // is read. The text is encoded as UTF-8 bytes for the serializer.
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());
                // ReadObject throws when the text does not fit T's data contract. Otherwise the
                // result is cast back to T.
                return (T)serializer.ReadObject(ms);
            }
        }

        private void TestFunc()
        {
            XmlSerializer s = new XmlSerializer(typeof(BookRQ));
            XmlTextReader reader = new XmlTextReader(@"C:\Users\demo\Desktop\t.xml");
            reader.Close();
        }

        /// <summary>
        /// MQ消息监听
        /// </summary>
        /// <param name="message"></param>
        private void consumer_Listener(IMessage message)
        {
            try
            {
                // The cast assumes a stream message. Any other message type throws
                // InvalidCastException, which the catch below logs, acknowledges and rethrows.
                IStreamMessage textMessage = (IStreamMessage)message;
                // Only the first item in the stream is read, so the whole body, JSON or XML, must
                // sit in that single string entry.
                string strMsg = textMessage.ReadString();

                XmlDocument xmlDoc = new XmlDocument();
                // A null resolver stops the parser from fetching external DTDs or entities
                // referenced by the incoming XML.
                xmlDoc.XmlResolver = null;
                // transCode selects the handler. Known channel codes are routed to their parsers.
                // Any other code is treated as XML carrying an object element with a class
                // attribute.
                string transCode = (string)message.Properties["transCode"];
                // The transCode and the raw body are logged before any parsing, so a message that
                // later fails to parse still leaves its full text in the log.
                log.Info("-------------------JMS--------------Message----------Start------------");
                log.Info(transCode + ":" + strMsg);
                log.Info("-------------------JMS--------------Message----------End------------");
                // Each branch passes the message object along, and the chosen handler decides
                // whether and when to acknowledge it. This method acknowledges only in the
                // no-class case and in its catch.
                if (transCode == "600001" || transCode == "600002") //阿里线上下行
                {
                    // AliAction reads its bodies as XML with XmlSerializer, one model type per
                    // code. QUNARAction below reads JSON through JavaScriptSerializer.
                    AliAction(strMsg, transCode, message);
                }
                else if (transCode == "700001" || transCode == "700002" || transCode == "700003") //去哪儿线上下行
                {
                    QUNARAction(strMsg, transCode, message);
                }
                else if (transCode == "T400001" || transCode == "T400002" || transCode == "T400003") //众荟线上下行
                {
                    // ZhongHuiAction catches and logs its own errors, so a failure in this branch
                    // does not reach the catch below and does not acknowledge the message.
                    ZhongHuiAction(strMsg, transCode, message);
                }
                else if (transCode == "T400004") //修改支付方式
                {
                    // The payment-change handler has no catch of its own. Its exceptions propagate
                    // here, where the message is acknowledged and the exception rethrown.
                    ZhongHuiZhifuAcction(strMsg, transCode, message);
                }
                else if (transCode == "800001") //积分兑房
                {
                    // The points handler parses XML into PointExchRoom. It acknowledges in its own
                    // catch before rethrowing, and the catch here then acknowledges a second time.
                    PointExchRoomAction(strMsg, transCode, message);
                }
                else
                {
                    // LoadXml throws for text that is not well-formed XML. The catch then
                    // acknowledges, so such a message is dropped rather than redelivered.
                    xmlDoc.LoadXml(strMsg);
                    // SelectSingleNode returns the first match in document order, so an outer
                    // object element is chosen before any object nested inside it.
                    XmlNode xmlNode = xmlDoc.SelectSingleNode("//object[@class]");
                    // Messages with no class element are acknowledged and dropped, so they are not
                    // redelivered.
                    if (xmlNode == null)
                    {
                        message.Acknowledge();
                        return;
                    }
                    // The class attribute's text is matched exactly, including case, against the
                    // package-qualified names in the switch.
                    string xmlStr = xmlNode.Attributes.GetNamedItem("class").InnerText;
                    _OrderGuest orderGuest;
                    OrderRoom orderRoom;
                    MemberModel member;
                    // Each model accepts two fully qualified class names, and both route to the
                    // same parser and action.
                    switch (xmlStr)
                    {
                        #region 预订单下级
                        case "com.melrevio.sysmanage.model.OrderInfo": //复合订单下级
                        case "com.melrevio.cloud.platform.service.micorbook.model.OrderInfo": //复合订单下级
                            orderGuest = new _OrderGuest();
                            List<OrderRoom> orderRoomList = new List<OrderRoom>();
                            // ParseOrderInfo_New fills orderGuest and orderRoomList in place.
                            // NewReserve_New then saves them and handles acknowledgement,
                            // including on its own exceptions.
                            ParseOrderInfo_New(xmlDoc, orderGuest, orderRoomList);
                            NewReserve_New(orderGuest, orderRoomList, message);
                            break;
                        #endregion
                        #region 预订主单状态更新
                        case "com.melrevio.sysmanage.model.OrderGuest":
                        case "com.melrevio.cloud.platform.service.micorbook.model.OrderGuest":
                            orderGuest = new _OrderGuest();
                            // AssemblyObj copies every void element of the document onto the guest
                            // model by property name. ReserveAction then updates the stored order
                            // according to transCode.
                            AssemblyObj(xmlDoc, orderGuest);
                            ReserveAction(orderGuest, message);
                            break;
                        #endregion
                        #region 预订子单状态更新
                        case "com.melrevio.sysmanage.model.OrderRoom":
                        case "com.melrevio.cloud.platform.service.micorbook.model.OrderRoom":
                            orderRoom = new OrderRoom();
                            // The same whole-document mapping fills a single room.
                            // ReserveRoomAction then either inserts it or replaces an existing
                            // row, depending on transCode.
                            AssemblyObj(xmlDoc, orderRoom);
                            ReserveRoomAction(orderRoom, message);
                            break;
                        #endregion
                        #region 会员档案
                        case "com.melrevio.sysmanage.model.Member":
                        case "com.melrevio.cloud.platform.service.micorbook.model.Member":
                        case "com.melrevio.omweb.model.MemberMelrevio":
                        case "com.melrevio.cloud.platform.service.micorbook.model.MemberMelrevio":
                            member = new MemberModel();
                            // Member messages use the same mapping. MemberAction then updates or
                            // creates the member and guest according to transCode.
                            AssemblyObj(xmlDoc, member);
                            MemberAction(member, message);
                            break;
                        #endregion
                        // Unknown class names are neither handled nor acknowledged.
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Acknowledging before the rethrow keeps a message that fails on every delivery
                // from being redelivered without end. The exception still reaches whatever invoked
                // the listener.
                log.Error("JMS consumer_Listener Exception", ex);
                message.Acknowledge();
                throw;
            }
        }


        /// <summary>
        /// 插入预约订的押金
        /// </summary>
        /// <param name="orderrerseve"></param>
        private void Saveaccount(_OrderGuest orderrerseve)
        {
            // Exceptions from any step are logged and swallowed, so callers carry on and may still
            // acknowledge the message after a failed deposit booking.
            try
            {
                // A null or empty prepayment books nothing. Any other text must parse as a decimal
                // further down.
                if (!string.IsNullOrEmpty(orderrerseve.prepayment))
                {
                    ISerialNoBusiness serialNoBll = SpringContextHolder<ISerialNoBusiness>.GetObject("SerialNoBusiness");//系统流水号service
                    // A DJ serial is drawn only when a deposit will be attempted. It is used up
                    // even if the later save fails.
                    string Djsendnmber = serialNoBll.GetSerialNo("DJ");//获取订单号
                    HHotelBusiness hhotel = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
                    IHAccountsBusiness haccount = SpringContextHolder<IHAccountsBusiness>.GetObject("HAccountsBusiness");
                    IHShiftBusiness shiftBll = SpringContextHolder<IHShiftBusiness>.GetObject("HShiftBusiness");

                    // First() throws when no hotel matches the code. That exception lands in the
                    // catch below.
                    string hotelcode = hhotel.SearchHHotel(new THHotel { QlyHotelCode = orderrerseve.hotelCode }).First().HotelCode;

                    // The hotel's open shift supplies ClassNo. With no shift whose Whether is 0,
                    // shift is null and reading shift.No throws into the catch, so no deposit line
                    // is written.
                    THShift shift = shiftBll.SearchHShift(new THShift { Whether = 0, Hotelcode = hotelcode }, null).FirstOrDefault();

                    // The line is tied to the order through No. ConsumeTime goes through a string
                    // round trip, which drops fractions of a second from the current time.
                    // decimal.Parse throws for a prepayment that is not a number.
                    haccount.SaveHAccounts(new THAccounts
                    {
                        HotelCode = hotelcode,
                        No = orderrerseve.orderNumber,
                        ConsumeTime = DateTime.Parse(DateTime.Now.ToString()),
                        BusinessType = "YW-JS-DJ-YHK",
                        BusinessDetail = "银行卡订金",
                        Money = decimal.Parse(orderrerseve.prepayment),
                        SerialNo = Djsendnmber,
                        Num = 1,
                        ClassNo = shift.No,
                        PaymentMethod = "ZFFS-YHK"
                    });
                }
            }
            catch (Exception ex)
            {
                // Only the message and the exception are logged. The method returns nothing that
                // would tell the caller the deposit was skipped.
                log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// 去哪儿直连订单下行
        /// </summary>
        /// <param name="stringMessage"></param>
        private void QUNARAction(string strMsg, string actionType, IMessage message)
        {
            // Every business object is fetched from the container per message; none is cached on
            // the singleton.
            HHotelBusiness hhotelBll = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
            UReserveBusiness reserveBll = SpringContextHolder<UReserveBusiness>.GetObject("UReserveBusiness");
            UReserveRoomBusiness reserveRoomBll = SpringContextHolder<UReserveRoomBusiness>.GetObject("UReserveRoomBusiness");
            RRoomBusiness roomBiz = SpringContextHolder<RRoomBusiness>.GetObject("RRoomBusiness");
            HAccountsBusiness hAccountsBusiness = SpringContextHolder<HAccountsBusiness>.GetObject("HAccountsBusiness");

            TUReserve reserve = new TUReserve();
            TUReserveRoom reserveRoom = new TUReserveRoom();

            IHShiftBusiness shiftBll = SpringContextHolder<IHShiftBusiness>.GetObject("HShiftBusiness");
            ISerialNoBusiness serialNoBll = SpringContextHolder<ISerialNoBusiness>.GetObject("SerialNoBusiness");

            JavaScriptSerializer serialize = new JavaScriptSerializer();
            // DeserializeObject returns a dictionary only for a top-level JSON object. A body
            // whose top level is an array or a single value fails this cast, and the exception
            // reaches the listener's catch.
            Dictionary<string, object> dic = (Dictionary<string, object>)serialize.DeserializeObject(strMsg);

            // An empty JSON object is acknowledged at the bottom without any change.
            if (dic.Count > 0)
            {
                // Codes 700001 and 700003 share the create-or-replace path, and 700002 changes the
                // state of a stored order. The switch has no default, so any other code does
                // nothing and leaves the message unacknowledged.
                switch (actionType)
                {
                    case "700001":
                    case "700003":
                        // haveUpdate is true for an order not yet stored. The builder clears it
                        // for status codes 3, 4, 8 and 9, and it is also cleared when a stored
                        // copy is found. Only new orders produce a staff notification.
                        bool haveUpdate = true;
                        string hotelNo = string.Empty;
                        // hotelNo is the only key read with a presence check. Every key read by
                        // the builder must be present.
                        if (dic.ContainsKey("hotelNo"))
                        {
                            hotelNo = dic["hotelNo"].ToString();
                        }
                        // The message's hotelNo is matched against QlyHotelCode. The matched
                        // record's HotelCode is what every saved row uses.
                        THHotel qunarHotel = hhotelBll.SearchHHotel(new THHotel { QlyHotelCode = hotelNo }).FirstOrDefault();
                        if (qunarHotel != null)
                        {
                            // The builder must run before the duplicate search below, because it
                            // supplies the OrderNo and ThirdOrderNo used as search keys.
                            CtorReserve_ReserveRoomModel_Qunar(dic, qunarHotel, reserve, reserveRoom, actionType,ref haveUpdate);
                            // A stored order with the same numbers is deleted together with its
                            // rooms, then rebuilt from this message. A repeat delivery therefore
                            // replaces the order instead of duplicating it.
                            List<TUReserve> yic = reserveBll.SearchUReserve(new TUReserve { Hotelcode = qunarHotel.HotelCode, OrderNo = reserve.OrderNo, ThirdOrderNo = reserve.ThirdOrderNo });
                            if (yic.Count > 0)
                            {
                                haveUpdate = false;
                                // Only the first matching stored order is deleted. Its room rows
                                // are removed by main order number within the same hotel.
                                reserveBll.DeleteUReserve(yic[0]);
                                reserveRoomBll.DeleteUReserveRoom(new TUReserveRoom { Hotelcode = reserve.Hotelcode, MainOrderNo = reserve.OrderNo });
                            }
                            // If this save fails after a stored copy was deleted, the order stays
                            // absent until the message is delivered again, because the failure
                            // branch returns without acknowledging.
                            bool isSucceed = reserveBll.SaveUReserve(reserve);
                            if (isSucceed)
                            {
                                bool isSaveSuc = false;
                                // Room states 0 and 5 drop any existing pre-authorised deposit
                                // line before it is possibly re-added below, so a replayed order
                                // keeps a single deposit line.
                                if (reserveRoom.State == "0" || reserveRoom.State == "5")
                                {
                                    hAccountsBusiness.DeleteHAccounts(new THAccounts() { HotelCode = qunarHotel.HotelCode, No = reserve.OrderNo, BusinessType = "YW-JS-DJ-YSQ" });
                                }

                                // Amount still holds roomNum from the builder. A null or zero
                                // count skips the loop and leaves isSaveSuc false, so no deposit,
                                // notice or acknowledgement follows.
                                int? roomAmount = reserveRoom.Amount;
                                // One room record is saved per booked room, each with Amount 1.
                                // The first keeps the number generated by the builder and the rest
                                // get fresh YDPF serials. The same object is reused, so each save
                                // writes its current field values.
                                for (int i=1;i<=roomAmount;i++)
                                {
                                    reserveRoom.OrderNo = i==1?reserveRoom.OrderNo: serialNoBll.GetSerialNo("YDPF");
                                    // For roomNum 3, three rows are saved. The first uses the
                                    // builder's number, the other two get new YDPF serials, and
                                    // each row has Amount 1.
                                    reserveRoom.Amount = 1;
                                    isSaveSuc = reserveRoomBll.SaveUReserveRoom(reserveRoom);
                                }

                                // Only the outcome of the last room save decides whether the
                                // deposit, notification and acknowledgement follow.
                                if (isSaveSuc)
                                {
                                    #region 保存预订押金
                                    // A pre-authorised deposit line is written only for confirmed
                                    // ("0") prepaid ("1") orders. Any other combination only
                                    // notifies staff that the order still needs confirming.
                                    if (reserve.State == "0" && reserve.OrderType == "1")
                                    {
                                        // The deposit amount is CreditLimit, the prepaid amount
                                        // the builder rounded to two places. ConsumeTime is the
                                        // channel's order date, not the time of saving.
                                        THAccounts account = new THAccounts();
                                        account.HotelCode = qunarHotel.HotelCode;
                                        account.No = reserve.OrderNo;
                                        account.ConsumeTime = reserve.CreateTime;
                                        account.BusinessType = "YW-JS-DJ-YSQ";
                                        account.BusinessDetail = "去哪儿直连预订金";
                                        account.Money = reserve.CreditLimit;
                                        account.Num = 1;
                                        // FirstOrDefault is followed directly by .No. A hotel with
                                        // no shift whose Whether is 0 therefore throws here, after
                                        // the order and rooms are already saved, and the
                                        // listener's catch acknowledges the message.
                                        string classNo = shiftBll.SearchHShift(new THShift { Whether = 0, Hotelcode = qunarHotel.HotelCode }, null).FirstOrDefault().No;
                                        account.ClassNo = classNo;
                                        account.Creater = "System";
                                        account.CreateTime = DateTime.Now;
                                        account.PaymentMethod = "ZFFS-YSQ";
                                        hAccountsBusiness.SaveHAccounts(account);


                                        // A replayed order still gets its deposit line but no
                                        // repeat notice.
                                        if (haveUpdate)
                                        {
                                            ChannelManager.Instance.PushNotificationMsg("去哪儿新预订，预订单号：" + reserve.ThirdOrderNo + ",预定人:" + reserve.Name,
                                            MsgType.MARQUEE, new List<Module>()
                                                {Module.NOTICE}, "System", reserve.Hotelcode, "无动作"); 
                                        }
                                    }
                                    else
                                    {
                                        if(haveUpdate)
                                        {
                                            ChannelManager.Instance.PushNotificationMsg("去哪儿未确认新预订，请及时确认，预订单号：" + reserve.ThirdOrderNo + ",预定人:" + reserve.Name,
                                            MsgType.MARQUEE, new List<Module>()
                                                { Module.NOTICE }, "System", reserve.Hotelcode, "无动作"); 
                                        }
                                    }
                                    #endregion

                                    // Reached only when the last room save succeeded. An exception
                                    // in the deposit or notice step skips this line, and the
                                    // listener's catch acknowledges instead.
                                    message.Acknowledge();

                                }
                            }
                            else
                            {
                                #region 写错误日志
                                log.Error("---保存去哪儿预订订单失败,订单号:---" + reserve.OrderNo);
                                #endregion
                                // Returns without acknowledging, so the broker may deliver the
                                // same order again.
                                return;
                            }
                        }
                        else
                        {
                            // A hotel code with no local match is acknowledged and dropped.
                            message.Acknowledge();
                            return;
                        }
                        break;
                    case "700002": //取消订单
                        #region 取消订单
                        // Missing statusCode or orderNo keys throw KeyNotFoundException here.
                        string staCode = dic["statusCode"].ToString();
                        string orderNo = dic["orderNo"].ToString();
                        string state = string.Empty;
                        // The order is looked up by order number alone, across all hotels.
                        List<TUReserve> orderlist = reserveBll.SearchUReserve(new TUReserve { OrderNo = orderNo });
                        if (orderlist.Count > 0)
                        {
                            // If more than one hotel stores the same order number, only the first
                            // match is changed.
                            TUReserve dbreserve = orderlist.First();
                            // Order-level state for a cancellation or status change. Codes 8 and 9
                            // fall into the default case and reset the order to "0". Only codes 1,
                            // 2, 6 and 7 remove the pre-authorised deposit.
                            switch (staCode)
                            {
                                case "1": //"1", "无房，客人会错开时间重新来入住"
                                case "6": //"6", "无房，暂时不提供"
                                    state = "4";
                                    hAccountsBusiness.DeleteHAccounts(new THAccounts { No = dbreserve.OrderNo, BusinessType = "YW-JS-DJ-YSQ" });
                                    break;
                                case "2": //"2", "变更酒店房型"
                                case "7": //"7", "变更任务完成"
                                    state = "0";
                                    hAccountsBusiness.DeleteHAccounts(new THAccounts { No = dbreserve.OrderNo, BusinessType = "YW-JS-DJ-YSQ" });
                                    break;
                                case "4": //"4", "客户不到"
                                    state = "5";
                                    break;
                                case "3": //"3", "已联系客户并取消订单"
                                    state = "1";
                                    break;
                                default:
                                    state = "0";
                                    break;
                            }
                            // The new state is set on the stored record, and all its other fields
                            // stay as loaded.
                            dbreserve.State = state;
                            // Room states are updated only after the order update succeeds. A
                            // failed order update leaves the message unacknowledged.
                            bool isSucceed = reserveBll.UpdateUReserve(dbreserve);
                            if (isSucceed)
                            {
                                bool isSaveSuc = true;
                                // QueryUReserveRoomJob returns typed rows for this hotel and main
                                // order, so each row can be changed and written straight back.
                                List<TUReserveRoom> reserveRoomList = reserveRoomBll.QueryUReserveRoomJob(new TUReserveRoom
                                {
                                    Hotelcode = dbreserve.Hotelcode,
                                    MainOrderNo = dbreserve.OrderNo
                                });
                                foreach (var item in reserveRoomList)
                                {
                                    // Room states use a separate mapping from the order. For
                                    // example, code 1 makes the order "4" but each room "5", and
                                    // codes 8 and 9 have room-only states.
                                    switch (staCode)
                                    {
                                        case "1": //"1", "无房，客人会错开时间重新来入住"
                                        case "6": //"6", "无房，暂时不提供"
                                            item.State = "5";
                                            break;
                                        case "2": //"2", "变更酒店房型"
                                        case "7": //"7", "变更任务完成"
                                            item.State = "0";
                                            break;
                                        case "4": //"4", "客户不到"
                                            item.State = "6";
                                            break;
                                        case "3": //"3", "已联系客户并取消订单"
                                            item.State = "1";
                                            break;
                                        case "9": //"9", "拒绝入住"
                                            item.State = "3";
                                            break;
                                        case "8": //"8", "拒绝变更酒店房型"
                                            item.State = "2";
                                            break;
                                        default:
                                            item.State = "0";
                                            break;
                                    }
                                    // Stops at the first room that fails to update. The message is
                                    // then left unacknowledged, but the deposit step below still
                                    // runs.
                                    if (!reserveRoomBll.UpdateUReserveRoom(item))
                                    {
                                        isSaveSuc = false;
                                        break;
                                    }
                                }

                                // This check runs whether or not the room loop finished, using the
                                // state just written. A deposit line is added only when the
                                // resulting order state is "0" on a prepaid ("1") order.
                                if (dbreserve.State == "0" && dbreserve.OrderType == "1")
                                {
                                    THAccounts account = new THAccounts();
                                    account.HotelCode = dbreserve.Hotelcode;
                                    account.No = dbreserve.OrderNo;
                                    account.ConsumeTime = dbreserve.CreateTime;
                                    account.BusinessType = "YW-JS-DJ-YSQ";
                                    account.BusinessDetail = "去哪儿直连预订金";
                                    account.Money = dbreserve.CreditLimit;
                                    account.Num = 1;
                                    // As on the create path, a hotel with no open shift throws
                                    // here, after the state updates are already saved.
                                    string classNo = shiftBll.SearchHShift(new THShift { Whether = 0, Hotelcode = dbreserve.Hotelcode }, null).FirstOrDefault().No;
                                    account.ClassNo = classNo;
                                    account.Creater = "System";
                                    account.CreateTime = DateTime.Now;
                                    account.PaymentMethod = "ZFFS-YSQ";
                                    hAccountsBusiness.SaveHAccounts(account);
                                }

                                // Acknowledged only when every room update succeeded.
                                if (isSaveSuc)
                                {
                                    message.Acknowledge();
                                }
                            }
                        }
                        else
                        {
                            // An order number that is not stored is acknowledged and dropped.
                            message.Acknowledge();
                            return;
                        }
                        #endregion
                        break;
                }
            }
            else
            {
                message.Acknowledge();
            }
        }

        /// <summary>
        /// Fills the order and its first room from a Qunar JSON dictionary. isNew is reset to true
        /// on entry and cleared for status codes 3, 4, 8 and 9. Any required key that is missing
        /// throws.
        /// </summary>
        private void CtorReserve_ReserveRoomModel_Qunar(Dictionary<string, object> dic, THHotel hotel, TUReserve reserve, TUReserveRoom reserveRoom, string actionType,ref bool isNew)
        {
            isNew = true;
            ISerialNoBusiness serialNoBll = SpringContextHolder<ISerialNoBusiness>.GetObject("SerialNoBusiness");

            // Each dic[...] read throws KeyNotFoundException when the key is absent, and ToString
            // on a JSON null throws NullReferenceException. Either one aborts the whole message.
            reserve.OrderNo = dic["orderNo"].ToString();
            reserve.ThirdOrderNo = dic["channelOrderNo"].ToString();
            // Convert.ToDateTime parses date text under the current culture settings.
            reserve.InTime = Convert.ToDateTime(dic["checkInTime"]);
            reserve.OutTime = Convert.ToDateTime(dic["checkOutTime"]);
            // A check-in and check-out on the same calendar date still counts as one night.
            // Otherwise the count is the difference between the two dates; times of day are
            // ignored.
            reserve.Daynum = (reserve.OutTime.Value.Date - reserve.InTime.Value.Date).Days == 0 ? 1 : (reserve.OutTime.Value.Date - reserve.InTime.Value.Date).Days;
            // The hold time runs to 23:59:59 on the check-in date.
            reserve.KeepTime = reserve.InTime.Value.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
            // CreateTime is the channel's order date. It is later copied to the room and, for
            // prepaid orders, to the deposit line.
            reserve.CreateTime = Convert.ToDateTime(dic["orderDate"]);
            reserve.Name = dic["contactorName"].ToString();
            reserve.Mobile = dic["contactTelNo"].ToString();
            reserve.Channel = dic["channelCode"].ToString();
            // payType "0" maps to order type "1"; every other value maps to "5".
            reserve.OrderType = dic["payType"].ToString() == "0" ? "1" : "5";
            // OrderSource and OrderType must be set before GetMedi, which takes both as lookup
            // keys.
            reserve.OrderSource = "4";

            //处理中介和散客
            TUMemberType mt = new TUMemberType();
            // An intermediary record found for this source, type and hotel makes the order an
            // intermediary booking with that record's rates. Otherwise the hotel's default member
            // type supplies the rate.
            TUMedi medi = OTA.Instance.GetMedi(reserve.OrderSource, reserve.OrderType, hotel.HotelCode);

            // For an intermediary booking, the market type, code and rate come from the
            // intermediary record, and the room's rate further down comes from it too.
            if (medi != null)
            {
                reserve.MarketType = "中介";
                reserve.MediCode = medi.MediCode;
                reserve.StandardType = medi.StandardType;
                reserve.Standard = medi.Standard;
            }
            else
            {
                reserve.MarketType = "散客";
                reserve.StandardType = "1";

                UMemberTypeBusiness mtBll = SpringContextHolder<UMemberTypeBusiness>.GetObject("UMemberTypeBusiness");
                // The default member type is searched within this hotel. When none exists, mt is
                // null and reading CheckinStandard throws.
                mt = mtBll.SearchUMemberType(new TUMemberType { SystemDefault = "0", HotelCode = hotel.HotelCode }, null).FirstOrDefault();
                reserve.Standard = mt.CheckinStandard;
            }
            reserve.Hotelcode = hotel.HotelCode;

            // statusCode is read once and drives two switches, one for the order and one for the
            // room. For example, code "4" makes the order "5" and the room "6", and sets isNew to
            // false.
            string statusCode = dic["statusCode"].ToString();
            switch (statusCode)
            {
                case "1":
                case "6":
                    reserve.State = "4";
                    break;
                case "2":
                case "7":
                    reserve.State = "0";
                    break;
                case "4":
                    reserve.State = "5";
                    isNew = false;
                    break;
                case "3":
                    reserve.State = "1";
                    isNew = false;
                    break;
                default:
                    reserve.State = "0";
                    break;
            }
            // Rounds to two decimals by formatting and parsing back, so 12.346 becomes 12.35.
            reserve.RoomCreditLimit = Convert.ToDecimal(Convert.ToDecimal(dic["orderPrice"]).ToString("f2"));
            // guaranteeType is stored as the channel sent it, with no mapping.
            reserve.GuaranteeTpye = dic["guaranteeType"].ToString();
            reserve.GuaranteeAmount = Convert.ToDecimal(Convert.ToDecimal(dic["guaranteeAmount"]).ToString("f2"));
            reserve.Isgroup = 0;
            // prepaidAmount becomes CreditLimit, the amount the caller books as the deposit for
            // confirmed prepaid orders.
            reserve.CreditLimit = Convert.ToDecimal(Convert.ToDecimal(dic["prepaidAmount"]).ToString("f2"));
            
            // The room's own number is a fresh YDPF serial drawn on every build, so a replayed
            // order's first room gets a new number.
            reserveRoom.OrderNo = serialNoBll.GetSerialNo("YDPF");
            reserveRoom.MainOrderNo = reserve.OrderNo;
            reserveRoom.Hotelcode = hotel.HotelCode;
            JavaScriptSerializer serialize = new JavaScriptSerializer();
            // priceDetail is itself a JSON array held as a string. Each element needs "date",
            // "price" and "breakfast" keys for the remark loop.
            List<Dictionary<string, object>> RoomList = serialize.Deserialize<List<Dictionary<string, object>>>(dic["priceDetail"].ToString());
            // An empty price list leaves Price, Remark and BreakFast unset.
            if (RoomList.Count > 0)
            {
                if (RoomList[0].ContainsKey("price"))
                {
                    // Only the first night's price becomes the room price. The other nights appear
                    // only in the remark.
                    reserveRoom.Price = Convert.ToDecimal(RoomList[0]["price"]);
                }
                string remark = "去哪儿直连订单,";
                int Breakfast = 0;
                foreach (Dictionary<string, object> dicRoom in RoomList)
                {
                    // Each night adds its date and price, so a two-night stay gives the fixed
                    // prefix followed by two date-and-price entries, each ending in a semicolon.
                    remark += dicRoom["date"].ToString() + "日房价：" + dicRoom["price"].ToString() + ";";
                    int sum = 0;
                    // Breakfast counts are summed over all nights. Non-numeric values count as
                    // zero.
                    if (int.TryParse(dicRoom["breakfast"].ToString(), out sum))
                    {
                        // For two nights with breakfast 2 each, BreakFast becomes 4, a total for
                        // the stay rather than a count per night.
                        Breakfast = Breakfast + sum;
                    }
                }
                reserveRoom.Remark = remark;
                reserveRoom.BreakFast = Breakfast;
            }
            
            // Amount holds the booked room count. QUNARAction later splits it into single-room
            // rows.
            reserveRoom.Amount =  Convert.ToInt32(dic["roomNum"]);
            reserveRoom.RoomtypeCode = dic["roomTypeCode"].ToString();

            // The room's rate comes from the same source as the order's Standard, so the two
            // match.
            if (medi != null)
            {
                reserveRoom.UnitAccNo = medi.Standard;
            }
            else
            {
                reserveRoom.UnitAccNo = mt.CheckinStandard;
            }

            // The room shares the order's creation time.
            reserveRoom.CreateTime = reserve.CreateTime;
            // Codes 8 and 9 have their own cases in this room switch, while the order switch above
            // sends them to its default "0".
            switch (statusCode) 
            {
                case "1":
                case "6": //"6":无房，暂时不提供
                    reserveRoom.State = "5";//客户会错开时间重新来入住
                    break;
                case "2":
                case "7"://任务完成
                    reserveRoom.State = "0";//预约单
                    break;
                case "3":
                    reserveRoom.State = "1";//已联系客户并取消订单
                    break;
                case "4":
                    reserveRoom.State = "6";//客户不到
                    break;
                case "8":
                    reserveRoom.State = "2";//"8",//"拒绝变更酒店房型"
                    isNew = false;
                    break;
                case "9":
                    reserveRoom.State = "3";//拒绝入住
                    isNew = false;
                    break;
                default:
                    reserveRoom.State = "0";//预约单
                    break;
            }
            reserveRoom.IsHandPrice = 1;
        }

        /// <summary>
        /// 阿里信用住订单下行
        /// </summary>
        /// <param name="stringMessage"></param>
        private void AliAction(string strMsg, string actionType, IMessage message)
        {
            HHotelBusiness hhotelBll = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
            UReserveBusiness reserveBll = SpringContextHolder<UReserveBusiness>.GetObject("UReserveBusiness");
            UReserveRoomBusiness reserveRoomBll = SpringContextHolder<UReserveRoomBusiness>.GetObject("UReserveRoomBusiness");
            RRoomBusiness roomBiz = SpringContextHolder<RRoomBusiness>.GetObject("RRoomBusiness");

            TUReserve reserve = new TUReserve();
            TUReserveRoom reserveRoom = new TUReserveRoom();
            XmlSerializer xz;
            StringReader stread;
            switch (actionType)
            {
                case "600001":
                    // 600001 is a new order, and it is acknowledged after the remote approval
                    // call returns "SUCCEES" and the room save succeeded, or when that call
                    // answers otherwise or throws. 600002 is a cancellation.
                    xz = new XmlSerializer(typeof(BookRQ));
                    stread = new StringReader(strMsg);
                    // Deserialize throws when the XML does not match BookRQ, and the listener's
                    // catch then acknowledges the message.
                    BookRQ retObj = (BookRQ)xz.Deserialize(stread);
                    stread.Close();
                    // HotelId from the body is matched against QlyHotelCode.
                    THHotel hotel = hhotelBll.SearchHHotel(new THHotel { QlyHotelCode = retObj.HotelId }).FirstOrDefault();
                    if (hotel != null)
                    {
                        CtorReserve_ReserveRoomModel(retObj, hotel, reserve, reserveRoom, actionType);
                        // No search for a stored copy comes before this save, unlike the
                        // QUNARAction path. A redelivered new-order message therefore calls
                        // SaveUReserve again for the same order number.
                        bool isSucceed = reserveBll.SaveUReserve(reserve);
                        if (isSucceed)
                        {
                            // This result is read only in the approval branch below. In the error
                            // and exception branches the message is acknowledged whatever the room
                            // save returned.
                            bool isSaveSuc = reserveRoomBll.SaveUReserveRoom(reserveRoom);
                            try
                            {
                                // A new service client is created for each message.
                                MelrevioServiceClient client = new MelrevioServiceClient();
                                // This call runs after both rows are saved. If it fails, the
                                // stored order remains and the message is acknowledged, so no
                                // redelivery saves the same order again.
                                string result = client.orderalreadyPass(reserve.OrderNo, "1");
                                // Only the exact text "SUCCEES" counts as approval. Any other
                                // reply is logged with the returned value.
                                if(result == "SUCCEES")
                                { 
                                     // When the room save failed, neither the notice nor the
                                     // acknowledgement happens, so the broker may redeliver the
                                     // message.
                                     if (isSaveSuc)
                                        {
                                            ChannelManager.Instance.PushNotificationMsg("阿里新预订，预订单号：" + reserve.OrderNo + ",预定人:" + reserve.Name + ",预抵时间:"+ reserve.InTime.ToString(),
                                            MsgType.MARQUEE, new List<Module>()
                                                {Module.NOTICE}, "System", reserve.Hotelcode, "无动作");
                                            message.Acknowledge();
                                        }

                                }
                                else
                                {
                                    log.Error("去阿审核接口失败错误代码为:"+result);
                                    message.Acknowledge();
                                }
                            }
                            catch(Exception ex)
                            {
                                log.Error("去阿审核接口异常失败:"+ex.Message,ex);
                                message.Acknowledge();
                            }
                            
                        }
                        else
                        {
                            #region 写错误日志
                            log.Error("---保存阿里信用住预订订单失败,订单号:---" + reserve.OrderNo);
                            #endregion
                            // Returns without acknowledging when the order save fails, leaving the
                            // message for redelivery.
                            return;
                        }
                    }
                    else
                    {
                        // An unknown hotel is acknowledged and dropped.
                        message.Acknowledge();
                        return;
                    }
                    break;
                case "600002":
                    xz = new XmlSerializer(typeof(CancelRQ));
                    stread = new StringReader(strMsg);
                    // The cancel body is read as CancelRQ, and only its OrderId is used.
                    CancelRQ cancelobj = (CancelRQ)xz.Deserialize(stread);
                    stread.Close();
                    reserve.OrderNo = cancelobj.OrderId;
                    // State "1" is the cancelled value that CancelReserveRoomWithReserve checks
                    // before it touches any room.
                    reserve.State = "1";
                    // The update is issued from a record holding only an order number and a state.
                    // The hotel code is then read back so the cancellation notice reaches the
                    // right hotel.
                    bool isSucceeded = reserveBll.UpdateUReserve(reserve);
                    // If the update fails, nothing else happens and the message stays
                    // unacknowledged.
                    if (isSucceeded)
                    {
                        // OrderSource "6" makes the cancellation notice name Ali as the channel.
                        reserve.OrderSource = "6";
                        // First() throws when no order with this number is found, and the
                        // exception then reaches the listener's catch.
                        reserve.Hotelcode = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { OrderNo = reserve.OrderNo }).First().Hotelcode;
                        // Marks every room of the order cancelled, sends the notice and
                        // acknowledges. A failed room update leaves the message unacknowledged.
                        CancelReserveRoomWithReserve(message, reserveRoomBll, reserve);
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills the order and its single room from a BookRQ. Channel amounts are divided by 100
        /// before storing, so a TotalPrice of 25800 is stored as 258. Every hotel-specific value
        /// comes from the local hotel passed in.
        /// </summary>
        private static void CtorReserve_ReserveRoomModel(BookRQ bookRQ, THHotel hotel, TUReserve reserve, TUReserveRoom reserveRoom, string actionType)
        {
            //添加预订金金额
            reserve.CreditLimit = bookRQ.CreditLine / 100;
            // TotalPrice becomes the room credit limit, while CreditLine above becomes
            // CreditLimit, the deposit amount.
            reserve.RoomCreditLimit = bookRQ.TotalPrice / 100;

            //阿里最晚到店时间
            reserve.LastArrivalDatetime = ConvertUTCDateStr2DateTime(bookRQ.LatestArriveTime);


            //1.买家为淘宝体系客户担保方式：PREPAY_ROOM_CHARGE：订单预付全部房费。 CREDIT_LINE:信用住宿担保。 COMPLIMENTARY:免费入住。 COMPLIMENTARY_ROOM_CHARGE:订单担保免除全部房费。 UNGUARANTEED:未担保订单。
            //2.买家为支付宝体系客户担保方式：ALIPAY_GUARANTEE : 支付宝担保交易，币种限制为CNY人民币。 CREDIT_LINE:信用住宿担保。 COMPLIMENTARY:免费入住。 COMPLIMENTARY_ROOM_CHARGE:订单担保免除全部房费。 REFUNDABLE_DEPSIT:非淘宝体系客户需采用担保类型。 UNGUARANTEED:未担保订单。
            //extensions做blob存储 Key值为taobaoGuaranteeType
            string extensions = bookRQ.Extensions;
            // Extensions is optional. When it is blank, GuaranteeTpye and GuaranteeAmount stay
            // unset.
            if (!string.IsNullOrWhiteSpace(extensions))
            {
                System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                // The cast needs a JSON object at the top level; an array or a single value
                // throws.
                var dic2 = (Dictionary<string, object>)serializer.DeserializeObject(extensions);
                string taobaoGuaranteeType = null, taobaoGuaranteeAmount = null;
                // An empty object also leaves both guarantee fields unset.
                if (dic2.Count > 0)
                {
                    // A key that is present with a null value is kept as null, not turned into
                    // text.
                    if (dic2.ContainsKey("taobaoGuaranteeType")) { taobaoGuaranteeType = (dic2["taobaoGuaranteeType"] == null ? null : dic2["taobaoGuaranteeType"].ToString()); }
                    if (dic2.ContainsKey("taobaoGuaranteeAmount")) { taobaoGuaranteeAmount = (dic2["taobaoGuaranteeAmount"] == null ? null : dic2["taobaoGuaranteeAmount"].ToString()); }
                    reserve.GuaranteeTpye = taobaoGuaranteeType;
                    // Same unit rule as above. A missing or null amount leaves GuaranteeAmount
                    // null rather than zero.
                    reserve.GuaranteeAmount = taobaoGuaranteeAmount != null ? Convert.ToDecimal(taobaoGuaranteeAmount) / 100 : (decimal?)null;
                }
            }

            UMemberTypeBusiness mtBll = SpringContextHolder<UMemberTypeBusiness>.GetObject("UMemberTypeBusiness");
            reserve.Channel = "阿里去啊";
            reserve.MarketType = "散客";
            reserve.Hotelcode = hotel.HotelCode;
            reserve.Name = bookRQ.ContactName;
            reserve.OrderNo = bookRQ.OrderId;
            // AliAction calls this builder only for 600001, so the order state here is "0".
            reserve.State = actionType == "600001" ? "0" : "1";
            reserve.CreateTime = ConvertUTCDateStr2DateTime(bookRQ.CreateTime);
            reserve.Mobile = bookRQ.ContactTel;

            reserve.StandardType = "1";
            // The hotel's default member type supplies the rate. A hotel without one leaves mt
            // null, and reading CheckinStandard throws.
            TUMemberType mt = mtBll.SearchUMemberType(new TUMemberType { SystemDefault = "0", HotelCode = hotel.HotelCode }, null).FirstOrDefault();
            reserve.Standard = mt.CheckinStandard;


            // The hold time is 23:59 on the day after check-in. For example, a check-in at any
            // hour on day 1 is held until day 2 at 23:59.
            reserve.KeepTime = ConvertUTCDateStr2DateTime(bookRQ.CheckIn).Date.AddDays(2).AddMinutes(-1);
            reserve.Isgroup = 0;
            // Check-in and check-out go through the UTC conversion, so a time marked UTC is
            // shifted by eight hours.
            reserve.InTime = ConvertUTCDateStr2DateTime(bookRQ.CheckIn);
            reserve.OutTime = ConvertUTCDateStr2DateTime(bookRQ.CheckOut);
            // The night count is taken from the number of daily price entries, not from the
            // check-in and check-out dates.
            reserve.Daynum = bookRQ.DailyInfos.Count;
            // Source "6" is what CancelReserveRoomWithReserve checks to choose the channel name in
            // cancel notices.
            reserve.OrderSource = "6";
            reserve.OrderType = bookRQ.PaymentType;
            reserve.ThirdOrderNo = bookRQ.TaoBaoOrderId.ToString();
            // The room's number equals the order number, so order and room share one number and
            // this builder produces a single room row.
            reserveRoom.OrderNo = bookRQ.OrderId.ToString();
            if (bookRQ.Rp != null)
            {
                // The count is converted to double and cast to long, so a fractional value is cut
                // off: 1.9 becomes 1. A null Breakfastcount leaves BreakFast null.
                reserveRoom.BreakFast = (bookRQ.Rp.Breakfastcount != null) ? (long?)Convert.ToDouble(bookRQ.Rp.Breakfastcount) : null;
            }
            reserveRoom.MainOrderNo = bookRQ.OrderId.ToString();
            reserveRoom.Hotelcode = hotel.HotelCode;
            float? price = null;
            // Uses only the first day's price as the room price. With no daily entries the cast of
            // a null float throws before the later Count check is reached.
            reserveRoom.Price = Convert.ToDecimal((float)(bookRQ.DailyInfos.Count > 0 ? bookRQ.DailyInfos[0].Price / 100 : price));
            if (bookRQ.DailyInfos.Count > 0)
            {
                // The remark lists every day's price divided by 100, numbered from one. Prices of
                // 30000 and 32000 give entries for day 1 at 300 and day 2 at 320.
                string remark = "阿里线上信用住,";
                for (int i = 0; i < bookRQ.DailyInfos.Count; i++)
                {
                    remark += "第" + (i + 1).ToString() + "天房价:" + bookRQ.DailyInfos[i].Price / 100 + ";";
                }
                reserveRoom.Remark = remark;
            }
            // Amount is the booked room count, stored on the one row without splitting.
            reserveRoom.Amount = bookRQ.RoomNum;
            reserveRoom.RoomtypeCode = bookRQ.RoomTypeId;
            // The same default member-type search as mt above runs again for the room's rate.
            TUMemberType mt1 = mtBll.SearchUMemberType(new TUMemberType { SystemDefault = "0", HotelCode = hotel.HotelCode }, null).FirstOrDefault();
            reserveRoom.UnitAccNo = mt1.CheckinStandard;
            reserveRoom.CreateTime = ConvertUTCDateStr2DateTime(bookRQ.CreateTime);
            // Same rule as the order state: "0" for 600001, otherwise "1".
            reserveRoom.State = actionType == "600001" ? "0" : "1";
            reserveRoom.IsHandPrice = 1;
        }

        /// <summary>
        /// If the text contains "UTC", the marker is removed and eight hours are added. Any other
        /// text is parsed as it is. Text that Convert.ToDateTime cannot parse throws.
        /// </summary>
        private static DateTime ConvertUTCDateStr2DateTime(string dtStr)
        {
            // This starting value is overwritten on both branches.
            DateTime rdt = DateTime.Now;
            // Contains throws when dtStr is null.
            if (dtStr.Contains("UTC"))
            {
                dtStr = dtStr.Replace("UTC", "");
                // For example, text ending in "20:00 UTC" parses as 20:00 and is returned as 04:00
                // on the following day.
                rdt = Convert.ToDateTime(dtStr).AddHours(8);
            }
            else
            {
                rdt = Convert.ToDateTime(dtStr);
            }

            return rdt;
        }

        #region 解析JMS数据
        /// <summary>
        /// 解析预订复合对象
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="_orderGuest"></param>
        /// <param name="_orderRoom"></param>
        private void ParseOrderInfo(XmlDocument doc, _OrderGuest _orderGuest, OrderRoom _orderRoom)
        {
            try
            {
                // Only void elements directly under the orderGuest object are mapped. Each
                // element's InnerText, including any text nested inside it, becomes the value.
                XmlNodeList nodes_OrderGuest = doc.SelectNodes("//void[@property='orderGuest']/object/void");
                XmlNodeListToObj(_orderGuest, nodes_OrderGuest);
                XmlNodeList nodes_OrderRoom = doc.SelectNodes("//void[@property='orderRoom']/object/void");
                // The room takes its values from the orderRoom object in the same way, so both
                // objects must be in one document.
                XmlNodeListToObj(_orderRoom, nodes_OrderRoom);
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Saves one order with one room from the older composite layout, notifies staff and
        /// acknowledges. An unknown hotel is acknowledged, and a failed save leaves the message
        /// unacknowledged.
        /// </summary>
        private void NewReserve(_OrderGuest _orderGuest, OrderRoom _orderRoom, IMessage message)
        {
            try
            {
                string sit = (string)message.Properties["transCode"];
                HHotelBusiness hHotelBll = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
                UReserveBusiness uReserveBll = SpringContextHolder<UReserveBusiness>.GetObject("UReserveBusiness");
                UReserveRoomBusiness uReserveRoomBll = SpringContextHolder<UReserveRoomBusiness>.GetObject("UReserveRoomBusiness");
                THHotel hotelModel = hHotelBll.SearchHHotel(new THHotel { QlyHotelCode = _orderGuest.hotelCode }).FirstOrDefault();
                if (hotelModel != null)
                {
                    // The order takes its stay dates and night count from the room, so the room
                    // must already be parsed when this is called.
                    TUReserve reserveModel = BuildReserveModel(_orderGuest, _orderRoom, hotelModel.HotelCode);
                    TUReserveRoom reserveRoomModel = BuildReserveRoomModel(_orderRoom, hotelModel.HotelCode);
                    bool isSucceed = uReserveBll.SaveUReserve(reserveModel);
                    if (isSucceed)
                    {
                        // The room is saved only after the order save succeeds. No stored copy is
                        // looked up or removed first.
                        bool isSaveSuc = uReserveRoomBll.SaveUReserveRoom(reserveRoomModel);
                        if (isSaveSuc)
                        {
                            //消息提示
                            ChannelManager.Instance.PushNotificationMsg("微订房新预订，预订单号：" + reserveModel.OrderNo + ",预定人:" + reserveModel.Name,
                                MsgType.MARQUEE, new List<Module> { Module.NOTICE }, 
                                "System", reserveModel.Hotelcode, "无动作");
                            message.Acknowledge();
                        }
                    }
                }
                else
                {
                    message.Acknowledge();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 300002 updates the stored member and guest while keeping their IDs and creation, grant
        /// and expiry dates. 300003 creates both under a new archive number. 300001 and other codes
        /// are not acknowledged.
        /// </summary>
        private void MemberAction(MemberModel mm, IMessage message)
        {
            try
            {
                HHotelBusiness hhotelBll = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
                THHotel hotel = hhotelBll.SearchHHotel(new THHotel { QlyHotelCode = mm.hotelCode }).FirstOrDefault();
                // mm.hotelCode is matched against QlyHotelCode, and an unknown hotel is
                // acknowledged at the bottom.
                if (hotel != null)
                {
                    UMemberBusiness umemberBll = SpringContextHolder<UMemberBusiness>.GetObject("UMemberBusiness");
                    IUMemberService umemberBiz = SpringContextHolder<IUMemberService>.GetObject("UserService");
                    UGuestBusiness uguestBll = SpringContextHolder<UGuestBusiness>.GetObject("UGuestBusiness");
                    ISerialNoBusiness serialNoBll = SpringContextHolder<ISerialNoBusiness>.GetObject("SerialNoBusiness");

                    // transCode picks the operation, because member messages of every kind use the
                    // same class names.
                    var msgProperty = (string)message.Properties["transCode"];
                    switch (msgProperty)
                    {
                        case "300001":
                            break;
                        case "300002":

                            // The stored member is found by AccNo within this hotel. If none
                            // exists, dbMember is null and reading ArchivesNo throws, so the catch
                            // acknowledges and rethrows.
                            TUMember dbMember = umemberBll.SearchUMember(new TUMember { AccNo = mm.memberCode, HotelCode = hotel.HotelCode }).FirstOrDefault();
                            // The guest is found through the member's archive number. A missing
                            // guest leaves dbGuest null, and the next lines throw.
                            TUGuestByPhone dbGuest = uguestBll.SearchUGuestByPhone(new TUGuest { ArchivesNo = dbMember.ArchivesNo }).FirstOrDefault();

                            TUGuest Guest = BuildGuestModel(mm, hotel.HotelCode);
                            // Copying the stored archive number and ids makes the update hit the
                            // existing rows instead of inserting new ones. The member takes the
                            // guest's archive number.
                            Guest.ArchivesNo = dbGuest.ArchivesNo;
                            Guest.Id = dbGuest.Id;
                            TUMember Member = BuildMemberModel(mm, hotel.HotelCode);
                            Member.ArchivesNo = dbGuest.ArchivesNo;
                            Member.Id = dbMember.Id;

                            Guest.CreateTime = dbGuest.CreateTime;
                            Member.CreateTime = dbMember.CreateTime;
                            Member.InvalidDate = dbMember.InvalidDate;
                            // LastModTime becomes the current time here, replacing the lasttime
                            // value that BuildMemberModel copied from the message.
                            Member.LastModTime = DateTime.Now;
                            Member.GrantDate = dbMember.GrantDate;
                            //会员信息修改
                            string updateResult = umemberBiz.UpdateUMemberAndUGuest(Member, Guest);
                            // Only Constants.SUCCESS acknowledges. Any other result leaves the
                            // message unacknowledged, so the broker may redeliver it.
                            if (updateResult == Constants.SUCCESS)
                            {
                                message.Acknowledge();
                            }
                            break;
                        case "300003":
                            // One new archive number links the new guest row and the new member
                            // row.
                            string archivesNo = serialNoBll.GetSerialNo(Constants.UGUEST);

                            #region 创建会员
                            TUGuest newGuest = BuildGuestModel(mm, hotel.HotelCode);
                            newGuest.ArchivesNo = archivesNo;
                            TUMember newMember = BuildMemberModel(mm, hotel.HotelCode);
                            newMember.ArchivesNo = archivesNo;
                            // The guest is saved first, and its result is compared with -1 before
                            // the member is saved.
                            long saveGuestResult = uguestBll.SaveUGuest(newGuest);
                            // The member is saved only after the guest save returns a non-negative
                            // result.
                            if (saveGuestResult > -1)
                            {
                                long saveMemberResult = umemberBll.SaveUMember(newMember);
                                // If the member save fails after the guest was saved, the guest
                                // row remains and the message stays unacknowledged. A redelivery
                                // would save another guest under a new archive number.
                                if (saveMemberResult > -1)
                                {
                                    message.Acknowledge();
                                }
                            }
                            #endregion
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    message.Acknowledge();
                }

            }
            catch (Exception)
            {
                // Acknowledged before the rethrow, so a failing member message is not redelivered.
                message.Acknowledge();
                throw;
            }
        }

        /// <summary>
        /// Builds an unsaved guest from the member message. The caller sets ArchivesNo and, for
        /// updates, Id.
        /// </summary>
        private TUGuest BuildGuestModel(MemberModel mm, string hotelCode)
        {
            // A blank ID number is stored as "0". Sex is always set to 1.
            return new TUGuest
            {
                Name = mm.name,
                Spell = mm.namePinyin,
                CertNo = string.IsNullOrEmpty(mm.idNumber) ? "0" : mm.idNumber,
                Mobile = mm.memberTelPhone,
                Weixin = mm.microLetterNo,
                CreateTime = mm.createTime,
                Sex = 1
            };
        }

        /// <summary>
        /// Copies the redemption fields one to one into a log row. HotelName and HotelCode are left
        /// for the caller, which fills them from the local hotel.
        /// </summary>
        private THEventPointExchRoomLog BuildPointLogModel(PointExchRoom exchRoom, string hotelCode)
        {
            return new THEventPointExchRoomLog
                {
                    EventCode = exchRoom.AactivitiesId,
                    UsePoints = exchRoom.NeedAllPoint,
                    RoomTypeTitle = exchRoom.RoomTypeName,
                    ExchRoomNum = exchRoom.ExchangeNum,
                    DayNum = exchRoom.ExchangeDay,
                    Operator = exchRoom.Operator,
                    RoomTypeCode = exchRoom.RroomTypeCode,
                    EventName = exchRoom.ActivitiesName,
                    CheckInType = exchRoom.Checkintype,
                    ExchTime = exchRoom.EexchTime,
                    AccNo = exchRoom.MemberCode,
                    VipName = exchRoom.MemberName
                };
        }

        /// <summary>
        /// Zero totals and balances are stored as null. A blank member state is copied from the
        /// stored member, which then must exist.
        /// </summary>
        private TUMember BuildMemberModel(MemberModel mm, string hotelCode)
        {
            UMemberTypeBusiness memberTypeBll = SpringContextHolder<UMemberTypeBusiness>.GetObject("UMemberTypeBusiness");

            TUMember model = new TUMember();

            model.AccNo = mm.memberCode;
            model.CardNo = mm.cardNumber;
            model.Password = mm.password;
            // For example, a totalScore of 0 stores null and 120 stores 120. The same zero-to-null
            // rule applies to the consumption and recharge totals.
            model.TotalScore = (mm.totalScore == 0 ? (int?)null : mm.totalScore);
            model.TotalConsume = (mm.totalConsume == 0 ? (decimal?)null : mm.totalConsume);
            model.TotalRecharge = (mm.totalRecharge == 0 ? (decimal?)null : mm.totalRecharge);

            // A blank isGroup is written back into mm as "0" before parsing. Other non-numeric
            // text makes int.Parse throw.
            if (string.IsNullOrEmpty(mm.isGroup))
            {
                mm.isGroup = "0";
            }
            model.IsGroup = int.Parse(mm.isGroup);
            // No HotelCode is set on this member-type search, unlike the lookups in
            // BuildReserveModel_New.
            TUMemberType memberTypeModel = memberTypeBll.SearchUMemberType(new TUMemberType { TypeCode = mm.memberTypeCode }, null).FirstOrDefault();
            // Unknown member type codes fall back to the system default type.
            if (memberTypeModel == null)
            {
                memberTypeModel = memberTypeBll.SearchUMemberType(new TUMemberType { SystemDefault = "0" }, null).FirstOrDefault();
            }

            // If neither search finds a type, memberTypeModel is null and this line throws.
            model.MemberType = memberTypeModel.TypeCode;

            if (string.IsNullOrEmpty(mm.memberStateCode))
            {
                HHotelBusiness hhotelBll = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
                // The hotel is looked up again from mm.hotelCode to scope the stored-member
                // search. An unknown hotel leaves hotel null, and building the search filter
                // throws.
                THHotel hotel = hhotelBll.SearchHHotel(new THHotel { QlyHotelCode = mm.hotelCode }).FirstOrDefault();
                UMemberBusiness umemberBll = SpringContextHolder<UMemberBusiness>.GetObject("UMemberBusiness");
                mm.memberStateCode = umemberBll.SearchUMember(new TUMember { AccNo = mm.memberCode, HotelCode = hotel.HotelCode }).FirstOrDefault().MemberState.ToString();
            }
            // Convert.ToInt16 throws for text that is not a small integer, for example "abc", or
            // "40000", which is above the Int16 range.
            model.MemberState = Convert.ToInt16(mm.memberStateCode);
            model.Tel = mm.memberTelPhone;
            model.Source = mm.memberSource;
            model.Weixin = mm.microLetterNo;
            model.Overage = (mm.overage == 0 ? (decimal?)null : mm.overage);
            model.Present = (mm.present == 0 ? (decimal?)null : mm.present);
            model.InvalidDate = mm.invalidDate;
            model.GrantDate = mm.grantDate;
            model.Salesman = mm.salesman;
            // LastModTime is the message's lasttime. MemberAction's update path replaces it with
            // the current time.
            model.LastModTime = mm.lasttime;
            model.RemainPoint = (mm.overpluspoint == 0 ? (int?)null : mm.overpluspoint);
            model.FreezeMoney = (mm.freezeUp == 0 ? (decimal?)null : mm.freezeUp);
            model.ConsumeMoney = (mm.consumeMoney == 0 ? (decimal?)null : mm.consumeMoney);
            model.HotelCode = hotelCode;
            model.Remark = mm.remark;
            model.CreateTime = mm.createTime;
            return model;
        }

        /// <summary>
        /// 100001 stores the sub-order. 100002 replaces the first room of the main order that has
        /// no room code with the incoming one.
        /// </summary>
        private void ReserveRoomAction(OrderRoom rr, IMessage message)
        {
            try
            {
                HHotelBusiness hhotelBll = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
                UReserveRoomBusiness ureserveRoomBll = SpringContextHolder<UReserveRoomBusiness>.GetObject("UReserveRoomBusiness");

                THHotel hotel = hhotelBll.SearchHHotel(new THHotel { QlyHotelCode = rr.hotelCode }).FirstOrDefault();
                if (hotel != null)
                {
                    // The room model is built before transCode is checked, so its member-type
                    // lookup runs even for codes that change nothing.
                    TUReserveRoom reserveRoom = BuildReserveRoomModel(rr, hotel.HotelCode);
                    string msgProperty = (string)message.Properties["transCode"];
                    switch (msgProperty)
                    {
                        case "100001": //微信5%订金       
                            // A plain insert: no stored row with the same child number is looked
                            // up or removed first.
                            bool isSucceed =ureserveRoomBll.SaveUReserveRoom(reserveRoom);
                            if (isSucceed)
                            {
                                message.Acknowledge();
                            }
                            break;
                        case "100002": //取消预约单房间
                            //当订房取消时推送过来的既是主订单也是子订单。但数据库中只有主订单，并没有子订单,利用flag标志判断
                            if (rr.flag == "2")
                            {
                                Hashtable isExitReserveRoom = ureserveRoomBll.SearchUReserveRoom(new TUReserveRoom { OrderNo = rr.childNumber }).FirstOrDefault();
                                message.Acknowledge();
                                break;
                            }
                                
                            // Only MainOrderNo is set on this filter, so rooms are matched by main
                            // order number alone.
                            List<TUReserveRoom> dbrsrrooobj = ureserveRoomBll.QueryUReserveRoomJob(new TUReserveRoom { MainOrderNo = reserveRoom.MainOrderNo });
                            // Only the first room without a RoomCode is replaced; rooms that
                            // already have a room code are kept.
                            TUReserveRoom crsrr = dbrsrrooobj.Where(cc => string.IsNullOrEmpty(cc.RoomCode)).FirstOrDefault();
                            if (crsrr != null)
                            {
                                // The old row is deleted before the new one is saved. If the save
                                // returns false, the deletion stands and the message stays
                                // unacknowledged.
                                ureserveRoomBll.DeleteUReserveRoom(new TUReserveRoom { Id = crsrr.Id });
                                bool isSaveSuc = ureserveRoomBll.SaveUReserveRoom(reserveRoom);
                                if (isSaveSuc)
                                {
                                    message.Acknowledge();
                                }
                            }
                            else
                            {
                                // When every room already has a code, nothing is changed and the
                                // message is acknowledged.
                                message.Acknowledge();
                            }
                            break;
                        default:
                            // Any other code leaves the message unacknowledged.
                            break;
                    }
                }
                else
                {
                    message.Acknowledge();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps an OrderRoom onto one unsaved room row for the given hotel. Convert turns a null
        /// price or room count into 0 and throws for text that is not a number.
        /// </summary>
        private TUReserveRoom BuildReserveRoomModel(OrderRoom rr, string hotelCode)
        {
            try
            {
                UMemberTypeBusiness mtBll = SpringContextHolder<UMemberTypeBusiness>.GetObject("UMemberTypeBusiness");


                RRoomBusiness roomBiz = SpringContextHolder<RRoomBusiness>.GetObject("RRoomBusiness");

                TUReserveRoom model = new TUReserveRoom();
                model.OrderNo = rr.childNumber;
                model.MainOrderNo = rr.orderNumber;
                model.Hotelcode = hotelCode;
                model.Price = Convert.ToDecimal(rr.price);
                model.Amount = Convert.ToInt32(rr.roomCount);
                model.RoomtypeCode = rr.roomTypeCode;
                // The default member type is searched with no HotelCode set. If none is found, mt
                // is null and the next line throws.
                TUMemberType mt = mtBll.SearchUMemberType(new TUMemberType { SystemDefault = "0" }, null).FirstOrDefault();
                model.UnitAccNo = mt.CheckinStandard;
                // CreateTime is the processing time, not a time taken from the message.
                model.CreateTime = DateTime.Now;
                // The channel room state goes through ParseReserveRoomState, so for example "1" is
                // stored as "2".
                model.State = ParseReserveRoomState(rr.roomState);
                model.IsHandPrice = 1;
                model.RoomCode = rr.roomNo;
                return model;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps the channel room state to the local one: 0, 4, 8 and 9 become "0"; 1 becomes "2"; 2
        /// becomes "1"; 5 stays "5". Any other value defaults to "0".
        /// </summary>
        string ParseReserveRoomState(string p)
        {
            // Starting at "0" makes every unlisted value, including null, return "0".
            string result = "0";
            switch (p)
            {
                case "0":
                case "4":
                case "8":
                case "9":
                    result = "0"; //3微预订房对应的预订房状态:预订单，pms对应的状态可配置为其他的一个对应的值
                    break;
                case "1":
                    result = "2";//取消
                    break;
                case "2":
                    result = "1";//激活
                    break;
                case "5":
                    result = "5"; //客户会错开时间重新来入住，pms对应的状态可配置为其他的一个对应的值
                    break;
            }
            return result;
        }

        /// <summary>
        /// 100004 cancels the stored order. 100003 confirms it as prepaid and books the card
        /// deposit. Any other code writes back the record as it was looked up.
        /// </summary>
        private void ReserveAction(_OrderGuest og, IMessage message)
        {
            try
            {
                // transCode chooses between cancel (100004), confirm (100003) and a plain
                // write-back, and it is read before any lookup.
                var messageTransMessageType = (string)message.Properties["transCode"];
                HHotelBusiness hhotelBll = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
                UReserveBusiness ureserveBll = SpringContextHolder<UReserveBusiness>.GetObject("UReserveBusiness");
                UReserveRoomBusiness ureserveRoomBll = SpringContextHolder<UReserveRoomBusiness>.GetObject("UReserveRoomBusiness");
                THHotel hotel = hhotelBll.SearchHHotel(new THHotel { QlyHotelCode = og.hotelCode }).FirstOrDefault();
                if (hotel != null)
                {
                    TUReserve model = new TUReserve();
                    // A blank orderNumber builds the model from the message without room data.
                    // Otherwise the stored order is loaded.
                    if (string.IsNullOrEmpty(og.orderNumber))
                    {
                        model = BuildReserveModel(og, null, hotel.HotelCode);
                    }
                    else
                    {
                        // FirstOrDefault returns null for an unknown number, and reading
                        // model.OrderNo below then throws into the catch.
                        model = ureserveBll.SearchUReserve(new TUReserve { OrderNo = og.orderNumber }).FirstOrDefault();
                    }

                    // First() throws when the order number is not stored. The catch then
                    // acknowledges the message and rethrows.
                    TUReserve dbuReserveByOrigin = ureserveBll.SearchUReserve(new TUReserve { OrderNo = model.OrderNo }).First();

                    if (messageTransMessageType.Equals("100004"))
                    {
                        // Cancel sets state "1" on the stored record, which
                        // CancelReserveRoomWithReserve then recognises.
                        dbuReserveByOrigin.State = "1";
                        model = dbuReserveByOrigin;
                    }
                    if (messageTransMessageType.Equals("100003"))
                    {
                        // MenberNo is taken from the model looked up above, which for a stored
                        // order is its own value.
                        dbuReserveByOrigin.MenberNo = model.MenberNo;
                        dbuReserveByOrigin.OrderType = "1";
                        dbuReserveByOrigin.State = "0";
                        dbuReserveByOrigin.OrderType = "1";
                        // Overwrites the incoming orderTime with the stored creation time before
                        // the deposit is saved.
                        og.orderTime = dbuReserveByOrigin.CreateTime.ToString();


                        // 插入预定完成的押金数据
                        Saveaccount(og);



                        // The stored record, now with state "0" and type "1", becomes the model
                        // written below. The deposit was attempted above, and a failed deposit
                        // does not stop this update.
                        model = dbuReserveByOrigin;
                    }
                    // For 100003 and 100004 the stored record is written. For any other code the
                    // loaded record, or the freshly built model, is written back as it is.
                    bool isSucceed = ureserveBll.UpdateUReserve_wd(model);
                    if (isSucceed)
                    {
                        // Rooms are cancelled and staff notified only when the written state is
                        // "1"; any other state is just acknowledged. A failed update leaves the
                        // message unacknowledged.
                        CancelReserveRoomWithReserve(message, ureserveRoomBll, model);
                    }
                }
                else
                {
                    message.Acknowledge();
                }
            }
            catch (Exception)
            {
                // Acknowledged before the rethrow, so a failing order message is not redelivered.
                message.Acknowledge();
                throw;

            }
        }

        /// <summary>
        /// 取消预订房事务
        /// </summary>
        /// <param name="message"></param>
        /// <param name="ureserveRoomBll"></param>
        /// <param name="model"></param>
        private static void CancelReserveRoomWithReserve(IMessage message, UReserveRoomBusiness ureserveRoomBll, TUReserve model)
        {
            // Only a cancelled order ("1") changes rooms. Any other state is acknowledged with no
            // change.
            if (model.State == "1")
            {
                // Rows come back as Hashtables, so each room's id is read from the "id" key and
                // converted to long.
                IList<Hashtable> urrList = ureserveRoomBll.SearchUReserveRoom(new TUReserveRoom { MainOrderNo = model.OrderNo });
                if (urrList != null && urrList.Count > 0)
                {
                    bool isS = false;
                    // isS ends true only if every update succeeded. The loop breaks on the first
                    // failure.
                    foreach (Hashtable item in urrList)
                    {
                        // Each update is built from only the row id and state "1".
                        isS = ureserveRoomBll.UpdateUReserveRoom(new TUReserveRoom { Id = Convert.ToInt64(item["id"]), State = "1" });
                        if (isS)
                        {
                            isS = true;
                        }
                        else
                        {
                            isS = false;
                            break;
                        }
                    }
                    // After a failed update, the rooms updated before it stay cancelled, while the
                    // message is left unacknowledged and no notice is sent.
                    if (isS)
                    {
                        string channelNo;
                        // Any source other than "6" is named 微订房 in the notice, including orders
                        // cancelled through ReserveAction.
                        if (model.OrderSource == "6")
                        {
                            channelNo = "阿里";
                        }
                        else
                        {
                            channelNo = "微订房";
                        }
                        ChannelManager.Instance.PushNotificationMsg(channelNo + "取消预订，预订单号：" + model.OrderNo,
                            MsgType.MARQUEE, new List<Module> { Module.NOTICE }, "System", model.Hotelcode, "无动作");
                        message.Acknowledge();
                    }
                }
                else
                {
                    // An order with no room rows is acknowledged without a notice.
                    message.Acknowledge();
                    return;
                }
            }
            else
            {
                message.Acknowledge();
            }
        }

        /// <summary>
        /// Builds an unsaved order for the older message layout. _orderRoom may be null, as
        /// ReserveAction passes it, and then the stay dates and night count stay unset.
        /// </summary>
        private TUReserve BuildReserveModel(_OrderGuest og, OrderRoom _orderRoom, string hotelCode)
        {
            try
            {
                UMemberTypeBusiness mtBll = SpringContextHolder<UMemberTypeBusiness>.GetObject("UMemberTypeBusiness");
                UMemberBusiness memberBll = SpringContextHolder<UMemberBusiness>.GetObject("UMemberBusiness");
                UGuestBusiness guestBll = SpringContextHolder<UGuestBusiness>.GetObject("UGuestBusiness");
                TUReserve model = new TUReserve();
                // OrderSource is the message's channel value unchanged, while Channel is fixed
                // text.
                model.OrderSource = og.channel;
                model.Channel = "微订房";
                DateTime? dt = null;
                model.MarketType = "散客";
                if (!string.IsNullOrEmpty(og.memberCode))
                {
                    model.MarketType = "会员";
                }

                model.Hotelcode = hotelCode;
                model.CredNo = og.idNumber;

                // The member is searched by memberCode alone. When none is found, MenberNo is an
                // empty string.
                TUMember member = memberBll.SearchUMember(new TUMember { AccNo = og.memberCode }).FirstOrDefault();
                model.MenberNo = member == null ? "" : member.AccNo;
                model.Name = og.name;
                model.OrderNo = og.orderNumber;

                model.State = og.orderState;

                // A blank orderTime leaves CreateTime null; other text is parsed with
                // Convert.ToDateTime.
                model.CreateTime = !string.IsNullOrWhiteSpace(og.orderTime) ? Convert.ToDateTime(og.orderTime) : dt;
                model.Mobile = og.telephone;
                if (!string.IsNullOrEmpty(og.memberCode))
                {
                    // For a member order, a null telephone or name falls back to the stored member
                    // and its guest record. These fallbacks throw when no member was found, and
                    // the name fallback also throws when no guest matches.
                    model.Mobile = og.telephone == null ? member.Tel : og.telephone;
                    model.Name = og.name == null ? guestBll.SearchUGuest(new TUGuest { ArchivesNo = member.AccNo }).First().Name : og.name;
                }
                model.StandardType = "1";
                TUMemberType mt = mtBll.SearchUMemberType(new TUMemberType { SystemDefault = "0" }, null).FirstOrDefault();
                model.Standard = mt.CheckinStandard;
                // KeepTime is 23:59 on the day after the order date: an order at 15:00 on day 1 is
                // held until 23:59 on day 2.
                model.KeepTime = !string.IsNullOrWhiteSpace(og.orderTime) ? Convert.ToDateTime(og.orderTime).Date.AddDays(2).AddMinutes(-1) : dt;
                model.Isgroup = 0;
                // A null orderPrice gives 0. Any other text must parse as a decimal, or
                // decimal.Parse throws.
                model.RoomCreditLimit = og.orderPrice == null ? 0 : decimal.Parse(og.orderPrice);
                if (_orderRoom != null)
                {
                    model.InTime = Convert.ToDateTime(_orderRoom.indate);
                    model.OutTime = Convert.ToDateTime(_orderRoom.outdate);
                    model.Daynum = Convert.ToInt32(_orderRoom.checkinDay);
                }
                return model;
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// 组装对象
        /// </summary>
        /// <param name="doc">xml文档对象</param>
        /// <param name="obj">待实例化的对象</param>
        private void AssemblyObj(XmlDocument doc, object obj)
        {
            try
            {
                // descendant::void from the document node selects every void element at any depth.
                // Fields of nested objects are therefore also mapped onto obj wherever a property
                // name matches.
                XmlNodeList nodes = doc.SelectNodes("descendant::void");
                XmlNodeListToObj(obj, nodes);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the property whose name matches each node's "property" attribute, with
        /// case-sensitive lookup. Unknown names are skipped. A node without that attribute throws.
        /// </summary>
        private void XmlNodeListToObj(object obj, XmlNodeList nodes)
        {
            foreach (XmlNode node in nodes)
            {
                string propertyStr = node.Attributes.GetNamedItem("property").InnerText;
                // InnerText joins all nested text, so a void that wraps another object yields the
                // text of both run together.
                string fieldValue = node.InnerText;
                // GetProperty matches only public properties, so a name that belongs to a field or
                // a non-public member is skipped like an unknown one.
                PropertyInfo propertyInfo = obj.GetType().GetProperty(propertyStr);
                if (propertyInfo != null)
                {

                    // Comparing FullName sends every type other than string, nullable types
                    // included, through ConvertToAppropriateType.
                    if (propertyInfo.PropertyType.FullName != "System.String")
                    {
                        object propertyValue = ConvertToAppropriateType(propertyInfo.PropertyType, fieldValue);
                        propertyInfo.SetValue(obj, propertyValue, null);
                    }
                    else
                    {
                        // Strings are assigned as read, including empty text.
                        propertyInfo.SetValue(obj, fieldValue, null);

                    }
                }
            }
        }

        /// <summary>
        /// 类型转换
        /// </summary>
        /// <param name="type">目标类型</param>
        /// <param name="fieldValue">待转换参数</param>
        /// <returns>已转换完毕的字段</returns>
        private object ConvertToAppropriateType(Type type, string fieldValue)
        {
            try
            {
                // This starting object is what comes back for any type name not in the switch,
                // such as bool or a nullable type, and it is passed to SetValue as it is.
                object propresult = new object();
                switch (type.FullName)
                {
                    case "System.Int64":
                        // Convert.ToInt64 uses the current culture and returns 0 for null. Empty
                        // or non-numeric text throws FormatException.
                        propresult = Convert.ToInt64(fieldValue);
                        break;
                    case "System.Int32":
                        propresult = Convert.ToInt32(fieldValue);
                        break;
                    case "System.Single":
                        propresult = Convert.ToSingle(fieldValue);
                        break;
                    case "System.Decimal":
                        // Decimal parsing follows the current culture's decimal separator.
                        propresult = Convert.ToDecimal(fieldValue);
                        break;
                    case "System.DateTime":
                        // DateTime properties arrive as a count of milliseconds and are converted
                        // by JavaLongDateToDateTime.
                        propresult = JavaLongDateToDateTime(Convert.ToInt64(fieldValue));
                        break;
                }
                return propresult;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// JAVA DATELONG 转 .NET DATETIME
        /// </summary>
        /// <param name="time_JAVA_Long"></param>
        /// <returns></returns>
        private DateTime JavaLongDateToDateTime(long time_JAVA_Long)
        {
            DateTime startDateTime = new DateTime(1970, 1, 1, 0, 0, 0);
            // Ticks at the start of the epoch; one tick is 100 nanoseconds.
            long baseTicks = startDateTime.Ticks;
            // Each millisecond is 10,000 ticks, so an input of 3,600,000 adds one hour.
            long calcu_Ticks = baseTicks + (time_JAVA_Long * 10000);
            // Eight more hours are added, so an input of 3,600,000 returns 09:00 on the epoch
            // date. The result's Kind is Unspecified.
            return new DateTime(calcu_Ticks).AddHours(8);
        }
        #endregion

        #region 解析JMS数据_新的job的方法
        /// <summary>
        /// 解析预订复合对象
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="_orderGuest"></param>
        /// <param name="_orderRoomList"></param>
        private void ParseOrderInfo_New(XmlDocument doc, _OrderGuest _orderGuest, List<OrderRoom> _orderRoomList)
        {
            try
            {
                // Guest fields are mapped the same way as in the older parser.
                XmlNodeList nodes_OrderGuest = doc.SelectNodes("//void[@property='orderGuest']/object/void");
                XmlNodeListToObj(_orderGuest, nodes_OrderGuest);
                // Daily prices live under "pricelist" as a Java ArrayList of OneDayPricePms
                // objects, and each object's child nodes map onto one instance.
                XmlNodeList nodes_OneDayPricePms = doc.SelectNodes("//void[@property='pricelist']/object[@class='java.util.ArrayList']/void/object[@class='com.melrevio.cloud.platform.service.micorbook.model.newbookrq.OneDayPricePms']");
                // The list is created even when no price nodes exist, so the builders can read its
                // Count without a null check.
                _orderGuest.OneDayPricePms = new List<OneDayPricePms>();
                foreach (XmlNode node in nodes_OneDayPricePms)
                {
                    OneDayPricePms onedaypricepms = new OneDayPricePms();
                    // Each price object's child void elements map onto one OneDayPricePms by
                    // property name.
                    XmlNodeListToObj(onedaypricepms, node.ChildNodes);
                    _orderGuest.OneDayPricePms.Add(onedaypricepms);
                }

                {
                    XmlNodeList nodes_OrderRoom = doc.SelectNodes("//void[@property='orderRooms']/object[@class='java.util.ArrayList']/void/object[@class='com.melrevio.sysmanage.model.OrderRoom']");
                    // Rooms are matched under one class name first. Only when none are found are
                    // they matched under the other platform's class name.
                    if (nodes_OrderRoom.Count == 0)
                    {
                        nodes_OrderRoom = doc.SelectNodes("//void[@property='orderRooms']/object[@class='java.util.ArrayList']/void/object[@class='com.melrevio.cloud.platform.service.micorbook.model.OrderRoom']");
                    }
                    foreach (XmlNode node in nodes_OrderRoom)
                    {
                        OrderRoom orderRoom = new OrderRoom();
                        // Each room object's child void elements map onto a new OrderRoom, added
                        // in document order.
                        XmlNodeListToObj(orderRoom, node.ChildNodes);
                        _orderRoomList.Add(orderRoom);
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Saves the order with its room list, books the deposit when prepayment is present, and
        /// notifies staff for channels 1 and 7. Any exception is logged and the message
        /// acknowledged before rethrowing.
        /// </summary>
        private void NewReserve_New(_OrderGuest _orderGuest, List<OrderRoom> _orderRoomList, IMessage message)
        {
            try
            {
                string sit = (string)message.Properties["transCode"];
                HHotelBusiness hHotelBll = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
                UReserveBusiness uReserveBll = SpringContextHolder<UReserveBusiness>.GetObject("UReserveBusiness");
                UReserveRoomBusiness uReserveRoomBll = SpringContextHolder<UReserveRoomBusiness>.GetObject("UReserveRoomBusiness");
                // An unknown hotel is acknowledged at the bottom.
                THHotel hotelModel = hHotelBll.SearchHHotel(new THHotel { QlyHotelCode = _orderGuest.hotelCode }).FirstOrDefault();
                if (hotelModel != null)
                {
                    // The order and the room rows are both built before anything is saved, so a
                    // builder exception leaves the database untouched. The catch then logs,
                    // acknowledges and rethrows.
                    TUReserve reserveModel = BuildReserveModel_New(_orderGuest, _orderRoomList, hotelModel.HotelCode);
                    List<TUReserveRoom> reserveRoomModel = BuildReserveRoomModel_New(_orderGuest, _orderRoomList, hotelModel.HotelCode);
                    // Any prepayment forces the prepaid order type, overriding the channel's
                    // orderType.
                    if (!string.IsNullOrEmpty(_orderGuest.prepayment))
                    {
                        reserveModel.OrderType = "1";
                    }
                    // SaveUReserve_third stores the order. No stored copy with the same number is
                    // removed first.
                    bool isSucceed = uReserveBll.SaveUReserve_third(reserveModel);
                    if (isSucceed)
                    {
                        bool isSaveSuc = false;
                        foreach (TUReserveRoom tur in reserveRoomModel)
                        {
                            // Only the last room's save result decides whether the message is
                            // acknowledged.
                            isSaveSuc = uReserveRoomBll.SaveUReserveRoom(tur);
                        }
                        // The deposit is booked whether or not the room saves succeeded, and
                        // Saveaccount swallows its own errors.
                        if (!string.IsNullOrEmpty(_orderGuest.prepayment))
                        {
                            this.Saveaccount(_orderGuest);
                        }
                        if (isSaveSuc)
                        {
                            //消息提示
                            if (_orderGuest.channel == "1")
                            {
                                ChannelManager.Instance.PushNotificationMsg("微订房新预订，预订单号：" + reserveModel.OrderNo + ",预定人:" + reserveModel.Name + ",预抵时间:" + reserveModel.InTime.ToString(),
                                 MsgType.MARQUEE, new List<Module> { Module.NOTICE },
                                 "System", reserveModel.Hotelcode, "无动作");
                            }
                            else if (_orderGuest.channel == "7")
                            {
                                ChannelManager.Instance.PushNotificationMsg("官网新预订，预订单号：" + reserveModel.OrderNo + ",预定人:" + reserveModel.Name + ",预抵时间:" + reserveModel.InTime.ToString(),
                                 MsgType.MARQUEE, new List<Module> { Module.NOTICE },
                                 "System", reserveModel.Hotelcode, "无动作");
                            }


                            message.Acknowledge();
                        }
                    }
                }
                else
                {
                    message.Acknowledge();
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
                message.Acknowledge();
                throw;
            }
        }


        /// <summary>
        /// Builds an unsaved order from the newer composite layout. Channel text depends on
        /// og.channel, member data decides the market type and rate, and the first room line
        /// supplies the stay.
        /// </summary>
        private TUReserve BuildReserveModel_New(_OrderGuest og, List<OrderRoom> _orderRoomList, string hotelCode)
        {
            try
            {
                UMemberTypeBusiness mtBll = SpringContextHolder<UMemberTypeBusiness>.GetObject("UMemberTypeBusiness");
                UMemberBusiness memberBll = SpringContextHolder<UMemberBusiness>.GetObject("UMemberBusiness");
                TUReserve model = new TUReserve();
                // orderType "8" relabels the channel as points redemption, whatever the source.
                model.OrderType = og.orderType;
                // Only channels "1" and "7" set OrderSource and Channel. Other values leave both
                // unset, unless orderType "8" sets Channel below.
                if (og.channel == "1")
                {
                    model.OrderSource = og.channel;
                    model.Channel = "微订房";
                }
                else if (og.channel == "7")
                {
                    model.OrderSource = og.channel;
                    model.OrderType = og.orderType;
                    model.Channel = "官网";
                }
                if (og.orderType == "8")
                {
                    model.Channel = "积分换房";
                }
                DateTime? dt = null;
                model.MarketType = "散客";
                if (!string.IsNullOrEmpty(og.memberCode))
                {
                    model.MarketType = "会员";
                }

                model.Hotelcode = hotelCode;
                model.CredNo = og.idNumber;

                // The member is searched by memberCode alone. A miss gives an empty MenberNo and
                // the hotel's default member type.
                TUMember member = memberBll.SearchUMember(new TUMember { AccNo = og.memberCode }).FirstOrDefault();
                model.MenberNo = member == null ? "" : member.AccNo;
                model.Name = og.name;
                model.OrderNo = og.orderNumber;

                model.State = og.orderState;

                // A blank orderTime falls back to the current time, unlike the older builder,
                // which leaves CreateTime null.
                model.CreateTime = !string.IsNullOrWhiteSpace(og.orderTime) ? DateTime.Parse(og.orderTime) : DateTime.Now;
                model.Mobile = og.telephone;

                model.StandardType = "1";
                // GetPch advances the hotel's batch counter on every build, even if the order is
                // not saved afterwards.
                model.BatchNo = GetPch(hotelCode);//批次号
                TUMemberType mt = new TUMemberType();
                if (member != null)
                {
                    // The member's own type, scoped to this hotel, supplies the rate.
                    mt = mtBll.SearchUMemberType(new TUMemberType { TypeCode = member.MemberType, HotelCode = hotelCode }, null).FirstOrDefault();
                }
                // Falls back to the hotel's default member type when the member has no type or the
                // type has no check-in rate.
                if (mt == null || string.IsNullOrEmpty(mt.CheckinStandard))
                {
                    // If this default search also finds nothing, mt is null and reading
                    // CheckinStandard throws.
                    mt = mtBll.SearchUMemberType(new TUMemberType { HotelCode = hotelCode, SystemDefault = "0" }, null).FirstOrDefault();
                }
                model.Standard = mt.CheckinStandard;
                model.Isgroup = 0;
                if (_orderRoomList.Count > 0)
                {
                    // Reads og.OneDayPricePms.Count, which depends on the parser having created
                    // the list.
                    if (og.OneDayPricePms.Count > 0)
                    {
                        string remark = "微订房订单,";
                        foreach (OneDayPricePms oneDayPricePms in og.OneDayPricePms)
                        {
                            // Each price is prefixed with its day as six yyMMdd digits.
                            // DateTime.Parse throws for day text it cannot read.
                            remark += DateTime.Parse(oneDayPricePms.dayTime).ToString("yyMMdd") + "价格:" + oneDayPricePms.pricedetail + ";";
                        }
                        model.Remark = remark;
                    }
                    // Dates and night count come from the first room line only; the dates of other
                    // lines are not used for the order.
                    model.InTime = Convert.ToDateTime(_orderRoomList[0].indate);
                    model.OutTime = Convert.ToDateTime(_orderRoomList[0].outdate);
                    model.Daynum = Convert.ToInt32(_orderRoomList[0].checkinDay);


                }
                // For these channels the hold ends at 23:59 on the check-in date. With no room
                // lines, InTime is unset and KeepTime stays null.
                model.KeepTime = model.InTime.HasValue ? model.InTime.Value.Date.AddDays(1).AddMinutes(-1) : dt;
                return model;
            }
            catch (Exception)
            {
                throw;
            }
        } 
        /// <summary>
        /// 生成预订房列表
        /// </summary>
        /// <param name="og"></param>
        /// <param name="_orderRoomList"></param>
        /// <param name="hotelCode"></param>
        private List<TUReserveRoom> BuildReserveRoomModel_New(_OrderGuest og, List<OrderRoom> _orderRoomList, string hotelCode)
        {
            try
            {
                UMemberTypeBusiness mtBll = SpringContextHolder<UMemberTypeBusiness>.GetObject("UMemberTypeBusiness");
                SpringContextHolder<RRoomBusiness>.GetObject("RRoomBusiness");
                UMemberBusiness memberBll = SpringContextHolder<UMemberBusiness>.GetObject("UMemberBusiness");
                ISerialNoBusiness serialNoBll = SpringContextHolder<ISerialNoBusiness>.GetObject("SerialNoBusiness");//系统流水号service

                List<TUReserveRoom> model = new List<TUReserveRoom>();
                // Rows are produced line by line in list order. For two lines of 2 rooms and 1
                // room, three rows result.
                foreach (OrderRoom item in _orderRoomList)
                {
                    // roomCount lines expand into single-room records. The first keeps the
                    // channel's child number and the rest get fresh YDPF serials.
                    for (int i = 1; i <= Convert.ToInt32(item.roomCount); i++)
                    {
                        TUReserveRoom model2 = new TUReserveRoom();
                        // The price remark for the whole stay, with yyyyMMdd dates, is copied onto
                        // every row.
                        if (og.OneDayPricePms.Count > 0)
                        {
                            string remark = "微订房线上订单,";
                            foreach (OneDayPricePms oneDayPricePms in og.OneDayPricePms)
                            {
                                remark += DateTime.Parse(oneDayPricePms.dayTime).ToString("yyyyMMdd") + "价格为:" + oneDayPricePms.pricedetail + ";";
                            }
                            model2.Remark = remark;
                        }
                        model2.OrderNo = i == 1 ? item.childNumber : serialNoBll.GetSerialNo("YDPF");//设置订单号
                        model2.MainOrderNo = item.orderNumber;
                        model2.Hotelcode = hotelCode;
                        // Each row keeps its line's price, and Amount is 1 because every row
                        // stands for one room.
                        model2.Price = Convert.ToDecimal(item.price);
                        model2.Amount = 1;
                        model2.RoomtypeCode = item.roomTypeCode;
                        // The member and member-type queries run again for every row, with the
                        // same filters each time.
                        TUMember member = memberBll.SearchUMember(new TUMember { AccNo = og.memberCode }).FirstOrDefault();
                        TUMemberType mt = new TUMemberType();
                        if (member != null)
                        {
                            mt = mtBll.SearchUMemberType(new TUMemberType { TypeCode = member.MemberType, HotelCode = hotelCode }, null).FirstOrDefault();
                        }
                        if (mt == null || string.IsNullOrEmpty(mt.CheckinStandard))
                        {
                            mt = mtBll.SearchUMemberType(new TUMemberType { SystemDefault = "0", HotelCode = hotelCode }, null).FirstOrDefault();
                        }

                        // The row's rate follows the same member-type rules as the order's
                        // Standard.
                        model2.UnitAccNo = mt.CheckinStandard;
                        model2.CreateTime = DateTime.Now;
                        model2.State = ParseReserveRoomState(item.roomState);
                        model2.IsHandPrice = 1;
                        model2.RoomCode = item.roomNo;
                        model.Add(model2);
                    }
                }
                return model;
            }
            catch (Exception ex)
            {
                // The error is logged here and again by NewReserve_New's catch after the rethrow.
                log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Logs the redemption, then subtracts the used points from the member's remaining points
        /// and adds them to the total exchanged. Nothing stops the balance from going negative.
        /// </summary>
        public void PointExchRoomAction(string strMsg, string actionType, IMessage message)
        {
            try
            {
                HHotelBusiness hhotelBll = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
                UReserveRoomBusiness urrbll = SpringContextHolder<UReserveRoomBusiness>.GetObject("UReserveRoomBusiness");
                UReserveBusiness urbll = SpringContextHolder<UReserveBusiness>.GetObject("UReserveBusiness");
                UMemberBusiness ubll = SpringContextHolder<UMemberBusiness>.GetObject("UMemberBusiness");
                UGuestBusiness gbll = SpringContextHolder<UGuestBusiness>.GetObject("UGuestBusiness");
                // The body is read as XML into PointExchRoom. A body that does not match throws to
                // the catch, which acknowledges.
                XmlSerializer xz = new XmlSerializer(typeof(PointExchRoom));
                StringReader stread = new StringReader(strMsg);
                PointExchRoom retObj = (PointExchRoom)xz.Deserialize(stread);
                // HotelCode in the body is matched against QlyHotelCode.
                THHotel hotel = hhotelBll.SearchHHotel(new THHotel { QlyHotelCode = retObj.HotelCode }).FirstOrDefault();
                if (hotel != null)
                {
                    //保存TB_Event_PointExchRoom_log
                    var _THEventPointExchRoomLogbll = SpringContextHolder<HEventPointExchRoomLogBusiness>.GetObject("HEventPointExchRoomLogBusiness");
                    THEventPointExchRoomLog exchlog = BuildPointLogModel(retObj, hotel.HotelCode);
                    // Hotel name and code come from the local hotel record, not from the message.
                    exchlog.HotelName = hotel.Name;
                    exchlog.HotelCode = hotel.HotelCode;
                    // The log row is saved before the points change. A failure after this leaves a
                    // log row with no matching deduction.
                    bool isSucceed = _THEventPointExchRoomLogbll.SaveTHEventPointExchRoomLog(exchlog);
                    if (isSucceed)
                    {
                        //修改会员积分
                        TUMember dbMember = new TUMember();
                        // FirstOrDefault can return null here. The next line would then throw, and
                        // the catch acknowledges the message.
                        dbMember = ubll.SearchUMember(new TUMember { AccNo = exchlog.AccNo, HotelCode = hotel.HotelCode }).FirstOrDefault();
                        TUGuest dbGuest = new TUGuest();
                        dbGuest = gbll.SearchUGuest(new TUGuest { ArchivesNo = dbMember.ArchivesNo }).FirstOrDefault();
                        TUMember Member = dbMember;
                        // For example, RemainPoint 500 and UsePoints 120 give 380, and a
                        // TotalExchange of 1000 becomes 1120. A null RemainPoint stays null
                        // through nullable arithmetic.
                        Member.RemainPoint = dbMember.RemainPoint - exchlog.UsePoints;
                        TUGuest Guest = dbGuest;
                        Member.TotalExchange = dbMember.TotalExchange + exchlog.UsePoints;
                        // The update result is not checked, and the message is acknowledged either
                        // way.
                        ubll.UpdateUMember(Member);
                        message.Acknowledge();
                    }
                }
                else
                {
                    message.Acknowledge();
                }
            }
            catch (Exception)
            {
                message.Acknowledge();
                throw;
            }
        }

        /// <summary>
        /// A payment-change message converts a stored order to type "7" with the new deposit, room
        /// and ticket amounts. No exception handling is present here, so errors reach the
        /// listener's catch.
        /// </summary>
        public void ZhongHuiZhifuAcction(string strMsg, string actionType, IMessage message)
        {

            HHotelBusiness hhotelBll = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
            UReserveBusiness reserveBll = SpringContextHolder<UReserveBusiness>.GetObject("UReserveBusiness");
            UReserveRoomBusiness reserveRoomBll = SpringContextHolder<UReserveRoomBusiness>.GetObject("UReserveRoomBusiness");
            TUReserve reserve = new TUReserve();
            List<THAccounts> lthaccounts = new List<THAccounts>();
            Zhszbookrq bookrq = null;
            List<Zhszbookrq> zbklist = new List<Zhszbookrq>();
            // The payload is a single JSON object. It is wrapped in brackets so the list parser
            // can read it, and only the first element is used.
            zbklist = JesonHandle.JSONStringToList<Zhszbookrq>("[" + strMsg + "]");
            // First() throws when the parsed list is empty.
            bookrq = zbklist.First();
            // First() throws when no hotel matches, so a message for an unknown hotel does not
            // reach the acknowledgement below. The listener's catch acknowledges it instead.
            THHotel hotel = hhotelBll.SearchHHotel(new THHotel { QlyHotelCode = bookrq.hotelCode }).First();

            string hotelcode = hotel.HotelCode;

            if (!string.IsNullOrEmpty(hotelcode))
            {
                // The updater loads the stored order itself, and the reserve passed in is replaced
                // there.
                ZhonghuiNewReserveModeByUpdate(bookrq, reserve, message, hotelcode);
            }
            else
            {
                message.Acknowledge();
                return;
            }


        }
        /// <summary>
        /// 众荟新订单下行
        /// </summary>
        /// <param name="strMsg"></param>
        /// <param name="actionType"></param>
        /// <param name="message"></param>
        public void ZhongHuiAction(string strMsg, string actionType, IMessage message)
        {
            // Errors are logged and swallowed without acknowledgement, so the listener's catch
            // never runs for these messages.
            try
            {
                HHotelBusiness hhotelBll = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
                UReserveBusiness reserveBll = SpringContextHolder<UReserveBusiness>.GetObject("UReserveBusiness");
                UReserveRoomBusiness reserveRoomBll = SpringContextHolder<UReserveRoomBusiness>.GetObject("UReserveRoomBusiness");
                TUReserve reserve = new TUReserve();
                List<TUReserveRoom> reserveRooms = new List<TUReserveRoom>();
                List<THAccounts> lthaccounts = new List<THAccounts>();
                ZhBookrq bookrq = null;
                List<ZhBookrq> zbklist = new List<ZhBookrq>();
                // Same single-object wrapping as the payment-change path.
                zbklist = JesonHandle.JSONStringToList<ZhBookrq>("[" + strMsg + "]");
                bookrq = zbklist.First();
                // First() throws for an unknown hotel. The catch below logs it, and the message
                // stays unacknowledged.
                THHotel hotel = hhotelBll.SearchHHotel(new THHotel { QlyHotelCode = bookrq.hotelCode }).First();
                string hotelcode = hotel.HotelCode;
                // The channel-side hotel code is copied onto the local hotel only the first time
                // it is missing. It is never overwritten after that.
                if (string.IsNullOrEmpty(hotel.Zhhotelcode))
                {
                    hotel.Zhhotelcode = bookrq.zhHotelCode;
                    hhotelBll.UpdateHHotel(hotel);
                }
                // Codes T400001 and T400002 both build and save the full order, while T400003 only
                // changes the stored state.
                switch (actionType)
                {
                    case "T400001":
                        if (!string.IsNullOrEmpty(hotelcode))
                        {
                            // The builder fills reserve and reserveRooms in place and must run
                            // before the save.
                            ZhonghuiReserveMode(bookrq, reserve, reserveRooms, message, hotelcode);
                            ZhonghuiNewReserve(reserve, reserveRooms, message, hotelcode);
                        }
                        else
                        {
                            message.Acknowledge();
                        }
                        break;
                    #region 艺龙修改订单下级
                    case "T400002":
                        if (!string.IsNullOrEmpty(hotelcode))
                        {
                            ZhonghuiReserveMode(bookrq, reserve, reserveRooms, message, hotelcode);
                            ZhonghuiNewReserve(reserve, reserveRooms, message, hotelcode);
                        }
                        else
                        {
                            message.Acknowledge();
                        }
                        break;
                    #endregion
                    #region 艺龙取消订单
                    case "T400003":
                        // The cancel path goes straight to the updater, without the hotelcode
                        // check used by the other two codes.
                        ZhonghuiUpdateReserve(bookrq, message, hotelcode);
                        break;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged, so the stack trace of the failure is not recorded.
                log.Error("众荟订单下行错误:" + ex.Message);
            }
        }
        /// <summary>
        /// 艺龙新订单下行
        /// </summary>
        /// <param name="reserve"></param>
        /// <param name="reserveRooms"></param>
        /// <param name="message"></param>
        /// <param name="hotelcode"></param>
        private void ZhonghuiNewReserve(TUReserve reserve, List<TUReserveRoom> reserveRooms, IMessage message, string hotelcode)
        {
            // Errors here are logged and swallowed, so ZhongHuiAction's catch is never reached
            // from this method.
            try
            {
                UReserveBusiness reserveBll = SpringContextHolder<UReserveBusiness>.GetObject("UReserveBusiness");
                UReserveRoomBusiness reserveRoomBll = SpringContextHolder<UReserveRoomBusiness>.GetObject("UReserveRoomBusiness");
                HAccountsBusiness haccountsbll = SpringContextHolder<HAccountsBusiness>.GetObject("HAccountsBusiness");
                IHShiftBusiness shiftBll = SpringContextHolder<IHShiftBusiness>.GetObject("HShiftBusiness");
                //删除跟订单号有关的订单内容
                List<TUReserve> yic = reserveBll.SearchUReserve(new TUReserve { Hotelcode = hotelcode, OrderNo = reserve.OrderNo });
                // A stored copy is deleted together with its rooms and deposit line, so a modify
                // message rebuilds the order from scratch.
                if (yic.Count > 0)
                {
                    bool iscredit = yic[0].OrderType == "7";
                    reserveBll.DeleteUReserve(yic[0]);
                    reserveRoomBll.DeleteUReserveRoom(new TUReserveRoom { Hotelcode = reserve.Hotelcode, MainOrderNo = reserve.OrderNo });
                    // The pre-authorised deposit line is removed along with the order, so the
                    // create steps below can add a fresh one.
                    haccountsbll.DeleteHAccounts(new THAccounts { HotelCode = hotelcode, No = reserve.OrderNo, BusinessType = "YW-JS-DJ-YSQ" });

                }

                // If this save fails after a stored copy was deleted, the failure is logged and
                // the message left unacknowledged, so the order stays absent until it is
                // redelivered.
                bool isSucceed = reserveBll.SaveUReserve(reserve);
                if (isSucceed)
                {
                    string channelName = string.Empty;
                    // Sources other than 2, 3 and 4 leave channelName empty. Notices and deposit
                    // text then begin with the fixed wording alone.
                    if (reserve.OrderSource == "2")
                    {
                        channelName = "携程";
                    }
                    if (reserve.OrderSource == "3")
                    {
                        channelName = "艺龙";
                    }
                    if (reserve.OrderSource == "4")
                    {
                        channelName = "去哪儿";
                    }

                    foreach (TUReserveRoom tur in reserveRooms)
                    {
                        // Each room save result is ignored.
                        reserveRoomBll.SaveUReserveRoom(tur);
                    }

                    // Only confirmed ("0") prepaid ("1") orders get a deposit line. Its amount is
                    // the CreditLimit the builder set from amountAfterTax for payType 501.
                    if (reserve.State == "0" && reserve.OrderType == "1")
                    {
                        THAccounts account = new THAccounts();
                        account.HotelCode = hotelcode;
                        account.No = reserve.OrderNo;
                        account.ConsumeTime = reserve.CreateTime;
                        account.BusinessType = "YW-JS-DJ-YSQ";
                        account.BusinessDetail = channelName + "直连预订金";
                        account.Money = reserve.CreditLimit;
                        account.Num = 1;
                        // With no open shift this throws before the acknowledgement below. The
                        // catch logs it, and the message stays unacknowledged.
                        string classNo = shiftBll.SearchHShift(new THShift { Whether = 0, Hotelcode = hotelcode }, null).FirstOrDefault().No;
                        account.ClassNo = classNo;
                        account.Creater = "System";
                        account.CreateTime = DateTime.Now;
                        account.PaymentMethod = "ZFFS-YSQ";
                        haccountsbll.SaveHAccounts(account);
                    }

                    // The message is acknowledged before the staff notification. Room save results
                    // are not checked.
                    message.Acknowledge();
                    ChannelManager.Instance.PushNotificationMsg(channelName + "新预订，预订单号：" + reserve.ThirdOrderNo + ",预定人:" + reserve.Name+",预抵时间:"+reserve.InTime.ToString(),
                         MsgType.MARQUEE, new List<Module>(){Module.NOTICE}, "System", reserve.Hotelcode, "无动作");
                }
                else
                {
                    #region 写错误日志
                    log.Error("---保存众荟预订订单失败,订单号:---" + reserve.OrderNo);
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The order number is logged with the exception, and nothing is acknowledged on
                // this path.
                log.Error("---保存众荟预订订单失败,订单号:---" + reserve.OrderNo, ex);
            }
        }

        /// <summary>
        /// 众荟预订订单Mode
        /// </summary>
        /// <param name="bookrq">众荟预订单</param>
        /// <param name="reserve">预订单</param>
        /// <param name="reserveRooms">预订房</param>
        private void ZhonghuiReserveMode(ZhBookrq bookrq, TUReserve reserve, List<TUReserveRoom> reserveRooms, IMessage message, string hotelcode)
        {
            try
            {
                ISerialNoBusiness serialNoBll = SpringContextHolder<ISerialNoBusiness>.GetObject("SerialNoBusiness");
                reserve.OrderNo = bookrq.orderId;//设置订单号
                reserve.ThirdOrderNo = bookrq.zhOrderId;//第三方订单号
                reserve.InTime = bookrq.checkIn;
                reserve.OutTime = bookrq.checkOut;
                reserve.Mobile = bookrq.telephone;
                TimeSpan tSpan = bookrq.checkOut - bookrq.checkIn;
                // Only whole days count. A stay shorter than 24 hours gives 0 nights here, unlike
                // the Qunar path, which forces a minimum of 1.
                reserve.Daynum = tSpan.Days;
                // CreateTime comes from the message and is later copied to each room and to the
                // deposit line.
                reserve.CreateTime = bookrq.createTime;
                DateTime? dt = null;
                // The hold time is 23:59 on the day after check-in. checkIn.ToString() is never
                // blank, so the null branch is not taken.
                reserve.KeepTime = string.IsNullOrWhiteSpace(bookrq.checkIn.ToString()) ? dt : Convert.ToDateTime(bookrq.checkIn.ToString()).Date.AddDays(2).AddMinutes(-1);
                // When the hold would run past check-out, it is moved before check-out. For a
                // check-out at 12:30, it becomes midnight minus 30 minutes minus one minute, which
                // is 23:29 on the previous day.
                if (reserve.KeepTime > bookrq.checkOut)
                {
                    if (reserve.KeepTime.HasValue)
                    {
                        reserve.KeepTime = bookrq.checkOut.Date.AddMinutes(-bookrq.checkOut.Minute).AddMinutes(-1);
                    }
                }

                if (bookrq.zhBookrqPersons != null)
                {
                    // Only the first person's surname and given name are joined, with no space
                    // between. A list that is not null but empty throws on the index.
                    reserve.Name = bookrq.zhBookrqPersons[0].surname + bookrq.zhBookrqPersons[0].givenName;//预订姓名
                }


                reserve.Hotelcode = hotelcode;
                // A batch number is drawn on every build, which advances the hotel's counter.
                reserve.BatchNo = GetPch(hotelcode);//批次号
                string strState = bookrq.status;
                // Commit, Confirmed and Modify all map to state "0", the same as any unknown
                // status.
                switch (strState)
                {
                    #region 艺龙保存即未确认/被改动
                    case "Commit":
                    case "Confirmed":
                    case "Modify":
                        reserve.State = "0";
                        break;
                    #endregion
                    #region 艺龙取消
                    case "Cancel":
                    case "Cancelled":
                        reserve.State = "1";
                        break;
                    #endregion
                    #region 艺龙失约
                    case "NoShow":
                        reserve.State = "3";
                        break;
                    #endregion
                    default:
                        reserve.State = "0";
                        break;
                }
                string channelName = "艺龙";
                reserve.OrderSource = "3";
                // Defaults to source "3"; a CTRIP channel maps to "2" and Qunar maps to "4".
                if (bookrq.channel == "CTRIP")
                {
                    reserve.OrderSource = "2";
                    channelName = "携程";

                }
                if (bookrq.channel == "Qunar")
                {
                    reserve.OrderSource = "4";
                    channelName = "去哪儿";
                }
                reserve.Channel = channelName;
                //创建预约订单,信用住
                if (bookrq.payType == "16")
                {
                    // Only payType "16" and "501" set OrderType. Any other value leaves it unset
                    // when GetMedi reads it below.
                    reserve.OrderType = "5";
                }
                if (bookrq.payType == "501")
                {
                    reserve.OrderType = "1";
                    // For payType 501 the whole after-tax total becomes CreditLimit, the amount
                    // later booked as the deposit.
                    reserve.CreditLimit = Convert.ToDecimal(bookrq.amountAfterTax);
                }
                if (bookrq.guaranteeType == "None")
                {
                    // Guarantee types other than None and GuaranteeRequired leave GuaranteeTpye
                    // unset.
                    reserve.GuaranteeTpye = "0";
                }
                if (bookrq.guaranteeType == "GuaranteeRequired")
                {
                    reserve.GuaranteeTpye = "5";
                }


                // Breakfast starts at 0 for non-intermediary orders. An intermediary's
                // BreakfastNum replaces it, and a null BreakfastNum makes it null.
                long? Breakfast = 0;
                //处理中介和散客
                UMemberTypeBusiness mtBll;
                TUMemberType mt = new TUMemberType();
                // GetMedi takes the source and order type set just above, so those assignments
                // must come first.
                TUMedi medi = OTA.Instance.GetMedi(reserve.OrderSource, reserve.OrderType, hotelcode);
                if (medi != null)
                {
                    reserve.MarketType = "中介";
                    reserve.MediCode = medi.MediCode;
                    reserve.StandardType = medi.StandardType;
                    reserve.Standard = medi.Standard;
                    Breakfast = medi.BreakfastNum == null ? (long?)null : Convert.ToInt64(medi.BreakfastNum);
                }
                else
                {
                    reserve.MarketType = "散客";
                    reserve.StandardType = "1";
                    mtBll = SpringContextHolder<UMemberTypeBusiness>.GetObject("UMemberTypeBusiness");
                    // The hotel's default member type supplies the rate. Without one, mt is null
                    // and reading CheckinStandard throws.
                    mt = mtBll.SearchUMemberType(new TUMemberType { SystemDefault = "0", HotelCode = hotelcode }, null).FirstOrDefault();
                    reserve.Standard = mt.CheckinStandard;
                }

                reserve.Isgroup = 0;
                // The order remark records the channel name and the after-tax total.
                reserve.Remark = channelName + "订单直连,当前总订单价格为:" + bookrq.amountAfterTax;
                // One record with Amount 1 is created per room. Every room gets a fresh serial and
                // the first night's after-tax price.
                for (int i = 1; i <= bookrq.roomNum; i++)
                {
                    TUReserveRoom model = new TUReserveRoom();
                    model.OrderNo = serialNoBll.GetSerialNo("YDPF");//设置订单号

                    float? price = null;
                    // Each room takes the first detail line's after-tax amount, converted through
                    // float. With no detail lines, the cast of null throws.
                    model.Price = Convert.ToDecimal((float)(bookrq.zhOrderDetailses.Count > 0 ? Convert.ToSingle(bookrq.zhOrderDetailses[0].amountAfterTax) : price));
                    if (bookrq.zhOrderDetailses.Count > 0)
                    {
                        string remark = channelName + "线上订单,";
                        for (int j = 0; j < bookrq.zhOrderDetailses.Count; j++)
                        {
                            // Every room row carries the full list of nightly prices, numbered
                            // from one.
                            remark += "第" + (j + 1).ToString() + "天房价:" + bookrq.zhOrderDetailses[j].amountAfterTax + ";";
                        }
                        model.Remark = remark;
                    }
                    model.MainOrderNo = reserve.OrderNo;
                    model.Hotelcode = hotelcode;
                    model.Amount = 1;
                    model.RoomtypeCode = bookrq.roomTypeCode;
                    model.BreakFast = Breakfast;

                    if (medi != null)
                    {
                        model.UnitAccNo = medi.Standard;
                    }
                    else
                    {
                        model.UnitAccNo = mt.CheckinStandard;
                    }

                    model.CreateTime = reserve.CreateTime;
                    // Room states cover more statuses than the order switch. InHouse and
                    // CheckedOut give room states "2" and "3" but leave the order at "0".
                    switch (strState)
                    {
                        case "Confirmed":
                        case "Commit":
                        case "Modify":
                            model.State = "0";
                            break;
                        case "Cancel":
                        case "Cancelled":
                            model.State = "1";
                            break;
                        case "InHouse":
                            model.State = "2";
                            break;
                        case "CheckedOut":
                            model.State = "3";
                            break;
                        case "NoShow":
                            model.State = "4";
                            break;
                        default:
                            model.State = "0";
                            break;
                    }
                    model.IsHandPrice = 1;
                    reserveRooms.Add(model);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds a single room for a flash-stay order, fixed at source "3" and type "7". strState
        /// is fixed at "0", so the room state is always "0".
        /// </summary>
        private void ZhonghuiReserveMode(Zhszbookrq bookrq, TUReserve reserve, List<TUReserveRoom> reserveRooms, IMessage message, string hotelcode)
        {
            try
            {
                ISerialNoBusiness serialNoBll = SpringContextHolder<ISerialNoBusiness>.GetObject("SerialNoBusiness");
                reserve.OrderNo = bookrq.orderId;//设置订单号
                reserve.ThirdOrderNo = bookrq.zhOrderId;//第三方订单号


                reserve.Hotelcode = hotelcode;
                reserve.BatchNo = GetPch(hotelcode);//批次号
                string strState = "0";
                string channelName = "携程";
                reserve.OrderSource = "3";
                reserve.Channel = channelName;
                // Type "7" and source "3" are fixed before GetMedi reads them.
                reserve.OrderType = "7";
                // Deposit, room and ticket amounts are copied from the message without rounding.
                reserve.CreditLimit = bookrq.depositAmount;
                reserve.RoomCreditLimit = bookrq.roomAmount;
                reserve.Gift_flash_limit = bookrq.ticketAmount;

                
                //处理中介和散客
                long? Breakfast = 0;
                UMemberTypeBusiness mtBll;
                TUMemberType mt = new TUMemberType();
                TUMedi medi = OTA.Instance.GetMedi(reserve.OrderSource, reserve.OrderType, hotelcode);
                if (medi != null)
                {
                    reserve.MarketType = "中介";
                    reserve.MediCode = medi.MediCode;
                    reserve.StandardType = medi.StandardType;
                    reserve.Standard = medi.Standard;
                    Breakfast = medi.BreakfastNum == null ? (long?)null : Convert.ToInt64(medi.BreakfastNum);
                }
                else
                {
                    reserve.MarketType = "散客";
                    reserve.StandardType = "1";
                    mtBll = SpringContextHolder<UMemberTypeBusiness>.GetObject("UMemberTypeBusiness");
                    mt = mtBll.SearchUMemberType(new TUMemberType { SystemDefault = "0", HotelCode = hotelcode }, null).FirstOrDefault();
                    reserve.Standard = mt.CheckinStandard;
                }


                reserve.Isgroup = 0;
                {
                    TUReserveRoom model = new TUReserveRoom();
                    // Exactly one room row is produced, whatever the booking holds, and no room
                    // type or price is set on it.
                    model.OrderNo = serialNoBll.GetSerialNo("YDPF");//设置订单号
                    model.MainOrderNo = reserve.OrderNo;
                    model.Hotelcode = hotelcode;
                    model.Amount = 1;
                    model.BreakFast = Breakfast;

                    if (medi != null)
                    {
                        model.UnitAccNo = medi.Standard;
                    }
                    else
                    {
                        model.UnitAccNo = mt.CheckinStandard;
                    }

                    model.CreateTime = reserve.CreateTime;
                    switch (strState)
                    {
                        case "Confirmed":
                        case "Commit":
                        case "Modify":
                            model.State = "0";
                            break;
                        case "Cancel":
                        case "Cancelled":
                            model.State = "1";
                            break;
                        case "InHouse":
                            model.State = "2";
                            break;
                        case "CheckedOut":
                            model.State = "3";
                            break;
                        case "NoShow":
                            model.State = "4";
                            break;
                        default:
                            model.State = "0";
                            break;
                    }
                    model.IsHandPrice = 1;
                    reserveRooms.Add(model);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// First() throws when no order matches, so the null check below never sees null. For a
        /// direct-pay order the pre-authorised deposit line is removed first, and the order is
        /// updated only if that removal reported success.
        /// </summary>
        private void ZhonghuiNewReserveModeByUpdate(Zhszbookrq zhbookrq, TUReserve reserve, IMessage message, string hotelcode)
        {
            UReserveBusiness reserveBll = SpringContextHolder<UReserveBusiness>.GetObject("UReserveBusiness");
            HAccountsBusiness haccountsbll = SpringContextHolder<HAccountsBusiness>.GetObject("HAccountsBusiness");

            reserve = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve { Hotelcode = hotelcode, OrderNo = zhbookrq.orderId, ThirdOrderNo = zhbookrq.zhOrderId }).First();//获取订单状态
            if (reserve != null)
            {
                // A prepaid order ("1") must lose its pre-authorised deposit line before it is
                // converted. Other types are converted directly.
                if (reserve.OrderType == "1")//如果是直连，删除直连押金财务
                {
                    bool issus = haccountsbll.DeleteHAccounts(new THAccounts { No = reserve.OrderNo, HotelCode = hotelcode, BusinessType = "YW-JS-DJ-YSQ" });
                    //更变订单状态 
                    if (issus)
                    {
                        reserve.OrderType = "7";
                        reserve.CreditLimit = zhbookrq.depositAmount;
                        reserve.RoomCreditLimit = zhbookrq.roomAmount;
                        reserve.Gift_flash_limit = zhbookrq.ticketAmount;

                        // A failed update is logged and returns without acknowledging, and the
                        // deposit line is already gone at that point.
                        bool upsus = reserveBll.UpdateUReserve(reserve);
                        if (!upsus)
                        {
                            log.Error("闪住入住支付失败:" + reserve.OrderNo);
                            return;
                        }
                        message.Acknowledge();


                    }

                }
                else
                {
                    // Non-prepaid orders get the same three amounts without any account line being
                    // touched.
                    reserve.OrderType = "7";
                    reserve.CreditLimit = zhbookrq.depositAmount;
                    reserve.RoomCreditLimit = zhbookrq.roomAmount;
                    reserve.Gift_flash_limit = zhbookrq.ticketAmount;

                    bool upsus = reserveBll.UpdateUReserve(reserve);
                    if (!upsus)
                    {
                        log.Error("闪住入住支付失败:" + reserve.OrderNo);
                        return;
                    }
                    message.Acknowledge();
                }
            }
        }

        /// <summary>
        /// 众荟
        /// </summary>
        /// <param name="bookrq">众荟预订单</param>
        /// <param name="message">消息通道</param>
        /// <param name="hotelcode">酒店编码</param>
        private void ZhonghuiUpdateReserve(ZhBookrq bookrq, IMessage message, string hotelcode)
        {
            HHotelBusiness hhotelBll = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
            UReserveBusiness reserveBll = SpringContextHolder<UReserveBusiness>.GetObject("UReserveBusiness");
            UReserveRoomBusiness reserveRoomBll = SpringContextHolder<UReserveRoomBusiness>.GetObject("UReserveRoomBusiness");
            HAccountsBusiness haccountsbll = SpringContextHolder<HAccountsBusiness>.GetObject("HAccountsBusiness");
            IHShiftBusiness shiftBll = SpringContextHolder<IHShiftBusiness>.GetObject("HShiftBusiness");

            string status = bookrq.status;
            string orderNo = bookrq.orderId;
            // The order is searched by number within this hotel.
            List<TUReserve> reserveList = reserveBll.SearchUReserve(new TUReserve { OrderNo = orderNo, Hotelcode = hotelcode });
            if (reserveList.Count > 0)
            {
                // Only the first match is updated.
                TUReserve reserve = reserveList.First();
                // The deposit line is removed by order number across all hotels. It is re-added
                // below only for confirmed prepaid orders.
                haccountsbll.DeleteHAccounts(new THAccounts { No = reserve.OrderNo, BusinessType = "YW-JS-DJ-YSQ" });
                #region 艺龙状态修改 
                // NoShow gives the order state "3" here, the same value the builder uses.
                switch (status)
                {
                    case "Commit":
                    case "Modify":
                    case "Confirmed":
                        reserve.State = "0";
                        break;
                    case "Cancelled":
                    case "Cancel":
                        reserve.State = "1";
                        break;
                    case "NoShow":
                        reserve.State = "3";
                        break;
                    default:
                        reserve.State = "0";
                        break;
                }
                // The night count is recomputed from the message dates, counting whole days only.
                TimeSpan tSpan = bookrq.checkOut - bookrq.checkIn;
                reserve.Daynum = tSpan.Days;
                // Room states change only after the order update succeeds. A failure leaves the
                // message unacknowledged, with the deposit line already removed.
                bool isSucceed = reserveBll.UpdateUReserve(reserve);
                if (isSucceed)
                {
                    // Typed room rows for the order's own hotel are loaded so each can be changed
                    // and written back.
                    List<TUReserveRoom> reserveRoomList = reserveRoomBll.QueryUReserveRoomJob(new TUReserveRoom
                    {
                        Hotelcode = reserve.Hotelcode,
                        MainOrderNo = reserve.OrderNo
                    });

                    // channelName follows the stored order's source and only labels the re-added
                    // deposit line.
                    string channelName = string.Empty;
                    if (reserve.OrderSource == "2")
                    {
                        channelName = "携程";
                    }
                    if (reserve.OrderSource == "3")
                    {
                        channelName = "艺龙";
                    }
                    if (reserve.OrderSource == "4")
                    {
                        channelName = "去哪儿";
                    }
                    //循环修改预约单状态
                    bool isSaveSuc = true;
                    foreach (TUReserveRoom item in reserveRoomList)
                    {

                        switch (status)
                        {
                            case "Commit":
                            case "Modify":
                            case "Confirmed":
                                item.State = "0";
                                break;
                            case "Cancel":
                            case "Cancelled":
                                item.State = "1";
                                break;
                            case "InHouse":
                                item.State = "2";
                                break;
                            case "CheckedOut":
                                item.State = "3";
                                break;
                            case "NoShow":
                                item.State = "4";
                                break;
                            default:
                                item.State = "0";
                                break;
                        }
                        // Stops at the first room that fails. The deposit step below still runs,
                        // but the message is not acknowledged.
                        if (!reserveRoomBll.UpdateUReserveRoom(item))
                        {
                            isSaveSuc = false;
                            break;
                        }
                    }



                    // The deposit line is re-added only for a confirmed prepaid order, using the
                    // CreditLimit kept on the stored order.
                    if (reserve.State == "0" && reserve.OrderType == "1")
                    {
                        THAccounts account = new THAccounts();
                        account.HotelCode = reserve.Hotelcode;
                        account.No = reserve.OrderNo;
                        account.ConsumeTime = reserve.CreateTime;
                        account.BusinessType = "YW-JS-DJ-YSQ";
                        account.BusinessDetail = channelName + "直连预订金";
                        account.Money = reserve.CreditLimit;
                        account.Num = 1;
                        // A hotel without an open shift throws here. This method has no catch, so
                        // ZhongHuiAction's catch logs the error and the message stays
                        // unacknowledged.
                        string classNo = shiftBll.SearchHShift(new THShift { Whether = 0, Hotelcode = reserve.Hotelcode }, null).FirstOrDefault().No;
                        account.ClassNo = classNo;
                        account.Creater = "System";
                        account.CreateTime = DateTime.Now;
                        account.PaymentMethod = "ZFFS-YSQ";
                        haccountsbll.SaveHAccounts(account);
                    }

                    if (isSaveSuc)
                    {
                        message.Acknowledge();
                    }
                }
                #endregion
            }
            else
            {
                // An order that is not stored for this hotel is acknowledged and dropped.
                message.Acknowledge();
            }
        }


        /// <summary>
        /// 获取批次号
        /// </summary>
        /// <returns></returns>
        private string GetPch(string hotelCode)
        {
            // Returns a five-character batch number and advances the stored YDPCH counter by one.
            // SerialFactor is read as "yyyyMMdd" followed by a counter. Characters 6 to 10 are the
            // two day digits plus a three-digit counter, so a factor ending in day 15 with counter
            // 007 yields "15007".
            string pch = string.Empty;
            ISerialNoBusiness serialNoBll = SpringContextHolder<ISerialNoBusiness>.GetObject("SerialNoBusiness");//系统流水号service
            THSerial serial = new THSerial { SerialCode = Constants.YDPCH, Id = null, HotelCode = hotelCode };
            // FirstOrDefault gives null when the hotel has no YDPCH serial, and the next line then
            // throws.
            THSerial serialModel = serialNoBll.SearchSerial(serial).FirstOrDefault();
            string cuTime = serialModel.SerialFactor.ToString();
            // Substring needs at least 11 characters in the factor; a shorter value throws
            // ArgumentOutOfRangeException.
            string pcTime = cuTime.Substring(6, 5);
            string ss = DateTime.Now.ToString("yyyyMMdd");
            // The first eight characters are compared with today's date in yyyyMMdd form.
            string tm = cuTime.Substring(0, 8);
            // If the stored date part is today, the current counter is used as it stands.
            // Otherwise the factor restarts at today's date followed by "001", so the first batch
            // of a day ends in "001".
            if (ss == tm)
            {
                pch = pcTime;
            }
            else
            {
                // The factor becomes today's date followed by 001, eleven digits in all.
                serialModel.SerialFactor = Convert.ToInt64(ss + "001");
                serialNoBll.UpdateSerial(serialModel);
                // Characters 6 to 10 of the new factor are the day digits followed by 001, for
                // example "15001" on the 15th.
                pch = serialModel.SerialFactor.ToString().Substring(6, 5);
            }

            // Runs on both branches, so the value just returned is never handed out twice. It also
            // writes the factor a second time on the day-rollover branch.
            serialModel.SerialFactor = serialModel.SerialFactor == null ? (long?)null : serialModel.SerialFactor + 1;
            // The counter is stored one higher after every call. A stored factor ending in 15007
            // returns "15007" and leaves the factor ending in 15008.
            serialNoBll.UpdateSerial(serialModel);
            return pch;
        }
        #endregion
    }
}
