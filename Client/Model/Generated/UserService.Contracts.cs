// Server contracts the client calls (name, operations and parameter names as the server declares them).
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Model.ServiceConnect;

namespace Model.UserService
{
    /// <summary>
    /// The Name and Namespace here, not the C# interface name, set the contract name the server
    /// matches. Each operation's SOAP action is this Namespace, then IBreakFastService, then the
    /// operation name, joined by slashes. If either value differs from the server's, every call on
    /// this interface fails with an action mismatch.
    /// </summary>
    [ServiceContract(Name = "IBreakFastService", Namespace = "http://tempuri.org/")]
    public interface IBreakFastService
    {
        /// <summary>
        /// No Name is set on the operation, so the method name is the wire operation name. In the
        /// wrapped request the parameter names, including _NewPrice and the mixed casing of
        /// newRoomNo, are the element names. Renaming any of them changes what the server reads.
        /// decimal is sent as xs:decimal, so the price keeps its exact digits.
        /// </summary>
        [OperationContract]
        string AbandonedBreakFast(string orderno, string oldroomno, string remark, string hotelcode, string newRoomNo, decimal _NewPrice);

        /// <summary>
        /// The whole ReportInPutPar travels as a single element named rip. The list in the reply is
        /// deserialized into a new List instance, so changing it on the client never reaches the
        /// server.
        /// </summary>
        [OperationContract]
        List<Model.UserService.BreakFastDayReport> SelectBreakFastDayReport(Model.UserService.ReportInPutPar rip);

        /// <summary>
        /// Inputs mix Model.UserService and Model.HotelService types in one message. Each must
        /// serialize under the names and namespaces the server expects. The two bool flags,
        /// ischange and IsAutoAddRoomPrice, keep their differing casing because they are wire
        /// names.
        /// </summary>
        [OperationContract]
        string SendBreakFast(Model.UserService.TUOrder tuorder, bool ischange, string oldroomno, string userId, Model.HotelService.TUBreakfastVoucher tubreakfast, bool IsAutoAddRoomPrice);

    }

    /// <summary>
    /// The contract is grouped under ICheckInService with the same namespace, so its actions begin
    /// with that namespace followed by ICheckInService.
    /// </summary>
    [ServiceContract(Name = "ICheckInService", Namespace = "http://tempuri.org/")]
    public interface ICheckInService
    {
        [OperationContract]
        string CheckAliOfflineRegistration(string qlyHotelCode);

        /// <summary>
        /// All six arguments go in one request message. A null list is sent as a nil element and
        /// reaches the server as null, which is distinct from an empty list. The reply type comes
        /// from Model.HotelService, unlike most inputs.
        /// </summary>
        [OperationContract]
        Model.HotelService.CheckInResponse CheckInNew(Model.UserService.CheckIntype checkInType, Model.UserService.TUReserve tuReserve, Model.UserService.TUTeam tuTeam, List<Model.UserService.TUReserveRoom> reserveRoomList, List<Model.HotelService.TUCheckIn> checkin, Model.HotelService.TUBreakfastVoucher tuBreakFast);

        [OperationContract]
        string CheckQualification(Model.UserService.TUOrder tuOrder, Model.UserService.TUGuest client);

        /// <summary>
        /// days is an int in the contract, which sets no range. Any bound on the number of days is
        /// left to the server.
        /// </summary>
        [OperationContract]
        string CreditCheckInExtend(Model.UserService.TUOrder tuOrder, int days);

        [OperationContract]
        string HandleCreditCheckIn(Model.UserService.TUOrder tuOrder, Model.UserService.TUReserve tuReserve, Model.UserService.TUGuest client);

        /// <summary>
        /// This operation and RoomCheck have identical parameter and return types but separate
        /// actions. The client chooses which server operation runs by the method it calls, not by
        /// anything in the list.
        /// </summary>
        [OperationContract]
        Model.UserService.VerifyRoomTypeNum IsCheckInRoom(List<Model.HotelService.CheckInRoomPara> checkinlist);

        /// <summary>
        /// All five values, including the room identifiers, are plain strings. No type conversion
        /// or format check happens on the client side of this contract.
        /// </summary>
        [OperationContract]
        string QuhuhuChangeRoom(string hotelId, string newRoomId, string roomId, string orderNo, string orderContent);

        /// <summary>
        /// checkOutTime is a string, not a DateTime, so the caller decides its text format and the
        /// serializer passes it through unchanged.
        /// </summary>
        [OperationContract]
        string QuhuhuExtendCheckOutTime(string hotelId, string roomId, string checkOutTime, string orderNo, string orderContent);

        /// <summary>
        /// The signature matches IsCheckInRoom exactly; only the operation name and so the action
        /// differ.
        /// </summary>
        [OperationContract]
        Model.UserService.VerifyRoomTypeNum RoomCheck(List<Model.HotelService.CheckInRoomPara> checkinlist);

        /// <summary>
        /// The parameter name tuoders is the wire element name and must keep this exact spelling.
        /// Three related inputs plus two status strings go in a single call.
        /// </summary>
        [OperationContract]
        string ZhongHuiOrderAuditing(List<Model.UserService.TUOrder> tuoders, Model.UserService.TUReserve tureserve, List<Model.UserService.TUReserveRoom> tureserverooms, string residType, string orderstatus);

    }

    /// <summary>
    /// The contract exposes a single operation.
    /// </summary>
    [ServiceContract(Name = "IHotelService", Namespace = "http://tempuri.org/")]
    public interface IHotelService
    {
        /// <summary>
        /// OperationPrecess is both the method name and the operation name, so its spelling has to
        /// stay as is for the server to dispatch the call.
        /// </summary>
        [OperationContract]
        string OperationPrecess(Model.UserService.TUOrder u_order, string hotelname);

    }

    /// <summary>
    /// The contract groups search and update of breakfast vouchers, whose type lives in
    /// Model.HotelService.
    /// </summary>
    [ServiceContract(Name = "IUBreakfastVoucherService", Namespace = "http://tempuri.org/")]
    public interface IUBreakfastVoucherService
    {
        [OperationContract]
        List<Model.HotelService.TUBreakfastVoucher> SearchBreakfastVoucher(Model.HotelService.TUBreakfastVoucher BreakfastVoucherModel);

        /// <summary>
        /// The voucher filter and the PageUtil go together in one request. The reply is a
        /// ServerPage of vouchers rather than a plain list.
        /// </summary>
        [OperationContract]
        ServerPage<Model.HotelService.TUBreakfastVoucher> SearchBreakfastVoucherPage(Model.HotelService.TUBreakfastVoucher BreakfastVoucherModel, Model.UserService.PageUtil page);

        [OperationContract]
        bool UpdateBreakfastVoucher(Model.HotelService.TUBreakfastVoucher BreakfastVoucherModel);

    }

    /// <summary>
    /// The contract is grouped under IUCheckInLogService.
    /// </summary>
    [ServiceContract(Name = "IUCheckInLogService", Namespace = "http://tempuri.org/")]
    public interface IUCheckInLogService
    {
        [OperationContract]
        bool SaveUCheckInLog(Model.UserService.TUCheckInLog uCheckInLog);

        /// <summary>
        /// The same TUCheckInLog type serves as both the record saved by SaveUCheckInLog and the
        /// filter here.
        /// </summary>
        [OperationContract]
        ServerPage<Model.UserService.TUCheckInLog> SearchUCheckInLog(Model.UserService.TUCheckInLog uCheckInLog, Model.UserService.PageUtil pageUtil);

    }

    /// <summary>
    /// The contract is grouped under IUGuestService.
    /// </summary>
    [ServiceContract(Name = "IUGuestService", Namespace = "http://tempuri.org/")]
    public interface IUGuestService
    {
        /// <summary>
        /// The whole batch travels in one message, and the server returns a single bool for all of
        /// it.
        /// </summary>
        [OperationContract]
        bool SaveGuestByBatch(List<Model.UserService.TuGuestByRoom> guestroom);

        [OperationContract]
        bool SaveUGuest(Model.UserService.TUGuest uGuest);

        /// <summary>
        /// Both the filter and each row are Dictionary&lt;object, object&gt;.
        /// DataContractSerializer writes each object key and value with its runtime type. A value
        /// whose type is neither primitive nor a known type makes the call fail during
        /// serialization.
        /// </summary>
        [OperationContract]
        ServerPage<Dictionary<object, object>> SearchCheckInUGuestInfo(Dictionary<object, object> uGuest, Model.UserService.PageUtil pageUtil);

        [OperationContract]
        List<Model.UserService.TUGuest> SearchUGuest(Model.UserService.TUGuest uGuest);

        [OperationContract]
        ServerPage<Model.UserService.TUGuest> SearchUGuestPage(Model.UserService.TUGuest uGuest, Model.UserService.PageUtil pageUtil);

        /// <summary>
        /// orderNo and isEdit travel beside the guest in the same request, so the server receives
        /// all three together.
        /// </summary>
        [OperationContract]
        bool UpdateUGuest(Model.UserService.TUGuest uGuest, string orderNo, bool isEdit);

    }

    /// <summary>
    /// The contract is grouped under IUGuestsGoodsManagementService.
    /// </summary>
    [ServiceContract(Name = "IUGuestsGoodsManagementService", Namespace = "http://tempuri.org/")]
    public interface IUGuestsGoodsManagementService
    {
        [OperationContract]
        ServerPage<Model.UserService.TUGuestsGoodsManagement> SearchUGuestsGoodsManagement(Model.UserService.TUGuestsGoodsManagement tUGuestsGoodsManagement, Model.UserService.PageUtil pageUtil);

        [OperationContract]
        bool SaveUGuestsGoodsManagement(Model.UserService.TUGuestsGoodsManagement UGuestsGoodsManagement);

    }

    /// <summary>
    /// The contract is grouped under IUHistoryOrderService; its model type comes from
    /// Model.UserModels.
    /// </summary>
    [ServiceContract(Name = "IUHistoryOrderService", Namespace = "http://tempuri.org/")]
    public interface IUHistoryOrderService
    {
        /// <summary>
        /// This operation and SearchUHistoryOrder share one signature and differ only by operation
        /// name.
        /// </summary>
        [OperationContract]
        List<Model.UserModels.TUHistoryOrder> LS_SearchUHistoryOrder(Model.UserModels.TUHistoryOrder uHistoryOrder);

        [OperationContract]
        List<Model.UserModels.TUHistoryOrder> SearchUHistoryOrder(Model.UserModels.TUHistoryOrder uHistoryOrder);

        /// <summary>
        /// Dictionary&lt;string,string&gt; is serialized as a sequence of key and value pairs.
        /// </summary>
        [OperationContract]
        Dictionary<string,string> SearchUHistoryOrderDic(Model.UserModels.TUHistoryOrder uHistoryOrder);

    }

    /// <summary>
    /// The contract has a single search operation.
    /// </summary>
    [ServiceContract(Name = "IUMaleModelService", Namespace = "http://tempuri.org/")]
    public interface IUMaleModelService
    {
        [OperationContract]
        List<Model.UserService.TUMaleModel> SearchUMaleModel(Model.UserService.TUMaleModel uMaleModel);

    }

    /// <summary>
    /// The contract has a single search operation over a Model.HotelService type.
    /// </summary>
    [ServiceContract(Name = "IUMedRakeBackService", Namespace = "http://tempuri.org/")]
    public interface IUMedRakeBackService
    {
        [OperationContract]
        List<Model.HotelService.TUMedRakeBack> SearchUMedRakeBack(Model.HotelService.TUMedRakeBack uMedRakeBack);

    }

    /// <summary>
    /// The contract is grouped under IUMemberService, and every operation here takes
    /// Model.UserService.TUMember.
    /// </summary>
    [ServiceContract(Name = "IUMemberService", Namespace = "http://tempuri.org/")]
    public interface IUMemberService
    {
        /// <summary>
        /// The result rows are untyped dictionaries, so the client reads fields by key.
        /// </summary>
        [OperationContract]
        List<Dictionary<object, object>> QueryUMember(Model.UserService.TUMember uMember);

        /// <summary>
        /// This is the paged counterpart of QueryUMember and carries a PageUtil.
        /// </summary>
        [OperationContract]
        ServerPage<Dictionary<object, object>> QueryUMemberList(Model.UserService.TUMember uMember, Model.UserService.PageUtil pageUtil);

        /// <summary>
        /// The call carries a single int and a bool besides the member. The signature does not say
        /// how flag changes the effect of point; the server decides that.
        /// </summary>
        [OperationContract]
        bool SaveAddOrMinusPoints(Model.UserService.TUMember tuMember, int point, bool flag);

        /// <summary>
        /// rechargeMoney and giftMoney are decimals, so amounts keep their exact digits on the
        /// wire. rechargetype is an int whose values are defined by the server.
        /// </summary>
        [OperationContract]
        List<string> SaveRecharge(Model.UserService.TUMember member, decimal rechargeMoney, decimal giftMoney, int rechargetype, string authCode);

        /// <summary>
        /// The member and the guest go in one request, and one long comes back.
        /// </summary>
        [OperationContract]
        long SaveUMemberAndUGuest(Model.UserService.TUMember tuMember, Model.UserService.TUGuest tuGuest);

        [OperationContract]
        List<Model.UserService.TUMember> SearchUMember(Model.UserService.TUMember uMember);

        /// <summary>
        /// newCardNo and remark are sent beside the member as separate elements.
        /// </summary>
        [OperationContract]
        string UpdateChangedCard(Model.UserService.TUMember member, string newCardNo, string remark);

        /// <summary>
        /// All three password strings and isRemOldPwd travel in the same request message as
        /// separate elements.
        /// </summary>
        [OperationContract]
        string UpdatePwd(Model.UserService.TUMember member, string oldPwd, string newPwd, string okNewPwd, bool isRemOldPwd);

        [OperationContract]
        bool UpdateUMember(Model.UserService.TUMember uMember);

        /// <summary>
        /// This pairs with SaveUMemberAndUGuest but returns a string instead of a long.
        /// </summary>
        [OperationContract]
        string UpdateUMemberAndUGuest(Model.UserService.TUMember tuMember, Model.UserService.TUGuest tuGuest);

    }

    /// <summary>
    /// The contract is grouped under IUMemberTypeService.
    /// </summary>
    [ServiceContract(Name = "IUMemberTypeService", Namespace = "http://tempuri.org/")]
    public interface IUMemberTypeService
    {
        [OperationContract]
        List<Model.UserService.TUMemberType> SearchUMemberType(Model.UserService.TUMemberType uMemberType);

        /// <summary>
        /// A single operation covers both adding and updating a member type.
        /// </summary>
        [OperationContract]
        string UpdateorAddUMemberType(Model.UserService.TUMemberType uMemberType);

    }

    /// <summary>
    /// The contract is grouped under IUOrderRelaService.
    /// </summary>
    [ServiceContract(Name = "IUOrderRelaService", Namespace = "http://tempuri.org/")]
    public interface IUOrderRelaService
    {
        /// <summary>
        /// Only the order number is sent.
        /// </summary>
        [OperationContract]
        string CancelCheckOut(string orderNo);

        /// <summary>
        /// Both bounds are nullable, so a null bound is sent as a nil element rather than a date. A
        /// non-null DateTime is written with its Kind: Utc, Local with offset, or Unspecified with
        /// no zone.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.CheckInDetail> GetCheckInDetailByStandCode(DateTime? checkintime, DateTime? checkintime1, string standcode, string hotelcode);

        /// <summary>
        /// QueryAllTUOrderRela, QueryCheckinFeat and QueryUOrderRela share one signature. Only the
        /// operation name selects the server query.
        /// </summary>
        [OperationContract]
        ServerPage<Dictionary<object, object>> QueryAllTUOrderRela(Model.UserService.TUOrderRela uOrderRela, Model.UserService.PageUtil pageUtil);

        [OperationContract]
        ServerPage<Dictionary<object, object>> QueryCheckinFeat(Model.UserService.TUOrderRela uOrderRela, Model.UserService.PageUtil pageUtil);

        [OperationContract]
        ServerPage<Dictionary<object, object>> QueryUOrderRela(Model.UserService.TUOrderRela uOrderRela, Model.UserService.PageUtil pageUtil);

        /// <summary>
        /// The argument is named oldOrderRela, and a TUOrderRela comes back as a separate object.
        /// </summary>
        [OperationContract]
        Model.UserService.TUOrderRela SaveFCheckOutUOrderRela(Model.UserService.TUOrderRela oldOrderRela);

        [OperationContract]
        List<Model.UserService.TUOrderRela> SearchUOrderRela(Model.UserService.TUOrderRela uOrderRela);

        [OperationContract]
        string UpdateUOrderRela(Model.UserService.TUOrderRela uOrderRela);

    }

    /// <summary>
    /// The contract is grouped under IUOrderService.
    /// </summary>
    [ServiceContract(Name = "IUOrderService", Namespace = "http://tempuri.org/")]
    public interface IUOrderService
    {
        /// <summary>
        /// This returns untyped rows for the same filter type that SearchUOrder answers with typed
        /// TUOrder objects.
        /// </summary>
        [OperationContract]
        List<Dictionary<object, object>> QueryUOrder(Model.UserService.TUOrder uOrder);

        [OperationContract]
        ServerPage<Dictionary<object, object>> SearchAllOrderPage(Model.UserService.TUOrder uOrder, Model.UserService.PageUtil pageUtil);

        [OperationContract]
        List<Dictionary<object, object>> SearchAllOrderRela(Model.UserService.TUOrder uOrder);

        [OperationContract]
        List<Model.UserService.TUOrder> SearchUOrder(Model.UserService.TUOrder uOrder);

        /// <summary>
        /// The reply element type CheckInOrderTotal differs from the TUOrder filter.
        /// </summary>
        [OperationContract]
        List<Model.UserService.CheckInOrderTotal> SelectCheckInOrderTotal(Model.UserService.TUOrder uOrder);

        [OperationContract]
        List<Model.UserService.FJOrderModel> SelectFjOrder(Model.UserService.TUOrder uOrder);

        [OperationContract]
        List<Model.UserService.TodayYLOrder> SelectTodayYLOrder(Model.UserService.TUOrder uOrder);

        [OperationContract]
        string UpdateUOrder(Model.UserService.TUOrder uOrder);

        /// <summary>
        /// The parameter is named obj on the wire, unlike uOrder in the neighbouring operations.
        /// </summary>
        [OperationContract]
        string UpdateorAddUOrder(Model.UserService.TUOrder obj);

    }

    /// <summary>
    /// The contract is grouped under IUParkingManagementService.
    /// </summary>
    [ServiceContract(Name = "IUParkingManagementService", Namespace = "http://tempuri.org/")]
    public interface IUParkingManagementService
    {
        [OperationContract]
        bool SaveParkingManagement(Model.UserService.TUParkingManagement ParkingManagementModel);

        /// <summary>
        /// The parking record and a Model.HotelService.THAccounts travel together in one message,
        /// and one bool answers for both.
        /// </summary>
        [OperationContract]
        bool SaveParkingManagementByAutoInAccount(Model.UserService.TUParkingManagement ParkingManagementModel, Model.HotelService.THAccounts hAccounts);

        [OperationContract]
        List<Model.UserService.TUParkingManagement> SearchParkingManagement(Model.UserService.TUParkingManagement ParkingManagementModel);

        [OperationContract]
        ServerPage<Model.UserService.TUParkingManagement> SearchParkingManagementPage(Model.UserService.TUParkingManagement ParkingManagementModel, Model.UserService.PageUtil page);

        /// <summary>
        /// The signature matches SearchParkingManagement; only the operation name differs.
        /// </summary>
        [OperationContract]
        List<Model.UserService.TUParkingManagement> SearchParkingManagementRenewInfo(Model.UserService.TUParkingManagement ParkingManagementModel);

        [OperationContract]
        bool UpdateParkingManagement(Model.UserService.TUParkingManagement ParkingManagementModel);

    }

    /// <summary>
    /// The contract has a single search operation.
    /// </summary>
    [ServiceContract(Name = "IUProtocolPriceService", Namespace = "http://tempuri.org/")]
    public interface IUProtocolPriceService
    {
        [OperationContract]
        List<Model.HotelService.TUProtocolPrice> SearchUProtocolPrice(Model.HotelService.TUProtocolPrice uProtocolPrice);

    }

    /// <summary>
    /// The contract is grouped under IUReserveRoomService.
    /// </summary>
    [ServiceContract(Name = "IUReserveRoomService", Namespace = "http://tempuri.org/")]
    public interface IUReserveRoomService
    {
        /// <summary>
        /// Only the hotel code is sent, and untyped rows come back.
        /// </summary>
        [OperationContract]
        List<Dictionary<object, object>> GetTodayReserveRoomNum(string hotelcode);

        [OperationContract]
        List<Dictionary<object, object>> QueryReserveRoomInfo(Model.UserService.TUReserveRoom uReserveRoom);

        [OperationContract]
        List<Dictionary<object, object>> SearchUReserveRoom(Model.UserService.TUReserveRoom uReserveRoom);

        [OperationContract]
        List<Dictionary<object, object>> SelectDestineRoom(Model.UserService.TUReserve uReserve);

        /// <summary>
        /// Both dates are non-nullable. An unset DateTime goes out as its default value rather than
        /// being left out.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.DestineRoomState> SelectDestineRoomState(DateTime starttime, DateTime endtime, string orderno, string hotelcode);

        [OperationContract]
        string UpdateUReserveRoom(Model.UserService.TUReserveRoom uReserveRoom);

    }

    /// <summary>
    /// The contract is grouped under IUReserveService.
    /// </summary>
    [ServiceContract(Name = "IUReserveService", Namespace = "http://tempuri.org/")]
    public interface IUReserveService
    {
        /// <summary>
        /// The out parameter adds nothing to the request. WCF places u_roomlist in the reply after
        /// the return value and assigns it when the call returns.
        /// </summary>
        [OperationContract]
        ServerPage<Dictionary<object, object>> QueryUReservePage(Model.UserService.TUReserve uReserve, Model.UserService.PageUtil pageUtil, out List<Dictionary<object, object>> u_roomlist);

        [OperationContract]
        List<Model.UserService.TUReserve> SearchUReserve(Model.UserService.TUReserve uReserve);

        [OperationContract]
        ServerPage<Model.UserService.TUReserve> SearchUReservePage(Model.UserService.TUReserve uReserve, Model.UserService.PageUtil pageUtil);

        /// <summary>
        /// Both values are strings, so the meaning of type is fixed only by the server.
        /// </summary>
        [OperationContract]
        string UpdateCancelReserve(string orderno, string type);

        [OperationContract]
        string UpdateUReserve(Model.UserService.TUReserve uReserve);

        /// <summary>
        /// Rows to add or update and rows to delete go as two separate lists in the same request as
        /// the reserve itself.
        /// </summary>
        [OperationContract]
        string UpdateorAddUReserve_new(Model.UserService.TUReserve obj, List<Model.UserService.TUReserveRoom> uReserveRoomAddorUpdate, List<Model.UserService.TUReserveRoom> uReserveRoomDelete);

    }

    /// <summary>
    /// The contract has a single query operation.
    /// </summary>
    [ServiceContract(Name = "IURoomPriceService", Namespace = "http://tempuri.org/")]
    public interface IURoomPriceService
    {
        [OperationContract]
        List<Dictionary<object, object>> QueryURoomPrice(Model.HotelService.TURoomPrice uRoomPrice);

    }

    /// <summary>
    /// The contract is grouped under IUTeamService.
    /// </summary>
    [ServiceContract(Name = "IUTeamService", Namespace = "http://tempuri.org/")]
    public interface IUTeamService
    {
        /// <summary>
        /// The order numbers travel as a string list beside the team.
        /// </summary>
        [OperationContract]
        string JoinTeam(Model.UserService.TUTeam team, List<string> orderNoList);

        [OperationContract]
        List<Model.UserService.TUTeam> SearchUTeam(Model.UserService.TUTeam team);

        [OperationContract]
        ServerPage<Model.UserService.TUTeam> SearchUTeamPage(Model.UserService.TUTeam team, Model.UserService.PageUtil pageUtil);

    }

    /// <summary>
    /// The contract is grouped under IUUserService, the largest contract here. It spans templates,
    /// alliances, units, parking lots and login.
    /// </summary>
    [ServiceContract(Name = "IUUserService", Namespace = "http://tempuri.org/")]
    public interface IUUserService
    {
        [OperationContract]
        string AddOrEditTemplate(Model.UserService.MyTemplate myTemplate);

        [OperationContract]
        bool ChangeInStandard(Model.UserService.TUOrder uOrder);

        [OperationContract]
        string ChangeMalePay(Model.UserService.TUTeam team);

        [OperationContract]
        string DeleteMyTemplate(string id);

        [OperationContract]
        bool DeleteUTogether(Model.UserService.TUTogether uTogether);

        [OperationContract]
        string DismissAlliance(string relaCode);

        [OperationContract]
        string EditMyTemplate(Model.UserService.MyTemplate myTemplate);

        [OperationContract]
        Model.HotelService.ComTemplate GetComTemplateByid(string id);

        [OperationContract]
        List<Model.UserService.TuGuestByRoom> GetGuestInfoByRoom(string relano);

        [OperationContract]
        Model.UserService.MyTemplate GetMyTemplateByid(string id);

        [OperationContract]
        decimal GetProliveDespoit(List<Model.UserService.ProliveOrder> listproorder);

        [OperationContract]
        Model.HotelService.SelectReserveRoom GetRerserveRoomInfo(Model.UserService.TUReserve rerserve);

        /// <summary>
        /// A void return without IsOneWay is still request-reply. The client waits for the empty
        /// reply, and a server fault surfaces as an exception.
        /// </summary>
        [OperationContract]
        void MoveSessionId(string sessionId);

        /// <summary>
        /// Like MoveSessionId, this is a request-reply operation with an empty result.
        /// </summary>
        [OperationContract]
        void OperLockMobile(Model.UserService.TUOrder order);

        [OperationContract]
        ServerPage<Dictionary<object, object>> QuerUMediAccountPage(Model.UserService.TUMedi uMedi, Model.UserService.PageUtil pageUtil);

        [OperationContract]
        List<Dictionary<object, object>> QueryHUserLogin(Model.HotelService.THUser hUser);

        [OperationContract]
        List<Dictionary<object, object>> QueryUMedi(Model.UserService.TUMedi uMedi);

        /// <summary>
        /// The argument is Model.MemberService.TUMember, not the Model.UserService.TUMember used by
        /// IUMemberService. Callers must build this type.
        /// </summary>
        [OperationContract]
        List<Dictionary<object, object>> QueryUMemberAndGuest(Model.MemberService.TUMember uMember);

        [OperationContract]
        List<Dictionary<object, object>> QueryUnitAttcoun(Model.UserService.TUMedi uMedi);

        [OperationContract]
        ServerPage<Dictionary<object, object>> QueryUnitAttcounPage(Model.UserService.TUMedi uMedi, Model.UserService.PageUtil pageUtil);

        [OperationContract]
        string QuitAlliance(List<string> orderNoList);

        [OperationContract]
        string SaveAllianceRoom(string mainOrderNo, List<string> orderNoList);

        /// <summary>
        /// Four out values come back in the reply after the string result. Only listorder is sent,
        /// and listproorder returns as a newly deserialized list.
        /// </summary>
        [OperationContract]
        string SaveProLived(List<Model.UserService.ProliveOrder> listorder, out Dictionary<string, bool> resultroomtypes, out string resultroomtip, out string thirdresult, out List<Model.UserService.ProliveOrder> listproorder);

        [OperationContract]
        bool SaveTWParkingLots(Model.UserService.TWParkingLots wParkingLots);

        [OperationContract]
        ServerPage<Model.HotelService.ComTemplate> SearchCommTemplateList(Model.HotelService.ComTemplate myTemplate, Model.UserService.PageUtil pageUtil);

        [OperationContract]
        List<Model.UserService.LevelInfo> SearchFirstType(Model.UserService.LevelInfo Info);

        [OperationContract]
        ServerPage<Model.UserService.MyTemplate> SearchMyTemplateList(Model.UserService.MyTemplate myTemplate, Model.UserService.PageUtil pageUtil);

        [OperationContract]
        List<Model.UserService.LevelInfo> SearchSecondType(Model.UserService.LevelInfo Info);

        [OperationContract]
        List<Model.UserService.TWParkingLots> SearchTWParkingLots(Model.UserService.TWParkingLots wParkingLots);

        [OperationContract]
        List<Model.UserService.TempletFunInfo> SearchTempletFunInfo(Model.UserService.TempletFunInfo Info);

        [OperationContract]
        List<Model.UserService.TUMedi> SearchUMedi(Model.UserService.TUMedi uMedi);

        [OperationContract]
        ServerPage<Model.UserService.TUMedi> SearchUMediPage(Model.UserService.TUMedi uMedi, Model.UserService.PageUtil pageUtil);

        [OperationContract]
        List<Model.UserService.TUProtocolUnit> SearchUProtocolUnit(Model.UserService.TUProtocolUnit uProtocolUnit);

        /// <summary>
        /// This takes Model.UserService.PageUtil and a bool named source.
        /// </summary>
        [OperationContract]
        ServerPage<Model.UserService.TUProtocolUnit> SearchUProtocolUnitPage(Model.UserService.TUProtocolUnit uProtocolUnit, Model.UserService.PageUtil pageUtil, bool source);

        /// <summary>
        /// This takes Model.RoomModels.PageUtil, a different type from the one in
        /// SearchUProtocolUnitPage. Callers must construct that type.
        /// </summary>
        [OperationContract]
        ServerPage<Model.UserService.TUProtocolUnit> SearchUProtocolUnitPageByguestsource(Model.UserService.TUProtocolUnit uProtocolUnit, Model.RoomModels.PageUtil pageUtil, bool isGuestSource);

        [OperationContract]
        List<Model.UserService.TUTogether> SearchUTogether(Model.UserService.TUTogether uTogether);

        [OperationContract]
        ServerPage<Dictionary<object, object>> SelectDestineRoomInfo(Dictionary<object, object> hasTable, Model.UserService.PageUtil pageUtil);

        /// <summary>
        /// _checkintime is a non-nullable DateTime and the room is a Model.RoomService type. Both
        /// keep the underscore-prefixed names as wire names.
        /// </summary>
        [OperationContract]
        List<Model.HotelService.FWardRoomState> SelectFwardRoomStateByRoomCode(DateTime _checkintime, Model.RoomService.TRRoom _room);

        [OperationContract]
        List<Dictionary<object, object>> SelectYLRoom(Model.UserService.TUOrder uOrder);

        /// <summary>
        /// The message body and the whole member list travel in one request.
        /// </summary>
        [OperationContract]
        string SendMassSms(Model.UserService.MessBodyInfo messBodyInfo, List<Model.UserService.TUMember> tumeber);

        /// <summary>
        /// This is a request-reply call with no result value, so server errors still arrive as
        /// faults.
        /// </summary>
        [OperationContract]
        void SetRoomManager(List<Model.UserService.TUOrder> listorder);

        [OperationContract]
        bool UpdateAndSaveUTogether(List<Model.UserService.TUTogether> uTogethers);

        /// <summary>
        /// The protocol unit and its price list are sent together in one request.
        /// </summary>
        [OperationContract]
        string UpdateorAddUProtocolUnit(Model.UserService.TUProtocolUnit protocolUnit, List<Model.HotelService.TUProtocolPrice> protocolPriceList);

        /// <summary>
        /// The session id, login name and password are sent in the same request, and a
        /// Model.HotelService.THUser comes back.
        /// </summary>
        [OperationContract]
        Model.HotelService.THUser VerifySuccess(string sessionId, string loginName, string password);

    }

    /// <summary>
    /// The contract is grouped under IUnitMediService.
    /// </summary>
    [ServiceContract(Name = "IUnitMediService", Namespace = "http://tempuri.org/")]
    public interface IUnitMediService
    {
        /// <summary>
        /// The unit and its rake-back list are sent together, and the single operation covers both
        /// add and update.
        /// </summary>
        [OperationContract]
        string UpdateorAddUMedi(Model.UserService.TUMedi medi, List<Model.HotelService.TUMedRakeBack> mediPriceList);

    }
}
