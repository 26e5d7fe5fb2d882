/*
 * Declares a WCF contract that exposes each operation as an HTTP endpoint: WebInvoke maps a fixed
 * URL segment plus query-string values to the method arguments, and each reply is serialized as
 * bare XML. Most operations take a single string named message and return a string, so request and
 * response payloads are opaque text whose format is set by the implementing service. No operation
 * sets an HTTP method, so WebInvoke's default of POST applies throughout, yet no argument is read
 * from the request body. The contract holds no state and declares no call order between
 * operations.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;

namespace MELREVIO.Server.Service.Common
{
    /// <summary>
    /// The WebInvoke routes only take effect when the host exposes this contract through a web HTTP
    /// binding with the web behavior; without it the UriTemplate settings are ignored and the
    /// operations are reached as ordinary SOAP operations.
    /// </summary>
    [ServiceContract]
    public interface IThirdpartyService
    {
        #region 房态
        /// <summary>
        /// Reached at QueryUOrderAcc?message=...; the template variable must name a method
        /// parameter or WCF rejects the contract when the service opens, and callers must
        /// URL-encode the message text because characters such as &amp; or # would otherwise split
        /// or cut the query string.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
      UriTemplate = "QueryUOrderAcc?message={message}")]
        string QueryUOrderAcc(string message);
        /// <summary>
        /// Because the response format is Xml with a bare body, the returned string is written by
        /// the data contract serializer as one string element rather than as raw text, so XML
        /// content inside it reaches the caller escaped within that element.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
           UriTemplate = "GetOrder?message={message}")]
        string GetOrder(string message);
        /// <summary>
        /// Each UriTemplate must be unique for a given HTTP method, and every operation here uses
        /// the default POST, so adding another operation with a template such as
        /// InsertMemberGuest?message={message} makes the service fail when it opens.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "InsertMemberGuest?message={message}")]
        string InsertMemberGuest(string message);
        /// <summary>
        /// 入会
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GetMember?message={message}")]
        string GetMember(string message);

        /// <summary>
        /// 获取会员类型
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GetMemberType?message={message}")]
        string GetMemberType(string message);

        /// <summary>
        /// 扣余额
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SetMemberMoney?money={money}")]
        string SetMemberMoney(string money);

        /// <summary>
        /// 是否换房
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SetExchange?message={message}")]
        string SetExchange(string message);

        /// <summary>
        /// Callers address the route string, not the method name: renaming the method leaves the
        /// URL unchanged, while editing the UriTemplate text breaks every client that builds the
        /// SetActive?message= address.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SetActive?message={message}")]
        string SetActive(string message);

        /// <summary>
        /// Has the same single-string signature as SetMemberCoustomerNew further down; the two
        /// differ only by route, so changing one route does not affect callers of the other.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SetMemberCoustomer?message={message}")]
        string SetMemberCoustomer(string message);

        /// <summary>
        /// 换卡
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SetExchangeMemberCardNo?message={message}")]
        string SetExchangeMemberCardNo(string message);

        /// <summary>
        /// 销会
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SetExchangeMemberCancel?message={message}")]
        string SetExchangeMemberCancel(string message);

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SetExchangeMemberPassword?message={message}")]
        string SetExchangeMemberPassword(string message);
        /// <summary>
        /// 扣协议账户
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SetUnitPotoCol?message={message}")]
        string SetUnitPotoCol(string message);
        /// <summary>
        /// 处理账务
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SetUnitCollection?message={message}")]
        string SetUnitCollection(string message);
        /// <summary>
        /// 获取协议余额
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GetUnitAccount?message={message}")]
        string GetUnitAccount(string message);
        /// <summary>
        /// 等级积分
        /// </summary>
        /// <param name="dcmessage"></param>
        /// <param name="jsmessage"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SetUnitAccount?dcmessage={dcmessage}&jsmessage={jsmessage}")]
        string SetUnitAccount(string dcmessage, string jsmessage);

        /// <summary>
        /// Unlike most operations, the query key is hotelname, so the URL is
        /// GethHotelcode?hotelname=...; a caller sending message= instead leaves the argument null,
        /// because query keys that match no template variable are not bound.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GethHotelcode?hotelname={hotelname}")]
        string GethHotelcode(string hotelname);

        /// <summary>
        /// The result comes back only as a string, so any success or failure signal must be carried
        /// inside that text; the contract declares no fault contracts and no separate status value.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "Setaccounts?message={message}")]
        string Setaccounts(string message);

        /// <summary>
        /// 酒水、附加消费、休闲、消费小票打印
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SetMediPotolCol?message={message}")]
        string SetMediPotolCol(string message);

        /// <summary>
        /// 查询房价
        /// </summary>
        /// <param name="hotelcode"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "Getstandard?hotelcode={hotelcode}")]
        string Getstandard(string hotelcode);

        /// <summary>
        /// Even read-only lookups like this one answer only POST, because no Method is set on
        /// WebInvoke; a plain GET on the URL, for example from a browser, is refused with a
        /// method-not-allowed response.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GetAccountsYue?message={message}")]
        string GetAccountsYue(string message);

        /// <summary>
        /// Paired by name with SetUnitPotoCol above but bound to its own route; the contract shares
        /// no parameters or state between the two, so nothing here links what one writes to what
        /// the other reads.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GetUnitPotoCol?message={message}")]
        string GetUnitPotoCol(string message);

        /// <summary>
        /// The route is spelled GetMediPotoCol while the related route above is SetMediPotolCol;
        /// each URL segment must be typed exactly as its template shows, or the request matches no
        /// operation.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GetMediPotoCol?message={message}")]
        string GetMediPotoCol(string message);
        /// <summary>
        /// 用于自动领异点，定制
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SetUnitMdiAccounts?message={message}")]
        string SetUnitMdiAccounts(string message);
        
        /// <summary>
        /// 离店
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SendDesindOutRoom?message={message}")]
        string SendDesindOutRoom(string message);

        /// <summary>
        /// 退房
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SendProocessByRoom?message={message}")]
        string SendProocessByRoom(string message);

        /// <summary>
        /// 清洁
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GetStateByRoom?message={message}")]
        string GetStateByRoom(string message);

        /// <summary>
        /// 预约
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GetReserve?message={message}")]
        string GetReserve(string message);

        /// <summary>
        /// 获取房型
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GetRoomType?message={message}")]
        string GetRoomType(string message);

        /// <summary>
        /// 获取房价
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GetRoomPrice?message={message}")]
        string GetRoomPrice(string message);

        /// <summary>
        /// 散客登记
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "CheckInRoom?message={message}")]
        string CheckInRoom(string message);

        /// <summary>
        /// 预约登记
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "AgainCheckInroom?message={message}")]
        string AgainCheckInroom(string message);

        /// <summary>
        /// 取消预约
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SaveOutByroom?message={message}")]
        string SaveOutByroom(string message);

        /// <summary>
        /// 基础信息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GetLeavemessage?message={message}")]
        string GetLeavemessage(string message);

        /// <summary>
        /// 降换等级
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SetMemberType?message={message}")]
        string SetMemberType(string message);

        /// <summary>
        /// 团队登记
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "ThirdSetMemberGuest?message={message}")]
        string ThirdSetMemberGuest(string message);

        /// <summary>
        /// 查询可售房间
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "getRoomStatus?message={message}")]
        string getRoomStatus(string message);
        /// <summary>
        /// 黄金屋支付
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "payBookGold?message={message}")]
        string payBookGold(string message);
        /// <summary>
        /// 查询会员支付扫描所需信息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "checkMemberWx?message={message}")]
        string checkMemberWx(string message);
        /// <summary>
        /// 查询会员会员卡
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "checkMember?message={message}")]
        string checkMember(string message);
        /// <summary>
        /// 点击预定 查询房间信息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "getOrderInfo?message={message}")]
        string getOrderInfo(string message);
        /// <summary>
        /// 取得不同类型最低价
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "getBottomPrice?message={message}")]
        string getBottomPrice(string message);
        /// <summary>
        /// 建立客房预订单
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "createBookrq?message={message}")]
        string createBookrq(string message);
        /// <summary>
        /// 更新宾客信息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "UpdateMemberGuest?message={message}")]
        string UpdateMemberGuest(string message);
        /// <summary>
        /// 客户放弃预期创建的客房预约单，通知前台更新
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "CancelBookrq?message={message}")]
        string CancelBookrq(string message);
        /// <summary>
        /// 房间预约
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "setReserveroom?message={message}")]
        string setReserveroom(string message);
        /// <summary>
        /// 预约转入住
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "reserveCheckInRoom?message={message}")]
        string reserveCheckInRoom(string message);
        /// <summary>
        /// 获取特殊卡价格代码
        /// </summary>
        /// <param name="hotelcode"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GetSpacialPlanpriceCode?hotelcode={hotelcode}")]
        string GetSpacialPlanpriceCode(string hotelcode); 
        /// <summary>
        /// 获取Z码
        /// </summary>
        /// <param name="hotelcode"></param>
        /// <returns></returns>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GetZcodePlanPriceCode?hotelcode={hotelcode}")]
        string GetZcodePlanPriceCode(string hotelcode);

        /// <summary>
        /// The only operation returning bool; with the Xml format it is serialized as a boolean
        /// element holding true or false, so clients parse that element rather than a message
        /// string.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "IsExistsAccounts?message={message}")]
        bool IsExistsAccounts(string message);

        /// <summary>
        /// A query of ?message= with no value binds an empty string, while an absent message key
        /// binds null, so the implementation sees these two cases differently.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "GetHistoryOrder?message={message}")]
        string GetHistoryOrder(string  message);

        /// <summary>
        /// The whole message travels in the URL, so its size is bounded by the host's URL length
        /// limits; the contract offers no body-based alternative for larger payloads.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "SendIdentificatioinByCard?message={message}")]
        string SendIdentificatioinByCard(string message);

        /// <summary>
        /// Like the others, this endpoint takes no token or handle from an earlier call, so any
        /// order the callers must follow between member lookups and later updates is not expressed
        /// in this contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "GetMemberStoreActive?message={message}")]
        string GetMemberStoreActive(string message);

        /// <summary>
        /// Bound to the exact segment SendtateByCard; clients must post to that spelling for the
        /// request to reach this method.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "SendtateByCard?message={message}")]
        string SendtateByCard(string  message);

        /// <summary>
        /// Shares its signature with SetMemberCoustomer, so both routes can be served side by side;
        /// they are told apart only by the URL segment the caller uses.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "SetMemberCoustomerNew?message={message}")]
        string SetMemberCoustomerNew(string message);

        /// <summary>
        /// The literal path segment must match what callers send, while template variable names
        /// such as message are matched to method parameters without regard to case.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
           UriTemplate = "createGuest?message={message}")]
        string createGuest(string message);

        /// <summary>
        /// Errors come back outside this string: an exception thrown by the implementation reaches
        /// an HTTP caller as an error response rather than as a value in the returned text.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
            UriTemplate = "selectGuest?message={message}")]
        string selectGuest(string message);

        /// <summary>
        /// The extra indentation of this UriTemplate line is only layout; the route is still
        /// sendService?message={message} under the default POST.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
              UriTemplate = "sendService?message={message}")]
        string sendService(string message);
        /// <summary>
        /// A separate route from payBookGold with the same single-string signature. It is the last
        /// operation inside the region, and the region only groups code in the editor and does not
        /// change the contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare,
               UriTemplate = "payBookGoldByMember?message={message}")]
         string payBookGoldByMember(string message);
        #endregion
    }
}
