/*
 * Handles XML requests from outside systems. Each public entry point parses the incoming message
 * and checks its required fields. It then reads or writes guest, member or reservation records
 * through BusinessDataAccessFacade.BusinessFacade and returns an XML reply built by SerialZe, with
 * result "0" on success or "1" plus the exception text on failure. Validation works by throwing,
 * so the first failed check ends the request in the catch block. BusinessOpen asks the cloud hotel
 * service which features are open for the local hotel and records the answers in static
 * collections.
 */
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Hotel;
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using MELREVIO.Server.Core.Common.Models;
using MELREVIO.Server.Models.CloundHotelService;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using MELREVIO.Server.Service.WeiWang;
using System.Collections;
using MELREVIO.Server.Service.MsgPush;
using log4net;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Service.CloundHotelService;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.NewModel.XieZhu;
using MELREVIO.Server.Business.Hotel;
using System.Reflection;
using System.Data;


namespace MELREVIO.Server.Service.Common
{
    public partial class ThirdpartyService : BaseService, IThirdpartyService
    {
        private ILog log = LogManager.GetLogger(typeof(ThirdpartyService));

        /// <summary>
        /// Returns true when at least one reservation matches the request's orderId with State "1".
        /// Any exception from the search is swallowed and also yields false, so a false result does
        /// not tell a caller whether the search failed or simply found nothing.
        /// </summary>
        public bool AtuoCancle(MELREVIO.Server.NewModel.WeiWang.Request.cancelBookrq ureserve)
        {
            try
            {
                bool dos = false;
                if (BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new MELREVIO.Server.Models.User.TUReserve() { OrderNo = ureserve.orderId, State = "1" }).Count() > 0)
                {
                    dos = true;
                }
                return dos;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private bool SaveZhongHuiOrderAuditingLogs(MELREVIO.Server.Models.User.TUReserve tureserve)
        {
            MELREVIO.Server.Models.User.TUCheckInLog lo = new MELREVIO.Server.Models.User.TUCheckInLog();
            string ordersource = tureserve.OrderSource;
            lo.OrderNo = tureserve.OrderNo;
            string hoel = tureserve.Hotelcode;
            string ordertye = tureserve.OrderType;
            lo.Price = 0;
            lo.Creater = "system";
            lo.Name = tureserve.Name;
            lo.CreateTime = DateTime.Now;
            lo.Ip = "127.0.0.1";
            lo.RoomNo = string.Empty;
            MELREVIO.Server.Common.Constants.Businesstype bty;
            MELREVIO.Server.Common.Constants.YdddLog ylog;
            // OrderSource "1" selects one label; every other value, including null, selects the
            // second label.
            string dss = tureserve.OrderSource == "1" ? "微预订" : "官网";
            // Only State "0" (new order) and "1" (expected arrival/departure) set BusinessDetail
            // and BusinessType; both cases use the booking business type.
            switch (tureserve.State)
            {
                case "0":
                    bty = MELREVIO.Server.Common.Constants.Businesstype.预订;
                    ylog = MELREVIO.Server.Common.Constants.YdddLog.新订单;
                    lo.BusinessDetail = dss + bty + "（" + ylog + ":" + lo.OrderNo + ",结果:成功)";
                    lo.BusinessType = Logtype.GetBusinesstype(bty.ToString(), ylog.ToString());
                    break;
                case "1":
                    bty = MELREVIO.Server.Common.Constants.Businesstype.预订;
                    ylog = MELREVIO.Server.Common.Constants.YdddLog.预抵离;
                    lo.BusinessDetail = dss + bty + "（" + ylog + ":" + lo.OrderNo + ",结果:成功)";
                    lo.BusinessType = Logtype.GetBusinesstype(bty.ToString(), ylog.ToString());
                    break;
            }
            lo.HotelCode = hoel;
            // Bigbusinesstype is the first two characters of the code from
            // Logtype.GetBusinesstype, so that code must be at least two characters long or
            // Substring throws.
            lo.Bigbusinesstype = lo.BusinessType.Substring(0, 2);
            return BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(lo);
        }

        /// <summary>
        /// 十一：同步pms会员档案信息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string createGuest(string message)
        {
            // Creates a guest archive only when no guest with the same name and certificate number
            // already exists. A match, a failed save, a bad date or number, or malformed XML all
            // end in the catch block, which returns result "1" with the exception message
            // appended.
            string str = string.Empty;
            try
            {
                NewModel.XieZhu.Base.Context con = new NewModel.XieZhu.Base.Context();
                XmlSerializer xmlserzire = new XmlSerializer(typeof(MELREVIO.Server.NewModel.XieZhu.Base.request));
                StringReader read = new StringReader(message);
                // Deserialize throws on XML that does not fit the request type; the catch turns
                // that into a failure reply.
                MELREVIO.Server.NewModel.XieZhu.Base.request re = (MELREVIO.Server.NewModel.XieZhu.Base.request)xmlserzire.Deserialize(read);
                // The checks run in order (name, cert_no, sex, nation), so only the first missing
                // field is reported.
                if (string.IsNullOrEmpty(re.guests.name))
                {
                    throw new Exception("姓名不能为空:必填！");
                }
                if (string.IsNullOrEmpty(re.guests.cert_no))
                {
                    throw new Exception("证件号不能为空:必填！");
                }
                if (string.IsNullOrEmpty(re.guests.sex))
                {
                    throw new Exception("性别不能为空:必填！");
                }
                if (string.IsNullOrEmpty(re.guests.nation))
                {
                    throw new Exception("民族代码不能为空:必填！");
                }
                // Duplicate detection uses name plus certificate number. The same person under a
                // different certificate number is treated as a new guest.
                var guests = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new MELREVIO.Server.Models.User.TUGuest() { Name = re.guests.name, CertNo = re.guests.cert_no });
                if (!guests.Any())
                {
                    MELREVIO.Server.Models.User.TUGuest guest = new Models.User.TUGuest();
                    guest.BlackTime = DateTime.Now;
                    // Id is cleared before the save. The photo step below reads guest.Id after
                    // SaveUGuest, so it depends on the save writing the new id back onto this
                    // object.
                    guest.Id = null;
                    // The archive number comes from the serial number generator under the UGUEST
                    // key, one new number per created guest.
                    guest.ArchivesNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.UGUEST);
                    guest.Address = re.guests.address;
                    // Birthday is optional. When present, Convert.ToDateTime throws on text it
                    // cannot parse, and the request fails before anything is saved.
                    if (!string.IsNullOrEmpty(re.guests.birthday))
                        guest.Birthday = Convert.ToDateTime(re.guests.birthday);
                    // Sex must be numeric text that fits in Int16, such as "1". Text like "M"
                    // makes Convert.ToInt16 throw, which leads to the failure reply.
                    guest.Sex = Convert.ToInt16(re.guests.sex);
                    guest.Weixin = re.guests.weixin;
                    guest.Qq = re.guests.qq;
                    guest.CertNo = re.guests.cert_no;
                    guest.Name = re.guests.name;
                    guest.Mobile = re.guests.mobile;
                    guest.Email = re.guests.email;
                    guest.Nationality = re.guests.nationality;
                    guest.Nation = re.guests.nation;
                    guest.Hobby = re.guests.hobby;
                    guest.Company = re.guests.company;
                    guest.CarNo = re.guests.car_no;
                    guest.Remark = re.guests.remark;
                    long id = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SaveUGuest(guest);
                    // The id returned by SaveUGuest is turned into a success flag by longtobool; a
                    // false flag is reported as a database save failure.
                    bool ue = id.longtobool();
                    if (ue)
                    {
                        // Photos are optional. They are stored only after the guest row is saved,
                        // as blobs against table t_u_guest under the new archive id.
                        if (re.guests.photho != null && re.guests.photho.Count() > 0)
                        {
                            long bid = long.Parse(guest.Id.ToString());  //档案Id
                            IHotelService hotelService = SpringContextHolder<IHotelService>.GetObject("HotelService");
                            hotelService.SaveBlobFile("t_u_guest", bid, "宾客相片", re.guests.photho);     //存储宾客图片
                            bool dd = bid.longtobool();
                        }
                        MELREVIO.Server.NewModel.XieZhu.Base.Context result = new NewModel.XieZhu.Base.Context();
                        // Success is result "0"; no guest data is echoed back.
                        result.result = "0";
                        result.resMessage = "成功";
                        str = SerialZe(typeof(NewModel.WeiWang.Base.Context), result);
                    }
                    else
                    {
                        throw new Exception("保存数据库失败");
                    }
                }
                else
                {
                    throw new Exception("该客户资料已经系统中存在!");
                }
            }
            catch (Exception ex)
            {
                MELREVIO.Server.NewModel.XieZhu.Base.Context result = new NewModel.XieZhu.Base.Context();
                result.result = "1";
                result.resMessage = "失败" + ex.Message;
                str = SerialZe(typeof(NewModel.WeiWang.Base.Context), result);
            }
            return str;
        }

        public string selectGuest(string message)
        {
            // Returns one page of guests from SearchCheckInUGuest with an empty filter, so no
            // field of the request narrows the search. startcount is passed both to the PageUtil
            // constructor and as PageIndex, and number is used as Pagesize. For example,
            // startcount "2" and number "20" ask for page index 2 with 20 rows per page.
            // Non-integer text makes int.Parse throw and produces the failure reply.
            string str = string.Empty;
            MELREVIO.Server.NewModel.XieZhu.Base.Context result = new NewModel.XieZhu.Base.Context();
            try
            {
                XmlSerializer xmlserzire = new XmlSerializer(typeof(MELREVIO.Server.NewModel.XieZhu.Base.request));
                StringReader read = new StringReader(message);
                MELREVIO.Server.NewModel.XieZhu.Base.request re = (MELREVIO.Server.NewModel.XieZhu.Base.request)xmlserzire.Deserialize(read);
                if (string.IsNullOrEmpty(re.selectGuest.startcount))
                {
                    throw new Exception("第几页开始不能为空：必填！");
                }
                if (string.IsNullOrEmpty(re.selectGuest.number))
                {
                    throw new Exception("每页条数不能为空:必填！");
                }
                var guests = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchCheckInUGuest(new MELREVIO.Server.Models.User.TUGuest(), new MELREVIO.Server.Models.Utils.PageUtil(int.Parse(re.selectGuest.startcount)) { PageIndex = int.Parse(re.selectGuest.startcount), Pagesize = int.Parse(re.selectGuest.number) }).ToList();

                result.result = "0";
                result.resMessage = "成功";
                result.Body = new NewModel.XieZhu.Base.Body();
                result.Body.guestList = new List<NewModel.XieZhu.Response.guestDetail>();
                // Each guest maps one-to-one onto a guestDetail. Sex and Birthday are sent as
                // their ToString text, so the birthday format follows the server's current
                // culture.
                foreach (var n in guests)
                {
                    NewModel.XieZhu.Response.guestDetail detail = new NewModel.XieZhu.Response.guestDetail();
                    detail.name = n.Name;
                    detail.cert_type = n.CertType;
                    detail.cert_no = n.CertNo;
                    detail.sex = n.Sex.ToString();
                    detail.mobile = n.Mobile;
                    detail.birthday = n.Birthday.ToString();
                    detail.email = n.Email;
                    detail.qq = n.Qq;
                    detail.weixin = n.Weixin;
                    detail.nationality = n.Nationality;
                    detail.hobby = n.Hobby;
                    detail.nation = n.Nation;
                    detail.company = n.Company;
                    detail.address = n.Address;
                    detail.car_no = n.CarNo;
                    detail.remark = n.Remark;
                    result.Body.guestList.Add(detail);
                }
                str = SerialZe(typeof(NewModel.WeiWang.Base.Context), result);
            }
            catch (Exception ex)
            {
                result.result = "1";
                result.resMessage = "失败" + ex.Message;
                str = SerialZe(typeof(NewModel.WeiWang.Base.Context), result);
            }
            return str;
        }

        /// <summary>
        /// 十二：设备端发送实时服务消息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string sendService(string message)
        {
            // Requires hotelcode and message. It then pushes the message text as a GuestServiceMsg
            // to both the MsgPush and MsgPushGateway modules for that hotel through
            // ChannelManager.Instance. Success only means the push call returned without throwing.
            string str = string.Empty;
            MELREVIO.Server.NewModel.XieZhu.Base.Context result = new NewModel.XieZhu.Base.Context();
            try
            {
                XmlSerializer xmlserzire = new XmlSerializer(typeof(MELREVIO.Server.NewModel.XieZhu.Base.request));
                StringReader read = new StringReader(message);
                MELREVIO.Server.NewModel.XieZhu.Base.request re = (MELREVIO.Server.NewModel.XieZhu.Base.request)xmlserzire.Deserialize(read);
                if (string.IsNullOrEmpty(re.serviceMessage.hotelcode))
                {
                    throw new Exception("酒店代码不能为空:必填！");
                }
                if (string.IsNullOrEmpty(re.serviceMessage.message))
                {
                    throw new Exception("消息体不能为空:必填！");
                }

                MsgPush.ChannelManager.Instance.PushNotificationMsg(re.serviceMessage.message, global::MsgPush.Contract.Enums.MsgType.GuestServiceMsg, new List<global::MsgPush.Contract.Enums.Module> { global::MsgPush.Contract.Enums.Module.MsgPush, global::MsgPush.Contract.Enums.Module.MsgPushGateway }, "PassengerControl", re.serviceMessage.hotelcode, "无动作");
                result.result = "0";
                result.resMessage = "成功";
                str = SerialZe(typeof(MELREVIO.Server.NewModel.WeiWang.Base.Context), result);
            }
            catch (Exception ex)
            {
                result.result = "1";
                result.resMessage = "失败" + ex.Message;
                str = SerialZe(typeof(MELREVIO.Server.NewModel.WeiWang.Base.Context), result);
            }
            return str;
        }

        /// <summary>
        /// Serializes obj with an XmlSerializer for the given type into a memory stream and returns
        /// the resulting text decoded as UTF-8. Every reply in this class is produced here.
        /// </summary>
        public string SerialZe(Type type, object obj)
        {
            MemoryStream Stream = new MemoryStream();
            XmlSerializer xml = new XmlSerializer(type);
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();//创建XML序列化命名空间
            // Mapping the empty prefix to the empty namespace stops the serializer from writing
            // its default xsi and xsd declarations on the root element.
            namespaces.Add("", "");//在构造函数中添加一个默认的命名空间。
            //序列化对象
            xml.Serialize(Stream, obj, namespaces);

            // The stream must be rewound after Serialize leaves it at the end; otherwise ReadToEnd
            // returns an empty string.
            Stream.Position = 0;
            // Serializing to a Stream writes UTF-8 by default, so the reader decodes with UTF-8
            // and drops the byte order mark it detects.
            StreamReader sr = new StreamReader(Stream, System.Text.UTF8Encoding.UTF8);
            string str = sr.ReadToEnd();

            sr.Dispose();
            Stream.Dispose();
            return str;

        }

        public string SetMemberCoustomerNew(string message)
        {
            // Parses the message into a DataSet and turns every SUVERL row into a third-party
            // charge for a member card. All charges are saved as one batch through
            // SaveConllection_thirds. str holds each row's Source; after the loop, the last row's
            // Source picks the reply shape. "Melrevio_wx" or "Melrevio_gw" get a serialized
            // Context with member details, and any other source gets a fixed Context/Msg document
            // with ID OK or ERR.
            string str = string.Empty;
            string type = string.Empty;
            MELREVIO.Server.NewModel.WeiWang.Base.Context result = new MELREVIO.Server.NewModel.WeiWang.Base.Context();
            try
            {
                StringReader stream = new StringReader(message);
                XmlTextReader reader = new XmlTextReader(stream);
                // With no resolver, the reader does not fetch external resources, such as DTDs,
                // that the message refers to.
                reader.XmlResolver = null;
                DataSet ds = new DataSet();
                // ReadXml infers tables and columns from element names. The loop below needs a
                // SUVERL table with columns acc_no, hotel_code, ConstumeMoney, Source, password,
                // score and third_order; a missing column makes the row indexer throw, which
                // yields an error reply.
                ds.ReadXml(reader);
                List<MELREVIO.Server.Models.User.TUMember> listtel = new List<Models.User.TUMember>();
                // Every row is checked and converted before anything is saved, so one bad row
                // rejects the whole batch.
                for (int i = 0; i < ds.Tables["SUVERL"].Rows.Count; i++)
                {
                    string cardno = ds.Tables["SUVERL"].Rows[i]["acc_no"].ToString();
                    string hotelcode = ds.Tables["SUVERL"].Rows[i]["hotel_code"].ToString();
                    string conmoney = ds.Tables["SUVERL"].Rows[i]["ConstumeMoney"].ToString();
                    str = ds.Tables["SUVERL"].Rows[i]["Source"].ToString();
                    string password = ds.Tables["SUVERL"].Rows[i]["password"].ToString();
                    int score = 0;
                    // An empty score counts as 0; otherwise it must be integer text, for example
                    // "150" gives 150.
                    score = string.IsNullOrEmpty(ds.Tables["SUVERL"].Rows[i]["score"].ToString()) ? 0 : int.Parse(ds.Tables["SUVERL"].Rows[i]["score"].ToString());
                    string thirdorder = ds.Tables["SUVERL"].Rows[i]["third_order"].ToString();
                    if (string.IsNullOrEmpty(cardno))
                    {
                        throw new Exception("会员卡号不能为空:必填!");
                    }
                    if (string.IsNullOrEmpty(hotelcode))
                    {
                        throw new Exception("宾馆代码不能为空:必填!");
                    }
                    // A positive amount needs the card password; a zero or negative amount may
                    // come without one.
                    if ((float.Parse(conmoney)) > 0 && string.IsNullOrEmpty(password))
                    {
                        throw new Exception("消费金额大于零,会员卡密码不能为空:必填!");
                    }
                    if (string.IsNullOrEmpty(conmoney))
                    {
                        throw new Exception("消费金额不能为空:必填!");
                    }
                    if (string.IsNullOrEmpty(str))
                    {
                        throw new Exception("消费来源不能为空:必填!");
                    }
                    if (string.IsNullOrEmpty(thirdorder))
                    {
                        throw new Exception("第三方订单号不能为空:必填！");
                    }
                    // Source must also be accepted by IsThirdSource.
                    if (!IsThirdSource(str))
                    {
                        throw new Exception("该第三方没有授权请咨询授权！");
                    }
                    // The incoming hotel_code is the cloud-side QlyHotelCode and is mapped to the
                    // local HotelCode. SingleOrDefault throws if two hotels share that code, and
                    // no match is rejected just below.
                    var tHHotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new Models.Hotel.THHotel() { QlyHotelCode = hotelcode }).SingleOrDefault();
                    if (tHHotel != null)
                    {
                        hotelcode = tHHotel.HotelCode;
                    }
                    else
                    {
                        throw new Exception("该酒店的酒店代码不数据当前pms系统请核实！");
                    }
                    // Source and the prefix of Thirdorder both use the GetThirdChinese text for
                    // the source, so the stored order reference is that text, a fixed label and
                    // the third_order value.
                    MELREVIO.Server.Models.User.TUMember member = new Models.User.TUMember
                    {
                        HotelCode = hotelcode,
                        CardNo = cardno,
                        Source = GetThirdChinese(str),
                        Password = password,
                        Thirdmoney = decimal.Parse(conmoney),
                        Thirdscore = score,
                        Thirdorder = GetThirdChinese(str) + "第三方挂账" + thirdorder,
                    };
                    listtel.Add(member);
                }
                // The account service is resolved from the Spring container under the name
                // "HotelService" and saves the whole list in one call.
                IHAccounts clous = SpringContextHolder<IHAccounts>.GetObject("HotelService");
                clous.SaveConllection_thirds(listtel);
                if (str == "Melrevio_wx" || str == "Melrevio_gw")
                {
                    // Only the first row's member is looked up and echoed back, even when the
                    // batch has several rows. First throws when no member matches, which produces
                    // the error reply.
                    var member = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new Models.User.TUMember { HotelCode = listtel.First().HotelCode, CardNo = listtel.First().CardNo }).First();

                    result.result = "0";
                    result.resMessage = "成功";
                    result.Body = new NewModel.WeiWang.Base.Body();
                    result.Body.memberinfoResp = new NewModel.WeiWang.Response.memberinfoResp();
                    // The member's local hotel code is translated back to the QlyHotelCode that
                    // the caller sent in.
                    result.Body.memberinfoResp.hotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new Models.Hotel.THHotel { HotelCode = member.HotelCode }).First().QlyHotelCode;
                    result.Body.memberinfoResp.name = member.Name;
                    result.Body.memberinfoResp.money = member.ConsumeMoney.ToString();
                    // idNumber is always returned empty.
                    result.Body.memberinfoResp.idNumber = string.Empty;
                    result.Body.memberinfoResp.cardNumber = member.CardNo;
                    result.Body.memberinfoResp.mobile = member.Tel;
                    result.Body.memberinfoResp.integral = member.TotalScore.ToString();
                    result.Body.memberinfoResp.memberTypeCode = member.MemberType;
                    // The member type name is looked up by hotel and type code; First throws if
                    // that type is missing.
                    result.Body.memberinfoResp.memberTypeName = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new Models.User.TUMemberType { HotelCode = member.HotelCode, TypeCode = member.MemberType }, null).First().TypeName;
                    result.Body.memberinfoResp.memberCode = member.AccNo;
                    result.Body.memberinfoResp.orderid = member.Thirdorder;
                    type = SerialZe(typeof(NewModel.WeiWang.Base.Context), result);
                    return type;
                }
                // Sources other than the two named ones receive this fixed XML with Msg ID "OK".
                string aaa = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                aaa = aaa + "<Msg ID=\"OK\">成功</Msg>";
                aaa = aaa + "</Context>";
                return aaa;
            }
            catch (Exception esf)
            {
                // str is only set once a row is read, so failures before that point (bad XML,
                // missing table) fall through to the plain Msg form with ID "ERR".
                if (str == "Melrevio_wx" || str == "Melrevio_gw")
                {
                    result.result = "1";
                    result.resMessage = "失败" + esf.Message;
                    type = SerialZe(typeof(NewModel.WeiWang.Base.Context), result);
                    return type;
                }
                string aaa = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                aaa = aaa + "<Msg ID=\"ERR\">失败" + esf.Message + "</Msg>";
                aaa = aaa + "</Context>";
                return aaa;
            }
        }
    }

    /// <summary>
    /// XML payload with root element IntegralRoomTargetUplod that carries a list of room targets
    /// and an action string.
    /// </summary>
    [Serializable]
    [XmlRoot("IntegralRoomTargetUplod")]
    public class UploadIntegralRoomTarget
    {
        /// <summary>
        /// 房间相关
        /// </summary>
        public List<integralRoomTarget> IntegralRoomTargets { get; set; }

        /// <summary>
        /// 同步状态
        /// </summary>
        public string Action { get; set; }
    }

    /// <summary>
    /// One room target entry, keyed by hotel code, activity id, a numeric target type with its
    /// code, and the PMS-local id.
    /// </summary>
    public class integralRoomTarget
    {
        public string HotelCode { get; set; }

        /// <summary>
        /// 活动编号
        /// </summary>
        /// <value>
        /// The aactivities identifier.
        /// </value>
        public string AactivitiesId { get; set; }

        public short TargetType { get; set; }

        public string TargetCode { get; set; }

        /// <summary>
        /// PMS本地标识符
        /// </summary>
        /// <value>
        /// The pms id.
        /// </value>
        public long PmsId { get; set; }
    }

    /// <summary>
    /// Holds process-wide feature flags fetched from the cloud hotel service: IsOpenAB fills
    /// OpenABHotelList and IsRing adds RingBusiness to business_has. Both use the first local hotel
    /// with a non-blank QlyHotelCode and do nothing when there is none. Both block the calling
    /// thread with sleeps after the call.
    /// </summary>
    public class BusinessOpen
    {
        /// <summary>
        /// A single shared instance; its instance methods write to the static collections.
        /// </summary>
        public readonly static BusinessOpen busopen = new BusinessOpen();
        private static ILog log = LogManager.GetLogger(typeof(BusinessOpen));

        /// <summary>
        /// 业务开启
        /// </summary>
        public static Hashtable business_has = new Hashtable();

        /// <summary>
        /// 已开启AB业务的酒店
        /// </summary>
        public static List<string> OpenABHotelList = new List<string>();

        /// <summary>
        /// 是否已开启AB业务
        /// </summary>
        public void IsOpenAB()
        {
            // Sends the hotel's QlyHotelCode to isOpenHotelABBill and walks
            // results/data/hotelservice in the reply. Each hotelservice whose flag is "1" has its
            // hotel code appended to OpenABHotelList; any other flag is logged with its remark.
            // Codes are appended on every call, so calling it twice can list a hotel twice.
            HHotelBusiness hotelbun = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
            // Find returns the first hotel with a non-blank QlyHotelCode, or null when there is
            // none.
            THHotel th = hotelbun.SearchHHotel(new THHotel())
                .Find(x =>
                {
                    if (string.IsNullOrWhiteSpace(x.QlyHotelCode))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                });
            if (th != null)
            {
                StringBuilder interfaceRequest = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                interfaceRequest.Append("<request>");
                interfaceRequest.AppendFormat("<hotelCode>{0}</hotelCode>", th.QlyHotelCode);
                interfaceRequest.Append("</request>");

                HotelServiceClient client = new HotelServiceClient();
                try
                {
                    string syyyz = client.isOpenHotelABBill(interfaceRequest.ToString());
                    XmlDocument xml = new XmlDocument();
                    xml.LoadXml(syyyz);
                    XmlNode res = xml.SelectSingleNode("results");
                    XmlNode data = res.SelectSingleNode("data");
                    XmlNodeList hotelservice = data.SelectNodes("hotelservice");
                    foreach (XmlNode res11 in hotelservice)
                    {
                        // Children are read by position, not by name: first the hotel code, second
                        // the flag, third the remark. The reply must keep that order.
                        XmlNode resjd = res11.ChildNodes.Item(0);
                        XmlNode resyyyz = res11.ChildNodes.Item(1);
                        XmlNode resyyms = res11.ChildNodes.Item(2);
                        string ins = resyyyz.InnerText;
                        if (ins == "1")
                        {
                            OpenABHotelList.Add(resjd.InnerText);
                        }
                        else
                        {
                            log.Info(resjd.InnerText + "模拟系统业务未开通：" + resyyms.InnerText);
                        }
                    }

                }
                catch (Exception ex)
                {
                    // A failed call or parse is only logged and waits an extra 2 seconds, on top
                    // of the 2-second sleep that follows every call.
                    Thread.Sleep(2000);
                    log.Error("模拟系统状态下云端网络不通，请检测网络状况");
                }
                Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// 是否开启来电弹屏
        /// </summary>
        public void IsRing()
        {
            // Flattens the reply into mh. Direct children of results are added by name; for data,
            // the children of its first child are added instead. mh must end up with keys isopen,
            // number and remark. A missing key throws KeyNotFoundException, and a repeated name
            // makes Add throw; both are caught and logged as a network failure.
            Dictionary<string, string> mh = new Dictionary<string, string>();
            HHotelBusiness hotelbun = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
            THHotel th = hotelbun.SearchHHotel(new THHotel())
                .Find(x =>
                {
                    if (string.IsNullOrWhiteSpace(x.QlyHotelCode))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                });
            if (th != null)
            {
                StringBuilder interfaceRequest = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                interfaceRequest.Append("<request>");
                interfaceRequest.AppendFormat("<hotelCode>{0}</hotelCode>", th.QlyHotelCode);
                interfaceRequest.Append("</request>");

                HotelServiceClient client = new HotelServiceClient();
                try
                {
                    string syyyz = client.isOpenHotelservice(interfaceRequest.ToString());
                    XmlDocument xml = new XmlDocument();
                    xml.LoadXml(syyyz);
                    XmlNode res = xml.SelectSingleNode("results");
                    XmlNodeList data = res.ChildNodes;
                    foreach (XmlNode itm in data)
                    {
                        if (itm.Name == "data")
                        {
                            XmlNode da = itm.ChildNodes.Item(0);
                            foreach (XmlNode cd in da.ChildNodes)
                            {
                                mh.Add(cd.Name, cd.InnerText);
                            }
                        }
                        else
                        {
                            mh.Add(itm.Name, itm.InnerText);
                        }
                    }
                    // isopen "0" logs that the service is not opened; any other value with number
                    // 0 or less logs too few stations.
                    if (mh["isopen"] == "0")
                    {
                        log.Info("来电弹屏业务未开通：" + mh["remark"]);
                    }
                    else if (Convert.ToInt32(mh["number"]) <= 0)
                    {
                        log.Error("来电弹屏业务站点数不足!");
                    }
                    // The flag is set only for isopen "1" and a positive number. For example, "1"
                    // with "3" adds RingBusiness, while "1" with "0" only logs. A second
                    // successful call finds the key already present, so Hashtable.Add throws into
                    // the catch.
                    if (mh["isopen"] == "1" && Convert.ToInt32(mh["number"]) > 0)
                    {
                        business_has.Add("RingBusiness", true);
                    }
                }
                catch (Exception ex)
                {
                    log.Error("来电弹屏云端网络不通，请检测网络状况");
                    // Failures wait 30 seconds here and another 30 after, so one failed call
                    // blocks for about a minute.
                    Thread.Sleep(30000);
                }
                Thread.Sleep(30000);
            }
        }
    }


}
