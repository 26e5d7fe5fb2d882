// UserConnect: the calls in the form the client makes them, each on the server operation named in Server/OPERATIONS.md.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Model.ServiceConnect;

namespace Model.ServiceConnect
{
    public static partial class UserConnect
    {
        /// <summary>
        /// Every method here has one shape: each argument goes through Conv.To into the type the
        /// server operation takes, the operation runs in a lambda given to ServiceInvoker with an
        /// endpoint name and the contract interface declaring it, and the reply goes through
        /// Conv.To into the declared return type.
        /// </summary>
        public static string AbandonedBreakFast(string orderno, string oldroomno, string remark, string hotelcode, string newRoomNo, decimal _NewPrice)
        {
            // Conv.To<string> is applied even where source and target types already match, so
            // every argument and result passes through the same conversion step.
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IBreakFastService, string>("UserService", c => c.AbandonedBreakFast(Conv.To<string>(orderno), Conv.To<string>(oldroomno), Conv.To<string>(remark), Conv.To<string>(hotelcode), Conv.To<string>(newRoomNo), Conv.To<decimal>(_NewPrice))));
        }

        /// <summary>
        /// Sends a MyTemplate to AddOrEditTemplate on IUUserService and returns the server's string
        /// reply.
        /// </summary>
        public static string AddOrEditTemplate(Model.UserService.MyTemplate myTemplate)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUUserService, string>("UserService", c => c.AddOrEditTemplate(Conv.To<Model.UserService.MyTemplate>(myTemplate))));
        }

        /// <summary>
        /// The call goes to the ZhongHuiOrderAuditing operation on ICheckInService, not an
        /// operation named like this method; orderstatus is optional, and when omitted null is what
        /// gets converted and sent.
        /// </summary>
        public static string AlneRiaOrderAuditing(List<Model.UserService.TUOrder> tuoders, Model.UserService.TUReserve tureserve, List<Model.UserService.TUReserveRoom> tureserverooms, string residType, string orderstatus = null)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.ICheckInService, string>("UserService", c => c.ZhongHuiOrderAuditing(Conv.To<List<Model.UserService.TUOrder>>(tuoders), Conv.To<Model.UserService.TUReserve>(tureserve), Conv.To<List<Model.UserService.TUReserveRoom>>(tureserverooms), Conv.To<string>(residType), Conv.To<string>(orderstatus))));
        }

        /// <summary>
        /// CancelCheckOut is reached through IUOrderRelaService, and only the order number travels
        /// to the server.
        /// </summary>
        public static string CancelCheckOut(string orderNo)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUOrderRelaService, string>("UserService", c => c.CancelCheckOut(Conv.To<string>(orderNo))));
        }

        /// <summary>
        /// Both the operation's reply and this method's return type are bool, so the final Conv.To
        /// changes no type.
        /// </summary>
        public static bool ChangeInStandard(Model.UserService.TUOrder uOrder)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.UserService.IUUserService, bool>("UserService", c => c.ChangeInStandard(Conv.To<Model.UserService.TUOrder>(uOrder))));
        }

        /// <summary>
        /// The whole TUTeam is sent to ChangeMalePay on IUUserService and the string reply is
        /// returned.
        /// </summary>
        public static string ChangeMalePay(Model.UserService.TUTeam team)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUUserService, string>("UserService", c => c.ChangeMalePay(Conv.To<Model.UserService.TUTeam>(team))));
        }

        /// <summary>
        /// Sends only the hotel code string to CheckAliOfflineRegistration on ICheckInService.
        /// </summary>
        public static string CheckAliOfflineRegistration(string qlyHotelCode)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.ICheckInService, string>("UserService", c => c.CheckAliOfflineRegistration(Conv.To<string>(qlyHotelCode))));
        }

        /// <summary>
        /// The two array parameters are requested as List&lt;TUReserveRoom&gt; and
        /// List&lt;TUCheckIn&gt; because the operation takes lists; the reply type comes from the
        /// HotelService model namespace although the contract is ICheckInService.
        /// </summary>
        public static Model.HotelService.CheckInResponse CheckInNew(Model.UserService.CheckIntype checkInType, Model.UserService.TUReserve tuReserve, Model.UserService.TUTeam tuTeam, Model.UserService.TUReserveRoom[] reserveRoomList, Model.HotelService.TUCheckIn[] checkinlist, Model.HotelService.TUBreakfastVoucher tuBreakFast)
        {
            return Conv.To<Model.HotelService.CheckInResponse>(ServiceInvoker.Call<Model.UserService.ICheckInService, Model.HotelService.CheckInResponse>("UserService", c => c.CheckInNew(Conv.To<Model.UserService.CheckIntype>(checkInType), Conv.To<Model.UserService.TUReserve>(tuReserve), Conv.To<Model.UserService.TUTeam>(tuTeam), Conv.To<List<Model.UserService.TUReserveRoom>>(reserveRoomList), Conv.To<List<Model.HotelService.TUCheckIn>>(checkinlist), Conv.To<Model.HotelService.TUBreakfastVoucher>(tuBreakFast))));
        }

        /// <summary>
        /// Sends the order together with the guest to CheckQualification and returns the string
        /// reply.
        /// </summary>
        public static string CheckQualification(Model.UserService.TUOrder tuOrder, Model.UserService.TUGuest client)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.ICheckInService, string>("UserService", c => c.CheckQualification(Conv.To<Model.UserService.TUOrder>(tuOrder), Conv.To<Model.UserService.TUGuest>(client))));
        }

        /// <summary>
        /// days is an int sent alongside the order to CreditCheckInExtend on ICheckInService.
        /// </summary>
        public static string CreditCheckInExtend(Model.UserService.TUOrder tuOrder, int days)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.ICheckInService, string>("UserService", c => c.CreditCheckInExtend(Conv.To<Model.UserService.TUOrder>(tuOrder), Conv.To<int>(days))));
        }

        /// <summary>
        /// DeleteMyTemplate identifies the template by its string id alone.
        /// </summary>
        public static string DeleteMyTemplate(string id)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUUserService, string>("UserService", c => c.DeleteMyTemplate(Conv.To<string>(id))));
        }

        /// <summary>
        /// Returns the bool reply of DeleteUTogether on IUUserService.
        /// </summary>
        public static bool DeleteUTogether(Model.UserService.TUTogether uTogether)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.UserService.IUUserService, bool>("UserService", c => c.DeleteUTogether(Conv.To<Model.UserService.TUTogether>(uTogether))));
        }

        /// <summary>
        /// DismissAlliance takes a single relaCode, whereas QuitAlliance below takes a list of
        /// order numbers.
        /// </summary>
        public static string DismissAlliance(string relaCode)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUUserService, string>("UserService", c => c.DismissAlliance(Conv.To<string>(relaCode))));
        }

        /// <summary>
        /// EditMyTemplate and AddOrEditTemplate send the same MyTemplate type to the same contract
        /// but reach different operations, so the choice of method decides which server operation
        /// runs.
        /// </summary>
        public static string EditMyTemplate(Model.UserService.MyTemplate myTemplate)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUUserService, string>("UserService", c => c.EditMyTemplate(Conv.To<Model.UserService.MyTemplate>(myTemplate))));
        }

        /// <summary>
        /// Call's second type argument says the operation returns List&lt;CheckInDetail&gt;;
        /// Conv.To then turns that list into the array this method returns. Both DateTime? bounds
        /// may be null and are sent as nullable values.
        /// </summary>
        public static Model.HotelService.CheckInDetail[] GetCheckInDetailByStandCode(DateTime? checkintime, DateTime? checkintime1, string standcode, string hotelcode)
        {
            return Conv.To<Model.HotelService.CheckInDetail[]>(ServiceInvoker.Call<Model.UserService.IUOrderRelaService, List<Model.HotelService.CheckInDetail>>("UserService", c => c.GetCheckInDetailByStandCode(Conv.To<DateTime?>(checkintime), Conv.To<DateTime?>(checkintime1), Conv.To<string>(standcode), Conv.To<string>(hotelcode))));
        }

        /// <summary>
        /// The operation is GetComTemplateByid with a lowercase i; the lambda must keep that
        /// spelling even though the client method capitalises it.
        /// </summary>
        public static Model.HotelService.ComTemplate GetComTemplateById(string id)
        {
            return Conv.To<Model.HotelService.ComTemplate>(ServiceInvoker.Call<Model.UserService.IUUserService, Model.HotelService.ComTemplate>("UserService", c => c.GetComTemplateByid(Conv.To<string>(id))));
        }

        /// <summary>
        /// relano is the only argument; the reply is already a typed List&lt;TuGuestByRoom&gt;.
        /// </summary>
        public static List<Model.UserService.TuGuestByRoom> GetGuestInfoByRoom(string relano)
        {
            return Conv.To<List<Model.UserService.TuGuestByRoom>>(ServiceInvoker.Call<Model.UserService.IUUserService, List<Model.UserService.TuGuestByRoom>>("UserService", c => c.GetGuestInfoByRoom(Conv.To<string>(relano))));
        }

        /// <summary>
        /// Reaches GetMyTemplateByid, again with the lowercase i of the server operation.
        /// </summary>
        public static Model.UserService.MyTemplate GetMyTemplateById(string id)
        {
            return Conv.To<Model.UserService.MyTemplate>(ServiceInvoker.Call<Model.UserService.IUUserService, Model.UserService.MyTemplate>("UserService", c => c.GetMyTemplateByid(Conv.To<string>(id))));
        }

        /// <summary>
        /// The ProliveOrder array is requested as a List for the operation, and the decimal reply
        /// is returned.
        /// </summary>
        public static decimal GetProliveDespoit(Model.UserService.ProliveOrder[] listproorder)
        {
            return Conv.To<decimal>(ServiceInvoker.Call<Model.UserService.IUUserService, decimal>("UserService", c => c.GetProliveDespoit(Conv.To<List<Model.UserService.ProliveOrder>>(listproorder))));
        }

        /// <summary>
        /// The operation name GetRerserveRoomInfo keeps the server's spelling; the reply is a
        /// SelectReserveRoom from the HotelService model namespace.
        /// </summary>
        public static Model.HotelService.SelectReserveRoom GetRerserveRoomInfo(Model.UserService.TUReserve rerserve)
        {
            return Conv.To<Model.HotelService.SelectReserveRoom>(ServiceInvoker.Call<Model.UserService.IUUserService, Model.HotelService.SelectReserveRoom>("UserService", c => c.GetRerserveRoomInfo(Conv.To<Model.UserService.TUReserve>(rerserve))));
        }

        /// <summary>
        /// The reply rows arrive as a List of untyped dictionaries and are only turned into an
        /// array, so callers read the keys themselves.
        /// </summary>
        public static Dictionary<object, object>[] GetTodayReserveRoomNum(string hotelcode)
        {
            return Conv.To<Dictionary<object, object>[]>(ServiceInvoker.Call<Model.UserService.IUReserveRoomService, List<Dictionary<object, object>>>("UserService", c => c.GetTodayReserveRoomNum(Conv.To<string>(hotelcode))));
        }

        /// <summary>
        /// Sends order, reservation and guest together to HandleCreditCheckIn and returns the
        /// string reply.
        /// </summary>
        public static string HandleCreditCheckIn(Model.UserService.TUOrder tuOrder, Model.UserService.TUReserve tuReserve, Model.UserService.TUGuest client)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.ICheckInService, string>("UserService", c => c.HandleCreditCheckIn(Conv.To<Model.UserService.TUOrder>(tuOrder), Conv.To<Model.UserService.TUReserve>(tuReserve), Conv.To<Model.UserService.TUGuest>(client))));
        }

        /// <summary>
        /// IsCheckInRoom and RoomTypeNum take the same array and return the same VerifyRoomTypeNum
        /// type, but this one reaches the IsCheckInRoom operation and RoomTypeNum reaches
        /// RoomCheck.
        /// </summary>
        public static Model.UserService.VerifyRoomTypeNum IsCheckInRoom(Model.HotelService.CheckInRoomPara[] checkinlist)
        {
            return Conv.To<Model.UserService.VerifyRoomTypeNum>(ServiceInvoker.Call<Model.UserService.ICheckInService, Model.UserService.VerifyRoomTypeNum>("UserService", c => c.IsCheckInRoom(Conv.To<List<Model.HotelService.CheckInRoomPara>>(checkinlist))));
        }

        /// <summary>
        /// The orderNoList array is requested as List&lt;string&gt; because JoinTeam on
        /// IUTeamService takes a list.
        /// </summary>
        public static string JoinTeam(Model.UserService.TUTeam team, string[] orderNoList)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUTeamService, string>("UserService", c => c.JoinTeam(Conv.To<Model.UserService.TUTeam>(team), Conv.To<List<string>>(orderNoList))));
        }

        /// <summary>
        /// LS_SearchUHistoryOrder and SearchUHistoryOrder share contract, argument and reply types
        /// and differ only in the operation they reach.
        /// </summary>
        public static List<Model.UserModels.TUHistoryOrder> LS_SearchUHistoryOrder(Model.UserModels.TUHistoryOrder uHistoryOrder)
        {
            return Conv.To<List<Model.UserModels.TUHistoryOrder>>(ServiceInvoker.Call<Model.UserService.IUHistoryOrderService, List<Model.UserModels.TUHistoryOrder>>("UserService", c => c.LS_SearchUHistoryOrder(Conv.To<Model.UserModels.TUHistoryOrder>(uHistoryOrder))));
        }

        /// <summary>
        /// Uses ServiceInvoker.Invoke rather than Call because OperLockMobile returns nothing, so
        /// no result comes back to the caller.
        /// </summary>
        public static void OperLockMobile(Model.UserService.TUOrder order)
        {
            ServiceInvoker.Invoke<Model.UserService.IUUserService>("UserService", c => c.OperLockMobile(Conv.To<Model.UserService.TUOrder>(order)));
        }

        /// <summary>
        /// Unlike the rest, this goes to the "HotelService" endpoint through IHotelService; the
        /// operation's second argument is always null, and the string reply from Call is discarded,
        /// so the caller gets no outcome.
        /// </summary>
        public static void OperationPrecess(Model.UserService.TUOrder order)
        {
            ServiceInvoker.Call<Model.UserService.IHotelService, string>("HotelService", c => c.OperationPrecess(Conv.To<Model.UserService.TUOrder>(order), null));
        }

        /// <summary>
        /// The operation returns a page of dictionary rows, which Conv.To is asked to turn into a
        /// DataPage of UnitAccountModel.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelModels.UnitAccountModel> QuerUMediAccountPage(Model.UserService.TUMedi uMedi, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelModels.UnitAccountModel>>(ServiceInvoker.Call<Model.UserService.IUUserService, ServerPage<Dictionary<object, object>>>("UserService", c => c.QuerUMediAccountPage(Conv.To<Model.UserService.TUMedi>(uMedi), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// pageUtil is optional and null is sent when it is omitted; the operation reached is
        /// QueryAllTUOrderRela, without a Page suffix.
        /// </summary>
        public static Model.UserModels.DataPage<Model.UserModels.OrderQueryModel> QueryAllTUOrderRelaPage(Model.UserService.TUOrderRela uOrderRela, Model.UserService.PageUtil pageUtil = null)
        {
            return Conv.To<Model.UserModels.DataPage<Model.UserModels.OrderQueryModel>>(ServiceInvoker.Call<Model.UserService.IUOrderRelaService, ServerPage<Dictionary<object, object>>>("UserService", c => c.QueryAllTUOrderRela(Conv.To<Model.UserService.TUOrderRela>(uOrderRela), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Reaches QueryCheckinFeat and asks Conv.To to turn its page of dictionary rows into a
        /// DataPage of CheckinFeatModel.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelService.CheckinFeatModel> QueryCheckinFeatPage(Model.UserService.TUOrderRela uOrderRela, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelService.CheckinFeatModel>>(ServiceInvoker.Call<Model.UserService.IUOrderRelaService, ServerPage<Dictionary<object, object>>>("UserService", c => c.QueryCheckinFeat(Conv.To<Model.UserService.TUOrderRela>(uOrderRela), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// The operation returns dictionary rows while this method returns List&lt;THUser&gt;, so
        /// Conv.To is asked to turn each row into a THUser.
        /// </summary>
        public static List<Model.HotelService.THUser> QueryHUserLogin(Model.HotelService.THUser hUser)
        {
            return Conv.To<List<Model.HotelService.THUser>>(ServiceInvoker.Call<Model.UserService.IUUserService, List<Dictionary<object, object>>>("UserService", c => c.QueryHUserLogin(Conv.To<Model.HotelService.THUser>(hUser))));
        }

        /// <summary>
        /// Dictionary rows become an ObservableCollection&lt;DestineRoomModel&gt;, which raises
        /// change notifications when items are later added or removed.
        /// </summary>
        public static ObservableCollection<Model.UserService.DestineRoomModel> QueryReserveRoomInfo(Model.UserService.TUReserveRoom uReserveRoom)
        {
            return Conv.To<ObservableCollection<Model.UserService.DestineRoomModel>>(ServiceInvoker.Call<Model.UserService.IUReserveRoomService, List<Dictionary<object, object>>>("UserService", c => c.QueryReserveRoomInfo(Conv.To<Model.UserService.TUReserveRoom>(uReserveRoom))));
        }

        /// <summary>
        /// QueryUMedi and QueryUnitAttcoun have identical shapes, both turning dictionary rows into
        /// UnitAccountModel, and differ only in the operation they reach.
        /// </summary>
        public static List<Model.HotelModels.UnitAccountModel> QueryUMedi(Model.UserService.TUMedi uMedi)
        {
            return Conv.To<List<Model.HotelModels.UnitAccountModel>>(ServiceInvoker.Call<Model.UserService.IUUserService, List<Dictionary<object, object>>>("UserService", c => c.QueryUMedi(Conv.To<Model.UserService.TUMedi>(uMedi))));
        }

        /// <summary>
        /// Reaches QueryUMember on IUMemberService and turns its dictionary rows into MemberClient
        /// items.
        /// </summary>
        public static ObservableCollection<Model.UserModels.MemberClient> QueryUMember(Model.UserService.TUMember uMember)
        {
            return Conv.To<ObservableCollection<Model.UserModels.MemberClient>>(ServiceInvoker.Call<Model.UserService.IUMemberService, List<Dictionary<object, object>>>("UserService", c => c.QueryUMember(Conv.To<Model.UserService.TUMember>(uMember))));
        }

        /// <summary>
        /// The operation returns a bare list but ToMemberAndGuestPage takes a ServerPage, so the
        /// list is wrapped in a new ServerPage with only List set, and the List of the converted
        /// page is returned. The member is converted to the MemberService TUMember type that this
        /// operation takes.
        /// </summary>
        public static ObservableCollection<Model.UserModels.MemberAndGuest> QueryUMemberAndGuest(Model.UserService.TUMember uMember)
        {
            return ToMemberAndGuestPage(new ServerPage<Dictionary<object, object>> { List = ServiceInvoker.Call<Model.UserService.IUUserService, List<Dictionary<object, object>>>("UserService", c => c.QueryUMemberAndGuest(Conv.To<Model.MemberService.TUMember>(uMember))) }).List;
        }

        /// <summary>
        /// The paged variant hands the ServerPage reply straight to ToMemberAndGuestPage; it uses
        /// IUMemberService, while the unpaged QueryUMemberAndGuest uses IUUserService.
        /// </summary>
        public static Model.UserModels.DataPage<Model.UserModels.MemberAndGuest> QueryUMemberList(Model.UserService.TUMember uMember, Model.UserService.PageUtil pageUtil)
        {
            return ToMemberAndGuestPage(ServiceInvoker.Call<Model.UserService.IUMemberService, ServerPage<Dictionary<object, object>>>("UserService", c => c.QueryUMemberList(Conv.To<Model.UserService.TUMember>(uMember), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Reaches QueryUOrder on IUOrderService and turns dictionary rows into AccountsOrder
        /// items.
        /// </summary>
        public static ObservableCollection<Model.UserModels.AccountsOrder> QueryUOrder(Model.UserService.TUOrder uOrder)
        {
            return Conv.To<ObservableCollection<Model.UserModels.AccountsOrder>>(ServiceInvoker.Call<Model.UserService.IUOrderService, List<Dictionary<object, object>>>("UserService", c => c.QueryUOrder(Conv.To<Model.UserService.TUOrder>(uOrder))));
        }

        /// <summary>
        /// Returns a RoomModels.DataPage rather than the UserModels.DataPage used by most page
        /// methods; pageUtil is optional and null is sent when omitted.
        /// </summary>
        public static Model.RoomModels.DataPage<Model.UserModels.OrderRelaModel> QueryUOrderRelaPage(Model.UserService.TUOrderRela uOrderRela, Model.UserService.PageUtil pageUtil = null)
        {
            return Conv.To<Model.RoomModels.DataPage<Model.UserModels.OrderRelaModel>>(ServiceInvoker.Call<Model.UserService.IUOrderRelaService, ServerPage<Dictionary<object, object>>>("UserService", c => c.QueryUOrderRela(Conv.To<Model.UserService.TUOrderRela>(uOrderRela), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// A lambda cannot capture an out parameter, so the operation writes its out list into a
        /// local, and only after Call returns is that local converted into u_roomlist. The pageUtil
        /// arrives as a RoomModels.PageUtil and is requested as a UserService.PageUtil.
        /// </summary>
        public static Model.RoomModels.DataPage<Model.UserModels.DestineManagementBusModel> QueryUReservePage(Model.UserService.TUReserve uReserve, Model.RoomModels.PageUtil pageUtil, out Dictionary<object, object>[] u_roomlist)
        {
            // Starts at the default null, and stays null if the lambda never runs.
            List<Dictionary<object, object>> u_roomlistWire = default(List<Dictionary<object, object>>);
            var result = ServiceInvoker.Call<Model.UserService.IUReserveService, ServerPage<Dictionary<object, object>>>("UserService", c => c.QueryUReservePage(Conv.To<Model.UserService.TUReserve>(uReserve), Conv.To<Model.UserService.PageUtil>(pageUtil), out u_roomlistWire));
            // Assigns the out parameter before the page is converted, so it is set on every normal
            // return.
            u_roomlist = Conv.To<Dictionary<object, object>[]>(u_roomlistWire);
            return Conv.To<Model.RoomModels.DataPage<Model.UserModels.DestineManagementBusModel>>(result);
        }

        /// <summary>
        /// Dictionary rows from QueryURoomPrice are turned into TURoomPrice items.
        /// </summary>
        public static List<Model.HotelService.TURoomPrice> QueryURoomPrice(Model.HotelService.TURoomPrice uRoomPrice)
        {
            return Conv.To<List<Model.HotelService.TURoomPrice>>(ServiceInvoker.Call<Model.UserService.IURoomPriceService, List<Dictionary<object, object>>>("UserService", c => c.QueryURoomPrice(Conv.To<Model.HotelService.TURoomPrice>(uRoomPrice))));
        }

        public static List<Model.HotelModels.UnitAccountModel> QueryUnitAttcoun(Model.UserService.TUMedi uMedi)
        {
            return Conv.To<List<Model.HotelModels.UnitAccountModel>>(ServiceInvoker.Call<Model.UserService.IUUserService, List<Dictionary<object, object>>>("UserService", c => c.QueryUnitAttcoun(Conv.To<Model.UserService.TUMedi>(uMedi))));
        }

        /// <summary>
        /// Paged form of QueryUnitAttcoun: a page of dictionary rows becomes a DataPage of
        /// UnitAccountModel.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelModels.UnitAccountModel> QueryUnitAttcounPage(Model.UserService.TUMedi uMedi, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelModels.UnitAccountModel>>(ServiceInvoker.Call<Model.UserService.IUUserService, ServerPage<Dictionary<object, object>>>("UserService", c => c.QueryUnitAttcounPage(Conv.To<Model.UserService.TUMedi>(uMedi), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// All five values travel as strings, including the two room ids and orderContent, and the
        /// string reply is returned.
        /// </summary>
        public static string QuhuhuChangeRoom(string hotelId, string newRoomId, string roomId, string orderNo, string orderContent)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.ICheckInService, string>("UserService", c => c.QuhuhuChangeRoom(Conv.To<string>(hotelId), Conv.To<string>(newRoomId), Conv.To<string>(roomId), Conv.To<string>(orderNo), Conv.To<string>(orderContent))));
        }

        /// <summary>
        /// checkOutTime is a string rather than a DateTime, so its format is whatever the caller
        /// builds.
        /// </summary>
        public static string QuhuhuExtendCheckOutTime(string hotelId, string roomId, string checkOutTime, string orderNo, string orderContent)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.ICheckInService, string>("UserService", c => c.QuhuhuExtendCheckOutTime(Conv.To<string>(hotelId), Conv.To<string>(roomId), Conv.To<string>(checkOutTime), Conv.To<string>(orderNo), Conv.To<string>(orderContent))));
        }

        /// <summary>
        /// The order number array is requested as List&lt;string&gt; for QuitAlliance.
        /// </summary>
        public static string QuitAlliance(string[] orderNoList)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUUserService, string>("UserService", c => c.QuitAlliance(Conv.To<List<string>>(orderNoList))));
        }

        /// <summary>
        /// Reaches the RoomCheck operation, not one named RoomTypeNum.
        /// </summary>
        public static Model.UserService.VerifyRoomTypeNum RoomTypeNum(Model.HotelService.CheckInRoomPara[] checkinlist)
        {
            return Conv.To<Model.UserService.VerifyRoomTypeNum>(ServiceInvoker.Call<Model.UserService.ICheckInService, Model.UserService.VerifyRoomTypeNum>("UserService", c => c.RoomCheck(Conv.To<List<Model.HotelService.CheckInRoomPara>>(checkinlist))));
        }

        /// <summary>
        /// point and flag are sent unchanged with the member, and the bool reply is returned.
        /// </summary>
        public static bool SaveAddOrMinusPoints(Model.UserService.TUMember tuMember, int point, bool flag)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.UserService.IUMemberService, bool>("UserService", c => c.SaveAddOrMinusPoints(Conv.To<Model.UserService.TUMember>(tuMember), Conv.To<int>(point), Conv.To<bool>(flag))));
        }

        /// <summary>
        /// Sends the main order number and the array of other order numbers, the array requested as
        /// List&lt;string&gt;.
        /// </summary>
        public static string SaveAllianceRoom(string mainOrderNo, string[] orderNoList)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUUserService, string>("UserService", c => c.SaveAllianceRoom(Conv.To<string>(mainOrderNo), Conv.To<List<string>>(orderNoList))));
        }

        /// <summary>
        /// Sends the existing relation and returns the TUOrderRela carried in the reply.
        /// </summary>
        public static Model.UserService.TUOrderRela SaveFCheckOutUOrderRela(Model.UserService.TUOrderRela oldOrderRela)
        {
            return Conv.To<Model.UserService.TUOrderRela>(ServiceInvoker.Call<Model.UserService.IUOrderRelaService, Model.UserService.TUOrderRela>("UserService", c => c.SaveFCheckOutUOrderRela(Conv.To<Model.UserService.TUOrderRela>(oldOrderRela))));
        }

        /// <summary>
        /// The list of TuGuestByRoom is sent in a single call to SaveGuestByBatch.
        /// </summary>
        public static bool SaveGuestByBatch(List<Model.UserService.TuGuestByRoom> guestroom)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.UserService.IUGuestService, bool>("UserService", c => c.SaveGuestByBatch(Conv.To<List<Model.UserService.TuGuestByRoom>>(guestroom))));
        }

        /// <summary>
        /// SaveParkingManagement sends only the parking record; the ByAutoInAccount variant below
        /// also sends a THAccounts.
        /// </summary>
        public static bool SaveParkingManagement(Model.UserService.TUParkingManagement ParkingManagementModel)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.UserService.IUParkingManagementService, bool>("UserService", c => c.SaveParkingManagement(Conv.To<Model.UserService.TUParkingManagement>(ParkingManagementModel))));
        }

        /// <summary>
        /// Sends the parking record together with the accounts object to one operation and returns
        /// its bool reply.
        /// </summary>
        public static bool SaveParkingManagementByAutoInAccount(Model.UserService.TUParkingManagement ParkingManagementModel, Model.HotelService.THAccounts hAccounts)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.UserService.IUParkingManagementService, bool>("UserService", c => c.SaveParkingManagementByAutoInAccount(Conv.To<Model.UserService.TUParkingManagement>(ParkingManagementModel), Conv.To<Model.HotelService.THAccounts>(hAccounts))));
        }

        /// <summary>
        /// The four ref parameters carry nothing to the server: the operation's matching parameters
        /// are out, so each is overwritten from the reply once Call returns and the values passed
        /// in are not used. listorder is sent as a List.
        /// </summary>
        public static string SaveProLived(Model.UserService.ProliveOrder[] listorder, ref Dictionary<string, bool> resultroomtypes, ref string resultroomtip, ref string thirdresult, ref Model.UserService.ProliveOrder[] listproorder)
        {
            // These locals receive the operation's out values, because ref parameters cannot be
            // captured by the lambda.
            Dictionary<string, bool> resultroomtypesWire = default(Dictionary<string, bool>);
            string resultroomtipWire = default(string);
            string thirdresultWire = default(string);
            List<Model.UserService.ProliveOrder> listproorderWire = default(List<Model.UserService.ProliveOrder>);
            var result = ServiceInvoker.Call<Model.UserService.IUUserService, string>("UserService", c => c.SaveProLived(Conv.To<List<Model.UserService.ProliveOrder>>(listorder), out resultroomtypesWire, out resultroomtipWire, out thirdresultWire, out listproorderWire));
            // Each ref parameter is assigned from its local only after Call returns; listproorder
            // is turned from the reply's List back into an array.
            resultroomtypes = Conv.To<Dictionary<string, bool>>(resultroomtypesWire);
            resultroomtip = Conv.To<string>(resultroomtipWire);
            thirdresult = Conv.To<string>(thirdresultWire);
            listproorder = Conv.To<Model.UserService.ProliveOrder[]>(listproorderWire);
            // The string reply is converted last, after all ref parameters are set.
            return Conv.To<string>(result);
        }

        /// <summary>
        /// The two amounts are decimals, rechargetype an int and authCode a string; the reply is a
        /// List&lt;string&gt; rather than a single value.
        /// </summary>
        public static List<string> SaveRecharge(Model.UserService.TUMember member, decimal rechargeMoney, decimal giftMoney, int rechargetype, string authCode)
        {
            return Conv.To<List<string>>(ServiceInvoker.Call<Model.UserService.IUMemberService, List<string>>("UserService", c => c.SaveRecharge(Conv.To<Model.UserService.TUMember>(member), Conv.To<decimal>(rechargeMoney), Conv.To<decimal>(giftMoney), Conv.To<int>(rechargetype), Conv.To<string>(authCode))));
        }

        /// <summary>
        /// Returns the bool reply of SaveTWParkingLots on IUUserService.
        /// </summary>
        public static bool SaveTWParkingLots(Model.UserService.TWParkingLots wParkingLots)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.UserService.IUUserService, bool>("UserService", c => c.SaveTWParkingLots(Conv.To<Model.UserService.TWParkingLots>(wParkingLots))));
        }

        /// <summary>
        /// Returns the bool reply of SaveUCheckInLog on IUCheckInLogService.
        /// </summary>
        public static bool SaveUCheckInLog(Model.UserService.TUCheckInLog tuCheckInLog)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.UserService.IUCheckInLogService, bool>("UserService", c => c.SaveUCheckInLog(Conv.To<Model.UserService.TUCheckInLog>(tuCheckInLog))));
        }

        /// <summary>
        /// The reply is a long, returned after Conv.To&lt;long&gt;.
        /// </summary>
        public static long SaveUMemberAndUGuest(Model.UserService.TUMember tuMember, Model.UserService.TUGuest tuGuest)
        {
            return Conv.To<long>(ServiceInvoker.Call<Model.UserService.IUMemberService, long>("UserService", c => c.SaveUMemberAndUGuest(Conv.To<Model.UserService.TUMember>(tuMember), Conv.To<Model.UserService.TUGuest>(tuGuest))));
        }

        /// <summary>
        /// A page of dictionary rows from SearchAllOrderPage becomes a DataPage of OrderInfo.
        /// </summary>
        public static Model.UserModels.DataPage<Model.UserModels.OrderInfo> SearchAllOrderPage(Model.UserService.TUOrder uOrder, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.UserModels.OrderInfo>>(ServiceInvoker.Call<Model.UserService.IUOrderService, ServerPage<Dictionary<object, object>>>("UserService", c => c.SearchAllOrderPage(Conv.To<Model.UserService.TUOrder>(uOrder), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Dictionary rows from SearchAllOrderRela on IUOrderService become OrderRelaModel items.
        /// </summary>
        public static ObservableCollection<Model.UserModels.OrderRelaModel> SearchAllOrderRela(Model.UserService.TUOrder uOrder)
        {
            return Conv.To<ObservableCollection<Model.UserModels.OrderRelaModel>>(ServiceInvoker.Call<Model.UserService.IUOrderService, List<Dictionary<object, object>>>("UserService", c => c.SearchAllOrderRela(Conv.To<Model.UserService.TUOrder>(uOrder))));
        }

        /// <summary>
        /// The reply is already List&lt;TUBreakfastVoucher&gt;, the same type this method returns.
        /// </summary>
        public static List<Model.HotelService.TUBreakfastVoucher> SearchBreakfastVoucher(Model.HotelService.TUBreakfastVoucher BreakfastVoucherModel)
        {
            return Conv.To<List<Model.HotelService.TUBreakfastVoucher>>(ServiceInvoker.Call<Model.UserService.IUBreakfastVoucherService, List<Model.HotelService.TUBreakfastVoucher>>("UserService", c => c.SearchBreakfastVoucher(Conv.To<Model.HotelService.TUBreakfastVoucher>(BreakfastVoucherModel))));
        }

        /// <summary>
        /// The reply is a typed ServerPage&lt;TUBreakfastVoucher&gt;, so only the page container
        /// changes to DataPage; the item type stays the same.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelService.TUBreakfastVoucher> SearchBreakfastVoucherPage(Model.HotelService.TUBreakfastVoucher BreakfastVoucherModel, Model.UserService.PageUtil page)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelService.TUBreakfastVoucher>>(ServiceInvoker.Call<Model.UserService.IUBreakfastVoucherService, ServerPage<Model.HotelService.TUBreakfastVoucher>>("UserService", c => c.SearchBreakfastVoucherPage(Conv.To<Model.HotelService.TUBreakfastVoucher>(BreakfastVoucherModel), Conv.To<Model.UserService.PageUtil>(page))));
        }

        /// <summary>
        /// The search criteria travel as a dictionary, and the page reply is handed to
        /// CheckInGuestPage, whose result is returned.
        /// </summary>
        public static Model.UserModels.DataPage<Model.UserModels.CheckInGuestModel> SearchCheckInUGuestInfo(Dictionary<object, object> tUGuest, Model.UserService.PageUtil pageUtil)
        {
            return CheckInGuestPage(ServiceInvoker.Call<Model.UserService.IUGuestService, ServerPage<Dictionary<object, object>>>("UserService", c => c.SearchCheckInUGuestInfo(Conv.To<Dictionary<object, object>>(tUGuest), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Reaches the SearchCommTemplateList operation, whose name differs from this method's.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelService.ComTemplate> SearchComTemplate(Model.HotelService.ComTemplate myTemplate, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelService.ComTemplate>>(ServiceInvoker.Call<Model.UserService.IUUserService, ServerPage<Model.HotelService.ComTemplate>>("UserService", c => c.SearchCommTemplateList(Conv.To<Model.HotelService.ComTemplate>(myTemplate), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// SearchFirstType and SearchSecondType take and return the same LevelInfo type and differ
        /// only in the operation they reach.
        /// </summary>
        public static List<Model.UserService.LevelInfo> SearchFirstType(Model.UserService.LevelInfo Info)
        {
            return Conv.To<List<Model.UserService.LevelInfo>>(ServiceInvoker.Call<Model.UserService.IUUserService, List<Model.UserService.LevelInfo>>("UserService", c => c.SearchFirstType(Conv.To<Model.UserService.LevelInfo>(Info))));
        }

        /// <summary>
        /// Reaches SearchMyTemplateList and changes the typed ServerPage into a DataPage of
        /// MyTemplate.
        /// </summary>
        public static Model.UserModels.DataPage<Model.UserService.MyTemplate> SearchMyTemplate(Model.UserService.MyTemplate myTemplate, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.UserService.MyTemplate>>(ServiceInvoker.Call<Model.UserService.IUUserService, ServerPage<Model.UserService.MyTemplate>>("UserService", c => c.SearchMyTemplateList(Conv.To<Model.UserService.MyTemplate>(myTemplate), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// The reply is already a List&lt;TUParkingManagement&gt;.
        /// </summary>
        public static List<Model.UserService.TUParkingManagement> SearchParkingManagement(Model.UserService.TUParkingManagement ParkingManagementModel)
        {
            return Conv.To<List<Model.UserService.TUParkingManagement>>(ServiceInvoker.Call<Model.UserService.IUParkingManagementService, List<Model.UserService.TUParkingManagement>>("UserService", c => c.SearchParkingManagement(Conv.To<Model.UserService.TUParkingManagement>(ParkingManagementModel))));
        }

        /// <summary>
        /// A typed ServerPage of parking records becomes a DataPage of the same type.
        /// </summary>
        public static Model.UserModels.DataPage<Model.UserService.TUParkingManagement> SearchParkingManagementPage(Model.UserService.TUParkingManagement ParkingManagementModel, Model.UserService.PageUtil page)
        {
            return Conv.To<Model.UserModels.DataPage<Model.UserService.TUParkingManagement>>(ServiceInvoker.Call<Model.UserService.IUParkingManagementService, ServerPage<Model.UserService.TUParkingManagement>>("UserService", c => c.SearchParkingManagementPage(Conv.To<Model.UserService.TUParkingManagement>(ParkingManagementModel), Conv.To<Model.UserService.PageUtil>(page))));
        }

        /// <summary>
        /// Only the parking record is sent to SearchParkingManagementRenewInfo; its List reply
        /// becomes an ObservableCollection.
        /// </summary>
        public static ObservableCollection<Model.UserService.TUParkingManagement> SearchParkingManagementRenewInfo(Model.UserService.TUParkingManagement ParkingManagementModel, object pointTime)
        {
            return Conv.To<ObservableCollection<Model.UserService.TUParkingManagement>>(ServiceInvoker.Call<Model.UserService.IUParkingManagementService, List<Model.UserService.TUParkingManagement>>("UserService", c => c.SearchParkingManagementRenewInfo(Conv.To<Model.UserService.TUParkingManagement>(ParkingManagementModel))));
        }

        /// <summary>
        /// Reaches SearchSecondType on IUUserService.
        /// </summary>
        public static List<Model.UserService.LevelInfo> SearchSecondType(Model.UserService.LevelInfo Info)
        {
            return Conv.To<List<Model.UserService.LevelInfo>>(ServiceInvoker.Call<Model.UserService.IUUserService, List<Model.UserService.LevelInfo>>("UserService", c => c.SearchSecondType(Conv.To<Model.UserService.LevelInfo>(Info))));
        }

        /// <summary>
        /// The List reply becomes an ObservableCollection&lt;TWParkingLots&gt;.
        /// </summary>
        public static ObservableCollection<Model.UserService.TWParkingLots> SearchTWParkingLots(Model.UserService.TWParkingLots wParkingLots)
        {
            return Conv.To<ObservableCollection<Model.UserService.TWParkingLots>>(ServiceInvoker.Call<Model.UserService.IUUserService, List<Model.UserService.TWParkingLots>>("UserService", c => c.SearchTWParkingLots(Conv.To<Model.UserService.TWParkingLots>(wParkingLots))));
        }

        /// <summary>
        /// Returns the TempletFunInfo list from SearchTempletFunInfo.
        /// </summary>
        public static List<Model.UserService.TempletFunInfo> SearchTempletFunInfo(Model.UserService.TempletFunInfo Info)
        {
            return Conv.To<List<Model.UserService.TempletFunInfo>>(ServiceInvoker.Call<Model.UserService.IUUserService, List<Model.UserService.TempletFunInfo>>("UserService", c => c.SearchTempletFunInfo(Conv.To<Model.UserService.TempletFunInfo>(Info))));
        }

        /// <summary>
        /// pageUtil is optional, and null is sent when it is omitted.
        /// </summary>
        public static Model.UserModels.DataPage<Model.UserService.TUCheckInLog> SearchUCheckInLog(Model.UserService.TUCheckInLog uCheckInLog, Model.UserService.PageUtil pageUtil = null)
        {
            return Conv.To<Model.UserModels.DataPage<Model.UserService.TUCheckInLog>>(ServiceInvoker.Call<Model.UserService.IUCheckInLogService, ServerPage<Model.UserService.TUCheckInLog>>("UserService", c => c.SearchUCheckInLog(Conv.To<Model.UserService.TUCheckInLog>(uCheckInLog), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// The List&lt;TUGuest&gt; reply becomes an ObservableCollection.
        /// </summary>
        public static ObservableCollection<Model.UserService.TUGuest> SearchUGuest(Model.UserService.TUGuest uGuest)
        {
            return Conv.To<ObservableCollection<Model.UserService.TUGuest>>(ServiceInvoker.Call<Model.UserService.IUGuestService, List<Model.UserService.TUGuest>>("UserService", c => c.SearchUGuest(Conv.To<Model.UserService.TUGuest>(uGuest))));
        }

        /// <summary>
        /// A typed ServerPage of guests becomes a DataPage of the same type.
        /// </summary>
        public static Model.UserModels.DataPage<Model.UserService.TUGuest> SearchUGuestPage(Model.UserService.TUGuest uGuest, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.UserService.TUGuest>>(ServiceInvoker.Call<Model.UserService.IUGuestService, ServerPage<Model.UserService.TUGuest>>("UserService", c => c.SearchUGuestPage(Conv.To<Model.UserService.TUGuest>(uGuest), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Reaches SearchUGuestsGoodsManagement; its page of TUGuestsGoodsManagement rows is turned
        /// into a DataPage of GuestsGoodsManagementModel, so the item type changes as well as the
        /// container.
        /// </summary>
        public static Model.UserModels.DataPage<Model.UserModels.GuestsGoodsManagementModel> SearchUGuestsGoods(Model.UserService.TUGuestsGoodsManagement tUGuestsGoodsManagement, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.UserModels.GuestsGoodsManagementModel>>(ServiceInvoker.Call<Model.UserService.IUGuestsGoodsManagementService, ServerPage<Model.UserService.TUGuestsGoodsManagement>>("UserService", c => c.SearchUGuestsGoodsManagement(Conv.To<Model.UserService.TUGuestsGoodsManagement>(tUGuestsGoodsManagement), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// The reply is already a List&lt;TUHistoryOrder&gt; from the UserModels namespace.
        /// </summary>
        public static List<Model.UserModels.TUHistoryOrder> SearchUHistoryOrder(Model.UserModels.TUHistoryOrder uHistoryOrder)
        {
            return Conv.To<List<Model.UserModels.TUHistoryOrder>>(ServiceInvoker.Call<Model.UserService.IUHistoryOrderService, List<Model.UserModels.TUHistoryOrder>>("UserService", c => c.SearchUHistoryOrder(Conv.To<Model.UserModels.TUHistoryOrder>(uHistoryOrder))));
        }

        /// <summary>
        /// Same argument as SearchUHistoryOrder, but SearchUHistoryOrderDic returns a
        /// Dictionary&lt;string,string&gt;.
        /// </summary>
        public static Dictionary<string,string> SearchUHistoryOrderDic(Model.UserModels.TUHistoryOrder uHistoryOrder)
        {
            return Conv.To<Dictionary<string,string>>(ServiceInvoker.Call<Model.UserService.IUHistoryOrderService, Dictionary<string,string>>("UserService", c => c.SearchUHistoryOrderDic(Conv.To<Model.UserModels.TUHistoryOrder>(uHistoryOrder))));
        }

        /// <summary>
        /// The List reply becomes an ObservableCollection&lt;TUMaleModel&gt;.
        /// </summary>
        public static ObservableCollection<Model.UserService.TUMaleModel> SearchUMaleModel(Model.UserService.TUMaleModel uMaleModel)
        {
            return Conv.To<ObservableCollection<Model.UserService.TUMaleModel>>(ServiceInvoker.Call<Model.UserService.IUMaleModelService, List<Model.UserService.TUMaleModel>>("UserService", c => c.SearchUMaleModel(Conv.To<Model.UserService.TUMaleModel>(uMaleModel))));
        }

        /// <summary>
        /// TUMedRakeBack comes from the HotelService model namespace although the contract is
        /// IUMedRakeBackService.
        /// </summary>
        public static ObservableCollection<Model.HotelService.TUMedRakeBack> SearchUMedRakeBack(Model.HotelService.TUMedRakeBack uMedRakeBack)
        {
            return Conv.To<ObservableCollection<Model.HotelService.TUMedRakeBack>>(ServiceInvoker.Call<Model.UserService.IUMedRakeBackService, List<Model.HotelService.TUMedRakeBack>>("UserService", c => c.SearchUMedRakeBack(Conv.To<Model.HotelService.TUMedRakeBack>(uMedRakeBack))));
        }

        /// <summary>
        /// The List&lt;TUMedi&gt; reply becomes an ObservableCollection.
        /// </summary>
        public static ObservableCollection<Model.UserService.TUMedi> SearchUMedi(Model.UserService.TUMedi uMedi)
        {
            return Conv.To<ObservableCollection<Model.UserService.TUMedi>>(ServiceInvoker.Call<Model.UserService.IUUserService, List<Model.UserService.TUMedi>>("UserService", c => c.SearchUMedi(Conv.To<Model.UserService.TUMedi>(uMedi))));
        }

        /// <summary>
        /// A typed ServerPage of TUMedi becomes a DataPage of the same type.
        /// </summary>
        public static Model.UserModels.DataPage<Model.UserService.TUMedi> SearchUMediPage(Model.UserService.TUMedi uMedi, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.UserService.TUMedi>>(ServiceInvoker.Call<Model.UserService.IUUserService, ServerPage<Model.UserService.TUMedi>>("UserService", c => c.SearchUMediPage(Conv.To<Model.UserService.TUMedi>(uMedi), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Reaches SearchUMember on IUMemberService.
        /// </summary>
        public static ObservableCollection<Model.UserService.TUMember> SearchUMember(Model.UserService.TUMember uMember)
        {
            return Conv.To<ObservableCollection<Model.UserService.TUMember>>(ServiceInvoker.Call<Model.UserService.IUMemberService, List<Model.UserService.TUMember>>("UserService", c => c.SearchUMember(Conv.To<Model.UserService.TUMember>(uMember))));
        }

        /// <summary>
        /// Reaches SearchUMemberType on IUMemberTypeService.
        /// </summary>
        public static ObservableCollection<Model.UserService.TUMemberType> SearchUMemberType(Model.UserService.TUMemberType uMemberType)
        {
            return Conv.To<ObservableCollection<Model.UserService.TUMemberType>>(ServiceInvoker.Call<Model.UserService.IUMemberTypeService, List<Model.UserService.TUMemberType>>("UserService", c => c.SearchUMemberType(Conv.To<Model.UserService.TUMemberType>(uMemberType))));
        }

        /// <summary>
        /// The List&lt;TUOrder&gt; reply becomes an ObservableCollection.
        /// </summary>
        public static ObservableCollection<Model.UserService.TUOrder> SearchUOrder(Model.UserService.TUOrder uOrder)
        {
            return Conv.To<ObservableCollection<Model.UserService.TUOrder>>(ServiceInvoker.Call<Model.UserService.IUOrderService, List<Model.UserService.TUOrder>>("UserService", c => c.SearchUOrder(Conv.To<Model.UserService.TUOrder>(uOrder))));
        }

        /// <summary>
        /// The List&lt;TUOrderRela&gt; reply becomes an ObservableCollection.
        /// </summary>
        public static ObservableCollection<Model.UserService.TUOrderRela> SearchUOrderRela(Model.UserService.TUOrderRela uOrderRela)
        {
            return Conv.To<ObservableCollection<Model.UserService.TUOrderRela>>(ServiceInvoker.Call<Model.UserService.IUOrderRelaService, List<Model.UserService.TUOrderRela>>("UserService", c => c.SearchUOrderRela(Conv.To<Model.UserService.TUOrderRela>(uOrderRela))));
        }

        /// <summary>
        /// TUProtocolPrice comes from the HotelService model namespace.
        /// </summary>
        public static ObservableCollection<Model.HotelService.TUProtocolPrice> SearchUProtocolPrice(Model.HotelService.TUProtocolPrice uProtocolPrice)
        {
            return Conv.To<ObservableCollection<Model.HotelService.TUProtocolPrice>>(ServiceInvoker.Call<Model.UserService.IUProtocolPriceService, List<Model.HotelService.TUProtocolPrice>>("UserService", c => c.SearchUProtocolPrice(Conv.To<Model.HotelService.TUProtocolPrice>(uProtocolPrice))));
        }

        /// <summary>
        /// Reaches SearchUProtocolUnit on IUUserService.
        /// </summary>
        public static ObservableCollection<Model.UserService.TUProtocolUnit> SearchUProtocolUnit(Model.UserService.TUProtocolUnit uProtocolUnit)
        {
            return Conv.To<ObservableCollection<Model.UserService.TUProtocolUnit>>(ServiceInvoker.Call<Model.UserService.IUUserService, List<Model.UserService.TUProtocolUnit>>("UserService", c => c.SearchUProtocolUnit(Conv.To<Model.UserService.TUProtocolUnit>(uProtocolUnit))));
        }

        /// <summary>
        /// source is a bool sent as the third operation argument alongside filter and page.
        /// </summary>
        public static Model.UserModels.DataPage<Model.UserService.TUProtocolUnit> SearchUProtocolUnitPage(Model.UserService.TUProtocolUnit uProtocolUnit, Model.UserService.PageUtil pageUtil, bool source)
        {
            return Conv.To<Model.UserModels.DataPage<Model.UserService.TUProtocolUnit>>(ServiceInvoker.Call<Model.UserService.IUUserService, ServerPage<Model.UserService.TUProtocolUnit>>("UserService", c => c.SearchUProtocolUnitPage(Conv.To<Model.UserService.TUProtocolUnit>(uProtocolUnit), Conv.To<Model.UserService.PageUtil>(pageUtil), Conv.To<bool>(source))));
        }

        /// <summary>
        /// The only page method here that requests its pageUtil as a RoomModels.PageUtil, the type
        /// this operation takes.
        /// </summary>
        public static Model.UserModels.DataPage<Model.UserService.TUProtocolUnit> SearchUProtocolUnitPageByguestsource(Model.UserService.TUProtocolUnit uProtocolUnit, Model.UserService.PageUtil pageUtil, bool isGuestSource)
        {
            return Conv.To<Model.UserModels.DataPage<Model.UserService.TUProtocolUnit>>(ServiceInvoker.Call<Model.UserService.IUUserService, ServerPage<Model.UserService.TUProtocolUnit>>("UserService", c => c.SearchUProtocolUnitPageByguestsource(Conv.To<Model.UserService.TUProtocolUnit>(uProtocolUnit), Conv.To<Model.RoomModels.PageUtil>(pageUtil), Conv.To<bool>(isGuestSource))));
        }

        /// <summary>
        /// The List&lt;TUReserve&gt; reply becomes an ObservableCollection.
        /// </summary>
        public static ObservableCollection<Model.UserService.TUReserve> SearchUReserve(Model.UserService.TUReserve uReserve)
        {
            return Conv.To<ObservableCollection<Model.UserService.TUReserve>>(ServiceInvoker.Call<Model.UserService.IUReserveService, List<Model.UserService.TUReserve>>("UserService", c => c.SearchUReserve(Conv.To<Model.UserService.TUReserve>(uReserve))));
        }

        /// <summary>
        /// pageUtil arrives as a RoomModels.PageUtil and is requested as a UserService.PageUtil;
        /// the result is a RoomModels.DataPage.
        /// </summary>
        public static Model.RoomModels.DataPage<Model.UserService.TUReserve> SearchUReservePage(Model.UserService.TUReserve uReserve, Model.RoomModels.PageUtil pageUtil)
        {
            return Conv.To<Model.RoomModels.DataPage<Model.UserService.TUReserve>>(ServiceInvoker.Call<Model.UserService.IUReserveService, ServerPage<Model.UserService.TUReserve>>("UserService", c => c.SearchUReservePage(Conv.To<Model.UserService.TUReserve>(uReserve), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Dictionary rows from SearchUReserveRoom become ResserveRoomModel items.
        /// </summary>
        public static ObservableCollection<Model.UserService.ResserveRoomModel> SearchUReserveRoom(Model.UserService.TUReserveRoom uReserveRoom)
        {
            return Conv.To<ObservableCollection<Model.UserService.ResserveRoomModel>>(ServiceInvoker.Call<Model.UserService.IUReserveRoomService, List<Dictionary<object, object>>>("UserService", c => c.SearchUReserveRoom(Conv.To<Model.UserService.TUReserveRoom>(uReserveRoom))));
        }

        /// <summary>
        /// The reply is already a List&lt;TUTeam&gt;.
        /// </summary>
        public static List<Model.UserService.TUTeam> SearchUTeam(Model.UserService.TUTeam team)
        {
            return Conv.To<List<Model.UserService.TUTeam>>(ServiceInvoker.Call<Model.UserService.IUTeamService, List<Model.UserService.TUTeam>>("UserService", c => c.SearchUTeam(Conv.To<Model.UserService.TUTeam>(team))));
        }

        /// <summary>
        /// A page of TUTeam rows becomes a DataPage of TUTeamModel, so the item type changes too.
        /// </summary>
        public static Model.UserModels.DataPage<Model.HotelService.TUTeamModel> SearchUTeamPage(Model.UserService.TUTeam team, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.HotelService.TUTeamModel>>(ServiceInvoker.Call<Model.UserService.IUTeamService, ServerPage<Model.UserService.TUTeam>>("UserService", c => c.SearchUTeamPage(Conv.To<Model.UserService.TUTeam>(team), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// The List&lt;TUTogether&gt; reply becomes an ObservableCollection.
        /// </summary>
        public static ObservableCollection<Model.UserService.TUTogether> SearchUTogether(Model.UserService.TUTogether uTogether)
        {
            return Conv.To<ObservableCollection<Model.UserService.TUTogether>>(ServiceInvoker.Call<Model.UserService.IUUserService, List<Model.UserService.TUTogether>>("UserService", c => c.SearchUTogether(Conv.To<Model.UserService.TUTogether>(uTogether))));
        }

        /// <summary>
        /// The List&lt;BreakFastDayReport&gt; reply is turned into an array.
        /// </summary>
        public static Model.UserService.BreakFastDayReport[] SelectBreakFastDayReport(Model.UserService.ReportInPutPar rip)
        {
            return Conv.To<Model.UserService.BreakFastDayReport[]>(ServiceInvoker.Call<Model.UserService.IBreakFastService, List<Model.UserService.BreakFastDayReport>>("UserService", c => c.SelectBreakFastDayReport(Conv.To<Model.UserService.ReportInPutPar>(rip))));
        }

        /// <summary>
        /// The List&lt;CheckInOrderTotal&gt; reply is turned into an array.
        /// </summary>
        public static Model.UserService.CheckInOrderTotal[] SelectCheckInOrderTotal(Model.UserService.TUOrder uOrder)
        {
            return Conv.To<Model.UserService.CheckInOrderTotal[]>(ServiceInvoker.Call<Model.UserService.IUOrderService, List<Model.UserService.CheckInOrderTotal>>("UserService", c => c.SelectCheckInOrderTotal(Conv.To<Model.UserService.TUOrder>(uOrder))));
        }

        /// <summary>
        /// Takes a reservation rather than a reservation room, but yields the same
        /// ResserveRoomModel items as SearchUReserveRoom.
        /// </summary>
        public static ObservableCollection<Model.UserService.ResserveRoomModel> SelectDestineRoom(Model.UserService.TUReserve uReserve)
        {
            return Conv.To<ObservableCollection<Model.UserService.ResserveRoomModel>>(ServiceInvoker.Call<Model.UserService.IUReserveRoomService, List<Dictionary<object, object>>>("UserService", c => c.SelectDestineRoom(Conv.To<Model.UserService.TUReserve>(uReserve))));
        }

        /// <summary>
        /// The filter travels as a dictionary; a page of dictionary rows becomes a DataPage of
        /// DestineRoomModel.
        /// </summary>
        public static Model.UserModels.DataPage<Model.UserService.DestineRoomModel> SelectDestineRoomInfo(Dictionary<object, object> hasTable, Model.UserService.PageUtil pageUtil)
        {
            return Conv.To<Model.UserModels.DataPage<Model.UserService.DestineRoomModel>>(ServiceInvoker.Call<Model.UserService.IUUserService, ServerPage<Dictionary<object, object>>>("UserService", c => c.SelectDestineRoomInfo(Conv.To<Dictionary<object, object>>(hasTable), Conv.To<Model.UserService.PageUtil>(pageUtil))));
        }

        /// <summary>
        /// Both bounds are non-nullable DateTime, so callers must always supply them.
        /// </summary>
        public static ObservableCollection<Model.HotelService.DestineRoomState> SelectDestineRoomState(DateTime starttime, DateTime endtime, string orderno, string hotelcode)
        {
            return Conv.To<ObservableCollection<Model.HotelService.DestineRoomState>>(ServiceInvoker.Call<Model.UserService.IUReserveRoomService, List<Model.HotelService.DestineRoomState>>("UserService", c => c.SelectDestineRoomState(Conv.To<DateTime>(starttime), Conv.To<DateTime>(endtime), Conv.To<string>(orderno), Conv.To<string>(hotelcode))));
        }

        /// <summary>
        /// The List&lt;FJOrderModel&gt; reply is turned into an array.
        /// </summary>
        public static Model.UserService.FJOrderModel[] SelectFjOrder(Model.UserService.TUOrder uOrder)
        {
            return Conv.To<Model.UserService.FJOrderModel[]>(ServiceInvoker.Call<Model.UserService.IUOrderService, List<Model.UserService.FJOrderModel>>("UserService", c => c.SelectFjOrder(Conv.To<Model.UserService.TUOrder>(uOrder))));
        }

        /// <summary>
        /// The room comes from the RoomService model namespace; the List reply becomes an
        /// ObservableCollection.
        /// </summary>
        public static ObservableCollection<Model.HotelService.FWardRoomState> SelectFwardRoomStateByRoomCode(DateTime _checkintime, Model.RoomService.TRRoom _room)
        {
            return Conv.To<ObservableCollection<Model.HotelService.FWardRoomState>>(ServiceInvoker.Call<Model.UserService.IUUserService, List<Model.HotelService.FWardRoomState>>("UserService", c => c.SelectFwardRoomStateByRoomCode(Conv.To<DateTime>(_checkintime), Conv.To<Model.RoomService.TRRoom>(_room))));
        }

        /// <summary>
        /// The List&lt;TodayYLOrder&gt; reply is turned into an array.
        /// </summary>
        public static Model.UserService.TodayYLOrder[] SelectTodayYLOrder(Model.UserService.TUOrder uOrder)
        {
            return Conv.To<Model.UserService.TodayYLOrder[]>(ServiceInvoker.Call<Model.UserService.IUOrderService, List<Model.UserService.TodayYLOrder>>("UserService", c => c.SelectTodayYLOrder(Conv.To<Model.UserService.TUOrder>(uOrder))));
        }

        /// <summary>
        /// The dictionary rows are returned untyped, list to list.
        /// </summary>
        public static List<Dictionary<object, object>> SelectYLRoom(Model.UserService.TUOrder uOrder)
        {
            return Conv.To<List<Dictionary<object, object>>>(ServiceInvoker.Call<Model.UserService.IUUserService, List<Dictionary<object, object>>>("UserService", c => c.SelectYLRoom(Conv.To<Model.UserService.TUOrder>(uOrder))));
        }

        /// <summary>
        /// Six arguments, two of them bool switches, are sent unchanged with the order and voucher.
        /// </summary>
        public static string SendBreakFast(Model.UserService.TUOrder tuorder, bool ischange, string oldroomno, string userId, Model.HotelService.TUBreakfastVoucher tubreakfast, bool IsAutoAddRoomPrice)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IBreakFastService, string>("UserService", c => c.SendBreakFast(Conv.To<Model.UserService.TUOrder>(tuorder), Conv.To<bool>(ischange), Conv.To<string>(oldroomno), Conv.To<string>(userId), Conv.To<Model.HotelService.TUBreakfastVoucher>(tubreakfast), Conv.To<bool>(IsAutoAddRoomPrice))));
        }

        /// <summary>
        /// The member array is requested as a List for SendMassSms.
        /// </summary>
        public static string SendMassSms(Model.UserService.MessBodyInfo messBodyInfo, Model.UserService.TUMember[] tumeber)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUUserService, string>("UserService", c => c.SendMassSms(Conv.To<Model.UserService.MessBodyInfo>(messBodyInfo), Conv.To<List<Model.UserService.TUMember>>(tumeber))));
        }

        /// <summary>
        /// Uses Invoke because SetRoomManager returns nothing; the order array is requested as a
        /// List.
        /// </summary>
        public static void SetRoomManager(Model.UserService.TUOrder[] listorder)
        {
            ServiceInvoker.Invoke<Model.UserService.IUUserService>("UserService", c => c.SetRoomManager(Conv.To<List<Model.UserService.TUOrder>>(listorder)));
        }

        /// <summary>
        /// The TUTogether array is requested as a List for UpdateAndSaveUTogether.
        /// </summary>
        public static bool UpdateAndSaveUTogether(Model.UserService.TUTogether[] uTogethers)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.UserService.IUUserService, bool>("UserService", c => c.UpdateAndSaveUTogether(Conv.To<List<Model.UserService.TUTogether>>(uTogethers))));
        }

        /// <summary>
        /// Returns the bool reply of UpdateBreakfastVoucher.
        /// </summary>
        public static bool UpdateBreakfastVoucher(Model.HotelService.TUBreakfastVoucher BreakfastVoucherModel)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.UserService.IUBreakfastVoucherService, bool>("UserService", c => c.UpdateBreakfastVoucher(Conv.To<Model.HotelService.TUBreakfastVoucher>(BreakfastVoucherModel))));
        }

        /// <summary>
        /// Sends the order number with the type string to UpdateCancelReserve.
        /// </summary>
        public static string UpdateCancelReserve(string orderno, string type)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUReserveService, string>("UserService", c => c.UpdateCancelReserve(Conv.To<string>(orderno), Conv.To<string>(type))));
        }

        /// <summary>
        /// Sends the member with the new card number and remark, returning the string reply.
        /// </summary>
        public static string UpdateChangedCard(Model.UserService.TUMember member, string newCardNo, string remark)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUMemberService, string>("UserService", c => c.UpdateChangedCard(Conv.To<Model.UserService.TUMember>(member), Conv.To<string>(newCardNo), Conv.To<string>(remark))));
        }

        /// <summary>
        /// Returns the bool reply of UpdateParkingManagement.
        /// </summary>
        public static bool UpdateParkingManagement(Model.UserService.TUParkingManagement ParkingManagementModel)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.UserService.IUParkingManagementService, bool>("UserService", c => c.UpdateParkingManagement(Conv.To<Model.UserService.TUParkingManagement>(ParkingManagementModel))));
        }

        /// <summary>
        /// oldPwd, newPwd and okNewPwd are all sent as given; isRemOldPwd travels as a bool.
        /// </summary>
        public static string UpdatePwd(Model.UserService.TUMember member, string oldPwd, string newPwd, string okNewPwd, bool isRemOldPwd)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUMemberService, string>("UserService", c => c.UpdatePwd(Conv.To<Model.UserService.TUMember>(member), Conv.To<string>(oldPwd), Conv.To<string>(newPwd), Conv.To<string>(okNewPwd), Conv.To<bool>(isRemOldPwd))));
        }

        /// <summary>
        /// Sends the guest with the order number and the isEdit flag.
        /// </summary>
        public static bool UpdateUGuest(Model.UserService.TUGuest uGuest, string orderNo, bool isEdit)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.UserService.IUGuestService, bool>("UserService", c => c.UpdateUGuest(Conv.To<Model.UserService.TUGuest>(uGuest), Conv.To<string>(orderNo), Conv.To<bool>(isEdit))));
        }

        /// <summary>
        /// Returns the bool reply of UpdateUMember.
        /// </summary>
        public static bool UpdateUMember(Model.UserService.TUMember uMember)
        {
            return Conv.To<bool>(ServiceInvoker.Call<Model.UserService.IUMemberService, bool>("UserService", c => c.UpdateUMember(Conv.To<Model.UserService.TUMember>(uMember))));
        }

        /// <summary>
        /// UpdateUMemberAndUGuest replies with a string, while SaveUMemberAndUGuest replies with a
        /// long.
        /// </summary>
        public static string UpdateUMemberAndUGuest(Model.UserService.TUMember tuMember, Model.UserService.TUGuest tuGuest)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUMemberService, string>("UserService", c => c.UpdateUMemberAndUGuest(Conv.To<Model.UserService.TUMember>(tuMember), Conv.To<Model.UserService.TUGuest>(tuGuest))));
        }

        /// <summary>
        /// Reaches UpdateUOrder on IUOrderService.
        /// </summary>
        public static string UpdateUOrder(Model.UserService.TUOrder uOrder)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUOrderService, string>("UserService", c => c.UpdateUOrder(Conv.To<Model.UserService.TUOrder>(uOrder))));
        }

        /// <summary>
        /// Reaches UpdateUOrderRela on IUOrderRelaService.
        /// </summary>
        public static string UpdateUOrderRela(Model.UserService.TUOrderRela uOrderRela)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUOrderRelaService, string>("UserService", c => c.UpdateUOrderRela(Conv.To<Model.UserService.TUOrderRela>(uOrderRela))));
        }

        /// <summary>
        /// Reaches UpdateUReserve on IUReserveService.
        /// </summary>
        public static string UpdateUReserve(Model.UserService.TUReserve uReserve)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUReserveService, string>("UserService", c => c.UpdateUReserve(Conv.To<Model.UserService.TUReserve>(uReserve))));
        }

        /// <summary>
        /// Reaches UpdateUReserveRoom on IUReserveRoomService.
        /// </summary>
        public static string UpdateUReserveRoom(Model.UserService.TUReserveRoom uReserveRoom)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUReserveRoomService, string>("UserService", c => c.UpdateUReserveRoom(Conv.To<Model.UserService.TUReserveRoom>(uReserveRoom))));
        }

        /// <summary>
        /// Reaches IUnitMediService, unlike the other TUMedi calls, which go through IUUserService.
        /// </summary>
        public static string UpdateorAddUMedi(Model.UserService.TUMedi medi, List<Model.HotelService.TUMedRakeBack> mediPriceList)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUnitMediService, string>("UserService", c => c.UpdateorAddUMedi(Conv.To<Model.UserService.TUMedi>(medi), Conv.To<List<Model.HotelService.TUMedRakeBack>>(mediPriceList))));
        }

        /// <summary>
        /// Reaches UpdateorAddUMemberType on IUMemberTypeService.
        /// </summary>
        public static string UpdateorAddUMemberType(Model.UserService.TUMemberType uMemberType)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUMemberTypeService, string>("UserService", c => c.UpdateorAddUMemberType(Conv.To<Model.UserService.TUMemberType>(uMemberType))));
        }

        /// <summary>
        /// Reaches UpdateorAddUOrder on IUOrderService.
        /// </summary>
        public static string UpdateorAddUOrder(Model.UserService.TUOrder obj)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUOrderService, string>("UserService", c => c.UpdateorAddUOrder(Conv.To<Model.UserService.TUOrder>(obj))));
        }

        /// <summary>
        /// Sends the unit together with its price list in one call.
        /// </summary>
        public static string UpdateorAddUProtocolUnit(Model.UserService.TUProtocolUnit protocolUnit, List<Model.HotelService.TUProtocolPrice> protocolPriceList)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUUserService, string>("UserService", c => c.UpdateorAddUProtocolUnit(Conv.To<Model.UserService.TUProtocolUnit>(protocolUnit), Conv.To<List<Model.HotelService.TUProtocolPrice>>(protocolPriceList))));
        }

        /// <summary>
        /// Rooms to add or update and rooms to delete arrive as separate arrays and are each
        /// requested as a List, so the operation receives the two sets apart.
        /// </summary>
        public static string UpdateorAddUReserve_new(Model.UserService.TUReserve obj, Model.UserService.TUReserveRoom[] uReserveRoomAddorUpdate, Model.UserService.TUReserveRoom[] uReserveRoomDelete)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.UserService.IUReserveService, string>("UserService", c => c.UpdateorAddUReserve_new(Conv.To<Model.UserService.TUReserve>(obj), Conv.To<List<Model.UserService.TUReserveRoom>>(uReserveRoomAddorUpdate), Conv.To<List<Model.UserService.TUReserveRoom>>(uReserveRoomDelete))));
        }
    }
}
